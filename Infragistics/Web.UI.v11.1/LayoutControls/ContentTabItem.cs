/*
 * Defines one tab of a tab strip as a content pane. Its tab settings are kept in the storage it
 * inherits through GetValue and SetValue, under numeric slots 5 to 12 and short string keys.
 * Several setters change the input before storing it: Text escapes "<", TabSize and the margins
 * keep only some unit types, and Key throws on markup and control characters. TabCssClasses is
 * created on first access and persisted only once it holds data. When view state brings in a
 * different UserControlUrl, the item asks its owning WebTab to instantiate templates for this item
 * alone.
 */
using System;
using System.Text;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Design;
using System.Web.UI;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI.WebControls;



namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Apart from the lazily created CSS class holder, tab state lives in inherited storage rather
    /// than in fields. Each property is therefore a thin read or write of a slot or key.
    /// </summary>
    public class ContentTabItem : AJAXContentPane
    {
		#region Private consts

        // Tab's Margin
        private const string MarginLeadingID = "ML";
        /// <summary>
        /// These short keys name slots in the inherited string-keyed storage. Two properties
        /// sharing a key would read and overwrite each other's value.
        /// </summary>
        private const string MarginTrailingID = "MT";

        // Tab's NextRow Property
        private const string NextRowID = "NR";

        // Tab's Image Properties
        private const string ImageUrlID = "IU";
        private const string ImageAlignmentID = "IAL";
        private const string ImageAltTextID = "IAT";

        // Tab's EnableLoadOnDemandUrl Properties
        private const string EnableLoadOnDemandUrlID = "LDU";

        // Tab's Image Url Properties
        private const string HoverImageUrlID = "HIU";
        private const string SelectedImageUrlID = "SIU";
        private const string DisabledImageUrlID = "DIU";
        private const string ActiveImageUrlID = "AIU";

        private const string TabToolTipID = "TTT";
        #endregion

		#region Private vars

        /// <summary>
        /// Stays null until TabCssClasses is first read. ShouldSerializeTabCssClasses treats null
        /// as nothing to persist.
        /// </summary>
        private TabItemCssClasses _tabCssClasses;
        internal bool _isLast;

		#endregion
        
		#region Public props

		#region Overriddens

        protected override int PropCount
        {
            get
            {
                // The numeric slots this class uses run from 5 to 12, all below this count of 13.
                return 13;
            }
        }

		#endregion Overriddens

		#region Hides or = true / false



        /// <summary>
        /// Gets/Sets the vise/invis state of the control
        /// Property overridden to hide from user
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public override bool Visible
        {
            get
            {
                // Forwards to the base unchanged. The attributes above hide it from the property
                // grid and from editor completion.
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// Gets/Sets the state of the Enabled property
        /// </summary>
        [
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always)
        ]
        public override bool Enabled
        {
            get
            {
                // Kept in numeric slot 8 with true as the default, so an item with nothing stored
                // reports enabled.
                return GetValue( 8, true );
            }
            set
            {
                SetValue( 8, value );
            }
        }

        #endregion props that are no-op

		#region Bool props

        [
        LocalizedDescription("LD_ContentPane_P_FrameBorder"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(DefaultableBoolean.False),
        NotifyParentProperty(true)
        ]
        public override DefaultableBoolean FrameBorder
        {
            get
            {
                // Stored as the enum's integer value. False comes back when nothing is stored,
                // matching the DefaultValue attribute.
                return (DefaultableBoolean)GetValue(FrameBorderID, (int)DefaultableBoolean.False);
            }
            set
            {
                SetValue(FrameBorderID, value);
            }
        }
		#endregion Bool props

		#region Other

        [NotifyParentProperty(true)]
        public override string ToolTip
        {
            get
            {
                // Read from this item's own tooltip key. An unset tooltip reads as an empty
                // string, not null.
                return GetValue(TabToolTipID, string.Empty);
            }
            set
            {
                SetValue(TabToolTipID, value);
            }
        }

        /// <summary>
        /// Gets/Sets the name of a Cascading Style Sheets (CSS) class to render for the ContentPane on the client.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_ContentTabItem_P_CssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CssClass
        {
            get
            {
                // Forwards to the inherited CssClass. This declaration adds the designer
                // description, category and default shown above.
                return base.CssClass;
            }
            set
            {
                base.CssClass = value;
            }
        }

		#endregion Other

		#region Overidden

		#endregion

		#region String props

        [
        LocalizedDescription("LD_ContentTabItem_P_Text"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string Text
        {
            get
            {
                // Undoes the setter's escaping, so a stored "a%3Cb" reads back as "a<b".
                string s = GetValue(6, string.Empty);
                s = s.Replace("%3C", "<");

                return s;
            }
            set
            {
                // Null is stored as an empty string, which also keeps the Replace call below from
                // running on null.
                if (value == null)
                    value = string.Empty;

                // substitute "<" Wildchar
                // legacy support - older versions of igTabStrip would use the "<" not "&lt;" html encoding as the delimiter
                value = value.Replace("<", "%3C");

                // At this point "a<b" has become "a%3Cb", so storage never holds a raw "<".
                SetValue(6, value);
            }
        }

		#endregion string props

		#region Enum props

		#endregion Enum props

		#region Int props

		#endregion Int props

		#region TF specific props

        [
        LocalizedCategory("LC_Behavior"),
        DefaultValue(false),
        LocalizedDescription("LD_ContentTabItem_P_Hidden"),
        NotifyParentProperty(true)
        ]
        public bool Hidden
        {
            get
            {
                // Kept in slot 9 and false when unset. Separate from Visible, which the designer
                // hides.
                return GetValue(9, false);
            }
            set
            {
                SetValue(9, value);
            }
        }

        [

        LocalizedDescription("LD_ContentTabItem_P_EnableCloseButton"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(DefaultableBoolean.NotSet),
        NotifyParentProperty(true)
        ]
        public DefaultableBoolean EnableCloseButton
        {
            get
            {
                // Stored as the enum's integer in slot 11. Reads as NotSet when nothing is stored.
                // AutoSize below follows the same pattern in slot 7.
                return (DefaultableBoolean)GetValue(11, (int)DefaultableBoolean.NotSet);
            }
            set
            {
                SetValue(11, (int)value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_AutoSize"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(DefaultableBoolean.NotSet),
        NotifyParentProperty(true)
        ]
        public DefaultableBoolean AutoSize
        {
            get
            {
                return (DefaultableBoolean)GetValue(7, (int)DefaultableBoolean.NotSet);
            }
            set
            {
                SetValue(7, (int)value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_VisibleIndex"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(-1),
        NotifyParentProperty(true)
        ]
        public int VisibleIndex
        {
            get
            {
                // Slot 10, read as -1 when unset. No range check is made on either side, so any
                // integer written comes back unchanged.
                return GetValue(10, -1);
            }
            set
            {
                SetValue(10, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_TabSize"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(typeof(Unit), ""),
        NotifyParentProperty(true)
        ]
        public Unit TabSize
        {
            get
            {
                // An empty stored string means no size. Otherwise the stored text, such as
                // "120px", is parsed with the invariant culture, matching how the setter formats
                // it.
                string s = GetValue(5, string.Empty);
                if (s.Length == 0)
                    return Unit.Empty;
                else
                    return Unit.Parse(s, CultureInfo.InvariantCulture);
            }
            set
            {
                // Starts empty, so empty units, values that truncate to zero or below, and units
                // other than pixel or percentage all store nothing and read back as Unit.Empty.
                string s = string.Empty;
                if (!value.IsEmpty)
                {
                    // The cast truncates toward zero. For example, 120.7px becomes 120 and is
                    // stored as "120px", while 0.5px becomes 0, fails the check below and stores
                    // nothing.
                    int i = (int)value.Value;
                    if (i > 0)
                    {
                        // Only pixel and percentage are written, as "120px" or "50%". A value of
                        // 3em leaves s empty.
                        if (value.Type.Equals(UnitType.Pixel))
                            s = string.Format(CultureInfo.InvariantCulture, "{0}px", i);
                        // Obsolete Percent 
                        else if (value.Type.Equals(UnitType.Percentage))
                            s = string.Format(CultureInfo.InvariantCulture, "{0}%", i);
                    }
                }
                SetValue(5, s);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_Key"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string Key
        {
            get
            {
                // Slot 12, empty when unset. TabItemCollection.FindTabFromKey compares against
                // this value.
                return GetValue(12, string.Empty);
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Any of these characters in the key throws: less, greater, single and double
                // quote, ampersand, newline, tab and carriage return. So "tab<1" is rejected while
                // "tab_1" is stored.
                string s = "<>'\"&\n\t\r";
                if (value.IndexOfAny(s.ToCharArray()) >= 0)
                {
                    // Uses the localized message when the resource yields one, otherwise the fixed
                    // English text. The throw happens before SetValue, so the previously stored
                    // key stays in place.
                    string msg = SR.GetString("LS_ContentTabItem_KeyException");
                    if (msg == null || msg.Length == 0)
                        msg = "Amper sign, new line, tab, greater, less and quote characters are not supported by the Key property";

                    throw new Exception(msg);
                }

                SetValue(12, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_MarginLeading"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(typeof(Unit), ""),
        NotifyParentProperty(true)
        ]
        public Unit MarginLeading
        {
            get
            {
                // Converts the stored pixel string back to a Unit, with Unit.Empty as the fallback
                // value.
                return ControlObject.ConvertToUnit(GetValue(MarginLeadingID, string.Empty), Unit.Empty, true);
            }
            set
            {
                // Only non-empty pixel units are kept, written in invariant form such as "4px". A
                // percentage or em margin is stored as empty and reads back as Unit.Empty.
                SetValue(MarginLeadingID, (value.IsEmpty || !value.Type.Equals(UnitType.Pixel)) ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_MarginTrailing"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(typeof(Unit), ""),
        NotifyParentProperty(true)
        ]
        public Unit MarginTrailing
        {
            get
            {
                return ControlObject.ConvertToUnit(GetValue(MarginTrailingID, string.Empty), Unit.Empty, true);
            }
            set
            {
                // Same rule as MarginLeading: units other than pixel are dropped on write.
                SetValue(MarginTrailingID, (value.IsEmpty || !value.Type.Equals(UnitType.Pixel)) ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_NextRow"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(false),
        NotifyParentProperty(true)
        ]
        public bool NextRow
        {
            get
            {
                return GetValue(NextRowID, false);
            }
            set
            {
                SetValue(NextRowID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_ImageAlignment"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(TabImageAlignment.Leading),
        NotifyParentProperty(true)
        ]
        public TabImageAlignment ImageAlignment
        {
            get
            {
                // Stored as the enum's integer value. Reads as Leading when nothing is stored.
                return (TabImageAlignment)GetValue(ImageAlignmentID, (int)TabImageAlignment.Leading);
            }
            set
            {
                SetValue(ImageAlignmentID, (int)value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_ImageAltText"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string ImageAltText
        {
            get
            {
                return GetValue(ImageAltTextID, string.Empty);
            }
            set
            {
                SetValue(ImageAltTextID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_ImageUrl"),
        LocalizedCategory("LC_Appearance"),
        Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty(),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string ImageUrl
        {
            get
            {
                // This and the other image URL properties store the given string as is, without
                // resolving or checking it. Unset values read as empty.
                return GetValue(ImageUrlID, string.Empty);
            }
            set
            {
                SetValue(ImageUrlID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_HoverImageUrl"),
        LocalizedCategory("LC_Appearance"),
        Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty(),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string HoverImageUrl
        {
            get
            {
                return GetValue(HoverImageUrlID, string.Empty);
            }
            set
            {
                SetValue(HoverImageUrlID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_SelectedImageUrl"),
        LocalizedCategory("LC_Appearance"),
        Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty(),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string SelectedImageUrl
        {
            get
            {
                return GetValue(SelectedImageUrlID, string.Empty);
            }
            set
            {
                SetValue(SelectedImageUrlID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_DisabledImageUrl"),
        LocalizedCategory("LC_Appearance"),
        Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty(),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string DisabledImageUrl
        {
            get
            {
                return GetValue(DisabledImageUrlID, string.Empty);
            }
            set
            {
                SetValue(DisabledImageUrlID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_ActiveImageUrl"),
        LocalizedCategory("LC_Appearance"),
        Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty(),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string ActiveImageUrl
        {
            get
            {
                return GetValue(ActiveImageUrlID, string.Empty);
            }
            set
            {
                SetValue(ActiveImageUrlID, value);
            }
        }

        [
        LocalizedDescription("LD_ContentTabItem_P_EnableLoadOnDemandUrl"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(DefaultableBoolean.NotSet),
        NotifyParentProperty(true)
        ]
        public DefaultableBoolean EnableLoadOnDemandUrl
        {
            get
            {
                // A per-tab tri-state that reads as NotSet when unset. The strip-wide switch of
                // the same name in TabPostBackOptions is stored separately.
                return (DefaultableBoolean)GetValue(EnableLoadOnDemandUrlID, (int)DefaultableBoolean.NotSet);
            }
            set
            {
                SetValue(EnableLoadOnDemandUrlID, (int)value);
            }
        }


        [
        LocalizedDescription("LD_ContentTabItem_P_TabCssClasses"),
        LocalizedCategory("LC_Appearance"),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public TabItemCssClasses TabCssClasses
        {
            get
            {
                // Created once with this item as owner and then reused, so every read returns the
                // same holder and its values.
                if (_tabCssClasses == null)
                {
                    _tabCssClasses = new TabItemCssClasses(this, null);
                }
                return _tabCssClasses;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTabCssClasses()
        {
            // Follows the ShouldSerialize naming convention of the component model. The designer
            // persists the classes only when the holder exists and reports data, so an untouched
            // tab writes nothing for them.
            return (_tabCssClasses != null && !_tabCssClasses.IsEmpty);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTabCssClasses()
        {
            // Skips the reset when the holder was never created or is empty. Checking first also
            // avoids creating the holder just to reset it.
            if (ShouldSerializeTabCssClasses())
            {
                TabCssClasses.Reset();
            }
        }

		#endregion props

		#endregion Public props

        internal string GetSubValue(string id)
        {
            // String-keyed access to the inherited storage for callers inside the assembly. An
            // absent key reads as empty.
            return base.GetValue(id, string.Empty);
        }

        internal void SetSubValue(string id, string val)
        {
            base.SetValue(id, val);
        }

        protected override void LoadViewState(object state)
        {
            // Captured before base.LoadViewState, which may replace UserControlUrl. Reading it
            // only afterwards would always compare equal.
            string oldPanelPath = UserControlUrl;

            base.LoadViewState(state);

            // Need this hack to support DUP/PPR during initialization!!!
            if (!_isContentModified && !oldPanelPath.ToLowerInvariant().Equals(UserControlUrl.ToLowerInvariant()))
            {
                // Reached only when content is unmodified and the URL differs ignoring case. For
                // example, "~/A.ascx" reloaded over "~/a.ascx" does nothing. The owner must also
                // be a WebTab for any work to happen.
                WebTab tab = ControlMain as WebTab;
                if (tab != null)
                {
                    // Marks this item for the duration of InstantiateTemplates and clears the mark
                    // afterwards, the same sequence TabItemCollection.FixTemplate uses. Leaving it
                    // set would carry the mark into later calls.
                    tab._itemToInstantiate = this;
                    tab.InstantiateTemplates();
                    tab._itemToInstantiate = null;
                }
            }
        }
    }
}
