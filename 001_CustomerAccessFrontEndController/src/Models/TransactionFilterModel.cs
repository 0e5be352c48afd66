using System.Collections.Generic;

namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Transactions of the user's policies to list, by type.
	/// </summary>
	public class TransactionFilterModel
	{
		public List<int> TransactionTypesIds { get; set; }

		public List<string> ApplicationIds { get; set; }

		public string User { get; set; }
	}
}
