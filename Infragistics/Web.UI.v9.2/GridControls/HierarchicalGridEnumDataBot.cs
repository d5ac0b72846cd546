namespace Infragistics.Web.UI.GridControls
{
	using System;
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.Web.UI.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Configuration.Provider;
	using System.Web.UI;
	using System.Web.UI.Design.WebControls;
	using MODEL=Infragistics.Web.UI.GridControls;
	using Infragistics.Web.UI;
	using Infragistics.Web.UI.Framework.Data;
	
	using System.Collections.Generic;
	

	/// <summary>
	/// The class used to bind stand-alone data components to a HierarchicalGrid
	/// </summary>
	public class HierarchicalGridEnumDataBot : EnumHierarchicalDataBot
	{
		private WebHierarchicalDataGrid _mainGrid;

		private Dictionary<string, string> _keyFields;

		/// <summary>
		/// Initializes a new instance of the <see cref="HierarchicalGridEnumDataBot"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="data">The data.</param>
		/// <param name="keyFields">The key fields for each data member.</param>
		/// <param name="dataBindingManager">The binding manager.</param>
		public HierarchicalGridEnumDataBot(WebControl control, object data, Dictionary<string, string> keyFields, DataBindingManager dataBindingManager)
			: base( control, (IHierarchicalEnumerable)new WHDGListHierarchicalEnumerable( (IEnumerable)data, keyFields ), dataBindingManager )
		{
			_mainGrid = (WebHierarchicalDataGrid)control;
			_keyFields = keyFields;
		}

		/// <summary>
		/// return an IHierarchical enumerable instance that represents the specified path
		/// </summary>
		/// <param name="dataPath"></param>
		/// <returns></returns>
		public override IHierarchicalEnumerable GetData( string dataPath )
		{
			// Return the IEnumerable with no parent for an empty string path.
			if ( String.IsNullOrEmpty( dataPath ) )
				return (IHierarchicalEnumerable)new WHDGListHierarchicalEnumerable( Data, _keyFields );

			// Create an IHierarchicalEnumerable instance from the data.
			WHDGListHierarchicalEnumerable parentEnum =
				new WHDGListHierarchicalEnumerable( Data, _keyFields );

			// Get hierarchy data from the WHDGListHierarchicalEnumerable and tell it to return
			// its children with a call to node.GetChildren().
			return new WHDGListNode( parentEnum, dataPath ).GetChildren();
		}
	}
}
