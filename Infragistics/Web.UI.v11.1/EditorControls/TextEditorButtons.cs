#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing.Design;

using Infragistics.Web.UI.Framework;

using System.Web.UI;

using System.Web.UI.WebControls;

#endregion //Using Directives

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Object defining spin button properties
	/// </summary>
	/// <p class="innerTitleCell">Thread safety:</p> 
	/// Instances of this type are not safe for multi-threaded operations
	/// <p class="body">
	/// </p>
	public class TextEditorButtons : Infragistics.Web.UI.Framework.ObjectBase
	{
		#region Constructors
		/// <summary>
		/// The owner may be null; ResetCustomButtonDisplay checks for it before notifying the
		/// designer.
		/// </summary>
		internal TextEditorButtons( WebTextEditor owner, bool trackViewState )
			: base( trackViewState )
		{
			// Store the owner TextEditorButtons
			this.owner = owner;
		}
		#endregion
		#region Button Properties

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonCssClass
		{
			get
			{
				return this.GetValue( ButtonCssClassID, string.Empty );
			}
			set
			{
				// The CSS class value passes through WebTextEditor.ValidateCss before it is
				// stored, so what is read back can differ from what was assigned.
				this.SetValue( ButtonCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonFocusCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonFocusCssClass
		{
			get
			{
				return this.GetValue( ButtonFocusCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( ButtonFocusCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonHoverCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonHoverCssClass
		{
			get
			{
				return this.GetValue( ButtonHoverCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( ButtonHoverCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonPressedCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonPressedCssClass
		{
			get
			{
				return this.GetValue( ButtonPressedCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( ButtonPressedCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonDisabledCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonDisabledCssClass
		{
			get
			{
				return this.GetValue( ButtonDisabledCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( ButtonDisabledCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonSizeCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonSizeCssClass
		{
			get
			{
				return this.GetValue( ButtonSizeCssClassID, string.Empty );
			}
			set
			{
				// This setter stores the value as given, without ValidateCss.
				this.SetValue( ButtonSizeCssClassID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_InnerCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string InnerCssClass
		{
			get
			{
				return this.GetValue( InnerCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( InnerCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_InnerFocusCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string InnerFocusCssClass
		{
			get
			{
				return this.GetValue( InnerFocusCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( InnerFocusCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_InnerHoverCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string InnerHoverCssClass
		{
			get
			{
				return this.GetValue( InnerHoverCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( InnerHoverCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonImgCssClass") ]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ButtonImgCssClass
		{
			get
			{
				return this.GetValue( ButtonImgCssClassID, string.Empty );
			}
			set
			{
				this.SetValue( ButtonImgCssClassID, Infragistics.Web.UI.EditorControls.WebTextEditor.ValidateCss( value ) );
			}
		}

		/// <summary>
		/// Items are separated by '|'; an item that itself holds a pipe is stored with "&amp;pipe;"
		/// in its place. Use the ListValue methods below to keep that encoding, for example
		/// "a|b&amp;pipe;c" holds the two items "a" and "b|c".
		/// </summary>
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_ListOfValues") ]
		[ Editor( "Infragistics.Web.UI.Design.StringListWithPipesUITypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof( UITypeEditor ) ) ]
		public string ListOfValues
		{
			get
			{
				return this.GetValue( ListOfValuesID, string.Empty );
			}
			set
			{
				this.SetValue( ListOfValuesID, value );
			}
		}

		/// <summary>
		/// Default is "Ctrl+UpArrow,Ctrl+DownArrow,Ctrl+Space", a comma-separated list of key
		/// combinations.
		/// </summary>
		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_CustomButtonHotKeys") ]
		[ DefaultValue( DefCustomButtonHotKeys ) ]
		[ NotifyParentProperty( true ) ]
		public string CustomButtonHotKeys
		{
			get
			{
				return this.GetValue( CustomButtonHotKeysID, DefCustomButtonHotKeys );
			}
			set
			{
				this.SetValue( CustomButtonHotKeysID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinButtonsDisplay") ]
		[ DefaultValue( ButtonDisplay.None ) ]
		[ NotifyParentProperty( true ) ]
		public ButtonDisplay SpinButtonsDisplay
		{
			get
			{
				return (ButtonDisplay)this.GetValue( SpinButtonsDisplayID, (int)ButtonDisplay.None );
			}
			set
			{
				this.SetValue( SpinButtonsDisplayID, (int) value );
			}
		}

		/// <summary>
		/// Specifies whether the custom button is visible always, on mouse over or never.
		/// </summary>
		/// <value>By default custom button is not visible.</value>
		/// <remarks>
		/// <para class="body">
		/// You can use this property to turn the visibility of the custom button to always visible, on mouse over only or never. If for some reasons
		/// you have to hide or show the custom button dynamically, you should set the <b><see cref="TextImageButton.Visible"/></b> property
		/// of the custom button itself. 
		/// </para>
		/// </remarks>
		[ NotifyParentProperty( true )]
		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_CustomButtonDisplay")]
		public ButtonDisplay CustomButtonDisplay
		{
			// This property has no DefaultValue attribute because its default,
			// DefaultCustomButtonDisplay, is set at run time. The ShouldSerialize and Reset
			// methods below stand in for that attribute.
			get
			{
				return (ButtonDisplay)this.GetValue( CustomButtonDisplayID, 
					(int)this.DefaultCustomButtonDisplay );
			}
			set
			{
				this.SetValue( CustomButtonDisplayID, (int) value );
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeCustomButtonDisplay()
		{
			return this.CustomButtonDisplay != this.DefaultCustomButtonDisplay;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetCustomButtonDisplay()
		{
			this.CustomButtonDisplay = this.DefaultCustomButtonDisplay;

			// The designer is notified only when an owner was given.
			if ( null != this.owner )
				WebTextEditor.UpdateDesigner( this.owner, "Buttons" );
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinDelay") ]
		[ DefaultValue( DefSpinDelay ) ]
		[ NotifyParentProperty( true ) ]
		public int SpinDelay
		{
			get
			{
				return this.GetValue( SpinDelayID, DefSpinDelay );
			}
			set
			{
				this.SetValue( SpinDelayID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_SpeedUpRate") ]
		[ DefaultValue( 3 ) ]
		[ NotifyParentProperty( true ) ]
		public int SpeedUpRate
		{
			get
			{
				return this.GetValue( SpeedUpRateID, 3 );
			}
			set
			{
				// Values are clamped into -3..6 rather than rejected, for example 10 is stored as
				// 6 and -5 as -3.
				if ( value < -3 )
					value = -3;
				if ( value > 6 )
					value = 6;

				this.SetValue( SpeedUpRateID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinOnArrowKeys") ]
		[ DefaultValue( true ) ]
		[ NotifyParentProperty( true ) ]
		public bool SpinOnArrowKeys
		{
			get
			{
				return this.GetValue( SpinOnArrowKeysID, true );
			}
			set
			{
				this.SetValue( SpinOnArrowKeysID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinOnReadOnly") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool SpinOnReadOnly
		{
			get
			{
				return this.GetValue( SpinOnReadOnlyID, false );
			}
			set
			{
				this.SetValue( SpinOnReadOnlyID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_EnsureFocus") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool EnsureFocus
		{
			get
			{
				return this.GetValue( EnsureFocusID, false );
			}
			set
			{
				this.SetValue( EnsureFocusID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_InlineRendering") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool InlineRendering
		{
			get
			{
				return this.GetValue( InlineRenderingID, false );
			}
			set
			{
				this.SetValue( InlineRenderingID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinWrap") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool SpinWrap
		{
			get
			{
				return this.GetValue( SpinWrapID, false );
			}
			set
			{
				this.SetValue( SpinWrapID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_CellSpacing") ]
		[ DefaultValue( 0 ) ]
		[ NotifyParentProperty( true ) ]
		public int CellSpacing
		{
			get
			{
				return this.GetValue( CellSpacingID, 0 );
			}
			set
			{
				this.SetValue( CellSpacingID, value );
			}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_UpperSpinButton") ]
		[ NotifyParentProperty( true ) ]
		// Make the properties expandable.
		//
		[ TypeConverter( typeof( ExpandableObjectConverter ) )
        , PersistenceMode( PersistenceMode.InnerProperty ) 
        , DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public TextImageButton UpperSpinButton
		{
			get
			{
				// The button is created on first access and follows this object's current tracking
				// state, so the getter never returns null.
				if ( null == this._upperSpinButton )
					this._upperSpinButton = new TextImageButton( IsTrackingViewState );

				return this._upperSpinButton;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected bool ShouldSerializeUpperSpinButton()
		{
			// The field is tested directly rather than through the getter, so checking does not
			// create a button.
			return null != this._upperSpinButton && !this._upperSpinButton.IsEmpty;
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public void ResetUpperSpinButton()
		{
				// Reset is called only when the button exists and has data, so resetting never
				// creates a button.
				if(ShouldSerializeUpperSpinButton())
				{
					this.UpperSpinButton.Reset();
				}
		}

		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_LowerSpinButton") ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		[ NotifyParentProperty( true ) ]
		// Make the properties expandable.
		//
		[ TypeConverter( typeof( ExpandableObjectConverter ) )
        , PersistenceMode( PersistenceMode.InnerProperty ) ]
		public TextImageButton LowerSpinButton
		{
			get
			{
				if ( null == this._lowerSpinButton )
					this._lowerSpinButton = new TextImageButton( IsTrackingViewState );

				return this._lowerSpinButton;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected bool ShouldSerializeLowerSpinButton()
		{
			return null != this._lowerSpinButton && !this._lowerSpinButton.IsEmpty;
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public void ResetLowerSpinButton()
		{
			if(ShouldSerializeLowerSpinButton())
			{
				this.LowerSpinButton.Reset();
			}
		}

		/// <summary>
		/// Specifies the appearance of the custom button.
		/// </summary>
		[ LocalizedDescription("LD_TextEditor_TextEditorButtons_CustomButton") ]
		[ NotifyParentProperty( true ) ]
		// Make the properties expandable.
		//
		[ TypeConverter( typeof( ExpandableObjectConverter ) )
		, PersistenceMode( PersistenceMode.InnerProperty ) 
	    , DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public Infragistics.Web.UI.EditorControls.TextImageButton CustomButton
		{
			get
			{
				// Instantiate the the STATE MANAGED TextImageButton
				if ( this._customButton == null )
					this._customButton = new TextImageButton( this.IsTrackingViewState );

				return this._customButton;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected bool ShouldSerializeCustomButton()
		{
			return null != this._customButton && !this._customButton.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCustomButton()
		{
			if(ShouldSerializeCustomButton())
			{
				this.CustomButton.Reset();
			}
		}
		#endregion Button Properties
		#region Methods

		#region ListOfValues Utilities
		/// <summary>
		/// Returns value stored at the specified index in the ListOfValues.
		/// Value returned has all the &amp;pipe; strings replaced with 
		/// pipe '|' characters.
		/// </summary>		
		public string GetListValueAtIndex( int index )
		{
			// Read once, because the property is reassigned at the end of the method.
			string listValue = this.ListOfValues;

			// If there is no list then return null
			//
			if ( listValue.Length == 0 )
				return null;

			// Get the list of values first.
			//
			string[] list = listValue.Split( '|' );

			// If the specified index is out of bounds then return null.
			//
			if ( index >= list.Length || index < 0 )
				return null;

			// Return the value at the specified index after replacing 
			// &pipe; with the pipe '|'
			//
		    return list[ index ].Replace( "&pipe;", "|" );
		}

		/// <summary>
		/// Sets value stored at the specified index in the ListOfValues.
		/// Value replaces the long standing value at the specified index.
		/// </summary>		
		/// <param name="index">Index of the value to change</param>
		/// <param name="value">New string value</param>
		/// <returns>true of success. false on failure.</returns>
		public bool SetListValueAtIndex( int index, string value )
		{
			string listValue = this.ListOfValues;

			// If there is no list then return false
			//
			if ( listValue.Length == 0 )
				return false;

			// Get the list of values first.
			//
			string[] list = listValue.Split( '|' );

			// If the specified index is out of bounds then return false.
			//
			if ( index >= list.Length || index < 0 )
				return false;

			// Replace all occurence of pipe '|' with &pipe;
			//
			list[ index ] = ( value ?? string.Empty ).Replace( "|", "&pipe;" );

			// Just generate the whole string and set it back.
			//
			bool hasData = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder( );
			for ( int i = 0; i < list.Length; i++ )
			{
				if ( hasData )
					sb.Append( '|' );

				hasData = true;

				sb.Append( list[ i ]);
			}

			this.ListOfValues = sb.ToString( );

			return true;
		}

		/// <summary>
		/// Inserts the specified value into the ListOfValues property.
		/// </summary>		
		/// <param name="index">Index - where in the string list the value is to be added.</param>
		/// <param name="value">Value - New string value to be added.</param>
		public void InsertListValueAtIndex( int index, string value )
		{
			// Replace all occurence of pipe '|' with &pipe; first
			//
			value = value.Replace( "|", "&pipe;" );

			string listValue = this.ListOfValues;

			// If there is no list then simply assign the specified value to the
			// ListOfValues.
			//
			if ( listValue.Length == 0 )
			{
				this.ListOfValues = value;
				return;
			}

			string[] list = listValue.Split( '|' );
			int length = list.Length;

			// If the index specified is out of bounds then append the value at the 
			// end.
			//
			if ( index < 0 )
			{
				index = length;	
			}

			// Output the ListOfValues, inserting the value before the item
			// at the insertion point.
			// 
			bool hasData = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder( );
			for ( int i = 0; i < length; i++ )
			{
				if ( hasData )
					sb.Append( '|' );

				// The value is written before the item at the insertion point, so inserting "x" at
				// 1 into "a|b" gives "a|x|b".
				if(i == index)
					sb.Append(value).Append('|');

				hasData = true;

				sb.Append( list[ i ]);
			}

			// Reached only when appending; hasData is true here because the list has at least one
			// item.
			if(index >= length)
			{
				if(hasData)
					sb.Append('|');

				sb.Append(value);
			}

			// Set the ListOfValues property.
			//
			this.ListOfValues = sb.ToString( );
		}

		/// <summary>
		/// Removes the value at the specified index from the ListOfValues property.
		/// </summary>		
		/// <param name="index">Index - where in the string list the value is to be removed.</param>
		/// <returns>true of success. false on failure.</returns>
		public bool RemoveListValueAtIndex( int index )
		{
			string listValue = this.ListOfValues;

			// If there is no list then return false.
			//
			if ( listValue.Length == 0 )
				return false;
            
			string[] list = listValue.Split( '|' );

			// If the specified index is out of bounds then return false.
			//
			if ( index >= list.Length || index < 0 )
				return false;

			bool hasData = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder( );
			// Removing the only item leaves ListOfValues empty, and an empty item cannot be told
			// apart from no list.
			for ( int i = 0; i < list.Length; i++ )
			{
				// Skip the item which is to be removed from the list.
				//
				if ( i != index )
				{
					if ( hasData )
						sb.Append( '|' );

					hasData = true;

					sb.Append( list[ i ]);
				}
			}

			// Set the ListOfValues property.
			//
			this.ListOfValues = sb.ToString( );
	
			return true;
		}

        /// <summary>
		/// Removes every occurence of the specfied value from the ListOfValues string.
        /// </summary>
		/// <param name="value"></param>
		/// <returns>Returns the number of value removed.</returns>
		public int RemoveListValue( string value )
		{
			string listValue = this.ListOfValues;

			// If there is no list then return 0.
			//
			if ( listValue.Length == 0 )
				return 0;
            
			string[] list = listValue.Split( '|' );

			// Replace all occurence of pipe '|' with &pipe;
			//
			value = value.Replace( "|", "&pipe;" );

			int numRemoved = 0;
			bool hasData = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder( );
			for ( int i = 0; i < list.Length; i++ )
			{
				// Skip the item which is to be removed from the list.
				//
				if ( list[i].Equals( value ) )
				{
					numRemoved++;
                    continue;
				}

				if ( hasData )
					sb.Append( '|' );

				hasData = true;

				sb.Append( list[ i ] );
			}

			// Set the ListOfValues property.
			// 
			if ( numRemoved > 0 )
				this.ListOfValues = sb.ToString( );
	
			return numRemoved;
		}
		#endregion //ListOfValues Utilities

		#region Base Class Overrides

		/// <summary>
		/// Returns the string representation of the current object.
		/// </summary>
		public override string ToString()
		{
			string baseToString = SR.GetString("LS_TextEditor_TextEditorButtons_ToString");
			
			// Fill in the spin and custom button display settings.
			//
			if ( -1 != baseToString.IndexOf( "{0}" ) && -1 != baseToString.IndexOf( "{1}" ))
				baseToString = String.Format( baseToString, 
					this.SpinButtonsDisplay.ToString( ),
					this.CustomButtonDisplay.ToString( ) );

			return baseToString;
		}

		/// <summary>
		/// Indicates whether the Object has been modified from its 
		/// default settings. Returns true if the Object is empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// The spin and custom buttons are checked before IsDataPossible.
				if ( this.ShouldSerializeUpperSpinButton() || this.ShouldSerializeLowerSpinButton() || this.ShouldSerializeCustomButton() )         
					return false;

				if ( !this.IsDataPossible )
					return true;

				// Each default here must match the matching getter and DefaultValue attribute, for
				// example SpinDelay 200 and SpeedUpRate 3.
				return this.SpinDelay == DefSpinDelay &&
					this.ButtonImgCssClass.Length == 0 &&
					this.SpeedUpRate == 3 &&
					this.SpinOnArrowKeys == true &&
					this.SpinOnReadOnly == false &&
					this.EnsureFocus == false &&
					this.SpinButtonsDisplay == ButtonDisplay.None &&
					this.InlineRendering == false &&
					this.SpinWrap == false &&	
					this.CellSpacing == 0 &&
					this.ButtonCssClass.Length == 0 &&
					this.ButtonHoverCssClass.Length == 0 &&
					this.ButtonPressedCssClass.Length == 0 &&
					this.ButtonDisabledCssClass.Length == 0 &&
					this.ButtonSizeCssClass.Length == 0 &&
					this.ButtonFocusCssClass.Length == 0 &&
					this.InnerCssClass.Length == 0 &&
					this.InnerHoverCssClass.Length == 0 &&
					this.InnerFocusCssClass.Length == 0 &&
					this.ListOfValues.Length == 0 &&
					this.CustomButtonDisplay == this.DefaultCustomButtonDisplay  &&
					this.CustomButtonHotKeys == DefCustomButtonHotKeys;
			}
		}

		/// <summary>
		/// Saves a user control's view-state information to an Object.
		/// </summary>
		protected override object SaveViewState() 
		{
			object baseState = base.SaveViewState( );

			// Layout is slot 0 base state and slots 1 to 3 for the upper spin, lower spin and
			// custom buttons. LoadViewState expects exactly this order and length.
			object[] viewState = new object[ 4 ];

			bool hasCustomStates = false;

			if( this._upperSpinButton != null )
			{
				viewState[ 1 ] = ( (IStateManager)this._upperSpinButton ).SaveViewState();
				if( viewState[ 1 ] != null )
					hasCustomStates = true;
			}
			if( this._lowerSpinButton != null )
			{
				viewState[ 2 ] = ( (IStateManager)this._lowerSpinButton ).SaveViewState( );
				if( viewState[ 2 ] != null )
					hasCustomStates = true;
			}
			if(null != this._customButton)
			{
				viewState[ 3 ] = ( (IStateManager)this._customButton).SaveViewState( );
				if( viewState[ 3 ] != null )
					hasCustomStates = true;
			}
			// When no child has state, only the base state is returned, with no array around it.
			// LoadViewState tells the two shapes apart by checking for an array of length 4.
			if( !hasCustomStates )
				return baseState;

			viewState[ 0 ] = baseState;

			return viewState;
		}

		/// <summary>
		/// Restores a user control's previously saved view state.
		/// </summary>
		/// <param name="savedState">An Object that represents the user control state 
		/// to be restored.</param>
		protected override void LoadViewState( object savedState )
		{
			if( savedState == null ) { return; }

			object baseState = savedState;
			object[] viewState = savedState as object[];
			// Anything other than a four-slot array is passed to the base as its own state.
			if( ( viewState != null ) && ( viewState.Length == 4) )
			{
				baseState = viewState[ 0 ];
				if( viewState[ 1 ] != null )
					( (IStateManager)this.UpperSpinButton ).LoadViewState( viewState[ 1 ] );
				if( viewState[ 2 ] != null )
					( (IStateManager)this.LowerSpinButton ).LoadViewState( viewState[ 2 ] );
				if( viewState[ 3 ] != null )
					( (IStateManager)this.CustomButton ).LoadViewState( viewState[ 3 ] );
			}
			if( baseState != null )
				base.LoadViewState( baseState );
		}

		/// <summary>
		/// Instructs the user control to track changes to its view state.
		/// </summary>
		protected override void TrackViewState() 
		{
			// Tracking goes through the getters, so all three child buttons are always created
			// here.
			base.TrackViewState();

			// Track view state on child properties
			( (IStateManager)this.UpperSpinButton ).TrackViewState( );
			( (IStateManager)this.LowerSpinButton ).TrackViewState( );
			( (IStateManager)this.CustomButton ).TrackViewState( );
		}
		#endregion //Base Class Overrides

		#endregion //Methods 
		#region Private Members

		private const string SpinButtonsDisplayID  = "A";
		private const string EnsureFocusID         = "B";
		private const string SpinOnArrowKeysID     = "D";
		private const string SpinDelayID           = "E";
		private const string SpeedUpRateID         = "F";
		private const string SpinOnReadOnlyID      = "G";
		private const string ButtonImgCssClassID   = "L";
		private const string InlineRenderingID     = "I";
		private const string ButtonCssClassID      = "J";
		private const string ButtonFocusCssClassID = "M";
		private const string ButtonHoverCssClassID = "N";
		private const string ButtonPressedCssClassID = "O";
		private const string ButtonDisabledCssClassID = "P";

		private const string SpinWrapID            = "Q";
		private const string CellSpacingID         = "R";
		private const string ListOfValuesID        = "S";
		private const string ButtonSizeCssClassID  = "T";
		private const string CustomButtonDisplayID = "U";
		private const string CustomButtonHotKeysID = "Y";

		private const string InnerCssClassID       = "V";
		private const string InnerFocusCssClassID  = "W";		
		private const string InnerHoverCssClassID  = "Z";

		/// <summary>
		/// Used as the SpinDelay default in its getter, its attribute and IsEmpty.
		/// </summary>
		private const int DefSpinDelay             = 200;
		private const string DefCustomButtonHotKeys= "Ctrl+UpArrow,Ctrl+DownArrow,Ctrl+Space";

		// We really need to support multiple spin buttons (as well as custom buttons).
		// maybe we'll need to introduce a button collection similar to what's on the
		// grid. For now having two separate button properties is sufficient.
		//
		private TextImageButton _upperSpinButton;
		private TextImageButton _lowerSpinButton;
		private TextImageButton _customButton;

		// Store the default CustomButtonDisplay based on the spin button display.
		//
		internal ButtonDisplay DefaultCustomButtonDisplay;
		
		// Store the owner TextEditorButtons
		//
		internal WebTextEditor owner;

		#endregion //Private Members
	}
}
