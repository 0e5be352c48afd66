/*
 * Change-mail request service with an InsertEntity that returns the request, a bool token check,
 * and a list lookup by application id.
 */
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IChangeMailRequestService : IService<ChangeMailRequest>
    {
        ChangeMailRequest InsertEntity(ChangeMailRequest entity);
        bool ValidateMail(string token);
        IList<ChangeMailRequest> GetAllByPolicy(string applicationId);
    }
}
