/*
 * Adds a row editing template to the grid: a page-supplied ITemplate is instantiated into a
 * TemplateContainer, added to the grid's template container control, and rendered after the grid
 * as a hidden div. Client bindings link grid columns to controls inside that template. Server
 * values go to the client through SaveClientProperties, SaveClientObjects and
 * SaveClientCollections. Client changes come back through the matching Load methods, which must
 * read in the same order. OnLoad subscribes to AfterGridRender, InstantiateTemplates builds the
 * container, and OnUnload unsubscribes and drops the container. HasRowEditingTemplate, which turns
 * true once the container exists outside design mode, gates rendering and the client properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Web.UI.Framework;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.LayoutControls;

namespace Infragistics.Web.UI.GridControls
{
	[ParentObjectType(typeof(EditingCore))]
	[LocalizedDescription("BHVRD_RowEditingTemplate")]
	[GridBehaviorDesigner("Infragistics.Web.UI.Design.RowEditingTemplateDesigner,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_RowEditingTemplate")]
	public class RowEditingTemplate : GridBehavior, ITemplateBehavior, IClearBehaviorColumnInfo, IInheritableBehavior, IHierarchicalBehavior
	{
		/// <summary>
		/// Keys into the GetValue/SetValue store for OKButton and CancelButton, alongside
		/// ENABLE_INHERITANCE further down; each property needs its own key.
		/// </summary>
		private const string OKButtonID = "ERP0";
		private const string CancelButtonID = "ERP1";

		internal const string BehaviorName = "RowEditingTemplate";
		
		private RowEditModeActions _editModeActions = null;
		private RowEditingClientBindingCollection _clientBindings = null;
		/// <summary>
		/// Holds the exact delegate added to AfterGridRender so the same instance can be removed
		/// later; a fresh delegate would not match on removal.
		/// </summary>
		private GridBehaviorEvents.AfterGridRenderHandler _afterGridRender = null;
		private ITemplate _editRowTemplate = null;
		private TemplateContainer _editRowTemplateContainer = null;


		/// <summary>
		/// Kept in a plain field rather than the GetValue/SetValue store used by OKButton and
		/// CancelButton; it reaches the client as "ddzi".
		/// </summary>
		private int dropDownZIndex = 10000;
		public RowEditingTemplate()
		{

		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_P_EditModeActions")]
		public virtual RowEditModeActions EditModeActions
		{
			get
			{
				// Created lazily, so Clone and CopyTo test _editModeActions and copy the actions
				// only when something has touched this property.
				if (this._editModeActions == null)
				{
					this._editModeActions = new RowEditModeActions();
				}
				return this._editModeActions;
			}
		}


		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		[Editor("Infragistics.Web.UI.Design.ClientBindingsUITypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue((string)null)]
		[LocalizedDescription("LD_P_ERT_CLIENTBINDINGS")]
		public virtual RowEditingClientBindingCollection ClientBindings
		{
			get
			{
				if (this._clientBindings == null)
				{
					this._clientBindings = CreateClientBindings();
				}
				return this._clientBindings;
			}
		}

		[DefaultValue("")]
		[Editor("Infragistics.Web.UI.Design.TemplateButtonIDsUITypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ERT_OKButton")]
		public virtual string OKButton
		{
			get
			{
				// Holds the ID of a control in the template, not the control itself;
				// SaveClientProperties resolves it through FindControlInTemplate.
				return GetValue(OKButtonID, string.Empty);
			}
			set
			{
				SetValue(OKButtonID, value);
			}
		}

		[DefaultValue("")]
		[Editor("Infragistics.Web.UI.Design.TemplateButtonIDsUITypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ERT_CancelButton")]
		public virtual string CancelButton
		{
			get
			{
				return GetValue(CancelButtonID, string.Empty);
			}
			set
			{
				SetValue(CancelButtonID, value);
			}
		}


		[DefaultValue(10000)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ERT_DropDownZIndex")]
		public virtual int DropDownZIndex
		{
			get
			{
				return this.dropDownZIndex;
			}
			set
			{
				this.dropDownZIndex = value;
			}
		}



		[LocalizedCategory("LC_Behavior")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ClientEvents")]                                                                             
		public RowEditingClientEvents RowEditingClientEvents
		{
			get
			{
				// The base creates the events through CreateClientEvents, which returns
				// RowEditingClientEvents, so this cast finds the expected type.
				return base.ClientEvents as RowEditingClientEvents;
			}
		}




		#region behavior methods

		protected override ClientEventsBase CreateClientEvents()
		{
			return new RowEditingClientEvents(Grid, this, this.IsTrackingViewState);
		}

		protected virtual RowEditingClientBindingCollection CreateClientBindings()
		{
			return new RowEditingClientBindingCollection(this);
		}

		protected override int PropCount
		{
			get
			{
				return 1;
			}
		}

		public override string Name
		{
			get
			{
				return RowEditingTemplate.BehaviorName;
			}
		}


		protected override void OnLoad() 
		{
			//Attach Events
			if (this._afterGridRender != null)
			{
				this.Grid.BehaviorEvents.AfterGridRender -= this._afterGridRender;
			}

			this._afterGridRender = new GridBehaviorEvents.AfterGridRenderHandler(this.BehaviorEvents_AfterGridRender);

			this.Grid.BehaviorEvents.AfterGridRender += this._afterGridRender;

		}

		protected override void OnUnload()
		{
			//Remove Events
			if (this._afterGridRender != null)
			{
				this.Grid.BehaviorEvents.AfterGridRender -= this._afterGridRender;
				this._afterGridRender = null;
			}
			// After OnUnload the container is gone, so HasRowEditingTemplate is false until
			// InstantiateTemplates builds a new one.
			this.OnPartialClear();
		}

        protected override void OnPartialClear()
        {
            base.OnPartialClear();
            // Only a container that was built needs its child controls cleared and its removal
            // from the grid's template container control.
            if (this.HasRowEditingTemplate)
            {
                this.TemplateContainer.Controls.Clear();

                this.Grid.TemplateContainerControl.Controls.Remove(this.TemplateContainer);
                // Nulling the field is what makes HasRowEditingTemplate false again; reading
                // TemplateContainer afterwards creates a new, empty container.
                this._editRowTemplateContainer = null;
            }
        }
		protected override void RegisterScripts(System.Collections.Generic.List<System.Web.UI.ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);
			
			// Adds three script references in a fixed order: the animation and drop-down shared
			// scripts, then the row editing template script.
			scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts",
																	   "Infragistics.Web.UI.SharedScripts_obf",
																	   "igAnimation.js"));
			
			scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts",
																	   "Infragistics.Web.UI.SharedScripts_obf",
																	   "igDropDown.js"));
			
			scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js",
																	   "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
																	   "igWebDataGridRowEditingTemplate.js"));
		}

		protected override void SaveClientObjects(System.Collections.ArrayList propertyObjectList)
		{
			// EditModeActions goes in before the base entries, which puts it at index 0;
			// LoadClientObjects reads objects[0] for it.
			propertyObjectList.Add(this.EditModeActions);
			base.SaveClientObjects(propertyObjectList);
		}

		protected override void SaveClientCollections(ArrayList collectionList)
		{
			base.SaveClientCollections(collectionList);
			ArrayList propertyObjectList = new ArrayList();
			// All bindings go into one list, added as a single entry of collectionList;
			// LoadClientCollections reads it back as collections[0].
			foreach (RowEditingClientBinding binding in this.ClientBindings)
			{
				propertyObjectList.Add(binding);
			}
			collectionList.Add(propertyObjectList);
		}


		protected override void LoadClientCollections(object[] collections)
		{
			// The client sends bindings keyed by the same key the ClientBindings indexer uses; a
			// key with no matching binding is skipped.
			Dictionary<string, object> bindings = collections[0] as Dictionary<string, object>;
			RowEditingClientBinding clientBinding;
			string key;
			foreach (KeyValuePair<string, object> item in bindings)
			{
				key = item.Key;
				clientBinding = this.ClientBindings[key];
				if (clientBinding != null)
				{
					((IClientState)clientBinding).LoadClientProperties(item.Value as object[]);
				}
			}
			
		}

		protected override int LoadClientObjects(object[] objects)
		{
			((IClientState)this.EditModeActions).LoadClientState(objects[0] as object[]);
			return base.LoadClientObjects(objects);
		}

        protected override void LoadClientObjectsTransactionList()
        {
            ((IClientState)this.EditModeActions).LoadTransationList(false);
        }

        protected override void SaveClientProperties()
        {
			// Without a built template nothing is written here, not even the z-index, and only the
			// base properties go to the client.
			if (this.HasRowEditingTemplate)
			{
				// This is the same ClientID that BehaviorEvents_AfterGridRender puts on the
				// wrapping div, so the client can find the rendered template by it.
				WriteClientOnlyProperty("tid", this.TemplateContainer.ClientID);
				WriteClientOnlyProperty("ddzi", this.DropDownZIndex);
				// A button ID is written only when a control with that ID is found in the template
				// and is a WebControl; any other match is ignored.
				if (!String.IsNullOrEmpty(OKButton))
				{
					Control control = this.FindControlInTemplate( OKButton );

					WebControl webControl = control as WebControl;
					if (webControl != null)
					{
						WriteClientOnlyProperty("okbtn", webControl.ClientID );
					}
				}
				if (!String.IsNullOrEmpty(CancelButton))
				{
					Control control = this.FindControlInTemplate( CancelButton );

					WebControl webControl = control as WebControl;
					if (webControl != null)
					{
						WriteClientOnlyProperty("cbtn", webControl.ClientID );
					}
				}
				
				// Sends the image URL for an unchecked grid checkbox under "off".
				GridCheckBox checkBox = new GridCheckBox(this.Grid.RunBot);
				WriteClientOnlyProperty("off", checkBox.GetRenderImageUrl(CheckBoxState.Unchecked));

			}
			base.SaveClientProperties();
        }

		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);
			RowEditingTemplate behavior = (RowEditingTemplate)obj;
			if (this._editModeActions != null)
			{
				// CopyTo copies the values into the target's own actions object; the two behaviors
				// keep separate instances.
				this.EditModeActions.CopyTo(behavior.EditModeActions);
			}
			if (deep)
			{
				// A deep copy shares the same ITemplate instance and appends cloned bindings to
				// whatever bindings the target already holds.
				behavior.Template = this.Template;

				foreach (RowEditingClientBinding binding in this.ClientBindings)
				{
					RowEditingClientBinding newBinding = binding.Clone() as RowEditingClientBinding;
					behavior.ClientBindings.Add(newBinding);
				}
			}
		}

		#endregion

		private void BehaviorEvents_AfterGridRender(object sender, RenderEventArgs e)
		{
			// Wraps the template in an absolutely positioned div with display none, written after
			// the grid, so it stays hidden until client script shows it.
			if (this.HasRowEditingTemplate)
			{
				e.Writer.AddAttribute(HtmlTextWriterAttribute.Id, this.TemplateContainer.ClientID);
				e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
				e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				e.Writer.RenderBeginTag(HtmlTextWriterTag.Div);

				this.TemplateContainer.RenderControl(e.Writer);

				e.Writer.RenderEndTag();
			}
		}

		#region Editing Template Support

		/// <summary>
		/// The first name matches the Template property; the second is a localized display name
		/// read from resources.
		/// </summary>
		private string[] _templateNames = new string[2]{ "Template", SR.GetString("LD_RowEditingTemplate_TN_RowEditTemplate")};

		/// <summary>
		/// Template used to edit a row.
		/// </summary>
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ITemplate Template
		{
			get
			{ return this._editRowTemplate; }
			set
			{ this._editRowTemplate = value; }
		}


		/// <summary>
		/// Returns the row template container
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemplateContainer TemplateContainer
		{
			get
			{
				if (this._editRowTemplateContainer == null)
				{
					// Reading this property creates the container, which makes
					// HasRowEditingTemplate true from then on.
					this._editRowTemplateContainer = new TemplateContainer(this);
					this._editRowTemplateContainer.ID = "ret";
				}
				return this._editRowTemplateContainer;
			}
		}

		/// <summary>
		/// Returns true if the row editing template container has been created and the grid is not in design mode.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowEditingTemplate
		{
			get
			{
				// In design mode this is always false, even when a container exists, so nothing is
				// rendered or written for the client there.
				if (this.Grid!= null && this.Grid.RunBot.DesignMode)
				{
					return false;
				}
				return !(this._editRowTemplateContainer == null);
			}
		}

		/// <summary>
		/// Returns the names of the templates.
		/// </summary>
		public string[] GetTemplateNames()
		{
			return this._templateNames;
		}


		public void InstantiateTemplates()
		{
			
			// Only when FrameworkAssemblyRef.IsDebug is true, the bindings are checked for
			// duplicates. Two bindings with the same ColumnKey throw the duplicate-key error.
			// Distinct keys but a shared ControlID throw the duplicate-control error. When both
			// repeat, the key error is the one raised.
			if (!this.Grid.RunBot.DesignMode && this.HasRowEditingTemplate &&  FrameworkAssemblyRef.IsDebug)
			{
				Hashtable controlIDHash = new Hashtable();
				Hashtable colKeyHash = new Hashtable();
				foreach (RowEditingClientBinding binding in this._clientBindings)
				{
					if (colKeyHash.ContainsKey(binding.ColumnKey) || controlIDHash.ContainsKey(binding.ControlID))
					{
						if (colKeyHash.ContainsKey(binding.ColumnKey))
						{
							throw new InvalidOperationException(string.Format(SR.GetString("LE_EditRowClientBinding_DuplicateKey"), binding.ColumnKey));
						}
						else
						{
							throw new InvalidOperationException(string.Format(SR.GetString("LE_EditRowClientBinding_DuplicateControlID"), binding.ControlID));
						}
					}
					else
					{
						colKeyHash.Add(binding.ColumnKey, null);
						controlIDHash.Add(binding.ControlID, null);
					}
				}

			}
			
			// A disabled behavior does not build or sync its template.
			if (!this.Enabled)
			{
				return;
			}
			
			
			// Only build the row if it has a template
			if (!this.HasRowEditingTemplate && this.Template != null) 
			{
				this.TemplateContainer.Controls.Clear();
				this.Template.InstantiateIn(this.TemplateContainer);
				this.Grid.TemplateContainerControl.Controls.Add(this.TemplateContainer);

				// DataBind runs after the container is added to the grid's control tree, so
				// binding expressions in the template are evaluated there.
				this.TemplateContainer.DataBind();
			}
			else if (this.HasRowEditingTemplate && this.Template == null)
			{
				this.TemplateContainer.Controls.Clear();
			}

			if (this.HasRowEditingTemplate) 
			{
				// Matches the bindings against the template's controls on every call while a
				// container exists, including calls that did not rebuild it.
				this.ClientBindings.SyncWithControls(this.TemplateContainer.Controls);
			}
		}

		internal Control FindControlInTemplate(string id)
		{
			// First searches the container's own naming scope. If that fails it checks each
			// top-level child, by its ID or by FindControl inside that child, and stops at the
			// first hit. It returns null when nothing matches.
			Control parent = this.TemplateContainer.FindControl(id);
			if (parent == null)
			{
				foreach (Control child in this.TemplateContainer.Controls)
				{
					if (child.ID == id)
					{
						parent = child;
					}else{

						parent = child.FindControl(id);
					}
					if (parent != null)
						break;
				}
			}
			return parent;
		}
		#endregion
		#region IClearBehaviorColumnInfo Members

		public void ClearBehaviorColumnInfo()
		{
			// Drops every client binding, leaving the template controls unlinked to columns.
			this.ClientBindings.Clear();
		}

		#endregion

		private const string ENABLE_INHERITANCE = "ERP2";

		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
		public bool EnableInheritance
		{
			get
			{
				return GetValue(ENABLE_INHERITANCE, false);
			}
			set
			{
				SetValue(ENABLE_INHERITANCE, value);
			}
		}

		#region IInheritableBehavior Members

		void IInheritableBehavior.CopyBandEvents(Band band)
		{
			
		}

		#endregion

		
		public override object Clone()
		{
			RowEditingTemplate ret = (RowEditingTemplate)base.Clone();
			// Each binding is cloned, so the copy's bindings can change without affecting this
			// behavior's list.
			if (this._clientBindings != null && this.ClientBindings.Count > 0)
			{
				int count = this._clientBindings.Count;
				for (int i = 0; i < count; i++)
				{
					ret.ClientBindings.Add((RowEditingClientBinding)this._clientBindings[i].Clone());
				}
			}
			if (this._editModeActions != null)
			{
				this.EditModeActions.CopyTo(ret.EditModeActions);
			}


			return ret;
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			// Only a ContainerGrid has a band to inherit from; on other grids only the base state
			// is loaded.
			if (this.Grid != null && this.Grid is ContainerGrid)
			{
				ContainerGrid containerGrid = (ContainerGrid)this.Grid;
				IBand band = containerGrid.Band;
				if (band != null && band.BandHasBehaviors && band.Behaviors.EditingCore != null &&
					band.Behaviors.EditingCore.Behaviors.RowEditTemplate != null)
				{
					RowEditingClientBindingCollection bindings = band.Behaviors.EditingCore.Behaviors.RowEditTemplate.ClientBindings;
					// Band bindings are cloned in only when this behavior never created its own
					// collection and the band has at least one binding.
					if (this._clientBindings == null && bindings != null && bindings.Count > 0)
					{
						int count = bindings.Count;
						for (int i = 0; i < count; i++)
						{
							this.ClientBindings.Add((RowEditingClientBinding)bindings[i].Clone());
						}
					}
					// The band's template is used only when this behavior has none; the ITemplate
					// instance is shared, not copied.
					if (this.Template == null && band.Behaviors.EditingCore.Behaviors.RowEditTemplate.Template != null)
					{
						this.Template = band.Behaviors.EditingCore.Behaviors.RowEditTemplate.Template;
					}

				}
			}
		}


	}

}
