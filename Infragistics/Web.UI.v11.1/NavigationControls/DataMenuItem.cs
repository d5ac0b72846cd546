/*
 * A WebDataMenu item node built on NavItem. It adds a CSS class, a separator flag, a selection
 * that is kept in step with the menu's SelectedItem, links to its previous and next siblings, a
 * lazily made child collection, lazily made group settings, and cloning. Values live in the
 * ObjectBase slots, keyed by Prop or ClientProp indexes, a client UI flag, or a string ID. Clone
 * copies the properties, starts view-state tracking, sets NavControl again, and clones
 * GroupSettings against the copy's own address. Clone(bool) then adds recursive copies of the
 * children.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// As an INamingContainer, controls created inside the item, such as template content, get IDs
    /// that are unique within it.
    /// </summary>
    public class DataMenuItem : NavItem, INamingContainer
    {
		/// <summary>
		/// String key under which CssClass is stored, apart from the numeric Prop slots.
		/// </summary>
		private const string CssClassID = "DI9";
		/// <summary>
		/// Created on first read of GroupSettings; Clone assigns it through the private setter.
		/// </summary>
		private DataMenuGroupSettings _groupSettings = null;

        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        public DataMenuItem()
            :this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="aText"></param>
        public DataMenuItem(string aText)
            : this(aText, string.Empty, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="aText"></param>
        /// <param name="aNavigateUrl"></param>
        public DataMenuItem(string aText, string aNavigateUrl)
            : this(aText, aNavigateUrl, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="aText"></param>
        /// <param name="aNavigateUrl"></param>
        /// <param name="aTarget"></param>
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget)
            : this(aText, aNavigateUrl, aTarget, string.Empty, string.Empty) { }

        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="aText"></param>
        /// <param name="aNavigateUrl"></param>
        /// <param name="aTarget"></param>
        /// <param name="aImageUrl"></param>
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget, string aImageUrl)
            : this(aText, aNavigateUrl, aTarget, aImageUrl, string.Empty) { }

        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="aText"></param>
        /// <param name="aNavigateUrl"></param>
        /// <param name="aTarget"></param>
        /// <param name="aImageUrl"></param>
        /// <param name="aToolTip"></param>
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget, string aImageUrl, string aToolTip)
        {
            // Every text-based overload passes string.Empty for the arguments it omits and ends
            // here.
            this.Text = aText;
            this.Target = aTarget;

            this.ToolTip = aToolTip;

            this.NavigateUrl = aNavigateUrl;
            this.ImageUrl = aImageUrl;
        }
        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="isSeparator"></param>
        public DataMenuItem(bool isSeparator)
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
            // The chained constructor runs first. With the flag set, Text reports the localized
            // separator label instead of the stored text.
            this.IsSeparator = isSeparator;
        }
        /// <summary>
        /// Creates a new instance of the <see cref="DataMenuItem"/> class.
        /// </summary>
        /// <param name="menu"></param>
        public DataMenuItem(WebDataMenu menu)
        {
            // Skips the text constructor and only attaches the menu, so text, URLs and tooltip
            // stay at their unset defaults.
            this.NavControl = menu;
        }

        #endregion //Constructor

        #region Properties


        #region CssClass

        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IP_CssClass"),
        
        DefaultValue("")]
        public string CssClass
        {
            get { return (string)this.GetValue(CssClassID, string.Empty); }
            set { this.SetValue(CssClassID, value); }
        }
        #endregion //CssClass

        #region ClientLevel

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public int ClientLevel
        {
            // Falls back to the computed Level until a value is stored. An unset item at Level 2
            // reports 2; after ClientLevel is set to 0 it reports 0 whatever its Level is.
            get { return (int)this.GetValue((int)Prop.ClientLevel, this.Level); }
            set { this.SetValue((int)Prop.ClientLevel, value); }
        }
        #endregion //ClientLevel

        #region IsSeparator

        /// <summary>
        /// Gets/sets whether the item is a separator. 
        /// </summary>
        [LocalizedDescription("LD_DM_IP_IsSeparator")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(false)]
        public bool IsSeparator
        {
            // Stored under a ClientProp index rather than a Prop index.
            get { return (bool)this.GetValue((int)ClientProp.IsSeparator, false); }
            set { this.SetValue((int)ClientProp.IsSeparator, value); }
        }
        #endregion //IsSeparator

        #region Selected

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            // Read from the client UI flags rather than from a property slot.
            get { return (bool)this.GetValue(ClientUIFlags.Selected, false, ClientUIFlagType.Boolean); }
            set
            {
                // The flag is written first and the menu is synced only when the item is attached.
                // Selecting makes this item the menu's SelectedItem. Deselecting clears the menu's
                // selection only if this item was the selected one, so deselecting some other item
                // leaves the current selection in place.
                this.SetValue(ClientUIFlags.Selected, value);

                if (this.NavControl != null)
                {
                    if ( value == true )
                        this.Menu.SelectedItem = this;
                    else if (this.Menu.SelectedItem == this)
                        this.Menu.ClearSelectedItem();
                }

            }
        }
        #endregion //Selected

        #region Menu

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WebDataMenu Menu
        {
            // Null when the item is detached or its control is not a WebDataMenu.
            get { return this.NavControl as WebDataMenu; }
        }
        #endregion //Menu

        #region PrevItem

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public DataMenuItem PreviousItem
        {
            get 
            {
                // Siblings come from the parent's Items, or from the menu's top-level Items for a
                // root item. Index 3 returns items[2]; index 0 returns null.
                int index = this.Index;

                DataMenuItemCollection items;

                if (this.ParentItem != null)
                    items = this.ParentItem.Items;
                else
                    items = this.NavControl.Items as DataMenuItemCollection;

                if (index > 0)
                    return items[index - 1];
                else
                    return null;
            }
        }
        #endregion //PrevItem

        #region NextItem

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataMenuItem NextItem
        {
            get
            {
                int index = this.Index;

                DataMenuItemCollection items;

                if (this.ParentItem != null)
                    items = this.ParentItem.Items;
                else
                    items = this.NavControl.Items as DataMenuItemCollection;

                // With four siblings, index 1 returns items[2] and index 3, the last, returns
                // null.
                if (index < items.Count - 1)
                    return items[index + 1];
                else
                    return null;
            }
        }
        #endregion //NextItem

        #region ParentItem

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public new DataMenuItem ParentItem
        {
            // Hides the base member with a typed view. It is null for a root item and for any
            // parent that is not a DataMenuItem.
            get { return base.ParentItem as DataMenuItem; }
        }
        #endregion //ParentItem

        #region Items

        [Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
        PersistenceMode(PersistenceMode.InnerProperty),
        LocalizedDescription("LD_DM_IP_Items")]
        public DataMenuItemCollection Items
        {
            get
            {
                // Only a detached item that has no inner collection yet builds one here. That new
                // collection is wired to this item as its parent, with a null control, because
                // NavControl is null in this branch.
                if (this.NavControl == null && this.InnerItemsInitialized == false)
                {
                    DataMenuItemCollection coll = new DataMenuItemCollection();

                    this.InitializeReferences(coll, this.NavControl, this);

                    this.InnerItems = coll;
                }

                return this.InnerItems as DataMenuItemCollection;
            }
        }
        #endregion //Items

        #endregion //Properties

        #region Methods

		/// <summary>
		/// Removal goes through DataMenuItemCollection.Remove, which first clears the menu's
		/// SelectedItem if it is this item. A root item is removed from the menu's top-level Items.
		/// </summary>
		public void Remove( )
		{
			if ( this.ParentItem != null )
			{
				this.ParentItem.Items.Remove( this );
			}
			else
			{
				( (WebDataMenu)this.ControlMain ).Items.Remove( this );
			}
		}

		/// <summary>
		/// Lets other code in the assembly pass an array of client values to LoadClientProperties.
		/// </summary>
		internal void CallLoadClientProperties( object[] values )
		{
			this.LoadClientProperties( values );
		}

        #region Clone

        public override object Clone()
        {
            // The copy is built attached to the same menu. Properties are then copied, and some of
            // them are assigned more than once.
            DataMenuItem item = new DataMenuItem( this.NavControl as WebDataMenu );

            item.NavControl = this.NavControl;
            item.Value = this.Value;
            item.Text = this.Text;
            item.IsSeparator = this.IsSeparator;
            item.ToolTip = this.ToolTip;
            item.Enabled = this.Enabled;

            item.NavigateUrl = this.NavigateUrl;
            item.Target = this.Target;
            item.CssClass = this.CssClass;

            item.DataItem = this.DataItem;
            item.DataPath = this.DataPath;

            item.Enabled = this.Enabled;
            item.ImageUrl = this.ImageUrl;
            item.ImageToolTip = this.ImageToolTip;
            item.Key = this.Key;
            item.NavigateUrl = this.NavigateUrl;
            // Writes the flag directly instead of going through Selected, so the copy never
            // becomes the menu's SelectedItem.
            item.SetValue(ClientUIFlags.Selected, this.Selected);
            item.Target = this.Target;
            item.TemplateId = this.TemplateId;
            item.Text = this.Text;
            item.ToolTip = this.ToolTip;
            item.Value = this.Value;

            ((IStateManager)item).TrackViewState();

            // needs to be set after we set TrackViewState since that will lock the property
            item.NavControl = this.NavControl;

            // Settings are cloned with the copy's address rather than shared, so the two items can
            // change their group settings independently.
            item.GroupSettings = this.GroupSettings.Clone(item.FullAddress);
            
            return item;
        }

        public virtual DataMenuItem Clone(bool deepClone)
        {
            // Starts from a shallow copy. With deepClone true, each child is copied recursively
            // and appended, and the copy's Owner is set to the new collection after Add. An item
            // with two children that each have one child yields five new items. With deepClone
            // false, or when HasChildren is false, no children are copied.
            DataMenuItem item = (DataMenuItem)this.Clone();

            if (deepClone && this.HasChildren == true)
            {
                foreach (DataMenuItem i in this.Items)
                {
                    DataMenuItem clone = i.Clone(deepClone);

                    item.Items.Add(clone);

                    clone.Owner = item.Items;

                    item.Items.ControlMain = item.ControlMain;
                }
            }

            return item;
        }
        #endregion //Clone Method

        #endregion //Methods

		#region Overridden Properties

		#region FullAddress

		protected internal override string FullAddress
		{
			get
			{
				// Returns the base address unchanged; GroupSettings captures this value when it is
				// first created.
				return base.FullAddress;
			}
		}
		#endregion //FullAddress

		#region GroupSettings
		[ PersistenceMode(PersistenceMode.InnerProperty), 
		TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedCategory( "LC_Behavior" ),
		LocalizedDescription( "LD_DM_P_groupSettings" ) ]
		public DataMenuGroupSettings GroupSettings
		{
			get
			{
				// The settings take the address as it is at first read. A later change to this
				// item's address does not reach settings that already exist.
				if ( _groupSettings == null )
				{
					_groupSettings = new DataMenuGroupSettings(this.FullAddress);
				}
					return _groupSettings;
				
			}
			private set{ _groupSettings = value; }
		}
		#endregion

		#region Text
		[Category("Data"), 
		DefaultValue(""), 
		Bindable(true),  
		NotifyParentProperty(true)]
		public override string Text
		{
			get
			{
				// While IsSeparator is true, the stored text is hidden but kept, and it shows
				// again if the flag is cleared.
				return IsSeparator ? SR.GetString("LD_DM_DMI_Separator_Designer") : (string)GetValue((int)Prop.Text, string.Empty);
			}
			set
			{
				SetValue((int)Prop.Text, value);
			}
		}
		#endregion //Text

		#region EnsureFlags
		protected override void EnsureFlags()
		{
			base.EnsureFlags();

			// Both branches write the current Selected value, so after this call the client flag
			// matches the property whichever way it is set.
			if(this.Selected)
				EnsureFlag(ClientUIFlags.Selected, true);
			else
				EnsureFlag(ClientUIFlags.Selected, false);
		}
		#endregion //EnsureFlags

        #region PropCount

        protected override int PropCount
        {
            get { return (int)ClientProp.TotalCount; }
        }
        #endregion //PropCount
		#endregion //Overridden Properties
    } // end DataMenuItem


}
