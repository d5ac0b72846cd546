/*
 * Hosts a set of tab child controls and keeps track of which tab is selected across requests.
 * Child tabs declared in markup are collected into the Tabs list, and during pre-render they are
 * moved into the phTabs placeholder. During init the selected index is taken from the query string
 * "ti" or from a posted hidden field. During render that index is written back out to the same
 * hidden field, and the client script initTabbar is pointed at that field.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ASP
{
    [System.Web.UI.ParseChildrenAttribute(typeof(m_controls_TabControl), ChildrenAsProperties=true, DefaultProperty="Tabs")]
    public class m_controls_TabContainer : System.Web.UI.UserControl {
        
        protected global::System.Web.UI.WebControls.PlaceHolder phTabs;

        /// <summary>
        /// Caches the value PostedTabIndex computes, so the query string and form are parsed only
        /// once per request.
        /// </summary>
        private int? _pstTabIdx = null;
        
        
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerDefaultProperty)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public List<m_controls_TabControl> Tabs
        {
            get
            {
                // Creates the list on first access and stores it in ViewState, so tabs added
                // through AddParsedSubObject land in the same stored list.
                List<m_controls_TabControl> localTabs = this.ViewState["Tabs"] as List<m_controls_TabControl>;
                if (localTabs != null)
                    return localTabs;

                localTabs = new List<m_controls_TabControl>();
                this.ViewState["Tabs"] = localTabs;
                return localTabs;
            }
            set
            {
                this.ViewState["Tabs"] = value;
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                // Falls back to 0 when nothing is stored or the stored value is not an int.
                int result = (this.ViewState["SelectedTabIndex"] != null && this.ViewState["SelectedTabIndex"] is int) ? (int)this.ViewState["SelectedTabIndex"] : 0;
                return result;
            }
            set
            {
                this.ViewState["SelectedTabIndex"] = value;
            }
        }

        /// <summary>
        /// Example: a non-postback request with ?ti=2 yields 2, a postback whose hidden field holds
        /// "1" yields 1, and a request with neither yields 0. The query string is consulted only on
        /// non-postbacks, and its value wins over the form field.
        /// </summary>
        private int? PostedTabIndex
        {
            get
            {
                if (_pstTabIdx != null)
                    return _pstTabIdx;

                int result;
                // this is not a postback if tab is changed by querystring
                if (IsPostBack || !int.TryParse(Request.QueryString["ti"], out result))
                    if (!int.TryParse(Request.Form[ClientID + ClientIDSeparator + "hfTabIndex"], out result))
                        result = 0;

                _pstTabIdx = result;
                return result;
            }
        }

        /// <summary>
        /// Tab controls parsed from markup are kept in Tabs instead of being added as children
        /// right away, while all other content takes the normal path.
        /// </summary>
        protected override void AddParsedSubObject(object obj)
        {
            if (obj is m_controls_TabControl)
            {
                Tabs.Add((m_controls_TabControl)obj);
            }
            else
            {
                base.AddParsedSubObject(obj);
            }
        }
        
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Tabs become real children of the placeholder here, just before rendering.
            foreach (Control tab in Tabs)
                phTabs.Controls.Add(tab);

            {
                //TabContainer.js
                string resourceKey;
                // The fixed key lets several containers on one page share a single include of
                // TabContainer.js.
                if (!Page.ClientScript.IsClientScriptIncludeRegistered(@"{EB4D1413-BBE3-4c55-BC7C-B9BF7C21B00F}"))
                {
                    resourceKey = ResolveClientUrl(@"~/m/includes/TabContainer.js");
                    Page.ClientScript.RegisterClientScriptInclude(@"{EB4D1413-BBE3-4c55-BC7C-B9BF7C21B00F}", resourceKey);
                }

            }
            {
            //initTabs
            string script;
            // The key includes ClientID, so each container registers its own init script exactly
            // once.
            string startupKey = ClientID + @"_InitTabs";
            if (!Page.ClientScript.IsStartupScriptRegistered(startupKey))
            {
                script = @"$(document).ready(function() { initTabbar('" + ClientID + ClientIDSeparator + @"hfTabIndex'); });";
                Page.ClientScript.RegisterStartupScript(typeof(string), startupKey, script, true);
            }
            }
        }
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Runs before Load, so the selected index already reflects the posted or requested tab
            // when page code reads it.
            if (PostedTabIndex != null)
                if (SelectedTabIndex != PostedTabIndex)
                    SelectedTabIndex = (int)PostedTabIndex;
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // The field name matches the one PostedTabIndex reads and the one passed to
            // initTabbar, which carries the selection to the next postback.
            Page.ClientScript.RegisterHiddenField(ClientID + ClientIDSeparator + "hfTabIndex", SelectedTabIndex.ToString());
        }
    }
}
