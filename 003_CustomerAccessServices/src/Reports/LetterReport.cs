/*
 * Produces the annual summary as the same PDF file, read from the application's Letters folder,
 * for every policy id. Only the file name varies by id, and several of these files can be zipped
 * together.
 */
using CustomerAccess.Model.Reports;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using System;

namespace CustomerAccess.Services.Reports
{
    public class LetterReport
    {
        /// <summary>
        /// Reads the file again on each call; File.ReadAllBytes throws if the file is missing, and
        /// that exception reaches the caller.
        /// </summary>
        public Report Generate(string policyId)
        {
            return new Report
            {
                Extension = Report.ExtensionType.PDF,
                Content = new MemoryStream(File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + "/Letters/TestLetter.pdf")),
                Name = string.Format("Resumen Anual {0}.pdf", policyId)
            };
        }

        /// <summary>
        /// No access check or null filter: every id yields an entry, and a repeated id gives
        /// its entry once.
        /// </summary>
        public Report GenerateMultiple(IList<string> policiesId)
        {
            var result = new MemoryStream();
            var zipFile = new ZipFile();
            var memoryStreamOut = new ZipOutputStream(result);
            foreach (string policyId in policiesId)
            {
                var report = Generate(policyId);
                zipFile.UpdateEntry(report.Name, report.Content);
            }

            zipFile.Save(result);
            // The stream is rewound after Save so the archive is read from its start.
            result.Position = 0;
            return new Report
            {
                Extension = Report.ExtensionType.ZIP,
                Content = result,
                Name = string.Format("Resumen Anual {0}.zip", System.DateTime.Now.ToString("yyyyMMddHHmm"))
            };
        }
    }
}
