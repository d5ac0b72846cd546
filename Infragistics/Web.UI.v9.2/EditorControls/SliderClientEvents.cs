using System.Web;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Web.UI.Framework;

using Infragistics.Web.UI.Framework.Scripting;
using Infragistics.Web.UI.Framework.Utilities;
using Infragistics.Web.UI.Framework.HtmlTags;
using Infragistics.Web.UI.Framework.Theming;
using Infragistics.Web.UI.EditorControls.Util;
using Infragistics.Web.UI.Framework.Licensing;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    ///  Client-side event handler delegate values to be used for setting on <see cref="SliderClientEvents"/> object.
    ///  They are called in response to certain actions in the modeless control. 
    /// </summary>
    public class SliderClientEvents : ClientEventsBase
    {
        /// <summary>
        /// Each ID is the 1-based position of the matching name in _namesLocal. The values run
        /// without gaps from 1 to 21, and a new event has to take the next number and be appended
        /// to the end of that array.
        /// </summary>
        private const int ButtonMouseDownID = 1;
        private const int ButtonMouseOutID = 2;
        private const int ButtonMouseOverID = 3;
        private const int ThumbMouseDownID = 4;
        private const int ThumbMouseOutID = 5;
        private const int ThumbMouseOverID = 6;
        private const int ValueChangingID = 7;
        private const int ValueChangedID = 8;
        private const int TrackMouseDownID = 9;
        private const int TrackDoubleClickID = 10;
        private const int MarginMouseDownID = 11;
        private const int MarginDoubleClickID = 12;
        private const int TickmarkMouseDownID = 13;
        private const int TickmarkDoubleClickID = 14;
        private const int TickmarkLabelMouseDownID = 15;
        private const int TickmarkLabelDoubleClickID = 16;
        private const int FocusID = 17;
        private const int BlurID = 18;
        private const int KeyDownID = 19;
        private const int FormatValueLabelID = 20;
        private const int LoadedID = 21;

        /// <summary>
        /// Equals the count of local IDs and the length of _namesLocal (21). Keep all three in step
        /// when an event is added.
        /// </summary>
        private const int NumberOfPropertiesLocal = 21;
        /// <summary>
        /// One more than the local count (21 + 1 = 22). It hides the base constant of the same
        /// name, so code that reaches it through the base type still sees the base value.
        /// </summary>
        protected new const int NumberOfProperties = 22;

        #region Constructor and helper methods
        /// <summary>
        /// The owner is typed as WebSlider so that PostBackAction can cast Owner back to WebSlider
        /// to read its AutoPostBackFlags.
        /// </summary>
        protected internal SliderClientEvents(WebSlider owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // Registers the local event names with the base class. The ID constants used by the
            // properties depend on the order in which these names are added.
            this.AddNames(_namesLocal);
        }
        #endregion // Constructor and helper methods

        #region Public Methods and Properties

        /// <summary>
        /// A client-side event handler that is called when the mouse is down on one of the modeless control's buttons.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_SliderClientEvents_P_ButtonMouseDown")]
        public string ButtonMouseDown
        {
            // Every event property below follows the same pattern. Its getter and setter pass the
            // property's own ID constant to the base store, so copying one property for a new
            // event means changing the ID as well as the name.
            get { return this.GetProperty(ButtonMouseDownID); }
            set { this.SetProperty(ButtonMouseDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse goes out of one of the modeless control's buttons.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_ButtonMouseOut")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ButtonMouseOut
        {
            get { return this.GetProperty(ButtonMouseOutID); }
            set { this.SetProperty(ButtonMouseOutID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse goes over one of the modeless control's buttons.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_ButtonMouseOver")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ButtonMouseOver
        {
            get { return this.GetProperty(ButtonMouseOverID); }
            set { this.SetProperty(ButtonMouseOverID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is pressed with its cursor over one of the modeless control's thumbs.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_ThumbMouseDown")]
        [DefaultValue("")]
        public string ThumbMouseDown
        {
            get { return this.GetProperty(ThumbMouseDownID); }
            set { this.SetProperty(ThumbMouseDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is moved off of one of the modeless control's thumbs.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_ThumbMouseOut")]
        public string ThumbMouseOut
        {
            get { return this.GetProperty(ThumbMouseOutID); }
            set { this.SetProperty(ThumbMouseOutID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is moved over one of the modeless control's thumbs.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_ThumbMouseOver")]
        [DefaultValue("")]
        public string ThumbMouseOver
        {
            get { return this.GetProperty(ThumbMouseOverID); }
            set { this.SetProperty(ThumbMouseOverID, value); }
        }

        /// <summary>
        /// A client-side event handler that reports the new proposed value before the control's Value is changed. 
        /// This handler can be used to cancel the change.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_ValueChanging")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ValueChanging
        {
            // This is a separate slot from ValueChanged. It runs before the value is applied and
            // can cancel the change, so it never triggers a postback.
            get { return this.GetProperty(ValueChangingID); }
            set { this.SetProperty(ValueChangingID, value); }
        }

        /// <summary>
        /// A client-side event handler that reports the new value after the control's Value was changed. 
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_ValueChanged")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ValueChanged
        {
            // This is the only event whose ID PostBackAction maps to a server round trip.
            get { return this.GetProperty(ValueChangedID); }
            set { this.SetProperty(ValueChangedID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is pressed with its cursor over one of the modeless control's tracks.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_TrackMouseDown")]
        [DefaultValue("")]
        public string TrackMouseDown
        {
            get { return this.GetProperty(TrackMouseDownID); }
            set { this.SetProperty(TrackMouseDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is double clicked inside the modeless control's tracks.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_SliderClientEvents_P_TrackDoubleClick")]
        public string TrackDoubleClick
        {
            get { return this.GetProperty(TrackDoubleClickID); }
            set { this.SetProperty(TrackDoubleClickID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is pressed with its cursor over one of the modeless control's margins.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_MarginMouseDown")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MarginMouseDown
        {
            get { return this.GetProperty(MarginMouseDownID); }
            set { this.SetProperty(MarginMouseDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is double clicked inside one of the modeless control's margins.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_SliderClientEvents_P_MarginDoubleClick")]
        [NotifyParentProperty(true)]
        public string MarginDoubleClick
        {
            get { return this.GetProperty(MarginDoubleClickID); }
            set { this.SetProperty(MarginDoubleClickID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is pressed with its cursor over one of the modeless control's tickmarks.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_SliderClientEvents_P_TickmarkMouseDown")]
        [NotifyParentProperty(true)]
        public string TickmarkMouseDown
        {
            get { return this.GetProperty(TickmarkMouseDownID); }
            set { this.SetProperty(TickmarkMouseDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is double clicked inside one of the modeless control's tickmarks.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_TickmarkDoubleClick")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string TickmarkDoubleClick
        {
            get { return this.GetProperty(TickmarkDoubleClickID); }
            set { this.SetProperty(TickmarkDoubleClickID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is pressed with its cursor over one of the modeless control's tickmark labels.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_TickmarkLabelMouseDown")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string TickmarkLabelMouseDown
        {
            get { return this.GetProperty(TickmarkLabelMouseDownID); }
            set { this.SetProperty(TickmarkLabelMouseDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the mouse pointer is double clicked inside one of the modeless control's tickmark labels.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_TickmarkLabelDoubleClick")]
        [DefaultValue("")]
        public string TickmarkLabelDoubleClick
        {
            get { return this.GetProperty(TickmarkLabelDoubleClickID); }
            set { this.SetProperty(TickmarkLabelDoubleClickID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when a key is pressed while the modeless control has the focus.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_KeyDown")]
        [DefaultValue("")]
        public string KeyDown
        {
            get { return this.GetProperty(KeyDownID); }
            set { this.SetProperty(KeyDownID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the modeless control gets the focus.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_Focus")]
        [DefaultValue("")]
        public string Focus
        {
            get { return this.GetProperty(FocusID); }
            set { this.SetProperty(FocusID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the modeless control loses its focus.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_Blur")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Blur
        {
            get { return this.GetProperty(BlurID); }
            set { this.SetProperty(BlurID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called to format the text of the modeless control's value label.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_FormatValueLabel")]
        public string FormatValueLabel
        {
            // Despite the name, this handler formats the value label's text and is not a
            // user-action notification. It shares the same storage and default-empty rules as the
            // other event properties.
            get { return this.GetProperty(FormatValueLabelID); }
            set { this.SetProperty(FormatValueLabelID, value); }
        }

        /// <summary>
        /// A client-side event handler that is called when the modeless control is loaded.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderClientEvents_P_Loaded")]
        [DefaultValue("")]
        public string Loaded
        {
            get { return this.GetProperty(LoadedID); }
            set { this.SetProperty(LoadedID, value); }
        }
        #endregion // Public Methods and Properties

        /// <summary>
        /// Decides, for each client event, whether firing it should also post back to the server.
        /// The value passed in is compared directly with the ID constants, so the IDs and the
        /// base-class indexing have to agree.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // A ValueChanged event posts back according to the owning slider's ValueChanged flag.
            // The cast to WebSlider holds because the constructor only accepts a WebSlider owner.
            if (indexOfClientEventName == ValueChangedID)
                return ((WebSlider)Owner).AutoPostBackFlags.ValueChanged;

            // Every other event, including ValueChanging, is client-only and never causes a
            // postback. To make another event post back, add a branch here that reads a matching
            // flag from the owner.
            return AutoPostBackFlag.Off;
        }

        #region Private data and Constants
        /// <summary>
        /// The order of these names must match the ID constants above: the name at position n
        /// (counting from 1) belongs to ID n, so "ButtonMouseDown" is ID 1 and "Loaded" is ID 21.
        /// Inserting, removing or reordering an entry without renumbering the constants makes the
        /// property getters and setters read and write the wrong client event.
        /// </summary>
        private static string[] _namesLocal =
            {                  
                "ButtonMouseDown"
                , "ButtonMouseOut"     
                , "ButtonMouseOver"  
                , "ThumbMouseDown"    
                , "ThumbMouseOut"
                , "ThumbMouseOver"
                , "ValueChanging"
                , "ValueChanged"
                , "TrackMouseDown"
                , "TrackDoubleClick"
                , "MarginMouseDown"
                , "MarginDoubleClick"
                , "TickmarkMouseDown"
                , "TickmarkDoubleClick"
                , "TickmarkLabelMouseDown"
                , "TickmarkLabelDoubleClick"
                , "Focus"
                , "Blur"
                , "KeyDown"
                , "FormatValueLabel"
                , "Loaded"
            };
        #endregion // Private data and Constants
    }
}
