using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Design;

using Infragistics.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Util;
using Infragistics.Web.UI.GridControls;
using Infragistics.Shared;


namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// The DialogButton class extends the State ImageButton with default alt text for the Dialog.
    /// </summary>
    public class DialogButton : Infragistics.Web.UI.Framework.ImageButton
    {

        /// <summary>
        /// Initializes an instance of the DialogButton class.
        /// </summary>
        /// <param name="name">The name of the button.</param>
        /// <param name="defaultAltText">The defaultString for this button.</param>
        public DialogButton(RunBot runBot, string name, string defaultAltText) : base(runBot, name, defaultAltText)
        {
        }


        public override void Render( HtmlTextWriter writer )
        {
            // Centers the image vertically against the surrounding title-bar text.
            writer.AddAttribute( HtmlTextWriterAttribute.Align, "middle" );
            base.Render( writer );
        }


        protected override void SaveClientOnlyProperties()
        {
            base.SaveClientOnlyProperties();

            // Sends the resolved alt text to the client under key "a", so the client has the
            // default text even when no alt text was set.
            WriteClientOnlyProperty( "a", GetRenderAltText() );		
        }

    };


    /// <summary>
    /// The RestoreDialogButton is a DialogButton with additional properties and behaviors.
    /// </summary>
    public class RestoreDialogButton : DialogButton
    {
        /// <summary>
        /// Client-side keys for the restore state; they must not clash with the base button's keys,
        /// such as "a" and "v".
        /// </summary>
        protected const string RestoreImageUrlID = "r";
        protected const string RestoreImageHoverUrlID = "rh";
        protected const string RestoreImagePressedUrlID = "rp";
        protected const string RestoreAltTextID = "ra";

        string _defaultImageName;
        string _defaultHoverName;
        string _defaultPressedName;
        string _defaultRestoreAltText;

        /// <summary>
        /// Set by Render(writer, bool) before each render and read by the state, alt text and image
        /// lookups during that render.
        /// </summary>
        bool isRestore;


        /// <summary>
        /// Initializes a new instance of the RestoreDialogButton class.
        /// </summary>
        /// <param name="mkrName">The name of this button.</param>
        /// <param name="defaultAltText">The default name for this button.</param>
        /// <param name="defaultRestoreAltText">The default restore alt text.</param>
        public RestoreDialogButton(RunBot runbot, string mkrName, string defaultAltText, string defaultRestoreAltText) : base(runbot, mkrName, defaultAltText)
        {
            this._defaultRestoreAltText = defaultRestoreAltText;
            this.isRestore = false;
        }


        /// <summary>
        /// The AltText used for the restore image.  If blank, the default AltText for the restore image will be used.  If null,
        /// the Framework default alt text will be used.  If not blank or null, the Framework will use the value as the alt text.
        /// </summary>
        [NotifyParentProperty( true )]
        [DefaultValue( "[Default]" )]
        [LocalizedDescription( "LD_DialogButton_P_RestoreAltText" )]
        public virtual string RestoreAltText
        {
            // The "[Default]" marker means the restore alt text given to the constructor is used.
            get { return GetValue( RestoreAltTextID, DEFAULTALTTEXT ); }
            set { SetValue( RestoreAltTextID, value ); }
        }


        /// <summary>
        /// The path to the desired image in the default state.  If this property is set to be empty the 
        /// image button will render as plain text..
        /// </summary>
        [NotifyParentProperty( true )]
        [DefaultValue( "" )]
        [LocalizedDescription( "LD_DialogButton_P_RestoreImageUrl" )]
        public virtual string RestoreImageUrl
        {
            get { return GetValue( RestoreImageUrlID, string.Empty ); }
            set { SetValue( RestoreImageUrlID, value ); }
        }


        /// <summary>
        /// The path to the image to be rendering when the mouse is over the top of the image.
        /// </summary>
        [NotifyParentProperty( true )]
        [DefaultValue( "" )]
        [LocalizedDescription( "LD_DialogButton_P_RestoreImageHoverUrl" )]
        public virtual string RestoreImageHoverUrl
        {
            get { return GetValue( RestoreImageHoverUrlID, string.Empty ); }
            set { SetValue( RestoreImageHoverUrlID, value ); }
        }


        /// <summary>
        /// The path to the image to be rendering when the left mouse button is depressed.
        /// </summary>
        [NotifyParentProperty( true )]
        [DefaultValue( "" )]
        [LocalizedDescription( "LD_DialogButton_P_RestoreImageMouseDownUrl" )]
        public virtual string RestoreImagePressedUrl
        {
            get { return GetValue( RestoreImagePressedUrlID, string.Empty ); }
            set { SetValue( RestoreImagePressedUrlID, value ); }
        }


        /// <summary>
        /// The visibility of the button.  When not visible the tag will not be rendered.
        /// </summary>
        [NotifyParentProperty( true )]
        [DefaultValue( false )]
        [LocalizedDescription( "LD_DialogButton_P_Visible" )]
        public override bool Visible
        {
            get
            {
                // Visibility is kept in the button's own state under "v" and defaults to hidden,
                // matching ResolveVisibleDefault.
                return ( GetValue( "v", false ) );
            }
            set
            {
                SetValue( "v", value );
            }
        }


        public override bool IsEmpty
        {
            get
            {
                // The button counts as empty only when the base button is empty and every restore
                // value is still at its default, so restore values alone are enough to keep it
                // from being empty.
                return base.IsEmpty && DEFAULTALTTEXT.Equals(this.RestoreAltText ) && 
                    this.RestoreImageUrl.Length == 0 && this.RestoreImageHoverUrl.Length == 0 && 
                    this.RestoreImagePressedUrl.Length == 0;
            }
        }


        protected override void SaveClientOnlyProperties()
        {
            // All three restore images are always sent to the client so it can switch into and out
            // of the restore state without another round trip.
            base.SaveClientOnlyProperties();

	        // Save the state of the restore image, hover image, and down image
            WriteClientOnlyProperty( RestoreAltTextID, GetRenderAltText( true ) );
            WriteClientOnlyProperty( RestoreImageUrlID, ResolveImageUrl( this.RestoreImageUrl, this._defaultImageName ) );
            WriteClientOnlyProperty( RestoreImagePressedUrlID, ResolveImageUrl( this.RestoreImagePressedUrl, this._defaultPressedName ) );
            WriteClientOnlyProperty( RestoreImageHoverUrlID, ResolveImageUrl( this.RestoreImageHoverUrl, this._defaultHoverName ) );
        }


        protected override bool ResolveVisibleDefault()
        {
            return false;
        }


        /// <summary>
        /// "r" marks the restore state; otherwise the base button reports its normal state.
        /// </summary>
        protected override string GetCurrentState()
        {
            if (this.isRestore)
            {
                return "r";
            }
            else
            {
                return base.GetCurrentState();
            }
        }


        protected override string GetRenderAltText()
        {
            // Follows the state of the current render, so the alt text matches the image being
            // shown.
            return GetRenderAltText( isRestore );
        }


		/// <summary>
        /// Retrieves the AltText that will be rendered for the 
        /// current state of the button.  If the restore AltText is "[Default]",
        /// the default restore alt text is returned.
        /// </summary>
        public string GetRenderAltText( bool restore )
		{
            if( restore )
            {
                if( DEFAULTALTTEXT.Equals( this.RestoreAltText ) )
                {
                    return this._defaultRestoreAltText;
                }
                else
                {
                    return this.RestoreAltText;
                }
            }
            else
            {
	            return base.GetRenderAltText();
            }
        }



        protected override string GetRenderImageUrl()
        {
            if (this.isRestore)
            {
                return ResolveImageUrl(RestoreImageUrl, this._defaultImageName );
            }
            else
            {
                return base.GetRenderImageUrl();
            }
        }


        /// <summary>
        /// Fallback image names, used when the matching restore address is empty. Call this before
        /// rendering or saving state; until then the fallbacks are null.
        /// </summary>
        public void SetupRestoreDefaultImages(string imageName, string hoverName, string pressedName)
        {
            this._defaultHoverName = hoverName;
            this._defaultImageName = imageName;
            this._defaultPressedName = pressedName;
        }


        /// <summary>
        /// The plain overload always renders the normal state and clears any restore flag left from
        /// an earlier render.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public override void Render( HtmlTextWriter writer )
        {
            this.Render( writer, false );
        }


        /// <summary>
        /// Renders the button as normal, or as a restored button based on the second parameter.
        /// </summary>
        /// <param name="isRestore"></param>
        public virtual void Render( HtmlTextWriter writer, bool isRestore )
        {
            // The flag must be set before the base render, because the base render calls back into
            // GetCurrentState, GetRenderImageUrl and GetRenderAltText.
            this.isRestore = isRestore;
            base.Render( writer );
        }
    };
}
