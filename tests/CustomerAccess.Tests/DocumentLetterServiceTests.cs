/*
 * Tests reading letter files and counting unread letters through the document letter service, and
 * the repository's handling of the symmetric key. The service is expected to open the key around
 * its read and return the pieces in PieceNo order.
 */
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Services;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class DocumentLetterServiceTests
    {
        public DocumentLetterServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
        }

        [Fact]
        public void GetDocumentLetterId_ReadsTheFilePiecesInOrderWithTheKeyOpen()
        {
            var pieces = new DocumentLetterService().GetDocumentLetterId(1);

            // Letter 1's pieces were seeded as piece 2 then piece 1. Read in order and joined,
            // they give 1 to 5.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, pieces.SelectMany(p => p));
        }

        [Fact]
        public void DecryptByKey_GivesNullOnceTheKeyIsClosed()
        {
            using (var context = new GenericDbContext())
            {
                var repository = new DocumentLetterRepository(context);
                repository.OpenKeySymmetric();
                // Closes the key only when sys.openkeys reports one open, so the query below runs
                // without the key the repository just opened. Both rows still come back, but
                // decryptbykey yields null for each.
                context.Database.ExecuteSqlCommand("IF((SELECT SUM(ISNULL(status,0)) FROM sys.openkeys) > 0) CLOSE SYMMETRIC KEY CustomerAccessDataKey");
                var pieces = context.Database.SqlQuery<byte[]>("SELECT decryptbykey(Data) AS FileArray FROM[EncryptedFileStore] WHERE[FileGuid] = @Guid ORDER BY[PieceNo]", new SqlParameter("@Guid", CustomerData.LetterGuid)).ToList();
                repository.CloseKeySymmetric();

                Assert.Equal(2, pieces.Count);
                Assert.All(pieces, Assert.Null);
            }
        }

        [Fact]
        public void LettersOfAUser_CountNewOnesAsNotificationsUntilDownloaded()
        {
            var service = new DocumentLetterService();

            // Letter 3 belongs to policy 1003 of the other user, so it must not appear in this
            // user's list.
            var letters = service.GetDocumentLetterAll("jperez");
            var before = service.GetDocumentLetterNotif("jperez");
            var downloaded = service.SetDocumentLetterDownloaded(1);

            Assert.Equal(new long[] { 1, 2 }, letters.Select(l => l.Id).OrderBy(i => i));
            Assert.Equal("Aviso de cobro", letters.First().TypeDocs.Title);
            // Only letter 1 counts as new, since letter 2 already has a download date. Once letter
            // 1 is marked downloaded, the count drops to zero.
            Assert.Equal(1, before);
            Assert.NotNull(downloaded.FirstDownload);
            Assert.Equal(0, service.GetDocumentLetterNotif("jperez"));
        }
    }
}
