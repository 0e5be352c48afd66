/*
 * Tests computed properties of the model classes, the audit builder and the sorting helpers in
 * memory, with no database. Each fact sets only the fields a rule reads and checks the result,
 * including the null and empty cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Model.Audit;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Repository.Pager;
using CustomerAccess.Services.Builders;
using Xunit;

namespace CustomerAccess.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void PolicyTotalsFollowTheirNullRules()
        {
            var policy = new Policies { Premium = 1000.005m, StampTax = 100m, SSNTax = 34.56m };
            // 1000.005 + 100 + 34.56 is 1134.565, and 1134.57 is expected, so rounding to cents
            // sends this midpoint up. With nothing set the total is 0, not null.
            Assert.Equal(1134.57m, policy.PremiumTot);
            Assert.Equal(0m, new Policies().PremiumTot);

            // TotFunds is null when either part is missing. TotRescue of 50 and 20 gives 70.
            Assert.Null(new Policies { FundsMainAccount = 100m }.TotFunds);
            Assert.Equal(150m, new Policies { FundsMainAccount = 100m, FundsAdditional = 50m }.TotFunds);
            Assert.Equal(70m, new Policies { RescueMainAccount = 50m, RescueTemp = 20m }.TotRescue);

            // The guaranteed funds total needs both the main and the additional part. The
            // guaranteed rescues total needs all three parts, so leaving out the prorated one
            // gives null.
            Assert.Null(new Policies { FondoGarantCtaPpal = 1 }.FondosGarantizadosTotal);
            Assert.Equal(3, new Policies { FondoGarantCtaPpal = 1, FondoGarantCtaAdic = 2 }.FondosGarantizadosTotal);
            Assert.Equal(35, new Policies { RescateGarantCtaPpal = 10, RescateGarantCtaAdic = 20, RescateGarantProrSald = 5 }.RescatesGarantizadosTotal);
            Assert.Null(new Policies { RescateGarantCtaPpal = 10, RescateGarantCtaAdic = 20 }.RescatesGarantizadosTotal);
        }

        [Fact]
        public void LifePlannerPhoneHidesServiceNumbers()
        {
            // The test numbers 9001234 and 7005555 are both replaced by the fixed 0800 number.
            // 47771234 is returned as given, and an unset value stays null.
            Assert.Equal("0800-555-0100", new Policies { LPTelephone = "9001234" }.LPTelephone);
            Assert.Equal("0800-555-0100", new Policies { LPTelephone = "7005555" }.LPTelephone);
            Assert.Equal("47771234", new Policies { LPTelephone = "47771234" }.LPTelephone);
            Assert.Null(new Policies().LPTelephone);
        }

        [Fact]
        public void ClientMasksDocumentsAndPhones()
        {
            // A CUIT that is already dashed is kept, even with a trailing space in the type. The
            // 10-digit CUIL "2012345678" is padded to 11 digits and split 2-8-1, giving
            // "02-01234567-8". A DNI or a missing type groups the digits by thousands, and the
            // Replace lets the check pass whether the culture groups with commas or dots. Other
            // types are returned as given, and a DNI with no number gives null.
            Assert.Equal("20-12345678-9", new Clients { DocType = "CUIT ", DocNumber = "20-12345678-9" }.DocNumberMask);
            Assert.Equal("02-01234567-8", new Clients { DocType = "CUIL", DocNumber = "2012345678" }.DocNumberMask);
            Assert.Equal("12.345.678", new Clients { DocType = "DNI", DocNumber = "12345678" }.DocNumberMask.Replace(",", "."));
            Assert.Null(new Clients { DocType = "DNI" }.DocNumberMask);
            Assert.Equal("12.345.678", new Clients { DocNumber = "12345678" }.DocNumberMask.Replace(",", "."));
            Assert.Equal("AAB", new Clients { DocType = "Pasaporte", DocNumber = "AAB" }.DocNumberMask);
            Assert.Equal("AAB", new Beneficiaries { DocNum = "AAB" }.DocNumberMask);

            // Eight digits are split 4-4 and ten digits 2-4-4. An empty phone gives null, and text
            // that is not digits comes back unchanged.
            Assert.Equal("4777-1234", new Clients { Phone = "47771234" }.PhoneMask);
            Assert.Equal("11-4777-1234", new Clients { Phone = "1147771234" }.PhoneMask);
            Assert.Null(new Clients { Phone = "" }.PhoneMask);
            Assert.Equal("sin teléfono", new Clients { Phone = "sin teléfono" }.PhoneMask);
        }

        [Fact]
        public void FullNameFallsBackToFirstAndLastName()
        {
            // FullName gives "FirstName LastName" while nothing has been assigned, returns an
            // assigned value, and falls back again once null is assigned.
            var client = new Clients { FirstName = "Ana", LastName = "Diaz" };
            Assert.Equal("Ana Diaz", client.FullName);
            client.FullName = "Diaz, Ana";
            Assert.Equal("Diaz, Ana", client.FullName);
            client.FullName = null;
            Assert.Equal("Ana Diaz", client.FullName);
        }

        [Fact]
        public void BeneficiaryDesignationIsTranslated()
        {
            Assert.Equal("Primario", new Beneficiaries { Designation = "Primary" }.Designation_ES);
            Assert.Equal("Contingente", new Beneficiaries { Designation = "Contingent" }.Designation_ES);
            Assert.Equal("Otros", new Beneficiaries { Designation = "Other" }.Designation_ES);
            // Any designation other than the three known ones gives "N/A".
            Assert.Equal("N/A", new Beneficiaries { Designation = "x" }.Designation_ES);
        }

        [Fact]
        public void LetterNotifiesWithinItsDownloadWindowUntilDownloaded()
        {
            var type = new TypeDocs { GroupId = 4, Download = 15 };
            // With a 15-day download window, a letter processed exactly 15 days ago still counts
            // and one processed 16 days ago does not. A first download brings the count to 0.
            // Without TypeDocs, a letter processed today still counts.
            Assert.Equal(1, new DocumentLetters { TypeDocs = type, ProccessDate = DateTime.Today.AddDays(-15) }.Notifications);
            Assert.Equal(0, new DocumentLetters { TypeDocs = type, ProccessDate = DateTime.Today.AddDays(-16) }.Notifications);
            Assert.Equal(0, new DocumentLetters { TypeDocs = type, ProccessDate = DateTime.Today, FirstDownload = DateTime.Today }.Notifications);
            Assert.Equal(1, new DocumentLetters { ProccessDate = DateTime.Today }.Notifications);

            // GroupId is taken from TypeDocs and is -1 when there is none.
            Assert.Equal(4, new DocumentLetters { TypeDocs = type }.GroupId);
            Assert.Equal(-1, new DocumentLetters().GroupId);
        }

        [Fact]
        public void AuditBuilderNamesTableKeyAndAction()
        {
            // Table is the entity type's name and Property its key, Id here. EDIT is recorded as
            // "Update", ADD as "Add" and DELETE as "Remove".
            var builder = new AuditObjectsBuilder<Faqs> { Type = AuditObjectsBuilder<Faqs>.AuditTypes.EDIT, CurrentUser = "admin", EntityId = 7, LastValue = "a", NewValue = "b", UserIp = "::1" };
            var audit = builder.Build();
            Assert.Equal("Faqs", audit.Table);
            Assert.Equal("Id", audit.Property);
            Assert.Equal("Update", audit.Action);
            Assert.Equal("admin", audit.User);
            Assert.Equal(7, audit.FieldId);

            Assert.Equal("Add", new AuditObjectsBuilder<Faqs> { Type = AuditObjectsBuilder<Faqs>.AuditTypes.ADD }.Build().Action);
            Assert.Equal("Remove", new AuditObjectsBuilder<Faqs> { Type = AuditObjectsBuilder<Faqs>.AuditTypes.DELETE }.Build().Action);
            // RentaDiaria carries a [Table] name and a [Key] other than Id.
            var rent = new AuditObjectsBuilder<RentaDiaria>().Build();
            Assert.Equal("RentaDiaria", rent.Table);
            Assert.Equal("PolicyNumber", rent.Property);
        }

        [Fact]
        public void EntitySorterOrdersByPropertyNameAndThenBy()
        {
            var rows = new List<TransactionRequests>
            {
                new TransactionRequests { Id = 2, ProcessedVT = true },
                new TransactionRequests { Id = 3, ProcessedVT = false },
                new TransactionRequests { Id = 1, ProcessedVT = true },
            }.AsQueryable();

            // Sorting by the property name as a string orders by Id ascending or descending.
            Assert.Equal(new long[] { 1, 2, 3 }, EntitySorter<TransactionRequests>.OrderBy("Id").Sort(rows).Select(r => r.Id));
            Assert.Equal(new long[] { 3, 2, 1 }, EntitySorter<TransactionRequests>.OrderByDescending("Id").Sort(rows).Select(r => r.Id));

            // ProcessedVT false sorts before true, so row 3 comes first. The two true rows are
            // then ordered by Id descending, giving 2 then 1.
            var byVtThenId = new ThenBySorter<TransactionRequests, long>(EntitySorter<TransactionRequests>.OrderBy(r => r.ProcessedVT), r => r.Id, Interfaces.Data.Pager.SortDirection.Descending);
            Assert.Equal(new long[] { 3, 2, 1 }, byVtThenId.Sort(rows).Select(r => r.Id));
            // A sorter made by AsQueryable has no key, and sorting with it throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => EntitySorter<TransactionRequests>.AsQueryable().Sort(rows));
        }
    }
}
