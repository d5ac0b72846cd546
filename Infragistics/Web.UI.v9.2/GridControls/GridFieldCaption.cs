/*
 * Represents one header or footer caption of a grid field and renders it as a Caption node in the
 * grid's XPath-navigable markup. Role selects header or footer styling, CssClassResolved merges
 * the grid-wide and caption classes, and GenerateAttributes fills the index, address, key, class
 * and width attributes when the node is built. Xml and GetTextNode build their nodes on first use
 * and keep them until Reset clears them. Setting Text, and looking up templates or controls, falls
 * through to the matching caption of the same-key entry in Grid.Fields.
 */
using System;
using System.Collections;
using System.ComponentModel;

using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// The FieldCaption class is for managing the header and footer of a field.
    /// </summary>
    public class GridFieldCaption : FieldCaption, IXPathDataNavigableObject
    {
        /// <summary>
        /// Key under which CssClass is stored through GetValue and SetValue.
        /// </summary>
        private const string CSSCLASS = "GFC0";

        /// <summary>
        /// Cached navigable node and its text child, created on first access and cleared by Reset.
        /// </summary>
        private XPathDataNavigable _xml;
        private XPathNavigableText _textNode;

        /// <summary>
        /// Header by default; a footer caption needs Role set to FooterCaption to get footer
        /// styling and footer template fallback.
        /// </summary>
        private WebDataGridRoles _role = WebDataGridRoles.HeaderCaption;

        /// <summary>
        /// Per-instance handler store for PropertyChanged.
        /// </summary>
        private System.ComponentModel.EventHandlerList gridFieldCaptionEvents = new System.ComponentModel.EventHandlerList();

        /// <summary>
        /// Creates a new instance of the GridFieldCaption class.
        /// </summary>
        public GridFieldCaption()
        {
        }


        /// <summary>
        /// Creates a new instance of the GridFieldCaption class for the gven field.
        /// </summary>
        /// <param name="ownerField">The field to which this header or footer belongs.</param>
        public GridFieldCaption(ControlDataField ownerField)
            : base(ownerField)
        {
        }

        /// <summary>
        /// Null when the caption has no owner field or the field belongs to no collection.
        /// </summary>
        private WebDataGrid Grid
        {
            get
            {
                if (OwnerField == null || OwnerField.OwnerCollection == null)
                    return null;
                return OwnerField.OwnerCollection.Grid as WebDataGrid;
            }
        }

        /// <summary>
        /// Gets or sets text to render for the Text property for WebDataGrid client side control when the GridHeaderLayoutBehavior is applied.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;

                // Only for captions of fields in Columns, the same text is written to the Fields
                // entry with the same key. Header or footer is chosen by comparing this caption
                // with the owner's two captions.
                if (Grid != null && Grid.Columns.Contains(OwnerField))
                {
                    ControlDataField field = Grid.Fields.FromKey(OwnerField.Key);
                    if (field != null)
                    {
                        if (this == OwnerField.HeaderCaption)
                            field.HeaderCaption.Text = value;
                        else if (this == OwnerField.FooterCaption)
                            field.FooterCaption.Text = value;
                    }
                }
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public WebDataGridRoles Role
        {
            get { return _role; }
            set { _role = value; }
        }

        /// <summary>
        /// Gets or sets the HTML cascading style sheet (CSS) class value to render for the Caption client side control. Example: "black-header-cell".
        /// </summary>
        [
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string CssClass
        {
            get { return GetValue(CSSCLASS, string.Empty);}
            set
            {
                // Equal values return without calling SetValue.
                if (value == this.CssClass)
                    return;

                SetValue(CSSCLASS, value);
             }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CssClassResolved
        {
            // Joins the grid-level header or footer caption class with this caption's own class,
            // and expects Grid to be non-null. Example: grid class "hc" and CssClass "x" give "hc
            // x"; an empty grid class gives "x"; an empty CssClass gives "hc".
            get
            {
                string classToRender;
                if (this.Role == WebDataGridRoles.HeaderCaption)
                    classToRender = this.Grid.HeaderCaptionCssClass;
                else
                    classToRender = this.Grid.FooterCaptionCssClass;

                if (string.IsNullOrEmpty(classToRender))
                    return this.CssClass;

                if (string.IsNullOrEmpty(this.CssClass))
                    return classToRender;
                else
                    return classToRender + " " + this.CssClass;
            }
        }

        /// <summary>
        /// Besides the base properties, Role and CssClass are copied when the target is also a
        /// GridFieldCaption.
        /// </summary>
        public override void CopyPropertiesTo(FieldCaption caption)
        {
            base.CopyPropertiesTo(caption);

            GridFieldCaption gridCaption = caption as GridFieldCaption;
            if (gridCaption != null)
            {
                gridCaption.Role = this.Role;
                gridCaption.CssClass = this.CssClass;
            }
        }

        /// <summary>
        /// Attribute callback for XPath rendering. index is the field's visible index, or this
        /// caption's Index when that is negative, and adr is always Index. class is the style bot's
        /// class for the role, then the field's hidden class, then any user class.
        /// </summary>
        private void GenerateAttributes(Hashtable attributes)
        {
            GridField gridField = (GridField)this.OwnerField;

            int columnVisibleIndex = this.OwnerField.VisibleIndex;
            if(columnVisibleIndex < 0)
                columnVisibleIndex = this.Index;

            attributes["index"] = columnVisibleIndex.ToString();
            attributes["adr"] = this.Index.ToString();
            attributes["key"] = this.FieldKey;

            string cssClass = gridField.OwnerCollection.Grid.RunBot.StyleBot.GetStyleClassString((int)this.Role, this.CssClassResolved);

            if (!string.IsNullOrEmpty(this.OwnerField.HiddenCssClass))
            {
                if (cssClass.Length > 0)
                    cssClass += " ";

                cssClass += this.OwnerField.HiddenCssClass;
            }

            // The merged class is written back into XmlAttributes, so on a later call it starts
            // with the computed class and is not appended a second time.
            if (this.HasXmlAttributes &&
                this.XmlAttributes["class"] != null)
            {
                // The user's custom class may contain multiple classes.
                if (!((string)this.XmlAttributes["class"]).StartsWith(cssClass))
                {
                    cssClass += " ";
                    cssClass += this.XmlAttributes["class"] as string;
                }
            }

            this.XmlAttributes["class"] = cssClass;

            // The field's own width wins, then the grid's DefaultColumnWidth; when both are empty,
            // style is an empty string. A 100px field width gives "width:100px;".
            string width = string.Empty;
            if (gridField.Width.IsEmpty && !Grid.DefaultColumnWidth.IsEmpty)
                width = string.Format("width:{0};", Grid.DefaultColumnWidth.ToString());
            else if (!gridField.Width.IsEmpty)
                width = string.Format("width:{0};", gridField.Width.ToString());
            attributes["style"] = width;

            // Copied last, so XmlAttributes entries, the merged class included, override index,
            // adr, key and style.
            if (this.HasXmlAttributes)
            {
                foreach (Object key in this.XmlAttributes.Keys)
                    attributes[key] = this.XmlAttributes[key];
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            // Built once from the parent's Xml, with the text node, the parent's first child, the
            // next and previous siblings, and GenerateAttributes as the attribute callback.
            get
            {
                if (this._xml == null)
                {
                    IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;
                    this._xml = new Infragistics.Web.UI.Framework.XPathDataNavigable(parent.Xml);

                    IXPathDataNavigableObject text = this.GetTextNode();
                    IXPathDataNavigableObject child = parent.GetFirstChild() as IXPathDataNavigableObject;
                    IXPathDataNavigableObject sibling = parent.GetNextSibling(this) as IXPathDataNavigableObject;
                    IXPathDataNavigableObject previousSibling = parent.GetPrevSibling(this) as IXPathDataNavigableObject;
                    this._xml.Initialize(this, "Caption", text, child, sibling, previousSibling, new XpathGenerateAttributes(GenerateAttributes));
                }
                return this._xml;
            }
        }

        /// <summary>
        /// Non-empty template output wins, then Text, then "&amp;nbsp;", so the caption never
        /// renders empty; the node is kept until Reset.
        /// </summary>
        protected override IXPathDataNavigableObject GetTextNode()
        {
            if (this._textNode == null)
            {
                string text = null;
                ControlDataField field = this.OwnerField;
                if (field != null && this.HasTemplate)
                {
                    text = BaseGrid.RenderControlToString(this.TemplateContainer);
                    if (string.IsNullOrEmpty(text))
                        text = null;
                }

                if (text == null)
                    text = this.Text;

                if (string.IsNullOrEmpty(text))
                    text = "&nbsp;";

                this._textNode = new XPathNavigableText(((IXPathDataNavigableObject)this).Xml, text);
            }
            return this._textNode;
        }

        /// <summary>
        /// Drops the cached nodes and every XmlAttributes entry, including the class merged by
        /// GenerateAttributes, so the next access rebuilds them all.
        /// </summary>
        void IXPathDataNavigableObject.Reset()
        {
            this._xml = null;
            this._textNode = null;
            this.XmlAttributes.Clear();
        }


        /// <summary>
        /// After the base handling, PropertyChanged subscribers are notified of every property
        /// change.
        /// </summary>
        protected override void OnPropertyChange(string id, object value)
        {
            base.OnPropertyChange(id, value);

            EventHandler handler = (EventHandler)gridFieldCaptionEvents["PropertyChanged"];
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected internal event EventHandler PropertyChanged
        {
            add { gridFieldCaptionEvents.AddHandler("PropertyChanged", value); }
            remove { gridFieldCaptionEvents.RemoveHandler("PropertyChanged", value); }
        }

        public override 
        TemplateContainer TemplateContainer
        {
            // A caption without its own template uses the header or footer template, chosen by
            // Role, of the same-key Fields entry; otherwise it uses the base container.
            get
            {
                if (HasTemplate == false)
                {
                    if (this.Grid != null)
                    {
                        if (this.Grid.Fields != null)
                        {
                            ControlDataField field = this.Grid.Fields.FromKey(this.FieldKey);
                            if (field != null)
                            {
                                if (Role == WebDataGridRoles.HeaderCaption &&
                                    field.HeaderCaption != null &&
                                    field.HeaderCaption.HasTemplate)
                                {
                                    return field.HeaderCaption.TemplateContainer;
                                }
                                else if (Role == WebDataGridRoles.FooterCaption &&
                                    field.FooterCaption != null &&
                                    field.FooterCaption.HasTemplate)
                                {
                                    return field.FooterCaption.TemplateContainer;
                                }
                            }
                        }
                    }
                }
                return base.TemplateContainer;
            }
        }

        /// <summary>
        /// Unlike TemplateContainer, this falls back only to the Fields entry's header template,
        /// whatever the Role.
        /// </summary>
        public override Control FindControl(string id)
        {
            if (HasTemplate == false)
            {
                if (this.Grid != null)
                {
                    if (this.Grid.Fields != null)
                    {
                        ControlDataField field = this.Grid.Fields.FromKey(this.FieldKey);
                        if (field != null)
                        {
                            if (field.HeaderCaption != null &&
                                field.HeaderCaption.HasTemplate)
                            {
                                return field.HeaderCaption.TemplateContainer.FindControl(id);
                            }
                        }
                    }
                }
            }

            return base.FindControl(id);
        }
    }
}
