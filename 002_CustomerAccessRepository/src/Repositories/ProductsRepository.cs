/*
 * Builds the coverage list for one application. Products come from the query cache ordered by
 * StartDate, then Coverage, and each is stamped with the caller's currency, a guaranteed rate from
 * the application's policy, a display status from StatusProds and, for the temporary-rent
 * coverage, its daily-rent row. The policy and the base coverage number found on one iteration
 * carry over to later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomerAccess.Repository;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Account;
using System.Linq.Expressions;
using CustomerAccess.Model;
using CustomerAccess.Model.Products;
using CustomerAccess.Model.Policies;
using Z.EntityFramework.Plus;
using System.Data.Entity;

namespace CustomerAccess.Repository.Repositories
{
    public class ProductsRepository : Repository<Products>, IProductsRepository
    {
        // Temporary rent
        private const int TemporaryRentProductId = 2501;

        public ProductsRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<Products> GetProducts(string id, string currency)
        {
            // addPer scales the additional-funds rate, and valExt is the -1 written into the money
            // fields of coverages 4201 and 4202.
            int addPer = 100;
            int valExt = -1;
            Policies pol = null;
            
            OpenKeySymmetric();
            var products = GetContext().Set<Products>().Where(m => m.ApplicationId == id).FromCache().OrderBy(m => m.StartDate).ThenBy(m=>m.Coverage).ToList();
            CloseKeySymmetric();
            // cover holds the base item's coverage number once its policy is found; 0 means none
            // has been found yet.
            var cover = 0;
            foreach (var item in products)
            {
                item.Currency = currency;
                // The base coverage takes the policy's GuranteedRate directly and records its
                // coverage number for the check further down.
                if(item.IsBaseCoverage.Value)
                {
                    OpenKeySymmetric();
                    pol = GetContext().Set<Policies>().Where(m => m.ApplicationId == id).FirstOrDefault();
                    CloseKeySymmetric();
                    if (pol != null)
                    {
                        item.GuranteedRate = pol.GuranteedRate;
                        cover = item.Coverage;
                    }
                }
                else if (item.Coverage == 4201 || item.Coverage == 4202)
                {
                    OpenKeySymmetric();
                    pol = GetContext().Set<Policies>().Where(m => m.ApplicationId == id).FirstOrDefault();
                    CloseKeySymmetric();
                    if (pol != null)
                    {
                        // The additional-funds rate is multiplied by 100, so a stored 3 becomes
                        // 300, and ExtraPremium, SumInsured and Premium are all set to -1.
                        item.GuranteedRate = (pol.GuranteedRateAdditionalFunds * addPer);
                        item.ExtraPremium = valExt;
                        item.SumInsured = valExt;
                        item.Premium = valExt;
                    }
                        
                }
                // Products are ordered by StartDate before Coverage, so only items reached after
                // the base item can take its rate here; items sharing the base coverage number
                // then get the policy's GuranteedRate as well.
                if (cover > 0 && item.Coverage == cover && pol != null)
                {
                    item.GuranteedRate = pol.GuranteedRate;
                }
                if (products != null)
                {
                    // Status matching ignores padding and case and skips soft-deleted StatusProds
                    // rows; with no match, StatusProd stays as loaded.
                    var state = GetContext().Set<StatusProds>().FirstOrDefault(m => (!m.IsDeleted) && m.Status.Trim().ToUpper() == item.StatusDesc.Trim().ToUpper());
                    if (state != null)
                    {
                        item.StatusProd = state.StatusProduct;
                    }
                }
                if (item.Coverage == TemporaryRentProductId)
                {
                    OpenKeySymmetric();
                    // Joins daily-rent rows to this application's policies on PolicyNumber and
                    // keeps the first match, or null when there is none.
                    item.DiaryRent = GetContext().Set<RentaDiaria>()
                        .Join(GetContext().Set<Policies>().Where(p => p.ApplicationId == id), r => r.PolicyNumber, p => p.PolicyNumber, (r, p) => r)
                        .Select(r => r)
                        .FirstOrDefault();
                    CloseKeySymmetric();
                }
            }
            return products;
            }
        }
    }
