/*
 * Reads change-mail requests for a policy, found by the policy's ApplicationId through each
 * request's TransactionRequest. One query returns every matching request with its transaction,
 * policy, state and type loaded. The other returns a single request whose transaction has no end
 * date yet.
 */
using System.Linq;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using Z.EntityFramework.Plus;
using System.Collections.Generic;
using System;
using System.Data.Entity;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// The change mail request repository.
    /// </summary>
    public class ChangeMailRequestRepository : Repository<ChangeMailRequest>, IChangeMailRequestRepository
    {
        #region constructor

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="context"></param>
        public ChangeMailRequestRepository(GenericDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Method that get all change mail request
        /// </summary>
        /// <param name="applicationId">filter application id of the policy</param>
        /// <returns></returns>
        public IList<ChangeMailRequest> GetAllByPolicy(string applicationId)
        {
            // The Include calls load the transaction and its policy, state and type in the same
            // query, so callers can read them from the returned list without further loads.
            return this.GetContext()
                    .Set<ChangeMailRequest>()
                    .Include(p => p.TransactionRequest)
                    .Include(p => p.TransactionRequest.Policy)
                    .Include(p => p.TransactionRequest.TransactionState)
                    .Include(p => p.TransactionRequest.TransactionType)
                    .Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(applicationId)).ToList();
        }

        public ChangeMailRequest GetChangeMailRequestByPolicy(string applicationId)
        {
            // Only a request whose TransactionRequest.RequestEndDate is null qualifies. When
            // several do, FirstOrDefault takes one in no set order, and when none does it gives
            // null.
            return this.GetContext().Set<ChangeMailRequest>().Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(applicationId) && x.TransactionRequest.RequestEndDate == null).FirstOrDefault();
        }

        #endregion constructor
    }
}
