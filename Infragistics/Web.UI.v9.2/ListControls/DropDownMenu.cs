using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;

using Infragistics.Web.UI.Framework;
using Infragistics.Shared;

namespace Infragistics.Web.UI.ListControls
{
	#region QA

	/// <summary>
	/// WebDropDown is an ASP.NET server control that is completely customizable and exposes an API to utilize full drop down, combobox, and autocomplete functionality.
	/// </summary>
	[ToolboxData("<{0}:WebDropDown AutoPostBack=\"false\" runat=\"server\"></{0}:WebDropDown>")]
	[ToolboxItem(true)]	
	[ParseChildren(true, ""), 
	PersistChildren(false)]
	public partial class DropDownMenu : DropDown
	{
		
	}

	#endregion

}
