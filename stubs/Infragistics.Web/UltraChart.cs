// Stand-in for the UltraChart web control (Infragistics.WebUI.UltraWebChart.UltraChart) with the
// members the console's chart pages use: it draws its bound table as a PNG with System.Drawing (a
// time column gives lines over a time axis, a text column gives columns per label, each numeric
// column is a series) and renders an <img> whose URL, UltraChartImage.axd, answers with that PNG.
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ChartStandIn;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Shared.Styles
{
    public enum ColorModels { CustomLinear, CustomSkin }

    public enum AxisIntervalType { Hours, Days }

    public enum AxisTickStyle { Smart, SmartIndicator }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    public class ColorAppearance
    {
        public ColorModels ModelStyle { get; set; }
        /// <summary>The series colours, in series order (repeated when there are more series).</summary>
        public Color[] CustomPalette { get; set; }
    }

    public class TitleAppearance
    {
        public string Text { get; set; }
    }

    public class LegendAppearance
    {
        public bool Visible { get; set; }
    }

    public class AxisLabelsAppearance
    {
        /// <summary>A label template: "&lt;DATA_VALUE:format&gt;" stands for the value in that format.</summary>
        public string ItemFormatString { get; set; }
    }

    public class AxisItem
    {
        private readonly AxisLabelsAppearance labels = new AxisLabelsAppearance();
        public AxisLabelsAppearance Labels { get { return labels; } }
        public double TickmarkInterval { get; set; }
        public AxisIntervalType TickmarkIntervalType { get; set; }
        /// <summary>
        /// TickmarkStyle is stored but never read in this stub, so ticks always follow
        /// TickmarkInterval, unlike UltraChart, which picks the tick spacing itself for the Smart
        /// styles.
        /// </summary>
        public AxisTickStyle TickmarkStyle { get; set; }
    }

    public class AxisAppearance
    {
        private readonly AxisItem x = new AxisItem(), x2 = new AxisItem();
        public AxisItem X { get { return x; } }
        public AxisItem X2 { get { return x2; } }
    }

    public class ChartDataAppearance
    {
        public object DataSource { get; set; }
        /// <summary>The rows of DataSource as they were when DataBind was last called.</summary>
        internal DataTable Bound { get; private set; }

        public void DataBind()
        {
            DataTable table = DataSource as DataTable;
            // Any DataSource other than a DataTable, such as a DataView or a DataSet, leaves the
            // chart empty in this stub, unlike UltraChart, which binds those as well.
            Bound = table != null ? table.Copy() : null;
        }
    }
}

namespace Infragistics.WebUI.UltraWebChart
{
    public class UltraChart : WebControl
    {
        private static readonly Color[] DefaultPalette = { Color.SteelBlue, Color.Firebrick, Color.DimGray, Color.SeaGreen };
        private readonly TitleAppearance titleTop = new TitleAppearance();
        private readonly AxisAppearance axis = new AxisAppearance();
        private readonly LegendAppearance legend = new LegendAppearance();
        private readonly ColorAppearance colorModel = new ColorAppearance();
        private readonly ChartDataAppearance data = new ChartDataAppearance();

        public TitleAppearance TitleTop { get { return titleTop; } }
        public AxisAppearance Axis { get { return axis; } }
        public LegendAppearance Legend { get { return legend; } }
        public ColorAppearance ColorModel { get { return colorModel; } }
        public ChartDataAppearance Data { get { return data; } }

        protected override void Render(HtmlTextWriter writer)
        {
            int width = Width.IsEmpty ? 700 : (int)Width.Value, height = Height.IsEmpty ? 350 : (int)Height.Value;
            ChartImages.RenderImage(writer, this, "~/UltraChartImage.axd", Draw(), width, height);
        }

        /// <summary>The bound table as a chart: its first time or text column is the x axis, its numeric columns the series.</summary>
        private ChartPainter Draw()
        {
            var chart = new ChartPainter { Title = TitleTop.Text, ShowLegend = Legend.Visible };
            DataTable table = Data.Bound;
            if (table == null)
                return chart;
            DataColumn xColumn = null;
            foreach (DataColumn c in table.Columns)
                if (xColumn == null && (c.DataType == typeof(DateTime) || c.DataType == typeof(string)))
                    xColumn = c;
            bool time = xColumn != null && xColumn.DataType == typeof(DateTime);
            Color[] palette = ColorModel.CustomPalette != null && ColorModel.CustomPalette.Length > 0 ? ColorModel.CustomPalette : DefaultPalette;
            foreach (DataColumn c in table.Columns)
            {
                if (c == xColumn || c.DataType == typeof(string) || c.DataType == typeof(DateTime))
                    continue;
                var series = new PlotSeries { Name = c.ColumnName, Color = palette[chart.Series.Count % palette.Length], Line = time };
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    if (row[c] == DBNull.Value || (time && row[xColumn] == DBNull.Value))
                        continue;
                    series.Points.Add(new PointF(time ? (float)((DateTime)row[xColumn]).ToOADate() : i, Convert.ToSingle(row[c])));
                }
                chart.Series.Add(series);
            }
            if (time)
                TimeLabels(chart, table, xColumn);
            else
            {
                chart.XMin = -0.5;
                chart.XMax = table.Rows.Count - 0.5;
                for (int i = 0; i < table.Rows.Count; i++)
                    chart.XLabels.Add(new System.Collections.Generic.KeyValuePair<double, string>(i, xColumn == null ? (i + 1).ToString() : Convert.ToString(table.Rows[i][xColumn])));
            }
            return chart;
        }

        /// <summary>Ticks every TickmarkInterval hours or days across the times of the table, labelled in the axis' format.</summary>
        private void TimeLabels(ChartPainter chart, DataTable table, DataColumn xColumn)
        {
            DateTime first = DateTime.MaxValue, last = DateTime.MinValue;
            foreach (DataRow row in table.Rows)
                if (row[xColumn] != DBNull.Value)
                {
                    DateTime t = (DateTime)row[xColumn];
                    first = t < first ? t : first;
                    last = t > last ? t : last;
                }
            if (first > last)
                return;
            chart.XMin = first.ToOADate();
            chart.XMax = last.ToOADate();
            bool days = Axis.X.TickmarkIntervalType == AxisIntervalType.Days;
            double interval = Axis.X.TickmarkInterval > 0 ? Axis.X.TickmarkInterval : 1;
            DateTime tick = days ? first.Date : first.Date.AddHours(first.Hour);
            for (int n = 0; tick <= last && n < 1000; n++)
            {
                if (tick >= first)
                    chart.XLabels.Add(new System.Collections.Generic.KeyValuePair<double, string>(tick.ToOADate(), Label(tick)));
                tick = days ? tick.AddDays(interval) : tick.AddHours(interval);
            }
        }

        private string Label(DateTime value)
        {
            string template = Axis.X.Labels.ItemFormatString;
            if (string.IsNullOrEmpty(template))
                return value.ToString(CultureInfo.CurrentCulture);
            // Only the DATA_VALUE token is filled in here; other label tokens such as <ITEM_LABEL>
            // stay in the text as written, whereas UltraChart replaces them.
            return Regex.Replace(template, "<DATA_VALUE(:([^>]*))?>", m => value.ToString(m.Groups[2].Success ? m.Groups[2].Value : null, CultureInfo.CurrentCulture));
        }
    }

    /// <summary>Serves the PNGs the charts drew (web.config maps UltraChartImage.axd to it).</summary>
    public class ChartImageHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            ChartImages.Write(context);
        }
    }
}
