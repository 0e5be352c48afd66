/*
 * Lists transactions for the user's policies. Index gives the view the transaction types and a map
 * of active policies. GetTransactions posts the selected type ids and application ids, with the
 * current user, to the transaction service and returns its result as JSON.
 */
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.FrontEnd.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
	[HandleError(View = "Error")]
	public class TransactionController : Controller
    {
		public TransactionController()
		{

		}

		public ActionResult Index()
		{
			using (var clients = new GenericHttpClient<IDictionary<int, string>, string>("TransactionService/GetTransactionTypes"))
			{
				ViewData["TransactionTypes"] = clients.GetObjectAsync("");
			}

			// Only policies with status Activa for the current user are listed.
			string query = "?status=Activa&clientid=" + GetUser();
			using (var clients = new GenericHttpClient<CustomerAccess.Model.Policies.Policies, string>("PoliciesService/StatusPolicies" + query))
			{
				var data = clients.GetListAsync();
				var dict = new Dictionary<string, string>();
				foreach (var policy in data)
				{
					// Keys are application ids, so Add throws if the service returns the same
					// ApplicationId twice.
					dict.Add(policy.ApplicationId, policy.PolicyNumber);
				}
				ViewData["Policies"] = dict;
			}

			return View();
		}

		public ActionResult GetTransactions(List<int> transactionTypesIds, List<string> applicationIds)
		{
			var transactionFilterModel = new TransactionFilterModel
			{
				TransactionTypesIds = transactionTypesIds,
				ApplicationIds = applicationIds,
				User = GetUser()
			};

			var result = new ResultModel<List<Object>>();

			using (var http = new GenericHttpClient<ResultModel<List<Object>>, string>("TransactionService/GetAllByPolicy"))
			{
				result = http.PostAsync(transactionFilterModel);
			}

			return Json(result);
		}
	}
}
