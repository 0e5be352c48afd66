/*
 * Loads movement-history rows for one application, coverage and transaction. It opens the
 * symmetric key before the query and closes it once the list is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomerAccess.Repository;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Policies;
using System.Data.Entity.SqlServer;
using CustomerAccess.Model.Products;

namespace CustomerAccess.Repository.Repositories
{
    public class MovementHistoryRepository : Repository<MovementHistory>, IMovementHistoryRepository
    {
        public MovementHistoryRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<MovementHistory> GetMovementHistory(string id, short cover, short transac)
        { 
            OpenKeySymmetric();
            // All three filters must match, and an empty list comes back when none do; ToList runs
            // the query before the key is closed.
            var movements = GetContext().Set<MovementHistory>().Where(m => m.ApplicationId == id && m.Coverage == cover && m.Transact == transac).ToList();
            CloseKeySymmetric();
            return movements;
        }

     }
} 
