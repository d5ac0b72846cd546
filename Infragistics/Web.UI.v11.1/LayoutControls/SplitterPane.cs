using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	#region [SplitterClientEvents]

	/// <summary>
	/// Client side event handlers of the splitter.
	/// </summary>
	public class SplitterClientEvents : ClientEventsBase
	{

		#region [Members]

		private const string ClientSideEventEditorType = "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Client event IDs start at 3 because the base class holds the names before them. Each ID
		/// must equal the position of its name once _namesLocal is appended, so 3 maps to
		/// "SplitterBarMouseDown" and 16 maps to "Loaded".
		/// </summary>
		private const int SplitterBarMouseDownID = 3;
		private const int SplitterBarMouseUpID = 4;
		private const int SplitterBarMouseOverID = 5;
		private const int SplitterBarMouseOutID = 6;
		private const int SplitterBarMovingID = 7;
		private const int SplitterBarPositionChangingID = 8;
		private const int SplitterBarPositionChangedID = 9;
		private const int CollapseButtonMouseOverID = 10;
		private const int CollapseButtonMouseOutID = 11;
		private const int CollapsingID = 12;
		private const int CollapsedID = 13;
		private const int ExpandingID = 14;
		private const int ExpandedID = 15;
		private const int LoadedID = 16;
		/// <summary>
		/// This must equal the length of _namesLocal, which is 14 names covering IDs 3 through 16.
		/// </summary>
		private const int NumberOfPropertiesLocal = 14;

		/// <summary>
		/// Total number of client events.
		/// </summary>
		protected const int NumberOfProperties = 17;

		private SplitterAutoPostBackFlags _autoPostBack;

		/// <summary>
		/// The order of these names is fixed by the ID constants above. Reordering or inserting a
		/// name shifts every later ID onto the wrong handler.
		/// </summary>
		private static string[] _namesLocal = new string[]
		{
			"SplitterBarMouseDown",
			"SplitterBarMouseUp",
			"SplitterBarMouseOver",
			"SplitterBarMouseOut",
			"SplitterBarMoving",
			"SplitterBarPositionChanging",
			"SplitterBarPositionChanged",
			"CollapseButtonMouseOver",
			"CollapseButtonMouseOut",
			"Collapsing",
			"Collapsed",
			"Expanding",
			"Expanded",
			"Loaded"
		};

		#endregion [Members]

		#region [Constructors]

		/// <summary>
		/// Creates the client events of a splitter.
		/// </summary>
		/// <param name="owner">Owning splitter.</param>
		/// <param name="trackViewState">Whether view state is tracked.</param>
		protected internal SplitterClientEvents(WebSplitter owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			// The local names are appended after the base names, so the position of each name
			// lines up with its ID constant.
			this.AddNames(_namesLocal);
		}

		#endregion [Constructors]

		#region [Properties]

		/// <summary>
		/// Handler of the mouse down event on the splitter bar.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarMouseDown
		{
			// Every handler accessor reads and writes by ID. A wrong ID silently stores the
			// handler under another event.
			get { return this.GetProperty(SplitterBarMouseDownID); }
			set { this.SetProperty(SplitterBarMouseDownID, value); }
		}

		/// <summary>
		/// Handler of the mouse up event on the splitter bar.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseUp")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarMouseUp
		{
			get { return this.GetProperty(SplitterBarMouseUpID); }
			set { this.SetProperty(SplitterBarMouseUpID, value); }
		}

		/// <summary>
		/// Handler of the mouse over event on the splitter bar.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarMouseOver
		{
			get { return this.GetProperty(SplitterBarMouseOverID); }
			set { this.SetProperty(SplitterBarMouseOverID, value); }
		}

		/// <summary>
		/// Handler of the mouse out event on the splitter bar.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarMouseOut
		{
			get { return this.GetProperty(SplitterBarMouseOutID); }
			set { this.SetProperty(SplitterBarMouseOutID, value); }
		}

		/// <summary>
		/// Handler raised while the splitter bar is moving.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMoving")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterBarPositionCancelEventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarMoving
		{
			get { return this.GetProperty(SplitterBarMovingID); }
			set { this.SetProperty(SplitterBarMovingID, value); }
		}

		/// <summary>
		/// Handler raised before the position of the splitter bar changes.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarPositionChanging")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterBarPositionCancelEventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarPositionChanging
		{
			get { return this.GetProperty(SplitterBarPositionChangingID); }
			set { this.SetProperty(SplitterBarPositionChangingID, value); }
		}

		/// <summary>
		/// Handler raised after the position of the splitter bar changed.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarPositionChanged")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterBarPositionEventArgs" })]
		[SwitchToDesignView(true)]
		public string SplitterBarPositionChanged
		{
			get { return this.GetProperty(SplitterBarPositionChangedID); }
			set { this.SetProperty(SplitterBarPositionChangedID, value); }
		}

		/// <summary>
		/// Handler of the mouse over event on the collapse button.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_CollapseButtonMouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string CollapseButtonMouseOver
		{
			get { return this.GetProperty(CollapseButtonMouseOverID); }
			set { this.SetProperty(CollapseButtonMouseOverID, value); }
		}

		/// <summary>
		/// Handler of the mouse out event on the collapse button.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_CollapseButtonMouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string CollapseButtonMouseOut
		{
			get { return this.GetProperty(CollapseButtonMouseOutID); }
			set { this.SetProperty(CollapseButtonMouseOutID, value); }
		}

		/// <summary>
		/// Handler raised before a pane collapses.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_Collapsing")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateCancelEventArgs" })]
		[SwitchToDesignView(true)]
		public string Collapsing
		{
			get { return this.GetProperty(CollapsingID); }
			set { this.SetProperty(CollapsingID, value); }
		}

		/// <summary>
		/// Handler raised after a pane collapsed.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_Collapsed")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateEventArgs" })]
		[SwitchToDesignView(true)]
		public string Collapsed
		{
			get { return this.GetProperty(CollapsedID); }
			set { this.SetProperty(CollapsedID, value); }
		}

		/// <summary>
		/// Handler raised before a pane expands.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_Expanding")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateCancelEventArgs" })]
		[SwitchToDesignView(true)]
		public string Expanding
		{
			get { return this.GetProperty(ExpandingID); }
			set { this.SetProperty(ExpandingID, value); }
		}

		/// <summary>
		/// Handler raised after a pane expanded.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_Expanded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateEventArgs" })]
		[SwitchToDesignView(true)]
		public string Expanded
		{
			get { return this.GetProperty(ExpandedID); }
			set { this.SetProperty(ExpandedID, value); }
		}

		/// <summary>
		/// Handler raised when the splitter is loaded.
		/// </summary>
		[Editor(ClientSideEventEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_SplitterClientEvents_P_Loaded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
		[SwitchToDesignView(true)]
		public string Loaded
		{
			get { return this.GetProperty(LoadedID); }
			set { this.SetProperty(LoadedID, value); }
		}

		/// <summary>
		/// The flags are read from the owning splitter on first use and then cached. The owner must
		/// be a WebSplitter, otherwise the cast throws.
		/// </summary>
		private SplitterAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_autoPostBack == null)
				{
					_autoPostBack = ((WebSplitter)this.Owner).AutoPostBackFlags;
				}
				return _autoPostBack;
			}
		}

		#endregion [Properties]

		#region [Methods]

		/// <summary>
		/// Returns the postback action of a client event.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of the client event.</param>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// Only Collapsed, Expanded and SplitterBarPositionChanged can cause a postback, and
			// each is governed by the splitter's own flag. Every other event, including the
			// cancelable "-ing" events, always reports Off.
			switch (indexOfClientEventName)
			{
				case CollapsedID:
					return this.AutoPostBackFlags.Collapsed;
				case ExpandedID:
					return this.AutoPostBackFlags.Expanded;
				case SplitterBarPositionChangedID:
					return this.AutoPostBackFlags.SplitterBarPositionChanged;
				default:
					return AutoPostBackFlag.Off;
			}
		}

		#endregion [Methods]
	}

	#endregion [SplitterClientEvents]

	#region [SplitterPane]

	/// <summary>
	/// A pane of the splitter.
	/// </summary>
	public class SplitterPane : ContentPane
	{

		#region [Members]

		/// <summary>
		/// Slots 0 to 4 belong to the base pane, so these indices start at 5. The last index must
		/// stay below PropCount.
		/// </summary>
		private const int CollapsedIndex = 5;
		private const int CollapsedDirectionIndex = 6;
		private const int LockedIndex = 7;
		private const int MaxSizeIndex = 8;
		private const int MinSizeIndex = 9;
		private const int SizeIndex = 10;

		/// <summary>
		/// This is sent to the client only when it is greater than zero. Zero or a negative value
		/// writes nothing.
		/// </summary>
		internal int MarginFlag;

		/// <summary>
		/// This is sent to the client only when it is non-empty, so the empty default writes
		/// nothing.
		/// </summary>
		internal string InitialSize = string.Empty;

		#endregion [Members]

		#region [Properties]

		/// <summary>
		/// Visibility of the pane.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Css class of the pane.
		/// </summary>
		[LocalizedDescription("LD_SplitterPane_P_CssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public new string CssClass
		{
			get { return base.CssClass; }
			set { base.CssClass = value; }
		}

		/// <summary>
		/// Whether the pane is collapsed.
		/// </summary>
		[LocalizedDescription("LD_SplitterPane_P_Collapsed")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool Collapsed
		{
			get { return this.GetValue(CollapsedIndex, false); }
			set { this.SetValue(CollapsedIndex, value); }
		}

		/// <summary>
		/// Direction in which the pane is collapsed.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(CollapseDirection.None)]
		[LocalizedDescription("LD_SplitterPane_P_CollapsedDirection")]
		public CollapseDirection CollapsedDirection
		{
			// The value is stored as an int and cast back. The default None is returned when
			// nothing has been stored.
			get { return (CollapseDirection)this.GetValue(CollapsedDirectionIndex, (int)CollapseDirection.None); }
			set { this.SetValue(CollapsedDirectionIndex, value); }
		}

		/// <summary>
		/// Whether the size of the pane is locked.
		/// </summary>
		[LocalizedDescription("LD_SplitterPane_P_Locked")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Locked
		{
			get { return this.GetValue(LockedIndex, false); }
			set { this.SetValue(LockedIndex, value); }
		}

		/// <summary>
		/// Maximum size of the pane, in pixels or percent.
		/// </summary>
		[LocalizedDescription("LD_SplitterPane_P_MaxSize")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		public Unit MaxSize
		{
			// An empty Unit means no maximum is set.
			get { return this.GetValue(MaxSizeIndex, Unit.Empty, false); }
			set
			{
				ValidateSize(value,
					"LS_SplitterPane_MaxSizeNegativeException", "SplitterPane.MaxSize property can not be set to negative value",
					"LS_SplitterPane_MaxSizeUnitException", "SplitterPane.MaxSize property can be set only to UnitType Pixel or Percentage");
				// Sizes are stored as invariant-culture strings so that a value such as "12.5%"
				// round-trips the same on servers with any culture. An empty Unit is stored as an
				// empty string.
				this.SetValue(MaxSizeIndex, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Minimum size of the pane, in pixels or percent.
		/// </summary>
		[LocalizedDescription("LD_SplitterPane_P_MinSize")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "10px")]
		public Unit MinSize
		{
			// When nothing has been stored, the minimum falls back to 10 pixels, which matches the
			// DefaultValue attribute.
			get { return this.GetValue(MinSizeIndex, Unit.Pixel(10), false); }
			set
			{
				ValidateSize(value,
					"LS_SplitterPane_MinSizeNegativeException", "SplitterPane.MinSize property can not be set to negative value",
					"LS_SplitterPane_MinSizeUnitException", "SplitterPane.MinSize property can be set only to UnitType Pixel or Percentage");
				// The string is written in the invariant culture, for the same round-trip reason
				// as MaxSize.
				this.SetValue(MinSizeIndex, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Size of the pane, in pixels or percent.
		/// </summary>
		[LocalizedDescription("LD_SplitterPane_P_Size")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		public Unit Size
		{
			// An empty Unit means no explicit size is set.
			get { return this.GetValue(SizeIndex, Unit.Empty, false); }
			set
			{
				ValidateSize(value,
					"LS_SplitterPane_SizeNegativeException", "SplitterPane.Size property can not be set to negative value",
					"LS_SplitterPane_SizeUnitException", "SplitterPane.Size property can be set only to UnitType Pixel or Percentage");
				this.SetValue(SizeIndex, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Number of stored properties.
		/// </summary>
		protected override int PropCount
		{
			// There are 11 slots, which covers indices 0 through 10. Raising this is required
			// whenever a new index above SizeIndex is added.
			get { return 11; }
		}

		#endregion [Properties]

		#region [Methods]

		/// <summary>
		/// Writes the properties sent to the client.
		/// </summary>
		protected override void SaveClientProperties()
		{
			// These client-only values are written before the base properties. An empty
			// InitialSize or a zero MarginFlag writes nothing.
			if (this.InitialSize.Length > 0)
			{
				this.WriteClientOnlyProperty("size", this.InitialSize);
			}
			if (this.MarginFlag > 0)
			{
				this.WriteClientOnlyProperty("margin", this.MarginFlag);
			}
			base.SaveClientProperties();
		}

		/// <summary>
		/// An empty Unit always passes. Otherwise the sign is checked before the unit type, so
		/// "-5em" reports the negative-value message. Zero is accepted; only Pixel and Percentage
		/// pass the type check.
		/// </summary>
		private static void ValidateSize(Unit value, string negativeKey, string negativeText, string unitKey, string unitText)
		{
			if (value.IsEmpty)
			{
				return;
			}
			// The message is resolved by key, and the text given here is used when no string is
			// found.
			if (value.Value < 0d)
			{
				throw new ArgumentException(GetMessage(negativeKey, negativeText));
			}
			if (value.Type != UnitType.Pixel && value.Type != UnitType.Percentage)
			{
				throw new ArgumentException(GetMessage(unitKey, unitText));
			}
		}

		private static string GetMessage(string key, string fallback)
		{
			// A null or empty lookup result falls back to the supplied text, so the exception
			// message is never empty.
			string message = SR.GetString(key);
			if (string.IsNullOrEmpty(message))
			{
				message = fallback;
			}
			return message;
		}

		#endregion [Methods]
	}

	#endregion [SplitterPane]

	#region [SplitterPaneCollection]

	/// <summary>
	/// Collection of the panes of a splitter.
	/// </summary>
	public class SplitterPaneCollection : LayoutPaneCollection
	{

		#region [Properties]

		internal WebSplitter WebSplitter
		{
			// This is null when the owning control is not a WebSplitter.
			get { return base.ControlMain as WebSplitter; }
		}

		/// <summary>
		/// Pane at the given index.
		/// </summary>
		/// <param name="index">Index of the pane.</param>
		public new SplitterPane this[int index]
		{
			// The cast throws InvalidCastException if the slot holds a pane that is not a
			// SplitterPane.
			get { return (SplitterPane)base[index]; }
			set { base[index] = value; }
		}

		#endregion [Properties]

		#region [Methods]

		/// <summary>
		/// Creates a new pane and adds it to the collection.
		/// </summary>
		/// <returns>The new pane.</returns>
		public SplitterPane Add()
		{
			// The created pane is cast to SplitterPane, so the collection's factory must produce
			// SplitterPane instances.
			SplitterPane pane = (SplitterPane)this.CreateLayoutPane();
			this.Add(pane);
			return pane;
		}

		/// <summary>
		/// Adds a pane to the collection.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void Add(SplitterPane pane)
		{
			this.InternalAdd(pane);
		}

		/// <summary>
		/// Inserts a pane at the given index.
		/// </summary>
		/// <param name="index">Index of insertion.</param>
		/// <param name="pane">The pane.</param>
		public void Insert(int index, SplitterPane pane)
		{
			base.InternalInsert(index, pane);
		}

		/// <summary>
		/// Removes a pane from the collection.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void Remove(SplitterPane pane)
		{
			base.Remove(pane);
		}

		/// <summary>
		/// Returns the index of a pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public int IndexOf(SplitterPane pane)
		{
			return base.IndexOf(pane);
		}

		/// <summary>
		/// Whether the collection contains a pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public bool Contains(SplitterPane pane)
		{
			return base.Contains(pane);
		}

		#endregion [Methods]
	}

	#endregion [SplitterPaneCollection]
}
