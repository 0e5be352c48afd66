/*
 * Console tool that points the data layer at a database folder and inserts a sample FAQ. It then
 * lists the first hundred transaction requests and writes them to an Excel report in that folder.
 * Finally it marks the listed requests as sent to VTime. DataDirectory must be set before any
 * service runs, because the connection string resolves its database path against it.
 */
using CustomerAccess.Interfaces.Data.Filters;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Services;
using System;
using System.IO;
using System.Linq;

namespace CustomerAccess.BackOffice
{
    /// <summary>
    /// Usage: CustomerAccess.BackOffice.exe &lt;database folder&gt;, the folder that holds CustomerAccess.db
    /// (the DataDirectory of the GenericDbContext connection string).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Prints the usage text and exits with code 1 unless exactly one argument is given.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: CustomerAccess.BackOffice.exe <database folder>");
                return 1;
            }
            var folder = Path.GetFullPath(args[0]);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);

            var faqs = new FaqsService();
            var faq = new Faqs { Title = "¿Cómo cambio mi domicilio?", Description = "Desde el detalle de la póliza.", Order = 1, IsDeleted = false };
            faqs.Insert(faq);
            Console.WriteLine("FAQ {0} added: {1}", faq.Id, faq.Title);

            var service = new TransactionRequestService();
            var filter = new TransactionFilterModel { PageSize = 100, PageNumber = 1 };
            // The report below is built from the filter again, not from this list; only the VTime
            // step uses these rows.
            var requests = service.GetTransactions(filter).Rows.ToList();
            Console.WriteLine("{0} transaction requests:", requests.Count);
            foreach (var request in requests)
            {
                Console.WriteLine("  {0}  {1}  {2}  policy {3}  {4}  {5}", request.TransactionNumber, request.RequestDate,
                    request.TransactionChangeRequestType, request.PolicyNumber, request.ClientName, request.State);
            }

            var report = Path.Combine(folder, "TransactionRequests.xlsx");
            File.WriteAllBytes(report, service.GetListReport(filter).ToArray());
            Console.WriteLine("Written to {0}", report);

            // Only the requests on this first page of 100 are marked, and each TransactionNumber
            // is narrowed to int.
            service.ProcessVtime(requests.Select(r => (int)r.TransactionNumber));
            Console.WriteLine("{0} requests marked as sent to VTime", requests.Count);
            return 0;
        }
    }
}
