namespace Infragistics.Web.UI.Framework.Data
{
	#region Using Directives
    
    using System;
    using System.Data;
    using System.Collections;
    using System.Reflection;
    using System.Web.UI;

	#endregion //Using Directives

	/// <summary>
    /// <see cref="IDataReader"/> based data source adapter.
	/// </summary>
	public class DataReaderDataSourceAdapter : DataSourceAdapter
	{
        #region Nested Data Structures

        #region DataReaderEnumerator

        /// <summary>
        /// Turns a forward-only reader into a replayable enumerator by caching each row read as an
        /// object array. Reset replays from that cache instead of re-reading.
        /// </summary>
        private class DataReaderEnumerator : IEnumerator
        {
            #region Members

            private DataTable _schemaTable;
            private IDataReader _reader;
            private ArrayList _list = new ArrayList();
            private int _current = -1;
			#endregion //Members

			#region Constructor

			public DataReaderEnumerator( IDataReader reader )
			{
				this._reader = reader;
				this._schemaTable = reader.GetSchemaTable();
			}

			#endregion //Constructor

			#region Public Properties

			#region Reader

			private IDataReader Reader
            {
                get{ return _reader; }
            }
            #endregion // Reader

            #endregion

            #region Methods

			#region Current

			public object Current
            {
                get
                {
                    // Before the first MoveNext there is no current row, so null is returned.
                    if ( _current == -1 )
                        return null;

                    // Rows are read from the reader lazily, only until the requested index is
                    // cached.
                    while ( this._list.Count <= this._current )
                    {
                        if ( this.Reader.Read() == false )
                        {
                            return null;
                        }

                        // The array size is the number of rows in the schema table, which is the
                        // number of columns in the result.
                        object[] values = new object[this._schemaTable.Rows.Count];
                        this.Reader.GetValues( values );
                        this._list.Add( values );
                    }

                    return this._list[ this._current ];
                }
            }
			#endregion //Current

			#region MoveNext

			/// <summary>
			/// Moves the enumerator to the next element of the collection.
			/// </summary>
			/// <returns><b>true</b> if the enumerator was successfully advanced to the next element; <b>false</b> if the enumerator has passed the end of the collection.</returns>
			public bool MoveNext()
            {
                _current++;
                // A null Current marks the end of the data, because every cached row is a non-null
                // array.
                return Current != null;
            }
            #endregion

            #region Reset

            public void Reset()
            {
                _current = -1;	
            }

			#endregion //Reset

            #endregion
        }

	    #endregion //DataReaderEnumerator

	    #endregion //Nested Data Structures

	    #region Private Members

        private DataTable _schemaTable;
        private DataReaderEnumerator _dataReaderEnumerator;

	    #endregion //Private Members

	    #region Constructor

		/// <summary>
        /// Initializes a new instance of the <see cref="DataReaderDataSourceAdapter"/> class.
		/// </summary>
        public DataReaderDataSourceAdapter()
        {
        }

		/// <summary>
        /// Initializes a new instance of the <see cref="DataReaderDataSourceAdapter"/> class.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="source"></param>
        public DataReaderDataSourceAdapter( DataSourceObjectView owner, object source )
            : base( owner, source )
        {
        }

        #endregion //Constructor

        #region Public Properties

        #region Source

