/*
 * MovementHistory service with the repository's lookup by string id and the cover and transac
 * short filters.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Products;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IMovementHistoryService : IService<MovementHistory>
    {
        ICollection<MovementHistory> GetMovementHistory(string id, short cover, short transac);
    }
}
