/*
 * Renders error pages. ErrorWhale returns 404 with TrySkipIisCustomErrors so IIS keeps this view.
 */
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
	public class ErrorController : Controller
	{
		public ActionResult ErrorWhale()
		{
			Response.StatusCode = 404;
			Response.TrySkipIisCustomErrors = true;
			return View("ErrorWhale");
		}

		public ActionResult Error()
		{
			return View();
		}
	}
}
