using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Shared;
using System.Web.Script.Serialization;
using System.Web.UI.Design;

namespace Infragistics.Web.UI.ListControls
{
    #region QA

	/// <summary>
	/// WebImageSelector server control.
	/// </summary>
    [SmartTagsAttribute(SmartTagFeature.CslamAll)]
    [ToolboxDataAttribute("<{0}:WebImageSelector AutoPostBack=\"false\" SelectedItemIndex=\"0\" runat=\"server\" />")]
    [ToolboxItemAttribute(typeof(WebControlToolboxItem))]
    [DefaultProperty("Items")]
	[Browsable(false)]
	[Infragistics.Shared.DesignTimeVisible(false)]
	[Category("Web")]
    public partial class ImageViewer : H3DataWebControl 
    {
        #region CTORS and Fields
        
		/// <summary>
		/// Constructor.
		/// </summary>
		public ImageViewer()
		{
		}

        #endregion CTORS and Fields
    }
    #endregion QA
}
