using System.Web; 
using System.Web.UI; 
using System.Web.UI.HtmlControls; 


namespace Infragistics.Web.UI.NavigationControls
{
#if OTHER_COPY // built from Infragistics/Web.UI.v9.2/NavigationControls/DataTreeEnums.cs
	#region WebDataTreeRoles


		/// <summary>
		/// Values are consecutive from zero, so each role's number is its position; adding or
		/// reordering members shifts every later value and Count.
		/// </summary>
		public enum WebDataTreeRoles : int
		{   
            Control = 0,
			ControlActive, 
			ControlDisabled, 
			DataLoadingContainer,
			DataLoadingMessage,
			NodeGroup,
			NodeHolder,
			NodeImage,
			Node,
			NodeRoot,
			NodeParent,
			NodeSelected,
			NodeActive,
			NodeHover,
			NodeDisabled, 
			InternalNodeEditor,
			DragMarkup,
			DropIndicator,
			DropTarget,
			DropInsertLine,
			NodeGroupDragDrop,
			NodeHolderDragDrop,
			/// <summary>
			/// Count equals the number of roles before it, 22, so it can size per-role arrays.
			/// </summary>
			Count        
		}

		#endregion
#endif
} //Infragistics.Web.UI.NavigationControls

namespace Infragistics.Web.UI.NavigationControls
{
	internal enum WebExplorerBarProps : int
	{
		GroupExpandBehavior = 2,
		GroupExpandAction = 3,
		EnableExpandButtons = 4,
		MaxGroupHeight = 5,
		SingleExpandExpanded = 6,
		/// <summary>
		/// Count is 7 because it follows 6; it is one past the highest setting, not the number of
		/// settings.
		/// </summary>
		Count        
	}
} //Infragistics.Web.UI.NavigationControls
