using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Provides the client events for WebGrid edit mode.
	/// </summary>
	public class EditableClientEvents : ClientEventsBase
	{
		#region Constants

		/// <summary>
		/// Property slots 1 to 4; _namesLocal lists the events in the same order.
		/// </summary>
		private const int EnteringEditModeID = 1;
		private const int EnteredEditModeID = 2;
		private const int ExitingEditModeID = 3;
		private const int ExitedEditModeID = 4;

		private const int NumberOfPropertiesLocal = 4;
		
		/// <summary>
		/// Hides the base constant. It is the highest ID here, 4, plus one.
		/// </summary>
		protected new const int NumberOfProperties = 5;

	
		#endregion //Constants

        #region Constructor

		/// <summary>
		/// Initialized a new instance of the <see cref="EditableClientEvents"/> class.
		/// </summary>
		/// <param name="owner">The grid that 'owns' the client events object.</param>
		/// <param name="trackViewState"></param>
		public EditableClientEvents(WebDataGrid owner, bool trackViewState)
			: base( owner, trackViewState)
		{
			// Registers the four edit-mode event names with the base class.
			this.AddNames( EditableClientEvents._namesLocal );
		} 

		#endregion //Constructor

		#region Public Properties

		#region EnteringEditMode

		/// <summary>
		/// Gets or sets the client function to be called before edit mode is entered.
		/// </summary>
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		[LocalizedDescription("LD_CV_EnteringEditMode")]
		public string EnteringEditMode
		{
			get
			{
				return this.GetProperty(EnteringEditModeID);
			}
			set
			{
				this.SetProperty( EnteringEditModeID, value );
			}
		}

		#endregion // EnteringEditMode

		#region EnteredEditMode

		/// <summary>
		/// Gets or sets the client function to be called after edit mode has been entered.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription("LD_CV_EnteredEditMode")]
		[NotifyParentProperty( true )]
		public string EnteredEditMode
		{
			get
			{
				return this.GetProperty(EnteredEditModeID);
			}
			set
			{
				this.SetProperty( EnteredEditModeID, value );
			}
		}

		#endregion // EnteredEditMode

		#region ExitingEditMode

		/// <summary>
		/// Gets or sets the client function to be called before edit mode is exited.
		/// </summary>
		[LocalizedDescription("LD_CV_ExitingEditMode")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ExitingEditMode
		{
			get
			{
				return this.GetProperty(ExitingEditModeID);
			}
			set
			{
				this.SetProperty( ExitingEditModeID, value );
			}
		}

		#endregion // ExitingEditMode

		#region ExitedEditMode

		/// <summary>
		/// Gets or sets the client function to be called after edit mode has been exited.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription("LD_CV_ExitedEditMode")]
		[NotifyParentProperty( true )]
		public string ExitedEditMode
		{
			get
			{
				return this.GetProperty(ExitedEditModeID);
			}
			set
			{
				this.SetProperty( ExitedEditModeID, value );
			}
		}

		#endregion //ExitedEditMode

		#endregion //Public Properties

		#region Overrides

		#region PostBackAction
		/// <summary>
		/// Indicates whether the particular client event specified should post back the form
		/// when it is invoked.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of client event option.</param>		
		/// <returns>Returns AutoPostBack.True if the event requires a postback to the server.</returns>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// No edit-mode event changes the base postback behavior.
			return base.PostBackAction( indexOfClientEventName );
		}
		#endregion //PostBackAction

		#endregion //Overrides

		#region Member Variables

		/// <summary>
		/// The order must stay in step with EnteringEditModeID through ExitedEditModeID.
		/// </summary>
		private static string[] _namesLocal = new string[]
			{
				"EnteringEditMode",
				"EnteredEditMode",
				"ExitingEditMode",
				"ExitedEditMode"
            };

		#endregion //Member Variables        


    }
}
