/*
 * Reads the payments and beneficiaries of seeded policy A1 through their services. GetPayments by
 * currency returns payments newest first by SeqNo, each carrying the requested currency. The date
 * overload filters by payment date, and either bound may be null.
 */
using CustomerAccess.Services;
using System;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class PaymentsServiceTests
    {
        public PaymentsServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        [Fact]
        public void GetPayments_GivesThePolicysPaymentsNewestFirst()
        {
            var payments = new PaymentsService().GetPayments("A1", "USD");

            Assert.Equal(new[] { 2, 1 }, payments.Select(p => p.SeqNo));
            Assert.All(payments, p => Assert.Equal("USD", p.Currency));
            Assert.Equal(120.5m, payments.First().RAmount);
        }

        [Fact]
        public void GetPayments_BetweenDates_KeepsThosePaidInTheRange()
        {
            var service = new PaymentsService();

            // The payments fall on 2020-01-10 and 2020-02-10. A from-date of 2020-02-01 keeps only
            // the second and a to-date of 2020-01-31 keeps only the first. A2 has no payments, so
            // it gives an empty list even with no bounds.
            Assert.Equal(new[] { 2 }, service.GetPayments("A1", new DateTime(2020, 2, 1), null).Select(p => p.SeqNo));
            Assert.Equal(new[] { 1 }, service.GetPayments("A1", null, new DateTime(2020, 1, 31)).Select(p => p.SeqNo));
            Assert.Empty(service.GetPayments("A2", null, null));
        }

        [Fact]
        public void GetBeneficiaries_GivesThePolicysBeneficiaries()
        {
            var beneficiary = new BeneficiariesService().GetBeneficiaries("A1").Single();

            Assert.Equal("Ana", beneficiary.FirstName);
            Assert.Equal(100m, beneficiary.Pct);
            // The stored "Primary" comes back translated through Designation_ES.
            Assert.Equal("Primario", beneficiary.Designation_ES);
        }
    }
}
