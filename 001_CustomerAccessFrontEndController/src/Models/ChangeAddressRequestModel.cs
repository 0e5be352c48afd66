namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Request to change one of the addresses of a policy.
	/// </summary>
	public class ChangeAddressRequestModel
	{
		public string ApplicationId { get; set; }

		public int AddressTypeId { get; set; }

		public string Address { get; set; }

		public int? Floor { get; set; }

		public string Apartment { get; set; }

		public string Locality { get; set; }

		public string ZipCode { get; set; }

		public int ProvinceId { get; set; }
	}
}
