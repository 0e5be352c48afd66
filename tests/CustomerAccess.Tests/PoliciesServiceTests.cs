/*
 * Lists and loads policies through the policies service on the seeded data. Spanish status words
 * select the user's policies: "Activa" matches A1, stored as "Active", and "Caducada" matches the
 * lapsed A2. An unknown user gives an empty list. GetPolicyId loads the holder, the insured and
 * the life planner together with the policy.
 */
using CustomerAccess.Services;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class PoliciesServiceTests
    {
        public PoliciesServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        [Fact]
        public void GetStatusPolicies_GivesTheUsersPoliciesOfThatStatus()
        {
            var service = new PoliciesService();

            var active = service.GetStatusPolicies("Activa", "jperez");
            var inactive = service.GetStatusPolicies("Caducada", "jperez");

            Assert.Equal(new[] { "1001" }, active.Select(p => p.PolicyNumber));
            Assert.Equal("Activa", active.Single().StatusPol);
            Assert.True(active.Single().IsActive);
            Assert.Equal(new[] { "1002" }, inactive.Select(p => p.PolicyNumber));
            Assert.False(inactive.Single().IsActive);
            Assert.Empty(service.GetStatusPolicies("Activa", "nobody"));
        }

        [Fact]
        public void GetPolicyId_GivesHolderInsuredAndLifePlanner()
        {
            var service = new PoliciesService();

            var policy = service.GetPolicyId(true, "A1");
            // A2 has no life planner, yet LifePlanner is still returned, with an empty FullName
            // instead of null.
            var withoutPlanner = service.GetPolicyId(null, "A2");

            Assert.Equal("Juan Perez", policy.Clients.FullName);
            Assert.Equal("juan@example.com", policy.Clients.EMail);
            Assert.Equal("Ana Perez", policy.InsuredClient.FullName);
            Assert.Equal("Laura Diaz", policy.LifePlanner.FullName);
            Assert.Equal("Activa", policy.StatusPol);
            Assert.True(policy.IsActive);
            Assert.Equal("", withoutPlanner.LifePlanner.FullName);
            Assert.Equal("Caducada", withoutPlanner.StatusPol);
        }
    }
}
