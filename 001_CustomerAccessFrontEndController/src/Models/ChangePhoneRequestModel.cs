namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Request to change one of the phones of a policy.
	/// </summary>
	public class ChangePhoneRequestModel
	{
		public string ApplicationId { get; set; }

		public int PhoneTypeId { get; set; }

		public int CountryCodeNumber { get; set; }

		public int ProvinceCodeNumber { get; set; }

		public long Number { get; set; }

		public int? InternalNumber { get; set; }
	}
}
