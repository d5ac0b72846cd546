using System.ComponentModel;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Used to configure the inplace editing within a WebDataTree.
	/// </summary>
	public class DataTreeNodeEditing : Infragistics.Web.UI.Framework.ObjectBase
	{
		/// <summary>
		/// These IDs index the store for the editing settings and must stay below PropCount (4).
		/// </summary>
		private enum PropertyIDs
		{
			Enabled = 0,
			EnableOnF2 = 1,
			EnableOnDoubleClick = 2,
			InternalEditorCssClass = 3
		}

		private WebDataTree _dataTree;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataTreeNodeEditing"/> class.
		/// </summary>
		public DataTreeNodeEditing()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataTreeNodeEditing"/> class.
		/// </summary>
		/// <param name="tree">The containing DataTree with which these settings are associated.</param>
		public DataTreeNodeEditing(WebDataTree tree)
		{
			_dataTree = tree;
		}

		/// <summary>
		/// Indicates whether the inplace editing is enabled in the WebDataTree.
		/// </summary>
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[LocalizedDescription( "LD_DT_NE_Enabled" )]
		public bool Enabled
		{
			get { return (bool)this.GetValue(PropertyIDs.Enabled, false); }
			set { this.SetValue( PropertyIDs.Enabled, value ); }
		}
				
		/// <summary>
		/// Indicates whether pressing F2 activates the inplace editor.
		/// </summary>
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NE_EnableOnF2")]
		public bool EnableOnF2
		{
			get { return (bool)this.GetValue(PropertyIDs.EnableOnF2, false); }
			set { this.SetValue( PropertyIDs.EnableOnF2, value ); }
		}

		/// <summary>
		/// Indicates whether double-clicking a node activates the inplace editor.
		/// </summary>
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NE_EnableOnDoubleClick")]
		public bool EnableOnDoubleClick
		{
			get { return (bool)this.GetValue(PropertyIDs.EnableOnDoubleClick, false); }
			set { this.SetValue( PropertyIDs.EnableOnDoubleClick, value ); }
		}

		/// <summary>
		/// Gets/sets the css class used for the inplace editor.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NE_InternalEditorCssClass")]
		public string InternalEditorCssClass
		{
			get { return (string)this.GetValue(PropertyIDs.InternalEditorCssClass, string.Empty); }
			set { this.SetValue( PropertyIDs.InternalEditorCssClass, value ); }
		}

		/// <summary>
		/// Gets the number of properties for the collection.
		/// </summary>
		protected override int PropCount
		{
			get { return 4; }
		}
	}
}
