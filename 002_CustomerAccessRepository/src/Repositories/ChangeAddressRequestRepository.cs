/*
 * Loads the address-change requests for one policy and transaction type, together with each one's
 * transaction request, that request's policy, state and type, and the province with its country.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Audit;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;

namespace CustomerAccess.Repository.Repositories
{
    public class ChangeAddressRequestRepository : Repository<ChangeAddressRequest>, IChangeAddressRequestRepository
    {
        public ChangeAddressRequestRepository(GenericDbContext context) : base(context)
        {
        }

       

        /// <summary>
        /// Metodo para obtener la lista de solicitud de cambio de direccion por poliza y tipo de transaccion
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="transactionTypeId"></param>
        /// <returns></returns>
        public IList<ChangeAddressRequest> GetAllByPolicy(string applicationId, int transactionTypeId)
        {
            // Lazy loading and proxies are off in GenericDbContext, so any navigation that callers
            // use must be named here or it stays null; each dotted path also loads its parent. The
            // Where clause is translated to SQL that joins through TransactionRequest, Policy and
            // TransactionType. For example, a policy with three requests, two of them of type 5,
            // returns those two; when nothing matches, the result is an empty list.
            return GetContext().Set<ChangeAddressRequest>().Include("TransactionRequest")
                .Include("TransactionRequest.Policy")
                .Include("TransactionRequest.TransactionState")
                .Include("TransactionRequest.TransactionType")
                .Include("Province")
                .Include("Province.Country")
                .Where(x => 
                x.TransactionRequest.Policy.ApplicationId.Equals(applicationId) 
                && x.TransactionRequest.TransactionType.Id == transactionTypeId).ToList();
        }
    }
}
