namespace Infragistics.WebUI.UltraWebNavigator
{
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;	
    using Infragistics.WebUI.WebControls;

	/// <summary>
	/// Provides a object used to size and position the UltraWebSpacer elements
	/// for the InitalChildBreakWidth and ChildSpacing properties of the
	/// Levels.RightNodeSpaceImage and Override.RightNodeSpaceImage properties of the 
	/// UltraWebNavigator control.
	/// </summary>
    public class SpacerImage : SimpleImage
	{
		/// <summary>
		/// Initializes a new SpacerImage object.
		/// </summary>
		public SpacerImage() {}
		internal SpacerImage( IProvideImageDirectoryResolution imageUrlResolutionProvider ) : base( imageUrlResolutionProvider ) {}
        internal SpacerImage( IProvideImageDirectoryResolution imageUrlResolutionProvider, bool isTrackingViewState ) : base( imageUrlResolutionProvider, isTrackingViewState ) {}
		
		/// <summary>
		/// Returns or sets the the width of the spacer image.  Tree initalizes it to 25 pixels.
		/// </summary>
		[
        LocalizedDescription("LD_XPSpacerWidth"),
		DefaultValue(typeof(Unit), "25px"),
		NotifyParentProperty( true )
		]
		public virtual Unit Width
        {   
            get 
            {  
                // A missing "width" entry, or a stored value that is not a Unit, reads back as the
                // 25 pixel default, so Width never returns null.
                object width = ViewState["width"];
                if  ( ! (width is Unit))
                    return defaultWidth;
                return (Unit) width; 
            }
			set 
			{ 
				ViewState["width"] = value; 
			}
        }
		/// <summary>
		/// Returns true if the Width property differs from its default value.
		/// </summary>
		/// <returns></returns>
		[
		EditorBrowsable( EditorBrowsableState.Never ),
		Browsable( false )
		]
		protected virtual bool ShouldSerializeWidth()
		{
			// This compares values, not key presence, so a Width explicitly set to 25px still
			// counts as unchanged and is not serialized.
			return this.Width != defaultWidth;
		}
		#region ShouldSerialize, IsEmpty, Reset

		/// <summary>
		/// Returns boolean value indication whether any of the properties values have been changed from
		/// their default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override bool ShouldSerialize()
		{
			// The spacer needs serializing when either the inherited image properties or the width
			// differ from their defaults.
			return base.ShouldSerialize() || this.ShouldSerializeWidth();
		}

		/// <summary>
		/// Indicates whether the values of this instance are equivalent to their default values.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override bool IsEmpty()
		{
			// This is the inverse of ShouldSerialize: empty only when the base is empty and the
			// width is still 25 pixels.
			return base.IsEmpty() && !this.ShouldSerializeWidth();
		}

		/// <summary>
		/// Returns all the the properties within this instance to their default states.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void Reset()
		{
			base.Reset();
			// Reset stores the default in ViewState instead of removing the key; the getter
			// returns 25 pixels either way.
			this.Width = defaultWidth;
		}
		#endregion ShouldSerialize, IsEmpty, Reset

		#region Render

		/// <summary>
		/// Invoked to add the width of the spacer image as a style attribute to the rendered element.
		/// </summary>
		/// <param name="writer"></param>
		protected override void OnRenderAdditionalProperties( HtmlTextWriter writer )
		{
			base.OnRenderAdditionalProperties ( writer );

			// An empty Unit emits no width style, which leaves sizing to the browser;
			// Unit.Pixel(25) renders as "width:25px".
			Unit width = this.Width;
			if ( ! width.IsEmpty )
				writer.AddStyleAttribute( "width", this.Width.ToString() );
		}
		#endregion Render

		/// <summary>
		/// The Width getter, ShouldSerializeWidth and Reset all use this shared default; keep it
		/// equal to the DefaultValue attribute "25px".
		/// </summary>
		private static readonly Unit defaultWidth = Unit.Pixel( 25 );
    }
}
