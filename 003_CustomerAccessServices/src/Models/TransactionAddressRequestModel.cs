/*
 * Request model for an address change transaction, adding postal fields to the common transaction
 * data; only Floor is optional.
 */
namespace CustomerAccess.Services.Models
{
    public class TransactionAddressRequestModel : TransactionRequestModel
    {
        
        public string ZipCode { set; get; }

        public string Locality { set; get; }

        public string Address { set; get; }

        public int? Floor { set; get; }

        public string Apartment { set; get; }

        public string Province { set; get; }

        public string Country { set; get; }
    }
}
