/*
 * Reads documentation types through the generic repository's context, wrapping each query in
 * OpenKeySymmetric and CloseKeySymmetric calls.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;
using System.Linq;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// Tipos de documentación
    /// </summary>
    public class TypeDocRepository : Repository<TypeDocs>, ITypeDocRepository
    {
        /// <summary>
        /// Tipos de documentación
        /// </summary>
        /// <param name="context"></param>
        public TypeDocRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<TypeDocs> GetTypeDocAll()
        {
            OpenKeySymmetric();
            // ToList runs the query before CloseKeySymmetric is called, so all rows are loaded
            // while the bracket is open.
            List<TypeDocs> typeDocs = GetContext().Set<TypeDocs>().ToList();

            CloseKeySymmetric();
            return typeDocs;
        }

        public TypeDocs GetTypeDocId(int id)
        {
            OpenKeySymmetric();
            // Include eagerly loads the GroupsDoc navigation in the same query; the result is null
            // when no row has the id.
            TypeDocs typeDocs = GetContext().Set<TypeDocs>().Include("GroupsDoc").FirstOrDefault(m => m.Id == id);
            CloseKeySymmetric();
            return typeDocs;
        }
    }
}
