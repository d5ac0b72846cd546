/*
 * Renders a WebDataMenu as nested HTML lists: an outer div carries the menu's id, class, size and
 * offsets, and each item collection becomes a ul whose items are li elements. RenderContents
 * drives the output and calls Initialize first, because Initialize sets _menu, which every other
 * method reads. Renderitems and RenderItem then call each other, so every level of child items is
 * written as a ul inside its parent's li. Class names are built from StyleBot role strings, with
 * the item's CssClass, or ItemSettings.CssClass when that is empty, added last. The renderer
 * instance also remembers whether it has already written the access key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Provides functionality specific to rendering <see cref="WebDataMenu"/> controls.
    /// </summary>
    public class DataMenuRenderer : RendererBase
    {
        #region Member Variables

        /// <summary>
        /// Assigned in Initialize and null until then, so nothing may read it before RenderContents
        /// has called Initialize.
        /// </summary>
        private WebDataMenu _menu;
        private string _baseImageDir;
        private string _displayChain;
        /// <summary>
        /// A per-instance flag, so only the first non-separator item this renderer writes gets the
        /// menu's access key.
        /// </summary>
        private bool _wroteAccessKey = false;
    
        #endregion // Member Variables

        #region Render
        /// <summary>
        /// Renders the contents of the DataMenuRenderer to the specified writer. 
        /// </summary>
        /// <param name="writer">
        /// The <see cref="HtmlTextWriter"/> object that receives the rendered content. 
        /// </param>
        protected internal override void RenderContents(HtmlTextWriter writer)
        {
            // The base call comes first, then Initialize, so _menu is set before any menu property
            // is read below.
            base.RenderContents(writer);
            
            Initialize(writer);

            // Default container class; a horizontal root orientation replaces it with the
            // horizontal role before the class attribute is queued.
            string navCss = StyleBot.GetStyleClassString((int)DataMenuRoles.MenuContainer, this._menu.ControlStyle.CssClass);

            // The outer div takes the control's ClientID as its id, so client-side code can find
            // the menu element by that id.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this._menu.ClientID);

            if (this._menu.GroupSettings.Orientation == Orientation.Horizontal)
            {
                navCss = StyleBot.GetStyleClassString((int)DataMenuRoles.MenuHorizontal, this._menu.ControlStyle.CssClass);
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Class, navCss);
            
            this.AddAttributesToRender(writer);
            
            // A context menu is written hidden so it is not shown on page load; in design mode it
            // stays visible so the designer can show it.
            if (this._menu.IsContextMenu && !StyleBot.IsDesignMode)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "hidden");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
            }
            else
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");

            Unit width = this._menu.Width;
            // An empty Unit means no width was set, so no style is written and the stylesheet
            // decides.
            if (!width.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this._menu.Width.ToString());
            }

            Unit height = this._menu.Height;
            if (!height.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this._menu.Height.ToString());
            }

            // Group offsets become pixel margins on the root div, e.g. OffsetX 5 gives
            // margin-left:5px; a zero offset writes nothing.
            if (this._menu.GroupSettings.OffsetX != 0)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, string.Format("{0}px", this._menu.GroupSettings.OffsetX));
            }
            if (this._menu.GroupSettings.OffsetY != 0)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.MarginTop, string.Format("{0}px", this._menu.GroupSettings.OffsetY));
            }


            // Every attribute and style queued above is applied to this opening div tag.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // The root collection has no DataMenuItem owner, so Renderitems gives it the root
            // group classes.
            this.Renderitems(this._menu.Items, writer);

            writer.RenderEndTag();
        }
        #endregion //Render
        #region Initialize
        /// <summary>
        /// Caches the menu and the resolved image directory for this render pass; the empty NewLine
        /// stops the writer from adding line breaks to the markup.
        /// </summary>
        internal protected virtual void Initialize(HtmlTextWriter writer)
        {
            this._menu = this.Control as WebDataMenu;
            this._baseImageDir = StyleBot.ImageDirectoryResolved();

            writer.NewLine = string.Empty;
        }
        #endregion //Initialize

        #region DisplayChain

        internal protected string DisplayChain
        {
            get 
            {
                return this._displayChain; 
            }
            set 
            {
                this._displayChain = value; 
            }
        }
        #endregion // DisplayChain

        #region Renderitems
        /// <summary>
        /// Rneders the items.
        /// </summary>
        /// <param name="items">The <see cref="DataMenuItemCollection"/> to process.</param>
        /// <param name="writer"></param>
        public virtual void Renderitems(DataMenuItemCollection items, HtmlTextWriter writer)
        {
            // A null parent means this is the top-level collection; any other collection belongs
            // to an item whose GroupSettings decide its layout.
            DataMenuItem parentItem = items.Owner as DataMenuItem;
            bool wroteMenuItemHorizontal;

            if (parentItem != null)
            {
                if (parentItem.GroupSettings.Orientation == Orientation.Vertical)
                {
                    this.AddClass(writer, DataMenuRoles.MenuGroupVertical);
                }
                else
                {
                    this.AddClass(writer, DataMenuRoles.MenuGroupHorizontal);
                }
                

                // Child groups start hidden and absolutely positioned, and only the group's class
                // depends on the parent item's orientation.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            }
            else
            {
                if (this._menu.GroupSettings.Orientation == Orientation.Vertical)
                {
                    this.AddClass(writer, DataMenuRoles.MenuGroupVerticalRoot);
                }
                else
                {
                    this.AddClass(writer, DataMenuRoles.MenuGroupHorizontalRoot);
                }
            }

            
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (DataMenuItem item in items)
            {
                // An item is laid out horizontally when its own group is horizontal. A top-level
                // item follows the menu's orientation, and a nested item follows its parent's
                // GroupSettings. A top-level item's default GroupSettings copies the menu's
                // settings with Vertical forced, so the first drop-down under a horizontal menu
                // stacks vertically unless that is changed.
                wroteMenuItemHorizontal = false;

                if (item.Level == 0 && item.Menu.GroupSettings.Orientation == Orientation.Horizontal)
                {
                    wroteMenuItemHorizontal = true;
                }

                if (item.Level > 0 && item.ParentItem.GroupSettings.Orientation == Orientation.Horizontal)
                {
                    wroteMenuItemHorizontal = true;
                }

                // RenderItem calls back into Renderitems for children, so recursion depth equals
                // the menu depth.
                this.RenderItem(item, items, writer, wroteMenuItemHorizontal);
            }
            writer.RenderEndTag();
        }
        #endregion // Renderitems
        #region RenderItem
        /// <summary>
        /// Renders a <see cref="DataMenuItem"/> using the specified <see cref="HtmlTextWriter"/>.
        /// </summary>
        /// <param name="item">The <see cref="DataMenuItem"/>Holds information for item.</param>
        /// <param name="items">A <see cref="DataMenuItemCollection"/> to render.</param>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> with which to render.</param>
        /// <param name="isHorizontal">Is it horizontal</param>
        public virtual void RenderItem(DataMenuItem item, DataMenuItemCollection items, 
            HtmlTextWriter writer, bool isHorizontal)
        {
            // A separator is an empty li that is 1px wide when horizontal and 1px tall when
            // vertical; it returns early and skips link, image and child rendering.
            if (item.IsSeparator)
            {
                if (isHorizontal)
                {
                    this.AddClass(writer, DataMenuRoles.MenuItemHorizontalSeparator);
                    writer.AddStyleAttribute("float", "left");
                    writer.AddStyleAttribute("height", "1px");
                }
                else
                {
                    this.AddClass(writer, DataMenuRoles.MenuItemVerticalSeparator);
                }

                if (isHorizontal)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "1px");
                else
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "1px");

                // The address attribute ties the element to the item's FullAddress, so the element
                // can be matched back to its item.
                this.AddXAttribute(writer, ClientAttributeAddress, item.FullAddress);

                // In the designer, separators are written hidden.
                if (this._menu.RunBot.StyleBot.IsDesignMode == true)
                {
                    // set the CSS attribute
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                }

                writer.RenderBeginTag("LI");
                writer.RenderEndTag();

                return;
            }

            if (!string.IsNullOrEmpty(item.ToolTip))
                item.Attributes.Add("title", item.ToolTip);

            // The item's own attributes, including any title added just above, go onto the li
            // before the role classes are queued.
            item.Attributes.AddAttributes(writer);

            this.AddXAttribute(writer, ClientAttributeAddress, item.FullAddress);

            if (isHorizontal)
            {
                writer.AddStyleAttribute("float", "left");
            }

            // Roles are collected in order. For example, a disabled level-1 item with children in
            // a vertical group gets MenuItemVertical, MenuItemVerticalDisabled and
            // MenuItemVerticalParent. Top-level items test the menu's orientation, which matches
            // isHorizontal for level 0.
            List<DataMenuRoles> roles = new List<DataMenuRoles>();

            if (item.Level == 0)
            {
                if (this._menu.GroupSettings.Orientation == Orientation.Vertical)
                {
                    roles.Add(DataMenuRoles.MenuItemVerticalRoot);

                    if (!item.Enabled)
                        roles.Add(DataMenuRoles.MenuItemVerticalRootDisabled);
                }
                else
                {
                    roles.Add(DataMenuRoles.MenuItemHorizontalRoot);

                    if (!item.Enabled)
                        roles.Add(DataMenuRoles.MenuItemHorizontalRootDisabled);
                }
            }
            else if (isHorizontal)
            {
                roles.Add(DataMenuRoles.MenuItemHorizontal);

                if (!item.Enabled)
                    roles.Add(DataMenuRoles.MenuItemHorizontalDisabled);
            }
            else
            {
                roles.Add(DataMenuRoles.MenuItemVertical);

                if (!item.Enabled)
                    roles.Add(DataMenuRoles.MenuItemVerticalDisabled);
            }

            if (item.HasChildren)
            {
                if (isHorizontal)
                {
                    roles.Add(DataMenuRoles.MenuItemHorizontalParent);
                }
                else
                {
                    roles.Add(DataMenuRoles.MenuItemVerticalParent);
                }
            }

            // Every branch above adds at least one role, which RenderItemClass needs when it trims
            // the trailing space.
            this.RenderItemClass(item, writer, roles.ToArray());

            // From here on, everything is written inside the li, including the nested child ul.
            writer.RenderBeginTag(HtmlTextWriterTag.Li);

            // Added after the li is opened, so it attaches to the next tag begun; in the
            // non-template branch that tag is the anchor.
            if (!this._wroteAccessKey)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, item.Menu.AccessKey);

                this._wroteAccessKey = true;
            }

            // check to see if the item type is a TEMPLATE item
            if (((ITemplatedObject)item).HasTemplate)
            {
                // if it is, add its inner values to the HTML.
                ((ITemplatedObject)item).TemplateContainer.RenderControl(writer);
            }
            else
            {
                // Falls back to ItemSettings' URL. A disabled item, or one with no URL, gets a
                // javascript:void(0) href, so the anchor keeps an href but goes nowhere.
                string navigateUrl = item.ResolvedNavigateUrl;
                if (string.IsNullOrEmpty(navigateUrl))
                    navigateUrl = this._menu.ItemSettings.ResolvedNavigateUrl;

                if ( !string.IsNullOrEmpty(navigateUrl)  && item.Enabled )
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, navigateUrl);
                }
                else
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:void(0)");
                }

                // A tabindex of -1 takes the anchors out of the browser's normal tab order.
                writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");

                string target = item.Target;
                if (string.IsNullOrEmpty(target))
                    target = this._menu.ItemSettings.Target;

                if (!string.IsNullOrEmpty(target))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Target, target);
                }

                // Level 0 items get the root link class, and deeper items get the plain link class
                // for their orientation.
                if (isHorizontal)
                {
                    if (item.Level < 1)
                        this.AddClass(writer, DataMenuRoles.MenuItemHorizontalRootLink);
                    else if (item.Level > 0)
                        this.AddClass(writer, DataMenuRoles.MenuItemHorizontalLink);
                }
                else
                {
                    if (item.Level < 1)
                        this.AddClass(writer, DataMenuRoles.MenuItemVerticalRootLink);
                    else if (item.Level > 0)
                        this.AddClass(writer, DataMenuRoles.MenuItemVerticalLink);
                }

                writer.RenderBeginTag(HtmlTextWriterTag.A);

                // The image falls back to ItemSettings.ImageUrl. Alt text tries ImageToolTip, then
                // ToolTip, then Text; e.g. an item with no ImageToolTip, ToolTip "Help" and Text
                // "?" gets alt "Help".
                string imageUrl = item.ImageUrl;
                string imageToolTip = item.ImageToolTip;

                if (string.IsNullOrEmpty(imageUrl))
                    imageUrl = this._menu.ItemSettings.ImageUrl;

                if (string.IsNullOrEmpty(imageToolTip) && !string.IsNullOrEmpty(item.ToolTip))
                    imageToolTip = item.ToolTip;
                else if (string.IsNullOrEmpty(imageToolTip))
                    imageToolTip = item.Text;

                // When no image URL is found on the item or in ItemSettings, no img is written.
                if (imageUrl.Length > 0)
                {
                    writer.AddAttribute("src", StyleBot.ResolveImageUrl(imageUrl));
                    writer.AddAttribute("alt", imageToolTip);

                    if (isHorizontal)
                        this.AddClass(writer, DataMenuRoles.MenuItemHorizontalIcon);
                    else
                        this.AddClass(writer, DataMenuRoles.MenuItemVerticalIcon);

                    writer.RenderBeginTag("img");
                    writer.RenderEndTag();
                }

                // The tooltip also goes on the text span as a title.
                if (!string.IsNullOrEmpty(item.ToolTip))
                    writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);

                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                // The text is HTML-encoded, so markup in Text is shown as literal characters.
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
                // The first call closes the span and the second closes the anchor; the li stays
                // open for any children.
                writer.RenderEndTag();
                
            }
            
            // Children render inside the still-open li, so each sub-ul is nested in its parent
            // item.
            if (item.HasChildren)
                this.Renderitems(item.Items, writer);
            
            // Closes the li opened above.
            writer.RenderEndTag();
        }
        #endregion // RenderItem

        #region ClassMethods
        #region AddClass Overloads
        #region Method:AddClass(HtmlTextWriter writer, DataMenuRoles role, string classNames)
        /// <summary>
        /// Adds a class attribute for the specified <paramref name="role"/> using the specified <see cref="HtmlTextWriter"/>.  
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> with which to render.</param>
        /// <param name="role">The role to use.</param>
        /// <param name="classNames">Additional class attributes.</param>
        protected void AddClass(HtmlTextWriter writer, DataMenuRoles role, string classNames)
        {
            // The extra names follow a space, so an empty classNames leaves a trailing space, e.g.
            // "role ".
            string roleId = StyleBot.GetStyleClassString((int)role) + " " + classNames;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, roleId);
        }
        #endregion // Method:AddClass(HtmlTextWriter writer, DataMenuRoles role, string classNames)
        #region Method:AddClass(HtmlTextWriter writer, DataMenuRoles[] roles)
        /// <summary>
        /// Adds a class attribute for the roles using the specified <see cref="HtmlTextWriter"/>.  
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> with which to render.</param>
        /// <param name="roles">An array of <see cref="DataMenuRoles"/> used to create the class attribute.</param>
        protected void AddClass(HtmlTextWriter writer, DataMenuRoles[] roles)
        {
            StringBuilder longRoleId = new StringBuilder();
            foreach (DataMenuRoles role in roles)
            {
                longRoleId.Append(StyleBot.GetStyleClassString((int)role));
                longRoleId.Append(" ");
            }
            // Drops the trailing space after the last role; the roles array must not be empty,
            // since Remove(-1, 1) would throw.
            longRoleId.Remove(longRoleId.Length - 1, 1);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, longRoleId.ToString());
        }
        #endregion // Method:AddClass(HtmlTextWriter writer, DataMenuRoles[] roles)
        #region Method:AddClass(HtmlTextWriter writer, DataMenuRoles role)
        /// <summary>
        /// Adds a class attribute for the specified <paramref name="role"/> using the specified <see cref="HtmlTextWriter"/>.  
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> with which to render.</param>
        /// <param name="role">The role to use.</param>
        protected void AddClass(HtmlTextWriter writer, DataMenuRoles role)
        {
            this.AddClass(writer, role, "");
        }
        #endregion // Method:AddClass(HtmlTextWriter writer, DataMenuRoles role)
        #region Method:RenderItemClass(DataMenuItem item, HtmlTextWriter writer, DataMenuRoles[] roles)
        /// <summary>
        /// Applies the appropriate class attributes for the roles using the specified <see cref="HtmlTextWriter"/>.  
        /// </summary>
        /// <param name="item">The <see cref="DataMenuItem"/> being rendered.</param>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> with which to render.</param>
        /// <param name="roles">An array of <see cref="DataMenuRoles"/> used to apply the class attributes to the item.</param>
        protected void RenderItemClass(DataMenuItem item, HtmlTextWriter writer, DataMenuRoles[] roles)
        {
            StringBuilder longRoleId = new StringBuilder();
            foreach (DataMenuRoles role in roles)
            {
                longRoleId.Append(StyleBot.GetStyleClassString((int)role));
                longRoleId.Append(" ");
            }
            longRoleId.Remove(longRoleId.Length - 1, 1);
            
            // The item's CssClass takes precedence, and ItemSettings.CssClass is used only when
            // the item's is empty.
            string itemRole = item.CssClass;
            if (string.IsNullOrEmpty(itemRole))
                itemRole = this._menu.ItemSettings.CssClass;

            if (!string.IsNullOrEmpty(itemRole))
            {
                // The custom class comes after all role classes.
                longRoleId.AppendFormat(" {0}", itemRole);
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Class, longRoleId.ToString());
        }
        #endregion // Method:RenderItemClass(DataMenuItem item, HtmlTextWriter writer, DataMenuRoles[] roles)
        #endregion // AddClass Overloads
        #endregion // ClassMethods
    }
}
