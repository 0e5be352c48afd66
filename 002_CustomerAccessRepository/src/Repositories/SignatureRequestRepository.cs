/*
 * Reads SignatureRequest rows in two ways: requests already tied to a document-acceptance
 * transaction for an application id, and requests for a policy number that have no transaction
 * yet.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Enums;

namespace CustomerAccess.Repository.Repositories
{
    public class SignatureRequestRepository : Repository<SignatureRequest>, ISignatureRequestRepository
    {
        public SignatureRequestRepository(GenericDbContext context) : base(context)
        {
        }

        public IList<SignatureRequest> GetAllByPolicy(string applicationId)
        {
            // The string Include paths load the transaction, its policy, state and type in the
            // same query; the filter compares ApplicationId, not a policy number.
            return GetContext().Set<SignatureRequest>().Include("TransactionRequest").Include("TransactionRequest.Policy")
                               .Include("TransactionRequest.TransactionState").Include("TransactionRequest.TransactionType").Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(applicationId) && x.TransactionRequest.TransactionType.Id == (int)TransactionTypeEnum.AceptaciónDocumentación).ToList();
        }

        public IList<SignatureRequest> GetAllByPolicyPending(string policyNumber)
        {
            // Left-pads to 15 characters with zeros, so "12345" becomes "000000000012345"; a value
            // of 15 or more characters stays unchanged.
            policyNumber = policyNumber.PadLeft(15, '0');
            return GetContext().Set<SignatureRequest>().Where(x => x.PolicyNumber.Equals(policyNumber) && x.TransactionRequest == null).ToList();
        }
    }
}
