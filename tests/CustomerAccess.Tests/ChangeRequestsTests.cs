/*
 * Tests the address, mail and phone change-request services, and one repository update that saves
 * a listed child type. Each test runs on a database that is recreated and seeded the same way.
 * Requests are built by a helper that ties them to policy A1, state Id 1 and a chosen transaction
 * type. The services filter on policy and type when they list requests.
 */
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class ChangeRequestsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so this runs before every test. CreateFresh
        /// must come first because Insert writes into the tables it creates.
        /// </summary>
        public ChangeRequestsTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        /// <summary>
        /// Only the type Id varies. State Id 1 is the state the address test expects to come back
        /// described as "Pendiente".
        /// </summary>
        private static TransactionRequests Request(int type)
        {
            return new TransactionRequests
            {
                TransactionState = new TransactionState { Id = 1 },
                TransactionType = new TransactionType { Id = type },
                Policy = new Policies { ApplicationId = "A1" }
            };
        }

        [Fact]
        public void ChangeAddress_EndsTheOlderPendingRequestOfTheSameType()
        {
            var service = new ChangeAddressRequestService();

            var first = service.InsertEntity(new ChangeAddressRequest { Address = "Mitre 10", ZipCode = "1000", Locality = "CABA", Province = new Province { Id = 1 }, TransactionRequest = Request(1) });
            var second = service.InsertEntity(new ChangeAddressRequest { Address = "Belgrano 20", Floor = 3, Province = new Province { Id = 6 }, TransactionRequest = Request(1) });
            service.InsertEntity(new ChangeAddressRequest { Address = "Fiscal 30", Province = new Province { Id = 2 }, TransactionRequest = Request(2) });

            // Listing by A1 and type 1 must leave out the type 2 request. Ordering by Id puts the
            // first insert at index 0.
            var requests = service.GetAllByPolicy("A1", 1).OrderBy(r => r.Id).ToList();
            Assert.Equal(new[] { first.Id, second.Id }, requests.Select(r => r.Id));
            // A second pending request of the same type closes the earlier one by setting its end
            // date. The newer request and the one of another type stay open.
            Assert.NotNull(requests[0].TransactionRequest.RequestEndDate);
            Assert.Null(requests[1].TransactionRequest.RequestEndDate);
            // Name and country are loaded from the stored province row, since the inserted object
            // carried only Id 6.
            Assert.Equal("Córdoba", requests[1].Province.Name);
            Assert.Equal("Argentina", requests[1].Province.Country.Name);
            Assert.Equal("Pendiente", requests[1].TransactionRequest.TransactionState.Description);
            Assert.Null(service.GetAllByPolicy("A1", 2).Single().TransactionRequest.RequestEndDate);
        }

        [Fact]
        public void ChangeMail_TokenValidatesOnceOnly()
        {
            var service = new ChangeMailRequestService();

            // Insert is expected to fill TokenValidate on its own.
            var request = service.InsertEntity(new ChangeMailRequest { Mail = "nuevo@example.com", TransactionRequest = Request(7) });

            Assert.False(string.IsNullOrEmpty(request.TokenValidate));
            Assert.True(service.ValidateMail(request.TokenValidate));
            // The first successful validation uses up the token, so repeating it fails. An unknown
            // token fails as well.
            Assert.False(service.ValidateMail(request.TokenValidate));
            Assert.False(service.ValidateMail("unknown"));
            // The successful validation is what sets Confirm on the stored request.
            Assert.True(service.GetAllByPolicy("A1").Single().Confirm);
        }

        [Fact]
        public void ChangePhone_IsKeptWithItsPhoneType()
        {
            var service = new ChangePhoneRequestService();

            service.InsertEntity(new ChangePhoneRequest { Number = 1155556666, CountryCodeNumber = 54, ProvinceCodeNumber = 11, TransactionRequest = Request(5) });

            var request = service.GetAllByPolicy("A1", 5).Single();
            Assert.Equal(1155556666, request.Number);
            // The policy number comes from the seeded A1 row, so the request is loaded together
            // with its policy.
            Assert.Equal("1001", request.TransactionRequest.Policy.PolicyNumber);
            Assert.Empty(service.GetAllByPolicy("A1", 4));
        }

        [Fact]
        public void UpdateWithChildTypesSavesTheListedChildren()
        {
            using (var context = new GenericDbContext())
            {
                var repository = new ProvinceRepository(context);
                // Country is named in the set of child types, so its new name is written with the
                // province. The check below uses a new context so it reads the database, not a
                // tracked entity.
                repository.Update(new Province { Id = 1, Name = "Buenos Aires", Country = new Country { Id = 1, Name = "República Argentina" } }, new HashSet<Type> { typeof(Country) });
                repository.Save("test");
            }
            using (var context = new GenericDbContext())
            {
                Assert.Equal("República Argentina", context.Set<Country>().Find(1).Name);
            }
        }
    }
}
