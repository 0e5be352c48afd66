using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace CustomerAccess.Interfaces.Data
{
    /// <summary>
    /// Repository interface
    /// </summary>
    /// <typeparam name="T">Repository type</typeparam>
    public partial interface IRepository<T>
    {
        /// <summary>
        /// Get entity by Id
        /// </summary>
        /// <param name="Id">ID</param>
        /// <returns>Entity</returns>
        T GetById(int Id);

        /// <summary>
        /// Gets a Queryable
        /// </summary>
        IQueryable<T> GetAll();

        /// <summary>
        /// Gets all entities for read-only use
        /// </summary>
        IEnumerable<T> GetAllReadOnly();

        /// <summary>
        /// Gets the entities matching a predicate
        /// </summary>
        /// <param name="predicate">Where predicate</param>
        IEnumerable<T> Where(Expression<Func<T,bool>> predicate);

        /// <summary>
        /// Insert entity
        /// </summary>
        /// <param name="o">Entity</param>
        void Insert(T o);

        /// <summary>
        /// Update entity
        /// </summary>
        /// <param name="o">Entity</param>
        void Update(T o);

        /// <summary>
        /// Save entity
        /// </summary>
        /// <param name="o">Entity</param>
        void SaveOrUpdate(T o);


        /// <summary>
        /// Persists pending changes, recording the given user name.
        /// </summary>
        void Save(string nombreUsuario);

        /// <summary>
        /// Delete entity
        /// </summary>
        /// <param name="o">Entity</param>
        void Delete(T o);

        /// <summary>
        /// Delete entity by Id
        /// </summary>
        /// <param name="id">Id to delete</param>
        void Delete(int id);

        /// <summary>
        /// Update entity AND specified child types.
        /// </summary>
        /// <param name="o">Entity object</param>
        /// <param name="childTypes">CHild types (properties) to persist along with the entity</param>
        void Update(T o, HashSet<Type> childTypes);

        /// <summary>
        /// Explicit transaction control; work between BeginTransaction and Commit is undone by
        /// Rollback.
        /// </summary>
        void BeginTransaction();
        void Rollback();
        /// <summary>
        /// Commit records the given user name, as Save does.
        /// </summary>
        void Commit(string nombreUsuario);
    }
}
