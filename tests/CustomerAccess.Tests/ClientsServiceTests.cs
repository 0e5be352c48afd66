/*
 * Tests how the clients service builds a client's contact data and finds a client by policy or by
 * document. The J100 address, mail and phone rows mix types and sequence numbers, so each property
 * must be picked by its type.
 */
using CustomerAccess.Services;
using Xunit;

namespace CustomerAccess.Tests
{
    public class ClientsServiceTests
    {
        public ClientsServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        [Fact]
        public void GetClient_PicksAddressesMailAndPhonesByType()
        {
            var client = new ClientsService().GetClient("J100");

            Assert.Equal("Florida 100", client.LegalTaxAddress.Address);
            Assert.Equal("Av. Corrientes 1234", client.PersonalAddress.Address);
            Assert.Equal("juan@example.com", client.EMail);
            Assert.Equal("45556666", client.Phone);
            Assert.Equal("1155554444", client.CelularPhone);
        }

        [Fact]
        public void GetClientFilter_FindsTheClientByPolicyOrByDocuments()
        {
            var service = new ClientsService();

            // Policy 1001 belongs to J100 and takes priority over the document, which is J400's.
            // With the unknown policy 9999 the document finds J400. An unknown document gives
            // null.
            Assert.Equal("J100", service.GetClientFilter("1001", "DNI", "30111222", "F").ClientId);
            Assert.Equal("J400", service.GetClientFilter("9999", "DNI", "30111222", "F").ClientId);
            Assert.Null(service.GetClientFilter("", "DNI", "99999999", "F"));
        }
    }
}
