/*
 * Produces a PDF coverage certificate for one policy, or a ZIP holding one certificate per policy.
 * Generate checks the user against the policy and loads the policy, its client and its insured
 * client into the _policy field, then calls the inherited Generate(string). The overridden
 * AddContent and its helpers read that field to lay out the addressee block, the policy and
 * insured lines, the salutation, the covered products and the premium. Because the policy lives in
 * a field, an instance builds one report at a time, and GenerateMultiple reuses it sequentially.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Model.Policies;
using iTextSharp.text.pdf;
using CustomerAccess.Model.Reports;
using iTextSharp.text;
using System.IO;
using Ionic.Zip;
using CustomerAccess.Model.Products;
using CustomerAccess.Interfaces;
using CustomerAccess.Interfaces.Service;

namespace CustomerAccess.Services.Reports
{
	/// <summary>
	/// Clase que representa un certificado de coberturas de poliza.
	/// </summary>
    public class CertificadoCoberturaReport : ReportGenerator
	{
        IPoliciesService _policyService = new PoliciesService();
        IClientsService _clientService = new ClientsService();
        Policies _policy;
        Font _boldFont;

        public CertificadoCoberturaReport()
        {
            // Copy of the inherited content font with bold added, so bold text keeps the same
            // family and size.
            _boldFont = new Font(this.ContentFont);
            _boldFont.SetStyle(Font.BOLD);
        }

        public Report Generate(string lp, string policyId, string user)
        {
            var usersService = new UsersService();
            // An unauthorised user yields null rather than an exception; GenerateMultiple relies
            // on this to skip such policies.
            if (!usersService.ValidateUserByAppId(policyId, user))
                return null;

            _policy = _policyService.GetPolicyId(default(bool?), policyId);
            _policy.Clients = _clientService.GetClient(_policy.ClientId);
            _policy.InsuredClient = _clientService.GetClient(_policy.InsuredClientId);
            // The lp argument is replaced by the policy's LP first and last name, and that name is
            // what reaches the inherited Generate.
            lp = _policy.LPFirstName + " " + _policy.LPLastName;
            // The mobile number is preferred; the landline is used only when the mobile is null or
            // empty.
            LpTel = string.IsNullOrEmpty(_policy.LPMobile)
                ? _policy.LPTelephone
                : _policy.LPMobile;

            return new Report
            {
                Extension = Report.ExtensionType.PDF,
                Content = Generate(lp),
                Name = string.Format("Certificado de Coberturas {0}.pdf", _policy.PolicyNumber)
            };
        }

        public Report GenerateMultiple(string lp, IList<string> policiesId, string user)
        {
            var stream = new MemoryStream();
            var file = new ZipFile();
            var output = new ZipOutputStream(stream);

            foreach (string policyId in policiesId)
            {
                var report = Generate(lp, policyId, user);
                // Entries are keyed by report name, so UpdateEntry replaces rather than duplicates
                // when two policies produce the same file name.
                if (report != null)
                    file.UpdateEntry(report.Name, report.Content);
            }

            // Rewinding after Save lets the caller read the archive from its start.
            file.Save(stream);
            stream.Position = 0;
            return new Report
            {
                Extension = Report.ExtensionType.ZIP,
                Content = stream,
                Name = string.Format("Certificado de Coberturas {0}.zip", DateTime.Now.ToString("yyyyMMddHHmm"))
            };
        }

        protected override void AddContent()
        {
            AddClientData();
            AddInsuredClientData();
            AddPrincipalText();
            AddProducts();

            // Premium line in bold: currency, total premium to two decimals, and billing mode.
            var table = GenerateTable(PageWidth, new float[] { 100 });
            table.AddCell(new Paragraph(string.Format("La misma tiene una Prima {2} de {0}: {1}", GetCurrency(_policy.Currency), FormatMoney(_policy.PremiumTot, 2), _policy.BillMode), _boldFont));
            table.SpacingAfter = 5;
            AddTable(table);

            table = GenerateTable(PageWidth, new float[] { 100 });
            table.AddCell(new Paragraph("Asimismo, certificamos que la Póliza se encuentra en plena vigencia y paga a la fecha.", ContentFont));
            table.SpacingAfter = 5;
            AddTable(table);
        }

        protected override PdfPTable GenerateFooterMessage()
        {
            var table = GenerateTable(PageWidth, new float[] { 40, 60 });
            table.AddCell(this.GenerateCell("Quedamos a su disposición y le enviamos un cordial saludo.", FontFactory.GetFont("Verdana", 10, Font.NORMAL, new BaseColor(0, 0, 0)), Element.ALIGN_LEFT, Element.ALIGN_TOP, 2, 1, 0, -1, -1));
            return table;
        }

        /// <summary>
        /// Ignores the requested spacing and always asks the base signature block for 10 points
        /// after it.
        /// </summary>
        protected override PdfPTable GenerateSign(float spaceAfter = 95)
        {

            return base.GenerateSign(10);
        }

        private void AddClientData()
		{
		    var table = GenerateTable(PageWidth, new float[] { 100 });
            table.AddCell(this.GenerateCell(_policy.Clients.FullName.Trim(), _boldFont));
            table.AddCell(this.GenerateCell(_policy.MailingAddress, _boldFont));
            table.AddCell(this.GenerateCell(string.Format("({0}) {1}", _policy.MailingZipcode, _policy.MailingCity), _boldFont));
            table.AddCell(this.GenerateCell(string.Format("{0}, Argentina", _policy.MailingState), _boldFont));
            AddTable(table);
		}

        private void AddInsuredClientData()
        {
            // Empty cells fill the 40% left column, so the policy number and insured name appear
            // in the right column.
            var table = GenerateTable(PageWidth, new float[] { 40, 60 });
            table.AddCell("");
            table.AddCell(this.GenerateCell(string.Format("Póliza N°: {0}", _policy.PolicyNumber), this.ContentFont));
            table.AddCell("");
            table.AddCell(this.GenerateCell(string.Format("Asegurado/a: {0}", _policy.InsuredClient.FullName.Trim()), this.ContentFont));
            table.AddCell("");
            AddTable(table);
        }

        private void AddPrincipalText()
        {
            var table = GenerateTable(PageWidth, new float[] { 100 });
            table.SpacingBefore = 60;
            table.AddCell(new Paragraph(string.Format("Estimado/a {0}:", _policy.Clients.FullName.Trim()), ContentFont));
            table.SpacingAfter = 5;
            AddTable(table);

            table = GenerateTable(PageWidth, new float[] { 100 });
            table.AddCell(new Paragraph(string.Format("Por medio de la presente certifico que {0} es asegurado/a de la Póliza de Seguro de Vida de referencia contratada con nuestra Compañía que le otorga la siguiente cobertura:", _policy.InsuredClient.FullName.Trim()), ContentFont));
            table.SpacingAfter = 5;
            AddTable(table);
        }

        private void AddProducts()
        {
            var table = GenerateTable(PageWidth, new float[] { 70, 30 });
            // Only products whose trimmed, upper-cased status is in this list are printed.
            var statusprod = new string[] { "ETI", "PAID UP", "PREMIUM PAYING", "RPU", "WAIVER OF PREMIUM" };

            if (_policy.Products != null)
            {
                // Products are grouped by coverage code. Each row shows the greatest product name
                // in the group and the summed insured amount. For example, two PAID UP entries
                // with the same coverage and sums of 1000 and 500 give one row showing 1500.
                var products = (from m in _policy.Products
                                where statusprod.Contains(m.StatusDesc.Trim().ToUpper())
                                group m by m.Coverage into g
                                select new { Coverage = g.Key, Product = g.Max(g1 => g1.Product), Sum = g.Sum(g1 => g1.SumInsured) }).ToList();

                foreach (var m in products)
                {
                    table.AddCell(new Paragraph(m.Product, ContentFont));
                    // Coverages 4201 and 4202 get a blank amount cell, so the row stays two cells
                    // wide without showing a sum.
                    if (m.Coverage == 4201 || m.Coverage == 4202)
                    {
                        table.AddCell(new Paragraph(string.Format("{0} {1}", "", ""), ContentFont));
                    }
                    else
                    {
                        table.AddCell(new Paragraph(string.Format("{0} {1}", GetCurrency(_policy.Currency), FormatMoney(m.Sum, 2)), ContentFont));
                    }

                }
            }

            // The table is added even when Products is null, leaving a products section with no
            // rows.
            AddTable(table);
        }
    }
}
