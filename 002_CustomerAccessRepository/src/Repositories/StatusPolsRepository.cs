/*
 * Reads StatusPols rows not flagged IsDeleted and looks one up by its status text, either to get
 * it or to check that it is active.
 */
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Policies;

namespace CustomerAccess.Repository.Repositories
{
    public class StatusPolsRepository : Repository<StatusPols>, IStatusPolsRepository
    {
        public StatusPolsRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<StatusPols> GetStatusPolAll()
        {
            return GetContext().Set<StatusPols>().Where(m => m.IsDeleted == false).ToList();
        }

        public StatusPols GetStatusPolByStatus(string status)
        {
            // Matching runs in memory on the loaded list, ignores case and surrounding spaces, so
            // " active " matches "ACTIVE"; FirstOrDefault gives null when nothing matches.
            return GetStatusPolAll().Where(m => m.Status.Trim().ToUpper() == status.Trim().ToUpper()).FirstOrDefault();
        }

        public bool IsActive(string status)
        {
            return GetStatusPolAll().Where(m => m.Status.Trim().ToUpper() == status.Trim().ToUpper() && m.IsActive == true).FirstOrDefault() != null;
        }
    }
}
