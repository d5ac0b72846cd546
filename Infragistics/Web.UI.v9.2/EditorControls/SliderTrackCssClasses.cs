/*
 * Exposes ten CSS class names for a slider track as string properties that keep no storage of
 * their own. Every read and write goes through the owning SliderTrack's GetSubValue and
 * SetSubValue under a key from "CS0" to "CS9". With no owner, reads yield an empty string and
 * writes are dropped. Reset and IsEmpty walk the same keys by building "CS" plus an index, so they
 * rely on the keys being numbered without gaps, and ToString reports empty or has-data from
 * IsEmpty.
 */
namespace Infragistics.Web.UI.EditorControls
{
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Layout;
    using Infragistics.Web.UI.EditorControls.Design;
    using Infragistics.Web.UI.Framework;
	using System.ComponentModel.Design;

    public class SliderTrackCssClasses
    {
        /// <summary>
        /// Keys are "CS" followed by a position from 0 to 9. Reset and IsEmpty rebuild them as "CS"
        /// + i, so a new class name needs the next free number rather than an arbitrary string.
        /// </summary>
        private const string CssClassID = "CS0";
        private const string ValueFillCssClassID = "CS1";
        private const string SecondaryValueFillCssClassID = "CS2";
        private const string MarginCssClassID = "CS3";
        private const string HoverCssClassID = "CS4";
        private const string FocusCssClassID = "CS5";
        private const string DisabledCssClassID = "CS6";
        private const string LeftOrTopEdgeCssClassID = "CS7";
        private const string RightOrBottomEdgeCssClassID = "CS8";
        private const string ValueEdgeCssClassID = "CS9";
        /// <summary>
        /// Loop bound for Reset and IsEmpty. With 10, i runs from 0 to 9 and covers CS0 through
        /// CS9; it must grow with each added key, or that key is skipped by both.
        /// </summary>
        private const int NumberOfProps = 10;

        /// <summary>
        /// Store that actually holds the values. It may be null, in which case this object acts as
        /// an empty view that ignores writes.
        /// </summary>
        private SliderTrack _owner;

        internal SliderTrackCssClasses(SliderTrack owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Like every property here, it holds nothing locally; the getter and setter just pass
        /// their key to GetValue and SetValue below.
        /// </summary>
        [LocalizedDescription("LD_SliderTrackCssClasses_P_CssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CssClass
        {
            get
            {
                return this.GetValue(CssClassID);
            }
            set
            {
                this.SetValue(CssClassID, value);                
            }

        }
        [DefaultValue("")]
        [LocalizedDescription("LD_SliderTrackCssClasses_P_ValueFillCssClass")]
        [NotifyParentProperty(true)]
        public string ValueFillCssClass
        {
            get
            {
                return this.GetValue(ValueFillCssClassID);
            }
            set
            {
                this.SetValue(ValueFillCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_SecondaryValueFillCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SecondaryValueFillCssClass
        {
            get
            {
                return this.GetValue(SecondaryValueFillCssClassID);
            }
            set
            {
                this.SetValue(SecondaryValueFillCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_MarginCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MarginCssClass
        {
            get
            {
                return this.GetValue(MarginCssClassID);
            }
            set
            {
                this.SetValue(MarginCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_HoverCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverCssClass
        {
            get
            {
                return this.GetValue(HoverCssClassID);
            }
            set
            {
                this.SetValue(HoverCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_FocusCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FocusCssClass
        {
            get
            {
                return this.GetValue(FocusCssClassID);
            }
            set
            {
                this.SetValue(FocusCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_DisabledCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DisabledCssClass
        {
            get
            {
                return this.GetValue(DisabledCssClassID);
            }
            set
            {
                this.SetValue(DisabledCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_LeftOrTopEdgeCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string LeftOrTopEdgeCssClass
        {
            get
            {
                return this.GetValue(LeftOrTopEdgeCssClassID);
            }
            set
            {
                this.SetValue(LeftOrTopEdgeCssClassID, value);
            }
        }
        /// <summary>
        /// Declared before RightOrBottomEdgeCssClass yet keyed CS9; only the key, not the
        /// declaration order, decides which slot it uses.
        /// </summary>
        [LocalizedDescription("LD_SliderTrackCssClasses_P_ValueEdgeCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ValueEdgeCssClass
        {
            get
            {
                return this.GetValue(ValueEdgeCssClassID);
            }
            set
            {
                this.SetValue(ValueEdgeCssClassID, value);
            }
        }
        [LocalizedDescription("LD_SliderTrackCssClasses_P_RightOrBottomEdgeCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string RightOrBottomEdgeCssClass
        {
            get
            {
                return this.GetValue(RightOrBottomEdgeCssClassID);
            }
            set
            {
                this.SetValue(RightOrBottomEdgeCssClassID, value);
            }
        }

        /// <summary>
        /// Delegates to the owner. Without an owner it returns an empty string rather than null, so
        /// callers such as Reset and IsEmpty can read Length.
        /// </summary>
        internal string GetValue(string id)
        {
            if (this._owner != null)
                return this._owner.GetSubValue(id);

            return string.Empty;
        }

        /// <summary>
        /// Without an owner the value is discarded and no error is raised.
        /// </summary>
        internal void SetValue(string id, string val)
        {
            if (this._owner != null)
                this._owner.SetSubValue(id, val);
        }

        /// <summary>
        /// Resets all of the properties of the current instance to <em>null</em> (or the emptied string representation of the property where applicable)
        /// </summary>
        public void Reset()
        {
            // Nothing is cleared when there is no owner or the owner reports that no data is
            // possible.
            if (this._owner == null || !this._owner.IsDataPossible)
                return;

            for (int i = 0; i < NumberOfProps; i++)
            {
                // Only keys that currently hold text are written, so empty entries are left
                // untouched; with only CS3 set, for example, a single SetValue call is made.
                if (this.GetValue("CS" + i).Length > 0)
                {
                    this.SetValue("CS" + i, string.Empty);
                }
            }
        }

        /// <summary>
        /// True if all of the properties that are also public are set to <em>null</em>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsEmpty
        {
            get
            {
                // No owner, or no possible data, counts as empty, which matches the guard in
                // Reset.
                if (this._owner == null || !this._owner.IsDataPossible)
                    return true;

                for (int i = 0; i < NumberOfProps; i++)
                {
                    // Stops at the first key with non-empty text.
                    if (this.GetValue("CS" + i).Length > 0)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Returns a text description of the current state of the object
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty)
                return string.Empty;

            // Falls back to a literal when the localized lookup gives null or an empty string.
            string s = SR.GetString("LD_HasData");
            if (s != null && s.Length > 0)
                return s;

            return "(Has Data)";
        }
    }
}
