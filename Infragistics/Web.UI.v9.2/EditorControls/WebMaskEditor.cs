using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Text editor that applies an input mask to the entered text.
	/// </summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
	[UltraLicense("WebMaskEditor")]
    [ValidationProperty("Value")]
    [DefaultProperty("InputMask")] // aid vs markup gen
	[ToolboxData("<{0}:WebMaskEditor runat=\"server\"></{0}:WebMaskEditor>")]
	public class WebMaskEditor : WebTextEditor
    {
        /// <summary>
        /// The mask editor keeps two parallel buffers of equal length. In mask, a character code of
        /// LastFlag (21) or less is an input position flag and anything higher is a literal. In
        /// txt, a code of 21 or less at an input position means the position is empty; a higher
        /// code is an entered character.
        /// </summary>
        private const string DisplayModeID = "A1";
        private const string ShowMaskOnFocusID = "B1";

        private const string DefInputMask = "CCCCCCCCCCCC";

        /// <summary>
        /// Odd flags are required positions and even flags are optional ones, except LastFlag
        /// ('#'), which is odd but treated as optional by IsRequiredMaskFilled.
        /// </summary>
        private const int LastFlag = 21;
        private StringBuilder mask;
        private StringBuilder txt;
        private bool realText;

        /// <summary>
        /// Initializes a new mask editor.
        /// </summary>
        public WebMaskEditor()
            : base()
        {
            _editType = 1;
        }

        #region Properties

        /// <summary>
        /// Gets or sets a string that defines the mask to apply.
        /// </summary>
        [System.ComponentModel.DefaultValue(DefInputMask)]
        [LocalizedDescription("LD_MaskEditor_InputMask")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [Editor("Infragistics.Web.UI.Design.MaskUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string InputMask
        {
            get
            {
                object o = ViewState["P"];
                if (!(o is string))
                {
                    return DefInputMask;
                }
                return (string)o;
            }
            set
            {
                object o = ViewState["P"];
                if (o is string && ((string)o).Equals(value))
                {
                    return;
                }
                // Passing the new mask explicitly makes DoMask keep the raw characters already
                // entered and lay them into the new mask in order.
                DoMask((string)(ViewState["P"] = value));
            }
        }

        /// <summary>
        /// Gets or sets the character value used for any required character position in input validation that does not get a valid character from the user.
        /// </summary>
        [System.ComponentModel.DefaultValue(' ')]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_MaskEditor_PadChar")]
        public char PadChar
        {
            get
            {
                object o = ViewState["L"];
                if (!(o is char))
                {
                    return ' ';
                }
                return (char)o;
            }
            set
            {
                // Characters below a space are stored as a space, because codes up to 21 would be
                // taken for mask flags.
                ViewState["L"] = (value < ' ') ? ' ' : value;
            }
        }

		/// <summary>
		/// Gets or sets the character that will represent a optional but not filled in input for masked TextBox.
		/// </summary>
		[System.ComponentModel.DefaultValue('_')]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_MaskEditor_PromptChar")]
		public char PromptChar
		{
			get
			{
				object o = ViewState["M"];
				if (!(o is char))
				{
					return '_';
				}
				return (char)o;
			}
			set
			{
				ViewState["M"] = (value < ' ') ? ' ' : value;
			}
		}


		/// <summary>
        /// Gets or sets the character used for empty input positions in the <see cref="Value"/>.
		/// </summary>
		[System.ComponentModel.DefaultValue(' ')]
		[NotifyParentProperty(true)]
        [LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_MaskEditor_EmptyPositionChar")]
		public char EmptyPositionChar
		{
			get
			{
				object o = ViewState["O"];
				if (!(o is char))
				{
					return ' ';
				}
				return (char)o;
			}
			set
			{
				ViewState["O"] = (value < ' ') ? ' ' : value;
			}
        }

        /// <summary>
        /// Gets or sets how the masked <see cref="Text"/>, the return value of <see cref="WebMaskEditor.Value"/> 
        /// property and data that is posted to the server are handled.
        /// </summary>
        [System.ComponentModel.DefaultValue(MaskDataMode.RawTextWithRequiredPrompts)]
        [LocalizedCategory("LC_Data")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_MaskEditor_DataMode")]
		public MaskDataMode DataMode
        {
            get
            {
				object o = ViewState["F"];
				if (!(o is MaskDataMode))
                {
                    return MaskDataMode.RawTextWithRequiredPrompts;
                }
				return (MaskDataMode)o;
            }
            set
            {
                ViewState["F"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value the specifies whether the mask is displayed when the text box control is empty and does not have focus.
		/// </summary>
		[System.ComponentModel.DefaultValue(MaskDisplayMode.BlankWhenEmpty)]
		[LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
		[LocalizedDescription("LD_MaskEditor_DisplayMode")]
		public MaskDisplayMode DisplayMode
		{
			get
			{
				object o = ViewState[DisplayModeID];
				if (!(o is MaskDisplayMode))
				{
					return MaskDisplayMode.BlankWhenEmpty;
				}
				return (MaskDisplayMode)o;
			}
			set
			{
				ViewState[DisplayModeID] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value the specifies whether the mask is displayed the control receives focus.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
		[LocalizedDescription("LD_MaskEditor_ShowMaskOnFocus")]
		public bool ShowMaskOnFocus
		{
			get
			{
				object o = ViewState[ShowMaskOnFocusID];
				if (!(o is bool))
				{
					return true;
				}
				return (bool)o;
			}
			set
			{
				ViewState[ShowMaskOnFocusID] = value;
			}
		}

        #endregion //Properties
        #region Hide props

        #region MaxLength

        /// <summary>
        /// Gets or sets the maximum number of characters allowed in the text box. 
        /// </summary>
        /// <value>One of the <see cref="System.Int32"/> values. The default is 0, which indicates that no limit is set.</value>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int MaxLength
        {
            get
            {
                // Length is governed by the mask, so any assigned value is discarded and no limit
                // is reported.
                return 0;
            }
            set
            {
            }
        }
        #endregion //MaxLength

        /// <summary>
        /// Gets or sets a value that indicates whether contents of the text box would get selected when it receives focus.
        /// </summary>
        [System.ComponentModel.DefaultValue(SelectionOnFocus.SelectAll)]
        public override SelectionOnFocus SelectionOnFocus
        {
            get
            {
                object o = ViewState["B"];
                if (!(o is SelectionOnFocus))
                {
                    return SelectionOnFocus.SelectAll;
                }
                return (SelectionOnFocus)o;
            }
            set
            {
                ViewState["B"] = value;
            }
        }
        #region TextMode
        /// <summary>
        /// Gets or sets a value indicating whether a text box is a single line, multiline, or password character text box.
        /// </summary>
        /// <value>
        /// One of the <see cref="TextBoxMode"/> enumeration values. 
        /// The default is <see cref="TextBoxMode.SingleLine"/>.
        /// </value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override TextBoxMode TextMode
        {
            get
            {
                return base.TextMode;
            }
            set
            {
            }
        }
        #endregion //TextMode

        #region Multiline
        /// <summary>
        /// Gets a value that indicates whether the text box allows multiple lines of input.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiLine MultiLine
        {
            get
            {
                return base.MultiLine;
            }
        }
        #endregion //Multiline
        #endregion
        #region Stateful props

        /// <summary>
        /// Gets or sets the entered characters without literals or prompts.
        /// </summary>
        [LocalizedDescription("LD_MaskEditor_RawText")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("LC_Data")]
        public string RawText
        {
            get
            {
                return GetRawTxt(MaskDataMode.RawText, false);
            }
            set
            {
                SetRawTxt(value);
            }
        }

        #region Value

        /// <summary>
        /// Gets or sets the contents of the WebMaskEditor control.
        /// </summary>
        /// <value>The contents in the form given by <see cref="DataMode"/>.</value>
        [LocalizedDescription("LD_TextEditor_Value")]
        public override object Value
        {
            get
            {
                MaskDataMode mode = this.DataMode;
                switch (mode)
                {
                    case MaskDataMode.AllText:
                    case MaskDataMode.RawTextWithLiterals:
                    case MaskDataMode.RawTextWithRequiredPromptsAndLiterals:
                        // this includes possible optional values to the data
                        return GetTxt(mode, EmptyPositionChar);

                    default:
                        return GetRawTxt(mode, false);
                }
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                MaskDataMode mode = this.DataMode;
                switch (mode)
                {
                    case MaskDataMode.AllText:
                    case MaskDataMode.RawTextWithLiterals:
                    case MaskDataMode.RawTextWithRequiredPromptsAndLiterals:
                        // include possible optional values to the data
                        this.Text = value.ToString();
                        break;

                    default:
                        SetRawTxt(value.ToString());
                        break;
                }
            }
        }
        #endregion //Value

		#region Text
		/// <summary>
		/// Gets or sets the masked text of the editor.
		/// </summary>
		/// <value>One of the <see cref="System.String"/> values. The default is String.Empty.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("LD_TextEditor_Text")]
		public override string Text
		{
			get
			{
				return GetTxt(MaskDataMode.AllText, PadChar);
			}
			set
			{
				SetTxt(value);
			}
		}

		/// <summary>
		/// Determines if the <see cref="Text"/> property is to be serialized.
		/// </summary>
		/// <returns>True if any input position holds data, false if not.</returns>
		protected override bool ShouldSerializeText()
		{
			return ShouldSerializeRealText();
		}

		/// <summary>
		/// Resets the <see cref="Text"/> property to its default value.
		/// </summary>
		public override void ResetText()
		{
			this.ResetRealText();
		}

		#endregion //Text

		#region RealText

		/// <summary>
        /// Gets or sets the combined value between the format and the user data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string RealText
		{
			get
			{
				return this.PersistantText;
			}
			set
			{
				this.PersistantText = value;
			}
		}

		/// <summary>
		/// Determines if the <see cref="RealText"/> property is different from the empty string value.
		/// </summary>
		/// <returns>True if the property contains state, false if not.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRealText()
		{
			// Refreshes the mask and txt buffers before they are read.
			this.DoMask(null);
			for (int i = this.mask.Length; i-- > 0; )
			{
				// in an input position, which is not empty
				if (this.mask[i] <= LastFlag && i < this.txt.Length && this.txt[i] > LastFlag)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Resets the <see cref="RealText"/> property to the initial values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetRealText()
		{
			if (this.txt == null)
			{
				return;
			}

			this.DoMask(null);

			// After DoMask both buffers have equal length, so indexing mask by txt positions is in
			// range.
			for (int i = this.txt.Length; i-- > 0; )
			{
				// reset data to mask, such as blank spaces
				if (this.mask[i] <= LastFlag)
				{
					// Putting the flag back marks the position as empty again.
					this.txt[i] = (char)this.mask[i];
				}
			}

			this.RealText = this.txt.ToString();
			this.UpdateDesigner0();
		}
		#endregion //RealText

		#endregion //Stateful props

        #region Overrides

        #region GetClientText

        /// <summary>
        /// Get the text to display when input is masked. The data itself is not masked with this format 
        /// since the data can alter the mask in certain situations.
        /// </summary>
        /// <returns>The text rendered to the client.</returns>
        public override string GetClientText()
        {
            this.DoMask(null);
            // Passing txt explicitly turns on the BlankWhenEmpty check in GetTxt, so an editor
            // with no entered characters renders an empty string in that display mode.
            return this.GetTxt(MaskDataMode.RawTextWithRequiredPromptsAndLiterals, (int)this.PadChar, this.txt);
        }



        #endregion //GetClientText

        #region LoadViewState

        /// <summary>
        /// Load the ViewState of the control.
        /// </summary>
        /// <param name="savedState">Saved state.</param>
        protected override void LoadViewState(Object savedState)
        {
            // Clearing the cached buffers forces DoMask to rebuild them from the loaded InputMask
            // and RealText.
            this.txt = null;
            this.realText = false;

            // DoMask reloads the mask if needed so saving it before to compare to the loaded one
            string currentMask = this.InputMask;

            // Loading user text and do any formating needed. DoMask creates a new mask from the loaded
            // InputMask, which could destroy user data if it is called before.
            base.LoadViewState(savedState);

            // if loaded mask wasn't the same as the one before then apply user format to the new mask
            if (!currentMask.Equals(InputMask))
            {
                UpdateFromRealText();
            }

        }

        private void UpdateFromRealText()
        {
            this.DoMask(null);

            // Get the current real text.
            string realText = this.RealText;

            // take the user data from the real text
            for (int m = 0; m < this.mask.Length; m++)
            {
                if (this.mask[m] <= LastFlag)
                {
                    // Characters above 31 count as entered data. Anything else, including a stored
                    // flag, returns the position to its empty flag.
                    this.txt[m] = (m < realText.Length && realText[m] > 31)
                        ? realText[m] : this.mask[m];
                }
            }
        }

        #endregion //LoadViewState

        /// <summary>
        /// Renders the client props.
        /// </summary>
        /// <param name="str">The buffer that receives the client properties.</param>
        public override void RenderProps(StringBuilder str)
        {
            // Order: raw text with prompts, InputMask, then one string of PromptChar, PadChar,
            // EmptyPositionChar, DataMode, DisplayMode, ShowMaskOnFocus flag and a trailing 0.
            str.Append('"').Append(this.ToClientString(this.GetRawTxt(MaskDataMode.RawTextWithAllPrompts, true))).Append("\",\"");
            str.Append(this.ToClientString(this.InputMask)).Append("\",\"");
            str.Append(this.ToClientString(this.PromptChar)).Append(this.ToClientString(this.PadChar));

			str.Append(this.ToClientString((char)this.EmptyPositionChar)).Append((Int32)this.DataMode);
			// The client expects DisplayMode inverted (1 - value) and ShowMaskOnFocus written as 0
			// for true and 4 for false.
			str.Append((1 - (Int32)this.DisplayMode)).Append((this.ShowMaskOnFocus ? 0 : 4)).Append("0\"");
        }

		/// <summary>
		/// Indicates whether the <see cref="WebMaskEditor"/> control contains data input in all required positions.
		/// </summary>
		/// <returns>True if no required positions are empty, false if not. Literals and optional positions are ignored with this method.</returns>
		public bool IsRequiredMaskFilled()
		{
            this.DoMask(null);
			for (int i = this.txt.Length; i-- > 0; )
			{
				// A position still holding an odd flag is a required input with no entry. LastFlag
				// is excluded because '#' is optional.
				if (this.txt[i] != LastFlag
					&& this.txt[i] <= LastFlag
					&& (this.txt[i] & 1) == 1)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the linked properties that need updating if not automatically updated by the <see cref="PersistentPropertyAttribute"/>.
		/// </summary>
		/// <returns>An array including the values RealText, RawText and RawTextWithPrompts that need manual updating.</returns>
		protected override string[] GetExtraPropertiesToUpdate()
		{
			// These properties derive from the mask buffers, so they are listed for manual
			// refresh.
			return new string[]
			{
				"RealText",
				"RawText",
				"RawTextWithPrompts"
			};
		}
        #endregion //Overrides

        #region Private Implementation

        /// <summary>
		/// Returns masked text; HTML encoded representation.
		/// </summary>
		/// <param name="prompts">The data mode that selects which empty positions are included.</param>
		/// <param name="emptyChar">The character used for empty input positions.</param>
		/// <returns>The masked text.</returns>
		private string GetTxt(MaskDataMode prompts, char emptyChar)
		{
			return this.GetTxt(prompts, emptyChar, null);
		}

		/// <summary>
		/// Returns masked text; HTML encoded representation.
		/// </summary>
		/// <param name="prompts">The data mode that selects which empty positions are included.</param>
		/// <param name="emptyChar">The character used for empty input positions; below 1 leaves them out.</param>
		/// <param name="text">The object to use as the data, or masked text.</param>
		/// <returns>The masked text.</returns>
		private string GetTxt(MaskDataMode prompts, int emptyChar, StringBuilder text)
		{
			this.DoMask(null);
			bool displayMask = false;
			if (text == null)
			{
				text = this.txt;
			}
			else
			{
				// The blank-when-empty rule applies only when the caller supplies the buffer. It
				// stays set until an entered character is found at an input position.
				displayMask = this.DisplayMode == MaskDisplayMode.BlankWhenEmpty;
			}

			StringBuilder s = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				int c = text[i];
				if (c <= LastFlag)
				{
					// Add prompts if needed, emptyChar has to be numeric
					if (prompts == MaskDataMode.RawTextWithLiterals
						|| (prompts == MaskDataMode.RawTextWithRequiredPromptsAndLiterals
						&& (c & 1) == 0))
					{
						// skip optional positions if literals are only filled
						continue;
					}
					else if ((c = emptyChar) >= 1)
					{
						// allow append
					}
					else
					{
						continue; // no character for empty positions
					}
				}
				else if (displayMask && this.mask[i] <= LastFlag)
				{
					displayMask = false;
				}

				s.Append((char)c);
			}

			return (displayMask) ? string.Empty : s.ToString();
		}

		/// <summary>
		/// Re-iterates the object data and re-postions points where user is required to enter text; HTML decoded value.
		/// </summary>
		/// <param name="v">The new value to apply.</param>
		private StringBuilder SetTxt(string v)
		{
			return SetTxt(v, false);
		}

		/// <summary>
		/// Re-iterates the object data and re-postions points where user is required to enter text; HTML decoded value.
		/// </summary>
		/// <param name="v">The new value to apply.</param>
		/// <param name="renderValue">Flag to indicate whether the output should be used only for rendering.</param>
		private StringBuilder SetTxt(string v, bool renderValue)
		{
			this.DoMask(null);
			int length = this.mask.Length;
			// In render mode a new buffer is filled and the editor's own state is left unchanged.
			StringBuilder txt = (renderValue)
				? new StringBuilder(length) : this.txt;
			txt.Length = 0;
			txt.Append(this.mask.ToString()); // starts out as copy
			if (v == null)
			{
				v = string.Empty;
			}

			for (int m = 0; m < length; m++)
			{
				// Text is matched by position. With mask "00-00", the value "12-34" fills both
				// digit pairs, and the '-' in the value is never read.
				if (this.mask[m] <= LastFlag
					&& m < v.Length)
				{
					// Characters the position does not accept leave the position empty. Characters
					// past the value's length leave positions empty too.
					txt[m] = (char)this.FilterChar(this.mask[m], v, m);
				}
			}

			if (!renderValue) // finish changes
			{
				this.txt = txt;
				this.RealText = txt.ToString();
				this.realText = true;
				this.UpdateDesigner0();
			}

			return txt;
		}

		/// <summary>
		/// Returns HTML encoded raw text value for this <see cref="WebMaskEditor"/>.
		/// </summary>
		/// <param name="prompts">Determines if the prompts, such as a space for emptyChar, is to be added to the output if not entered.</param>
		/// <param name="script">Determines if the string is getting rendered for script given the script safe emptyChar.</param>
		/// <returns>HTML encoded string value.</returns>
		private string GetRawTxt(MaskDataMode prompts, bool script)
		{
			// When rendering for script, empty positions are written as the "~^+=" marker; in that
			// case no empty character is printable, so a value with no entered characters comes
			// back as "".
			return this.GetRawTxt(prompts, (script) 
				? 3
				: this.EmptyPositionChar, null, script);
		}

		/// <summary>
		/// Returns HTML encoded raw text value for this <see cref="WebMaskEditor"/>.
		/// </summary>
		/// <param name="prompts">Determines if the prompts, such as a space for emptyChar, is to be added to the output if not entered.</param>
		/// <param name="emptyChar">The character used for empty input positions.</param>
		/// <param name="text">The text value being used to pull data.</param>
		/// <param name="script">Determines if empty positions are written in their script representation.</param>
		/// <returns>The raw text.</returns>
		private string GetRawTxt(MaskDataMode prompts, int emptyChar, StringBuilder text, bool script)
		{
			StringBuilder txt = new StringBuilder();
			this.DoMask(null);
			if (text == null)
			{
				text = this.txt;
			}

			bool nonEmpty = false;
			for (int i = 0; i < this.mask.Length; i++)
			{
				if (this.mask[i] <= LastFlag)
				{
					int c = text[i];
					if (c > LastFlag)
					{
						txt.Append((char)c);
						nonEmpty = true;
					}
					else if (prompts != MaskDataMode.RawTextWithRequiredPrompts
						|| (c & 1) != 0)
					{
						if (prompts != MaskDataMode.RawText && emptyChar > 0)
						{
							if (script)
							{
								txt.Append("~^+="); // script representation of an empty position
							}
							else
							{
								txt.Append((char)emptyChar);
							}
						}
					}
				}
			}

            // nothing entered and no printable empty character: return an empty string
			return (emptyChar < 32 && !nonEmpty)
				? string.Empty : txt.ToString();
		}

		/// <summary>
		/// Will re-iterate the text for the data and update the format to the new values; The parameter should be HTML encoded.
		/// </summary>
		/// <param name="v">The new value to apply.</param>
		/// <returns>The masked value where each value is a an individual position that stacks-up for the mask.</returns>
		private StringBuilder SetRawTxt(string v)
		{
			return SetRawTxt(v, false);
		}

		/// <summary>
		/// Will re-iterate the text for the data and update the format to the new values; The parameter should be HTML encoded.
		/// </summary>
		/// <param name="v">The new value to apply.</param>
		/// <param name="renderValue">Flag to indicate whether the output should be used only for rendering.</param>
		/// <returns>The masked value where each value is a an individual position that stacks-up for the mask.</returns>
		private StringBuilder SetRawTxt(string v, bool renderValue)
		{
			this.DoMask(null);
			int length = this.mask.Length;
			StringBuilder txt = (renderValue)
				? new StringBuilder(length) : this.txt;
			txt.Length = 0;
			txt.Append(this.mask.ToString()); // starts out as copy
			if (v == null)
			{
				v = string.Empty;
			}

			// The value is read in order and only input positions consume it. Mask "00-00" with
			// value "1234" gives "12-34". A character that is rejected still uses up its index.
			int i = 0;
			for (int m = 0; m < length; m++)
			{
				if (this.mask[m] <= LastFlag
					&& i < v.Length)
				{
					txt[m] = (char)this.FilterChar(this.mask[m], v, i++);
				}
			}

			if (!renderValue) // finish changes
			{
				this.txt = txt;
				this.RealText = txt.ToString();
				this.realText = true;
				this.UpdateDesigner0();
			}

			return txt;
		}

		#region Format Generation

		/// <summary>
		/// Creates the mask based upon the given mask or the <see cref="InputMask"/>.
		/// </summary>
		/// <param name="m">The mask to apply, or null to use the <see cref="InputMask"/> when the cached mask is not valid.</param>
		private void DoMask(string m)
		{
			bool isAutomatic = (null == m);
			string q = null;

			// The cached buffers count as valid only when RealText was non-empty when they were
			// built and both buffers have the same length. An editor with empty RealText therefore
			// rebuilds them on every call.
			bool hasMask = this.realText 
				&& this.mask != null && null != this.txt
				&& this.txt.Length == this.mask.Length;
			if (isAutomatic)
			{
				if (hasMask)
				{
					// cached value is still valid
					return;
				}

				m = this.InputMask;
			}
			else if (hasMask)
			{
				// store original raw data
				q = GetRawTxt(MaskDataMode.RawText, 0, null, false);
			}

            // current upper/lower case state
			int quote = 0;

			string s = string.Empty;
			string t = string.Empty;
			if (isAutomatic)
			{
				// The automatic rebuild reads stored RealText; an explicit mask starts from empty
				// text and relies on the captured raw entry.
				t = this.RealText;
			}

			// copy to use safely during potential loss of characters
			this.txt = new StringBuilder(t);
			this.realText = t.Length > 0;

			if (this.mask != null)
			{
				// get original data (pre re-formatting)
				StringBuilder r = new StringBuilder();
				// Collects the stored characters, including empty flags, at the old mask's input
				// positions, so entries carry over when literals move.
				for (int i = 0; i < this.mask.Length; i++)
				{
					if (this.mask[i] <= LastFlag
						&& i < this.txt.Length)
					{
						r.Append(this.txt[i]);
					}
				}

				s = r.ToString();
			}

			// now; do the mask
			this.txt = new StringBuilder();
			this.mask = new StringBuilder();

			int p = 0;
			int u = 0;
			for (int i = 0; i < m.Length; i++)
			{
				char c = m[i];
				int j = c;
				int f;

				// '>' and '<' switch case mode and emit no position. Repeating the same one
				// switches back, so ">A>A" makes only the first A upper case.
				if ((f = Flag(c, quote)) != 0)
				{
					if (f < 0)
					{
						quote = (quote == -f) ? 0 : -f;
						continue;
					}

					this.mask.Append((char)f);
					// Old input positions are preferred; stored text is the fallback when there
					// are fewer of them.
					if (p < s.Length)
					{
						f = this.FilterChar(f, s, p);
					}
					else if (u < t.Length)
					{
						f = this.FilterChar(f, t, u);
					}

					p++;
					u++;
				}
				else if (j == '\\'
					&& i + 1 < m.Length
					&& Flag(m[i + 1], 0) != 0)
				{
					// escaped mask character is a literal
					this.mask.Append((char)(f = m[++i]));
				}
				else
				{
					this.mask.Append((char)(f = j));
				}

				this.txt.Append((char)f);
			}

			if (q != null)
			{
				// restore original data - may be raw data from script
				SetRawTxt(q);
			}
		}

		/// <summary>
		/// Returns the mask flag for the current character and state.
		/// </summary>
		/// <param name="c">The character position to check.</param>
		/// <param name="upLow">The current level of upper-lower character case.</param>
		/// <returns>
		/// Returns a positive number for the current/next flag to use, a negative number to switch the case to the absoluate value, or
		/// 0 to use the unmodified value.
		/// </returns>
		internal static int Flag(int c, int upLow)
		{
			switch (c)
			{
				// [>] upper case
				case '>':
					return -1;

				// [<] lower case
				case '<':
					return -2;

				// [&] Any character. Character is required.
				case '&':
					c = 1;
					break;

				// [C] Any character. Character is optional.
				case 'C':
					c = 2;
					break;

				// [A] Letter or digit. Character is required.
				case 'A':
					c = 7;
					break;

				// [a] Letter or digit. Character is optional.
				case 'a':
					c = 8;
					break;

				// [L] Letter. Character is required.
				case 'L':
					c = 13;
					break;

				// [?] Letter. Character is optional.
				case '?':
					c = 14;
					break;

				// [0] Digit. Character is required.
				case '0':
					return 19;

				// [9] Digit. Character is optional.
				case '9':
					return 20;

				// [#] Digit or sign. Character is optional.
				case '#':
					return LastFlag;

				default: // any
					return 0;
			}

			// Case mode shifts a flag by 2 (upper) or 4 (lower) and keeps its parity. For example,
			// 'A' is 7, under '>' it becomes 9 and under '<' it becomes 11. Digit flags return
			// earlier and are never shifted.
			return c + (upLow * 2);
		}

		/// <summary>
		/// Returns a valid character to use based upon position and character data to set.
		/// </summary>
		/// <param name="f">The character flag for this position given by <see cref="Flag(int, int)"/>.</param>
		/// <param name="s">The string that has characters that need conversion.</param>
		/// <param name="i">The index of the position to query.</param>
		/// <returns>The new flag to use based upon the input <see cref="String"/>, or the input flag if the data is to be discarded.</returns>
		private int FilterChar(int f, string s, int i)
		{
			int c = s[i];
			if (c <= LastFlag)
			{
				// maintain
				return f;
			}

			int q;

			// Flags 1-6 accept any character, 7-12 letters or digits, 13-18 letters only and 19-21
			// digits.
			switch ((f - 1) / 6)
			{
				case 1:
					// Alphanumerical
					if (char.IsLetter((char)c) || char.IsDigit((char)c))
					{
						goto default;
					}

					return f; // out-of-range value ignored
				case 2:
					// Letter
					if (char.IsLetter((char)c))
					{
						goto default;
					}

					return f; // out-of-range value ignored
				case 3:
					// Numeric
                    if (f == LastFlag
                        && (c == 45 || c == 43))
                    {
                        goto default;
                    }

					if (char.IsDigit((char)c))
					{
						goto default;
					}

					return f; // out-of-range value ignored

				default:
					// The pair index modulo 3 selects the case rule: 0 keeps the character, 1
					// makes it upper case and 2 lower case. For example, flag 9 gives (8/2)%3 = 1,
					// so the character becomes upper case.
					if (0 == (q = (((f - 1) / 2) % 3)))
					{
						return c;
					}
					else if (q != 2)
					{
						// uppercase
						return char.ToUpper((char)c, System.Globalization.CultureInfo.InvariantCulture);
					}

					return char.ToLower((char)c, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Applies the posted value and marks it as invalid when a required position is empty.
		/// </summary>
		/// <param name="value">A <see cref="String"/> representing the value provided by the user.</param>
		protected internal override void SetPostValue(string value)
		{
            this.SetTxt(value);

			if(!this.IsRequiredMaskFilled())
			{
				// A non-null value marks the post as invalid. OnInvalidValue does nothing when
				// passed null.
				this.invalidValue = new EventArgs();
			}
		}
        #endregion //Format Generation
		#endregion //Private Implementation
        #region Events

        /// <summary>
		/// Fired when a new value is determined to be invalid on the client, such as when all required characters are not set.
		/// </summary>
		[LocalizedDescription("LD_WebMaskEditor_E_InvalidValue")]
		public event InvalidValueHandler InvalidValue
		{
			add
			{
				this.Events.AddHandler(ServerEvent_InvalidValue, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_InvalidValue, value);
			}
		}

        /// <summary>
        /// Called when <see cref="InvalidValue"/> is fired.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> of the event.</param>
		protected internal virtual void OnInvalidValue(EventArgs e)
		{
            if (e == null)
            {
                return;
            }

			InvalidValueHandler handler = this.Events[ServerEvent_InvalidValue] as InvalidValueHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

        #endregion //Events

        #region Base Class Overrides

        /// <summary>
        /// Loads the control state for the that has been previously saved.
        /// </summary>
        /// <param name="savedState">Saved state.</param>
        protected override void LoadControlState(object savedState)
        {
            // Cached buffers from before the load would hide the loaded state, so they are cleared
            // here.
            this.txt = null;
            this.realText = false;
            base.LoadControlState(savedState);
        }

        #endregion
    }
}
