/*
 * Generic Beneficiaries repository plus one lookup that returns a beneficiary collection by string
 * id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IBeneficiariesRepository : IRepository<Beneficiaries>
    {
        ICollection<Beneficiaries> GetBeneficiaries(string id);
    }
}
