/*
 * Shows a checkbox list of kiosks inside a jQuery UI dialog and reports which kiosk ids the user
 * has checked. During PreRender, kiosk ids are gathered for the current container, which is a
 * site, group, project or single kiosk chosen by page mode. Those ids are queried with their
 * project names and bound to the list, and any ids assigned through SelectedIds are checked again.
 * SelectedIds caches its array in a field, and assigning it forces a rebind even on postback.
 * PreRender also registers the dialog init script, the client script file and the stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using CS_Utility_Lib.Database;
using serverlib;
using serverlib.Groups;
using serverlib.Configuration;
using serverlib.Sites;
using serverlib.Projects;


public partial class includes_CtrlKioskPicker_CtrlKioskPicker : System.Web.UI.UserControl
{
    /// <summary>
    /// Set only by the SelectedIds setter so that PreRender rebinds on a postback and checks the
    /// newly assigned ids.
    /// </summary>
    private bool _forceRebind;
    /// <summary>
    /// Null until SelectedIds is first read or assigned; BindCheckList uses it to re-check items
    /// after binding.
    /// </summary>
    private int[] _cachedSelectList;

    /// <summary>
    /// Raised by cblList_SelectedIndexChanged with this control as sender and empty event args.
    /// </summary>
    public event EventHandler SelectedKiosksChanged;
    /// <summary>
    /// Caps how many kiosk ids go into the query. It is read from the application cache, else from
    /// config with 250 used when the value is missing or below 1 (a config value of 0 gives 250),
    /// then cached for five minutes with absolute expiry.
    /// </summary>
    private int MaxKiosksInList
    {
        get
        {
            object oCache = this.Cache["CtrlKioskPicker_MaxKiosksInList"];
            if ((oCache != null) && oCache is int && ((int)oCache) > 0)
            {
                return (int)oCache;
            }
            else
            {
                // Default is 250
                oCache = SysConfig.GetIniInt32("", "CtrlKioskPicker_MaxKiosksInList", 250);
                if ((int)oCache < 1)
                {
                    oCache = 250;
                }

                // Cache for 5 minutes
                this.Cache.Insert("CtrlKioskPicker_MaxKiosksInList", oCache, null, DateTime.UtcNow.AddMinutes(5), Cache.NoSlidingExpiration);

                return (int)oCache;
            }
        }
    }
    /// <summary>
    /// Returns the dialog wrapper's id, so the generated script name {ClientID}_init and the dialog
    /// selector both point at that div.
    /// </summary>
    public override string ClientID
    {
        get
        {
            return divDialogWrapper.ClientID;
        }
    }
    /// <summary>
    /// An unset or wrongly typed view state entry falls back to the global page mode on every read,
    /// so it follows the page unless set.
    /// </summary>
    public GlobalProperties.PageModes cPageMode
    {
        get
        {
            if (this.ViewState["CtrlKioskPicker_cPageMode"] == null || !(this.ViewState["CtrlKioskPicker_cPageMode"] is GlobalProperties.PageModes))
            {
                return GlobalProperties.cPageMode;
            }
            return (GlobalProperties.PageModes)this.ViewState["CtrlKioskPicker_cPageMode"];
        }
        set
        {
            this.ViewState["CtrlKioskPicker_cPageMode"] = value;
        }
    }
    /// <summary>
    /// An explicit id in view state wins; otherwise the global id matching the page mode is used,
    /// and any other mode throws.
    /// </summary>
    public int cContainerId
    {
        get
        {
            if (this.ViewState["CtrlKioskPicker_cContainerId"] != null && this.ViewState["CtrlKioskPicker_cContainerId"] is int)
            {
                return (int)this.ViewState["CtrlKioskPicker_cContainerId"];
            }
            switch (cPageMode)
            {
                case GlobalProperties.PageModes.Site:
                    return GlobalProperties.cSiteID;
                case GlobalProperties.PageModes.Group:
                    return GlobalProperties.cGroupID;
                case GlobalProperties.PageModes.Project:
                    return GlobalProperties.cProjectID;
                case GlobalProperties.PageModes.Kiosk:
                    return GlobalProperties.cKioskID;
                default:
                    throw new Exception("Unsupported page mode.");
            }
        }
        set
        {
            this.ViewState["CtrlKioskPicker_cContainerId"] = value;
        }
    }
    public int[] SelectedIds
    {
        get
        {
            // Force selected list is updated!
            if (this._cachedSelectList != null)
            {
                // Assigned arrays are trimmed on read, so assigning 10 ids with MaxSelections 3
                // returns the first 3, and the field now holds the trimmed array.
                if (this._cachedSelectList.Length > this.MaxSelections)
                {
                    Array.Resize(ref this._cachedSelectList, this.MaxSelections);
                }
                return this._cachedSelectList;
            }
            // Built from checked items in list order and stops at MaxSelections; every item value
            // must parse as an int. The result is cached, so later reads in the same request
            // ignore further changes to the list.
            List<int> sList = new List<int>();
            foreach (ListItem li in cblList.Items)
            {
                if (li.Selected)
                {
                    sList.Add(int.Parse(li.Value));
                    if (sList.Count == this.MaxSelections)
                    {
                        break;
                    }
                }
            }
            this._cachedSelectList = sList.ToArray();
            return this._cachedSelectList;
        }
        set
        {
            // No trimming here; the limit is applied when reading and when re-checking during
            // binding.
            this._cachedSelectList = value;
            this._forceRebind = true;
        }
    }
    /// <summary>
    /// Stored as an absolute value; unset means int.MaxValue, so there is no limit. Math.Abs throws
    /// OverflowException for int.MinValue.
    /// </summary>
    public int MaxSelections
    {
        get
        {
            if ((this.ViewState["CtrlKioskPicker_MaxSelections"] != null) && (this.ViewState["CtrlKioskPicker_MaxSelections"] is int))
            {
                return Math.Abs((int)this.ViewState["CtrlKioskPicker_MaxSelections"]);
            }
            return int.MaxValue;
        }
        set
        {
            this.ViewState["CtrlKioskPicker_MaxSelections"] = Math.Abs(value);
        }
    }

    /// <summary>
    /// This and the next two layout properties pass straight through to the checkbox list.
    /// </summary>
    public int RepeatColumns
    {
        get
        {
            return this.cblList.RepeatColumns;
        }
        set
        {
            this.cblList.RepeatColumns = value;
        }
    }
    public RepeatDirection RepeatDirection
    {
        get
        {
            return this.cblList.RepeatDirection;
        }
        set
        {
            this.cblList.RepeatDirection = value;
        }
    }
    public RepeatLayout RepeatLayout
    {
        get
        {
            return this.cblList.RepeatLayout;
        }
        set
        {
            this.cblList.RepeatLayout = value;
        }
    }
    /// <summary>
    /// Defaults to false; when true, closing the dialog runs the postback reference of the hidden
    /// btnPostBack.
    /// </summary>
    public bool PostBackOnClose
    {
        get
        {
            if ((this.ViewState["CtrlKioskPicker_PostBackOnClose"] != null) && this.ViewState["CtrlKioskPicker_PostBackOnClose"] is bool)
            {
                return (bool)this.ViewState["CtrlKioskPicker_PostBackOnClose"];
            }
            return false;
        }
        set
        {
            this.ViewState["CtrlKioskPicker_PostBackOnClose"] = value;
        }
    }
    protected void Page_PreRender(object sender, EventArgs e)
    {
        // Do not refresh the list if postback happend - User Control remained states
        if (!this.IsPostBack || this._forceRebind)
        {
            this.BindCheckList();
        }
        // Gives the client script the selection limit and the id of the button's text element.
        this.divDialogWrapper.Attributes.Add("MaxSelections", this.MaxSelections.ToString());
        this.divDialogWrapper.Attributes.Add("MyShowButtonText", btnShowDialog.GetInnerTextClientId());
        // One selection gives "Selected 1 Kiosk...", while 0 or 3 give "Kiosks...". Reading
        // SelectedIds here, after any rebind, fills the cache.
        this.btnShowDialog.Text = String.Format("Selected {0} Kiosk{1}...", SelectedIds.Length, SelectedIds.Length == 1 ? string.Empty : "s");

        // Hide that build in postback button
        this.btnPostBack.Attributes["style"] = "display: none;";


        // We will handle IE 7 separately with a delay
        StringBuilder JSBlock = new StringBuilder();
        // Doubled braces are literal braces for AppendFormat. The function builds a 720x490 modal
        // dialog and moves it into the first form so its checkboxes post back. It also attaches
        // the change handler, makes the show button open the dialog and runs the max-selection
        // checker.
        JSBlock.AppendFormat("function {0}_init(){{\r\n", ClientID);
        JSBlock.AppendFormat("$('#{0}').dialog({{ autoOpen: false,modal: true,height: 490,width: 720,open: function() {{ $(this).parent().appendTo('form:first'); }},close: function() {{ {1} }},buttons: {{ Close: function() {{ $(this).dialog('close'); }} }}}}).parent().appendTo($('form:first'));;\r\n", divDialogWrapper.ClientID, PostBackOnClose ? this.Page.ClientScript.GetPostBackEventReference(this.btnPostBack, null) : string.Empty);
        JSBlock.AppendFormat("CtrlKioskPickerAttachChangeEvent('{0}');\r\n", this.cblList.ClientID);
        JSBlock.AppendFormat("$('#{0}').click(function(){{ $('#{1}').dialog('open'); return false; }});", btnShowDialog.GetInnerButtonClientId(), divDialogWrapper.ClientID);
        JSBlock.AppendFormat("CtrlKioskPickerMaxChecker('#{0}');", divDialogWrapper.ClientID);
        JSBlock.Append("}\r\n");
        // Keyed by ClientID so several pickers on one page each register their own init function.
        this.Page.ClientScript.RegisterClientScriptBlock(typeof(string), ClientID + "_init1", JSBlock.ToString(), true);

        // Clears the buffer so it can be reused for the startup call.
        JSBlock.Remove(0, JSBlock.Length);
        // A browser reported as IE with version "7.0" gives 7.0 < 8.0, so init is deferred with
        // setTimeout; every other browser calls it directly.
        if ((Request.Browser.Browser.CompareTo("IE") == 0) && new Version(Request.Browser.Version) < new Version(8, 0))
        {
            // Because new jquery script started breaking IE 7 (but oddly the new jquery works in IE7 compatibility mode in IE 8)
            JSBlock.AppendFormat("setTimeout(function(){{{0}_init();}}, 1);", ClientID);
        }
        else
        {
            JSBlock.AppendFormat("{0}_init();", ClientID);
        }
        this.Page.ClientScript.RegisterStartupScript(typeof(string), ClientID + "_init2", JSBlock.ToString(), true);


        // GetCurrent returns null when the page has no ScriptManager, so this line needs one on
        // the page.
        ScriptManager Manager = ScriptManager.GetCurrent(this.Page);
        Manager.Scripts.Add(new ScriptReference("~/includes/CtrlKioskPicker/CtrlKioskPicker.js"));


        // Adding to Page.Header requires the page to have a server-side head element.
        HtmlLink cssLink = new HtmlLink();
        cssLink.Attributes["type"] = "text/css";
        cssLink.Attributes["rel"] = "stylesheet";
        cssLink.Href = "~/includes/CtrlKioskPicker/CtrlKioskPicker.css";
        this.Page.Header.Controls.Add(cssLink);
    }

    /// <summary>
    /// Runs during PreRender, so the query uses the final page mode and container id for this
    /// request.
    /// </summary>
    private void BindCheckList()
    {
        int[] kIdList;
        switch (this.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                kIdList = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(this.cContainerId, GlobalProperties.ShowInactiveProjSite, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                kIdList = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(this.cContainerId, GlobalProperties.ShowInactiveProjSite, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                kIdList = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(this.cContainerId, GlobalProperties.ShowInactiveProjSite, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Kiosk:
                kIdList = new int[] { this.cContainerId };
                break;
            default:
                throw new Exception("Unsupported page mode.");
        }
        // An empty or null id list becomes "IN(NULL)", which matches no rows; otherwise the ids
        // are joined into a comma list, passing 0 and MaxKiosksInList.
        String kIdList_sCS = (kIdList == null || kIdList.Length < 1) ? "NULL" : serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kIdList, 0, this.MaxKiosksInList);

        String strSQL = "SELECT tbl_kiosk.kiosk_id, tbl_project.Project AS project_name, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID WHERE tbl_kiosk.kiosk_id IN({0}) ORDER BY tbl_project.Project, tbl_kiosk.kiosk_name, tbl_kiosk.unit_name";
        strSQL = String.Format(strSQL, kIdList_sCS);
        DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(strSQL, GlobalProperties.cDBConn);
        // A computed text column; project "A", kiosk "Lobby" and unit "U1" display as
        // "A::Lobby::U1", while the item value stays kiosk_id.
        dt.Columns.Add("Name", typeof(string), "project_name + '::' + kiosk_name + '::' + unit_name");

        this.cblList.DataTextField = "Name";
        this.cblList.DataValueField = "kiosk_id";
        // Items are cleared first so a rebind replaces the previous list instead of adding to it.
        this.cblList.Items.Clear();
        this.cblList.DataSource = dt;
        this.cblList.DataBind();

        // Only ids present in the new list are checked and counted toward MaxSelections; missing
        // ids are skipped.
        if (this._cachedSelectList != null)
        {
            int selAmount = 0;
            foreach (int sId in this._cachedSelectList)
            {
                ListItem li = this.cblList.Items.FindByValue(sId.ToString());
                if (li != null)
                {
                    li.Selected = true;
                    selAmount += 1;
                    if (selAmount == this.MaxSelections)
                    {
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Passes the list's change on to subscribers, if there are any.
    /// </summary>
    protected void cblList_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.SelectedKiosksChanged != null)
        {
            this.SelectedKiosksChanged(this, EventArgs.Empty);
        }
    }
}
