using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;
using System.Xml;
using System.Web.UI;
using Infragistics.Web.UI.Layout;
using Infragistics.Shared;
using Infragistics.Web.UI.DataSourceControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A collection of ContainerGrid objects.
	/// </summary>
	public class ContainerGridCollection : ObjectCollection, IXPathDataNavigableParent, IXPathDataNavigableChild, IXPathDataNavigableObject
	{
		/// <summary>
		/// The row whose nested child grids this collection holds. The grids are also added to the
		/// owner grid's Controls.
		/// </summary>
		private ContainerGridRecord _owner;
		private IXPathDataNavigable _xml;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerGridCollection"/> class.
		/// </summary>
		/// <param name="owner">The ContainerGridRecord owner.</param>
		public ContainerGridCollection(ContainerGridRecord owner )
			: base()
		{
			this._owner = owner;

			// A collection created after view state tracking has started must track as well.
			// Otherwise items added now would not be journaled or saved.
			if (((IStateManager)Owner.OwnerControl).IsTrackingViewState)
			{
				 ((IStateManager)this).TrackViewState();
			}

		}

		/// <summary>
		/// Gets the record that owns this collection.
		/// </summary>
		protected internal ContainerGridRecord Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Overridden to use the derived ViewState Journal.
		/// </summary>
		protected override ViewStateJournal CreateViewStateJournal()
		{
			return new ContainerGridViewStateJournal();
		}

		/// <summary>
		/// Creates generic collection object of the specified type.  
		/// </summary>
		/// <param name="objectType">The type of collection object to create.</param>
		/// <returns>The collection object created.</returns>
		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			// Builds a grid with no band. This is used when the journal entry does not name a
			// band.
			return new ContainerGrid(_owner.OwnerControl.MainGrid, this, null);
		}


		/// <summary>
		/// Creates collection object of the specified type form the passed data member and band key.  
		/// </summary>
		/// <param name="objectType">The type of collection object to create.</param>
		///  <param name="DataMember">The data member.</param>
		///  <param name="Key">The band key.</param>
		/// <returns>The collection object created.</returns>
		protected internal ICollectionObject CreateCollectionObject(string objectType,string DataMember,string Key)
		{
			// Used when replaying the journal. The band is chosen by data member and key: first
			// the grid's own band if it is self-referencing, then the last matching child band. If
			// nothing matches, band stays null but the grid is still created.
			if (Owner.OwnerControl.HasBand)
			{
				if (Owner.OwnerControl.Bands.Count > 0 || Owner.OwnerControl.Band.IsSelfReference)
				{
					IBand band = null;
					// First see if the grid is a self reference grid
					IBand gridBand = Owner.OwnerControl.Band;
					if (gridBand.IsSelfReference && gridBand.DataMember == DataMember && gridBand.Key == Key)
					{
						band = gridBand;
					}
					else
					{
						for (int i = 0; i < Owner.OwnerControl.Bands.Count; i++)
						{
							if (Owner.OwnerControl.Bands[i].DataMember == DataMember && Owner.OwnerControl.Bands[i].Key == Key)
							{
								band = Owner.OwnerControl.Bands[i];
							}
						}
					}

					return new ContainerGrid(Owner.OwnerControl.MainGrid, this, band);
				}
			}

			return CreateCollectionObject(objectType);
		}

		/// <summary>
		/// Clears the children of a all the grid objects, along with the grid objects themselves.
		/// </summary>
		public override void Clear()
		{
			// Editor providers and the child control are removed for each grid before the list is
			// emptied, so no grid stays in the page's control tree.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].HasEditorProviders)
				{
					EditorProviderCollection epc = this[i].EditorProviders;
					epc.Clear();
				}

				Owner.OwnerControl.Controls.Remove(this[i]);
			}

			base.Clear();
		}

		/// <summary>
		/// Adds an object to this collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		public void Add(ContainerGrid item)
		{
			InternalAdd(item);

			// Just set the bithash for the parent if the property is dirty
			if (((IStateManager)this).IsTrackingViewState)
				SetDirty();
		}

		/// <summary>
		/// Adds an object to this collection at the specified index.
		/// <remarks>If <c>index</c> is -1, the object is added to the end of the collection.</remarks>
		/// </summary>
		/// <param name="index">The index to insert the item at.</param>
		/// <param name="collectionObject">The object to insert.</param>
		/// <returns>The index at which the object is inserted.</returns>
		protected internal override int InternalInsert(int index, ICollectionObject collectionObject)
		{
			bool atIndex = false;

			if (collectionObject == null)
				throw new ArgumentNullException("ArgumentNullException");

			OnInsert(index, collectionObject);

			// -1 appends to the end. Any other index inserts at that position and shifts the grids
			// after it.
			if (index == -1)
			{
				InnerList.Add(collectionObject);
				index = InnerList.Count - 1;
			}
			else
			{
				atIndex = true;
				InnerList.Insert(index, collectionObject);
			}
			

			collectionObject.OnAddedToCollection(this);


			Control parenttemp = collectionObject as Control;
			
			if (parenttemp != null)
			{
				// An insert shifts later items, so every ID is rebuilt. An append only needs the
				// new ID "<rowKey>_<index>", for example "3_2".
				if (atIndex)
					ReCreateIds();
				else
					((ContainerGrid)collectionObject).SetID(Owner.IDPair.KeyString.Trim() + "_" + index.ToString());

				// The control is placed at the same index in the owner's Controls, so that list
				// keeps the collection's order.
				Owner.OwnerControl.Controls.AddAt(index, parenttemp);
			}

			// Only call TrackViewState if we are going to be saving viewstate.
			if (((IStateManager)this).IsTrackingViewState)
			{
				((IStateManager)collectionObject).TrackViewState();
				collectionObject.SetDirty();
			}

			OnInsertComplete(index, collectionObject);

			// Only save the journal entry if we're going to be saving the view state.
			if (((IStateManager)this).IsTrackingViewState)
				ViewStateJournal.AddRecord(index, "t", collectionObject);

			return index;
		}

		/// <summary>
		/// Renumbers the IDs to "&lt;rowKey&gt;_&lt;position&gt;" after an insert. Non-grid items
		/// with a template take their FullAddress as the container ID.
		/// </summary>
		private void ReCreateIds()
		{
			for (int i = 0; i < Count; i++)
			{
				ContainerGrid grid = GetItem(i) as ContainerGrid;

				if (grid != null)
				{
					grid.SetID(grid.ParentRow.IDPair.KeyString.Trim() + "_" + i.ToString());
				}
				else
				{
					Infragistics.Web.UI.Framework.UIObject uiObj = GetItem(i) as Infragistics.Web.UI.Framework.UIObject;
					if (uiObj != null && uiObj.HasTemplate)
					{
						uiObj.TemplateContainer.ID =  uiObj.FullAddress;
					}
				}
			}
		}

		/// <summary>
		/// Get the index of the specified object.
		/// </summary>
		/// <param name="item">The object to find.</param>
		/// <returns>The index of the specified object, or -1 if not found.</returns>
		public int IndexOf(ContainerGrid item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Gets an object from the specified bandKey.
		/// </summary>
		public ContainerGrid this[string bandKey]
		{
			get
			{
				foreach (ContainerGrid column in InnerList)
					if (column.HasBand && column.Band.Key.Equals(bandKey))
						return column;

				return null;
			}
		}

		/// <summary>
		/// Gets an object from the specified index.
		/// </summary>
		public ContainerGrid this[int index]
		{
			get
			{
				return (ContainerGrid)InnerList[index];
			}
		}

		/// <summary>
		/// Gets a object by a data member.
		/// </summary>
		/// <param name="dataMember">A string value value that matches the data member on the object.</param>
		/// <returns>A ContainerGrid object if found, null otherwise.</returns>
		public ContainerGrid FindByDataMember(string dataMember)
		{
			foreach (ContainerGrid column in InnerList)
				if (column.DataMember.Equals(dataMember))
					return column;

			return null;
		}


		/// <summary>
		/// Gets a object by a key.
		/// </summary>
		/// <param name="key">A string value value that matches the key.</param>
		/// <returns>A ContainerGrid object if found, null otherwise.</returns>
		public ContainerGrid FindByKey(string key)
		{
			foreach (ContainerGrid column in InnerList)
				if (column.Key.Equals(key))
					return column;

			return null;
		}

		#region IXPathDataNavigable Members

		
		IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
		{
			if (this.Count > 0)
			{
				return this[0];
			}

			return null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
		{
			// An item that is not found gives IndexOf -1, so the result is index 0 and the first
			// item is returned.
			int index = this.IndexOf(item as ContainerGrid) + 1;

			if (index < this.Count)
			{
				return this[index];
			}

			return null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
		{
			int index = this.IndexOf(item as ContainerGrid) - 1;

			if (index >= 0)
			{
				return this[index];
			}

			return null;
		}

		#endregion IXPathDataNavigable Members


		#region IXPathDataNavigableObject Members

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get 
			{ 
				// Built once and cached. It navigates between the owner row, the first child grid,
				// and the siblings under that row.
				if (_xml == null)
				{
					IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;

					IXPathDataNavigableObject child, sib, follow, preceed;

					child = ((IXPathDataNavigableParent)this).GetFirstChild() as IXPathDataNavigableObject;
					sib = parent.GetFirstChild() as IXPathDataNavigableObject;
					follow = parent.GetNextSibling(this) as IXPathDataNavigableObject;
					preceed = parent.GetPrevSibling(this) as IXPathDataNavigableObject;

					_xml = new XPathDataNavigable(this,
						"RowIslands",
						this.Owner,
						child,
						sib,
						follow,
						preceed,
						null);
				}

				return _xml; 
			}
		}

		void IXPathDataNavigableObject.Reset()
		{
			throw new NotSupportedException();
		}

		#endregion IXPathDataNavigableObject Members

		#region IXPathDataNavigableChild Members

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get
			{
				return this.Owner;
			}
			set
			{
				throw new NotSupportedException();
			}
		}


		int IXPathDataNavigableChild.ChildIndex
		{
			// Fixed at 1 because the row's data items come at position 0 and this collection after
			// them.
			get { return 1; }
		}

		#endregion IXPathDataNavigableChild Members
	}
}
