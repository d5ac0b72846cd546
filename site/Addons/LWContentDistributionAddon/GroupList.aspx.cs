/*
 * Lists the child groups of one hidden root group under the current site's group, and links each
 * entry to GroupManage.aspx. SiteGroupId and RootGroupId look up their ids lazily and keep them in
 * ViewState, so a postback skips the lookups. If the root group is missing, RootGroupId creates it
 * and attaches it to the site group. Both the select handler and the new-group button redirect
 * with the root id in the query string.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using serverlib;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Groups;
using serverlib.Content;

public class Addons_LWContentDistributionAddon_GroupList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	/// <summary>
	/// Fixed name that marks the root group among the site group's children; the Select filter
	/// matches it exactly.
	/// </summary>
	private const string ROOTGROUPNAME = "{7125AE23-2EEF-410c-9AEB-AF8D05F5302F}";

	protected ctrl_headertextpanel htpHeadText;
	protected System.Web.UI.WebControls.DataList dlGroups;

	protected System.Web.Profile.DefaultProfile Profile
	{
		get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
	}

	protected ASP.global_asax ApplicationInstance
	{
		get { return (ASP.global_asax)Context.ApplicationInstance; }
	}

	private int SiteGroupId
	{
		get
		{
			// A missing or non-int entry is recomputed; otherwise the cached id is reused on every
			// postback.
			if (ViewState["SiteGroupId"] == null || !(ViewState["SiteGroupId"] is int))
			{
				ViewState["SiteGroupId"] = serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID);
			}
			return (int)ViewState["SiteGroupId"];
		}
	}

	private int RootGroupId
	{
		get
		{
			if (ViewState["RootGroupId"] == null || !(ViewState["RootGroupId"] is int))
			{
				//look for root node in groups, create if not exists
				GroupSettings groups = new GroupSettings(SiteGroupId);
				System.Data.DataTable childList = groups.GetGroupChildrenDT(true, true);
				//look for root group
				System.Data.DataRow[] dr = childList.Select("ActualItemName='" + ROOTGROUPNAME + "' AND ActualItemType=" + (int)GroupItemType.Groups);
				if (dr == null || dr.Length < 1)
				{
					//create group
					GroupSettings group = GroupSettings.CreateGroup(UserToken.ServiceToken, GlobalProperties.cSiteID, ROOTGROUPNAME, GroupItemType.Groups);
					//add to parent group
					groups.AddItem(new GroupItem(group.GroupID, GroupItemType.Groups, true));
					// Saving links the new group to the site group, so later requests find it
					// instead of creating another one.
					groups.SaveSettings(UserToken.ServiceToken);
					ViewState["RootGroupId"] = group.GroupID;
				}
				else
				{
					//group found, return item id
					ViewState["RootGroupId"] = (int)dr[0]["ActualItemID"];
				}
			}
			return (int)ViewState["RootGroupId"];
		}
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// Binding only on the first request lets the DataList rebuild itself from ViewState on
		// postbacks.
		if (!IsPostBack)
		{
			BindGroupList();
		}
	}

	private void BindGroupList()
	{
		GroupSettings groups;

		groups = new GroupSettings(RootGroupId);
		dlGroups.DataSource = groups.GetGroupChildrenDT(true, true);
		dlGroups.DataBind();
	}

	protected void dlGroups_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		int groupid = (int)dlGroups.SelectedValue;
		Response.Redirect("GroupManage.aspx?GID=" + groupid + "&RID=" + RootGroupId);
	}

	protected void btnNewGroup_Click(object sender, EventArgs e)
	{
		// Passes only the root id and no GID, unlike the select handler.
		Response.Redirect("GroupManage.aspx?RID=" + RootGroupId);
	}
}
