/*
 * Gives the inherited BaseService operations access to transaction states through a repository
 * that the constructor binds to one database context kept for the service's life.
 */
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;

namespace CustomerAccess.Services
{
    public class TransactionStateService : BaseService<TransactionState>, ITransactionStateService
    {
        public TransactionStateService()
        {
            _repository = new TransactionStateRepository(new GenericDbContext());
        }
    }
}
