/*
 * Checks the products listed for application A1 in USD against the rows CustomerData.Insert adds
 * to a fresh database. The coverages come back in the order shown and each carries the requested
 * currency. Status text, guaranteed rate, DiaryRent days and premium are then read per product.
 */
using CustomerAccess.Services;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class ProductsServiceTests
    {
        public ProductsServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        [Fact]
        public void GetProducts_GivesStatusTextGuaranteedRateAndDailyRent()
        {
            var products = new ProductsService().GetProducts("A1", "USD").ToList();

            Assert.Equal(new short[] { 1, 2501, 4201 }, products.Select(p => p.Coverage));
            Assert.All(products, p => Assert.Equal("USD", p.Currency));
            Assert.Equal("Activa", products[0].StatusProd);
            Assert.Equal(4.5m, products[0].GuranteedRate);
            Assert.Equal("Caducada", products[1].StatusProd);
            Assert.Equal(30, products[1].DiaryRent.HiredDays);
            Assert.Equal(12, products[1].DiaryRent.RemainingDays);
            Assert.Equal(3m, products[2].GuranteedRate);
            Assert.Equal(-1m, products[2].Premium);
        }
    }
}
