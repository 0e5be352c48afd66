using CustomerAccess.Model.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Documentations
{
    /// <summary>
    /// Preguntas frecuentes
    /// </summary>
    public class Faqs : IAuditable
    {      

        /// <summary>
        /// Id
        /// </summary>
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Título.
        /// </summary>
        [Required(ErrorMessage = "El campo Título es obligatorio.")]
        [StringLength(200, ErrorMessage = "El campo Título debe tener menos de 200 caracteres.")]
        public string Title { get; set; }

        /// <summary>
        /// Descripción.
        /// </summary>
        [Required(ErrorMessage = "El campo Descripción es obligatorio.")]
        [StringLength(1500, ErrorMessage = "El campo Descripcion debe tener menos de 1500 caracteres.")]
        public string Description { get; set; }

        /// <summary>
        /// ¿Fue eliminado lógicamente?
        /// </summary>
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Orden.
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// IP del usuario
        /// </summary>
        [NotMapped]
        public string UserIp { get; set; }
    }
}
