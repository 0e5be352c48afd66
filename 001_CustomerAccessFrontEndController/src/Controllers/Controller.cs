/*
 * Base controller for the site's controllers. It builds Json responses as JsonDotNetResult and
 * fills the ViewBag with user and home settings before each action. GetUser takes the name from an
 * impersonated session user first. When inDevMode is "true" it uses the session logon user
 * instead. Otherwise it reads the SM_USER request header. GetUserFullName turns that name into a
 * display name through two service calls.
 */
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Model.Account;
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.Model.Clients;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;
using System.Text;

namespace CustomerAccess.FrontEnd.Controllers
{
    public abstract class Controller : System.Web.Mvc.Controller
    {
        /// <summary>
        /// Overriding this overload sends the other Json helpers through it, so every response they
        /// build is a JsonDotNetResult with the same data and settings.
        /// </summary>
        protected override JsonResult Json(object data, string contentType,
              System.Text.Encoding contentEncoding, JsonRequestBehavior behavior)
        {
            return new JsonDotNetResult()
            {
                Data = data,
                ContentType = contentType,
                ContentEncoding = contentEncoding,
                JsonRequestBehavior = behavior
            };
        }

        /// <summary>
        /// Runs before each action of derived controllers, so views can rely on userName,
        /// userFullName and homerUrl. Building the full name costs up to two service calls per
        /// request.
        /// </summary>
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            ViewBag.userName = GetUser();
            ViewBag.userFullName = GetUserFullName(GetUser());

            ViewBag.homerUrl = System.Configuration.ConfigurationManager.AppSettings["homeBaseAddress"];
        }

        public string GetUser()
        {
            var userName = string.Empty;

            if (SessionManager.ImpersonateUser != null)
            {
                userName = SessionManager.ImpersonateUser.User;
            }
            else if (System.Configuration.ConfigurationManager.AppSettings["inDevMode"] == "true")
            {
                if (SessionManager.LogonUser != null )
                {
                    userName = SessionManager.LogonUser;
                }
                else
                {
                    // With no session logon user in dev mode, userName stays empty and the method
                    // returns an empty string.
                    RedirectToAction("Account", "LogOff");
                }
            }
            else
            {
                // Outside dev mode the name comes only from the SM_USER header and is null when
                // the header is absent.
                userName = HttpContext.Request.Headers["SM_USER"];
            }

            return userName;
        }
        /// <summary>
        /// True only when the CustomerAccess_MemberOf header contains the GroupsCustomers setting
        /// as a substring. Any exception, such as Contains receiving a null setting, yields false.
        /// </summary>
        public bool IsCustomerServiceUser()
        {
            try
            {
                return HttpContext.Request.Headers["CustomerAccess_MemberOf"] != null &&
                    HttpContext.Request.Headers["CustomerAccess_MemberOf"].ToString().Contains(System.Configuration.ConfigurationManager.AppSettings["GroupsCustomers"]);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up the account, then the client matching its policy, document type, document
        /// number and sex. Returns the client's FullName and stores it in Session["username"].
        /// Falls back to userId when either lookup is null, and to an empty string for a null or
        /// empty userId.
        /// </summary>
        public string GetUserFullName(string userId)
        {
            Users account = null;
            if (!String.IsNullOrEmpty(userId))
            {
                using (var client = new GenericHttpClient<Users, string>("AccountService/User?id=" + userId))
                {
                    account = client.GetObjectAsync("");
                }

                if (account != null)
                {
                    Clients cli;

                    using (var client = new GenericHttpClient<Clients, string>("ClientsService/ClientFilter?PolicyNumber=" + account.Policy
                        + "&TypDoc=" + account.DocType + "&NumDoc=" + account.DocNumber + "&Sex=" + account.Sex))
                    {
                        cli = client.GetObjectAsync("");
                    }
                    if (cli != null)
                    {
                        Session["username"] = cli.FullName;
                        return cli.FullName;
                    }
                }

                return userId;
            }

            return string.Empty;
        }
    }

}
