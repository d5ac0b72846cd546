/*
 * Panel used as the drop-down's naming container, with a Style kept in view state.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebDropDown
{
	[ToolboxItem( false )]
	public class DropDownPanel: Panel, INamingContainer
	{	
		
		public Infragistics.WebUI.Shared.Style Style
		{
			get
			{
				object style = this.ViewState["Style"];
				// The fresh Style is not stored, so edits to it persist only when assigned back
				// through the setter.
				if ( null == style )
					return new Infragistics.WebUI.Shared.Style();

				return (Infragistics.WebUI.Shared.Style)style;
			}
			set
			{
				this.ViewState["Style"] = value;
			}
		}
	}
}
