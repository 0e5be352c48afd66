/*
 * Runs the two registration checks of ClientsService against three clients and four policies,
 * covering each eStatusCreate outcome. GetClientValidate is also run before and after
 * UsersService.InsertUser, so the same inputs give a different outcome once a user row exists.
 */
using System;
using System.Linq;
using CustomerAccess.Model.Account;
using CustomerAccess.Repository;
using CustomerAccess.Services;
using Xunit;

namespace CustomerAccess.Tests
{
    public class RegistrationTests
    {
        public RegistrationTests()
        {
            TestDatabase.CreateFresh();
            // J100 holds an active and an inactive policy, J200 an active one, J300 only an inactive one.
            TestDatabase.Execute("INSERT INTO Clients (ClientId, FirstName, LastName, DocType, DocNumber, Sex, DateOfBirth) VALUES ('J100', 'Ana', 'Gomez', 'DNI', '20111222', 'F', @p0), ('J200', 'Bruno', 'Diaz', 'DNI', '30999888', 'M', NULL), ('J300', 'Carla', 'Paz', 'DNI', '40555666', 'F', NULL)",
                new DateTime(1990, 4, 3));
            TestDatabase.Execute("INSERT INTO Policies (ApplicationId, PolicyNumber, ClientId, StatusDesc) VALUES ('A1', '000000111', 'J100', 'ACTIVE'), ('A2', '000000222', 'J100', @p0), ('A3', '000000333', 'J200', 'ACTIVE'), ('A4', '000000444', 'J300', @p0)",
                InactiveStatus());
        }

        /// <summary>
        /// Reads the text of the first status row that is neither active nor deleted. The inactive
        /// policies then carry a status the services treat as inactive, without the text being
        /// written here. First throws if the schema script seeds no such row.
        /// </summary>
        private static string InactiveStatus()
        {
            using (var context = new GenericDbContext())
            {
                return context.StatusPols.First(s => !s.IsActive && !s.IsDeleted).Status;
            }
        }

        [Fact]
        public void GetClientValidateGivesEachOutcomeAroundInsertUser()
        {
            var clients = new ClientsService();
            // Policy 111 is an active policy of the client with these document details, so the
            // user can still be created.
            Assert.Equal(eStatusCreate.UserNotExist, clients.GetClientValidate("DNI", "20111222", "F", "000000111", "ana"));
            Assert.Equal(eStatusCreate.PolicyInvalid, clients.GetClientValidate("DNI", "20111222", "F", "000000222", "ana"));
            // Policy 333 is active but belongs to another client.
            Assert.Equal(eStatusCreate.NotClient, clients.GetClientValidate("DNI", "20111222", "F", "000000333", "ana"));

            var user = new Users { User = "ana", DocType = "DNI", DocNumber = "20111222", Sex = "F", Policy = "000000111", Email = "ana@example.com" };
            new UsersService().InsertUser(user);
            // InsertUser writes the new key back into the object it was given.
            Assert.NotEqual(0, user.Id);

            // The same user name on the same details now reports the account as already made,
            // while another name on those details gives UserExist.
            Assert.Equal(eStatusCreate.UserAlreadyCreate, clients.GetClientValidate("DNI", "20111222", "F", "000000111", "ana"));
            Assert.Equal(eStatusCreate.UserExist, clients.GetClientValidate("DNI", "20111222", "F", "000000111", "ana2"));
        }

        [Fact]
        public void ValidateClientInfoGivesEachOutcome()
        {
            var clients = new ClientsService();
            // 3 April 1990 is accepted day first and month first.
            Assert.Equal(eStatusCreate.UserNotExist, clients.ValidateClientInfo("DNI", "20111222", "F", "000000111", "ana", "03/04/1990"));
            Assert.Equal(eStatusCreate.UserNotExist, clients.ValidateClientInfo("DNI", "20111222", "F", "000000111", "ana", "04/03/1990"));
            // A birth date that matches in neither order gives NotClient.
            Assert.Equal(eStatusCreate.NotClient, clients.ValidateClientInfo("DNI", "20111222", "F", "000000111", "ana", "05/04/1990"));
            // Here another client's policy gives PolicyInvalid, where GetClientValidate gave
            // NotClient for the same case.
            Assert.Equal(eStatusCreate.PolicyInvalid, clients.ValidateClientInfo("DNI", "20111222", "F", "000000333", "ana", "03/04/1990"));
            Assert.Equal(eStatusCreate.NotActivePolicies, clients.ValidateClientInfo("DNI", "40555666", "F", "000000444", "carla", ""));

            TestDatabase.Execute("INSERT INTO Users (User, DocType, DocNumber, Sex, Policy) VALUES ('ana', 'DNI', '20111222', 'F', '000000111')");
            Assert.Equal(eStatusCreate.UserExist, clients.ValidateClientInfo("DNI", "20111222", "F", "000000111", "ana", "03/04/1990"));
        }
    }
}
