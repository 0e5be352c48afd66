/*
 * Fetches a stored letter for a policy from the document letter service and returns it as a PDF
 * report, or bundles letters for several policies into a ZIP. LetterCode selects the letter type
 * and ReportName goes into the file names. Subclasses such as AnnualSummaryReport set both in
 * their constructors. Generate checks the user against the policy, resolves the trimmed policy
 * number, and asks GetContent for the bytes.
 */
using CustomerAccess.Interfaces;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Reports;
using CustomerAccess.Services;
using Ionic.Zip;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CustomerAccess.Services.Reports
{
    public class CommunicationsReport
    {
        public string LetterCode { get; set; }
        public string ReportName { get; set; }
        /// <summary>
        /// Returns null when validation fails. When validation passes but no matching letter
        /// exists, the report is still returned, with null Content.
        /// </summary>
        public Report Generate(string policyId, string user)
        {
            UsersService usersService = new UsersService();
            if (usersService.ValidateUserByAppId(policyId, user))
            {
                IPoliciesService _policyService = new PoliciesService();
                var report = new Report
                {
                    Extension = Report.ExtensionType.PDF
                };
                var policyNumber = _policyService.GetPolicyId(null, policyId).PolicyNumber.Trim();
                report.Content = GetContent(policyNumber);
                report.Name = string.Format("{0} {1}.pdf", ReportName, policyNumber);
                return report;
            }
            return null;
        }
        public Report GenerateMultiple(IList<string> policiesId, string user)
        {
            var result = new MemoryStream();
            var zipFile = new ZipFile();
            var memoryStreamOut = new ZipOutputStream(result);
            foreach (string policyId in policiesId)
            {
                var report = Generate(policyId, user);
                // Rejected users and missing letters are both skipped, so the archive holds only
                // policies that have a letter; UpdateEntry keeps one entry per file name.
                if (report != null && report.Content != null)
                    zipFile.UpdateEntry(report.Name, report.Content);
            }

            zipFile.Save(result);
            result.Position = 0;
            return new Report
            {
                Extension = Report.ExtensionType.ZIP,
                Content = result,
                Name = string.Format("{0} {1}.zip", ReportName, System.DateTime.Now.ToString("yyyyMMddHHmm"))
            };
        }

        public MemoryStream GetContent(string policyNumber)
        {
            IDocumentLetterService _documentLetterService = new DocumentLetterService();
            var documentLetter = _documentLetterService.GetDocumentLetterByPolicy(policyNumber);
            if (documentLetter != null && documentLetter.Count > 0)
            {
                // Among the policy's letters with this LetterCode, the one with the highest Id is
                // taken.
                var document = documentLetter.Where(f => f.LetterCode == LetterCode).OrderByDescending(f => f.Id).FirstOrDefault();
                if (document != null)
                {
                    // The letter body comes back as a sequence of byte arrays, which are written
                    // in order into one stream and rewound for reading. Any step that finds
                    // nothing returns null.
                    var content = _documentLetterService.GetDocumentLetterId((int)document.Id);
                    if (content != null)
                    {
                        var mem = new MemoryStream();
                        foreach (byte[] byteArray in content)
                        {
                            mem.Write(byteArray, 0, byteArray.Length);
                        }
                        mem.Position = 0;
                        return mem;
                    }
                }
            }
            return null;
        }
    }
}
