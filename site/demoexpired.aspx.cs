/*
 * Lets a user enter a license code, company name and site license count, then applies that license
 * to the system configuration. The save handler builds a license entry, rejects it if invalid,
 * adds it to the loaded configuration, persists it with the service token, clears cached license
 * values and redirects to login. Any failure shows a startup alert and leaves the page as it is.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
using System.Xml.Xsl;
using serverlib.Users.Roles;

public partial class demoexpired : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The count defaults to 1 only on first load, so a value the user posts back is not
        // overwritten.
        if (!this.IsPostBack)
            numSiteLicCount.Value = 1;
        CSSLoad();
    }

    protected void CSSLoad()
    {
        HtmlLink cssLink = new HtmlLink();
        cssLink.Attributes["type"] = "text/css";
        cssLink.Attributes["rel"] = "stylesheet";
        cssLink.Href = "";

        if (cssLink.Href != "")
        {
            Header.Controls.Add(cssLink);
        }

        // With media set to print, this stylesheet applies only when the page is printed.
        cssLink = new HtmlLink();
        cssLink.Attributes["type"] = "text/css";
        cssLink.Attributes["rel"] = "stylesheet";
        cssLink.Href = "print.css";
        cssLink.Attributes.Add("media", "print");
        Header.Controls.Add(cssLink);
    }
    protected void btn_SaveServerChanges_Click(object sender, EventArgs e)
    {
        serverlib.License.LicenseEntry lic = new serverlib.License.LicenseEntry(txtLicCode.Text, txtCompanyName.Text, this.numSiteLicCount.ValueInt);
        // An invalid entry returns before the configuration is loaded, so nothing is changed.
        if (!lic.IsValid)
        {
            GlobalProperties.AddStartupAlert(this, "The license information provided is not valid.\\r\\nTry re-entering your license information and click save again.");
            return;
        }
        serverlib.Configuration.SysConfig conf = new serverlib.Configuration.SysConfig();
        conf.GetSystemConfig();
        try
        {
            conf.Licenses.Add(lic);
        }
        catch (Exception ex)
        {
            GlobalProperties.AddStartupAlert(this, "ERROR:\\r\\n" + ex.Message);
            return;
        }

        try
        {
            // If the permission check fails, the license was added only to this in-memory
            // configuration and is not persisted.
            conf.SetSystemConfig(UserToken.ServiceToken);
        }
        catch (TokenPermissionException)
        {
            GlobalProperties.AddStartupAlert(this, "You must be a DormeRo Server administrator in order to apply a license.");
            return;
        }
        conf = null;
        // Cached license values are reset so later checks read the newly saved license.
        serverlib.Globals.ResetCachedLicenseValues();
        Response.Redirect("~/login.aspx");
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Abandoning the session discards its state before the user goes back to login.
        Session.Abandon();
        Response.Redirect("~/login.aspx");
        //this will push us to the login window...
    }
}
