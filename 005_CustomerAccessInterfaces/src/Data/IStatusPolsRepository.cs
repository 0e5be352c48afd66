/*
 * StatusPols repository with a lookup by status string, a full collection, and a bool IsActive
 * check on a status string.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Policies;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IStatusPolsRepository : IRepository<StatusPols>
    {
        StatusPols GetStatusPolByStatus(string status);
        ICollection<StatusPols> GetStatusPolAll();

        bool IsActive(string status);
    }
}
