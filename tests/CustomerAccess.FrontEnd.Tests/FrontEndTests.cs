/*
 * Drives the front-end MVC controllers as direct calls in one process. Each test's constructor
 * rebuilds and seeds the database and stores letters as two byte chunks. It also starts the
 * in-process back end and gives HttpContext.Current a request and session with ana signed in.
 * Helpers build controllers over that context, force request headers, swap appSettings and unwrap
 * file and JSON results. Tests check both a controller's result and the effect that a change has
 * on a later call.
 */
using CustomerAccess.FrontEnd.Controllers;
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Products;
using CustomerAccess.Tests;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Xunit;

namespace CustomerAccess.FrontEnd.Tests
{
    /// <summary>
    /// The front-end controllers, each called as a request of a signed-in user would call it, against the
    /// back end over HTTP on a fresh database: ana (documents DNI 20111222 F) holds the active policy 123 (A1)
    /// and the lapsed 124 (A2); beto holds 999 (A3).
    /// </summary>
    public class FrontEndTests
    {
        /// <summary>
        /// Twelve bytes stored as the file of every letter and form. Downloads are compared with it
        /// byte for byte.
        /// </summary>
        private static readonly byte[] Letter = { 37, 80, 68, 70, 45, 49, 46, 52, 10, 1, 2, 3 };
        /// <summary>
        /// ConfigurationManager's private static configuration system, read and replaced through
        /// reflection in the static constructor and in the SiteMinder test.
        /// </summary>
        private static readonly FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);

