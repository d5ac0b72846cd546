/*
 * Exposes close-button settings of a tab control as typed properties while keeping every value as
 * a string in the owning WebTab's sub-value store, keyed by short IDs. Each getter reads through
 * GetValue and each setter writes through SetValue, so the object holds only the owner reference.
 * Defaults are stored as absence: false, 0 and empty strings become empty entries, while
 * ImageAltText uses the "[Default]" sentinel. Reset and IsEmpty walk the keys by index to clear or
 * test all eight values at once.
 */
using System;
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
    public class TabCloseButton
    {
        /// <summary>
        /// Upper bound in the AnimationDuration setter; larger values are clamped to it rather than
        /// rejected.
        /// </summary>
        private const int MaxAnimationDuration = 1500;
        private const string EnabledID              = "TCB0";
        private const string CssClassID             = "TCB1";
        private const string SizeCssClassID         = "TCB2";
        private const string ImageUrlID             = "TCB3";
        private const string HoverImageUrlID        = "TCB4";
        private const string AnimationDurationID    = "TCB5";
        /// <summary>
        /// These two keys use a different prefix, so the loops never build them as strings: index 6
        /// is reached through the ImageAltText property and index 7 through ToolTipID itself.
        /// </summary>
        private const string ImageAltTextID         = "TBS6";
        private const string ToolTipID              = "TBS7";

        /// <summary>
        /// Count of keys walked by Reset and IsEmpty, which build keys from the index (index 7 is
        /// ToolTipID, whose prefix differs), so the key constants must keep their numeric suffix order.
        /// </summary>
        private const int NumberOfProps             = 8;

        /// <summary>
        /// Holder of all stored values; when null, getters return empty or the supplied default and
        /// setters are ignored, so a detached instance reads as empty.
        /// </summary>
        private WebTab _owner;

        internal TabCloseButton(WebTab owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Returns empty when nothing is set, otherwise the localized "has data" text, falling back
        /// to the literal when the resource lookup gives null or empty.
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

        [LocalizedDescription("LD_TabCloseButton_P_Enabled")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool Enabled
        {
            get
            {
                // Any non-empty stored text counts as true; the setter stores "1" for true and
                // clears the key for false, so false leaves no entry.
                return GetValue(EnabledID).Length > 0; 
            }
            set
            {
                SetValue(EnabledID, value ? "1" : string.Empty);
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabCloseButton_P_CssClass")]
        [DefaultValue("")]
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

        [LocalizedDescription("LD_TabCloseButton_P_SizeCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string    SizeCssClass 
        {
            get
            {
                return GetValue( SizeCssClassID ); 
            }
            set
            {
                SetValue( SizeCssClassID, value );
            }
        }

        [UrlProperty()]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabCloseButton_P_ImageUrl")]
        [DefaultValue("")]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ImageUrl
        {
            get
            {
                return GetValue(ImageUrlID);
            }
            set
            {
                SetValue(ImageUrlID, value);
            }
        }

        [LocalizedDescription("LD_TabCloseButton_P_HoverImageUrl")]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [UrlProperty()]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverImageUrl
        {
            get
            {
                return this.GetValue(HoverImageUrlID);
            }
            set
            {
                SetValue(HoverImageUrlID, value);
            }
        }

        [LocalizedDescription("LD_TabCloseButton_P_AnimationDuration")]
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int AnimationDuration
        {
            get
            {
                // An empty entry means the default 0; the text is parsed with the invariant
                // culture to match how the setter writes it, and int.Parse throws if the entry
                // holds non-numeric text.
                string value = this.GetValue(AnimationDurationID);
                if (value.Length > 0)
                    return int.Parse(value, CultureInfo.InvariantCulture);
                return 0;
            }
            set
            {
                string newVal = string.Empty;

                // Clamps into 0..1500 before storing, e.g. -20 becomes 0 and 2000 becomes "1500";
                // 0 is written as an empty string so the default leaves no entry and IsEmpty can
                // stay true.
                if (value < 0)
                    value = 0;
                else if (value > MaxAnimationDuration)
                    value = MaxAnimationDuration;

                if (value != 0)
                    newVal = value.ToString(CultureInfo.InvariantCulture);

                SetValue(AnimationDurationID, newVal);
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabCloseButton_P_ImageAltText")]
        [DefaultValue("[Default]")]
        public string ImageAltText
        {
            get
            {
                // Passes "[Default]" as the fallback so an unset entry reads as the sentinel,
                // which GetAltText replaces with localized text.
                return this.GetValue( ImageAltTextID, "[Default]" );
            }
            set
            {
                this.SetValue(ImageAltTextID, value);
            }
        }

        [LocalizedDescription("LD_TabCloseButton_P_ToolTip")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ToolTip
        {
            get
            {
                return GetValue(ToolTipID);
            }
            set
            {
                SetValue(ToolTipID, value);
            }
        }

        internal string GetValue(string id)
        {
            if (this._owner == null)
                return string.Empty;

            return this._owner.GetSubValue(id, string.Empty);
        }

        internal string GetValue(string id, string def)
        {
            if (this._owner == null)
                return def;

            return this._owner.GetSubValue(id, def);
        }

        internal void SetValue(string id, string val)
        {
            if (this._owner == null)
                return;

            this._owner.SetSubValue(id, val);
        }

        /// <summary>
        /// Resolves the alt text to use: an explicitly set value wins, otherwise the
        /// "LD_TabCloseButton_AltText" resource, otherwise "Close".
        /// </summary>
        internal string GetAltText()
        {
            string ret = this.ImageAltText;
            if (!ret.Equals("[Default]"))
                return ret;

            ret = SR.GetString("LD_TabCloseButton_AltText");
            if (ret != null && ret.Length != 0)
                return ret;

            return "Close";
        }

        public void Reset()
        {
            if (this._owner == null)
                return;

            for (int i = 0; i < NumberOfProps; i++)
            {
                // Index 6 is reset by writing the "[Default]" sentinel through the property rather
                // than clearing its key, and only when the current value differs, so an
                // already-default value causes no write.
                if ( i == 6)
                {
                    if (!this.ImageAltText.Equals("[Default]"))
                        this.ImageAltText = "[Default]";

                    continue;
                }

                // Only non-empty entries are cleared, so resetting an untouched button makes no
                // SetValue calls for these keys.
                string key = (i == 7) ? ToolTipID : "TCB" + i;
                if (GetValue(key).Length > 0)
                {
                    SetValue(key, string.Empty);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEmpty
        {
            get
            {
                if (this._owner == null)
                    return true;

                for (int i = 0; i < NumberOfProps; i++)
                {
                    // ImageAltText counts as set only when it differs from "[Default]", matching
                    // what Reset writes back.
                    if (i == 6)
                    {
                        if (!this.ImageAltText.Equals("[Default]"))
                            return false;

                        continue;
                    }

                    // Returns at the first non-empty key; reaching the end means every value is at
                    // its default.
                    string key = (i == 7) ? ToolTipID : "TCB" + i;
                    if (GetValue(key).Length > 0)
                        return false;
                }

                return true;
            }
        }
    }
}
