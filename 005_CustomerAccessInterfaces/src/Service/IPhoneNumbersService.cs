/*
 * PhoneNumbers service with the same collection lookup by string id as the repository.
 */
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IPhoneNumbersService : IService<PhoneNumbers>
    {
        ICollection<PhoneNumbers> GetPhoneNumbers(string id);
    }
}
