/*
 * Web API endpoints for customer change requests. One returns the request types as
 * id-to-description pairs. The other gathers requests for each application and type, skipping
 * applications the user fails validation for. It maps each type id to the service for that kind of
 * change and merges the differing result types into one list of objects.
 */
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Model.Enums;
using CustomerAccess.Services;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class TransactionServiceController : ApiController
    {
        [HttpGet]
        public IDictionary<int, string> GetTransactionTypes()
        {
            // ToDictionary throws if two types share an Id.
            return new TransactionTypeService().GetAll().ToDictionary(t => t.Id, t => t.Description);
        }

        /// <summary>
        /// The requests of each asked type for each application the user may see.
        /// </summary>
        [HttpPost]
        public ResultModel<List<object>> GetAllByPolicy(TransactionFilterModel filter)
        {
            var usersService = new UsersService();
            var transactions = new List<object>();

            // Null id lists count as empty, so a filter with no applications or types yields
            // Success with an empty list.
            foreach (var applicationId in filter.ApplicationIds ?? new List<string>())
            {
                if (!usersService.ValidateUserByAppId(applicationId, filter.User))
                    continue;

                foreach (var typeId in filter.TransactionTypesIds ?? new List<int>())
                {
                    // Type ids are matched by enum ranges: any id from the first to the last
                    // address type goes to the address service, and likewise for phones. Ids
                    // outside every range add nothing.
                    if (typeId >= (int)TransactionTypeEnum.CambioDomicilioParticular && typeId <= (int)TransactionTypeEnum.CambioDomicilioCorrespondencia)
                        transactions.AddRange(new ChangeAddressRequestService().GetAllByPolicy(applicationId, typeId));
                    else if (typeId >= (int)TransactionTypeEnum.CambioTeléfonoParticular && typeId <= (int)TransactionTypeEnum.CambioTeléfonoLaboral)
                        transactions.AddRange(new ChangePhoneRequestService().GetAllByPolicy(applicationId, typeId));
                    else if (typeId == (int)TransactionTypeEnum.CambioEmail)
                        transactions.AddRange(new ChangeMailRequestService().GetAllByPolicy(applicationId));
                    else if (typeId == (int)TransactionTypeEnum.AceptaciónDocumentación)
                        transactions.AddRange(new SignatureRequestService().GetAllByPolicy(applicationId));
                }
            }

            return new ResultModel<List<object>> { Success = true, Data = transactions };
        }
    }
}
