/*
 * Builds a PDF letter in which the insurer waives recourse against the given businesses for one
 * policy, or a ZIP of such letters for several policies. Generate checks the user against the
 * policy, loads the policy with its holder and insured client, and stores them with the business
 * list in instance fields. AddContent and its helpers then read those fields to lay out the
 * addressee block, the policy and insured lines, and the main text. GenerateMultiple calls
 * Generate once per id, so each call overwrites the shared fields and the loop has to stay
 * sequential.
 */
using CustomerAccess.Interfaces;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Reports;
using Ionic.Zip;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;

namespace CustomerAccess.Services.Reports
{
    public class ClausulaNoRepeticionReport : ReportGenerator
    {
        /// <summary>
        /// Service instances are created once per report object and reused by every Generate call.
        /// </summary>
        private IPoliciesService _policyService = new PoliciesService();
        private IClientsService _clientService = new ClientsService();
        private Policies _policy;
        private IDictionary<string, string> _business;
        private Font _boldFont;

        public ClausulaNoRepeticionReport()
        {
            // Copies ContentFont before setting BOLD, so the content font keeps its normal style
            // while _boldFont is used for names, addresses and the business list.
            _boldFont = new Font(ContentFont);
            _boldFont.SetStyle(Font.BOLD);
        }

        /// <summary>
        /// Returns null when the user is not validated for the policy, which lets GenerateMultiple
        /// leave that policy out. The incoming lp argument is replaced by the policy's LP first and
        /// last names, so the caller's value never reaches the single-argument Generate overload.
        /// </summary>
        public Report Generate(string lp, string policyId, IDictionary<string, string> business, string user)
        {
            UsersService usersService = new UsersService();
            if (usersService.ValidateUserByAppId(policyId, user))
            {
                _policy = _policyService.GetPolicyId(null, policyId);
                _policy.Clients = _clientService.GetClient(_policy.ClientId);
                _policy.InsuredClient = _clientService.GetClient(_policy.InsuredClientId);
                lp = _policy.LPFirstName + " " + _policy.LPLastName;
                // Prefers the LP mobile number and falls back to the landline only when the mobile
                // is null or empty.
                LpTel = String.IsNullOrEmpty(_policy.LPMobile) ? _policy.LPTelephone : _policy.LPMobile;
                // _policy and _business both have to be set before content is built, because
                // AddPrincipalText, AddClientData and AddInsuredClientData read them.
                _business = business;

                return new Report
                {
                    Extension = Report.ExtensionType.PDF,
                    Content = Generate(lp),
                    Name = string.Format("Clausula de no Repeticion {0}.pdf", _policy.PolicyNumber)
                };
            }
            return null;
        }

        /// <summary>
        /// Packs one PDF per validated policy into a single in-memory ZIP. Ids that fail validation
        /// are left out, and an empty or fully rejected list still yields an empty archive.
        /// UpdateEntry replaces an entry with the same name, so two ids whose policies share a
        /// number produce one file.
        /// </summary>
        public Report GenerateMultiple(string lp, IList<string> policiesId, IDictionary<string, string> business, string user)
        {
            var result = new MemoryStream();
            var zipFile = new ZipFile();
            var memoryStreamOut = new ZipOutputStream(result);
            foreach (string policyId in policiesId)
            {
                var report = Generate(lp, policyId, business, user);
                if (report != null)
                    zipFile.UpdateEntry(report.Name, report.Content);
            }

            zipFile.Save(result);
            // Rewinds the stream after Save so the caller reads the archive from its start; the
            // name carries a twelve-digit year, month, day, hour and minute stamp.
            result.Position = 0;
            return new Report
            {
                Extension = Report.ExtensionType.ZIP,
                Content = result,
                Name = string.Format("Clausula de no Repeticion {0}.zip", DateTime.Now.ToString("yyyyMMddHHmm"))
            };
        }


        /// <summary>
        /// The order of these calls sets the page order: addressee block first, then the policy and
        /// insured lines, then the waiver text.
        /// </summary>
        protected override void AddContent()
        {
            AddClientData();
            AddInsuredClientData();
            AddPrincipalText();
        }

        protected override PdfPTable GenerateFooterMessage()
        {
            // Returns an empty table, so this letter carries no footer text.
            return GenerateTable(PageWidth, 100);
        }

