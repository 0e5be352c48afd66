/*
 * Manages client forms: it reads single forms by numeric or string id, reads the full list, and
 * writes forms with an audit trail. Each method opens its own GenericDbContext. Writes run the
 * form change and its AuditObjectsBuilder record inside one transaction, using the inherited
 * currentUser and the IP on the form. Updates copy changed fields onto the stored row, and
 * removals are soft deletes that set IsDeleted. Any failure rolls back the transaction and is
 * rethrown wrapped in a general Exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using CustomerAccess.Model.Audit;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;
using CustomerAccess.Services.Builders;


namespace CustomerAccess.Services
{
    public class FormClientsService : BaseService<FormClients>, IFormClientsService
    {
        /// <summary>
        /// Replaced on each call with a repository over that call's context.
        /// </summary>
        private IFormClientsRepository _Repository;

        public FormClientsService() : base() { }

        /// <summary>
        /// Looks up by numeric key through the repository's GetById; GetForm below takes a string
        /// id and calls the repository's GetForm instead.
        /// </summary>
        public FormClients GetFormCliente(int id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new FormClientsRepository(context);

                return _Repository.GetById(id);
            }
        }
        public ICollection<FormClients> GetFormsClients()
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new FormClientsRepository(context);

                return _Repository.GetFormsClients();
            }
        }
        public FormClients GetForm(string id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new FormClientsRepository(context);

                return _Repository.GetForm(id);
            }
        }
        /// <summary>
        /// Follows the same flow as the other audited inserts: save the form, then save its ADD
        /// audit, then commit.
        /// </summary>
        public override void Insert(FormClients formClients)
        {
            using (var context = new GenericDbContext())
            {
                using (var contextTransaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        _repository = _Repository = new FormClientsRepository(context);
                        var auditRepository = new AuditObjectsRepository(context);

                        _Repository.Insert(formClients);
                        // Saving before the audit is built puts any database-assigned key into
                        // formClients.Id.
                        context.SaveChanges();

                        // Insert New Audit
                        AuditObjectsBuilder<FormClients> newAudit = new AuditObjectsBuilder<FormClients>();

                        newAudit.Type = AuditObjectsBuilder<FormClients>.AuditTypes.ADD;
                        newAudit.CurrentUser = currentUser;
                        newAudit.EntityId = formClients.Id;
                        newAudit.UserIp = formClients.UserIp;

                        auditRepository.Insert(newAudit.Build());
                        context.SaveChanges();

                        // Reached only if both saves succeed; otherwise the catch rolls back both
                        // rows.
                        contextTransaction.Commit();
                    }
                    catch (Exception e)
                    {
                        contextTransaction.Rollback();
                        throw new Exception("Ha Ocurrido un error insertando la entidad", e);
                    }
                }
            }
        }

        public override void Update(FormClients formClients)
        {
            using (var context = new GenericDbContext())
            {
                // Sets the inherited _repository so that the GetById call below reads through this
                // context.
                _repository = _Repository = new FormClientsRepository(context);

                var dbFormClients = GetById(formClients.Id);
                

                // Name, Descript and FormFile decide whether anything is written; if all three
                // match, the method returns without a transaction, so a differing File alone does
                // not trigger an update.
                if (dbFormClients.Name != formClients.Name
                    || dbFormClients.Descript != formClients.Descript || dbFormClients.FormFile != formClients.FormFile)
                {
                    using (var contextTransaction = context.Database.BeginTransaction())
                    {
                        try
                        {
                            var auditRepository = new AuditObjectsRepository(context);
                            // The audit text holds only Name and Descript, for example "Name: Form
                            // A / Descript: Old"; FormFile and File are copied below but not
                            // written to the log.
                            string lastValue = string.Format("Name: {0} / Descript: {1}", dbFormClients.Name, dbFormClients.Descript);
                            string newValue = string.Format("Name: {0} / Descript: {1}", formClients.Name, formClients.Descript);

                            dbFormClients.Name = formClients.Name;
                            dbFormClients.Descript = formClients.Descript;
                            dbFormClients.FormFile = formClients.FormFile;
                            // File is copied whenever the update proceeds, even though it is not
                            // part of the change check above.
                            dbFormClients.File = formClients.File;

                            _Repository.Update(dbFormClients);

                            // Insert AuditObject
                            AuditObjectsBuilder<FormClients> newAudit = new AuditObjectsBuilder<FormClients>();

                            newAudit.Type = AuditObjectsBuilder<FormClients>.AuditTypes.EDIT;
                            newAudit.CurrentUser = currentUser;
                            newAudit.LastValue = lastValue;
                            newAudit.NewValue = newValue;
                            // The audit id comes from the incoming object; the loaded row has the
                            // same Id because it was fetched by it.
                            newAudit.EntityId = formClients.Id;
                            newAudit.UserIp = formClients.UserIp;

                            auditRepository.Insert(newAudit.Build());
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
        /// Soft-deletes each listed form and logs one DELETE audit per row, all inside one
        /// transaction.
        /// </summary>
        public void RemoveMultiple(IEnumerable<FormClients> forms)
        {
            using (var context = new GenericDbContext())
            {
                using (var contextTransaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        _repository = _Repository = new FormClientsRepository(context);
                        var auditRepository = new AuditObjectsRepository(context);

                        foreach (var f in forms)
                        {
                            var dbForm = _repository.GetById(f.Id);

                            // Unknown ids are skipped with no audit and no error.
                            if (dbForm != null)
                            {
                                dbForm.IsDeleted = true;
                                _Repository.Update(dbForm);

                                // Insert AuditObject
                                AuditObjectsBuilder<FormClients> newAudit = new AuditObjectsBuilder<FormClients>();

                                newAudit.Type = AuditObjectsBuilder<FormClients>.AuditTypes.DELETE;
                                newAudit.CurrentUser = currentUser;
                                newAudit.EntityId = f.Id;
                                newAudit.UserIp = f.UserIp;

                                auditRepository.Insert(newAudit.Build());
                                // Rows are written per item but stay uncommitted until the commit
                                // after the loop, so a failure on the third of five forms undoes
                                // the first two as well.
                                context.SaveChanges();
                            }
                        }

                        // An empty list commits an empty transaction.
                        contextTransaction.Commit();
                    }
                    catch (DbEntityValidationException ex)
                    {
                        // A validation failure rolls back the whole batch, as any other failure
                        // does, and is rethrown wrapped.
                        contextTransaction.Rollback();
                        throw new Exception("Ha Ocurrido un error eliminando la entidad", ex);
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
