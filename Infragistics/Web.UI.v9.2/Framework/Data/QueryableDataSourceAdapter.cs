namespace Infragistics.Web.UI.Framework.Data
{
	#region Using Directives

    using System;
    using System.Linq;
    using System.Web.UI;

	#endregion //Using Directives

	/// <summary>
    /// QueryableDataSourceAdapter data source control based adapter.
	/// </summary>
    public class QueryableDataSourceAdapter : EnumerableDataSourceAdapter
	{
		private int _recordCount = -1;
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
		public QueryableDataSourceAdapter()
		{
		}

        /// <summary>
        /// Constructor with params
        /// </summary>
        /// <param name="owner">The owner of the data source adapter.</param>
        /// <param name="source">The source of the data source adapter.</param>
		public QueryableDataSourceAdapter( DataSourceObjectView owner, object source )
			: base( owner, source )
		{
		}

		#endregion //Constructor

		#region Public Properties

		/// <summary>
		/// Gets the <see cref="IQueryable"/> object that is being adapted.
		/// </summary>
        public IQueryable Source
		{
            get
            {
                return base.Source as IQueryable;
			}
		}

		#endregion //Public Properties
		
		#region Methods

		#region InitRecords

		/// <summary>
		/// Initiailziez the <see cref="Records"/> property.
		/// </summary>
		/// <param name="arguments">Arguments used to create the publisher.</param>
		protected override void InitRecords(DataSourceSelectArguments arguments)
		{
			if ( Source == null )
				return;

            IQueryable queryable = Source;

            //Handle the sorting.
            string sorting = arguments.SortExpression;
            if (!String.IsNullOrEmpty(sorting))
            {
                // SortExpression uses Dynamic LINQ syntax, for example "Name desc".
                queryable = DynamicQueryable.OrderBy(queryable, sorting);
            }

            // Paging applies only when MaximumRows is positive, e.g. start 20 and maximum 10
            // returns rows 20 through 29.
            if (arguments.MaximumRows > 0 && arguments.StartRowIndex >= 0)
            {
                queryable = DynamicQueryable.Skip(queryable, arguments.StartRowIndex);
                queryable = DynamicQueryable.Take(queryable, arguments.MaximumRows);
            }

			this.SetRecords( new DataRecordCollection( this ) );
			Records.SelectArguments = arguments;
			Records.SetOriginalEnumerator( queryable.GetEnumerator() );
		}

		#endregion //InitRecords

		#region GetRecordCount
		/// <summary>
		/// Gets the record count.
		/// </summary>
		/// <returns>The record count.</returns>
		public override int GetRecordCount()
		{
			if (this._recordCount == -1)
			{
			    // The count is taken over the unsorted, unpaged source and cached. -1 marks a
			    // count that has not been computed yet.
			    this._recordCount = DynamicQueryable.Count(Source);
			}
            
            return this._recordCount;
        }

		#endregion //GetRecordCount
		#endregion //Methods
	}
}
