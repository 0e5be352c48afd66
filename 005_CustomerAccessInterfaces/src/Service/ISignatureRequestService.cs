/*
 * Signature request service with the repository's two list lookups. It adds policy strings by int
 * user id, SignatureRequestSP rows by policy number, and SaveSignatureOnline returning a long.
 */
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface ISignatureRequestService : IService<SignatureRequest>
    {
        IList<string> GetPoliciesPendingSignatureByUser(int userId);
        IList<SignatureRequestSP> GetSignatureRequestsByPolicy(string policyNumber);
        long SaveSignatureOnline(List<long> documentIds, string user,string policyNumber);
        IList<SignatureRequest> GetAllByPolicy(string applicationId);
        IList<SignatureRequest> GetAllByPolicyPending(string policyNumber);
    }
}
