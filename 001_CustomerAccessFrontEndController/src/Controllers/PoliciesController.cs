/*
 * Serves a customer portal's policy pages by turning each browser request into a call to a
 * back-end REST service through GenericHttpClient. The answer goes back as a view, partial view,
 * JSON or file download. Most calls add the value from GetUser to the query string, so the service
 * scopes results to the current user. The Policies page gate and ValidateImpersonateUser share
 * SessionManager.ImpersonateUser: a customer-service user must first succeed in
 * ValidateImpersonateUser, which stores the chosen customer, before Policies renders instead of
 * redirecting. Change requests come as GET-then-POST pairs, and all report actions share one
 * download pattern.
 */
namespace CustomerAccess.FrontEnd.Controllers
{
	using CustomerAccess.FrontEnd.Model;
	using CustomerAccess.FrontEnd.Models;
	using System;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Linq;
	using System.Web.Mvc;
	using System.IO;
	using Newtonsoft.Json;
	using CustomerAccess.Model;
	using Model = CustomerAccess.Model;
	using CustomerAccess.Model.Reports;
	using CustomerAccess.Model.Clients;
	using CustomerAccess.Model.Account;
	using CustomerAccess.Model.Policies;
	using System.Net.Http;
	using System.Web;

	/// <summary>
	/// Unhandled exceptions go to the "Error" view. Duration 0 with NoStore keeps browsers and
	/// proxies from caching any response, since every result depends on the session user.
	/// </summary>
	[HandleError(View = "Error")]
	[OutputCache(Duration = 0, NoStore = true)]
	public class PoliciesController : Controller
	{
		#region Builder

		public PoliciesController()
		{
		}

		#endregion

		#region Policies

		public ActionResult Policies()
		{
			// The development-mode check runs first. Only when the inDevMode setting is exactly
			// the string "true" and no logon user is in session is the visitor sent to Login;
			// otherwise this check never redirects.
			if (ConfigurationManager.AppSettings["inDevMode"] == "true" && string.IsNullOrEmpty(SessionManager.LogonUser))
				return RedirectToAction("Login", "Account");

			// A customer-service user who has not yet picked a customer through
			// ValidateImpersonateUser is sent to LoginCustomer; once
			// SessionManager.ImpersonateUser is set, the page renders.
			if (IsCustomerServiceUser() && SessionManager.ImpersonateUser == null)
				return RedirectToAction("LoginCustomer", "Account");

			return View();
		}

		#region StatusPolicies		

		/// <summary>
		/// status is URL-encoded into the query, so a value such as "Activa" reaches the service as
		/// status=Activa next to the client id.
		/// </summary>
		public ActionResult StatusPolicies(string status)
		{
			IEnumerable<Model.Policies.Policies> listEntities;
			using (var restClient = new GenericHttpClient<Model.Policies.Policies, string>("PoliciesService/StatusPolicies?status=" + HttpUtility.UrlEncode(status) + "&clientid=" + GetUser()))
				listEntities = restClient.GetListAsync();

			// The pending-signature lookup only runs when at least one policy came back. For an
			// empty list, ViewData["PoliciesPendingSignature"] stays unset, so the partial view
			// must cope with its absence.
			if (listEntities.Any())
			{
				using (var restClient = new GenericHttpClient<List<string>, string>("SigningOfDocumentsService/GetPoliciesPendingSignatureByUser?userName=" + GetUser()))
				{
					List<string> policiesPendingSignature = restClient.GetObjectAsync("");
					ViewData["PoliciesPendingSignature"] = policiesPendingSignature;
				}
			}
			return PartialView("~/Views/Policies/_Policies.cshtml", listEntities);
		}		
		#endregion
		#region GetPoliciesAct
		public JsonResult GetActivePolicies()
		{
			// The status is fixed to "Activa", so this returns the same policies StatusPolicies
			// would return for that status.
			string query = "?status=Activa&clientid=" + GetUser();
			using (var restClient = new GenericHttpClient<Model.Policies.Policies, string>("PoliciesService/StatusPolicies" + query))
			{
				// Each policy becomes a drop-down item whose value and label are both its policy
				// number.
				var registers = restClient.GetListAsync().Select(c => { return new { Value = c.PolicyNumber, Text = c.PolicyNumber }; });

				// AllowGet is required because MVC refuses to return JSON to a GET request by
				// default.
				return Json(registers.ToList(), JsonRequestBehavior.AllowGet);
			}
		}
		#endregion

