/*
 * Records phone change requests and lists them by policy and phone type. Inside one database
 * transaction, InsertEntity saves a new transaction request and builds the phone request that
 * shares its key. It then closes any earlier open pending request of the same transaction type on
 * the same policy, and saves and commits. Each method opens and disposes its own context.
 */
using System;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Repository;
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Enums;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Transaction;

namespace CustomerAccess.Services
{
    public class ChangePhoneRequestService : BaseService<ChangePhoneRequest>, IChangePhoneRequestService
    {
        public List<ChangePhoneRequest> GetAllByPolicy(string applicationId, int phoneTypeId)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                return new ChangePhoneRequestRepository(context).GetAllByPolicy(applicationId, phoneTypeId);
            }
        }

        public ChangePhoneRequest InsertEntity(ChangePhoneRequest entity)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                using (var transactionScope = context.Database.BeginTransaction())
                {
                    //Hago el Request
                    TransactionRequests tr = new TransactionRequests();
                    tr.RequestDate = DateTime.Now;                    
                    // Only the ids of the state and type, plus the policy's application id, are
                    // read from the caller's entity; the objects themselves come from this
                    // context, and a missing row leaves the reference null.
                    tr.TransactionState = context.TransactionStates.SingleOrDefault(x => x.Id == entity.TransactionRequest.TransactionState.Id);
                    tr.TransactionType = context.TransactionTypes.SingleOrDefault(x => x.Id == entity.TransactionRequest.TransactionType.Id);
                    tr.ProcessedVT = false;
                    tr.Policy = context.Policies.SingleOrDefault(x => x.ApplicationId.Equals(entity.TransactionRequest.Policy.ApplicationId));
                    context.TransactionRequests.Add(tr);
                    // The key produced by this save becomes the phone request's Id below, so the
                    // two rows stay paired one to one.
                    context.SaveChanges();
                    //Hasta aca

                    long requestId = tr.Id;
                    ChangePhoneRequest r = new ChangePhoneRequest()
                    {
                        Id = requestId,
                        Number = entity.Number,
                        CountryCodeNumber = entity.CountryCodeNumber,
                        ProvinceCodeNumber = entity.ProvinceCodeNumber,
                        InternalNumber = entity.InternalNumber,
                        TransactionRequest = tr
                    };

                    //Verifico si ya esta Pendiente => Rechazado
                    ChangePhoneRequest cpr = context.ChangePhoneRequests.Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(entity.TransactionRequest.Policy.ApplicationId) && !x.TransactionRequest.RequestEndDate.HasValue && x.TransactionRequest.TransactionType.Id == entity.TransactionRequest.TransactionType.Id && x.TransactionRequest.TransactionState.Id == (int)TransactionStateEnum.Pendiente).SingleOrDefault();
                    // r has not been added yet, so only older requests can match; two or more
                    // matches make SingleOrDefault throw, and the transaction is never committed.
                    if (cpr != null)
                    {
                        //Agrego la fecha de fin
                        cpr.TransactionRequest = context.TransactionRequests.SingleOrDefault(x => x.Id == cpr.Id);
                        // The earlier request is closed at the moment the new one is recorded, and
                        // the save below writes both changes.
                        cpr.TransactionRequest.RequestEndDate = DateTime.Now;
                    }
                    //Hasta aca

                    context.ChangePhoneRequests.Add(r);
                    context.SaveChanges();
                    // Commit makes both saves permanent together.
                    transactionScope.Commit();
                    return r;
                }
            }
        }
    }
}
