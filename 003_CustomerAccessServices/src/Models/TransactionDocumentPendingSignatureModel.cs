/*
 * Transaction request carrying the list of documents that are still pending signature.
 */
using System.Collections.Generic;

namespace CustomerAccess.Services.Models
{
    public class TransactionDocumentPendingSignatureModel : TransactionRequestModel
    {
        public IList<TransactionDocumentPendingSignatureItemModel> Documents { set; get; }
    }
}
