/*
 * TypeDocs service with the repository's lookup by int id and its collection call.
 */
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface ITypeDocService : IService<TypeDocs>
    {
        TypeDocs GetTypeDocId(int id);
        ICollection<TypeDocs> GetTypeDocAll();
    }
}
