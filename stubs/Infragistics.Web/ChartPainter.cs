// Stand-in drawing shared by the two chart stand-ins (UltraChart here, and the
// System.Web.UI.DataVisualization.Charting Chart, whose project compiles this file too): draws series
// as a PNG with System.Drawing, keeps the PNG for the image handler that serves it and writes the <img>
// that names it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.UI;

namespace ChartStandIn
{
    /// <summary>One series: its points (x is a category index or a time in OLE days), drawn as a line or as columns.</summary>
    internal sealed class PlotSeries
    {
        public string Name;
        public Color Color;
        public bool Line;
        public int LineWidth = 2;
        public int MarkerSize;
        public readonly List<PointF> Points = new List<PointF>();
        /// <summary>After drawing: where each point and the legend item are, in the image.</summary>
        public readonly List<Rectangle> PointAreas = new List<Rectangle>();
        public Rectangle LegendArea;
    }

    /// <summary>A chart drawn as a PNG: a title, a y axis scaled to the values, labelled x positions, the series and a legend.</summary>
    internal sealed class ChartPainter
    {
        public string Title;
        public string AxisTitleY;
        public bool ShowLegend;
        public readonly List<PlotSeries> Series = new List<PlotSeries>();
        /// <summary>The x range shown; columns stand on whole positions.</summary>
        public double XMin, XMax;
        public readonly List<KeyValuePair<double, string>> XLabels = new List<KeyValuePair<double, string>>();

        const int Margin = 10;

        public byte[] ToPng(int width, int height)
        {
            using (var bmp = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                int top = Margin;
                if (!string.IsNullOrEmpty(Title))
                {
                    g.DrawString(Title, titleFont, Brushes.Black, Margin, top);
                    top += (int)g.MeasureString(Title, titleFont).Height + Margin;
                }
                int bottom = height - Margin - (int)font.GetHeight(g) - 4;
                if (ShowLegend && Series.Count > 0)
                    bottom -= (int)font.GetHeight(g) + Margin;

                bool empty = true;
                double yMin = 0, yMax = 0;
                foreach (PlotSeries s in Series)
                    foreach (PointF p in s.Points)
                    {
                        empty = false;
                        yMin = Math.Min(yMin, p.Y);
                        yMax = Math.Max(yMax, p.Y);
                    }
                if (empty)
                {
                    SizeF size = g.MeasureString("No data to display", font);
                    g.DrawString("No data to display", font, Brushes.Gray, (width - size.Width) / 2, (top + bottom - size.Height) / 2);
                    return Save(bmp);
                }

                double step = NiceStep((yMax - yMin) / 5);
                yMin = Math.Floor(yMin / step) * step;
                yMax = Math.Max(Math.Ceiling(yMax / step) * step, yMin + step);
                int left = Margin + (int)g.MeasureString(yMax.ToString("#,0.##"), font).Width + 6 + (string.IsNullOrEmpty(AxisTitleY) ? 0 : (int)font.GetHeight(g) + 4);
                var plot = new Rectangle(left, top, width - left - Margin * 2, bottom - top);
                if (plot.Width < 10 || plot.Height < 10)
                    return Save(bmp);
                Func<double, float> px = x => plot.Left + (float)((x - XMin) / (XMax > XMin ? XMax - XMin : 1) * plot.Width);
                Func<double, float> py = y => plot.Bottom - (float)((y - yMin) / (yMax - yMin) * plot.Height);

                // y grid and labels
                for (double y = yMin; y <= yMax + step / 2; y += step)
                {
                    g.DrawLine(Pens.Gainsboro, plot.Left, py(y), plot.Right, py(y));
                    string text = y.ToString("#,0.##");
                    SizeF size = g.MeasureString(text, font);
                    g.DrawString(text, font, Brushes.Black, plot.Left - size.Width - 3, py(y) - size.Height / 2);
                }
                if (!string.IsNullOrEmpty(AxisTitleY))
                {
                    var state = g.Save();
                    g.TranslateTransform(Margin, (plot.Top + plot.Bottom) / 2f);
                    g.RotateTransform(-90);
                    g.DrawString(AxisTitleY, font, Brushes.Black, -g.MeasureString(AxisTitleY, font).Width / 2, 0);
                    g.Restore(state);
                }

                // x labels, thinned out so that they do not overlap
                float widest = 1;
                foreach (var label in XLabels)
                    widest = Math.Max(widest, g.MeasureString(label.Value, font).Width + 6);
                int every = Math.Max(1, (int)Math.Ceiling(widest * XLabels.Count / plot.Width));
                for (int i = 0; i < XLabels.Count; i += every)
                {
                    float x = px(XLabels[i].Key);
                    g.DrawLine(Pens.Black, x, plot.Bottom, x, plot.Bottom + 3);
                    SizeF size = g.MeasureString(XLabels[i].Value, font);
                    g.DrawString(XLabels[i].Value, font, Brushes.Black, x - size.Width / 2, plot.Bottom + 4);
                }
                g.DrawRectangle(Pens.Black, plot);

                // the series: columns share each position's slot, lines join their points
                var columns = Series.FindAll(s => !s.Line);
                float slot = plot.Width / (float)Math.Max(1, XMax - XMin);
                for (int c = 0; c < columns.Count; c++)
                    using (var brush = new SolidBrush(columns[c].Color))
                        foreach (PointF p in columns[c].Points)
                        {
                            float w = slot * 0.8f / columns.Count;
                            float x = px(p.X) - slot * 0.4f + c * w;
                            float y0 = py(Math.Max(0, yMin)), y1 = py(p.Y);
                            var bar = Rectangle.Round(new RectangleF(x, Math.Min(y0, y1), Math.Max(1, w), Math.Abs(y0 - y1)));
                            g.FillRectangle(brush, bar);
                            columns[c].PointAreas.Add(bar);
                        }
                foreach (PlotSeries s in Series.FindAll(x => x.Line))
                    using (var pen = new Pen(s.Color, s.LineWidth))
                    using (var brush = new SolidBrush(s.Color))
                    {
                        var points = s.Points.ConvertAll(p => new PointF(px(p.X), py(p.Y)));
                        if (points.Count > 1)
                            g.DrawLines(pen, points.ToArray());
                        int r = Math.Max(2, s.MarkerSize / 2);
                        foreach (PointF p in points)
                        {
                            var mark = new Rectangle((int)p.X - r, (int)p.Y - r, r * 2, r * 2);
                            if (s.MarkerSize > 0)
                                g.FillEllipse(brush, mark);
                            s.PointAreas.Add(mark);
                        }
                    }

                // legend below the plot
                if (ShowLegend)
                {
                    float x = plot.Left;
                    float y = height - Margin - font.GetHeight(g);
                    foreach (PlotSeries s in Series)
                    {
                        using (var brush = new SolidBrush(s.Color))
                            g.FillRectangle(brush, x, y + 2, 10, 10);
                        SizeF size = g.MeasureString(s.Name ?? string.Empty, font);
                        g.DrawString(s.Name ?? string.Empty, font, Brushes.Black, x + 13, y);
                        s.LegendArea = Rectangle.Round(new RectangleF(x, y, 13 + size.Width, Math.Max(12, size.Height)));
                        x += 13 + size.Width + Margin * 2;
                    }
                }
                return Save(bmp);
            }
        }

