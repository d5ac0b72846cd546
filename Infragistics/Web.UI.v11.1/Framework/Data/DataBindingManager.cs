using System.ComponentModel;
using Infragistics.Web.UI.NavigationControls;
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Data;

namespace Infragistics.Web.UI.Framework.Data
{
    /// <summary>
    /// Abstract base class that defines a contract for creating bindings, managing a DataBinding collection 
    /// </summary>
    [PersistenceMode( PersistenceMode.InnerProperty )]
    public abstract class DataBindingManager : ObjectBase
    {


        private WebControl _control;
        private object _dataSource;
        private DataSourceType _dataSourceType;
        private IHierarchicalDataObject _rootWebObject = null;
        private bool _enableAjax;

        #region Abstract Methods to be implemented by concrete classes

        /// <summary>
        /// Returns a new binding for a specified type of bindable control
        /// </summary>
        /// <returns>A <see cref="DataBinding"/> object of a specified type</returns>
        public abstract DataBinding GetDefaultBinding();



        protected internal abstract IList CreateCollection(IDataObject parent);
        protected internal abstract IDataObject CreateWebObject(IList collection);

        

        #endregion // Abstract Methods to be implemented by concrete classes

        // *** Interfaces

        #region Protected

        protected WebControl Control
        {
            get
            {
                return _control;
            }
        }
        protected object DataSource
        {
            get
            {
                return _dataSource;
            }
        }
        protected DataSourceType DataSourceType
        {
            get
            {
                return _dataSourceType;
            }
        }
        protected internal bool EnableAjax
        {
            get
            {
                return _enableAjax;
            }

            set
            {
                _enableAjax = value;
            }
        }

        #endregion // Protected

        /// <summary>
        /// Constructor for the DataBindingManager class.
        /// </summary>
        /// <param name="control">The web control to own this instance of the DataBindingManager</param>
        public DataBindingManager( WebControl control )
        {
            _control = control;
        }

        /// <summary>
        /// Invokes the process to create a data model from a given datasource object using the current collection of DataBindings and any 
        /// additional information gathered from adapting to specific datasources.
        /// </summary>
        /// <param name="dataSource">The data source object from which to create a data model</param>
        /// <seealso cref="DataBindings"/>
        public virtual void DataBind( object dataSource )
        {
            // A null source is ignored. The previous source, its type and the existing data items
            // are kept, and nothing is rebound.
            if ( dataSource == null )
            {
                return;
            }

            this._dataSource = dataSource;
            // The type must be known first, because CreateDataBindingBot dispatches on it and
            // derived PopulateDataBindings overrides read DataSourceType.
            this._dataSourceType = DataBot.AnalyzeDataSource( this._dataSource );

            DataBot dataBindingBot = CreateDataBindingBot( _control, dataSource, this._dataSourceType );
                                                    

            // An unrecognized type yields no bot, and the call fails with an error naming the
            // control ID. By this point the stored source and type have already been replaced.
            if ( dataBindingBot == null )
            {
                throw new InvalidOperationException( SR.GetString( "DataBot_UnknownDataSourceType", _control.ID ) );
            }


            // Precondition: the owning control implements IDataBoundControl, since the result of
            // the cast is used directly.
            IDataBoundControl db = _control as IDataBoundControl;

            // Old items are cleared and default bindings are added before the bot runs, so the bot
            // binds against the final binding collection.
            db.ClearDataItems( );
            PopulateDataBindings( );
            dataBindingBot.DataBind();
           
            
        }

        protected internal IHierarchicalDataObject RootWebObject
        {
            get { return _rootWebObject; }
            set { _rootWebObject = value; }
        }

        /// <summary>
        /// Returns true if the control is in design mode and not during runtime
        /// </summary>
        protected internal bool DesignMode
        {
            get
            {
                // Reports design mode whenever there is no current HTTP context. That includes any
                // code running outside a request.
                return HttpContext.Current == null;
            }
        }


        private int _maxDataBindDepth = -1;

        /// <summary>
        /// Determines the maximum depth to which the a hierarchical datasource should be databound.
        /// A value of 0 means databind only the first level of the current dataSource object
        /// A value of -1 (the default) means databind the entire hierarchy
        /// </summary>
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
        ///  Creates the databot appropriate to the given datasource object.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="dataSource"></param>
        /// <param name="type"></param>
        /// <returns>A DataBot object</returns>
        /// <remarks>Generic adapter supports IEnumerable and HierarchicalEnumerable, this needs to be overridden in concrete managers</remarks>
        protected virtual DataBot CreateDataBindingBot( WebControl control, object dataSource, DataSourceType type )
        {
            // A DataSet binds as the IListSource it is. Any unlisted type returns null, which
            // DataBind turns into an InvalidOperationException.
            if ( type == DataSourceType.DataSourceObject )
            {
                return new DSDataBot( control, dataSource, this );
            }
            else if ( type == DataSourceType.IListSource || type == DataSourceType.DataSet )
            {
                return new FlatDataBot( control, dataSource, this);
            }
            else if ( type == DataSourceType.IEnumerable)
            {
                return new EnumDataBot( control, dataSource as IEnumerable, this);
            }
            else if ( type == DataSourceType.IHierarchicalEnumerable|| 
                      type == DataSourceType.IHierarchicalDataSource ||
                      type == DataSourceType.INavigateUIData )
            {
                return new HierarchicalDataBot(control, dataSource, this );
            }

            return null;
        }


        protected virtual void PopulateDataBindings( )
        {
            
        }

        /// <summary>
        /// Gets the collection of DataBindings that determines how the control should bind to the various dataSource objects.
        /// </summary>
        public virtual DataBindingCollection DataBindings
        {
            get
            {
                // The base returns null. A manager whose PopulateDataBindings or GetDefaultBinding
                // reads this collection must override it.
                return null;
            }
        }

        protected internal DataSourceSelectArguments CreateDataSourceSelectArguments( )
        {
            IDataBoundControl dbc = _control as IDataBoundControl;
            // Same precondition as DataBind: the owning control must implement IDataBoundControl.
            return dbc.CreateDataSourceSelectArguments();
        }


        protected internal virtual IDataObject CreateRootObject()
        {
            return null;
        }

        /// <summary>
        /// This method will be called when a new object is added to the data model
        /// </summary>
        protected internal virtual void OnItemBound(IDataObject dataObject)
        {

        }

    }
}
