using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	///  An object that contains client-side scripts for editing events during client editing.
	/// </summary>
	[PersistenceMode(PersistenceMode.InnerProperty)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class EditModeActions : Infragistics.Web.UI.Framework.ObjectBase
	{
		/// <summary>
		/// Gets or sets the mouse click action that starts editing.
		/// </summary>
		[LocalizedDescription("LD_P_MouseClickAction")]
		[NotifyParentProperty(true)]
		[DefaultValue(EditMouseClickAction.Double)]
		public virtual EditMouseClickAction MouseClick
		{
			// Slot indexes 0 to 3 must stay in step with PropCount 4; subclasses reuse them and
			// add more from 4 upward.
			get
			{
				return (EditMouseClickAction)GetValue(0, EditMouseClickAction.Double);
			}
			set
			{
				SetValue(0, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the F2 key starts editing.
		/// </summary>
		[LocalizedDescription("LD_P_EnableF2")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public virtual bool EnableF2
		{
			get
			{
				return GetValue(1, true);
			}
			set
			{
				SetValue(1, value);
			}
		}

		/// <summary>
		/// Gets or sets whether editing starts when a cell becomes active.
		/// </summary>
		[LocalizedDescription("LD_P_EnableOnActive")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public virtual bool EnableOnActive
		{
			get
			{
				return GetValue(2, false);
			}
			set
			{
				SetValue(2, value);
			}
		}

		/// <summary>
		/// Gets or sets whether a key press starts editing.
		/// </summary>
		[LocalizedDescription("LD_P_EnableOnKeyPress")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public virtual bool EnableOnKeyPress
		{
			get
			{
				return GetValue(3, false);
			}
			set
			{
				SetValue(3, value);
			}
		}

		/// <summary>
		/// Must be overridden by an implementing class that returns the count of properties
		/// that it defines. These properties should be defined from the base state index to
		/// this property count- 1. For example if this objects base state is refering to 1, 
		/// and this object has 2 properties in it that impement a custom load/save implementation
		/// this method should return 2.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				return 4;
			}
		}

		#region obj-override
		/// <summary>
		/// Overridden 
		/// </summary>
		/// 
		/// <returns>String conversion.</returns>
		public override string ToString()
		{
			return "";
		}
		#endregion //obj-override
	}

	/// <summary>
	/// Contains client event edit mode properties and methods.
	/// </summary>
	public class RowEditModeActions : EditModeActions
	{ 

		/// <summary>
		/// Returns the total number of properties.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				return 5;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref = "EditMouseClickAction" /> type defining the MouseClick action
		/// </summary>
		[LocalizedDescription("LD_P_MouseClickAction")]
		[NotifyParentProperty(true)]
		[DefaultValue(EditMouseClickAction.None)]
		public override EditMouseClickAction MouseClick
		{
			// Row editing overrides the defaults: no mouse click and no F2, so editing starts from
			// the row selector unless these are set.
			get
			{
				return (EditMouseClickAction)GetValue(0, EditMouseClickAction.None);
			}
			set
			{
				SetValue(0, value);
			}
		}

		/// <summary>
		/// Gets or sets the F2 key action.
		/// </summary>
		/// <value>
		/// <tt>True</tt> to cause the
		/// grid to enter edit mode when the user presses the F2
		/// key.  <tt>False</tt> to cause the grid not to
		/// respond to the F2 key.
		/// </value>
		[LocalizedDescription("LD_P_EnableF2")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public override bool EnableF2
		{
			get
			{
				return GetValue(1, false);
			}
			set
			{
				SetValue(1, value);
			}
		}

		/// <summary>
		/// Gets or sets a <see cref = "EditMouseClickAction" /> type defining the row selector MouseClick action
		/// </summary>
		[LocalizedDescription("LD_P_RowSelectorMouseClickAction")]
		[NotifyParentProperty(true)]
		[DefaultValue(EditMouseClickAction.Double)]
		public EditMouseClickAction RowSelectorMouseClick
		{
			// Uses slot 4, which is why RowEditModeActions reports PropCount 5.
			get
			{
				return (EditMouseClickAction)GetValue(4, EditMouseClickAction.Double);
			}
			set
			{
				SetValue(4, value);
			}
		}
	}
}
