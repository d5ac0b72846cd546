/*
 * Writes the HTML for a tree control: a hidden block of preloaded images, then one main div
 * holding an optional loading-message layer, an off-screen input and nested ul/li lists of nodes.
 * RenderContents must call Initialize first, because Initialize sets _dataTree, builds
 * _imageManager for the chosen image set and clears writer.NewLine. RenderNodes and RenderNode
 * call each other recursively, one ul per node collection and one li per node. The position of
 * each connector or expand image in the image list is computed by GetNodeImageIndex, and outside
 * design mode that same number is written as the img's class. ImageManager holds a base directory
 * and two lists of image names and writes them out as hidden img tags.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI
{
    #region ImageManager class

    /// <summary>
    /// Holds a base directory plus a primary and an auxiliary list of image file names, and writes
    /// them into two hidden divs.
    /// </summary>
    public class ImageManager {
        private string[] _imageList;
        private string _baseDirectory;
        private IList<string> _auxImages;

        public ImageManager(string baseDirectory, string[] imageList, IList<string> auxImages) {
            _baseDirectory = baseDirectory;
            _imageList = imageList;
            _auxImages = auxImages;
        }

        /// <summary>
        /// Returns the bare file name from the primary list, not prefixed with _baseDirectory, so
        /// callers resolve it themselves; an index outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string this[int index] {
            get { return _imageList[index]; }
        }

        /// <summary>
        /// Writes a hidden div with id clientID + "_Images" holding one img per primary name, then,
        /// if any auxiliary names exist, a second hidden div with id clientID + "_AuxImages". Each
        /// src is _baseDirectory and the name joined with no separator inserted between them.
        /// </summary>
        public void RenderImages(HtmlTextWriter writer, string clientID) {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, clientID + "_Images");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            foreach (string imageName in _imageList) {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, _baseDirectory + imageName);
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

                // DataTreeRenderer.Initialize sets writer.NewLine to an empty string before this
                // runs, so in that flow this writes nothing.
                writer.Write(writer.NewLine);
            }
            writer.RenderEndTag();

            // The auxiliary div is left out entirely when the list is null or empty, for example
            // when CheckBoxMode is Off and Initialize adds no checkbox images.
            if ( _auxImages == null || _auxImages.Count == 0 )
                return;

            writer.AddAttribute(HtmlTextWriterAttribute.Id, clientID + "_AuxImages");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            foreach (string imageName in _auxImages) { 
                writer.AddAttribute(HtmlTextWriterAttribute.Src, _baseDirectory + imageName);
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

                writer.Write(writer.NewLine);
            }
            writer.RenderEndTag();
        }
    }
    #endregion // ImageManager class
}

namespace Infragistics.Web.UI.NavigationControls
{
    #region DataTreeRenderer class

    public class DataTreeRenderer : RendererBase
    {

        /// <summary>
        /// Value written as the client attribute marker on the loading-message ul.
        /// </summary>
        internal const string DataLoadingMessageMarker = "DataLoadingMessage";

        #region fields

        /// <summary>
        /// Null until Initialize casts Control to WebDataTree; every render method below
        /// dereferences it, so Initialize must run before any of them.
        /// </summary>
        WebDataTree _dataTree = null;

        ImageManager _imageManager;
        string _baseImageDir;
        /// <summary>
        /// A string of '0' and '1' characters, one per ancestor level; RenderNodeSpace reads it
        /// only during a callback, and RenderNode prepends "0" when identSubnodes is true.
        /// </summary>
        String _displayChain;

        /// <summary>
        /// Image set used when connector lines are enabled. The order is fixed because
        /// GetNodeImageIndex and RenderNodeSpace return positions in it: 0 blank, 2/5/8
        /// first/middle/last, +1 plus and +2 minus for each of those, 13–15 single, 16 vertical
        /// line.
        /// </summary>
        private static string[] _images1 = new string[] {
			// see igdt_GetNodeImageIndex() where this index are used
			"igdt_Blank.gif",
			"igdt_Empty.gif",
			"igdt_First.gif",
			"igdt_FirstPlus.gif",
			"igdt_FirstMinus.gif",
			"igdt_Middle.gif",
			"igdt_MiddlePlus.gif",
			"igdt_MiddleMinus.gif",
			"igdt_Last.gif",
			"igdt_LastPlus.gif",
			"igdt_LastMinus.gif",
			"igdt_Plus.gif",
			"igdt_Minus.gif",
			"igdt_Single.gif",
			"igdt_SinglePlus.gif",
			"igdt_SingleMinus.gif",
			"igdt_Line.gif",
		};

        /// <summary>
        /// Image set used without connector lines: 0 leaf, 1 plus, 2 minus, matching the values the
        /// non-connector branches of GetNodeImageIndex return.
        /// </summary>
        private static string[] _images2 = new string[] {
			// see igdt_GetNodeImageIndex() where this index are used
			"igdt_Leaf.gif",
			"igdt_Plus.gif",
			"igdt_Minus.gif"
		};

        /// <summary>
        /// True for any CheckBoxMode other than Off; it decides both whether checkbox images are
        /// preloaded and whether RenderNode draws a checkbox.
        /// </summary>
        bool _renderCheckBoxes;

        #endregion // fields

        #region RenderContents
        /// <summary>
        /// Initialize runs before anything reads _dataTree or _imageManager. Outside design mode
        /// the image preload block comes first, and the main div then starts with visibility
        /// hidden.
        /// </summary>
        protected override internal void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);

            this.Initialize(writer);
            
            if (!this.DesignMode)
            {
                _imageManager.RenderImages(writer, this.ClientID);
                this.NewLine(writer);
            }

            #region Main Container

            // Outline tag for main container
            String cssStyle = StyleBot.GetStyleClassString(0, _dataTree.ControlStyle.CssClass);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, _dataTree.ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssStyle);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");

            if (!DesignMode)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
            }

            // Pending attributes only attach to the next RenderBeginTag, so base attributes must
            // be added here, before the main div is opened.
            base.AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            #endregion // Main container



            #region Loading message

            if ( !string.IsNullOrEmpty(_dataTree.DataLoadingMessage) || _dataTree.DataLoadingTemplate != null )
               RenderDataLoadingMessage(writer);

            #endregion // Loading message

            #region Input element
            // A TabIndex of 0 gives an empty tabindex value instead of "0".
            String tabIndex = _dataTree.TabIndex != 0 ? _dataTree.TabIndex.ToString() : "";
            writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, tabIndex);
            // The input is pushed 50000px off-screen at zero size, or 1px with no outline on
            // Safari, so it stays in the markup with the control's tab index without showing.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");

            bool isSafari = RunBot.UserAgent.IsSafari;

            if (isSafari)
                writer.AddStyleAttribute("outline", "0");
            
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, isSafari ? "1px" : "0px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, isSafari ? "1px" : "0px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "1px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Left, "-50000px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Top, "-50000px");
            writer.AddStyleAttribute("border", "0px");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            // Write Nodes to the treeview - Recursively calls itself
            if (_dataTree.Nodes.Count > 0)
                RenderNodes(_dataTree.Nodes, writer);
            else
                RenderNoNodesTemplate(writer);


            #endregion // Input element
            // Closes the main container div opened above; the loading layer, input and node lists
            // all sit inside it.
            writer.RenderEndTag();
        }
        #endregion  //RenderContents
        #region AddStandardPropertiesToRender
        /// <summary>
        /// Id is written only when the control has an ID; the disabled attribute is written only
        /// when the control is disabled; access key and title only when non-empty.
        /// </summary>
        protected override void AddStandardPropertiesToRender(HtmlTextWriter writer)
        {
            if (Control.ID != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, Control.ClientID);
            }

            string accessKey = Control.AccessKey;

            if (accessKey.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, accessKey);
            }

            if (!Control.Enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            }

            string toolTip = Control.ToolTip;

            if (toolTip.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, toolTip);
            }
        }

        #endregion //AddStandardPropertiesToRender
        #region RenderDataLoadingMessage
        /// <summary>
        /// Writes an absolutely positioned ul/li layer hidden with both display none and visibility
        /// hidden. A DataLoadingTemplate takes precedence over DataLoadingMessage text.
        /// </summary>
        protected virtual void RenderDataLoadingMessage(HtmlTextWriter writer)
        {
            RunBot.AddXAttribute(writer, ClientAttributeMarker, DataLoadingMessageMarker);

            #region Data Loading message layer
            string cssStyle = StyleBot.GetStyleClassString(3);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssStyle);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
            writer.AddStyleAttribute(HtmlTextWriterStyle.ListStyleType, "none");

            // The same indent rule RenderNodes uses for child groups: padding only when connector
            // lines are off and NodeIndent is positive, e.g. NodeIndent 16 gives padding-left
            // 16px.
            if (!_dataTree.EnableConnectorLines && _dataTree.NodeIndent > 0)
                writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, string.Format("{0}px", _dataTree.NodeIndent));

            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            writer.RenderBeginTag(HtmlTextWriterTag.Li);

            if (_dataTree.DataLoadingTemplate != null)
            {
                // The container is cleared before instantiation so that rendering again does not
                // stack a second copy of the template; it is added to the tree's controls and
                // data-bound before it is rendered.
                _dataTree.DataLoadingTemplateContainer.Controls.Clear();
                _dataTree.DataLoadingTemplate.InstantiateIn(_dataTree.DataLoadingTemplateContainer);
                _dataTree.Controls.Add(_dataTree.DataLoadingTemplateContainer);
                _dataTree.DataLoadingTemplateContainer.DataBind();
                _dataTree.DataLoadingTemplateContainer.RenderControl(writer);
            }
            else
            {
                // The default class (style index 4) is kept, and any custom
                // DataLoadingMessageCssClass is appended after a space.
                cssStyle = StyleBot.GetStyleClassString(4);

                if (!string.IsNullOrEmpty(_dataTree.DataLoadingMessageCssClass))
                    cssStyle = string.Format("{0} {1}", cssStyle, _dataTree.DataLoadingMessageCssClass);

                writer.AddAttribute(HtmlTextWriterAttribute.Class, cssStyle);

                // message env
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.Write(_dataTree.DataLoadingMessage);
                writer.RenderEndTag();
            }

            // Closes the li and then the ul, in the reverse of the order they were opened.
            writer.RenderEndTag();
            writer.RenderEndTag();

            #endregion // Data Loading message layer
        }
        #endregion //RenderDataLoadingMessage

        #region RenderNoNodesTemplate

        /// <summary>
        /// Renders nothing when no NoNodesTemplate is set; otherwise it uses the same clear,
        /// instantiate, add, bind and render sequence as the loading template.
        /// </summary>
        protected virtual void RenderNoNodesTemplate(HtmlTextWriter writer)
        {
            if (_dataTree.NoNodesTemplate == null)
                return;

            _dataTree.NoNodesTemplateContainer.Controls.Clear();
            _dataTree.NoNodesTemplate.InstantiateIn(_dataTree.NoNodesTemplateContainer);
            _dataTree.Controls.Add(_dataTree.NoNodesTemplateContainer);
            _dataTree.NoNodesTemplateContainer.DataBind();
            _dataTree.NoNodesTemplateContainer.RenderControl(writer);
        }

        #endregion //RenderNoNodesTemplate

        #region Initialize
        internal protected virtual void Initialize(HtmlTextWriter writer)
        {
            _dataTree = Control as WebDataTree;
            // _baseImageDir keeps the resolved directory, while ImageManager below receives its
            // own fresh call to ImageDirectoryResolved.
            _baseImageDir = this.StyleBot.ImageDirectoryResolved();

            List<string> auxImageList = new List<string>();
            // _renderCheckBoxes is set here as well as in RenderNodes, so the checkbox images are
            // written before any node needs them.
            _renderCheckBoxes = (_dataTree.CheckBoxMode == CheckBoxMode.Off) ? false : true;
            if (_renderCheckBoxes)
            {
                auxImageList.Add("ig_checkbox_off.gif");
                auxImageList.Add("ig_checkbox_on.gif");
                auxImageList.Add("ig_checkbox_partial.gif");
            }

            // Connector lines select the 17-entry _images1 set; otherwise the 3-entry _images2 set
            // is used. Indexes from GetNodeImageIndex are only valid for the set chosen here.
            if (_dataTree.EnableConnectorLines)
                _imageManager = new ImageManager(this.StyleBot.ImageDirectoryResolved(), _images1, auxImageList);
            else
                _imageManager = new ImageManager(this.StyleBot.ImageDirectoryResolved(), _images2, auxImageList);

            // Makes writer.Write(writer.NewLine) in ImageManager emit nothing.
            writer.NewLine = string.Empty;
        }
        #endregion  //Initialize
        #region DisplayChain
        internal protected String DisplayChain
        {
            get { return _displayChain; }
            set { _displayChain = value; }
        }
        #endregion  //DisplayChain

        #region RenderNodes
        /// <summary>
        /// Opens one ul per collection. The top-level collection's owner is not a DataTreeNode, so
        /// it is never hidden or indented. A collapsed parent's group is skipped entirely in design
        /// mode; otherwise it is still written, with display none.
        /// </summary>
        public virtual void RenderNodes(DataTreeNodeCollection nodes, HtmlTextWriter writer)
        {
            // Recomputed from CheckBoxMode on every call, so it stays current even when this is
            // reached without going through Initialize.
            _renderCheckBoxes = (_dataTree.CheckBoxMode == CheckBoxMode.Off) ? false : true;
            DataTreeNode parentNode = nodes.Owner as DataTreeNode;

            if ( parentNode != null && !parentNode.Expanded) {
                if ( _dataTree.RunBot.StyleBot.IsDesignMode)
                    return;
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			}

            string cssGroup = _dataTree.NodeSettings.GroupCssClass;
            if (string.IsNullOrEmpty(cssGroup))
                cssGroup = StyleBot.GetStyleClassString(5);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssGroup);

            // Indentation applies only to nested groups (parentNode set), when connector lines are
            // off and NodeIndent is positive.
            if (parentNode != null && !_dataTree.EnableConnectorLines && _dataTree.NodeIndent > 0)
                writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, string.Format("{0}px", _dataTree.NodeIndent));

            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (DataTreeNode node in nodes)
            {
                // Passes false for identSubnodes, so rendering through this method never changes
                // DisplayChain.
                this.RenderNode(node, writer, false);
            }
            writer.RenderEndTag();

        }
        #endregion  //RenderNodes

        #region RenderNode

        /// <summary>
        /// Writes one li carrying the node's attributes and full address, then in order: connector
        /// spacers, expand image, optional checkbox, icon, content, and finally the child ul,
        /// nested inside this same li before it is closed.
        /// </summary>
        public virtual void RenderNode(DataTreeNode node, HtmlTextWriter writer, bool identSubnodes)
        {
            node.Attributes.AddAttributes(writer);
            AddXAttribute(writer, ClientAttributeAddress, ((IObjectBase)node).FullAddress);

            string cssHolder = _dataTree.NodeSettings.HolderCssClass;
            if (string.IsNullOrEmpty(cssHolder))
                cssHolder = StyleBot.GetStyleClassString(6);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssHolder);
            writer.RenderBeginTag(HtmlTextWriterTag.Li);

            if (_dataTree.EnableConnectorLines)
                this.RenderNodeSpace(node, writer);

            this.RenderNodeExpandImage(node, writer);

            if (_renderCheckBoxes)
                this.RenderNodeCheckBox(node, writer);
            

            #region Node image

            #region Resolve image url and tool tip

            string imageUrl = node.ImageUrl;
            string imageToolTip = node.ImageToolTip;

            // Icon fallback: node.ImageUrl, then the parent or leaf image from NodeSettings, then
            // NodeSettings.ImageUrl; the tooltip always comes from the same source as the URL.
            // E.g. a leaf with no ImageUrl and an empty LeafNodeImageUrl ends up using
            // NodeSettings.ImageUrl.
            if (string.IsNullOrEmpty(imageUrl))
            {
                if (node.IsEmptyParent || node.HasChildren)
                {
                    imageUrl = _dataTree.NodeSettings.ParentNodeImageUrl;
                    imageToolTip = _dataTree.NodeSettings.ParentNodeImageToolTip;
                }
                else
                {
                    imageUrl = _dataTree.NodeSettings.LeafNodeImageUrl;
                    imageToolTip = _dataTree.NodeSettings.LeafNodeImageToolTip;
                }
            }

            if (string.IsNullOrEmpty(imageUrl))
            {
                imageUrl = _dataTree.NodeSettings.ImageUrl;
                imageToolTip = _dataTree.NodeSettings.ImageToolTip;
            }
            #endregion

            // Only a non-empty resolved URL produces an img; otherwise no icon element is written.
            if (imageUrl.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, base.StyleBot.ResolveImageUrl(imageUrl));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, imageToolTip);

                cssHolder = _dataTree.NodeSettings.ImageCssClass;
                if (string.IsNullOrEmpty(cssHolder))
                    cssHolder = StyleBot.GetStyleClassString(7);

                writer.AddAttribute(HtmlTextWriterAttribute.Class, cssHolder);
                AddXAttribute(writer, ClientAttributeMarker, "dtnIcon");

                writer.RenderBeginTag(HtmlTextWriterTag.Img); // Begin Img
                writer.RenderEndTag(); // End Img
            }

            #endregion // Node image

            #region Node content
            // Templated nodes are wrapped in an inline single-cell table; the node classes, the
            // tooltip and the dtnContent marker go on the td, and the template container is
            // rendered inside it.
            if (((ITemplatedObject)node).HasTemplate)
            {
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                AddXAttribute(writer, ClientAttributeMarker, "dtnContent");

                RenderNodeClass(node, writer);
                if (!string.IsNullOrEmpty(node.ToolTip))
                    writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);

				writer.RenderBeginTag(HtmlTextWriterTag.Td);

                ((ITemplatedObject)node).TemplateContainer.RenderControl(writer);
				writer.RenderEndTag();
				writer.RenderEndTag();

				writer.RenderEndTag();
			}
			else
			{
                RenderNodeClass(node, writer);
				if (!string.IsNullOrEmpty(node.ToolTip))
					writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);

				// The node URL falls back to the NodeSettings URL; when that is empty the href
				// becomes javascript:void(0), so the anchor still renders as a link.
				string url = node.ResolvedNavigateUrl;
                if (string.IsNullOrEmpty(url))
                    url = _dataTree.NodeSettings.ResolvedNavigateUrl;

				if (url != string.Empty)
					writer.AddAttribute(HtmlTextWriterAttribute.Href, url);
				else
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:void(0)");
				
				string target = node.Target;
                if (string.IsNullOrEmpty(target))
                    target = _dataTree.NodeSettings.Target;

				if (target != string.Empty)
					writer.AddAttribute(HtmlTextWriterAttribute.Target, target);

				// A tabindex of -1 removes every node link from the sequential tab order.
				writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");
                AddXAttribute(writer, ClientAttributeMarker, "dtnContent");

				writer.RenderBeginTag(HtmlTextWriterTag.A);

				// Text of the link
				writer.Write(node.Text);

				writer.RenderEndTag();
			}
            #endregion // Node content

            // Prepends one '0' level to DisplayChain, which RenderNodeSpace reads during a
            // callback.
            if (identSubnodes)
				DisplayChain = "0" + DisplayChain;

			// Children are rendered before the closing tag below, so the child ul ends up inside
			// this node's li.
			if (node.HasChildren)
				RenderNodes(node.Nodes, writer);

			// End tag for list item
			writer.RenderEndTag();
		}
		#endregion	//RenderNode

        #region RenderNodeClass
		/// <summary>
		/// Builds the class list: the base class (node, then settings, then style 8), plus style 9
		/// for level-0 nodes and style 10 for parents, plus a selected class and a disabled class,
		/// each falling back through node, then settings, then a default. E.g. a selected root
		/// parent with no custom classes gets styles 8, 9, 10 and 11.
		/// </summary>
		protected virtual void RenderNodeClass(DataTreeNode node, HtmlTextWriter writer)
		{
            string cssStyle = node.CssClass;
            if (string.IsNullOrEmpty(cssStyle))
                cssStyle = _dataTree.NodeSettings.CssClass;

            if (string.IsNullOrEmpty(cssStyle))
                cssStyle = StyleBot.GetStyleClassString(8);

            string compStyle = cssStyle;
            if (node.Level == 0)
                compStyle = compStyle + " " + this.StyleBot.GetStyleClassString(9);


            if (node.HasChildren || node.IsEmptyParent)
				compStyle = compStyle + " " + this.StyleBot.GetStyleClassString(10);

            if (node.Selected)
            {
                string cssSelected = node.SelectedCssClass;
                if (string.IsNullOrEmpty(cssSelected))
                    cssSelected = _dataTree.NodeSettings.SelectedCssClass;

                if (string.IsNullOrEmpty(cssSelected))
                    cssSelected = StyleBot.GetStyleClassString(11);

                compStyle += " " + cssSelected;
            }

            if (!node.Enabled)
            {
                string cssDisabled = node.DisabledCssClass;
                if (string.IsNullOrEmpty(cssDisabled))
                    cssDisabled = _dataTree.NodeSettings.DisabledCssClass;

                if (string.IsNullOrEmpty(cssDisabled))
                    cssDisabled = StyleBot.GetStyleClassString(14);

                compStyle += " " + cssDisabled;
            }

            // Only adds the attribute, so it lands on whichever tag the caller opens next: the td
            // for templated nodes or the anchor otherwise.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, compStyle);
		}

		#endregion  //RenderNodeClass
        #region RenderNodeSpace
		/// <summary>
		/// Draws one spacer image per ancestor column: '1' draws the vertical line (index 16) and
		/// '0' the blank (index 0). Root nodes get none outside callbacks.
		/// </summary>
		protected virtual void RenderNodeSpace(DataTreeNode node, HtmlTextWriter writer)
		{
			int level = node.Level;
            if (level == 0 && ! _dataTree.IsInsideCallback )
                return;

            char[] displayChainArray;
            String displayChainString = "";

            DataTreeNode currentNode = node.ParentNode;
			

            if (_dataTree.IsInsideCallback)
			{
				displayChainArray = DisplayChain.ToCharArray();
			}
			else
			{
				// The walk starts at the parent and adds '1' when that ancestor has a next
				// sibling. E.g. a parent with a next sibling under a root without one gives "10".
				while (currentNode != null)
				{
                    displayChainString += currentNode.NextNode != null ? "1" : "0";
                    currentNode = currentNode.ParentNode;
				}

				displayChainArray = displayChainString.ToCharArray();
				
			}

			int chainLength = displayChainArray.Length;

			// Reads the chain from the end, so the outermost ancestor comes first: "10" draws the
			// blank first and then the line.
			for (int i = chainLength - 1; i >= 0; i--)
			{
				bool drawLine = (displayChainArray[i] == '1');			

				if (drawLine)
					writer.AddAttribute(HtmlTextWriterAttribute.Src, StyleBot.ResolveImageUrl(_imageManager[16]));
				else
					writer.AddAttribute(HtmlTextWriterAttribute.Src, StyleBot.ResolveImageUrl(_imageManager[0]));

				writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);

				// The class repeats the image index, as the expand image does, but only outside
				// design mode.
				if (!DesignMode)
				{
					if (drawLine)
						writer.AddAttribute(HtmlTextWriterAttribute.Class, "16");
					else
						writer.AddAttribute(HtmlTextWriterAttribute.Class, "0");
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}

		}
		#endregion  //RenderNodeSpace
        #region RenderNodeExpandImage
		protected virtual void RenderNodeExpandImage(DataTreeNode node, HtmlTextWriter writer)
		{
			// The index is computed even when no image is drawn; with both expand images and
			// connector lines off, the method returns before writing anything.
			int imageIndex = GetNodeImageIndex(node);

            if (!_dataTree.EnableExpandImages && !_dataTree.EnableConnectorLines )
                return;

            string imageUrl = this.StyleBot.ResolveImageUrl(_imageManager[imageIndex]);
			writer.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl);


            string toolTip = "";

            // Only a parent or empty parent gets a tooltip, and only with expand images on; {0} in
            // the configured format receives the node text, e.g. "Expand {0}".
            if (node.HasChildren || node.IsEmptyParent)
            {
                if (_dataTree.EnableExpandImages)
                {
                    if (node.Expanded && !string.IsNullOrEmpty(_dataTree.CollapseImageToolTip))
                        toolTip = string.Format(_dataTree.CollapseImageToolTip, node.Text);
                    else if (!node.Expanded && !string.IsNullOrEmpty(_dataTree.ExpandImageToolTip))
                        toolTip = string.Format(_dataTree.ExpandImageToolTip, node.Text);
                }
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Alt, toolTip);

            if (!DesignMode)
                writer.AddAttribute(HtmlTextWriterAttribute.Class,imageIndex.ToString());

            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
		}
		#endregion  //RenderNodeExpandImage

        #region RenderNodeCheckBox
        protected virtual void RenderNodeCheckBox(DataTreeNode node, HtmlTextWriter writer)
        {
            node.CheckBox.Render(writer);
        }
        #endregion // RenderNodeCheckBox

        #region GetNodeImageIndex
		/// <summary>
		/// With connector lines, a lone root node uses 13/14/15. Otherwise the base comes from the
		/// node's position (2 first, 5 middle, 8 last), plus 1 when collapsed or 2 when expanded,
		/// for parents when expand images are on; e.g. an expanded last parent gives 8+2=10.
		/// Without connector lines: a collapsed empty parent gives 1, a leaf 0, an expanded parent
		/// 2, a collapsed parent 1.
		/// </summary>
		protected virtual int GetNodeImageIndex(DataTreeNode node)
		{
			int imageIndex = 0;
            // #Connector / Expand Lines//
            
			if (_dataTree.EnableConnectorLines)
			{
				// Check for top most item
				if (node.Level == 0 && _dataTree.Nodes.Count == 1 )
				{
					if (!_dataTree.EnableExpandImages)
                        return 13;

					if (node.HasChildren || node.IsEmptyParent)
					{
						if (node.Expanded)
							return 15; // SinglesMinus.gif
						else
							return 14; // SinglePlus.gif
					}
					else
						return 13; // Single.gif
				}

				switch (GetNodePosition(node))
				{
					case -1 : imageIndex = 2; break; // First
					case 0 : imageIndex = 5; break; // Middle
					case 1 : imageIndex = 8; break; // Last
				}

				// Check for node containing children or empty string
				if ((node.HasChildren || node.IsEmptyParent) && _dataTree.EnableExpandImages)
				{
					if (node.Expanded)
						imageIndex += 2;
					else
						imageIndex++;
				}
			}
            else if (node.IsEmptyParent && !node.Expanded)
            {
                imageIndex = 1;
            }
			// #Connector / Expand Lines//
			else
			{
				if (!node.HasChildren)
					imageIndex = 0;
				else
				{
                    if (node.Expanded)
                        imageIndex = 2;
                    else
                        imageIndex = 1;
				}
			}

			return imageIndex;
		}
		#endregion  //GetNodeImageIndex

        #region GetNodePosition
		/// <summary>
		/// Returns 1 for any node without a next sibling, and -1 only for a root node that has a
		/// next sibling and no previous one. Every other node returns 0, including the first child
		/// under a parent, which therefore gets the middle image.
		/// </summary>
		protected virtual int GetNodePosition(DataTreeNode node)
		{
			if (node.NextNode == null)
				return 1;
			else
			{
				if (node.PreviousNode == null)
				{
					if (node.ParentNode == null)
						return -1;
					else
						return 0;
				}
				else
					return 0;
			}
		}
		#endregion  //GetNodePosition
    }
    #endregion // DataTreeRenderer class

}
