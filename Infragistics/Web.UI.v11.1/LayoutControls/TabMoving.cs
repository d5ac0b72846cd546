/*
 * Groups the tab moving settings of a WebTab as string sub-values on the owner under keys TM0 to
 * TM2, not in fields. Enabled stores "1" for true and empty for false, and the two CSS class names
 * are stored as given. Reset and IsEmpty loop over "TM" plus 0 up to NumberOfProps minus 1, so
 * keys and count must stay in step. Without an owner, everything reads empty and writes are
 * ignored.
 */
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Design;


namespace Infragistics.Web.UI.LayoutControls
{
    public class TabMoving
    {
		#region Private consts

        private const string EnabledID = "TM0";
        private const string CssClassID = "TM1";
        private const string MarkUpCssClassID = "TM2";

        private const int NumberOfProps = 3;
		#endregion

		#region Private vars

        private WebTab _owner;

		#endregion

		#region Constructor

        internal TabMoving(WebTab owner)
        {
            _owner = owner;
        }

		#endregion
        /// <summary>
        /// Displays whether or not the TabMoving has been customized.
        /// </summary>
        public override string ToString()
        {
            // Empty when nothing is stored. Otherwise it shows the localized has-data text, or
            // "(Has Data)" if that resource is null or empty.
            if (IsEmpty)
                return string.Empty;

            string s = SR.GetString("LD_HasData");
            if (s != null && s.Length != 0)
                return s;
            return "(Has Data)";
        }

        [
        LocalizedDescription("LD_TabMoving_P_Enabled"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool Enabled
        {
            get
            {
                // Any non-empty stored value counts as enabled. False stores empty, so the default
                // adds nothing to storage.
                return (GetValue(EnabledID).Length > 0);
            }
            set
            {
                SetValue(EnabledID, value ? "1" : "");
            }
        }
        
        [
        LocalizedDescription("LD_TabMoving_P_CssClass"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string CssClass
        {
            get
            {
                return GetValue(CssClassID);
            }
            set
            {
                // Stored as given. An empty class name counts as unset for IsEmpty.
                SetValue(CssClassID, value);
            }
        }

        [
        LocalizedDescription("LD_TabMoving_P_MarkUpCssClass"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string MarkUpCssClass
        {
            get
            {
                return GetValue(MarkUpCssClassID);
            }
            set
            {
                SetValue(MarkUpCssClassID, value);
            }
        }

        internal string GetValue(string id)
        {
            if (_owner == null)
                return string.Empty;

            return _owner.GetSubValue(id, string.Empty);
        }

        internal void SetValue(string id, string val)
        {
            if (_owner == null)
                return;

            _owner.SetSubValue(id, val);
        }

        public void Reset()
        {
            if (_owner == null)
                return;

            for (int i = 0; i < NumberOfProps; i++)
            {
                // Clears only keys that hold a value, which leaves Enabled false and both class
                // names empty.
                if (GetValue("TM" + i).Length > 0)
                {
                    SetValue("TM" + i, string.Empty);
                }
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool IsEmpty
        {
            get
            {
                if (_owner == null)
                    return true;

                for (int i = 0; i < NumberOfProps; i++)
                {
                    // Returns false as soon as any of the three keys holds a value.
                    if (GetValue("TM" + i).Length > 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
