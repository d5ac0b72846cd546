/*
 * Holds the names of the client-side JavaScript handlers for the data menu's browser events, such
 * as key down, click, expand, collapse, hover and selection, each stored as a string under its own
 * numeric ID. The constructor registers the local event names with the base, so the base can match
 * names to IDs. PostBackAction makes the item click trigger an automatic postback only when the
 * owning menu has a server click handler. All other events get the base behaviour.
 */
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Client scripting entry points.
    /// </summary>
    public class DataMenuClientEvents : ClientEventsBase
    {
        /// <summary>
        /// IDs 1 to 10 follow the same order as the names in _namesLocal; a new event needs a new
        /// ID, a matching name at the same position, and a higher NumberOfPropertiesLocal.
        /// </summary>
        private const int KeyDownID     = 1;
        private const int ItemClickID   = 2;
        private const int ItemCollapsedID   = 3;
        private const int ItemCollapsingID  = 4;
        private const int ItemExpandedID    = 5;
        private const int ItemExpandingID   = 6;
        private const int ItemHoveredID     = 7;
        private const int ItemUnhoveredID   = 8;
        private const int ItemSelectedID    = 9;
        private const int ItemSelectingID   = 10;

        private const int NumberOfPropertiesLocal   = 10;
        /// <summary>
        /// Total slots count the base events plus the ten local ones; for example, if the base
        /// defined 2, this would be 12.
        /// </summary>
        protected const int NumberOfProperties      = ClientEventsBase.NumberOfProperties + NumberOfPropertiesLocal;

        protected internal DataMenuClientEvents(WebDataMenu owner, bool trackViewState) : base(owner, trackViewState)
        {
            // Registers this class's event names with the base so they take part in name-to-ID
            // lookup.
            AddNames(_namesLocal);
        }

        #region Properties

        /// <summary>
        /// Gets and sets the event function to be called on the key down.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_KeyPress")]
        public string KeyDown
        {
            get { return GetProperty(KeyDownID); }
            set { SetProperty(KeyDownID, value); }
        }

   
        /// <summary>
        /// Event function to be called when an item is clicked.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemClick")]
        public string ItemClick
        {
            get { return GetProperty(ItemClickID); }
            set { SetProperty(ItemClickID, value); }
        }

        /// <summary>
        /// Name of the client function called after an item's group has collapsed; the value is an
        /// empty string when none is set.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_MD_CE_ItemCollapsed")]
        public string ItemCollapsed
        {
            get { return GetProperty(ItemCollapsedID); }
            set { SetProperty(ItemCollapsedID, value); }
        }

        /// <summary>
        /// Name of the client function called before an item's group collapses.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_MD_CE_ItemCollapsing")]
        public string ItemCollapsing
        {
            get { return GetProperty(ItemCollapsingID); }
            set { SetProperty(ItemCollapsingID, value); }
        }

        /// <summary>
        /// Name of the client function called after an item's group has expanded.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemExpanded")]
        public string ItemExpanded
        {
            get { return GetProperty(ItemExpandedID); }
            set { SetProperty(ItemExpandedID, value); }
        }

        /// <summary>
        /// Name of the client function called before an item's group expands.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemExpanding")]
        public string ItemExpanding
        {
            get { return GetProperty(ItemExpandingID); }
            set { SetProperty(ItemExpandingID, value); }
        }

        /// <summary>
        /// Name of the client function called when the pointer enters an item.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemHovered")]
        public string ItemHovered
        {
            get { return GetProperty(ItemHoveredID); }
            set { SetProperty(ItemHoveredID, value); }
        }

        /// <summary>
        /// Name of the client function called when the pointer leaves an item.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemUnHovered")]
        public string ItemUnhovered
        {
            get { return GetProperty(ItemUnhoveredID); }
            set { SetProperty(ItemUnhoveredID, value); }
        }

        /// <summary>
        /// Name of the client function called after an item becomes selected.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemSelected")]
        public string ItemSelected
        {
            get { return GetProperty(ItemSelectedID); }
            set { SetProperty(ItemSelectedID, value); }
        }

        /// <summary>
        /// Name of the client function called before an item becomes selected.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_CE_ItemSelecting")]
        public string ItemSelecting
        {
            get { return GetProperty(ItemSelectingID); }
            set { SetProperty(ItemSelectingID, value); }
        }

        #endregion //Properties

        /// <summary>
        /// Only ItemClick is switched to an automatic postback, and only when the owning
        /// WebDataMenu reports HasItemClick. Every other event, and ItemClick without a server
        /// handler, uses the base decision.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            int propIndex = indexOfClientEventName;
            
            if (propIndex == ItemClickID && ((WebDataMenu)Owner).HasItemClick)
            {
                return AutoPostBackFlag.On;
            }

            return base.PostBackAction(indexOfClientEventName);
        }

        #region private

        /// <summary>
        /// Client event names in ID order; position 0 holds the name for ID 1.
        /// </summary>
        private static string[] _namesLocal            = new string[]    { 
                                                                            "KeyDown", 
                                                                            "ItemClick",
                                                                            "ItemCollapsed",
                                                                            "ItemCollapsing",
                                                                            "ItemExpanded",
                                                                            "ItemExpanding",
                                                                            "ItemHovered",
                                                                            "ItemUnhovered",
                                                                            "ItemSelected",
                                                                            "ItemSelecting" };

        #endregion
    }
}
