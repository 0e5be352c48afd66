/*
 * Serves product listings. Index returns the plain page view, and Products asks the back-end
 * product service for the user's products matching an id and currency, then renders them into a
 * partial view.
 */
namespace CustomerAccess.FrontEnd.Controllers
{
	using CustomerAccess.FrontEnd.Model;
	using System;
	using System.Web.Mvc;
	using System.Web;
	using System.Linq.Expressions;
	using CustomerAccess.FrontEnd.Models;
	using CustomerAccess.Model.Products;
	using Model = CustomerAccess.Model;

	[HandleError(View = "Error")]
	public class ProductController : Controller
	{
		#region Index
		public ActionResult Index()
		{
			return View();
		}
		#endregion

		#region Products

		#region GestList

		public ActionResult Products(string id, string currency)
		{
			// id and currency are URL-encoded so any reserved characters survive in the query
			// string.
			string query = "?id=" + HttpUtility.UrlEncode(id) + "&currency=" + HttpUtility.UrlEncode(currency) + "&user=" + GetUser();
			using (var restClient = new GenericHttpClient<Model.Products.Products, string>("ProductsService/Products" + query))
			{
				return PartialView("~/Views/Product/_Products.cshtml", restClient.GetListAsync());
			}
		}
		#endregion

		#endregion
	}
}
