namespace Infragistics.Web.UI.Framework.Data
{
	#region Using Directives

    using System;
	using System.Collections;
	using System.Data;
	using System.Web.UI;

	#endregion // Using Directives

	/// <summary>
    /// DataView data source adapter.
	/// </summary>
	public class DataViewDataSourceAdapter : DataSourceAdapter
	{
        #region Private Members

        private string _originalRowFilter;

	    #endregion //Private Members

	    #region Constructor

		/// <summary>
        /// Initializes a new instance of the <see cref="DataViewDataSourceAdapter"/> class.
		/// </summary>
        public DataViewDataSourceAdapter()
        {
        }

		/// <summary>
        /// Intializes a new instance of the <see cref="DataViewDataSourceAdapter"/> class.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="source"></param>
        public DataViewDataSourceAdapter( DataSourceObjectView owner, object source )
            : base( owner, source )
        {
        }

        #endregion //Constructor

        #region Public Properties

        #region Source

        /// <summary>
        /// Gets the <see cref="DataView"/> object that is being adapted.
        /// </summary>
        public virtual DataView Source
        {
            get
            {
                return base.Source as DataView;
            }
            set
            {
                base.Source = value;
            }
        }
        #endregion //Source

        #endregion //Public Properties

        #region Methods

		#region Records

		/// <summary>
		/// Initializes the specifed records of the current <see cref="DataSetDataSource "/> instance. 
		/// </summary>
		/// <param name="arguments">Arguments used to create the publisher.</param>
		protected override void CreateRecords( DataSourceSelectArguments arguments )
		{

			if ( this.Records != null && this.Records is PageableRecordsCollection )
				return;

			this.SetRecords( new PageableRecordsCollection( this ) );
		}

		#endregion //Records

		#region Schema

		/// <summary>
		/// Initializes the <see cref="DataSchemaManager"/> instance of the current data source.
		/// </summary>
		protected internal override void InitSchema(DataSourceSelectArguments dsArguments)
		{
			if ( this.Source == null )
				return;

			// Sorting is pushed into the DataView itself, so the view's Sort property is
			// overwritten on every schema initialization.
			this.Source.Sort = dsArguments.SortExpression;

			// if we have a row filter for the whole DSOV, add it to the DataView's filter.
			if ( !string.IsNullOrEmpty( this.OwnerView.OwnerDataSource.RowFilter ) )
			{
				// The previous filter is stored before the owner's filter is ANDed onto it, e.g.
				// "(X>1) AND (Y<2)".
				this._originalRowFilter = this.Source.RowFilter;
				if ( !string.IsNullOrEmpty( this.Source.RowFilter ) )
					this.Source.RowFilter = "(" + this.Source.RowFilter + ") AND (" + this.OwnerView.OwnerDataSource.RowFilter + ")";
				else
					this.Source.RowFilter = this.OwnerView.OwnerDataSource.RowFilter;
			}

            this.InitSchemaFromEnumerable( Source );
        }


		/// <summary>
		/// Removes a filter that was appended as " AND (filter)", then the outer parentheses around
		/// the remainder. Otherwise it strips a bare trailing filter that matches.
		/// </summary>
		public void ClearPartOfRowFilter( string filter )
		{
			// remove what we added above
			string rowFilter = this.Source.RowFilter;
			string fullFilter = " AND (" + filter + ")";
			if ( rowFilter.EndsWith( fullFilter ) )
			{
				rowFilter = rowFilter.Substring( 0, rowFilter.Length - fullFilter.Length );
				// remove any parantheses
				if ( rowFilter.EndsWith( ")" ) && rowFilter.StartsWith( "(" ) )
				{
					rowFilter = rowFilter.Substring( 1, rowFilter.Length - 2 );
				}
			}
			else if ( rowFilter.EndsWith( filter ) )
			{
				rowFilter = rowFilter.Substring( 0, rowFilter.Length - filter.Length );
			}

			this.Source.RowFilter = rowFilter;
		}
		#endregion //Schema
	
		#region InitRecords

		/// <summary>
		/// Initiailziez the <see cref="Records"/> property.
		/// </summary>
		/// <param name="arguments"></param>
		protected override void InitRecords( DataSourceSelectArguments arguments )
		{
			if ( Source == null )
				return;

			CreateRecords( arguments );

			Records.SelectArguments = arguments;
			// Records enumerate the DataView itself, so the view's current Sort and RowFilter
			// apply.
			Records.SetOriginalEnumerator( this.Source.GetEnumerator() );
		}

