/*
 * Repository for change-mail requests with two lookups by application id: one returns a single
 * request and the other a list.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IChangeMailRequestRepository : IRepository<ChangeMailRequest>
    {
        ChangeMailRequest GetChangeMailRequestByPolicy(string applicationId);
        IList<ChangeMailRequest> GetAllByPolicy(string applicationId);
    }
}
