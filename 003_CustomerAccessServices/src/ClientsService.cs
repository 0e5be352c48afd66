/*
 * Looks up clients and checks client identity data. Each call opens its own database context and
 * delegates to a clients repository built on it. Validation results come back unchanged from the
 * repository as eStatusCreate values.
 */
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Clients;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using System.Collections.Generic;

namespace CustomerAccess.Services
{
    public class ClientsService : BaseService<Clients>, IClientsService
    {
        /// <summary>
        /// Typed view of the repository, replaced in every method by one over that method's
        /// short-lived context.
        /// </summary>
        private IClientsRepository _Repository;

        public ClientsService()
        {
            // The inherited _repository and this typed field start on the same repository, over a
            // context created here. After any lookup method runs, _Repository points to a
            // different repository while _repository keeps this one.
            _repository = _Repository = new ClientsRepository(new GenericDbContext());
        }

        public ICollection<Clients> GetAllClient()
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new ClientsRepository(context);
                return _Repository.GetAllClient();
            }
        }

        public Clients GetClient(string id)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new ClientsRepository(context);
                return _Repository.GetClient(id);
            }
        }

        public Clients GetClientByUser(Users user)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new ClientsRepository(context);
                return _Repository.GetClientByUser(user);
            }
        }

        /// <summary>
        /// The filter values go to the repository exactly as given; how empty or null values are
        /// treated is decided there.
        /// </summary>
        public Clients GetClientFilter(string PolicyNumber, string TypDoc, string NumDoc, string Sex)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new ClientsRepository(context);
                return _Repository.GetClientFilter(PolicyNumber, TypDoc, NumDoc, Sex);
            }
        }

        public eStatusCreate GetClientValidate(string DocType, string DocNumber, string Sex, string policy, string user)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new ClientsRepository(context);
                return _Repository.GetClientValidate(DocType, DocNumber, Sex, policy, user);
            }
        }

        /// <summary>
        /// Takes the same inputs as GetClientValidate plus dateBirth as a string, which is passed
        /// on without parsing.
        /// </summary>
        public eStatusCreate ValidateClientInfo(string DocType, string DocNumber, string Sex, string policy, string user, string dateBirth)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new ClientsRepository(context);
                return _Repository.ValidateClientInfo(DocType, DocNumber, Sex, policy, user, dateBirth);
            }
        }
    }
}
