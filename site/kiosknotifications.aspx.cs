/*
 * Lets a user manage email alert recipients and their rules for one kiosk, project, site or group,
 * chosen by GlobalProperties.cPageMode. The notification list is built on first load and kept in
 * ViewState across postbacks, together with the address being edited. The select, add, delete and
 * cancel handlers change only that in-memory list. The save handler commits it with the user token
 * and then rebuilds it. A dropdown of addresses leads either to an add form or to a grid of the
 * chosen address's rules.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CS_Utility_Lib;
using Database = CS_Utility_Lib.Database;
using serverlib.Kiosks.Notifications;

public partial class kiosknotifications : System.Web.UI.Page
{
    private EmailNotifyItemList CurrentList
    {
        get
        {
            // Returns null unless the stored object's direct base class is EmailNotifyItemList, so
            // an instance of EmailNotifyItemList itself would be rejected.
            if (ViewState["CurrentList"] == null || ViewState["CurrentList"].GetType().BaseType != typeof(EmailNotifyItemList))
            {
                return null;
            }
            return (EmailNotifyItemList)ViewState["CurrentList"];
        }
        set
        {
            ViewState["CurrentList"] = value;
        }
    }

    private String CurrentEmailAddr
    {
        get
        {
            // The stored value must be exactly a String; anything else reads as no current
            // address.
            if (ViewState["CurrentEmailAddr"] == null || ViewState["CurrentEmailAddr"].GetType() != typeof(String))
            {
                return null;
            }
            return (String)ViewState["CurrentEmailAddr"];
        }
        set
        {
            ViewState["CurrentEmailAddr"] = value;
        }
    }

    /// <summary>
    /// Replaces the whole list, dropping any uncommitted edits; for an unlisted mode the existing
    /// value is left as it was.
    /// </summary>
    private void SetCurrentList()
    {
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                CurrentList = new KioskEmailNotifyItemList(GlobalProperties.cSelectedKioskID);
                break;
            case GlobalProperties.PageModes.Project:
                CurrentList = new ProjectEmailNotifyItemList(GlobalProperties.cProjectID);
                break;
            case GlobalProperties.PageModes.Site:
                CurrentList = new SiteEmailNotifyItemList(GlobalProperties.cSiteID);
                break;
            case GlobalProperties.PageModes.Group:
                CurrentList = new GroupEmailNotifyItemList(GlobalProperties.cGroupID);
                break;
            default:
                break;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before the postback check, so the header style is set on every request.
        Panel rHeader = (Panel)Master.FindControl("rightheader");
        rHeader.CssClass = "rightheader_kiosknotif";

        // On postback the list already lives in ViewState, and rebuilding it here would throw away
        // unsaved edits.
        if (IsPostBack)
        {
            return;
        }

        SetCurrentList();
        BindAddrList();
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                lb_returntokioskmenu.Visible = true;
                lbl_titledetail.Text = GlobalProperties.GetKioskHeaderString();
                lbl_titledetail.Text += "<div class='desc'>Modifies Alerts specific to this kiosk.</div>";

                //Can't create kiosk notifications at kiosk level
                chkNewKioskCreate.Visible = false;
                // The column is chosen by its position from the end, so adding or reordering grid
                // columns changes which one is hidden.
                gvAlertList.Columns[gvAlertList.Columns.Count - 2].Visible = false;
                break;
            case GlobalProperties.PageModes.Project:
                lb_returntoprojmenu.Visible = true;
                lbl_titledetail.Text = "<div class='detloc'><b>Project: </b>"
                    + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID))
                    + "</div>";
                lbl_titledetail.Text += "<div class='desc'>Modifies Alerts for any Kiosk in this Project.</div>";
                break;
            case GlobalProperties.PageModes.Site:
                lb_returntositemenu.Visible = true;
                lbl_titledetail.Text = "<div class='detloc'><b>Site: </b>"
                    + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID))
                    + "</div>";
                lbl_titledetail.Text += "<div class='desc'>Modifies Alerts for any Kiosk in this Site.</div>";
                break;
            case GlobalProperties.PageModes.Group:
                // The cast throws if the page runs under a different master page type.
                lornetix master = (lornetix)this.Master;
                master.SwitchleftNav_group();
                lb_returntogrpmenu.Visible = true;
                lbl_titledetail.Text = "<div class='detloc'><b>Group: </b>"
                    + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID))
                    + "</div>";
                lbl_titledetail.Text += "<div class='desc'>Modifies Alerts for any Kiosk in this Group.</div>";
                break;
            default:
                break;
        }
    }

    private void BindAddrList()
    {
        ddlSelectAddr.Items.Clear();
        Dictionary<String, String> sortedEmailAddrs = new Dictionary<String, String>();
        for (int i = 0; i < CurrentList.Count; i++)
        {
            // Existing recipients are keyed by lowercased address and valued by pkID. Of two items
            // whose addresses differ only in case, only the first is listed.
            if (!sortedEmailAddrs.ContainsKey(CurrentList[i].EmailAddress.ToLower()))
            {
                sortedEmailAddrs.Add(CurrentList[i].EmailAddress.ToLower(), CurrentList[i].pkID.ToString());
            }
        }

        // Always queries members of cSiteID, whatever the page mode is.
        using (DataTable lst = Database.Utils.GetDataTable(
            String.Format("SELECT tbl_user.email_address FROM tbl_user INNER JOIN tbl_site_members ON tbl_user.user_id = tbl_site_members.user_id WHERE tbl_site_members.site_id = {0}",
            GlobalProperties.cSiteID),
            GlobalProperties.cDBConn))
        {
            foreach (DataRow row in lst.Rows)
            {
                String addrString = row[0] as String;
                if (String.IsNullOrEmpty(addrString))
                {
                    continue;
                }

                addrString = addrString.ToLower();
                String tmpStr = addrString + "*";
                // Skips a member who is already a recipient or was already added from an earlier
                // row.
                if (!sortedEmailAddrs.ContainsKey(addrString) && !sortedEmailAddrs.ContainsKey(tmpStr))
                {
                    sortedEmailAddrs.Add(tmpStr, addrString);
                }
            }
        }

        // Sorts keys in natural order, so "user2" comes before "user10"; the "*" suffix takes part
        // in the comparison.
        IComparer strComp = AlphanumComparatorFast.Default;
        String[] keylist = new String[sortedEmailAddrs.Keys.Count];
        sortedEmailAddrs.Keys.CopyTo(keylist, 0);
        Array.Sort(keylist, strComp);
        foreach (String key in keylist)
        {
            ddlSelectAddr.Items.Add(new ListItem(key, sortedEmailAddrs[key]));
        }

        // The placeholder value "0" is numeric. btnSelectAddr_Click recognises the placeholder by
        // index 0, while btnAddRule_Click looks up pkID 0 both for it and for a non-numeric
        // site-member value.
        ddlSelectAddr.Items.Insert(0, new ListItem("[Add New Address]", 0.ToString()));
    }

    private void BindAlertList()
    {
        // With no address chosen, the grid and header keep whatever they last showed.
        if (CurrentEmailAddr == null)
        {
            return;
        }

        DataTable alertTable = new DataTable();
        alertTable.Columns.Add("ItemIdx", typeof(int));

        alertTable.Columns.Add("Number", typeof(int));

        alertTable.Columns.Add("Error", typeof(Boolean));
        alertTable.Columns.Add("Warn", typeof(Boolean));
        alertTable.Columns.Add("Info", typeof(Boolean));

        alertTable.Columns.Add("StringMatch", typeof(String));

        alertTable.Columns.Add("MissedHB", typeof(Boolean));
        alertTable.Columns.Add("SMS", typeof(Boolean));
        alertTable.Columns.Add("StatusChange", typeof(Boolean));
        alertTable.Columns.Add("NewKioskCreate", typeof(Boolean));


        int tableItemCount = 1;
        // Finds the item by the dropdown's selected value, not by CurrentEmailAddr.
        // Convert.ToInt32 throws if that value is non-numeric, which is the case for a site-member
        // entry.
        int primaryTableIdx = CurrentList.IndexForPKIDOf(Convert.ToInt32(ddlSelectAddr.SelectedValue));
        for (int i = 0; i < CurrentList[primaryTableIdx].ENRL.Count; i++)
        {
            EmailNotifyRule rule = CurrentList[primaryTableIdx].ENRL[i];

            DataRow addRow = alertTable.NewRow();
            // ItemIdx is the rule's position in ENRL and is read back when a row is deleted.
            // Number is only a 1-based display count: rules 0, 1, 2 show as 1, 2, 3.
            addRow["ItemIdx"] = i;
            addRow["Number"] = tableItemCount++;

            addRow["Error"] = rule.EventTypeError;
            addRow["Warn"] = rule.EventTypeWarning;
            addRow["Info"] = rule.EventTypeInfo;

            // The match text is shown only when string matching is on. Otherwise "[N/A]" is shown,
            // even if SubStringToMatch holds text.
            addRow["StringMatch"] = rule.IsUsingStringMatch ? rule.SubStringToMatch : "[N/A]";

            addRow["MissedHB"] = rule.HBMiss;
            addRow["SMS"] = rule.SMSDevice;
            addRow["StatusChange"] = rule.StatusChange;
            addRow["NewKioskCreate"] = rule.NewKioskCreate;

            alertTable.Rows.Add(addRow);
        }

        gvAlertList.DataSource = alertTable;
        gvAlertList.DataBind();

        lblCurrAddr.Text = "<h2>Currently Editing " + HttpUtility.HtmlEncode(CurrentEmailAddr) + "</h2>";

        // Shows either the no-rules label or the grid, based on the rows just bound.
        lblNoRules.Visible = gvAlertList.Rows.Count <= 0;
        gvAlertList.Visible = gvAlertList.Rows.Count > 0;
    }

    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        // Redirects to the menu for the current mode; an unknown mode leaves the user on this
        // page.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                Response.Redirect("~/kioskmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Project:
                Response.Redirect("~/projectmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Site:
                Response.Redirect("~/sitemgmt.aspx");
                break;
            case GlobalProperties.PageModes.Group:
                Response.Redirect("~/groupview.aspx");
                break;
            default:
                break;
        }
        return;
    }

    protected void btnSelectAddr_Click(object sender, EventArgs e)
    {
        // A non-numeric value means a site member who is not yet a recipient, since those entries
        // carry the raw address as their value.
        bool useText = !Utils.IsNumeric(ddlSelectAddr.SelectedValue);
        pnlSelectAddr.Visible = false;

        // New-address path: clears the form and the current address, and leaves the address box
        // editable.
        if (ddlSelectAddr.SelectedIndex == 0 || useText == true)
        {
            pnlAddEdit.Visible = true;
            pnlRuleList.Visible = false;
            txtEmailAddr.ReadOnly = false;
            CurrentEmailAddr = null;
            // Prefills the address for a site member, or leaves it blank for the placeholder.
            txtEmailAddr.Text = (useText == false) ? string.Empty : ddlSelectAddr.SelectedValue;
            chkSMS.Checked = false;
            chkEventError.Checked = false;
            chkEventWarn.Checked = false;
            chkEventInfo.Checked = false;
            chkMatchString.Checked = false;
            txtMatchString.Text = string.Empty;
            chkMissedHB.Checked = false;
            chkStatusChange.Checked = false;
            chkNewKioskCreate.Checked = false;

            // Runs every time this branch is taken, including when the user cancels and selects
            // again.
            CurrentList.CreateNotification(CurrentList.fkID);
        }
        else
        {
            // The displayed text is the lowercased address used as the dictionary key.
            CurrentEmailAddr = ddlSelectAddr.SelectedItem.Text;

            pnlAddEdit.Visible = false;
            pnlRuleList.Visible = true;

            BindAlertList();
        }
    }

    protected void btnAddRule_Click(object sender, EventArgs e)
    {
        // Only emptiness is checked; the address format is not validated here.
        if (txtEmailAddr.Text.Length < 1)
        {
            GlobalProperties.AddStartupAlert(this, "'Email Address' cannot be empty.");
            return;
        }

        pnlAddEdit.Visible = false;
        int tmpPKID;
        // A site-member entry has a non-numeric value, so it falls back to pkID 0, the same as the
        // placeholder.
        if (!int.TryParse(ddlSelectAddr.SelectedValue, out tmpPKID))
        {
            tmpPKID = 0;
        }
        int primaryTableIdx = CurrentList.IndexForPKIDOf(tmpPKID);
        EmailNotifyItem primaryItem = CurrentList[primaryTableIdx];

        // Overwrites the item's address with the text box value. For an existing recipient the box
        // is read-only and was filled from CurrentEmailAddr.
        primaryItem.EmailAddress = txtEmailAddr.Text;
        EmailNotifyRule rule = primaryItem.ENRL.CreateRule(primaryItem.ENRL);

        rule.SMSDevice = chkSMS.Checked;
        rule.EventTypeError = chkEventError.Checked;
        rule.EventTypeWarning = chkEventWarn.Checked;
        rule.EventTypeInfo = chkEventInfo.Checked;
        rule.IsUsingStringMatch = chkMatchString.Checked;
        rule.SubStringToMatch = txtMatchString.Text;
        rule.HBMiss = chkMissedHB.Checked;
        rule.StatusChange = chkStatusChange.Checked;
        rule.NewKioskCreate = chkNewKioskCreate.Checked;

        // Rebinds so that a newly added address appears, then reselects it by its text so that
        // BindAlertList reads the right pkID.
        BindAddrList();
        ddlSelectAddr.SelectedIndex = ddlSelectAddr.Items.IndexOf(ddlSelectAddr.Items.FindByText(primaryItem.EmailAddress));
        CurrentEmailAddr = primaryItem.EmailAddress;

        pnlRuleList.Visible = true;
        BindAlertList();
    }

    protected void btnCancelRule_Click(object sender, EventArgs e)
    {
        pnlAddEdit.Visible = false;
        // After the add form is cancelled, returns to the rule grid if an address was being
        // edited, or to the address selector otherwise. Any item created by CreateNotification
        // stays in the list until the address is saved or cancelled.
        if (CurrentEmailAddr != null)
        {
            pnlRuleList.Visible = true;
            BindAlertList();
        }
        else
        {
            pnlSelectAddr.Visible = true;
            ddlSelectAddr.SelectedIndex = 0;
        }
    }

    protected void btnNewRule_Click(object sender, EventArgs e)
    {
        pnlAddEdit.Visible = true;
        pnlRuleList.Visible = false;
        // Locks the address so a new rule can only attach to the recipient already being edited.
        txtEmailAddr.ReadOnly = true;
        txtEmailAddr.Text = CurrentEmailAddr;
        chkSMS.Checked = false;
        chkEventError.Checked = false;
        chkEventWarn.Checked = false;
        chkEventInfo.Checked = false;
        chkMatchString.Checked = false;
        txtMatchString.Text = string.Empty;
        chkMissedHB.Checked = false;
        chkStatusChange.Checked = false;
        chkNewKioskCreate.Checked = false;
    }

    protected void btnSaveAddr_Click(object sender, EventArgs e)
    {
        // Commits before SetCurrentList replaces the in-memory list; in the reverse order the
        // edits would be lost. The fresh list then supplies the dropdown values.
        CurrentEmailAddr = null;
        CurrentList.CommitData(GlobalProperties.cUsertoken);

        SetCurrentList();
        BindAddrList();

        pnlAddEdit.Visible = false;
        pnlRuleList.Visible = false;
        pnlSelectAddr.Visible = true;
    }

    protected void btnCancelAddr_Click(object sender, EventArgs e)
    {
        // Discards all in-memory changes for every address by rebuilding the list, without
        // committing anything.
        CurrentEmailAddr = null;

        SetCurrentList();
        BindAddrList();

        pnlAddEdit.Visible = false;
        pnlRuleList.Visible = false;
        pnlSelectAddr.Visible = true;
    }

    protected void gvAlertList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int primaryTableIdx = CurrentList.IndexForPKIDOf(Convert.ToInt32(ddlSelectAddr.SelectedValue));
        // Removes the rule by the ENRL index stored in the row's hidden field rather than the grid
        // row index. The rebind then renumbers the remaining rules.
        CurrentList[primaryTableIdx].ENRL.RemoveItemAt(Convert.ToInt32(((HiddenField)gvAlertList.Rows[e.RowIndex].FindControl("hfIdx")).Value));
        BindAlertList();
    }
}
