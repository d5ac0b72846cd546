/*
 * Renders an error page that shows the current exception's message, HTML-encoded, and shows the
 * server events link only when the user token allows viewing server events.
 */
using System;


public partial class Error : System.Web.UI.Page {
    protected System.Web.UI.WebControls.Literal litErr;
    protected System.Web.UI.HtmlControls.HtmlGenericControl eventloglink;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    private bool eventlink {
        get {
            // Any exception during the permission check hides the link instead of breaking the
            // error page.
            try {
                if (GlobalProperties.cUsertoken != null) {
                    return GlobalProperties.cUsertoken.DoesTokenAllow(serverlib.Users.Roles.RolePerms.ViewServerEvents, 0, serverlib.Users.Roles.RoleAccessType.Server);
                }
                return false;
            } catch (Exception) {
                return false;
            }
        }
    }

    private Exception LastError {
        get {
            try {
                Exception err = Items["CURRERROROBJ"] as Exception;
                if (err == null) {
                    // Otherwise the exception is read from the cache under a key built from the
                    // decoded err query value, and that cache entry is removed after the first
                    // read.
                    string key = Request.QueryString["err"];
                    Guid errorId = CS_Utility_Lib.Utils.DecodeGuid(key);
                    key = "errorid::" + errorId;
                    err = this.Context.Cache[key] as Exception;
                    if (err != null) {
                        // Keeping it in Items lets Page_Load's later LastError reads still find it
                        // after that removal.
                        Items.Add("CURRERROROBJ", err);
                        this.Context.Cache.Remove(key);
                    }
                }
                return err;
            } catch (Exception) {
                return null;
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e) {
        eventloglink.Visible = eventlink;
        if (this.LastError != null && !string.IsNullOrEmpty(this.LastError.Message)) {
            litErr.Text = "<p style='color: #f00;font-weight: bold;'>" + System.Web.HttpUtility.HtmlEncode(this.LastError.Message) + "</p>";
        }
    }
}
