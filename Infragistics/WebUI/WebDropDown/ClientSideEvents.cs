/*
 * Holds the client-side script handler text for a drop-down control's events, each stored under
 * its own name in a StateBag that is created only when first needed. Every property reads back ""
 * when nothing was assigned. The IStateManager methods forward to the bag, and the tracking flag
 * is kept on the object so that a bag created after TrackViewState still tracks changes.
 * IsDataPossible lets callers skip work when no handler was ever assigned.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.WebDropDown
{
 	public class ClientSideEvents : IStateManager
	{
		/// <summary>
		/// Passed to each Editor attribute as a type name string, so the editor type is loaded by
		/// name only when a designer asks for it.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Set by TrackViewState and kept apart from the bag, because the bag may not exist yet
		/// when tracking starts.
		/// </summary>
		bool _isTrackingViewState = false;
		/// <summary>
		/// Null until a property goes through ViewState; Reset, IsDataPossible and SaveViewState
		/// check for null instead of creating it.
		/// </summary>
		StateBag _viewState;

		public ClientSideEvents()
		{
		}

		/// <summary>
		/// Clears every stored handler so all properties read "" again; if the bag was never
		/// created there is nothing to clear.
		/// </summary>
		public void Reset()
		{
			if (_viewState != null)
			{
				_viewState.Clear();
			}
		}

		/// <summary>
		/// True only when at least one key has been stored. A property set to "" still adds a key
		/// and counts here.
		/// </summary>
		internal static bool IsDataPossible(ClientSideEvents evts)
		{
			return evts != null && evts._viewState != null && evts._viewState.Count > 0;
		}

		/// <summary>
		/// The empty default matches the getter's fallback, so a designer does not write an unset
		/// handler into markup.
		/// </summary>
		[
			DefaultValue( "" ), 
			NotifyParentProperty( true ),
			Editor(ClientSideEventEditor, typeof(UITypeEditor)),
            Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, dropDownPanel, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_AfterCloseUp")
		]
		public string AfterCloseUp 
		{
			get
			{
				// Reading through ViewState creates the bag on first use; a missing key gives
				// null, which the getter turns into "".
				object var = ViewState["AfterCloseUp"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				// Stored under the property's own name; once tracking is on, the bag marks the
				// entry dirty so it is included in saved state.
				ViewState["AfterCloseUp"] = value;
			}
		}
		[
			DefaultValue( "" ),
			NotifyParentProperty( true ),
			Editor(ClientSideEventEditor, typeof(UITypeEditor)),
			Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, dropDownPanel, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_BeforeCloseUp")
		]
		public string BeforeCloseUp 
		{
			get
			{
				object var = ViewState["BeforeCloseUp"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["BeforeCloseUp"] = value;
			}
		}
		[
			DefaultValue( "" ), 
			NotifyParentProperty( true ),
			Editor(ClientSideEventEditor, typeof(UITypeEditor)),
			Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, keyCode, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_EditKeyDown")
		]
		public string EditKeyDown 
		{
			get
			{
				object var = ViewState["EditKeyDown"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["EditKeyDown"] = value;
			}
		}
		[
			DefaultValue( "" ), 
			NotifyParentProperty( true ),
			Editor(ClientSideEventEditor, typeof(UITypeEditor)),
			Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, keyCode, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_EditKeyUp")
		]
		public string EditKeyUp 
		{
			get
			{
				object var = ViewState["EditKeyUp"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["EditKeyUp"] = value;
			}
		}
		[
			DefaultValue( "" ), 
			NotifyParentProperty( true ),
			Editor(ClientSideEventEditor, typeof(UITypeEditor)),
			Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, newText, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_TextChanged")
		]
		public string TextChanged 
		{
			get
			{
				object var = ViewState["TextChanged"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["TextChanged"] = value;
			}
		}
		
		[
		DefaultValue( "" ), 
		NotifyParentProperty( true ),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, newValue, oEvent"),
		Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_ValueChanged")
		]
		public string ValueChanged 
		{
			get
			{
				object var = ViewState["ValueChanged"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["ValueChanged"] = value;
			}
		}
		[
		DefaultValue( "" ),
		NotifyParentProperty( true ),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, dropDownPanel, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_BeforeDropDown")
		]
		public string BeforeDropDown 
		{
			get
			{
				object var = ViewState["BeforeDropDown"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["BeforeDropDown"] = value;
			}
		}

		[
		DefaultValue( "" ), 
		NotifyParentProperty( true ),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		Infragistics.WebUI.Design.ClientSideEventArguments("oDateChooser, dropDownPanel, oEvent"),
            Infragistics.WebUI.Design.LocalizedDescription("LD_ClientSideEvents_P_AfterDropDown")
		]
		public string AfterDropDown 
		{
			get
			{
				object var = ViewState["AfterDropDown"];
				if (var == null)
					return "";
				else
					return (string)var;
			}
			set
			{
				ViewState["AfterDropDown"] = value;
			}
		}

		#region IStateManager interface implementation
		/// <summary>
		/// Gets a value indicating whether the server control is tracking its view state changes.		
		/// </summary>
		bool IStateManager.IsTrackingViewState 
		{
			get
			{
				return _isTrackingViewState;
			}
		}
		/// <summary>
		/// Loads the previously saved state of the server control.
		/// </summary>
		/// <param name="savedState">An <see cref="object"></see> that represents the control state to be restored.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void LoadViewState(Object savedState)
		{
			// A null saved state means nothing was saved and is ignored; otherwise the ViewState
			// getter creates the bag, applying the tracking flag, before loading.
			if (savedState != null)
			{
				((IStateManager)ViewState).LoadViewState(savedState);
			}
		}
		/// <summary>
		/// Saves the current view state of a server control.
		/// </summary>
		/// <returns>An <see cref="System.Object"></see> that contains the current view state of the control. If there is no view state associated with the control, this method returns a null reference (Nothing in Visual Basic). </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object SaveViewState()
		{
			// The bag is not created here, so an object that was never touched saves null, which
			// LoadViewState then skips.
			if (_viewState != null)
			{
				return ((IStateManager)_viewState).SaveViewState();
			}
			return null;
		}
		/// <summary>
		/// Causes the server control to track changes to its view state so they can be stored in the <see cref="Control.ViewState"></see> property.
		/// </summary>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void TrackViewState()
		{
			// The flag is set first so that a bag created later by the ViewState getter also
			// starts tracking; an existing bag is switched on directly.
			_isTrackingViewState = true;
			
			if (_viewState != null)
			{
				((IStateManager)_viewState).TrackViewState();
			}
		}
		#endregion IStateManager interface implementation
		/// <summary>
		/// A StateBag that stores the state information added to the control by the page developer.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					// The false argument makes keys case-sensitive, so "AfterCloseUp" and
					// "aftercloseup" would be separate entries.
					_viewState = new StateBag(false);

					// Without this, values set on a bag created after tracking began would not be
					// marked dirty and would be left out of saved state.
					if (_isTrackingViewState)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}
	}
}
