using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework.Data
{
    /// <summary>
    /// Abstract class that handles data binding. 
    /// </summary>
    public abstract partial class DataBot
    {
        #region Private members
        private WebControl _control;
        private DataBindingManager _dataBindingManager;
        private object _data;
        private DataBinding _currentBinding;
        #endregion //Private members

        #region Constructor
        /// <summary>
        /// Constructor with params.
        /// </summary>
        /// <param name="control">Control for which to create a data bot.</param>
        /// <param name="data">Data source for that control.</param>
        /// <param name="dataBindingManager">Currently handling data binding manager.</param>
        public DataBot( WebControl control, object data, DataBindingManager dataBindingManager )
        {
            // The control, the data and the manager are stored as given, with no null checks.
            this._control = control;
            this._data = data;
            this._dataBindingManager = dataBindingManager;
        }
        #endregion //Constructor

        #region Public Properties

        #region Control

        /// <summary>
        /// Gets the control that is currently bound.
        /// </summary>
        protected WebControl Control
        {
            get
            {
                return _control;
            }
        }
        #endregion //Control

        #region Data

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        protected object Data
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

        #region CurrentBinding
        /// <summary>
        /// Gets or sets the current data binding.
        /// </summary>
        /// <remarks>
        /// Must be Protected because the derived classes need to use it.
        /// </remarks>
        /// <value>The current data binding. <see cref="CurrentBinding"/></value>
        protected DataBinding CurrentBinding
        {
            get
            {
                return this._currentBinding;
            }
            set
            {
                this._currentBinding = value;
            }
        }
        #endregion //CurrentBinding

        #region DataBindingManager

        /// <summary>
        /// Gets or sets the data binding manager object that handles all the binding.
        /// </summary>
        public DataBindingManager DataBindingManager
        {
            get
            {
                return _dataBindingManager;
            }
            set
            {
                _dataBindingManager = value;
            }
        }
        #endregion //DataBindingManager

        #region RootDataMember

        /// <summary>
        /// Gets the Root DataMember of that control.
        /// </summary>
        public string RootDataMember
        {
            get
            {
                // Only hierarchical controls have a root data member; every other control gets an
                // empty string.
                if ( this._control is HierarchicalDataBoundControlMain )
                    return ( (HierarchicalDataBoundControlMain)this._control ).RootDataMember;

                return string.Empty;
            }
        }
        #endregion //RootDataMember
        #endregion //Public Properties

        #region Protected Methods

        #region PerformDataBinding
        /// <summary>
        /// Actual data binding logic.
        /// </summary>
        protected abstract void PerformDataBinding();
        #endregion //PerformDataBinding

        #region PerformDataSelection
        /// <summary>
        /// Performs the data selection.
        /// </summary>
        protected virtual void PerformDataSelection()
        {
        }
        #endregion //PerformDataSelection

        #endregion //Protected Methods


        #region Public Methods

        #region DataBind
        /// <summary>
        /// Binds a data source to the invoked server control and all its child controls.
        /// </summary>
        public virtual void DataBind( )
        { 
            // Binding is left entirely to the subclass. PerformDataSelection is not called from
            // here.
            PerformDataBinding( );
        }
        #endregion //DataBind


        #endregion //Public Methods
    }
}
