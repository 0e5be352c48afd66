/*
 * Payments repository with three collection lookups: by string id and currency, unfiltered, and by
 * string id with nullable from and to dates.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Policies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CustomerAccess.Interfaces.Data
{
    public interface IPaymentsRepository : IRepository<Payments>
    {
        ICollection<Payments> GetPayments(string id, string currency);
        ICollection<Payments> GetPaymentsAll();
        ICollection<Payments> GetPayments(string id,DateTime? from, DateTime? to);
    }
}