		#region PolicyDetail

		/// <summary>
		/// A null isActive is written into the query as an empty value ("isActive=&amp;id=..."),
		/// while true and false become "True" and "False".
		/// </summary>
		public ActionResult PolicyDetail(bool? isActive, string idApp)
		{
			using (var restClient = new GenericHttpClient<Model.Policies.Policies, string>("PoliciesService/Policy?isActive=" + isActive + "&id=" + HttpUtility.UrlEncode(idApp) + "&user=" + GetUser()))
			{
				// ViewBag.Active is "1" only for an explicit true; both false and null give "0".
				ViewBag.Active = isActive.HasValue && isActive.Value ? "1" : "0";

				return View(restClient.GetObjectAsync(""));
			}
		}

		#region Address

		/// <summary>
		/// Method for entering in the change of address process.
		/// </summary>
		/// <param name="applicationId">Policy identifier to be changed</param>
		/// <param name="addressTypeId">The type of address to be changed</param>
		/// <returns></returns>
		[HttpGet]
		public ActionResult ChangeAddressRequest(string applicationId, int addressTypeId)
		{
			// The address type is an int, so it goes into the query as digits, while the free-text
			// application id is URL-encoded.
			using (var restClient = new GenericHttpClient<ChangeAddressRequestModel, string>("PoliciesService/ChangeAddressRequest?applicationId=" + HttpUtility.UrlEncode(applicationId) + "&addressTypeId=" + addressTypeId + "&user=" + GetUser()))
			{
				ChangeAddressRequestModel newAddress = restClient.GetObjectAsync("");

				return Json(newAddress, JsonRequestBehavior.AllowGet);
			}
		}

		/// <summary>
		/// Method to save the request to change address made by the user
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		[HttpPost]
		public ActionResult ChangeAddressRequest(ChangeAddressRequestModel model)
		{
			ResultModel<ChangeAddressRequestModel> resultModel = new ResultModel<ChangeAddressRequestModel>();

			using (var restClient = new GenericHttpClient<ResultModel<ChangeAddressRequestModel>, string>("PoliciesService/ChangeAddressRequest?user=" + GetUser()))
			{
				// The ResultModel created before this block is always overwritten here, so the
				// JSON sent back is exactly the service's reply to the posted model.
				resultModel = restClient.PostAsync(model);
			}

			// No AllowGet is needed because this overload only answers POST requests.
			return Json(resultModel);
		}

		/// <summary>
		/// GEts all provinces for navigations
		/// </summary>
		/// <returns></returns>
		[HttpGet]
		public ActionResult GetProvinces()
		{
			// The province list takes no user parameter, so every caller gets the same list.
			using (var restClient = new GenericHttpClient<IList<ProvinceModel>, string>("PoliciesService/GetProvinces"))
			{
				var provinces = restClient.GetObjectAsync("");

				return Json(provinces, JsonRequestBehavior.AllowGet);
			}
		}

		#endregion

		#region Mail

		/// <summary>
		/// Method for entering in the change of the email process.
		/// </summary>
		/// <param name="applicationId">Policy identifier to be changed</param>
		/// <returns></returns>
		[HttpGet]
		public ActionResult ChangeMailRequest(string applicationId)
		{
			using (var restClient = new GenericHttpClient<ChangeMailRequestModel, string>("PoliciesService/ChangeMailRequest?applicationId=" + HttpUtility.UrlEncode(applicationId) + "&user=" + GetUser()))
			{
				ChangeMailRequestModel newMail = restClient.GetObjectAsync("");

				return Json(newMail, JsonRequestBehavior.AllowGet);
			}
		}

