/*
 * Stores up to 200 Level objects in a fixed array where a level's slot is its Index, and saves and
 * restores them through ASP.NET view state. The public indexer creates a Level the first time an
 * empty slot is read, while the internal item lookup and the enumerator only visit slots that are
 * already filled. Tracking is pushed into every Level that exists when tracking starts, and into
 * each Level created or added later. SaveViewState writes only levels that hold more than an
 * Index; LoadViewState puts each saved level back at its Index and then fills every slot that is
 * still empty.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebNavigator
{
	/// <summary>
	/// A collection of Levels used by the UltraWebTreeView
	/// </summary>
	[Serializable()]
	[PersistenceMode( PersistenceMode.InnerProperty ) ]
	public class Levels : IList, IStateManager
	{
		/// <summary>
		/// Valid slot indexes run from 0 to 199; Add and the indexer getter return -1 or null
		/// outside that range instead of throwing.
		/// </summary>
		private const int LEVELCOUNT = 200;
		private Level[] levels;
		private bool _isTrackingViewState;
		/// <summary>
		/// Gets the number of Level objects in the Levels collection
		/// </summary>
		public int Count
		{
			get
			{
				// Counts filled slots by scanning all 200, so after LoadViewState has filled every
				// slot this returns 200.
				int iCounter = 0;
				for (int i=0; i < LEVELCOUNT;i++)
				{
					if (levels[i] != null)
					{
						iCounter++;
					}
				}
				return iCounter;
			}
		}
		/// <summary>
		/// Initializes a new instance of the Levels object
		/// </summary>
		public Levels()
		{
			levels = new Level[LEVELCOUNT];
		}
		/// <summary>
		/// Clears the Levels collection
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < LEVELCOUNT; i++)
			{
				// Level objects stay in their slots, so Count is the same before and after Clear.
				Level theLevel = levels[i];
				if (theLevel != null)
				{
					theLevel.ColumnName = null;
					theLevel.LevelClass = null;
					theLevel.LevelImage = null;
					theLevel.LevelIslandClass = null;
					theLevel.LevelHoverClass = null;
					theLevel.LevelHiliteClass = null;
					theLevel.RelationName = null;
					theLevel.LevelCheckBoxes = CheckBoxes.False;
				}
			}
		}
		int IList.Add(object value)
		{
			return Add( (Level) value);
		}
		/// <summary>
		/// Adds a Level to the collection
		/// </summary>
		public int Add(Level level)
		{
			// A Level whose Index was never set reads -1 and is rejected here; an in-range Index
			// replaces whatever Level already held that slot.
			if (level.Index < 0 || level.Index >= LEVELCOUNT)
			{
				return -1;
			}
			levels[level.Index] = level;
			// A level added after tracking has started must track itself, or later changes to it
			// would not reach SaveViewState.
			if (_isTrackingViewState)
			{
				((IStateManager) levels[level.Index]).TrackViewState();
			}
			return level.Index;
		}
		
		object System.Collections.IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (Level) value;
			}
		}

		/// <summary>
		/// Returns the Level at the specified index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Level this[int index]
		{
			get
			{
				if (index >= LEVELCOUNT || index < 0 )
					return null;
				
				// Reading an empty slot creates and stores a Level, so a read alone raises Count
				// by one.
				if (levels[index] == null)
				{
					levels[index] = new Level();
					
					if (_isTrackingViewState)
					{
						((IStateManager) levels[index]).TrackViewState();
					}

					levels[index].Index = index;
				}
				return levels[index];
			}
			set
			{
				// There is no range check here, so an index outside 0–199 throws from the array;
				// the stored level's Index is set to match its slot.
				levels[index] = value;
				if (value != null)
				{
					value.Index = index;
				}
			}
		}

		/// <summary>
		/// Returns null for an empty slot instead of creating one, which lets the enumerator skip
		/// gaps without filling them.
		/// </summary>
		internal Level item(int index)
		{
			if (index >= LEVELCOUNT || index < 0 )
				return null;
				
			if (levels[index] == null)
			{
				return null;
			}
			return levels[index];
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get	{	return false; }
		}
		
		object System.Collections.ICollection.SyncRoot
		{
			get	{	return this; }
		}
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			// Copies the filled levels in slot order, using the enumerator.
			int i = 0;
			foreach (Level level in this) 
			{
				array.SetValue(level, i++);
			}
		}
		/// <summary>
		/// Returns an enumerator for the Levels collection.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new LevelEnumerator(this);
		}
		bool System.Collections.IList.IsFixedSize
		{
			get	{	return false;	}
		}
		
		bool System.Collections.IList.IsReadOnly
		{
			get	{	return false	;}
		}
		
		bool System.Collections.IList.Contains(object value)
		{
			for (int i=0;i < LEVELCOUNT; i++)
			{
				Level node = levels[i];
				// Compares by reference, not by property values.
				if (node == value)
				{
					return true;
				}
			}
			return false;
		}
		
		int System.Collections.IList.IndexOf(object value)
		{
			for (int i=0;i < LEVELCOUNT; i++)
			{
				Level node = levels[i];
				if (node == value)
				{
					return i;
				}
			}
			return 0;
		}
		
		void System.Collections.IList.Insert( int index, object value)
		{
			//Cannot add new levels at runtime
		}
		private int IndexOf(Leaf value)
		{
			return ((IList) this).IndexOf(value);
		}
		private void Remove(Leaf value)
		{
			((IList) this).Remove(value);
		}
		private void Insert( int index, Level value)
		{
			//Cannot add new levels at runtime
		}
		private bool Contains(Leaf value)
		{
			return ((IList) this).Contains(value);
		}
		private void CopyTo(Levels value, int index)
		{

		}
		
		void System.Collections.IList.Remove(object value)
		{
			//Cannot remove levels at runtime
		}

		void System.Collections.IList.RemoveAt(int index)
		{
			//Cannot remove levels at runtime
		}

		#region Private class
		private class LevelEnumerator: IEnumerator
		{
			private Levels theLevels;
			private int location;
			private int count;

			public LevelEnumerator(Levels theLevels)
			{
				this.theLevels = theLevels;
				this.location = -1;
				count = theLevels.Count;
			}

			/// <summary>
			/// Skips empty slots. With slots 0 and 3 filled, the first call stops at 0, the second
			/// goes past 1 and 2 to 3, and the third runs to 200 and returns false.
			/// </summary>
			public bool MoveNext()
			{
				this.location++;
				//Get to the next one.
				while (this.location < LEVELCOUNT && this.theLevels.item(this.location) == null)
				{
					this.location++;
				}
				return this.location < LEVELCOUNT;
			}

			public object Current
			{
				get
				{
					// Past the end this returns null. Otherwise the slot is filled, so the indexer
					// returns the Level without creating one.
					if (this.location >= LEVELCOUNT)
					{
						//Trying to enumerate too far
						return null;
					}
					return this.theLevels[this.location];
				}
			}

			public void Reset()
			{
				this.location = -1;
				count = theLevels.Count;
			}
		}
		#endregion

		#region IStateManager Members

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTrackingViewState;
			}
		}

		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null) return;
			// Expects the ArrayList built by SaveViewState, holding one saved Level state per
			// entry.
			System.Collections.ArrayList myList = (System.Collections.ArrayList) savedState;
			int iCount = myList.Count;
			for (int i=0; i < iCount; i++)
			{
				Level lev = new Level();
				// The new level starts tracking before its state is loaded, so it is already
				// tracking once it is in the collection.
				if (_isTrackingViewState)
				{
					((IStateManager) lev).TrackViewState();
				}
				((IStateManager) lev).LoadViewState(myList[i]);

				int iIndex = lev.Index;
				// A saved state with no Index cannot be placed in a slot and is dropped.
				if (iIndex != -1)
				{
					this[iIndex] = lev;
				}
			}
			//Need to cleanup in case a level in the array was deleted in savedState
			for (int i = 0; i < LEVELCOUNT; i++)
			{
				// Every empty slot gets a blank Level. IsNull reports each blank Level as empty,
				// so SaveViewState skips them on the next save.
				if (levels[i] == null)
				{
					levels[i] = new Level();
				}
			}
		}

		void System.Web.UI.IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			// Only levels that already exist are reached here; levels created later track through
			// the indexer, Add or LoadViewState.
			foreach (Level myLevel in this)
			{
				((IStateManager) myLevel).TrackViewState();
			}
		}

		object System.Web.UI.IStateManager.SaveViewState()
		{
			System.Collections.ArrayList states = new ArrayList(1);

			for (int i=0; i < LEVELCOUNT; i++)
			{
				
				// Levels with no values, or with only an Index, are left out. Index is written
				// again and every key is marked dirty so the whole level is saved, including
				// values set before tracking began.
				if (levels[i] != null && (! levels[i].IsNull()))
				{
					this[i].Index = i;
					this[i].SetDirty();
					states.Add( ((IStateManager) this[i]).SaveViewState() );
				}
			}
			return (states);
		}
		#endregion
	}
}
