/*
 * Edits one playlist record, keeps an ordered list of its items in the application Cache, and
 * publishes the playlist as a revision for content distribution groups. Every request first reads
 * the playlist id and parent category from the query string, and the first load binds the item and
 * ad grids. BindPlaylistItems builds the item list from the database and caches it under a key
 * made from the session and playlist id. MoveUp and MoveDown rewrite that cached list, and Save
 * and Publish read it back and store each item's position as its display order. A new playlist
 * must be saved before items can be added, because saving redirects back here with the new id.
 */
using Synobex.CommonUtilities.AddonUtilLib;
using Synobex.PlaylistMgmt;
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using serverlib.Sites;
using serverlib.Database;
using CS_Utility_Lib.Database;
using System.IO;
using Synobex.BO.CatalogNS;
using serverlib.ContentUpdate;
using System.Collections.Generic;

/// <summary>
/// Page to create or modify a playlist, order its items, assign ads to it
/// and publish it as a revision for its content distribution groups.
/// </summary>
public partial class Addons_MediaManagement_PlaylistCreate : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Constants

    /// <summary>
    /// Keys for the ad grid's sort column and direction; despite the prefix, they are read and
    /// written only in ViewState.
    /// </summary>
    const string conSessionAdSortExp = "AdSortExpression";
    const string conSessionAdSortDir = "AdSortDirection";
    /// <summary>
    /// Session key under which MV_MAIN's active view index is written on every view change.
    /// </summary>
    const string conSessionActiveViewIndex = "PlaylistCreateActiveViewIndex";
    const string conSessionLastTabIdx = "PlaylistCreateLastTabIndex";

    /// <summary>
    /// Relative URL that Cancel, the Return view and a successful save of an existing playlist
    /// redirect to.
    /// </summary>
    const string conPageUrlMediaMgmtPage = "../LWPlaylistMgmtAddon/MediaMgmt.aspx";

    const string conKeyInQS_PlaylistId = "id";
    const string conKeyInQS_ParentCat = "parentCat";
    #endregion


    #region Variable

    /// <summary>
    /// -1 means the query string had no usable id (missing, containing a non-digit, or "new"). Only
    /// values above 0 load an existing playlist, and the value is also part of the item cache key.
    /// </summary>
    int mPlaylistIdInQS = -1;
    /// <summary>
    /// Parent category from the query string, 0 when it is missing or not all digits; saves pass it
    /// as ParentID.
    /// </summary>
    int mPlaylistParentCatInQS;

    /// <summary>
    /// ORDER BY text built from a sort column and direction, such as "vcdesc ASC". The field is
    /// rebuilt on each request, so sorting and paging rebuild it from ViewState.
    /// </summary>
    string mAdOrderByClauseString = string.Empty;

    /// <summary>
    /// Field initializer, so the connection string is fetched once for each page instance, that is
    /// once per request.
    /// </summary>
    string mDBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();

    /// <summary>
    /// Holds PlaylistItem objects in playlist order. This collection is what gets stored in the
    /// Cache and bound to gvPlaylistItems, and its positions, not DisplayOrder, decide the order
    /// that is saved.
    /// </summary>
    private class PlaylistItemCollection : System.Collections.CollectionBase
    {
        public void Add(PlaylistItem value)
        {
            this.List.Add(value);
        }

        /// <summary>
        /// An out-of-range index is ignored instead of throwing.
        /// </summary>
        public void Remove(int index)
        {
            if (index > Count - 1 || index < 0)
                return;
            else
                List.RemoveAt(index);
        }

        /// <summary>
        /// Casts the stored object; an index outside the list throws from the underlying list.
        /// </summary>
        public PlaylistItem Item(int Index)
        {
            return ((PlaylistItem)(List[Index]));
        }
    }

    /// <summary>
    /// One row of the item grid. BindPlaylistItems fills PlaylistItemID and lProdId from the same
    /// lProdId column, so they are equal. The move methods match on PlaylistItemID, and saving
    /// writes through lProdId.
    /// </summary>
    private class PlaylistItem
    {
        private long _displayOrder;
        private long _playlistItemID;
        private string _description;
        private long _lProdId;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public long PlaylistItemID
        {
            get { return _playlistItemID; }
            set { _playlistItemID = value; }
        }

        /// <summary>
        /// Holds the database value at bind time (0 when null). Moves leave it unchanged, and
        /// saving uses the item's list position instead.
        /// </summary>
        public long DisplayOrder
        {
            get { return _displayOrder; }
            set { _displayOrder = value; }
        }

        public long lProdId
        {
            get { return _lProdId; }
            set { _lProdId = value; }
        }
    }

    #endregion





    #region Page Setting

    #region Page Events Handler

    protected override void OnInit(EventArgs e)
    {
        CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }

    /// <summary>
    /// SetPlaylistId runs on postbacks too, because the page fields are not kept between requests,
    /// and every handler depends on mPlaylistIdInQS and the cache key built from it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SetPlaylistId();
        if (!Page.IsPostBack)
        {
            CommonAddonsUtil.AssignCSSToRightHeader();

            // With no id there is nothing to load items for, so the item panel stays hidden until
            // a save redirects back with an id.
            if (this.mPlaylistIdInQS > 0)
                BindPlaylistItems(null);
            else
                this.pnlPlaylistItem.Visible = false;

            // Switching to the create tab raises Vw_Main_Activate, which fills the form from the
            // stored playlist.
            this.SetActiveTab(Tabs.PlaylistCreate, false);
            BindAds();
        }
    }

    /// <summary>
    /// Each of these controls is cast through Controls[0] to a LinkButton, so its first child must
    /// stay a LinkButton or the cast throws.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        //ensure the secondary button will causes no validation
        ((LinkButton)this.ktabReturnToMediaMgmt.Controls[0]).CausesValidation = false;
        ((LinkButton)this.kbtnCancel.Controls[0]).CausesValidation = false;
        ((LinkButton)this.kbtnDelete.Controls[0]).CausesValidation = false;
    }

    #endregion

    #region MultiView Events Handlers

    protected void MV_MAIN_ActiveViewChanged(object sender, EventArgs e)
    {
        //Save the active view to prevent the threat of loss of swithched active view in post back
        Session[conSessionActiveViewIndex] = MV_MAIN.ActiveViewIndex;
    }

    /// <summary>
    /// Upon the view actived, it will try to do the architecture initiator
    /// </summary>
    protected void Vw_Main_Activate(object sender, EventArgs e)
    {
        // Starts as "new". The save methods read this label, not the query string, to decide
        // whether CatalogID is 0 or an existing id.
        this.lblPlaylistId.Text = "new";
        
        if (this.mPlaylistIdInQS > 0)
        {
            this.lblPlaylistId.Text = this.mPlaylistIdInQS.ToString();
            // Setting rbPlaylistType.SelectedValue to a value that none of the radio items has
            // throws, so every stored CatalogTypeId needs a matching item.
            Playlist ListPlaylist = new Playlist(this.mDBConnStr, Convert.ToInt64(this.mPlaylistIdInQS));

            this.txtDescription.Text = ListPlaylist.Description;
            this.txtDisplayName.Text = ListPlaylist.DisplayName;
            this.rbPlaylistType.SelectedValue = ListPlaylist.CatalogTypeId.ToString();
        }

    }

    /// <summary>
    /// switch to Frame view activity
    /// </summary>
    protected void Vw_Return_Activate(object sender, EventArgs e)
    {
        // Activating the Return view leaves the page at once through the Cancel redirect.
        this.kbtnCancel_Click(sender, e);
    }

    #endregion

    #region Button Click Events

    /// <summary>
    /// Save button, will added new video to playlist
    /// </summary>
    protected void kbtnSave_Click(object sender, EventArgs e)
    {
        try 
	    {	        
            // Builds a new Playlist from the form fields. CatalogID is 0 when the label reads
            // "new" or "0", and the site comes from GlobalProperties with the language fixed to
            // "EN".
            Playlist myPlaylist = new Playlist();
            myPlaylist.DBConnection = mDBConnStr;
            myPlaylist.CatalogID = (this.lblPlaylistId.Text == "new" || this.lblPlaylistId.Text == "0") ? 0 : Convert.ToInt64(this.lblPlaylistId.Text);
            myPlaylist.ParentID = this.mPlaylistParentCatInQS;
            myPlaylist.Description = this.txtDescription.Text;
            myPlaylist.DisplayName = this.txtDisplayName.Text;
            myPlaylist.SiteId = Convert.ToInt32(GlobalProperties.cSiteID);
            myPlaylist.LanguageID = "EN";
            myPlaylist.UpdateDateTime = DateTime.Now;
            myPlaylist.CatalogTypeId = Convert.ToInt64(this.rbPlaylistType.SelectedValue);     
            bool isSuccess = myPlaylist.Save();

            // On failure the message is shown and the page stays, and no display orders are
            // written.
            if (!isSuccess)
            {
                this.lblErrorMsg.Text = "Error occurred.";
                return;
            }
            // if new playlist , re-direct to the same page with new id and parent
            if (this.lblPlaylistId.Text == "new" || lblPlaylistId.Text == "0")
            {
                // For a new playlist the redirect uses the CatalogID that myPlaylist holds after
                // Save, so the page reloads in edit mode with the item panel shown.
                this.Response.Redirect(String.Format("PlaylistCreate.aspx?LeftNavHidden=true&id={0}&parentCat={1}", myPlaylist.CatalogID.ToString(), myPlaylist.ParentID.ToString()));
                return;
            }


            PlaylistItemCollection myItems = new PlaylistItemCollection();
            // If the cache entry is missing, the empty collection is used and no display order is
            // written. Position i becomes order i+1, so the third row gets 3.
            myItems = (PlaylistItemCollection)Cache[GetItemsCacheKey()] ?? myItems;
            for (int i = 0; i < myItems.Count; i++)
            {
                Ad myAd = new Ad(this.mDBConnStr, myItems.Item(i).lProdId, "EN");
                myAd.SetDisplayOrder(i + 1);
            }
           
            // An existing playlist goes back to media management only after its item orders are
            // written.
            kbtnCancel_Click(sender, e);
	    }
	    catch (Exception se)
	    {
		    this.lblErrorMsg.Text = se.Message; 
        }
    }

    /// <summary>
    /// Cancel button, return to Frame View
    /// </summary>
    protected void kbtnCancel_Click(object sender, EventArgs e)
    {
        // Passing true ends the response, so nothing after the redirect runs.
        Response.Redirect(conPageUrlMediaMgmtPage, true);
    }


    /// <summary>
    /// Delete button, deleting is not supported
    /// </summary>
    protected void kbtnDelete_Click(object sender, EventArgs e)
    {
    }

    #endregion

    #region Playlist Item Events
     /// <summary>
     /// Saves the playlist and item order first, so the XML written below matches the form. Then it
     /// writes the XML, builds one revision that lists the media files and that XML, and points
     /// every assigned group at it.
     /// </summary>
     protected void kbtnPublish_Click(object sender, EventArgs e)
    {
        try
        {
            if (!SavePlaylist())
            {
                this.lblErrorMsg.Text = "Error occurred while saving playlist.";
                return;
            }

            string ContentPath = "/Data/CatalogData";
            // The revision number is the current local time as fourteen digits (yyyyMMddHHmmss),
            // so two publishes within the same second share a number.
            string s_RevNum = DateTime.Now.ToString("yyyyMMddHHmmss");
            // For playlist 42 this gives "/Data/CatalogData/<rev>/42.xml" on the server, while the
            // client path leaves out the revision folder and uses backslashes:
            // "\Data\CatalogData\42.xml".
            string s_ContentServerFilePath = string.Format("{0}/{1}/{2}.xml",ContentPath,s_RevNum,this.mPlaylistIdInQS.ToString());
            string s_ClientFilePath = string.Format("{0}/{1}.xml",ContentPath, this.mPlaylistIdInQS.ToString()).Replace('/','\\');
            // set the path of the full xml to save
            Playlist p = new Playlist(mDBConnStr,this.mPlaylistIdInQS);
            // get list of assigned groups
            int []groupIDs = GetGroupIDListForCatalogID((int)p.CatalogID);
            // With no groups, publishing stops here, before any file is written or revision
            // created.
            if (groupIDs.Length < 1)
            {
                this.lblErrorMsg.Text = "Playlist not assigned to any Content Distribution Group";
                return;
            }
            // get the server path for this site 
            SiteSettings sS = new SiteSettings(GlobalProperties.cSiteID);

            // Maps the site's URLBasePath plus the content path to a physical folder, and
            // SaveXML2Disk writes the playlist XML there for this revision number.
            DirectoryInfo diContentPath = new DirectoryInfo(this.Request.MapPath(String.Format("{0}{1}", sS.URLBasePath, ContentPath)));
            p.SaveXML2Disk(diContentPath, s_RevNum);
            List<Playlist.File4RevisionItem> fileList = p.GetListOfMediaFiles();
            Playlist.File4RevisionItem fi = default(Playlist.File4RevisionItem);
            fi.CatId = this.mPlaylistIdInQS;
            fi.ServerPath = s_ContentServerFilePath;
            fi.ClientPath = s_ClientFilePath;
            // The playlist's own XML joins the media files as the last entry of the revision.
            fileList.Add(fi);

            // create revisions
            GroupRevision c = GroupRevision.Create(GlobalProperties.cUsertoken, groupIDs[0]);
            c.ReleaseDate = DateTime.Now;
            c.RevisionNumber = s_RevNum;
            c.Description = string.Empty;            

            string fileName, serverPath, clientPath;
            foreach (Playlist.File4RevisionItem item in fileList)
            {
                // Example: ServerPath "/Data/CatalogData/R/42.xml" gives fileName "42.xml" and
                // serverPath "/Data/CatalogData/R/", and ClientPath "\Data\CatalogData\42.xml"
                // gives clientPath "\Data\CatalogData\".
                fileName = item.ServerPath.Substring(item.ServerPath.LastIndexOf('/') + 1);
                serverPath = item.ServerPath.Substring(0, item.ServerPath.LastIndexOf(fileName));
                clientPath = item.ClientPath.Substring(0, item.ClientPath.LastIndexOf(fileName)).Replace('/', '\\');
                
                RevisionChangeItem change = new RevisionChangeItem(c.RevisionId, string.Empty, string.Empty, 0, 0,0,                    
                    DateTime.Now, GlobalProperties.cUsertoken.UserID,
                    fileName , serverPath , clientPath, 0);

                c.Items.Add(change);
            }
            // The revision is saved before the group statements are built, and those statements
            // embed c.RevisionId.
            c.Save(GlobalProperties.cUsertoken);

            // link the revision with group
            List<TransactionCommand> tasks = new List<TransactionCommand>();

            // A group already linked to this release gets no second link row, but every group
            // always has Dl_GroupRevId moved to the new revision.
            foreach (int grpId in groupIDs)
            {
                // first try insert
                if (!serverlib.ContentUpdate.UtilityFunctions.GroupIdLinkedToReleaseId(grpId, c.RevisionId))
                {
                    tasks.Add((TransactionCommand)("INSERT INTO tbl_group_release (group_id, release_id) VALUES(" + grpId + ", "+ c.RevisionId+ ")"));
                }
                // then do update
                tasks.Add((TransactionCommand)("UPDATE tbl_group SET Dl_GroupRevId = " + c.RevisionId + " WHERE group_id = " + grpId));
            }
            // use transaction
            if (tasks.Count > 0)
            {
                // tasks always has at least one UPDATE here, because groupIDs was checked to be
                // non-empty.
                Utils.ExecuteSQLTransaction(tasks.ToArray(), serverlib.Database.UtilityFunctions.GetDBConnection());
            }

            // The success text is shown through the same label used for errors.
            this.lblErrorMsg.Text = "Revision has been created for Content Distribution Group(s).";

        }
        catch (Exception se)
        {
            this.lblErrorMsg.Text = se.Message;
        }
    }
    /// <summary>
    /// Repeats the save in kbtnSave_Click but reports the outcome instead of redirecting. An
    /// exception from the display-order writes becomes false, while one from Save itself reaches
    /// the caller's catch.
    /// </summary>
    private bool SavePlaylist()
    {
        Playlist myPlaylist = new Playlist();
        myPlaylist.DBConnection = mDBConnStr;
        myPlaylist.CatalogID = (this.lblPlaylistId.Text == "new" || this.lblPlaylistId.Text == "0") ? 0 : Convert.ToInt64(this.lblPlaylistId.Text);
        myPlaylist.ParentID = this.mPlaylistParentCatInQS;
        myPlaylist.Description = this.txtDescription.Text;
        myPlaylist.DisplayName = this.txtDisplayName.Text;
        myPlaylist.SiteId = Convert.ToInt32(GlobalProperties.cSiteID);
        myPlaylist.LanguageID = "EN";
        myPlaylist.UpdateDateTime = DateTime.Now;
        myPlaylist.CatalogTypeId = Convert.ToInt64(this.rbPlaylistType.SelectedValue);
        bool isSuccess = myPlaylist.Save();
        if (isSuccess)
        {
            PlaylistItemCollection myItems = new PlaylistItemCollection();
            myItems = (PlaylistItemCollection)Cache[GetItemsCacheKey()] ?? myItems;
            try
            {
                for (int i = 0; i < myItems.Count; i++)
                {
                    Ad myAd = new Ad(this.mDBConnStr, myItems.Item(i).lProdId, "EN");
                    myAd.SetDisplayOrder(i + 1);
                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }
        }
        return isSuccess;

    }
    private string GetItemsCacheKey()
    {
        // For session "abc" and playlist 42 the key is "myData_abc_42". The Cache is shared by the
        // whole application, so the session id keeps different users apart, but two tabs in one
        // session share the same list.
        return string.Format("myData_{0}_{1}", Session.SessionID, this.mPlaylistIdInQS);
    }

    private void BindPlaylistItems(Playlist myPlaylist)
    {
        if (myPlaylist == null)
        {
            // With no playlist passed, loads it by the query-string id; the Assign handler passes
            // its own instance instead.
            myPlaylist = new Playlist(mDBConnStr, 0, this.mPlaylistIdInQS, "EN");
        }
        DataSet ds = myPlaylist.GetPlaylistItems();

        PlaylistItemCollection myItems = new PlaylistItemCollection();

        foreach (DataRow playlistItem in ds.Tables[0].Rows)
        {
            PlaylistItem item = new PlaylistItem();
            item.Description = Convert.ToString(playlistItem["Description"]);
            // A null DisplayOrder becomes 0, and Convert.ToInt32 throws for ids outside the int
            // range.
            item.DisplayOrder = playlistItem["DisplayOrder"].Equals(DBNull.Value) ? 0 : Convert.ToInt32(playlistItem["DisplayOrder"]);
            item.PlaylistItemID = Convert.ToInt32(playlistItem["lProdId"]);
            item.lProdId = Convert.ToInt32(playlistItem["lProdId"]);
            myItems.Add(item);
        }

        // The item list lives in the application Cache under a key made from "myData", the
        // session and the playlist id. Each bind replaces it, and moves, save and publish all
        // read it back from there.
        Cache.Insert(GetItemsCacheKey(), myItems);
        ds = null;

        // lProdId is the data key, so DataKeys in RowCommand return the value the move methods
        // compare with PlaylistItemID.
        gvPlaylistItems.DataKeyNames = new string[] { "lProdId" };
        gvPlaylistItems.DataSource = Cache[GetItemsCacheKey()];
        gvPlaylistItems.DataBind();
    }
    #endregion
   
    /// <summary>
    /// Playlist item
    /// </summary>
    protected void gvPlaylistItems_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Expects CommandArgument to carry the row index, which is then used to look up that row's
        // data key.
        int RowIndex = Convert.ToInt32(e.CommandArgument);
        int lPlaylistItemID = Convert.ToInt32(gvPlaylistItems.DataKeys[RowIndex].Value.ToString());

        if (e.CommandName == "ItemMoveDown")
        {
            this.MoveDown(lPlaylistItemID);
        }

        if (e.CommandName == "ItemMoveUp")
        {

            this.MoveUp(lPlaylistItemID);
        }

        if (e.CommandName == "Remove")
        {
            //Remove the item from the catalog

            Playlist myCatalog = new Playlist(this.mDBConnStr, 0, this.mPlaylistIdInQS, "EN");

            // Removal writes to the database and then rebinds from it, which replaces the cached
            // list, so unsaved moves are lost.
            myCatalog.RemoveProduct(lPlaylistItemID);
            this.BindPlaylistItems(null);
            this.BindAds();
        }
    }

    protected void gvPlaylistItems_SelectedIndexChanged(object sender, EventArgs e)
    {

    }


    #region Ads Events
    /// <summary>
    /// Resets the sort state to vcdesc ascending, so a later sort click on vcdesc turns it to DESC.
    /// The grid is filled from GetAds2AssignPlaylist for this playlist id.
    /// </summary>
    private void BindAds()
    {
        this.ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortDir] = @"ASC";
        this.ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortExp] = @"vcdesc";
        mAdOrderByClauseString = ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortExp] + " " + ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortDir];
        Ads listAds = new Ads(this.mDBConnStr);
        listAds.GetAds2AssignPlaylist(this.mPlaylistIdInQS);
        this.gvAds.DataSource = listAds;
        this.gvAds.DataBind();
    }

    
    /// <summary>
    /// Toggles the direction only when the same column is sorted again. With state "vcdesc ASC",
    /// clicking vcdesc gives DESC, clicking it again gives ASC, and clicking any other column gives
    /// ASC. The new column and direction are stored for the next call.
    /// </summary>
    private string GetAdsSortDirection(string column)
    {
        // By default, set the sort direction to ascending.
        string sortDirection = "ASC";

        // Retrieve the last column that was sorted.
        string sortExpression = ViewState[conSessionAdSortExp] as string;

        if (sortExpression != null)
        {
            // Check if the same column is being sorted.
            // Otherwise, the default value can be returned.
            if (sortExpression == column)
            {
                string lastDirection = ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortDir] as string;
                if ((lastDirection != null) && (lastDirection == "ASC"))
                {
                    sortDirection = "DESC";
                }
            }
        }
        else
            sortDirection = "ASC";

        // Save new values in ViewState.
        ViewState[conSessionAdSortDir] = sortDirection;
        ViewState[conSessionAdSortExp] = column;

        return sortDirection;
    }


    /*    ads view    */
    protected void GetAdsIntoDataview()
    {



       // Unlike BindAds, this binds the Ads.Load listing with CatalogID 0 and DeviceID 0, ordered
       // by mAdOrderByClauseString, ten rows per page.
       Ads listingPage = new Synobex.PlaylistMgmt.Ads();
       listingPage.DBConnection = mDBConnStr;
       listingPage.LanguageID = "EN";
       listingPage.DeviceID = 0;
       listingPage.CatalogID = 0;
       listingPage.OrderByClause = mAdOrderByClauseString;
       listingPage.Load();
       int genericPageSize = 10;
       gvAds.PageSize = genericPageSize;
        gvAds.DataSource = listingPage;
       gvAds.DataBind();
    }

    

    protected void gvAds_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Retrieve the column's sort expression and reverse the sort direction.
        mAdOrderByClauseString = e.SortExpression + " " + this.GetAdsSortDirection(e.SortExpression);
        this.GetAdsIntoDataview();
    }

    protected void gvAds_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

        // The field was reset for this request, so the clause is rebuilt from ViewState to keep
        // the current sort while paging.
        mAdOrderByClauseString = ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortExp] + " " + ViewState[Addons_MediaManagement_PlaylistCreate.conSessionAdSortDir];
        GetAdsIntoDataview();
        // The new page index is set after the first bind, so the second DataBind shows the
        // requested page.
        gvAds.PageIndex = e.NewPageIndex;
        gvAds.DataBind();
    }
    #endregion



    #region Ads Events
    
    protected void gvAds_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        int RowIndex = Convert.ToInt32(e.CommandArgument);
        long lProdId = Convert.ToInt64(gvAds.DataKeys[RowIndex].Value.ToString());

        if (e.CommandName == "Assign")
        {
            //Assigning the add to the playlist

            bool b_ProductAlreadyInCatalog = false;
            // The out values from AddProduct are not read afterwards; b_ProductInUse is passed in
            // as false.
            bool b_ProductForcedLocked = true;
            bool b_ProductInUse = false;
            DateTime dLaunchDate = DateTime.Now;
            Playlist myCatalog = new Playlist(this.mDBConnStr, 0, this.mPlaylistIdInQS, "EN");
            myCatalog.AddProduct(lProdId, out b_ProductAlreadyInCatalog, out b_ProductForcedLocked, b_ProductInUse, out dLaunchDate);

            // Rebinding from the same Playlist reloads the item order from the database and
            // replaces the cached list, and the ad grid is refreshed too.
            this.BindPlaylistItems(myCatalog);
            this.BindAds();
        }
    }




    #endregion




    /// <summary>
    /// Walks the cached list from last to first into newMyItems, holding the target when it is
    /// found. The next item met, which is the one above it, is added followed by the target, and
    /// reversing swaps them. For [A,B,C], moving C builds [B,C,A], which reverses to [A,C,B]. An id
    /// that is not in the list leaves the order unchanged.
    /// </summary>
    private void MoveUp(long lPlaylistItemID)
    {
        PlaylistItem toBeRemoved = null;
        bool bFound = false;
        bool bRemovalCarried = false;
        int index = 0;

        PlaylistItemCollection myItems = (PlaylistItemCollection)Cache[GetItemsCacheKey()];

        PlaylistItemCollection newMyItems = new PlaylistItemCollection();

        // An empty list, or a target already first, leaves the cache untouched.
        if (myItems.Count == 0)
            return;
        if (myItems.Item(0).PlaylistItemID == lPlaylistItemID)
            return;

        for (index = myItems.Count - 1; index >= 0; index--)
        {
            if (myItems.Item(index).PlaylistItemID != lPlaylistItemID)
            {
                if (bRemovalCarried)
                {
                    newMyItems.Add(myItems.Item(index));
                }
                else if (bFound)
                {
                    newMyItems.Add(myItems.Item(index));

                    newMyItems.Add(toBeRemoved);
                    bFound = false;
                    bRemovalCarried = true;
                }
                else
                {
                    newMyItems.Add(myItems.Item(index));
                }
            }
            else
            {
                toBeRemoved = myItems.Item(index);
                bFound = true;
            }
        }

        // Reverses the collected list back into top-to-bottom order.
        myItems = new PlaylistItemCollection();
        for (index = newMyItems.Count - 1; index >= 0; index--)
        {
            myItems.Add(newMyItems.Item(index));
        }

        // Replaces the cache entry so the save methods see the new order.
        Cache.Remove(GetItemsCacheKey());
        Cache.Insert(GetItemsCacheKey(), myItems);

        gvPlaylistItems.DataSource = Cache[GetItemsCacheKey()];
        gvPlaylistItems.DataBind();
    }


    /// <summary>
    /// This function will receive a VCATID number 
    /// and move the corresponding PlaylistItem to a lower displayorder in the Playlist
    /// </summary>

    private void MoveDown(long lPlaylistItemID)
    {
        // Walks the list from first to last, holding the target and adding it right after the next
        // item, so it trades places with the item below. For [A,B,C], moving A gives [B,A,C]. An
        // id that is not in the list leaves the order unchanged.
        PlaylistItem toBeRemoved = null;
        bool bFound = false;
        bool bRemovalCarried = false;
        int index = 0;

        PlaylistItemCollection myItems = (PlaylistItemCollection)Cache[GetItemsCacheKey()];

        PlaylistItemCollection newMyItems = new PlaylistItemCollection();
        // A target that is already last returns without changes.
        if (myItems.Item(myItems.Count - 1).PlaylistItemID == lPlaylistItemID)
            return;

        for (index = 0; index <= myItems.Count - 1; index++)
        {
            if (myItems.Item(index).PlaylistItemID == lPlaylistItemID)
            {
                toBeRemoved = myItems.Item(index);
                bFound = true;
            }
            else if (bRemovalCarried)
            {
                newMyItems.Add(myItems.Item(index));
            }
            else if (bFound)
            {
                newMyItems.Add(myItems.Item(index));

                newMyItems.Add(toBeRemoved);
                bFound = false;
                bRemovalCarried = true;
            }
            else
            {
                newMyItems.Add(myItems.Item(index));
            }
        }



        Cache.Remove(GetItemsCacheKey());
        Cache.Insert(GetItemsCacheKey(), newMyItems);

        gvPlaylistItems.DataSource = Cache[GetItemsCacheKey()];
        gvPlaylistItems.DataBind();
    }


    #endregion

    #region Utilities Functions

    /// <summary>
    /// Set the playlist id and the parent category from the query string
    /// </summary>
    private void SetPlaylistId()
    {
        // Any non-digit, as in "12a" or "-5", makes the id -1, while "007" parses to 7. A digit
        // string too large for int makes int.Parse throw.
        string sQueryPlaylistId = Request.QueryString[conKeyInQS_PlaylistId] != null ? Request.QueryString[conKeyInQS_PlaylistId] : string.Empty;
        //if we have only numbers in the string... 
        if (string.IsNullOrEmpty(sQueryPlaylistId) || Regex.IsMatch(sQueryPlaylistId, @"[^0-9]") || sQueryPlaylistId == "new")
            mPlaylistIdInQS = -1;
        else
            mPlaylistIdInQS = int.Parse(sQueryPlaylistId);


        sQueryPlaylistId = Request.QueryString[conKeyInQS_ParentCat] != null ? Request.QueryString[conKeyInQS_ParentCat] : string.Empty;
        //if we have only numbers in the string... 
        if (string.IsNullOrEmpty(sQueryPlaylistId) || Regex.IsMatch(sQueryPlaylistId, @"[^0-9]"))
            mPlaylistParentCatInQS = 0;
        else
            mPlaylistParentCatInQS = int.Parse(sQueryPlaylistId);
    }

    /// <summary>
    /// Set the header bar info
    /// </summary>
    private void SetHeaderDetail()
    {
        StringBuilder mySB = new StringBuilder(string.Empty);

        // The site name is HTML-encoded because the label's text goes into the page as markup next
        // to the <b> tag.
        mySB.Append(@"<b>Site:</b> ").Append(Server.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)));

        // Set the header detail
        if (this.mPlaylistIdInQS == -1)
            mySB.Append(@"<br/>Create a new Playlist for the site.");
        else
            mySB.Append(@"<br/>Modify existing Playlist.");

        lblHeaderDetail.Text = mySB.ToString();
    }
    #endregion

    #region Functions related to Tabs

    /// <summary>
    /// Acceptable tabs for this page
    /// </summary>
    private enum Tabs
    {
        /// <summary>
        /// Values equal the view indices of MV_MAIN, because SetActiveTab casts them straight to
        /// ActiveViewIndex.
        /// </summary>
        PlaylistCreate = 0,
        Return = 1
    };



    /// <summary>
    /// Based on the selection, set active tab and perform necessary databinding
    /// </summary>
    /// <param name="View2Activate"></param>
    /// <param name="LoadWithClearForm"></param>
    private void SetActiveTab(Tabs View2Activate, bool LoadWithClearForm)
    {
        //Switch the Active view to intended tab
        Session[Addons_MediaManagement_PlaylistCreate.conSessionLastTabIdx] = MV_MAIN.ActiveViewIndex;
        // Clearing the index first means the assignment below always changes it from -1, even when
        // the same view is requested again.
        MV_MAIN.ActiveViewIndex = -1;
        MV_MAIN.ActiveViewIndex = (int)View2Activate;

        //(re)Set page up to look good and clean under which context previously
        SetHeaderDetail();
    }

    private void SetActiveTab(int View2Activate, bool LoadWithClearForm)
    {
        // Converts the int to Tabs without a range check; a value with no matching view makes the
        // ActiveViewIndex assignment throw.
        SetActiveTab((Tabs)Enum.ToObject(typeof(Tabs), View2Activate), LoadWithClearForm);
    }

    private int[] GetGroupIDListForCatalogID(int CatalogID){
    List<int> grpIds = new List<int>();
    // Returns the distinct group ids linked to the catalog, or an empty array when there are none,
    // which the publish step rejects.
    string qry = "SELECT DISTINCT group_id FROM tCatGroup WHERE lCatId = " + CatalogID;
    DataTable r = Utils.GetDataTable(qry, serverlib.Database.UtilityFunctions.GetDBConnection());
    foreach (DataRow row in r.Rows)
        {
            grpIds.Add(Convert.ToInt32(row[0]));
    }
        return grpIds.ToArray();
}
    #endregion
}
