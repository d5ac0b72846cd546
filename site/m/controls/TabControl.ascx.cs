/*
 * Wraps the control's parsed child markup in a div of class tabc whose alt attribute holds Text,
 * and places the children in a placeholder between two literals.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

[ParseChildren(false)] // want designer html to allow a template section
public class m_controls_TabControl : System.Web.UI.UserControl
{
    protected Literal divTabC_Begin;
    protected PlaceHolder phControls;
    protected Literal divTabC_End;

    public string Text
    {
        // Yields an empty string when view state holds no string.
        get { return ViewState["TabText"] is string ? ViewState["TabText"] as string : string.Empty; }
        set { ViewState["TabText"] = value; }
    }

    protected override void AddParsedSubObject(object obj)
    {
        Control ctl = obj as Control;
        // Children other than the three fields go into the placeholder; until it exists, base
        // handling applies.
        if (ctl != null && ctl != divTabC_Begin && ctl != phControls && ctl != divTabC_End
            && phControls != null)
            phControls.Controls.Add(ctl);
        else
            base.AddParsedSubObject(obj);
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Filled at pre-render, so a Text value set during event handling still appears.
        divTabC_Begin.Text = string.Format("<div class=\"tabc\" alt=\"{0}\">", this.Text);
        divTabC_End.Text = "</div>";
    }
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
