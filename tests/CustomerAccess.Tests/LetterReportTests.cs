/*
 * Generates the annual-summary test letter as one PDF and as a ZIP of several, without a database.
 * A single letter is named "Resumen Anual " plus its argument and ".pdf" and has one page. The ZIP
 * holds one such PDF per argument, and the names are compared after sorting.
 */
using System.Linq;
using CustomerAccess.Model.Reports;
using CustomerAccess.Services.Reports;
using iTextSharp.text.pdf;
using Ionic.Zip;
using Xunit;

namespace CustomerAccess.Tests
{
    public class LetterReportTests
    {
        [Fact]
        public void LetterReportGivesTheTestLetterAloneOrZipped()
        {
            var letter = new LetterReport().Generate("123");
            Assert.Equal(Report.ExtensionType.PDF, letter.Extension);
            Assert.Equal("Resumen Anual 123.pdf", letter.Name);
            Assert.Equal(1, new PdfReader(letter.Content.ToArray()).NumberOfPages);

            var zip = new LetterReport().GenerateMultiple(new[] { "123", "456" });
            Assert.Equal(Report.ExtensionType.ZIP, zip.Extension);
            using (var entries = ZipFile.Read(zip.Content))
            {
                Assert.Equal(new[] { "Resumen Anual 123.pdf", "Resumen Anual 456.pdf" }, entries.Select(e => e.FileName).OrderBy(n => n));
            }
        }
    }
}
