// Stands in for ComponentOne's C1FlexGrid CellRange, HitTestInfo and the grid's event arguments and handlers (C1.Win.C1FlexGrid).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// RangeEventArgs: This stub's RangeEventArgs carries no ranges, unlike C1FlexGrid, whose
    /// RangeEventArgs reports the old and new ranges to a handler.
    /// </summary>
    public struct CellRange
    {
        internal C1FlexGrid Grid;
        internal int r1, c1, r2, c2;

        internal CellRange(C1FlexGrid grid, int row1, int col1, int row2, int col2)
        {
            Grid = grid;
            r1 = row1;
            c1 = col1;
            r2 = row2;
            c2 = col2;
        }

        internal int TopRow { get { return Math.Min(r1, r2); } }
        internal int BottomRow { get { return Math.Max(r1, r2); } }
        internal int LeftCol { get { return Math.Min(c1, c2); } }
        internal int RightCol { get { return Math.Max(c1, c2); } }
        internal bool IsSingleCell { get { return r1 == r2 && c1 == c2; } }

        internal bool Contains(int row, int col)
        {
            return row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;
        }

        // Reading gives the top-left cell's value; writing sets every cell of the range.
        public object Data
        {
            get { return Grid.GetData(TopRow, LeftCol); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int c = LeftCol; c <= RightCol; c++)
                    {
                        Grid.SetData(r, c, value);
                    }
                }
            }
        }

        public CellStyle Style
        {
            get { return Grid.GetCellStyle(TopRow, LeftCol); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int c = LeftCol; c <= RightCol; c++)
                    {
                        Grid.SetCellStyle(r, c, value);
                    }
                }
            }
        }

        // A style of the range's own, based on what its top-left cell shows, so that setting it changes only this range.
        public CellStyle StyleDisplay
        {
            get
            {
                CellStyle own = Grid.GetCellStyle(TopRow, LeftCol);
                if (own == null || own.Name != null)
                {
                    CellStyle s = new CellStyle(null, Grid, own ?? Grid.BaseStyle(TopRow, LeftCol));
                    Style = s;
                    return s;
                }
                return own;
            }
        }
    }

    [Flags] public enum ClearFlags { Content = 1, Style = 2, UserData = 4, All = 7 }

    public class HitTestInfo
    {
        internal HitTestInfo(int row, int col, HitTestTypeEnum type)
        {
            Row = row;
            Column = col;
            Type = type;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        /// <summary>
        /// Type is internal in this stub, while C1FlexGrid's HitTestInfo exposes the hit type
        /// publicly.
        /// </summary>
        internal HitTestTypeEnum Type { get; private set; }
    }

    public class RowColEventArgs : EventArgs
    {
        internal RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RangeEventArgs : EventArgs
    {
        internal RangeEventArgs() { }
    }

    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    public class SortColEventArgs : EventArgs
    {
        internal SortColEventArgs(int col, SortFlags order)
        {
            Col = col;
            Order = order;
        }

        public int Col { get; private set; }
        internal SortFlags Order { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void SortColEventHandler(object sender, SortColEventArgs e);

    public class BeforeMouseDownEventArgs : CancelEventArgs
    {
        internal BeforeMouseDownEventArgs(MouseButtons button, int x, int y)
        {
            Button = button;
            X = x;
            Y = y;
        }

        public MouseButtons Button { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
    }

    public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);

    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGrid mGrid;
        internal bool DrawnByHandler;

        internal OwnerDrawCellEventArgs(C1FlexGrid grid, Graphics g, int row, int col, CellStyle style, Rectangle bounds, string text, Image image)
        {
            mGrid = grid;
            Graphics = g;
            Row = row;
            Col = col;
            Style = style;
            Bounds = bounds;
            Text = text;
            Image = image;
        }

        public Graphics Graphics { get; private set; }
        public int Row { get; private set; }
        public int Col { get; private set; }
        internal CellStyle Style { get; private set; }
        public Rectangle Bounds { get; private set; }
        /// <summary>
        /// A handler cannot change Text, Style or Image in this stub, unlike C1FlexGrid, where
        /// setting them on the event arguments changes what the cell shows.
        /// </summary>
        public string Text { get; private set; }
        internal Image Image { get; private set; }

        public void DrawCell(DrawCellFlags flags)
        {
            DrawnByHandler = true;
            mGrid.PaintCell(Graphics, Row, Col, Bounds, Style, Text, Image, flags);
        }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
}
