/*
 * Subclasses the ASP.NET Button and overrides a set of its properties, each passing straight
 * through to the base value while adding NotifyParentProperty(true), so a designer editing the
 * button as a nested property of its parent reports changes to that parent. Text alone adds
 * behavior: when the stored text is null or empty, the getter returns a localized string looked up
 * under LD_C_S_SubmitButtonText. ToolboxItem(false) keeps the button out of the designer toolbox.
 */
using System.Text;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Minimized submit button
	/// </summary>
	[ToolboxItem(false)]
	public class SubmitButton : Button
	{
		#region Overiden Button methods wrapped as publics
		/// <summary>
		/// CSS Class
		/// </summary>
		[NotifyParentProperty(true)]
		public override string CssClass
		{
			// The captcha renderer assigns its default button class only when this returns null or
			// empty, so a class set here is kept.
			get
			{
				return base.CssClass;
			}
			set
			{
				base.CssClass = value;
			}
		}
		/// <summary>
		/// ValidationGroup
		/// </summary>
		[NotifyParentProperty(true)]
		public override string ValidationGroup
		{
			get
			{
				return base.ValidationGroup;
			}
			set
			{
				base.ValidationGroup = value;
			}
		}
		/// <summary>
		/// Width
		/// </summary>
		[NotifyParentProperty(true)]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// CausesValidation
		/// </summary>
		[NotifyParentProperty(true)]
		public override bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}


		/// <summary>
		/// ID of witdet
		/// </summary>
		[NotifyParentProperty(true)]
		public override string ID
		{
			get
			{
				return base.ID;
			}
			set
			{
				base.ID = value;
			}
		}

		/// <summary>
		/// Height
		/// </summary>
		[NotifyParentProperty(true)]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		/// <summary>
		/// Enabled
		/// </summary>
		[NotifyParentProperty(true)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		/// <summary>
		/// Visiblity
		/// </summary>
		[NotifyParentProperty(true)]
		public override bool Visible
		{
			// RenderControl checks Visible, so a hidden button renders nothing even though the
			// captcha renderer calls RenderControl on it without checking.
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		/// <summary>
		/// Text of button
		/// </summary>
		[NotifyParentProperty(true)]
		public new string Text
		{
			get
			{
				// IsNullOrEmpty treats null and "" alike, so clearing Text brings back the
				// localized default.
				if (!string.IsNullOrEmpty(base.Text))
				{
					return base.Text;
				}
				// Text is declared with new, not override, so this fallback applies only when the
				// property is read through a SubmitButton reference; code reading Text through a
				// Button reference sees the base value.
				return SR.GetString("LD_C_S_SubmitButtonText");
			}
			set
			{
				// The raw value is stored, so setting an empty string still reads back as the
				// localized default.
				base.Text = value;
			}
		}

		/// <summary>
		/// AccessKey
		/// </summary>
		[NotifyParentProperty(true)]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}
		/// <summary>
		/// BorderColor
		/// </summary>
		[NotifyParentProperty(true)]
		public override System.Drawing.Color BorderColor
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

		/// <summary>
		/// BorderStyle
		/// </summary>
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
		/// <summary>
		/// BackColor
		/// </summary>
		[NotifyParentProperty(true)]
		public override System.Drawing.Color BackColor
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

		/// <summary>
		/// BorderWidth
		/// </summary>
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

		/// <summary>
		/// EnableViewState
		/// </summary>
		[NotifyParentProperty(true)]
		public override bool EnableViewState
		{
			get
			{
				return base.EnableViewState;
			}
			set
			{
				base.EnableViewState = value;
			}
		}

		/// <summary>
		/// Font
		/// </summary>
		[NotifyParentProperty(true)]
		public override FontInfo Font
		{
			// Only a getter, since the base Font is get-only; its sub-properties are changed on
			// the returned FontInfo.
			get
			{
				return base.Font;
			}
		}

		/// <summary>
		/// ForeColor
		/// </summary>
		[NotifyParentProperty(true)]
		public override System.Drawing.Color ForeColor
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

		/// <summary>
		/// PostBackUrl
		/// </summary>
		[NotifyParentProperty(true)]
		public override string PostBackUrl
		{
			get
			{
				return base.PostBackUrl;
			}
			set
			{
				base.PostBackUrl = value;
			}
		}
		/// <summary>
		/// TabIndex
		/// </summary>
		[NotifyParentProperty(true)]
		public override short TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}
		/// <summary>
		/// UseSubmitBehavior
		/// </summary>
		[NotifyParentProperty(true)]
		public override bool UseSubmitBehavior
		{
			get
			{
				return base.UseSubmitBehavior;
			}
			// True renders a submit input; false makes the button post back through client script
			// instead.
			set
			{
				base.UseSubmitBehavior = value;
			}
		}



		/// <summary>
		/// ToolTip
		/// </summary>
		[NotifyParentProperty(true)]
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

		#endregion

	}
}
