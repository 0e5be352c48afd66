using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Products
{
    /// <summary>
    /// Clase Movimiento de Productos
    /// </summary>
    public class MovementHistory
    {
        #region Constructor
        /// <summary>
        /// Parameterless constructor that Entity Framework uses to materialize rows.
        /// </summary>
        public MovementHistory()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Id de aplicacion
        /// </summary>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Cobertura
        /// </summary>
        public short Coverage { get; set; }

        /// <summary>
        /// Id de transaccion
        /// </summary>
        public short Transact { get; set; }

        /// <summary>
        /// Secuencia
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Producto
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// Fecha
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Id de Actividad
        /// </summary>
        public int? Activity { get; set; }

        /// <summary>
        /// Descripcion de la actividad
        /// </summary>
        public string ActivityDescription { get; set; }

        /// <summary>
        /// Monto
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:0,0}", ApplyFormatInEditMode = true)]
        public string Amount { get; set; }

        /// <summary>
        /// Producto asociado
        /// </summary>
        [NotMapped]
        public virtual Products Products { get; set; }

        #endregion
    }
}
