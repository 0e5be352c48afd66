/*
 * Payments service with two of the repository's lookups, plus a GenerateReport call that takes
 * policy ids, non-nullable from and to dates, and a user.
 */
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Reports;
using System;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IPaymentsService : IService<Payments>
    {
        ICollection<Payments> GetPayments(string id,string currency);

        Report GenerateReport(IList<string> policiesId, DateTime fromDate, DateTime toDate, string user);

        ICollection<Payments> GetPayments(string id, DateTime? from, DateTime? to);


    }
}
