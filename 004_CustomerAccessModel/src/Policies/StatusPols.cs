using System.ComponentModel.DataAnnotations;

namespace CustomerAccess.Model.Policies
{
    /// <summary>
    /// Estados de poliza
    /// </summary>
    public class StatusPols
    {
        /// <summary>
        /// Id del estado
        /// </summary>
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Estado, como figura en la poliza
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Estado que se muestra
        /// </summary>
        public string StatusPolicy { get; set; }

        /// <summary>
        /// Indica si el estado es activo
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// ¿Fue eliminado lógicamente?
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
