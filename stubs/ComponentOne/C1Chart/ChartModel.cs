// Stands in for the ComponentOne C1Chart object model (areas, axes, chart groups, data series, trend lines, functions, statistics).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Models a chart in memory: a chart owns an area with three axes and two chart groups, and
    /// each group holds series, trend lines and functions. Every setter and collection change calls
    /// back to the chart's Modified. Axes work out their range and tick step from the data extents
    /// the chart reports. Trend lines fit a polynomial or take statistics over a series' valid
    /// points, and functions parse their text into a delegate on first use. The enums carry only a
    /// few of the members their C1Chart counterparts have; for example, XYPlot is the only chart
    /// type here, while C1Chart also offers bar, pie and area charts.
    /// </summary>
    public enum Chart2DTypeEnum { XYPlot }
    public enum SeriesDisplayEnum { Show = 0, Exclude = 1, Shown = Show, NotAvailable = Exclude }
    /// <summary>
    /// Only three patterns here, while C1Chart's LinePatternEnum also has dotted and dash-dot
    /// patterns.
    /// </summary>
    public enum LinePatternEnum { Solid, Dash, None }
    /// <summary>
    /// Only None and Dot here, while C1Chart also offers further symbol shapes such as boxes,
    /// triangles and diamonds.
    /// </summary>
    public enum SymbolShapeEnum { None, Dot }
    public enum TrendLineTypeEnum { Polynom, AveY, MinY, MaxY }
    public enum FunctionCodeTypeEnum { Basic }
    public enum FormatEnum { NumericAuto, NumericManual }
    /// <summary>
    /// Only East and Center here, while C1Chart's CompassEnum also has North, South and West.
    /// </summary>
    public enum CompassEnum { East, Center }

    public delegate void TransformEventHandler(object sender, TransformEventArgs e);
    public delegate void ShowTooltipEventHandler(object sender, ShowTooltipEventArgs e);

    public class TransformEventArgs : EventArgs
    {
        public double MinX { get; set; }
        public double MaxX { get; set; }
        public double MinY { get; set; }
        public double MaxY { get; set; }
        public double MinY2 { get; set; }
        public double MaxY2 { get; set; }
    }

    public class ShowTooltipEventArgs : EventArgs
    {
        internal ShowTooltipEventArgs(string text) { TooltipText = text; }
        public string TooltipText { get; set; }
    }

    public class LineStyle
    {
        internal Action changed;
        Color color = Color.Black;
        int thickness = 1;
        LinePatternEnum pattern;
        public Color Color { get { return color; } set { color = value; changed?.Invoke(); } }
        public int Thickness { get { return thickness; } set { thickness = value; changed?.Invoke(); } }
        public LinePatternEnum Pattern { get { return pattern; } set { pattern = value; changed?.Invoke(); } }
    }

    public class SymbolStyle
    {
        internal Action changed;
        SymbolShapeEnum shape = SymbolShapeEnum.Dot;
        Color color = Color.Black, outlineColor = Color.Black;
        public SymbolShapeEnum Shape { get { return shape; } set { shape = value; changed?.Invoke(); } }
        public Color Color { get { return color; } set { color = value; changed?.Invoke(); } }
        public Color OutlineColor { get { return outlineColor; } set { outlineColor = value; changed?.Invoke(); } }
    }

    public class ChartGridStyle
    {
        internal Action changed;
        bool visible;
        Color color = Color.LightGray;
        public bool Visible { get { return visible; } set { visible = value; changed?.Invoke(); } }
        public Color Color { get { return color; } set { color = value; changed?.Invoke(); } }
    }

    public class AreaStyle
    {
        internal Action changed;
        Color backColor = Color.White;
        public Color BackColor { get { return backColor; } set { backColor = value; changed?.Invoke(); } }
    }

    public class AreaMargins
    {
        internal Action changed;
        int left = 10, top = 10, right = 10, bottom = 10;
        public int Left { get { return left; } set { left = value; changed?.Invoke(); } }
        public int Top { get { return top; } set { top = value; changed?.Invoke(); } }
        public int Right { get { return right; } set { right = value; changed?.Invoke(); } }
        public int Bottom { get { return bottom; } set { bottom = value; changed?.Invoke(); } }
        public void SetMargins(int left, int top, int right, int bottom)
        {
            this.left = left; this.top = top; this.right = right; this.bottom = bottom;
            changed?.Invoke();
        }
    }

    public class AxisScrollBar
    {
        public bool Visible { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Scale { get; set; } = 1d;
    }

    /// <summary>One of the three axes of the chart area: 0 is X (both groups), 1 is Y (group 0), 2 is Y2 (group 1).</summary>
    public class Axis
    {
        internal readonly C1Chart chart;
        internal readonly int index;
        bool autoMin = true, autoMax = true, autoOrigin = true, visible = true;
        double min, max = 1, origin;
        string text = string.Empty;
        Color foreColor = Color.Black;
        FormatEnum annoFormat;
        string annoFormatString = string.Empty;
        // The limits last drawn, with the auto flags, data extent and plot size they were drawn with.
        double drawnLo, drawnHi, drawnDmin = double.NaN, drawnDmax;
        bool drawnAutoMin, drawnAutoMax;
        Rectangle drawnRect;

        internal Axis(C1Chart chart, int index)
        {
            this.chart = chart;
            this.index = index;
            visible = index != 2;
            GridMajor = new ChartGridStyle { changed = Changed };
            GridMinor = new ChartGridStyle { changed = Changed };
        }
        void Changed() { chart.Modified(); }

        /// <summary>Switching an automatic limit off keeps the limit it had: the one drawn while the data and plot size are still as then
        /// (so switching Min and then Max off keeps the range shown), else the one it has now.</summary>
        public bool AutoMin { get { return autoMin; } set { if (autoMin && !value) min = Kept(true); autoMin = value; Changed(); } }
        public bool AutoMax { get { return autoMax; } set { if (autoMax && !value) max = Kept(false); autoMax = value; Changed(); } }
        public bool AutoOrigin { get { return autoOrigin; } set { autoOrigin = value; Changed(); } }
        /// <summary>Setting a limit fixes it, as SetMinMax does.</summary>
        public double Min { get { return autoMin ? GetMin() : min; } set { min = value; autoMin = false; Changed(); } }
        public double Max { get { return autoMax ? GetMax() : max; } set { max = value; autoMax = false; Changed(); } }
        public double Origin { get { return origin; } set { origin = value; autoOrigin = false; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public string Text { get { return text; } set { text = value ?? string.Empty; Changed(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Changed(); } }
        public FormatEnum AnnoFormat { get { return annoFormat; } set { annoFormat = value; Changed(); } }
        public string AnnoFormatString { get { return annoFormatString; } set { annoFormatString = value ?? string.Empty; Changed(); } }
        public ChartGridStyle GridMajor { get; }
        public ChartGridStyle GridMinor { get; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();

        public void SetMinMax(double min, double max)
        {
            this.min = min; this.max = max;
            autoMin = autoMax = false;
            Changed();
        }
        /// <summary>Notes the limits the chart has just drawn the axis with.</summary>
        internal void Drawn(double lo, double hi)
        {
            drawnLo = lo; drawnHi = hi; drawnAutoMin = autoMin; drawnAutoMax = autoMax; drawnRect = chart.PlotRect;
            chart.DataExtent(index, out drawnDmin, out drawnDmax);
        }

        double Kept(bool lower)
        {
            double dmin, dmax;
            chart.DataExtent(index, out dmin, out dmax);
            bool drawn = (lower ? drawnAutoMin : drawnAutoMax) && dmin == drawnDmin && dmax == drawnDmax && chart.PlotRect == drawnRect;
            return lower ? (drawn ? drawnLo : GetMin()) : (drawn ? drawnHi : GetMax());
        }

        public double GetMin() { double lo, hi, step; GetScale(out lo, out hi, out step); return lo; }
        public double GetMax() { double lo, hi, step; GetScale(out lo, out hi, out step); return hi; }
        /// <summary>The plot rectangle of the last layout (paint or GetImage), in chart coordinates.</summary>
        public Rectangle GetAxisRect() { return chart.PlotRect; }

        /// <summary>The shown range and tick step: fixed limits are kept, automatic ones come from the data and are rounded to whole steps.</summary>
        internal void GetScale(out double lo, out double hi, out double step)
        {
            double dmin, dmax;
            chart.DataExtent(index, out dmin, out dmax);
            if (double.IsNaN(dmin)) { dmin = 0; dmax = 1; }
            lo = autoMin ? dmin : min;
            hi = autoMax ? dmax : max;
            if (hi < lo) { double t = lo; lo = hi; hi = t; }
            if (hi - lo < 1e-12 * Math.Max(1, Math.Abs(hi)))
            {
                double d = lo == 0 ? 1 : Math.Abs(lo) * 0.1;
                if (autoMin || !autoMax) lo -= d;
                if (autoMax || !autoMin) hi += d;
            }
            int pixels = index == 0 ? chart.PlotRect.Width : chart.PlotRect.Height;
            int ticks = Math.Max(2, pixels / (index == 0 ? 80 : 40));
            step = NiceStep((hi - lo) / ticks);
            if (autoMin) lo = Math.Floor(lo / step + 1e-9) * step;
            if (autoMax) hi = Math.Ceiling(hi / step - 1e-9) * step;
        }

        static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw)) return 1;
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / mag;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
        }

        internal string Format(double value, double step)
        {
            if (annoFormat == FormatEnum.NumericManual && annoFormatString.Length > 0)
                return value.ToString(annoFormatString);
            int decimals = step >= 1 ? 0 : Math.Min(10, (int)Math.Ceiling(-Math.Log10(step) - 1e-9));
            return value.ToString("F" + decimals);
        }
    }

    public class Area
    {
        internal Area(C1Chart chart)
        {
            AxisX = new Axis(chart, 0);
            AxisY = new Axis(chart, 1);
            AxisY2 = new Axis(chart, 2);
            Style = new AreaStyle { changed = chart.Modified };
            Margins = new AreaMargins { changed = chart.Modified };
        }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }
        public AreaStyle Style { get; }
        public AreaMargins Margins { get; }
    }

    public class Title
    {
        internal Action changed;
        bool visible = true;
        string text = string.Empty;
        public bool Visible { get { return visible; } set { visible = value; changed?.Invoke(); } }
        public string Text { get { return text; } set { text = value ?? string.Empty; changed?.Invoke(); } }
    }

    public class Legend
    {
        internal Action changed;
        bool visible;
        CompassEnum compass;
        public bool Visible { get { return visible; } set { visible = value; changed?.Invoke(); } }
        public CompassEnum Compass { get { return compass; } set { compass = value; changed?.Invoke(); } }
    }

    public class ChartToolTip
    {
        public bool Enabled { get; set; }
    }

    public class ChartInteraction
    {
        public bool Enabled { get; set; }
    }

    public class ChartGroups
    {
        readonly ChartGroup[] groups;
        internal ChartGroups(C1Chart chart)
        {
            groups = new[] { new ChartGroup(chart, "Group1"), new ChartGroup(chart, "Group2") };
        }
        public ChartGroup this[int index] { get { return groups[index]; } }
        public ChartGroup Group0 { get { return groups[0]; } }
        public ChartGroup Group1 { get { return groups[1]; } }
        internal int Count { get { return groups.Length; } }
    }

    public class ChartGroup
    {
        readonly C1Chart chart;
        Chart2DTypeEnum chartType;
        bool stacked;
        internal ChartGroup(C1Chart chart, string name)
        {
            this.chart = chart;
            Name = name;
            ChartData = new ChartData(chart.Modified);
        }
        internal string Name { get; set; }
        public Chart2DTypeEnum ChartType { get { return chartType; } set { chartType = value; chart.Modified(); } }
        public bool Stacked { get { return stacked; } set { stacked = value; chart.Modified(); } }
        public ChartData ChartData { get; }
    }

    public class ChartData
    {
        internal ChartData(Action changed)
        {
            SeriesList = new ChartDataSeriesCollection(changed);
            TrendsList = new TrendLinesCollection(this, changed);
            FunctionsList = new FunctionsCollection(changed);
        }
        public ChartDataSeriesCollection SeriesList { get; }
        public TrendLinesCollection TrendsList { get; }
        public FunctionsCollection FunctionsList { get; }
        /// <summary>Extents over the shown series of this group; NaN when there is no data.</summary>
        public double MinX { get { return Extent(s => s.MinX, Math.Min); } }
        public double MaxX { get { return Extent(s => s.MaxX, Math.Max); } }
        public double MinY { get { return Extent(s => s.MinY, Math.Min); } }
        public double MaxY { get { return Extent(s => s.MaxY, Math.Max); } }

        double Extent(Func<ChartDataSeries, double> get, Func<double, double, double> pick)
        {
            double result = double.NaN;
            foreach (ChartDataSeries s in SeriesList)
            {
                if (s.Display != SeriesDisplayEnum.Show) continue;
                double v = get(s);
                if (!double.IsNaN(v)) result = double.IsNaN(result) ? v : pick(result, v);
            }
            return result;
        }
    }

    public class ChartDataSeriesCollection : Collection<ChartDataSeries>
    {
        static readonly Color[] palette = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Brown, Color.Teal, Color.Magenta, Color.Olive, Color.Navy };
        readonly Action changed;
        internal ChartDataSeriesCollection(Action changed) { this.changed = changed; }

        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries series = new ChartDataSeries();
            Color color = palette[Count % palette.Length];
            series.LineStyle.Color = color;
            series.SymbolStyle.Color = color;
            series.SymbolStyle.OutlineColor = color;
            Add(series);
            return series;
        }
        protected override void InsertItem(int index, ChartDataSeries item) { item.changed = changed; base.InsertItem(index, item); changed(); }
        protected override void SetItem(int index, ChartDataSeries item) { item.changed = changed; base.SetItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    public class ChartDataSeries
    {
        internal Action changed;
        internal readonly List<double> xs = new List<double>(), ys = new List<double>();
        SeriesDisplayEnum display;
        LineStyle lineStyle;
        SymbolStyle symbolStyle;
        string label = string.Empty, tooltipText = string.Empty;

        internal ChartDataSeries()
        {
            LineStyle = new LineStyle();
            SymbolStyle = new SymbolStyle();
            PointData = new ChartDataArray(this, ChartDataArray.Kind.Point);
            X = new ChartDataArray(this, ChartDataArray.Kind.X);
            Y = new ChartDataArray(this, ChartDataArray.Kind.Y);
        }
        internal void Changed() { changed?.Invoke(); }

        public ChartDataArray PointData { get; }
        public ChartDataArray X { get; }
        public ChartDataArray Y { get; }
        /// <summary>Number of points: the shorter of the X and Y arrays.</summary>
        public int Length { get { return Math.Min(xs.Count, ys.Count); } }
        public SeriesDisplayEnum Display { get { return display; } set { display = value; Changed(); } }
        public LineStyle LineStyle { get { return lineStyle; } set { lineStyle = value; lineStyle.changed = Changed; Changed(); } }
        public SymbolStyle SymbolStyle { get { return symbolStyle; } set { symbolStyle = value; symbolStyle.changed = Changed; Changed(); } }
        public string Label { get { return label; } set { label = value ?? string.Empty; Changed(); } }
        public string TooltipText { get { return tooltipText; } set { tooltipText = value ?? string.Empty; } }
        public double MinX { get { return Extent(xs, true); } }
        public double MaxX { get { return Extent(xs, false); } }
        public double MinY { get { return Extent(ys, true); } }
        public double MaxY { get { return Extent(ys, false); } }
        /// <summary>Unset points are holes (NaN); they are skipped when drawing and in statistics.</summary>
        public bool IsHole(double value) { return double.IsNaN(value); }

        internal bool Valid(int i) { return !double.IsNaN(xs[i]) && !double.IsNaN(ys[i]); }

        double Extent(List<double> values, bool min)
        {
            double result = double.NaN;
            for (int i = 0; i < Length; i++)
            {
                if (!Valid(i)) continue;
                double v = values[i];
                if (double.IsNaN(result) || (min ? v < result : v > result)) result = v;
            }
            return result;
        }
    }

    /// <summary>A view on a series: its X values, its Y values, or both as PointF (PointData).</summary>
    public class ChartDataArray
    {
        internal enum Kind { X, Y, Point }
        readonly ChartDataSeries series;
        readonly Kind kind;
        internal ChartDataArray(ChartDataSeries series, Kind kind) { this.series = series; this.kind = kind; }

        public int Length
        {
            get { return kind == Kind.X ? series.xs.Count : kind == Kind.Y ? series.ys.Count : series.Length; }
            set
            {
                if (kind != Kind.Y) Resize(series.xs, value);
                if (kind != Kind.X) Resize(series.ys, value);
                series.Changed();
            }
        }

        public object this[int index]
        {
            get
            {
                if (kind == Kind.X) return series.xs[index];
                if (kind == Kind.Y) return series.ys[index];
                return new PointF((float)series.xs[index], (float)series.ys[index]);
            }
            set
            {
                if (kind == Kind.Point)
                {
                    PointF p = (PointF)value;
                    CheckIndex(index, Length);
                    series.xs[index] = p.X;
                    series.ys[index] = p.Y;
                }
                else
                {
                    List<double> list = kind == Kind.X ? series.xs : series.ys;
                    CheckIndex(index, list.Count);
                    list[index] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                series.Changed();
            }
        }

        public StatisticalData Statistics
        {
            get
            {
                List<double> values = new List<double>();
                for (int i = 0; i < series.Length; i++)
                {
                    if (series.Valid(i)) values.Add(kind == Kind.X ? series.xs[i] : series.ys[i]);
                }
                return new StatisticalData(values);
            }
        }

        /// <summary>Takes an array of PointF (PointData) or of numbers (X, Y; PointData takes them as Y).</summary>
        public void CopyDataIn(object data)
        {
            Array array = data as Array;
            if (array == null) throw new ArgumentException("An array is expected.", nameof(data));
            if (kind == Kind.Point && array is PointF[])
            {
                PointF[] points = (PointF[])array;
                series.xs.Clear();
                series.ys.Clear();
                foreach (PointF p in points) { series.xs.Add(p.X); series.ys.Add(p.Y); }
            }
            else
            {
                List<double> list = kind == Kind.X ? series.xs : series.ys;
                list.Clear();
                foreach (object o in array) list.Add(Convert.ToDouble(o, CultureInfo.InvariantCulture));
            }
            series.Changed();
        }

        /// <summary>A copy: PointF[] for PointData, double[] for X and Y.</summary>
        public object CopyDataOut()
        {
            if (kind == Kind.X) return series.xs.ToArray();
            if (kind == Kind.Y) return series.ys.ToArray();
            PointF[] points = new PointF[series.Length];
            for (int i = 0; i < points.Length; i++) points[i] = new PointF((float)series.xs[i], (float)series.ys[i]);
            return points;
        }

        public void Clear() { Length = 0; }

        static void Resize(List<double> list, int length)
        {
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length));
            if (list.Count > length) list.RemoveRange(length, list.Count - length);
            while (list.Count < length) list.Add(double.NaN);
        }
        static void CheckIndex(int index, int length)
        {
            if (index < 0 || index >= length) throw new IndexOutOfRangeException();
        }
    }

    public class StatisticalData
    {
        internal StatisticalData(List<double> values)
        {
            N = values.Count;
            if (N == 0) { Mean = Min = Max = StdDev = double.NaN; return; }
            Mean = values.Average();
            Min = values.Min();
            Max = values.Max();
            double mean = Mean;
            StdDev = N > 1 ? Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / (N - 1)) : 0;
        }
        public int N { get; }
        public double Mean { get; }
        internal double Min { get; }
        internal double Max { get; }
        /// <summary>Sample standard deviation (n - 1).</summary>
        public double StdDev { get; }
    }

    public class RegressionOptions
    {
        public int NumTerms { get; set; } = 2;
    }

    public class RegressionStatistics
    {
        internal RegressionStatistics(double[] coeffs) { Coeffs = coeffs; }
        /// <summary>Coeffs[k] multiplies x^k.</summary>
        public double[] Coeffs { get; }
    }

    public class TrendLinesCollection : Collection<TrendLine>
    {
        readonly ChartData data;
        readonly Action changed;
        internal TrendLinesCollection(ChartData data, Action changed) { this.data = data; this.changed = changed; }
        protected override void InsertItem(int index, TrendLine item) { Attach(item); base.InsertItem(index, item); changed(); }
        protected override void SetItem(int index, TrendLine item) { Attach(item); base.SetItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
        void Attach(TrendLine item) { item.data = data; item.changed = changed; item.LineStyle.changed = changed; }
    }

    public class TrendLine
    {
        internal ChartData data;
        internal Action changed;
        int seriesIndex;
        TrendLineTypeEnum type;
        bool visible = true;
        public TrendLine() { LineStyle = new LineStyle(); }

        public int SeriesIndex { get { return seriesIndex; } set { seriesIndex = value; changed?.Invoke(); } }
        public TrendLineTypeEnum TrendLineType { get { return type; } set { type = value; changed?.Invoke(); } }
        public bool Visible { get { return visible; } set { visible = value; changed?.Invoke(); } }
        public LineStyle LineStyle { get; }
        public string Text { get; set; } = string.Empty;
        public RegressionOptions RegressionOptions { get; } = new RegressionOptions();

        /// <summary>Least-squares polynomial of NumTerms terms over the series' points; null when it cannot be fitted.</summary>
        public RegressionStatistics RegressionStatistics
        {
            get
            {
                ChartDataSeries s = Series;
                int terms = Math.Max(1, RegressionOptions.NumTerms);
                if (type != TrendLineTypeEnum.Polynom || s == null) return null;
                List<double> xs = new List<double>(), ys = new List<double>();
                for (int i = 0; i < s.Length; i++)
                {
                    if (s.Valid(i)) { xs.Add(s.xs[i]); ys.Add(s.ys[i]); }
                }
                if (xs.Count < terms) return null;
                double[] coeffs = FitPolynomial(xs, ys, terms);
                return coeffs == null ? null : new RegressionStatistics(coeffs);
            }
        }

        internal ChartDataSeries Series
        {
            get { return data != null && seriesIndex >= 0 && seriesIndex < data.SeriesList.Count ? data.SeriesList[seriesIndex] : null; }
        }

        /// <summary>The line's value at x: the fitted polynomial, or the series' mean, minimum or maximum.</summary>
        internal double ValueAt(double x, RegressionStatistics regression, StatisticalData stats)
        {
            switch (type)
            {
                case TrendLineTypeEnum.AveY: return stats.Mean;
                case TrendLineTypeEnum.MinY: return stats.Min;
                case TrendLineTypeEnum.MaxY: return stats.Max;
                default:
                    if (regression == null) return double.NaN;
                    double y = 0, p = 1;
                    foreach (double c in regression.Coeffs) { y += c * p; p *= x; }
                    return y;
            }
        }

        static double[] FitPolynomial(List<double> xs, List<double> ys, int terms)
        {
            // normal equations A c = b, solved by Gaussian elimination with partial pivoting
            double[,] a = new double[terms, terms + 1];
            for (int i = 0; i < xs.Count; i++)
            {
                double[] powers = new double[2 * terms];
                powers[0] = 1;
                for (int k = 1; k < powers.Length; k++) powers[k] = powers[k - 1] * xs[i];
                for (int r = 0; r < terms; r++)
                {
                    for (int c = 0; c < terms; c++) a[r, c] += powers[r + c];
                    a[r, terms] += powers[r] * ys[i];
                }
            }
            for (int col = 0; col < terms; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < terms; r++) if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
                if (Math.Abs(a[pivot, col]) < 1e-300) return null;
                for (int c = 0; c <= terms; c++) { double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t; }
                for (int r = 0; r < terms; r++)
                {
                    if (r == col) continue;
                    double f = a[r, col] / a[col, col];
                    for (int c = col; c <= terms; c++) a[r, c] -= f * a[col, c];
                }
            }
            double[] result = new double[terms];
            for (int r = 0; r < terms; r++) result[r] = a[r, terms] / a[r, r];
            return result;
        }
    }

    public class FunctionsCollection : Collection<YFunction>
    {
        readonly Action changed;
        internal FunctionsCollection(Action changed) { this.changed = changed; }
        protected override void InsertItem(int index, YFunction item) { item.LineStyle.changed = changed; base.InsertItem(index, item); changed(); }
        protected override void SetItem(int index, YFunction item) { item.LineStyle.changed = changed; base.SetItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    /// <summary>y = f(x) drawn from MinX to MaxX (the whole X axis when both are 0). CodeText is an expression in x with + - * / ^, parentheses and sin, cos, tan, exp, log, log10, sqrt, abs.</summary>
    public class YFunction
    {
        string codeText = string.Empty;
        Func<double, double> compiled;
        /// <summary>
        /// CodeType is stored but never read in this stub. CodeText is always parsed as the small
        /// expression language described above, whatever CodeType holds, unlike C1Chart, which
        /// compiles the code text in the language CodeType names.
        /// </summary>
        public FunctionCodeTypeEnum CodeType { get; set; }
        public double MinX { get; set; }
        public double MaxX { get; set; }
        public LineStyle LineStyle { get; } = new LineStyle();
        public string CodeText
        {
            get { return codeText; }
            set { codeText = value ?? string.Empty; compiled = null; }
        }

        internal double Evaluate(double x)
        {
            if (compiled == null) compiled = new ExpressionParser(codeText).Parse();
            return compiled(x);
        }
    }

    /// <summary>Recursive descent parser for the YFunction expressions.</summary>
    class ExpressionParser
    {
        readonly string text;
        int pos;
        internal ExpressionParser(string text) { this.text = text; }

        internal Func<double, double> Parse()
        {
            Func<double, double> f = Sum();
            Skip();
            if (pos < text.Length) throw new FormatException("Unexpected '" + text[pos] + "' in " + text);
            return f;
        }

        void Skip() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }
        bool Take(char c) { Skip(); if (pos < text.Length && text[pos] == c) { pos++; return true; } return false; }

        Func<double, double> Sum()
        {
            Func<double, double> left = Product();
            while (true)
            {
                Func<double, double> l = left;
                if (Take('+')) { Func<double, double> r = Product(); left = x => l(x) + r(x); }
                else if (Take('-')) { Func<double, double> r = Product(); left = x => l(x) - r(x); }
                else return left;
            }
        }

        Func<double, double> Product()
        {
            Func<double, double> left = Unary();
            while (true)
            {
                Func<double, double> l = left;
                if (Take('*')) { Func<double, double> r = Unary(); left = x => l(x) * r(x); }
                else if (Take('/')) { Func<double, double> r = Unary(); left = x => l(x) / r(x); }
                else return left;
            }
        }

        Func<double, double> Unary()
        {
            if (Take('-')) { Func<double, double> f = Unary(); return x => -f(x); }
            if (Take('+')) return Unary();
            Func<double, double> b = Atom();
            if (Take('^')) { Func<double, double> e = Unary(); return x => Math.Pow(b(x), e(x)); }
            return b;
        }

        Func<double, double> Atom()
        {
            Skip();
            if (Take('('))
            {
                Func<double, double> f = Sum();
                if (!Take(')')) throw new FormatException("Missing ')' in " + text);
                return f;
            }
            int start = pos;
            if (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
            {
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
                {
                    pos++;
                    if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) pos++;
                    while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                }
                double v = double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
                return x => v;
            }
            while (pos < text.Length && char.IsLetterOrDigit(text[pos])) pos++;
            string name = text.Substring(start, pos - start).ToLowerInvariant();
            if (name == "x") return x => x;
            if (name == "pi") return x => Math.PI;
            Func<double, double> op = Function(name);
            if (op == null || !Take('(')) throw new FormatException("Unknown name '" + name + "' in " + text);
            Func<double, double> arg = Sum();
            if (!Take(')')) throw new FormatException("Missing ')' in " + text);
            return x => op(arg(x));
        }

        static Func<double, double> Function(string name)
        {
            switch (name)
            {
                case "sin": return Math.Sin;
                case "cos": return Math.Cos;
                case "tan": return Math.Tan;
                case "exp": return Math.Exp;
                case "log": return Math.Log;
                case "log10": return Math.Log10;
                case "sqrt": return Math.Sqrt;
                case "abs": return Math.Abs;
                default: return null;
            }
        }
    }
}
