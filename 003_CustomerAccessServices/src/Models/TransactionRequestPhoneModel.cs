/*
 * Phone change request holding country, province and main numbers plus an optional internal
 * number.
 */
namespace CustomerAccess.Services.Models
{
    public class TransactionRequestPhoneModel : TransactionRequestModel
    {
        public long Number { set; get; }

        public int CountryCodeNumber { set; get; }

        public int ProvinceCodeNumber { set; get; }

        public int? InternalNumber { set; get; }
    }
}