		#endregion //InitRecords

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
			base.Update( dataItem, keys, values, oldValues, callback );

			if ( this.Source == null )
				return;

			int affectedRecords = 0;

			if ( !this.Source.AllowEdit )
			{
				Exception exception = new NotSupportedException( "Original data source does not support updates." );

				if ( !callback( 0, exception ) )
					throw exception;

				return;
			}
			
			try
			{
				// Key values are passed to Rows.Find in the dictionary's enumeration order, which
				// must match the table's primary key column order.
				object[] keysArray = new object[keys.Keys.Count];
				int index = 0;

				foreach( DictionaryEntry key in keys)
				{
					keysArray[index++] = key.Value;
				}

				DataRow row = Source.Table.Rows.Find( keysArray );
				
				if ( row != null )
				{
					row.BeginEdit( );

					try
					{
						foreach ( DictionaryEntry entry in values )
						{
							// The != compares object references, so boxed values that are equal
							// but distinct still count as changed and are written.
							if ( oldValues.Contains( entry.Key ) && oldValues[ entry.Key ] != entry.Value )
							{
								// update the value
								if( entry.Value == null)
									row[ entry.Key.ToString( ) ] = DBNull.Value;
								else 
									row[ entry.Key.ToString( ) ] = entry.Value;
							}
						}

						// The count rises once per row found. When no row matches, the callback is
						// still called, with a count of 0 and no error.
						affectedRecords++;
					}
					finally
					{
						// The edit is committed on success and cancelled after a failure, so the
						// row never stays in edit mode.
						if ( affectedRecords > 0 )
							row.EndEdit( );
						else
							row.CancelEdit( );
					}
				}
			}
			catch( Exception ex )
			{
				if ( !callback( affectedRecords, ex ) )
					throw ex;

				return;
			}

			callback( affectedRecords, null );
		}

		#endregion //Update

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

			int affectedRecords = 0;

			if ( !this.Source.AllowNew )
			{
				Exception exception = new NotSupportedException( "Original data source does not support inserts." );

				if ( !callback( 0, exception ) )
					throw exception;

				return;
			}

			DataRowView row = null;

			try
			{
				row = this.Source.AddNew( );

				foreach ( DictionaryEntry entry in values )
				{
					// update the value
					row[ entry.Key.ToString( ) ] = entry.Value;
				}

				affectedRecords++;
				// Until EndEdit is called, the new row is not committed to the table.
				row.EndEdit( );
			}
			catch( Exception ex )
			{
				if ( row != null )
					row.CancelEdit( );

				if ( !callback( 0 , ex  ) )
					throw ex;

				return;
			}

			callback( affectedRecords, null );
		}

		#endregion //Insert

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
			int affectedRecords = 0;

			if ( !this.Source.AllowDelete )
			{
				Exception exception = new NotSupportedException( "Original data source does not support deletes." );

				if ( !callback( 0, exception ) )
					throw exception;

				return;
			}

			try
			{
				object[] keysArray = new object[keys.Count];
				int index = 0;

				foreach ( DictionaryEntry key in keys)
				{
					keysArray[index++] = key.Value;
				}

				// The key values are looked up together as one primary key. When no row
				// is found, the resulting exception is passed to the callback, which receives
				// 0.
				this.Source.Table.Rows.Find( keysArray ).Delete( );
				affectedRecords++;
			}
			catch( Exception ex )
			{
				if ( !callback( 0 , ex  ) )
					throw ex;
				
				return;
			}
			callback( affectedRecords, null );
		}
		#endregion //Delete

		#region GetRecordCount
		/// <summary>
		/// Gets the record count.
		/// </summary>
		/// <returns>The record count.</returns>
		public override int  GetRecordCount ( )
		{
			// With a non-null Source, its Count is used, which reflects the current RowFilter.
			if ( this.Source == null && this.Records != null )
				return this.Records.Count;

			if ( this.Source == null )
				return 0;

			return this.Source.Count;
		}
		#endregion //GetRecordCount
		#endregion
		#endregion //Methods
	}
}
