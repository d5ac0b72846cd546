// Stand-in for AjaxControlToolkit.CollapsiblePanelExtender: the expand/collapse controls toggle the target; the state posts back in a hidden field.
using System;
using System.Collections.Specialized;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CollapsiblePanelExtender : ExtenderControlBase, IPostBackDataHandler
    {
        public bool Collapsed { get { object o = ViewState["Collapsed"]; return o != null && (bool)o; } set { ViewState["Collapsed"] = value; } }
        public int ExpandedSize { get { object o = ViewState["ExpandedSize"]; return o == null ? 0 : (int)o; } set { ViewState["ExpandedSize"] = value; } }
        public int CollapsedSize { get; set; }
        public string ExpandControlID { get; set; }
        public string CollapseControlID { get; set; }
        public string TextLabelID { get; set; }
        public string ExpandedText { get; set; }
        public string CollapsedText { get; set; }
        public string ImageControlID { get; set; }
        public string ExpandedImage { get; set; }
        public string CollapsedImage { get; set; }
        public bool SuppressPostBack { get; set; }
        public bool AutoCollapse { get; set; }
        public bool AutoExpand { get; set; }
        public bool ScrollContents { get; set; }

        string StateId { get { return ClientID + "_state"; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
            Control target = TargetControl;
            if (!Enabled || target == null)
                return;
            SetStyle(target, "overflow", "hidden");
            SetStyle(target, "height", Collapsed ? CollapsedSize + "px" : (ExpandedSize > 0 ? ExpandedSize + "px" : "auto"));
            string expanded = ExpandedSize > 0 ? ExpandedSize + "px" : "auto";
            string toggle = "var t=document.getElementById('" + target.ClientID + "'),s=document.getElementById('" + StateId + "');var c=s.value!='true';s.value=c?'true':'false';t.style.height=c?'" + CollapsedSize + "px':'" + expanded + "';return false;";
            Control ex = FindControlById(ExpandControlID), co = FindControlById(CollapseControlID);
            AddClientClick(ex, toggle, true);
            if (co != ex)
                AddClientClick(co, toggle, true);
            Control label = FindControlById(TextLabelID);
            if (label is System.Web.UI.WebControls.Label)
                ((System.Web.UI.WebControls.Label)label).Text = Collapsed ? CollapsedText : ExpandedText;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"hidden\" id=\"" + StateId + "\" name=\"" + UniqueID + "\" value=\"" + (Collapsed ? "true" : "false") + "\" />");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string v = postCollection[postDataKey];
            if (v != null)
                Collapsed = v == "true";
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
