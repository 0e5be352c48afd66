using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;
using Z.EntityFramework.Plus;
using System.Linq;
using System;
using System.Data.Entity;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// The change Phone request repository.
    /// </summary>
    public class ChangePhoneRequestRepository : Repository<ChangePhoneRequest>, IChangePhoneRequestRepository
    {
        #region constructor

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="context"></param>
        public ChangePhoneRequestRepository(GenericDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Method that get all change phone request by policy
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="phoneTypeId">the transaction type id</param>
        /// <returns></returns>
        public List<ChangePhoneRequest> GetAllByPolicy(string applicationId, int phoneTypeId)
        {
            // Same eager loading as for change mail requests, but filtered further by transaction
            // type id, so one policy can give separate lists per phone type. A type id that
            // matches nothing gives an empty list.
            return this.GetContext()
                    .Set<ChangePhoneRequest>()
                    .Include(p => p.TransactionRequest)
                    .Include(p => p.TransactionRequest.Policy)
                    .Include(p => p.TransactionRequest.TransactionState)
                    .Include(p => p.TransactionRequest.TransactionType)
                    .Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(applicationId) && x.TransactionRequest.TransactionType.Id == phoneTypeId).ToList();
        }

        #endregion constructor
    }
}
