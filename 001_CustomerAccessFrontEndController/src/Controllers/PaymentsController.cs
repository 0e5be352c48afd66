/*
 * Renders the payments detail partial for one policy id and currency, listing payments fetched
 * from the policies service.
 */
using System.Diagnostics.CodeAnalysis;
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.Model.Policies;
using System.Web.Mvc;
using System.Web;

namespace CustomerAccess.FrontEnd.Controllers
{
    [HandleError(View = "Error")]
    public class PaymentsController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult PaymentsDetail(string id, string currency)
        {
            // Both id and currency are URL-encoded, and the user from GetUser is appended so the
            // service knows who is asking.
            using (var clients = new GenericHttpClient<Payments, string>("PoliciesService/Payments?id="+HttpUtility.UrlEncode(id)+"&currency="+ HttpUtility.UrlEncode(currency) + "&user="+GetUser()))
            {
                return PartialView("~/Views/PaymentsDetail/_PaymentsDetail.cshtml", clients.GetListAsync());
            }
        }
    }
}
