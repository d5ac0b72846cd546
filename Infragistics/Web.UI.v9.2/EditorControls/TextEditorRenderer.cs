/*
 * Renders a text editor control as HTML. RenderContents is the entry point: it stores the editor
 * and the display text in fields, writes any wrapper and the client state, then picks one of three
 * shapes. An editor with buttons becomes a one-row table holding an input cell and button cells, a
 * multiline editor becomes a textarea, and any other editor becomes a single input. In design mode
 * it may replace the null text, add extra CSS classes and put a positioned DIV around the element.
 * The helper methods read the fields set at the start of RenderContents, so they only work after
 * it has run.
 */
#region Using directives

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Drawing;
using Infragistics.Web.UI;
using System.Globalization;
using System.ComponentModel;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.Framework;
using System.Text;
using System.Drawing.Design;

#endregion

namespace Infragistics.Web.UI.EditorControls
{
	#region TextEditorRenderer

	/// <summary>
	/// Renderer for WebTextEditor control.
	/// </summary>
	public class TextEditorRenderer : RendererBase
	{
		#region Constants

		/// <summary>
		/// Marker values written with AddXAttribute under ClientAttributeMarker, so client script
		/// can tell the spin buttons and the input apart; RenderButton writes the literal "2" for
		/// the custom button, which is the same value as Client_MarkerButton.
		/// </summary>
		internal const string Client_MarkerButton1 = "0";
		internal const string Client_MarkerButton2 = "1";
		internal const string Client_MarkerButton = "2";
		internal const string Client_MarkerInput = "3";

        internal const string ClientStateSuffix = ":i";

        #endregion Constants

        #region Private members

        /// <summary>
        /// Set at the start of RenderContents and read by every helper in place of this.Control.
        /// </summary>
        WebTextEditor _editor;

        /// <summary>
        /// Assigned only in design mode and read only by the design-mode branches of the helpers;
        /// holds the null-text class, the negative class, or both, joined by spaces.
        /// </summary>
        string designInputCss;

        /// <summary>
        /// Display text after editor.ToElementValue; used as the input's value attribute or as the
        /// textarea's content.
        /// </summary>
        string inputText;

		#endregion Private members

		#region Overrides

