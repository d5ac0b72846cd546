using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib.Sites;
using serverlib.Groups;
using serverlib.Projects;
using serverlib.Database;
using FenmeVan;

public class CtrlStatusResetSelector : System.Web.UI.UserControl
{
    #region Controls

    protected Label lblStatusResetSelectorHeadText;
    protected ImageButton btnStatusResetSelectorClose;
    protected Panel pnlStatusResetSelectorHead;
    protected CheckBoxList cblStatusReasons;
    protected LinkButton btnSelectAll;
    protected LinkButton btnSelectNone;
    protected LinkButton btnStatusResetSelectorSave;
    protected AjaxControlToolkit.ConfirmButtonExtender cbeStatusResetSelectorSave;
    protected LinkButton btnStatusResetSelectorCancel;
    protected Panel pnlStatusResetSelector;
    protected LinkButton btnShowStatusResetSelector;
    protected AjaxControlToolkit.ModalPopupExtender mpeStatusResetSelector;
    protected UpdatePanel upnlStatusResetSelector;

    #endregion

    #region Object Properties and Variables

    /// <summary>
    /// Raised by code in this class's other files, not by the handlers shown here.
    /// </summary>
    public delegate void StatusChangeSuccessful_del(object sender, EventArgs e);
    public event StatusChangeSuccessful_del StatusChangeSuccessful;

    /// <summary>
    /// Private_Mode :: Object to hold Active Mode Property value
    /// </summary>
    public GlobalProperties.PageModes Mode
    {
        get
        {
            // A missing entry or a value of another type yields None, and KioskArray then returns
            // an empty array.
            if ((ViewState["_Mode"] == null) ||
                (ViewState["_Mode"].GetType() != typeof(GlobalProperties.PageModes)))
                return GlobalProperties.PageModes.None;
            else
               return (GlobalProperties.PageModes)ViewState["_Mode"];
        }
        set { ViewState["_Mode"] = value; }
    }
    /// <summary>
    /// Array of kiosk ids used in various situations for resetting status
    /// </summary>
    private int[] KioskArray
    {
        get
        {
            // Read on each access, so the mode and the ids from GlobalProperties are taken at that
            // moment, and each access for Site, Group or Project queries again.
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

                // None and any other mode give an empty array rather than null, so callers can
                // loop over it without a check.
                default:
                    return new int[0];

            }

        }
    }
    /// <summary>
    /// Array of selected status reasons used in specific/multiple kiosk status resets
    /// </summary>
    private FenmeVan.FailTypeIDs[] FailureTypeArray
    {
        get
        {
            ArrayList failureTypes = new ArrayList();
            foreach (ListItem li in cblStatusReasons.Items)
                if (li.Selected)
                    failureTypes.Add((FailTypeIDs)Enum.Parse(typeof(FenmeVan.FailTypeIDs), li.Value));

            return (FailTypeIDs[])failureTypes.ToArray(typeof(FenmeVan.FailTypeIDs));
        }
    }
    /// <summary>
    /// SelectedAll :: Used to test if all items were selected
    /// </summary>
    private bool SelectedAll
    {
        get
        {
            // With an empty list this returns true, so having no reasons loaded counts as "all
            // selected".
            foreach (ListItem li in cblStatusReasons.Items)
                if (!li.Selected)
                    return false;

            return true;
        }
    }

    #endregion

    #region Page Load

    /// <summary>
    /// Page Load Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!this.IsPostBack)
        {
            // Only the first load rewrites the heading; on postbacks the label text comes back
            // from view state already replaced, so a second replace would find no "Kiosk" to swap.
            lblStatusResetSelectorHeadText.Text = lblStatusResetSelectorHeadText.Text.Replace("Kiosk", Mode.ToString());
            BindStatusList();
        }
    }

    #endregion

    #region Fill Controls

    /// <summary>
    /// Fill the status reason list with the failure types
    /// </summary>
    private void BindStatusList()
    {
        // clear out list
        cblStatusReasons.Items.Clear();

        // Make sure FailureTypeInfo static values are loaded
        FailTypeInfo[] fails;
        // The list is rebuilt from the database on each first load, so reasons added there show up
        // without changes here.
        fails = FailTypeInfo.GetAllFailTypeInfo(serverlib.Database.UtilityFunctions.GetDBConnection());

        // Reload CheckBoxList with current failure type codes and descriptions
        foreach (FailTypeInfo fail in fails)
            cblStatusReasons.Items.Add(new ListItem(fail.ShortDescription, ((int)fail.FailTypeId).ToString()));

        // select all items by default
        btnSelectAll_Click(this, EventArgs.Empty);
    }

    #endregion

    #region Events

    /// <summary>
    /// Select all items in failure type checkbox list
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks>
    /// Also called from BindStatusList to select all by default
    /// When called from BindStatusList it doesn't show
    /// the ModalPopupExtender
    /// </remarks>
    protected void btnSelectAll_Click(object sender, System.EventArgs e)
    {
        // Clicking inside the popup posts back, and the ModalPopupExtender would close it; Show
        // keeps it open so the user can go on choosing.
        if (sender == btnSelectAll)
            mpeStatusResetSelector.Show();

        foreach (ListItem li in cblStatusReasons.Items)
            li.Selected = true;
    }

    /// <summary>
    /// De-select all items in failure type checkbox list
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSelectNone_Click(object sender, EventArgs e)
    {
        // Same as in btnSelectAll_Click: only a real click on the button reopens the popup.
        if (sender == btnSelectNone)
            mpeStatusResetSelector.Show();

        foreach (ListItem li in cblStatusReasons.Items)
            li.Selected = false;
    }

    protected void btnStatusResetSelectorClose_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        mpeStatusResetSelector.Hide();
    }

    /// <summary>
    /// Perform no action, hide status reset selector
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnStatusResetSelectorCancel_Click(object sender, System.EventArgs e)
    {
        mpeStatusResetSelector.Hide();
    }
    #endregion
}
