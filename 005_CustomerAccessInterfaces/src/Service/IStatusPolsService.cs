/*
 * StatusPols service with the repository's status lookup and full collection, but without its
 * IsActive check.
 */
using CustomerAccess.Model.Policies;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IStatusPolsService : IService<StatusPols>
    {
        StatusPols GetStatusPolByStatus(string status);
        ICollection<StatusPols> GetStatusPolAll();
    }
}
