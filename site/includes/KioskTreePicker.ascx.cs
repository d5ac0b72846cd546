/*
 * Builds a nested JavaScript object describing the current site, its projects and each project's
 * kiosks, and writes it into the page head alongside the tree picker's script and stylesheet.
 * Page_PreRender calls GetTreePickerObj, which reads the project and kiosk tables and passes every
 * name through EscapeForJson before placing it in a quoted string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using serverlib;
using serverlib.Database;
using serverlib.Users;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Kiosks;

public partial class KioskTreePicker : System.Web.UI.UserControl {
	
	protected void Page_PreRender(object sender, EventArgs e) {
		// Header controls are not kept across postbacks, so they are added on every request.
		Response.Cache.SetCacheability(HttpCacheability.NoCache);
		// Browsers and proxies are told neither to cache nor to store the response, so each
		// request rebuilds the tree from current data.
		Response.Cache.SetNoStore();
		HtmlHead head = Page.Header;
		head.Controls.Add(GlobalProperties.CreateJavaScriptLink("~/includes/TreePicker.js")); 
		head.Controls.Add(GlobalProperties.CreateCssLink("~/includes/TreePicker.css", false));

		string treePickerObj;

		treePickerObj = GetTreePickerObj();

		// The global's name includes the control ID, so each picker on a page has its own
		// variable; keys are unquoted, so this is an object literal rather than strict JSON.
		head.Controls.Add(GlobalProperties.CreateJavaScriptBlock("var treePicker_" + ID + "=" + treePickerObj));
     	}

	private string GetTreePickerObj() {
		IDbConnection conn = GlobalProperties.cDBConn;
		UserToken ut = GlobalProperties.cUsertoken;

		int siteId = GlobalProperties.cSiteID;
		string name = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(siteId, conn);
		StringBuilder sb = new StringBuilder(1024);
		// Node shape: n is the label, i the prefixed id ("s", "p" or "k", so site 7 gives "s7"),
		// and arr the children.
		sb.Append("{n:\"" + EscapeForJson(name) + "\",i:\"s" + siteId + "\",arr:[");
		// get project list
		DataTable dt = MainMenu.GetProjectListDT(ut, siteId, false);
		int projectIDIndex = dt.Columns.IndexOf("Project_ID");
		int projectNameIndex = dt.Columns.IndexOf("Project");

		for (int i = 0; i < dt.Rows.Count; i++) {
			DataRow dr = dt.Rows[i];
			int projectID = Convert.ToInt32(dr[projectIDIndex]);
			string projectName = serverlib.Database.UtilityFunctions.GetRowValString(dr, projectNameIndex, null);
			// Projects whose name is null are dropped from the tree.
			if (projectName != null) {
				// Checking the last character, not i, places commas correctly when earlier
				// projects were skipped.
				if (sb[sb.Length - 1] != '[') { sb.Append(','); }
				sb.Append("{n:\"" + EscapeForJson(projectName) + "\",i:\"p" + projectID + "\",arr:[");
				DataTable dt2 = serverlib.Kiosks.UtilityFunctions.GetProjectKioskListDT(ut, projectID, false);
				int kioskIDIndex = dt2.Columns.IndexOf("KioskID");
				int kioskNameIndex = dt2.Columns.IndexOf("KioskName");
				int unitNameIndex = dt2.Columns.IndexOf("UnitName");
				for (int j=0; j<dt2.Rows.Count; j++){
					dr = dt2.Rows[j];
					int kioskID = Convert.ToInt32(dr[kioskIDIndex]);
					string kioskName = serverlib.Database.UtilityFunctions.GetRowValString(dr, kioskNameIndex, String.Empty);
					string unitName = serverlib.Database.UtilityFunctions.GetRowValString(dr, unitNameIndex, String.Empty);
					// Kiosks are never skipped, so j > 0 is enough to decide on a comma.
					if (j > 0) { sb.Append(','); }
					sb.Append("{n:\"" + EscapeForJson(kioskName) + " | " + EscapeForJson(unitName) + "\",i:\"k" + kioskID + "\"}");
				}
				sb.Append("]}");
			}
		}
		sb.Append("]}");
		return sb.ToString();
	}

	private string EscapeForJson(string s) {
		StringBuilder sb = new StringBuilder((int)(s.Length * 1.2f));
		foreach (char c in s) {
			if (c > 127) {
				// Out of ASCII range - encode as unicode escape (eg, \u0356)
				sb.Append("\\u"+((int)c).ToString("x4"));
			} else {
				switch (c) {
					// Is it one of the special chars?
					case '\"':
					// Escaping '/' keeps a name containing "</script>" from closing the inline
					// script block.
					case '/':
					case '\\':
						sb.Append('\\');
						sb.Append(c);
						break;
					case '\n':
						sb.Append("\\n");
						break;
					case '\r':
						sb.Append("\\r");
						break;
					case '\t':
						sb.Append("\\t");
						break;
					case '\b':
						sb.Append("\\b");
						break;
					case '\f':
						sb.Append("\\f");
						break;
					default:
						// Trivial character - just add it.
						sb.Append(c);
						break;
				}
			}
		}
		return sb.ToString();
	}
}
