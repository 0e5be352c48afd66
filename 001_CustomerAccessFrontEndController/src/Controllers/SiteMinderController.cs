/*
 * Diagnostic page that shows the SM_USER header value, or a fixed message when it is missing or
 * empty, plus every request header.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
	public class SiteMinderController : Controller
	{
		public ActionResult TestSiteMinder()
		{
			string testUser = "No se encontró el usuario de siteminder";
			string userFromHeader = HttpContext.Request.Headers["SM_USER"];
			if (userFromHeader != null && userFromHeader != "")
			{
				testUser = userFromHeader;
			}
			ViewBag.UserId = testUser;

			string headers = String.Empty;
			foreach (string key in Request.Headers.AllKeys)
			{
				// One header per line, as key=value joined with Environment.NewLine.
				headers += key + "=" + Request.Headers[key] + Environment.NewLine;
			}
			ViewBag.Headers = headers;
			return View();
		}
	}
}
