using System;
using System.ComponentModel.DataAnnotations;

namespace CustomerAccess.Model.Transaction
{
    /// <summary>
    /// Clase para Solicitar Transacciones.
    /// </summary>
    public class TransactionRequests
    {
        #region Properties

        /// <summary>
        /// Identificador.
        /// </summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Fecha de la transacción.
        /// </summary>
        public DateTime RequestDate { get; set; }

        /// <summary>
        /// Fecha del fin de la transacción.
        /// </summary>
        public DateTime? RequestEndDate { get; set; }

        /// <summary>
        /// Estado de la Transacción
        /// </summary>
        public virtual TransactionState TransactionState { get; set; }

        /// <summary>
        /// Producto de la Transacción
        /// </summary>
        public virtual Policies.Policies Policy { get; set; }

        /// <summary>
        /// Tipo de transacción.
        /// </summary>
        public virtual TransactionType TransactionType { get; set; }

        /// <summary>
        /// ¿Fue procesado por el VT?
        /// </summary>
        public bool ProcessedVT { get; set; }

        #endregion
    }
}
