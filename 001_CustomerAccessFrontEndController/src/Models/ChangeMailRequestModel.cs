namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Request to change the e-mail of a policy.
	/// </summary>
	public class ChangeMailRequestModel
	{
		public string ApplicationId { get; set; }

		public string Mail { get; set; }
	}
}
