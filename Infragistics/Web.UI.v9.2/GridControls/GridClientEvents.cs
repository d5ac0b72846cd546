using System.Web;
using System.Web.UI;
using System.ComponentModel;

using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Linq;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Encapsulates the GridClientEvents for the Grid control
	/// </summary>
	public class GridClientEvents : ClientEventsBase
	{
        /// <summary>
        /// The IDs are 1-based and must follow the order of _namesLocal.
        /// </summary>
        private const int AJAXResponseID = 1;
		private const int KeyDownID = 2;
		private const int KeyPressID = 3;
		private const int KeyUpID = 4;
		private const int MouseOverID = 5;
		private const int MouseOutID = 6;
		private const int MouseMoveID = 7;
		private const int MouseDownID = 8;
		private const int MouseUpID = 9;
		private const int ClickID = 10;
		private const int ContextMenuID = 11;
		private const int DoubleClickID = 12;

		private const int NumberOfPropertiesLocal = 12;
		/// <summary>
		/// One more than the local count, presumably to allow for a slot held by the base class.
		/// </summary>
		protected const int NumberOfProperties = NumberOfPropertiesLocal + 1;//add +1 when insert a new property

		protected internal GridClientEvents(WebDataGrid owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			this.AddNames(GridClientEvents._namesLocal);
		}

        /// <summary>
        /// Gets or sets the client-side event handler that is invoked after a response has been received from an AJAX request. 
        /// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_CV_GridEventsAJAXResponse")]
        public string AJAXResponse
		{
			get { return this.GetProperty(AJAXResponseID); }
			set { this.SetProperty(AJAXResponseID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the KeyDown event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyDown")]
		[DefaultValue("")]
		public string KeyDown
		{
			get { return this.GetProperty(KeyDownID); }
			set { this.SetProperty(KeyDownID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the KeyPress event occurs.
		/// </summary>
		[LocalizedDescription("LD_CV_GridEventsKeyPress")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string KeyPress
		{
			get { return this.GetProperty(KeyPressID); }
			set { this.SetProperty(KeyPressID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the KeyUp event occurs.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyUp")]
		public string KeyUp
		{
			get { return this.GetProperty(KeyUpID); }
			set { this.SetProperty(KeyUpID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the MouseOver event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseOver")]
		[DefaultValue("")]
		public string MouseOver
		{
			get { return this.GetProperty(MouseOverID); }
			set { this.SetProperty(MouseOverID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the MouseOut event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_GridEventsMouseOut")]
		public string MouseOut
		{
			get { return this.GetProperty(MouseOutID); }
			set { this.SetProperty(MouseOutID, value); }
		}
		
        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the MouseMove event occurs.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_GridEventsMouseMove")]
		[NotifyParentProperty(true)]
		public string MouseMove
		{
			get { return this.GetProperty(MouseMoveID); }
			set { this.SetProperty(MouseMoveID, value); }
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is invoked when the MouseDown event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_GridEventsMouseDown")]
		public string MouseDown
		{
			get { return this.GetProperty(MouseDownID); }
			set { this.SetProperty(MouseDownID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the MouseUp event occurs.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_GridEventsMouseUp")]
		[NotifyParentProperty(true)]
		public string MouseUp
		{
			get { return this.GetProperty(MouseUpID); }
			set { this.SetProperty(MouseUpID, value); }
		}
		
        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the ContextMenu event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_GridEventsContextMenu")]
		public string ContextMenu
		{
			get { return this.GetProperty(GridClientEvents.ContextMenuID); }
			set { this.SetProperty(GridClientEvents.ContextMenuID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the Click event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_GridEventsClick")]
		public string Click
		{
			get { return GetProperty(GridClientEvents.ClickID); }
			set { SetProperty(GridClientEvents.ClickID, value); }
		}

        /// <summary>
		/// Gets or sets the client-side event handler that is invoked when the DoubleClick event occurs.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDoubleClick")]
		[DefaultValue("")]
		public string DoubleClick
		{
			get { return this.GetProperty(GridClientEvents.DoubleClickID); }
			set { this.SetProperty(GridClientEvents.DoubleClickID, value); }
		}

		// indicates the postback association for the Keydown event
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			if (indexOfClientEventName == KeyDownID)
				return AutoPostBackFlag.Off;
			return base.PostBackAction(indexOfClientEventName);
		}

		/// <summary>
		/// The order must match the ID constants above, where AJAXResponse is 1 and DoubleClick is
		/// 12. Adding a name also means changing NumberOfPropertiesLocal.
		/// </summary>
		private static string[] _namesLocal = new string[]
        {
            "AJAXResponse",
            "KeyDown",
            "KeyPress",
            "KeyUp",
            "MouseOver",
            "MouseOut",
            "MouseMove",
            "MouseDown",
            "MouseUp",
            "Click",
            "ContextMenu",
            "DoubleClick"
        };
	}
}
