using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Globalization;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// WebDateTimeEditProvider has been obsolete.  Please use DateTimeEditorProvider instead.
    /// A Provider for WebDateTimeEdit in the WebDataGrid row editing.
    /// </summary>
    /// <remarks>
    /// <p class="body">
    /// This Provider has properties that allow you to configure the look and date range of the calendar.
    /// Custom behavior can be implemented if you handle the editor's client value change events.
    /// </p>
    /// </remarks>
    [System.Obsolete("This class is obsolete. Use the DateTimeEditorProvider instead.")]
    public class WebDateTimeEditProvider : WebDataInputProviderBase
	{
		/// <summary>
		/// Initializes a new instance of the WebDateTimeEditProvider class.
		/// </summary>
		/// <remarks>
		/// <p class="body">This constructor allows the default Provider ID to be used.</p>
		/// </remarks>
		public WebDateTimeEditProvider()
		{
			// just leave the ID to be the default editor ID
		}

		/// <summary>
		/// Initializes a new instance of the WebDateTimeEditProvider class.
		/// </summary>
		/// <param name="id">A unique identifier to use for the Provider.</param>
		/// <remarks>
		/// <p class="body">This constructor allows a specific Provider ID to be specified (e.g. when in a collection).</p>
		/// </remarks>
		public WebDateTimeEditProvider(string id)
		{
			// A null or empty id is ignored, so the default ID stays in place.
			if (null != id && id.Length > 0)
				this.ID = id;
		}

		#region WebDataInputProviderBase Overrides

		/// <summary>
		/// Returns a value indicating whether the given type can be edited. 
		/// </summary>
		/// <param name="t">The <see cref="System.Type"/> used to determine if the Provider can edit cells of this type.</param>
		/// <remarks>
		/// <p class="body">
		/// Derived Editor Types that support only a certain type should override this
		/// method to indicate whether they can edit a given type. This method is called
		/// repeatedly until a matching type is found.
		/// </p>
		/// <p class="body">
		/// A reference to the System.Reflection.MethodBase namespace will be required.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// 'Calling Editor Types can check for multiple types:
		/// Protected Overloads Overrides Function CanEditType(ByVal t As Type) As Boolean
		/// 	If (t.UnderlyingSystemType = GetType(System.DateTime)) Then
		/// 		Return True
		/// 
		/// 	ElseIf (t.UnderlyingSystemType = GetType(System.String)) Then
		/// 		Return True
		/// 
		/// 	Else
		/// 		Return False
		/// 	End If
		/// End Function 'IsTypeEditable
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// //Calling Editor Types can check for multiple types:
		/// protected override bool CanEditType( Type t )
		/// {
		/// 	if( t.UnderlyingSystemType == typeof( System.DateTime ) )
		/// 		return true;
		/// 	else if( t.UnderlyingSystemType == typeof( System.String ) )
		/// 		return true;
		/// 	else
		/// 		return false;
		/// } //IsTypeEditable
		/// </code>
		/// </remarks>
		protected override bool CanEditType( Type t )
		{
			string typeName = t.FullName;
			// The substring test on FullName also accepts nullable DateTime.
			if( typeName.Contains( "System.DateTime" ) )
				return true;

			return false;
		}

        /// <summary>
        /// Gets the Provider's editor name.
        /// </summary>
        public override string Name
		{
			get
			{
				// This editor name is how the base class picks the WebDataInput editor. It must
				// match the name that editor expects.
				return "WebDateTimeEdit";
			}
        }

        #endregion // WebDataInputProviderBase Overrides

        #region Properties

        #region Misc

        #region MaxValue

        /// <summary>
        /// Gets or sets the maximum date that the user can input.
        /// </summary>
        /// <value>
        /// Value as DateTime.
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// The default value is System.DateTime.MaxValue or December 31, 9999.
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( typeof( DateTime ), "")]
        [LocalizedDescription("LD_WDG_WDTEP_P_MaxValue")]
        public DateTime MaxValue
        {
            get
            {
                object pair = this.GetEditorProp( "MaxValue" );
                if( pair is DateTime )
                    return (DateTime)pair;

                // The fallback is MinValue here too, so an unset maximum reads as
                // DateTime.MinValue.
                return DateTime.MinValue;
            }
            set
            {
                this.SetEditorProp( value, "MaxValue" );
            }
        }
        #endregion //MaxValue

        #region MinValue

        /// <summary>
        /// Gets or sets the minimum date that the user can input.
        /// </summary>
        /// <value>
        /// Value as DateTime.
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// The default value is System.DateTime.MinValue or January 1, 1601.
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( typeof( DateTime ), "")]
        [LocalizedDescription("LD_WDG_WDTEP_P_MinValue")]
        public DateTime MinValue
        {
            get
            {
                object pair = this.GetEditorProp( "MinValue" );
                if( pair is DateTime )
                    return (DateTime)pair;

                return DateTime.MinValue;
            }
            set
            {
                this.SetEditorProp( value, "MinValue" );
            }
        }

        #endregion //MinValue

        #endregion Misc

        #region InputProperties

        #region DateMode

        /// <summary>
        /// Gets or sets the type of date that is being edited
        /// </summary>
        /// <value>
        /// <p class="body">
        /// Should be a <see cref="DateDataMode"/> value.
        /// </p>
        /// <p class="body">
        /// Default: Date
        /// </p>
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// Determines the format to display for the date value.
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( DateDataMode.Date )]
        [LocalizedDescription("LD_WDG_WDTEP_P_DataMode")]
        public DateDataMode DataMode
        {
            get
            {
                object pair = this.GetEditorProp( "DataMode" );
                // The value is unboxed through int, so the stored value must be the editor's own
                // enum type or an int. Names and values are assumed to line up with DateDataMode.
                if( pair != null )
                    return (DateDataMode)(int)pair;

                return DateDataMode.Date;
            }
            set
            {
                // The editor's own enum type is only known from a stored value. If nothing is
                // stored yet, the setter does nothing and the assignment is lost.
                object pair = this.GetEditorProp( "DataMode" );
                if( pair == null )
                    return;
                object prop;
                // The value is converted by name, from DateDataMode to the editor's enum type. A
                // member name that the editor's enum lacks makes Enum.Parse throw.
                prop = Enum.Parse( pair.GetType(), value.ToString() );
                this.SetEditorProp( prop as object, "DataMode" );
            }
        }

        #endregion // DataMode

        #region EditModeFormat

        /// <summary>
        /// Gets or sets a value that controls the display format of the date in edit mode.  
        /// </summary>
        /// <value>
        /// <p class="body">
        /// A format string identifying how to display the date.  Can be any combination of one or two letter date formats or the keyword DateTime.
        /// </p>
        /// </value>
        /// <remarks>
        /// <p class="label">
        /// Custom Format Codes 
        /// </p>
        /// <table class="keyword">
        /// <thead valign="bottom">
        /// <th valign="middle" width="10%">
        /// <p class="body" align="middle">
        ///<i>Character <br></br>
        /// class="note"</i>*</p>
        /// </th>
        /// <th valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// <i>Sample from 'June 1, 2004 8:43:59 PM'<br></br>
        /// </i>**</p>
        /// </th>
        /// <th valign="middle" colspan="2" width="60%">
        /// <p class="body">
        /// <i>Description</i>
        /// </p>
        /// </th>
        /// </thead>
        /// <tr valign="TOP">
        /// <td valign="middle" width="10%">
        /// <p class="body" align="middle">
        /// d<br></br>
        /// class="note"</p>
        /// </td>
        /// <td valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// 01
        /// </p>
        /// </td>
        /// <td valign="middle" colspan="2" width="60%">
        /// <p class="body">
        /// The day of the month.  This can be 1 or 2 digits.
        /// </p>
        /// </td>
        /// </tr>
        /// <tr valign="TOP">
        /// <td valign="middle" width="10%">
        /// <p class="body" align="middle">
        /// dd<br></br>
        /// class="note"</p>
        /// </td>
        /// <td valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// 01
        /// </p>
        /// </td>
        /// <td valign="middle" colspan="2" width="60%">
        /// <p class="body">The day of the month with a zero prepended for 1-digit days.</p>
        /// </td>
        /// </tr>
        /// <tr valign="TOP">
        /// <td valign="middle" width="10%">
        /// <p class="body" align="middle">
        /// yyy or yyyy<br></br>
        /// class="note"</p>
        /// </td>
        /// <td valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// 2004
        /// </p>
        /// </td>
        /// <td valign="middle" colspan="2" width="60%">
        /// <p class="body">The 4-digit year</p>
        /// </td>
        /// </tr>
        /// <tr valign="TOP">
        /// <td valign="middle" width="10%">
        /// <p class="body" align="middle">
        /// M or MM or MMM<br></br>
        /// class="note"</p>
        /// </td>
        /// <td valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// M = 6, MM = 06, MMM = June  
        /// </p>
        /// </td>
        /// <td valign="middle" colspan="2" width="60%">
        /// <p class="body">
        /// The month, based on the UltraWebSchedule.Months collection.  You can use from 
        /// one to three M's depending on the level of brevity you need for your date 
        /// display.
        /// </p>
        /// </td>
        /// </tr>
        /// <tr valign="TOP">
        /// <td valign="middle" width="10%">
        /// <p class="body" align="middle">
        /// yy<br></br>
        /// class="note"</p>
        /// </td>
        /// <td valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// 04
        /// </p>
        /// </td>
        /// <td valign="middle" colspan="2" width="60%">
        /// <p class="body">The 2-digit year</p>
        /// </td>
        /// </tr>
        /// <tr valign="TOP">
        /// <td valign="middle" width="10%">
        /// <p class="body" align="middle">
        /// DateTime<br></br>
        /// class="note"</p>
        /// </td>
        /// <td valign="middle" colspan="1" width="30%">
        /// <p class="body">
        /// 06/01/2004 12:29:59 PM
        /// </p>
        /// </td>
        /// <td valign="middle" colspan="2" width="60%">
        /// <p class="body">Full date and time display</p>
        /// </td>
        /// </tr>
        /// </table>
        /// <p class="body">
        /// <p class="note"> By default, the format will be month, day, year arranged to the regional settings of the machine.
        /// </p>
        /// <p class="body">
        /// <p class="note"> *careful with case sensitivity</p> 
        /// <p class="note">**date may be formatted differently depending on regional settings</p> 
        /// </p>
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( "d" )]
        [LocalizedDescription("LD_WDG_WDTEP_P_EditModeFormat")]
        public string EditModeFormat
        {
            get
            {
                object pair = this.GetEditorProp( "EditModeFormat" );
                if( pair is string )
                    return (string)pair;

                // If no string is stored, the format falls back to "d", the short date pattern,
                // which matches the DefaultValue attribute.
                return "d";
            }
            set
            {
                this.SetEditorProp( value, "EditModeFormat" );
            }
        }

        #endregion // EditModeFormat

        #region PromptChar

        /// <summary>
        /// Gets or sets the character used as a placeholder for unread spin button navigation.
        /// </summary>
        /// <value>
        /// Should be a valid 
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// The PromptChar is the character used as a placeholder for the editable segments of the mask of WebDateTimeEdit in edit mode.
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( '_' )]
        [LocalizedDescription("LD_WDG_WDTEP_P_PromptChar")]
        public char PromptChar
        {
            get
            {
                object pair = this.GetEditorProp( "PromptChar" );
                if( pair is char )
                    return (char)pair;

                return '_';
            }
            set
            {
                this.SetEditorProp( value, "PromptChar" );
            }
        }

        #endregion // PromptChar

        #region YearToFillCentury

        /// <summary>
        /// Gets or sets the value used to determine if a number input is in the 2000's or 1900's.
        /// </summary>
        /// <value>
        /// <p class="body">
        /// Should be a valid integer.
        /// </p>
        /// <p class="body">
        /// Default is 29.
        /// </p>
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// If the user inputs number that is less than the YearToFillCentury, then it is considered to be part of 
        /// the 2000's, otherwise it is considered to belong to the 1900's.
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( 29 )]
        [LocalizedDescription("LD_WDG_WDTEP_P_YearToFillCentury")]
        public int YearToFillCentury
        {
            get
            {
                object pair = this.GetEditorProp( "YearToFillCentury" );
                if( pair is int )
                    return (int)pair;

                // For example, with 29 an input of 28 means 2028 and an input of 30 means 1930.
                return 29; // 29 is the default
            }
            set
            {
                this.SetEditorProp( value, "YearToFillCentury" );
            }
        }

        #endregion // YearToFillCentury

        #region Culture

        /// <summary>
        /// Gets or sets the culture used to format dates and numbers.
        /// </summary>
        /// <value>
        /// A <see cref="CultureInfo"/> instance used to format numbers, currency and date/time.
        /// </value>
        [NotifyParentProperty( true )]
		[System.ComponentModel.Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.ComponentModel.CultureInfoConverter))]
        [LocalizedDescription("LD_WDG_WDTEP_P_Culture")]
        public CultureInfo Culture
        {
            get
            {
                object pair = this.GetEditorProp( "Culture" );
                if( pair is CultureInfo )
                    return (CultureInfo)pair;

                return null;
            }
            set
            {
                // A culture equal to the thread culture is stored as null, so the editor follows
                // the request's culture.
                if( null != value && value.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
                    value = null; // just use defaults

                this.SetEditorProp( value, "Culture" );
            }
        }

        /// <summary>
        /// Determines whether the Culture property should be serialized by a type converter.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected bool ShouldSerializeCulture()
        {
            CultureInfo culture = this.Culture;
            if( null == culture || culture.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
                return false;

            return true;
        }

        /// <summary>
        /// Clears culture setting and reverts it to System.Threading.Thread.CurrentThread.CurrentCulture
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetCulture()
        {
            this.SetEditorProp( null, "Culture" );
        }

        #endregion Culture

        #endregion InputProperties

        #region SpinButtonProperties

        #region Display

        /// <summary>
        /// Gets or sets a value indicating where the spin buttons appear.
        /// </summary>
        /// <value>
        /// Should be a <see cref="SpinButtonDisplay"/>
        /// </value>
        /// <remarks>
        /// Spin buttons should be on left or right of editor when calling web date chooser in the UltraWebGrid.
        /// When both sets of buttons are displayed, the operations are duplicated on each side.
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( SpinButtonDisplay.None )]
        [LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonDisplay")]
        public SpinButtonDisplay SpinButtonsDisplay
        {
            get
            {
                object pair = this.GetEditorProp( new string[] { "SpinButtons", "Display" } );
                // Like DataMode, this is unboxed through int. The editor's enum must share its
                // numeric values with SpinButtonDisplay.
                if( pair != null )
                    return (SpinButtonDisplay)(int)pair;

                return SpinButtonDisplay.None;
            }
            set
            {
                // If no stored value exists there is no target enum type, so the setter returns
                // without storing anything.
                object pair = this.GetEditorProp( new string[] { "SpinButtons", "Display" } );
                if( pair == null )
                    return;
                object prop;
                prop = Enum.Parse( pair.GetType(), value.ToString() );
                this.SetEditorProp( prop as object, new string[] { "SpinButtons", "Display" } );
            }
        }

        #endregion //ButtonDisplay

        #region SpinButtonsDelta

        /// <summary>
        /// Gets or sets the amount that Date is incremented or decremented when using the spin buttons to change the date.
        /// </summary>
        /// <value>
        /// Value as an Integer.
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// Default is 1. A value of 1 indicates that Date should increment by 
        /// the current segment being edited. Eg. If editing the Day segment, the date would be incremented by one day every time the 
        /// spin button is clicked. A value of 2 would cause the date to be incremented by two dates every time. E.g. July 4 2003 would become 
        /// June 17, 2004 if two increments were used.  A value of 0 means the editor will not spin.
        /// </p>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( 1d )]
        [LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonDelta")]
        public double SpinButtonsDelta
        {
            get
            {
                object pair = this.GetEditorProp( new string[] { "SpinButtons", "Delta" } );
                // Only a boxed double is accepted. A stored int or float falls back to 1.
                if( pair is double )
                    return (double)pair;
                return 1;
            }
            set
            {
                this.SetEditorProp( value, new string[] { "SpinButtons", "Delta" } );
            }
        }

        #endregion // SpinButtonDelta

        #region SpinButtonsWidth

        /// <summary>
        /// Gets or sets the width of the spin buttons.
        /// </summary>
        /// <value>
        /// Should be a Horizontal 
        /// </value>
        /// <remarks>
        /// <p class="body">
        /// Default value is System.Web.UI.WebControls.Unit.Empty.
        /// </p>
        /// <p class="body">
        /// Example:
        /// </p>
        /// <p class="body">
        /// <B>[Visual Basic]</B>
        /// </p>
        /// <code>
        /// #Region "Sample 1"
        /// declare WebDateTimeEdit
        /// &lt;ignav:WebDateTimeEdit id="WebDateTimeEdit1" runat="server"/>
        /// #End Region ' Sample 1
        /// 
        /// #Region "Sample 2"
        /// WebDateTimeEdit1.SpinButtonsWidth = Unit.Pixel( 2.2 )
        /// #End Region ' Sample 2
        /// </code>
        /// <p class="body">
        /// <B>[C#]</B>
        /// </p>
        /// <code>
        /// #region Sample 1
        /// declare WebDateTimeEdit
        /// &lt;ignav:WebDateTimeEdit id="WebDateTimeEdit1" runat="server"/>
        /// #endregion Sample 1
        /// 
        /// #region Sample 2
        /// WebDateTimeEdit1.SpinButtonsWidth = Unit.Pixel( 2.2 );
        /// #endregion Sample 2
        /// </code>
        /// </remarks>
        [NotifyParentProperty( true )]
        [DefaultValue( typeof( Unit ), "")]
        [LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonWidth")]
        public Unit SpinButtonsWidth
        {
            get
            {
                object pair = this.GetEditorProp( new string[] { "SpinButtons", "Width" } );
                if( pair is Unit )
                    return (Unit)pair;
                return Unit.Empty;
            }
            set
            {
                this.SetEditorProp( value, new string[] { "SpinButtons", "Width" } );
            }
        }

        #endregion //SpinButtonsWidth

        #endregion //SpinButtonsProperties

        #endregion Properties
    }
}
