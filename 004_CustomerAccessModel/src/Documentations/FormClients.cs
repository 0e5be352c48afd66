using CustomerAccess.Model.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace CustomerAccess.Model.Documentations
{
    /// <summary>
    /// Formularios para clientes
    /// </summary>
    public class FormClients : IAuditable
    {      

        /// <summary>
        /// Id
        /// </summary>
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Nombre del formulario.
        /// </summary>
        [Required(ErrorMessage = "El campo Título es obligatorio.")]
        [StringLength(200, ErrorMessage = "El campo Título debe tener menos de 200 caracteres.")]
        public string Name { get; set; }

        /// <summary>
        /// Descripción.
        /// </summary>
        [Required(ErrorMessage = "El campo Descripcion es obligatorio.")]
        [StringLength(1500, ErrorMessage = "El campo Descripcion debe tener menos de 1500 caracteres.")]
        public string Descript { get; set; }

        /// <summary>
        /// Fecha de la última actualización.
        /// </summary>
        public DateTime? LastDate { get; set; }

        /// <summary>
        /// Contenido el Archivo.
        /// </summary>
        public byte[] FormFile { get; set; }

        /// <summary>
        /// ¿Fue eliminado lógicamente?
        /// </summary>
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Archivo Cargado.
        /// </summary>
        [NotMapped]
        public HttpPostedFileBase File { get; set; }

        /// <summary>
        /// IP del usuario
        /// </summary>
        [NotMapped]
        public string UserIp { get; set; }

    }
}
