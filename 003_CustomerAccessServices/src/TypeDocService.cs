/*
 * Looks up document types, opening a new database context for each call and disposing it when the
 * call returns.
 */
using System.Collections.Generic;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Repository;

namespace CustomerAccess.Services
{
    public class TypeDocService : BaseService<TypeDocs>, ITypeDocService
    {
        /// <summary>
        /// Typed repository, separate from the inherited _repository; it is replaced on every call
        /// and tied to that call's context only.
        /// </summary>
        private ITypeDocRepository _Repository;

        public TypeDocService()
        {
        }

        public ICollection<TypeDocs> GetTypeDocAll()
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new TypeDocRepository(context);
                return _Repository.GetTypeDocAll();
            }
        }

        public TypeDocs GetTypeDocId(int id)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new TypeDocRepository(context);
                return _Repository.GetTypeDocId(id);
            }
        }
    }
}
