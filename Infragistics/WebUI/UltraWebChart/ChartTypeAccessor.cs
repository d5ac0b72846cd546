/*
 * Declares two internal delegate types in the web chart namespace: one takes no arguments and
 * returns a ChartType value, and the other has the standard sender-and-EventArgs event handler
 * shape.
 */
using System;
using System.Xml.Serialization;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Data.Serialization;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles.Gauge;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Shared.Serialization;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Core.Style;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.SchemaProcess;

using IGChart = Infragistics.UltraChart.Core.Chart;
using Infragistics.UltraChart.Data.Series;


namespace Infragistics.WebUI.UltraWebChart
{
	/// <summary>
	/// Any parameterless method that returns a ChartType can be bound to this delegate.
	/// </summary>
	internal delegate Infragistics.UltraChart.Shared.Styles.ChartType ChartTypeAccessor();
	/// <summary>
	/// Has the same parameters as System.EventHandler, so any method taking an object and an
	/// EventArgs can be attached.
	/// </summary>
	internal delegate void ChartTypeChangedEventHandler( object sender, System.EventArgs e );
}