        /// <summary>
        /// Gets the <see cref="IDataReader"/> object that is being adapted.
        /// </summary>
        public virtual IDataReader Source
        {
            get
            {
                return base.Source as IDataReader;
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
        /// Initializes the specifed records of the current <see cref="DataReaderDataSourceAdapter"/> instance. 
		/// </summary>
		/// <param name="arguments">Arguments used to create the publisher.</param>
		protected override void CreateRecords(DataSourceSelectArguments arguments)
		{
			if ( this.Records != null && this.Records is SortableRecordsCollection )
				return;

			this.SetRecords( new SortableRecordsCollection( this, arguments.SortExpression ) );
		}

		#endregion //Records

		#region Schema

		/// <summary>
        /// Initializes the <see cref="DataSchemaManager"/> instance of the current <see cref="DataReaderDataSourceAdapter"/> instance.
		/// </summary>
		protected internal override void InitSchema(DataSourceSelectArguments dsArguments)
		{
			if ( this.Source == null )
				return;

			this._schemaTable = this.Source.GetSchemaTable( );
			this.Schema.Init( _schemaTable );
			// The schema is cleared after Init, so only the fields added below remain.
			this.Schema.Clear();

			foreach ( DataRow row in this._schemaTable.Rows )
			{
				// Columns whose type is a list are skipped and never become schema fields.
				if ( ! ( typeof(IList).IsAssignableFrom( (Type)row[ "DataType" ] ) ) )
					this.Schema.Add( new DataField( ( string )row[ "ColumnName" ], ( Type )row[ "DataType" ], row, ( ( System.Web.UI.IStateManager )( this ) ).IsTrackingViewState ) );
			}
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
			// One enumerator is shared across calls, so records can be enumerated again after the
			// reader has been consumed.
			Records.SetOriginalEnumerator ( ReaderEnumerator );
		}

		#endregion //InitRecords

		#region ReaderEnumerator

		/// <summary>
		/// Gets the DataReaderEnumerator
		/// </summary>
		private DataReaderEnumerator ReaderEnumerator
		{
			get
			{
				if ( _dataReaderEnumerator == null )
				{
					_dataReaderEnumerator = new DataReaderEnumerator( this.Source );
				}

				return _dataReaderEnumerator;
			}
		}

		#endregion // ReaderEnumerator

		#region GetRecordCount
		/// <summary>
		/// Gets the record count.
		/// </summary>
		public override int GetRecordCount()
		{
			// The total is unknown until records exist, so -1 is returned until then.
			if ( this.Records != null )
				return this.Records.Count;

			return -1;
		}


		#endregion GetRecordCount

		#region DataBoundControl Members

		#region Value

		/// <summary>
		/// Gets the value from a specified field of a specified record.
		/// </summary>
		/// <param name="record"></param>
		/// <param name="fieldName">The name of the field.</param>
		/// <returns></returns>
		public override object GetValue( DataRecord record, string fieldName )
		{
			if ( record.DataItem == null )
				return null;

			int index = 0;
			// The field's position is its index among the schema rows, matching the order of the
			// cached value arrays. An unknown name gives null.
			foreach ( DataRow row in this._schemaTable.Rows )
			{
				if ( fieldName == ( ( string )row[ "ColumnName" ] ) )
					return ( ( object[] )( record.DataItem ) )[ index ];

				index++;
			}

			return null;
		}

		/// <summary>
		/// Sets the value for a specified field in the specified record.
		/// </summary>
		/// <param name="record"></param>
		/// <param name="fieldName">The name of the field to set the value for.</param>
		/// <param name="value">The value to set.</param>
		public override void SetValue( DataRecord record, string fieldName, object value )
		{
			throw new NotSupportedException("The Data Reader does not support updating record values.");
		}

		#endregion Value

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
			throw new NotSupportedException( "The Data Reader does not support updating records." );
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
			throw new NotSupportedException( "The Data Reader does not support inserting records." );
		}
		#endregion //Insert

		#region Delete
		/// <summary>
		/// Deletes the underlying data.
		/// </summary>
		/// <param name="keys">The primary key of the item to be deleted.</param>
		/// <param name="oldValues">For concurrency, the original values.</param>
		/// <param name="callback">A <see cref="DataSourceViewOperationCallback"/> object.</param>
		public override void Delete(System.Collections.IDictionary keys, System.Collections.IDictionary oldValues, DataSourceViewOperationCallback callback )
		{
			throw new NotSupportedException( "The Data Reader does not support deleting records." );
		}
		#endregion //Delete

		#endregion //DataBoundControl Members

		#endregion //Methods
	}
}
