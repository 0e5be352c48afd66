/*
 * Common fields shared by the transaction request models: number, date, state, policy and change
 * type. The request date is kept as text.
 */
namespace CustomerAccess.Services.Models
{
    public class TransactionRequestModel
    {
        public long TransactionNumber { set; get; }

        public string RequestDate { set; get; }

        public string State { set; get; }

        public string PolicyNumber { set; get; }

        public string TransactionChangeRequestType { set; get; }

        public int TransactionChangeRequestTypeId { set; get; }

        public string ProcessedVT { set; get; }

        public string ClientName { set; get; }
    }
}
