using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Defines a collection of properties which denote which events in the WebDataTree
	/// will perform an AutoPostBack.
	/// </summary>
	public class DataTreeAutoPostBackFlags : ObjectBase
	{
		#region Member Variables

		/// <summary>
		/// Each one-letter key names a distinct value slot in the object's state; reusing a key
		/// would make two properties share one value.
		/// </summary>
		private const string NodeClickID = "A";
		private const string NodeEditingTextChangedID = "B";
		private const string SelectionChangedID = "C";
		private const string NodeExpandedID = "D";
		private const string NodeCollapsedID = "E";
		private const string CheckBoxSelectionChangedID = "F";

		#endregion Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new <see cref="DataTreeAutoPostBackFlags"/> instance.
		/// </summary>
		/// <param name="trackViewState"></param>
		public DataTreeAutoPostBackFlags( bool trackViewState ) : base( trackViewState )
		{
		}
		/// <summary>
		/// Initializes a new <see cref="DataTreeAutoPostBackFlags"/> instance.
		/// </summary>
		public DataTreeAutoPostBackFlags( ) : base( )
		{
		}
		#endregion // Constructor

		#region Properties

		#region NodeClick

		/// <summary>
		/// (Property) If true, a server side postback is generated when a node is clicked on the client.
		/// </summary>
		[ DefaultValue(AutoPostBackFlag.Off) ]
		[ LocalizedDescription("LD_DT_APF_P_NodeClick") ]
		[ NotifyParentProperty( true ) ]
		public AutoPostBackFlag NodeClick
		{
			get
			{
				// Values are stored as ints and cast back to the enum; an unset key yields Off.
				return (AutoPostBackFlag)this.GetValue( NodeClickID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeClickID, (int)value );
			}
		}

		#endregion NodeClick

		#region NodeEditingTextChanged

		/// <summary>
		/// (Property) If true, a server side postback is generated when the text of a node is changed by editing on the client.
		/// </summary>
		[ DefaultValue(AutoPostBackFlag.Off) ]
		[ LocalizedDescription("LD_DT_APF_P_NodeEditingTextChanged") ]
		[ NotifyParentProperty( true ) ]
		public AutoPostBackFlag NodeEditingTextChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeEditingTextChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeEditingTextChangedID, (int)value );
			}
		}

		#endregion NodeEditingTextChanged

		#region SelectionChanged

		/// <summary>
		/// (Property) If true, a server side postback is generated when selection changes on the client.
		/// </summary>
		[ DefaultValue(AutoPostBackFlag.Off) ]
		[ LocalizedDescription("LD_DT_APF_P_SelectionChanged")]
		[ NotifyParentProperty( true ) ]
		public AutoPostBackFlag SelectionChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( SelectionChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( SelectionChangedID, (int)value );
			}
		}

		#endregion SelectionChanged

		#region CheckBoxSelectionChanged
		/// <summary>
		/// (Property) If true, a server side postback is generated when checkbox selection changes on the client.
		/// </summary>
		[ DefaultValue( AutoPostBackFlag.Off ), NotifyParentProperty( true ), LocalizedDescription( "LD_DT_APF_P_CheckBoxSelectionChanged" ) ]
		public AutoPostBackFlag CheckBoxSelectionChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( CheckBoxSelectionChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( CheckBoxSelectionChangedID, (int)value );
			}
		}
		#endregion
		#region NodeExpanded

		/// <summary>
		/// (Property) If true, a server side postback is generated when a node is expanded on the client.
		/// </summary>
		[ DefaultValue(AutoPostBackFlag.Off) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_DT_APF_P_NodeExpanded") ]
		public AutoPostBackFlag NodeExpanded
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeExpandedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeExpandedID, (int)value );
			}
		}

		#endregion NodeExpanded

		#region NodeCollapsed

		/// <summary>
		/// (Property) If true, a server side postback is generated when a node is collapsed on the client.
		/// </summary>
		[ DefaultValue(AutoPostBackFlag.Off) ]
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_DT_APF_P_NodeCollapsed") ]
		public AutoPostBackFlag NodeCollapsed
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeCollapsedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeCollapsedID, (int)value );
			}
		}

		#endregion NodeCollapsed

		#region IsEmpty

		/// <summary>
		/// (Property) Returns true if all the properties in this class are set to their initial
		/// values.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// True only when all six flags are Off, which allows the whole object to be left
				// out when serializing.
				return
					this.NodeClick == AutoPostBackFlag.Off &&
					this.NodeEditingTextChanged == AutoPostBackFlag.Off &&
					this.SelectionChanged == AutoPostBackFlag.Off &&
					this.NodeExpanded == AutoPostBackFlag.Off &&
					this.NodeCollapsed == AutoPostBackFlag.Off &&
					this.CheckBoxSelectionChanged == AutoPostBackFlag.Off;
			}
		}

		#endregion IsEmpty

		#endregion Properties
	}
}
