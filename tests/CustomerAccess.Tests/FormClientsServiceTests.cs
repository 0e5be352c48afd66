/*
 * Tests the form service with the same audit pattern as FAQs. It adds a batch remove that fails
 * validation and a rollback done directly on the repository. Each test starts from an empty
 * recreated database with no customer data.
 */
using System;
using System.Linq;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Services;
using Xunit;

namespace CustomerAccess.Tests
{
    public class FormClientsServiceTests
    {
        public FormClientsServiceTests()
        {
            TestDatabase.CreateFresh();
        }

        [Fact]
        public void EachWriteSavesTheFormWithItsAudit()
        {
            var service = new FormClientsService();
            var form = new FormClients { Name = "Alta", Descript = "Formulario de alta", FormFile = new byte[] { 1, 2, 3 }, IsDeleted = false };

            service.Insert(form);
            // The file bytes are stored and read back as given. The audit values below list only
            // Name and Descript, leaving FormFile out.
            Assert.Equal(new byte[] { 1, 2, 3 }, service.GetFormCliente(form.Id).FormFile);

            service.Update(new FormClients { Id = form.Id, Name = "Baja", Descript = "Formulario de alta", FormFile = new byte[] { 4 } });
            var updated = service.GetFormCliente(form.Id);
            Assert.Equal("Baja", updated.Name);
            Assert.Equal(new byte[] { 4 }, updated.FormFile);

            service.RemoveMultiple(new[] { new FormClients { Id = form.Id } });
            Assert.True(service.GetFormCliente(form.Id).IsDeleted);

            using (var context = new GenericDbContext())
            {
                var audits = context.AuditObjects.OrderBy(a => a.Id).ToList();
                Assert.Equal(new[] { "Add", "Update", "Remove" }, audits.Select(a => a.Action));
                Assert.All(audits, a => Assert.Equal(form.Id, a.FieldId));
                Assert.Equal("FormClients", audits[0].Table);
                Assert.Equal("Name: Alta / Descript: Formulario de alta", audits[1].LastValue);
                Assert.Equal("Name: Baja / Descript: Formulario de alta", audits[1].NewValue);
            }
        }

        [Fact]
        public void RemovingABatchWithAFormThatFailsValidationRemovesNoneAndFails()
        {
            // Form 2's 201-character name is written by raw SQL, which skips model validation.
            // Removing that form then fails validation when it is saved.
            TestDatabase.Execute("INSERT INTO FormClients (Id, Name, Descript, IsDeleted) VALUES (1, 'Alta', 'Formulario de alta', 0), (2, @p0, 'Formulario de baja', 0)", new string('B', 201));
            var service = new FormClientsService();

            Assert.Throws<Exception>(() => service.RemoveMultiple(new[] { new FormClients { Id = 1 }, new FormClients { Id = 2 } }));
            // Form 1 was listed first yet is still not deleted, so the batch is saved all or
            // nothing.
            Assert.False(service.GetFormCliente(1).IsDeleted);
        }

        [Fact]
        public void RepositoryRollbackUndoesWorkAroundAReadWithTheKey()
        {
            using (var context = new GenericDbContext())
            {
                var repository = new FormClientsRepository(context);
                // The insert is saved inside this transaction, so GetForm can read it back.
                // Rollback then discards it, which the fresh context below confirms by finding no
                // forms.
                repository.BeginTransaction();
                var form = new FormClients { Name = "Alta", Descript = "Formulario de alta", IsDeleted = false };
                repository.Insert(form);
                repository.Save("test");
                Assert.Equal("Alta", repository.GetForm(form.Id.ToString()).Name);
                repository.Rollback();
            }
            using (var context = new GenericDbContext())
            {
                Assert.Empty(context.FormClients);
            }
        }
    }
}
