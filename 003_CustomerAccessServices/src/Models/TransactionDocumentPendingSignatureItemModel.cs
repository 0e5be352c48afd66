/*
 * One document row of a transaction awaiting signature. It holds separate status, date and user
 * text for online and in-person signing, plus the policy status.
 */
namespace CustomerAccess.Services.Models
{
    public class TransactionDocumentPendingSignatureItemModel
    {
        public int DocumentType { set; get; }

        public string DocumentName { set; get; }

        public string DestinationContent { set; get; }

        public string SignatureOnlineStatus { set; get; }

        public string SignatureOnlineDate { set; get; }

        public string SignatureOnlineUser { set; get; }

        public string SignatureInPersonStatus { set; get; }

        public string SignatureInPersonDate { set; get; }

        public string SignatureInPersonUser { set; get; }

        public string PolicyStatus { set; get; }
    }
}
