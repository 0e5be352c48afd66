using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// Tipos de transacciones
    /// </summary>
    public class TransactionTypeRepository : Repository<TransactionType>, ITransactionTypeRepository
    {
        /// <summary>
        /// Tipos de transacciones
        /// </summary>
        /// <param name="context"></param>
        public TransactionTypeRepository(GenericDbContext context) : base(context)
        {
        }
    }
}
