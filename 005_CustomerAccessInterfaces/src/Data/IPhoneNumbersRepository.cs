/*
 * Generic PhoneNumbers repository plus one lookup that returns a phone number collection by string
 * id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IPhoneNumbersRepository : IRepository<PhoneNumbers>
    {
        ICollection<PhoneNumbers> GetPhoneNumbers(string id);
    }
}
