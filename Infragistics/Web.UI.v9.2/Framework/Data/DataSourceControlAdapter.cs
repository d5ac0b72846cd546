namespace Infragistics.Web.UI.Framework.Data
{
	#region Using Directives

    using System;
    using System.Web.UI;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;

	#endregion //Using Directives

	/// <summary>
    /// DataSource control based adapter base class.
	/// </summary>
	public class DataSourceControlAdapter : DataSourceAdapter
	{
        #region Private Members

        private IEnumerable _data;
        private DataSourceView _dsView;
		private DataSourceSelectArguments dsArguments = new DataSourceSelectArguments();

        #endregion //Private Members

		#region Constructor

		public DataSourceControlAdapter()
        {
        }

        public DataSourceControlAdapter(DataSourceObjectView owner, object source)
			: base(owner, source)
        {
        }

        #endregion //Constructor

        #region Public Properties

        #region Source

        /// <summary>
        /// Gets the <see cref="IDataSource"/> object that is being adapted.
        /// </summary>
        public virtual IDataSource Source
        {
            get
            {
                return base.Source as IDataSource;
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
        protected virtual IEnumerable Data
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

        #region DataSourceView

        /// <summary>
        /// Gets the <see cref="DataSourceView"/> object that can be used to obtain data.
        /// </summary>
        protected virtual DataSourceView DataSourceView
        {
            get
            {
                if ( this.Source == null )
                {
                    return null;
                }

                // The view is resolved once from the owner's DataMember and then cached, so a
                // later change to DataMember or to the source is not picked up by this adapter.
                if ( _dsView == null )
                {
					string dataMember = this.OwnerView.OwnerDataSource.DataMember;
					_dsView = this.Source.GetView( dataMember );
				}

                return _dsView;
            }
        }
        #endregion //DataSourceView



	    #endregion //Public Properties

        #region Methods

		/// <summary>
		/// Copies the <see cref="DataSourceSelectArguments"/> object data.
		/// </summary>
		/// <param name="dest"></param>
		/// <param name="source"></param>
		public static void CopySelectArguments( DataSourceSelectArguments dest, DataSourceSelectArguments source )
		{
			dest.MaximumRows = source.MaximumRows;
			dest.RetrieveTotalRowCount = source.RetrieveTotalRowCount;
			dest.SortExpression = source.SortExpression;
			dest.StartRowIndex = source.StartRowIndex;
			dest.TotalRowCount = source.TotalRowCount;
		}

        /// <summary>
        /// Sets the select arguments to default values before the actual select call.
        /// </summary>
		/// <param name="arguments">Arguments used in the original select call.</param>
		/// <param name="dataSourceView">A <see cref="DataSourceView"/> instance to tweak the arguments for.</param>
		protected virtual void AdjustSelectArguments( DataSourceSelectArguments arguments, DataSourceView dataSourceView )
        {
			arguments.RetrieveTotalRowCount = dataSourceView.CanRetrieveTotalRowCount;
		}

        /// <summary>
        /// Sets the select arguments to intended values after the data source view select call.
        /// </summary>
		/// <param name="arguments">Arguments used in the original select call.</param>
		/// <param name="dataSourceView">A <see cref="DataSourceView"/> instance to tweak the arguments for.</param>
		protected virtual void CleanupSelectArguments( DataSourceSelectArguments arguments, DataSourceView dataSourceView )
        {
        }

        /// <summary>
        /// Initializes the schema info for the dataset.
        /// </summary>
        /// <param name="arguments">These argumnets must be already set.</param>
		protected internal override void InitSchema( DataSourceSelectArguments arguments )
        {
			// The caller's arguments are copied into a private instance before they are adjusted,
			// so the adjustments below and the row count written back by the select never alter
			// the caller's object.
			CopySelectArguments( dsArguments, arguments );

			if ( this.Source == null )
                return;

            // set arguments
			DataSourceView dsView = this.DataSourceView;
			// Must run before Select: the view reads RetrieveTotalRowCount and the paging values
			// when it executes.
			AdjustSelectArguments( dsArguments, dsView );

			// The callback may run synchronously; Data and the record count are set inside it, so
			// the Data check below depends on it having run.
			dsView.Select( dsArguments, new DataSourceViewSelectCallback( this.OnDataSourceViewSelectCallback ) );

			// now update the arguments with the one intended
			CleanupSelectArguments( dsArguments, dsView );

			if ( this.Data == null )
				return;

			this.InitSchemaFromEnumerable( this.Data );
        }

		/// <summary>
		/// Stores the selected data and derives the record count. Order of preference: the count
		/// reported by the view, then a full enumeration, then a DataView count after filtering,
		/// then ICollection.Count.
		/// </summary>
		private void OnDataSourceViewSelectCallback( IEnumerable data )
		{
			this.Data = data;

			if ( this.dsArguments.RetrieveTotalRowCount )
			{
				// A negative TotalRowCount means the view did not fill it in, so the rows are
				// counted by walking the enumerable; for example, five rows give a count of 5.
				if ( this.dsArguments.TotalRowCount >= 0 )
				{
					this.InitRecordCount( this.dsArguments.TotalRowCount );
				}
				else
				{
					int count = 0;
					IEnumerator enumerator = data.GetEnumerator();
					while ( enumerator.MoveNext() )
						count++;

					this.InitRecordCount( count );
				}

				return;
			}

			if ( data is DataView )
			{
				DataView dataView = data as DataView;
				// For a DataView the row filter is applied to the view itself, so Count reflects
				// only the matching rows.
				dataView.RowFilter = this.RowFilter;
				this.InitRecordCount( dataView.Count );
				return;
			}

			if ( data is ICollection )
			{
				this.InitRecordCount( ( ( ICollection )data ).Count );
			}

		}

        /// <summary>
        /// The records are created.
        /// </summary>
        /// <remarks>
        /// <para class="note"><b>Note: </b>This method is an implementation of the <b>Template Method</b> design pattern.</para>
        /// </remarks>
        /// <param name="arguments"><see cref="DataSourceSelectArguments"/> instance used for the data filtering.</param>
        protected override void CreateRecords( DataSourceSelectArguments arguments )
        {
			// A row filter on data that is not a DataView is applied in memory by a
			// FilterableRecordsCollection; a DataView filters through its own RowFilter instead.
			if ( this.RowFilter.Length > 0 && !( this.Data is DataView ) )
			{
				if ( this.Records != null && this.Records is Infragistics.Web.UI.Framework.Data.FilterableRecordsCollection )
					return;

				this.SetRecords( new FilterableRecordsCollection( this ) );
				return;
			}
			if ( this.Records != null && this.Records.GetType() == typeof( DataRecordCollection ) )
                return;

            // Reached when no plain records collection exists yet; a filterable one left from an
            // earlier filtered select is replaced.
            this.SetRecords( new DataRecordCollection( this ) );
        }

        /// <summary>
        /// Inits the record collections.
        /// </summary>
        /// <param name="arguments"><see cref="DataSourceSelectArguments"/> instance used for the data filtering.</param>
        protected override void InitRecords( DataSourceSelectArguments arguments )
        {
            // No data means the select callback never ran or returned nothing, so no records are
            // created.
            if ( this.Data == null )
                return;

            this.CreateRecords( arguments );

			// Records is set by CreateRecords just above, so it is non-null here.
			this.Records.SelectArguments = arguments;
            this.Records.SetOriginalEnumerator( this.Data.GetEnumerator() );
        }
        #endregion //Methods

		#region DataBoundControl Members

		#region Update

		/// <summary>
		/// Updates the underlying data source without refreshing the data source view.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The source data source must implement the <see cref="IDataSource"/> interface.
		/// </para>
		/// <para class="body">
		/// Changes to the underlying data are made using its <see cref="DataSourceView"/>.
		/// </para>
		/// </remarks>
		/// <param name="dataItem">The target data item.</param>
		/// <param name="keys">The keys. </param>
		/// <param name="values">The new values.</param>
		/// <param name="oldValues">The original values.</param>
		/// <param name="callback">A <see cref="DataSourceViewOperationCallback"/> object. </param>
		public override void Update( object dataItem, IDictionary keys, IDictionary values, IDictionary oldValues, DataSourceViewOperationCallback callback )
		{
			// The base call runs first, and its effect applies even when Source is null and the
			// method returns early.
			base.Update( dataItem, keys, values, oldValues, callback );
			if ( this.Source == null )
				return;
			
			DataSourceView dsView = this.DataSourceView;

			if ( !dsView.CanUpdate )
			{
				Exception exception = new Exception( "Original data source does not support updates." );

				// The callback decides whether the error was handled; returning false makes it
				// propagate as an exception.
				if ( !callback( 0, exception ) )
					throw exception;

				return;
			}

			// wrap the callback, so that it doesn't refresh the data
			dsView.Update( keys, values, oldValues, new DataSourceViewOperationCallback( delegate( int affectedRecords, Exception exception )
					{
						if ( exception == null )
						{
							PropertyDescriptorCollection properties = TypeDescriptor.GetProperties( dataItem );

							foreach ( string fieldName in values.Keys )
							{
								object newValue  = values[fieldName];
								object oldValue = oldValues[fieldName];

								// Only fields whose value actually changed are written back; a
								// null new value is stored as DBNull.
								if ( !object.Equals( newValue, oldValue ) )
								{
									if( newValue == null )
										properties[fieldName].SetValue( dataItem, DBNull.Value);
									else 
										properties[fieldName].SetValue( dataItem, newValue);
								}
							}
						}

						return callback( affectedRecords, exception );
		} ) );
		}

		#endregion //Update

		#region Delete
		/// <summary>
		/// Deletes the underlying data.
		/// </summary>
		/// <param name="keys">The primary key of the item to be deleted.</param>
		/// <param name="oldValues">For concurrency, the original values.</param>
		/// <param name="callback">A <see cref="DataSourceViewOperationCallback"/> object.</param>
		public override void Delete( System.Collections.IDictionary keys, System.Collections.IDictionary oldValues, DataSourceViewOperationCallback callback )
		{
			base.Delete( keys, oldValues, callback );

			if ( this.Source == null )
				return;

			DataSourceView dsView = this.DataSourceView;

			if ( !dsView.CanDelete )
			{
				Exception exception = new Exception( "Original data source does not support deletes." );

				if ( !callback( 0, exception ) )
					throw exception;

				return;
			}

			dsView.Delete( keys, oldValues, callback );
		}
		#endregion //Delete

		#region Insert
		/// <summary>
		/// Inserts records in the underlying data.
		/// </summary>
		/// <param name="values">A <see cref="IDictionary"/> with the new record values.</param>
		/// <param name="callback">A <see cref="DataSourceViewOperationCallback"/> object.</param>
		public override void Insert( IDictionary values, DataSourceViewOperationCallback callback )
		{
			base.Insert( values, callback );

			if ( this.Source == null )
				return;

			DataSourceView dsView = this.DataSourceView;

			if ( !dsView.CanInsert )
			{
				Exception exception = new Exception( "Original data source does not support inserts." );

				if ( !callback( 0, exception ) )
					throw exception;

				return;
			}

			// After inserting, the records are given a fresh enumerator so the new row is visible
			// without a new select.
			dsView.Insert( values, callback );

			if ( this.Data != null )
				this.Records.SetOriginalEnumerator( this.Data.GetEnumerator() );
		}

		#endregion //Insert

		#endregion
	}
}
