/*
 * EMails service with the same id lookup as IEMailsRepository.
 */
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IEMailsService : IService<EMails>
    {
        ICollection<EMails> GetEMails(string id);
    }
}
