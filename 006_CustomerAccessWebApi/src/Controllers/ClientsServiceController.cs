/*
 * Serves client data: a client matched by policy number or document, a client by id, and an
 * application's beneficiaries. The last two first ask UsersService whether the user matches the
 * client or application, and answer null or an empty list when it does not, so a refusal reaches
 * the caller as data rather than an error.
 */
using CustomerAccess.Model.Clients;
using CustomerAccess.Services;
using System.Collections.Generic;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class ClientsServiceController : ApiController
    {
        [HttpGet]
        public Clients ClientFilter(string PolicyNumber, string TypDoc, string NumDoc, string Sex)
        {
            return new ClientsService().GetClientFilter(PolicyNumber, TypDoc, NumDoc, Sex);
        }

        /// <summary>
        /// Null unless the client is the user's own.
        /// </summary>
        [HttpGet]
        public Clients Client(string id, string user)
        {
            // A new service is built on each call, so nothing is kept between requests.
            if (!new UsersService().ValidateUserByClient(id, user))
                return null;

            return new ClientsService().GetClient(id);
        }

        /// <summary>
        /// Empty unless the user may see the application.
        /// </summary>
        [HttpGet]
        public ICollection<Beneficiaries> Beneficiaries(string appId, string user)
        {
            if (!new UsersService().ValidateUserByAppId(appId, user))
                return new List<Beneficiaries>();

            return new BeneficiariesService().GetBeneficiaries(appId);
        }
    }
}
