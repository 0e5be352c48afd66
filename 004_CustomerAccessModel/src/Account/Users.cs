/*
 * Defines a stored user account and an enum of account-creation outcomes. The password and birth
 * date are marked NotMapped, so neither becomes a column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Account
{
    public class Users
    {
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// User is the only required field and is capped at 100 characters.
        /// </summary>
        [Required]
        [Display(Name ="Usuario")]
        [MaxLength(100)]
        public string User { get; set; }

        [DataType(DataType.Password)]
        [Display(Name = "Contraseña")]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Password { get; set; }

        [Display(Name = "Tipo de Documento")]
        [MaxLength(30)]
        public string DocType { get; set; }

        [Display(Name = "Numero de Documento")]
        [MaxLength(50)]
        public string DocNumber { get; set; }

        [Display(Name = "Sexo")]
        [MaxLength(30)]
        public string Sex { get; set; }

        /// <summary>
        /// Nullable, so a stored row may carry no status.
        /// </summary>
        public Int16? Status{ get; set;}

        [Display(Name = "Email")]
        [MaxLength(50)]
        public string Email { get; set; }

        [Display(Name = "Numero de Póliza")]
        [MaxLength(50)]
        public string Policy { get; set; }

        [NotMapped]
        public string BirthDate { get; set; }



    }

    /// <summary>
    /// No explicit values are set, so the members number from 0 (UserNotExist) to 6
    /// (NotActivePolicies) in declaration order, and reordering them changes their numbers.
    /// </summary>
    public enum eStatusCreate
    {
        UserNotExist,
        UserExist,
        NotClient,
        UserAlreadyCreate,
        PolicyInvalid,
        BirthDateInvalid,
        NotActivePolicies
    }
}
