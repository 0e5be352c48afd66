/*
 * Policy repository. Single-policy lookups go by string id (one also takes a nullable isActive
 * flag), by application id and by policy number. Collection lookups return all policies, policies
 * by status string and client id, and policies by document type, number and sex.
 */
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Products;
using CustomerAccess.Model.Reports;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IPoliciesRepository : IRepository<Policies>
    {
        Policies GetPolicyId(bool? isActive, string id);
        Policies GetPolicy(string id);
        ICollection<Policies> GetPolicyAll();
        ICollection<Policies> GetStatusPolicies(string status, string clientid);
        Policies GetPolicyByAppId(string applicationId);
        Policies GetPolicyByPolicyNumber(string policyNumber);
        ICollection<Policies> GetPolicies(string docType, string docNumber, string sex);
        ICollection<Policies> GetActivePolicies(string docType, string docNumber, string sex);


    }
}
