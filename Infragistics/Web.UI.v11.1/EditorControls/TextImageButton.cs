#region Using

using System;
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using Infragistics.Web.UI.Framework;

#endregion //Using

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>   
	/// <p class="body">Class to define and encapsulate stateful attributes for an image button of the UltraWebEditor</p>
	/// </summary>
	public class TextImageButton : Infragistics.Web.UI.Framework.DisabledImageButton
	{
		internal TextImageButton( bool trackViewState )
			: base( trackViewState )
		{
		}

		/// <summary>
		/// "A2" must not clash with any key already used by DisabledImageButton.
		/// </summary>
		private const string TextID       = "A2";

		/// <summary>
		/// Gets/Sets text associated with the button
		/// </summary>
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_TextEditor_SpinButton_Text") ]
		public string Text
		{
			get
			{
				return this.GetValue( TextID, string.Empty );
			}
			set
			{
				this.SetValue( TextID, value );
			}
		}

		/// <summary>   
		/// Gets or sets whether the button is visible. This property is hidden from the designer
		/// and from IntelliSense.
		/// </summary>
		[ Browsable( false ) ]
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			// This override only hides the property from the designer and IntelliSense; getting
			// and setting behave as in the base class.
			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Indicates whether the Object has been modified from it's 
		/// default settings. Returns true if the Object is empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// If no data is possible the button counts as empty, and neither the base state
				// nor Text is examined.
				if ( !this.IsDataPossible ) return true;
				return base.IsEmpty && this.Text.Length == 0;
			}
		}
	}
}
