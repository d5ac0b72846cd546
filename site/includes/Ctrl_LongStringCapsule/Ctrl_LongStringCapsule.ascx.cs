/*
 * Shows a string as a trimmed short form and the full long form, both filled when Value is set.
 * When the text fits within TrimLength, the short element is hidden and the wrapper's class is
 * cleared. Page_Load adds a stylesheet and a script to the page once, checking the master page's
 * ScriptManager1 for this control's script path. Set TrimLength and ShortEndSentinal before Value,
 * because the setter works out ShortValue at once.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.Profile;
public class Ctrl_LongStringCapsule : System.Web.UI.UserControl
{
    protected HtmlGenericControl @long;
    protected HtmlGenericControl @short;
    protected HtmlGenericControl longstringcapsule;
    private int _TrimLength = 50;
    private string _ShortEndSentinal = "...";
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    private string _Value;
    public string Value
    {
        get { return _Value; }
        set { 
            _Value = value;
            // This holds only when the length is at most TrimLength. A null value gives an empty
            // ShortValue, which does not equal null, so the short element stays visible.
            if (ShortValue == value) {
                longstringcapsule.Attributes["Class"] = "";
                this.@short.Visible = false;
            }
            this.@short.InnerText = ShortValue;
            this.@long.InnerText = Value;

        }
    }

    public int TrimLength
    {
        get { return _TrimLength; }
        set { _TrimLength = value;}
    }

    public string ShortEndSentinal
    {
        get { return _ShortEndSentinal; }
        set { _ShortEndSentinal = value; }
    }

    public string ShortValue
    {
        get {
            if (Value == null) {
                return string.Empty;
            }
            if (Value.Length <= TrimLength) {
                return Value;
            }
            // With the defaults, a 60-character value gives its first 50 characters plus "...",
            // which is 53 characters in all.
            return Value.Substring(0, TrimLength) + ShortEndSentinal;
        }
    }

    /// <summary>
    /// This is true once any earlier instance on the page has added the script reference. Later
    /// capsules then add neither file again.
    /// </summary>
    private bool EssentialsLoaded
    {
        get {
            ScriptManager sm = (ScriptManager)this.Page.Master.FindControl("ScriptManager1");
            foreach (ScriptReference sr in sm.Scripts)
            {
                if (sr.Path == "~/includes/Ctrl_LongStringCapsule/Ctrl_LongStringCapsule.js")
                {
                    return true;
                }
            }
            return false;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!EssentialsLoaded) {
            // Add css
            if (this.Page.Header == null) {
                // Without a server-side head, neither the stylesheet nor the script is added.
                return;
            }
            HtmlLink htmlLink = new HtmlLink();
            htmlLink.Attributes["type"] = "text/css";
            htmlLink.Attributes["rel"] = "stylesheet";
            htmlLink.Href = "~/includes/Ctrl_LongStringCapsule/Ctrl_LongStringCapsule.css";
            this.Page.Header.Controls.Add(htmlLink);
            //Add Script
            ScriptManager sm = (ScriptManager)this.Page.Master.FindControl("ScriptManager1");
            ScriptReference sr = new ScriptReference();
            sr.Path = "~/includes/Ctrl_LongStringCapsule/Ctrl_LongStringCapsule.js";
            // This reference is what EssentialsLoaded later finds.
            sm.Scripts.Add(sr);

        }
    }
}
