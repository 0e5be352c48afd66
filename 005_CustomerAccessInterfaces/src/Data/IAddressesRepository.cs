/*
 * Generic Addresses repository plus one lookup that returns an address collection by string id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IAddressesRepository : IRepository<Addresses>
    {
        ICollection<Addresses> GetAddresses(string id);
    }
}
