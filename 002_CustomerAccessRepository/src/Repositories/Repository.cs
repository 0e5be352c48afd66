/*
 * Gives generic data access for one entity type over a shared GenericDbContext. Queries read
 * context.Set<T>(), while Insert, Update, SaveOrUpdate, Delete and AttachWithChilds only change
 * tracked state. That state reaches the database when Save or Commit calls SaveChanges.
 * BeginTransaction, Commit and Rollback drive one transaction. OpenKeySymmetric may start a second
 * one, so the symmetric key stays on one connection until CloseKeySymmetric, and key-dependent
 * queries must run between those two calls.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using Z.EntityFramework.Plus;

namespace CustomerAccess.Repository.Repositories
{
    public class Repository<T> : IRepository<T> where T : class
    {
        /// <summary>
        /// Every operation uses this context; the parameterless constructor leaves it null, so only
        /// instances built with a context can run these members.
        /// </summary>
        protected readonly GenericDbContext context;
        /// <summary>
        /// Set by BeginTransaction and used by Commit and Rollback; it stays assigned after either
        /// call.
        /// </summary>
        protected DbContextTransaction contextTransaction;
        private DbContextTransaction keyTransaction;

        public Repository()
        {
        }

        public Repository(GenericDbContext _context)
        {
            context = _context;
            // Points the process-wide query cache of Z.EntityFramework.Plus at
            // MemoryCache.Default; each construction assigns the same instance again.
            QueryCacheManager.Cache = MemoryCache.Default;
        }

        public GenericDbContext GetContext()
        {
            return context;
        }
        
        /// <summary>
        /// Starts a transaction only when none is running, so the key stays open for the same
        /// connection until CloseKeySymmetric commits the transaction begun here.
        /// </summary>
        public void OpenKeySymmetric()
        {
            if (context.Database.CurrentTransaction == null)
            {
                keyTransaction = context.Database.BeginTransaction();
            }
            context.Database.ExecuteSqlCommand("OPEN SYMMETRIC KEY CustomerAccessDataKey DECRYPTION BY CERTIFICATE SSISCertificate");
        }

        /// <summary>
        /// Does nothing without a current transaction; otherwise closes the key only if
        /// sys.openkeys reports it open, then commits the transaction that OpenKeySymmetric began,
        /// leaving a caller's own transaction running.
        /// </summary>
        public void CloseKeySymmetric()
        {
            if (context.Database.CurrentTransaction != null)
            {
                context.Database.ExecuteSqlCommand("IF((SELECT SUM(ISNULL(status,0)) FROM sys.openkeys) > 0) CLOSE SYMMETRIC KEY CustomerAccessDataKey");
                if (keyTransaction != null)
                {
                    keyTransaction.Commit();
                    keyTransaction = null;
                }
            }
        }

        public T GetById(int Id)
        {
            // Find returns an entity the context already tracks without a database round trip and
            // queries only otherwise; it yields null when no row has that key.
            return context.Set<T>().Find(Id);
        }

        public virtual IQueryable<T> GetAll()
        {
            return context.Set<T>();
        }

        public virtual IEnumerable<T> GetAllReadOnly()
        {
            return context.Set<T>().AsNoTracking();
        }
        
        public IQueryable<T> GetQuery()
        {
            return context.Set<T>();
        }

        public IEnumerable<T> Where(Expression<Func<T, bool>> predicate)
        {
            // The predicate goes through IQueryable.Where and runs in the database when
            // enumerated, but the result is typed IEnumerable, so any LINQ a caller adds
            // afterwards runs in memory.
            return context.Set<T>().Where(predicate);
        }

        public void Insert(T o)
        {
            context.Set<T>().Add(o);
        }

        public void Update(T o)
        {
            var entry = context.Entry(o);
            // Throws if T has no property marked [Key].
            object PK = GetPrimaryKey(entry);
            // A tracked entity needs nothing, since the change tracker already sees its edits. A
            // detached one is either copied onto the instance Find returns, which leaves o itself
            // detached, or attached and flagged Modified so SaveChanges writes every column.
            if (entry.State == EntityState.Detached)
            {
                var set = context.Set<T>();
                T foundEntity = set.Find(PK);
                if (foundEntity != null)
                {
                    context.Entry(foundEntity).CurrentValues.SetValues(o);
                }
                else
                {
                    context.Set<T>().Attach(o);
                    entry.State = EntityState.Modified;
                }
            }
        }

        private object GetPrimaryKey(DbEntityEntry entry)
        {
            var entryEntity = entry.Entity;
            // Reflection takes the first public property carrying KeyAttribute and passes its
            // single value to Find.
            var keyProperty = entryEntity.GetType().GetProperties().FirstOrDefault(prop => Attribute.IsDefined(prop, typeof(System.ComponentModel.DataAnnotations.KeyAttribute)));

            return keyProperty.GetValue(entryEntity, null);
        }

        public void Update(T o, HashSet<Type> childTypes)
        {
            AttachWithChilds(o, childTypes);
        }

        public void Insert(IEnumerable<T> oo)
        {
            foreach (T o in oo)
            {
                Insert(o);
            }
        }

        public virtual void Save(string nombreUsuario)
        {            
            context.SaveChanges();
        }

        public void SaveOrUpdate(T o)
        {
            var entry = context.Entry(o);
            object PK = GetPrimaryKey(entry);
            // Same path as Update, except that an entity Find does not return is flagged Added, so
            // SaveChanges inserts it instead of updating it.
            if (entry.State == EntityState.Detached)
            {
                var set = context.Set<T>();
                T foundEntity = set.Find(PK);
                if (foundEntity != null)
                {
                    context.Entry(foundEntity).CurrentValues.SetValues(o);
                }
                else
                {
                    context.Set<T>().Attach(o);
                    entry.State = EntityState.Added;
                }
            }
        }
        
        public void Delete(T o)
        {
            // Entities implementing ILogicalDelete are kept and only marked inactive; for a
            // tracked entity that change is written as an update when SaveChanges runs.
            if (o is ILogicalDelete)
            {
                ((ILogicalDelete)o).Activo = false;
            }
            else
            {
                context.Set<T>().Remove(o);
            }
        }

        public void Delete(int id)
        {
            var entity = GetById(id);
            Delete(entity);
        }

        public void BeginTransaction()
        {
            contextTransaction = context.Database.BeginTransaction();
        }

        public void Rollback()
        {
            if (contextTransaction != null)
            {
                contextTransaction.Rollback();
            }
        }

        public void Commit(string nombreUsuario)
        {
            // Saving first sends the pending changes inside the open transaction before it is
            // committed.
            Save(nombreUsuario);
            if (contextTransaction != null)
            {
                contextTransaction.Commit();
            }
        }

        public void AttachWithChilds(T rootEntity, HashSet<Type> childTypes)
        {
            context.Set<T>().Attach(rootEntity);
            context.Entry(rootEntity).State = EntityState.Modified;
            // Attaching the root also attaches its reachable graph as Unchanged; the loop then
            // sorts those children by type.
            foreach (var entry in context.ChangeTracker.Entries())
            {
                // The loop covers every Unchanged entry in the context, including entities tracked
                // before this call, not only the graph just attached.
                if (entry.State == EntityState.Unchanged && entry.Entity != rootEntity)
                {
                    // GetObjectType maps a dynamic proxy type back to its entity type, so
                    // childTypes can list plain entity classes. Example: with childTypes holding
                    // only type A, an attached A becomes Modified and any other Unchanged entry
                    // becomes Added.
                    var entryEntityType = ObjectContext.GetObjectType(entry.Entity.GetType());
                    if (!childTypes.Contains(entryEntityType))
                    {
                        entry.State = EntityState.Added;
                    }
                    else
                    {
                        entry.State = EntityState.Modified;
                    }
                }
            }
        }
    }

    public class FieldList
    {
        public string FieldName { get; set; }
        public Type FieldType { get; set; }
        public bool FieldPK { get; set; }
    }
}
