/*
 * Base for the combo renderers: it keeps the RenderProps passed to its constructor, turns a
 * WebControls Style into an inline CSS declaration string, emits markup for a hidden input tied to
 * the control's unique ID, and has overridable hooks for script and image paths that add nothing
 * by default.
 */
using System.Web;
using System.Web.UI;
using System.Text;
using System.Drawing;
using System.Web.UI.WebControls;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebDropDown
{
	abstract class ComboRendererBase : RendererBase
	{
		/// <summary>
		/// Shared with subclasses; writeHiddenDataField reads UniqueID from it.
		/// </summary>
		internal RenderProps rp;

		internal ComboRendererBase( RenderProps rp )
		{
			this.rp = rp;
		}

		public override void VisitObjects( HtmlTextWriter o )
		{
		}

		/// <summary>
		/// Returns no script unless a subclass overrides it.
		/// </summary>
		public virtual string RenderSpecificJavaScript()
		{
			return string.Empty;
		}
		protected string writeStyles(System.Web.UI.WebControls.Style style)
		{
			// style not set - just exit - nothing to do
			if (style == null)
			{
				return "";
			}

            // Only set properties add a declaration, in the order font, background, border-color,
            // color, border-style, border-width, width, height; for example BackColor #123456 and
            // Width 200px give "background:#123456;width:200px;".
            StringBuilder statements = new StringBuilder();

            if ((style.Font != null) )
			{
                statements.Append(WriteFont(style.Font, newLine));
			}

			Color backColor = style.BackColor;
			if (!backColor.IsEmpty)
			{
                statements.Append("background:").Append(ColorTranslator.ToHtml(style.BackColor)).Append(";");
			}

			Color borderColor = style.BorderColor;
			if (!borderColor.IsEmpty)
			{
                statements.Append("border-color:").Append(ColorTranslator.ToHtml(style.BorderColor)).Append(";");
			}


			Color foreColor = style.ForeColor;
			if (!foreColor.IsEmpty)
			{
                statements.Append("color:").Append(ColorTranslator.ToHtml(style.ForeColor)).Append(";");
			}

			if (style.BorderStyle != BorderStyle.NotSet)
			{
                // The enum name, such as Inset, is written as is, which works because CSS keywords
                // are case-insensitive.
                statements.Append("border-style:").Append(style.BorderStyle.ToString()).Append(";");
			}
	
			Unit borderWidth = style.BorderWidth;
			if (!borderWidth.IsEmpty)
			{
                statements.Append("border-width:").Append(style.BorderWidth.ToString()).Append(";");
			}

			Unit width = style.Width;
			if (!width.IsEmpty)
			{
                statements.Append("width:").Append(style.Width.ToString()).Append(";");
			}

			Unit height = style.Height;
			if  (!height.IsEmpty)
			{                
                statements.Append("height:").Append(style.Height.ToString()).Append(";");
			}

            return statements.ToString();
		}

		internal void writeHiddenDataField()
		{
			// Joined, the pieces form a hidden input whose id and name are both the UniqueID
			// followed by _hidden, for example Combo1_hidden.
			this.iw("<input type=\"hidden\" id=\"");
			this.w(this.rp.UniqueID);
			this.w("_hidden\" name=\"");
			this.w(this.rp.UniqueID);
			this.w("_hidden\" />");
		}

		/// <summary>
		/// Determine the correct image path for the given image.
		/// </summary>
		/// <param name="img"></param>
		/// <returns></returns>
		protected virtual string ImagePath( string img )
		{
			return img;
		}


	}
}
