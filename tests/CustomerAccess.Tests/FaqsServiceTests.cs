/*
 * Tests that each FAQ write through the service is saved together with an audit row, that an
 * update with no changes writes no audit, and that a failing audit undoes the FAQ write. No
 * customer data is seeded. The first test sets Thread.CurrentPrincipal only while the service is
 * constructed and still expects "backoffice" on every audit, so the service keeps the user it
 * finds at construction. The finally block restores the principal for later tests.
 */
using System;
using System.Data.Entity.Validation;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Repository;
using CustomerAccess.Services;
using Xunit;

namespace CustomerAccess.Tests
{
    public class FaqsServiceTests
    {
        public FaqsServiceTests()
        {
            TestDatabase.CreateFresh();
        }

        [Fact]
        public void EachWriteSavesTheFaqWithItsAudit()
        {
            var principal = Thread.CurrentPrincipal;
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("backoffice"), new string[0]);
            FaqsService service;
            try
            {
                service = new FaqsService();
            }
            finally
            {
                Thread.CurrentPrincipal = principal;
            }

            var faq = new Faqs { Title = "A", Description = "B", Order = 2, IsDeleted = false, UserIp = "10.0.0.1" };
            service.Insert(faq);
            service.Update(new Faqs { Id = faq.Id, Title = "C", Description = "B", Order = 3 });
            // Id 999 has no row, yet the batch succeeds and adds one Remove audit only. Removal
            // sets IsDeleted instead of deleting, which is why Single still finds the row.
            service.RemoveMultiple(new[] { new Faqs { Id = faq.Id }, new Faqs { Id = 999 } });

            using (var context = new GenericDbContext())
            {
                var stored = context.Faqs.Single();
                Assert.Equal(new object[] { "C", 3, true }, new object[] { stored.Title, stored.Order, stored.IsDeleted });

                var audits = context.AuditObjects.OrderBy(a => a.Id).ToList();
                Assert.Equal(new[] { "Add", "Update", "Remove" }, audits.Select(a => a.Action));
                Assert.All(audits, a => Assert.Equal("backoffice", a.User));
                Assert.All(audits, a => Assert.Equal(faq.Id, a.FieldId));
                Assert.Equal("Faqs", audits[0].Table);
                Assert.Equal("10.0.0.1", audits[0].Ip);
                // LastValue and NewValue list Title, Description and Order, in that order, joined
                // by " / ". They are taken before and after the update.
                Assert.Equal("Title: A / Description: B / Order: 2", audits[1].LastValue);
                Assert.Equal("Title: C / Description: B / Order: 3", audits[1].NewValue);
            }
        }

        [Fact]
        public void UnchangedFaqWritesNoAudit()
        {
            var service = new FaqsService();
            var faq = new Faqs { Title = "A", Description = "B", Order = 1, IsDeleted = false };
            service.Insert(faq);

            // The values match the insert, so no difference is found and no Update audit is
            // written.
            service.Update(new Faqs { Id = faq.Id, Title = "A", Description = "B", Order = 1 });

            using (var context = new GenericDbContext())
            {
                Assert.Equal(new[] { "Add" }, context.AuditObjects.Select(a => a.Action).ToList());
            }
        }

        [Fact]
        public void FailingAuditRollsBackTheFaq()
        {
            // The audit's Ip is limited to 200 characters, so its save fails after the FAQ's.
            var faq = new Faqs { Title = "A", Description = "B", Order = 1, IsDeleted = false, UserIp = new string('1', 201) };

            // The service wraps the failure in a plain Exception with a fixed message and keeps
            // the validation error as the inner exception. Both tables stay empty, so the FAQ
            // insert is undone along with the audit.
            var error = Assert.Throws<Exception>(() => new FaqsService().Insert(faq));

            Assert.Equal("Ha Ocurrido un error insertando la entidad", error.Message);
            Assert.IsType<DbEntityValidationException>(error.InnerException);
            using (var context = new GenericDbContext())
            {
                Assert.Empty(context.Faqs);
                Assert.Empty(context.AuditObjects);
            }
        }
    }
}
