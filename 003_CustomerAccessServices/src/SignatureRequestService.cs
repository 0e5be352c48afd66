/*
 * Reads and updates signature requests for policies, with each call opening and disposing its own
 * database context. Lookups either run stored procedures as raw SQL or delegate to
 * SignatureRequestRepository. SaveSignatureOnline records an accepted documentation transaction
 * for a policy. It then stamps each selected signature request with a status, time, user and a
 * link to that transaction.
 */
using System.Collections.Generic;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Enums;
using System.Data.SqlClient;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Transaction;
using System;
using System.Linq;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;

namespace CustomerAccess.Services
{
    public class SignatureRequestService : BaseService<SignatureRequest>, ISignatureRequestService
    {
        public IList<SignatureRequestSP> GetSignatureRequestsByPolicy(string policyNumber)
        {
            using (var ctx = new GenericDbContext())
            {
                // ToList runs the procedure before the context is disposed; result columns map
                // onto SignatureRequestSP by name.
                return ctx.Database.SqlQuery<SignatureRequestSP>
                       (
                           "exec dbo.GetSignatureRequestsByPolicy @policyNumber "
                           ,
                           new SqlParameter("policyNumber", policyNumber)
                       ).ToList();
            }

        }

        public long SaveSignatureOnline(List<long> documentIds, string user, string policyNumber)
        {
            using (var ctx = new GenericDbContext())
            {
                //Crea la Solicitud de Transaccion
                var tr = new TransactionRequests();
                tr.RequestDate = DateTime.Now;
                tr.ProcessedVT = false;

                // SingleOrDefault leaves a reference null when no row matches and throws when more
                // than one does, so an unknown policy number gives a request without a policy.
                tr.TransactionState = ctx.TransactionStates.SingleOrDefault(x => x.Id == (int)TransactionStateEnum.Aceptado);
                tr.TransactionType = ctx.TransactionTypes.SingleOrDefault(x => x.Id == (int)TransactionTypeEnum.AceptaciónDocumentación);
                tr.Policy = ctx.Policies.SingleOrDefault(x => x.PolicyNumber.Equals(policyNumber));

                ctx.TransactionRequests.Add(tr);
                // This first save inserts the transaction request, giving it the Id that is
                // returned, before any documents are linked to it.
                ctx.SaveChanges();

                //Actualiza las Solicitudes de Firma seleccionadas y les agrega la TRId
                var docs = ctx.SignatureRequests.Where(x => documentIds.Contains(x.Id)).ToList();
                // Ids with no matching row are skipped, and an empty list still creates the
                // transaction request. The range bounds are inclusive: types 201 and 250 become
                // Notificado, while 200 and 251 become Firmado.
                foreach (var item in docs)
                {
                    //Si el documento es del 201 al 250, solo se debe notificar
                    if (item.DocumentType >= 201 && item.DocumentType <= 250)
                        item.SignatureOnlineStatus = "Notificado";
                    else
                        item.SignatureOnlineStatus = "Firmado";

                    // All updated requests share the user and the link to tr, but each reads its
                    // own timestamp.
                    item.SignatureOnlineDate = DateTime.Now;
                    item.SignatureOnlineUser = user;
                    item.TransactionRequest = tr;
                }
                // The second save writes the status changes and the links to the transaction.
                ctx.SaveChanges();

                return tr.Id;
            }

        }

        public IList<SignatureRequest> GetAllByPolicy(string applicationId)
        {
            using (var ctx = new GenericDbContext())
            {
                var rep = new SignatureRequestRepository(ctx);
                // The argument is passed unchanged to the repository, inside a context that is
                // disposed when the method returns.
                return rep.GetAllByPolicy(applicationId);
            }
        }

        public IList<SignatureRequest> GetAllByPolicyPending(string policyNumber)
        {
            using (var ctx = new GenericDbContext())
            {
                var rep = new SignatureRequestRepository(ctx);
                return rep.GetAllByPolicyPending(policyNumber);
            }
        }

        public IList<string> GetPoliciesPendingSignatureByUser(int userId)
        {
            using (var ctx = new GenericDbContext())
            {
                // Yields one string per row returned by the procedure, taken from its single
                // column, materialized before the context is disposed.
                return ctx.Database.SqlQuery<string>
                       (
                           "exec dbo.GetPoliciesPendingSignatureByUser @userId "
                           ,
                           new SqlParameter("userId", userId)
                       ).ToList();
            }
        }
    }
}
