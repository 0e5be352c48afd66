/*
 * Beneficiaries service with the same collection lookup by string id as IBeneficiariesRepository.
 */
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IBeneficiariesService : IService<Beneficiaries>
    {
        ICollection<Beneficiaries> GetBeneficiaries(string id);
    }
}
