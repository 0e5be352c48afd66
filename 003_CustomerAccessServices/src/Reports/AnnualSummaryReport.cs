/*
 * Configures the inherited communications lookup to fetch the newest stored letter coded RAP.
 */
namespace CustomerAccess.Services.Reports
{
    public class AnnualSummaryReport : CommunicationsReport
    {
        public AnnualSummaryReport()
        {
            LetterCode = "RAP";
            ReportName = "Resumen Anual";
        }
    }
}
