/*
 * Writes the HTML for a WebCaptcha: an outer div with the control's client id and size, then
 * content chosen by ProtectionMode. In style-bot mode it stores the image settings in session
 * under a new GUID, points the image and audio URLs at WebCaptchaImage.axd with that GUID, and
 * renders the challenge, label, input editor, audio and refresh links and submit button. In
 * invisible-field mode only the hidden text box is rendered. A failed validation adds the error
 * message in a span or in a page control.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Web.UI.EditorControls;
using System.Security.Cryptography;
using Infragistics.Web.UI.Shared;
using Infragistics.Web.UI.Framework.Cache;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Renders Captcha object 
	/// </summary>
	public class CaptchaRenderer : RendererBase
	{		
		/// <summary>
		/// Marker for refresh button
		/// </summary>
		internal const string RefreshButtonMarker = "RefreshButton";
		/// <summary>
		/// Marker for audio button
		/// </summary>
		internal const string AudioButtonMarker = "AudioButton";
		/// <summary>
		/// Image shown when the generated captcha image is not available
		/// </summary>
		internal const string DefaultCaptchaImageName = "igc_DefautImage.gif";
		private WebCaptcha _webCaptcha;

		/// <summary>
		/// Creates and renders captcha HTML structure.
		/// </summary>
		/// <param name="writer">HtmlTextWriter object instance.</param>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{			
			// The as-cast gives null when Control is not a WebCaptcha, and every later step
			// assumes it is one.
			_webCaptcha = this.Control as WebCaptcha;

			// Attributes added after this call go onto the next RenderBeginTag, the outer div, so
			// the id, class and size end up there.
			base.RenderContents(writer);

			writer.AddAttribute(HtmlTextWriterAttribute.Id, _webCaptcha.ClientID);
			
			if (_webCaptcha.ProtectionMode == ProtectionMode.StyleBotProtection)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.Captcha));
			}

			if (!_webCaptcha.Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _webCaptcha.Width.ToString());
			}
			if (!_webCaptcha.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _webCaptcha.Height.ToString());
			}
			
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			bool sessionNull = false;
			// Reading Page.Session can throw when session state is unavailable; no page, a null
			// session or any exception sets sessionNull, which makes the image fall back to the
			// static default and skips storing settings.
			try
			{
				if (this.Page != null && this.Page.Session != null)
				{
					HttpSessionState session = this.Page.Session;
				}
				else
				{
					sessionNull = true;
				}
			}
			catch (Exception)
			{
				sessionNull = true;
			}

			#region Style bot method
			if (_webCaptcha.ProtectionMode == ProtectionMode.StyleBotProtection)
			{
				// One GUID per render is both the session key for the settings and the guid query
				// value of the image and audio URLs, tying those requests to what this render
				// stored.
				string id = Guid.NewGuid().ToString();

				//Put captcha settings to Session state
				if (!this.DesignMode && _webCaptcha.Page != null && !sessionNull)
				{
					// The current challenge Value is copied into Text before storing, so the
					// stored settings carry the text to draw.
					_webCaptcha.CaptchaImageSettings.Text = _webCaptcha.Value;
					_webCaptcha.Page.Session[id] = _webCaptcha.CaptchaImageSettings;
				}				

				writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.CaptchaImageContainer));
				writer.RenderBeginTag(HtmlTextWriterTag.Div);

				if (_webCaptcha.CaptchaDictionaryMode == CaptchaDictionaryMode.Numeric ||
					_webCaptcha.CaptchaDictionaryMode == CaptchaDictionaryMode.Words)
				{
					string src = string.Empty;

					// In design mode, with no page or with no session, nothing was stored under
					// id, so the static default image replaces the handler URL.
					if (this.DesignMode || _webCaptcha.Page == null || sessionNull)
					{
						src = StyleBot.ResolveImageUrl(DefaultCaptchaImageName);
					}
					else
					{
						src = "WebCaptchaImage.axd?guid=" + id;
					}
					writer.AddAttribute(HtmlTextWriterAttribute.Src, src);
					writer.AddAttribute(HtmlTextWriterAttribute.Title, _webCaptcha.CaptchaImageSettings.Tooltip);
					writer.AddAttribute(HtmlTextWriterAttribute.Alt, _webCaptcha.CaptchaImageSettings.AltText);

					// Unit.ToString for a pixel unit gives e.g. "60px"; removing "px" leaves "60"
					// for the img attribute, and "175px" becomes "175" for width.
					writer.AddAttribute(HtmlTextWriterAttribute.Height,
						_webCaptcha.CaptchaImageSettings.Height.ToString().Replace("px", string.Empty));

					writer.AddAttribute(HtmlTextWriterAttribute.Width,
						_webCaptcha.CaptchaImageSettings.Width.ToString().Replace("px", string.Empty));

					writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.CaptchaImage));
					writer.RenderBeginTag(HtmlTextWriterTag.Img);					
					writer.RenderEndTag();
				}
				else
				{
					// Other dictionary modes show the challenge value as plain text instead of an
					// image.
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.CaptchaChallengeText));
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
					writer.WriteLine(_webCaptcha.ChallengeValue);
					writer.RenderEndTag();
				}

				if (!string.IsNullOrEmpty(_webCaptcha.CaptchaInfoTextLabel))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.CaptchaLabel));
					writer.RenderBeginTag(HtmlTextWriterTag.Label);
					writer.Write(_webCaptcha.CaptchaInfoTextLabel);
					writer.RenderEndTag();
				}				

				// The built-in editor is rendered only when no external editor ID is set; it is
				// made editable and gets the default class only if it has none.
				if (_webCaptcha.CaptchaEditorID == string.Empty)
				{
					_webCaptcha.InputValueEditor.ReadOnly = false;
					if (string.IsNullOrEmpty(_webCaptcha.InputValueEditor.CssClass))
					{
						_webCaptcha.InputValueEditor.CssClass = StyleBot.GetStyleClassString(StyleClassProperty.CaptchaTextBox);
					}
					_webCaptcha.InputValueEditor.RenderControl(writer);
				}
				
				writer.RenderEndTag();

				writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.Sound));
				writer.RenderBeginTag(HtmlTextWriterTag.Div);

				if (_webCaptcha.AudioButton.Visible)
				{					
					writer.AddAttribute("href", "WebCaptchaImage.axd?guid=" + id + "&audio=true");
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					_webCaptcha.AudioButton.Render(writer);
					writer.RenderEndTag();
				}

				if (_webCaptcha.RefreshButton.Visible)
				{
					// Tagged with the marker value RefreshButtonLink; href "#" keeps a click on
					// the current page.
					RunBot.AddXAttribute(writer, ClientAttributeMarker, CaptchaRenderer.RefreshButtonMarker + "Link");
					writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");					
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					_webCaptcha.RefreshButton.Render(writer);
					writer.RenderEndTag();
				}

				writer.RenderEndTag();

				if (string.IsNullOrEmpty(_webCaptcha.SubmitButton.CssClass))
				{
					_webCaptcha.SubmitButton.CssClass = StyleBot.GetStyleClassString(StyleClassProperty.CaptchaButton);
				}
				_webCaptcha.SubmitButton.RenderControl(writer);

				// An empty div with clear: left, so following content starts below any
				// left-floated elements.
				writer.AddStyleAttribute("clear", "left");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				writer.RenderEndTag();				
			}
			#endregion

			#region Hidden input field
			else if (_webCaptcha.ProtectionMode	== ProtectionMode.InvisibleInputField)
			{
				_webCaptcha.InvisibleTextBox.RenderControl(writer);				
			}
			#endregion

			#region Error processing
			// Errors show only for a failed validation on a normal render, not in design mode or
			// during a callback.
			if (!_webCaptcha.IsValid && !RunBot.DesignMode && !RunBot.IsCallback)
			{
				if (string.IsNullOrEmpty(_webCaptcha.CaptchaErrorLabelID))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StyleBot.GetStyleClassString(StyleClassProperty.ErrorMessage));
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
					writer.Write(_webCaptcha.ErrorMessage);
					writer.RenderEndTag();
				}
				else if (!string.IsNullOrEmpty(_webCaptcha.CaptchaErrorLabelID))
				{
					// The message goes into the named page control only if it implements
					// ITextControl; otherwise nothing is shown.
					ITextControl textControl = this.Page.FindControl(_webCaptcha.CaptchaErrorLabelID) as ITextControl;
					if (textControl != null)
					{
						textControl.Text = _webCaptcha.ErrorMessage;
					}
				}
			}
			#endregion

			// Closes the outer div; each RenderBeginTag above has one matching RenderEndTag.
			writer.RenderEndTag();
		}
	}
}
