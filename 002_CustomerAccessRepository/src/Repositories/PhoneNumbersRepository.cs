/*
 * Returns the phone numbers stored for one client id, running the query between opening and
 * closing the symmetric key; an unknown id gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using CustomerAccess.Repository;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Account;
using System.Linq.Expressions;
using CustomerAccess.Model;
using CustomerAccess.Model.Clients;

namespace CustomerAccess.Repository.Repositories
{
    public class PhoneNumbersRepository : Repository<PhoneNumbers>, IPhoneNumbersRepository
    {
        public PhoneNumbersRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<PhoneNumbers> GetPhoneNumbers(string id)
        {
            OpenKeySymmetric();
            // ToList forces the query to run before CloseKeySymmetric is called.
            var phones = GetContext().Set<PhoneNumbers>().Where(m => m.ClientId == id ).ToList();
            CloseKeySymmetric();
            return phones;
        }
    }
} 
