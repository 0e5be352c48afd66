/*
 * Reads policies and builds policy reports. The data reads open a GenericDbContext per call and
 * pass their arguments unchanged to PoliciesRepository: all policies, one by id, one by id with an
 * optional active filter, by status for a client, or by application id. The four report methods
 * share one shape: no ids give null, one id calls the report's Generate, and several call
 * GenerateMultiple with the full list. The report methods open no context themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Reports;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Repository;
using CustomerAccess.Services.Reports;
using CustomerAccess.Interfaces;

namespace CustomerAccess.Services
{
    public class PoliciesService : BaseService<Policies>, IPoliciesService
    {
        /// <summary>
        /// Replaced on each call with a repository over that call's context.
        /// </summary>
        private IPoliciesRepository _Repository;

        public PoliciesService() : base() { }

        public ICollection<Policies> GetPolicyAll()
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PoliciesRepository(context);
                return _Repository.GetPolicyAll();
            }
        }

        public Policies GetPolicy(string id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PoliciesRepository(context);
                return _Repository.GetPolicy(id);
            }
        }

        /// <summary>
        /// A null isActive is forwarded as-is to the repository.
        /// </summary>
        public Policies GetPolicyId(bool? isActive, string id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PoliciesRepository(context);
                return _Repository.GetPolicyId(isActive, id);
            }
        }

        public ICollection<Policies> GetStatusPolicies(string status, string clientid)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PoliciesRepository(context);
                return _Repository.GetStatusPolicies(status, clientid);
            }
        }

        public Report GenerateAnnualSummaryReport(IList<string> policiesId, string user)
        {
            var report = new AnnualSummaryReport();

            // Zero ids return null, one id uses the single-policy report, and two or more use the
            // multi-policy one.
            var policiesCount = policiesId.Count();

            if (policiesCount == 1)
            {
                return report.Generate(policiesId[0], user);
            }
            else if (policiesCount > 1)
            {
                return report.GenerateMultiple(policiesId, user);
            }
            else { return null; }
        }

        public Report GeneratePolicyReport(IList<string> policiesId, string user)
        {
            var report = new PolicyReport();

            var policiesCount = policiesId.Count();

            if (policiesCount == 1)
            {
                return report.Generate(policiesId[0], user);
            }
            else if (policiesCount > 1)
            {
                return report.GenerateMultiple(policiesId, user);
            }
            else { return null; }
        }

        public Report GenerateCoveragesCertificateReport(IList<string> policiesId, string user)
        {
            var report = new CertificadoCoberturaReport();

            var policiesCount = policiesId.Count();

            if (policiesCount == 1)
            {
                // An empty string is passed as the first argument here and in the multiple case
                // below.
                return report.Generate("", policiesId[0], user);
            }
            else if (policiesCount > 1)
            {
                return report.GenerateMultiple("", policiesId, user);
            }
            else { return null; }
        }

        public Report GenerateNonRepetitionClauseReport(IList<string> policiesId, Dictionary<string, string> business, string user)
        {
            var report = new ClausulaNoRepeticionReport();

            var policiesCount = policiesId.Count();

            if (policiesCount == 1)
            {
                // The business dictionary is forwarded unchanged to either report method.
                return report.Generate("", policiesId[0], business, user);
            }
            else if (policiesCount > 1)
            {
                return report.GenerateMultiple("", policiesId, business, user);
            }
            else { return null; }
        }

        public Policies GetPolicyByAppId(string applicationId)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PoliciesRepository(context);
                return _Repository.GetPolicyByAppId(applicationId);
            }
        }
    }
}
