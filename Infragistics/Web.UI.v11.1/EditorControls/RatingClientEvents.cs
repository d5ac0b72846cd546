/*
 * Stores the client-side handler names for a WebRating's events, one string per fixed slot, read
 * and written through the base class's GetProperty and SetProperty. Each constructor appends the
 * local event names after the base names, so the name at each position lines up with the ID
 * constants below. The attributes on each property tell the designer which editor to open and
 * which sender and argument types the client handler gets. PostBackAction is the one override: it
 * decides per slot whether an event posts back, and it reads the owning WebRating to decide.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Web;
using System.Security;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Infragistics.Shared; //ToString(), IndexOf()

using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// The base class reserves IDs 0-2. The local events take 3-10, which gives the 11 slots in
    /// NumberOfProperties.
    /// </summary>
    public class RatingClientEvents : ClientEventsBase
    {
        /// <summary>
        /// Each ID is a slot position shared by a property's getter and setter. The position also
        /// ties it to a name in _namesLocal. Changing one value pairs the property with another
        /// event's name and stored handler.
        /// </summary>
        private const int KeyDownID = 3;
        private const int MouseOverID = 4;
        private const int MouseOutID = 5;
        private const int MouseMoveID = 6;
        private const int RatingID = 7;
        /// <summary>
        /// RatedId is the only ID PostBackAction compares against. The Rated property and the
        /// postback check must use this same constant.
        /// </summary>
        private const int RatedId = 8;
        private const int FocusID = 9;
        private const int BlurID = 10;

        /// <summary>
        /// Must match the length of _namesLocal.
        /// </summary>
        private const int NumberOfPropertiesLocal = 8;
        /// <summary>
        /// 11 = 3 base slots + 8 local slots (NumberOfPropertiesLocal). Adding an event means
        /// raising both counts and appending a name and an ID.
        /// </summary>
        protected const int NumberOfProperties = 11;

        /// <summary>
        /// Design-time editor, resolved by name. The version and key must match the design assembly
        /// that is deployed.
        /// </summary>
        private const string ClientSideEventEditorTypeName = "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

        /// <summary>
        /// The order must follow IDs 3-10, since names are added after the base names.
        /// </summary>
        private static string[] _namesLocal = new string[NumberOfPropertiesLocal] { "KeyDown", "MouseOver", "MouseOut", "MouseMove", "Rating", "Rated", "Focus", "Blur" };

        /// <summary>
        /// Null when the parameterless constructor is used. PostBackAction checks for null before
        /// reading it.
        /// </summary>
        private WebRating _webRating;

        /// <summary>
        /// Without an owner, PostBackAction always returns Off.
        /// </summary>
        public RatingClientEvents() : base ( null, false)
        {
            // After this call, slot 3 holds "KeyDown" and slot 10 holds "Blur", matching the ID
            // constants.
            this.AddNames(_namesLocal);
        }

        /// <summary>
        /// The owner is kept so PostBackAction can read its AutoPostBackFlags.
        /// </summary>
        public RatingClientEvents(WebRating owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            this.AddNames(_namesLocal);
            // This is the only place the field is set. The base also receives the owner, but
            // PostBackAction reads this field.
            _webRating = owner;
        }

        #region KeyDown

        /// <summary>
        /// The editor is named by a string rather than a type, so this assembly needs no
        /// compile-time reference to the design assembly.
        /// </summary>
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [LocalizedDescription("LD_WR_CE_KeyDown")]
        public string KeyDown
        {
            get
            {
                // Returns whatever the base holds in slot 3. Every accessor below follows this
                // pattern with its own ID.
                return this.GetProperty(KeyDownID);
            }
            set
            {
                // Getter and setter must use the same ID. If they differed, a value set here would
                // be read back from another event's slot.
                this.SetProperty(KeyDownID, value);
            }
        }
        #endregion

        #region MouseOver

        /// <summary>
        /// MouseOver, MouseOut and MouseMove differ from KeyDown only in their ID and description
        /// key.
        /// </summary>
        [LocalizedDescription("LD_WR_CE_MouseOver")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string MouseOver
        {
            get
            {
                return this.GetProperty(MouseOverID);
            }
            set
            {
                this.SetProperty(MouseOverID, value);
            }
        }
        #endregion

        #region MouseOut

        [LocalizedDescription("LD_WR_CE_MouseOut")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string MouseOut
        {
            get
            {
                return this.GetProperty(MouseOutID);
            }
            set
            {
                this.SetProperty(MouseOutID, value);
            }
        }
        #endregion

        #region MouseMove

        [LocalizedDescription("LD_WR_CE_MouseMove")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string MouseMove
        {
            get
            {
                return this.GetProperty(MouseMoveID);
            }
            set
            {
                this.SetProperty(MouseMoveID, value);
            }
        }
        #endregion

        #region Rating

        /// <summary>
        /// Rating and Rated take rating-specific event arg types on the client. The other events
        /// use plain EventArgs.
        /// </summary>
        [LocalizedDescription("LD_WR_CE_Rating")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.RatingEventArgs")]
        public string Rating
        {
            get
            {
                // Slot 7 holds the handler for the client "Rating" event, whose arguments are
                // typed as RatingEventArgs.
                return this.GetProperty(RatingID);
            }
            set
            {
                this.SetProperty(RatingID, value);
            }
        }
        #endregion

        #region Rated

        [LocalizedDescription("LD_WR_CE_Rated")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.RatedEventArgs")]
        public string Rated
        {
            get
            {
                // Uses RatedId, the same constant PostBackAction tests. Whether the client Rated
                // event posts back is decided by that method, not by this handler.
                return this.GetProperty(RatedId);
            }
            set
            {
                this.SetProperty(RatedId, value);
            }
        }
        #endregion

        #region Focus

        [LocalizedDescription("LD_WR_CE_Focus")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string Focus
        {
            get
            {
                // Focus and Blur use slots 9 and 10, the last two local positions. A new event
                // would take slot 11.
                return this.GetProperty(FocusID);
            }
            set
            {
                this.SetProperty(FocusID, value);
            }
        }
        #endregion

        #region Blur

        [LocalizedDescription("LD_WR_CE_Blur")]
        [Editor(ClientSideEventEditorTypeName, typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string Blur
        {
            get
            {
                return this.GetProperty(BlurID);
            }
            set
            {
                this.SetProperty(BlurID, value);
            }
        }
        #endregion

        /// <summary>
        /// Of all the client events, only Rated can trigger a postback, and only as set by the
        /// owner's AutoPostBackFlags.Rated.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Example: with an owner and index 8 (Rated), the result is the owner's
            // AutoPostBackFlags.Rated. Index 7 (Rating), or any index when there is no owner,
            // falls through to Off.
            if (null != _webRating && RatedId == indexOfClientEventName)
            {
                // The flag is read on every call, not cached, so changes to the owner's
                // AutoPostBackFlags take effect at once.
                return _webRating.AutoPostBackFlags.Rated;
            }

            // Off covers the base slots 0-2 and every local event except Rated.
            return AutoPostBackFlag.Off;
        }
    }
}
