/*
 * Reads payments for a string id, filtered either by currency or by an optional date range, and
 * produces a payment detail report for one or more policies. Reads go through PaymentsRepository
 * over a per-call GenericDbContext. The report path looks up the policy holder's name through
 * PoliciesService and hands generation to DetallePagosReport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using CustomerAccess.Model.Reports;
using CustomerAccess.Model.Policies;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;
using CustomerAccess.Services.Reports;

namespace CustomerAccess.Services
{
    public class PaymentsService : BaseService<Payments>, IPaymentsService
    {
        private IPaymentsRepository _Repository;

        public PaymentsService() : base() { }

        public ICollection<Payments> GetPayments(string id, string currency)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PaymentsRepository(context);
                return _Repository.GetPayments(id, currency);
            }
        }

        /// <summary>
        /// Null from or to values are passed through to the repository unchanged.
        /// </summary>
        public ICollection<Payments> GetPayments(string id, DateTime? from, DateTime? to)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PaymentsRepository(context);
                return _Repository.GetPayments(id, from, to);
            }
        }

        public Report GenerateReport(IList<string> policiesId, DateTime fromDate, DateTime toDate, string user)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new PaymentsRepository(context);
                var policiesService = new PoliciesService();
                var detallePagosReport = new DetallePagosReport();

                var policiesCount = policiesId.Count();

                // An empty list returns null without any lookup.
                if (policiesCount > 0)
                {
                    // Only the first policy is looked up, with null for the isActive filter; its
                    // holder's first and last names, joined by a space, name the client for every
                    // policy in the report.
                    var policy = policiesService.GetPolicyId(null, policiesId.First());
                    var clientName = policy.LPFirstName + " " + policy.LPLastName;

                    // One id goes to Generate; two or more, for example ["A","B"], go to
                    // GenerateMultiple with the whole list and the client name taken from policy
                    // A.
                    if (policiesCount == 1)
                    {
                        return detallePagosReport.Generate(clientName, policiesId[0], fromDate, toDate, user);
                    }
                    else if (policiesCount > 1)
                    {
                        return detallePagosReport.GenerateMultiple(clientName, policiesId, fromDate, toDate, user);
                    }
                    else { return null; }
                }
                else { return null; }
            }
        }
    }
}
