/*
 * Web API lookups of a user, either by id through the action name User or by a client's document
 * type, number and sex, each through a new UsersService.
 */
using CustomerAccess.Model.Account;
using CustomerAccess.Services;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class AccountServiceController : ApiController
    {
        [HttpGet, ActionName("User")]
        public Users GetUser(string id)
        {
            return new UsersService().GetUser(id);
        }

        [HttpGet]
        public Users UserByClient(string DocType, string DocNumber, string Sex)
        {
            return new UsersService().GetUserByClient(DocType, DocNumber, Sex);
        }
    }
}
