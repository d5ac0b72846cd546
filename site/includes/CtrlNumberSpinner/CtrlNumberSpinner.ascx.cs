using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public class includes_CtrlNumberSpinner_CtrlNumberSpinner : System.Web.UI.UserControl
{
	protected TextBox txtNS;
	protected HiddenField hfNS;

	/// <summary>
	/// Default profile object
	/// </summary>
	protected System.Web.Profile.DefaultProfile Profile
	{
		get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
	}

	/// <summary>
	/// Global application instance
	/// </summary>
	protected ASP.global_asax ApplicationInstance
	{
		get { return (ASP.global_asax)Context.ApplicationInstance; }
	}

	/// <summary>
	/// get or set the width of the control
	/// </summary>
	public Unit Width
	{
		get { return txtNS.Width; }
		set { txtNS.Width = value; }
	}

	/// <summary>
	/// get control's client id
	/// </summary>
	public override string ClientID
	{
		// Returns the text box id, so client script built from ClientID targets the input itself.
		get { return txtNS.ClientID; }
	}

	/// <summary>
	/// get or set number value
	/// </summary>
	public int Value
	{
		// Throws if the hidden field is empty or not a whole number, as before any value is set.
		get { return int.Parse(hfNS.Value); }
		set { hfNS.Value = txtNS.Text = value.ToString(); }
	}

	/// <summary>
	/// get or set min value
	/// </summary>
	public int MinValue
	{
		get
		{
			// Without a stored int the limit is int.MinValue, so no lower bound applies.
			if (ViewState["CtrlNumberSpinner_MinValue"] == null || !(ViewState["CtrlNumberSpinner_MinValue"] is int))
				return int.MinValue;
			return (int)ViewState["CtrlNumberSpinner_MinValue"];
		}
		set { ViewState["CtrlNumberSpinner_MinValue"] = value; }
	}

	/// <summary>
	/// get or set max value
	/// </summary>
	public int MaxValue
	{
		get
		{
			if (ViewState["CtrlNumberSpinner_MaxValue"] == null || !(ViewState["CtrlNumberSpinner_MaxValue"] is int))
				return int.MaxValue;
			return (int)ViewState["CtrlNumberSpinner_MaxValue"];
		}
		set { ViewState["CtrlNumberSpinner_MaxValue"] = value; }
	}

	/// <summary>
	/// event handler for Page.PreRender
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_PreRender(object sender, EventArgs e)
	{
		// The hidden field holds the value across postbacks; copying it back here shows the latest
		// spun value in the box.
		txtNS.Text = hfNS.Value;
		StringBuilder sbScript = new StringBuilder();

		sbScript.AppendFormat("function {0}_init(){{\r\n", ClientID);
		sbScript.AppendFormat("$('#{0}').spinner({{min: {2},max: {3},spin: function(event, ui){{ $('#{1}').val(ui.value);  }} }});\r\n",
			txtNS.ClientID, hfNS.ClientID, MinValue, MaxValue);
		sbScript.Append("}\r\n");

		// The init function is written once per control, keyed by the client id, so several
		// spinners on one page do not overwrite each other.
		Page.ClientScript.RegisterClientScriptBlock(typeof(string), ClientID + "_init1", sbScript.ToString(), true);
		sbScript.Remove(0, sbScript.Length);

		// Internet Explorer below version 8 runs init after a one millisecond timeout; all other
		// browsers run it at once.
		if (Request.Browser.Browser.CompareTo("IE") == 0 && new Version(Request.Browser.Version) < new Version(8, 0))
		{
			//init script need to be executed asynchronusely
			//to properly render the spinner in IE7 and below
			sbScript.AppendFormat("setTimeout(function(){{{0}_init();}}, 1);", ClientID);
		}
		else
			sbScript.AppendFormat("{0}_init();", ClientID);

		Page.ClientScript.RegisterStartupScript(typeof(string), ClientID + "_init2", sbScript.ToString(), true);
	}
}
