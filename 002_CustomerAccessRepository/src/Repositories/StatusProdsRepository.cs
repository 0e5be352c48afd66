/*
 * Reads StatusProds rows not flagged IsDeleted while the symmetric key is open, either all of them
 * or the first whose status text matches.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Products;
using System.Collections.Generic;
using System.Linq;

namespace CustomerAccess.Repository.Repositories
{
    public class StatusProdsRepository : Repository<StatusProds>, IStatusProdsRepository
    {
        public StatusProdsRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<StatusProds> GetStatusProdAll()
        {
            OpenKeySymmetric();
            // ToList, like FirstOrDefault below, runs the query before CloseKeySymmetric; a
            // deferred query would instead execute after the key was closed.
            var list = GetContext().Set<StatusProds>().Where(m => m.IsDeleted == false).ToList();
            CloseKeySymmetric();
            return list;
        }

        public StatusProds GetStatusProdByStatus(string status)
        {
            OpenKeySymmetric();
            var statusProd = GetContext().Set<StatusProds>().Where(m => m.IsDeleted == false && m.Status.Trim().ToUpper() == status.Trim().ToUpper()).FirstOrDefault();
            CloseKeySymmetric();
            return statusProd;
        }
    }
}
