/*
 * Shows a report table held in session state in a sortable grid. Page_Load binds the grid to the
 * table's default view on every request, and the sort handler, which runs after it, changes that
 * view's sort and binds again. With no table or no rows, the user gets an alert.
 */
using System;

public partial class custompropertyreport_det : System.Web.UI.Page
{
	#region Properties
	public System.Data.DataTable ReportData
	{
		get
		{
			// A missing entry and an entry of another type both read as null.
			if (Session["tbl_custompropertyreport_det"] == null || Session["tbl_custompropertyreport_det"].GetType() != typeof(System.Data.DataTable))
			{
				return null;
			}

			return (System.Data.DataTable)Session["tbl_custompropertyreport_det"];
		}
		set
		{
			Session["tbl_custompropertyreport_det"] = value;
		}
	}
	#endregion

	#region Page Events
	protected void Page_Load(object sender, EventArgs e)
	{
		gvKioskProps.Visible = (ReportData != null);
		gvKioskProps.DataSource = (ReportData != null) ? ReportData.DefaultView : null;
		gvKioskProps.DataBind();

		if (!gvKioskProps.Visible || gvKioskProps.Rows.Count <= 0)
		{
			GlobalProperties.AddStartupAlert(this, "No data is available for this report.");
		}
	}

	protected void gvKioskProps_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
	{
		if (gvKioskProps.DataSource == null || gvKioskProps.DataSource.GetType() != typeof(System.Data.DataView))
		{
			return;
		}

		// Clicking the column the view is already sorted by flips the direction, so "Name DESC"
		// becomes "Name ASC"; any other column starts ascending.
		if (((System.Data.DataView)gvKioskProps.DataSource).Sort.StartsWith(e.SortExpression))
		{
			if (((System.Data.DataView)gvKioskProps.DataSource).Sort.EndsWith("DESC"))
			{
				((System.Data.DataView)gvKioskProps.DataSource).Sort = e.SortExpression + " ASC";
			}
			else
			{
				((System.Data.DataView)gvKioskProps.DataSource).Sort = e.SortExpression + " DESC";
			}
		}
		else
		{
			((System.Data.DataView)gvKioskProps.DataSource).Sort = e.SortExpression + " ASC";
		}

		gvKioskProps.DataBind();
	}
	#endregion
}
