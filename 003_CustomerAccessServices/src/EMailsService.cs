/*
 * Fetches the e-mail records for an id through an e-mails repository, over a context that is
 * created and disposed inside the call.
 */
using System.Collections.Generic;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Clients;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Repository;

namespace CustomerAccess.Services
{
    public class EMailsService : BaseService<EMails>, IEMailsService
    {
        /// <summary>
        /// Holds only the repository from the latest GetEMails call.
        /// </summary>
        private IEMailsRepository _Repository;

        public EMailsService()
        { }

        public ICollection<EMails> GetEMails(string id)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new EMailsRepository(context);
                return _Repository.GetEMails(id);
            }
        }
    }
}
