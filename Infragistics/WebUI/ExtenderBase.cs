namespace Infragistics.WebUI
{
	using System;
	using System.ComponentModel;
	using System.Security.Permissions;	
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using System.Security.Cryptography;

	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// This is base class for any Infragistics Web Extender components.
	/// </summary>	
	public abstract class ExtenderBase : ExtenderControl
	{
		#region Constants

		private const string TargetHtmlElementIDID = "targetHtmlElementID";
		private const string EnabledID = "enabled";
		private const string StateIDID = "stateID";
		private const string StateValueID = "stateValue";
		#endregion //Constants

		#region Member Variables		
		/// <summary>
		/// Derived classes set this in their constructor to get a hidden state field and have state
		/// sent to the client.
		/// </summary>
		protected bool RequireClientState = false;
		/// <summary>
		/// Filled in OnPreRender and read when descriptors are built later, so it is empty before
		/// PreRender.
		/// </summary>
		string targetID = string.Empty;
		#endregion // Member Variables

		#region Constructor
		protected ExtenderBase() : base()
		{			
		}
		#endregion // Constructor

		#region Properties

		#region TargetHtmlElementID

		[
		DefaultValue(""),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_ExtenderBase_P_TargetHtmlElementID")
		]
		public string TargetHtmlElementID
		{
			get
			{				
				Object o = this.ViewState[TargetHtmlElementIDID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[TargetHtmlElementIDID] = value;
			}
		}

		#endregion //TargetHtmlElementID

		#region Base Class Overrides

		#region Enabled
		[
        LocalizedDescription("LD_ExtenderBase_P_Enabled"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue(true)
		]		
		public virtual bool Enabled
		{
			get { return (this.ViewState[EnabledID] is bool) ? (bool)this.ViewState[EnabledID] : true; }
			set { this.ViewState[EnabledID] = value; }
		}

		#endregion // Enabled

		#endregion // Base Class Overrides

		#region Client State

		private string StateID
		{
			get
			{
				Object o = this.ViewState[StateIDID];
				// Falls back to the default field ID unless OnPreRender recorded a different client
				// ID for the hidden field.
				return (o is string) ? (string)o : GetStateFieldID();
			}
			set
			{
				this.ViewState[StateIDID] = value;
			}
		}


		private string GetStateFieldID()
		{
			return this.ClientID + "_state";
		}

		#endregion // Client State

		#endregion // Properties

		#region Methods

		#region Overrides

		#region GetScriptDescriptors

		/// <summary>
		/// When disabled, this yields a single null rather than an empty sequence.
		/// </summary>
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			if (this.Enabled)
			{
				ScriptDescriptor descriptor = this.GetExtenderScriptDescriptor(targetControl);
				if (descriptor != null)					
					yield return descriptor;
			}
			else
				yield return null;

            yield break;
		}

		#endregion //GetScriptDescriptors

		#region GetScriptReferences

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			if (this.Enabled)
			{
                yield return
                    new ScriptReference
                    {
                    Assembly = this.GetType().Assembly.FullName,
                    Name = AssemblyRef.BaseJS
                    };

                ScriptReference extenderScriptReference = this.GetExtenderScriptReference();                
				if ( extenderScriptReference != null )                    
					yield return extenderScriptReference;
			}
		}

		#endregion //GetScriptReferences

		#endregion //Overrides

		#region GetExtenderScriptDescriptor

		/// <summary>
		/// Override method that returns a <see cref="ScriptBehaviorDescriptor"/> for the specified target control.
		/// </summary>
		/// <param name="targetControl">The <see cref="Control"/> on which the behavior will be applied.</param>
		/// <returns>A new <see cref="ScriptBehaviorDescriptor"/> instance for the specified targetControl.</returns>
		protected virtual ScriptBehaviorDescriptor GetExtenderScriptDescriptor(Control targetControl)
		{
			return null;
		}

		#endregion //GetExtenderScriptDescriptor

		#region AddProperty

		/// <summary>
		/// Method for adding a string value to a <see cref="ScriptBehaviorDescriptor"/> instance.
		/// </summary>
		/// <param name="descriptor">An instance of <see cref="ScriptBehaviorDescriptor"/></param>
		/// <param name="propID">Property ID.</param>
		/// <param name="val">Property value.</param>
		internal void AddProperty(ScriptBehaviorDescriptor descriptor, string propID, string val)
		{
			if (val != null && val.Length > 0)
				descriptor.AddProperty(propID, val);
		}

		/// <summary>
		/// Method for adding an integer value to a <see cref="ScriptBehaviorDescriptor"/> instance.
		/// </summary>
		/// <param name="descriptor">An instance of <see cref="ScriptBehaviorDescriptor"/></param>
		/// <param name="propID">Property ID.</param>
		/// <param name="val">Property value.</param>
		/// <param name="def">Property default value.</param>
		internal void AddProperty(ScriptBehaviorDescriptor descriptor, string propID, int val, int def)
		{
			if (val != def)
				descriptor.AddProperty(propID, val);
		}

		#endregion //AddProperty

		#region AddBaseProperties

		internal void AddBaseProperties(ScriptBehaviorDescriptor descriptor)
		{
			// Uses the resolved ID from OnPreRender, not the raw TargetHtmlElementID pattern.
			this.AddProperty(descriptor, TargetHtmlElementIDID, targetID);
			
			if (this.RequireClientState)
			{
				this.AddProperty(descriptor, StateIDID, this.StateID);
				this.AddProperty(descriptor, StateValueID, this.StateValue);
			}			
		}

		#endregion //AddBaseProperties

		/// <summary>
		/// Override method that returns a <see cref="ScriptReference"/> for the extender behavior's script file.
		/// </summary>
		/// <returns>A <see cref="ScriptReference"/> for the extender's behavior script file.</returns>
		protected virtual ScriptReference GetExtenderScriptReference()
		{
			return null;
		}

		#region StateValue

		protected string StateValue
		{
			get
			{				
				Object o = this.ViewState[StateValueID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[StateValueID] = value;
			}
		}

		#endregion //StateValue

		#region GetStateValueFromForm

		/// <summary>
		/// Retrieves the client state value from the form.
		/// </summary>
		/// <returns>A client state string value.</returns>
		internal string GetStateValueFromForm()
		{	
			// Check if we are in a postback onInit, we don't want to
			// set the state value if we are in a non-postback situation	
			Page page = this.Page;
			if (null != page)
			{
				try
				{
					// Only a postback has posted state; on a first request the view state default
					// stays in place.
					HttpRequest request = page.IsPostBack ? page.Request : null;
					if (request != null)
					{
						// The field is posted under its UniqueID, which carries the naming
						// container's prefix when the extender sits in one.
						Control container = this.NamingContainer;
						string name = this.GetStateFieldID();
						if (container != null && !(container is Page))
							name = container.UniqueID + this.IdSeparator + name;
						return request.Form[name];
					}
				}
				catch (Exception) 
				{
					// We may encounter a httpexception because "There is no Request object available to use".
					// This may happen if the control is being loaded in an incompatible environment or
					// is nested with another user control with certain configuration.
					// It is not necessary to display an error at this point.
				}
			}
	
			return null;
		}

		#endregion //GetStateValueFromForm	

		#region OnInit

		protected override void OnInit(EventArgs e)
		{
			string val = this.GetStateValueFromForm();
			// Values of two characters or fewer, such as "," or "", are ignored and the stored
			// state is kept.
			if (val != null && val.Length > 2)
			{
				this.StateValue = val;
			} 
			
			// The posted state is applied before base init, so later reads during the lifecycle
			// see the client's size.
			base.OnInit(e);
		}
		#endregion //OnInit	
		
		#region OnPreRender

		protected override void OnPreRender(EventArgs e)
		{
			string id = this.TargetHtmlElementID;
			// A "{0}" in TargetHtmlElementID is replaced by the target's client ID; e.g.
			// "{0}_inner" becomes "ctl00_Grid1_inner".
			if (id.Length > 0 && id.IndexOf("{0}") >= 0)
			{
				string target = this.TargetControlID;
				Control control = this.FindControl(target);
				if (control != null)
					target = control.ClientID;
				else
					target = target.Replace('$', '_').Replace(':', '_');

				id = string.Format(id, target);
			}

			this.targetID = id;

			// LET THE CONTROL FINISH AND GET ITS CLIENTID
			base.OnPreRender(e);

			// if no state is required, don't add hidden field
			if (!this.Enabled || !this.RequireClientState)
				return;

			HiddenField stateHidden = new HiddenField();
			string stateFieldID = this.GetStateFieldID();
			stateHidden.ID = stateFieldID;
			// Inside a naming container the field's client ID gets the container's prefix, so the
			// rendered client ID is read back afterwards.
			this.Controls.Add(stateHidden);
			if (!stateFieldID.Equals(stateHidden.ClientID))
				StateID = stateHidden.ClientID;
			// Seeds the field so the client starts from the last known size.
			stateHidden.Value = this.StateValue;
		}

		#endregion //OnPreRender	

		#endregion // Methods	
	}	
}
