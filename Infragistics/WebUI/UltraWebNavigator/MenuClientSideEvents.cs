/*
 * Holds the names of JavaScript handlers for five client-side menu events in a StateBag, which is
 * created the first time it is used, so the names survive postbacks. Each property returns "" when
 * its key is unset, so readers never get null. The IStateManager members pass their work to that
 * bag; a TrackViewState call made before the bag exists only sets a flag, and the ViewState getter
 * applies that flag when it creates the bag. Reset, CopyFrom and CopyFromSerializable change the
 * values only through the public properties.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebNavigator
{
	/// <summary>
	/// Class to hold all of the client side events that are fired and the JavaScript routines that are bound to the events.
	/// </summary>
	[Serializable()]
	public class MenuClientSideEvents : IStateManager
	{
		/// <summary>
		/// An assembly-qualified type name that each Editor attribute below uses to pick the
		/// design-time editor for handler names.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Initializes a new instance of MenuClientSideEvents
		/// </summary>
		public MenuClientSideEvents()
		{
		}

		#region Properties
		/// <summary>
		/// Handler name for menu initialization; the handler receives menuId. An unset value reads
		/// as "", which matches DefaultValue, so the designer treats it as the default.
		/// </summary>
		[LocalizedDescription("LD_MenuClientSideEvents_P_InitializeMenu")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.WebUI.Design.ClientSideEventArguments("menuId")]
		public string InitializeMenu
		{
			get
			{
				object theDefault = ViewState["InitializeMenu"];
				return(theDefault == null ? "" : (string) theDefault);
			}
			set
			{
				ViewState["InitializeMenu"] = value;
			}
		}

		/// <summary>
		/// Handler name for a checked-state change; the handler receives menuId, itemId and
		/// bChecked.
		/// </summary>
		[LocalizedDescription("LD_MenuClientSideEvents_P_ItemChecked")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.WebUI.Design.ClientSideEventArguments("menuId, itemId, bChecked")]
		public string ItemChecked
		{
			get
			{
				object theDefault = ViewState["ItemChecked"];
				return(theDefault == null ? "" : (string) theDefault);
			}
			set
			{
				ViewState["ItemChecked"] = value;
			}
		}

		/// <summary>
		/// Handler name for an item click; the handler receives menuId and itemId.
		/// </summary>
		[LocalizedDescription("LD_MenuClientSideEvents_P_ItemClick")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.WebUI.Design.ClientSideEventArguments("menuId, itemId")]
		public string ItemClick
		{
			get
			{
				object theDefault = ViewState["ItemClick"];
				return(theDefault == null ? "" : (string) theDefault);
			}
			set
			{
				ViewState["ItemClick"] = value;
			}
		}

		/// <summary>
		/// Handler name for a submenu being shown or hidden; the handler receives menuId, itemId
		/// and bDisplay.
		/// </summary>
		[LocalizedDescription("LD_MenuClientSideEvents_P_SubMenuDisplay")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.WebUI.Design.ClientSideEventArguments("menuId, itemId, bDisplay")]
		public string SubMenuDisplay
		{
			get
			{
				object theDefault = ViewState["SubMenuDisplay"];
				return(theDefault == null ? "" : (string) theDefault);
			}
			set
			{
				ViewState["SubMenuDisplay"] = value;
			}
		}

		/// <summary>
		/// Handler name for hover changes on an item; the handler receives menuId, itemId and
		/// bHover.
		/// </summary>
		[LocalizedDescription("LD_MenuClientSideEvents_P_ItemHover")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.WebUI.Design.ClientSideEventArguments("menuId, itemId, bHover")]
		public string ItemHover
		{
			get
			{
				object theDefault = ViewState["ItemHover"];
				return(theDefault == null ? "" : (string) theDefault);
			}
			set
			{
				ViewState["ItemHover"] = value;
			}
		}


		/// <summary>
		/// Enables a server control to provide custom output for Control Tree debugging at design time.
		/// </summary>
		public override string ToString()
		{
			// Always returns an empty string, so this object shows no text where it is turned into
			// a string.
			return "";
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Clears out all stored client side events.
		/// </summary>
		public void Reset()
		{
			// Each property is set to "", not removed, so all five keys are in the bag afterwards.
			this.InitializeMenu = "";
			this.ItemChecked = "";
			this.ItemClick = "";			
			this.SubMenuDisplay = "";

			this.ItemHover = "";
		}
		/// <summary>
		/// Copies all values (right now does not mandate that null is passed-in)
		/// </summary>
		public MenuClientSideEvents CopyFrom(MenuClientSideEvents passin)
		{
			// A null argument throws on this first read. Unset source values come through the
			// getters as "", so they are stored here as "".
			this.InitializeMenu = passin.InitializeMenu;
			this.ItemChecked = passin.ItemChecked;
			this.SubMenuDisplay = passin.SubMenuDisplay;
			this.ItemClick = passin.ItemClick;			
			this.ItemHover = passin.ItemHover;
			return passin;
		}
		/// <summary>
		/// Copies all values only if not null is passed-in
		/// </summary>
		internal MenuClientSideEvents CopyFromSerializable(MenuClientSideEvents passin)
		{
			// Values are read through the source's getters, which give "" for unset keys. Like
			// CopyFrom, this returns the argument.
			if (passin.InitializeMenu != null)
			{
				this.InitializeMenu = passin.InitializeMenu;
			}
			if (passin.ItemChecked != null)
			{
				this.ItemChecked = passin.ItemChecked;
			}
			if (passin.ItemClick != null)
			{
				this.ItemClick = passin.ItemClick;			
			}
			if (passin.SubMenuDisplay != null)
			{
				this.SubMenuDisplay = passin.SubMenuDisplay;
			}
			if (passin.ItemHover != null)
			{
				this.ItemHover = passin.ItemHover;
			}
			return passin;
		}
		#endregion

		#region IStateManager

		private bool _isTrackingViewState;
		private System.Web.UI.StateBag _viewState;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected System.Web.UI.StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					// A tracking flag set before the bag existed is applied here, so values stored
					// after tracking began are marked dirty.
					_viewState = new System.Web.UI.StateBag(false);

					if (_isTrackingViewState)
					{
						((System.Web.UI.IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTrackingViewState;
			}
		}

		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			((System.Web.UI.IStateManager)ViewState).LoadViewState(savedState);
		}

		object System.Web.UI.IStateManager.SaveViewState()
		{
			// If no property was ever read or written, the bag was never created and null is
			// saved.
			if (_viewState != null)
			{
				return ((System.Web.UI.IStateManager)_viewState).SaveViewState();
			}

			return null;
		}

		void System.Web.UI.IStateManager.TrackViewState()
		{
			// The flag is kept so that a bag created later starts tracking too.
			_isTrackingViewState = true;
			if (_viewState != null)
			{
				((System.Web.UI.IStateManager)_viewState).TrackViewState();
			}
		}
		#endregion
	}
}
