using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// General column filter for a WebDataGrid, holds a collection of FilterNodes.
    /// </summary>
    public class ColumnFilter : ObjectBase, ICollectionObject
	{
		#region Member Variables
        private const string TYPE = "P0";
		/// <summary>
		/// The grid this collection is associated with
		/// </summary>
		private WebDataGrid _grid;
        ///<summary>
        ///The collection that "owns" this object
        ///</summary>
        private ColumnFilters _ownerCollection;
        /// <summary>
        /// Capacity 1, because the Condition setter keeps this list at no more than one node.
        /// </summary>
        private List<FilteringNode> _nodes = new List<FilteringNode>(1);

        private enum PropertyIDs
        {
            ColumnKey = 0,
            ColumnType = 1,
            LAST = ColumnType
        }
        #endregion //Member Variables

        #region Public Properties

        #region ColumnKey
        /// <summary>
        /// Identifies the column that this ColumnFilter should apply to (if enabled)
        /// </summary>
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ColumnFilterColumnKeyEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_ColumnKey")]
        public string ColumnKey
        {
            get {
                return (string)GetValue((int)PropertyIDs.ColumnKey, "");
            }
            set {
                // The duplicate check runs only when the key actually changes and the filter
                // belongs to a collection. Re-assigning the current key, or setting a key while
                // unowned, never throws.
                if (GetValue((int)PropertyIDs.ColumnKey, "").Equals(value) == false &&
                    _ownerCollection != null &&
                    _ownerCollection.Contains(value))
                {
                    throw new Exception("Cannot change column key from [" + GetValue((int)PropertyIDs.ColumnKey, "") + "] to [" + value + "], because a ColumnFilter with this column key already exists in the collection.");
                }

                // The key is stored before the type is resolved. If there is no grid or no
                // matching field, ColumnType keeps its previous value.
                SetValue((int)PropertyIDs.ColumnKey, value);
                if(Grid != null)
                {
                    ControlDataField field = Grid.Fields.FromKey(value);
                    if (field != null)
                    {
                        JsTypeResolver jstype = new JsTypeResolver();
                        // ColumnType comes from the field's data type.
                        // initializeRuleFilterCondition picks the node class from it.
                        SetValue((int)PropertyIDs.ColumnType, jstype.ResolveTypeId(Grid.Fields.FromKey(value).Type));

                        // This only creates a node when Condition is null. Changing the key after
                        // a condition exists keeps the old node, even if the new column has a
                        // different type.
                        initializeRuleFilterCondition();
                    }
                }
            }
        }
        /// <summary>
        /// Gets a value identifying the column type (very helpful for design time)
        /// </summary>
        [LocalizedDescription("LD_P_CF_ColumnType")]
        [Browsable(false)]
        public string ColumnType
        {
            get { return (string)GetValue((int)PropertyIDs.ColumnType, ""); }
        }
        #endregion //ColumnKey
       
           #region Condition and ConditionWrapper

         [LocalizedDescription("LD_CF_Condition")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Editor("Infragistics.Web.UI.Design.FilteringConditionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public FilteringNode Condition
        {
            get 
            {
                // Returns the single wrapped node, or null when the list is empty.
                if (ConditionWrapper != null && ConditionWrapper.Count > 0)
                {
                    return ConditionWrapper[0];
                }
                return null;
            }
            set
            {
                // Clearing before adding keeps at most one node. Setting null leaves one null
                // entry, so the getter still returns null.
                ConditionWrapper.Clear();
                ConditionWrapper.Add(value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public List<FilteringNode>  ConditionWrapper
        {
            get {
                // Rebuilt on demand so callers never see a null list.
                if (_nodes == null)
                {
                    _nodes = new List<FilteringNode>(1);
                }
                return _nodes; 
            }
        }

        #endregion
        #endregion //Public Properties

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ColumnFilter()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="grid">The grid that this object is part of</param>
        public ColumnFilter(WebDataGrid grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="grid">The grid this object is part of</param>
        /// <param name="columnKey">Identifies the column that this ColumnFilter should apply to (if enabled)</param>
      	public ColumnFilter(WebDataGrid grid, string columnKey)
        {
            _grid = grid;
            ColumnKey = columnKey; 
        }
        #endregion //Constructors

        string ICollectionObject.GetObjectType()
        {
            // Dots in the full type name are replaced with '~', e.g. "A.B.ColumnFilter" becomes
            // "A~B~ColumnFilter".
            return GetType().FullName.Replace('.', '~');
        }

        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            if (_ownerCollection == owner)
            {
                _ownerCollection = null;
            }
        }

        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // The first owning collection wins. Adding this filter to a second collection does not
            // change its owner.
            if (_ownerCollection == null)
            {
                _ownerCollection = owner as ColumnFilters;
            }

            // When the owner already tracks view state, every key is marked dirty. This makes the
            // whole filter persist rather than only later changes.
            if (((IStateManager)owner).IsTrackingViewState)
            {
                TrackViewState();
                ((ICollectionObject)this).SetDirty();				
            }
        }

        void ICollectionObject.SetDirty()
        {
            ICollection keys = ViewState.Keys;
            foreach (string key in keys)
            {
                ViewState.SetItemDirty(key, true);
            }
        }

        int ICollectionObject.Index
        {
            get
            {
                // Returns -1 when the filter is not in a collection.
                if (_ownerCollection != null)
                {
                    return _ownerCollection.IndexOf(this);
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// <see cref="ObjectBase.Grid"/>
        /// </summary>
        protected WebDataGrid Grid
        {
            get
            {
                // The owning collection's grid takes precedence over the grid passed to the
                // constructor.
                if (this.OwnerCollection != null)
                {
                    return this.OwnerCollection.Grid;
                }
                else
                {
                    return _grid;
                }
            }
        }

        ///<summary>
        ///Gets the collection object that owns this object.
        ///<para class="body">This property is read-only.</para>
        ///</summary>

        protected internal ColumnFilters OwnerCollection
        {
            get { return _ownerCollection; }
        }

        /// <summary>
        /// <see cref="ObjectBase.PropCount"/>
        /// </summary>
        protected override int PropCount { get { return (int)PropertyIDs.LAST + 1;	} }

        /// <summary>
        /// <see cref="ObjectBase.SaveClientObjects"/>
        /// </summary>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // The condition goes at position 0. LoadClientObjects reads it back from objects[0].
            propertyObjectList.Add(Condition);
            base.SaveClientCollections(propertyObjectList);
        }

        /// <summary>
        /// <see cref="ObjectBase.LoadClientObjects"/>
        /// </summary>
        protected override int LoadClientObjects(object[] objects)
        {
            //load the client objects saved off - these are sent from the client, 
            // but here's the important part: the objects on the page remain - they
            // are NOT re-created, and only the state that was sent from the client
            // is reloaded (goes through LoadClientState)
            if(Condition != null)
            {
                ((IClientState)Condition).LoadClientState(objects[0] as object[]);
            }

            // One client object consumed: the condition.
            return 1;
        }

        /// <summary>
        /// <see cref="ObjectBase.LoadClientObjectsTransactionList"/>
        /// </summary>
        protected override void LoadClientObjectsTransactionList()
        {
            ((IClientState)Condition).LoadTransationList(false);
        }

		#region ViewState

        /// <summary>
        /// Ensure that the condition is created before we save state.
        /// </summary>
        protected override object SaveViewState() 
		{
            // Makes sure a condition exists, so its type name is written and can be rebuilt on
            // load.
            initializeRuleFilterCondition();

			ArrayList vsData = new ArrayList();
			vsData.Add(base.SaveViewState());

            if (Condition != null)
            {
                // Stores the full node type name so LoadViewState can recreate the same node
                // subclass, for example a date node rather than a text node.
                vsData.Add(Condition.GetType().FullName);
            }

			return vsData;
		}

		/// <summary>
		/// Called at the beginning of the server side event lifecycle to allow objects to load their saved state (not including properties)
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadViewState(object savedState)
		{
			ArrayList vsData = (ArrayList)savedState;
			base.LoadViewState(vsData[0]);

            // A count of 1 means only base state was saved and no condition existed.
            if (vsData.Count > 1)
            {
                string nodeType = (string)vsData[1];
                // The type is looked up in the assembly that defines FilteringNode. The new
                // instance replaces any existing condition through the setter.
                Condition = Activator.CreateInstance(typeof(FilteringNode).Assembly.GetType(nodeType)) as FilteringNode;
            }
        }

		#endregion //ViewState

        #region Public Methods

        /// <summary>
        /// Creates the condition based on the ColumnType.
        /// </summary>
        private void initializeRuleFilterCondition()
        {
            if (Condition == null)
            {
                // Any ColumnType other than "number", "date" or "boolean", including an empty one,
                // gets a text node.
                switch (ColumnType)
                {
                    case "number":
                        Condition = new RuleNumberNode();
                        break;
                    case "date":
                        Condition = new RuleDateNode();
                        break;
                    case "boolean":
                        Condition = new RuleBoolNode();
                        break;
                    default:
                        Condition = new RuleTextNode();
                        break;
                }
            }
        }

        public string GetDatabaseCondition()
        {
            if (Condition != null)
            {
                // Without fields the key cannot be mapped to a data field, so the grid is bound
                // first to populate them.
                if (Grid != null && Grid.Fields.Count == 0)
                {
                    Grid.EnsureDataBoundInternal();
                }
                ControlDataField field = Grid != null ? Grid.Fields.FromKey(ColumnKey) : null;
                // Get the column name to filter on    
                string columnName = ColumnKey;
                if (field != null)
                {
                    // This is an exact type comparison, so subclasses of these field types also
                    // fall back to the column key.
                    if (field.GetType() == typeof(BoundDataField))
                    {
                        columnName = ((BoundDataField)field).DataFieldName;
                    }
                    else if (field.GetType() == typeof(AutoGeneratedDataField))
                    {
                        columnName = ((AutoGeneratedDataField)field).DataFieldName;
                    }
                }

                // A LINQ data source gets the LINQ form of the rule; every other source gets the
                // plain rule string.
                if (Grid != null && Grid.GetDataView().DataAdapter is Infragistics.Web.UI.Framework.Data.LinqDataSourceAdapter)
                {
                    return Condition.GetFilterRuleStringLQ(columnName);
                }
                else
                {
                    return Condition.GetFilterRuleString(columnName);
                }
            }
            else
            {
                // With no condition the result is an empty string.
                return "";
            }
        }

        #endregion //Public Methods
    }
}
