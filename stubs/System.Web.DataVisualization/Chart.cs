// Stand-in for the ASP.NET chart control (System.Web.UI.DataVisualization.Charting), which Mono lacks,
// with the members the console's chart pages use: it draws its series (lines or columns) as a PNG with
// System.Drawing and renders an <img> whose URL, ChartImg.axd, answers with that PNG, with an image map
// whose legend items post back their LegendPostBackValue (the Click event) and whose points show their
// ToolTip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ChartStandIn;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Column, Line }

    public enum MarkerStyle { None, Circle }

    public abstract class ChartNamedElement
    {
        public string Name { get; set; }
    }

    /// <summary>Elements the markup declares, found by their name.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                    if (item.Name == name)
                        return item;
                throw new ArgumentException(string.Format("A chart element with the name '{0}' could not be found in the '{1}'.", name, GetType().Name));
            }
        }
    }

    public class Title : ChartNamedElement
    {
        public string Text { get; set; }
    }

    public class Legend : ChartNamedElement { }

    public class Axis
    {
        public string Title { get; set; }
    }

    public class ChartArea : ChartNamedElement
    {
        private readonly Axis axisY = new Axis();
        public Axis AxisY { get { return axisY; } }
    }

    public class DataPoint
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string AxisLabel { get; set; }
        public string ToolTip { get; set; }

        public string GetCustomProperty(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        public void SetCustomProperty(string name, string propertyValue)
        {
            properties[name] = propertyValue;
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>
        /// One point per row of the source: x from xField (a text value is an axis label, the point
        /// at position 1, 2, ...), y from the first of yFields, and custom properties from
        /// otherFields ("Name=field" or "Name=field{format}", comma separated).
        /// </summary>
        public void DataBind(IEnumerable dataSource, string xField, string yFields, string otherFields)
        {
            Clear();
            // Only the first of yFields is bound here, so each point gets one y value. The
            // library's DataBind binds one y value per listed field.
            string yField = yFields.Split(',')[0].Trim();
            foreach (object item in dataSource)
            {
                var point = new DataPoint { YValues = new[] { Convert.ToDouble(Field(item, yField), CultureInfo.CurrentCulture) } };
                object x = string.IsNullOrEmpty(xField) ? null : Field(item, xField);
                if (x is IConvertible && !(x is string) && !(x is DateTime))
                    point.XValue = Convert.ToDouble(x, CultureInfo.CurrentCulture);
                else
                {
                    point.XValue = Count + 1;
                    point.AxisLabel = x is DateTime ? ((DateTime)x).ToShortDateString() : Convert.ToString(x, CultureInfo.CurrentCulture);
                }
                if (!string.IsNullOrEmpty(otherFields))
                    foreach (string pair in otherFields.Split(','))
                    {
                        int eq = pair.IndexOf('='), brace = pair.IndexOf('{');
                        string field = brace < 0 ? pair.Substring(eq + 1) : pair.Substring(eq + 1, brace - eq - 1);
                        object value = Field(item, field.Trim());
                        string format = brace < 0 ? null : pair.Substring(brace + 1).TrimEnd('}');
                        point.SetCustomProperty(pair.Substring(0, eq).Trim(), format != null && value is IFormattable
                            ? ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.CurrentCulture));
                    }
                Add(point);
            }
        }

        private static object Field(object item, string name)
        {
            return TypeDescriptor.GetProperties(item)[name].GetValue(item);
        }
    }

    public class Series : ChartNamedElement
    {
        private readonly DataPointCollection points = new DataPointCollection();

        public Series() { ChartType = SeriesChartType.Column; BorderWidth = 1; }

        public SeriesChartType ChartType { get; set; }
        public int BorderWidth { get; set; }
        public int MarkerSize { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        /// <summary>The name of the legend the series is listed in.</summary>
        public string Legend { get; set; }
        public string LegendText { get; set; }
        /// <summary>The value a click on the series' legend item posts back to the chart's Click event.</summary>
        public string LegendPostBackValue { get; set; }
        public DataPointCollection Points { get { return points; } }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        public Series Add(string name)
        {
            var series = new Series { Name = name };
            Add(series);
            return series;
        }
    }

    [ParseChildren(true)]
    public class Chart : WebControl, IPostBackEventHandler
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.Firebrick, Color.SeaGreen, Color.DarkOrange, Color.SlateGray, Color.Orchid };
        private readonly SeriesCollection series = new SeriesCollection();
        private readonly ChartNamedElementCollection<ChartArea> chartAreas = new ChartNamedElementCollection<ChartArea>();
        private readonly ChartNamedElementCollection<Title> titles = new ChartNamedElementCollection<Title>();
        private readonly ChartNamedElementCollection<Legend> legends = new ChartNamedElementCollection<Legend>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SeriesCollection Series { get { return series; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartNamedElementCollection<ChartArea> ChartAreas { get { return chartAreas; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartNamedElementCollection<Title> Titles { get { return titles; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartNamedElementCollection<Legend> Legends { get { return legends; } }

        /// <summary>Raised when a legend item with a LegendPostBackValue is clicked; PostBackValue carries it.</summary>
        public event ImageMapEventHandler Click;

        public void RaisePostBackEvent(string eventArgument)
        {
            if (Click != null)
                Click(this, new ImageMapEventArgs(eventArgument));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            int width = Width.IsEmpty ? 300 : (int)Width.Value, height = Height.IsEmpty ? 300 : (int)Height.Value;
            var chart = new ChartPainter { ShowLegend = Legends.Count > 0, XMin = 0.5, XMax = 0.5 };
            // The titles are joined into one line of text here, while the library draws each Title
            // as its own element.
            foreach (Title t in Titles)
                chart.Title = string.IsNullOrEmpty(chart.Title) ? t.Text : chart.Title + " " + t.Text;
            // Only the first chart area's y-axis title is used, and every series is drawn into one
            // plot. The library draws each chart area separately.
            if (ChartAreas.Count > 0)
                chart.AxisTitleY = ChartAreas[0].AxisY.Title;
            foreach (Series s in Series)
            {
                var plot = new PlotSeries { Name = s.LegendText ?? s.Name, Color = Palette[chart.Series.Count % Palette.Length], Line = s.ChartType == SeriesChartType.Line,
                    LineWidth = Math.Max(1, s.BorderWidth), MarkerSize = s.MarkerStyle == MarkerStyle.None ? 0 : Math.Max(1, s.MarkerSize) };
                foreach (DataPoint p in s.Points)
                {
                    plot.Points.Add(new PointF((float)p.XValue, (float)p.YValues[0]));
                    chart.XMax = Math.Max(chart.XMax, p.XValue + 0.5);
                    if (p.AxisLabel != null && !chart.XLabels.Exists(l => l.Key == p.XValue))
                        chart.XLabels.Add(new KeyValuePair<double, string>(p.XValue, p.AxisLabel));
                }
                chart.Series.Add(plot);
            }

            string map = ClientID + "ImageMap";
            writer.AddAttribute("usemap", "#" + map);
            ChartImages.RenderImage(writer, this, "~/ChartImg.axd", chart, width, height);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, map);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, map);
            writer.RenderBeginTag("map");
            for (int i = 0; i < Series.Count; i++)
            {
                PlotSeries plot = chart.Series[i];
                if (chart.ShowLegend && !string.IsNullOrEmpty(Series[i].LegendPostBackValue))
                    Area(writer, plot.LegendArea, plot.Name, Page.ClientScript.GetPostBackClientHyperlink(this, Series[i].LegendPostBackValue, true));
                for (int p = 0; p < plot.PointAreas.Count; p++)
                    if (!string.IsNullOrEmpty(Series[i].Points[p].ToolTip))
                        Area(writer, plot.PointAreas[p], Series[i].Points[p].ToolTip, null);
            }
            writer.RenderEndTag();
        }

        private static void Area(HtmlTextWriter writer, Rectangle r, string title, string href)
        {
            writer.AddAttribute("shape", "rect");
            writer.AddAttribute("coords", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", r.Left, r.Top, r.Right, r.Bottom));
            writer.AddAttribute(HtmlTextWriterAttribute.Title, title);
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, title);
            if (href != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Href, href);
            writer.RenderBeginTag(HtmlTextWriterTag.Area);
            writer.RenderEndTag();
        }
    }

    /// <summary>Serves the PNGs the charts drew (web.config maps ChartImg.axd to it).</summary>
    public class ChartHttpHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            ChartImages.Write(context);
        }
    }
}
