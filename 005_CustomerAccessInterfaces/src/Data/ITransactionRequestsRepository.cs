/*
 * Repository for TransactionRequests. Its search takes a TransactionFilterModel and returns a
 * paged ISearchResult of ITransaction rather than of TransactionRequests.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Data.Filters;
using CustomerAccess.Interfaces.Data.Pager;
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Interfaces.Data
{
    public interface ITransactionRequestsRepository:IRepository<TransactionRequests>
    {
        ISearchResult<ITransaction> GetAllTransactions(TransactionFilterModel filter);
    }
}
