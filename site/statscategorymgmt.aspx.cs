using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebNavigator;

using serverlib.Statistics;
using serverlib.Statistics.Categories;
using serverlib.Sites;

public partial class StatsCategoryMgmt : System.Web.UI.Page {

    #region Private Properties

    /// <summary>
    /// Gets and sets the category to work on.
    /// This object is saved in viewstate across postbacks.
    /// </summary>
    private SiteCategory CurrentCategory
    {
        get 
        {
            // The category travels in ViewState between postbacks, so SiteCategory must be
            // serializable. A null result means no rule is being edited, or the rule is new.
            object o = ViewState["CurrentCategory_cache"];
            if (o != null && o is SiteCategory)
            {
                return o as SiteCategory;
            }
            else
            {
                return null;
            }
        }
        set
        {
            ViewState["CurrentCategory_cache"] = value;
        }
    }

    #endregion Private Properties

    #region Event Handlers/Delegates

    /// <summary>
    /// Handle page load event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The client scripts receive the tree's ClientID with underscores removed, so they look
        // the tree up under that form of the id rather than the rendered one.
        string NodeTreeID = tvACLMain.ClientID.Replace("_", string.Empty);

        btnAddDomain.OnClientClick = "btnAddDomain_ClientClick('" + NodeTreeID + "');return false;";
        btnAddPage.OnClientClick = "btnAddPage_ClientClick('" + NodeTreeID + "');return false;";
        btnEditACLEntry.OnClientClick = "btnEditACLEntry_ClientClick('" + NodeTreeID + "');return false;";
        btnDeleteACLEntry.OnClientClick = "btnDeleteACLEntry_ClientClick('" + NodeTreeID + "');return false;";
        btnACLEntryDown.OnClientClick = "btnACLEntryDown_ClientClick('" + NodeTreeID + "');return false;";
        btnACLEntryUp.OnClientClick = "btnACLEntryUp_ClientClick('" + NodeTreeID + "');return false;";
        btnOKDomainEdit.OnClientClick = "btnOKDomainEdit_ClientClick('" + NodeTreeID + "');return false;";
        // The client cancel button clicks a hidden server button, so cancelling goes through a
        // postback instead of a script handler.
        btnCancelDomainEdit.OnClientClick = "document.getElementById('" + btnCancelDomainEdit_hid.ClientID + "').click();return false;";

        ddlACLType.Attributes["onchange"] = "ddlACLType_ClientChange();";

        if (!Page.IsPostBack)
        {
            //Set startup conditions
            htpHeaderText.Text = "<div class='desc'>Manage stats categories for kiosks in a site.</div>";
            htpHeaderText.Text += "<b>Site:</b> " + HttpUtility.HtmlEncode(UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
            BindRuleList();
        }
    }

    

    /// <summary>
    /// Grab list of rules from databse and bind them to the grid.
    /// </summary>
    private void BindRuleList()
    {
        // The footnote is hidden before binding. gvRuleList_RowDataBound turns it back on only if
        // some row is still being processed.
        lblFootNote.Visible = false;

        RuleSummary[] AllRules = SiteCategory.GetRulesForSite(GlobalProperties.cSiteID);

        gvRuleList.DataSource = AllRules;

        gvRuleList.DataBind();
    }

    

    #endregion Handle control events

    #region Event Handlers/Delegates

    /// <summary>
    /// Start a new "rule" to process EMP to categories
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnNewRule_Click(object sender, EventArgs e)
    {
        // Clearing the cached category makes btnSaveRule_Click create a new SiteCategory instead
        // of overwriting the last rule edited.
        CurrentCategory = null;
        txtRuleDesc.Text = string.Empty;
        txtRuleCat.Text = string.Empty;

        btnEditACL.Visible = false;

        mvMain.SetActiveView(vwEditRule);
    }

    /// <summary>
    /// The ever ubiquitous row command handler. So many decision will be made here. LOL.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvRuleList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "EditRule":
                int CatID = Convert.ToInt32(e.CommandArgument);

                CurrentCategory = new SiteCategory(GlobalProperties.cSiteID, CatID);

                txtRuleDesc.Text = CurrentCategory.RuleDescription;
                txtRuleCat.Text = CurrentCategory.CategoryName;

                btnEditACL.Visible = true;

                mvMain.SetActiveView(vwEditRule);
                break;
            case "DelRule":
                // The delete takes effect at once, with no confirmation on the server side, and
                // the grid is then rebound from the database.
                int CatID2 = Convert.ToInt32(e.CommandArgument);

                SiteCategory.DeleteCategory(GlobalProperties.cSiteID, CatID2, GlobalProperties.cUsertoken);

