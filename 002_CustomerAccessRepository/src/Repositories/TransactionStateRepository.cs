using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// Estados de transacciones
    /// </summary>
    public class TransactionStateRepository : Repository<TransactionState>, ITransactionStateRepository
    {
        /// <summary>
        /// Estados de transacciones
        /// </summary>
        /// <param name="context"></param>
        public TransactionStateRepository(GenericDbContext context) : base(context)
        {
        }
    }
}
