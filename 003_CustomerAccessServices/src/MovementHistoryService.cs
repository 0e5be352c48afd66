/*
 * Returns movement history rows for a string id, filtered by the two short values cover and
 * transac. These are passed unchanged to MovementHistoryRepository over a context that is opened
 * and disposed within the call.
 */
using System.Collections.Generic;
using System.Data.Entity;
using CustomerAccess.Model.Products;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;

namespace CustomerAccess.Services
{
    public class MovementHistoryService : BaseService<MovementHistory>, IMovementHistoryService
    {
        private IMovementHistoryRepository _Repository;

        public MovementHistoryService() : base() { }

        public ICollection<MovementHistory> GetMovementHistory(string id, short cover, short transac)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new MovementHistoryRepository(context);
                return _Repository.GetMovementHistory(id, cover, transac);
            }
        }
    }
}
