using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Interfaces.Data
{
    /// <summary>
    /// Data access for transaction states.
    /// </summary>
    public interface ITransactionStateRepository : IRepository<TransactionState>
    {
    }
}
