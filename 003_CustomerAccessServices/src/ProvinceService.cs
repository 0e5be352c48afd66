/*
 * Lists all provinces by reading them through ProvinceRepository over a context opened for the
 * call.
 */
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Clients;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace CustomerAccess.Services
{
    public class ProvinceService : BaseService<Province>, IProvinceService
    {
        public ProvinceService() : base() { }

        public IList<Province> GetAllProvinces()
        {
            using (var context = new GenericDbContext())
            {
                // ToList runs before the using block ends, so the list is filled while the context
                // is still open.
                return new ProvinceRepository(context).GetAll().ToList();
            }
        }
    }
}
