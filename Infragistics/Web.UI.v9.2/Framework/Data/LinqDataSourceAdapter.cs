using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.DynamicData;


namespace Infragistics.Web.UI.Framework.Data
{
    /// <summary>
    /// LinqDataSource adapter.
    /// </summary>
    public class LinqDataSourceAdapter : DataSourceControlAdapter
    {
		#region Private members

		private string _oldWhere;

		#endregion //Private members

		#region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public LinqDataSourceAdapter()
        {
        }

        /// <summary>
        /// Constructor with params.
        /// </summary>
        /// <param name="owner">The <see cref="DataSourceObjectView"/> owner.</param>
        /// <param name="source">adapted data source.</param>
        public LinqDataSourceAdapter( DataSourceObjectView owner, object source ) : base( owner, source) 
        {
        }

		#endregion  //Constructor

		#region Public properties

        /// <summary>
        /// Gets the <see cref="LinqDataSource"/> object that is being adapted.
        /// </summary>
        public new LinqDataSource Source
        {
            get { return base.Source as LinqDataSource; }
        }

        #endregion // Public properties.		
 
        #region Methods

		#region DataBoundControl Members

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
		
		#endregion //DataBoundControl Members

		#region Overridden

		/// <summary>
		/// Sets the select arguments before the actual select call and adds the row filter to the data source's where clause.
		/// </summary>
		/// <param name="arguments"></param>
		/// <param name="dataSourceView"></param>
		protected override void AdjustSelectArguments( DataSourceSelectArguments arguments, DataSourceView dataSourceView )
		{
			base.AdjustSelectArguments( arguments, dataSourceView );

			IDynamicDataSource dds = this.Source;
			
			// cache
			_oldWhere = dds.Where;

			if ( !string.IsNullOrEmpty( this.RowFilter ) )
			{
				if ( !string.IsNullOrEmpty( dds.Where ) )
				{
					// Both parts are ANDed in Dynamic LINQ syntax, e.g. "(Age > 5) && (Name =
					// \"A\")".
					dds.Where = "(" + dds.Where + ") && (" + this.RowFilter + ")";
				}
				else
					dds.Where = this.RowFilter;
			}

		}

		/// <summary>
		/// Sets the select arguments to intended values after the data source view select call.
		/// </summary>
		/// <param name="arguments"></param>
		/// <param name="dataSourceView"></param>
		protected override void CleanupSelectArguments( DataSourceSelectArguments arguments, DataSourceView dataSourceView )
		{
			base.CleanupSelectArguments( arguments, dataSourceView );

			IDynamicDataSource dds = this.Source;

			// Must run after every select, otherwise the row filter would be added to the Where
			// clause again on the next one.
			dds.Where = _oldWhere;
		}

		/// <summary>
		/// Creates the filter record; this adapter uses none.
		/// </summary>
		/// <returns>Always null.</returns>
		protected override FilterRecord CreateFilterRecord( )
		{
			return null;
		}

		#endregion //Overridden

		#endregion
	}
}
