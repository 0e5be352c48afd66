/*
 * Manages FAQ entries, reading them sorted by their Order value and recording every insert, edit
 * and soft delete in an audit table. Each public method opens its own GenericDbContext and builds
 * repositories over it. For writes, the entity change and its audit record run inside one database
 * transaction, so either both are stored or neither is. Audit records come from
 * AuditObjectsBuilder, using the inherited currentUser and the IP carried on the entity. Failures
 * roll the transaction back and are rethrown wrapped in a general Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using CustomerAccess.Model;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Audit;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;
using CustomerAccess.Services.Builders;

namespace CustomerAccess.Services
{
    public class FaqsService : BaseService<Faqs>, IFaqsService
    {
        /// <summary>
        /// Replaced on every call with a repository bound to that call's context; the write methods
        /// also assign it to the inherited _repository.
        /// </summary>
        private IFaqsRepository _FaqsRepository;

        public FaqsService() : base() { }

        public ICollection<Faqs> GetFaqs()
        {
            using (var context = new GenericDbContext())
            {
                _FaqsRepository = new FaqsRepository(context);
                // ToList runs inside the using block, so the query executes and the ordered list
                // is built before the context is disposed; stored orders 3, 1, 2 come back as 1,
                // 2, 3.
                return _FaqsRepository.GetFaqs().OrderBy(f => f.Order).ToList();
            }
        }

        public override void Insert(Faqs entity)
        {
            using (var context = new GenericDbContext())
            {
                using (var contextTransaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        // Both the inherited _repository and the typed field point at a repository
                        // over this context, so base members used later work on the same context
                        // and transaction.
                        _repository = _FaqsRepository = new FaqsRepository(context);
                        var auditRepository = new AuditObjectsRepository(context);

                        _FaqsRepository.Insert(entity);
                        // The entity row is saved first so that any key the database assigns is in
                        // entity.Id before the audit record copies it.
                        context.SaveChanges();

                        // Insert New Audit
                        AuditObjectsBuilder<Faqs> newAudit = new AuditObjectsBuilder<Faqs>();

                        newAudit.Type = AuditObjectsBuilder<Faqs>.AuditTypes.ADD;
                        newAudit.CurrentUser = currentUser;
                        newAudit.EntityId = entity.Id;
                        newAudit.UserIp = entity.UserIp;

                        auditRepository.Insert(newAudit.Build());
                        context.SaveChanges();

                        // Commit happens only after both the entity and its audit row are saved;
                        // an exception in either SaveChanges skips it and reaches the rollback
                        // below.
                        contextTransaction.Commit();
                    }
                    catch (Exception e)
                    {
                        contextTransaction.Rollback();
                        // The original exception is kept as the inner exception.
                        throw new Exception("Ha Ocurrido un error insertando la entidad", e);
                    }
                }
            }
        }
        public override void Update(Faqs faqs)
        {
            using (var context = new GenericDbContext())
            {
                _repository = _FaqsRepository = new FaqsRepository(context);

                // GetById runs after _repository is set to this call's repository, so the lookup
                // uses the current context.
                var dbFaqs = GetById(faqs.Id);

                // Only Title, Description and Order count as changes; if all three match, no
                // transaction is opened and nothing is saved or audited.
                if (dbFaqs.Title != faqs.Title
                    || dbFaqs.Description != faqs.Description || dbFaqs.Order != faqs.Order)
                {
                    using (var contextTransaction = context.Database.BeginTransaction())
                    {
                        try
                        {
                            var auditRepository = new AuditObjectsRepository(context);
                            // Old and new values are captured as text before the tracked entity is
                            // overwritten, for example "Title: A / Description: B / Order: 2".
                            string lastValue = "Title: " + dbFaqs.Title + " / Description: " + dbFaqs.Description + " / Order: " + dbFaqs.Order;
                            string newValue = "Title: " + faqs.Title + " / Description: " + faqs.Description + " / Order: " + faqs.Order;

                            dbFaqs.Title = faqs.Title;
                            dbFaqs.Description = faqs.Description;
                            dbFaqs.Order = faqs.Order;

                            // Changes are copied onto the loaded entity rather than attaching the
                            // incoming object, so fields other than these three keep their stored
                            // values.
                            _FaqsRepository.Update(dbFaqs);

                            // Insert AuditObject
                            AuditObjectsBuilder<Faqs> newAudit = new AuditObjectsBuilder<Faqs>();

                            newAudit.Type = AuditObjectsBuilder<Faqs>.AuditTypes.EDIT;
                            newAudit.CurrentUser = currentUser;
                            newAudit.LastValue = lastValue;
                            newAudit.NewValue = newValue;
                            newAudit.EntityId = dbFaqs.Id;
                            newAudit.UserIp = faqs.UserIp;

                            auditRepository.Insert(newAudit.Build());
                            // A single SaveChanges writes both the update and the audit row.
                            context.SaveChanges();

                            contextTransaction.Commit();
                        }
                        catch (Exception e)
                        {
                            contextTransaction.Rollback();
                            throw new Exception("Ha Ocurrido un error actualizando la entidad", e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Soft-deletes each FAQ by setting IsDeleted and logs one DELETE audit per row; all rows
        /// share one transaction, so one failure undoes the whole batch.
        /// </summary>
        public void RemoveMultiple(IEnumerable<Faqs> faqs)
        {
            using (var context = new GenericDbContext())
            {
                using (var contextTransaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        _repository = _FaqsRepository = new FaqsRepository(context);
                        var auditRepository = new AuditObjectsRepository(context);

                        foreach (var f in faqs)
                        {
                            var dbFaqs = _repository.GetById(f.Id);

                            // Ids with no matching row are skipped without an audit entry or an
                            // error.
                            if (dbFaqs != null)
                            {
                                dbFaqs.IsDeleted = true;
                                _FaqsRepository.Update(dbFaqs);

                                // Insert AuditObject
                                AuditObjectsBuilder<Faqs> newAudit = new AuditObjectsBuilder<Faqs>();

                                newAudit.Type = AuditObjectsBuilder<Faqs>.AuditTypes.DELETE;
                                newAudit.CurrentUser = currentUser;
                                // The audit takes the id and IP from the caller's item, not from
                                // the loaded row.
                                newAudit.EntityId = f.Id;
                                newAudit.UserIp = f.UserIp;

                                auditRepository.Insert(newAudit.Build());
                                // Saving per item writes rows inside the open transaction; they
                                // become permanent only at the commit after the loop. An empty
                                // sequence commits an empty transaction.
                                context.SaveChanges();
                            }
                        }

                        contextTransaction.Commit();
                    }
                    catch (Exception e)
                    {
                        contextTransaction.Rollback();
                        throw new Exception("Ha Ocurrido un error eliminando la entidad", e);
                    }
                }
            }
        }
    }
}