		/// <summary>
		/// Method to save the request to change mail made by the user
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		[HttpPost]
		public ActionResult ChangeMailRequest(ChangeMailRequestModel model)
		{
			ResultModel<ChangeMailRequestModel> resultModel = new ResultModel<ChangeMailRequestModel>();

			using (var restClient = new GenericHttpClient<ResultModel<ChangeMailRequestModel>, string>("PoliciesService/ChangeMailRequest?user=" + GetUser()))
			{
				resultModel = restClient.PostAsync(model);
			}

			return Json(resultModel);
		}

		#endregion

		#region Phone

		/// <summary>
		/// Method for entering in the change of the phone number.
		/// </summary>
		/// <param name="applicationId">Policy identifier to be changed</param>
		/// <param name="phoneTypeId">The type of phone to be changed</param>
		/// <returns></returns>
		[HttpGet]
		public ActionResult ChangePhoneRequest(string applicationId, int phoneTypeId)
		{
			using (var restClient = new GenericHttpClient<ChangePhoneRequestModel, string>("PoliciesService/ChangePhoneRequest?applicationId=" + HttpUtility.UrlEncode(applicationId) + "&phoneTypeId=" + phoneTypeId + "&user=" + GetUser()))
			{
				ChangePhoneRequestModel newPhone = restClient.GetObjectAsync("");

				return Json(newPhone, JsonRequestBehavior.AllowGet);
			}
		}

		/// <summary>
		/// Method to save the request to change phone made by the user
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		[HttpPost]
		public ActionResult ChangePhoneRequest(ChangePhoneRequestModel model)
		{
			ResultModel<ChangePhoneRequestModel> resultModel = new ResultModel<ChangePhoneRequestModel>();

			using (var restClient = new GenericHttpClient<ResultModel<ChangePhoneRequestModel>, string>("PoliciesService/ChangePhoneRequest?user=" + GetUser()))
			{
				resultModel = restClient.PostAsync(model);
			}

			return Json(resultModel);
		}

		#endregion

		#region Reports

		/// <summary>
		/// Get file and download
		/// </summary>
		/// <param name="jsonPolicyIds"></param>
		/// <returns></returns>
		public ActionResult GetPolicyReport(string jsonPolicyIds)
		{
			string query = "?"
					+ string.Format("jsonPolicyIds={0}&user={1}", HttpUtility.UrlEncode(jsonPolicyIds), GetUser());
			using (var restClient = new GenericHttpClient<Model.Reports.Report, string>("PoliciesService/PolicyReport" + query))
			{
				Model.Reports.Report report = restClient.GetObjectAsync("");

				// A null report yields a plain-text not-found message instead of a file.
				if (report == null)
					return Content("No se ha encontrado el documento");
				// The content stream is rewound to the start so File sends the whole document
				// rather than starting from wherever its position currently sits.
				report.Content.Position = 0;
				// Any extension other than PDF is served with the zip content type.
				if (report.Extension == Model.Reports.Report.ExtensionType.PDF)
				{
					return File(report.Content, "application/pdf", report.Name);
				}
				else
				{
					return File(report.Content, "application/zip", report.Name);
				}
			}
		}

		/// <summary>
		/// Get file and download
		/// </summary>
		/// <returns></returns>
		public ActionResult GetAnnualSummaryReport(string jsonPolicyIds)
		{
			string query = "?"
					+ string.Format("jsonPolicyIds={0}&user={1}", HttpUtility.UrlEncode(jsonPolicyIds), GetUser());
			using (var restClient = new GenericHttpClient<Model.Reports.Report, string>("PoliciesService/AnnualSummaryReport" + query))
			{
				Model.Reports.Report report = restClient.GetObjectAsync("");

				// Unlike the other report actions, a report whose Content is null also falls
				// through to the not-found message.
				if (report != null && report.Content != null)
				{
					report.Content.Position = 0;
					if (report.Extension == Model.Reports.Report.ExtensionType.PDF)
					{
						return File(report.Content, "application/pdf", report.Name);
					}
					else
					{
						return File(report.Content, "application/zip", report.Name);
					}
				}
				else
				{
					return Content("No se ha encontrado el documento");
				}
			}
		}

