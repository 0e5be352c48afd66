/*
 * Reads document groups and hides soft-deleted rows. GetGroupDocAll returns each group whose
 * IsDeleted is false. GetGroupDocId returns the matching group, or null when the id is missing or
 * the row is deleted.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace CustomerAccess.Repository.Repositories
{
    public class GroupsDocRepository : Repository<GroupsDocs>, IGroupsDocRepository
    {
        public GroupsDocRepository(GenericDbContext context) : base(context)
        {

        }

        public ICollection<GroupsDocs> GetGroupDocAll()
        {
            return GetContext().Set<GroupsDocs>().Where(m => m.IsDeleted == false).ToList();
        }

        public GroupsDocs GetGroupDocId(int id)
        {
            return GetContext().Set<GroupsDocs>().FirstOrDefault(m => !m.IsDeleted && m.Id == id);
        }
    }
}
