using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid 
	{
	/// <summary>
	/// Used to set the client-side handlers for the client side events.
	/// </summary>
	/// <seealso cref="UltraGridEventHandlers">OL_UG_EventHandlers</seealso>
	[System.Web.UI.Themeable(false)]
	public class ClientSideEvents : WebComponentBase
	{
		/// <summary>
		/// The editor type is named by an assembly-qualified string rather than by a typeof
		/// reference. This keeps the design assembly out of the compile-time references. It is
		/// resolved by name only when a designer asks for the editor, so the text must match that
		/// assembly's full name exactly or the editor will not load.
		/// </summary>
		private const string ClientSideEventEditor = @"Infragistics.WebUI.Design.ClientSideEventEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Initializes a new <see cref="T:ClientSideEvents"/> instance.
		/// </summary>
		public ClientSideEvents()
		{
			
		}

		#region AfterHttpXmlResponseProcessed

		/// <summary>
		/// This event is fired after the XML response of the XMLHTTP requests is processed.
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterHttpXmlResponseProcessed")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName")]
		[Editor(ClientSideEventEditor, typeof( UITypeEditor ))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterXmlHttpResponseProcessed
		{
			get
			{
				// Every getter in this class follows the same rule. A missing entry yields an
				// empty string, never null. That matches DefaultValue(""), so an unset handler and
				// an explicitly empty one read the same. The cast throws if anything other than a
				// string was stored under this key.
				object obj = ViewState["AfterXmlHttpResponseProcessed"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				// Every setter writes straight into ViewState, so the handler name survives
				// postbacks without any other storage. The value is stored as given, with no check
				// that it names a real script function.
				ViewState["AfterXmlHttpResponseProcessed"] = value;
			}
		}

		#endregion // AfterHttpXmlResponseProcessed

		#region BeforeXmlHttpRequest

		/// <summary>
		/// This event is fired before every Xml http request.
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeXmlHttpRequest")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName,type")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeXmlHttpRequest
		{
			get
			{
				object obj = ViewState["BeforeXmlHttpRequest"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeXmlHttpRequest"] = value;
			}
		}

		#endregion // BeforeXmlHttpRequest

		#region Filtering

		#region BeforeFilterDroppedDown

		/// <summary>
		/// This event is fired before the filter dropdown gets dropped down.
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterDroppedDown")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oFilterDropDown")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeFilterDroppedDown
		{
			// The filter handlers share the class-wide rule: the key equals the property name, and
			// an unset value reads as an empty string.
			get
			{
				object obj = ViewState["BeforeFilterDroppedDown"];
				if (obj != null)
					return (string)obj;
				return string.Empty;
			}

			set
			{
				ViewState["BeforeFilterDroppedDown"] = value;
			}
		}

		#endregion // BeforeFilterDroppedDown
		
		#region AfterFilterDroppedDown

		/// <summary>
		/// This event is fired after the filter dropdown gets dropped down.
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterFilterDroppedDown")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oFilterDropDown")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterFilterDroppedDown
		{
			get
			{
				object obj = ViewState["AfterFilterDroppedDown"];
				if (obj != null)
					return (string)obj;
				return string.Empty;
			}

			set
			{
				ViewState["AfterFilterDroppedDown"] = value;
			}
		}

		#endregion // AfterFilterDroppedDown

		#region BeforeFilterPopulated

		/// <summary>
		/// This event is fired before the filter header contents get populated
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterPopulated")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName,oColumnFilter,oColumn, workingFilterList, lastKnownFilterList")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeFilterPopulated
		{
			// These arguments are the ones the design-time attribute lists for the script
			// function. The getter itself passes nothing and only returns the stored name.
			get
			{
				object obj = ViewState["BeforeFilterPopulated"];
				if (obj != null)
					return (string)obj;
				return string.Empty;

			}

			set
			{
				ViewState["BeforeFilterPopulated"] = value;
			}
		}

		#endregion // BeforeFilterPopulated

		#region AfterFilterPopulated

		/// <summary>
		/// This event is fired after the filter header contents get populated
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterFilterPopulated")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oColumn, workingList")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterFilterPopulated
		{
			get
			{
				object obj = ViewState["AfterFilterPopulated"];
				if (obj != null)
					return (string)obj;
				return string.Empty;
			}

			set
			{
				ViewState["AfterFilterPopulated"] = value;
			}
		}

		#endregion // AfterFilterPopulated
		#region BeforeFilterClosed

		/// <summary>
		/// This event is fired before the filter gets closed
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterClosed")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oColumn")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeFilterClosed
		{
			get
			{
				object obj = ViewState["BeforeFilterClosed"];
				if (obj != null)
					return (string)obj;
				return string.Empty;

			}

			set
			{
				ViewState["BeforeFilterClosed"] = value;
			}
		}

		#endregion // BeforeFilterClosed
		#region AfterFilterClosed

		/// <summary>
		/// This event is fired after the filter gets closed
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterFilterClosed")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oColumn")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterFilterClosed
		{
			get
			{
				object obj = ViewState["AfterFilterClosed"];
				if (obj != null)
					return (string)obj;
				return string.Empty;

			}

			set
			{
				ViewState["AfterFilterClosed"] = value;
			}
		}

		#endregion // AfterFilterClosed
		#region AfterRowFilterApplied

		/// <summary>
		/// This event is fired after the filter gets applied
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowFilterApplied")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oColumn")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowFilterApplied
		{
			get
			{
				object obj = ViewState["AfterRowFilterApplied"];
				if (obj != null)
					return (string)obj;
				return string.Empty;

			}

			set
			{
				ViewState["AfterRowFilterApplied"] = value;
			}
		}

		#endregion // AfterRowFilterApplied
		#region BeforeRowFilterApplied

		/// <summary>
		/// This event is fired before the filter gets applied
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowFilterApplied")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, oColumn")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowFilterApplied
		{
			get
			{
				object obj = ViewState["BeforeRowFilterApplied"];
				if (obj != null)
					return (string)obj;
				return string.Empty;

			}

			set
			{
				ViewState["BeforeRowFilterApplied"] = value;
			}
		}

		#endregion // BeforeRowFilterApplied

		#endregion // Filtering 

		#region AfterRowUpdateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowUpdate'
		/// event is fired.  The cells included in the row update will be sent in an xml 
		/// document parameter to the method referenced by this property.  (DA Feature)
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowUpdateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowUpdateHandler
		{
			get
			{
				// This key is "AfterRowUpdate", without the "Handler" suffix the property name
				// carries. Most Handler properties in this class follow that pattern. Renaming the
				// property does not move the stored value, but renaming the key does, and values
				// saved in earlier postbacks would no longer be found.
				object obj = ViewState["AfterRowUpdate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowUpdate"] = value;
			}
		}

		#endregion // AfterRowUpdateHandler
	
		#region BeforeRowUpdateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowUpdate'
		/// event is fired.  The cells included in the row update will be sent in an xml 
		/// document parameter to the method referenced by this property.  (DA Feature)
		/// Notes:
		///		Event Order: BeforeRowUpdateHandler -> XmlHTTPResponse on
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowUpdateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowUpdateHandler
		{
			get
			{
				// This is keyed as "BeforeRowUpdate", shorter than the property name. Keep the key
				// stable so that view state from a prior request still resolves here.
				object obj = ViewState["BeforeRowUpdate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowUpdate"] = value;
			}
		}

		#endregion // BeforeRowUpdateHandler

		#region XmlHTTPResponseHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the xmlHTTP response is found.
		/// Notes:
		///		Event Order: BeforeRowUpdateHandler -> XmlHTTPResponse on
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_XmlHTTPResponse")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, gridResponse")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string XmlHTTPResponseHandler
		{
			get
			{
				// This key is "XmlHTTPResponse", not "XmlHTTPResponseHandler". CopyFrom and any
				// other reader go through the property, so only the property and this key need to
				// agree.
				object obj = ViewState["XmlHTTPResponse"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["XmlHTTPResponse"] = value;
			}
		}

		#endregion // XmlHTTPResponseHandler

		#region AfterCellUpdateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterCellUpdate'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterCellUpdateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterCellUpdateHandler
		{
			get
			{
				object obj = ViewState["AfterCellUpdate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterCellUpdate"] = value;
			}
		}

		#endregion // AfterCellUpdateHandler
	
		#region AfterColumnMoveHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterColumnMove'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterColumnMove")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterColumnMoveHandler
		{
			get
			{
				object obj = ViewState["AfterColumnMove"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterColumnMove"] = value;
			}
		}

		#endregion // AfterColumnMoveHandler
	
		#region AfterColumnSizeChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterColumnSizeChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterColumnSizeChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId, width")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterColumnSizeChangeHandler
		{
			get
			{
				object obj = ViewState["AfterColumnSizeChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterColumnSizeChange"] = value;
			}
		}

		#endregion // AfterColumnSizeChangeHandler
	
		#region AfterEnterEditModeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterEnterEditMode'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterEnterEditModeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterEnterEditModeHandler
		{
			get
			{
				object obj = ViewState["AfterEnterEditMode"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterEnterEditMode"] = value;
			}
		}

		#endregion // AfterEnterEditModeHandler
	
		#region AfterExitEditModeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterExitEditMode'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterExitEditModeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterExitEditModeHandler
		{
			get
			{
				object obj = ViewState["AfterExitEditMode"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterExitEditMode"] = value;
			}
		}

		#endregion // AfterExitEditModeHandler
	
		#region AfterRowActivateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowActivate'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowActivateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowActivateHandler
		{
			get
			{
				object obj = ViewState["AfterRowActivate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowActivate"] = value;
			}
		}

		#endregion // AfterRowActivateHandler
	
		#region AfterRowCollapsedHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowCollapsed'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowCollapsedHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowCollapsedHandler
		{
			get
			{
				object obj = ViewState["AfterRowCollapsed"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowCollapsed"] = value;
			}
		}

		#endregion // AfterRowCollapsedHandler
	
		#region AfterRowDeletedHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowDeleted'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowDeletedHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowDeletedHandler
		{
			get
			{
				object obj = ViewState["AfterRowDeleted"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowDeleted"] = value;
			}
		}

		#endregion // AfterRowDeletedHandler
	
		#region AfterRowTemplateCloseHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowTemplateClose'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateClose")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, bSaveChanges")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowTemplateCloseHandler
		{
			get
			{
				object obj = ViewState["AfterRowTemplateClose"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowTemplateClose"] = value;
			}
		}

		#endregion // AfterRowTemplateCloseHandler
	
		#region AfterRowTemplateOpenHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowTemplateOpen'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateOpen")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowTemplateOpenHandler
		{
			get
			{
				object obj = ViewState["AfterRowTemplateOpen"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowTemplateOpen"] = value;
			}
		}

		#endregion // AfterRowTemplateOpenHandler
	
		#region AfterRowExpandedHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowExpanded'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowExpandedHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowExpandedHandler
		{
			get
			{
				object obj = ViewState["AfterRowExpanded"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowExpanded"] = value;
			}
		}

		#endregion // AfterRowExpandedHandler
	
		#region AfterRowInsertHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowInsert'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowInsertHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, index")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowInsertHandler
		{
			get
			{
				object obj = ViewState["AfterRowInsert"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowInsert"] = value;
			}
		}

		#endregion // AfterRowInsertHandler
	
		#region AfterRowSizeChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterRowSizeChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterRowSizeChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, height")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterRowSizeChangeHandler
		{
			get
			{
				object obj = ViewState["AfterRowSizeChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterRowSizeChange"] = value;
			}
		}

		#endregion // AfterRowSizeChangeHandler
	
		#region AfterSelectChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterSelectChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, id")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterSelectChangeHandler
		{
			get
			{
				object obj = ViewState["AfterSelectChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterSelectChange"] = value;
			}
		}

		#endregion // AfterSelectChangeHandler
	
		#region AfterSortColumnHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterSortColumn'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterSortColumnHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterSortColumnHandler
		{
			get
			{
				object obj = ViewState["AfterSortColumn"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterSortColumn"] = value;
			}
		}

		#endregion // AfterSortColumnHandler
	
		#region BeforeCellChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeCellChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeCellChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeCellChangeHandler
		{
			get
			{
				object obj = ViewState["BeforeCellChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeCellChange"] = value;
			}
		}

		#endregion // BeforeCellChangeHandler
	
		#region BeforeCellUpdateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeCellUpdate'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeCellUpdateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, value")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeCellUpdateHandler
		{
			get
			{
				object obj = ViewState["BeforeCellUpdate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeCellUpdate"] = value;
			}
		}

		#endregion // BeforeCellUpdateHandler
	
		#region BeforeColumnMoveHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeColumnMove'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnMove")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeColumnMoveHandler
		{
			get
			{
				object obj = ViewState["BeforeColumnMove"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeColumnMove"] = value;
			}
		}

		#endregion // BeforeColumnMoveHandler
	
		#region BeforeColumnSizeChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeColumnSizeChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnSizeChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId, width")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeColumnSizeChangeHandler
		{
			get
			{
				// The before and after column-size handlers use separate keys, so setting one
				// never changes the other.
				object obj = ViewState["BeforeColumnSizeChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeColumnSizeChange"] = value;
			}
		}

		#endregion // BeforeColumnSizeChangeHandler
	
		#region BeforeEnterEditModeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeEnterEditMode'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeEnterEditModeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeEnterEditModeHandler
		{
			get
			{
				object obj = ViewState["BeforeEnterEditMode"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeEnterEditMode"] = value;
			}
		}

		#endregion // BeforeEnterEditModeHandler
	
		#region BeforeExitEditModeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeExitEditMode'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeExitEditModeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, newValue")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeExitEditModeHandler
		{
			get
			{
				object obj = ViewState["BeforeExitEditMode"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeExitEditMode"] = value;
			}
		}

		#endregion // BeforeExitEditModeHandler
	
		#region BeforeRowActivateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowActivate'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowActivateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowActivateHandler
		{
			get
			{
				object obj = ViewState["BeforeRowActivate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowActivate"] = value;
			}
		}

		#endregion // BeforeRowActivateHandler
	
		#region BeforeRowDeactivateHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowDeactivate'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeactivateHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowDeactivateHandler
		{
			get
			{
				object obj = ViewState["BeforeRowDeactivate"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowDeactivate"] = value;
			}
		}

		#endregion // BeforeRowDeactivateHandler
	
		#region BeforeRowCollapsedHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowCollapsed'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowCollapsedHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowCollapsedHandler
		{
			get
			{
				object obj = ViewState["BeforeRowCollapsed"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowCollapsed"] = value;
			}
		}

		#endregion // BeforeRowCollapsedHandler
	
		#region BeforeRowDeletedHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowDeleted'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeletedHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowDeletedHandler
		{
			get
			{
				object obj = ViewState["BeforeRowDeleted"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowDeleted"] = value;
			}
		}

		#endregion // BeforeRowDeletedHandler
	
		#region BeforeRowTemplateCloseHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowTemplateClose'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateClose")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, bSaveChanges")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowTemplateCloseHandler
		{
			get
			{
				object obj = ViewState["BeforeRowTemplateClose"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowTemplateClose"] = value;
			}
		}

		#endregion // BeforeRowTemplateCloseHandler
	
		#region BeforeRowTemplateOpenHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowTemplateOpen'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateOpen")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, templateId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowTemplateOpenHandler
		{
			get
			{
				object obj = ViewState["BeforeRowTemplateOpen"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowTemplateOpen"] = value;
			}
		}

		#endregion // BeforeRowTemplateOpenHandler
	
		#region BeforeRowExpandedHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowExpanded'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowExpandedHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowExpandedHandler
		{
			get
			{
				object obj = ViewState["BeforeRowExpanded"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowExpanded"] = value;
			}
		}

		#endregion // BeforeRowExpandedHandler
	
		#region BeforeRowInsertHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowInsert'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowInsertHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, parentRowId, rowId, index")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowInsertHandler
		{
			get
			{
				object obj = ViewState["BeforeRowInsert"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowInsert"] = value;
			}
		}

		#endregion // BeforeRowInsertHandler
	
		#region BeforeRowSizeChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeRowSizeChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeRowSizeChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeRowSizeChangeHandler
		{
			get
			{
				object obj = ViewState["BeforeRowSizeChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeRowSizeChange"] = value;
			}
		}

		#endregion // BeforeRowSizeChangeHandler
	
		#region BeforeSelectChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeSelectChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, id")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeSelectChangeHandler
		{
			get
			{
				object obj = ViewState["BeforeSelectChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeSelectChange"] = value;
			}
		}

		#endregion // BeforeSelectChangeHandler
	
		#region BeforeSortColumnHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeSortColumn'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeSortColumnHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeSortColumnHandler
		{
			get
			{
				// The view-state key here is "eforeSortColumn", not the property name. The getter
				// and setter must keep the same key. A value saved under this key in an earlier
				// postback can only be read back under the same spelling.
				object obj = ViewState["eforeSortColumn"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				// This must write to the same "eforeSortColumn" key the getter reads. If the two
				// keys differ, the handler name set on one request would come back empty on the
				// next.
				ViewState["eforeSortColumn"] = value;
			}
		}

		#endregion // BeforeSortColumnHandler
	
		#region ClickCellButtonHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'ClickCellButton'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_ClickCellButtonHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string ClickCellButtonHandler
		{
			get
			{
				object obj = ViewState["ClickCellButton"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["ClickCellButton"] = value;
			}
		}

		#endregion // ClickCellButtonHandler
	
		#region CellChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'CellChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_CellChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string CellChangeHandler
		{
			get
			{
				object obj = ViewState["CellChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["CellChange"] = value;
			}
		}

		#endregion // CellChangeHandler
	
		#region CellClickHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'CellClick'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_CellClickHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, button")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string CellClickHandler
		{
			get
			{
				object obj = ViewState["CellClick"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["CellClick"] = value;
			}
		}

		#endregion // CellClickHandler
	
		#region ColumnDragHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'ColumnDrag'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_ColumnDragHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId, insertBeforeColumnId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string ColumnDragHandler
		{
			get
			{
				object obj = ViewState["ColumnDrag"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["ColumnDrag"] = value;
			}
		}

		#endregion // ColumnDragHandler
	
		#region ColumnHeaderClickHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'ColumnHeaderClick'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_ColumnHeaderClickHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, columnId, button")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string ColumnHeaderClickHandler
		{
			get
			{
				object obj = ViewState["ColumnHeaderClick"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["ColumnHeaderClick"] = value;
			}
		}

		#endregion // ColumnHeaderClickHandler
	
		#region DblClickHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'DblClick'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_DblClickHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string DblClickHandler
		{
			get
			{
				object obj = ViewState["DblClick"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["DblClick"] = value;
			}
		}

		#endregion // DblClickHandler
	
		#region EditKeyDownHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'EditKeyDown'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_EditKeyDownHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, key")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string EditKeyDownHandler
		{
			get
			{
				object obj = ViewState["EditKeyDown"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["EditKeyDown"] = value;
			}
		}

		#endregion // EditKeyDownHandler
	
		#region EditKeyUpHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'EditKeyUp'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_EditKeyUpHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, key")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string EditKeyUpHandler
		{
			get
			{
				object obj = ViewState["EditKeyUp"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["EditKeyUp"] = value;
			}
		}

		#endregion // EditKeyUpHandler
	
		#region GridCornerImageClickHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'GridCornerImageClick'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_GridCornerImageClickHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string GridCornerImageClickHandler
		{
			get
			{
				object obj = ViewState["GridCornerImageClick"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["GridCornerImageClick"] = value;
			}
		}

		#endregion // GridCornerImageClickHandler
	
		#region InitializeLayoutHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'InitializeLayout'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_InitializeLayoutHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string InitializeLayoutHandler
		{
			get
			{
				object obj = ViewState["InitializeLayout"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["InitializeLayout"] = value;
			}
		}

		#endregion // InitializeLayoutHandler
	
		#region InitializeRowHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'InitializeRow'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_InitializeRowHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string InitializeRowHandler
		{
			get
			{
				object obj = ViewState["InitializeRow"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["InitializeRow"] = value;
			}
		}

		#endregion // InitializeRowHandler
	
		#region KeyDownHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'KeyDown'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_KeyDownHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, key")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string KeyDownHandler
		{
			get
			{
				object obj = ViewState["KeyDown"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["KeyDown"] = value;
			}
		}

		#endregion // KeyDownHandler
	
		#region KeyUpHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'KeyUp'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_KeyUpHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, cellId, key")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string KeyUpHandler
		{
			get
			{
				object obj = ViewState["KeyUp"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["KeyUp"] = value;
			}
		}

		#endregion // KeyUpHandler
	
		#region MouseDownHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'MouseDown'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_MouseDownHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, id, button")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string MouseDownHandler
		{
			get
			{
				object obj = ViewState["MouseDown"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["MouseDown"] = value;
			}
		}

		#endregion // MouseDownHandler
	
		#region MouseOverHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'MouseOver'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_MouseOverHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, id, objectType")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string MouseOverHandler
		{
			get
			{
				object obj = ViewState["MouseOver"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["MouseOver"] = value;
			}
		}

		#endregion // MouseOverHandler
	
		#region MouseOutHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'MouseOut'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_MouseOutHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, id, objectType")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string MouseOutHandler
		{
			get
			{
				object obj = ViewState["MouseOut"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["MouseOut"] = value;
			}
		}

		#endregion // MouseOutHandler
	
		#region MouseUpHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'MouseUp'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_MouseUpHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, id, button")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string MouseUpHandler
		{
			get
			{
				object obj = ViewState["MouseUp"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["MouseUp"] = value;
			}
		}

		#endregion // MouseUpHandler
	
		#region RowSelectorClickHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'RowSelectorClick'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_RowSelectorClickHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, rowId, button")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string RowSelectorClickHandler
		{
			get
			{
				object obj = ViewState["RowSelectorClick"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["RowSelectorClick"] = value;
			}
		}

		#endregion // RowSelectorClickHandler
	
		#region TemplateUpdateCellsHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'TemplateUpdateCells'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateCellsHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, controlId, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string TemplateUpdateCellsHandler
		{
			get
			{
				object obj = ViewState["TemplateUpdateCells"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["TemplateUpdateCells"] = value;
			}
		}

		#endregion // TemplateUpdateCellsHandler
	
		#region TemplateUpdateControlsHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'TemplateUpdateControls'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateControlsHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, controlId, cellId, value")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string TemplateUpdateControlsHandler
		{
			get
			{
				object obj = ViewState["TemplateUpdateControls"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["TemplateUpdateControls"] = value;
			}
		}

		#endregion // TemplateUpdateControlsHandler
	
		#region ValueListSelChangeHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'ValueListSelChange'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_ValueListSelChangeHandler")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, selectId, cellId")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string ValueListSelChangeHandler
		{
			get
			{
				object obj = ViewState["ValueListSelChange"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["ValueListSelChange"] = value;
			}
		}

		#endregion // ValueListSelChangeHandler
	
		#region XmlVirtualScrollHandler

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'XmlVirtualScroll'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_XmlVirtualScroll")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, topRowNo")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string XmlVirtualScrollHandler
		{
			get
			{
				object obj = ViewState["XmlVirtualScroll"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["XmlVirtualScroll"] = value;
			}
		}

		#endregion // XmlVirtualScrollHandler

		#region BeforeClipboardOperation

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'BeforeClipboardOperation'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeClipboardOperation")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, operationType, options")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string BeforeClipboardOperation
		{
			get
			{
				// The clipboard handler keys match their property names, and the getter follows
				// the same empty-string rule as the rest of the class.
				object obj = ViewState["BeforeClipboardOperation"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["BeforeClipboardOperation"] = value;
			}
		}

		#endregion // BeforeClipboardOperation

		#region AfterClipboardOperation

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'AfterClipboardOperation'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterClipboardOperation")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, operationType, data")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string AfterClipboardOperation
		{
			get
			{
				object obj = ViewState["AfterClipboardOperation"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["AfterClipboardOperation"] = value;
			}
		}

		#endregion // AfterClipboardOperation

		#region ClipboardError

		/// <summary>
		/// Gets/sets the property that are referenced when the Clientside 'ClipboardError'
		/// event is fired.  
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_ClipboardError")]
		[DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("gridName, errorNumber, message, oError")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty( true )]
		[Infragistics.WebUI.Design.SwitchToDesignView(true)]
		public string ClipboardError
		{
			get
			{
				object obj = ViewState["ClipboardError"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}

			set
			{
				ViewState["ClipboardError"] = value;
			}
		}

		#endregion // ClipboardError

		#region ToString

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString()
		{

			// This always returns an empty string, whatever handlers are set, so the text form of
			// this object carries none of its settings.
			return "";
		}

		#endregion // ToString

		#region CopyFrom

		/// <summary>
		/// Copies the specified ClientSideEvents instance.
		/// </summary>
		/// <param name="passin"><see cref="ClientSideEvents"/> instance to be copied.</param>
		/// <returns><see cref="ClientSideEvents"/></returns>
		public ClientSideEvents CopyFrom(ClientSideEvents passin) 
		{
			// Copying from itself returns at once. Without this check every property would be read
			// and written back onto the same view state for no effect.
			if (passin == this)
				return this;

			// Each assignment goes through the public setter, so the copied values land in this
			// instance's ViewState. They then persist across postbacks like any value set
			// directly. A null passin is not checked and fails on the first read.
			this.AfterCellUpdateHandler = passin.AfterCellUpdateHandler;
			this.AfterColumnMoveHandler = passin.AfterColumnMoveHandler;
			this.AfterColumnSizeChangeHandler = passin.AfterColumnSizeChangeHandler;
			this.AfterEnterEditModeHandler = passin.AfterEnterEditModeHandler;
			this.AfterExitEditModeHandler = passin.AfterExitEditModeHandler;
			this.AfterRowActivateHandler = passin.AfterRowActivateHandler;
			this.AfterRowCollapsedHandler = passin.AfterRowCollapsedHandler;
			this.AfterRowDeletedHandler = passin.AfterRowDeletedHandler;
			this.AfterRowTemplateCloseHandler = passin.AfterRowTemplateCloseHandler;
			this.AfterRowTemplateOpenHandler = passin.AfterRowTemplateOpenHandler;
			this.AfterRowExpandedHandler = passin.AfterRowExpandedHandler;
			this.AfterRowInsertHandler = passin.AfterRowInsertHandler;
			this.AfterRowSizeChangeHandler = passin.AfterRowSizeChangeHandler;
			this.AfterSelectChangeHandler = passin.AfterSelectChangeHandler;
			this.BeforeCellChangeHandler = passin.BeforeCellChangeHandler;
			this.BeforeCellUpdateHandler = passin.BeforeCellUpdateHandler;
			this.BeforeColumnMoveHandler = passin.BeforeColumnMoveHandler;
			this.BeforeColumnSizeChangeHandler = passin.BeforeColumnSizeChangeHandler;
			this.BeforeEnterEditModeHandler = passin.BeforeEnterEditModeHandler;
			this.BeforeExitEditModeHandler = passin.BeforeExitEditModeHandler;
			this.BeforeRowActivateHandler = passin.BeforeRowActivateHandler;
			this.BeforeRowDeactivateHandler = passin.BeforeRowDeactivateHandler;
			this.BeforeRowCollapsedHandler = passin.BeforeRowCollapsedHandler;
			this.BeforeRowDeletedHandler = passin.BeforeRowDeletedHandler;
			this.BeforeRowTemplateCloseHandler = passin.BeforeRowTemplateCloseHandler;
			this.BeforeRowTemplateOpenHandler = passin.BeforeRowTemplateOpenHandler;
			this.BeforeRowExpandedHandler = passin.BeforeRowExpandedHandler;
			this.BeforeRowInsertHandler = passin.BeforeRowInsertHandler;
			this.BeforeRowSizeChangeHandler = passin.BeforeRowSizeChangeHandler;
			this.BeforeSelectChangeHandler = passin.BeforeSelectChangeHandler;
			this.DblClickHandler = passin.DblClickHandler;
			this.EditKeyDownHandler = passin.EditKeyDownHandler;
			this.EditKeyUpHandler = passin.EditKeyUpHandler;
			this.GridCornerImageClickHandler = passin.GridCornerImageClickHandler;
			this.CellChangeHandler = passin.CellChangeHandler;
			this.CellClickHandler = passin.CellClickHandler;
			this.ClickCellButtonHandler = passin.ClickCellButtonHandler;
			this.ColumnDragHandler = passin.ColumnDragHandler;
			this.ColumnHeaderClickHandler = passin.ColumnHeaderClickHandler;
			this.InitializeLayoutHandler = passin.InitializeLayoutHandler;
			this.InitializeRowHandler = passin.InitializeRowHandler;
			this.KeyDownHandler = passin.KeyDownHandler;
			this.KeyUpHandler = passin.KeyUpHandler;
			this.MouseDownHandler = passin.MouseDownHandler;
			this.MouseOverHandler = passin.MouseOverHandler;
			this.MouseOutHandler = passin.MouseOutHandler;
			this.MouseUpHandler = passin.MouseUpHandler;
			this.RowSelectorClickHandler = passin.RowSelectorClickHandler;
			this.TemplateUpdateCellsHandler = passin.TemplateUpdateCellsHandler;
			this.TemplateUpdateControlsHandler = passin.TemplateUpdateControlsHandler;
			this.ValueListSelChangeHandler = passin.ValueListSelChangeHandler;
			this.XmlHTTPResponseHandler = passin.XmlHTTPResponseHandler;
			this.AfterSortColumnHandler = passin.AfterSortColumnHandler;
			this.BeforeSortColumnHandler = passin.BeforeSortColumnHandler;
			this.AfterRowUpdateHandler = passin.AfterRowUpdateHandler;
			this.BeforeRowUpdateHandler = passin.BeforeRowUpdateHandler;

			// Returning this lets a caller chain the copy or use it in an expression. The same
			// instance is returned whether or not anything was copied.
			return this;
		}

		#endregion // CopyFrom
	}
}
