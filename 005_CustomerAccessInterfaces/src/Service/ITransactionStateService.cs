using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Interfaces.Service
{
    /// <summary>
    /// Business service for transaction states.
    /// </summary>
    public interface ITransactionStateService : IService<TransactionState>
    {
    }
}