		/// <summary>
		/// Get file and download
		/// </summary>
		/// <returns></returns>
		public ActionResult GetPaymentsReport(string jsonPolicyIds, DateTime startDate, DateTime endDate)
		{
			// The dates pass through JsonConvert.SerializeObject, which produces an ISO 8601
			// string wrapped in its own double quotes, and that text goes into the query without
			// URL encoding.
			string query = "?"
					+ string.Format("jsonPolicyIds={0}&startDate={1}&endDate={2}&user={3}", HttpUtility.UrlEncode(jsonPolicyIds), JsonConvert.SerializeObject(startDate), JsonConvert.SerializeObject(endDate), GetUser());
			using (var restClient = new GenericHttpClient<Model.Reports.Report, string>("PoliciesService/PaymentsReport" + query))
			{
				Model.Reports.Report report = restClient.GetObjectAsync("");

				if (report == null)
					return Content("No se ha encontrado el documento");
				report.Content.Position = 0;
				if (report.Extension == Model.Reports.Report.ExtensionType.PDF)
				{
					return File(report.Content, "application/pdf", report.Name);
				}
				else
				{
					return File(report.Content, "application/zip", report.Name);
				}
			}
		}

		/// <summary>
		/// Get file and download
		/// </summary>
		/// <param name="jsonPolicyIds"></param>
		/// <returns></returns>
		public ActionResult GetCoveragesCertificateReport(string jsonPolicyIds)
		{
			string query = "?"
					+ string.Format("jsonPolicyIds={0}&user={1}", HttpUtility.UrlEncode(jsonPolicyIds), GetUser());
			using (var restClient = new GenericHttpClient<Model.Reports.Report, string>("PoliciesService/CoveragesCertificateReport" + query))
			{
				Model.Reports.Report report = restClient.GetObjectAsync("");

				if (report == null)
					return Content("No se ha encontrado el documento");
				report.Content.Position = 0;
				if (report.Extension == Model.Reports.Report.ExtensionType.PDF)
				{
					return File(report.Content, "application/pdf", report.Name);
				}
				else
				{
					return File(report.Content, "application/zip", report.Name);
				}
			}
		}

		/// <summary>
		/// Get file and download
		/// </summary>
		/// <param name="jsonPolicyIds"></param>
		/// <param name="jsonBussiness"></param>
		/// <returns></returns>
		public ActionResult GetNonRepetitionClauseReport(string jsonPolicyIds, string jsonBussiness)
		{
			// Both JSON arguments are URL-encoded so their braces, quotes and commas survive
			// inside the query string.
			string query = "?"
					+ string.Format("jsonPolicyIds={0}&jsonBussiness={1}&user={2}", HttpUtility.UrlEncode(jsonPolicyIds), HttpUtility.UrlEncode(jsonBussiness), GetUser());
			using (var restClient = new GenericHttpClient<Model.Reports.Report, string>("PoliciesService/NonRepetitionClauseReport" + query))
			{
				Model.Reports.Report report = restClient.GetObjectAsync("");

				if (report == null)
					return Content("No se ha encontrado el documento");
				report.Content.Position = 0;
				if (report.Extension == Model.Reports.Report.ExtensionType.PDF)
				{
					return File(report.Content, "application/pdf", report.Name);
				}
				else
				{
					return File(report.Content, "application/zip", report.Name);
				}
			}
		}

		#endregion

		#region Impersonate

