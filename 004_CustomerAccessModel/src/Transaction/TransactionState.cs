namespace CustomerAccess.Model.Transaction
{
    /// <summary>
    /// Clase Estados de las Transacciones
    /// </summary>
    public class TransactionState
    {
        #region Properties

        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Descripción
        /// </summary>
        public string Description { get; set; }

        #endregion
   }
}
