/*
 * Shows the remaining demo days on a link and in popup text, but only when the configuration is
 * Demo. OnInit writes the day count into the link and into lblMainText's $$$DEMODAYS$$$ marker,
 * Page_Load hides the control in other configurations and links its stylesheet, and the click
 * handlers show or hide mpeDemoInfo.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using serverlib;
using AjaxControlToolkit;

public partial class CtrlDemoInfo : System.Web.UI.UserControl
{
	///////////////////////////////////////////////////////////////////////
	// Event Handlers

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);

		// - update the hyperlink text
		btnShowDemoInfo.Text = "<span>";
		btnShowDemoInfo.Text += "Demo Time: ";
		if (Globals.DllConfiguration == DllConfigurations.Demo)
		{
			btnShowDemoInfo.Text += Globals.DemoTimeRemaining.Days;
			lblMainText.Text = lblMainText.Text.Replace("$$$DEMODAYS$$$", Globals.DemoTimeRemaining.Days.ToString());
		}
		else
		{
			btnShowDemoInfo.Text += "N/A";
			lblMainText.Text = lblMainText.Text.Replace("$$$DEMODAYS$$$", "N/A");
		}
		btnShowDemoInfo.Text += " Days";
		btnShowDemoInfo.Text += "</span>";
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// OnInit has already filled in the N/A text, but it is not shown because the control is
		// hidden here.
		Visible = (Globals.DllConfiguration == DllConfigurations.Demo);

		// Without a server-side head there is nowhere to add the link, so the stylesheet is
		// skipped, though visibility is still set.
		if (Page.Header == null) return;
		string styleSheet = "~/includes/CtrlDemoInfo.css";
		HtmlLink link = new HtmlLink();
		link.Attributes["type"] = "text/css";
		link.Attributes["rel"] = "stylesheet";
		link.Href = styleSheet;
		Page.Header.Controls.Add(link);
	}

	protected void btnShowDemoInfo_Click(object sender, EventArgs e)
	{
		mpeDemoInfo.Show();
	}

	protected void btnDemoInfoClose_Click(object sender, ImageClickEventArgs e)
	{
		mpeDemoInfo.Hide();
	}
}
