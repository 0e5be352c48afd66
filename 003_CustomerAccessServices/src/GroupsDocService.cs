/*
 * Gives read-only access to document groups. Each method opens its own GenericDbContext, builds a
 * GroupsDocRepository over it, and returns either all groups or the one matching a numeric id.
 */
using System.Collections.Generic;
using System.Data.Entity;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;

namespace CustomerAccess.Services
{
    public class GroupsDocService : BaseService<GroupsDocs>, IGroupsDocService
    {
        /// <summary>
        /// Replaced on each call, so it holds a repository over the context of the latest call.
        /// </summary>
        private IGroupsDocRepository _Repository;

        public GroupsDocService() : base() { }

        public ICollection<GroupsDocs> GetGroupDocAll()
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new GroupsDocRepository(context);
                return _Repository.GetGroupDocAll();
            }
        }

        public GroupsDocs GetGroupDocId(int id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new GroupsDocRepository(context);
                return _Repository.GetGroupDocId(id);
            }
        }


    }
}
