/*
 * MovementHistory repository with one lookup that takes a string id and two short filters, cover
 * and transac.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Products;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IMovementHistoryRepository : IRepository<MovementHistory>
    {
        ICollection<MovementHistory> GetMovementHistory(string id, short cover, short transac);
    }
}
