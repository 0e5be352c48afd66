/*
 * Signature request repository with two list lookups, one keyed by application id and one by
 * policy number.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface ISignatureRequestRepository : IRepository<SignatureRequest>
    {
        IList<SignatureRequest> GetAllByPolicy(string applicationId);
        IList<SignatureRequest> GetAllByPolicyPending(string policyNumber);
    }
}