		/// <summary>
		/// Renders contents
		/// </summary>
		/// <param name="writer"></param>
		protected internal override void RenderContents( HtmlTextWriter writer )
		{
			// The cast expects the renderer's control to be a WebTextEditor; the result is cached
			// in _editor for the helpers.
			WebTextEditor editor = _editor = this.Control as WebTextEditor;
			bool designMode = this.DesignMode;
			bool widthRendered = false;
			TextBoxMode textMode = editor.TextMode;
			bool multiline = textMode == TextBoxMode.MultiLine;

			if ( !designMode )
			{
                // This hidden DIV is closed by the final RenderEndTag at the bottom of
                // RenderContents.
                if ( editor.UseHiddenDivWrapper )
                {
                    writer.AddStyleAttribute( HtmlTextWriterStyle.Visibility, "hidden" );
                    writer.AddStyleAttribute( HtmlTextWriterStyle.Display, "none" );
                    writer.RenderBeginTag( HtmlTextWriterTag.Div );
                }

                // The title, id and standard attributes are queued after the client state field is
                // written, so they attach to the editor's own outer element (table, textarea or
                // input).
                RenderClientStateField( writer );

				string toolTip = editor.GetToolTip( textMode );

				if( toolTip.Length > 0 )
					writer.AddAttribute( HtmlTextWriterAttribute.Title, toolTip);

				writer.AddAttribute( HtmlTextWriterAttribute.Id, editor.ClientID );

				base.AddStandardAttributesToRender( writer );

                inputText = editor.ToElementValue(editor.GetClientText());
            }
			else		// if design mode
			{
                string text = editor.GetClientText();
                string nullText = editor.NullText;
                bool useNullText = false;
                object val = editor.Value;

                // Null text replaces the value only when NullText is non-empty and the value is
                // null, the string "NaN", empty, or DateTime.MinValue; for example, an empty
                // numeric editor shows NullText with the class from app-styling index 16.
                if (nullText.Length > 0)
                {
                    if (val == null || val.ToString() == "NaN" || val.ToString() == String.Empty ||
                            val is DateTime && (DateTime)val == DateTime.MinValue)
                    {
                        useNullText = true;
                    }
                }

                designInputCss = String.Empty;

                if (useNullText)
                {
                    designInputCss = GetCssClassAttribute(editor.NullTextCssClass, 16);
                    text = nullText;
                }

                inputText = editor.ToElementValue(text);
            
                // A value such as "-5" gets NegativeCssClass added, while a bare "-" does not,
                // because the length must exceed 1; the cast requires editors at or above
                // NumericMask to be WebNumericEditor instances.
                if (editor._editType >= EditTypes.NumericMask && val != null && val.ToString().Length > 1 && val.ToString()[0] == '-')
                {

                    string negativeCss = ((WebNumericEditor)editor).NegativeCssClass;

                    if (negativeCss.Length > 0)
                        designInputCss = designInputCss + " " + negativeCss;
                }

                base.AddStandardAttributesToRender( writer );

				// The design DIV wrapper is tried only without buttons; it returns true only when
				// the inline style has position:absolute, and in that case the width is already on
				// the DIV.
				widthRendered = !editor.HasButtons;

				if ( widthRendered )
				{
					widthRendered = RenderDesignDivWrapper(writer, multiline);
				}
			}

			// If no wrapper carried the sizing, the control's standard style goes straight onto
			// the outer element.
			if ( !widthRendered )
				base.AddStyleAttributeToRender( writer );

			if ( editor.HasButtons )
				RenderTableControl(writer);
			else
			{
                // Enabled0 false adds disabled to the single input or textarea; the table path
                // sets disabled on its inner input instead.
                if (!editor.Enabled0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "true");
                }
				if ( !designMode )
				{
					// The runtime element is always rendered readonly, and its name attribute is
					// the ClientID.
					writer.AddAttribute( HtmlTextWriterAttribute.ReadOnly, "true");
					writer.AddAttribute( HtmlTextWriterAttribute.Name, editor.ClientID);

					// Edit types ordered after Date get ime-mode disabled, which turns off IME
					// composition in browsers that support it.
					if ( editor._editType > EditTypes.Date )
					{
						writer.AddStyleAttribute("ime-mode","disabled");
					}
				}

				if ( multiline )
					RenderMultiLineControl( writer );
				else
					RenderNoTableInputControl( writer );
			}
		
			// The two wrappers cannot both be open, because widthRendered can only become true in
			// design mode; so a single RenderEndTag closes whichever one was opened.
			if ( widthRendered || ( !designMode && editor.UseHiddenDivWrapper ) )
				writer.RenderEndTag();
		}

		#region RenderNoTableInputControl

		/// <summary>
		/// Writes a single input element; at runtime it adds tabindex only when the value is
		/// non-zero, and the class uses app-styling index 1.
		/// </summary>
		private void RenderNoTableInputControl( HtmlTextWriter writer )
		{
			WebTextEditor editor = _editor;

			if ( DesignMode )
			{
				string cssClass = GetCssClassAttribute( editor.CssClass, 1 );

				if ( designInputCss.Length > 0 )
					cssClass = cssClass + " " + designInputCss;
            
				writer.AddAttribute( HtmlTextWriterAttribute.Class, cssClass );
			}
			else
			{
				int tabIndex = editor.TabIndex;
				if ( tabIndex != 0 )
					writer.AddAttribute( HtmlTextWriterAttribute.Tabindex, tabIndex.ToString(CultureInfo.InvariantCulture) );
    
				AddCssClassAttribute( writer, editor.CssClass, 1 );
			}

			writer.AddAttribute( HtmlTextWriterAttribute.Type, this._editor.TextMode == TextBoxMode.Password ? "password" : "text");

			// The value attribute is left out when the text is empty.
			if ( inputText.Length > 0 )
				writer.AddAttribute( HtmlTextWriterAttribute.Value, inputText );

			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, editor.HorizontalAlign.ToString());

