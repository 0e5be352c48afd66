using CustomerAccess.FrontEnd.Model;
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Model.Account;
using System;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
    [HandleError(View = "Error")]
    public class AccountController : Controller
    {
        /// <summary>
        /// Sign-in of the development mode (inDevMode=true), where no SiteMinder sets SM_USER.
        /// </summary>
        [HttpGet]
        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Login(string userName)
        {
            Users account = null;
            if (!String.IsNullOrEmpty(userName))
            {
                using (var client = new GenericHttpClient<Users, string>("AccountService/User?id=" + Uri.EscapeDataString(userName)))
                {
                    account = client.GetObjectAsync("");
                }
            }

            if (account == null)
            {
                ViewBag.Message = "Usuario inexistente";
                return View();
            }

            SessionManager.LogonUser = account.User;
            return RedirectToAction("Policies", "Policies");
        }

        /// <summary>
        /// Customer-service users pick the customer to impersonate; the form posts to Policies/ValidateImpersonateUser.
        /// </summary>
        public ActionResult LoginCustomer()
        {
            return View();
        }
    }
}
