using CustomerAccess.Model.Account;
using System.Web;

namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// The signed-in user and the customer a customer-service user impersonates, kept in the user's session.
	/// </summary>
	public static class SessionManager
	{
		public static Users ImpersonateUser
		{
			get { return HttpContext.Current.Session["ImpersonateUser"] as Users; }
			set { HttpContext.Current.Session["ImpersonateUser"] = value; }
		}

		public static string LogonUser
		{
			get { return HttpContext.Current.Session["LogonUser"] as string; }
			set { HttpContext.Current.Session["LogonUser"] = value; }
		}
	}
}
