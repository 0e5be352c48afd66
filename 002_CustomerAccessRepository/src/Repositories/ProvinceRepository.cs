/*
 * Binds the generic repository to Province entities and adds nothing beyond the inherited queries
 * and changes.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;

namespace CustomerAccess.Repository.Repositories
{
    public class ProvinceRepository : Repository<Province>, IProvinceRepository
    {
        public ProvinceRepository(GenericDbContext context) : base(context)
        {
        }
    }
}
