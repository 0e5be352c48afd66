/*
 * Checks TransactionRequestService on five transaction requests over two clients' policies: one of
 * each change kind plus a documentation acceptance. Each request has a detail row keyed by its Id.
 * Request 4 instead has two signature requests whose ProcedureNumber is 4. GetTransactions is
 * expected to map each kind to its own row model. The tests cover every filter, sorting before
 * paging, the spreadsheet export of a page, and setting or clearing the ProcessedVT flag.
 */
using System;
using System.Linq;
using CustomerAccess.Interfaces.Data.Filters;
using CustomerAccess.Model.Enums;
using CustomerAccess.Repository;
using CustomerAccess.Services;
using CustomerAccess.Services.Models;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace CustomerAccess.Tests
{
    public class TransactionRequestServiceTests
    {
        public TransactionRequestServiceTests()
        {
            TestDatabase.CreateFresh();
            TestDatabase.Execute("INSERT INTO Clients (ClientId, FirstName, LastName, FullName) VALUES ('J001', 'Ana', 'Gomez', 'Ana Gomez'), ('J002', 'Bruno', 'Diaz', 'Bruno Diaz')");
            TestDatabase.Execute("INSERT INTO Policies (ApplicationId, PolicyNumber, ClientId, StatusDesc) VALUES ('A1', '000000101', 'J001', 'ACTIVE'), ('A2', '000000202', 'J002', 'ACTIVE')");
            // Request 2 is made before and request 3 after the time of day of the date filter below.
            AddRequest(1, new DateTime(2024, 3, 1, 12, 0, 0), false, "A1", TransactionTypeEnum.CambioDomicilioParticular, TransactionStateEnum.Pendiente);
            AddRequest(2, new DateTime(2024, 3, 5, 9, 0, 0), true, "A1", TransactionTypeEnum.CambioTeléfonoCelular, TransactionStateEnum.Aceptado);
            AddRequest(3, new DateTime(2024, 3, 10, 18, 0, 0), false, "A2", TransactionTypeEnum.CambioEmail, TransactionStateEnum.Pendiente);
            AddRequest(4, new DateTime(2024, 3, 15, 12, 0, 0), true, "A2", TransactionTypeEnum.AceptaciónDocumentación, TransactionStateEnum.Rechazado);
            AddRequest(5, new DateTime(2024, 3, 20, 12, 0, 0), false, "A2", TransactionTypeEnum.CambioTeléfonoParticular, TransactionStateEnum.Pendiente);
            // The province id is taken from whatever the schema script seeds into Provinces, so no
            // id is written here.
            TestDatabase.Execute("INSERT INTO ChangeAddressRequests (Id, ZipCode, Locality, Address, IdProvince) VALUES (1, '1000', 'CABA', 'Calle 1', (SELECT MIN(Id) FROM Provinces))");
            TestDatabase.Execute("INSERT INTO ChangePhoneRequests (Id, Number, CountryCodeNumber, ProvinceCodeNumber) VALUES (2, 1122334455, 54, 11), (5, 47771234, 54, 11)");
            TestDatabase.Execute("INSERT INTO ChangeMailRequests (Id, Mail, Confirm) VALUES (3, 'bruno@example.com', 1)");
            // Two documents on procedure 4 make request 4 the pending-signature row; the policy
            // number is stored padded to fifteen digits.
            for (var document = 1; document <= 2; document++)
            {
                TestDatabase.Execute("INSERT INTO SignatureRequests (ProcedureNumber, CreationDate, UpdateDate, PolicyNumber, ClientId, DocumentType, DocumentName) VALUES (4, @p0, @p0, '000000000000202', 'J002', 1, @p1)",
                    new DateTime(2024, 3, 15), "Documento " + document);
            }
        }

        /// <summary>
        /// Writes the enums as their int values into the type and state id columns.
        /// </summary>
        private static void AddRequest(int id, DateTime date, bool processedVt, string applicationId, TransactionTypeEnum type, TransactionStateEnum state)
        {
            TestDatabase.Execute("INSERT INTO TransactionRequests (Id, RequestDate, ProcessedVT, ApplicationId, TransactionTypeId, TransactionStateId) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                id, date, processedVt, applicationId, (int)type, (int)state);
        }

        /// <summary>
        /// Ten rows per page, first page: all five requests fit, so the result shows only what the
        /// filter keeps.
        /// </summary>
        private static long[] Numbers(TransactionFilterModel filter)
        {
            filter.PageSize = 10;
            filter.PageNumber = 1;
            return new TransactionRequestService().GetTransactions(filter).Rows.Select(r => r.TransactionNumber).ToArray();
        }

        /// <summary>
        /// With five requests sorted newest first (5, 4, 3, 2, 1), page 2 of size 2 holds requests
        /// 3 and 2.
        /// </summary>
        private static TransactionFilterModel SecondPageByDateDescending()
        {
            return new TransactionFilterModel { PageSize = 2, PageNumber = 2, SortField = "RequestDate", SortDirection = "desc" };
        }

        [Fact]
        public void GetTransactionsMapsAllFourKinds()
        {
            var rows = new TransactionRequestService().GetTransactions(new TransactionFilterModel { PageSize = 10, PageNumber = 1 }).Rows.ToList();

            Assert.Equal(new[] { typeof(TransactionAddressRequestModel), typeof(TransactionRequestPhoneModel), typeof(TransactionRequestEmailModel), typeof(TransactionDocumentPendingSignatureModel), typeof(TransactionRequestPhoneModel) },
                rows.Select(r => r.GetType()));
            Assert.Equal("Calle 1", ((TransactionAddressRequestModel)rows[0]).Address);
            Assert.Equal("bruno@example.com", ((TransactionRequestEmailModel)rows[2]).Email);
            Assert.Equal(new[] { "Documento 1", "Documento 2" }, ((TransactionDocumentPendingSignatureModel)rows[3]).Documents.Select(d => d.DocumentName).OrderBy(n => n));
            // Request 1 is unprocessed, so ProcessedVT reads "No"; the client name is the full
            // name of the policy's client.
            Assert.Equal(new[] { "Ana Gomez", "Pendiente", "No" }, new[] { rows[0].ClientName, rows[0].State, rows[0].ProcessedVT });
        }

        [Fact]
        public void GetTransactionsAppliesEachFilter()
        {
            Assert.Equal(new long[] { 3 }, Numbers(new TransactionFilterModel { TransactionTypes = TransactionTypeEnum.CambioEmail }));
            Assert.Equal(new long[] { 1, 3, 5 }, Numbers(new TransactionFilterModel { TransactionState = TransactionStateEnum.Pendiente }));
            // A padded fragment of policy number 000000202 still finds the three requests of A2.
            Assert.Equal(new long[] { 3, 4, 5 }, Numbers(new TransactionFilterModel { PolicyNumber = " 202 " }));
            // A trailing space is ignored, and a last name alone is enough.
            Assert.Equal(new long[] { 1, 2 }, Numbers(new TransactionFilterModel { ClientName = "Gomez " }));
            // Request 2 at 09:00 is before the 10:00 lower bound, and request 3 at 18:00 is after
            // the 08:00 upper bound. Both are still expected, so the bounds are compared by day
            // only.
            Assert.Equal(new long[] { 2, 3 }, Numbers(new TransactionFilterModel { DateFrom = new DateTime(2024, 3, 5, 10, 0, 0), DateTo = new DateTime(2024, 3, 10, 8, 0, 0) }));
            Assert.Equal(new long[] { 2, 4 }, Numbers(new TransactionFilterModel { StateVt = true }));
        }

        [Fact]
        public void GetTransactionsSortsByTheNamedFieldBeforePaging()
        {
            var page = new TransactionRequestService().GetTransactions(SecondPageByDateDescending());

            Assert.Equal(new long[] { 3, 2 }, page.Rows.Select(r => r.TransactionNumber));
            // Five rows in all; at two per page that is three pages, the last holding one row.
            Assert.Equal(new[] { 5, 3, 2 }, new[] { page.TotalRowCount, page.PageCount, page.MaxPageSize });
        }

        [Fact]
        public void GetListReportWritesThePageAsWorksheetRows()
        {
            var stream = new TransactionRequestService().GetListReport(SecondPageByDateDescending());
            stream.Position = 0;

            using (var document = SpreadsheetDocument.Open(stream, false))
            {
                // Cells are read as CellValue when present and otherwise as inner text, which
                // covers cells written as inline strings.
                var rows = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>()
                    .Select(r => r.Elements<Cell>().Select(c => c.CellValue != null ? c.CellValue.Text : c.InnerText).ToList()).ToList();
                // The first row holds the column names. Column 0 is TransactionNumber and column 7
                // is ClientName, in the page order 3 then 2.
                Assert.Equal(new[] { "TransactionNumber", "3", "2" }, rows.Select(r => r[0]));
                Assert.Equal(new[] { "ClientName", "Bruno Diaz", "Ana Gomez" }, rows.Select(r => r[7]));
            }
        }

        [Fact]
        public void ProcessVtimeSetsAndStopProcessVtimeClearsTheFlag()
        {
            var service = new TransactionRequestService();

            // Id 999 has no request and is passed over without error.
            service.ProcessVtime(new[] { 1, 3, 999 });
            service.StopProcessVtime(new[] { 2 });

            using (var context = new GenericDbContext())
            {
                // Requests 1 and 3 are newly set, 2 is cleared, and 4 was already set in the
                // setup.
                Assert.Equal(new long[] { 1, 3, 4 }, context.TransactionRequests.Where(t => t.ProcessedVT).Select(t => t.Id).OrderBy(id => id).ToList());
            }
        }
    }
}
