/*
 * Defines ActiveCellEventArgs, which carries the previous and current active cell, and
 * GridBehavior, the abstract base for grid behaviors. A behavior finds its grid through the
 * GridBehaviorCollection it was added to, and loads or unloads when it joins or leaves that
 * collection or when Enabled changes on an initialized grid. The explicit IGridBehavior members
 * forward to protected virtual hooks that subclasses override. State is split across positional
 * slots (slot 0 holds the name), a lazily created client-events object saved alongside the base
 * view state, and an EventList queue that subclasses drain in RaiseServerEvents.
 */
namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Diagnostics.CodeAnalysis;
    using System.Security.Permissions;
    using System.Security;

    using Infragistics.Collections;
    using Infragistics.Web.UI.Framework;


    /// <summary>
    /// This class is the basis for the Activation feature of the WebDataGrid. 
    /// It defines members that notify when the cell the user has marked 
    /// as the active one changes.
    /// </summary>
    public class ActiveCellEventArgs : EventArgs
    {
        /// <summary>
        /// Either cell may be null, for example when activation is cleared or was not set before.
        /// </summary>
        private GridRecordItem previousActiveCell;
        private GridRecordItem currentActiveCell;

        /// <summary>
        /// Initializes a new instance of the ActiveCellEventArgs class.
        /// </summary>
        /// <param name="previousActiveCell">Previously active cell.</param>
        /// <param name="currentActiveCell">Currently active cell.</param>
        public ActiveCellEventArgs(GridRecordItem previousActiveCell, GridRecordItem currentActiveCell)
        {
            this.previousActiveCell = previousActiveCell;
            this.currentActiveCell = currentActiveCell;
        }

        /// <summary>
        /// Returns the previously active cell.
        /// </summary>
        public GridRecordItem PreviousActiveCell
        {
            get
            {
                return this.previousActiveCell;
            }
        }

        /// <summary>
        /// Returns the currently active cell.
        /// </summary>
        public GridRecordItem CurrentActiveCell
        {
            get
            {
                return this.currentActiveCell;
            }
        }

    }





    /// <summary>
    /// Represents a behavior of a WebDataGrid
    /// </summary>
    [ParseChildren(true), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty),
    MergableProperty(true)]
    public abstract class GridBehavior : Framework.ObjectBase, ICollectionObject, IGridBehavior
    {
        /// <summary>
        /// Returned by Name unless a subclass overrides Name.
        /// </summary>
        internal const string BehaviorName = "Selection";

        private GridBehaviorCollection _ownerCollection;

        private List<Pair> _eventList;
        private ClientEventsBase _clientEvents;

        #region Constants



        // Position constants
        private const string ENABLED = "GB0";

       
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBehavior"/> class.</summary>
        public GridBehavior()
        {
            // Name is virtual, so the most-derived override supplies the value stored in slot 0,
            // even though this runs during construction.
            this.SetValue(0, this.Name);
        }

        #endregion

        #region Base Overrides

        #region Public Overrides



        #endregion

        #region Protected

        protected virtual void OnLoad() { }

        protected virtual void OnUnload() { }

        protected virtual void OnAction(string actionType, object id, object value, object tag) { }
        protected virtual bool OnItemCommand(object source, HandleCommandEventArgs args) { return false; }
        protected virtual void RegisterScripts(List<ScriptReference> scriptReferences) { }
        protected virtual void OnCallbackCreated(Framework.CallbackObject callbackObject) { }
        protected virtual void OnCallbackRender(Framework.CallbackObject callbackObject, StringBuilder responseJSONString) { }




        /// <summary>
        /// Only slot 0, the name; subclasses return a larger count for their own slots.
        /// </summary>
        protected override int PropCount
        {
            get { return 1; }
        }



        #endregion


        #endregion





        #region Internal Properties


        /// <summary>
        /// Holds (property key, data) pairs queued while client state loads. Created on first use;
        /// nothing here clears it.
        /// </summary>
        protected internal List<Pair> EventList
        {
            get
            {
                if (this._eventList == null)
                    this._eventList = new List<Pair>();
                return this._eventList;
            }
        }

        #region IGridBehavior Members

        /// <summary>
        /// These explicit members give callers holding IGridBehavior access to the protected hooks;
        /// each one only forwards the call.
        /// </summary>
        void IGridBehavior.OnLoad()
        {
            this.OnLoad();
        }
        void IGridBehavior.OnUnload()
        {
            this.OnUnload();
        }
        void IGridBehavior.OnAction(string actionType, object id, object value, object tag)
        {
            this.OnAction(actionType, id, value, tag);
        }
        void IGridBehavior.RegisterScripts(List<ScriptReference> scriptReferences)
        {
            this.RegisterScripts(scriptReferences);
        }
        bool IGridBehavior.MultiInstancesAllowed()
        {
            return this.MultiInstancesAllowed();
        }
        Int32 IGridBehavior.GetRoleCount()
        {
            return this.GetRoleCount();
        }
        Framework.AppStyling.RoleInfo IGridBehavior.GetRoleInfo(int index)
        {
            return this.GetRoleInfo(index);
        }
        void IGridBehavior.OnCallbackCreated(Framework.CallbackObject callbackObject)
        {
            OnCallbackCreated(callbackObject);
        }
        void IGridBehavior.OnCallbackRender(Framework.CallbackObject callbackObject, StringBuilder responseJSONString)
        {
            OnCallbackRender(callbackObject, responseJSONString);
        }
        bool IGridBehavior.OnItemCommand(object source, HandleCommandEventArgs args)
        {
            return OnItemCommand(source, args);
        }
        bool IGridBehavior.RequiresDataBinding
        {
            get { return this.RequiresDataBinding; }
        }

        #region ICollectionObject Members

        void ICollectionObject.SetDirty()
        {

        } // Not used.

        #endregion

        #endregion



        /// <summary>
        /// Reads the ParentObjectTypeAttribute through TypeDescriptor and returns its Type, or null
        /// when the attribute is absent.
        /// </summary>
        protected internal Type GetObjectParentType()
        {
            ParentObjectTypeAttribute attribute = TypeDescriptor.GetAttributes(this)[typeof(ParentObjectTypeAttribute)] as ParentObjectTypeAttribute;
            if (attribute != null)
            {
                return attribute.Type;
            }
            return null;
        }














        #endregion

        #region Public Properties





        #region ICollectionObject Implementation

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <summary>
        /// Gets the GridBehaviorCollection instance holding this behavior.
        /// </summary>
        public GridBehaviorCollection OwnerCollection
        {
            get { return this._ownerCollection; }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <summary>
        /// Gets the WebDataGrid instance to which this behavior applies.
        /// </summary>
        public WebDataGrid Grid
        {
            // Null while the behavior is in no collection, or when the collection's ControlMain is
            // not a WebDataGrid. Members that use the grid, such as ResolveCssClass, need it to be
            // set.
            get
            {
                GridBehaviorCollection c = this.OwnerCollection;
                if (c != null)
                    return c.ControlMain as WebDataGrid;
                return null;
            }
        }


        #endregion


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <summary>
        /// Gets value that indicates the behavior name.
        /// </summary>
        public virtual String Name
        {
            get { return BehaviorName; }
        }

        [DefaultValue(true), NotifyParentProperty(true),
        LocalizedDescription("LD_WDG_B_P_Enabled"),
        LocalizedCategory("LC_Behavior")]
        public virtual bool Enabled
        {
            get
            {
                return this.GetValue<bool>(ENABLED, true);
            }
            // Only a real change on an initialized grid triggers OnLoad (true) or OnUnload
            // (false). Otherwise the value is just stored, and loading waits for
            // OnAddedToCollection.
            set
            {
                bool originalEnabled = this.Enabled;
                this.SetValue(ENABLED, value);
                if (originalEnabled != value && this.Grid != null && this.Grid.IsInitialized)
                {
                    if (value)
                        this.OnLoad();
                    else
                        this.OnUnload();
                }
            }
        }
        protected virtual bool MultiInstancesAllowed()
        {
            return false;
        }
        protected virtual bool RequiresDataBinding
        {
            get { return false; }
        }
        public override String ToString()
        {
            return String.Empty;
        }
        /// <summary>
        /// Joins the style-set class for the role with the property's class. Role class "a" and
        /// property "b" give "a b"; an empty or null property gives just "a". The role must be one
        /// for which GetRoleInfo returns non-null.
        /// </summary>
        protected String ResolveCssClass(string propertyClass, int role)
        {
            Framework.AppStyling.StyleBot bot = this.Grid.RunBot.StyleBot;
            string cssClass = bot.GetStyleClassString(this.GetRoleInfo(role).Index);
            if (propertyClass != null && propertyClass.Length > 0)
            {
                cssClass += " " + propertyClass;
            }
            return cssClass;
        }
        protected virtual Int32 GetRoleCount()
        {
            return 0;
        }
        protected virtual Framework.AppStyling.RoleInfo GetRoleInfo(Int32 index)
        {
            return null;
        }
        #endregion

        #region Public Methods



        #endregion

        #region ICollectionObject Members

        /// <summary>
        /// Replaces each '.' in the full type name with '~'. For example,
        /// "Infragistics.Web.UI.GridControls.Activation" becomes
        /// "Infragistics~Web~UI~GridControls~Activation".
        /// </summary>
        string ICollectionObject.GetObjectType()
        {
            return this.GetType().FullName.Replace('.', '~');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRemovedFromCollection(Framework.ObjectCollection owner)
        {

            // With no grid the method returns early and the owner reference is kept. Otherwise
            // OnUnload runs only on an initialized grid, whatever Enabled is.
            if (this.Grid == null)
                return;

            if (this.Grid.IsInitialized)
                this.OnUnload();

            this._ownerCollection = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnAddedToCollection(Framework.ObjectCollection owner)
        {
            // The owner is set first because Grid is derived from it, so the load check below
            // needs it.
            this._ownerCollection = owner as GridBehaviorCollection;

            if (this.Grid != null && this.Grid.IsInitialized && this.Enabled)
            {
                this.OnLoad();
            }
        }

        #endregion

        #region Client Access

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Index
        {
            get
            {
                // IndexOf is given this behavior, and -1 is returned while the behavior belongs to
                // no collection.
                if (this.OwnerCollection != null)
                {
                    return this.OwnerCollection.IndexOf(this);
                }
                else
                {
                    return -1;
                }
            }
        }
        
        /// <summary>
        /// No events here; Activation overrides this to drain its EventList.
        /// </summary>
        protected internal virtual void RaiseServerEvents()
        {

        }

        [LocalizedCategory("LC_Behavior"), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        LocalizedDescription("LD_P_ClientEvents"),
        Browsable(false)]
        public virtual ClientEventsBase ClientEvents
        {
            // Created on first read. With the base CreateClientEvents this throws, so a subclass
            // must override it before ClientEvents is read.
            get
            {
                if (this._clientEvents == null)
                    this._clientEvents = this.CreateClientEvents();
                return this._clientEvents;
            }
        }

        protected virtual ClientEventsBase CreateClientEvents()
        {
            throw new NotImplementedException("CreateClientEvents method must be immplemented by the derived class.");
        }

        /// <summary>
        /// Appends ",[" plus the rendered client events plus "]". Reading ClientEvents here creates
        /// them if needed, so a subclass without CreateClientEvents throws.
        /// </summary>
        protected override void WriteAdditionalClientProperties(StringBuilder builder)
        {
            base.WriteAdditionalClientProperties(builder);
            builder.Append(",[");
            if (this.ClientEvents != null)
            {
                this.ClientEvents.Render(builder);
            }
            builder.Append("]");
        }

        #endregion

        #region Save / Load State

        /// <summary>
        /// Expects the two-element list produced by SaveViewState, and any other shape is ignored
        /// entirely. A non-null second entry creates the client events if needed before loading
        /// their state.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            ArrayList list = savedState as ArrayList;
            if (list != null && list.Count == 2)
            {
                base.LoadViewState(list[0]);
                if (list[1] != null)
                {
                    ((IStateManager)this.ClientEvents).LoadViewState(list[1]);
                }
            }
        }
        /// <summary>
        /// The second entry stays null when client events were never created, so saving does not
        /// create them.
        /// </summary>
        protected override object SaveViewState()
        {
            return new ArrayList()
            {
                base.SaveViewState(),
                this._clientEvents == null ? null : ((IStateManager)this.ClientEvents).SaveViewState()
            };
        }
        /// <summary>
        /// Client events are tracked only if they already exist; creation later does not start
        /// tracking here.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (this._clientEvents != null)
            {
                ((IStateManager)this.ClientEvents).TrackViewState();
            }
        }

        #endregion

        #region Copy From
        /// <summary>
        /// The target's tracking flag is read before the copy and TrackViewState is called again
        /// afterward if it was on. Client events are copied into a freshly created object only when
        /// this behavior has non-empty ones.
        /// </summary>
        public virtual void CopyTo(Framework.ObjectBase obj, bool deep)
        {
            GridBehavior baseObj = obj as GridBehavior;
            bool isTracking = ((IStateManager)baseObj).IsTrackingViewState;
            this.CopyTo(obj);
            if (isTracking)
                ((IStateManager)baseObj).TrackViewState();
            if (this._clientEvents != null && !this._clientEvents.IsEmpty)
            {
                baseObj._clientEvents = baseObj.CreateClientEvents();
                this._clientEvents.CopyTo(baseObj._clientEvents);
            }

        }
        #endregion
    }

}
