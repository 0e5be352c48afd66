/*
 * Plain data holder for one document awaiting signature: its policy number, type code and
 * description, document identifiers, destination content, status and three dates.
 */
using System;

namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Document of a policy waiting for the customer's signature.
	/// </summary>
	public class DocumentPendingSignatureModel
	{
		public long Id { get; set; }

		public string PolicyNumber { get; set; }

		public int DocumentType { get; set; }

		public string DocumentTypeDescription { get; set; }

		public string DocumentId { get; set; }

		public string DocumentName { get; set; }

		public string DestinationContent { get; set; }

		public string Status { get; set; }

		/// <summary>
		/// All three dates are nullable, so any of them may be absent.
		/// </summary>
		public DateTime? EmmissionDate { get; set; }

		public DateTime? AcceptanceDeadline { get; set; }

		public DateTime? DocumentDate { get; set; }
	}
}