			writer.RenderBeginTag( HtmlTextWriterTag.Input );
			writer.RenderEndTag();
		}

		#endregion RenderNoTableInputControl

		#region RenderMultiLineControl

		/// <summary>
		/// Writes a textarea sized by MultiLine.Columns and Rows; the text goes between the tags
		/// rather than into a value attribute.
		/// </summary>
		private void RenderMultiLineControl( HtmlTextWriter writer )
		{
			WebTextEditor editor = _editor;

			if ( DesignMode )
			{
				string cssClass = GetCssClassAttribute( editor.CssClass, 3 );

				if ( designInputCss.Length > 0 )
					cssClass = cssClass + " " + designInputCss;
            
				writer.AddAttribute( HtmlTextWriterAttribute.Class, cssClass );
			}
			else
			{
				int tabIndex = editor.TabIndex;
				if ( tabIndex != 0 )
					writer.AddAttribute( HtmlTextWriterAttribute.Tabindex, tabIndex.ToString(CultureInfo.InvariantCulture) );
    
				AddCssClassAttribute( writer, editor.CssClass, 3 );
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Cols, editor.MultiLine.Columns.ToString(CultureInfo.InvariantCulture));
			writer.AddAttribute(HtmlTextWriterAttribute.Rows, editor.MultiLine.Rows.ToString(CultureInfo.InvariantCulture));

			// Wrap false becomes wrap="off", and Overflow is written only when it is not NotSet.
			if ( !editor.MultiLine.Wrap )
				writer.AddAttribute("wrap", "off");

			if ( editor.MultiLine.Overflow != System.Web.UI.WebControls.Overflow.NotSet )
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, editor.MultiLine.Overflow.ToString());

			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, editor.HorizontalAlign.ToString());

			writer.RenderBeginTag( HtmlTextWriterTag.Textarea );
            
			if ( inputText.Length > 0 )
				writer.Write ( inputText );

			writer.RenderEndTag();
		}

		#endregion RenderMultiLineControl

		#region RenderTableControl

		/// <summary>
		/// Builds a one-row table; the sequence array fixes the left-to-right order of the input,
		/// spin and custom cells.
		/// </summary>
		private void RenderTableControl( HtmlTextWriter writer )
		{
			TextEditorRenderer render = this;
			WebTextEditor editor = _editor;
			TextEditorButtons buttons = editor.Buttons;

			AddCssClassAttribute( writer, editor.CssClass, 0 );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, buttons.CellSpacing.ToString(CultureInfo.InvariantCulture));
			writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );

			// Display inline is added only for IE, and only when InlineRendering is set.
			if (buttons.InlineRendering && RunBot.UserAgent.IsIE)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");

			writer.RenderBeginTag( HtmlTextWriterTag.Table );
			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			string buttonCssClass = buttons.ButtonCssClass;

			buttonCssClass = render.GetCssClassAttribute( buttonCssClass, 7 );

			string buttonSizeCssClass = buttons.ButtonSizeCssClass;

			buttonSizeCssClass = render.GetCssClassAttribute( buttonSizeCssClass, 6 );

			// Slot codes are 0 empty, 1 input, 2 spin buttons and 3 custom button. Spins go in
			// slot 1 or 3 and the custom button in slot 0 or 4; for example, spins OnRight with
			// custom OnLeft gives [3,0,1,2,0], which renders custom, input, spins.
			int[] sequence = new int[5];
			sequence[2] = 1;	// input, in the middle

			// Find the position of spin buttons
			ButtonDisplay spinDisplay = buttons.SpinButtonsDisplay;
			if ( spinDisplay != ButtonDisplay.None )
				sequence[ spinDisplay == ButtonDisplay.OnLeft ? 1 : 3 ] = 2;

			// Find the position of the custom button
			ButtonDisplay buttonDisplay = buttons.CustomButtonDisplay;
			if ( buttonDisplay != ButtonDisplay.None )
				sequence[ buttonDisplay == ButtonDisplay.OnLeft ? 0 : 4 ] = 3;
			
			for ( int i = 0; i < sequence.Length; i++)
			{
				if ( sequence[i] == 1 )
					RenderTableInputTD( writer );

				if ( sequence[i] == 2 )
					RenderSpinButtonsTD( writer, buttonCssClass, buttonSizeCssClass );

				if ( sequence[i] == 3 )
					RenderButton( writer, 2, buttonCssClass + " " + buttonSizeCssClass );
			}

			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the input cell: a td with InnerCssClass, filled by an input whose width is a
		/// percentage of the cell.
		/// </summary>
		private void RenderTableInputTD( HtmlTextWriter writer )
		{
			WebTextEditor editor = _editor;
			bool designMode = this.DesignMode;

			AddCssClassAttribute( writer, editor.Buttons.InnerCssClass, 12 );
			writer.AddAttribute( "valign", "top" );
			writer.AddStyleAttribute( "height", "100%" );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );

            // The disabled attribute is queued after the td begin tag, so it lands on the input
            // and not on the cell.
            if (!editor.Enabled0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "true");
            }

			if ( !designMode )
			{
				int tabIndex = editor.TabIndex;
				if ( tabIndex != 0 )
					writer.AddAttribute( HtmlTextWriterAttribute.Tabindex, tabIndex.ToString(CultureInfo.InvariantCulture) );

				writer.AddAttribute( HtmlTextWriterAttribute.ReadOnly, "true");

				if (editor._editType > EditTypes.Date)
				{
					writer.AddStyleAttribute("ime-mode","disabled");
				}

				// Marks the input so client script can find it among the table's cells.
				this.AddXAttribute( writer, TextEditorRenderer.ClientAttributeMarker, Client_MarkerInput);

				AddCssClassAttribute( writer, editor.CssClass, 2 );
			}
			else
			{
				string cssClass = GetCssClassAttribute( editor.CssClass, 2 );

				if ( designInputCss.Length > 0 )
					cssClass = cssClass + " " + designInputCss;

				writer.AddAttribute( HtmlTextWriterAttribute.Class, cssClass );
			}
			if (!RunBot.UserAgent.IsIE)
				writer.AddStyleAttribute( "padding", "0px" );

			writer.AddStyleAttribute( "float", "left" );
			writer.AddStyleAttribute( "height", "100%" );

			// When the width is not in pixels or is under 2px, pxValue becomes 100 and the width
			// stays 98%. Otherwise: under 60px gives 96%, under 90px gives 97%, over 300px gives
			// 99.7%, over 200px gives 99.3%, and anything else gives 98%. For example, 250px gives
			// 99.3%.
			double percentage = 98;
			Unit width = editor.WidthOfControl;
			int pxValue = width.Type.Equals(UnitType.Pixel) == true ? (int)width.Value : 0;

			if (pxValue < 2)
				pxValue = 100;
			else if ((percentage = (double)pxValue) < 60.0D)		// based on practice
				percentage = 96.0D;
			else if (percentage < 90.0D)
				percentage = 97.0D;
			else if (percentage > 300.0D)
				percentage = 99.7D;
			else if (percentage > 200.0D)
				percentage = 99.3D;
            else 
				percentage = 98.0D;

			writer.AddStyleAttribute( "width", String.Format(CultureInfo.InvariantCulture, "{0}%", percentage));

			writer.AddAttribute( HtmlTextWriterAttribute.Type, editor.TextMode == TextBoxMode.Password ? "password" : "text" );

			int length = inputText.Length;

			// Under IE7 at runtime, long text is left out; with 150px, (150-18)/8 = 16, so text of
			// 16 or more characters gets no value attribute.
			if ( length > 0 )
			{
				//IE 7 StrictMode has problems with scroll on long values
				// so try to eliminate the problem by not assigning long values
				if ( length < (pxValue - 18) / 8 || !RunBot.UserAgent.IsIE7 || designMode)
					writer.AddAttribute( HtmlTextWriterAttribute.Value, inputText);
			}
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, editor.HorizontalAlign.ToString());

			writer.RenderBeginTag( HtmlTextWriterTag.Input );
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		/// <summary>
		/// The spin cell holds a nested table with one row for each spin button, upper first.
		/// </summary>
		private void RenderSpinButtonsTD( HtmlTextWriter writer, string css, string sizeCss )
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Class, sizeCss );
			writer.AddStyleAttribute( "height", "100%" );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );

			writer.AddAttribute( "cellspacing", "0" );
			writer.AddAttribute( "cellpadding", "0" );
			writer.AddAttribute( "border", "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Class, sizeCss );
			
			writer.RenderBeginTag( HtmlTextWriterTag.Table );

			RenderButton( writer, 0, css );	// Up or Upper Spin Button
			RenderButton( writer, 1, css ); // Down or Lower Spin Button

			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// The type selects the button: 0 upper spin, 1 lower spin, 2 custom. Spin buttons each get
		/// their own row in the nested table, while the custom button is a td placed directly in
		/// the outer row with height auto.
		/// </summary>
		private void RenderButton( HtmlTextWriter writer, int type, string css )
		{
			WebTextEditor editor = _editor;
			bool designMode = this.DesignMode;
			TextEditorButtons buttons = editor.Buttons;

			if ( type < 2  )
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );
			else 
			{
				writer.AddStyleAttribute("height", "auto");
			}

			this.AddXAttribute( writer, TextEditorRenderer.ClientAttributeMarker, type==2 ? "2" : (type==0 ? Client_MarkerButton1 : Client_MarkerButton2));

			writer.AddAttribute("align", "center");
			writer.AddAttribute("valign", "middle");

			TextImageButton button = type == 2 ? buttons.CustomButton : (type == 0 ? buttons.UpperSpinButton : buttons.LowerSpinButton);

			string alt = GetAlt( button, type );

			string text = button.Text;
			string toolTip = button.ToolTip;
			
			// A tooltip of one space counts as no tooltip.
			if ( toolTip.Length > 0 && !toolTip.Equals(" ") )
				writer.AddAttribute(HtmlTextWriterAttribute.Title, toolTip );

			writer.AddAttribute( HtmlTextWriterAttribute.Class, css );

			// With no text, the cell shows an image instead, and 1px font and line-height keep the
			// cell from being taller than that image.
			if (text.Length == 0)
			{
				writer.AddStyleAttribute( "line-height", "1px" );
				writer.AddStyleAttribute( "font-size", "1px" );
			}

			writer.RenderBeginTag( HtmlTextWriterTag.Td );

			if ( text.Length > 0 )
				writer.Write( text );
			else
			{
					AddCssClassAttribute( writer, editor.Buttons.ButtonImgCssClass, 15 );

					// The image URL comes from the editor's GetUrl, using the button and its type.
					string src = ((WebTextEditor)_editor).GetUrl( button, type, 0);
					writer.AddAttribute( HtmlTextWriterAttribute.Src, src);

					if (alt.Length > 0 && !alt.Equals(" "))
						writer.AddAttribute( HtmlTextWriterAttribute.Alt, alt);

					writer.AddAttribute( "align", "middle" );
					writer.AddAttribute( "border", "0" );

					writer.RenderBeginTag( HtmlTextWriterTag.Img );
					writer.RenderEndTag();
			}
			writer.RenderEndTag();

			if ( type < 2 )
				writer.RenderEndTag();
		}

		#endregion RenderTableControl

		#region RenderDesignDivWrapper

		/// <summary>
		/// Renders DIV wrapper only in design mode
		/// </summary>
		/// <param name="writer"></param>
		private bool RenderDesignDivWrapper( HtmlTextWriter writer, bool multiline )
		{
			// Splits the control's inline CSS into two groups. Position, width, height, left,
			// right, top, bottom, z-index and any margin property go on the outer DIV, and the
			// rest go on the inner element. Returns false without writing anything unless position
			// is absolute.
			WebTextEditor editor = _editor;

			bool widthOrMarginInStyle = false;
			bool heightInStyle = false;
			bool absolutePositioned = false;

			ArrayList otherStyles = new ArrayList();
			ArrayList marginWidthStyles = new ArrayList();

			//
			// Separate Css Style
			//

			CssStyleCollection css = editor.Attributes.CssStyle;

			if ( css != null && css.Count > 0 )
			{
				bool takeAway;
				string name;
				string value;

				foreach ( string key in css.Keys )
				{
					takeAway = false;
					// Names and values are lowercased before comparing, so "Position:Absolute" is
					// still detected.
					name = key.ToLower(CultureInfo.InvariantCulture);
					value = css[key].ToLower(CultureInfo.InvariantCulture);

					if ( name.Equals("position") )
					{
						takeAway = true;

						if ( value.Equals("absolute") )
							absolutePositioned = true;
					}
					else if ( name.Equals("width") )
					{
						// Width is moved to the wrapping DIV so the inner input sizes
						// and resizes with it on the design surface.

						takeAway = widthOrMarginInStyle = true;
					}
					else if ( name.Equals("height") )
					{
						takeAway = heightInStyle = true;
					}

					if ( !takeAway )
					{
						if ( name.Equals("left") || name.Equals("right") || 
							name.Equals("top") || name.Equals("bottom") ||
							name.Equals("height") || name.Equals("z-index") ||
							name.IndexOf("margin") >= 0 )
						{
							takeAway = true;
						}
					}

					if ( takeAway )
					{
						marginWidthStyles.Add( name );
						marginWidthStyles.Add( value );
					}
					else
					{
						otherStyles.Add( name );
						otherStyles.Add( value );
					}
				}
			}

			// Nothing has been queued yet at this point, so returning false leaves the writer
			// unchanged for the caller's fallback.
			if ( !absolutePositioned )
				return false;

			//
			// key:value pairs rendering first -> user defined attributes take precedence
			//

			for ( int i=0; i+1<marginWidthStyles.Count; i+=2 )
			{
				// send the stored info for rendering
				writer.AddStyleAttribute( ((string)marginWidthStyles[i]), ((string)marginWidthStyles[i+1]));
			}

			//
			// put DIV around, add to it width and height if not defined.
			//

			if ( !widthOrMarginInStyle )
			{
				// if not defined then define, if defined keep user setting
				Unit unit = editor.Width;
				// When Width is empty, the default is 180px for multiline and 128px otherwise.
				string v = unit.IsEmpty ? (multiline ? "180px" : "128px") : unit.ToString(CultureInfo.InvariantCulture);

				writer.AddStyleAttribute("width", v);
			}

			// A height from the Height property also sets heightInStyle, which later gives the
			// inner element height 100%.
			if ( !heightInStyle )
			{
				Unit unit = editor.Height;
				if ( !unit.IsEmpty )
				{
					heightInStyle = true;
					writer.AddStyleAttribute("height", unit.ToString(CultureInfo.InvariantCulture));
				}
			}

			writer.RenderBeginTag( HtmlTextWriterTag.Div );

			//
			// Original key:value rendering
			//

			for ( int i=0; i+1<otherStyles.Count; i+=2 )
			{
				// send the stored info for rendering
				writer.AddStyleAttribute( ((string)otherStyles[i]), ((string)otherStyles[i+1]) );
			}

			//
			// Attributes inside DIV
			//

			// width: widthRendered is always true at this point
			writer.AddStyleAttribute("width", "100%");
			// height
			if (heightInStyle)
				writer.AddStyleAttribute("height", "100%" );

			// The base style attributes are skipped on this path, so the colors, border and font
			// are copied onto the inner element here.
			AddControlStylesWhenInDesignDivWrapper( writer );

			return true;
		}

		/// <summary>
		/// Turns BorderColor, BackColor, ForeColor, BorderStyle, BorderWidth and Font into inline
		/// CSS, skipping any value that is empty or not set.
		/// </summary>
		private void AddControlStylesWhenInDesignDivWrapper( HtmlTextWriter writer )
		{
			WebTextEditor editor = _editor;

			Color color = editor.BorderColor;

			if ( !color.IsEmpty )
				writer.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(color) );

			color = editor.BackColor;
			if ( !color.IsEmpty )
				writer.AddStyleAttribute("background-color", System.Drawing.ColorTranslator.ToHtml(color) );

			color = editor.ForeColor;
			if ( !color.IsEmpty )
				writer.AddStyleAttribute("color", System.Drawing.ColorTranslator.ToHtml(color) );

			BorderStyle borderStyle = editor.BorderStyle;

			if ( borderStyle != BorderStyle.NotSet )
				writer.AddStyleAttribute("border-style", borderStyle.ToString() );
        
			Unit borderWidth = editor.BorderWidth;

			if ( !borderWidth.IsEmpty )
				writer.AddStyleAttribute("border-width", borderWidth.ToString(CultureInfo.InvariantCulture) );

			FontInfo font = editor.Font;

			// A font name is written only when it is longer than one character.
			if ( font.Name.Length > 1 )
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, font.Name );

			if ( font.Bold )
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold" );

			if ( font.Italic )
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontStyle, "italic" );

			FontUnit size = font.Size;

			if ( !size.IsEmpty )
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, font.Size.ToString((CultureInfo.InvariantCulture)) );

			// Decorations are joined with spaces; underline with strikeout gives "underline
			// line-through", and overline alone gives " overline", which still passes the length
			// check.
			string attr = string.Empty;

			if ( font.Underline )
				attr = "underline";

			if ( font.Overline )
				attr = attr + " overline";

			if ( font.Strikeout )
				attr = attr + " line-through";

			if ( attr.Length > 1 )
				writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, attr );
		}

		#endregion RenderDesignDivWrapper

		#endregion Overrides
		
		#region Private methods

		/// <summary>
		/// Any AltText other than "[Default]", including empty, is returned as it is. "[Default]"
		/// is looked up in resources by a key chosen by type, falling back to Increment, Decrement
		/// or Custom when the lookup is null or empty.
		/// </summary>
		private string GetAlt(TextImageButton button, int type)
		{
			string alt = button.AltText;

			if ( !"[Default]".Equals(alt) )
				return alt;

			else 
			{
				if (type == 0)
					alt = "LS_TextEditor_UpperSpinButton_AltText";
				else if (type == 1)
					alt = "LS_TextEditor_LowerSpinButton_AltText";
				else
					alt = "LS_TextEditor_CustomButton_AltText";

				alt = SR.GetString(alt);

				if ( alt == null || alt.Length == 0 )
				{
					if (type == 0)
						alt = "Increment";
					else if (type == 1)
						alt = "Decrement";
					else
						alt = "Custom";
				}
			}

			return alt;
		}
		
		/// <summary>
		/// The class attribute is added only when the resolved class is non-empty.
		/// </summary>
		private void AddCssClassAttribute( HtmlTextWriter writer, string cssClass, int appStylingIndex )
		{
			cssClass = this.GetCssClassAttribute( cssClass, appStylingIndex );

			if ( cssClass.Length > 0 )
				writer.AddAttribute( HtmlTextWriterAttribute.Class, cssClass);
		}

		/// <summary>
		/// The index picks the app-styling slot: 0 table, 1 input, 2 table input, 3 textarea, 6
		/// button size, 7 button, 12 input cell, 15 button image, 16 null text.
		/// </summary>
		private string GetCssClassAttribute( string cssClass, int appStylingIndex )
		{
			return StyleBot.GetCssClassAttribute(cssClass, appStylingIndex);
		}

		/// <summary>
		/// True when app styling is enabled or StyleBot is in compatibility mode.
		/// </summary>
		private bool IsAppStyling
		{
			get
			{
				return StyleBot.EnableAppStylingResolved || StyleBot.CompatibilityMode;
			}
		}

		#endregion Private methods
	}
	#endregion TextEditorRenderer
}
