namespace Infragistics.Web.UI.Framework.Data
{
    #region Using Directives

    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    #endregion //Using Directives

	/// <summary>
    /// ObjectDataSource adapter.
	/// </summary>
    public class ObjectDataSourceAdapter : DataSourceControlAdapter
	{
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectDataSourceAdapter"/> class.
        /// </summary>
        public ObjectDataSourceAdapter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectDataSourceAdapter"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="source">The source.</param>
        public ObjectDataSourceAdapter( DataSourceObjectView owner, object source ) : base( owner, source )
        {
        }

        

        #endregion //Constructor

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="ObjectDataSource"/> object that is being adapted.
        /// </summary>
        /// <value>The <see cref="ObjectDataSource"/> object that is being adapted.</value>
        public new ObjectDataSource Source
        {
            // Returns null when the adapted source is not an ObjectDataSource; the parameter
            // properties below then fail on null.
            get{ return base.Source as ObjectDataSource; }
        }

        /// <summary>
        /// Gets the <see cref="ParameterCollection"/> that is used for updating values.
        /// </summary>
        /// <value>The <see cref="ParameterCollection"/> that is used for updating values.</value>
        public override ParameterCollection UpdateParameters
        {
            get
            {
                return this.Source.UpdateParameters;
            }            
        }

        /// <summary>
        /// Gets the <see cref="ParameterCollection"/> that is used for deleting values.
        /// </summary>
        /// <value>The <see cref="ParameterCollection"/> that is used for deleting values.</value>
        public override ParameterCollection DeleteParameters
        {
            get
            {
                return this.Source.DeleteParameters;
            }
        }

        /// <summary>
        /// Gets the <see cref="ParameterCollection"/> that is used for inserting values.
        /// </summary>
        /// <value>The <see cref="ParameterCollection"/> that is used for inserting values.</value>
        public override ParameterCollection InsertParameters
        {
            get
            {
                return this.Source.InsertParameters;
            }
        }

        /// <summary>
        /// Gets the format string that is used to identify old values to a data operation method.
        /// </summary>
        /// <value>The format string that is used to identify old values to a data operation method.</value>
        public override string OldValuesParameterFormatString
        {
            get
            {
                return this.Source.OldValuesParameterFormatString;
            }
        }
        #endregion //Public Properties

        #region Methods

		/// <summary>
        /// Sets the select arguments.
		/// </summary>
        /// <param name="arguments">Arguments used to select the original select call.</param>
        /// <param name="dataSourceView">A <see cref="DataSourceView"/> instance to tweak the arguments for.</param>
		protected override void AdjustSelectArguments( DataSourceSelectArguments arguments, DataSourceView dataSourceView )
		{
			// The same capability checks as the SQL adapter, so unsupported counting or paging is
			// never requested.
			if ( !dataSourceView.CanRetrieveTotalRowCount )
				arguments.RetrieveTotalRowCount = false;

			if ( !dataSourceView.CanPage )
			{
				arguments.MaximumRows = 0;
				arguments.StartRowIndex = 0;
			}
		}

        /// <summary>
        /// Initializes records of the adapter.
        /// </summary>
        /// <param name="arguments">Arguments used to select the original select call.</param>
        protected override void InitRecords( DataSourceSelectArguments arguments )
        {
			base.InitRecords( arguments );

			// An in-memory filtered collection knows the true number of matching rows only after
			// it has been built, so the count is refreshed here.
			if ( Records != null && this.Records.GetType() == typeof( FilterableRecordsCollection ) )
				InitRecordCount( Records.Count );
        }

        /// <summary>
        /// Creates records.
        /// </summary>
        /// <param name="arguments">Arguments used to select the original select call.</param>
        protected override void CreateRecords(DataSourceSelectArguments arguments)
        {
            // Precedence is: a row filter uses a filterable collection; a view that can page
            // already returns a single page; otherwise paging is done in memory.
            if (this.RowFilter.Length > 0)
            {
                if (this.Records != null && this.Records is FilterableRecordsCollection)
                    return;

                this.SetRecords(new FilterableRecordsCollection(this));
                return;
            }
            if (this.DataSourceView.CanPage)
            {
                if (this.Records != null && this.Records.GetType() == typeof(DataRecordCollection))
                    return;

                this.SetRecords(new DataRecordCollection(this));
                return;
            }
            if (this.Records != null && this.Records is PageableRecordsCollection)
                return;

            this.SetRecords(new PageableRecordsCollection(this));
        }
		
		#endregion //Methods
	}
}
