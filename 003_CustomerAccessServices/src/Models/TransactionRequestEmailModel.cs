/*
 * Transaction request that adds an email address to the common data.
 */
namespace CustomerAccess.Services.Models
{
    public class TransactionRequestEmailModel : TransactionRequestModel
    {
        public string Email { set; get; }
    }
}