        /// <summary>1, 2 or 5 times a power of ten, at least the given step.</summary>
        static double NiceStep(double rough)
        {
            if (rough <= 0 || double.IsNaN(rough))
                return 1;
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            foreach (double m in new[] { 1.0, 2.0, 5.0 })
                if (m * power >= rough)
                    return m * power;
            return 10 * power;
        }

        static byte[] Save(Bitmap bmp)
        {
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }

    /// <summary>The drawn PNGs, kept in the application cache for twenty minutes after their last request.</summary>
    internal static class ChartImages
    {
        const string Prefix = "ChartStandIn.Image:";

        /// <summary>Keeps the PNG and returns the key its URL carries.</summary>
        public static string Store(byte[] png)
        {
            string key = Guid.NewGuid().ToString("N");
            HttpRuntime.Cache.Insert(Prefix + key, png, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(20));
            return key;
        }

        /// <summary>
        /// Draws the chart, keeps its PNG and writes the control's &lt;img&gt; (its id, the chart's title as alt
        /// text, the size) whose URL, the handler's path with the PNG's key, answers with it. Attributes the
        /// writer holds already (an image map's usemap) go on the &lt;img&gt; too.
        /// </summary>
        public static void RenderImage(HtmlTextWriter writer, Control control, string handlerPath, ChartPainter chart, int width, int height)
        {
            string key = Store(chart.ToPng(width, height));
            writer.AddAttribute(HtmlTextWriterAttribute.Id, control.ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, control.ResolveUrl(handlerPath + "?i=" + key));
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, chart.Title ?? string.Empty);
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString(CultureInfo.InvariantCulture));
            writer.AddAttribute(HtmlTextWriterAttribute.Height, height.ToString(CultureInfo.InvariantCulture));
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
        }

        /// <summary>Answers the request with the PNG its query's key names, or 404 when it is not (or no longer) kept.</summary>
        public static void Write(HttpContext context)
        {
            byte[] png = HttpRuntime.Cache[Prefix + context.Request.QueryString["i"]] as byte[];
            if (png == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "image/png";
            context.Response.OutputStream.Write(png, 0, png.Length);
        }
    }
}
