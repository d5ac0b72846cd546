namespace Infragistics.Web.UI.GridControls
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;
    using Infragistics.Web.UI.Framework;
    /// <summary>
    /// ImageButton for GridBehaviors
    /// </summary>
    public class GridBehaviorsImageButton : ImageButton, IStateManager
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance of the <see cref="GridBehaviorsImageButton"/> class
        /// </summary>
        /// <param name="runbot">The RunBot instance for the control</param>
        /// <param name="markerName">The name of the button</param>
        /// <param name="defaultAltText">The AltText (tooltip) for the button</param>
        public GridBehaviorsImageButton( RunBot runbot, string markerName, string defaultAltText )
            : base( runbot, markerName, defaultAltText ) { }
        #endregion //Constructor

        #region ImageUrl
        /// <summary>
        /// Gets/Sets the url to an image to be shown as the background of the button.
        /// </summary>
        [ UrlProperty ]
        [ Editor( "Infragistics.Web.UI.Design.GridBehaviorImageBtnUrlEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ) ]
        public override string ImageUrl
        {
            // These URL overrides only pass through to the base. They exist to carry the designer
            // editor and UrlProperty attributes.
            get
            {
                return base.ImageUrl;
            }
            set
            {
                base.ImageUrl = value;
            }
        }
        #endregion //ImageUrl

        #region HoverImageUrl

        /// <summary>
        /// Gets/Sets the url to an image to be shown when the hover effect is activated on this button.
        /// </summary>
        [ Editor( "Infragistics.Web.UI.Design.GridBehaviorImageBtnUrlEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ) ]
        [ UrlProperty ]
        public override string HoverImageUrl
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
        #endregion //HoverImageUrl

        #region PressedImageUrl

        /// <summary>
        /// Gets/Sets the url to an image to be shown when the button is currently pressed.
        /// </summary>
        [ Editor( "Infragistics.Web.UI.Design.GridBehaviorImageBtnUrlEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ) ]
        [ UrlProperty ]
        public override string PressedImageUrl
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
        #endregion //PressedImageUrl

        #region Visible
        /// <summary>
        /// Hide the Visible property from the Designer because visibility of these buttons that are part of the default look 
        /// is determine by another property
        /// </summary>
        [ Browsable( false ) ]
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        public override bool Visible
        {
            // This is a pass-through. It is overridden only to hide Visible from the property grid
            // and IntelliSense, because another setting governs these buttons.
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        #endregion //Visible

        #region ToolTip

        /// <summary>
        /// Gets/Sets the AltText for this button which is the text that is shown when no images are loaded.
        /// </summary>
        /// <value>A valid System.String value.</value>
        [ Browsable( false ) ]
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        [ System.ComponentModel.DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public override string ToolTip
        {
            // It is hidden and not serialized by the designer because Render overwrites ToolTip
            // with the alt text anyway. A value set here never reaches the output.
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }
        #endregion //ToolTip

        #region Render
        /// <summary>
        /// Custom override to swap out the <see cref="Infragistics.Web.UI.Framework.ImageButton.ToolTip"/> with the deprecated property, <see cref="Infragistics.Web.UI.Framework.ImageButton.AltText"/>.
        /// </summary>
        /// <param name="writer">The control's output stream.</param>
        public override void Render( HtmlTextWriter writer )
        {
            // This must run before base.Render so the tooltip the base writes is the alt text. The
            // assignment stays on the object after rendering, so any earlier ToolTip value is
            // lost.
            ToolTip = GetRenderAltText();
            base.Render( writer );
        }
        #endregion //Render

        #region WriteClientProperties
        /// <summary>
        /// Writes the client properties of the button, adding the alt text of the deprecated property, <see cref="Infragistics.Web.UI.Framework.ImageButton.AltText"/>.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The base properties go first. The alt text is then added as a client-only entry
            // rather than as a stored property, so it is recomputed on every save.
            base.SaveClientProperties();
            WriteClientOnlyProperty( "altTxt", GetRenderAltText() );
        }
        #endregion //WriteClientProperties
    }
}
