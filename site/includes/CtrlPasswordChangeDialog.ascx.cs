/*
 * Lets a user change a password inside a modal popup. Page_Load makes the cancel and close buttons
 * click one hidden cancel button, adds the dialog stylesheet and clears the fields on first load.
 * btnSubmit_Click checks the old password for the target user and then calls ChangePassword. Any
 * failure shows an alert and reopens the popup, while success shows an alert, clears the fields
 * and hides it. UserID and ForLeftNav persist in ViewState across postbacks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using serverlib;
using Users = serverlib.Users;

public class includes_CtrlPasswordChangeDialog : System.Web.UI.UserControl {
	protected Label lblDialogHeadText;
	protected ImageButton btnDialogClose;
	protected Panel pnlDialogHead;
	protected Label lblOldPass;
	protected TextBox txtOldPass;
	protected RequiredFieldValidator rfvCurrPass;
	protected Label lblNewPass;
	protected TextBox txtNewPass;
	protected RequiredFieldValidator rfvNewPass;
	protected Label lblConfirm;
	protected TextBox txtConfirm;
	protected CompareValidator cvNewPass;
	protected LinkButton btnSubmit;
	protected LinkButton btnCancel;
	protected Button btnCancel_hid;
	protected Panel pnlDialog;
	protected LinkButton lnkbtn_ChangePassword;
	protected AjaxControlToolkit.ModalPopupExtender mpeDialog;
	protected includes_CtrlClientAlert_CtrlClientAlert clientAlert1;
	protected UpdatePanel upnlDialogWrapper;

	protected System.Web.Profile.DefaultProfile Profile {
		get {
			return (System.Web.Profile.DefaultProfile)Context.Profile;
		}
	}

	protected ASP.global_asax ApplicationInstance {
		get {
			return (ASP.global_asax)Context.ApplicationInstance;
		}
	}

	/// <summary>
	/// Switches the open link between a skinned, span-wrapped style and plain inline text.
	/// </summary>
	public bool ForLeftNav {
		get {
			if (this.ViewState["ForLeftNav"] as bool? != null) {
				return (bool)this.ViewState["ForLeftNav"];
			}
			else {
				// Calling the setter rather than just returning true stores the default and
				// applies the skin and wrapper style on the first read.
				this.ForLeftNav = true;
				return true;
			}
		}
		set {
			this.ViewState["ForLeftNav"] = value;
			if (value) {
				lnkbtn_ChangePassword.SkinID = "lnkbtn";
				lnkbtn_ChangePassword.Text = "<span>Change Password</span>";

				this.upnlDialogWrapper.Attributes.Remove("style");
			}
			else {
				lnkbtn_ChangePassword.SkinID = "";
				lnkbtn_ChangePassword.Text = "Change Password";

				this.upnlDialogWrapper.Attributes["style"] = "display:inline;";
			}
		}
	}

	/// <summary>
	/// Falls back to the signed-in user's token when no ID was set, and throws when neither exists,
	/// so submit fails if both are missing.
	/// </summary>
	public int UserID {
		get {
			object oUserID = ViewState["CtrlPasswordChangeDialog_UserID"];
			if ((oUserID != null) && (oUserID is int)) {
				return (int)ViewState["CtrlPasswordChangeDialog_UserID"];
			}
			else if (GlobalProperties.cUsertoken != null) {
				return GlobalProperties.cUsertoken.UserID;
			}
			else {
				throw new Exception("No user id specified.");
			}
		}
		set { ViewState["CtrlPasswordChangeDialog_UserID"] = value; }
	}

	protected void Page_Load(object sender, EventArgs e) {
		// setup button scripts and focus
		btnCancel.OnClientClick = "document.getElementById('" + btnCancel_hid.ClientID + "').click();return false;";
		btnDialogClose.OnClientClick = "document.getElementById('" + btnCancel_hid.ClientID + "').click();return false;";
		// The focus call runs 500 ms after the link is clicked rather than at once.
		lnkbtn_ChangePassword.OnClientClick = "setTimeout('document.getElementById(\\'" + txtOldPass.ClientID + "\\').focus()', 500);";

		// Without a server-side head, both the stylesheet link and the first-load reset are
		// skipped.
		if (this.Page.Header == null) return;

		HtmlLink HTML_styles = new HtmlLink();

		HTML_styles.Attributes["type"] = "text/css";
		HTML_styles.Attributes["rel"] = "stylesheet";
		HTML_styles.Href = "~/includes/ModalDialog.css";

		this.Page.Header.Controls.Add(HTML_styles);

		// controller values on first load
		if (!IsPostBack) {
			ResetForm();
		}
	}

	private void ResetForm() {
		txtOldPass.Text = String.Empty;
		txtNewPass.Text = String.Empty;
		txtConfirm.Text = String.Empty;
	}

	protected void btnSubmit_Click(object sender, EventArgs e) {
		Users.UserSettings userSettings = null;
		Users.Roles.UserToken userToken = null;

		try {
			// verify user knows his current password
			userSettings = new Users.UserSettings(this.UserID);

			// Checks the typed old password against the logon of UserID, which may differ from the
			// signed-in user.
			if (!Security.AuthenticateUser(userSettings.Logon, this.txtOldPass.Text, ref userToken)) {
				this.clientAlert1.ShowAlert("Current password is invalid.");
				// Showing the popup again keeps the dialog open after the postback so the user can
				// retry.
				this.mpeDialog.Show();
				return;
			}

			// make the change
			Users.UserSettings.ChangePassword(GlobalProperties.cUsertoken, this.UserID, this.txtNewPass.Text);
		}
		catch (Users.Roles.TokenPermissionException) {
			this.clientAlert1.ShowAlert("You do not have permission to change this password.");
			this.mpeDialog.Show();
			return;
		}
		catch (Exception ex) {
			// Logs full details but shows the user only a generic message.
			GlobalProperties.LogEvent("Error while changing user password.\r\n" + "Details:\r\n\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
			this.clientAlert1.ShowAlert("Unknown error while changing password.");
			this.mpeDialog.Show();
			return;
		}
		finally {
			userSettings = null;
			userToken = null;
		}

		// change went okay, display success and reset
		this.clientAlert1.ShowAlert("Password successfully changed.");
		ResetForm();
		mpeDialog.Hide();

		return;
	}
}
