/*
 * Policy service that repeats five IPoliciesRepository lookup signatures. It adds four calls that
 * each take a list of policy ids and a user string and return a Report; one of them also takes a
 * string-to-string dictionary.
 */
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Reports;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces
{
    /// <summary>
    /// Declared in CustomerAccess.Interfaces, not in the Service namespace used by the other
    /// service interfaces.
    /// </summary>
    public interface IPoliciesService : IService<Policies>
    {
        Policies GetPolicyId(bool? isActive, string id);
        Policies GetPolicy(string id);
        ICollection<Policies> GetPolicyAll();
        ICollection<Policies> GetStatusPolicies(string status, string clientid);

        Report GeneratePolicyReport(IList<string> policiesId, string user);
        Report GenerateAnnualSummaryReport(IList<string> policiesId, string user);
        Report GenerateCoveragesCertificateReport(IList<string> policiesId, string user);
        Report GenerateNonRepetitionClauseReport(IList<string> policiesId, Dictionary<string, string> business, string user);

        Policies GetPolicyByAppId(string applicationId);



    }
}
