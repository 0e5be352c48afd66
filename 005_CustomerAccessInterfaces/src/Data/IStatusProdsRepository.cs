/*
 * StatusProds repository that adds a lookup by status string and a parameterless call returning a
 * collection.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Products;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IStatusProdsRepository : IRepository<StatusProds>
    {
        StatusProds GetStatusProdByStatus(string status);
        ICollection<StatusProds> GetStatusProdAll();
    }
}
