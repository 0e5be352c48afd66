namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Province offered in the change of address.
	/// </summary>
	public class ProvinceModel
	{
		public int Id { get; set; }

		public string Name { get; set; }
	}
}
