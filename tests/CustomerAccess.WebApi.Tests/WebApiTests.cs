/*
 * Runs the back end's endpoints through HttpClient against an HttpServer in the same process, on a
 * fresh database seeded in the constructor. Get and Post block on each call. Read fails the test
 * on any non-success status, with the body as the message, before turning the JSON into the
 * requested type. xUnit builds a new instance per test, so each test gets its own database and
 * server, and Dispose releases them.
 */
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Products;
using CustomerAccess.Model.Reports;
using CustomerAccess.Repository;
using CustomerAccess.Tests;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using Xunit;

namespace CustomerAccess.WebApi.Tests
{
    /// <summary>
    /// The back end as it runs: its own registration over Web API's in-memory server, every answer read back
    /// from the JSON it writes. User "jperez" (client C1) holds policy A1 (number 1001) with two documents to
    /// sign and one letter, its policy form; user "mgomez" (client C2) holds A2.
    /// </summary>
    public class WebApiTests : IDisposable
    {
        /// <summary>
        /// A short byte array beginning with the PDF header. It is stored as the form file and,
        /// split after its first 8 bytes, as the letter's two pieces; tests compare what they read
        /// back against it.
        /// </summary>
        private static readonly byte[] LetterFile = Encoding.ASCII.GetBytes("%PDF-1.4 carta");

        private readonly HttpServer server;
        private readonly HttpClient client;

        public WebApiTests()
        {
            TestDatabase.CreateFresh();
            // @p0 is the policies' start date, @p1 today, @p2 the letter's Guid, @p3 the form
            // file, and @p4 and @p5 the letter's two pieces. Signature request policy numbers are
            // padded to fifteen digits.
            TestDatabase.Execute(@"
INSERT INTO Clients (ClientId, FirstName, LastName, DocType, DocNumber, Sex) VALUES
 ('C1', 'Juan', 'Perez', 'DNI', '20123456', 'M'), ('C2', 'Marta', 'Gomez', 'DNI', '30111222', 'F');
INSERT INTO Users (Id, User, DocType, DocNumber, Sex, Policy) VALUES
 (1, 'jperez', 'DNI', '20123456', 'M', '1001'), (2, 'mgomez', 'DNI', '30111222', 'F', '1002');
INSERT INTO Policies (ApplicationId, PolicyNumber, ClientId, InsuredClientId, StatusDesc, Currency, StartDate, EmmissionDate, Premium, SumInsured) VALUES
 ('A1', '1001', 'C1', 'C1', 'ACTIVE', 'USD', @p0, @p0, 120.5, 100000), ('A2', '1002', 'C2', 'C2', 'ACTIVE', 'USD', @p0, @p0, 90, 70000);
INSERT INTO Products (ApplicationId, Coverage, Seq, Product, StartDate, IsBaseCoverage, StatusDesc, SumInsured, Premium) VALUES
 ('A1', 1, 1, 'Vida Entera', @p0, 1, 'ACTIVE', 100000, 100);
INSERT INTO Payments (ApplicationId, SeqNo, PolicyNumber, RDate, ADate, RAmount, PaymtMethod) VALUES
 ('A1', 1, '1001', @p0, @p0, 120.5, 'Tarjeta'), ('A1', 2, '1001', @p1, @p1, 120.5, 'Tarjeta');
INSERT INTO Beneficiaries (ApplicationId, SeqNum, FirstName, LastName, Relation, Pct) VALUES ('A1', 1, 'Ana', 'Perez', 'Esposa', 100);
INSERT INTO SignatureRequests (Id, CreationDate, UpdateDate, PolicyNumber, ClientId, DocumentType, DocumentName) VALUES
 (1, @p0, @p0, '000000000001001', 'C1', 5, 'Solicitud'), (2, @p0, @p0, '000000000001001', 'C1', 201, 'Anexo');
INSERT INTO FormClients (Id, Name, Descript, FormFile, IsDeleted) VALUES (1, 'Rescate', 'Pedido de rescate', @p3, 0);
INSERT INTO Faqs (Id, Title, Description, IsDeleted, [Order]) VALUES (1, 'Pago', 'Como pagar', 0, 1);
INSERT INTO GroupsDocs (Id, Title, IsDeleted) VALUES (1, 'Cartas', 0);
INSERT INTO DocumentLetters (Id, LetterCode, PolicyNumber, ProccessDate, Guid, FileName) VALUES (1, 'FPG', '1001', @p1, @p2, 'carta.pdf');
INSERT INTO EncryptedFileStore (FileGuid, PieceNo, Data) VALUES (@p2, 1, @p4), (@p2, 2, @p5);",
                new DateTime(2015, 3, 1), DateTime.Today, Guid.NewGuid(), LetterFile, LetterFile.Take(8).ToArray(), LetterFile.Skip(8).ToArray());

            // Error detail is always included, so a failing call shows the server's exception in
            // the message Read asserts with.
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            WebApiConfig.Register(config);
            server = new HttpServer(config);
            client = new HttpClient(server) { BaseAddress = new Uri("http://localhost/") };
        }

