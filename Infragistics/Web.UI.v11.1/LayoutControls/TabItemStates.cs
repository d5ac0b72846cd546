/*
 * Holds four per-state enable flags for a WebTab with no storage of its own. Each flag is a string
 * sub-value on the owner under keys TIS0 to TIS3. Values are stored inverted, with empty meaning
 * true and "1" meaning false, so defaults take no storage and IsEmpty is true exactly when every
 * flag is still enabled. Reset and IsEmpty build keys as "TIS" plus 0 up to NumberOfProps minus 1,
 * so a new flag must continue that numbering and raise the count. With no owner, every flag reads
 * true and writes are dropped.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Design;

namespace Infragistics.Web.UI.LayoutControls
{
    public class TabItemStates
    {
		#region Private consts

        // Tab's Cascade State Flags
        private const string EnableHoverID = "TIS0";
        private const string EnableSelectedID = "TIS1";
        private const string EnableDisabledID = "TIS2";

        private const string EnableActiveID = "TIS3";

        private const int NumberOfProps = 4;
		#endregion

		#region Private vars

        private WebTab _owner;

		#endregion

		#region Constructor

        internal TabItemStates(WebTab owner)
        {
            _owner = owner;
        }

		#endregion
        /// <summary>
        /// Displays whether or not the TabItemStates has been customized.
        /// </summary>
        public override string ToString()
        {
            // Text for the designer. It is empty when nothing is stored; otherwise it is the
            // localized has-data string, or "(Has Data)" if that resource is null or empty.
            if (IsEmpty)
                return string.Empty;

            string s = SR.GetString("LD_HasData");
            if (s != null && s.Length != 0)
                return s;
            return "(Has Data)";
        }

        [
        LocalizedDescription("LD_TabItemStates_P_EnableHover"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public bool EnableHover
        {
            get
            {
                return GetValue(EnableHoverID).Length == 0;
            }
            set
            {
                // Setting false stores "1", and setting true stores empty to remove the mark. For
                // example, EnableHover = false makes IsEmpty false until it is set back to true.
                SetValue(EnableHoverID, value ? string.Empty : "1");
            }
        }

        [
        LocalizedDescription("LD_TabItemStates_P_EnableSelected"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public bool EnableSelected
        {
            get
            {
                return GetValue(EnableSelectedID).Length == 0;
            }
            set
            {
                SetValue(EnableSelectedID, value ? string.Empty : "1");
            }
        }

        [
        LocalizedDescription("LD_TabItemStates_P_EnableDisabled"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public bool EnableDisabled
        {
            get
            {
                return GetValue(EnableDisabledID).Length == 0;
            }
            set
            {
                SetValue(EnableDisabledID, value ? string.Empty : "1");
            }
        }

        [
        LocalizedDescription("LD_TabItemStates_P_EnableActive"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public bool EnableActive
        {
            get
            {
                return GetValue(EnableActiveID).Length == 0;
            }
            set
            {
                SetValue(EnableActiveID, value ? string.Empty : "1");
            }
        }

        internal string GetValue(string id)
        {
            if (_owner == null)
                return string.Empty;

            // Every flag getter goes through here, so a missing owner yields empty, which the
            // getters read as true.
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
                // Only keys holding a value are written, so resetting an untouched object writes
                // nothing to the owner.
                if (GetValue("TIS" + i).Length > 0)
                {
                    SetValue("TIS" + i, string.Empty);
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

                // Stops at the first stored value, so one disabled state is enough to report data.
                for (int i = 0; i < NumberOfProps; i++)
                {
                    if (GetValue("TIS" + i).Length > 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
