using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Interfaces.Data
{
    /// <summary>
    /// Data access for transaction types.
    /// </summary>
    public interface ITransactionTypeRepository : IRepository<TransactionType>
    {
    }
}
