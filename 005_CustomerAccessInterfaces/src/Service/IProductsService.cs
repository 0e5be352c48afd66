/*
 * Products service with the repository's collection lookup by string id and currency.
 */
using CustomerAccess.Model.Products;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IProductsService : IService<Products>
    {
        ICollection<Products> GetProducts(string id,string currency);
    }
}
