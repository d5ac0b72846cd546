namespace Infragistics.Web.UI.Framework.Data
{
    #region Using Directives
    

    using System;		
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Collections;

	#endregion // Using Directives

	/// <summary>
	/// A DataSource adapter for <see cref="HierarchicalDataSource"/>.
	/// </summary>
	internal class HierarchicalDataSourceAdapter : DataSourceAdapter
	{
        #region Private Members

        private IHierarchicalEnumerable _data;
        private object _source;
		private DataSourceSelectArguments dsArguments = new DataSourceSelectArguments();

	    #endregion //Private Members

	    #region Constructor

		public HierarchicalDataSourceAdapter()
        {
        }

        public HierarchicalDataSourceAdapter(DataSourceObjectView owner, object source)
			: base(owner, source)
        {
			this._source = source;
        }


        #endregion //Constructor

        #region Public Properties

        #region Source

        /// <summary>
        /// Gets the <see cref="IDataSource"/> object that is being adapted.
        /// </summary>
        public virtual IHierarchicalDataSource Source
        {
            get
            {
                return base.Source as IHierarchicalDataSource;
            }
            set
            {
                base.Source = value;
            }
        }
        #endregion //Source

        #region Data
        /// <summary>
	    /// Gets the cached data.
	    /// </summary>
        protected virtual IHierarchicalEnumerable Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        #endregion //Data

		#endregion //Public Properties

		#region Methods

		/// <summary>
        /// Initializes the schema info for the dataset.
		/// </summary>
		protected internal override void InitSchema( DataSourceSelectArguments arguments )
		{ 
			if ( this.Source == null )
				return;

			// The view is taken from Source and cast to XmlDataSourceView, so
			// any other hierarchical source yields a null view and is skipped here.
			IDataSource ds = this.Source as IDataSource;
			XmlDataSourceView dsView = ds == null ? null : ds.GetView( string.Empty ) as XmlDataSourceView;
			if ( dsView == null )
				return;

			this.InitSchemaFromEnumerable( dsView.Select( DataSourceSelectArguments.Empty ) );
		}

        /// <summary>
        /// Initializes the schema from the specified enumerable instance.
        /// </summary>
        /// <param name="enumerable"></param>
        protected override void InitSchemaFromEnumerable( IEnumerable enumerable )
        {
            IEnumerator enumerator = enumerable.GetEnumerator();

			while ( enumerator.MoveNext( ) )
                Convert.ToString( DataBinder.Eval( enumerator.Current, "Name" ) );

            return;
        }

        /// <summary>
        /// Initializes the schema from the specified hierarchical enumerable object.
        /// </summary>
        /// <param name="enumerable"></param>
		protected virtual void InitSchemaFromEnumeratorRecursive( IHierarchicalEnumerable enumerable, int depth )
		{
			// Adds one field per depth level, taken from the first item and its first child chain,
			// on the assumption that siblings share the same shape.
			IEnumerator enumerator = enumerable.GetEnumerator( );
			
			// Only iterate over first element, since all elements in the enumerator should have same format of fields.
			// Iterating over the elements of HierarchicalEnumeratorProxy will trigger the session initialization, 
			// so this safeguards this.
			if ( enumerator.MoveNext() )
			{
				IHierarchyData hd = enumerable.GetHierarchyData( enumerator.Current );
				this.Schema.Add( new DataField( hd.Type, hd.Item.GetType( ), hd.Item, ( ( System.Web.UI.IStateManager )( this ) ).IsTrackingViewState ));

				if ( hd.HasChildren == true )
				{
					IHierarchicalEnumerable children = hd.GetChildren();
					if ( children != null )
						InitSchemaFromEnumeratorRecursive( children, depth + 1 );
				}
			}
		}

        /// <summary>
        /// The records are created.
        /// </summary>
        /// <param name="arguments"></param>
        protected override void CreateRecords(DataSourceSelectArguments arguments )
        {
            if ( this.RowFilter.Length > 0 )
			{
				if ( this.Records != null && this.Records is Infragistics.Web.UI.Framework.Data.FilterableRecordsCollection )
					return;

				this.SetRecords( new FilterableRecordsCollection( this ) );
				return;
			}
			if ( this.Records != null && this.Records.GetType() == typeof( DataRecordCollection ) )
                return;

            this.SetRecords( new DataRecordCollection( this ) );

        }

        
        /// <summary>
        /// Init the records collection.
        /// </summary>
        /// <param name="arguments"></param>
        protected override void InitRecords( DataSourceSelectArguments arguments )
        {

            // Data is only read here and never assigned in this class, so records exist only if a
            // subclass sets it.
            if ( this.Data == null )
                return;

            this.CreateRecords( arguments );

			this.Records.SelectArguments = arguments;
            this.Records.SetOriginalEnumerator( this.Data.GetEnumerator() );

        }

		#endregion //Methods
	}
}
