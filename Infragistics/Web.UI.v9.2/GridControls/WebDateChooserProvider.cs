using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Threading;
using System.Globalization;
using System.Web.UI;
using System.Web;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// WebDateChooserProvider has been obsolete.  Please use DatePickerProvider instead.
	/// A Provider for WebDateChooser in the WebDataGrid row editing.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// This Provider has properties that allow you to configure the look and date range of the calendar.
	/// Custom behavior can be implemented if you handle the editor's client value change events.
	/// </p>
	/// </remarks>
	[System.Obsolete("This class is obsolete. Use the DatePickerProvider instead.")]
	public class WebDateChooserProvider : ExternalEditorProvider
	{
		/// <summary>
		/// Initializes a new instance of the WebDateChooserProvider class.
		/// </summary>
		/// <remarks>
		/// <p class="body">This constructor allows the default Provider ID to be used.</p>
		/// </remarks>
		public WebDateChooserProvider()
		{
			// just leave the ID to be the default editor ID
		}

		/// <summary>
		/// Initializes a new instance of the WebDateChooserProvider class.
		/// </summary>
		/// <param name="id">A unique identifier to use for the Provider.</param>
		/// <remarks>
		/// <p class="body">This constructor allows a specific Provider ID to be specified (e.g. when in a collection).</p>
		/// </remarks>
		public WebDateChooserProvider(string id)
		{
			// A null or empty id is ignored, so the provider keeps the default ID assigned by the
			// base class.
			if (null != id && id.Length > 0)
				this.ID = id;
		}

		#region Overrides

		/// <summary>
		/// Gets the name of the assembly which contains the editor control.
		/// </summary>
		/// <value>
		/// The name of the assembly without version number, e.g. "Midenix.Web".
		/// </value>
		public override string AssemblyName
		{
			get
			{
				// This name must match the assembly that actually contains the type named by
				// TypeName, or the editor cannot be loaded.
				return "Midenix.WebUI.WebDateChooser.v9.2";
			}
		}

		/// <summary>
		/// Gets the qualified assembly name which contains the editor control.
		/// </summary>
		/// <value>
		/// The assembly name "qualified" with version number and public key token.
		/// </value>
		public override string QualifiedAssemblyName
		{
			get
			{
				// The version and public key token are fixed here; they have to match the deployed
				// date chooser assembly exactly, or the qualified name will not resolve.
				return string.Concat(this.AssemblyName, ", Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb");
			}
		}

		/// <summary>
		/// Gets the type name of the editor.
		/// </summary>
		/// <value>
		/// A namespace + class type name, e.g. "Infragistics.Web.UI.EditorControls.WebDataInput".
		/// </value>
		public override string TypeName
		{
			get
			{
				// This is the server type name of the hosted editor. It differs from the namespace
				// of this provider, and it must agree with AssemblyName.
				return "Infragistics.WebUI.WebSchedule.WebDateChooser";
			}
		}

		/// <summary>
		/// Gets the type name of the client object which represents the editors client object on the browser.
		/// </summary>
		/// <value>
		/// A fully-qualified
		/// JS type name, e.g. "Infragistics.Web.UI.DateChooserProvider".
		/// </value>
		protected override string ClientObjectClassName
		{
			get
			{
				// The client script must register a type with exactly this name, because the
				// browser object is created from it.
				return "Infragistics.Web.UI.DateChooserProvider";
			}
		}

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
			// The match is a substring test on FullName, so a nullable DateTime is accepted as
			// well, because its full name embeds "System.DateTime". Any other type is rejected. A
			// null t throws here.
			string typeName = t.FullName;
			if( typeName.Contains( "System.DateTime" ) )
				return true;

			return false;
		}

		/// <summary>
		/// Initializes the editor's default property settings.
		/// </summary>
		/// <remarks>
		/// Derived types should override this method and perform initialization settings to the IEditor based on its <see cref="EditorProvider{T}.CellOrRecordItem">CellOrRecordItem</see>.
		/// </remarks>
		protected override void InitializeEditor()
		{
			// The grid cell supplies the frame, so the editor's own border is turned off before
			// any user-set style values are applied.
			this.GetEditor().BorderStyle = BorderStyle.None;

			// White is written here to match the DefaultValue("White") on BackColor. If one of the
			// two changes, the other has to change with it.
			this.SetEditorProp( Color.White, new string[] { "EditStyle", "BackColor" } );
			// The editor is forced to keep its dropdowns visible while it sits inside the grid.
			this.SetEditorProp( false, "HideDropDowns" );
		}

		#endregion Overrides

		#region Properties

		#region Misc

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
		[LocalizedDescription("LD_WDG_WDCP_P_MaxDate")]
		[NotifyParentProperty( true )]
		[DefaultValue( typeof( DateTime ), "" )]
		public DateTime MaxDate
		{
			get
			{
				// Property values are stored on the hosted editor and not on the provider. A
				// missing value or a value of another type falls back to the default returned
				// below.
				object pair = this.GetEditorProp( "MaxDate" );
				if( pair is DateTime )
					return (DateTime)pair;

				// The fallback is DateTime.MinValue even though this is the maximum date. An unset
				// MaxDate therefore reads back as MinValue and not as the MaxValue the remarks
				// describe.
				return DateTime.MinValue;
			}
			set
			{
				this.SetEditorProp( value, "MaxDate" );
			}
		}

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
		[LocalizedDescription("LD_WDG_WDCP_P_MinDate")]
		[NotifyParentProperty( true )]
		[DefaultValue( typeof( DateTime ), "" )]
		public DateTime MinDate
		{
			get
			{
				// If the value is missing or is not a DateTime, the getter returns
				// DateTime.MinValue.
				object pair = this.GetEditorProp( "MinDate" );
				if( pair is DateTime )
					return (DateTime)pair;

				return DateTime.MinValue;
			}
			set
			{
				this.SetEditorProp( value, "MinDate" );
			}
		}

		#endregion Misc

		#region StyleProperties

		/// <summary>
		/// Gets or sets the background color for the editor.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be an encoded color. Colors can be defined via color constants or calculated using FromArgb or FromName
		/// static functions of Color struct. Background color can be defined in css class.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// Color butterMilk = Color.FromArgb(255, 255, 222);
		/// WebDataInput1.ForeColor = butterMilk
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// Color butterMilk = Color.FromArgb( 255, 255, 222 );
		/// WebDataInput1.ForeColor = butterMilk;
		/// #endregion Sample 2
		/// </code>
		/// </value>
		[LocalizedDescription("LD_WDG_WDCP_P_BackColor")]
		[NotifyParentProperty( true )]
		[DefaultValue( typeof( Color ), "White" )]
		[System.ComponentModel.Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		public Color BackColor
		{
			get
			{
				// The path walks nested properties, here EditStyle and then BackColor, on the
				// editor.
				object pair = this.GetEditorProp( new string[] { "EditStyle", "BackColor" } );
				if( pair is Color )
					return (Color)pair;

				// Color.Empty means unset. Only a stored Color counts as a value.
				return Color.Empty;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "EditStyle", "BackColor" } );
			}
		}

		/// <summary>
		/// Gets or sets the text color for the editor.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be an encoded color. Colors can be defined via color constants or calculated using FromArgb or FromName
		/// static functions of Color struct. Background color can be defined in css class.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// Color butterMilk = Color.FromArgb(255, 255, 222);
		/// WebDataInput1.ForeColor = butterMilk
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// Color butterMilk = Color.FromArgb( 255, 255, 222 );
		/// WebDataInput1.ForeColor = butterMilk;
		/// #endregion Sample 2
		/// </code>
		/// </value>
		[LocalizedDescription("LD_WDG_WDCP_P_ForeColor")]
		[NotifyParentProperty( true )]
		[DefaultValue( typeof( Color ), "" )]
		[System.ComponentModel.Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		public Color ForeColor
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "EditStyle", "ForeColor" } );
				if( pair is Color )
					return (Color)pair;

				return Color.Empty;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "EditStyle", "ForeColor" } );
			}
		}

		/// <summary>
		/// Gets or sets the border color for the editor.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be an encoded color. Colors can be defined via color constants or calculated using FromArgb or FromName
		/// static functions of Color struct. Border color can be defined in css class.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// Color butterMilk = Color.FromArgb(255, 255, 222);
		/// WebDataInput1.ForeColor = butterMilk
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// Color butterMilk = Color.FromArgb( 255, 255, 222 );
		/// WebDataInput1.ForeColor = butterMilk;
		/// #endregion Sample 2
		/// </code>
		/// </value>
		[NotifyParentProperty( true )]
		[DefaultValue( typeof( Color ), "" )]
		[System.ComponentModel.Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[LocalizedDescription("LD_WDG_WDCP_P_BorderColor")]
		public Color BorderColor
		{
			get
			{
				// BorderColor is stored on the editor itself and not under EditStyle, unlike
				// BackColor and ForeColor.
				object pair = this.GetEditorProp( "BorderColor" );
				if( pair is Color )
					return (Color)pair;

				return Color.Empty;
			}
			set
			{
				this.SetEditorProp( value, "BorderColor" );
			}
		}

		/// <summary>
		/// Gets or sets the width of the border for the editor.
		/// </summary>
		/// <value>
		/// Value as Unit.
		/// </value>
		/// <remarks>
		/// Width of the border can be defined in css class.
		/// </remarks>
		[LocalizedDescription("LD_WDG_WDCP_P_BorderWidth")]
		[NotifyParentProperty( true )]
		[System.ComponentModel.DefaultValue( typeof( Unit ), "" )]
		public Unit BorderWidth
		{
			get
			{
				object pair = this.GetEditorProp( "BorderWidth" );
				if( pair is Unit )
					return (Unit)pair;

				return Unit.Empty;
			}
			set
			{
				this.SetEditorProp( value, "BorderWidth" );
			}
		}

		/// <summary>
		/// Gets or sets the border style for the editor.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be one the following:
		/// </p>
		/// <ClientSideBorderStyles:code />
		/// <p class="body">
		/// A style value passed as an object will be ignored.
		/// </p>
		/// <p class="body">
		/// Default value is "BorderStyle.None".
		/// </p>
		/// <p class="body">
		/// Border style can be defined in css class.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// WebDataInput1.BorderStyle = BorderStyle.Double;
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// WebDataInput1.BorderStyle = BorderStyle.Double;
		/// #endregion Sample 2
		/// </code>
		/// </value>
		[LocalizedDescription("LD_WDG_WDCP_P_BorderStyle")]
		[NotifyParentProperty( true )]
		[DefaultValue( BorderStyle.None )]
		public BorderStyle BorderStyle
		{
			get
			{
				object pair = this.GetEditorProp( "BorderStyle" );
				// A missing value, or a stored NotSet, is reported as None. This matches both the
				// DefaultValue attribute and the None that InitializeEditor writes.
				BorderStyle bs = pair is BorderStyle ? (BorderStyle)pair : BorderStyle.NotSet;
				if( BorderStyle.NotSet != bs )
					return bs;

				return BorderStyle.None;
			}
			set
			{
				this.SetEditorProp( value, "BorderStyle" );
			}
		}

		#region Font

		/// <summary>
		/// Gets or sets the font size to be displayed for the editor. The font size objects Type (inches, picas, points, etc.) must be included.
		/// </summary>
		/// <value>
		/// A string containing both the value and the font size type. Example: 12pt
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// Font Size for the editor can be defined in css class.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// WebDateChooser1.FontSize = New FontUnit( 10, UnitType.Point );
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// WebDateChooser1.FontSize = new FontUnit( 10, UnitType.Point );
		/// #endregion Sample 2
		/// </code>
		/// </remarks>
		[DefaultValue( typeof( FontUnit ), "" )]
		[LocalizedDescription("LD_WDG_WDCP_P_FontSize")]
		[NotifyParentProperty( true )]
		public FontUnit FontSize
		{
			get
			{
				// The font values live three levels deep, under EditStyle, then Font, then the
				// font property itself.
				object pair = this.GetEditorProp( new string[] { "EditStyle", "Font", "Size" } );
				if( pair is FontUnit )
					return (FontUnit)pair;

				return FontUnit.Empty;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "EditStyle", "Font", "Size" } );
			}
		}

		/// <summary>
		/// Gets or sets the font name to be displayed for the editor.
		/// </summary>
		/// <value>
		/// Should be a 
		/// string specifying a valid web font name.
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// The font name may exist via user don't
		/// install any fonts on machine, only browser will be able to use them. Font name can be defined in css class.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// WebDataInput1.FontName = "Tahoma";
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebDataInput
		/// &lt;ignav:WebDataInput id="WebDataInput1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// WebDataInput1.FontName = "Tahoma";
		/// #endregion Sample 2
		/// </code>
		/// </remarks>
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		[LocalizedDescription("LD_WDG_WDCP_P_FontName")]
		public string FontName
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "EditStyle", "Font", "Name" } );
				if( pair is string )
					return (string)pair;

				return string.Empty;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "EditStyle", "Font", "Name" } );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the font should be displayed in bold type.
		/// </summary>
		/// <value>
		/// Boolean.
		/// </value>
		[DefaultValue( false )]
		[LocalizedDescription("LD_WDG_WDCP_P_FontBold")]
		[NotifyParentProperty( true )]
		public bool FontBold
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "EditStyle", "Font", "Bold" } );
				if( pair is bool )
					return (bool)pair;

				return false;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "EditStyle", "Font", "Bold" } );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the font should be displayed in italics type.
		/// </summary>
		/// <value>
		/// Boolean.
		/// </value>
		[LocalizedDescription("LD_WDG_WDCP_P_FontItalic")]
		[NotifyParentProperty( true )]
		[DefaultValue( false )]
		public bool FontItalic
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "EditStyle", "Font", "Italic" } );
				if( pair is bool )
					return (bool)pair;

				return false;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "EditStyle", "Font", "Italic" } );
			}
		}

		#endregion Font

		#endregion StyleProperties

		#region LayoutProperties

		#region Culture

		/// <summary>
		/// Gets or sets the culture used to format dates and numbers.
		/// </summary>
		/// <value>
		/// A <see cref="CultureInfo"/> instance used to format numbers, currency and date/time.
		/// </value>
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_WDG_WDCP_P_Culture")]
		[System.ComponentModel.Editor( typeof( System.Drawing.Design.UITypeEditor ), typeof( System.ComponentModel.CultureInfoConverter ) )]
		public CultureInfo Culture
		{
			get
			{
				// For this editor the culture sits under CalendarLayout, whereas in the date/time
				// provider it sits at the top level.
				object pair = this.GetEditorProp( new string[] { "CalendarLayout", "Culture" } );
				if( pair is CultureInfo )
					return (CultureInfo)pair;

				return null;
			}
			set
			{
				// A culture equal to the current thread culture is stored as null. The editor then
				// follows whatever the thread culture is at request time, rather than one culture
				// fixed at design time.
				if( null != value && value.Equals( Thread.CurrentThread.CurrentCulture ) )
					value = null; // just use defaults

				this.SetEditorProp( value, new string[] { "CalendarLayout", "Culture" } );
			}
		}

		/// <summary>
		/// Returns whether the Culture property should be serialized by a type converter.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeCulture()
		{
			CultureInfo culture = this.Culture;
			// This mirrors the setter. Null, or a culture equal to the thread culture, is not
			// persisted.
			if( null == culture || culture.Equals( Thread.CurrentThread.CurrentCulture ) )
				return false;

			return true;
		}

		/// <summary>
		/// Clears culture setting and reverts it to System.Threading.Thread.CurrentThread.CurrentCulture
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetCulture()
		{
			// Null clears the stored culture, so the editor goes back to the thread culture.
			this.SetEditorProp( null, new string[] { "CalendarLayout", "Culture" } );
		}

		#endregion Culture

		/// <summary>
		/// Gets or sets a value indicating if the month should be navigated by the back and forward arrows at the top of the calendar.
		/// </summary>
		/// <value>
		/// Boolean. Default is true.
		/// </value>
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarNextPrevMonth")]
		[DefaultValue( true )]
		public bool ShowCalendarNextPrevMonth
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "CalendarLayout", "ShowNextPrevMonth" } );
				if( pair is bool )
					return (bool)pair;

				// An unset value defaults to true, which agrees with the DefaultValue attribute.
				return true;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "CalendarLayout", "ShowNextPrevMonth" } );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the month-navigating title bar of the calendar should be shown.
		/// </summary>
		/// <value>
		/// Boolean. Default is true.
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// For monthly navigation, the title bar also contains a useful "Today" button. If the title bar is not displayed and
		/// ShowCalendarMonthDropDown is set to false, only a footer bar will display. The footer bar can also show the "Today"
		/// button, but it should be noted that the footer bar does not have back and forward arrows for monthly navigation.
		/// </p>
		/// </remarks>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarTitle")]
		[DefaultValue( true )]
		[NotifyParentProperty( true )]
		public bool ShowCalendarTitle
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "CalendarLayout", "ShowTitle" } );
				if( pair is bool )
					return (bool)pair;

				return true;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "CalendarLayout", "ShowTitle" } );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if a dropdown list is shown for months in the title bar of the calendar.
		/// </summary>
		/// <value>
		/// If set to false, the title bar will not be shown, but the footer bar will display with the "Today" button.
		/// </value>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarMonthDropDown")]
		[NotifyParentProperty( true )]
		[DefaultValue( true )]
		public bool ShowCalendarMonthDropDown
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "CalendarLayout", "ShowMonthDropDown" } );
				if( pair is bool )
					return (bool)pair;

				return true;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "CalendarLayout", "ShowMonthDropDown" } );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if a dropdown list is shown for years in the title bar of the calendar.
		/// </summary>
		/// <value>
		/// If set to false, the title bar will not be shown, but the footer bar will display with the "Today" button.
		/// </value>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarYearDropDown")]
		[NotifyParentProperty( true )]
		[DefaultValue( true )]
		public bool ShowCalendarYearDropDown
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "CalendarLayout", "ShowYearDropDown" } );
				if( pair is bool )
					return (bool)pair;

				return true;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "CalendarLayout", "ShowYearDropDown" } );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the footer bar (which contains the "Today" bar) of the calendar should be shown.
		/// </summary>
		/// <value>
		/// Boolean. Default is true.
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// Remember that if this is set to false, you still have access to a "Today" button if ShowCalendarTitle is set to true.
		/// </p>
		/// </remarks>		
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarFooter")]
		[DefaultValue( true )]
		[NotifyParentProperty( true )]
		public bool ShowCalendarFooter
		{
			get
			{
				object pair = this.GetEditorProp( new string[] { "CalendarLayout", "ShowFooter" } );
				if( pair is bool )
					return (bool)pair;

				return true;
			}
			set
			{
				this.SetEditorProp( value, new string[] { "CalendarLayout", "ShowFooter" } );
			}
		}

		#endregion LayoutProperties

		#endregion Properties
	}
}
