/*
 * Handles documents pending signature for a policy. Index loads the pending documents and picks a
 * DocumentPendingSignatureType from the type codes present. It passes that type and the policy
 * number to the view through ViewData. PostSignatureOnline sends the chosen document ids, with the
 * user and policy, to the signature service and returns the result as JSON.
 * GetPendingDocumentation returns how many of the user's policies are still pending signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web;
using CustomerAccess.FrontEnd.Model;
using CustomerAccess.FrontEnd.Models;

namespace CustomerAccess.FrontEnd.Controllers
{
    [HandleError(View = "Error")]

    public class SigningOfDocumentsController : Controller
    {
        public ActionResult Index(string policyNumber)
        {
            IList<DocumentPendingSignatureModel> documents = new List<DocumentPendingSignatureModel>();

            using (var http = new GenericHttpClient<List<DocumentPendingSignatureModel>, string>("SigningOfDocumentsService/GetDocumentsPendingSignature?policyNumber="+ HttpUtility.UrlEncode(policyNumber)))
            {
                // The service returns the whole list as one object, which is sorted ascending by
                // DocumentType before reaching the view.
                documents = http.GetObjectAsync("").OrderBy(x => x.DocumentType).ToList();
            }

            ViewData["policyNumber"] = policyNumber;

            // Type 5 and the range 201–250 choose among four values. Both present gives
            // AltaPólizaTomadorYOtros, only 5 gives AltaPólizaSoloTomador, only the range gives
            // EnmiendasSAFTomadorYOtros, and neither gives EnmiendasSAFSoloTomador. Example: types
            // {5, 210} give AltaPólizaTomadorYOtros; {300} gives EnmiendasSAFSoloTomador.
            if (documents.Any(x => x.DocumentType == 5))
            {
                if (documents.Any(x => x.DocumentType >= 201 && x.DocumentType <= 250))
                {
                    ViewData["DocumentPendingSignatureType"] = DocumentPendingSignatureTypeEnum.AltaPólizaTomadorYOtros;
                } else
                {
                    ViewData["DocumentPendingSignatureType"] = DocumentPendingSignatureTypeEnum.AltaPólizaSoloTomador;
                }
            }
            else if(documents.Any(x => x.DocumentType >= 201 && x.DocumentType <= 250))
            {
                ViewData["DocumentPendingSignatureType"] = DocumentPendingSignatureTypeEnum.EnmiendasSAFTomadorYOtros;
            }
            else
            {
                ViewData["DocumentPendingSignatureType"] = DocumentPendingSignatureTypeEnum.EnmiendasSAFSoloTomador;
            }

            return View(documents);
        }

        /// <summary>
        /// Requires a POST with a valid anti-forgery token. The user is taken from GetUser, not
        /// from the posted form.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult PostSignatureOnline(List<long> documentIds, string policyNumber)
        {
            SignatureOnlineModel signatureOnlineModel = new SignatureOnlineModel()
            {
                DocumentIds = documentIds,
                User = GetUser(),
                PolicyNumber = policyNumber
            };
            
            ResultModel<long> result = new ResultModel<long>();

            using (var http = new GenericHttpClient<ResultModel<long>, string>("SigningOfDocumentsService/SignatureOnline"))
            {
                result = http.PostAsync(signatureOnlineModel);
            }

            return Json(result);
        }

        [HttpGet]
        public ActionResult GetPendingDocumentation()
        {
            ResultModel<int> result = new ResultModel<int>();

            // Data is the number of policy strings the service returns for the user. Success is
            // set to true once the call returns.
            using (var http = new GenericHttpClient<List<string>, string>("SigningOfDocumentsService/GetPoliciesPendingSignatureByUser?userName=" + GetUser()))
            {
                result.Data = http.GetObjectAsync("").Count;
                result.Success = true;
            }

            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
