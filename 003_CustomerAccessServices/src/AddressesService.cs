/*
 * Reads the addresses for an id by opening a new database context for each call and passing it to
 * an addresses repository, which runs the query.
 */
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Clients;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using System.Collections.Generic;

namespace CustomerAccess.Services
{
    public class AddressesService : BaseService<Addresses>, IAddressesService
    {
        /// <summary>
        /// Replaced on every GetAddresses call, so it holds only the repository from the most
        /// recent call.
        /// </summary>
        private IAddressesRepository _Repository;

        public AddressesService()
        { }

        public ICollection<Addresses> GetAddresses(string id)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new AddressesRepository(context);
                return _Repository.GetAddresses(id);
            }
        }
    }
}
