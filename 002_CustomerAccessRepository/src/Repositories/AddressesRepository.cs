using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;

namespace CustomerAccess.Repository.Repositories
{
    public class AddressesRepository : Repository<Addresses>, IAddressesRepository
    {
        public AddressesRepository(GenericDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Metodo para obtener lista de direccion por codigo de cliente
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ICollection<Addresses> GetAddresses(string id)
        {
            // Returns every address row for the client, an empty list if none match; the query
            // runs at once through ToList.
            return GetContext().Set<Addresses>().Where(m => m.ClientId == id).ToList();
        }

        
    }
}
