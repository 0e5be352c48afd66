/*
 * User repository with lookups by id or by document type, number and sex, plus bool checks of a
 * user string against an application id, a client id or a communication id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Account;

namespace CustomerAccess.Interfaces.Data
{
    public interface IUsersRepository : IRepository<Users>
    {
        Users GetUser(string id);
        Users GetUserByClient(string DocType, string DocNumber, string Sex);

        bool ValidateUserByAppId(string appId, string user);

        bool ValidateUserByClient(string clientId, string user);

        bool ValidateUserByDocumentation(int idCommunication, string user);
    }
}
