using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// The users access to e-mail(s) repository.
    /// </summary>
    public class EMailsRepository : Repository<EMails>, IEMailsRepository
    {
        #region constructor

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="context"></param>
        public EMailsRepository(GenericDbContext context) : base(context)
        {
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Gets all user e-mails.
        /// </summary>
        /// <returns></returns>
        public ICollection<EMails> GetEMails(string id)
        {
            // ClientId is matched exactly. An id with no mails gives an empty list.
            OpenKeySymmetric();
            var _list = GetContext().Set<EMails>().Where(m => m.ClientId == id).ToList();            
            CloseKeySymmetric();
            return _list;
        }

        #endregion methods
    }
}
