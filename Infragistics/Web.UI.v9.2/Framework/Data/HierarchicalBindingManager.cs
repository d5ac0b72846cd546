namespace Infragistics.Web.UI.Framework.Data
{
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.Web.UI.Design;
	using System.ComponentModel;
	using System.Data;
	using Infragistics.Web.UI;
	
	using MODEL=Infragistics.Web.UI.GridControls;

	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using System.Xml.Serialization;

	using Infragistics.Web.UI.NavigationControls;

	/// <summary>
	/// Defines an object capable of managing the binding state for a hierarchical control.
	/// </summary>
	public abstract class HierarchicalBindingManager : DataBindingManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HierarchicalBindingManager"/> class.
		/// </summary>
		/// <param name="control">The control to databind</param>
		public HierarchicalBindingManager( WebControl control ) : base( control )
		{
		}

		/// <summary>
		/// Returns an instance of the NavItemBinding that will be used for the default databindings
		/// applied to the collection.
		/// </summary>
		/// <returns></returns>
		protected virtual Infragistics.Web.UI.NavigationControls.NavItemBinding CreateNavItemBinding()
		{
			return new Web.UI.NavigationControls.NavItemBinding();
		}

		/// <summary>
		/// Returns an instance of a class used to perform the databinding.
		/// </summary>
		/// <param name="control">The control to databind</param>
		/// <param name="dataSource">The data to bind the control to</param>
		/// <param name="type">The type of data source for the specified data</param>
		/// <returns></returns>
		protected override DataBot CreateDataBindingBot(WebControl control, object dataSource, DataSourceType type)
		{
			// discover the type of data we are binding and then get the appropriate databind bot
			switch (type)
			{
				case DataSourceType.IHierarchicalEnumerable:
				case DataSourceType.IHierarchicalDataSource:
				case DataSourceType.INavigateUIData:
					// Checked before the base switch so hierarchical types and DataSet get
					// hierarchy-aware bots; all others fall back to the flat bots.
					return new HierarchicalDataBot(control, dataSource, this);

				case DataSourceType.DataSet:
					return new DataSetDataBot(control, dataSource, this);

				case DataSourceType.IEnumerable:
					// The IEnumerable case wins over the base EnumDataBot, so plain lists are
					// walked as a hierarchy.
					return new EnumHierarchicalDataBot(control, dataSource, (DataBindingManager)this);
			}
			
			return base.CreateDataBindingBot(control, dataSource, type);
		}

		/// <summary>
		/// Called before bindings are to be applied to the control. Derived types can actually
		/// add bindings in this step if something like a section was used to databind to the
		/// collection.
		/// </summary>
		protected override void PopulateDataBindings()
		{
			DataSourceType dsType = this.DataSourceType;
			if (dsType == DataSourceType.INavigateUIData)
			{
				// The default sitemap-style binding is added only when no bindings exist, so user
				// bindings are never mixed with it.
				if (this.DataBindings.Count == 0)
				{
					Infragistics.Web.UI.NavigationControls.NavItemBinding nib = CreateNavItemBinding();
					nib.TextField = "Title";
					nib.ToolTipField = "Description";
					nib.NavigateUrlFields = "Url";
					this.DataBindings.Add(nib);
				}
				return;
			}

			// Every other source type gets one plain binding, so DataBindings is never empty after
			// this step.
			if (this.DataBindings.Count == 0)
			{
				this.DataBindings.Add(CreateNavItemBinding());
			}
		}

		/// <summary>
		/// Returns the default binding to use when this data was bound 
		/// but no explicit binding was set up.
		/// </summary>
		public override DataBinding GetDefaultBinding()
		{
			// see if there is a wildcard binding
			foreach (DataBinding db in this.DataBindings)
			{
				// A binding with depth -1 and no data member applies to every level and is used in
				// place of a created default.
				if (db.Depth == -1 && db.DataMember.Length == 0)
					return db;
			}

			// create our own to reference the ItemsCollection
			NavItemBinding binding = CreateNavItemBinding();

			DataSourceType dsType = this.DataSourceType;
			if (dsType == DataSourceType.INavigateUIData)
			{
				binding.TextField = "Title";
				binding.ToolTipField = "Description";
				binding.NavigateUrlFields = "Url";
			}
			else
				binding.TextField = "#Name";

			return binding;
		}
	}
}
