/*
 * Gives typed access to the editing sub-behaviors that this collection holds: row adding, row
 * deleting, cell editing and the row edit template. Each property finds its behavior through the
 * inherited GetBehavior on first read and keeps the result in a private field. The two-argument
 * constructor ties the collection to an editing core and a main control.
 */
using System.ComponentModel;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Manages editing behavior classes.
	/// </summary>
	public class EditingBehaviorCollection : GridBehaviorCollection
	{
		public EditingBehaviorCollection()
		{
		}

		/// <summary>
		/// Stores the owning editing core and sets the base ControlMain. The parameterless
		/// constructor leaves both unset until they are assigned later.
		/// </summary>
		public EditingBehaviorCollection( EditingCore editingBehavior, WebControl controlMain )
		{
			_editingBehavior = editingBehavior;
			this.ControlMain = controlMain;
		}

		public EditingCore EditingBehavior
		{
			get { return _editingBehavior; }
			set { _editingBehavior = value; }
		}

		#region Properties

		#region Public

		/// <summary>
		/// Returns an instance of the RowAdding behavior..
		/// </summary>
		[LocalizedDescription( "LD_WDG_P_AddNewRow" )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public RowAdding RowAdding
		{
			get
			{
				// A null lookup result is not remembered, so each later read runs the lookup again
				// until a behavior is found.
				if ( null == this._rowAdding )
				{
					this._rowAdding = this.GetBehavior<RowAdding>();
				}

				return this._rowAdding;
			}
		}

		#region Deleting

		/// <summary>
		/// Returns an instance of the RowDeleting behavior
		/// </summary>
		[LocalizedDescription( "LD_WDG_P_Deleting" )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public RowDeleting RowDeleting
		{
			get
			{
				if ( null == this._deleting )
				{
					this._deleting = this.GetBehavior<RowDeleting>();
				}

				return this._deleting;
			}
		}
		#endregion // Deleting

		#region CellEditing

		/// <summary>
		/// Returns an instance of the CellEditing behavior.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public CellEditing CellEditing
		{
			get
			{
				if ( null == this._cellEditing )
				{
					this._cellEditing = this.GetBehavior<CellEditing>();
				}

				return this._cellEditing;
			}
		}
		#endregion // CellEditing

		#region RowEditTemplate
		/// <summary>
		/// Returns an instance of the row edit template behavior.
		/// </summary>
		[LocalizedDescription( "LD_WDG_P_RowEditTemplate" )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public RowEditingTemplate RowEditTemplate
		{
			get
			{
				if ( null == this._rowEditTemplate )
				{
					this._rowEditTemplate = this.GetBehavior<RowEditingTemplate>();
				}

				return this._rowEditTemplate;
			}
		}
		#endregion // RowEditTemplate

		#endregion // Public

		#endregion // Properties

		#region Data

		/// <summary>
		/// Set only by the two-argument constructor or the EditingBehavior setter. Only that
		/// property reads it.
		/// </summary>
		private EditingCore _editingBehavior;
		/// <summary>
		/// These caches are filled lazily by their matching getters and are never cleared in this
		/// class. A behavior removed from the collection after being read is still returned by its
		/// property.
		/// </summary>
		private RowDeleting _deleting;
		private RowAdding _rowAdding;
		private CellEditing _cellEditing;
		private RowEditingTemplate _rowEditTemplate;

		#endregion // Data
	}
}
