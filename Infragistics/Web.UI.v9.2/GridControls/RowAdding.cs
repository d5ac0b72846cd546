using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;
using System.Reflection;
using Infragistics.Web.UI.Framework.AppStyling;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Used to add new records to the DataSource of the <see cref="WebDataGrid"/>.
	/// </summary>
	[ParentObjectType( typeof( EditingCore ) )]
	[LocalizedDisplayName( "BHVR_RowAdding" )]
	[LocalizedDescription( "BHVRD_RowAdding" )]
	public class RowAdding : EditableBehaviorBase, IScrollbarIntersection
	{
		/// <summary>
		/// Name returns this constant, so behavior lookups by name match this value.
		/// </summary>
		internal const string BehaviorName = "RowAdding";

		/// <summary>
		/// Property-catalog index passed to GetValue and SetValue for Alignment; it must stay below
		/// PropCount, which is 2.
		/// </summary>
		private const int ALIGNMENT = 1;
		/// <summary>
		/// Property keys for the CSS class properties; each must be unique among this behavior's
		/// stored values.
		/// </summary>
		private const string ADDNEWROWCSSCLASS = "RA0";
		private const string ADDNEWROWSELECTORIMAGECSSCLASS = "RA1";
		private const string ADDNEWROWSELECTORCSSCLASS = "RA2";

		/// <summary>
		/// Initializes a new instance of RowAdding
		/// </summary>
		public RowAdding()
		{
			// The array is sized by this class's GetRoleCount (8), so the base roles plus the
			// seven added below must total exactly 8, or the last assignment runs past the end.
			_roleInfos = new RoleInfo[this.GetRoleCount()];

			int r = 0;
			// base.GetRoleCount is called explicitly so the loop copies only the inherited roles;
			// r then points at the first slot this class owns.
			for ( ; r < base.GetRoleCount(); r++ )
			{
				_roleInfos[r] = base.GetRoleInfo( r );
			}

			// Given one base role, this lands at index 1, with the top and bottom rows at 2 and 3;
			// OnLoad and ResolveCssClass rely on those fixed indexes.
			_roleInfos[r++] = new RoleInfo( "AddNewRow", -1, string.Empty, 100 );
			_roleInfos[r++] = new RoleInfo( "AddNewRowTop", -1, string.Empty, 200 );
			_roleInfos[r++] = new RoleInfo( "AddNewRowBottom", -1, string.Empty, 200 );
			_roleInfos[r++] = new RoleInfo( "AddNewRowSelectorImageCssClass", -1, null, 100 );
			_roleInfos[r++] = new RoleInfo( "AddNewRowSelectorCssClass", -1, null, 100 );
			_roleInfos[r++] = new RoleInfo( "AddNewRowScrollbarIntersection", -1, null, 300 );
			_roleInfos[r++] = new RoleInfo( "AddNewRowExpansionColumnCssClass", -1, null, 100 );
		}


		#region Base Class Overrides

		#region Events

		#region OnLoad

		/// <summary>
		/// Called during a behavior load event.
		/// </summary>
		protected override void OnLoad()
		{
			base.OnLoad();

			// On IE6 the row roles get an "IE6" suffix and a descendant selector instead of the
			// ">" child selector.
			string ie6 = this.Grid.RunBot.UserAgent.IsIE6 ? "IE6" : string.Empty;

			// StyleInfoCatalog.SelectorStyleSetNamePlaceHolder is replaced later by the style set
			// name; {0} takes the row variant plus the combinator, for example "Top>" giving
			// "TR.igg_<set>AddNewRowTop>TD".
			string sel = "TR.igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder +
				"AddNewRow{0}TD";

			// RoleName is appended to on each OnLoad, so calling OnLoad a second time on the same
			// instance under IE6 would add the suffix twice.
			this._roleInfos[1].RoleName += ie6;
			this._roleInfos[1].Selector = string.Format( sel, this.Grid.RunBot.UserAgent.IsIE6 ? "IE6 " : ">" );

			this._roleInfos[2].RoleName += ie6;
			this._roleInfos[2].Selector = string.Format( sel, this.Grid.RunBot.UserAgent.IsIE6 ? "TopIE6 " : "Top>" );

			this._roleInfos[3].RoleName += ie6;
			this._roleInfos[3].Selector = string.Format( sel, this.Grid.RunBot.UserAgent.IsIE6 ? "BottomIE6 " : "Bottom>" );

			// first - remove any registered handlers			
			if ( this._gridAfterHeaderRender != null )
			{
				// Handlers are removed before being added again so that a repeated OnLoad never
				// leaves two subscriptions, which would render the add new row twice.
				this.Grid.BehaviorEvents.AfterHeaderXslRender -= this._gridAfterHeaderRender;
			}

			if ( this._gridBeforeFooterRender != null )
			{
				this.Grid.BehaviorEvents.BeforeFooterXslRender -= this._gridBeforeFooterRender;
			}

			if ( this._gridCreateCustomTemplates != null )
			{
				this.Grid.BehaviorEvents.CreateCustomTemplates -= this._gridCreateCustomTemplates;
			}

			// now register handlers
			this.Grid.BehaviorEvents.AfterHeaderXslRender += this._gridAfterHeaderRender = new GridBehaviorEvents.AfterHeaderXslRenderHandler( this.RenderAddNewRowTopXsl );
			this.Grid.BehaviorEvents.BeforeFooterXslRender += this._gridBeforeFooterRender = new GridBehaviorEvents.BeforeFooterXslRenderHandler( this.RenderAddNewRowBottomXsl );
			this.Grid.BehaviorEvents.CreateCustomTemplates += this._gridCreateCustomTemplates =
				new GridBehaviorEvents.CreateCustomTemplateHandler( this.BehaviorEvents_CreateCustomTemplates );

			// if we have no top row yet, create it and add it to the header
			if ( null == this._addNewRowTop )
			{
				// The top record is added whenever the header is shown, even with bottom
				// alignment; RenderAddNewRowTopXsl then emits it only for Top alignment.
				if ( this.Grid.ShowHeader ||
					this.Alignment == AddNewRowAlignment.Top )
				{
					this.CreateAddNewRowTop();
					this.Grid.HeaderXml.Add( this._addNewRowTop );
				}
			}

			// now do the same with the bottom row
			if ( null == this._addNewRowBottom )
			{
				if ( this.Grid.ShowFooter ||
					this.Alignment == AddNewRowAlignment.Bottom )
				{
					this.CreateAddNewRowBottom();
					// Inserting at index 0 keeps the bottom add new row ahead of any other footer
					// content.
					this.Grid.FooterXml.Insert( 0, this._addNewRowBottom );
				}
			}

			ContainerGrid containerGrid = this.Grid as ContainerGrid;
			if ( null != containerGrid )
			{
				IBand band = containerGrid.Band;
				EditingCore editingBehavior = null;
				if ( null != band )
				{
					editingBehavior = band.Behaviors.GetBehavior<EditingCore>();
				}

				if ( null != editingBehavior &&
					editingBehavior.Enabled )
				{
					// Lets this band render a row island even when it has no rows, so rows can
					// still be added to empty child data.
					band.EnableEmptyRowIslands = true;

					if ( editingBehavior.EnableInheritance &&
						this.EnableInheritance &&
						band.HasBands )
					{
						// Child bands inherit this setting only when both the editing core and
						// this behavior allow inheritance.
						this.SetBandsEmptyRowIslands( band.Bands );
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Idempotent: an existing record is kept, so repeated calls never create a second bottom
		/// row.
		/// </summary>
		private void CreateAddNewRowBottom( )
		{
			if ( null == this._addNewRowBottom )
			{
				// The "rowType" attribute is what the XSL templates test to find the add new row
				// record.
				this._addNewRowBottom = this.Grid.Records.CreateRecord() as GridRecord;
				this._addNewRowBottom.XmlAttributes["rowType"] = "addNewRow";
			}
		}

		private void CreateAddNewRowTop( )
		{
			if ( null == this._addNewRowTop )
			{
				this._addNewRowTop = this.Grid.Records.CreateRecord() as GridRecord;
				this._addNewRowTop.XmlAttributes["rowType"] = "addNewRow";
			}
		}

		/// <summary>
		/// Recursively sets EnableEmptyRowIslands on each band and its descendants; a null or empty
		/// collection ends the recursion.
		/// </summary>
		private void SetBandsEmptyRowIslands( BandCollection bands)
		{
			if ( null == bands ||
				0 == bands.Count)
			{
				return;
			}

			foreach ( IBand band in bands )
			{
				RowAdding parentRA = null;
				EditingCore parentEC = null;
				bool setBand = false;

				// A band with no behaviors of its own is treated as inheriting, so it gets empty
				// row islands.
				if ( false == band.BandHasBehaviors )
				{
					setBand = true;
				}
				else
				{
					parentEC = band.Behaviors.GetBehavior<EditingCore>();
					// A missing EditingCore or RowAdding counts as inherited; only an explicitly
					// disabled one turns the band off.
					if ( null == parentEC ||
						parentEC.Enabled )
					{
						parentRA = band.Behaviors.GetBehavior<RowAdding>();
						if ( null == parentRA ||
							parentRA.Enabled )
						{
							setBand = true;
						}
					}
				}
				band.EnableEmptyRowIslands = setBand;
				if ( band.HasBands )
				{
					// Descends only while each behavior present on this band allows inheritance; a
					// missing behavior does not stop the descent.
					if ( ( null == parentEC ||
						parentEC.EnableInheritance )
						&&
						( null == parentRA ||
						parentRA.EnableInheritance )
						)
					{
						this.SetBandsEmptyRowIslands( band.Bands );
					}
				}
			}
		}

		/// <summary>
		/// Writes two XSL templates, modes AddNewTop and AddNewBottom, that render an addNewRow
		/// record as a table row.
		/// </summary>
		private void BehaviorEvents_CreateCustomTemplates(object sender, RenderingXslEventArgs e)
		{
			// render the custom template used for an add new row on top
			CssClassBuilder cb = new CssClassBuilder();
			cb.Append( this.ResolveCssClass( this.AddNewRowCssClass, 1 ) );

			// The XSLT namespace makes these elements xsl:template and xsl:if.
			e.Writer.WriteStartElement( "template", "http://www.w3.org/1999/XSL/Transform" );
			e.Writer.WriteAttributeString( "match", "Record" );
			e.Writer.WriteAttributeString( "mode", "AddNewTop" );
			e.Writer.WriteStartElement( "if" , "http://www.w3.org/1999/XSL/Transform");
			e.Writer.WriteAttributeString( "test", "@rowType = 'addNewRow'" );
			// construct the tags manually.
			e.Writer.WriteRaw(
				string.Format(
					"<tr {0}  class=\"{1}\">",
					this.Grid.RunBot.GetXAttributeString( new string[] { "mkr", "addNewRow" } ),
					"{@class}" ) );
			// Role 5 is the selector role and role 7 the expansion column role, following the
			// order set in the constructor.
			this.Grid.BehaviorEvents.OnBeforeRecordItemsXslRender( e.Writer, this.ResolveCssClass( this.AddNewRowSelectorCssClass, 5 ), this.ResolveCssClass( null, 7 ) );

			// When no other behavior renders the items, the default is to apply templates to the
			// record's Items.
			if ( false == this.Grid.BehaviorEvents.OnRecordItemsXslRendering( e.Writer ) )
			{
				e.Writer.WriteStartElement( "apply-templates", "http://www.w3.org/1999/XSL/Transform" );
				e.Writer.WriteAttributeString( "select", "Items" );
				e.Writer.WriteEndElement();
			}

			// construct the end tag manually too.
			e.Writer.WriteRaw( "</tr>" );
			// Closes xsl:if and then xsl:template, in that order.
			e.Writer.WriteEndElement();
			e.Writer.WriteEndElement();

			// render the custom template used for an add new row on bottom
			cb = new CssClassBuilder();
			cb.Append( this.ResolveCssClass( this.AddNewRowCssClass, 1 ) );
			e.Writer.WriteStartElement( "template", "http://www.w3.org/1999/XSL/Transform" );
			e.Writer.WriteAttributeString( "match", "Record" );
			e.Writer.WriteAttributeString( "mode", "AddNewBottom" );
			e.Writer.WriteStartElement( "if", "http://www.w3.org/1999/XSL/Transform" );
			e.Writer.WriteAttributeString( "test", "@rowType = 'addNewRow'" );
			// construct the tags manually.
			e.Writer.WriteRaw(
				string.Format(
					"<tr {0}  class=\"{1}\">",
					this.Grid.RunBot.GetXAttributeString( new string[] { "mkr", "addNewRow" } ),
					"{@class}" ) );
			this.Grid.BehaviorEvents.OnBeforeRecordItemsXslRender( e.Writer, this.ResolveCssClass( this.AddNewRowSelectorCssClass, 5 ), this.ResolveCssClass( null, 7 ) );

			if ( false == this.Grid.BehaviorEvents.OnRecordItemsXslRendering( e.Writer ) )
			{
				e.Writer.WriteStartElement( "apply-templates", "http://www.w3.org/1999/XSL/Transform" );
				e.Writer.WriteAttributeString( "select", "Items" );
				e.Writer.WriteEndElement();
			}

			// construct the end tag manually too.
			e.Writer.WriteRaw( "</tr>" );
			e.Writer.WriteEndElement();
			e.Writer.WriteEndElement();
		}

		/// <summary>
		/// Runs after the header XSL is written; it emits the top row only for Top alignment, even
		/// though the record may sit in the header anyway.
		/// </summary>
		private void RenderAddNewRowTopXsl( object sender, RenderingXslEventArgs e )
		{
			// only render the add new row in the header if we are supposed to
			if ( this.Alignment == AddNewRowAlignment.Top )
			{
				e.Writer.WriteStartElement( "apply-templates", "http://www.w3.org/1999/XSL/Transform" );
				e.Writer.WriteAttributeString( "select", "Record" );
				e.Writer.WriteAttributeString( "mode", "AddNewTop" );
				e.Writer.WriteEndElement();
			}
		}

		private void RenderAddNewRowBottomXsl( object sender, RenderingXslEventArgs e )
		{
			if ( this.Alignment == AddNewRowAlignment.Bottom )
			{
				e.Writer.WriteStartElement( "apply-templates", "http://www.w3.org/1999/XSL/Transform" );
				e.Writer.WriteAttributeString( "select", "Record" );
				e.Writer.WriteAttributeString( "mode", "AddNewBottom" );
				e.Writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Called during a behavior "Unload" event.
		/// </summary>
		protected override void OnUnload()
		{
			// OnUnload detaches everything OnLoad attached, so a later OnLoad starts from an empty
			// state.
			base.OnUnload();

			this.Grid.BehaviorEvents.AfterHeaderXslRender -= this._gridAfterHeaderRender;
			this.Grid.BehaviorEvents.BeforeFooterXslRender -= this._gridBeforeFooterRender;
			this.Grid.BehaviorEvents.CreateCustomTemplates -= this._gridCreateCustomTemplates;

			// To cleanup, we must remove our guys from header and footer (they may no longer apply)
			if ( this.Grid.HeaderXml.Contains( this._addNewRowTop ) )
			{
				// The records are removed because the alignment or header and footer visibility
				// may change before the next load.
				this.Grid.HeaderXml.Remove( this._addNewRowTop );
			}

			if ( this.Grid.FooterXml.Contains( this._addNewRowBottom ) )
			{
				this.Grid.FooterXml.Remove( this._addNewRowBottom );
			}

			this._gridAfterHeaderRender = null;
			this._gridBeforeFooterRender = null;
			this._gridCreateCustomTemplates = null;
			this._addNewRowTop = null;
			this._addNewRowBottom = null;
		}

		#endregion // Events

		#region Properties

		#region Public

		/// <summary>
		/// Returns the name of the behavior, to be used when looking it up.
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}

		#endregion // Public

		#region Protected

		/// <summary>
		/// Returns the number of roles.
		/// </summary>
		/// <returns></returns>
		protected override int GetRoleCount()
		{
			// 8 must equal the base role count plus the seven roles added in the constructor.
			return 8;
		}
		/// <summary>
		/// Returns the role information
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		protected override RoleInfo GetRoleInfo( int index )
		{
			// An out-of-range index returns null instead of throwing.
			if ( index < 0 ||
				index >= this.GetRoleCount() )
			{
				return null;
			}

			return this._roleInfos[index];
		}

		/// <summary>
		/// Called to save the client properties of the designer.
		/// </summary>
		protected override void SaveClientProperties()
		{
			// Short keys are sent to the client script and must match the names it reads.
			this.WriteClientOnlyProperty( "anrc", this.ResolveCssClass( this.AddNewRowCssClass, 1 ) );
			this.WriteClientOnlyProperty( "anrsc", this.ResolveCssClass( this.AddNewRowSelectorImageCssClass, 4 ) );
			base.SaveClientProperties();
		}

		/// <summary>
		/// Must be overridden by deriving classes to provide the number of properties local to the behavior.
		/// </summary>
		/// <remarks>
		/// This is used when initializing the property catalog, creating the CollectionIndices mapping,
		/// and when calling the SetValue/GetValue methods.
		/// </remarks>
		protected override int PropCount
		{
			// The property catalog holds two slots; index 1 is ALIGNMENT.
			get { return 2; }
		}

		/// <summary>
		/// Initializes collections or collection properties with data passed from the client.
		/// </summary>
		/// <param name="data"></param>
		protected override void LoadClientCollections(object[] data)
		{
			// data[0] is expected to map column keys to serialized settings; columns with no
			// matching setting are skipped.
			Dictionary<string, object> columns = ( data != null && data.Length > 0 ) ? data[0] as Dictionary<string, object> : null;
			if ( columns != null )
			foreach ( KeyValuePair<string, object> pair in columns )
			{
				RowAddingColumnSetting setting = this.ColumnSettings[pair.Key];
				if ( null != setting )
					((IClientState)setting).LoadClientProperties( pair.Value as object[] );
			}
		}

		/// <summary>
		/// Used to register client scripts
		/// </summary>
		/// <param name="scriptReferences"></param>
		protected override void RegisterScripts( List<ScriptReference> scriptReferences )
		{
			base.RegisterScripts( scriptReferences );

			ScriptReference sref = new ScriptReference();
			sref.Assembly = this.GetType().Assembly.FullName;
			// Debug builds load the readable script and release builds load the compact resource;
			// both names must match embedded resources.
			sref.Name = FrameworkAssemblyRef.IsDebug
				? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridRowAdding.js"
				: "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridRowAdding.js";
			scriptReferences.Add( sref );
		}

		/// <summary>
		/// Returns the name used for the column settings of this behavior.
		/// </summary>
		protected override string ColumnSettingName
		{
			get
			{
				return "Row Adding Column Setting";
			}
		}
		#endregion // Protected

		#region Public

		

		/// <summary>
		/// Returns client-side event handler assignments.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_P_ClientEvents" )]
		public RowAddingClientEvents AddNewRowClientEvents
		{
			get
			{
				return this.ClientEvents as RowAddingClientEvents;
			}
		}

		#endregion // Public

		#region Protected

		/// <summary>
		/// Used to initialize the client events for the Grid
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			// The client events are created with view-state tracking turned on.
			return new RowAddingClientEvents(this.Grid, true);
		}

		#endregion //Protected

		#endregion // Properties

		#region Methods

		#region BehaviorEvents_PreRender

		/// <summary>
		/// Prepares the add new row records and their CSS classes before rendering.
		/// </summary>
		/// <param name="sender"></param>
		protected override void BehaviorEvents_PreRender( object sender )
		{
			// In design mode both rows are rebuilt on every PreRender so the designer always shows
			// top and bottom rows.
			if ( this.Grid.RunBot.DesignMode )
			{
				if ( this._addNewRowTop != null &&
					this.Grid.HeaderXml.Contains( this._addNewRowTop ) )
				{
					this.Grid.HeaderXml.Remove( this._addNewRowTop );
					this._addNewRowTop = null;
				}

				if ( this._addNewRowBottom != null &&
					this.Grid.FooterXml.Contains( this._addNewRowBottom ) )
				{
					this.Grid.FooterXml.Remove( this._addNewRowBottom );
					this._addNewRowBottom = null;
				}

				this._addNewRowTop = this.Grid.Records.CreateRecord() as GridRecord;
				this._addNewRowTop.XmlAttributes["rowType"] = "addNewRow";
				this.Grid.HeaderXml.Add( this._addNewRowTop );

				this._addNewRowBottom = this.Grid.Records.CreateRecord() as GridRecord;
				this._addNewRowBottom.XmlAttributes["rowType"] = "addNewRow";
				this.Grid.FooterXml.Insert( 0, this._addNewRowBottom );
			}

			// The base PreRender runs after the design-mode records are in place but before the
			// classes are composed.
			base.BehaviorEvents_PreRender( sender );

			// Set the styles for behavior
			StyleInfo mainStyle = this.Grid.RunBot.StyleBot.StyleInfo;
			string addNewRowClass = this.ResolveCssClass( this.AddNewRowCssClass, 1 );

			string addNewRowCssClass;
			if ( this.Alignment == AddNewRowAlignment.Top )
            {
				// Any class already on the record is kept, and the behavior classes are appended
				// after it.
				addNewRowCssClass = this._addNewRowTop.XmlAttributes["class"] as string;
			}
			else
			{
				addNewRowCssClass = this._addNewRowBottom.XmlAttributes["class"] as string;
			}

			if ( this.Alignment == AddNewRowAlignment.Top )
			{
				// Role 2 is the top row and role 3 the bottom row; the general role 1 class is
				// also kept.
				addNewRowClass += " " + ResolveCssClass( this.AddNewRowCssClass, 2 );
			}
			else
			{
				addNewRowClass += " " + ResolveCssClass( this.AddNewRowCssClass, 3 );
			}

			
			// A separating space is added only when there is an existing class to append to.
			if ( null != addNewRowCssClass && addNewRowCssClass.Length > 0 )
			{
				addNewRowCssClass += " ";
			}

			// The expansion indicator column cells need to apply the class
			// for the add new row as well.
			addNewRowCssClass = addNewRowCssClass +
				addNewRowClass + " " +
				this.Grid.RunBot.StyleBot.GetStyleClassString( 5, this.Grid.ItemCssClass );

			if ( this.Alignment == AddNewRowAlignment.Top )
			{
				this._addNewRowTop.XmlAttributes["class"] = addNewRowCssClass;
			}
			else
			{
				this._addNewRowBottom.XmlAttributes["class"] = addNewRowCssClass;
			}
		}
		#endregion // BehaviorEvents_PreRender

		#region CreateColumnSettings

		/// <summary>
		/// Returns an instance of the ColumnSetting corresponding to this <see cref="RowAdding"/> behavior
		/// </summary>
		public override ColumnSettingCollection CreateColumnSettings()
		{
			RowAddingColumnSettings rowAdding = new RowAddingColumnSettings( this.Grid );
			return rowAdding;
		}
		#endregion // CreateColumnSettings

		#endregion // Methods
		#endregion // Base Class Overrides

		#region Data

		private RoleInfo[] _roleInfos;

		// these are the XML records we add to the grid header and footer
		private GridRecord _addNewRowTop;
		private GridRecord _addNewRowBottom;

		GridBehaviorEvents.AfterHeaderXslRenderHandler _gridAfterHeaderRender;
		GridBehaviorEvents.BeforeFooterXslRenderHandler _gridBeforeFooterRender;
		GridBehaviorEvents.CreateCustomTemplateHandler _gridCreateCustomTemplates;

		#endregion // Data

		#region Inner Classes

		private class CssClassBuilder
		{
			public void Append( string className )
			{
				if ( !String.IsNullOrEmpty( className ) )
				{
					if ( classes.Length > 0 )
					{
						classes.Append( " " );
					}

					classes.Append( className );
				}
			}

			public override string ToString()
			{
				return classes.ToString();
			}

			private StringBuilder classes = new StringBuilder();
		}
		#endregion // Inner Classes

		#region IScrollbarHelpers Members

		bool IScrollbarIntersection.HasTopScrollbarIntersection
		{
			get
			{
				// A scrollbar intersection is reported only on the side where the enabled add new
				// row is shown.
				return this.Enabled && this.Alignment == AddNewRowAlignment.Top;
			}
		}

		string IScrollbarIntersection.TopScrollbarIntersectionCss
		{
			get
			{
				// Combines the general add new row role (1) with the scrollbar intersection role
				// (6).
				return this.ResolveCssClass( null, 1 ) + " " + this.ResolveCssClass( null, 6 );
			}
		}

		bool IScrollbarIntersection.HasBottomScrollbarIntersection
		{
			get
			{
				return this.Enabled && this.Alignment == AddNewRowAlignment.Bottom;
			}
		}

		string IScrollbarIntersection.BottomScrollbarIntersectionCss
		{
			get
			{
				return this.ResolveCssClass( null, 1 ) + " " + this.ResolveCssClass( null, 6 );
			}
		}

		string IScrollbarIntersection.BottomIntersectionHTML
		{
			get
			{
				// No extra HTML is supplied for the intersection; only the CSS classes are used.
				return null;
			}
		}

		string IScrollbarIntersection.TopIntersectionHTML
		{
			get
			{
				return null;
			}
		}

		#endregion // IScrollbarHelpers Members

		#region Properties

		#region Public

		/// <summary>
		/// Returns an instance of the <see cref="RowAddingColumnSettings"/> object.
		/// </summary>
		[LocalizedDescription( "LD_P_ColumnEditors" )]
		[NotifyParentProperty( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Editor( "Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RowAddingColumnSettings ColumnSettings
		{
			get { return ((IColumnSettings)this).ColumnSettings as RowAddingColumnSettings; }
		}

		#region AddNewRow
		/// <summary>
		/// Gets or sets whether the add new row is displayed at the top or at the bottom of the grid.
		/// </summary>
		/// <value>A value of the <see cref="AddNewRowAlignment" /> enumeration. The default value is <b>Bottom</b>.</value>
		/// <seealso cref="RowAdding.AddNewRowCssClass">AddNewRowCssClass Property</seealso>
		/// <seealso cref="AddNewRowAlignment">AddNewRowAlignment Enumeration</seealso>
		/// <seealso cref="RowAdding.GetRoleInfo">RowAdding.GetRoleInfo Method</seealso>
		[DefaultValue( typeof( AddNewRowAlignment ), "Bottom" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_P_AddNewRowAlignment" )]
		public AddNewRowAlignment Alignment
		{
			// Defaults to Bottom when no value has been stored.
			get { return (AddNewRowAlignment)this.GetValue( ALIGNMENT, AddNewRowAlignment.Bottom ); }
			set
			{
				// With no Grid yet, for example during declarative parsing, only the value is
				// stored; OnLoad places the records later.
				if ( null != this.Grid )
				{
					if ( value == AddNewRowAlignment.Bottom )
					{
						this.CreateAddNewRowBottom();
						if ( !this.Grid.FooterXml.Contains( this._addNewRowBottom ) )
						{
							// Inserted at index 0 and only when absent, so repeated sets never add
							// the row twice.
							this.Grid.FooterXml.Insert( 0, this._addNewRowBottom );
						}

						if ( this.Grid.HeaderXml.Contains( this._addNewRowTop ) )
						{
							this.Grid.HeaderXml.Remove( this._addNewRowTop );
						}
					}
					else
					{
						this.CreateAddNewRowTop();

						if ( !this.Grid.HeaderXml.Contains( this._addNewRowTop ) )
						{
							this.Grid.HeaderXml.Add( this._addNewRowTop );
						}

						if ( this.Grid.FooterXml.Contains( this._addNewRowBottom ) )
						{
							this.Grid.FooterXml.Remove( this._addNewRowBottom );
						}
					}
				}

				// The value is stored after the records move, so Alignment still returns the old
				// value while they are moving.
				this.SetValue( ALIGNMENT, value );
			}
		}
		#endregion // AddNewRow

		#region AddNewRowCssClass

		/// <summary>
		/// Gets or sets the CSS class applied to the add new row.
		/// </summary>
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_P_RowAdding_AddNewRowCssClass" )]
		public string AddNewRowCssClass
		{
			get { return this.GetValue( ADDNEWROWCSSCLASS, "" ); }
			set { this.SetValue( ADDNEWROWCSSCLASS, value ); }
		}
		#endregion // AddNewRowCssClass

		#region AddNewRowSelectorImageCssClass

		/// <summary>
		/// Gets or sets the CSS class applied to the row selector image of the add new row.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_Act_AddNewRowSelectorImageCssClass" )]
		[NotifyParentProperty( true )]
		public string AddNewRowSelectorImageCssClass
		{
			get { return this.GetValue( ADDNEWROWSELECTORIMAGECSSCLASS, "" ); }
			set { this.SetValue( ADDNEWROWSELECTORIMAGECSSCLASS, value ); }
		}
		#endregion // AddNewRowSelectorImageCssClass

		#region AddNewRowSelectorCssClass

		/// <summary>
		/// Gets or sets the CSS class applied to the row selector of the add new row.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_Act_AddNewRowSelectorCssClass" )]
		[NotifyParentProperty( true )]
		private string AddNewRowSelectorCssClass
		{
			get { return this.GetValue( ADDNEWROWSELECTORCSSCLASS, "" ); }
			set { this.SetValue( ADDNEWROWSELECTORCSSCLASS, value ); }
		}
		#endregion // AddNewRowSelectorCssClass

		#region Row

		/// <summary>
		/// Returns the add new row record for the current alignment.
		/// </summary>
		[DefaultValue( "" )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public GridRecord Row
		{
			get
			{
				// Returns the record for the current alignment; it may be null before OnLoad or
				// after OnUnload.
				if ( this.Alignment == AddNewRowAlignment.Top )
				{
					return this._addNewRowTop;
				}

				return this._addNewRowBottom;
			}
		}

		#endregion //Row

		#endregion // Public

		#endregion // Properties
	}

	#region RowDeleting

	/// <summary>
	/// Used to delete records from a <see cref="WebDataGrid"/>.
	/// </summary>
	[ParentObjectType( typeof( EditingCore ) )]
	[LocalizedDisplayName( "BHVR_RowDeleting" )]
	[LocalizedDescription( "BHVRD_RowDeleting" )]
	public class RowDeleting : GridBehavior, IInheritableBehavior, IHierarchicalBehavior
	{
		#region Base Class Overrides

		#region Properties

		#region Public

		/// <summary>
		/// Returns the name of the behavior, to be used when looking it up.
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}

		#endregion // Public

		#region Protected

		/// <summary>
		/// Must be overridden by deriving classes to provide the number of properties local to the behavior.
		/// </summary>
		/// <remarks>
		/// This is used when initializing the property catalog, creating the CollectionIndices mapping,
		/// and when calling the SetValue/GetValue methods.
		/// </remarks>
		protected override int PropCount
		{
			// The property catalog has two slots; EnableInheritanceID is stored among them.
			get { return 2; }
		}

		#endregion // Protected

		#endregion // Properties

		#region Methods

		#region Protected


		/// <summary>
		/// Called to save the client properties of the designer.
		/// </summary>
		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();
		}

		/// <summary>
		/// Used to register client scripts
		/// </summary>
		/// <param name="scriptReferences"></param>
		protected override void RegisterScripts( List<ScriptReference> scriptReferences )
		{
			base.RegisterScripts( scriptReferences );

			ScriptReference sref = new ScriptReference();
			sref.Assembly = this.GetType().Assembly.FullName;
			sref.Name = FrameworkAssemblyRef.IsDebug
				? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridDeleting.js"
				: "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridDeleting.js";
			scriptReferences.Add( sref );
		}

		/// <summary>
		/// Used to initialize the client events for the Grid
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			// Returns null, so this behavior registers no client events of its own; the deletion
			// events belong to EditingClientEvents.
			return null;
		}

		#endregion //Protected

		#endregion // Methods

		#endregion // Base Class Overrides														
		
		#region Member Variables

		internal const string BehaviorName = "RowDeleting";

		private const string EnableInheritanceID = "EB0";

		#endregion // Member Variables

		#region Properties

		#region Public

		#region EnableInheritance

		/// <summary>
		/// Gets or sets whether the behavior settings are inherited by child bands.
		/// </summary>
		[DefaultValue( false )]
		[LocalizedDescription( "LD_WHDG_HB_P_EnableInheritance" )]
		[NotifyParentProperty( true )]
		public bool EnableInheritance
		{
			get { return this.GetValue( EnableInheritanceID, false ); }
			set { this.SetValue( EnableInheritanceID, value ); }
		}

		#endregion // EnableInheritance

		#endregion

		#endregion // Properties

		#region IInheritableBehavior Members

		/// <summary>
		/// Left empty: this behavior has no band-level events to copy.
		/// </summary>
		void IInheritableBehavior.CopyBandEvents( Band band )
		{
		}

		#endregion
    }
    
    #endregion // RowDeleting
}
