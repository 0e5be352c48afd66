/*
 * Looks up users and checks whether a user may access an application id, a documentation item or a
 * client, giving each call its own short-lived database context. The communication and waiver
 * reports call ValidateUserByAppId with the policy id before building a letter.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Account;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;

namespace CustomerAccess.Services
{
    public class UsersService : BaseService<Users>, IUsersService
    {
        private IUsersRepository _Repository;

        public UsersService()
        {
        }

        public Users GetUser(string id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new UsersRepository(context);
                return _Repository.GetUser(id);
            }
        }

        public Users GetUserByClient(string DocType, string DocNumber, string Sex)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new UsersRepository(context);
                return _Repository.GetUserByClient(DocType, DocNumber, Sex);
            }
        }

        public void InsertUser(Users user)
        {
            using (var context = new GenericDbContext())
            {
                // Assigning the inherited _repository as well points the inherited Insert at this
                // call's context, which is disposed as soon as Insert returns.
                _repository = _Repository = new UsersRepository(context);
                Insert(user);
            }
        }

        /// <summary>
        /// Returns the repository's answer directly; the report classes treat false as a denial and
        /// return null instead of a report.
        /// </summary>
        public bool ValidateUserByAppId(string appId, string user)
        {
            using (var context = new GenericDbContext())
            {
                _repository = _Repository = new UsersRepository(context);
                return _Repository.ValidateUserByAppId(appId, user);
            }
        }

        public bool ValidateUserByDocumentation(int idCommunication, string user)
        {
            using (var context = new GenericDbContext())
            {
                _repository = _Repository = new UsersRepository(context);
                return _Repository.ValidateUserByDocumentation(idCommunication, user);
            }
        }

        public bool ValidateUserByClient(string clientId, string user)
        {
            using (var context = new GenericDbContext())
            {
                _repository = _Repository = new UsersRepository(context);
                return _Repository.ValidateUserByClient(clientId, user);
            }
        }
    }
}
