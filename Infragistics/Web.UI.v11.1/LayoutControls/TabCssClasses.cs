/*
 * Exposes six CSS class names for parts of a tab control as string properties stored in the owning
 * WebTab's sub-value store under the keys CSS0 through CSS5. Each getter and setter goes straight
 * through GetValue and SetValue, and an empty string marks an unset class. Reset clears every key
 * and IsEmpty checks them all, which ToString uses to choose its summary text.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Web;
using System.Web.UI.Design;

namespace Infragistics.Web.UI.LayoutControls
{
    public class TabCssClasses
    {
        /// <summary>
        /// Reset and IsEmpty address these keys as "CSS" plus an index below NumberOfProps, so each
        /// key must keep that form and the indices must run 0 to 5 without gaps.
        /// </summary>
        private const string CssClassID = "CSS0";
        private const string HeaderHolderCssClassID = "CSS1";
        private const string TabsHolderWithoutScrollCssClassID = "CSS2";
        private const string TabsHolderWithScrollCssClassID = "CSS3";
        private const string TabsHolderInnerWithScrollCssClassID = "CSS4";
        private const string OverlappingTabsCssClassID = "CSS5";

        /// <summary>
        /// All values live with this owner; when it is null getters return empty and setters do
        /// nothing.
        /// </summary>
        private WebTab _owner;

        internal TabCssClasses(WebTab owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Must equal the number of CSS keys above; a smaller value would leave the highest keys
        /// out of Reset and IsEmpty.
        /// </summary>
        private const int NumberOfProps = 6;   

        /// <summary>
        /// Returns empty when no class is set, else the localized "has data" text or its literal
        /// fallback when the lookup gives null or empty.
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
        [LocalizedDescription("LD_TabCssClasses_P_CssClass")]
        [NotifyParentProperty(true)]
        public string    CssClass 
        {
            get
            {
                return GetValue(CssClassID); 
            }
            set
            {
                SetValue(CssClassID, value);
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabCssClasses_P_HeaderHolderCssClass")]
        [DefaultValue("")]
        public string HeaderHolderCssClass 
        {
            get
            {
                return GetValue(HeaderHolderCssClassID);
            }
            set
            {
                SetValue(HeaderHolderCssClassID, value);
            }
        }

        [DefaultValue("")]
        [LocalizedDescription("LD_TabCssClasses_P_TabsHolderWithoutScrollCssClass")]
        [NotifyParentProperty(true)]
        public string TabsHolderWithoutScrollCssClass   
        {
            get
            {
                return GetValue(TabsHolderWithoutScrollCssClassID);
            }
            set
            {
                SetValue(TabsHolderWithoutScrollCssClassID, value);
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TabCssClasses_P_TabsHolderWithScrollCssClass")]
        [DefaultValue("")]
        public string TabsHolderWithScrollCssClass   
        {
            get
            {
                return GetValue(TabsHolderWithScrollCssClassID);
            }
            set
            {
                SetValue(TabsHolderWithScrollCssClassID, value);
            }
        }

        [DefaultValue("")]
        [LocalizedDescription("LD_TabCssClasses_P_TabsHolderInnerWithScrollCssClass")]
        [NotifyParentProperty(true)]
        public string TabsHolderInnerWithScrollCssClass   
        {
            get
            {
                return GetValue(TabsHolderInnerWithScrollCssClassID);
            }
            set
            {
                SetValue(TabsHolderInnerWithScrollCssClassID, value);
            }
        }

        [LocalizedDescription("LD_TabCssClasses_P_OverlappingTabsCssClassID")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string OverlappingTabsCssClass   
        {
            get
            {
                return GetValue(OverlappingTabsCssClassID);
            }
            set
            {
                SetValue(OverlappingTabsCssClassID, value);
            }
        }

        /// <summary>
        /// Missing entries read as empty, which is also what a cleared class looks like.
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

            // Writes only keys that hold text, so resetting an unset object makes no SetValue
            // calls.
            for (int i = 0; i < NumberOfProps; i++)
            {
                if (GetValue("CSS" + i).Length > 0)
                {
                    SetValue("CSS" + i, string.Empty);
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

                // Stops at the first non-empty key; an object with no owner or no class set counts
                // as empty.
                for (int i = 0; i < NumberOfProps; i++)
                {
                    if (GetValue("CSS" + i).Length > 0)
                        return false;
                }

                return true;
            }
        }
    }
}
