using System;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Layout;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
	internal class ContainerGridRenderer: GridRenderer
	{

		/// <summary>
		/// These are attribute name/placeholder pairs, and they must stay paired.
		/// </summary>
		private string[] _attributes = { "adr", "{@adr}", "key", "{@dataKey}", "tag", "{@tag}", "chlGCnt", "{@chlGCnt}" };
		/// <summary>
		/// Extra load-on-demand attributes, added only when InitialDataBindDepth is 0 or more.
		/// </summary>
		private string[] _lodAttributes = { "iep", "{@IsEmptyParent}", "ppd", "{@Populated}" };

		private ContainerGrid ContainerGrid
		{
			get { return Grid as ContainerGrid; }
		}

		/// <summary>
		/// Creates a row id from the attributes.
		/// </summary>
		/// <returns>The string version of the row id.</returns>
		protected override string CreateRowId()
		{

			string[] attributes;
			if (this.ContainerGrid.MainGrid.InitialDataBindDepth >= 0)
			{
				attributes = new string[_attributes.Length + _lodAttributes.Length];
				_attributes.CopyTo(attributes, 0);
				_lodAttributes.CopyTo(attributes, _attributes.Length);
			}
			else
			{
				attributes = new string[_attributes.Length];
				_attributes.CopyTo(attributes, 0);
			}

			return Grid.RunBot.GetXAttributeString(attributes);
		}

		/// <summary>Renders the HTML markup of the ContainerGrid.</summary>
		/// <param name="writer">The HtmlTextWriter object to which to render the ContainerGrid content.</param>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{

			ContainerGrid grid = Control as ContainerGrid;
			// In design mode the handlers of a new child grid are registered before the grid is added
			// to its parent's collection, so the handlers and behaviors are initialized here.

			if (grid.RunBot.DesignMode)
			{   // otherwise RefreshAppStyle fails with null StyleSetPath
				( grid.RunBot as GridBot ).RefreshAppStyleInfo();
				// Handlers are set up before behaviors are loaded.
				grid.InitHandlers();
				grid.BehaviorsInternal.LoadBehaviors();
				
			}

            base.RenderContents(writer);
        }

	}

}
