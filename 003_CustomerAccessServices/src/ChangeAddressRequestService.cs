/*
 * Records a policy holder's address change request inside one database transaction and lists such
 * requests by policy. InsertEntity first saves a new transaction request and then builds the
 * address request that shares its key. It closes any earlier open pending request of the same type
 * on the same policy by stamping its end date, then saves and commits both steps together. The
 * constructor gives the inherited _repository a repository over its own context, while the other
 * methods each open and dispose a context of their own.
 */
using System;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Repository;
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Enums;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Model.Policies;

namespace CustomerAccess.Services
{
    public class ChangeAddressRequestService : BaseService<ChangeAddressRequest>, IChangeAddressRequestService
    {

        public ChangeAddressRequestService()
        {
            _repository = new ChangeAddressRequestRepository(new GenericDbContext());
        }

        public IList<ChangeAddressRequest> GetAllByPolicy(string applicationId, int transactionTypeId)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                return new ChangeAddressRequestRepository(context).GetAllByPolicy(applicationId, transactionTypeId);
            }
        }

        public ChangeAddressRequest InsertEntity(ChangeAddressRequest entity)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                using (var transactionScope = context.Database.BeginTransaction())
                {
                    //Hago el Request
                    TransactionRequests tr = new TransactionRequests();
                    tr.RequestDate = DateTime.Now;
                    tr.ProcessedVT = false;
                    // State, type and policy are looked up in this context rather than attached
                    // from the caller's entity, so the caller only has to fill in their ids and
                    // the policy's application id; when no row matches, SingleOrDefault leaves the
                    // reference null.
                    tr.TransactionState = context.TransactionStates.SingleOrDefault(x => x.Id == entity.TransactionRequest.TransactionState.Id);
                    tr.TransactionType = context.TransactionTypes.SingleOrDefault(x => x.Id == entity.TransactionRequest.TransactionType.Id);
                    tr.Policy = context.Policies.SingleOrDefault(x => x.ApplicationId.Equals(entity.TransactionRequest.Policy.ApplicationId));
                    context.TransactionRequests.Add(tr);
                    // Saved before the address request is built so that the transaction request
                    // gets its key, which is copied into r.Id just below.
                    context.SaveChanges();
                    //Hasta aca
                    
                    long requestId = tr.Id;
                    ChangeAddressRequest r = new ChangeAddressRequest()
                    {
                        Id = requestId,
                        Address = entity.Address,
                        Apartment = entity.Apartment,
                        Floor = entity.Floor,
                        Locality = entity.Locality,
                        ZipCode = entity.ZipCode,
                        TransactionRequest = tr
                    };

                    // Country is loaded together with the province so the returned request still
                    // carries it after the context is disposed.
                    r.Province = context.Provinces.Include("Country").SingleOrDefault(x => x.Id == entity.Province.Id);

                    //Verifico si ya esta Pendiente => Rechazado
                    ChangeAddressRequest car = context.ChangeAddressRequests.Where(x => x.TransactionRequest.Policy.ApplicationId.Equals(entity.TransactionRequest.Policy.ApplicationId) && !x.TransactionRequest.RequestEndDate.HasValue && x.TransactionRequest.TransactionType.Id == entity.TransactionRequest.TransactionType.Id && x.TransactionRequest.TransactionState.Id == (int)TransactionStateEnum.Pendiente).SingleOrDefault();
                    // The search above runs before r is added, so it can only find older requests;
                    // two or more open pending matches make SingleOrDefault throw, and the
                    // uncommitted transaction is rolled back when it is disposed.
                    if (car != null)
                    {
                        // Looked up by car.Id because a change request shares its key with its
                        // transaction request; for example, address request 42 pairs with
                        // transaction request 42.
                        car.TransactionRequest = context.TransactionRequests.SingleOrDefault(x => x.Id == car.Id);
                        car.TransactionRequest.RequestEndDate = DateTime.Now;
                    }
                    //Hasta aca
                    
                    context.ChangeAddressRequests.Add(r);
                    // This second save writes both the new address request and the end date of the
                    // earlier request.
                    context.SaveChanges();
                    // Commit makes both saves durable together; if anything throws before this
                    // line, disposing the transaction also undoes the first save.
                    transactionScope.Commit();
                    return r;
                }
            }
        }
    }
}
