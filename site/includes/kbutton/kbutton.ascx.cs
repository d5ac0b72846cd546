/*
 * A user control that wraps an inner LinkButton, a text element and a confirm extender, forwarding
 * the IButtonControl members to the LinkButton. On load it adds its stylesheet link to the page
 * header, but first checks the header for an existing link to the same href, so several buttons on
 * one page share a single link. ColorState keeps a CSS class name in a field, and PreRender copies
 * it onto the inner button, so changes made before rendering take effect. OnInit wires the inner
 * button's Click to raise this control's own Click event.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Addons_DeviceManager_kbutton : System.Web.UI.UserControl, IButtonControl
{
    /// <summary>
    /// green and red have the same values as grey (0) and lightgrey (1), so they are the same
    /// members, and ColorState can only ever report them as grey or lightgrey.
    /// </summary>
    public enum buttonclass
    {
        [Obsolete("A value of 'green' is no longer supported. Please use 'grey' instead.")]
        green = 0,
        [Obsolete("A value of 'red' is no longer supported. Please use 'lightgrey' instead.")]
        red = 1,
        grey = 0,
        lightgrey = 1,
        disabled = 2
    };
    protected HtmlGenericControl btntext;
    protected LinkButton l_button;
    protected AjaxControlToolkit.ConfirmButtonExtender cbeButton;
    private bool _UsesRightEnder;
    private string _CssClass = "kbutton";

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without this check, each button instance on a page would add another copy of the same
        // stylesheet link.
        if (!this.EssentialsLoaded)
        {
            //make sure it's safe to do this
            if (this.Page.Header == null) return;

            //CSS
            HtmlLink cssLink = new HtmlLink();
            cssLink.Attributes["type"] = "text/css";
            cssLink.Attributes["rel"] = "stylesheet";
            cssLink.Href = "~/includes/kbutton/kbutton.css";
            this.Page.Header.Controls.Add(cssLink);
        }
    }

    protected void Page_PreRender(object sender, EventArgs e)
    {
        // The class is applied here, not in the ColorState setter, so a color set later in the
        // page cycle, for example in an event handler, still renders.
        l_button.CssClass = this._CssClass;
    }

    public string OnClientClick
    {
        get { return l_button.OnClientClick; }
        set { l_button.OnClientClick = value; }
    }

    public string ValidationGroup
    {
        get { return l_button.ValidationGroup; }
        set { l_button.ValidationGroup = value; }
    }

    /// <summary>
    /// ConfirmText is a message string which, when provided, is displayed
    /// as a confirm() prompt before allowing the button be clicked.
    /// If no ConfirmText is given, the button acts uninterrupted.
    /// </summary>
    public string ConfirmText
    {
        get
        {
            // Reports empty whenever the extender is disabled, even if a ConfirmText value is
            // still stored on it.
            if (!cbeButton.Enabled) return string.Empty;
            else return cbeButton.ConfirmText;
        }
        set
        {
            cbeButton.ConfirmText = value;
            // A null or empty message disables the extender, so the button posts back without a
            // prompt.
            cbeButton.Enabled = !string.IsNullOrEmpty(value);
        }
    }

    public string CommandArgument
    {
        get { return l_button.CommandArgument; }
        set { l_button.CommandArgument = value; }
    }

    /// <summary>
    /// Handlers attach directly to the inner LinkButton, so the sender they receive is the
    /// LinkButton, not this control.
    /// </summary>
    public event CommandEventHandler Command
    {
        add
        {
            l_button.Command += value;
        }
        remove
        {
            l_button.Command -= value;
        }
    }
    public string PostBackUrl
    {
        get
        {
            return l_button.PostBackUrl;
        }
        set
        {
            l_button.PostBackUrl = value;
        }
    }

    public bool CausesValidation
    {
        get
        {
            return l_button.CausesValidation;
        }

        set
        {
            l_button.CausesValidation = value;
        }
    }
    public string CommandName
    {
        get
        {
            return l_button.CommandName;
        }
        set
        {
            l_button.CommandName = value;
        }
    }

    /// <summary>
    /// Returns true if the essential stylesheet declaration is already loaded. 
    /// </summary>
    private bool EssentialsLoaded
    {
        get
        {
            if (this.Page.Header == null) return false;

            foreach (Control c in this.Page.Header.Controls)
            {
                // An exact type match is used, so a subclass of HtmlLink in the header is not
                // counted.
                if (c.GetType() == typeof(HtmlLink))
                {
                    HtmlLink h = (HtmlLink)c;

                    // Compared against the raw app-relative string, so it must stay identical to
                    // the href set in Page_Load.
                    if (h.Href == "~/includes/kbutton/kbutton.css")
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    public Addons_DeviceManager_kbutton.buttonclass ColorState
    {
        get
        {
            // Any unrecognized class name falls through to the grey fallback below.
            switch (_CssClass)
            {
                case "kbutton": return buttonclass.grey;
                case "kbutton_light": return buttonclass.lightgrey;
                case "kbutton_disabled": return buttonclass.disabled;
            }
            //fail-safe color
            return buttonclass.grey;
        }
        set
        {
            switch (value)
            {
                case buttonclass.grey: _CssClass = "kbutton"; break;
                case buttonclass.lightgrey: _CssClass = "kbutton_light"; break;
                case buttonclass.disabled: _CssClass = "kbutton_disabled"; break;
                // Catches numeric values outside the declared members, which are cast into the
                // enum and then treated as grey.
                default: _CssClass = "kbutton"; break;
            }

            // Disabled also turns off the LinkButton. Setting grey or lightgrey afterwards turns
            // it back on.
            l_button.Enabled = value != buttonclass.disabled;
        }
    }

    public String Text
    {
        get { return btntext.InnerText; }
        set { btntext.InnerText = value; }
    }

    public bool UsesRightEnder
    {
        get
        {
            return this._UsesRightEnder;
        }
        set
        {
            this._UsesRightEnder = value;
        }
    }

    private void Button1_Click(object sender, System.EventArgs e)
    {
        // Raises Click with this control as sender, unlike Command, whose sender is the inner
        // LinkButton.
        this.OnClick(e);
    }

    public event EventHandler Click;

    protected void OnClick(System.EventArgs e)
    {
        // With no subscribers, the click is dropped silently.
        if (Click != null)
            Click(this, e);
    }

    /// <summary>
    /// Gets the inner LinkButton's client ID.
    /// </summary>
    public string GetInnerButtonClientId()
    {
        return this.l_button.ClientID;
    }

    /// <summary>
    /// Gets the inner HtmlGenericControl's client ID.
    /// </summary>
    public string GetInnerTextClientId()
    {
        return this.btntext.ClientID;
    }

    #region Web Form Designer generated code
    /// <summary>
    /// InitializeComponent runs before base.OnInit, so the inner Click handler is attached before
    /// initialization continues.
    /// </summary>
    override protected void OnInit(EventArgs e)
    {
        //
        // CODEGEN: This call is required by the ASP.NET Web Form Designer.
        //
        InitializeComponent();
        base.OnInit(e);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.l_button.Click += new System.EventHandler(this.Button1_Click);
    }
    #endregion


}
