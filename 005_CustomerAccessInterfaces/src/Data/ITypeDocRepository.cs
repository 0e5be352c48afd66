/*
 * TypeDocs repository that adds a lookup by int id and a parameterless call returning a
 * collection.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface ITypeDocRepository : IRepository<TypeDocs>
    {
        TypeDocs GetTypeDocId(int id);
        ICollection<TypeDocs> GetTypeDocAll();
    }
}
