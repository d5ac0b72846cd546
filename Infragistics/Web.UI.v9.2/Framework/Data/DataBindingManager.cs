namespace Infragistics.Web.UI.Framework.Data
{
	using System;
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.Web.UI.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Configuration.Provider;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.Design.WebControls;
	using MODEL=Infragistics.Web.UI.GridControls;
	using Infragistics.Web.UI;
	
	
	using System.Web;

	/// <summary>
	/// Used to create databindings and set up the initial instances
	/// needed for data-binding.
	/// </summary>
	[
	PersistenceModeAttribute(PersistenceMode.InnerProperty),
	]
	public abstract class DataBindingManager : ObjectBase
	{
		private WebControl					_control;
		
		private object						_dataSource;
		private DataSourceType				_dataSourceType;
		
		private IHierarchicalDataObject		_rootWebObject;

		private bool						_enableAjax = false;


		/// <summary>
		/// Returns the default binding to use when this data was bound 
		/// but no explicit binding was set up.
		/// </summary>
		/// <remarks>
		/// If this returns null, then it is assumed that no databindings
		/// can be supported for this collection.
		/// </remarks>
		public abstract DataBinding GetDefaultBinding();

		/// <summary>
		/// Returns the collection of child item or band items 
		/// for the specifed data item
		/// </summary>
		/// <param name="parent">The data item (object) for which to return the collection</param>
		/// <remarks>
		/// For root items this should return the items that should be visible 
		/// on the root level.
		/// </remarks>
		protected internal abstract IList CreateCollection(IDataObject parent);

		/// <summary>
		/// Returns a data object instance for the specified collection.
		/// </summary>
		/// <param name="collection">The collection for which to return the data item.</param>
		/// <returns>The data item instance</returns>
		/// <remarks>
		/// This method will not be called under normal circumstances as it is immediately
		/// followed by a call to <see cref="CreateCollection"/> but if the collection is not
		/// returned by that method (i.e. is null) then this method will be called to create
		/// the instance and then <see cref="CreateCollection"/> will be called again to the
		/// provided data object.
		/// </remarks>
		protected internal abstract IDataObject CreateWebObject(IList collection);

		/// <summary>
		/// Returns the control that this manager is managing.
		/// </summary>
		protected WebControl Control { get { return _control; } }

		/// <summary>
		/// Returns the data source that the manager is databinding to.
		/// </summary>
		protected object DataSource { get { return _dataSource; } }

		/// <summary>
		/// Returns the data source type of the current data source.
		/// </summary>
		protected DataSourceType DataSourceType { get { return _dataSourceType; } }

		/// <summary>
		/// Returns/sets whether ajax is enabled for this instance.
		/// </summary>
		protected internal bool EnableAjax 
		{ 
			get { return _enableAjax; }
			set { _enableAjax = value; }
		}
		
        #region MaxDataBindDepth

        /// <summary>
        /// -1 means no depth limit.
        /// </summary>
        private int _maxDataBindDepth = -1; // default is infinity

        #endregion //MaxDataBindDepth

        /// <summary>
		/// Initializes a new instance of the <see cref="DataBindingManager"/> class.
		/// </summary>
		/// <param name="control">
		/// The control which this instance is databinding.
		/// </param>
		public DataBindingManager(WebControl control)
		{
			_control = control;
		}

		/// <summary>
		/// Databinds the control to the specified dataSource; creates any
		/// missing directly referenced items that are required.
		/// </summary>
		/// <param name="dataSource">The control's new data source.</param>
		public virtual void DataBind(object dataSource)
		{
			// A null data source is ignored: the previous source, its type and the bound items are
			// all kept.
			if (dataSource == null)
			{
				return;
			}

			_dataSource = dataSource;
			// The type decides which DataBot is created and must be stored before
			// PopulateDataBindings, which reads it.
			_dataSourceType = DataBot.AnalyzeDataSource(_dataSource);

			DataBot databot = CreateDataBindingBot(_control, dataSource, _dataSourceType);

			// Unsupported Data Sources
			if (databot == null)
			{
				// Thrown before any items are cleared, so an unsupported source leaves the old
				// data on the control.
				throw new InvalidOperationException(Web.UI.Misc.SR.GetString("DataBot_UnknownDataSourceType", _control.ID));
			}

			// The control must implement IDataBoundControl; otherwise the next call throws a
			// NullReferenceException.
			IDataBoundControl idc = _control as IDataBoundControl;

			// clear any previously bound data
			idc.ClearDataItems();

			// Bindings are filled in after clearing and before the bot runs, so the bot sees the
			// final binding set.
			PopulateDataBindings();

			databot.DataBind();
		}

		/// <summary>
		/// Returns/Sets the associated root object for the hierarchy.
		/// For controls that are databound this would be the top more
		/// dummy data item object used to hold the data items in the 
		/// top level collection.
		/// </summary>
		protected internal IHierarchicalDataObject RootWebObject
		{
			get { return _rootWebObject; }
			set { _rootWebObject = value; }
		}

		/// <summary>
		/// Returns true if the control is being rendered to a design surface.
		/// </summary>
		protected internal bool DesignMode
		{
			get
			{
				// Treats a missing HttpContext as design time, so code running off a request
				// thread also counts as design mode.
				return System.Web.HttpContext.Current == null;
			}
		}

		/// <summary>
		/// Returns the maximum levels to populate with data. A value of -1 
		/// indicates that the data should be automatically populated to
		/// any level.
		/// </summary>
		/// <value>-1 (maximum depth) by default</value>
		[DefaultValue(-1)]
		public virtual int MaxDataBindDepth
		{
			get 
            { 
                return _maxDataBindDepth; 
            }
            set 
            {
                _maxDataBindDepth = value; 
            }

		}

		/// <summary>
		/// Returns an instance of a class used to perform the databinding.
		/// </summary>
		/// <param name="control">The control to databind</param>
		/// <param name="dataSource">The data to bind the control to</param>
		/// <param name="type">The type of data source for the specified data</param>
		/// <returns></returns>
		protected virtual DataBot CreateDataBindingBot(WebControl control, object dataSource, DataSourceType type)
		{
			// discover the type of data we are binding and then get the appropriate databind bot
			if (type == DataSourceType.DataSourceObject)
			{
				// Each source type gets its own bot; a DataSet binds as the IListSource it is, and
				// types not listed fall to null and make DataBind throw.
				return new DSDataBot(control, dataSource, this);
			}
			else if (type == DataSourceType.IListSource || type == DataSourceType.DataSet)
			{
				return new FlatDataBot(control, dataSource, this);
			}
			else if (type == DataSourceType.IEnumerable)
			{
				return new EnumDataBot(control, dataSource as IEnumerable, this);
			}
			else if (type == DataSourceType.IHierarchicalEnumerable
				|| type == DataSourceType.IHierarchicalDataSource
				|| type == DataSourceType.INavigateUIData
				)
			{
				return new HierarchicalDataBot(control, dataSource, this);
			}
			
			return null;
		}

		/// <summary>
		/// Called before bindings are to be applied to the control. Derived types can actually
		/// add bindings in this step if something like a section was used to databind to the
		/// collection.
		/// </summary>
		protected virtual void PopulateDataBindings() { }

		/// <summary>
		/// Returns the collection of DataBindings that represent the setup between the source data
		/// and the individual items supported by the control.
		/// </summary>
		public virtual DataBindingCollection DataBindings
		{
			get { return null; }
		}

        protected internal System.Web.UI.DataSourceSelectArguments CreateDataSourceSelectArguments()
        {
            // Same IDataBoundControl requirement as in DataBind.
            IDataBoundControl idc = _control as IDataBoundControl;
            System.Web.UI.DataSourceSelectArguments args = idc.CreateDataSourceSelectArguments();
            return args;
        }

		/// <summary>
		/// Allows the control manager to return its own root IDataObject.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// <p class="body">
		/// You may need to override this method when you have an explicit ITableItem class 
		/// that represents the top level items e.g. the root layout item. If this method
		/// returns null then the data bot will create a data object for the control.
		/// </p>
		/// </remarks>
		protected internal virtual IDataObject CreateRootObject()
		{
			return null;
		}

		/// <summary>
		/// Called when an item has been databound to a particular data item
		/// </summary>
		/// <param name="dataObject">The data item (or its representative IDataObject)</param>
		protected internal virtual void OnItemBound(IDataObject dataObject)
		{ 
		}

	}
}
