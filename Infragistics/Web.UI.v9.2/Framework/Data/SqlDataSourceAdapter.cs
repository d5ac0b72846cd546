using System.Web.UI;
using System.Web.UI.WebControls;


namespace Infragistics.Web.UI.Framework.Data
{
    /// <summary>
    /// SqlDataSource adapter.
    /// </summary>
    public class SqlDataSourceAdapter : DataSourceControlAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlDataSourceAdapter"/> class.
        /// </summary>
        public SqlDataSourceAdapter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlDataSourceAdapter"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="source">The source.</param>
        public SqlDataSourceAdapter( DataSourceObjectView owner, object source ) : base( owner, source) 
        {
        }

        /// <summary>
        /// Gets the <see cref="SqlDataSource"/> object that is being adapted.
        /// </summary>
        /// <value>The <see cref="SqlDataSource"/> that is being adapted.</value>
        public new SqlDataSource Source
        {
            // Returns null when the adapted source is not a SqlDataSource; the parameter
            // properties below then fail on null.
            get { return base.Source as SqlDataSource; }
        }

        /// <summary>
        /// Gets the row filter for the adapter.
        /// </summary>
        /// <value>The row filter.</value>
        public override string RowFilter
        {
            get
            {
                var filter = base.RowFilter;

                if (this.Source != null && !string.IsNullOrEmpty(this.Source.FilterExpression))
                {
                    // The source's FilterExpression is ANDed with the adapter's own filter. For
                    // example, "A=1" and "B=2" give "(A=1) and (B=2)".
                    filter = ("(" + this.Source.FilterExpression + ")") + (string.IsNullOrEmpty(filter) ? "" : " and (" + filter + ")");
                }

                return filter;
            }
        }


        /// <summary>
        /// Records are created.
        /// </summary>
        /// <param name="arguments">Arguments used to select the original select call.</param>
        protected override void CreateRecords( DataSourceSelectArguments arguments )
        {
            // When there is a filter, the base class builds its collection first; a
            // PageableRecordsCollection still replaces it below unless one already exists.
            if ( this.RowFilter.Length > 0 )
                base.CreateRecords( arguments );

            if ( this.Records != null && this.Records is Infragistics.Web.UI.Framework.Data.PageableRecordsCollection )
                return;

            this.SetRecords( new PageableRecordsCollection( this ) );
        }


        /// <summary>
        /// Sets the select arguments.
        /// </summary>
        /// <param name="arguments">Arguments used to select the original select call.</param>
        /// <param name="dsView">A <see cref="DataSourceView" /> instance to tweak the arguments for.</param>
        protected override void AdjustSelectArguments(DataSourceSelectArguments arguments, DataSourceView dsView)
        {
            // Row counts and paging are only requested from the view when it supports them. If it
            // cannot page, the full result is selected from row 0.
            if (!dsView.CanRetrieveTotalRowCount)
            {
                arguments.RetrieveTotalRowCount = false;
            }
            if (!dsView.CanPage)
            {
                arguments.MaximumRows = 0;
                arguments.StartRowIndex = 0;
            }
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
    }
}
