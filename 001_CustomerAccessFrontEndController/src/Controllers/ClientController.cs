/*
 * Shows extra client details by fetching one client record from the clients service and rendering
 * it into the additional-information partial.
 */
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.Model.Clients;
using System.Web;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
    [HandleError(View = "Error")]

    public class ClientController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Client(string id)
        {
            using (var clients = new GenericHttpClient<Clients, string>("ClientsService/Client/"))
            {
                // The encoded id and the user query string go into the GetObjectAsync argument,
                // not into the base address given to the client.
                return PartialView("~/Views/Policies/_AdditionalInformation.cshtml", clients.GetObjectAsync(HttpUtility.UrlEncode(id) + "?user=" + GetUser()));
            }
        }
    }
}
