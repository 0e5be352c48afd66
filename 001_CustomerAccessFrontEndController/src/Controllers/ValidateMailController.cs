/*
 * Confirms an e-mail address from a link token. The token is escaped and sent to the policies
 * service; success shows the confirmation view and failure redirects to the error page.
 */
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.FrontEnd.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
    public class ValidateMailController : Controller
	{

		public ValidateMailController()
		{

		}

		[AllowAnonymous]
		public ActionResult Confirm(string token)
		{
			
			using (var http = new GenericHttpClient<ResultModel<object>, string>("PoliciesService/ValidateMail?token="+ Uri.EscapeDataString(token)))
			{
				var responseServices = http.GetObjectAsync("");
				if (responseServices.Success)
				{
					return View("~/Views/ValidateMail/Index.cshtml");
				}
				else
				{
					return Redirect("~/Error/Error");
				}

			}
		}

	}
}
