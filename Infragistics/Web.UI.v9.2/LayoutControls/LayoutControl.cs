using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Design;
using System.Security.Permissions;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework.Util;
using Infragistics.Shared;


namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Base for layout controls that need panes built by a factory method instead of by a template.
    /// </summary>
    public abstract class LayoutControl : ControlMain
    {
        /// <summary>
        /// Creates an instance of a LayoutPane object.  This is used by the Dialog and SplitterPane controls in
        /// place of a Template.  In the past a Template would be populated by default and make it difficult to
        /// decipher when a Template is being specified.  
        /// </summary>
        protected internal virtual LayoutPane CreateLayoutPane()
        {
            // Subclasses override this to return their own pane type.
            return new LayoutPane();
        }
    };
}
