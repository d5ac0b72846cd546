/*
 * Exposes the grid's client-side event handlers as string properties, each stored in and read from
 * the base class under a fixed numeric ID. The constructor registers the local event names with
 * the base. Each property's getter and setter pass the same ID to GetProperty and SetProperty, so
 * the name array, the ID constants and the properties must stay in matching order. Attributes on
 * each property give the handler's argument list and its design-time editor. PostBackAction
 * chooses the postback mode per event ID: key down never posts back, the header check box clicked
 * event follows the owning grid's flags, and the rest defer to the base.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls 
{
	/// <summary>
	/// Collection class that represents client-side events associated with a 
	/// <see cref="WebDataGrid"/> control.
	/// </summary>
	public class GridClientEvents : ClientEventsBase
	{
		/// <summary>
		/// Entry i of this array pairs with ID 3 + i; for example "Click" sits at index 8 and
		/// ClickID is 11. The array is sized by NumberOfPropertiesLocal, so adding a name without
		/// raising that constant, or the reverse, fails to compile.
		/// </summary>
		private static string[] _namesLocal = new string[NumberOfPropertiesLocal] 
			{	
				"KeyDown", "KeyPress", "KeyUp", 
				"MouseOver", "MouseOut", "MouseMove",
				"MouseDown", "MouseUp", "Click",
				"ContextMenu", "DoubleClick", "DataBinding",
				"DataBound", "HeaderCheckBoxClicking", "HeaderCheckBoxClicked"
			};

		/// <summary>
		/// Local IDs run contiguously from 3 to 17. This class declares no ID below 3, but
		/// NumberOfProperties still counts those three slots (3 + 15 = 18).
		/// </summary>
		private const int KeyDownID = 3;
		private const int KeyPressID = 4;
		private const int KeyUpID = 5;
		private const int MouseOverID = 6;
		private const int MouseOutID = 7;
		private const int MouseMoveID = 8;
		private const int MouseDownID = 9;
		private const int MouseUpID = 10;
		private const int ClickID = 11;
		private const int ContextMenuID = 12;
		private const int DoubleClickID = 13;
		private const int DataBindingID = 14;
		private const int DataBoundID = 15;
		private const int HeaderCheckBoxClickingID = 16;
		private const int HeaderCheckBoxClickedID = 17;
		/// <summary>
		/// Must equal the number of names in _namesLocal and the number of local IDs (17 - 3 + 1 =
		/// 15).
		/// </summary>
		private const int NumberOfPropertiesLocal = 15;
		/// <summary>
		/// Equals one past the highest ID used here (17 + 1), so it counts the three slots below
		/// KeyDownID as well as the fifteen local ones.
		/// </summary>
		protected const int NumberOfProperties = 18;

		/// <summary>
		/// Each EditorAttribute receives this assembly-qualified type name as a string, so the
		/// editor type is resolved by name when the designer loads it rather than referenced at
		/// compile time.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";



		/// <summary>
		/// Hands the owner and the view-state flag to the base, then registers the fifteen local
		/// names. PostBackAction later casts the owner back to WebDataGrid.
		/// </summary>
		protected internal GridClientEvents( WebDataGrid owner, bool trackViewState )
			: base( owner, trackViewState )
		{
			AddNames( _namesLocal );
		}

		/// <summary>
		/// ClientSideEventArguments lists the handler's parameters as name/type pairs. The three
		/// key events pass BrowserEventArgs, while the mouse, click and context menu events below
		/// pass ItemEventArgs.
		/// </summary>
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.BrowserEventArgs" } )]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyDown")]
		public string KeyDown
		{
			get
			{
				// Reads the handler stored under KeyDownID. Every property here follows this
				// pattern, so a property's getter and setter must use the same ID.
				return this.GetProperty( GridClientEvents.KeyDownID );
			}
			set
			{
				this.SetProperty( GridClientEvents.KeyDownID, value );
			}
		}

		[ClientSideEventArguments(
            new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.BrowserEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyPress")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string KeyPress
		{
			get
			{
				return this.GetProperty( GridClientEvents.KeyPressID );
			}
			set
			{
				this.SetProperty( GridClientEvents.KeyPressID, value );
			}
		}

		[DefaultValue("")]
		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.BrowserEventArgs" } )]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyUp")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string KeyUp
		{
			get
			{
				return this.GetProperty( GridClientEvents.KeyUpID );
			}
			set
			{
				this.SetProperty( GridClientEvents.KeyUpID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseOver")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseOver
		{
			get
			{
				return this.GetProperty( GridClientEvents.MouseOverID );
			}
			set
			{
				this.SetProperty( GridClientEvents.MouseOverID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseOut")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseOut
		{
			get
			{
				return this.GetProperty( GridClientEvents.MouseOutID );
			}
			set
			{
				this.SetProperty( GridClientEvents.MouseOutID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseMove")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseMove
		{
			get
			{
				return this.GetProperty( GridClientEvents.MouseMoveID );
			}
			set
			{
				this.SetProperty( GridClientEvents.MouseMoveID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseDown")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseDown
		{
			get
			{
				return this.GetProperty( GridClientEvents.MouseDownID );
			}
			set
			{
				this.SetProperty( GridClientEvents.MouseDownID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseUp")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseUp
		{
			get
			{
				return this.GetProperty( GridClientEvents.MouseUpID );
			}
			set
			{
				this.SetProperty( GridClientEvents.MouseUpID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsContextMenu")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string ContextMenu
		{
			get
			{
				return this.GetProperty( GridClientEvents.ContextMenuID );
			}
			set
			{
				this.SetProperty( GridClientEvents.ContextMenuID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsClick")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string Click
		{
			get
			{
				return this.GetProperty( GridClientEvents.ClickID );
			}
			set
			{
				this.SetProperty( GridClientEvents.ClickID, value );
			}
		}

		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDoubleClick")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string DoubleClick
		{
			get
			{
				return this.GetProperty( GridClientEvents.DoubleClickID );
			}
			set
			{
				this.SetProperty( GridClientEvents.DoubleClickID, value );
			}
		}

		/// <summary>
		/// The data binding handler receives CancelEventArgs, while DataBound below is given only
		/// the sender.
		/// </summary>
		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid",
			"eventArgs", "Infragistics.Web.UI.CancelEventArgs" } )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDataBinding")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string DataBinding
		{
			get
			{
				return this.GetProperty( GridClientEvents.DataBindingID );
			}
			set
			{
				this.SetProperty( GridClientEvents.DataBindingID, value );
			}
		}

		/// <summary>
		/// Only the sender pair is listed, so this handler gets no event arguments object.
		/// </summary>
		[ClientSideEventArguments(
			new string[] { "sender", "Infragistics.Web.UI.WebDataGrid"
			} )]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDataBound")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string DataBound
		{
			get
			{
				return this.GetProperty( GridClientEvents.DataBoundID );
			}
			set
			{
				this.SetProperty( GridClientEvents.DataBoundID, value );
			}
		}

        /// <summary>
        /// Clicking lists a cancelable argument type and Clicked a non-cancelable one. Only Clicked
        /// has special handling in PostBackAction.
        /// </summary>
        [ClientSideEventArguments(
            new string[] { "sender", "Infragistics.Web.UI.WebDataGrid", 
            "eventArgs", "Infragistics.Web.UI.CancelHeaderCheckBoxEventArgs" })]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_CV_GridEventsHeaderCheckBoxClicking")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [SwitchToDesignView(true)]
        public string HeaderCheckBoxClicking
        {
            get
            {
                return this.GetProperty(GridClientEvents.HeaderCheckBoxClickingID);
            }
            set
            {
                this.SetProperty(GridClientEvents.HeaderCheckBoxClickingID, value);
            }
        }

        [ClientSideEventArguments(
            new string[] { "sender", "Infragistics.Web.UI.WebDataGrid", 
            "eventArgs", "Infragistics.Web.UI.HeaderCheckBoxEventArgs" })]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_CV_GridEventsHeaderCheckBoxClicked")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [SwitchToDesignView(true)]
        public string HeaderCheckBoxClicked
        {
            get
            {
                return this.GetProperty(GridClientEvents.HeaderCheckBoxClickedID);
            }
            set
            {
                this.SetProperty(GridClientEvents.HeaderCheckBoxClickedID, value);
            }
        }



        /// <summary>
        /// Returns the postback mode for the event with the given ID. For HeaderCheckBoxClickedID:
        /// with the grid's HeaderCheckBoxChecked flag set and EnableAjax true it yields Async, and
        /// with EnableAjax false it yields On. With the flag cleared it yields Off, whatever
        /// EnableAjax is.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
	        // don't post back for key down events
	        if ( indexOfClientEventName == GridClientEvents.KeyDownID ) {
		        // This branch returns before the base is consulted, so no base setting can turn
		        // postback on for KeyDown.
		        return AutoPostBackFlag.Off;
	        }

            // set post back actions
            if(indexOfClientEventName == GridClientEvents.HeaderCheckBoxClickedID)
            {
                // The cast relies on Owner being the WebDataGrid passed to the constructor.
                WebDataGrid grid = (WebDataGrid)Owner;

                // The grid-level flag is checked first, so it gates both the full and the
                // asynchronous postback.
                if(!grid.AutoPostBackFlags.HeaderCheckBoxChecked)
                    return AutoPostBackFlag.Off;

                // With AJAX disabled the event triggers a full postback instead of an asynchronous
                // one.
                if(!grid.EnableAjax)
                    return AutoPostBackFlag.On;

                return AutoPostBackFlag.Async;
            }

	        // Every other ID, including HeaderCheckBoxClickingID, takes the base class decision.
	        return base.PostBackAction( indexOfClientEventName );
        }
    }
}
