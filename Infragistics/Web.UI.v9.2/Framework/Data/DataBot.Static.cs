namespace Infragistics.Web.UI.Framework.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.ComponentModel;

    /// <summary>
    /// Abstract class that handles data binding. 
    /// </summary>
    public abstract partial class DataBot
    {
        #region Public static methods
        /// <summary>
        /// Finds the data source control with the specified ID in the designated control's naming container.
        /// </summary>
        /// <param name="control">The control where to start the search.</param>
        /// <param name="controlID">The ID of the control to find.</param>
        /// <returns>Returns the data source control.</returns>
        public static Control FindDataSourceControl( Control control, string controlID )
        {
            Control searchContext = control;
            Control dataSourceControl = null;

            // first, try to find the data souce in the whole page
            if ( control == control.Page ) 
                return control.FindControl( controlID );

            // What we're doing here is replacing the recursion with a loop.  
            // We basically look at the control specified's naming container 
            // if that isn't the page, then we look at its naming container
            // and so forth.
            do
            {
                searchContext = searchContext.NamingContainer;

                if ( searchContext == null )
                    throw new HttpException( SR.GetString( "DataBot_NoNamingContainer", 
                            control.GetType().Name, control.ID ) );

                dataSourceControl = searchContext.FindControl( controlID );

            } while ( dataSourceControl == null && searchContext != control.Page );

            return dataSourceControl;
        }

        /// <summary>
        /// Analyzes the data source type
        /// </summary>
        /// <param name="dataSource">Data source object.</param>
        /// <returns>Type of the data souirce.</returns>
        public static DataSourceType AnalyzeDataSource( object dataSource )
        {
            if ( dataSource == null )
                return DataSourceType.Invalid;

            // Order matters: a type that implements several of these interfaces is classified by
            // the first check it matches, for example a DataSet before IListSource.
            if ( dataSource is DataSourceObject )
                return DataSourceType.DataSourceObject;

            if ( dataSource is SiteMapDataSource )
                return DataSourceType.INavigateUIData;

            if ( dataSource is IHierarchicalEnumerable )
                return DataSourceType.IHierarchicalEnumerable;

            if ( dataSource is IHierarchicalDataSource )
                return DataSourceType.IHierarchicalDataSource;

            if ( dataSource is DataSet )
                return DataSourceType.DataSet;

            if ( dataSource is IListSource )
                return DataSourceType.IListSource;

            if ( dataSource is IDataSource )
                return DataSourceType.IDataSource;

            if ( dataSource is IEnumerable )
                return DataSourceType.IEnumerable;

            return DataSourceType.Invalid;
        }
        #endregion //Public static methods

        #region Protected static methods
        /// <summary>
        /// ChangeType determines the type of the specified value, if this type is same as the specified 
        /// return it, if not convert it accordingly and return it
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="toType">The type to convert to.</param>
        /// <returns>value converted to type toType.</returns>
        public static object ChangeType(object value, Type toType)
        {
            if (toType == null)
                throw new ArgumentNullException("The type to convert to cannot be null.");

            Type valueType = value == null ? null : value.GetType();
            // Null is returned unchanged, even when the target type is a non-nullable value type.
            if (value == null || toType.Equals(valueType))
                return value;
			
            // For Nullable<T> the conversion is done to T.
            if (toType.IsGenericType && toType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                System.ComponentModel.NullableConverter n = new System.ComponentModel.NullableConverter(toType);
                toType = n.UnderlyingType;
                if (toType.Equals(valueType))
                    return value;
            }

            // need special case to handle GUIDs since changeTypes cant typecast them
            if (toType == typeof(Guid))
            {
                // A Guid can only be built from a string here; any other input type raises
                // InvalidCastException.
                if (valueType != typeof(string))
                    throw new InvalidCastException();
                return new Guid((string)value);
            }
            return Convert.ChangeType(value, toType);
        }

		/// <summary>
		/// Compares value1 to value2
		/// </summary>
		/// <param name="value1">The first value</param>
		/// <param name="value2">The second value</param>
		/// <returns>A signed number indicating the relative values of value1 and value2.</returns>
		/// <remarks>
		/// <b>value1</b> is less than <b>value2</b> if the return value is less than zero. 
		/// <b>value1</b> is equal to <b>value2</b> if the return value is equal to zero. 
		/// <b>value1</b> is greater than <b>value2</b> if the return value is greater than zero. 
		/// </remarks>
		public static int Compare(object value1, object value2)
		{
			// Null and DBNull are equal to each other and sort before every other value.
			if ( (value1 == null || value1 is DBNull) && (value2 == null || value2 is DBNull))
				return 0;
			else if ( value1 == null || value1 is DBNull )
				return -1;
			else if ( value2 == null || value2 is DBNull )
				return 1;

			Type t1 = value1.GetType();

			// Just use type of the first declared.

			// need special case to handle GUIDs since changeTypes cant typecast them
			if (t1 == typeof(Guid))
				return ((Guid)value1).CompareTo(ChangeType( value2, t1));

			// The second value is converted to the type of the first value, so the order of the
			// arguments can change the result or throw.
			return Comparer.Default.Compare( value1, ChangeType( value2, t1) );
		}
		#endregion //Protected static methods

    }
}