        /// <summary>
        /// Joins the entries as "name CUIT: key" in the dictionary's enumeration order, with commas
        /// between items and " y " before the last. With three entries, index becomes 1, so ", "
        /// follows the first; it becomes 2, which equals count minus 1, so " y " follows the
        /// second; it becomes 3, which matches neither test, so nothing follows the third. Two
        /// entries get only " y ", one entry gets no separator, and an empty dictionary gives an
        /// empty string.
        /// </summary>
        private string ConcatBussines()
        {
            var count = _business.Count;
            var str = "";
            var index = 0;
            foreach (var entry in _business)
            {
                str += String.Format("{0} CUIT: {1}", entry.Value, entry.Key);
                index++;
                if (index == count - 1)
                    str += " y ";
                else if (count > 0 && index < count)
                    str += ", ";
            }

            return str;
        }

        private void AddPrincipalText()
        {
            var pageWidth = PageWidth;
            var table = GenerateTable(pageWidth, 100);
            table.SpacingBefore = 20;

            Phrase phrase = new Phrase();
            phrase.Add(new Chunk("El objeto de esta carta es el de confirmarle que Aseguradora Ejemplo Cía. renuncia en forma expresa a iniciar toda acción de repetición o de regreso contra ", ContentFont));
            // The business list and the trimmed insured name are set in bold; the surrounding
            // letter text keeps the content font.
            phrase.Add(new Chunk(ConcatBussines(), _boldFont));
            phrase.Add(new Chunk(", sus funcionarios, empleados u obreros con motivo de las prestaciones dinerarias que se vea obligada a abonar a la persona cubierta en esta póliza (", ContentFont));
            phrase.Add(new Chunk(_policy.InsuredClient.FullName.Trim(), _boldFont));
            phrase.Add(new Chunk(") ya sea por accidentes sufridos o contraídos por el hecho o en ocasión del trabajo, así como por cualquier otra causa.\n", ContentFont));
            phrase.Add(new Chunk("Esperando haber dado satisfactoria respuesta a su inquietud, aprovecho la oportunidad para saludarlo muy cordialmente. ", ContentFont));

            // The whole phrase goes into one cell so the mixed-font chunks stay together in a
            // single text flow, with 20 points of spacing before the table and 5 after it.
            var cell = GenerateCell("", ContentFont, Element.ALIGN_LEFT, Element.ALIGN_TOP);
            cell.AddElement(phrase);
            table.AddCell(cell);

            table.SpacingAfter = 5;
            AddTable(table, Position.NONE);
        }

        private void AddClientData()
        {
            var pageWidth = PageWidth;
            var table = GenerateTable(pageWidth, 100);
            // The addressee block holds the policy holder's name, the mailing address with
            // postcode, the city and state, and a fixed country line, each in its own bold cell.
            table.AddCell(GenerateCell(_policy.Clients.FullName, _boldFont, Element.ALIGN_LEFT, Element.ALIGN_TOP));
            table.AddCell(GenerateCell(string.Format("{0} - C.P.({1})", _policy.MailingAddress, _policy.MailingZipcode),
                _boldFont, Element.ALIGN_LEFT, Element.ALIGN_TOP));
            table.AddCell(GenerateCell(string.Format("{0} - {1}", _policy.MailingCity, _policy.MailingState),
                _boldFont, Element.ALIGN_LEFT, Element.ALIGN_TOP));
            table.AddCell(GenerateCell("Argentina", _boldFont, Element.ALIGN_LEFT, Element.ALIGN_TOP));

            AddTable(table, Position.NONE);
        }

        private void AddInsuredClientData()
        {
            var pageWidth = PageWidth;
            // Empty cells alternate with the text cells across the two widths given (40 and 60),
            // so the policy number and the insured name land in the wider second column.
            var table = GenerateTable(pageWidth, 40, 60);
            table.AddCell("");
            table.AddCell(GenerateCell(string.Format("Póliza N°: {0}", _policy.PolicyNumber), ContentFont, Element.ALIGN_LEFT, Element.ALIGN_TOP));
            table.AddCell("");
            table.AddCell(GenerateCell(string.Format("Asegurado: {0}", _policy.InsuredClient.FullName), ContentFont, Element.ALIGN_LEFT, Element.ALIGN_TOP));
            table.AddCell("");

            AddTable(table, Position.NONE);
        }
    }
}
