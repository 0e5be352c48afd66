using System.ComponentModel.DataAnnotations;

namespace CustomerAccess.Model.Products
{
    /// <summary>
    /// Estados de producto
    /// </summary>
    public class StatusProds
    {
        /// <summary>
        /// Id del estado
        /// </summary>
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Estado, como figura en el producto
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Estado que se muestra
        /// </summary>
        public string StatusProduct { get; set; }

        /// <summary>
        /// ¿Fue eliminado lógicamente?
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
