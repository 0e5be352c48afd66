/*
 * Web API endpoints for documents awaiting signature. They list a policy's pending documents,
 * record an online signature for chosen documents, and list the policies where a user has
 * documents to sign. Each call builds its own services. The signing call reports failure through a
 * flag instead of an HTTP error.
 */
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class SigningOfDocumentsServiceController : ApiController
    {
        [HttpGet]
        public List<DocumentPendingSignatureModel> GetDocumentsPendingSignature(string policyNumber)
        {
            // Copies each signature request field by field into the front-end model, so the
            // response carries only these fields. ToList runs the query before the method returns.
            return new SignatureRequestService().GetSignatureRequestsByPolicy(policyNumber).Select(x => new DocumentPendingSignatureModel
            {
                Id = x.Id,
                PolicyNumber = x.PolicyNumber,
                DocumentType = x.DocumentType,
                DocumentTypeDescription = x.DocumentTypeDescription,
                DocumentId = x.DocumentId,
                DocumentName = x.DocumentName,
                DestinationContent = x.DestinationContent,
                Status = x.Status,
                EmmissionDate = x.EmmissionDate,
                AcceptanceDeadline = x.AcceptanceDeadline,
                DocumentDate = x.DocumentDate
            }).ToList();
        }

        [HttpPost]
        public ResultModel<long> SignatureOnline(SignatureOnlineModel model)
        {
            try
            {
                return new ResultModel<long> { Success = true, Data = new SignatureRequestService().SaveSignatureOnline(model.DocumentIds, model.User, model.PolicyNumber) };
            }
            catch (Exception)
            {
                // Any exception is swallowed: the caller gets Success false, with Data left at 0
                // and no message.
                return new ResultModel<long> { Success = false };
            }
        }

        /// <summary>
        /// The policy numbers with documents to sign; empty for an unknown user.
        /// </summary>
        [HttpGet]
        public IList<string> GetPoliciesPendingSignatureByUser(string userName)
        {
            // The signature service takes the user's Id, not the name, so the name is resolved
            // first.
            var user = new UsersService().GetUser(userName);
            if (user == null)
                return new List<string>();

            return new SignatureRequestService().GetPoliciesPendingSignatureByUser(user.Id);
        }
    }
}
