using System;
using System.Web.UI;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Typed wrapper over LayoutPaneCollection that adds and returns SplitterPane items.
    /// </summary>
    public class SplitterPaneCollection : LayoutPaneCollection
    {
        internal WebSplitter WebSplitter
        {
            // Null if the owning control is not a WebSplitter.
            get { return ControlMain as WebSplitter; }
        }

        /// <summary>
		/// Adds a new <see cref="SplitterPane"/> to the SplitterPanes.
		/// </summary>
        public SplitterPane Add()
		{
            // The cast throws if CreateLayoutPane returns a different pane type.
            SplitterPane pane = (SplitterPane)CreateLayoutPane();
			Add(pane);
			return (pane);
		}

		/// <summary>
        /// Adds an existing <see cref="SplitterPane"/> to the SplitterPanes.
		/// </summary>
        public void Add(SplitterPane pane)
		{
			this.InternalAdd(pane);
		}
        /// <summary>
		/// Adds the items at the specified index in the collection.
        /// </summary>
        /// <param name="index">The index to insert the SplitterPane</param>
        /// <param name="pane">the newly created <see cref="SplitterPane"/></param>
        public void Insert(int index, SplitterPane pane)
        {
            this.InternalInsert(index, pane);
		}
		
		/// <summary>
        /// Removes the specified pane from the collection
		/// </summary>
        public void Remove(SplitterPane pane)
		{
			base.Remove(pane);
		}

		/// <summary>
		/// Gets the index of the specific pane in the collection.
		/// </summary>
        public int IndexOf(SplitterPane pane)
		{
			return base.IndexOf(pane);
		}
		
        /// <summary>
		/// Returns true if the specified pane exists in the collection, otherwise false
		/// </summary>
        public bool Contains(SplitterPane pane)
		{
			return base.Contains(pane);
		}
		
		/// <summary>
        /// Gets or sets a SplitterPane in the PaneCollection
		/// </summary>
        public new SplitterPane this[int index]
		{
            // The cast throws if a pane of another type was placed through the base collection.
            get { return (SplitterPane)base[index]; }
			set { base[index] = value; }
		}
	}
}