                BindRuleList();
                GlobalProperties.AddStartupAlert(this, "Rule deleted successfully.");
                break;
        }
    }

    /// <summary>
    /// Revert changes to the CurrentCategory object and 
    /// go back to the main list of rules.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnCancelEditRule_Click(object sender, EventArgs e)
    {
        CurrentCategory = null;
        BindRuleList();
        mvMain.SetActiveView(vwRuleList);
    }

    /// <summary>
    /// Save data from the current category object (and maybe its ACL if it was just modified.)
    /// and go back to the main list of rules.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSaveRule_Click(object sender, EventArgs e)
    {
        if (CurrentCategory == null)
        {
            // With no cached category, this save inserts a new rule. Its ACL starts with whatever
            // the SiteCategory constructor provides.
            CurrentCategory = new SiteCategory(GlobalProperties.cSiteID);
        }

        CurrentCategory.RuleDescription = this.txtRuleDesc.Text;
        CurrentCategory.CategoryName = this.txtRuleCat.Text;

        // The rule text, and any ACL changes accepted with btnSaveACL, are only written to the
        // database here. Until then, edits live only in the ViewState copy.
        CurrentCategory.Save(GlobalProperties.cUsertoken);

        // The cache is cleared after saving so the next New Rule or Edit starts from a fresh
        // object.
        CurrentCategory = null;
        BindRuleList();
        mvMain.SetActiveView(vwRuleList);
        GlobalProperties.AddStartupAlert(this, "Rule saved successfully.");
    }

    /// <summary>
    /// Get the current category's ACL and show it to the user.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnEditACL_Click(object sender, EventArgs e)
    {
        // This assumes CurrentCategory is not null. btnEditACL is only made visible for an
        // existing rule loaded by the EditRule command, so a new rule has no ACL to edit until it
        // is saved.
        ddlACLType.SelectedIndex = CurrentCategory.AccessList.ACLType;

        PopulateTreeFromACL();

        mvMain.SetActiveView(vwEditACL);
    }

    /// <summary>
    /// Get data from the current category's ACL and load it into the tree
    /// view control for display and editing.
    /// </summary>
    private void PopulateTreeFromACL()
    {   
        tvACLMain.DefaultImage = "~/images/domain.PNG";
        tvACLMain.Nodes.Clear();
        
        Node N;
        Node N2;
        
        foreach (CategoryACLDomain cd in CurrentCategory.AccessList)
        {
            N = tvACLMain.Nodes.Add(cd.DomainName);
            N.Tag = cd.PageACLType.ToString();
            N.ImageUrl = "~/images/domain.PNG";

            foreach (CategoryACLPage cp in cd)
            {
                N2 = N.Nodes.Add(cp.PageName);

                // A PageACLType of 2 marks the domain's pages as denied, so every page under that
                // domain gets the deny icon. Any other value uses the plain page icon.
                if (cd.PageACLType == 2)
                {
                    N2.ImageUrl = "~/images/pageDeny.PNG";
                }
                else
                {
                    N2.ImageUrl = "~/images/page.PNG";
                }
            }
        }

        // On an empty ACL the tree has no nodes, so nothing is selected and Nodes[0] is never
        // read.
        if (tvACLMain.Nodes.Count > 0)
        {
            tvACLMain.ExpandAll();
            tvACLMain.SelectedNode = tvACLMain.Nodes[0];
        }
    }

    /// <summary>
    /// Scan the tree view and get the data in it to reconfigure the
    /// ACL contained in the current category.
    /// </summary>
    private void PopulateACLFromTree()
    {
        // The tree is the sole source after this call: clearing first means any domain or page
        // deleted on the client is dropped rather than kept alongside the new entries.
        CurrentCategory.AccessList.Clear();

        Node N1;
        Node N2;

        CategoryACLDomain D;
        CategoryACLPage P;

        foreach (object o in tvACLMain.Nodes)
        {
            N1 = (Node)o;
            D = new CategoryACLDomain();
            D.DomainName = N1.Text;
            // Convert.ToByte throws on a null Tag or on text that is not a number in 0 to 255.
            // Every node built by PopulateTreeFromACL carries a numeric Tag, so nodes added on the
            // client must set one too.
            D.PageACLType = Convert.ToByte(N1.Tag);
            CurrentCategory.AccessList.Add(D);

            foreach (object o2 in N1.Nodes)
            {
                N2 = (Node)o2;
                P = new CategoryACLPage();
                P.PageName = N2.Text;
                D.Add(P);
            }
        }
    }
    
    /// <summary>
    /// Commit edits to the category ACL and go back to the general
    /// rule edit area.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSaveACL_Click(object sender, EventArgs e)
    {
        // The dropdown index is stored as the ACL type, so the item order in ddlACLType must match
        // the type numbers that btnEditACL_Click reads back.
        CurrentCategory.AccessList.ACLType = Convert.ToByte(ddlACLType.SelectedIndex);

        PopulateACLFromTree();

        // The edited ACL is held only on the cached category. Leaving the rule editor without Save
        // discards it.
        mvMain.SetActiveView(vwEditRule);
    }

    /// <summary>
    /// Throw away ACL changes and go back to rule editing (on the category
    /// object, that is, as no category rows have been permanently changed yet)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnCancelACL_Click(object sender, EventArgs e)
    {
        // The tree's changes were never copied into CurrentCategory, so its ACL stays as it was
        // before editing.
        mvMain.SetActiveView(vwEditRule);
    }

    #endregion Event Handlers/Delegates

    protected void gvRuleList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow)
        {
            //Only data rows
            return;
        }

        //Check to see if this row has a serviceProcessing record -- if so, show the footnote
        if ((bool)DataBinder.Eval(e.Row.DataItem, "ServiceProcessing"))
        {
            lblFootNote.Visible = true;
        }
    }
}
