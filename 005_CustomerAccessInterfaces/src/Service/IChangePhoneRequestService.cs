/*
 * Change-phone request service with an InsertEntity that returns the request and the repository's
 * list lookup by application id and phone type id.
 */
using CustomerAccess.Model.Clients;

using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IChangePhoneRequestService : IService<ChangePhoneRequest>
    {
        ChangePhoneRequest InsertEntity(ChangePhoneRequest entity);
        List<ChangePhoneRequest> GetAllByPolicy(string applicationId, int phoneTypeId);
    }
}
