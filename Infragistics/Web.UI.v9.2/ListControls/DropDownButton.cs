using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI;

namespace Infragistics.Web.UI.ListControls
{
    /// <summary>
    /// Represents the DropDownButton object of the igDropDown.
    /// </summary>
    public class DropDownButton : DisabledImageButton
    {
        /// <summary>
        /// Short keys under which these values are stored; changing them breaks state saved with
        /// the old keys.
        /// </summary>
        private const String CssClassID = "A1";
        private const String FocusImageUrlID = "B1";

        internal DropDownButton(bool trackViewState)
            : base(trackViewState)
        {
        
        }

        /// <summary>
        /// Get/Set the name of the CSS class that is used for the DropDownButton control.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public virtual String CssClass
        {
            get
            {
                // An unset class reads as an empty string, never null.
                return base.GetValue(CssClassID, String.Empty);
            }
            set
            {
                base.SetValue(CssClassID, value);
            }
        }


        /// <summary>
        /// Get/Set the URL for the button image in its normal state.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public override String ImageUrl
        {
            get
            {
                return base.ImageUrl;
            }
            set
            {
                base.ImageUrl = value;
            }
        }

        /// <summary>
        /// Get/Set the URL for the button image when the mouse is hovering over it.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If this property is not set, the DropDownButton will use the ImageUrl value when it is hovered.
        /// </p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public override String HoverImageUrl
        {
            get
            {
                return base.HoverImageUrl;
            }
            set
            {
                base.HoverImageUrl = value;
            }
        }

        /// <summary>
        /// Get/Set the URL for the button image when it is focused.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public virtual String FocusImageUrl
        {
            get
            {
                // An unset focus image reads as an empty string.
                return base.GetValue(FocusImageUrlID, String.Empty);
            }
            set
            {
                base.SetValue(FocusImageUrlID, value);
            }
        }

        /// <summary>
        /// Get/Set the URL for the button image when it is clicked.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public override String PressedImageUrl
        {
            get
            {
                return base.PressedImageUrl;
            }
            set
            {
                base.PressedImageUrl = value;
            }
        }

        /// <summary>
        /// Hidden from the designer and IntelliSense; the base visibility behaviour is kept
        /// unchanged.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
    }
}
