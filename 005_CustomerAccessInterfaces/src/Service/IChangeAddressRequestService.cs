/*
 * Change-address request service. InsertEntity returns a ChangeAddressRequest, unlike the void
 * Insert, and the list lookup matches the repository's.
 */
using System.Collections.Generic;
using CustomerAccess.Model.Clients;

namespace CustomerAccess.Interfaces.Service
{
    public interface IChangeAddressRequestService : IService<ChangeAddressRequest>
    {
        ChangeAddressRequest InsertEntity(ChangeAddressRequest entity);
        IList<ChangeAddressRequest> GetAllByPolicy(string applicationId, int transactionTypeId);
   }
}
