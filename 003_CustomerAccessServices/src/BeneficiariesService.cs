/*
 * Reads beneficiaries by id through a beneficiaries repository built on a context that lives only
 * for the call and is disposed on return.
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
    public class BeneficiariesService : BaseService<Beneficiaries>, IBeneficiariesService
    {
        /// <summary>
        /// Overwritten on each GetBeneficiaries call with a repository over that call's context.
        /// </summary>
        private IBeneficiariesRepository _Repository;

        public BeneficiariesService()
        { }

        public ICollection<Beneficiaries> GetBeneficiaries(string id)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new BeneficiariesRepository(context);
                return _Repository.GetBeneficiaries(id);
            }
        }
    }
}
