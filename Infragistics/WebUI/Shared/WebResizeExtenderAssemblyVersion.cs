using System.Reflection;

// ===============================================================================
// AssemblyVersion.cs
//
// Contains the assembly version numbers for the NetAdvantage product.
// ===============================================================================

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// Contains version numbers for the Infragistics.WebUI.* assemblies
	/// </summary>
	public class WebResizeExtenderAssemblyVersion
	{
		/// <summary>
		/// End copyright year
		/// </summary>
		public const string EndCopyrightYear			= "2009";

		/// <summary>
		/// Satellite Contract Version whose value is : 9.2.0.0
		/// </summary>
		public const string SatelliteContractVersion	= "9.2.0.0";

		/// <summary>
		/// Major.Minor, String Type Only
		/// </summary>
		public const string MajorMinor					= "9.2";

		/// <summary>
		/// Build identifier, String Type Only
		/// </summary>
		public const string Build						= "20092";

		/// <summary>
		/// Revision, String Type Only
		/// </summary>
		public const string Revision					= "2014";

		/// <summary>
		/// Major.Minor.BuildId.Revision
		/// </summary>
		public const string Version						= MajorMinor + "." + Build + "." + Revision;
	}
}
