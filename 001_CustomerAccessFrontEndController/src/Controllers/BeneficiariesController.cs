/*
 * Serves the beneficiaries screen: Index renders the page, and Beneficiaries renders a partial
 * listing the beneficiaries of one application.
 */
using System.Diagnostics.CodeAnalysis;
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.Model.Clients;
using System.Web.Mvc;
using System.Web;

namespace CustomerAccess.FrontEnd.Controllers
{
    [HandleError(View = "Error")]

    public class BeneficiariesController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Beneficiaries(string id)
        {
            // The query carries the URL-encoded application id and the user resolved by the base
            // controller's GetUser.
            using (var clients = new GenericHttpClient<Beneficiaries, string>("ClientsService/Beneficiaries?appId="+HttpUtility.UrlEncode(id)+"&user="+GetUser()))
            {
                return PartialView("~/Views/Beneficiaries/_Beneficiaries.cshtml", clients.GetListAsync());
            }
        }
    }
}
