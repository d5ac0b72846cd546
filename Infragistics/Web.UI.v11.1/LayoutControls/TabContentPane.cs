/*
 * Exposes the content-pane settings of a tab control as typed properties that read and write
 * strings in the owning WebTab's sub-value store under the keys CP0 through CP7. Size limits are
 * non-negative integers stored as invariant-culture text, with 0 stored as an empty entry, and
 * AutoSize is stored as "1" or empty. A nested TabRoundedBackground is created on first access
 * with the same owner, and its ShouldSerialize/Reset pair follows the .NET designer naming
 * convention so it is persisted and reset only when it holds data. Reset and IsEmpty cover both
 * the CP keys and that nested object.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Globalization;
using System.Drawing.Design;

namespace Infragistics.Web.UI.LayoutControls
{
    public class TabContentPane
    {
        /// <summary>
        /// Reset and IsEmpty rebuild these keys as "CP" plus an index from 0 to NumberOfProps - 1,
        /// so every key must keep that exact form and NumberOfProps must equal their count.
        /// </summary>
        private const string CssClassID                     = "CP0";
        private const string HolderCssClassID               = "CP1";
        private const string MaxWidthID                     = "CP2";
        private const string MinWidthID                     = "CP3";
        private const string MaxHeightID                    = "CP4";
        private const string MinHeightID                    = "CP5";
        private const string AutoSizeID                     = "CP6";
        private const string HolderInnerCssClassID          = "CP7";
        private const int NumberOfProps                     = 8;

        /// <summary>
        /// Source and sink of all stored values; a null owner makes getters return empty or 0 and
        /// setters do nothing.
        /// </summary>
        private WebTab _owner;
        /// <summary>
        /// Created lazily by RoundedBackground and null until first read, which
        /// ShouldSerializeRoundedBackground treats as having nothing to persist.
        /// </summary>
        private TabRoundedBackground _roundedBackground;

        internal TabContentPane(WebTab owner)
        {
            this._owner = owner;
        
        }

        /// <summary>
        /// Returns empty when no value is set, else the localized "has data" text, or the literal
        /// when that lookup yields null or empty.
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty)
                return string.Empty;

            string hasData = SR.GetString("LD_HasData");
            if (hasData != null && hasData.Length != 0)
                return hasData;

            return "(Has Data)";
        }

        [DefaultValue("")]
        [LocalizedDescription("LD_TabContentPane_P_CssClass")]
        [NotifyParentProperty(true)]
        public string    CssClass 
        {
            get
            {
                return GetValue( CssClassID ); 
            }
            set
            {
                SetValue( CssClassID, value );
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabContentPane_P_HolderCssClass")]
        [DefaultValue("")]
        public string    HolderCssClass 
        {
            get
            {
                return GetValue( HolderCssClassID ); 
            }
            set
            {
                SetValue( HolderCssClassID, value );
            }
        }

        [LocalizedDescription("LD_TabContentPane_P_HolderInnerCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HolderInnerCssClass 
        {
            get
            {
                return GetValue( HolderInnerCssClassID ); 
            }
            set
            {
                SetValue( HolderInnerCssClassID, value );
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabContentPane_P_MaxWidth")]
        [DefaultValue(0)]
        public int MaxWidth 
        {
            get
            {
                // An empty entry means the default 0; otherwise the invariant-culture text written
                // by the setter is parsed back, and int.Parse throws on a non-numeric entry.
                string value = this.GetValue( MaxWidthID );
                if (value.Length > 0)
                    return int.Parse(value, CultureInfo.InvariantCulture);
                return 0;
            }
            set
            {
                string newVal = string.Empty;

                // Negative values clamp to 0 and there is no upper bound; 0 is stored as an empty
                // entry, e.g. -10 and 0 both clear the key while 300 is stored as "300". MinWidth,
                // MaxHeight and MinHeight follow the same rule.
                if (value < 0)
                    value = 0;

                if (value != 0)
                    newVal = value.ToString(CultureInfo.InvariantCulture);

                SetValue( MaxWidthID,  newVal );
            }
        }

        [LocalizedDescription("LD_TabContentPane_P_MinWidth")]
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int MinWidth 
        {
            get
            {
                string value = this.GetValue( MinWidthID );
                if (value.Length > 0)
                    return int.Parse(value, CultureInfo.InvariantCulture);
                return 0;
            }
            set
            {
                string newVal = string.Empty;

                if (value < 0)
                    value = 0;

                if (value != 0)
                    newVal = value.ToString(CultureInfo.InvariantCulture);

                SetValue( MinWidthID,  newVal );
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabContentPane_P_MaxHeight")]
        [DefaultValue(0)]
        public int MaxHeight 
        {
            get
            {
                string value = this.GetValue( MaxHeightID );
                if (value.Length > 0)
                    return int.Parse(value, CultureInfo.InvariantCulture);
                return 0;
            }
            set
            {
                string newVal = string.Empty;

                if (value < 0)
                    value = 0;

                if (value != 0)
                    newVal = value.ToString(CultureInfo.InvariantCulture);

                SetValue( MaxHeightID,  newVal );
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabContentPane_P_MinHeight")]
        [DefaultValue(0)]
        public int MinHeight 
        {
            get
            {
                string value = this.GetValue( MinHeightID );
                if (value.Length > 0)
                    return int.Parse(value, CultureInfo.InvariantCulture);
                return 0;
            }
            set
            {
                string newVal = string.Empty;

                if (value < 0)
                    value = 0;

                if (value != 0)
                    newVal = value.ToString(CultureInfo.InvariantCulture);

                SetValue( MinHeightID,  newVal );
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabContentPane_P_AutoSize")]
        [DefaultValue(false)]
        public bool AutoSize
        {
            get
            {
                // Any non-empty entry reads as true; false clears the key so the default leaves no
                // entry.
                return GetValue(AutoSizeID).Length > 0; 
            }
            set
            {
                SetValue(AutoSizeID, value ? "1" : "");
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_TabContentPane_P_RoundedBackground")]
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public TabRoundedBackground RoundedBackground
        {
            get
            {
                // Passes the pane's owner so the background's values live in the same store as the
                // pane's own keys.
                if (this._roundedBackground == null)
                    this._roundedBackground = new TabRoundedBackground(this._owner);

                return this._roundedBackground;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeRoundedBackground()
        {
            // Found by the designer through the ShouldSerialize naming pattern; false when the
            // background was never created or reports itself empty, so nothing is persisted for
            // it.
            return (this._roundedBackground != null) && (!this._roundedBackground.IsEmpty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetRoundedBackground()
        {
            // Guarding on ShouldSerialize means the getter below only runs once the background
            // exists, so a reset never creates a fresh background just to clear it.
            if (this.ShouldSerializeRoundedBackground())
            {
                this.RoundedBackground.Reset();
            }
        }

        /// <summary>
        /// Read path shared by all properties; missing entries come back empty, which the int and
        /// bool getters map to their defaults.
        /// </summary>
        internal string GetValue(string id)
        {
            if (this._owner == null)
                return string.Empty;

            return this._owner.GetSubValue(id, string.Empty);
        }

        internal void SetValue(string id, string val)
        {
            if (this._owner == null)
                return;

            this._owner.SetSubValue(id, val);
        }

        public void Reset()
        {
            if (this._owner == null)
                return;

            // Clears only CP entries that hold text, then resets the nested background when it
            // holds data.
            for (int i = 0; i < NumberOfProps; i++)
            {
                if (GetValue("CP" + i).Length > 0)
                {
                    SetValue("CP" + i, string.Empty);
                }
            }
            this.ResetRoundedBackground();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEmpty
        {
            get
            {
                // Without an owner nothing can be stored, so the pane counts as empty.
                if (this._owner == null)
                    return true;

                for (int i = 0; i < NumberOfProps; i++)
                {
                    if (GetValue("CP" + i).Length > 0)
                        return false;
                }

                // The nested background counts too, so a pane whose only settings are background
                // ones is not empty.
                if (this.ShouldSerializeRoundedBackground())
                    return false;

                return true;
            }
        }

    }
}
