namespace Infragistics.Web.UI.LayoutControls
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Drawing.Design;

	using Infragistics.Web.UI.Framework;

    /// <summary>
	/// Adds non-server event capabilities to the <see cref="WebTab"/> control.
	/// </summary>
	/// <remarks>
	/// <para class="body">These are events invoked on the client, not the server.</para>
	/// </remarks>
	public class TabClientEvents : ClientEventsBase
    {
        #region Constructors

        /// <summary>
        /// The owner must be a WebTab, because AutoPostBackFlags later casts Owner back to WebTab
        /// to read its post back settings. trackViewState is handed straight to the base class.
        /// </summary>
        protected internal TabClientEvents(WebTab owner, bool trackViewState)
            : base(owner, trackViewState)
        {
			// Registers the local event names with the base class when the object is built. The
			// IDs used by every getter and setter in this class point into the name list that this
			// call fills, so it has to run before any of those properties is read or written.
			AddNames(_namesLocal);
        }

 
        #endregion //Constructors

        #region Public Properties

        #region Web/LayoutControls


		/// <summary>
		/// Gets/sets the client-side script that is executed when the mouse hovers over tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMouseEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_MouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseOver
		{
			// Every event property follows the same pattern: it is a thin wrapper over GetProperty
			// and SetProperty, keyed by its own ID. The ID, the name at the matching position in
			// _namesLocal and the property name must all stay in step. The default value is an
			// empty string, which the designer treats as having no handler.
			get
			{
				return this.GetProperty( MouseOverID );
			}
			set
			{
				// The stored value is the client-side script for the event. This setter does not
				// check or change it before handing it to SetProperty.
				this.SetProperty( MouseOverID, value );
			}

		}

		/// <summary>
		/// Gets/sets the client-side script that is executed when the mouse hovers out of an tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMouseEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_MouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseOut
		{
			get
			{
				return this.GetProperty( MouseOutID );
			}
			set
			{
				this.SetProperty( MouseOutID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is executed when the mouse goes down on an tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMouseEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_MouseDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string MouseDown
		{
			get
			{
				return this.GetProperty( MouseDownID );
			}
			set
			{
				this.SetProperty( MouseDownID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when scrolling takes place
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabScrollingEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_Scrolling")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string Scrolling
		{
			get
			{
				return this.GetProperty( ScrollingID );
			}
			set
			{
				this.SetProperty( ScrollingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when scrolling finish's.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabScrolledEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_Scrolled")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string Scrolled
		{
			get
			{
				return this.GetProperty( ScrolledID );
			}
			set
			{
				this.SetProperty( ScrolledID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when the selected item is about to change.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabSelectedIndexChangingEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_SelectedIndexChanging")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string SelectedIndexChanging
		{
			get
			{
				return this.GetProperty( SelectedIndexChangingID );
			}
			set
			{
				this.SetProperty( SelectedIndexChangingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when the selected item has changed.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_SelectedIndexChanged")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string SelectedIndexChanged
		{
			// This is the only selection event that can post back; PostBackAction ties it to the
			// owner's SelectedIndexChanged flag.
			get
			{
				return this.GetProperty( SelectedIndexChangedID );
			}
			set
			{
				this.SetProperty( SelectedIndexChangedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when the control is loaded on the client.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_Loaded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string Loaded
		{
			get
			{
				return this.GetProperty( LoadedID );
			}
			set
			{
				this.SetProperty( LoadedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked before an tab is removed from the <see cref="WebTab"/> control base on user action.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabClosing")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabClosing
		{
			get
			{
				return this.GetProperty( TabClosingID );
			}
			set
			{
				this.SetProperty( TabClosingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked after an tab is removed from the <see cref="WebTab"/> control base on user action.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabClosed")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabClosed
		{
			// This event can post back; PostBackAction ties it to the owner's TabClosed flag.
			get
			{
				return this.GetProperty( TabClosedID );
			}
			set
			{
				this.SetProperty( TabClosedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when send ajax request.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_AjaxSubmitting")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string AjaxSubmitting
		{
			get
			{
				return this.GetProperty( AjaxSubmittingID );
			}
			set
			{
				this.SetProperty( AjaxSubmittingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked after ajax response fail.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_AjaxSubmitted")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string AjaxSubmitted
		{
			get
			{
				return this.GetProperty( AjaxSubmittedID );
			}
			set
			{
				this.SetProperty( AjaxSubmittedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked after ajax response success.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_AjaxLoaded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string AjaxLoaded
		{
			get
			{
				return this.GetProperty( AjaxLoadedID );
			}
			set
			{
				this.SetProperty( AjaxLoadedID, value );
			}
		}


		/// <summary>
		/// Gets/sets the client-side script that is invoked before send the request.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlSubmitting")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string UrlSubmitting
		{
			get
			{
				return this.GetProperty( UrlSubmittingID );
			}
			set
			{
				this.SetProperty( UrlSubmittingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked after response fail.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlSubmitted")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string UrlSubmitted
		{
			get
			{
				return this.GetProperty( UrlSubmittedID );
			}
			set
			{
				this.SetProperty( UrlSubmittedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when load a url content on to the iframe.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlLoadRequest")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string UrlLoadRequest
		{
			get
			{
				return this.GetProperty( UrlLoadRequestID );
			}
			set
			{
				this.SetProperty( UrlLoadRequestID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked after response success.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlLoaded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string UrlLoaded
		{
			get
			{
				return this.GetProperty( UrlLoadedID );
			}
			set
			{
				this.SetProperty( UrlLoadedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked before showing the indicator on the tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_IndicatorShow")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string IndicatorShow
		{
			get
			{
				return this.GetProperty( IndicatorShowID );
			}
			set
			{
				this.SetProperty( IndicatorShowID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invokes after hide the indicator.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_IndicatorHide")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string IndicatorHide
		{
			get
			{
				return this.GetProperty( IndicatorHideID );
			}
			set
			{
				this.SetProperty( IndicatorHideID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invoked before the given tab got focus.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_Focus")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string Focus
		{
			get
			{
				return this.GetProperty( FocusID );
			}
			set
			{
				this.SetProperty( FocusID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invoked before blur from the given tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_Blur")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string Blur
		{
			get
			{
				return this.GetProperty( BlurID );
			}
			set
			{
				this.SetProperty( BlurID, value );
			}
		}
		
		/// <summary>
		/// Gets/sets the client-side script that invoked before key pressed on a given tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_KeyDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string KeyDown
		{
			get
			{
				return this.GetProperty( KeyDownID );
			}
			set
			{
				this.SetProperty( KeyDownID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invoked after changing the focused tab.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_ActiveTabChange")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string ActiveTabChange
		{
			get
			{
				return this.GetProperty( ActiveTabChangeID );
			}
			set
			{
				this.SetProperty( ActiveTabChangeID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when tab is about to move.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovingEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMovingStart")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabMovingStart
		{
			get
			{
				return this.GetProperty( TabMovingStartID );
			}
			set
			{
				this.SetProperty( TabMovingStartID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when tab is dragging.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovingEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMoving")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabMoving
		{
			get
			{
				return this.GetProperty( TabMovingID );
			}
			set
			{
				this.SetProperty( TabMovingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invokes after dragging the tab completely.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovedEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMoved")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabMoved
		{
			// Although it is named TabMoved, this event never posts back. The owner's TabMoved
			// flag is applied to TabMovedEnd instead.
			get
			{
				return this.GetProperty( TabMovedID );
			}
			set
			{
				this.SetProperty( TabMovedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invokes before drop the tab to the final position.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovingEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMovingEnd")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabMovingEnd
		{
			get
			{
				return this.GetProperty( TabMovingEndID );
			}
			set
			{
				this.SetProperty( TabMovingEndID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that invokes after drop the tab to the final position.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMovedEnd")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabMovedEnd
		{
			// This event can post back, but PostBackAction ties it to the owner's TabMoved flag
			// rather than to a flag of its own name.
			get
			{
				return this.GetProperty( TabMovedEndID );
			}
			set
			{
				this.SetProperty( TabMovedEndID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked before a tab is added.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabAdding")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabAdding
		{
			get
			{
				return this.GetProperty( TabAddingID );
			}
			set
			{
				this.SetProperty( TabAddingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked after a tab is added.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabAdded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabAdded
		{
			// This event can post back; PostBackAction ties it to the owner's TabAdded flag.
			get
			{
				return this.GetProperty( TabAddedID );
			}
			set
			{
				this.SetProperty( TabAddedID, value );
			}
		}
		

		/// <summary>
		/// Gets/sets the client-side script that is invoked when the fade animation is ended.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs")]
		[LocalizedDescription("LD_TabClientEvents_P_TabAddAnimationEnded")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]
		public string TabAddAnimationEnded
		{
			get
			{
				return this.GetProperty( TabAddAnimationEndedID );
			}
			set
			{
				this.SetProperty( TabAddAnimationEndedID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when starts editing tab header.
		/// </summary>
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs" )]
		[LocalizedDescription( "LD_TabClientEvents_P_StartEditing" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		public string StartEditing
		{
			get
			{
				return this.GetProperty( StartEditingID );
			}
			set
			{
				this.SetProperty( StartEditingID, value );
			}
		}

		/// <summary>
		/// Gets/sets the client-side script that is invoked when ends editing tab header.
		/// </summary>
		[ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEndEditingEventArgs" )]
		[LocalizedDescription( "LD_TabClientEvents_P_EndEditing" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		public string EndEditing
		{
			get
			{
				return this.GetProperty( EndEditingID );
			}
			set
			{
				this.SetProperty( EndEditingID, value );
			}
		}
		
        #endregion // Web/LayoutControls
        #endregion //Public Properties

        #region Base class overrides/overrideable members

		#region AutoPostBackFlags

        // the AutoPostBackFlags object that helper to know whether
        // the tab's state flags for EnableAutoPostBack are on for particular client events.
        TabAutoPostBackFlags _autoPostBack;

        /// <summary>
        /// The flags object is fetched from the owner on first use and then cached in
        /// _autoPostBack. Later changes reach this class only if they change that same object in
        /// place. If the owner hands out a different flags object later on, this class keeps using
        /// the first one it fetched.
        /// </summary>
        private TabAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                // A null field means the flags have not been fetched yet. If the owner itself
                // returns null, the field stays null, the owner is asked again on the next access,
                // and the property returns null.
                if (_autoPostBack == null)
                {
                    // The cast through object to WebTab assumes that the owner passed to the
                    // constructor is still the same WebTab. The constructor only accepts a WebTab,
                    // so that holds for the owner given at construction.
                    _autoPostBack = ((WebTab)(object)this.Owner).AutoPostBackFlags;
                }
                return _autoPostBack;
            }
        }

        /// <summary>
        /// Fucntion to know if autopostback is on for a particular client event.
        /// </summary>
        /// <param name="indexOfClientEventName">Pass one of the Client Event ID's.</param>
        /// <returns></returns>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Only four events can cause an automatic post back: SelectedIndexChanged, TabAdded,
            // TabClosed and TabMovedEnd. Each of them reads its setting from the owner's flags.
            // Every other listed ID breaks out of the switch and falls through to Off. An ID that
            // is not listed here at all, such as one of the three base slots below 3, also returns
            // Off. To let a new event post back, add a case for it that returns its flag.
            switch (indexOfClientEventName)
            {
                case AjaxLoadedID:
                    break;
                case AjaxSubmittedID:
                    break;
                case AjaxSubmittingID:
                    break;
                case BlurID:
                    break;
                case EndEditingID:
                    break;
                case MouseDownID:
                    break;
                case FocusID:
                    break;
                case KeyDownID:
                    break;
                case ActiveTabChangeID:
                    break;
                case IndicatorHideID:
                    break;
                case IndicatorShowID:
                    break;
                case MouseOutID:
                    break;
                case MouseOverID:
                    break;
                case SelectedIndexChangingID:
                    break;
                // Only the event that fires after the selection has changed can post back.
                // SelectedIndexChanging always returns Off, so the client can act on the coming
                // change without triggering a round trip first.
                case SelectedIndexChangedID:
                    return this.AutoPostBackFlags.SelectedIndexChanged;
                case ScrolledID:
                    break;
                case ScrollingID:
                    break;
                case LoadedID:
                    break;
                case StartEditingID:
                    break;
                case TabAddAnimationEndedID:
                    break;
                // Only the event that fires after the add completes can post back. TabAdding and
                // TabAddAnimationEnded always return Off.
                case TabAddedID:
                    return this.AutoPostBackFlags.TabAdded;
                case TabAddingID:
                    break;
                // Only the event that fires after the close completes can post back. TabClosing
                // always returns Off.
                case TabClosedID:
                    return this.AutoPostBackFlags.TabClosed;
                case TabClosingID:
                    break;
                // The drop that ends a tab move follows the owner's TabMoved flag, not a flag of
                // its own. The intermediate move events, TabMovingStart, TabMoving, TabMoved and
                // TabMovingEnd, never trigger an automatic round trip, so at most one post back
                // can happen per drag.
                case TabMovedEndID:
                    return this.AutoPostBackFlags.TabMoved;
                case TabMovedID:
                    break;
                case TabMovingEndID:
                    break;
                case TabMovingID:
                    break;
                case TabMovingStartID:
                    break;
                case UrlLoadedID:
                    break;
                case UrlLoadRequestID:
                    break;
                case UrlSubmittedID:
                    break;
                case UrlSubmittingID:
                    break;
            }

            // This is reached by every ID that does not return a flag inside the switch, including
            // IDs that have no case at all.
            return AutoPostBackFlag.Off;
        }
        #endregion AutoPostBackFlags

		#region NumberOfProperties

		/// <summary>
		/// Each ID is the position of its event within the full list of client event names, so the
		/// IDs must run without gaps from 3 to 35 in exactly the order of _namesLocal. MouseOverID
		/// is 3 because NumberOfProperties reserves three slots ahead of the local names; MouseOver
		/// is element 0 of _namesLocal and lands at overall position 0 + 3 = 3. Likewise EndEditing
		/// is element 32 and gets 32 + 3 = 35. Inserting, removing or reordering an ID without
		/// making the same change to _namesLocal pairs a property with the wrong event name.
		/// </summary>
		private const int MouseOverID = 3;
		private const int MouseOutID = 4;
		private const int MouseDownID = 5;
		private const int ScrollingID = 6;
		private const int ScrolledID = 7;
		private const int SelectedIndexChangingID = 8;
		private const int SelectedIndexChangedID = 9;
		private const int LoadedID = 10;
		private const int TabClosingID = 11;
		private const int TabClosedID = 12;
		private const int AjaxSubmittingID = 13;
		private const int AjaxSubmittedID = 14;
		private const int AjaxLoadedID = 15;
		private const int UrlSubmittingID = 16;
		private const int UrlSubmittedID = 17;
		private const int UrlLoadRequestID = 18;
		private const int UrlLoadedID = 19;
		private const int IndicatorShowID = 20;
		private const int IndicatorHideID = 21;
		private const int FocusID = 22;
		private const int BlurID = 23;
		private const int KeyDownID = 24;
		private const int ActiveTabChangeID = 25;
		private const int TabMovingStartID = 26;
		private const int TabMovingID = 27;
		private const int TabMovedID = 28;
		private const int TabMovingEndID = 29;
		private const int TabMovedEndID = 30;
		private const int TabAddingID = 31;
		private const int TabAddedID = 32;
		private const int TabAddAnimationEndedID = 33;
		private const int StartEditingID = 34;
		private const int EndEditingID = 35;
		/// <summary>
		/// Must equal the number of entries in _namesLocal and the number of IDs declared above.
		/// Here that is 35 - 3 + 1 = 33. Adding an event means raising this count, adding its ID
		/// after EndEditingID and appending its name at the end of _namesLocal.
		/// </summary>
		private const int NumberOfPropertiesLocal = 33;
		/// <summary>
		/// This is the overall property count: the 33 local events plus the three slots that come
		/// before MouseOverID, giving 36. It is protected so that a derived type can number its own
		/// IDs from here, starting at 36, without clashing with these.
		/// </summary>
		protected const int NumberOfProperties = NumberOfPropertiesLocal + 3 ; //overall NumberOfProperties.
		#endregion NumberOfProperties

		#region _namesLocal

		/// <summary>
		/// The order here is the contract with the ID constants. Element i belongs to the ID with
		/// value i + 3. For example, "SelectedIndexChanged" is element 6 and pairs with
		/// SelectedIndexChangedID = 9. The strings are the event names as registered through
		/// AddNames, so renaming one changes that registered name even if the C# property keeps its
		/// old name.
		/// </summary>
		private static string[] _namesLocal = new string[] {
				"MouseOver",
				"MouseOut",
				"MouseDown",
				"Scrolling",
				"Scrolled",
				"SelectedIndexChanging",
				"SelectedIndexChanged",
				"Loaded",
				"TabClosing",
				"TabClosed",
				"AjaxSubmitting",
				"AjaxSubmitted",
				"AjaxLoaded",
				"UrlSubmitting",
				"UrlSubmitted",
				"UrlLoadRequest",
				"UrlLoaded",
				"IndicatorShow",
				"IndicatorHide",
				"Focus",
				"Blur",
				"KeyDown",
				"ActiveTabChange",
				"TabMovingStart",
				"TabMoving",
				"TabMoved",
				"TabMovingEnd",
				"TabMovedEnd",
				"TabAdding",
				"TabAdded",
				"TabAddAnimationEnded",
				"StartEditing",
				"EndEditing",
		};

		#endregion _namesLocal

		#endregion
	}
}
