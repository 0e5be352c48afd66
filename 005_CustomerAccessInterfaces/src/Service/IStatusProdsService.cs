/*
 * StatusProds service with the repository's lookup by status string and its parameterless
 * collection call.
 */
using CustomerAccess.Model.Products;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IStatusProdsService : IService<StatusProds>
    {
        StatusProds GetStatusProdByStatus(string status);
        ICollection<StatusProds> GetStatusProdAll();
    }
}
