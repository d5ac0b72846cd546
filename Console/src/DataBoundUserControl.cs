using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;

/// <summary>
/// An abstract user control that supports smart data bind
/// </summary>
public abstract class DataBoundUserControl : UserControl
{    
    #region Fields

    /// <summary>
    /// Held only in a field, so it is lost between requests; DataSourceID is kept in ViewState
    /// instead.
    /// </summary>
    private object m_dataSource;
    private bool m_requiresDataBinding;
    private bool m_preRendered;

    #endregion


    #region Properties
    /// <summary>
    /// Gets or sets the object from which the data-bound control 
    /// retrieves its list of data items.
    /// Returns the object from which the data-bound control retrieves 
    /// its data. The default is null.
    /// </summary>
    [DefaultValue(""),
    Browsable(false),
    TypeConverter(typeof(ReferenceConverter)),
    Category("Data")]
    public virtual Object DataSource
    {
        get
        {
            return m_dataSource;
        }
        set
        {
            // Null is accepted without validation and simply clears the source.
            if (value != null)
            {
                ValidateDataSource(value);
            }
            m_dataSource = value;
            // Any change to a data property marks the control for rebinding.
            OnDataPropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets the ID of the control from which 
    /// the data-bound control retrieves its list of data items.
    /// </summary>
    /// <returns>The ID of a control 
    /// otherwise, an empty string (""). The default is an empty string ("").
    /// </returns>
    [IDReferenceProperty(typeof(DataSourceControl)),
    DefaultValue(""),
    Category("Data")]
    public virtual string DataSourceID
    {
        get
        {
            string dataSourceIDStr = 
                    ViewState["DataSourceID"] as string;

            if (dataSourceIDStr != null)
            {
                return dataSourceIDStr;
            }
            // Never returns null, so IsBoundUsingDataSourceID can test Length directly.
            return String.Empty;
        }
        set
        {
            ViewState["DataSourceID"] = value;
            OnDataPropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets whether the 
    /// EnsureDataBound method of the DataBoundControl class should 
    /// be called.
    /// </summary>
    ///  <returns>true if the EnsureDataBound
    /// method of the DataBoundControl class should be called 
    /// otherwise, false.</returns>
    protected bool RequiresDataBinding
    {
        get
        {
            return m_requiresDataBinding;
        }
        set
        {
            m_requiresDataBinding = value;

            // Once pre-render is under way, setting the flag binds right away instead of waiting
            // for the next OnPreRender.
            if (m_preRendered && m_requiresDataBinding)
            {
                EnsureDataBound();
            }
        }
    }
    #endregion


    /// <summary>
    /// When implemented by a class, enables the server control 
    /// to bind to a data source.
    /// </summary>
    protected abstract void PerformSelectDataBinding();

    #region DataSource helper methods
    /// <summary> 
    /// Determines if the specified data source is a valid type,
    /// otherwise it throws an exception.
    /// </summary> 
    /// <param name="dataSource">The data source to validate</param> 
    /// <exception cref="System.InvalidOperationException">
    /// InvalidDataSourceType</exception> 
    protected virtual void ValidateDataSource(object dataSource)
    {
        // IListSource, IEnumerable and IDataSource are the only accepted source types.
        if (dataSource != null
                && !(dataSource is IListSource)
                && !(dataSource is IEnumerable)
                && !(dataSource is IDataSource))
        {
            throw new InvalidOperationException(
                "DataBoundControl Invalid DataSource Type "
                + dataSource.GetType().ToString());
        }
    }

    /// <summary>
    /// Called when a data property changes.
    /// </summary>
    protected virtual void OnDataPropertyChanged()
    {
        RequiresDataBinding = true;
    }
    #endregion

    #region *DataBind methods*
    /// <summary>
    /// Checks the RequiresDataBinding property and rebinds the
    /// control to its data source if the property is true
    /// and DataSourceID is set.
    /// </summary>
    protected virtual void EnsureDataBound()
    {
        // Automatic binding happens only through DataSourceID; a control given only DataSource
        // must have DataBind called explicitly.
        if (RequiresDataBinding && IsBoundUsingDataSourceID)
        {
            DataBind();
        }
    }

    /// <summary>
    /// Ensures that the server control data is bound to a data source 
    /// before it renders if it is declaratively defined as a data-bound control.
    /// </summary>
    /// <param name="e">EventArgs</param>
    protected override void OnPreRender(EventArgs e)
    {
        // The flag is set just for this call, so requests for rebinding made while pre-rendering
        // are handled at once through RequiresDataBinding.
        m_preRendered = true;
        EnsureDataBound();

        base.OnPreRender(e);

        // Cleared afterwards so later changes go back to waiting for the next pre-render.
        m_preRendered = false;
    }

    /// <summary>
    /// Gets a value that determines whether the server control is bound using DataSourceID.
    /// True when DataSourceID is set
    /// </summary>
    protected bool IsBoundUsingDataSourceID
    {
        get
        { 
            return DataSourceID.Length > 0; 
        }
    }

    /// <summary>
    /// Binds a data source to the server control 
    /// and all its child controls.
    /// </summary>
    public override void DataBind()
    {
        // Replaces the base UserControl binding, so child controls are bound only if
        // PerformSelectDataBinding binds them.
        PerformSelect();
    }

    /// <summary>
    /// Signals that this server control has been bound to a data source.
    /// </summary>
    protected void MarkAsDataBound()
    {
        ViewState["DataBound"] = true;
    }

    /// <summary>
    /// Performs data binding
    /// </summary>
    protected virtual void PerformSelect()
    {
        // Raise DataBinding only when not using DataSourceID.
        if (!IsBoundUsingDataSourceID)
        {
            // With DataSourceID set, the DataBinding event is not raised.
            OnDataBinding(EventArgs.Empty);
        }

        // do actual data binding
        PerformSelectDataBinding();
        // Mark binding as ended
        RequiresDataBinding = false;
        // Bind ended
        MarkAsDataBound();
    }
    #endregion

}