		public ActionResult ValidateImpersonateUser(string PolicyNumber, string TypeDoc, string DocNumber, string TypeSex)
		{
			Model.Clients.Clients client;
			// hasImpersonateUser stays false unless both the client and its user account are
			// found, and it alone picks "OK" or "Error" for the reply.
			bool hasImpersonateUser = false;
			string resultJson;

			//Only customer-service users impersonate customers
			if (!IsCustomerServiceUser())
				return Json("{\"status\" : \"Error\" }", JsonRequestBehavior.AllowGet);

			//Get Client
			using (var restClient = new GenericHttpClient<Model.Clients.Clients, string>("ClientsService/ClientFilter?"))
			{
				// First throws if TypeDoc is not one of "1" to "7". A valid code is swapped for
				// its label, so "1" is sent to the service as TypDoc=DNI.
				string TypeDocLiteral = GetTypeDocsList().First(m => m.Value.Equals(TypeDoc)).Text; //Get Literal instead Integer value
				// Likewise, TypeSex must be "1", "2" or "3", or First throws; "2" is sent as
				// Sex=Femenino.
				string TypeSexLiteral = GetSexTypeList().First(m => m.Value.Equals(TypeSex)).Text; //Get Literal instead Integer value
				client = restClient.GetObjectAsync("PolicyNumber=" + HttpUtility.UrlEncode(PolicyNumber) + "&TypDoc=" + TypeDocLiteral + "&NumDoc=" + HttpUtility.UrlEncode(DocNumber) + "&Sex=" + TypeSexLiteral);
			}
			if (client != null)
			{
				//Get User
				Users impersonateUser;
				using (var restClient = new GenericHttpClient<Users, string>("AccountService/UserByClient?"))
				{
					// The user lookup uses the document type, number and sex stored on the found
					// client, not the values typed into the form.
					impersonateUser = restClient.GetObjectAsync("DocType=" + client.DocType + "&DocNumber=" + client.DocNumber + "&Sex=" + client.Sex);
				}
				if (impersonateUser != null)
				{
					// Storing the user here is what lets Policies render for a customer-service
					// user instead of redirecting to LoginCustomer.
					SessionManager.ImpersonateUser = impersonateUser;
					hasImpersonateUser = true;
				}
			}
			// Doubled braces escape literal braces in string.Format, giving {"status" : "OK" } or
			// {"status" : "Error" }. Json then serializes this string again, so the caller
			// receives a JSON string that holds JSON text.
			resultJson = string.Format("{{\"status\" : \"{0}\" }}", hasImpersonateUser ? "OK" : "Error");
			return Json(resultJson, JsonRequestBehavior.AllowGet);
		}

		/// <summary>
		/// Builds the document-type choices with codes 1 to 7. SelectList takes item values from
		/// TypeDoc and labels from Descript, which is how ValidateImpersonateUser turns a submitted
		/// code into its label.
		/// </summary>
		private SelectList GetTypeDocsList()
		{
			var listForDropDown = new[]
			{
				new { TypeDoc = 1, Descript = "DNI" }, //Documento Nacional de Identidad
				new { TypeDoc = 2, Descript = "LC" }, //Libreta Cívica
				new { TypeDoc = 3, Descript = "LE" }, //Libreta de Enrolamiento
				new { TypeDoc = 4, Descript = "C.I." }, //Cédula de Identidad
				new { TypeDoc = 5, Descript = "Pasaporte" },
				new { TypeDoc = 6, Descript = "CUIL" },	//Código único de identificación laboral		
				new { TypeDoc = 7, Descript = "CUIT" }  //Clave única de identificación tributaria
			};

			return new SelectList(listForDropDown, "TypeDoc", "Descript");
		}

		/// <summary>
		/// Same shape for sex codes 1 to 3, with values taken from Sex and labels from Descript.
		/// </summary>
		private SelectList GetSexTypeList()
		{
			var listForDropDown = new[]
			{
				new { Sex = 1, Descript = "Masculino" },
				new { Sex = 2, Descript = "Femenino" },
				new { Sex = 3, Descript = "Compañia" },
			};

			return new SelectList(listForDropDown, "Sex", "Descript");
		}



		#endregion



		#endregion
		#endregion

	}
}
