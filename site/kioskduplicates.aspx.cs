using System;
using System.Web.UI.WebControls;

/// <summary>
/// The server menu's Kiosk Duplicates: the kiosks that share kiosk and unit name within one site,
/// with how many share each pair.
/// </summary>
public class kioskduplicates : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	protected GridView gvDuplicates;

	protected void Page_Load(object sender, EventArgs e)
	{
		gvDuplicates.DataSource = serverlib.Reports.FindKioskDuplicates.FindKioskDuplicates.GetServerReport(GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
		gvDuplicates.DataBind();
	}
}
