/*
 * Adapts the grid bot to a nested ContainerGrid so that child grids lean on the main grid. Style
 * set name and path fall back to the main grid's values when unset. For bands other than the main
 * one, client events come from the main grid's run bot. On save it writes client-only values such
 * as the main grid's client ID, level, expanded child row indexes and the descriptor count, and
 * keeps that count in ViewState for LoadClientObjects. Posted client state is replayed row by row,
 * expanding or collapsing records and raising the main grid's expand and collapse events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ComboControls;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Design;
using Infragistics.Web.UI.GridControls.Design;
using Infragistics.Web.UI.Internal;
using Infragistics.Shared;
using Infragistics.Web.UI.Shared;
using GridColumn = Infragistics.Web.UI.GridControls.Design.GridColumn;
using Infragistics.Web.UI.Layout;
using ScriptReference = System.Web.UI.ScriptReference;

namespace Infragistics.Web.UI.GridControls {
	internal class ContainerGridBot : GridBot {
		private ContainerGrid _grid;

		public ContainerGridBot(IControlMain iControlMain) : base(iControlMain) { _grid = iControlMain as ContainerGrid; }

		protected override void WriteClientEvents(StringBuilder builder)
		{
			// Only the main grid's band writes its own events. Any other band reuses the handlers
			// on the main grid's view, and writes nothing if that run bot has none.
			if (Grid.Band == Grid.MainGrid)
			{
				base.WriteClientEvents(builder);
			}
			else
			{
				RunBot runBot = Grid.MainGrid.GridView.RunBot;

				if (runBot.HasClientEvents)
				{
					runBot.ClientEvents.Render(builder);
				}
			}

		}

		public ContainerGrid Grid
		{
			get { return _grid; }
		}

		public override string StyleSetName
		{
			get
			{
				// A null or empty local value means no style set was given for this grid, so the
				// main grid's setting is inherited.
				if (String.IsNullOrEmpty(base.StyleSetName))
					return Grid.MainGrid.RunBot.StyleSetName;

				return base.StyleSetName;
			}
			set
			{
				base.StyleSetName = value;
			}
		}

		public override string StyleSetPath
		{
			get
			{
				if (String.IsNullOrEmpty(base.StyleSetPath))
					return Grid.MainGrid.RunBot.StyleSetPath;

				return base.StyleSetPath;
			}
			set
			{
				base.StyleSetPath = value;
			}
		}

		protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
		{
			base.PopulateScriptDescriptor(descriptor);

			descriptor.Name = Grid.ID;
			// The client component is named by the server ID and typed as the client-side
			// ContainerGrid class.
			descriptor.Type = "Infragistics.Web.UI.ContainerGrid";
		}

		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);

			ScriptReference reference = new ScriptReference();
			reference.Assembly = GetType().Assembly.FullName;
			// Picks the debug or non-debug embedded resource name of the hierarchical grid script,
			// loaded from this assembly.
			reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid.js.igWebHierarchicalDataGrid.js" : "Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid.js_obf.igWebHierarchicalDataGrid.js";
			scriptReferences.Add(reference);
		}

		public override void RegisterScriptDescriptors()
		{
			// Child grids register their descriptors before this grid registers its own.
			Grid.RegisterScriptDescriptorsForChildGrids();

			base.RegisterScriptDescriptors();
		}

		protected override void RegisterIScriptControlScript(Control c, ArrayList scripts)
		{
			// Null controls and ContainerGrid controls are skipped; only other controls pass their
			// scripts to the base.
			if (c != null && c.GetType() != typeof(ContainerGrid))
				base.RegisterIScriptControlScript(c, scripts);
		}

		public override string GetXAttributeString(params string[] attributes)
		{
			int lvl = Grid.Level;
			
			return base.GetXAttributeString(attributes);
		}

		protected internal string GetClientStatePropsString()
		{
			StringBuilder sb = new StringBuilder();

			WriteClientState(sb);

			return sb.ToString();
		}

		protected override void SaveClientProperties()
		{
			//save the decsendant grid hash
			WriteClientOnlyProperty("cgxah", Grid.RunBot.XAttributeHash);

			//save the mainId
			WriteClientOnlyProperty("mgId", Grid.MainGrid.ClientID);


			// inccio is written only when true. It turns false only when the main grid is bound to
			// a DataSet or WebHierarchicalDataSource and this grid has a band but no child bands.
			bool inccio = true;

			if (Grid.MainGrid.GetDataSource() != null ) 
			{
				Type dataType = Grid.MainGrid.GetDataSource().GetType();

				if (dataType == typeof(DataSet) || dataType == typeof(WebHierarchicalDataSource))
				{

					inccio = (Grid.Band != null && Grid.Bands.Count <= 0) ? false : true;
				}
			}

			if(inccio)
				WriteClientOnlyProperty("inccio", inccio);
			
			WriteClientOnlyProperty("behCnt", Grid.Behaviors.Count);
			//handle descriptors..
			this.ViewState["descCnt"] = Grid.ChildDescriptors.Count;
			WriteClientOnlyProperty("descCnt", Grid.ChildDescriptors.Count);

			WriteClientOnlyProperty("expRows", BaseGrid.JavaScriptSerializer.Serialize( Grid.VisibleChildGridRowIndecies ));
			WriteClientOnlyProperty("lvl", Grid.Level);

			base.SaveClientProperties();
		}

		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			base.SaveClientObjects(propertyObjectList);

			// Order matters: expand button, collapse button, then descriptors. LoadClientObjects
			// reads entries back in this layout.
			propertyObjectList.Add(Grid.ExpandButton);
			propertyObjectList.Add(Grid.CollapseButton);

			foreach (DescriptorObject descObj in Grid.ChildDescriptors)
				propertyObjectList.Add(descObj);
		}
	

		internal void WriteClientObjectsInternal(StringBuilder sb, IEnumerable objects)
		{
			ArrayList list = new ArrayList();
			
			IEnumerator iter = objects.GetEnumerator();

			while (iter.MoveNext())
				list.Add(iter.Current);

			base.WriteClientObjects(sb, list);
		}


		protected override int LoadClientObjects(object[] objects)
		{
			int index = base.LoadClientObjects(objects);

			
			((IClientState)Grid.ExpandButton).LoadClientState(objects[index] as object[]);
			((IClientState)Grid.CollapseButton).LoadClientState(objects[index + 1] as object[]);

			
			// Example: base returns index 5 and descCnt is 3, so expand is at 5, collapse at 6,
			// descriptors at 7 to 9, and the next index is 5 + 3 + 2 = 10. Descriptor entries are
			// skipped, not loaded.
			int cnt = ViewState["descCnt"] == null ? 0 : Int32.Parse(ViewState["descCnt"].ToString());

			return index + cnt + 2;
		}


		protected override void LoadAdditionalClientState(object state)
		{
			// The first element holds per-row dictionaries with idPair and expanded entries; an
			// optional second element goes to the base.
			object[] rows = state as object[];

			if (rows != null)
			{
				object[] rowsStates = rows[0] as object[];
				if (rowsStates != null)
				{
					for (int i = 0; i < rowsStates.Length; i++)
					{
						Dictionary<string, object> info = rowsStates[i] as Dictionary<string, object>;
						ContainerGridRecord gridRecord = Grid.Rows.FromIDPair(new IDPair(info["idPair"] as Dictionary<string, object>));

						// Rows whose ID pair matches no record are ignored.
						if (gridRecord != null)
						{
							bool expanded = (bool)info["expanded"];

							if (gridRecord.Expanded != expanded)
							{
								if (expanded)
								{
									int depth = this.Grid.MainGrid.InitialDataBindDepth;
									// When InitialDataBindDepth is set and this level is at or
									// below it, an expanding row with no islands is populated
									// first. If that fails, the expand is dropped and no event is
									// raised.
									if (depth >= 0 && this.Grid.Level >= depth && gridRecord.RowIslands.Count == 0
										&& !Grid.PopulateRecord(gridRecord, true))
									{
										expanded = false;
									}

									if (expanded)
									{
										gridRecord.Expanded = expanded;

										Grid.MainGrid.OnEventRowExpanded(gridRecord);
									}
								}
								else
								{
									gridRecord.Expanded = expanded;
									Grid.MainGrid.OnEventRowCollapsed(gridRecord);
								}
							}
							else if (!expanded && gridRecord.HasRowIslands && this.Grid.MainGrid.InitialDataBindDepth >= 0 &&
								 this.Grid.Level >= this.Grid.MainGrid.InitialDataBindDepth)
							{
								// A row that stays collapsed at a level loaded on demand drops its
								// islands.
								gridRecord.RowIslands.Clear();
							}
						}
					}
				}

				if (rows.Length > 1)
					base.LoadAdditionalClientState(rows[1]);
			}
		}

		protected override bool SupportsAjaxIndicator
		{
			// Nested grids show no AJAX indicator of their own.
			get	{ return false; }
		}
	}


}
