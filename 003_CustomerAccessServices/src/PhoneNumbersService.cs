/*
 * Returns the phone numbers for a string id, fetched through PhoneNumbersRepository over a
 * GenericDbContext that is opened and disposed within the call.
 */
using System.Collections.Generic;
using System.Data.Entity;
using CustomerAccess.Model.Clients;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;


namespace CustomerAccess.Services
{
    public class PhoneNumbersService : BaseService<PhoneNumbers>, IPhoneNumbersService
    {
        /// <summary>
        /// Replaced on each call with a repository over that call's context.
        /// </summary>
        private IPhoneNumbersRepository _Repository;

        public PhoneNumbersService() : base() { }

        public ICollection<PhoneNumbers> GetPhoneNumbers(string id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PhoneNumbersRepository(context);
                return _Repository.GetPhoneNumbers(id);
            }
        }
    }
}
