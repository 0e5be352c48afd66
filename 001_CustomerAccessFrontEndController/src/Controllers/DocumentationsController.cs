/*
 * Serves documentation pages and files from the document service: form and FAQ lists, the
 * communications page built from GetGroups, and JSON communication data. The two JSON actions
 * answer only when clientid equals GetUser and otherwise return "{}". File actions copy service
 * bytes into a rewound MemoryStream and stream it as PDF. Letters are served only after the
 * Downloaded lookup reports first and last download dates.
 */
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.Model.Documentations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Controllers
{
	[HandleError(View = "Error")]
	public class DocumentationsController : Controller
    {
		public ActionResult Index()
		{
			// Index has no page of its own and answers 404.
			return HttpNotFound();
		}

        public ActionResult GetFormClients()
        {
            using (var clients = new GenericHttpClient<FormClients, string>("DocumentService/FormsClients"))
            {
				return View("OnlineManagement", clients.GetListAsync());
            }
        }

		public ActionResult GetFaqs()
		{
			using (var clients = new GenericHttpClient<Faqs, string>("DocumentService/Faqs"))
			{
				return View("Faqs",clients.GetListAsync());
			}
		}

		public ActionResult Communications()
		{
			return View(GetGroups());
		}

		/// <summary>
		/// NoStore with zero duration keeps browsers and proxies from caching the per-client list.
		/// </summary>
		[OutputCache(NoStore = true, Duration = 0, VaryByParam = "None")]
		public JsonResult GetCommunications(string clientid)
		{
			// The clientid must equal the current user, so a client only reads their own
			// communications. A null clientid throws here.
			if (clientid.Equals(GetUser()))
			{
				using (var clients = new GenericHttpClient<DocumentLetters, string>("DocumentService/Communications?clientid=" + clientid))
				{
					return Json(clients.GetListAsync(), JsonRequestBehavior.AllowGet);
				}
			}
			else
			{
				return Json("{}", JsonRequestBehavior.AllowGet);
			}		
		}

		public JsonResult GetCommunicationNotif(string clientid)
		{
			if (clientid.Equals(GetUser()))
			{
				using (var clients = new GenericHttpClient<object, string>("DocumentService/CommunicationNotif?clientid=" + clientid))
				{
					return Json(clients.GetObjectAsync(""), JsonRequestBehavior.AllowGet);
				}
			}
			else
			{
				return Json("{}", JsonRequestBehavior.AllowGet);
			}
		}

		private ICollection<GroupsDocs> GetGroups()
		{
			using (var clients = new GenericHttpClient<GroupsDocs, string>("DocumentService/Groups"))
			{
				return clients.GetListAsync();
			}
		}

		/// <summary>
		/// Fetches the form record by id and returns its FormFile bytes as a PDF. Any failure,
		/// including a null record, is rethrown wrapped in ApplicationException.
		/// </summary>
		public ActionResult byteArrayToFile(string id)
		{
			try
			{
				using (var clients = new GenericHttpClient<FormClients, string>("DocumentService/Form?id=" + HttpUtility.UrlEncode(id)))
				{
					byte[] byteArray = clients.GetObjectAsync("").FormFile;

					var stream = new System.IO.MemoryStream();
					stream.Write(byteArray, 0,byteArray.Length);
					// Write leaves the position at the end, so the stream is rewound to let
					// FileStreamResult read it from the start.
					stream.Position = 0;
					return new FileStreamResult(stream, "application/pdf");
				}				
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Ha Ocurrido un error", ex);
			}
		}

		/// <summary>
		/// The letter arrives as a list of byte arrays, which are written in order into one stream.
		/// Example: chunks of 3 and 5 bytes give an 8-byte PDF.
		/// </summary>
		public ActionResult GetDocumentLetterFile(string id)
		{
			try
			{
				using (var clients = new GenericHttpClient<byte[], string>("DocumentService/CommunicationsId?id=" + HttpUtility.UrlEncode(id)+ "&user="+GetUser()))
				{
					var byteArrays = clients.GetListAsync();
					var arraySize = byteArrays == null ? 0 : byteArrays.Sum(arr => arr.Length);

					var max = new byte[arraySize];

					if (byteArrays != null)
					{
						// The download record supplies the file name and gates the response. The
						// action returns null when the list is null or either download date is
						// missing.
						var dl = DocumentDownloaded(id);

						if (dl.FirstDownload != null && dl.LastDownload != null)
						{
							var stream = new System.IO.MemoryStream();
							foreach (var arr in byteArrays)
							{
								stream.Write(arr, 0, arr.Length);

							}

							stream.Position = 0;
							return new FileStreamResult(stream, "application/pdf")
							{
								FileDownloadName = dl.FileName
							};
						}


					}

					return null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Error en DocumentDownloaded", ex);
			}
		}

		private DocumentLetters DocumentDownloaded(string id)
		{
			try
			{
				using (var clients = new GenericHttpClient<DocumentLetters, string>("DocumentService/Downloaded?id="+ HttpUtility.UrlEncode(id)))
				{
					return clients.GetObjectAsync("");
				}
					
			}
			catch (Exception ex)
			{
				throw new Exception("Error en DocumentDownloaded", ex);
			}
		}

	}
}
