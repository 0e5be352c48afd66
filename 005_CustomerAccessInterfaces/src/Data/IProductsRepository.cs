/*
 * Products repository that adds one collection lookup taking a string id and a currency string.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Products;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IProductsRepository : IRepository<Products>
    {
        ICollection<Products> GetProducts(string id,string currency);
    }
}
