using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Documentations
{
    /// <summary>
    /// Tipos de Documentación
    /// </summary>
    public class TypeDocs
    {
        /// <summary>
        /// Id del tipo
        /// </summary>
        [Key,
        DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }

        /// <summary>
        /// Id del grupo
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Título
        /// </summary>
        [MaxLength(150)]
        public string Title { get; set; }

        /// <summary>
        /// Días que estará activo el link de descarga
        /// </summary>
        public int? Download { get; set; }

        /// <summary>
        /// Código de la carta
        /// </summary>
        [MaxLength(3)]
        [Required]
        public string LetterCode { get; set; }

        /// <summary>
        /// Grupo documentación
        /// </summary>
        [ForeignKey("GroupId")]
        public virtual GroupsDocs GroupsDoc { get; set; }

        /// <summary>
        /// Documentaciones Letras
        /// </summary>
        [NotMapped]
        public virtual ICollection<DocumentLetters> DocumentLetters { get; set; }
    }
}
