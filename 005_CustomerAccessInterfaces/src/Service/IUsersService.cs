/*
 * User service with the IUsersRepository lookups and its three bool checks, plus an InsertUser
 * taking a Users beside the inherited Insert.
 */
using CustomerAccess.Model.Account;

namespace CustomerAccess.Interfaces.Service
{
    public interface IUsersService : IService<Users>
    {
        Users GetUser(string id);

        Users GetUserByClient(string DocType, string DocNumber, string Sex);
        void InsertUser(Users user);
        bool ValidateUserByAppId(string appId, string user);

        bool ValidateUserByDocumentation(int idCommunication, string user);

        bool ValidateUserByClient(string clientId, string user);
    }
}
