/*
 * Holds the grid's column definitions and keeps them in step with the grid's Fields collection:
 * adds, inserts and removals empty Grid.Fields when the collection has a grid, unless Add is
 * called with clearFields false. Add through ControlDataField or GridField, Insert and Remove
 * accept only BoundDataField and TemplateDataField and throw NotSupportedException for other
 * types. Each added field's GridFieldChanged is hooked to this collection, which raises its own
 * GridFieldChanged, so one subscription covers every column.
 */
using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    public class GridFieldCollection : Infragistics.Web.UI.Framework.FieldCollection
    {
        /// <summary>
        /// Handler store for the collection-level GridFieldChanged event.
        /// </summary>
        private System.ComponentModel.EventHandlerList gridFieldCollectionEvents = new System.ComponentModel.EventHandlerList();
        
        /// <summary>
        /// Creates an instance of the GridFieldCollection class with no owner.
        /// </summary>
        public GridFieldCollection()
            : base()
        { 
        }

        /// <summary>
        /// Creates an instance of the GridFieldCollection class.
        /// </summary>
        /// <param name="ownerGrid">The grid that owns the collection.</param>
        public GridFieldCollection(BaseGrid ownerGrid) : base(ownerGrid)
        {
            // The owning grid is also stored as ControlMain.
            this.ControlMain = ownerGrid;
        }

        private WebDataGrid Grid
        {
            get { return base.Grid as WebDataGrid; }
        }

        /// <summary>
        /// Adds the next item to the set of existing items in the GridFieldCollection.
        /// </summary>
        /// <param name="item">The field to add.</param>
        public int Add(BoundDataField item)
        {
            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            // Any change to the columns empties Grid.Fields.
            if (Grid != null)
                Grid.Fields.Clear();
            return result;
        }

        /// <summary>
        /// Adds the next item to the set of existing items in the GridFieldCollection.
        /// </summary>
        /// <param name="item">The field to add.</param>
        public int Add(TemplateDataField item)
        {
            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null)
                Grid.Fields.Clear();
            return result;
        }
        
        public override int Add(ControlDataField item)
        {
            if (!(item is BoundDataField) && !(item is TemplateDataField))
                throw new NotSupportedException(string.Format("Provided field of type '{0}' cannot be added to the columns collection. Only BoundDataField or TemplateDataField fields are supported.", item.GetType().FullName));

            // Goes through Add(GridField) so event hookup and Fields clearing happen in one place.
            return this.Add((GridField)item);
        }

        /// <summary>
        /// Adds the next item to the set of existing items in the GridFieldCollection.
        /// </summary>
        /// <param name="item">The field to add.</param>
        public int Add(GridField item)
        {
            return this.Add(item, true);
        }

        /// <summary>
        /// With clearFields false the column is added and Grid.Fields is left intact.
        /// </summary>
        public int Add(GridField item, bool clearFields)
        {
            if (!(item is BoundDataField) && !(item is TemplateDataField))
                throw new NotSupportedException(string.Format("Provided field of type '{0}' cannot be added to the columns collection. Only BoundDataField or TemplateDataField fields are supported.", item.GetType().FullName));

            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null)
            {
                if (clearFields)
                    this.Grid.Fields.Clear();
            }
            return result;
        }

        /// <summary>
        /// Sets the journal tracking flag just for this add and restores the previous value
        /// afterwards; for example, track false adds a column that is not journaled.
        /// </summary>
        internal int Add(GridField item, bool clearFields, bool track)
        {
            bool wasTracking = this._trackingJournal;
            this._trackingJournal = track;
            int result = this.Add(item, clearFields);
            this._trackingJournal = wasTracking;
            return result;
        }

        /// <summary>
        /// True once any TemplateDataField has an ItemTemplate; bound fields never count.
        /// </summary>
        public override bool HasItemTemplates
        {
            get
            {
                foreach (GridField field in this)
                {
                    TemplateDataField templateField = field as TemplateDataField;
                    if (templateField != null && templateField.ItemTemplate != null)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The as-cast gives null for an entry that is not a GridField; the string indexer looks
        /// the field up by key.
        /// </summary>
        public GridField this[int index]
        {
            get { return base[index] as GridField; }
        }

        public GridField this[string key]
        {
            get { return this.FromKey(key) as GridField; }
        }

        /// <summary>
        /// Clears the columns first, then Grid.Fields.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            if (Grid != null)
                this.Grid.Fields.Clear();
        }

        public override int Insert(int index, ControlDataField item)
        {
            if (!(item is BoundDataField) && !(item is TemplateDataField))
                throw new NotSupportedException(string.Format("Provided field of type '{0}' cannot be added to the columns collection. Only BoundDataField or TemplateDataField fields are supported.", item.GetType().FullName));

            int result = base.Insert(index, item);
            ((GridField)item).GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null)
                this.Grid.Fields.Clear();
            return result;
        }

        /// <summary>
        /// The type check runs before base.Remove.
        /// </summary>
        public override void Remove(ICollectionObject collectionObject)
        {
            GridField item = collectionObject as GridField;
            if (!(item is BoundDataField) && !(item is TemplateDataField))
                throw new NotSupportedException(string.Format("Provided field of type '{0}' cannot be removed from the columns collection. Only BoundDataField or TemplateDataField fields are supported.", item.GetType().FullName));

            base.Remove(collectionObject);
            // A new delegate for the same target and method compares equal, so this unhooks the
            // handler added on Add.
            item.GridFieldChanged -= new EventHandler(item_GridFieldChanged);
            if (Grid != null)
                this.Grid.Fields.Clear();
        }

        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            if (Grid != null)
                this.Grid.Fields.Clear();
        }

        /// <summary>
        /// Subscribers are called only when at least one is registered.
        /// </summary>
        protected internal void OnFieldChanged()
        {
            if (this.gridFieldCollectionEvents["GridFieldChanged"] != null)
                ((EventHandler)this.gridFieldCollectionEvents["GridFieldChanged"])(this, EventArgs.Empty);
        }

        protected internal event EventHandler GridFieldChanged
        {
            add { gridFieldCollectionEvents.AddHandler("GridFieldChanged", value); }
            remove { gridFieldCollectionEvents.RemoveHandler("GridFieldChanged", value); }
        }

        /// <summary>
        /// Each added column's change arrives here and is raised again for the whole collection.
        /// </summary>
        protected void item_GridFieldChanged(object sender, EventArgs e)
        {
            this.OnFieldChanged();
        }
    }
}
