/*
 * Repository for change-phone requests, adding a list lookup by application id and phone type id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IChangePhoneRequestRepository : IRepository<ChangePhoneRequest>
    {
        List<ChangePhoneRequest> GetAllByPolicy(string applicationId, int phoneTypeId);
    }
}
