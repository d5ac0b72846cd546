using System.ComponentModel;
using System;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Provides a WebCalendar.
	/// </summary>
	[Obsolete("This class is obsolete. Use the MonthCalendarProvider instead.")]
	public class WebCalendarProvider : ExternalEditorProvider
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="WebCalendarProvider"/> class.
		/// </summary>
		public WebCalendarProvider() : base() 
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WebCalendarProvider"/> class. using the specified id.
		/// </summary>
		/// <param name="id">The id of the editor provider.</param>
		public WebCalendarProvider(string id) : base() 
		{
			// A null or empty id leaves the ID the base assigned.
			if ( id != null && id.Length > 0 )
				this.ID = id;
		}
		#endregion
		#region Overriden members
		/// <summary>
		/// Gets the name of the assembly containing the definition of the type that will be used.
		/// </summary>
		public override string AssemblyName
		{
			get
			{
				return "Midenix.WebUI.WebDateChooser.v9.2";
			}
		}

		/// <summary>
		/// Gets a fully qualified name - includes the version, culture and public key.
		/// </summary>
		public override string QualifiedAssemblyName
		{
			get
			{
				// This must match the deployed WebDateChooser assembly exactly for the calendar
				// type to load.
				return this.AssemblyName + ", Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
			}
		}

		/// <summary>
		/// Gets the name of the type that implementes the external control.
		/// </summary>
		public override string TypeName
		{
			get
			{
				return "Infragistics.WebUI.WebSchedule.WebCalendar";
			}
		}

		/// <summary>
		/// Is called by the base class to set initial editor properties - e.g. colors, css classes, etc.
		/// </summary>
		protected override void InitializeEditor()
		{
			// This runs when the editor is first set up, so a new calendar starts white. It
			// matches the White fallback in BackColor and its DefaultValue.
			this.BackColor = System.Drawing.Color.White;
		}

		/// <summary>
		/// Gets the name of the javascript class that will be used to initialize the provider on the client.
		/// </summary>
		protected override string ClientObjectClassName
		{
			get
			{
				return "Infragistics.Web.UI.CalendarProvider";
			}
		}

		/// <summary>
		/// Determines whether this editor can be used to edit values of the specified type or not.
		/// </summary>
		/// <param name="t">Type of the value to edit.</param>
		/// <returns></returns>
		protected override bool CanEditType( Type t )
		{
			string name = t.FullName;

			// Only DateTime is accepted. Nullable or other date types are not, because the full
			// name is compared exactly.
			if ( name == "System.DateTime" )
				return true;
			else
				return false;
		}
		#endregion
		#region Editor dependent properties

		/// <summary>
		/// Gets or sets the maximum date.
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_MaxDate")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(DateTime),"")]				
		public System.DateTime MaxDate 
		{ 
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "MaxDate" } );

				// A missing or non-DateTime value reads as DateTime.MinValue. This is the same
				// value as the empty-string DefaultValue, so it is not serialized.
				if ( ! ( val is DateTime ) )
					return DateTime.MinValue;
				
				return (DateTime)val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "MaxDate" );
			}
		}

		/// <summary>
		/// Gets or sets the minimum date.
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_MinDate")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(DateTime),"")]		
		public System.DateTime MinDate
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "MinDate" } );

				// An unset value yields DateTime.MinValue here too, so an unset minimum and an
				// unset maximum read the same.
				if ( ! ( val is DateTime ) )
					return DateTime.MinValue;
				
				return (DateTime)val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "MinDate" );
			}
		}


		/// <summary>
		/// Gets or sets the BackColor of the WebCalendar
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Drawing.Color),"White")]
		[LocalizedDescription("LD_WDG_WCP_P_BackColor")]
		[System.ComponentModel.Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public new System.Drawing.Color BackColor
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "CalendarStyle", "BackColor" } );

				// The fallback is White, not Empty, to match InitializeEditor and the DefaultValue
				// attribute. Changing one of the three without the others makes the designer
				// serialize the colour.
				if ( ! ( val is System.Drawing.Color ) )
					return System.Drawing.Color.White;
				
				return  (System.Drawing.Color) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BackColor"  );
			}
		}

		/// <summary>
		/// Gets or sets the ForeColor of the WebCalendar
		/// </summary>
	    [LocalizedDescription("LD_WDG_WCP_P_ForeColor")]
		[System.ComponentModel.Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Drawing.Color),"")]
		public new System.Drawing.Color ForeColor
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "CalendarStyle", "ForeColor" } );

				if ( ! ( val is System.Drawing.Color ) )
					return System.Drawing.Color.Empty;
				
				return (System.Drawing.Color) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "ForeColor"  );
			}
		}

		/// <summary>
		/// Gets or sets the BorderColor of the WebCalendar
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_BorderColor")]
		[System.ComponentModel.Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Drawing.Color),"")]
		public new System.Drawing.Color BorderColor
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "CalendarStyle", "BorderColor" } );

				if ( ! ( val is System.Drawing.Color ) )
                    return System.Drawing.Color.Empty;
				
				return (System.Drawing.Color) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BorderColor"  );
			}
		}

		/// <summary>
		/// Gets or sets the BorderWidth of the WebCalendar
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_BorderWidth")]
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit),"")]        
		public new System.Web.UI.WebControls.Unit BorderWidth
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "CalendarStyle", "BorderWidth" } );

				if ( ! ( val is System.Web.UI.WebControls.Unit ) )
					return System.Web.UI.WebControls.Unit.Empty;
				
				return  (System.Web.UI.WebControls.Unit) val;
            }
			set 
			{
                this.SetEditorProp( value, "Layout", "CalendarStyle", "BorderWidth"  );
			}
		}


		/// <summary>
		/// Gets or sets the BorderStyle of the WebCalendar
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_BorderStyle")]
		[DefaultValue(BorderStyle.NotSet)]
		public new System.Web.UI.WebControls.BorderStyle BorderStyle
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "CalendarStyle", "BorderStyle" } );

				if ( ! ( val is System.Web.UI.WebControls.BorderStyle ) )
					return BorderStyle.NotSet;

				return (BorderStyle) val;
            }
			set 
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BorderStyle"  );
			}
		}


        /// <summary>
        /// Gets or sets the font size of the days displayed in the cells of the WebCalendar.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WCP_P_FontSize")]
        [DefaultValue(typeof(System.Web.UI.WebControls.FontUnit), "")]
        public System.Web.UI.WebControls.FontUnit DayFontSize
		{
			get 
			{ 
				// Only the day cells' font is set, not the title or other calendar parts.
				object val = this.GetEditorProp( new string[] { "Layout", "DayStyle", "Font", "Size" } );

				if ( ! ( val is FontUnit ) )
                    return System.Web.UI.WebControls.FontUnit.Empty;

				return (FontUnit) val;
            }
			set 
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Size"  );
			}
		}

		/// <summary>
		/// Gert or sets the font name of the days displayed in the cells of the WebCalendar.
		/// </summary>
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WCP_P_FontName")]
        [DefaultValue("")]
		public string FontName
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Layout", "DayStyle", "Font", "Name" } );

				if ( ! ( val is string ) )
					return string.Empty;

				return (string) val;
            }
			set 
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Name"  );
			}
		}

		/// <summary>
		/// Gets or sets whether the days displayed in the cells of the WebCalendar are
		/// to be bolded.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_FontBold")]
		[DefaultValue(false)]
	
		public bool FontBold 
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "DayStyle", "Font", "Bold" } );

				if ( ! ( val is bool ) )
					return false;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Bold"  );
			}
		}

		/// <summary>
		/// Gets or sets whether the days displayed in the cells of the WebCalendar are
		/// to be italicized.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_FontItalic")]
        [DefaultValue(false)]
		public bool FontItalic
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "DayStyle", "Font", "Italic" } );

				if ( ! ( val is bool ) )
					return false;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Italic"  );
			}
		}


		/// <summary>
		/// Gets or sets the culture used for formatting dates and reading dates typed by the
		/// user. This ViewState property overrides the culture used by the page, but may be
		/// overridden by the culture set on the server-side HTML WebDateChooser.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_Culture")]
		[System.ComponentModel.Editor(typeof(System.Drawing.Design.UITypeEditor),
			typeof(System.ComponentModel.CultureInfoConverter))]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				object val = this.GetEditorProp( new string[] { "Layout", "Culture" } );

				if ( ! ( val is System.Globalization.CultureInfo ) )
					return null;

				return (System.Globalization.CultureInfo) val;
			}
			set 
			{
				// A culture equal to the current thread culture is stored as null. So the designer
				// does not persist the culture it is already running under, and the editor follows
				// the page culture at run time. The getter then returns null, not that culture.
				if ( value != null && value.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
					value = null;

				this.SetEditorProp( value, "Layout", "Culture"  );
			}
		}

		/// <summary>
		/// <b>Serialization support</b> Retrieves true or false to determine if the Culture property
		/// is to be serialized. Only called when Culture is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCulture() 
		{
			System.Globalization.CultureInfo culture = this.Culture;

			// This matches the setter, which never stores the thread culture. A null culture or an
			// equal one is not written to markup.
			if ( culture == null || culture.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
				return false;
			else
				return true;
		}

		/// <summary>
		/// Revert the Culture property to its default value.
		/// (It simply resets this attribute to null.)
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCulture() 
		{
            // This clears the stored culture so the editor falls back to the page culture.
            this.SetEditorProp( null, "Layout", "Culture"  );
		}

		/// <summary>
		/// Gets or sets whether the buttons for moving to the next and previous month are
		/// displayed on the WebCalendar.
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_ShowNextPrevMonth")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]		
		public bool ShowNextPrevMonth
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "ShowNextPrevMonth" } );

				// These display flags default to true when unset, matching their
				// DefaultValue(true). A non-bool value also reads as true.
				if ( ! ( val is bool ) )
					return true;

				return (bool) val;
            }
			set 
			{
				this.SetEditorProp( value, "Layout", "ShowNextPrevMonth"  );
			}
		}

		/// <summary>
		/// Gets or sets whether or not to display the title bar on the WebCalendar
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_ShowTitle")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowTitle
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "ShowTitle" } );

				if ( ! ( val is bool ) )
					return true;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "ShowTitle"  );
			}
		}

		/// <summary>
		/// Gets or sets whether to display the drop down for selecting a month on the WebCalendar
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_ShowMonthDropDown")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowMonthDropDown
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "ShowMonthDropDown" } );

				if ( ! ( val is bool ) )
					return true;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "ShowMonthDropDown"  );
			}
		}

		/// <summary>
		/// Gets or sets whether to display the drop down for the year on the WebCalendar
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_ShowYearDropDown")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]		
		public bool ShowYearDropDown
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "ShowYearDropDown" } );

				if ( ! ( val is bool ) )
					return true;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Layout", "ShowYearDropDown"  );
			}

		}

		/// <summary>
		/// Gets or sets whether to display the today link on the Calendar
		/// </summary>
		[LocalizedDescription("LD_WDG_WCP_P_ShowFooter")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowFooter
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Layout", "ShowFooter" } );

				if ( ! ( val is bool ) )
					return true;

				return (bool) val;
			}
			set 
			{
                this.SetEditorProp( value, "Layout", "ShowFooter"  );
			}
		}

        /// <summary>
        /// Gets or sets the width of the WebCalendar
        /// </summary>
        [LocalizedDescription("LD_WDG_WCP_P_Width")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        public new System.Web.UI.WebControls.Unit Width
        {
            get
            {
                // Width and Height sit at the top level of the hosted control, unlike the styling,
                // which lies under Layout.
                object val = this.GetEditorProp("Width");

                if (!(val is System.Web.UI.WebControls.Unit))
                    return System.Web.UI.WebControls.Unit.Empty;

                return (System.Web.UI.WebControls.Unit)val;
            }
            set
            {
                this.SetEditorProp(value, "Width");
            }
        }

        /// <summary>
        /// Gets or sets the height of the WebCalendar
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WCP_P_Height")]
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        public new System.Web.UI.WebControls.Unit Height
        {
            get
            {
                object val = this.GetEditorProp("Height");

                if (!(val is System.Web.UI.WebControls.Unit))
                    return System.Web.UI.WebControls.Unit.Empty;

                return (System.Web.UI.WebControls.Unit)val;
            }
            set
            {
                this.SetEditorProp(value, "Height");
            }
        }

        #endregion
    } // WebCalendarProvider

	/// <summary>
	/// The base class for WebNumericEditProvider and WebCalendarProvider.
	/// </summary>
	public abstract class WebDataInputProviderBase : ExternalEditorProvider
	{
		#region Non-overriden members
		/// <summary>
		/// Gets the name of the WebDataInput control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string Name{get;}

		#endregion
		#region Overriden members
		/// <summary>
		/// Gets the name of the assembly containing the definition of the type that will be used.
		/// </summary>
		public override string AssemblyName
		{
			get
			{
				return "Midenix.WebUI.WebDataInput.v9.2";
			}
		}

		/// <summary>
		/// Gets a fully qualified name - includes the version, culture and public key.
		/// </summary>
		public override string QualifiedAssemblyName
		{
			get
			{
				// The version and key must match the deployed WebDataInput assembly exactly, or
				// the hosted type cannot be loaded by this strong name.
				return this.AssemblyName + ", Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
			}
		}

		/// <summary>
		/// Gets the name of the type that implementes the external control.
		/// </summary>
		public override string TypeName
		{
			get
			{
				// The hosted type is built from the subclass Name. For example, "WebNumericEdit"
				// gives Infragistics.WebUI.WebDataInput.WebNumericEdit, so Name must match a type
				// in AssemblyName.
				return "Infragistics.WebUI.WebDataInput." + this.Name;
			}
		}

		/// <summary>
		/// Gets the name of the javascript class that will be used to initialize the provider on the client.
		/// </summary>
		protected override string ClientObjectClassName
		{
			get
			{
				return "Infragistics.Web.UI.TextEditProvider";
			}
		}

		#endregion

		#region Editor dependent properties
		
		/// <summary>
		/// Gets/sets the text box's background color.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Drawing.Color), "")]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_WDG_WDIPB_P_BackColor")]
		public new System.Drawing.Color BackColor
		{
			get 
			{ 
				object val = this.GetEditorProp( "BackColor" );

				if ( ! ( val is System.Drawing.Color ) )
					return System.Drawing.Color.Empty;

				return (System.Drawing.Color) val;
			}
			set 
			{
				this.SetEditorProp( value, "BackColor"  );
			}
		}

		/// <summary>
		/// Gets/sets the text box's fore color.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Drawing.Color), "")]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_WDG_WDIPB_P_ForeColor")]
		public new System.Drawing.Color ForeColor
		{
			get 
			{ 
				object val = this.GetEditorProp( "ForeColor" );

				if ( ! ( val is System.Drawing.Color ) )
					return System.Drawing.Color.Empty;

				return (System.Drawing.Color) val;
			}
			set 
			{
				this.SetEditorProp( value, "ForeColor"  );
			}
		}

		/// <summary>
		/// Gets/sets the text box's border color.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Drawing.Color), "")]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_WDG_WDIPB_P_BorderColor")]
		public new System.Drawing.Color BorderColor
		{
			get 
			{ 
				object val = this.GetEditorProp( "BorderColor" );

				if ( ! ( val is System.Drawing.Color ) )
					return System.Drawing.Color.Empty;

				return (System.Drawing.Color) val;
			}
			set 
			{
				this.SetEditorProp( value, "BorderColor"  );
			}
		}

		/// <summary>
		/// Gets/sets the text box's border width.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
		[LocalizedDescription("LD_WDG_WDIPB_P_BorderWidth")]
		public new System.Web.UI.WebControls.Unit BorderWidth
		{
			get 
			{ 
				object val = this.GetEditorProp( "BorderWidth" );

				if ( ! ( val is System.Web.UI.WebControls.Unit ) )
					return System.Web.UI.WebControls.Unit.Empty;

				return (System.Web.UI.WebControls.Unit) val;
			}
			set 
			{
				this.SetEditorProp( value, "BorderWidth"  );
			}
		}

		/// <summary>
		/// Gets/sets the text box's border style.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WDIPB_P_BorderStyle")]
		[DefaultValue(BorderStyle.NotSet)]
		public new System.Web.UI.WebControls.BorderStyle BorderStyle
		{
			get 
			{ 
				object val = this.GetEditorProp( "BorderStyle" );

				if ( ! ( val is System.Web.UI.WebControls.BorderStyle ) )
					return System.Web.UI.WebControls.BorderStyle.NotSet;

				return (System.Web.UI.WebControls.BorderStyle) val;
			}
			set 
			{
				this.SetEditorProp( value, "BorderStyle"  );
			}
		}

		/// <summary>
		/// Gets/sets the text box's font size.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(System.Web.UI.WebControls.FontUnit), "")]
		[LocalizedDescription("LD_WDG_WDIPB_P_FontSize")]
		public new System.Web.UI.WebControls.FontUnit FontSize
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Font", "Size" } );

				if ( ! ( val is System.Web.UI.WebControls.FontUnit ) )
					return System.Web.UI.WebControls.FontUnit.Empty;

				return (System.Web.UI.WebControls.FontUnit) val;
			}
			set 
			{
				this.SetEditorProp( value, "Font", "Size"  );
			}
		}

		/// <summary>
		/// Gets/sets the text box's font name.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_WDG_WDIPB_P_FontName")]
		public string FontName
		{
			get 
			{ 
				object val = this.GetEditorProp( new string[] { "Font", "Name" } );

				if ( ! ( val is string ) )
					return string.Empty;

				return (string) val;
			}
			set 
			{
				this.SetEditorProp( value, "Font", "Name"  );
			}
		}

		/// <summary>
		/// Gets/sets whether the text box's font is "Bold" or not.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedDescription("LD_WDG_WDIPB_P_FontBold")]
		public bool FontBold
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Font", "Bold" } );

				if ( ! ( val is bool ) )
					return false;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Font", "Bold"  );
			}
		}

		/// <summary>
		/// Gets/sets whether the text box's font is "Italic" or not.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedDescription("LD_WDG_WDIPB_P_FontItalic")]
		public bool FontItalic
		{
			get 
			{
				object val = this.GetEditorProp( new string[] { "Font", "Italic" } );

				if ( ! ( val is bool ) )
					return false;

				return (bool) val;
			}
			set 
			{
				this.SetEditorProp( value, "Font", "Italic"  );
			}
		}

		/// <summary>
		/// Gets/sets the horizontal alignment of the content in the text box.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(HorizontalAlign.NotSet)]
		[LocalizedDescription("LD_WDG_WDIPB_P_HorizontalAlign")]
		public virtual System.Web.UI.WebControls.HorizontalAlign HorizontalAlign
		{
			get 
			{ 
				object val = this.GetEditorProp( "HorizontalAlign" );

				if ( ! ( val is System.Web.UI.WebControls.HorizontalAlign ) )
					return System.Web.UI.WebControls.HorizontalAlign.NotSet;

				return (System.Web.UI.WebControls.HorizontalAlign) val;
			}
			set 
			{
				this.SetEditorProp( value, "HorizontalAlign"  );
			}
		}

		#endregion
	} // WebDataInputProviderBase

    /// <summary>
    /// Provides a WebNumericEdit control.
    /// </summary>
    [Obsolete("This class is obsolete. Use the NumericEditorProvider instead.")]
    public class WebNumericEditProvider : WebDataInputProviderBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WebNumericEditProvider"/> class.
        /// </summary>
        public WebNumericEditProvider()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebNumericEditProvider"/> class. using the specified id.
        /// </summary>
        /// <param name="id">The id of the editor provider.</param>
        public WebNumericEditProvider(string id)
            : base()
        {
            // Only a non-empty id replaces the default ID.
            if (id != null && id.Length > 0)
                this.ID = id;
        }
        #endregion Constructors
        #region Overriden members
        /// <summary>
        /// Determines whether this editor can be used to edit values of the specified type or not.
        /// </summary>
        /// <param name="t">Type of the value to edit.</param>
        /// <returns></returns>
        protected override bool CanEditType(Type t)
        {
            string name = t.FullName;

            // The full name must match exactly, so SByte, nullable numbers and other types are
            // rejected.
            if (name == "System.Int16" || name == "System.Int32" || name == "System.Int64" ||
               name == "System.UInt16" || name == "System.UInt32" || name == "System.UInt64" ||
               name == "System.Decimal" || name == "System.Double" || name == "System.Single" ||
               name == "System.Byte")
                return true;

            return false;
        }

        /// <summary>
        /// Gets the name of the WebDataInput control.
        /// </summary>
        public override string Name
        {
            get { return "WebNumericEdit"; }
        }

        /// <summary>
        /// Gets/sets the horizontal alignment of the content in the text box.
        /// </summary>
        [DefaultValue(HorizontalAlign.Right)]
        public override HorizontalAlign HorizontalAlign
        {
            get
            {
                object val = this.GetEditorProp("HorizontalAlign");

                // When nothing is stored, numbers default to right alignment. This must agree with
                // the DefaultValue attribute above, or the designer will persist Right.
                if (!(val is System.Web.UI.WebControls.HorizontalAlign))
                    return HorizontalAlign.Right;

                return (HorizontalAlign)val;
            }
            set
            {
                // The value is stored through the base under the same "HorizontalAlign" key. Only
                // the fallback in the getter differs: it is Right for numbers instead of NotSet.
                base.HorizontalAlign = value;
            }
        }

        #endregion Overriden members

        #region Editor dependent properties
        /// <summary>
        /// Gets/sets the maximum value.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(Double.NaN)]
        [LocalizedDescription("LD_WDG_WNEP_P_MaxValue")]
        public double MaxValue
        {
            get
            {
                object val = this.GetEditorProp("MaxValue");

                // NaN stands for "no limit" and agrees with DefaultValue(Double.NaN). A stored
                // value that is not a double, such as a decimal, also reads as NaN.
                if (!(val is double))
                    return Double.NaN;

                return (double)val;
            }
            set
            {
                this.SetEditorProp(value, "MaxValue");
            }
        }

        /// <summary>
        /// Gets/sets the minimum value.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(Double.NaN)]
        [LocalizedDescription("LD_WDG_WNEP_P_MinValue")]
        public double MinValue
        {
            get
            {
                object val = this.GetEditorProp("MinValue");

                // Unset or non-double values read as NaN, meaning no lower bound.
                if (!(val is double))
                    return Double.NaN;

                return (double)val;
            }
            set
            {
                this.SetEditorProp(value, "MinValue");
            }
        }

        /// <summary>
        /// Gets or sets the Data Mode for editing.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(NumericDataMode.Double)]
        [LocalizedDescription("LD_WDG_WNEP_P_DataMode")]
        public NumericDataMode DataMode
        {
            get
            {
                object val = this.GetEditorProp("DataMode");

                // Any non-null value is cast through int, so this only works while the hosted
                // property holds an enum whose underlying type is int and whose numbers match
                // NumericDataMode.
                if (val != null)
                    return (NumericDataMode)(int)val;

                return NumericDataMode.Double;
            }
            set
            {
                object val = this.GetEditorProp("DataMode");

                // When the hosted control has no value to take the enum type from, the assignment
                // is dropped without notice; the getter then keeps returning the default.
                if (val == null) return;

                // The parsed value takes the runtime type of the value already on the hosted
                // control, so the hosted enum is matched by member name, not by number. If the
                // hosted enum has no member with this name, Enum.Parse throws.
                object newVal = Enum.Parse(val.GetType(), value.ToString());

                this.SetEditorProp(newVal, "DataMode");
            }
        }

        /// <summary>
        /// Gets or sets the MinDecimalPlaces.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(MinDecimalPlaces.None)]
        [LocalizedDescription("LD_WDG_WNEP_P_MinDecimalPlaces")]
        public MinDecimalPlaces MinDecimalPlaces
        {
            get
            {
                object val = this.GetEditorProp("MinDecimalPlaces");

                // The hosted enum is cast through int. This assumes its numbering lines up with
                // MinDecimalPlaces.
                if (val != null)
                    return (MinDecimalPlaces)(int)val;

                return MinDecimalPlaces.None;
            }
            set
            {
                object val = this.GetEditorProp("MinDecimalPlaces");

                // With no current value there is no target enum type, so the new value is ignored.
                if (val == null) return;

                // As with DataMode, the value is carried across by member name into the hosted
                // enum type, and a name the hosted enum lacks makes Enum.Parse throw.
                object newVal = Enum.Parse(val.GetType(), value.ToString());

                this.SetEditorProp(newVal, "MinDecimalPlaces");
            }
        }

        /// <summary>
        /// Gets or sets the culture used for formatting data and reading data typed by the
        /// user. This property overrides the culture used by the page, but may be
        /// overridden by the culture set on the server-side WebDataInput control.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor(typeof(System.Drawing.Design.UITypeEditor),
            typeof(System.ComponentModel.CultureInfoConverter))]
        [LocalizedDescription("LD_WDG_WNEP_P_Culture")]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                object val = this.GetEditorProp("Culture");

                if (!(val is System.Globalization.CultureInfo))
                    return null;

                return (System.Globalization.CultureInfo)val;
            }
            set
            {
                // As in the calendar provider, the current thread culture collapses to null. This
                // keeps ShouldSerializeCulture false for it, and the getter reports null.
                if (value != null &&
                  value.Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
                    value = null;
                this.SetEditorProp(value, "Culture");
            }
        }

        /// <summary>
        /// <b>Serialization support</b> Retrieves true or false to determine if the Culture property
        /// is to be serialized. Only called when Culture is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCulture()
        {
            System.Globalization.CultureInfo culture = this.Culture;

            // This is false for null and for the thread culture, the same two cases the setter
            // already reduces to null.
            if (culture == null || culture.Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Revert the Culture property to its default value.
        /// (It simply resets this attribute to null.)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCulture()
        {
            // Setting the value to null makes the getter return null and stops the culture from
            // being serialized.
            this.SetEditorProp(null, "Culture");
        }

        /// <summary>
        /// Gets/sets how the up and down buttons should be rendered.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(SpinButtonDisplay.None)]
        [LocalizedDescription("LD_WDG_WNEP_P_SpinButtonDisplay")]
        public SpinButtonDisplay SpinButtonsDisplay
        {
            get
            {
                object val = this.GetEditorProp(new string[] { "SpinButtons", "Display" });

                // Relies on the hosted spin button enum being int-based and numbered like
                // SpinButtonDisplay.
                if (val != null)
                    return (SpinButtonDisplay)(int)val;

                return SpinButtonDisplay.None;
            }
            set
            {
                object val = this.GetEditorProp(new string[] { "SpinButtons", "Display" });

                // If the hosted control reports no current spin button display, the setter has
                // nothing to take a type from and does nothing.
                if (val == null) return;

                // The value is mapped by name onto the hosted spin button enum, whose type is read
                // from the current value.
                object newVal = Enum.Parse(val.GetType(), value.ToString());

                this.SetEditorProp(newVal, new string[] { "SpinButtons", "Display" });
            }
        }

        /// <summary>
        /// Gets/sets the value that is added to or subtracted from the current value when the user clicks the down or up spinner button.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(1.0)]
        [LocalizedDescription("LD_WDG_WNEP_P_SpinButtonDelta")]
        public double SpinButtonsDelta
        {
            get
            {
                object val = this.GetEditorProp(new string[] { "SpinButtons", "Delta" });

                // The step defaults to 1.0 when nothing is stored. This must stay equal to the
                // DefaultValue attribute.
                if (!(val is double))
                    return 1.0;

                return (double)val;
            }
            set
            {
                this.SetEditorProp(value, new string[] { "SpinButtons", "Delta" });
            }
        }

        /// <summary>
        /// Gets/sets the width of the spin buttons.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        [LocalizedDescription("LD_WDG_WNEP_P_SpinButtonWidth")]
        public System.Web.UI.WebControls.Unit SpinButtonsWidth
        {
            get
            {
                object val = this.GetEditorProp(new string[] { "SpinButtons", "Width" });

                if (!(val is System.Web.UI.WebControls.Unit))
                    return System.Web.UI.WebControls.Unit.Empty;

                return (System.Web.UI.WebControls.Unit)val;
            }
            set
            {
                this.SetEditorProp(value, new string[] { "SpinButtons", "Width" });
            }
        }

        #endregion Editor dependent properties

    } // WebNumericEditProvider


#if OTHER_COPY // built from Infragistics/Web.UI.v11.1/GridControls/CellEditing.cs
    /// <summary>
    /// Provides a WebCurrencyEdit control.
    /// </summary>
    [Obsolete("This class is obsolete. Use the CurrencyEditorProvider instead.")]
    public class WebCurrencyEditProvider : WebNumericEditProvider
    {
        #region Constructors
        /// <summary>
        /// iInitializes a new instance of the <see cref="WebCurrencyEditProvider"/> class.
        /// </summary>
        public WebCurrencyEditProvider()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebCurrencyEditProvider"/> class. using the specified id.
        /// </summary>
        /// <param name="id">The id of the editor provider.</param>
        public WebCurrencyEditProvider(string id)
            : base(id)
        { }
        #endregion Constructors
        #region Overriden members

        /// <summary>
        /// Gets the name of the WebDataInput control.
        /// </summary>
        public override string Name
        {
            // This changes only the hosted type name, to
            // Infragistics.WebUI.WebDataInput.WebCurrencyEdit. Every numeric property and type
            // check is inherited unchanged.
            get { return "WebCurrencyEdit"; }
        }
        #endregion Overriden members
    }
#endif

} // Infragistics.Web.UI.GridControls
