/*
 * GroupsDocs service with the repository's lookup by int id and its parameterless collection call.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IGroupsDocService : IService<GroupsDocs>
    {
        GroupsDocs GetGroupDocId(int id);
        ICollection<GroupsDocs> GetGroupDocAll();
    }
}
