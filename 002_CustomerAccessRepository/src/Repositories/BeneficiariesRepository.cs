/*
 * Reads a policy's beneficiaries through a cached query, with OpenKeySymmetric called before the
 * query and CloseKeySymmetric after it.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using Z.EntityFramework.Plus;

namespace CustomerAccess.Repository.Repositories
{
    public class BeneficiariesRepository : Repository<Beneficiaries>, IBeneficiariesRepository
    {
        public BeneficiariesRepository(GenericDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Metodo para obtener Lista de beneficiario de una poliza
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ICollection<Beneficiaries> GetBeneficiaries(string id)
        {
            OpenKeySymmetric();
            // FromCache may return rows held in memory, so changes to these beneficiaries can stay
            // unseen until the entry expires; an unknown id yields an empty list.
            var result = GetContext().Set<Beneficiaries>().Where(m => m.ApplicationId == id).FromCache().ToList();
            CloseKeySymmetric();
            return result;
        }
 
    }
}
