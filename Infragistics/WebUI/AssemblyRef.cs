// ===============================================================================
// AssemblyRef.cs
//
// Strings for various resources.
// ===============================================================================

namespace Infragistics.WebUI
{
	/// <summary>
	/// Names shared with the client side: the .js and .gif entries are embedded resource names
	/// served from this assembly, and the type names are the client classes that the script
	/// descriptors create.
	/// </summary>
	internal class AssemblyRef
	{
		internal const string BaseTypeName = "Infragistics.UI.ExtenderBase";
		internal const string ResizingTypeName = "Infragistics.UI.WebResizingExtender";
		internal const string ResizingBehaviorID = "Resizing_";		
		internal const string BaseJS = "Infragistics.WebUI.ExtenderBase.BaseScript.js";
		internal const string ResizingJS = "Infragistics.WebUI.ResizingExtender.ResizingScript.js";
		internal const string ResizingHandleImage = "Infragistics.WebUI.ResizingExtender.ResizingHandle.gif";
		
		/// <summary>
		/// Same base name that SR passes to its ResourceManager.
		/// </summary>
		internal const string BaseResourceName = "Infragistics.WebUI.Strings";
	}
}
