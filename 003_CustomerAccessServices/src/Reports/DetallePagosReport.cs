/*
 * Produces a PDF listing premium payments for one policy within a date range, or a ZIP of such
 * PDFs for several policies. Generate validates the user, loads the payments and the policy into
 * fields, and attaches the insured client to each payment. AddContent reads those fields to write
 * a salutation and an intro, then either a no-payments notice or a five-column payments table.
 * State lives in fields, so reports are built one after another on an instance.
 */
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Reports;
using CustomerAccess.Services.Reports;
using CustomerAccess.Repository.Repositories;
using System.Linq;
using System.Collections.Generic;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using Ionic.Zip;
using System.IO;
using System.Globalization;
using CustomerAccess.Interfaces;
using CustomerAccess.Interfaces.Service;

namespace CustomerAccess.Services.Reports
{
    public class DetallePagosReport : ReportGenerator
    {
        IPaymentsService _paymentsService = new PaymentsService();
        IClientsService _clientService = new ClientsService();
		IList<Payments> _payments;
		Policies _policy;

		protected override void AddContent()
		{
		    PdfPTable table = GenerateTable(PageWidth, new float[] { 100 });
		    table.SpacingBefore = 60;
            table.AddCell(new Paragraph(string.Format("Estimado/a {0}:", _policy.Clients.FullName.Trim()), ContentFont));
            table.SpacingAfter = 5;
		    AddTable(table);

            table = GenerateTable(PageWidth, new float[] { 100 });
            table.AddCell(new Paragraph("Nos dirigimos a Usted a fin de informarle el detalle de pago de primas correspondientes a las Pólizas de Seguro de Vida de la Compañía.", ContentFont));
            table.SpacingAfter = 10;
            AddTable(table);

		    // Null or empty payments print a notice instead of the table.
		    if (_payments == null || _payments.Count == 0)
		    {
                table = GenerateTable(PageWidth, new float[] { 100 });
                table.AddCell(new Paragraph("En el período seleccionado no se registran pagos.", ContentFont));
                table.SpacingAfter = 20;
		        AddTable(table);
		    }
		    else
		    {
		        var fontHeader = FontFactory.GetFont("Calibri", 11, Font.BOLD, new BaseColor(0, 0, 0));
		        // Columns are policy, insured, date, amount and payment method; header and detail
		        // cells are boxed.
		        table = GenerateTable(PageWidth, new float[] {13, 33, 15, 20, 20});
                table.AddCell(GenerateCell("Póliza", fontHeader, Element.ALIGN_CENTER, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                table.AddCell(GenerateCell("Asegurado", fontHeader, Element.ALIGN_CENTER, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                table.AddCell(GenerateCell("Fecha", fontHeader, Element.ALIGN_CENTER, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                table.AddCell(GenerateCell("Importe", fontHeader, Element.ALIGN_CENTER, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                table.AddCell(GenerateCell("Medio", fontHeader, Element.ALIGN_CENTER, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));

                var fontDetail = FontFactory.GetFont("Calibri", 10, Font.NORMAL, new BaseColor(0, 0, 0));
		        foreach (var payment in _payments)
		        {
                    table.AddCell(GenerateCell(payment.PolicyNumber, fontDetail, Element.ALIGN_LEFT, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                    // Needs Policies.InsuredClient set on every payment, which Generate assigns
                    // before calling the inherited Generate.
                    table.AddCell(GenerateCell(payment.Policies.InsuredClient.FullName, fontDetail, Element.ALIGN_LEFT, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                    // A missing date or amount prints an empty cell.
                    table.AddCell(GenerateCell(!payment.RDate.HasValue ? string.Empty : payment.RDate.Value.ToString("dd/MM/yyyy"), fontDetail, Element.ALIGN_CENTER, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
                    // The amount uses the ES culture's N format, with two decimals, period
                    // grouping and a comma decimal mark. So 1234567.5 prints as 1.234.567,50,
                    // beside a separate $ cell.
                    table.AddCell(CombineCells(GenerateCell("$", fontDetail, Element.ALIGN_LEFT), GenerateCell(!payment.RAmount.HasValue ? string.Empty : payment.RAmount.Value.ToString("N", new CultureInfo("ES")), fontDetail, Element.ALIGN_RIGHT), 10, 90, Rectangle.BOX));
                    table.AddCell(GenerateCell(payment.PaymtMethod, fontDetail, Element.ALIGN_LEFT, Element.ALIGN_TOP, 1, 1, Rectangle.BOX, -1, -1));
		        }

                AddTable(table);
		    }
		}

		public Report Generate(string lp, string policyId, DateTime fromDate, DateTime toDate, string user)
		{
		    var usersService = new UsersService();
		    // Returns null for a user not validated against the policy, which GenerateMultiple
		    // skips.
		    if (!usersService.ValidateUserByAppId(policyId, user))
		        return null;

			// ToList makes _payments non-null here, so an empty period reaches AddContent as an
			// empty list.
			_payments = _paymentsService.GetPayments(policyId, fromDate, toDate).ToList();
		    _policy = new PoliciesService().GetPolicyId(default(bool?), policyId);
            // The insured client is fetched once, from the first payment's policy, and shared by
            // every payment, so all rows show the same insured name.
            if (_payments.Count() > 0)
            {
                var client = _clientService.GetClient(_payments[0].Policies.InsuredClientId);
                foreach (var payment in _payments)
                {
                    payment.Policies.InsuredClient = client;
                }
            }

			return new Report
			{
					 Extension = Report.ExtensionType.PDF,
					 Content = Generate(lp),
					 Name = string.Format("Detalle de Pagos {0}.pdf", _policy.PolicyNumber)
			};
		}

		public Report GenerateMultiple(string lp, IList<string> policiesId, DateTime fromDate, DateTime toDate, string user)
		{
			var stream = new MemoryStream();
			var file = new ZipFile();
			var output = new ZipOutputStream(stream);

			foreach (string policyId in policiesId)
			{
				var report = Generate(lp, policyId, fromDate, toDate, user);
				// Unauthorised policies are left out; UpdateEntry replaces an entry whose name
				// repeats, such as when a policy id is passed twice.
				if (report != null)
					file.UpdateEntry(report.Name, report.Content);
			}

			// The archive is saved into the memory stream and rewound, so the returned content
			// reads from the start; the file name carries a local timestamp down to the minute.
			file.Save(stream);
			stream.Position = 0;
			return new Report
			{
				Extension = Report.ExtensionType.ZIP,
				Content = stream,
				Name = string.Format("Detalle de Pagos {0}.zip", DateTime.Now.ToString("yyyyMMddHHmm"))
			};
		}
	}
}
