using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Interfaces.Service
{
    /// <summary>
    /// Business service for transaction types.
    /// </summary>
    public interface ITransactionTypeService : IService<TransactionType>
    {
    }
}
