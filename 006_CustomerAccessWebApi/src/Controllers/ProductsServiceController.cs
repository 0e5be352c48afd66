/*
 * Web API endpoint that returns the products for an application id and currency, but only after
 * the user is validated against that application.
 */
using CustomerAccess.Model.Products;
using CustomerAccess.Services;
using System.Collections.Generic;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class ProductsServiceController : ApiController
    {
        /// <summary>
        /// Empty unless the user may see the application.
        /// </summary>
        [HttpGet]
        public ICollection<Products> Products(string id, string currency, string user)
        {
            // A failed check returns an empty list rather than an error status, so callers cannot
            // tell a denial from an application with no products.
            if (!new UsersService().ValidateUserByAppId(id, user))
                return new List<Products>();

            return new ProductsService().GetProducts(id, currency);
        }
    }
}
