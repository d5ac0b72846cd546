// Stand-in for AjaxControlToolkit.TabContainer/TabPanel: tab headers post back, the active panel is rendered.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [ParseChildren(typeof(TabPanel))]
    [PersistChildren(false)]
    public class TabContainer : WebControl, IPostBackEventHandler
    {
        public event EventHandler ActiveTabChanged;

        public TabContainer() : base(HtmlTextWriterTag.Div) { }

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is TabPanel)
                Controls.Add((TabPanel)obj);
        }

        public int ActiveTabIndex
        {
            get { object o = ViewState["ActiveTabIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        public TabPanel ActiveTab
        {
            get
            {
                int i = ActiveTabIndex;
                return (i >= 0 && i < Controls.Count) ? (TabPanel)Controls[i] : null;
            }
            set
            {
                int i = Controls.IndexOf(value);
                if (i < 0)
                    throw new ArgumentException("The tab is not in this container.");
                ActiveTabIndex = i;
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int i;
            if (int.TryParse(eventArgument, out i) && i >= 0 && i < Controls.Count && i != ActiveTabIndex)
            {
                ActiveTabIndex = i;
                if (ActiveTabChanged != null)
                    ActiveTabChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike the toolkit's TabContainer, which renders every panel and switches tabs in the
        /// browser, this stub renders only the active panel, and each header link posts back to
        /// change the tab.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"ajax__tab_header\">");
            for (int i = 0; i < Controls.Count; i++)
            {
                TabPanel tp = (TabPanel)Controls[i];
                if (!tp.Visible)
                    continue;
                writer.Write("<span class=\"" + (i == ActiveTabIndex ? "ajax__tab_active" : "ajax__tab_inactive") + "\"><a href=\"javascript:"
                    + System.Web.HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, i.ToString())) + "\">");
                writer.Write(System.Web.HttpUtility.HtmlEncode(tp.HeaderText));
                writer.Write("</a></span>");
            }
            writer.Write("</div><div class=\"ajax__tab_body\">");
            TabPanel active = ActiveTab;
            if (active != null && active.Visible)
                active.RenderControl(writer);
            writer.Write("</div>");
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class TabPanel : WebControl
    {
        ITemplate _content;

        public TabPanel() : base(HtmlTextWriterTag.Div) { }

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? string.Empty; }
            set { ViewState["HeaderText"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateInstance(TemplateInstance.Single)]
        [Browsable(false)]
        public ITemplate ContentTemplate
        {
            get { return _content; }
            set { _content = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (_content != null)
                _content.InstantiateIn(this);
        }
    }
}
