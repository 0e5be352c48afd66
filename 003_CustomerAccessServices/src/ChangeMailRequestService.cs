/*
 * Records e-mail change requests with a one-time validation token, lists them by policy, and
 * confirms them when the token comes back. InsertEntity generates the token and saves a new
 * transaction request. It then builds the mail request that shares its key, closes any earlier
 * open mail request on the policy, and commits everything in one transaction. ValidateMail later
 * looks the token up and marks the matching open, unconfirmed request as confirmed.
 */
using System;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Repository;
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Model.Clients;
using System.Security.Cryptography;
using System.Text;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Model.Policies;

namespace CustomerAccess.Services
{
    public class ChangeMailRequestService : BaseService<ChangeMailRequest>, IChangeMailRequestService
    {
        public IList<ChangeMailRequest> GetAllByPolicy(string applicationId)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                return new ChangeMailRequestRepository(context).GetAllByPolicy(applicationId);
            }
        }

        public ChangeMailRequest InsertEntity(ChangeMailRequest entity)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                using (var transactionScope = context.Database.BeginTransaction())
                {
                    //Genero validacion
                    byte[] tokenBytes = new byte[32];
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    {
                        rng.GetBytes(tokenBytes);
                    }
                    // Thirty-two random bytes encode to a 44-character Base64 token (11 groups of
                    // 4 characters, with the last group ending in one '=' of padding); it is
                    // stored on the request and later matched by ValidateMail.
                    string tokenValidate = System.Convert.ToBase64String(tokenBytes);

                    //Hago el Request
                    TransactionRequests tr = new TransactionRequests();
                    tr.TransactionState = context.TransactionStates.SingleOrDefault(x => x.Id == entity.TransactionRequest.TransactionState.Id); ;
                    tr.TransactionType = context.TransactionTypes.SingleOrDefault(x => x.Id == entity.TransactionRequest.TransactionType.Id);
                    tr.RequestDate = DateTime.Now;
                    tr.ProcessedVT = false;
                    tr.Policy = context.Policies.SingleOrDefault(x => x.ApplicationId.Equals(entity.TransactionRequest.Policy.ApplicationId));
                    context.TransactionRequests.Add(tr);
                    // This save gives the transaction request the key that the mail request reuses
                    // just below.
                    context.SaveChanges();
                    //Hasta aca

                    long requestId = tr.Id;
                    ChangeMailRequest r = new ChangeMailRequest()
                    {
                        Id = requestId,
                        Confirm = false,
                        Mail = entity.Mail,
                        TransactionRequest = tr,
                        TokenValidate = tokenValidate
                    };

                    //Verifico si ya esta Pendiente => Rechazado
                    ChangeMailRequest cmr = context.ChangeMailRequests.Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(entity.TransactionRequest.Policy.ApplicationId) && !x.TransactionRequest.RequestEndDate.HasValue).SingleOrDefault();
                    // Unlike the address and phone services, the search above ignores transaction
                    // type and state, so any open mail request on the same policy is closed. It
                    // runs before r is added, and more than one open match makes SingleOrDefault
                    // throw before anything is committed.
                    if (cmr != null)
                    {
                        // Reloaded by cmr.Id, which equals the key of its transaction request.
                        cmr.TransactionRequest = context.TransactionRequests.SingleOrDefault(x => x.Id == cmr.Id); 
                        cmr.TransactionRequest.RequestEndDate = DateTime.Now;
                    }
                    //Hasta aca

                    context.ChangeMailRequests.Add(r);
                    // Writes the new mail request and the earlier request's end date; the commit
                    // below then keeps both saves together.
                    context.SaveChanges();
                    transactionScope.Commit();
                    return r;
                }
            }
        }

        public bool ValidateMail(string token)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                // A token matches only while its request is still open and unconfirmed, so a
                // second call with the same token returns false.
                ChangeMailRequest cr = context.ChangeMailRequests.SingleOrDefault(x => x.TokenValidate.Equals(token) && !x.TransactionRequest.RequestEndDate.HasValue && !x.Confirm);
                if (cr != null)
                {
                    cr.Confirm = true;
                    context.SaveChanges();
                    return true;
                }
                return false;
           
            }

        }
    }
}
