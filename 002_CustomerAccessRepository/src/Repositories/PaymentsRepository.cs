/*
 * Reads payment rows. The two per-application lookups go through the Z.EntityFramework.Plus query
 * cache and return the newest RDate first. One stamps a caller-chosen currency on each row, and
 * the other narrows the rows by an ADate range in memory. GetPaymentsAll loads every payment with
 * its policy, insured client and products while the symmetric key is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomerAccess.Repository;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Policies;
using System.Data.Entity.SqlServer;
using Z.EntityFramework.Plus;

namespace CustomerAccess.Repository.Repositories
{
    public class PaymentsRepository : Repository<Payments>, IPaymentsRepository
    {
        public PaymentsRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<Payments> GetPayments(string id, string currency)
        {
            // Currency is not part of the query; it is written onto each returned row afterwards,
            // so the caller decides which currency label the payments carry.
            ICollection<Payments> payms = GetContext().Set<Payments>().AsNoTracking().Where(m => m.ApplicationId == id).FromCache().OrderByDescending(m=>m.RDate).ToList();
            foreach (var item in payms)
            {
                item.Currency = currency;
            }
            return payms;
        }

        public ICollection<Payments> GetPaymentsAll()
        { 
            OpenKeySymmetric();
            var payms = GetContext().Set<Payments>().Include("Policies.InsuredClient").Include("Policies.Products").OrderByDescending(m=>m.RDate).ToList();
            CloseKeySymmetric();
            return payms;
        }

        public ICollection<Payments> GetPayments(string id, DateTime? from, DateTime? to)
        {
            List<Payments> payms = GetContext().Set<Payments>().Include("Policies").Where(p => p.ApplicationId == id).FromCache().OrderByDescending(m => m.RDate).ToList();
            // Both bounds are inclusive and are checked after the rows are loaded. When either
            // bound is given, payments with no ADate are dropped, and a null bound leaves that
            // side open.
            if(from != null)
                payms = payms.Where(p => p.ADate.HasValue && p.ADate.Value >= from.Value).ToList();
            if (to != null)
                payms = payms.Where(p => p.ADate.HasValue && p.ADate.Value <= to.Value).ToList();
            return payms.ToList();
        }
     }
} 
