using iTextSharp.text.pdf;
using CustomerAccess.Model.Reports;
using iTextSharp.text;
using Ionic.Zip;

namespace CustomerAccess.Services.Reports
{
	/// <summary>
	/// Clase que representa un reporte de poliza.
	/// </summary>
    public class PolicyReport : CommunicationsReport
	{
		/// <summary>
		/// Only sets the letter code and report name.
		/// </summary>
		public PolicyReport()
		{
            LetterCode = "FPG";
		    ReportName = "Poliza";
		}
	}
}
