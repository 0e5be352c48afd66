using System.Collections.Generic;

namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Documents of a policy that the user signs online.
	/// </summary>
	public class SignatureOnlineModel
	{
		public List<long> DocumentIds { get; set; }

		public string User { get; set; }

		public string PolicyNumber { get; set; }
	}
}
