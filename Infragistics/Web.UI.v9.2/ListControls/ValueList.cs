using System.Web.UI;
using System.Web;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Infragistics' WebValueList collection object references all the items of a WebValueList control.  
	/// Via this object, you can add, insert, remove, and clear ValueListItems in the WebValueList control.
	/// </summary>
	public class ValueList : H3CollectionBase
	{

		#region Public Interface

		/// <summary>
		/// Adds a new item to the collection, appended to the end 
		/// of the existing items.
		/// </summary>
		/// <param name="Item"> a ValueListItem</param>
		public void add(ValueListItem Item) 
		{
			
			// Appends through the base collection. Any checks on the item are left to addItem.
			addItem(Item);
			
		}

		/// <summary>
		/// Inserts an item into the collection at the specified index 
		/// </summary>
		/// <param name="index">the zero-relative index</param>
		/// <param name="Item">a ValueListItem</param>
		public void insert(int index, ValueListItem Item) 
		{
			
			// The index is zero-based. How a value outside the range is handled is left to
			// insertItem.
			insertItem(index, Item);
			
		}
   
		/// <summary>
		/// removes a specified ValueListItem
		/// </summary>
		/// <param name="Item">a ValueListItem</param>
		public void remove(ValueListItem Item) 
		{
				  
			// The call is qualified with base, because an unqualified remove would call this
			// method again and recurse.
			base.remove(Item);
				   
		}
   
		#endregion

	}
}
