/*
 * Groups eight postback and load-on-demand switches for a WebTab, each a string sub-value on the
 * owner under keys AO0 to AO7. Most store "1" for true and empty for false, while
 * EnableDynamicUpdatePanels and EnableLoadOnDemandViewState store "1" for false. Either way the
 * default is the empty string, so IsEmpty means every option is at its default. Four setters, for
 * EnableAjax, EnableDynamicUpdatePanels, EnableReloadingUnselectedTab and EnableLoadOnDemand,
 * return early on an unchanged value and otherwise call the owner's CheckTemplates after storing;
 * the rest only store. Reset and IsEmpty rebuild keys as "AO" plus an index below NumberOfProps.
 */
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Design;
using System.Web.UI;



namespace Infragistics.Web.UI.LayoutControls
{
    public class TabPostBackOptions
    {
		#region Private consts

        private const string EnableAjaxID = "AO0";
        private const string EnableDynamicUpdatePanelsID = "AO1";
        private const string EnableAsyncUpdateAllTabsID = "AO2";
        private const string EnableReloadingUnselectedTabID = "AO3";
        private const string EnableReloadingOnTabClickID = "AO4";
        private const string EnableLoadOnDemandID = "AO5";
        private const string EnableLoadOnDemandUrlID = "AO6";
        private const string EnableLoadOnDemandViewStateID = "AO7";

        private const int NumberOfProps = 8;
		#endregion

		#region Private vars

        private WebTab _owner;

		#endregion

		#region Constructor

        internal TabPostBackOptions(WebTab owner)
        {
            _owner = owner;
        }

		#endregion
        /// <summary>
        /// Displays whether or not the TabPostBackOptions has been customized.
        /// </summary>
        public override string ToString()
        {
            // Empty when every option is at its default. Otherwise it shows the localized has-data
            // text, or "(Has Data)" if that resource is null or empty.
            if (IsEmpty)
                return string.Empty;

            string s = SR.GetString("LD_HasData");
            if (s != null && s.Length != 0)
                return s;
            return "(Has Data)";
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableAjax"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool EnableAjax
        {
            get
            {
                // Any non-empty stored value means true. Unset reads as false.
                return GetValue(EnableAjaxID).Length > 0;
            }
            set
            {
                // Comparing with the current value first means CheckTemplates runs only on a real
                // change. Setting true twice stores once and checks once.
                if (this.EnableAjax == value)
                    return;

                SetValue(EnableAjaxID, value ? "1" : "");

                // The new value is stored before CheckTemplates runs, so the owner sees the
                // updated option.
                if (_owner != null) _owner.CheckTemplates();
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableDynamicUpdatePanels"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public bool EnableDynamicUpdatePanels
        {
            get
            {
                // Inverted: empty means true, so this option is on by default and takes no storage
                // until turned off.
                return GetValue(EnableDynamicUpdatePanelsID).Length == 0;
            }
            set
            {
                if (this.EnableDynamicUpdatePanels == value)
                    return;

                // Setting false stores "1". Setting true removes it.
                SetValue(EnableDynamicUpdatePanelsID, value ? "" : "1");

                if (_owner != null) _owner.CheckTemplates();
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableAsyncUpdateAllTabs"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool EnableAsyncUpdateAllTabs
        {
            get
            {
                return GetValue(EnableAsyncUpdateAllTabsID).Length > 0;
            }
            set
            {
                // No change check and no template check here; the value is only stored.
                SetValue(EnableAsyncUpdateAllTabsID, value ? "1" : "");
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableReloadingUnselectedTab"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool EnableReloadingUnselectedTab
        {
            get
            {
                return GetValue(EnableReloadingUnselectedTabID).Length > 0;
            }
            set
            {
                if (this.EnableReloadingUnselectedTab == value)
                    return;

                SetValue(EnableReloadingUnselectedTabID, value ? "1" : "");

                // Same sequence as EnableAjax: skip if unchanged, store, then have the owner check
                // templates.
                if (_owner != null) 
                    _owner.CheckTemplates();
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableReloadingOnTabClick"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool EnableReloadingOnTabClick
        {
            get
            {
                return GetValue(EnableReloadingOnTabClickID).Length > 0;
            }
            set
            {
                // Only stores, like EnableAsyncUpdateAllTabs. The owner's templates are not
                // rechecked.
                SetValue(EnableReloadingOnTabClickID, value ? "1" : "");
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableLoadOnDemand"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool EnableLoadOnDemand
        {
            get
            {
                return GetValue(EnableLoadOnDemandID).Length > 0;
            }
            set
            {
                if (this.EnableLoadOnDemand == value)
                    return;

                SetValue(EnableLoadOnDemandID, value ? "1" : "");

                // Load on demand is one of the four options whose change triggers the owner's
                // template check.
                if (_owner != null) _owner.CheckTemplates();
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableLoadOnDemandUrl"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool EnableLoadOnDemandUrl
        {
            get
            {
                return GetValue(EnableLoadOnDemandUrlID).Length > 0;
            }
            set
            {
                SetValue(EnableLoadOnDemandUrlID, value ? "1" : "");
            }
        }

        [
        LocalizedDescription("LD_TabPostBackOptions_P_EnableLoadOnDemandViewState"),
        DefaultValue(true),
        NotifyParentProperty(true)
        ]
        public bool EnableLoadOnDemandViewState
        {
            get
            {
                // Inverted like EnableDynamicUpdatePanels, so this reads true until false is
                // written, which stores "1".
                return GetValue(EnableLoadOnDemandViewStateID).Length == 0;
            }
            set
            {
                SetValue(EnableLoadOnDemandViewStateID, value ? "" : "1");
            }
        }

        internal string GetValue(string id)
        {
            if (_owner == null)
                return string.Empty;

            // With no owner, every option reads empty. The getters turn that into false for the
            // options where "1" means true, and true for the two inverted ones.
            return _owner.GetSubValue(id, string.Empty);
        }

        internal void SetValue(string id, string val)
        {
            if (_owner == null)
                return;

            // Writes without an owner are dropped. The setters that call CheckTemplates also test
            // the owner first.
            _owner.SetSubValue(id, val);
        }

        public void Reset()
        {
            if (_owner == null)
                return;

            for (int i = 0; i < NumberOfProps; i++)
            {
                // Clears only keys that hold a value, which returns every option to its default.
                // Unlike the four setters above, Reset does not call CheckTemplates.
                if (GetValue("AO" + i).Length > 0)
                {
                    SetValue("AO" + i, string.Empty);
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
                    // Returns false at the first stored value, meaning at least one option differs
                    // from its default.
                    if (GetValue("AO" + i).Length > 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