        static FrontEndTests()
        {
            // Mono's System.Web, once started, reads the configuration as a hosted web application's, which this
            // test is not, and finds none of App.config: give the configuration back to the application's own.
            var applicationConfig = configSystem.GetValue(null);
            // Building an HttpContext is the start that the comment above refers to. The
            // configuration system is therefore read just before it and written back right after,
            // and the context itself is discarded.
            new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            configSystem.SetValue(null, applicationConfig);
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts on a freshly created and
        /// seeded database and a new session.
        /// </summary>
        public FrontEndTests()
        {
            TestDatabase.CreateFresh();
            // The form row takes Letter as @p0, so the form download must return those bytes. Both
            // signature requests carry policy 123 as a 15-character zero-padded number, with
            // document types 5 and 201.
            TestDatabase.Execute(@"
INSERT INTO Users (Id, User, DocType, DocNumber, Sex, Status, Policy) VALUES
  (1, 'ana', 'DNI', '20111222', 'F', 1, '123'), (2, 'beto', 'DNI', '30999888', 'M', 1, '999');
INSERT INTO Clients (ClientId, LastName, FirstName, DocType, DocNumber, Sex, FullName) VALUES
  ('N100', 'Perez', 'Ana', 'DNI', '20111222', 'F', 'Ana Perez'), ('N200', 'Gomez', 'Beto', 'DNI', '30999888', 'M', 'Beto Gomez');
INSERT INTO Addresses VALUES ('N100', 1, 'LEGAL', 'Calle 1'), ('N100', 2, 'CORRESP', 'Calle 2');
INSERT INTO EMails VALUES ('N100', 1, 1, 'ana@example.com');
INSERT INTO PhoneNumbers VALUES ('N100', 1, 'PART', '4444-5555'), ('N100', 2, 'CEL', '15-6666-7777');
INSERT INTO Policies (ApplicationId, PolicyNumber, ClientId, InsuredClientId, Status, StatusDesc, Currency, StartDate) VALUES
  ('A1', '123', 'N100', 'N100', 'A', 'ACTIVE', 'USD', '2020-01-01 00:00:00'),
  ('A2', '124', 'N100', 'N100', 'L', 'LAPSED', 'USD', '2015-01-01 00:00:00'),
  ('A3', '999', 'N200', 'N200', 'A', 'ACTIVE', 'USD', '2020-01-01 00:00:00');
INSERT INTO Products (ApplicationId, Coverage, Seq, Product, StartDate, IsBaseCoverage, StatusDesc, SumInsured, Premium) VALUES
  ('A1', 1, 1, 'Vida', '2020-01-01 00:00:00', 1, 'ACTIVE', 1000, 10);
INSERT INTO Payments VALUES ('A1', 1, '123', '2024-01-10 00:00:00', '2024-01-12 00:00:00', 10, 'Débito');
INSERT INTO Beneficiaries (ApplicationId, SeqNum, LastName, FirstName, Relation, Pct) VALUES ('A1', 1, 'Perez', 'Juan', 'Hijo', 100);
INSERT INTO SignatureRequests (Id, CreationDate, PolicyNumber, ClientId, DocumentType, DocumentName, UpdateDate) VALUES
  (1, '2024-02-01 00:00:00', '000000000000123', 'N100', 5, 'Solicitud', '2024-02-01 00:00:00'),
  (2, '2024-02-01 00:00:00', '000000000000123', 'N100', 201, 'Notificación', '2024-02-01 00:00:00');
INSERT INTO FormClients (Id, Name, Descript, FormFile, IsDeleted) VALUES (1, 'Alta', 'Formulario de alta', @p0, 0);
INSERT INTO Faqs (Id, Title, Description, IsDeleted, [Order]) VALUES (1, '¿Cómo pago?', 'Por débito.', 0, 1);
INSERT INTO GroupsDocs VALUES (1, 'Pólizas', 0);
INSERT INTO TypeDocs VALUES (1, 1, 'Póliza', 30, 'FPG'), (2, 1, 'Resumen anual', 30, 'RAP');", Letter);
            // Letters 1 and 2 belong to ana's active policy 123, letter 3 to her lapsed 124, and
            // letter 4 to beto's 999.
            AddLetter(1, "FPG", "123");
            AddLetter(2, "RAP", "123");
            AddLetter(3, "RAP", "124");
            AddLetter(4, "FPG", "999");
            BackEnd.Start();

            // The session container is attached to this context before ana is signed in through
            // SessionManager. Controller<T> wraps this same context.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            SessionManager.LogonUser = "ana";
        }

        private static void AddLetter(int id, string letterCode, string policyNumber)
        {
            // A new Guid links the letter row to its two EncryptedFileStore chunks.
            var guid = Guid.NewGuid();
            TestDatabase.Execute("INSERT INTO DocumentLetters (Id, LetterCode, PolicyNumber, ProccessDate, Guid, FileName) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                id, letterCode, policyNumber, DateTime.Today, guid, letterCode + policyNumber + ".pdf");
            // Letter is split into 6 bytes in chunk 1 and 6 in chunk 2, so a download matches
            // Letter only if both chunks are joined in order.
            TestDatabase.Execute("INSERT INTO EncryptedFileStore VALUES (@p0, 1, @p1), (@p0, 2, @p2)",
                guid, Letter.Take(6).ToArray(), Letter.Skip(6).ToArray());
        }

        /// <summary>
        /// Controllers get a context over HttpContext.Current and empty route data, so they see the
        /// session and any header set through SetHeader.
        /// </summary>
        private static T Controller<T>() where T : System.Web.Mvc.Controller, new()
        {
            var controller = new T();
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            return controller;
        }

        private static void SetHeader(string name, string value)
        {
            var headers = HttpContext.Current.Request.Headers;
            // Request headers are read-only. The non-public IsReadOnly flag of
            // NameObjectCollectionBase is cleared for the write and set again afterwards.
            var readOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic);
            readOnly.SetValue(headers, false);
            headers[name] = value;
            readOnly.SetValue(headers, true);
        }

        /// <summary>
        /// The test's configuration with other appSettings.
        /// </summary>
        private class AppSettingsConfig : IInternalConfigSystem
        {
            public IInternalConfigSystem Config;
            public NameValueCollection AppSettings;

            /// <summary>
            /// Only appSettings is replaced. Every other section, refresh and user-config query
            /// goes to the wrapped configuration system.
            /// </summary>
            public object GetSection(string name) => name == "appSettings" ? AppSettings : Config.GetSection(name);
            public void RefreshConfig(string name) => Config.RefreshConfig(name);
            public bool SupportsUserConfig => Config.SupportsUserConfig;
        }

        private static byte[] Bytes(ActionResult result)
        {
            // This works only for results whose stream is a MemoryStream. ToArray returns its
            // whole content whatever the stream's position.
            return ((MemoryStream)((FileStreamResult)result).FileStream).ToArray();
        }

        private static T Data<T>(ActionResult result)
        {
            // The exact type JsonDotNetResult is required, and its Data is then read through the
            // JsonResult base.
            Assert.IsType<JsonDotNetResult>(result);
            return (T)((JsonResult)result).Data;
        }

        [Fact]
        public void DevModeSignsInKnownUsersOnlyAndSendsOthersToTheLogin()
        {
            // With no signed-in user, a page answers with a redirect to Account/Login.
            SessionManager.LogonUser = null;
            var toLogin = (RedirectToRouteResult)Controller<PoliciesController>().Policies();
            Assert.Equal(new object[] { "Login", "Account" }, new[] { toLogin.RouteValues["action"], toLogin.RouteValues["controller"] });

            // An unknown name stays on the login view with a message and signs no one in. A known
            // name goes on to Policies/Policies.
            var unknown = (ViewResult)Controller<AccountController>().Login("nadie");
            Assert.NotNull(unknown.ViewBag.Message);
            Assert.Null(SessionManager.LogonUser);

            var known = (RedirectToRouteResult)Controller<AccountController>().Login("ana");
            Assert.Equal(new object[] { "Policies", "Policies" }, new[] { known.RouteValues["action"], known.RouteValues["controller"] });
            Assert.Equal("ana", SessionManager.LogonUser);
            Assert.IsType<ViewResult>(Controller<PoliciesController>().Policies());
        }

        [Fact]
        public void PolicyListsMarkThePoliciesPendingSignature()
        {
            // Only active policy 123 is listed, and it is also the one marked pending signature,
            // matching the seeded signature requests.
            var active = (PartialViewResult)Controller<PoliciesController>().StatusPolicies("Activa");
            Assert.Equal(new[] { "123" }, ((IEnumerable<Policies>)active.Model).Select(p => p.PolicyNumber));
            Assert.Equal(new[] { "123" }, (List<string>)active.ViewData["PoliciesPendingSignature"]);

            var inactive = (PartialViewResult)Controller<PoliciesController>().StatusPolicies("Inactiva");
            Assert.Equal(new[] { "124" }, ((IEnumerable<Policies>)inactive.Model).Select(p => p.PolicyNumber));
        }

        [Fact]
        public void PolicyDetailClientBeneficiariesProductsAndPayments()
        {
            // PolicyDetail takes the ApplicationId A1 and returns policy 123 with its client
            // loaded.
            var policy = (Policies)((ViewResult)Controller<PoliciesController>().PolicyDetail(true, "A1")).Model;
            Assert.Equal("123", policy.PolicyNumber);
            Assert.Equal("Ana Perez", policy.Clients.FullName);

            var client = (Clients)((PartialViewResult)Controller<ClientController>().Client("N100")).Model;
            // The expected values are the seeded mail, the PART and CEL phones and the LEGAL
            // address, not the CORRESP one.
            Assert.Equal(new[] { "ana@example.com", "4444-5555", "15-6666-7777", "Calle 1" },
                new[] { client.EMail, client.Phone, client.CelularPhone, client.LegalTaxAddress.Address });
            // Client N200 is beto's, and with ana signed in the partial view gets no model.
            Assert.Null(((PartialViewResult)Controller<ClientController>().Client("N200")).Model);

            var beneficiaries = (IEnumerable<Beneficiaries>)((PartialViewResult)Controller<BeneficiariesController>().Beneficiaries("A1")).Model;
            Assert.Equal("Juan", beneficiaries.Single().FirstName);

            var products = (IEnumerable<Products>)((PartialViewResult)Controller<ProductController>().Products("A1", "USD")).Model;
            Assert.Equal("Vida", products.Single().Product);

            var payments = (IEnumerable<Payments>)((PartialViewResult)Controller<PaymentsController>().PaymentsDetail("A1", "USD")).Model;
            // The 10 seeded as the payment amount comes back as RAmount 10.
            Assert.Equal(10m, payments.Single().RAmount);
        }

        [Fact]
        public void ChangeRequestsAreSavedAndTheMailLinkConfirms()
        {
            var policies = Controller<PoliciesController>();
            Assert.Equal(24, Data<IList<ProvinceModel>>(policies.GetProvinces()).Count);

            var address = new ChangeAddressRequestModel { ApplicationId = "A1", AddressTypeId = 1, Address = "Calle 3", Locality = "Tigre", ZipCode = "1648", ProvinceId = 2 };
            // Each change request is saved through the POST-model overload and read back through
            // the overload that takes only ids.
            Assert.True(Data<ResultModel<ChangeAddressRequestModel>>(policies.ChangeAddressRequest(address)).Success);
            Assert.Equal("Calle 3", Data<ChangeAddressRequestModel>(policies.ChangeAddressRequest("A1", 1)).Address);

            var phone = new ChangePhoneRequestModel { ApplicationId = "A1", PhoneTypeId = 4, CountryCodeNumber = 54, ProvinceCodeNumber = 11, Number = 44445555 };
            Assert.True(Data<ResultModel<ChangePhoneRequestModel>>(policies.ChangePhoneRequest(phone)).Success);
            Assert.Equal(44445555, Data<ChangePhoneRequestModel>(policies.ChangePhoneRequest("A1", 4)).Number);

            var mail = new ChangeMailRequestModel { ApplicationId = "A1", Mail = "nueva@example.com" };
            Assert.True(Data<ResultModel<ChangeMailRequestModel>>(policies.ChangeMailRequest(mail)).Success);
            Assert.Equal("nueva@example.com", Data<ChangeMailRequestModel>(policies.ChangeMailRequest("A1")).Mail);
            // A3 is beto's policy. For ana, nothing is read back for it and a mail change on it
            // reports no success.
            Assert.Null(Data<ChangeAddressRequestModel>(policies.ChangeAddressRequest("A3", 1)));
            Assert.False(Data<ResultModel<ChangeMailRequestModel>>(policies.ChangeMailRequest(new ChangeMailRequestModel { ApplicationId = "A3", Mail = "nueva@example.com" })).Success);

            // Tokens are Base64: '+', '/' and '=' must reach the service as they are.
            TestDatabase.Execute("UPDATE ChangeMailRequests SET TokenValidate = 'a+b/c='");
            // The first confirmation shows the validation view. A second one with the same token
            // redirects to the error page, so a token works only once.
            var confirmed = (ViewResult)Controller<ValidateMailController>().Confirm("a+b/c=");
            Assert.Equal("~/Views/ValidateMail/Index.cshtml", confirmed.ViewName);
            var again = (RedirectResult)Controller<ValidateMailController>().Confirm("a+b/c=");
            Assert.Equal("~/Error/Error", again.Url);
        }

        [Fact]
        public void ReportsDownloadForOnePolicyAndZippedForSeveral()
        {
            var policies = Controller<PoliciesController>();
            // Report actions take a JSON array of ApplicationIds. A single id gives one PDF named
            // after its policy number and holding the stored letter bytes.
            var one = (FileStreamResult)policies.GetPolicyReport("[\"A1\"]");
            Assert.Equal("Poliza 123.pdf", one.FileDownloadName);
            Assert.Equal(Letter, Bytes(one));

            // The clause report also takes a JSON object that maps a tax id to a company name.
            var clause = (FileStreamResult)policies.GetNonRepetitionClauseReport("[\"A1\"]", "{\"30-11111111-1\":\"Perez & Hijos SA\"}");
            Assert.Equal("Clausula de no Repeticion 123.pdf", clause.FileDownloadName);

            // Two ids give a zip with one PDF per policy. Entry names are sorted before comparing,
            // so their order in the zip is not checked.
            var several = (FileStreamResult)policies.GetAnnualSummaryReport("[\"A1\",\"A2\"]");
            Assert.Equal("application/zip", several.ContentType);
            using (var zip = ZipFile.Read(several.FileStream))
            {
                Assert.Equal(new[] { "Resumen Anual 123.pdf", "Resumen Anual 124.pdf" }, zip.Select(e => e.FileName).OrderBy(n => n));
            }
        }

        [Fact]
        public void FormsListAndPdfAndFaqs()
        {
            var forms = (ViewResult)Controller<DocumentationsController>().GetFormClients();
            Assert.Equal("OnlineManagement", forms.ViewName);
            Assert.Equal("Alta", ((IEnumerable<FormClients>)forms.Model).Single().Name);
            // byteArrayToFile takes the form id as a string and returns the FormFile bytes seeded
            // from Letter.
            Assert.Equal(Letter, Bytes(Controller<DocumentationsController>().byteArrayToFile("1")));

            var faqs = (ViewResult)Controller<DocumentationsController>().GetFaqs();
            Assert.Equal("Faqs", faqs.ViewName);
            Assert.Equal("¿Cómo pago?", ((IEnumerable<Faqs>)faqs.Model).Single().Title);
        }

        [Fact]
        public void CommunicationsListTheUsersLettersAndDownloadMarksThem()
        {
            var documentations = Controller<DocumentationsController>();
            Assert.Equal("Pólizas", ((IEnumerable<GroupsDocs>)((ViewResult)documentations.Communications()).Model).Single().Title);
            // ana's letters are 1 to 3, none downloaded yet. For beto the action returns the
            // literal string "{}" instead of a list.
            var letters = Data<ICollection<DocumentLetters>>(documentations.GetCommunications("ana"));
            Assert.Equal(new long[] { 1, 2, 3 }, letters.Select(l => l.Id).OrderBy(i => i));
            Assert.All(letters, l => Assert.Null(l.FirstDownload));
            Assert.Equal("{}", Data<string>(documentations.GetCommunications("beto")));

            // Downloading letter 1 must rebuild Letter from its two chunks and record
            // FirstDownload, which the next listing shows.
            var file = (FileStreamResult)documentations.GetDocumentLetterFile("1");
            Assert.Equal("FPG123.pdf", file.FileDownloadName);
            Assert.Equal(Letter, Bytes(file));
            letters = Data<ICollection<DocumentLetters>>(documentations.GetCommunications("ana"));
            Assert.NotNull(letters.Single(l => l.Id == 1).FirstDownload);
        }

        [Fact]
        public void SigningOnlineClearsThePendingCount()
        {
            var signing = Controller<SigningOfDocumentsController>();
            var index = (ViewResult)signing.Index("123");
            // Policy 123 lists the two seeded requests, ids 1 and 2. GetPendingDocumentation
            // reports 1 before signing and 0 after both are signed.
            Assert.Equal(new long[] { 1, 2 }, ((IEnumerable<DocumentPendingSignatureModel>)index.Model).Select(d => d.Id));
            Assert.Equal(DocumentPendingSignatureTypeEnum.AltaPólizaTomadorYOtros, index.ViewData["DocumentPendingSignatureType"]);
            Assert.Equal(1, Data<ResultModel<int>>(signing.GetPendingDocumentation()).Data);

            // A post without the form's anti-forgery token is refused.
            var post = new ReflectedActionDescriptor(typeof(SigningOfDocumentsController).GetMethod("PostSignatureOnline"), "PostSignatureOnline", new ReflectedControllerDescriptor(typeof(SigningOfDocumentsController)));
            var authorization = new AuthorizationContext(signing.ControllerContext, post);
            Assert.Throws<HttpAntiForgeryException>(() => post.GetFilterAttributes(true).OfType<IAuthorizationFilter>().ToList().ForEach(f => f.OnAuthorization(authorization)));

            Assert.True(Data<ResultModel<long>>(signing.PostSignatureOnline(new List<long> { 1, 2 }, "123")).Success);
            Assert.Equal(0, Data<ResultModel<int>>(signing.GetPendingDocumentation()).Data);
        }

        [Fact]
        public void TransactionsListTheUsersRequests()
        {
            var transaction = Controller<TransactionController>();
            var index = (ViewResult)transaction.Index();
            // Transaction type 7 is the email change used below as the filter.
            Assert.Equal("Cambio Email", ((IDictionary<int, string>)index.ViewData["TransactionTypes"])[7]);
            Assert.Equal(new Dictionary<string, string> { { "A1", "123" } }, index.ViewData["Policies"]);

            // One mail change on A1 is made, and A1 and A3 are both asked for, so exactly one
            // transaction must come back.
            Controller<PoliciesController>().ChangeMailRequest(new ChangeMailRequestModel { ApplicationId = "A1", Mail = "nueva@example.com" });
            var result = Data<ResultModel<List<object>>>(transaction.GetTransactions(new List<int> { 7 }, new List<string> { "A1", "A3" }));
            Assert.True(result.Success);
            Assert.Single(result.Data);
        }

        [Fact]
        public void ImpersonationFindsTheCustomersUserOrAnswersError()
        {
            var policies = Controller<PoliciesController>();
            // A customer is not customer service.
            Assert.Equal("{\"status\" : \"Error\" }", Data<string>(policies.ValidateImpersonateUser("999", "1", "30999888", "1")));
            // The refused impersonation leaves GetUser on the signed-in user.
            Assert.Equal("ana", policies.GetUser());

            // The MemberOf header with the AtencionClientes group marks the user as customer
            // service. Policy 555 is not seeded, so that attempt still fails and sets no
            // impersonated user.
            SetHeader("CustomerAccess_MemberOf", "CN=AtencionClientes,OU=Grupos");
            Assert.Equal("{\"status\" : \"Error\" }", Data<string>(policies.ValidateImpersonateUser("555", "1", "1", "1")));
            Assert.Null(SessionManager.ImpersonateUser);

            // Policy 999 with beto's document number 30999888 finds beto, and GetUser then returns
            // the impersonated user.
            Assert.Equal("{\"status\" : \"OK\" }", Data<string>(policies.ValidateImpersonateUser("999", "1", "30999888", "1")));
            Assert.Equal("beto", SessionManager.ImpersonateUser.User);
            Assert.Equal("beto", policies.GetUser());
        }

        [Fact]
        public void SiteMinderUserComesFromItsHeaderAndCustomerServiceChoosesTheCustomer()
        {
            var config = (IInternalConfigSystem)configSystem.GetValue(null);
            // appSettings is replaced by a copy with inDevMode set to false, so the user is taken
            // from the SM_USER header. Every other section still comes from the real
            // configuration.
            var appSettings = new NameValueCollection(ConfigurationManager.AppSettings) { ["inDevMode"] = "false" };
            configSystem.SetValue(null, new AppSettingsConfig { Config = config, AppSettings = appSettings });
            try
            {
                // The session user is cleared so that ana can come only from the SM_USER header.
                SessionManager.LogonUser = null;
                SetHeader("SM_USER", "ana");
                var own = (PartialViewResult)Controller<PoliciesController>().StatusPolicies("Activa");
                Assert.Equal(new[] { "123" }, ((IEnumerable<Policies>)own.Model).Select(p => p.PolicyNumber));

                SetHeader("SM_USER", "agente");
                SetHeader("CustomerAccess_MemberOf", "CN=AtencionClientes,OU=Grupos");
                // A customer-service user who has not chosen a customer is sent to
                // Account/LoginCustomer.
                var toLoginCustomer = (RedirectToRouteResult)Controller<PoliciesController>().Policies();
                Assert.Equal(new object[] { "LoginCustomer", "Account" }, new[] { toLoginCustomer.RouteValues["action"], toLoginCustomer.RouteValues["controller"] });

                Assert.Equal("{\"status\" : \"OK\" }", Data<string>(Controller<PoliciesController>().ValidateImpersonateUser("999", "1", "30999888", "1")));
                Assert.IsType<ViewResult>(Controller<PoliciesController>().Policies());
                var customers = (PartialViewResult)Controller<PoliciesController>().StatusPolicies("Activa");
                // After impersonating beto, the agent's active policy list shows beto's 999 rather
                // than anything of the agent's own.
                Assert.Equal(new[] { "999" }, ((IEnumerable<Policies>)customers.Model).Select(p => p.PolicyNumber));
            }
            finally
            {
                // The real configuration is restored even when an assertion fails, because the
                // field is process-wide and later tests read it.
                configSystem.SetValue(null, config);
            }
        }
    }
}
