/*
 * Checks the three UsersService ownership checks on the rows CustomerData.Insert adds. Each
 * answers true for an application, client or letter of the user, and false for one of another
 * customer or for an unknown user.
 */
using CustomerAccess.Services;
using Xunit;

namespace CustomerAccess.Tests
{
    public class UsersServiceTests
    {
        public UsersServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        [Fact]
        public void Validate_TellsWhetherPolicyClientOrLetterBelongsToTheUser()
        {
            var service = new UsersService();

            Assert.True(service.ValidateUserByAppId("A1", "jperez"));
            Assert.False(service.ValidateUserByAppId("A3", "jperez"));
            Assert.True(service.ValidateUserByClient("J100", "jperez"));
            Assert.False(service.ValidateUserByClient("J400", "jperez"));
            Assert.True(service.ValidateUserByDocumentation(1, "jperez"));
            Assert.False(service.ValidateUserByDocumentation(3, "jperez"));
            Assert.False(service.ValidateUserByDocumentation(1, "nobody"));
        }
    }
}
