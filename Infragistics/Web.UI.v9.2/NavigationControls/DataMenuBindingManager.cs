namespace Infragistics.Web.UI.NavigationControls
{
	#region Using Directives

	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI.Framework.Data;
    
	#endregion // Using Directives

	#region WebDataMenu_assembly_references
	
	/// <summary>
	/// Container class for all assembly refs.
	/// </summary>
	internal class WebDataMenuAssemblyRef
	{
		// debug files
		internal const string WebDataMenuBehavior = "Infragistics.Web.UI.NavigationControls.WebDataMenu.js.igWebDataMenu.js";
		internal const string DataMenuItemBehavior = "Infragistics.Web.UI.NavigationControls.WebDataMenu.js.igDataMenuItem.js";		

		// release files
		internal const string WebDataMenuBehavior_release = "Infragistics.Web.UI.NavigationControls.WebDataMenu.js_obf.igWebDataMenu.js";
		internal const string DataMenuItemBehavior_release = "Infragistics.Web.UI.NavigationControls.WebDataMenu.js_obf.igDataMenuItem.js";
	}

	#endregion // WebDataMenu_assembly_references

	#region Data Binding Manager
	/// <summary>
	/// Data Binding Provider for WebDataMenu.
	/// </summary>
	public class DataMenuBindingManager : Infragistics.Web.UI.Framework.Data.HierarchicalBindingManager
	{
		#region Private Members

		private WebDataMenu _dataMenu = null;
        #endregion // Private Members

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="control">Parent control</param>
		public DataMenuBindingManager(WebControl control) : base(control)
		{
			this._dataMenu = control as WebDataMenu;
		}
		#endregion // Constructor

        #region CreateNavItemBinding

        /// <summary>
        /// Hooks creation of DataMenuItemBinding.
        /// </summary>
        /// <returns></returns>
        protected override NavItemBinding CreateNavItemBinding()
        {
            return new DataMenuItemBinding();
        }
        #endregion CreateNavItemBinding

        #region DataBindings
        /// <summary>
		/// Returns the data bindings from parent menu.
		/// </summary>
		public override Infragistics.Web.UI.Framework.Data.DataBindingCollection DataBindings
		{
			get
			{
				return this._dataMenu.DataBindings;
			}
		}
		#endregion // DataBindings

        #region DataBind

        /// <summary>
        /// Overrridden. Bind the menu data
        /// </summary>
        /// <param name="dataSource"></param>
        public override void DataBind(object dataSource)
        {
            if (this._dataMenu.Page != null)
			{
				bool b = this._dataMenu.Page.IsPostBack;
			}

            if (this.RootWebObject == null)
            {
                // Binding starts at the menu's root item unless a root was already assigned.
                this.RootWebObject = this._dataMenu.RootItem;
            }

            base.DataBind(dataSource);
        }
        #endregion DataBind

        #region CreateCollection

        /// <summary>
		/// Overridden. Creates data binding collection.
		/// </summary>
		/// <param name="parent">Parent collection</param>
		/// <returns>New data item collection</returns>
		protected internal override IList CreateCollection(IDataObject parent)
		{
			// Items bound at the top level, with no parent or a root parent, go into the menu's
			// own collection. All others go into their parent item's Items collection.
			if (parent == null || parent is RootItem)
			{
				return this._dataMenu.Items;
			}
			else
			{
				DataMenuItem item = parent as DataMenuItem;
				return item.Items;
			}
		}
		#endregion CreateCollection

		#region CreateWebObject

		/// <summary>
		/// Overridden. Creates new item object.
		/// </summary>
		/// <param name="collection">Parent collection</param>
		/// <returns>New data item</returns>
		protected internal override IDataObject CreateWebObject(IList collection)
		{
			DataMenuItemCollection items = collection as DataMenuItemCollection;
			// Items come from the menu's CallCreateItem, so the menu decides which item type is
			// created. The new item is added to its collection before it is bound.
			DataMenuItem item = (DataMenuItem) this._dataMenu.CallCreateItem();
			items.Add(item);
			return item;
		}
		#endregion CreateWebObject

		#region OnItemBound
		/// <summary>
		/// Overridden. Raises the menu's item bound event.
		/// </summary>
		/// <param name="dataObject">Current data item.</param>
		protected internal override void OnItemBound(IDataObject dataObject)
		{
			// The bound item is passed to the menu's ItemBound event. If the object is not a
			// DataMenuItem, the event args carry null.
			this._dataMenu.OnItemBound(new DataMenuItemEventArgs(dataObject as DataMenuItem));
		}
        #endregion // OnItemBound
    }
	#endregion // Data Binding Manager
}
