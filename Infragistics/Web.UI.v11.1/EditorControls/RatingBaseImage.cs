using System.Text;
using System.ComponentModel;

using Infragistics.Shared;
using Infragistics.Web.UI.Framework;
using System.Windows.Forms;

using System.Windows.Forms.Design;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Shared CSS class and tooltip settings for rating images. RatingImageItem derives from it for
    /// custom images.
    /// </summary>
    public class RatingBaseImage : Infragistics.Web.UI.Framework.ObjectBase
    {
        #region Private Members

        /// <summary>
        /// The tooltip format uses a string key. The CSS classes use int slots 0-4, as counted by
        /// PropCount.
        /// </summary>
        private const string ToolTipFormatID = "RI0";

        private const int EmptyImageUrlID = 0;
        private const int SelectedImageUrlID = 1;
        private const int HoveredImageUrlID = 2;
        private const int DisabledImageUrlID = 3;
        private const int DisabledSelectedImageUrlID = 4;

        /// <summary>
        /// The resource lookup runs per instance. ToString compares against this to tell whether
        /// the format has been changed.
        /// </summary>
        private string DefaultToolTipFormat = SR.GetString("LD_WR_P_ToolTipFormatString");
        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="RatingBaseImage"/> class.
        /// </summary>
        public RatingBaseImage()
        {
        } //constructor

        #endregion // Constructor

        #region PropCount

        /// <summary>
        /// Must cover the int slots 0-4 below.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                return 5;
            }
        }
        #endregion // PropCount

        #region ImageCssClass

        /// <summary>
        /// Gets or sets the CSS class of the unselected rating segment in normal state. The unselected image displays rating below the actual rating.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_WR_P_EmptyImageUrl")]
        public string ImageCssClass
        {
            get
            {
                return (string)this.GetValue(EmptyImageUrlID, string.Empty);
            }
            set
            {
                this.SetValue(EmptyImageUrlID, value);
            }
        }
        #endregion // ImageCssClass

        #region SelectedImageCssClass

        /// <summary>
        /// Gets or sets the CSS class of the selected rating segment in normal state. The selected image displays rating value.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_WR_P_SelectedImageUrl")]
        public string SelectedImageCssClass
        {
            get
            {
                return (string)this.GetValue(SelectedImageUrlID, string.Empty);
            }
            set
            {
                this.SetValue(SelectedImageUrlID, value);
            }
        }
        #endregion // SelectedImageCssClass

        #region DisabledImageCssClass

        /// <summary>
        /// Gets or sets the CSS class of the unselected rating segment when the rating is disabled.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_WR_P_EmptyImageUrl")]
        public string DisabledImageCssClass
        {
            get
            {
                return (string)this.GetValue(DisabledImageUrlID, string.Empty);
            }
            set
            {
                this.SetValue(DisabledImageUrlID, value);
            }
        }
        #endregion // DisabledImageCssClass

        #region DisabledSelectedImageCssClass

        /// <summary>
        /// Gets or sets the CSS class of the selected rating segment when the rating is disabled.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_WR_P_SelectedImageUrl")]
        public string DisabledSelectedImageCssClass
        {
            get
            {
                return (string)this.GetValue(DisabledSelectedImageUrlID, string.Empty);
            }
            set
            {
                this.SetValue(DisabledSelectedImageUrlID, value);
            }
        }
        #endregion // DisabledSelectedImageCssClass

        #region HoveredImageCssClass

        /// <summary>
        /// Gets or sets the CSS class of the rating segment when the mouse is hovered over it.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_WR_P_HoveredImageUrl")]
        public string HoveredImageCssClass
        {
            get
            {
                return (string)this.GetValue(HoveredImageUrlID, string.Empty);
            }
            set
            {
                this.SetValue(HoveredImageUrlID, value);
            }
        }

        #endregion // HoveredImageCssClass

        #region ToolTipFormat

        /// <summary>
        /// Gets or sets the format string for specifying the format for the automatically generated tool tip. This only applies when the ToolTip property is not set. If ToolTip
        /// property is set then it takes precedence and the ToolTipFormat property is ignored. The {0} format parameter refers to the current
        /// rating value.
        /// </summary>
        /// <seealso cref="WebRating.ToolTip"/>
        [NotifyParentProperty(true)]
        [LocalizedDefaultValue("LD_WR_P_ToolTipFormatString")]
        [LocalizedDescription("LD_WR_P_ToolTipFormat")]
        public virtual string ToolTipFormat
        {
            // The localized default applies until a value is set. Setting it to the default text
            // still stores a value.
            get
            {
                return (string)this.GetValue(ToolTipFormatID, DefaultToolTipFormat);
            }
            set
            {
                this.SetValue(ToolTipFormatID, value);
            }
        }


        #endregion // ToolTipFormat

        #region ToString()
        /// <exclude/>
        public override string ToString()
        {
            // The disabled classes are not checked, so an object with only those set still shows
            // as empty.
            if (this.ImageCssClass.Length == 0 && this.SelectedImageCssClass.Length == 0 && this.HoveredImageCssClass.Length == 0 && this.ToolTipFormat == DefaultToolTipFormat)
                return string.Empty;

            string strHasData = SR.GetString("LD_HasData");
            return strHasData != null && strHasData.Length != 0 ? strHasData : "(Has Data)";
        }
        #endregion
    }
}
