namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Answer of a back-end operation: whether it succeeded and the data it gives back.
	/// </summary>
	public class ResultModel<T>
	{
		public bool Success { get; set; }

		public T Data { get; set; }
	}
}
