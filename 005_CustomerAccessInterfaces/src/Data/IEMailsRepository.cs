/*
 * Generic EMails repository plus one lookup that returns an e-mail collection by string id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IEMailsRepository : IRepository<EMails>
    {
        ICollection<EMails> GetEMails(string id);
    }
}
