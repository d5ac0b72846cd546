#region Using directives

using System.ComponentModel;

#endregion // Using directives


namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Defines the auto postback (callback) behavior for certain actions in the object.
	/// </summary>
	public class TextEditorAutoPostBackFlags : Infragistics.Web.UI.Framework.ObjectBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="trackViewState"></param>
		public TextEditorAutoPostBackFlags ( bool trackViewState )
		: base( trackViewState )
		{ }

		/// <summary>
		/// Each property is stored in page state under a one-letter key, so keys must stay unique
		/// within this object and must not change once pages may hold saved state.
		/// </summary>
		private const string ValueChangedID = "A";
		private const string EnterKeyDownID = "B";
		private const string CustomButtonClickID = "C";

		/// <summary>
		/// Specifies the postback behavior when the value of the editor changes.
		/// </summary>
		[ DefaultValue( AutoPostBackFlag.Off ) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_TextEditorAutoPostBackFlags_ValueChanged") ]
		public AutoPostBackFlag ValueChanged
		{
			get
			{
				// The enum is kept as an int; an unset key reads back as Off, which matches the
				// DefaultValue attribute.
				return (AutoPostBackFlag)this.GetValue( ValueChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( ValueChangedID, (int) value );               
			}
		}        

		/// <summary>
		/// Specifies the postback behavior when the Enter key is pressed.
		/// </summary>
		[ DefaultValue( AutoPostBackFlag.Off ) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_TextEditorAutoPostBackFlags_EnterKey") ]
		public AutoPostBackFlag EnterKeyDown
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( EnterKeyDownID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( EnterKeyDownID, (int) value );
			}
		}

		/// <summary>
		/// Specifies the postback behavior when the custom button is clicked.
		/// </summary>
		[ DefaultValue( AutoPostBackFlag.Off ) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_TextEditorAutoPostBackFlags_CustomButton") ]
		public AutoPostBackFlag CustomButtonClick
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( CustomButtonClickID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( CustomButtonClickID, (int) value );
			}
		}

		#region Base Class Overrides

		/// <summary>Returns true if the object contains no data.</summary>
		public override bool IsEmpty
		{
			get
			{
				// Empty means all three flags are Off, where Off is taken to be the zero enum
				// value.
				return (int)this.ValueChanged == 0 &&
						(int)this.EnterKeyDown == 0 &&
						this.CustomButtonClick == AutoPostBackFlag.Off;
			}
		}

		/// <summary>Returns the string representation of the object.</summary>
		public override string ToString()
		{
			// An object left at its defaults shows as blank text; any change shows a fixed
			// localized "has data" string instead of the values.
			if ( this.IsEmpty )
				return string.Empty;

			return SR.GetString("LD_HasData");
		}

		#endregion //Base Class Overrides
	}
}
