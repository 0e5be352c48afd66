/*
 * Returns products for a string id and a currency, passed unchanged to ProductsRepository over a
 * GenericDbContext opened and disposed within the call.
 */
using System.Collections.Generic;
using System.Data.Entity;
using CustomerAccess.Model.Products;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;


namespace CustomerAccess.Services
{
    public class ProductsService : BaseService<Products>, IProductsService
    {
        /// <summary>
        /// Replaced on each call with a repository over that call's context.
        /// </summary>
        private IProductsRepository _Repository;

        public ProductsService() : base() { }

        public ICollection<Products> GetProducts(string id, string currency)
        {
            using (var context = new GenericDbContext())
            {
                _Repository = new ProductsRepository(context);
                return _Repository.GetProducts(id, currency);
            }
        }
    }
}
