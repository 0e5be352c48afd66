/*
 * Lookup entry naming a kind of transaction, referenced from TransactionRequests.TransactionType
 * by numeric Id with a text description.
 */
namespace CustomerAccess.Model.Transaction
{
    public class TransactionType
    {
        public TransactionType()
        {
        }

        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Descripción.
        /// </summary>
        public string Description { get; set; }
    }
}
