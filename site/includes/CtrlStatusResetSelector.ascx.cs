/*
 * Lets the user pick failure types and clears them on every kiosk in the current scope (site,
 * group, project or one kiosk, as set by Mode). On first load the checkbox list is filled from the
 * FailTypeIDs enum with every entry checked, and each request adds a stylesheet link to the page
 * header. On save, the kiosks and checked types are read. If every type is checked, one call
 * resets the kiosks. Otherwise each kiosk's failure collection is loaded, the checked types are
 * cleared, it is saved and an email is sent, all over one shared connection. The popup closes
 * after save, close or cancel.
 */
using System;
using System.Collections;
using System.Data.Odbc;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Linq;
using serverlib;
using serverlib.Users.Roles;
using serverlib.Database;
using FenmeVan;
using serverlib.Projects;
using Projects = serverlib.Projects;

public partial class CtrlStatusResetSelector : System.Web.UI.UserControl
{
    /// <summary>
    /// Raised only from the save handler, and only when the save completed without an early return
    /// or an exception.
    /// </summary>
    public delegate void StatusChangeSuccessful_del(object sender, EventArgs e);
    public event StatusChangeSuccessful_del StatusChangeSuccessful;

    #region Properties

    /// <summary>
    /// Kept in ViewState so it survives postbacks; if it was never set, Unknown makes KioskArray
    /// empty and saving does nothing.
    /// </summary>
    public GlobalProperties.PageModes Mode
    {
        get
        {
            // A value of any other type stored under this key is treated the same as a missing one
            // and yields Unknown.
            if (this.ViewState["_Mode"] == null || this.ViewState["_Mode"].GetType() != typeof(GlobalProperties.PageModes))
                return GlobalProperties.PageModes.Unknown;
            return (GlobalProperties.PageModes)this.ViewState["_Mode"];
        }
        set
        {
            this.ViewState["_Mode"] = value;
        }
    }

