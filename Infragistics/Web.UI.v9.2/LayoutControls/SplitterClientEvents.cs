/*
 * Exposes the WebSplitter's client-side event handler names as string properties. Each one is
 * stored in an integer slot of the base class, and the constructor registers the matching names.
 * PostBackAction lets only the Collapsed, Expanded and SplitterBarPositionChanged events request a
 * postback, using flags read once from the owning splitter.
 */
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
    /// Client Event Class for WebSplitter
	/// </summary>
	public class SplitterClientEvents : ClientEventsBase
	{

        /// <summary>
        /// Slot IDs run from 1 to 14. ID n pairs with entry n-1 of _namesLocal; for example, ID 1
        /// SplitterBarMouseDown is entry 0 and ID 14 Loaded is entry 13. Reordering either list
        /// breaks that pairing.
        /// </summary>
        private const int SplitterBarMouseDownID = 1;
        private const int SplitterBarMouseUpID = 2;
        private const int SplitterBarMouseOverID = 3;
        private const int SplitterBarMouseOutID = 4;
        private const int SplitterBarMovingID = 5;
        private const int SplitterBarPositionChangingID = 6;
        private const int SplitterBarPositionChangedID = 7;
        private const int CollapseButtonMouseOverID = 8;
        private const int CollapseButtonMouseOutID = 9;
        private const int CollapsingID = 10;
        private const int CollapsedID = 11;
        private const int ExpandingID = 12;
        private const int ExpandedID = 13;
        private const int LoadedID = 14;

        /// <summary>
        /// The total is 15 because the IDs start at 1, so index 0 is counted as well.
        /// </summary>
        private const int NumberOfPropertiesLocal = 14;
        
        /// <summary>
        /// Number of properties this kind of object takes
        /// </summary>
        protected const int NumberOfProperties = NumberOfPropertiesLocal + 1;

        /// <summary>
		/// Ctor
		/// </summary>
		protected internal SplitterClientEvents(WebSplitter owner, bool trackViewState) : base(owner, trackViewState)
		{
			// The names are registered in slot order, which lets the base class map each slot ID
			// to its event name.
			AddNames(_namesLocal);
		}

        #region Events
        /// <summary>
        /// Gets or sets the SplitterBarMouseDown
        /// </summary>
		[LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarMouseDown
		{
			get { return GetProperty(SplitterBarMouseDownID); }
			set { SetProperty(SplitterBarMouseDownID, value); }
        }

        /// <summary>
        /// Gets or sets the SplitterBarMouseUp
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseUp")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarMouseUp
		{
			get { return GetProperty(SplitterBarMouseUpID); }
			set { SetProperty(SplitterBarMouseUpID, value); }
        }

        /// <summary>
        /// Gets or sets the SplitterBarMouseOver
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarMouseOver
		{
			get { return GetProperty(SplitterBarMouseOverID); }
			set { SetProperty(SplitterBarMouseOverID, value); }
        }

        /// <summary>
        /// Gets or sets the SplitterBarMouseOut
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarMouseOut
		{
			get { return GetProperty(SplitterBarMouseOutID); }
			set { SetProperty(SplitterBarMouseOutID, value); }
        }

        /// <summary>
        /// Gets or sets the SplitterBarMoving
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMoving")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarMoving
		{
			get { return GetProperty(SplitterBarMovingID); }
			set { SetProperty(SplitterBarMovingID, value); }
        }

        /// <summary>
        /// Gets or sets the SplitterBarPositionChanging
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarPositionChanging")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarPositionChanging
		{
			get { return GetProperty(SplitterBarPositionChangingID); }
			set { SetProperty(SplitterBarPositionChangingID, value); }
        }

        /// <summary>
        /// Gets or sets the SplitterBarPositionChanged
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarPositionChanged")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SplitterBarPositionChanged
		{
			get { return GetProperty(SplitterBarPositionChangedID); }
			set { SetProperty(SplitterBarPositionChangedID, value); }
        }

        /// <summary>
        /// Gets or sets the CollapseButtonMouseOver
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_CollapseButtonMouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CollapseButtonMouseOver
		{
			get { return GetProperty(CollapseButtonMouseOverID); }
			set { SetProperty(CollapseButtonMouseOverID, value); }
        }

        /// <summary>
        /// Gets or sets the CollapseButtonMouseOut
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_CollapseButtonMouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CollapseButtonMouseOut
		{
			get { return GetProperty(CollapseButtonMouseOutID); }
			set { SetProperty(CollapseButtonMouseOutID, value); }
        }

        /// <summary>
        /// Gets or sets the Collapsing
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_Collapsing")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Collapsing
		{
			get { return GetProperty(CollapsingID); }
			set { SetProperty(CollapsingID, value); }
        }

        /// <summary>
        /// Gets or sets the Collapsed
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_Collapsed")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Collapsed
		{
			get { return GetProperty(CollapsedID); }
			set { SetProperty(CollapsedID, value); }
        }

        /// <summary>
        /// Gets or sets the Expanding
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_Expanding")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Expanding
		{
			get { return GetProperty(ExpandingID); }
			set { SetProperty(ExpandingID, value); }
        }

        /// <summary>
        /// Gets or sets the Expanded
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_Expanded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Expanded
		{
			get { return GetProperty(ExpandedID); }
			set { SetProperty(ExpandedID, value); }
        }

        /// <summary>
        /// Gets or sets the Loaded
        /// </summary>
        [LocalizedDescription("LD_SplitterClientEvents_P_Loaded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Loaded
		{
            get { return GetProperty(LoadedID); }
            set { SetProperty(LoadedID, value); }
        }
        #endregion Events

        private SplitterAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                // The flags are fetched from the owning splitter on first use and then reused. A
                // null result is fetched again on the next call.
                if (_autoPostBack == null)
                {
                    _autoPostBack = ((WebSplitter)(this.Owner)).AutoPostBackFlags;
                }
                return _autoPostBack;
            }
        }
        SplitterAutoPostBackFlags _autoPostBack;

        /// <summary>
        /// Should not be called directly - override
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Only three events can cause a postback, each governed by its own flag. Every other
            // event returns Off.
            switch (indexOfClientEventName)
            {
                case CollapsedID: return this.AutoPostBackFlags.Collapsed;
                case ExpandedID: return this.AutoPostBackFlags.Expanded;
                case SplitterBarPositionChangedID: return this.AutoPostBackFlags.SplitterBarPositionChanged;
                default: return AutoPostBackFlag.Off;
            }
        }
        
        /// <summary>
        /// The order must match the slot IDs above.
        /// </summary>
        private static string[] _namesLocal = new string[] {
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
            "Loaded"};
    }
}
