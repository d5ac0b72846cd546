using System;
using System.Collections;
using Infragistics.Web.UI.Framework;
using System.Web.UI;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Represents the client event names for editing bahaviors.
	/// </summary>
	public class EditingClientEvents : ClientEventsBase
	{
		#region Member Variables

		/// <summary>
		/// The IDs are 1-based and run in the same order as _namesLocal, so RowAddingID (5) refers
		/// to "RowAdding".
		/// </summary>
		private const int RowUpdatingID = 1;
		private const int RowUpdatedID = 2;
		private const int RowsDeletingID = 3;
		private const int RowDeletedID = 4;
		private const int RowAddingID = 5;
		private const int RowAddedID = 6;
		private const int NumberOfPropertiesLocal = 6;

		/// <summary>
		/// This is one more than the local count, which allows for the base event slot.
		/// </summary>
		protected const int NumberOfProperties = 7;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Used to initialize a new instance of the EditingClientEvents.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="trackViewState"></param>
		public EditingClientEvents(WebDataGrid owner, bool trackViewState)
			: base( owner, trackViewState )
		{
			// Registers the local names after the base names, and the ID constants depend on that
			// order.
			base.AddNames( EditingClientEvents._namesLocal );
		}

		#endregion Constructor

		#region Properties

		#region Public Properties

		/// <summary>
		/// Gets or sets the grid to which the ClientEvents are attached.
		/// </summary>
		internal WebDataGrid Grid
		{
			get
			{
				return base.Owner as WebDataGrid;
			}
			set
			{
				base.Owner = value;
			}
		}

		private IEditingBehavior Editing
		{
			get
			{
				if ( null == base.Owner )
					return null;

				// Finds editing through an interface, so any behavior implementing
				// IEditingBehavior can supply it.
				return ((WebDataGrid)base.Owner).Behaviors.GetBehaviorByInterface<IEditingBehavior>();
			}
		}

		#region RowUpdating

		/// <summary>
		/// Specifies the name of the client function fired when event RowUpdating of the Behavior is raised to the client.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use <b>RowUpdating</b> to capture the client event <see cref="EditingCore.RowUpdating"/> on the Grid. </p>
		/// <p class="body">
		/// <div class="tablediv"><table width="100%" class="dtTABLE" cellspacing="0">
		/// <tr vAlign="top">
		/// <th ColSpan="1" width="25%">		
		/// Syntax </th>
		/// <th width="75%">		
		/// Usage </th>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// ASPX</td><td width="75%">		
		/// <p class="body">
		/// If you want to capture the event handler on client, you specify the event handler in the ASPX declaration of the Grid and  :</p>
		/// <pre class="code"><br/>&lt;ignig:WebDataGrid ID=&quot;WebDataGrid1&quot; runat=&quot;server">
		///   
		/// &lt;ignig:ClientEvents RowUpdating =&quot;function(sender, args) { alert(&quot;RowUpdating&quot;) }&quot;/&gt;
		/// 
		/// &lt;/igdg:ignig:DataGrid>
		/// </pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code  :</p>
		/// <pre class="code"><br/>WebDataGrid1.Behaviors.ClientEvents.RowUpdating =&quot;function(sender, args) { alert(&quot;RowUpdating&quot;) }&quot;;</pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code on Client</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code on client side (script block)  :</p>
		/// <pre class="code"><br/>&lt;script type=&quot;text/javascript&quot;>
		///   
		/// function WebDataGrid1_RowUpdating(sender, e){
		/// 	
		/// 	//add your custom code
		/// 	return true;
		/// }
		/// &lt;/script></pre></td>
		/// </tr>
		/// </table></div></p>
		/// </remarks>
		[LocalizedDescription( "LD_CV_RowUpdating" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string RowUpdating
		{
			get
			{
				return this.GetProperty( EditingClientEvents.RowUpdatingID );
			}

			set
			{
				this.SetProperty( EditingClientEvents.RowUpdatingID, value );
			}
		}

		#endregion // RowUpdating

		#region RowUpdated

		/// <summary>
		/// Specifies the name of the client function fired when event RowUpdated of the Behavior is raised to the client.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use <b>RowUpdated</b> to capture the client event <see cref="EditingCore.RowUpdated"/> on the Grid. </p>
		/// <p class="body">
		/// <div class="tablediv"><table width="100%" class="dtTABLE" cellspacing="0">
		/// <tr vAlign="top">
		/// <th ColSpan="1" width="25%">		
		/// Syntax </th>
		/// <th width="75%">		
		/// Usage </th>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// ASPX</td><td width="75%">		
		/// <p class="body">
		/// If you want to capture the event handler on client, you specify the event handler in the ASPX declaration of the Grid and  :</p>
		/// <pre class="code"><br/>&lt;ignig:WebDataGrid ID=&quot;WebDataGrid1&quot; runat=&quot;server">
		///   
		/// &lt;ignig:ClientEvents RowUpdated =&quot;function(sender, args) { alert(&quot;RowUpdated&quot;) }&quot;/&gt;
		/// 
		/// &lt;/igdg:ignig:DataGrid>
		/// </pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code  :</p>
		/// <pre class="code"><br/>WebDataGrid1.Behaviors.ClientEvents.RowUpdated =&quot;function(sender, args) { alert(&quot;RowUpdated&quot;) }&quot;;</pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code on Client</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code on client side (script block)  :</p>
		/// <pre class="code"><br/>&lt;script type=&quot;text/javascript&quot;>
		///   
		/// function WebDataGrid1_RowUpdated(sender, e){
		/// 	
		/// 	//add your custom code
		/// }
		/// &lt;/script></pre></td>
		/// </tr>
		/// </table></div></p>
		/// </remarks>
		[LocalizedDescription( "LD_CV_RowUpdated" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string RowUpdated
		{
			get
			{
				return this.GetProperty( EditingClientEvents.RowUpdatedID );
			}

			set
			{
				this.SetProperty( EditingClientEvents.RowUpdatedID, value );
			}
		}

		#endregion // RowUpdated

		#region RowsDeleting

		/// <summary>
		/// Specifies the name of the client function fired when event RowsDeleting of the Behavior is raised to the client.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use <b>RowsDeleting</b> to capture the client event of the <see cref="RowDeleting"/> behavior on the Grid. </p>
		/// <p class="body">
		/// <div class="tablediv"><table width="100%" class="dtTABLE" cellspacing="0">
		/// <tr vAlign="top">
		/// <th ColSpan="1" width="25%">		
		/// Syntax </th>
		/// <th width="75%">		
		/// Usage </th>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// ASPX</td><td width="75%">		
		/// <p class="body">
		/// If you want to capture the event handler on client, you specify the event handler in the ASPX declaration of the Grid and  :</p>
		/// <pre class="code"><br/>&lt;ignig:WebDataGrid ID=&quot;WebDataGrid1&quot; runat=&quot;server">
		///   
		/// &lt;ignig:ClientEvents RowsDeleting =&quot;function(sender, args) { alert(&quot;RowsDeleting&quot;) }&quot;/&gt;
		/// 
		/// &lt;/igdg:ignig:DataGrid>
		/// </pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code  :</p>
		/// <pre class="code"><br/>WebDataGrid1.Behaviors.ClientEvents.RowsDeleting =&quot;function(sender, args) { alert(&quot;RowsDeleting&quot;) }&quot;;</pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code on Client</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code on client side (script block)  :</p>
		/// <pre class="code"><br/>&lt;script type=&quot;text/javascript&quot;>
		///   
		/// function WebDataGrid1_RowsDeleting(sender, e){
		/// 	
		/// 	//add your custom code
		/// 	return true;
		/// }
		/// &lt;/script></pre></td>
		/// </tr>
		/// </table></div></p>
		/// </remarks>
		[LocalizedDescription( "LD_CV_RowsDeleting" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string RowsDeleting
		{
			get
			{
				return this.GetProperty( EditingClientEvents.RowsDeletingID );
			}

			set
			{
				this.SetProperty( EditingClientEvents.RowsDeletingID, value );
			}
		}

		#endregion // RowsDeleting

		#region RowDeleted

		/// <summary>
		/// Specifies the name of the client function fired when event RowDeleted of the Behavior is raised to the client.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use <b>RowDeleted</b> to capture the client event of the <see cref="RowDeleting"/> behavior on the Grid. </p>
		/// <p class="body">
		/// <div class="tablediv"><table width="100%" class="dtTABLE" cellspacing="0">
		/// <tr vAlign="top">
		/// <th ColSpan="1" width="25%">		
		/// Syntax </th>
		/// <th width="75%">		
		/// Usage </th>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// ASPX</td><td width="75%">		
		/// <p class="body">
		/// If you want to capture the event handler on client, you specify the event handler in the ASPX declaration of the Grid and  :</p>
		/// <pre class="code"><br/>&lt;ignig:WebDataGrid ID=&quot;WebDataGrid1&quot; runat=&quot;server">
		///   
		/// &lt;ignig:ClientEvents RowDeleted =&quot;function(sender, args) { alert(&quot;RowDeleted&quot;) }&quot;/&gt;
		/// 
		/// &lt;/igdg:ignig:DataGrid>
		/// </pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code  :</p>
		/// <pre class="code"><br/>WebDataGrid1.Behaviors.ClientEvents.RowDeleted =&quot;function(sender, args) { alert(&quot;RowDeleted&quot;) }&quot;;</pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code on Client</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code on client side (script block)  :</p>
		/// <pre class="code"><br/>&lt;script type=&quot;text/javascript&quot;>
		///   
		/// function WebDataGrid1_RowDeleted(sender, e){
		/// 	
		/// 	//add your custom code
		/// }
		/// &lt;/script></pre></td>
		/// </tr>
		/// </table></div></p>
		/// </remarks>
		[LocalizedDescription( "LD_CV_RowDeleted" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string RowDeleted
		{
			get
			{
				return this.GetProperty( EditingClientEvents.RowDeletedID );
			}

			set
			{
				this.SetProperty( EditingClientEvents.RowDeletedID, value );
			}
		}
		#endregion // RowDeleted

		#region RowAdding

		/// <summary>
		/// Specifies the name of the client function fired when event RowAdding of the Behavior is raised to the client.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use <b>RowAdding</b> to capture the client event of the <see cref="GridControls.RowAdding"/> behavior on the Grid. </p>
		/// <p class="body">
		/// <div class="tablediv"><table width="100%" class="dtTABLE" cellspacing="0">
		/// <tr vAlign="top">
		/// <th ColSpan="1" width="25%">		
		/// Syntax </th>
		/// <th width="75%">		
		/// Usage </th>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// ASPX</td><td width="75%">		
		/// <p class="body">
		/// If you want to capture the event handler on client, you specify the event handler in the ASPX declaration of the Grid and  :</p>
		/// <pre class="code"><br/>&lt;ignig:WebDataGrid ID=&quot;WebDataGrid1&quot; runat=&quot;server">
		///   
		/// &lt;ignig:ClientEvents RowAdding =&quot;function(sender, args) { alert(&quot;RowAdding&quot;) }&quot;/&gt;
		/// 
		/// &lt;/igdg:ignig:DataGrid>
		/// </pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code  :</p>
		/// <pre class="code"><br/>WebDataGrid1.Behaviors.ClientEvents.RowAdding =&quot;function(sender, args) { alert(&quot;RowAdding&quot;) }&quot;;</pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code on Client</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code on client side (script block)  :</p>
		/// <pre class="code"><br/>&lt;script type=&quot;text/javascript&quot;>
		///   
		/// function WebDataGrid1_RowAdding(sender, e){
		/// 	
		/// 	//add your custom code
		/// 	return true;
		/// }
		/// &lt;/script></pre></td>
		/// </tr>
		/// </table></div></p>
		/// </remarks>
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_CV_RowAdding" )]
		[DefaultValue( "" )]
		public string RowAdding
		{
			get
			{
				return this.GetProperty( EditingClientEvents.RowAddingID );
			}

			set
			{
				this.SetProperty( EditingClientEvents.RowAddingID, value );
			}
		}

		#endregion // RowAdding

		#region RowAdded

		/// <summary>
		/// Specifies the name of the client function fired when event RowAdded of the Behavior is raised to the client.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use <b>RowAdded</b> to capture the client event of the <see cref="GridControls.RowAdding"/> behavior on the Grid. </p>
		/// <p class="body">
		/// <div class="tablediv"><table width="100%" class="dtTABLE" cellspacing="0">
		/// <tr vAlign="top">
		/// <th ColSpan="1" width="25%">		
		/// Syntax </th>
		/// <th width="75%">		
		/// Usage </th>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// ASPX</td><td width="75%">		
		/// <p class="body">
		/// If you want to capture the event handler on client, you specify the event handler in the ASPX declaration of the Grid and  :</p>
		/// <pre class="code"><br/>&lt;ignig:WebDataGrid ID=&quot;WebDataGrid1&quot; runat=&quot;server">
		///   
		/// &lt;ignig:ClientEvents RowAdded =&quot;function(sender, args) { alert(&quot;RowAdded&quot;) }&quot;/&gt;
		/// 
		/// &lt;/igdg:ignig:DataGrid>
		/// </pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code  :</p>
		/// <pre class="code"><br/>WebDataGrid1.Behaviors.ClientEvents.RowAdded =&quot;function(sender, args) { alert(&quot;RowAdded&quot;) }&quot;;</pre></td>
		/// </tr>
		/// <tr vAlign="top">
		/// <td ColSpan="1" width="25%">		
		/// Code on Client</td><td width="75%">
		/// <p class="body">
		/// If you want to capture the event handler on client, you write the following code on client side (script block)  :</p>
		/// <pre class="code"><br/>&lt;script type=&quot;text/javascript&quot;>
		///   
		/// function WebDataGrid1_RowAdded(sender, e){
		/// 	
		/// 	//add your custom code
		/// }
		/// &lt;/script></pre></td>
		/// </tr>
		/// </table></div></p>
		/// </remarks>
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_CV_RowAdded" )]
		public string RowAdded
		{
			get
			{
				return this.GetProperty( EditingClientEvents.RowAddedID );
			}

			set
			{
				this.SetProperty( EditingClientEvents.RowAddedID, value );
			}
		}
		#endregion // RowAdded

		#endregion // Public Properties

		#endregion // Properties

		#region Methods

		#region Base Class Overrides

		#region PostBackAction
		/// <summary>
		/// Returns the postback action flag based on the specified client event index.
		/// </summary>
		/// <param name="indexOfClientEventName">An integer index returned by the ClientEventNames.</param>
		/// <returns>A postback action flag.</returns>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// RowUpdating posts back only when a server handler exists for updating or updated;
			// otherwise the base decides.
			if (indexOfClientEventName == RowUpdatingID)
			{
				// Editing may be null when there is no owner or no editing behavior, and this line
				// would then throw.
				if (Editing.HasRowUpdatingHandled || Editing.HasRowUpdatedHandled)
				{
					if (this.Grid.EnableAjax)
						return AutoPostBackFlag.Async;

					return AutoPostBackFlag.On;
				}
			}
			else 
			if ( indexOfClientEventName == RowsDeletingID )
			{
				// Deleting and adding always post back, asynchronously when AJAX is enabled and as
				// a full postback otherwise.
				if ( this.Grid.EnableAjax )
					return AutoPostBackFlag.Async;

				return AutoPostBackFlag.On;
			}
			else
				if (indexOfClientEventName == RowAddingID)
				{
					if (this.Grid.EnableAjax)
						return AutoPostBackFlag.Async;

					return AutoPostBackFlag.On;
				}

			// Every other event, including RowUpdated, uses the base postback rule.
			return base.PostBackAction( indexOfClientEventName );
		}
		#endregion //PostBackAction

		#endregion // Base Class Overrides

		#endregion // Methods

		#region Member Variables

		/// <summary>
		/// Custom names for the client events
		/// </summary>
		private static string[] _namesLocal = new string[]{
			"RowUpdating","RowUpdated","RowsDeleting","RowsDeleted","RowAdding","RowAdded"};

		private RowAdding _addNewRow;

		#endregion // Member Variables
	}

	#region EditingEventArgs
	/// <summary>
	/// EventArgs class used to events that are cancelable.
	/// </summary>
	public class EditingEventArgs : EventArgs
	{
		#region Member Variables

		private IDPair _rowID;
		private bool _cancel;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the EditingEventArgs.
		/// </summary>
		/// <param name="rowID">The row's id.</param>
		public EditingEventArgs(IDPair rowID)
		{
			// rowID may be null; RowAddingEventArgs passes null because a new row has no ID yet.
			_rowID = rowID;
		}

		#endregion // Constructor

		#region Properties

		#region Public Properties
		/// <summary>
		/// Gets the records id.
		/// </summary>
		public IDPair RowID
		{
			get
			{
				return _rowID;
			}
		}

		/// <summary>
		/// Gets or sets the value that determines if the callback should be cancelled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
		#endregion // Public Properties

		#endregion // Properties
	}
	#endregion // EditingEventArgs

	#region EditedEventArgs

	/// <summary>
	/// EventArgs class used to events of theh RowDeleted and RowUpdated events.
	/// </summary>
	public class EditedEventArgs : EventArgs
	{
		#region Properties

		#region Public Properties

		#region Properties
		/// <summary>
		/// Gets the RowId.
		/// </summary>
		public IDPair RowID
		{
			get
			{
				return _rowID;
			}
		}

		/// <summary>
		/// The exception that was thrown during the update.
		/// </summary>
		public Exception Exception
		{
			get
			{
				return _exception;
			}
		}

		/// <summary>
		/// Determines if the exception was handled.
		/// </summary>
		public bool ExceptionHandled
		{
			get
			{
				return _exceptionHandled;
			}
			set
			{
				_exceptionHandled = value;
			}
		}
		#endregion // Properties

		#endregion // Public Properties

		#endregion // Properties
		#region Constructor

		/// <summary>
		///  Initializes a new instance of the EditedEventArgs
		/// </summary>
		/// <param name="rowID">The id for the row.</param>
		/// <param name="exception">The exception that was thrown during the update.</param>
		public EditedEventArgs(IDPair rowID, Exception exception)
		{
			// exception is null when the operation succeeded.
			_rowID = rowID;
			_exception = exception;
		}

		#endregion // Constructor

		#region Member Variables
		private IDPair _rowID;
		private Exception _exception;
		private bool _exceptionHandled;

		#endregion // Member Variables
	}
	#endregion EditedEventArgs

	#region RowUpdatingEventArgs

	/// <summary>
	/// Class provides details about the records that update.
	/// </summary>
	public class RowUpdatingEventArgs : EditingEventArgs
	{
		#region Properties

		#region Public Properties

		#region Row

		/// <summary>
		/// Gets the row that is being updated.
		/// </summary>
		public GridRecord Row
		{
			get
			{
				return _row;
			}
		}
		#endregion // Row

		#region Values

		/// <summary>
		/// Gets the collection of values to update in this row.
		/// </summary>
		public Hashtable Values
		{
			get
			{
				return _values;
			}
		}
		#endregion // Values

		#region OldValues

		/// <summary>
		/// Gets the collection of the old values in the row being updated.
		/// </summary>
		public Hashtable OldValues
		{
			get
			{
				return _oldValues;
			}
		}

		#endregion // OldValues

		#endregion // Public Properties

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the RowUpdatingEventArgs
		/// </summary>
		/// <param name="row">A record that is being updated.</param>
		/// <param name="values">The new values for the current record.</param>
		/// <param name="oldValues">The old values for the current record.</param>
		public RowUpdatingEventArgs(GridRecord row, Hashtable values, Hashtable oldValues )
			: base( row.IDPair )
		{
			_row = row;
			_values = values;
			_oldValues = oldValues;
		}

		#endregion // Constructor

		#region Member Variables
		private GridRecord _row;
		private Hashtable _values;
		private Hashtable _oldValues;

		#endregion // Member Variables
	}

	#endregion // RowUpdatingEventArgs

	#region RowUpdatedEventArgs

	/// <summary>
	/// Class provides details about the records that have been updated.
	/// </summary>
	public class RowUpdatedEventArgs : EditedEventArgs
	{
		#region Constructor

		/// <summary>
		///  Initializes a new instance of the RowUpdatedEventArgs
		/// </summary>
		/// <param name="rowID">The id for the row.</param>
		/// <param name="exception">The exception that was thrown during the update.</param>
		public RowUpdatedEventArgs(IDPair rowID, Exception exception)
			: base(rowID, exception)
		{
		}

		#endregion // Constructor
	}
	#endregion // RowUpdatedEventArgs

	#region RowDeletingEventArgs

	/// <summary>
	/// Class provides details about the records that will be deleted.
	/// </summary>
	public class RowDeletingEventArgs : EventArgs
	{
		#region Properties

		#region Public Properties

		#region Row

		/// <summary>
		/// Gets the record that needs to be deleted.
		/// </summary>
		public GridRecord Row
		{
			get
			{
				return _row;
			}
		}
		#endregion // Row

		#region Cancel

		/// <summary>
		/// Gets or sets the value that determines if the callback should be cancelled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
		#endregion // Cancel

		#endregion // Public Properties

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the RowDeletingEventArgs
		/// </summary>
		/// <param name="row">A record that needs to be deleted.</param>
		public RowDeletingEventArgs(GridRecord row)
		{
			_row = row;
		}

		#endregion // Constructor

		#region Member Variables
		private GridRecord _row;
		private bool _cancel;

		#endregion // Member Variables
	}
	#endregion // RowDeletingEventArgs

	#region RowDeletedEventArgs

	/// <summary>
	/// Class provides details about the records that have been deleted.
	/// </summary>
	public class RowDeletedEventArgs : EditedEventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the RowDeletedEventArgs
		/// </summary>
		/// <param name="rowID">The id for the row.</param>
		/// <param name="exception">The exception that was thrown during the update.</param>
		public RowDeletedEventArgs(IDPair rowID, Exception exception)
			: base(rowID, exception)
		{
		}

		#endregion // Constructor
	}
	#endregion // RowDeletedEventArgs

	#region RowAddingEventArgs

	/// <summary>
	/// Class provides details about the records that will be added.
	/// </summary>
	public class RowAddingEventArgs : EditingEventArgs
	{
		#region Properties

		#region Public Properties
		#region Values

		/// <summary>
		/// Gets the collection of values for the new row.
		/// </summary>
		public Hashtable Values
		{
			get
			{
				return _values;
			}
		}

		#endregion // Values

		#endregion // Public Properties

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the RowAddingEventArgs
		/// </summary>
		/// <param name="values">A collection of values that will be added for the new record.</param>
		public RowAddingEventArgs( Hashtable values )
			: base( null )
		{
			_values = values;
		}

		#endregion // Constructor

		#region Member Variables

		private Hashtable _values;

		#endregion // Member Variables
	}
	#endregion // RowAddingEventArgs
}
