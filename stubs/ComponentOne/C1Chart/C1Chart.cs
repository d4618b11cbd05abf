// Stands in for the ComponentOne C1Chart control: draws its chart groups' series, trend lines and functions on the X, Y and Y2 axes by hand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    public partial class C1Chart : Control, ISupportInitialize
    {
        bool repaint = true, changePending, raisingChanged, initializing, dragging;
        Rectangle plotRect = new Rectangle(60, 20, 400, 250);
        readonly double[] lo = { 0, 0, 0 }, hi = { 1, 1, 1 };
        Point dragStart;
        Rectangle dragRect;
        ToolTip tip;
        string tipText;

        public C1Chart()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ChartArea = new Area(this);
            ChartGroups = new ChartGroups(this);
            Header = new Title { changed = Modified };
            Footer = new Title { changed = Modified };
            Legend = new Legend { changed = Modified };
        }

        public event TransformEventHandler Transform;
        public event ShowTooltipEventHandler ShowTooltip;
        /// <summary>Raised once after a change to the chart has been drawn (changes made by the handler itself do not raise it again).</summary>
        public event EventHandler ChartChanged;

        public Area ChartArea { get; }
        public ChartGroups ChartGroups { get; }
        public Title Header { get; }
        public Title Footer { get; }
        public Legend Legend { get; }
        public ChartToolTip ToolTip { get; } = new ChartToolTip();
        public ChartInteraction Interaction { get; } = new ChartInteraction();

        /// <summary>While false, changes are not drawn and ChartChanged is not raised; setting it back redraws once.</summary>
        public bool Repaint
        {
            get { return repaint; }
            set { repaint = value; if (value) Modified(); }
        }

        /// <summary>The chart's layout and data as the XML that SaveChartToString writes.</summary>
        [Browsable(false)]
        public string PropBag
        {
            get { return SaveChartToString(false); }
            set { if (!string.IsNullOrEmpty(value)) LoadChartFromString(value); }
        }

        internal Rectangle PlotRect { get { return plotRect; } }

        internal void Modified()
        {
            if (!repaint || initializing) return;
            if (!raisingChanged) changePending = true;
            Invalidate();
        }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Modified(); }

        public Image GetImage() { return GetImage(ImageFormat.Png, ClientSize); }

        /// <summary>Draws the chart at the given size. The image is a bitmap whatever the format asked for.</summary>
        public Image GetImage(ImageFormat format, Size size)
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                if (BackColor.A > 0) g.Clear(BackColor);
                Render(g, bitmap.Size);
            }
            return bitmap;
        }

        public void ShowProperties()
        {
            using (Form form = new Form { Text = Name, Size = new Size(420, 560), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = this });
                form.ShowDialog(FindForm());
            }
        }

        /// <summary>Data extents for an axis: X over both groups, Y over group 0, Y2 over group 1; NaN when empty.</summary>
        internal void DataExtent(int axis, out double min, out double max)
        {
            min = max = double.NaN;
            for (int g = 0; g < ChartGroups.Count; g++)
            {
                if (axis != 0 && axis != g + 1) continue;
                ChartData data = ChartGroups[g].ChartData;
                double a = axis == 0 ? data.MinX : data.MinY, b = axis == 0 ? data.MaxX : data.MaxY;
                if (double.IsNaN(a)) continue;
                min = double.IsNaN(min) ? a : Math.Min(min, a);
                max = double.IsNaN(max) ? b : Math.Max(max, b);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, ClientSize);
            if (dragging && dragRect.Width > 0 && dragRect.Height > 0)
            {
                using (Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                    e.Graphics.DrawRectangle(pen, dragRect);
            }
            if (changePending && repaint && !raisingChanged)
            {
                changePending = false;
                raisingChanged = true;
                try { ChartChanged?.Invoke(this, EventArgs.Empty); }
                finally { raisingChanged = false; changePending = false; }
            }
        }

        #region Drawing

        void Render(Graphics g, Size size)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Font font = Font;
            int fh = font.Height;
            AreaMargins m = ChartArea.Margins;
            Rectangle r = new Rectangle(m.Left, m.Top, size.Width - m.Left - m.Right, size.Height - m.Top - m.Bottom);
            using (Font bold = new Font(font, FontStyle.Bold))
            {
                if (Header.Visible && Header.Text.Length > 0)
                {
                    int h = (int)g.MeasureString(Header.Text, bold, r.Width).Height + 4;
                    DrawText(g, Header.Text, bold, ForeColor, new RectangleF(r.Left, r.Top, r.Width, h), StringAlignment.Center);
                    r.Y += h; r.Height -= h;
                }
                if (Footer.Visible && Footer.Text.Length > 0)
                {
                    int h = (int)g.MeasureString(Footer.Text, bold, r.Width).Height + 4;
                    DrawText(g, Footer.Text, bold, ForeColor, new RectangleF(r.Left, r.Bottom - h, r.Width, h), StringAlignment.Center);
                    r.Height -= h;
                }
            }
            if (Legend.Visible) r.Width -= DrawLegend(g, font, r);
            if (r.Width < 20 || r.Height < 20) return;
            if (ChartArea.Style.BackColor.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(ChartArea.Style.BackColor)) g.FillRectangle(brush, r);
            }

            Axis[] axes = { ChartArea.AxisX, ChartArea.AxisY, ChartArea.AxisY2 };
            double[] step = new double[3];
            for (int pass = 0; pass < 2; pass++)
            {
                // the tick count depends on the plot size, so the scales are taken again once it is known
                for (int i = 0; i < 3; i++) axes[i].GetScale(out lo[i], out hi[i], out step[i]);
                int left = axes[1].Visible ? LabelWidth(g, font, axes[1], 1, step[1]) + 8 + (axes[1].Text.Length > 0 ? fh + 4 : 0) : 10;
                int right = axes[2].Visible ? LabelWidth(g, font, axes[2], 2, step[2]) + 8 + (axes[2].Text.Length > 0 ? fh + 4 : 0) : 10;
                if (axes[0].Visible) right = Math.Max(right, (int)g.MeasureString(axes[0].Format(hi[0], step[0]), font).Width / 2 + 2);
                int bottom = axes[0].Visible ? fh + 8 + (axes[0].Text.Length > 0 ? fh + 4 : 0) : 10;
                int top = fh / 2 + 2;
                plotRect = new Rectangle(r.Left + left, r.Top + top, Math.Max(10, r.Width - left - right), Math.Max(10, r.Height - top - bottom));
            }
            for (int i = 0; i < 3; i++) axes[i].Drawn(lo[i], hi[i]);

            DrawGrid(g, axes, step);
            GraphicsState state = g.Save();
            g.SetClip(plotRect);
            for (int gi = 0; gi < ChartGroups.Count; gi++)
            {
                ChartData data = ChartGroups[gi].ChartData;
                int axis = gi + 1;
                foreach (ChartDataSeries s in data.SeriesList)
                {
                    if (s.Display == SeriesDisplayEnum.Show) DrawSeries(g, s, axis);
                }
                foreach (TrendLine t in data.TrendsList) DrawTrendLine(g, t, axis);
                foreach (YFunction f in data.FunctionsList) DrawFunction(g, f, axis);
            }
            g.Restore(state);
            DrawAxes(g, font, axes, step);
        }

        float MapX(double x) { return Clamp(plotRect.Left + (x - lo[0]) / (hi[0] - lo[0]) * plotRect.Width); }
        float MapY(int axis, double y) { return Clamp(plotRect.Bottom - (y - lo[axis]) / (hi[axis] - lo[axis]) * plotRect.Height); }
        double UnmapX(int px) { return lo[0] + (px - plotRect.Left) * (hi[0] - lo[0]) / plotRect.Width; }
        double UnmapY(int axis, int py) { return lo[axis] + (plotRect.Bottom - py) * (hi[axis] - lo[axis]) / plotRect.Height; }
        static float Clamp(double v) { return (float)Math.Max(-1e5, Math.Min(1e5, v)); }

        static IEnumerable<double> Ticks(double lo, double hi, double step)
        {
            long first = (long)Math.Ceiling(lo / step - 1e-9), last = (long)Math.Floor(hi / step + 1e-9);
            for (long k = first; k <= last && k - first < 500; k++)
            {
                double v = k * step;
                yield return Math.Abs(v) < step * 1e-9 ? 0 : v;
            }
        }

        int LabelWidth(Graphics g, Font font, Axis axis, int index, double step)
        {
            float w = 0;
            foreach (double v in Ticks(lo[index], hi[index], step)) w = Math.Max(w, g.MeasureString(axis.Format(v, step), font).Width);
            return (int)Math.Ceiling(w);
        }

        void DrawGrid(Graphics g, Axis[] axes, double[] step)
        {
            for (int i = 0; i < 3; i++)
            {
                Axis a = axes[i];
                ChartGridStyle[] grids = { a.GridMinor, a.GridMajor };
                for (int k = 0; k < 2; k++)
                {
                    if (!grids[k].Visible || (i > 0 && !a.Visible)) continue;
                    double st = k == 0 ? step[i] / 5 : step[i];
                    using (Pen pen = new Pen(grids[k].Color) { DashStyle = k == 0 ? DashStyle.Dot : DashStyle.Solid })
                    {
                        foreach (double v in Ticks(lo[i], hi[i], st))
                        {
                            if (i == 0) { float x = MapX(v); g.DrawLine(pen, x, plotRect.Top, x, plotRect.Bottom); }
                            else { float y = MapY(i, v); g.DrawLine(pen, plotRect.Left, y, plotRect.Right, y); }
                        }
                    }
                }
            }
        }

        void DrawAxes(Graphics g, Font font, Axis[] axes, double[] step)
        {
            int fh = font.Height;
            for (int i = 0; i < 3; i++)
            {
                Axis a = axes[i];
                if (!a.Visible) continue;
                using (Pen pen = new Pen(a.ForeColor))
                using (SolidBrush brush = new SolidBrush(a.ForeColor))
                {
                    if (i == 0)
                    {
                        g.DrawLine(pen, plotRect.Left, plotRect.Bottom, plotRect.Right, plotRect.Bottom);
                        foreach (double v in Ticks(lo[0], hi[0], step[0]))
                        {
                            float x = MapX(v);
                            g.DrawLine(pen, x, plotRect.Bottom, x, plotRect.Bottom + 4);
                            DrawText(g, a.Format(v, step[0]), font, a.ForeColor, new RectangleF(x - 60, plotRect.Bottom + 5, 120, fh), StringAlignment.Center);
                        }
                        if (a.Text.Length > 0)
                            DrawText(g, a.Text, font, a.ForeColor, new RectangleF(plotRect.Left, plotRect.Bottom + fh + 8, plotRect.Width, fh + 2), StringAlignment.Center);
                        continue;
                    }
                    bool leftSide = i == 1;
                    int x0 = leftSide ? plotRect.Left : plotRect.Right;
                    g.DrawLine(pen, x0, plotRect.Top, x0, plotRect.Bottom);
                    int labelWidth = LabelWidth(g, font, a, i, step[i]);
                    foreach (double v in Ticks(lo[i], hi[i], step[i]))
                    {
                        float y = MapY(i, v);
                        g.DrawLine(pen, x0, y, leftSide ? x0 - 4 : x0 + 4, y);
                        RectangleF box = leftSide ? new RectangleF(x0 - 6 - labelWidth, y - fh / 2f, labelWidth, fh) : new RectangleF(x0 + 6, y - fh / 2f, labelWidth + 2, fh);
                        DrawText(g, a.Format(v, step[i]), font, a.ForeColor, box, leftSide ? StringAlignment.Far : StringAlignment.Near);
                    }
                    if (a.Text.Length > 0)
                    {
                        float cx = leftSide ? x0 - 8 - labelWidth - fh / 2f : x0 + 8 + labelWidth + fh / 2f;
                        float cy = plotRect.Top + plotRect.Height / 2f;
                        GraphicsState state = g.Save();
                        g.TranslateTransform(cx, cy);
                        g.RotateTransform(leftSide ? -90 : 90);
                        DrawText(g, a.Text, font, a.ForeColor, new RectangleF(-plotRect.Height / 2f, -fh / 2f, plotRect.Height, fh + 2), StringAlignment.Center);
                        g.Restore(state);
                    }
                }
            }
        }

        static void DrawText(Graphics g, string text, Font font, Color color, RectangleF box, StringAlignment align)
        {
            using (StringFormat format = new StringFormat { Alignment = align, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            using (SolidBrush brush = new SolidBrush(color))
                g.DrawString(text, font, brush, box, format);
        }

        static Pen MakePen(LineStyle style)
        {
            // Only LinePatternEnum.Dash gets its own dash style, so every other pattern except
            // None is drawn as a solid line in this stub, unlike C1Chart, which draws patterns
            // such as Dot and DashDot as dotted or mixed dash lines.
            if (style.Pattern == LinePatternEnum.None) return null;
            Pen pen = new Pen(style.Color, Math.Max(1, style.Thickness));
            switch (style.Pattern)
            {
                case LinePatternEnum.Dash: pen.DashStyle = DashStyle.Dash; break;
            }
            return pen;
        }

        /// <summary>
        /// Every chart group is drawn here as connected lines plus symbols over X, whatever its
        /// chart type, unlike C1Chart, which draws each group according to its ChartGroup.ChartType
        /// (for example bars, areas or pies).
        /// </summary>
        void DrawSeries(Graphics g, ChartDataSeries s, int axis)
        {
            List<PointF> run = new List<PointF>();
            using (Pen pen = MakePen(s.LineStyle))
            {
                for (int i = 0; i <= s.Length; i++)
                {
                    if (i < s.Length && s.Valid(i))
                    {
                        run.Add(new PointF(MapX(s.xs[i]), MapY(axis, s.ys[i])));
                        continue;
                    }
                    if (pen != null && run.Count > 1) g.DrawLines(pen, run.ToArray());
                    if (s.SymbolStyle.Shape != SymbolShapeEnum.None) DrawSymbols(g, s.SymbolStyle, run);
                    run.Clear();
                }
            }
        }

        /// <summary>
        /// Every symbol is a filled circle 5 pixels across in this stub, whatever SymbolStyle.Shape
        /// is (other than None) and ignoring SymbolStyle.Size, unlike C1Chart, which draws the
        /// chosen SymbolShapeEnum shape (such as Box, Tri or Diamond) at the set size.
        /// </summary>
        static void DrawSymbols(Graphics g, SymbolStyle style, List<PointF> points)
        {
            const float half = 2.5f;
            using (SolidBrush brush = new SolidBrush(style.Color))
            using (Pen outline = new Pen(style.OutlineColor))
            {
                foreach (PointF p in points)
                {
                    RectangleF box = new RectangleF(p.X - half, p.Y - half, 2 * half, 2 * half);
                    g.FillEllipse(brush, box);
                    g.DrawEllipse(outline, box);
                }
            }
        }

        void DrawTrendLine(Graphics g, TrendLine t, int axis)
        {
            ChartDataSeries s = t.Series;
            if (!t.Visible || s == null || s.Display != SeriesDisplayEnum.Show) return;
            StatisticalData stats = s.PointData.Statistics;
            if (stats.N == 0) return;
            RegressionStatistics regression = t.TrendLineType == TrendLineTypeEnum.Polynom ? t.RegressionStatistics : null;
            if (t.TrendLineType == TrendLineTypeEnum.Polynom && regression == null) return;
            double x0 = s.MinX, x1 = s.MaxX;
            int samples = t.TrendLineType == TrendLineTypeEnum.Polynom ? 100 : 1;
            PointF[] points = new PointF[samples + 1];
            for (int k = 0; k <= samples; k++)
            {
                double x = x0 + (x1 - x0) * k / samples;
                points[k] = new PointF(MapX(x), MapY(axis, t.ValueAt(x, regression, stats)));
            }
            using (Pen pen = MakePen(t.LineStyle))
                if (pen != null) g.DrawLines(pen, points);
        }

        void DrawFunction(Graphics g, YFunction f, int axis)
        {
            double x0 = f.MinX, x1 = f.MaxX;
            if (x0 == 0 && x1 == 0) { x0 = lo[0]; x1 = hi[0]; }
            x0 = Math.Max(x0, lo[0]);
            x1 = Math.Min(x1, hi[0]);
            if (!(x1 > x0)) return;
            int samples = Math.Max(2, plotRect.Width / 2);
            List<PointF> run = new List<PointF>();
            using (Pen pen = MakePen(f.LineStyle))
            {
                if (pen == null) return;
                for (int k = 0; k <= samples + 1; k++)
                {
                    double y = double.NaN;
                    double x = x0 + (x1 - x0) * k / samples;
                    if (k <= samples)
                    {
                        try { y = f.Evaluate(x); }
                        catch (FormatException) { return; }
                    }
                    if (!double.IsNaN(y) && !double.IsInfinity(y)) { run.Add(new PointF(MapX(x), MapY(axis, y))); continue; }
                    if (run.Count > 1) g.DrawLines(pen, run.ToArray());
                    run.Clear();
                }
            }
        }

        int DrawLegend(Graphics g, Font font, Rectangle r)
        {
            List<ChartDataSeries> entries = new List<ChartDataSeries>();
            for (int gi = 0; gi < ChartGroups.Count; gi++)
                foreach (ChartDataSeries s in ChartGroups[gi].ChartData.SeriesList)
                    if (s.Display == SeriesDisplayEnum.Show) entries.Add(s);
            if (entries.Count == 0) return 0;
            int fh = font.Height, width = 0;
            foreach (ChartDataSeries s in entries) width = Math.Max(width, (int)g.MeasureString(s.Label, font).Width);
            width += 34;
            int height = entries.Count * (fh + 2) + 6;
            // The legend is always put at the right edge of the chart area, centred vertically, in
            // this stub, unlike C1Chart, which places it according to Legend.Compass.
            int x = r.Right - width, y = r.Top + Math.Max(0, (r.Height - height) / 2);
            using (Pen border = new Pen(ForeColor)) g.DrawRectangle(border, x, y, width - 1, height - 1);
            for (int i = 0; i < entries.Count; i++)
            {
                int ly = y + 3 + i * (fh + 2);
                using (Pen pen = new Pen(entries[i].LineStyle.Color, 2)) g.DrawLine(pen, x + 4, ly + fh / 2, x + 24, ly + fh / 2);
                DrawText(g, entries[i].Label, font, ForeColor, new RectangleF(x + 28, ly, width - 30, fh), StringAlignment.Near);
            }
            return width + 6;
        }

        #endregion

        #region Interaction

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Interaction.Enabled && e.Button == MouseButtons.Left && plotRect.Contains(e.Location))
            {
                dragging = true;
                dragStart = e.Location;
                dragRect = Rectangle.Empty;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragging)
            {
                Rectangle rect = Rectangle.FromLTRB(Math.Min(dragStart.X, e.X), Math.Min(dragStart.Y, e.Y), Math.Max(dragStart.X, e.X), Math.Max(dragStart.Y, e.Y));
                dragRect = Rectangle.Intersect(rect, plotRect);
                Invalidate();
            }
            else if (ToolTip.Enabled)
            {
                UpdateTooltip(e.Location);
            }
            base.OnMouseMove(e);
        }

        /// <summary>A drag over the plot zooms to the dragged rectangle; Transform is raised with the new ranges first.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (dragging && e.Button == MouseButtons.Left)
            {
                dragging = false;
                Invalidate();
                if (dragRect.Width > 4 && dragRect.Height > 4)
                {
                    TransformEventArgs args = new TransformEventArgs
                    {
                        MinX = UnmapX(dragRect.Left), MaxX = UnmapX(dragRect.Right),
                        MinY = UnmapY(1, dragRect.Bottom), MaxY = UnmapY(1, dragRect.Top),
                        MinY2 = UnmapY(2, dragRect.Bottom), MaxY2 = UnmapY(2, dragRect.Top)
                    };
                    Transform?.Invoke(this, args);
                    ChartArea.AxisX.SetMinMax(args.MinX, args.MaxX);
                    ChartArea.AxisY.SetMinMax(args.MinY, args.MaxY);
                    ChartArea.AxisY2.SetMinMax(args.MinY2, args.MaxY2);
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetTooltip(null, Point.Empty);
            base.OnMouseLeave(e);
        }

        /// <summary>Shows the TooltipText of the series point nearest to the mouse (within 6 pixels), with {#TEXT}, {#XVAL} and {#YVAL} filled in.</summary>
        void UpdateTooltip(Point mouse)
        {
            string text = null;
            double best = 36;
            for (int gi = 0; gi < ChartGroups.Count; gi++)
            {
                foreach (ChartDataSeries s in ChartGroups[gi].ChartData.SeriesList)
                {
                    if (s.Display != SeriesDisplayEnum.Show || s.TooltipText.Length == 0) continue;
                    for (int i = 0; i < s.Length; i++)
                    {
                        if (!s.Valid(i)) continue;
                        double dx = MapX(s.xs[i]) - mouse.X, dy = MapY(gi + 1, s.ys[i]) - mouse.Y;
                        if (dx * dx + dy * dy >= best) continue;
                        best = dx * dx + dy * dy;
                        text = s.TooltipText.Replace("{#TEXT}", s.Label)
                            .Replace("{#XVAL}", s.xs[i].ToString("G6", CultureInfo.CurrentCulture))
                            .Replace("{#YVAL}", s.ys[i].ToString("G6", CultureInfo.CurrentCulture));
                    }
                }
            }
            if (text != null)
            {
                ShowTooltipEventArgs args = new ShowTooltipEventArgs(text);
                ShowTooltip?.Invoke(this, args);
                text = args.TooltipText;
            }
            SetTooltip(text, mouse);
        }

        void SetTooltip(string text, Point at)
        {
            if (text == tipText) return;
            tipText = text;
            if (string.IsNullOrEmpty(text)) { tip?.Hide(this); return; }
            if (tip == null) tip = new ToolTip();
            tip.Show(text, this, at.X + 12, at.Y + 12);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip?.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
