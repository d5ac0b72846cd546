/*
 * Implements an ASP.NET web control for text entry. Most of its settings live in a RunBot property
 * store, keyed by short string IDs. Its text lives in view state, or in a private field when view
 * state is off at run time. Text assigned through Value, Text or SetPostValue is cleaned before it
 * reaches PersistantText: tabs become spaces, line breaks are dropped unless this is a plain
 * multi-line editor, and some edit types are upper-cased. The setter then sends design-time change
 * notices. Three lazily created child objects (buttons, postback flags, multi-line settings) have
 * their view state saved, loaded and tracked next to the control's own. Server events are stored
 * in the Events list under string keys, and Render clears the cached enabled flag before base
 * rendering.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Web;
using Infragistics.Web.Resources;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Validators read Text (ValidationProperty) while data controls read Value
    /// (ControlValueProperty); both end up at the same stored string because the Value getter
    /// returns Text.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    [Designer("Infragistics.Web.UI.Design.TextEditorDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [ValidationProperty("Text")]
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:WebTextEditor runat=\"server\" ></{0}:WebTextEditor>")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebTextEditor")]
    [ControlValueProperty("Value")]
    public class WebTextEditor : ControlMain, ISupportSpellCheck
    {
        #region Private fields

        /// <summary>
        /// The constructor sets this as the default tooltip, and GetToolTip compares against it, so
        /// a password editor that keeps the default shows no tooltip.
        /// </summary>
        private const string ToolTipDef = "{0}";
		/// <summary>
		/// These short IDs are the keys into the RunBot property store, apart from TextID, which
		/// keys ViewState directly. Each key must stay unique, because two properties sharing a key
		/// would overwrite each other's value.
		/// </summary>
		internal const string TextModeID = "A";
		internal const string SelectionOnFocusID = "B";
		private const string FocusOnInitializationID = "C";
		internal const string MaxLengthID = "D";
		private const string TextID = "E";
		internal const string DataModeID = "F";
		private const string ReadOnlyID = "G";
		internal const string NullableID = "J";
		private const string NullTextCssClassID = "I";
		private const string NullTextID = "K";
		internal const string PadCharID = "L";
		internal const string PromptCharID = "M";
		internal const string HorizontalAlignID = "N";
		internal const string EmptyPositionCharID = "O";
		internal const string InputMaskID = "P";
		internal const string MinValueID = "R";
		internal const string MaxValueID = "S";
		internal const string FormatID = "T";
		private const string HideEnterKeyID = "Q";
		internal const string DisplayFormatID = "U";
		private const string EnableAltPlusDigitsID = "W";
		private const string FocusCssClassID = "X";
		private const string HoverCssClassID = "Y";
		private const string CssClassID = "Z";
		internal const string SpinDeltaID = "Z1";
		internal const string SpinOnlyOneFieldID = "Z2";
		private const string CausesValidationID = "Z3";
		private const string ValidationGroupID = "Z4";

		/// <summary>
		/// The Events list stores handlers under these strings; the add, remove and On... members
		/// must use the same key for a given event.
		/// </summary>
		internal const string ServerEvent_ValueChanged = "ValueChanged";
        internal const string ServerEvent_InvalidValue = "InvalidValue";
		internal const string ServerEvent_EnterKeyPress = "EnterKeyPress";
		internal const string ServerEvent_CustomButtonClick = "CustomButtonClick";


		/// <summary>
		/// Created on first read of Buttons, so it stays null (and is skipped when view state is
		/// saved) until something touches the property.
		/// </summary>
		private TextEditorButtons _buttons;

        private TextEditorAutoPostBackFlags _autoPostBackFlags;
        private MultiLine _multiLine;

        /// <summary>
        /// Round-trips through control state via SaveControlState and LoadControlState; the Value
        /// property does not read this field, it returns Text.
        /// </summary>
        private object _value;
        /// <summary>
        /// Used only when view state is disabled outside design mode; while it is null the getter
        /// falls back to ViewState[TextID].
        /// </summary>
        private string _persistantText;

        /// <summary>
        /// Any value above 0 keeps line breaks out of multi-line text, turns off spell checking and
        /// skips HTML escaping in ToElementValue; values 4 through 6 also upper-case the text.
        /// </summary>
        internal int _editType;
        /// <summary>
        /// Tri-state cache for HasButtons: 0 means not yet computed, 1 means buttons are present,
        /// -1 means none.
        /// </summary>
        private int _hasButtons;

        #endregion //Private fields

        public WebTextEditor()
        {
            // Sets the tooltip to "{0}" so that it matches the DefaultValue declared on ToolTip.
            this.ToolTip = ToolTipDef;
        }

		#region PUBLIC PROPERTIES/METHODS

        [DefaultValue(false)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TextEditor_ReadOnly")]
		[LocalizedCategory("LC_Behavior")]
		public bool ReadOnly
		{
			get
			{
				return this.RunBot.GetValue(ReadOnlyID, false);
			}
			set
			{
				this.RunBot.SetValue(ReadOnlyID, value);
			}
		}

        [NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_EnableAltPlusDigits")]
		[DefaultValue(true)]
		public virtual bool EnableAltPlusDigits
		{
			get
			{
				return this.RunBot.GetValue(EnableAltPlusDigitsID, true);
			}
			set
			{
				this.RunBot.SetValue(EnableAltPlusDigitsID, value);
			}
		}

        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_TextEditor_HideEnterKey")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool HideEnterKey
        {
            get
            {
                return this.RunBot.GetValue(HideEnterKeyID, false);
            }
            set
            {
                this.RunBot.SetValue(HideEnterKeyID, value);
            }
        }

        [DefaultValue(0)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_MaxLength")]
		public virtual int MaxLength
		{
			get
			{
				return this.RunBot.GetValue(MaxLengthID, 0);
			}
			set
			{
				this.RunBot.SetValue(MaxLengthID, value);
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[LocalizedDescription("LD_TextEditor_FocusOnInitialization")]
		public bool FocusOnInitialization
		{
			get
			{
				return this.RunBot.GetValue(FocusOnInitializationID, false);
			}
			set
			{
				this.RunBot.SetValue(FocusOnInitializationID, value);
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TextEditor_FocusCssClass")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		public string FocusCssClass
		{
			get
			{
				return this.RunBot.GetValue(FocusCssClassID, string.Empty);
			}
			set
			{
				// ValidateCss throws NotSupportedException when the value contains a comma or a
				// quote, so a rejected value never reaches the store; null passes through
				// unchanged.
				this.RunBot.SetValue(FocusCssClassID, ValidateCss(value));
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[LocalizedDescription("LD_TextEditor_HoverCssClass")]
		public string HoverCssClass
		{
			get
			{
				return this.RunBot.GetValue(HoverCssClassID, string.Empty);
			}
			set
			{
				this.RunBot.SetValue(HoverCssClassID, ValidateCss(value));
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[LocalizedDescription("LD_TextEditor_NullTextCssClass")]
		public string NullTextCssClass
		{
			get
			{
				return this.RunBot.GetValue(NullTextCssClassID, string.Empty);
			}
			set
			{
				this.RunBot.SetValue(NullTextCssClassID, ValidateCss(value));
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TextEditor_NullText")]
		[LocalizedCategory("LC_Behavior")]
		public string NullText
		{
			get
			{
				return this.RunBot.GetValue(NullTextID, string.Empty);
			}
			set
			{
				this.RunBot.SetValue(NullTextID, value);
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TextEditor_CausesValidation")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		public bool CausesValidation
		{
			get
			{
				return this.RunBot.GetValue(CausesValidationID, false);
			}
			set
			{
				this.RunBot.SetValue(CausesValidationID, value);
			}
		}

		[LocalizedDescription("LD_TextEditor_ValidationGroup")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public string ValidationGroup
		{
			get
			{
                return this.RunBot.GetValue(ValidationGroupID, string.Empty);
			}
			set
			{
                // The same characters are rejected as in ValidateCss, but this setter throws
                // ArgumentException instead; null and empty strings are accepted.
                if (value != null &&
                    (value.IndexOf(',') >= 0  || value.IndexOf('"') >= 0 || value.IndexOf('\'') >= 0))
				{
					string message = SR.GetString("LS_TextEditor_ValidationGroupException");
					throw new ArgumentException(message);
				}

                this.RunBot.SetValue(ValidationGroupID, value);
			}
		}

		/// <summary>
		/// Hidden from the property grid and IntelliSense but still stored; when nothing is set,
		/// reads return true.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_TextEditor_Nullable")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [NotifyParentProperty(true)]
        public virtual bool Nullable
		{
			get
			{
				return this.RunBot.GetValue(NullableID, true);
			}
			set
			{
				this.RunBot.SetValue(NullableID, value);
			}
		}

		[DefaultValue("")]
		[LocalizedDescription("LD_P_CssClass")]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		public string CssClass
		{
			get
			{
				return this.RunBot.GetValue(CssClassID, string.Empty);
			}
			set
			{
				this.RunBot.SetValue(CssClassID, ValidateCss(value));
			}
		}

		[DefaultValue(TextBoxMode.SingleLine)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_TextMode")]
		public virtual TextBoxMode TextMode
		{
			get
			{
				// Enums are stored as ints in RunBot and cast back on read; an unset key yields
				// SingleLine.
				return (TextBoxMode)this.RunBot.GetValue(TextModeID, (int)TextBoxMode.SingleLine);
			}
			set
			{
				this.RunBot.SetValue(TextModeID, (int)value);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(HorizontalAlign.NotSet)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_TextEditor_HorizontalAlign")]
		public virtual HorizontalAlign HorizontalAlign
		{
			get
			{
				return (HorizontalAlign)this.RunBot.GetValue(HorizontalAlignID, (int)HorizontalAlign.NotSet);
			}
			set
			{
				this.RunBot.SetValue(HorizontalAlignID, (int)value);
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(SelectionOnFocus.NotSet)]
		[LocalizedDescription("LD_TextEditor_SelectionOnFocus")]
		public virtual SelectionOnFocus SelectionOnFocus
		{
			get
			{
				return (SelectionOnFocus)this.RunBot.GetValue(SelectionOnFocusID, (int)SelectionOnFocus.NotSet);
			}
			set
			{
				this.RunBot.SetValue(SelectionOnFocusID, (int)value);
			}
		}

		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TextEditor_Tooltip")]
		[DefaultValue("{0}")]
		[LocalizedCategory("LC_Behavior")]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}

		/// <summary>
		/// Example: with mode Password and the tooltip still "{0}", the result is an empty string;
		/// any other tooltip, or any other mode, is returned unchanged.
		/// </summary>
		internal string GetToolTip(TextBoxMode mode)
		{
			string retval = base.ToolTip;

			if (mode == TextBoxMode.Password && retval.Equals(ToolTipDef))
				return string.Empty;

			return retval;
		}

		#region Hidden properties

		/// <summary>
		/// The overrides in this region only add designer attributes; reads and writes go straight
		/// to the base WebControl.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				base.BorderColor = value;
			}
		}

		[NotifyParentProperty(true)]
		public override Unit BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				base.BorderWidth = value;
			}
		}

		[NotifyParentProperty(true)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}

		#endregion //Hidden properties

		

		#region Property accessors (multi usage)

		//Value

		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_TextEditor_Value")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(StringConverter))]
		[Bindable(true)]
		public virtual object Value
		{
			get
			{
				// Values round-trip as text, so assigning the integer 5 makes Value return the
				// string "5".
				return this.Text;
			}
			set
			{
				// Null becomes an empty string; any other object goes through ToString and then
				// through the Text setter's cleanup.
				this.Text = value == null ? "" : value.ToString();

				if (this.DesignMode)
					UpdateDesigner(this, "Text");
			}
		}

		#region Value persistance

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeValue()
		{
			// Value shares its storage with Text, so it is serialised exactly when Text is
			// non-empty.
			return ShouldSerializeText();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetValue()
		{
			// Notifies the designer about "Value", while ResetText notifies "Text"; the
			// PersistantText setter reached through Text already reports both.
			this.Text = string.Empty;

			if (this.DesignMode)
				UpdateDesigner(this, "Value");
		}
		#endregion //Value persistance

		//Text
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_TextEditor_Text")]
		public virtual string Text
		{
			get
			{
				return this.PersistantText;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				else
				{
					// Tabs always become spaces. Carriage returns and line feeds are removed
					// unless _editType is 0 and TextMode is MultiLine. Example: "a\tb\r\nc"
					// becomes "a bc" in a single-line editor and "a b\r\nc" in a plain multi-line
					// one.
					value = value.Replace('\t', ' ');

					if (_editType > 0 || this.TextMode != TextBoxMode.MultiLine)
						value = value.Replace("\r", string.Empty).
							Replace("\n", string.Empty);
				}

				this.PersistantText = value;
			}
		}

		#region Text persistance

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeText()
		{
			// Reads Text, which never returns null, so Length is always available here.
			return this.Text.Length > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetText()
		{
			this.Text = string.Empty;

			if (this.DesignMode)
				UpdateDesigner(this, "Text");
		}
		#endregion //Text persistance

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual string PersistantText
		{
			get
			{
				// A non-null field takes priority over ViewState; when neither holds a string, the
				// getter returns an empty string.
				string s = _persistantText;
				if (s == null)
				{
					s = this.ViewState[TextID] as string;
				}
				return s != null ? s : string.Empty;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				else
				{
					// Upper-casing uses the invariant culture, so the result does not depend on
					// the request's culture.
					if (_editType >= 4 && _editType <= 6)
						value = value.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				}

				// With view state off at run time, the text is kept in the field and value is set
				// to null, so nothing is written to ViewState below.
				if (!this.EnableViewState && !this.DesignMode)
				{
					_persistantText = value;
					value = null;
				}

				if (value != null)
				{
					this.ViewState[TextID] = value;
				}

				// Does nothing outside design mode; in the designer it reports Text, Value and any
				// extra properties as changed.
				this.UpdateDesigner0();
			}
		}

		//ClientEvents
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ClientEvents")]
        [LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public virtual TextEditorClientEvents ClientEvents
		{
			get
			{
				return (TextEditorClientEvents)GetClientEventsObject();
			}
		}

        /// <summary>
        /// Passes IsTrackingViewState so that the new object knows whether view-state tracking has
        /// already started.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new TextEditorClientEvents(this, IsTrackingViewState);
        }

		//AutoPostBackFlags
        [LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebTextEditor_AutoPostBackFlags")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public TextEditorAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_autoPostBackFlags == null)
				{
					// Created with the current tracking status, like the other lazily created
					// child objects.
					_autoPostBackFlags = new TextEditorAutoPostBackFlags(IsTrackingViewState);
				}
				return _autoPostBackFlags;
			}
		}
		#region AutoPostBackFlags persistance

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			// False when the object was never created or is empty, so merely reading
			// AutoPostBackFlags does not cause it to be persisted.
			return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAutoPostBackFlags()
		{
			// Only resets an object that exists and holds data; otherwise the call does nothing
			// and creates nothing.
			if (this.ShouldSerializeAutoPostBackFlags())
				this.AutoPostBackFlags.Reset();
		}
		#endregion //AutoPostBackFlags persistance

		//Buttons
        [LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebTextEditor_Buttons")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public virtual TextEditorButtons Buttons
		{
			get
			{
				if (_buttons == null)
				{
					_buttons = new TextEditorButtons(this, IsTrackingViewState);
				}
				return _buttons;
			}
		}

		#region Buttons persistance

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeButtons()
		{
			return _buttons != null && !_buttons.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetButtons()
		{
			if (this.ShouldSerializeButtons())
				this.Buttons.Reset();
		}
		#endregion //Buttons persistance

		//MultiLine
        [LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebTextEditor_MultiLine")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public virtual MultiLine MultiLine
		{
			get
			{
				if (_multiLine == null)
				{
					_multiLine = new MultiLine(IsTrackingViewState);
				}
				return _multiLine;
			}
		}

		#region MultiLine persistance

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeMultiLine()
		{
			return _multiLine != null && !_multiLine.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMultiLine()
		{
			if (this.ShouldSerializeMultiLine())
				this.MultiLine.Reset();
		}
		#endregion //MultiLine persistance

		#endregion //Property accessors (multi usage)

		#endregion //PUBLIC PROPERTIES/METHODS

		#region INTERNAL PROPERTIES/METHODS

		internal double GetSpinDelta()
		{
			// Defaults to a step of 1.0 when no SpinDeltaID value has been stored.
			return this.RunBot.GetValue(SpinDeltaID, 1.0);
		}

		internal bool GetSpinOnlyOneField()
		{
			return this.RunBot.GetValue(SpinOnlyOneFieldID, false);
		}

		/// <summary>
		/// Cache for Enabled0: 0 means unknown, 1 means enabled, -1 means disabled. Render clears
		/// it to 0 on each pass.
		/// </summary>
		int enabled0;
		internal bool Enabled0
		{
			get
			{
				Control c = this;
				// Starts at this control and walks up Parent links. The first WebControl with
				// Enabled false sets -1; running past the root sets 1. Example: an editor inside a
				// disabled Panel yields -1, so Enabled0 is false.
				while (enabled0 == 0)
				{
					if (c == null)
					{
						enabled0 = 1; break;
					}
					WebControl wc = c as WebControl;

					if (wc != null && wc.Enabled == false)
						enabled0 = -1;
					else
						c = c.Parent;
				}
				return enabled0 >= 0;
			}
		}

		#endregion //INTERNAL PROPERTIES/METHODS

		#region OVERRIDDEN METHODS

		protected override RunBot CreateRunBot()
		{
			return new TextEditorRunBot(this);
		}

		protected override RendererBase CreateRenderer()
		{
			return new TextEditorRenderer();
		}

		/// <summary>
		/// Slot order is 0 for buttons, 1 for postback flags and 2 for multi-line settings, and it
		/// must match LoadAdditionalViewState. Returning null when all slots are null lets the
		/// control save no extra state.
		/// </summary>
		protected override object SaveAdditionalViewState()
		{
			bool hasvalue = false;
			object[] childStates = new object[3];

			if (_buttons != null)
			{
				if ((childStates[0] = ((IStateManager)_buttons).SaveViewState()) != null)
					hasvalue = true;
			}
			if (_autoPostBackFlags != null)
			{
				if ((childStates[1] = ((IStateManager)_autoPostBackFlags).SaveViewState()) != null)
					hasvalue = true;
			}
			if (_multiLine != null)
			{
				if ((childStates[2] = ((IStateManager)_multiLine).SaveViewState()) != null)
					hasvalue = true;
			}
			
			return hasvalue ? (object)childStates : null;
		}

		protected override void LoadAdditionalViewState(object savedState)
		{
			object[] states = savedState as object[];

			// Loads through the property getters, so a child object is created only when its slot
			// holds state; shorter or non-array input is ignored.
			if (states != null && states.Length >= 3)
			{
				if (states[0] != null)
					((IStateManager)this.Buttons).LoadViewState(states[0]);
				if (states[1] != null)
					((IStateManager)this.AutoPostBackFlags).LoadViewState(states[1]);
				if (states[2] != null)
					((IStateManager)this.MultiLine).LoadViewState(states[2]);
			}
		}
		/// <summary>
		/// The getters create all three child objects here, so every later change to them is
		/// recorded for the next view-state save.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			((IStateManager)this.Buttons).TrackViewState();
			((IStateManager)this.AutoPostBackFlags).TrackViewState();
			((IStateManager)this.MultiLine).TrackViewState();
		}

		#endregion //OVERRIDDEN METHODS

		#region Events

        /// <summary>
        /// Fires when the <see cref="WebTextEditor"/> value is updated
        /// </summary>
		[LocalizedDescription("LD_WebTextEditor_E_ValueChanged")]
		public event TextEditorValueChangedEventHandler ValueChanged
		{
			add
			{
				// Handlers are keyed by the shared string constants, which the On... methods use
				// to look them up again.
				this.Events.AddHandler(ServerEvent_ValueChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_ValueChanged, value);
			}
		}

		[LocalizedDescription("LD_WebTextEditor_E_EnterKeyPress")]
		public event TextEditorEnterKeyPressEventHandler EnterKeyPress
		{
			add
			{
				this.Events.AddHandler(ServerEvent_EnterKeyPress, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_EnterKeyPress, value);
			}
		}

		[LocalizedDescription("LD_WebTextEditor_E_CustomButtonClick")]
		public event EventHandler CustomButtonClick
		{
			add
			{
				this.Events.AddHandler(ServerEvent_CustomButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_CustomButtonClick, value);
			}
		}

		#region Raise Events

		/// <summary>
		/// Raises the ValueChanged server event.
		/// </summary>
		protected internal virtual void OnValueChanged(TextEditorValueChangedEventArgs e)
		{
			// The as-cast yields null when no handler is registered, and in that case the event is
			// simply not raised.
			TextEditorValueChangedEventHandler eh = this.Events[ServerEvent_ValueChanged] as TextEditorValueChangedEventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Raises the EnterKeyPress server event.
		/// </summary>
		protected internal virtual void OnEnterKeyPress(EventArgs e)
		{
			TextEditorEnterKeyPressEventHandler eh = this.Events[ServerEvent_EnterKeyPress] as TextEditorEnterKeyPressEventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Raises the CustomButtonClick server event.
		/// </summary>
		protected internal virtual void OnCustomButtonClick(EventArgs e)
		{
			EventHandler eh = this.Events[ServerEvent_CustomButtonClick] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		#endregion //Raise Events

		#endregion //Events

		#region Implementation

		#region INTERNAL
		internal bool HasButtons
		{
			get
			{
				// Computed once at run time and then fixed, since this private field is written
				// only here; in design mode it is recomputed on every read so that designer edits
				// show. Example: a nonzero SpinButtonsDisplay with TextMode SingleLine gives 1
				// (true), while the same setting with MultiLine gives -1 (false).
				if (_hasButtons == 0 || DesignMode)
				{
					_hasButtons = (Buttons.SpinButtonsDisplay != 0 ||
						Buttons.CustomButtonDisplay != 0) && TextMode != TextBoxMode.MultiLine  ? 1 : -1;
				}

				return _hasButtons > 0;
			}
		}


		/// <summary>
		/// Set by Focus in place of calling base.Focus; this class only records the request.
		/// </summary>
		internal bool setFocus;

		#region Focus

        /// <summary>
        /// Sets the focus on the WebTextEditor
        /// </summary>
		public override void Focus()
		{
			this.setFocus = true;
		}

		#endregion //Focus
		#endregion //INTERNAL

		internal string GetUrl(TextImageButton button, int type, int state)
		{
			// The cast holds while CreateRunBot returns a TextEditorRunBot; an override returning
			// another RunBot type would make it throw InvalidCastException.
			return ((TextEditorRunBot)this.RunBot).GetUrl(button, type, state);
		}

		#region Render methods

		protected override void Render(HtmlTextWriter writer)
		{
			// Clearing the cache makes Enabled0 re-walk the parents during this render, picking up
			// Enabled changes made earlier in the request.
			enabled0 = 0;
			if (!DesignMode)
			{
				BeforeRenderToClient();
			}

			base.Render(writer);
		}


		#endregion //Render methods

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registering for control state is what makes the page call SaveControlState and
            // LoadControlState; it is skipped in the designer and when there is no page.
            if (this.Page != null)
            {
                if (!DesignMode)
                    this.Page.RegisterRequiresControlState(this);
            }
        }

        #region ControlState
        protected override void LoadControlState(object savedState)
        {
            // Control state is kept even when view state is disabled, so this value survives
            // postbacks in either case.
            _value = savedState;
        }

        protected override object SaveControlState()
        {
            return _value;
        }
        #endregion

        #region Value changed

        internal int numericFactorState;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void SetPostValue(string value)
		{
			// Posted text goes through Value and Text, so it gets the same tab, line-break and
			// upper-case handling as text set in code.
			this.Value = value;
		}
		#endregion //Value changed

		internal bool UseHiddenDivWrapper;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetClientText()
		{
			// Virtual hook; the base version returns the stored text unchanged.
			return this.Text; 
		}

		internal EventArgs invalidValue;

		#region ToClient

		internal string ToClientString(char ch)
		{
			// Only the backslash and the double quote gain a leading backslash; for example '"'
			// becomes \".
			if (ch == '\\' || ch == '"')
				return "\\" + ch;
			return ch.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		internal string ToClientString(string s)
		{
			// Scans from the end, so each insertion shifts only characters already handled.
			// Example: a"b\ becomes a\"b\\. s must not be null, because s.Length would throw.
			for (int i = s.Length - 1; i >= 0; i--)
			{
				if (s[i] == '\\' || s[i] == '"')
				{
					s = s.Substring(0, i) + "\\" + s.Substring(i);
				}
			}
			return s;
		}

		internal string ToElementValue(string s)
		{
			// Ampersands are escaped before quotes, so the "&" inside "&quot;" is not escaped a
			// second time. This applies only to a plain multi-line editor.
			if (_editType == 0 && TextMode == TextBoxMode.MultiLine)
				s = s.Replace("&", "&amp;").Replace("\"", "&quot;");
			return s;
		}

		/// <summary>
		/// Empty hook that Render calls only at run time, before base rendering.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void BeforeRenderToClient()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void RenderProps(StringBuilder str)
		{
			// Appends Text as it is; derived editors override this to write their own properties.
			str.Append(this.Text);
		}

		#endregion //ToClient

		internal void UpdateDesigner0()
		{
			if (this.DesignMode)
			{
				UpdateDesigner(this, "Text");
				UpdateDesigner(this, "Value");

				string[] props = GetExtraPropertiesToUpdate();
				// A null array counts as zero extra properties; the loop walks the array from the
				// last entry to the first.
				int i = (props == null ? 0 : props.Length);
				while (i-- > 0)
					UpdateDesigner(this, props[i]);
			}
		}

		protected virtual string[] GetExtraPropertiesToUpdate()
		{
			return null;
		}

		internal static void UpdateDesigner(WebControl control, string propName)
		{
			// Without a Site, as at ordinary run time, the method returns early and reports
			// nothing.
			ISite site = control.Site;
			if (site == null)
				return;
			object serviceObj = null;
			object designerHost = site.GetService(typeof(IDesignerHost));
			// If the host or the change service is missing, nothing is reported and no error is
			// raised.
			if (designerHost is IDesignerHost)
			{
				serviceObj = ((IDesignerHost)designerHost).GetService(typeof(IComponentChangeService));
				if (serviceObj is IComponentChangeService)
				{
					// A null or unknown property name leaves the descriptor null, and the change
					// is then reported for the whole component.
					MemberDescriptor propertyDescriptor = propName == null ? null : TypeDescriptor.GetProperties(control)[propName];
					((IComponentChangeService)serviceObj).OnComponentChanged(control, propertyDescriptor, null, null);
				}
			}
		}

		internal static string ValidateCss(string css)
		{
			// Rejects commas, double quotes and single quotes; null and empty values are returned
			// as they are.
			if (css != null &&
				(css.IndexOf(',') >= 0 || css.IndexOf('"') >= 0 || css.IndexOf('\'') >= 0))
			{
				string message = SR.GetString("LS_TextEditor_CssClassException");
				throw new NotSupportedException(message);
			}
			return css;
		}

		#endregion //Implementation


        #region ISupportSpellCheck Members

        bool ISupportSpellCheck.EnableSpellChecking
        {
            get
            {
                // Spell checking is off for password editors and for any nonzero _editType, and on
                // otherwise.
                if (this.TextMode == TextBoxMode.Password || _editType > 0)
                    return false;
                return true;
            }
        }

        string ISupportSpellCheck.ClientSideObjectDelegate
        {
            get
            {
                // Returns "$find", the client-side function name handed to the spell checker for
                // locating this control's client object; get_value and set_value below are the
                // method names it uses to read and write the text.
                return "$find";
            }
        }

        string ISupportSpellCheck.ClientSideGetTextDelegate
        {
            get
            {
                return "get_value";
            }
        }

        string ISupportSpellCheck.ClientSideSetTextDelegate
        {
            get
            {
                return "set_value";
            }
        }

        #endregion
    }
}
