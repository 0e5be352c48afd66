/*
 * Addresses service with the same id lookup as IAddressesRepository.
 */
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IAddressesService : IService<Addresses>
    {
        ICollection<Addresses> GetAddresses(string id);
    }
}
