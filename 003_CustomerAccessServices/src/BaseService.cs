using CustomerAccess.Interfaces;
using CustomerAccess.Interfaces.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CustomerAccess.Services
{
    /// <summary>
    /// Generic service over _repository, which each derived service points at its own repository
    /// and context. Insert, Update, Delete and SaveOrUpdate save at once; the WithTransaction
    /// variants only stage the change until Commit.
    /// </summary>
    public abstract class BaseService<T> : IService<T>
    {
        protected IRepository<T> _repository;

        /// <summary>
        /// Name recorded in audits: the caller's identity, or the process account when the caller
        /// is anonymous.
        /// </summary>
        protected string currentUser;

        protected BaseService()
        {
            var identity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity;
            currentUser = identity != null && !string.IsNullOrEmpty(identity.Name) ? identity.Name : Environment.UserName;
        }

        public virtual IQueryable<T> GetAll()
        {
            return _repository.GetAll();
        }

        public virtual IEnumerable<T> GetAllReadOnly()
        {
            return _repository.GetAllReadOnly();
        }

        public virtual T GetById(int id)
        {
            return _repository.GetById(id);
        }

        public virtual void Insert(T entity)
        {
            _repository.Insert(entity);
            _repository.Save(currentUser);
        }

        public virtual void Update(T entity)
        {
            _repository.Update(entity);
            _repository.Save(currentUser);
        }

        public virtual void Delete(T entity)
        {
            _repository.Delete(entity);
            _repository.Save(currentUser);
        }

        public virtual void Delete(int id)
        {
            _repository.Delete(id);
            _repository.Save(currentUser);
        }

        public virtual void SaveOrUpdate(T entity)
        {
            _repository.SaveOrUpdate(entity);
            _repository.Save(currentUser);
        }

        public virtual void InsertWithTransaction(T entity)
        {
            _repository.Insert(entity);
        }

        public virtual void UpdateWithTransaction(T entity)
        {
            _repository.Update(entity);
        }

        public virtual void BeginTransaction()
        {
            _repository.BeginTransaction();
        }

        public virtual void Rollback()
        {
            _repository.Rollback();
        }

        public virtual void Commit(string nombreUsuario)
        {
            _repository.Commit(nombreUsuario);
        }
    }
}
