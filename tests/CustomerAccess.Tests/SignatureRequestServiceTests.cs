/*
 * Checks SignatureRequestService against one transaction request and five signature requests on a
 * fresh database. Requests with no ProcedureNumber count as pending. Requests 3 and 5 already
 * carry one, and request 5 also names another client. Signing online links the chosen requests to
 * a new transaction request, which is why both pending lists shrink afterwards.
 */
using CustomerAccess.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CustomerAccess.Tests
{
    public class SignatureRequestServiceTests
    {
        public SignatureRequestServiceTests()
        {
            TestDatabase.CreateFresh();
            CustomerData.Insert();
            // Policy numbers are stored padded to fifteen digits while the service is asked for
            // "1001", so the lookups must match across the padding.
            TestDatabase.Execute(@"
INSERT INTO TransactionRequests (Id, RequestDate, ProcessedVT, ApplicationId, TransactionStateId, TransactionTypeId) VALUES (1, @p0, 0, 'A1', 2, 8);
INSERT INTO SignatureRequests (Id, CreationDate, UpdateDate, PolicyNumber, ClientId, DocumentType, DocumentName, ProcedureNumber) VALUES
 (1, @p0, @p0, '000000000001001', 'J100', 101, 'Solicitud de rescate', NULL),
 (2, @p0, @p0, '000000000001001', 'J100', 210, 'Aviso de endoso', NULL),
 (3, @p0, @p0, '000000000001001', 'J100', 101, 'Firmado antes', 1),
 (4, @p0, @p0, '000000000001002', 'J100', 101, 'Cambio de plan', NULL),
 (5, @p0, @p0, '000000000001003', 'J400', 101, 'Otro cliente', 1);", new DateTime(2020, 5, 4));
        }

        [Fact]
        public void StoredProcedures_GivePendingRequestsOfAPolicyAndPoliciesOfAUser()
        {
            var service = new SignatureRequestService();

            var requests = service.GetSignatureRequestsByPolicy("1001");

            Assert.Equal(new long[] { 1, 2 }, requests.Select(r => r.Id));
            Assert.Equal("Solicitud de rescate", requests[0].DocumentName);
            Assert.Equal(new DateTime(2020, 5, 4), requests[0].EmmissionDate);
            // User 1 has pending documents on both policies; user 2 has none.
            Assert.Equal(new[] { "1001", "1002" }, service.GetPoliciesPendingSignatureByUser(1));
            Assert.Empty(service.GetPoliciesPendingSignatureByUser(2));
        }

        [Fact]
        public void SaveSignatureOnline_LinksTheChosenDocumentsToANewRequest()
        {
            var service = new SignatureRequestService();

            var id = service.SaveSignatureOnline(new List<long> { 1, 2 }, "jperez", "1001");

            var signed = service.GetAllByPolicy("A1").Where(r => r.TransactionRequest.Id == id).OrderBy(r => r.Id).ToList();
            // Ordered by Id, the request of type 101 ends as signed and the one of type 210 as
            // notified.
            Assert.Equal(new[] { "Firmado", "Notificado" }, signed.Select(r => r.SignatureOnlineStatus));
            Assert.All(signed, r => Assert.Equal("jperez", r.SignatureOnlineUser));
            Assert.Equal("Aceptado", signed[0].TransactionRequest.TransactionState.Description);
            Assert.Empty(service.GetSignatureRequestsByPolicy("1001"));
            Assert.Equal(new[] { "1002" }, service.GetPoliciesPendingSignatureByUser(1));
        }
    }
}
