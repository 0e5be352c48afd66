using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Documentations
{
    /// <summary>
    /// Flat signature-request row carrying document type description, emission date and acceptance
    /// deadline alongside the request fields.
    /// </summary>
    public class SignatureRequestSP
    {
        /// <summary>
        /// ID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Numero de poliza
        /// </summary>
        public string PolicyNumber { get; set; }

        /// <summary>
        /// Tipo de documento
        /// </summary>
        public int DocumentType { get; set; }

        /// <summary>
        /// Same field name as in SignatureRequest, so values can be copied across one to one.
        /// </summary>
        public string DestinationContent { get; set; }

        /// <summary>
        /// Descripcion del documento
        /// </summary>
        public string DocumentTypeDescription { get; set; }

        /// <summary>
        /// ID del documento
        /// </summary>
        public string DocumentId { get; set; }

        /// <summary>
        /// Nombre del documento
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Estado
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Fecha de emision
        /// </summary>
        public DateTime? EmmissionDate { get; set; }

        /// <summary>
        /// Fecha de plazo para realizar la aceptacion
        /// </summary>
        public DateTime? AcceptanceDeadline { get; set; }

        /// <summary>
        /// Fecha del documento
        /// </summary>
        public DateTime? DocumentDate { get; set; }
    }

    /// <summary>
    /// Solicitud de firma de documentos
    /// </summary>
    public class SignatureRequest : ITransaction
    {
        /// <summary>
        /// Online and in-person signatures are tracked separately, each with its own status, date
        /// and user. A request links to its TransactionRequest; CreationDate and UpdateDate are
        /// non-nullable, so they always hold a value.
        /// </summary>
        public long Id { get; set; }
        public virtual TransactionRequests TransactionRequest { get; set; }
        public DateTime CreationDate { get; set; }
        public string PolicyNumber { get; set; }
        public string ClientId { get; set; }
        public int DocumentType { get; set; }
        public string DocumentId { get; set; }
        public string DocumentName { get; set; }
        public string DestinationContent { get; set; }
        public string SignatureOnlineStatus { get; set; }
        public DateTime? SignatureOnlineDate { get; set; }
        public string SignatureOnlineUser { get; set; }
        public string SignatureInPersonStatus { get; set; }
        public DateTime? SignatureInPersonDate { get; set; }
        public string SignatureInPersonUser { get; set; }
        public string AddressIP { get; set; }
        public string DeviceName { get; set; }
        public string PolicyStatus { get; set; }
        public DateTime UpdateDate { get; set; }
        public string Observations { get; set; }
    }
}
