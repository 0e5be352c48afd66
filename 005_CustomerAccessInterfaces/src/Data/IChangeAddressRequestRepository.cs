/*
 * Repository for change-address requests, adding a list lookup by application id and transaction
 * type id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IChangeAddressRequestRepository : IRepository<ChangeAddressRequest>
    {
        IList<ChangeAddressRequest> GetAllByPolicy( string applicationId, int transactionTypeId);
    }
}