        public void Dispose()
        {
            client.Dispose();
            server.Dispose();
        }

        /// <summary>
        /// .Result blocks until the whole answer is in, keeping each test synchronous.
        /// </summary>
        private T Get<T>(string path)
        {
            return Read<T>(client.GetAsync(path).Result);
        }

        private T Post<T>(string path, object value)
        {
            // Serializes the value with Json.NET and sends it as an application/json body.
            return Read<T>(client.PostAsync(path, new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json")).Result);
        }

        /// <summary>
        /// The in-memory server hands over its answer unwritten, so it is written to JSON here and read back.
        /// </summary>
        private static T Read<T>(HttpResponseMessage response)
        {
            var json = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, json);
            return new StringContent(json, Encoding.UTF8, "application/json").ReadAsAsync<T>().Result;
        }

        [Fact]
        public void AccountAndClientsService()
        {
            Assert.Equal("20123456", Get<Users>("AccountService/User?id=jperez").DocNumber);
            // An unknown user comes back as JSON null, not as an error status.
            Assert.Null(Get<Users>("AccountService/User?id=nobody"));
            Assert.Equal("jperez", Get<Users>("AccountService/UserByClient?DocType=DNI&DocNumber=20123456&Sex=M").User);
            // Empty document fields leave the policy number alone to find the client.
            Assert.Equal("C1", Get<Clients>("ClientsService/ClientFilter?PolicyNumber=1001&TypDoc=&NumDoc=&Sex=").ClientId);
            Assert.Equal("Juan Perez", Get<Clients>("ClientsService/Client/C1?user=jperez").FullName);
            Assert.Equal("Ana", Get<List<Beneficiaries>>("ClientsService/Beneficiaries?appId=A1&user=jperez").Single().FirstName);
        }

        [Fact]
        public void PoliciesAndProductsService()
        {
            // The status is requested as "Activa" while the policy is stored as ACTIVE.
            Assert.Equal(new[] { "1001" }, Get<List<Policies>>("PoliciesService/StatusPolicies?status=Activa&clientid=jperez").Select(p => p.PolicyNumber));
            Assert.Equal("Juan Perez", Get<Policies>("PoliciesService/Policy?isActive=True&id=A1&user=jperez").Clients.FullName);
            // Both payments seeded for A1 are in the answer.
            Assert.Equal(2, Get<List<Payments>>("PoliciesService/Payments?id=A1&currency=USD&user=jperez").Count);
            Assert.Equal("Vida Entera", Get<List<Products>>("ProductsService/Products?id=A1&currency=USD&user=jperez").First().Product);
        }

        [Fact]
        public void ValidatedEndpointsAnswerNothingForAnotherCustomersApplication()
        {
            // Every call here asks for application A1 as the other user. Read requires a success
            // status, so each refusal is an ordinary answer carrying null, an empty list or
            // Success false.
            Assert.Null(Get<Policies>("PoliciesService/Policy?isActive=True&id=A1&user=mgomez"));
            Assert.Empty(Get<List<Payments>>("PoliciesService/Payments?id=A1&currency=USD&user=mgomez"));
            Assert.Empty(Get<List<Products>>("ProductsService/Products?id=A1&currency=USD&user=mgomez"));
            Assert.Empty(Get<List<Beneficiaries>>("ClientsService/Beneficiaries?appId=A1&user=mgomez"));
            Assert.Null(Get<Clients>("ClientsService/Client/C1?user=mgomez"));
            // Letter 1 belongs to the first user, so its pieces are withheld.
            Assert.Null(Get<List<byte[]>>("DocumentService/CommunicationsId?id=1&user=mgomez"));
            Assert.Null(Get<ChangeMailRequestModel>("PoliciesService/ChangeMailRequest?applicationId=A1&user=mgomez"));
            // Saving a mail change for A1 as the other user answers Success false.
            Assert.False(Post<ResultModel<ChangeMailRequestModel>>("PoliciesService/ChangeMailRequest?user=mgomez", new ChangeMailRequestModel { ApplicationId = "A1", Mail = "marta@example.com" }).Success);
            var filter = new TransactionFilterModel { ApplicationIds = new List<string> { "A1" }, TransactionTypesIds = new List<int> { 8 }, User = "mgomez" };
            // Even the transaction search leaves out an application that is not the user's.
            Assert.Empty(Post<ResultModel<List<object>>>("TransactionService/GetAllByPolicy", filter).Data);
        }

        [Fact]
        public void ChangeRequestsAreSavedAndReadBack()
        {
            // Provinces come from the schema script; one is picked by name for the address.
            var province = Get<List<ProvinceModel>>("PoliciesService/GetProvinces").Single(p => p.Name == "Córdoba");
            // Before any change, the address request comes back as a model with no Address rather
            // than as null.
            Assert.Null(Get<ChangeAddressRequestModel>("PoliciesService/ChangeAddressRequest?applicationId=A1&addressTypeId=1&user=jperez").Address);

            var address = new ChangeAddressRequestModel { ApplicationId = "A1", AddressTypeId = 1, Address = "Colon 50", Floor = 2, ZipCode = "5000", ProvinceId = province.Id };
            // Each save answers Success true; the reads below then return what was written.
            Assert.True(Post<ResultModel<ChangeAddressRequestModel>>("PoliciesService/ChangeAddressRequest?user=jperez", address).Success);
            var phone = new ChangePhoneRequestModel { ApplicationId = "A1", PhoneTypeId = 5, CountryCodeNumber = 54, ProvinceCodeNumber = 351, Number = 155551234 };
            Assert.True(Post<ResultModel<ChangePhoneRequestModel>>("PoliciesService/ChangePhoneRequest?user=jperez", phone).Success);
            var mail = new ChangeMailRequestModel { ApplicationId = "A1", Mail = "juan@example.com" };
            Assert.True(Post<ResultModel<ChangeMailRequestModel>>("PoliciesService/ChangeMailRequest?user=jperez", mail).Success);

            var savedAddress = Get<ChangeAddressRequestModel>("PoliciesService/ChangeAddressRequest?applicationId=A1&addressTypeId=1&user=jperez");
            Assert.Equal(new object[] { "Colon 50", 2, "5000", province.Id }, new object[] { savedAddress.Address, savedAddress.Floor, savedAddress.ZipCode, savedAddress.ProvinceId });
            Assert.Equal(155551234, Get<ChangePhoneRequestModel>("PoliciesService/ChangePhoneRequest?applicationId=A1&phoneTypeId=5&user=jperez").Number);
            Assert.Equal("juan@example.com", Get<ChangeMailRequestModel>("PoliciesService/ChangeMailRequest?applicationId=A1&user=jperez").Mail);

            // The validation token is read straight from the only saved mail change request.
            string token;
            using (var context = new GenericDbContext())
                token = context.ChangeMailRequests.Single().TokenValidate;
            // Escaped so the token passes through the query string unchanged, whatever characters
            // it holds.
            Assert.True(Get<ResultModel<object>>("PoliciesService/ValidateMail?token=" + Uri.EscapeDataString(token)).Success);
            // A second use of the same token fails, so each token validates once.
            Assert.False(Get<ResultModel<object>>("PoliciesService/ValidateMail?token=" + Uri.EscapeDataString(token)).Success);
        }

        [Fact]
        public void ChangeRequestForAPolicyThatDoesNotExistAnswersSuccessFalse()
        {
            // X9 is not seeded, so no policy exists for it.
            var address = new ChangeAddressRequestModel { ApplicationId = "X9", AddressTypeId = 1, Address = "Colon 50", ProvinceId = 1 };

            Assert.False(Post<ResultModel<ChangeAddressRequestModel>>("PoliciesService/ChangeAddressRequest?user=jperez", address).Success);
        }

        [Fact]
        public void ReportContentReadsBackIntoTheSameBytes()
        {
            // The policy ids go in the query as an escaped JSON array.
            var report = Get<Report>("PoliciesService/PolicyReport?jsonPolicyIds=" + Uri.EscapeDataString("[\"A1\"]") + "&user=jperez");

            Assert.Equal("Poliza 1001.pdf", report.Name);
            // After the round trip through JSON, the letter's two stored pieces come back joined
            // into the original bytes.
            Assert.Equal(LetterFile, report.Content.ToArray());
        }

        [Fact]
        public void SigningOfDocumentsService()
        {
            Assert.Equal(new[] { "1001" }, Get<List<string>>("SigningOfDocumentsService/GetPoliciesPendingSignatureByUser?userName=jperez"));
            // An unknown user name gives an empty list, not an error.
            Assert.Empty(Get<List<string>>("SigningOfDocumentsService/GetPoliciesPendingSignatureByUser?userName=nobody"));
            var documents = Get<List<DocumentPendingSignatureModel>>("SigningOfDocumentsService/GetDocumentsPendingSignature?policyNumber=1001");
            // The two seeded documents come back in Id order.
            Assert.Equal(new[] { 5, 201 }, documents.Select(d => d.DocumentType));

            // Signs every pending document of the policy, so none is left for the user afterwards.
            var signature = new SignatureOnlineModel { DocumentIds = documents.Select(d => d.Id).ToList(), User = "jperez", PolicyNumber = "1001" };
            var result = Post<ResultModel<long>>("SigningOfDocumentsService/SignatureOnline", signature);

            Assert.True(result.Success);
            Assert.True(result.Data > 0);
            Assert.Empty(Get<List<string>>("SigningOfDocumentsService/GetPoliciesPendingSignatureByUser?userName=jperez"));
        }

        [Fact]
        public void TransactionService()
        {
            // Types are keyed by id, and 7 carries the email-change label.
            Assert.Equal("Cambio Email", Get<Dictionary<int, string>>("TransactionService/GetTransactionTypes")[7]);
            // Makes one mail change request so the search has a row to find.
            Post<ResultModel<ChangeMailRequestModel>>("PoliciesService/ChangeMailRequest?user=jperez", new ChangeMailRequestModel { ApplicationId = "A1", Mail = "juan@example.com" });
            var filter = new TransactionFilterModel { ApplicationIds = new List<string> { "A1" }, TransactionTypesIds = new List<int> { 1, 7 }, User = "jperez" };

            // Data is read as mail change requests; only the one just made matches.
            var result = Post<ResultModel<List<ChangeMailRequest>>>("TransactionService/GetAllByPolicy", filter);

            Assert.True(result.Success);
            Assert.Equal("juan@example.com", result.Data.Single().Mail);
        }

        [Fact]
        public void DocumentService()
        {
            // Each DocumentService list holds the one seeded row, whose deleted flag is 0.
            Assert.Equal("Rescate", Get<List<FormClients>>("DocumentService/FormsClients").Single().Name);
            Assert.Equal(LetterFile, Get<FormClients>("DocumentService/Form?id=1").FormFile);
            Assert.Equal("Pago", Get<List<Faqs>>("DocumentService/Faqs").Single().Title);
            Assert.Equal("Cartas", Get<List<GroupsDocs>>("DocumentService/Groups").Single().Title);
            Assert.Equal("carta.pdf", Get<List<DocumentLetters>>("DocumentService/Communications?clientid=jperez").Single().FileName);
            // The one letter has not been downloaded yet, so one notification is counted.
            Assert.Equal(1, Get<int>("DocumentService/CommunicationNotif?clientid=jperez"));
            // CommunicationsId answers with the letter as its list of stored pieces; flattening
            // them gives back the file.
            Assert.Equal(LetterFile, Get<List<byte[]>>("DocumentService/CommunicationsId?id=1&user=jperez").SelectMany(p => p).ToArray());

            // Downloaded marks the letter's first download, which takes it out of the notification
            // count.
            Assert.NotNull(Get<DocumentLetters>("DocumentService/Downloaded?id=1").FirstDownload);
            Assert.Equal(0, Get<int>("DocumentService/CommunicationNotif?clientid=jperez"));
        }
    }
}
