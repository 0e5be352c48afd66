/*
 * Checks the PDF reports of PoliciesService and PaymentsService on a fresh database. One
 * application gives a single PDF, and several give a ZIP holding one PDF per policy of the user.
 * The constructor stores a small PDF as letters of two codes for policies 1001 and 1002, so the
 * policy report and the annual summary have a file to return. AssertPdfAndZip holds the checks
 * every report kind shares.
 */
using CustomerAccess.Model.Reports;
using CustomerAccess.Services;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class ReportsTests
    {
        public ReportsTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
            var letter = Letter();
            // Each stored letter gets its own Guid and is split at byte 100 into two numbered
            // pieces, so a report only matches the original if the pieces are joined in PieceNo
            // order.
            foreach (var stored in new[] { new { Id = 10, Code = "FPG", Policy = "1001" }, new { Id = 11, Code = "RAP", Policy = "1001" }, new { Id = 12, Code = "FPG", Policy = "1002" }, new { Id = 13, Code = "RAP", Policy = "1002" } })
            {
                var guid = Guid.NewGuid();
                TestDatabase.Execute(@"INSERT INTO DocumentLetters (Id, LetterCode, PolicyNumber, ProccessDate, Guid) VALUES (@p0, @p1, @p2, @p3, @p4);
INSERT INTO EncryptedFileStore (FileGuid, PieceNo, Data) VALUES (@p4, 1, @p5), (@p4, 2, @p6);",
                    stored.Id, stored.Code, stored.Policy, DateTime.Today, guid, letter.Take(100).ToArray(), letter.Skip(100).ToArray());
            }
        }

        /// <summary>
        /// Builds a one-paragraph PDF in memory; the bytes are taken only after Close, once the
        /// whole file is written.
        /// </summary>
        private static byte[] Letter()
        {
            var stream = new MemoryStream();
            var document = new Document();
            PdfWriter.GetInstance(document, stream);
            document.Open();
            document.Add(new Paragraph("Carta"));
            document.Close();
            return stream.ToArray();
        }

        /// <summary>
        /// build receives the application ids and returns the report; name is the file-name prefix
        /// expected before the policy number.
        /// </summary>
        private static void AssertPdfAndZip(Func<IList<string>, Report> build, string name)
        {
            var single = build(new List<string> { "A1" });
            Assert.Equal(Report.ExtensionType.PDF, single.Extension);
            Assert.Equal(name + " 1001.pdf", single.Name);
            // Opening the content with PdfReader proves it is a readable PDF and not just a named
            // stream.
            Assert.Equal(1, new PdfReader(single.Content.ToArray()).NumberOfPages);

            // A3 is another customer's policy, left out of the archive.
            var several = build(new List<string> { "A1", "A2", "A3" });
            Assert.Equal(Report.ExtensionType.ZIP, several.Extension);
            using (var zip = ZipFile.Read(several.Content))
            {
                Assert.Equal(new[] { name + " 1001.pdf", name + " 1002.pdf" }, zip.Select(e => e.FileName).OrderBy(n => n));
                foreach (var entry in zip)
                {
                    var pdf = new MemoryStream();
                    entry.Extract(pdf);
                    Assert.Equal(1, new PdfReader(pdf.ToArray()).NumberOfPages);
                }
            }
        }

        [Fact]
        public void PolicyReport_GivesTheStoredPolicyLetter()
        {
            AssertPdfAndZip(ids => new PoliciesService().GeneratePolicyReport(ids, "jperez"), "Poliza");
            // Same length as the stored letter, so the policy report hands back the stored file
            // rather than a newly built one.
            Assert.Equal(Letter().Length, new PoliciesService().GeneratePolicyReport(new List<string> { "A1" }, "jperez").Content.Length);
        }

        [Fact]
        public void AnnualSummaryReport_GivesTheStoredSummary()
        {
            AssertPdfAndZip(ids => new PoliciesService().GenerateAnnualSummaryReport(ids, "jperez"), "Resumen Anual");
            // A3 belongs to another customer, so with nothing left to summarise the service gives
            // null.
            Assert.Null(new PoliciesService().GenerateAnnualSummaryReport(new List<string> { "A3" }, "jperez"));
        }

        [Fact]
        public void CoverageCertificate_IsBuiltForEachPolicy()
        {
            AssertPdfAndZip(ids => new PoliciesService().GenerateCoveragesCertificateReport(ids, "jperez"), "Certificado de Coberturas");
        }

        [Fact]
        public void NonRepetitionClause_IsBuiltForEachPolicy()
        {
            // One name-to-identifier entry for the clause's business list.
            var business = new Dictionary<string, string> { { "Constructora SA", "30-11111111-1" } };
            AssertPdfAndZip(ids => new PoliciesService().GenerateNonRepetitionClauseReport(ids, business, "jperez"), "Clausula de no Repeticion");
        }

        [Fact]
        public void PaymentDetail_IsBuiltForEachPolicy()
        {
            AssertPdfAndZip(ids => new PaymentsService().GenerateReport(ids, new DateTime(2020, 1, 1), new DateTime(2020, 12, 31), "jperez"), "Detalle de Pagos");
        }

        [Fact]
        public void PaymentDetail_FooterTakesANewPageOnlyWhenTheContentLeavesNoRoom()
        {
            // Twenty payments run onto a second page, with room left there for the footer.
            for (var seq = 3; seq <= 20; seq++)
            {
                TestDatabase.Execute("INSERT INTO Payments (ApplicationId, SeqNo, PolicyNumber, RDate, ADate, RAmount, PaymtMethod) VALUES ('A1', @p0, '1001', @p1, @p1, 10, 'Tarjeta')", seq, new DateTime(2020, 3, 1));
            }

            var report = new PaymentsService().GenerateReport(new List<string> { "A1" }, new DateTime(2020, 1, 1), new DateTime(2020, 12, 31), "jperez");

            // Two pages, not three: the footer fits under the last payment on the second page.
            Assert.Equal(2, new PdfReader(report.Content.ToArray()).NumberOfPages);
        }
    }
}