    /// <summary>
    /// Recomputed from GlobalProperties on every read; Unknown or any unlisted mode yields an empty
    /// array, which the save handler treats as nothing to do.
    /// </summary>
    private int[] KioskArray
    {
        get
        {
            switch (Mode)
            {
                case GlobalProperties.PageModes.Site:
                    return serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite);
                case GlobalProperties.PageModes.Group:
                    return serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GlobalProperties.cGroupID, GlobalProperties.ShowInactiveProjSite);
                case GlobalProperties.PageModes.Project:
                    return serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(GlobalProperties.cProjectID, GlobalProperties.ShowInactiveProjSite);
                case GlobalProperties.PageModes.Kiosk:
                    return new int[] { GlobalProperties.cSelectedKioskID };
                default:
                    return new int[0];
            }
        }
    }

    /// <summary>
    /// Item values are the integer strings written by BindStatusList, and Enum.Parse accepts
    /// numeric strings, so a checked item with value "3" becomes the member whose value is 3.
    /// </summary>
    private FailTypeIDs[] FailureTypeArray
    {
        get
        {
            ArrayList a = new ArrayList();

            foreach (ListItem li in cblStatusReasons.Items)
            {
                if (li.Selected)
                    a.Add((FailTypeIDs)Enum.Parse(typeof(FailTypeIDs), li.Value));
            }

            return (FailTypeIDs[])a.ToArray(typeof(FailTypeIDs));
        }
    }

    /// <summary>
    /// Also true for an empty list, since the loop never runs; the save handler checks for an empty
    /// selection first, so that case never reaches a full reset.
    /// </summary>
    private bool SelectedAll
    {
        get
        {
            foreach (ListItem li in cblStatusReasons.Items)
            {
                if (!li.Selected)
                    return false;
            }
            return true;
        }
    }
    #endregion

    #region events
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The heading text is expected to contain "Kiosk", which is swapped for the current
            // mode name, such as "Site" or "Group". This runs only on the first load, and the
            // label keeps its text across postbacks.
            lblStatusResetSelectorHeadText.Text = lblStatusResetSelectorHeadText.Text.Replace("Kiosk", Mode.ToString()); 

            BindStatusList();
        }

        // Runs on every request, because header controls added in code are not recreated on
        // postback; skipped when the page has no server-side head.
        if (Page.Header == null)
            return;
        HtmlLink l = new HtmlLink();
        l.Attributes["type"] = "text/css";
        l.Attributes["rel"] = "stylesheet";
        l.Href = "~/includes/CtrlStatusResetSelector.css";
        Page.Header.Controls.Add(l);
    }

    private void BindStatusList()
    {
        cblStatusReasons.Items.Clear();
        foreach (FailTypeIDs ftid in Enum.GetValues(typeof(FailTypeIDs)))
        {
            cblStatusReasons.Items.Add(new ListItem(GetDisplayName(ftid), ((int)ftid).ToString()));
        }

        // Passing this as sender checks every item without opening the popup, which only opens
        // when the sender is the button itself.
        btnSelectAll_Click(this, EventArgs.Empty);
    }

    /// <summary>
    /// Any enum member not listed here falls back to its plain enum name.
    /// </summary>
    private string GetDisplayName(FailTypeIDs ftid)
    {
        switch (ftid)
        {
            case FailTypeIDs.EventLogAppError:
                return "Event Log App Error";
            case FailTypeIDs.EventLogAppWarning:
                return "Event Log App Warning";
            case FailTypeIDs.EventLogDormeRoError:
                return "Event Log DormeRo Error";
            case FailTypeIDs.EventLogDormeRoWarning:
                return "Event Log DormeRo Warning";
            case FailTypeIDs.EventLogSystemError:
                return "Event Log System Error";
            case FailTypeIDs.EventLogSystemWarning:
                return "Event Log System Warning";
            case FailTypeIDs.HardDriveFreeSpaceLow:
                return "Hard Drive Free Space Low";
            case FailTypeIDs.KioskMissedHeartbeats:
                return "Kiosk Missed Heartbeats";
            case FailTypeIDs.MonitoredDeviceLowPaper:
                return "Monitored Device Low Paper";
            case FailTypeIDs.MonitoredDeviceOther:
                return "Monitored Device Other";
            case FailTypeIDs.MonitoredDeviceOutOfPaper:
                return "Monitored Device Out Of Paper";
            default:
                return ftid.ToString();
        }
    }

    protected void btnSelectAll_Click(object sender, EventArgs e)
    {
        // Only show selector modal popup when clicking btnSelectAll.
        if (sender == btnSelectAll)
            mpeStatusResetSelector.Show();
        foreach (ListItem li in cblStatusReasons.Items)
        {
            li.Selected = true;
        }
    }
    protected void btnSelectNone_Click(object sender, EventArgs e)
    {
        // Only show selector modal popup when clicking btnSelectNone.
        if (sender == btnSelectNone)
            mpeStatusResetSelector.Show();
        foreach (ListItem li in cblStatusReasons.Items)
        {
            li.Selected = false;
        }
    }
    protected void btnStatusResetSelectorSave_Click(object sender, ImageClickEventArgs e)
    {
        bool bSuccess = false;
        OdbcConnection cn = null;
        // Both selections are read once, before any work, so the checks and the loop use the same
        // snapshot.
        int[] KioskArr = KioskArray;
        FailTypeIDs[] FailArr = FailureTypeArray;

        try
        {
            // Early returns still run the finally block: the popup is hidden, but bSuccess stays
            // false, so no event is raised.
            if (KioskArr.Length < 1) // nothing to do.
                return;

            if (FailArr.Length < 1) // nothing to do.
                return;

            // The full reset takes the user token and the whole kiosk array in one call, and no
            // connection is opened, so cn is still null when the finally block runs.
            if (SelectedAll) // Reset all kiosks.
            {
                serverlib.Kiosks.UtilityFunctions.ResetKioskStatus(GlobalProperties.cUsertoken, KioskArr, true);
                bSuccess = true;
                return;
            }

            cn = serverlib.Database.UtilityFunctions.GetDBConnection();
            cn.Open();

            foreach (int kioskid in KioskArr)
            {
                // Permission is checked per kiosk against its project. With kiosks 5, 7 and 9 and
                // access denied on 7, kiosk 5 has already been saved, 7 and 9 are untouched, an
                // alert is shown and no event fires.
                if (!GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditFailureMgr, Projects.UtilityFunctions.GetProjectIdFromKioskId(kioskid), RoleAccessType.Project))
                    throw new TokenPermissionException("You do not have permission to reset the status for kiosk id " + kioskid.ToString() + ".");

                FailTypeCollection ftcol = new FailTypeCollection(kioskid);
                // The same open connection is passed by reference to every Load and Save in the
                // loop.
                ftcol.Load(ref cn, (DatabaseTypes)Settings.DataBaseType);
                foreach (FailTypeIDs ftid in FailArr)
                {
                    ftcol.ClearFailure(ftid);
                }

                FailTypeIDs[] RemovedFailTypes;
                KioskStatuses kioDBStatus;
                KioskStatuses kioFValues;
                // The two statuses returned by Save are passed, in the same order, to the reset
                // email.
                ftcol.Save(ref cn, (DatabaseTypes)Settings.DataBaseType, out kioDBStatus, out kioFValues, out RemovedFailTypes);

                serverlib.Kiosks.UtilityFunctions.SendKioskResetEmail(kioskid, (serverlib.FailureMgr.FailStatusType)kioDBStatus, (serverlib.FailureMgr.FailStatusType)kioFValues);
            }

            bSuccess = true;
        }
        catch (TokenPermissionException)
        {
            // Only permission failures are caught here; any other exception propagates after the
            // finally block has run.
            GlobalProperties.AddStartupAlert(this.Page, "You do not have permission to reset the status for one or more of the specified kiosks.");
        }
        finally
        {
            // On the early-return and full-reset paths cn is null, and these empty catches absorb
            // the resulting exceptions so that the event and hide steps still run.
            try { cn.Close(); }
            catch (Exception)
            { }

            try { cn.Dispose(); }
            catch (Exception)
            { }

            cn = null;

            // The event is raised before the popup is hidden.
            if (bSuccess && StatusChangeSuccessful != null)
                StatusChangeSuccessful(this, EventArgs.Empty);

            mpeStatusResetSelector.Hide();
        }
    }
    /// <summary>
    /// Close and Cancel both just hide the popup and save nothing.
    /// </summary>
    protected void btnStatusResetSelectorClose_Click(object sender, ImageClickEventArgs e)
    {
        mpeStatusResetSelector.Hide();
    }
    protected void btnStatusResetSelectorCancel_Click(object sender, ImageClickEventArgs e)
    {
        mpeStatusResetSelector.Hide();
    }
    #endregion
}
