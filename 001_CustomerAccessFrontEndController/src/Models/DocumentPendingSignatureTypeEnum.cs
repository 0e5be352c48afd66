using System.Web;

namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// Enumarated for Types of Documents Pending of Signature of Policies Controller
	/// </summary>
	public enum DocumentPendingSignatureTypeEnum
	{
		/// <summary>
		/// Numbering starts at 1, so default value 0 matches no member.
		/// </summary>
		AltaPólizaSoloTomador = 1,
		AltaPólizaTomadorYOtros = 2,
		EnmiendasSAFSoloTomador = 3,
		EnmiendasSAFTomadorYOtros = 4
	}
}
