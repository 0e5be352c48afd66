/*
 * GroupsDocs repository that adds a lookup by int id beside the inherited GetById, and a
 * parameterless collection call.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IGroupsDocRepository : IRepository<GroupsDocs>
    {
        GroupsDocs GetGroupDocId(int id);
        ICollection<GroupsDocs> GetGroupDocAll();
    }
}
