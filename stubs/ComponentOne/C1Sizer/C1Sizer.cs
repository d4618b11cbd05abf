// Stands in for ComponentOne's C1Sizer: a container that lays its children out on a grid of rows and columns (GridDefinition), with splitters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    public enum GradientMode { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal, Radial, GaussianCenter }

    public struct Corners
    {
        public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
        {
            LeftTop = leftTop; RightTop = rightTop; LeftBottom = leftBottom; RightBottom = rightBottom;
        }
        public int LeftTop { get; set; }
        public int RightTop { get; set; }
        public int LeftBottom { get; set; }
        public int RightBottom { get; set; }
    }

    public class Border
    {
        public Color Color { get; set; } = Color.Black;
        public Corners Corners { get; set; }
        public Padding Thickness { get; set; }
    }

    public class Gradient
    {
        public Color BackColor2 { get; set; }
        public Blend Blend { get; set; }
        public Point Center { get; set; }
        public GradientMode Mode { get; set; }
    }

    public class Band
    {
        internal readonly C1Sizer Owner;
        internal double Percent;
        internal int size;
        internal Band(C1Sizer owner, int index) { Owner = owner; Index = index; }
        public int Index { get; }
        public bool IsFixed { get; set; }
        public bool IsSplitter { get; set; }
        public int Size { get { return size; } set { size = Math.Max(0, value); Owner.lastSet = this; Owner.PerformLayout(); } }
    }

    public class BandCollection : List<Band> { }

    public class Grid
    {
        public BandCollection Rows { get; } = new BandCollection();
        public BandCollection Columns { get; } = new BandCollection();
    }

    public class C1SizerEventArgs : EventArgs
    {
        public C1SizerEventArgs(Band band) { Band = band; }
        public Band Band { get; }
    }
    public delegate void C1SizerEventHandler(object sender, C1SizerEventArgs e);

    public class C1Sizer : Panel, ISupportInitialize
    {
        readonly Dictionary<Control, Rectangle> cells = new Dictionary<Control, Rectangle>(); // X,Y: first column/row; Right,Bottom: last + 1
        bool initializing, pending;
        internal Band lastSet;
        Band dragBand;
        int dragStart;

        public C1Sizer()
        {
            Padding = new Padding(4);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public event C1SizerEventHandler SplitterMoved;
        public Grid Grid { get; } = new Grid();
        public Border Border { get; } = new Border();
        public Gradient Gradient { get; } = new Gradient();
        public int SplitterWidth { get; set; } = 4;

        // "percent:splitter:fixed;" per row, a tab, then the same per column.
        public string GridDefinition
        {
            get
            {
                var sb = new StringBuilder();
                AppendBands(sb, Grid.Rows, Height);
                sb.Append('\t');
                AppendBands(sb, Grid.Columns, Width);
                return sb.ToString();
            }
            set
            {
                string[] parts = (value ?? "").Split('\t');
                ParseBands(Grid.Rows, parts[0]);
                ParseBands(Grid.Columns, parts.Length > 1 ? parts[1] : "");
                pending = true;
                if (!initializing) AssignCells();
            }
        }

        static void AppendBands(StringBuilder sb, BandCollection bands, int total)
        {
            foreach (var b in bands)
                sb.Append((total > 0 ? b.size * 100.0 / total : b.Percent).ToString(CultureInfo.InvariantCulture))
                  .Append(':').Append(b.IsSplitter ? "True" : "False").Append(':').Append(b.IsFixed ? "True" : "False").Append(';');
        }

        void ParseBands(BandCollection bands, string text)
        {
            bands.Clear();
            foreach (string def in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = def.Split(':');
                var band = new Band(this, bands.Count);
                double.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out band.Percent);
                band.IsSplitter = f.Length > 1 && f[1].Trim() == "True";
                band.IsFixed = f.Length > 2 && f[2].Trim() == "True";
                bands.Add(band);
            }
        }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; AssignCells(); PerformLayout(); }

        Rectangle Inner
        {
            get
            {
                Rectangle r = ClientRectangle;
                Padding t = Border.Thickness, p = Padding;
                return new Rectangle(r.X + t.Left + p.Left, r.Y + t.Top + p.Top,
                    Math.Max(0, r.Width - t.Horizontal - p.Horizontal), Math.Max(0, r.Height - t.Vertical - p.Vertical));
            }
        }

        // Band sizes from the percentages of the whole size; each child takes the cells its bounds cover.
        void AssignCells()
        {
            if (pending)
            {
                foreach (var b in Grid.Rows) b.size = (int)Math.Round(b.Percent * Height / 100);
                foreach (var b in Grid.Columns) b.size = (int)Math.Round(b.Percent * Width / 100);
                pending = false;
            }
            cells.Clear();
            foreach (Control c in Controls) AssignCell(c);
        }

        void AssignCell(Control c)
        {
            if (Grid.Rows.Count == 0 || Grid.Columns.Count == 0) return;
            Rectangle inner = Inner;
            int dy = Math.Min(8, c.Height / 2), dx = Math.Min(8, c.Width / 2);
            int r0 = BandAt(Grid.Rows, inner.Top, c.Top + dy), r1 = BandAt(Grid.Rows, inner.Top, c.Bottom - dy);
            int c0 = BandAt(Grid.Columns, inner.Left, c.Left + dx), c1 = BandAt(Grid.Columns, inner.Left, c.Right - dx);
            cells[c] = Rectangle.FromLTRB(c0, r0, Math.Max(c0, c1) + 1, Math.Max(r0, r1) + 1);
        }

        int BandAt(BandCollection bands, int start, int pos)
        {
            for (int i = 0; i < bands.Count; i++)
            {
                start += bands[i].size + SplitterWidth;
                if (pos < start) return i;
            }
            return bands.Count - 1;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!initializing && !pending) AssignCell(e.Control);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            cells.Remove(e.Control);
        }

        // Fixed bands keep their size; the others share what is left in proportion to their sizes.
        void FitBands(BandCollection bands, int length)
        {
            if (bands.Count == 0) return;
            int diff = length - SplitterWidth * (bands.Count - 1) - bands.Sum(b => b.size);
            var flex = bands.Where(b => !b.IsFixed && b != lastSet).ToList();
            if (flex.Count == 0) flex = bands.Where(b => !b.IsFixed).ToList();
            if (flex.Count == 0) flex.Add(bands[bands.Count - 1]);
            int flexSum = flex.Sum(b => b.size);
            foreach (var b in flex)
            {
                int share = flexSum > 0 ? (int)((long)diff * b.size / flexSum) : diff / flex.Count;
                b.size = Math.Max(0, b.size + share);
            }
            int rest = length - SplitterWidth * (bands.Count - 1) - bands.Sum(b => b.size);
            var last = flex[flex.Count - 1];
            last.size = Math.Max(0, last.size + rest);
        }

        static int[] Starts(BandCollection bands, int start, int splitter)
        {
            var starts = new int[bands.Count + 1];
            for (int i = 0; i < bands.Count; i++) { starts[i] = start; start += bands[i].size + splitter; }
            starts[bands.Count] = start;
            return starts;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (initializing || pending || Grid.Rows.Count == 0 || Grid.Columns.Count == 0) return;
            Rectangle inner = Inner;
            FitBands(Grid.Rows, inner.Height);
            FitBands(Grid.Columns, inner.Width);
            lastSet = null;
            int[] ys = Starts(Grid.Rows, inner.Top, SplitterWidth), xs = Starts(Grid.Columns, inner.Left, SplitterWidth);
            foreach (var pair in cells)
            {
                Rectangle cell = pair.Value;
                int c1 = Math.Min(cell.Right, Grid.Columns.Count), r1 = Math.Min(cell.Bottom, Grid.Rows.Count);
                int c0 = Math.Min(cell.X, c1 - 1), r0 = Math.Min(cell.Y, r1 - 1);
                pair.Key.Bounds = Rectangle.FromLTRB(xs[c0], ys[r0], xs[c1] - SplitterWidth, ys[r1] - SplitterWidth);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Rectangle r = ClientRectangle;
            if (Gradient.Mode != GradientMode.None && r.Width > 0 && r.Height > 0)
            {
                // Gradient.Center is never read, so a radial fill always spreads from the middle
                // of the ellipse that fills the whole client area, unlike C1Sizer, which places
                // the center of a radial gradient by that point.
                if (Gradient.Mode == GradientMode.Radial || Gradient.Mode == GradientMode.GaussianCenter)
                {
                    using (var path = new GraphicsPath())
                    {
                        path.AddEllipse(r);
                        using (var brush = new PathGradientBrush(path) { CenterColor = BackColor, SurroundColors = new[] { Gradient.BackColor2 } })
                        {
                            if (Gradient.Blend != null) brush.Blend = Gradient.Blend;
                            e.Graphics.Clear(Gradient.BackColor2);
                            e.Graphics.FillRectangle(brush, r);
                        }
                    }
                }
                else
                {
                    float angle = Gradient.Mode == GradientMode.Horizontal ? 0 : Gradient.Mode == GradientMode.Vertical ? 90 : Gradient.Mode == GradientMode.ForwardDiagonal ? 45 : 135;
                    using (var brush = new LinearGradientBrush(r, BackColor, Gradient.BackColor2, angle))
                    {
                        if (Gradient.Blend != null) brush.Blend = Gradient.Blend;
                        e.Graphics.FillRectangle(brush, r);
                    }
                }
            }
            // Border.Corners is never read, so this outline always has square corners, unlike
            // C1Sizer, which rounds the border's corners by Corners.
            int t = Border.Thickness.Left;
            if (t > 0)
                using (var pen = new Pen(Border.Color, t))
                    e.Graphics.DrawRectangle(pen, r.X + t / 2, r.Y + t / 2, r.Width - t, r.Height - t);
        }

        // A splitter follows each band marked as one; dragging it moves the border between that band and the next.
        Band SplitterAt(Point p, out bool vertical)
        {
            Rectangle inner = Inner;
            int[] xs = Starts(Grid.Columns, inner.Left, SplitterWidth), ys = Starts(Grid.Rows, inner.Top, SplitterWidth);
            vertical = true;
            for (int i = 0; i < Grid.Columns.Count - 1; i++)
                if (Grid.Columns[i].IsSplitter && p.X >= xs[i + 1] - SplitterWidth && p.X < xs[i + 1]) return Grid.Columns[i];
            vertical = false;
            for (int i = 0; i < Grid.Rows.Count - 1; i++)
                if (Grid.Rows[i].IsSplitter && p.Y >= ys[i + 1] - SplitterWidth && p.Y < ys[i + 1]) return Grid.Rows[i];
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            bool vertical;
            dragBand = SplitterAt(e.Location, out vertical);
            if (e.Button != MouseButtons.Left) dragBand = null;
            if (dragBand != null) { dragStart = vertical ? e.X : e.Y; Capture = true; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool vertical;
            if (dragBand == null)
            {
                Cursor = SplitterAt(e.Location, out vertical) == null ? Cursors.Default : vertical ? Cursors.VSplit : Cursors.HSplit;
                return;
            }
            vertical = Grid.Columns.Contains(dragBand);
            var bands = vertical ? Grid.Columns : Grid.Rows;
            Band next = bands[dragBand.Index + 1];
            int pos = vertical ? e.X : e.Y;
            int delta = Math.Max(-dragBand.size, Math.Min(next.size, pos - dragStart));
            if (delta == 0) return;
            dragBand.size += delta;
            next.size -= delta;
            dragStart += delta;
            PerformLayout();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragBand == null) return;
            Band band = dragBand;
            dragBand = null;
            Capture = false;
            SplitterMoved?.Invoke(this, new C1SizerEventArgs(band));
        }
    }
}
