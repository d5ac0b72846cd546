/*
 * Holds the images and alt texts for a pane's expand and collapse button. Each value is kept in
 * the base object's store under a short string key. Alt texts fall back to the "[Default]" marker
 * and image URLs fall back to an empty string. IsEmpty checks all six values against those
 * fallbacks, and ToString uses IsEmpty to show either an empty string or a has-data label.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.LayoutControls
{
    public class SplitterButton : ObjectBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitterButton"/> class.
        /// </summary>
        /// <param name="trackViewState">if set to <c>true</c> [track view state].</param>
        public SplitterButton(bool trackViewState) : base(trackViewState) { }

        /// <summary>
        /// These short keys identify each value in the base store, so each must stay distinct from
        /// the others.
        /// </summary>
        private const string ExpandImageUrlID = "E";
        private const string ExpandImageHoverUrlID = "EH";
        private const string CollapseImageUrlID = "C";
        private const string CollapseImageHoverUrlID = "CH";
        private const string ExpandAltTextID = "EA";
        private const string CollapseAltTextID = "CA";

        [LocalizedDescription("LD_SplitterButton_P_ExpandAltText")]
        [DefaultValue("[Default]")]
        [NotifyParentProperty(true)]
        public string ExpandAltText
        {
            // "[Default]" is the value returned when nothing has been set. IsEmpty compares
            // against this same marker.
            get { return GetValue(SplitterButton.ExpandAltTextID, "[Default]"); }
            set { SetValue(SplitterButton.ExpandAltTextID, value); }
        }

        [LocalizedDescription("LD_SplitterButton_P_CollapseAltText")]
        [DefaultValue("[Default]")]
        [NotifyParentProperty(true)]
        public string CollapseAltText
        {
            get { return GetValue(SplitterButton.CollapseAltTextID, "[Default]"); }
            set { SetValue(SplitterButton.CollapseAltTextID, value); }
        }

        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SplitterButton_P_ExpandImageUrl")]
        public string ExpandImageUrl
        {
            get { return GetValue(SplitterButton.ExpandImageUrlID, string.Empty); }
            set { SetValue(SplitterButton.ExpandImageUrlID, value); }
        }

        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SplitterButton_P_ExpandImageHoverUrl")]
        public string ExpandImageHoverUrl
        {
            get { return GetValue(SplitterButton.ExpandImageHoverUrlID, string.Empty); }
            set { SetValue(SplitterButton.ExpandImageHoverUrlID, value); }
        }

        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SplitterButton_P_CollapseImageUrl")]
        public string CollapseImageUrl
        {
            get { return GetValue(SplitterButton.CollapseImageUrlID, string.Empty); }
            set { SetValue(SplitterButton.CollapseImageUrlID, value); }
        }

        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SplitterButton_P_CollapseImageHoverUrl")]
        public string CollapseImageHoverUrl
        {
            get { return GetValue(SplitterButton.CollapseImageHoverUrlID, string.Empty); }
            set { SetValue(SplitterButton.CollapseImageHoverUrlID, value); }
        }


        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // When IsDataPossible is false, the button reports itself empty without reading
                // any stored values.
                if (false == IsDataPossible)
                    return true;

                // The button is empty only when both alt texts still equal "[Default]" and all
                // four image URLs are empty. Setting any one of them makes it non-empty.
                return ExpandAltText.Equals("[Default]") &&
                       ExpandImageUrl.Length == 0 &&
                       CollapseAltText.Equals("[Default]") &&
                       ExpandImageHoverUrl.Length == 0 &&
                       CollapseImageUrl.Length == 0 &&
                       CollapseImageHoverUrl.Length == 0;
            }
        }

		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </summary>
		public override string ToString( )
		{
			if( this.IsEmpty )
				return string.Empty;

			// The localized has-data text is used when it is non-empty. Otherwise the literal
			// "(Has Data)" is returned.
			string s = SR.GetString("LD_HasData" );
			if( s != null && s.Length > 0 ) 
				return s; 
			 
			return "(Has Data)";
		}
	}
}
