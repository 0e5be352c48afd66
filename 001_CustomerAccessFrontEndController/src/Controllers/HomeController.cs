/*
 * Renders only the terms-and-conditions view; the base controller still fills the user details
 * before it runs.
 */
using System.Diagnostics.CodeAnalysis;
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.Model.Clients;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
    [HandleError(View = "Error")]

    public class HomeController : Controller
    {
		public ActionResult TermAndCond()
		{
			return View();
		}

	}
}
