/*
 * Renders the explorer bar as one div that wraps its internal tree. RenderContents first calls
 * Initialize, which captures the control and its image directory and clears the writer's newline.
 * In design mode it then sets up item styles, may initialize declarative groups, instantiates and
 * data-binds each node's template, and may expand the first enabled group. Only after that does it
 * write the wrapper div.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{

    internal class ExplorerBarRenderer : RendererBase
    {
        private WebExplorerBar _weBar;
        private string _baseImageDir;

        protected override internal void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            this.Initialize(writer);
            if (DesignMode)
            {
               this._weBar.SetupItemStyles();
               // Groups are initialized only when groups exist and neither DataSource nor
               // DataSourceID is set.
               if (this._weBar.Groups.Count > 0 && this._weBar.DataSource == null && this._weBar.DataSourceID == string.Empty)
                    this._weBar.InitializeGroups(this._weBar.Groups);

                ArrayList nodes = _weBar.InternalTree.AllNodes;

                foreach (DataTreeNode dNode in nodes) 
                {

                    // Each node gets one template. With no TemplateId and no bar ItemTemplate, the
                    // node's own Template is used. With a TemplateId, the template found by that
                    // id is used. Otherwise the bar's ItemTemplate is used.
                    if (dNode.TemplateId == string.Empty && _weBar.ItemTemplate == null)
                    {
                        dNode.Template.InstantiateIn(dNode.TemplateContainer);
                    }
                    else if (dNode.TemplateId != string.Empty)
                    {
                        ItemTemplate it = _weBar.FindTemplateById(dNode.TemplateId);
                        // If no template matches the id, the container gets no content.
                        if (it != null && it.Template != null)
                        {
                            it.Template.InstantiateIn(dNode.TemplateContainer);
                            // The container is also placed in the found template's control tree.
                            it.Controls.Add(dNode.TemplateContainer);
                        }
                    }
                    else
                    {
                        this._weBar.ItemTemplate.InstantiateIn(dNode.TemplateContainer);
                    }

                    if (dNode != null && dNode.TemplateContainer != null)
                    {
                        dNode.TemplateContainer.DataBind();
                    }

                }

                // The first enabled group is expanded only when no expanded group has been added
                // yet.
                if (_weBar.GroupExpandBehavior == GroupExpandBehavior.ExpandFirstEnabledGroup)
                    if (!this._weBar.Groups.IsExpandedGroupAdded)
                        _weBar.Groups.ExpandFirstEnabledGroup();       
            }
            
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this._weBar.ClientID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            
            
            writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");

            // An explicit width and height are written only in design mode, and empty units are
            // skipped.
            if (DesignMode)
            {
                
                if (!_weBar.Width.IsEmpty)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _weBar.Width.ToString());
                if (!_weBar.Height.IsEmpty)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _weBar.Height.ToString());
            }
            
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            _weBar.InternalTree.RenderControl(writer);

            writer.RenderEndTag();

        }

        protected virtual internal void Initialize(HtmlTextWriter writer)
        {
            _weBar = this.Control as WebExplorerBar;
            _baseImageDir = this.StyleBot.ImageDirectoryResolved();
            // With an empty NewLine, WriteLine adds no line breaks to the markup.
            writer.NewLine = String.Empty;
           
            return;
        }
    }


    
    
}
