/*
 * Builds one clickable list item as an HTML string and puts it in litContent during pre-render.
 * Title, Text, NavigateURL and ColorBar live in view state, so values set by the page survive
 * postbacks; OnPreRender reads them to emit an li that navigates on click, with a first div whose
 * class follows the color bar mode.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class m_controls_ListItem : System.Web.UI.UserControl
{

    public string Title
	{
        get { return this.ViewState["ItemTitle"] as string; }
        set { this.ViewState["ItemTitle"] = value; }
	}

    public string Text
    {
        get { return this.ViewState["ItemText"] as string; }
        set { this.ViewState["ItemText"] = value; }
    }

    public string NavigateURL
    {
        get { return this.ViewState["ItemURL"] as string; }
        set { this.ViewState["ItemURL"] = value; }
    }

    public enum ColorBarModes
    {
        /// <summary>
        /// The string attribute, not the number, becomes the CSS class in OnPreRender.
        /// </summary>
        [StringValueAttribute("iblank")]
        None = -1,
        [StringValueAttribute("imeh")]
        Gray = 3,
        [StringValueAttribute("iprob")]
        Red = 2,
        [StringValueAttribute("iwarn")]
        Yellow = 1,
        [StringValueAttribute("iok")]
        Green = 0
    }

    public ColorBarModes ColorBar
    {
        get
        {
            // Falls back to None when nothing, or a value of another type, is stored.
            if (this.ViewState["ColorBar"] != null && this.ViewState["ColorBar"] is ColorBarModes)
            {
                return (ColorBarModes)this.ViewState["ColorBar"];
            }
            else
            {
                return ColorBarModes.None;
            }
        }
        set { this.ViewState["ColorBar"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        StringBuilder sbItem = new StringBuilder();
        // The URL is JavaScript-escaped, then attribute-encoded, because it sits in a quoted
        // script string inside an attribute; an empty URL becomes "#".
        sbItem.AppendFormat(
            "<li onclick=\"window.location.href='{0}'\">" +
                "<div class=\"{1}\"></div>" +
                "<div class=\"c\">",
            HttpUtility.HtmlAttributeEncode(EncodeJsString(string.IsNullOrEmpty(NavigateURL) ? "#" : this.ResolveClientUrl(NavigateURL))),
            StringEnum.GetStringValue(ColorBar));
        if (Title != null)
        {
            sbItem.AppendFormat("<span class=\"t\">{0}</span>", HttpUtility.HtmlEncode(Title));
        }
        if (Text != null)
        {
            // Unlike Title, Text is appended without encoding, so it is emitted as markup.
            sbItem.Append(Text);
        }
        sbItem.Append("</div></li>");
        litContent.Text = sbItem.ToString();
    }

    private static string EncodeJsString(string value)
    {
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            if (c < 0x20 || c == '\'' || c == '"' || c == '\\' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
            {
                sb.AppendFormat("\\u{0:x4}", (int)c);
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

}
