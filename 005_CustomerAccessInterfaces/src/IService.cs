/*
 * Generic service contract with the basic IRepository data calls. It adds InsertWithTransaction
 * and UpdateWithTransaction beside explicit BeginTransaction, Rollback and Commit.
 */
using System.Collections.Generic;
using System.Linq;

namespace CustomerAccess.Interfaces
{
    public interface IService<T>
    {
        IQueryable<T> GetAll();
        IEnumerable<T> GetAllReadOnly();
        T GetById(int id);
        void Insert(T entity);
        void Update(T entity);
        void Delete(T entity);
        void Delete(int id);
        void SaveOrUpdate(T entity);

        void InsertWithTransaction(T entity);
        void UpdateWithTransaction(T entity);
        void BeginTransaction();
        void Rollback();
        /// <summary>
        /// Commit takes a user name string, as the repository's Commit does.
        /// </summary>
        void Commit(string nombreUsuario);
    }
}
