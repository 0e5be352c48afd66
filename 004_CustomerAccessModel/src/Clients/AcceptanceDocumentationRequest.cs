/*
 * Bundles several signature requests into one acceptance request, exposed through ITransaction's
 * Id and TransactionRequest members.
 */
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;
using System.Collections.Generic;

namespace CustomerAccess.Model.Clients
{
    /// <summary>
    /// Clase solicitud de aceptación de documentación.
    /// </summary>
    public class AcceptanceDocumentationRequest : ITransaction
    {
        /// <summary>
        /// Each SignatureRequest also has its own TransactionRequest, separate from the one on this
        /// request.
        /// </summary>
        public ICollection<SignatureRequest> Documents { get; set; }
        public long Id { get; set; }
        public TransactionRequests TransactionRequest { get; set; }
    }
}
