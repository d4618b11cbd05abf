// Stands in for ComponentOne's C1FlexGrid control (C1.Win.C1FlexGrid): a grid drawn by hand on a Control, with fixed rows and columns, cell data, styles, images and check boxes, a tree of node rows, selection, sorting, in-place editing, hit tests, printing and Excel export.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGrid : Control, ISupportInitialize
    {
        private const int CheckSize = 13;
        private readonly HScrollBar mHScroll = new HScrollBar();
        private readonly VScrollBar mVScroll = new VScrollBar();
        private int[] mRowTop = new int[1];
        private int[] mColLeft = new int[1];
        private bool mLayoutDirty = true;
        private int mScrollX, mScrollY;
        private int mRow = -1, mCol = -1, mRowSel = -1, mColSel = -1;
        private bool mRedraw = true;
        private Control mEditor;
        private int mEditRow = -1, mEditCol = -1;
        private SelectionModeEnum mSelectionMode = SelectionModeEnum.Default;
        private Util.BaseControls.BorderStyleEnum mBorderStyle = Util.BaseControls.BorderStyleEnum.Fixed3D;
        private VisualStyle mVisualStyle = VisualStyle.Custom;
        private object mDataSource;
        private DataView mBoundView;
        private bool mWritingSource;
        private bool mExtendLastCol;
        private int mResizeCol = -1;
        private int mResizeStartX;
        private bool mMouseSelecting;
        private string mSearchText = string.Empty;
        private DateTime mSearchTime;

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Styles = new CellStyleCollection(this);
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            Tree = new GridTree(this);
            PrintParameters = new GridPrinter(this);
            AllowEditing = true;
            AutoSearch = AutoSearchEnum.None;
            KeyActionEnter = KeyActionEnum.MoveDown;
            FocusRect = FocusRectEnum.Light;
            Rows.Count = 50;
            Rows.Fixed = 1;
            Cols.Count = 10;
            Cols.Fixed = 1;
            mHScroll.Visible = false;
            mVScroll.Visible = false;
            mHScroll.Scroll += delegate { ScrollTo(mHScroll.Value, mScrollY); };
            mVScroll.Scroll += delegate { ScrollTo(mScrollX, mVScroll.Value); };
            Controls.Add(mHScroll);
            Controls.Add(mVScroll);
            Size = new Size(240, 150);
            mRow = mRowSel = 1;
            mCol = mColSel = 1;
        }

        public C1FlexGrid(Control parent) : this()
        {
            parent.Controls.Add(this);
        }

        #region properties

        public RowCollection Rows { get; private set; }
        public ColumnCollection Cols { get; private set; }
        public CellStyleCollection Styles { get; private set; }
        public GridTree Tree { get; private set; }
        public GridPrinter PrintParameters { get; private set; }

        public bool AllowEditing { get; set; }
        public AllowDraggingEnum AllowDragging { get; set; }
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        public bool AllowFiltering { get; set; }
        public bool AutoClipboard { get; set; }
        public AutoSearchEnum AutoSearch { get; set; }
        public DrawModeEnum DrawMode { get; set; }
        public DragModeEnum DragMode { get; set; }
        public EditFlags EditOptions { get; set; }
        public FocusRectEnum FocusRect { get; set; }
        public KeyActionEnum KeyActionEnter { get; set; }
        public ScrollFlags ScrollOptions { get; set; }
        public bool ShowCursor { get; set; }
        public ShowButtonsEnum ShowButtons { get; set; }
        public Image CellButtonImage { get; set; }

        private AllowMergingEnum mAllowMerging, mAllowMergingFixed;
        public AllowMergingEnum AllowMerging { get { return mAllowMerging; } set { mAllowMerging = value; Invalidate(); } }
        public AllowMergingEnum AllowMergingFixed { get { return mAllowMergingFixed; } set { mAllowMergingFixed = value; Invalidate(); } }

        public bool ExtendLastCol
        {
            get { return mExtendLastCol; }
            set { mExtendLastCol = value; LayoutChanged(); }
        }

        private DropModeEnum mDropMode;
        public DropModeEnum DropMode
        {
            get { return mDropMode; }
            set { mDropMode = value; AllowDrop = value != DropModeEnum.None; }
        }

        public Util.BaseControls.BorderStyleEnum BorderStyle
        {
            get { return mBorderStyle; }
            set { mBorderStyle = value; LayoutChanged(); }
        }

        public SelectionModeEnum SelectionMode
        {
            get { return mSelectionMode; }
            set { mSelectionMode = value; Invalidate(); }
        }

        // Each visual style gives the fixed cells, the grid lines and the selection their colours.
        public VisualStyle VisualStyle
        {
            get { return mVisualStyle; }
            set
            {
                mVisualStyle = value;
                Color fixedBack, line, high;
                switch (value)
                {
                    case VisualStyle.Office2007Blue:
                    case VisualStyle.Office2010Blue:
                        fixedBack = Color.FromArgb(221, 233, 248); line = Color.FromArgb(158, 182, 206); high = Color.FromArgb(255, 213, 141);
                        break;
                    case VisualStyle.Office2007Silver:
                    case VisualStyle.Office2010Silver:
                        fixedBack = Color.FromArgb(234, 236, 240); line = Color.FromArgb(180, 186, 196); high = Color.FromArgb(255, 213, 141);
                        break;
                    case VisualStyle.Office2007Black:
                    case VisualStyle.Office2010Black:
                        fixedBack = Color.FromArgb(205, 208, 213); line = Color.FromArgb(140, 144, 150); high = Color.FromArgb(255, 213, 141);
                        break;
                    case VisualStyle.System:
                        fixedBack = SystemColors.Control; line = SystemColors.ControlDark; high = SystemColors.Highlight;
                        break;
                    default:
                        return;
                }
                Styles.Fixed.BackColor = fixedBack;
                Styles.Fixed.Border.Color = line;
                Styles.Highlight.BackColor = high;
                Styles.Highlight.ForeColor = value == VisualStyle.System ? SystemColors.HighlightText : Color.Black;
            }
        }

        public bool Redraw
        {
            get { return mRedraw; }
            set
            {
                mRedraw = value;
                if (value)
                {
                    LayoutChanged();
                }
            }
        }

        internal void OnAfterCollapse(int row)
        {
            if (AfterCollapse != null)
            {
                AfterCollapse(this, new RowColEventArgs(row, Math.Max(0, Tree.Column)));
            }
        }

        public void BeginUpdate() { Redraw = false; }
        public void EndUpdate() { Redraw = true; }
        public void BeginInit() { }
        public void EndInit() { LayoutChanged(); }

        public Control Editor { get { return mEditor; } }

        public int Row
        {
            get { return mRow; }
            set { SetSelection(value, mCol, value, mCol, false); }
        }

        public int Col
        {
            get { return mCol; }
            set { SetSelection(mRow, value, mRow, value, false); }
        }

        internal CellRange Selection
        {
            get
            {
                switch (mSelectionMode)
                {
                    case SelectionModeEnum.Cell:
                        return new CellRange(this, mRow, mCol, mRow, mCol);
                    case SelectionModeEnum.Row:
                        return new CellRange(this, mRow, Cols.Fixed, mRow, Cols.Count - 1);
                    case SelectionModeEnum.RowRange:
                    case SelectionModeEnum.ListBox:
                        return new CellRange(this, mRow, Cols.Fixed, mRowSel, Cols.Count - 1);
                    case SelectionModeEnum.Column:
                        return new CellRange(this, Rows.Fixed, mCol, Rows.Count - 1, mCol);
                    case SelectionModeEnum.ColumnRange:
                        return new CellRange(this, Rows.Fixed, mCol, Rows.Count - 1, mColSel);
                    default:
                        return new CellRange(this, mRow, mCol, mRowSel, mColSel);
                }
            }
        }

        public string ColumnInfo
        {
            // Only the column count, fixed count and default width are written after the leading
            // numbers, with nothing after "Columns:". Names, captions, widths and styles that
            // ParseColumnInfo accepts are therefore lost on a get-then-set round trip. C1FlexGrid
            // writes each column's settings there.
            get { return string.Format(CultureInfo.InvariantCulture, "{0},{1},0,0,0,{2},Columns:", Cols.Count, Cols.Fixed, Cols.DefaultSize); }
            set { ParseColumnInfo(value); }
        }

        public string StyleInfo
        {
            get { return Styles.Build(); }
            set { Styles.Parse(value); }
        }

        #endregion

        #region events

        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler StartEdit;
        public event RowColEventHandler AfterEdit;
        public event RowColEventHandler LeaveEdit;
        public event RowColEventHandler CellButtonClick;
        public event RowColEventHandler CellChecked;
        public event RowColEventHandler AfterCollapse;
        public event RangeEventHandler AfterSelChange;
        public event EventHandler RowColChange;
        public event BeforeMouseDownEventHandler BeforeMouseDown;
        public event BeforeMouseDownEventHandler BeforeDoubleClick;
        public event SortColEventHandler BeforeSort;
        public event SortColEventHandler AfterSort;
        public event OwnerDrawCellEventHandler OwnerDrawCell;

        #endregion

        #region data

        public object this[int row, int col]
        {
            get { return GetData(row, col); }
            set { SetData(row, col, value); }
        }

        private DataRowView BoundRow(int row, int col, out string name)
        {
            name = null;
            DataRowView drv = Rows[row].DataSource as DataRowView;
            if (drv == null)
            {
                return null;
            }
            name = Cols[col].Name;
            return name != null && drv.DataView.Table.Columns.Contains(name) ? drv : null;
        }

        public object GetData(int row, int col)
        {
            if (row < 0 || col < 0 || row >= Rows.Count || col >= Cols.Count)
            {
                return null;
            }
            string name;
            DataRowView drv = BoundRow(row, col, out name);
            if (drv != null)
            {
                object v = drv.Row.RowState == DataRowState.Detached || drv.Row.RowState == DataRowState.Deleted ? null : drv.Row[name];
                return v is DBNull ? null : v;
            }
            Cell cell = Rows[row].GetCell(Cols[col], false);
            return cell == null ? null : cell.Data;
        }

        public object GetData(int row, string colName)
        {
            return GetData(row, Cols.IndexOf(colName));
        }

        public bool SetData(int row, int col, object value)
        {
            return SetData(row, col, value, true);
        }

        public bool SetData(int row, string colName, object value)
        {
            return SetData(row, Cols.IndexOf(colName), value, true);
        }

        // Values are turned into the column's data type where one is set; a value that does not convert is refused.
        public bool SetData(int row, int col, object value, bool coerce)
        {
            if (row < 0 || col < 0 || row >= Rows.Count || col >= Cols.Count)
            {
                throw new IndexOutOfRangeException();
            }
            Type type = row >= Rows.Fixed ? Cols[col].DataType : null;
            if (coerce && type != null && value != null && !type.IsInstanceOfType(value))
            {
                try
                {
                    if (value is string && ((string)value).Length == 0 && type != typeof(string))
                    {
                        value = null;
                    }
                    else if (type == typeof(bool) && value is CheckEnum)
                    {
                        value = (CheckEnum)value == CheckEnum.Checked;
                    }
                    else if (type.IsEnum)
                    {
                        value = Enum.Parse(type, value.ToString());
                    }
                    else if (type != typeof(Image) && typeof(IConvertible).IsAssignableFrom(type))
                    {
                        value = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            string name;
            DataRowView drv = BoundRow(row, col, out name);
            if (drv != null)
            {
                mWritingSource = true;
                try
                {
                    drv.Row[name] = value ?? DBNull.Value;
                }
                finally
                {
                    mWritingSource = false;
                }
            }
            else
            {
                Rows[row].GetCell(Cols[col], true).Data = value;
            }
            Invalidate();
            return true;
        }

        public string GetDataDisplay(int row, int col)
        {
            object v = GetData(row, col);
            if (v == null || v is Image || v is bool)
            {
                return string.Empty;
            }
            string fmt = row >= Rows.Fixed && col < Cols.Count ? Cols[col].Format : null;
            IFormattable f = v as IFormattable;
            if (!string.IsNullOrEmpty(fmt) && f != null)
            {
                try
                {
                    return f.ToString(fmt, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                }
            }
            return v.ToString();
        }

        public void SetCellStyle(int row, int col, CellStyle style)
        {
            Rows[row].GetCell(Cols[col], true).Style = style;
            Invalidate();
        }

        public void SetCellStyle(int row, int col, string styleName)
        {
            SetCellStyle(row, col, Styles[styleName]);
        }

        internal CellStyle GetCellStyle(int row, int col)
        {
            Cell cell = Rows[row].GetCell(Cols[col], false);
            return cell == null ? null : cell.Style;
        }

        public void SetCellImage(int row, int col, Image image)
        {
            Rows[row].GetCell(Cols[col], true).Image = image;
            Invalidate();
        }

        internal Image GetCellImage(int row, int col)
        {
            Cell cell = Rows[row].GetCell(Cols[col], false);
            return cell == null ? null : cell.Image;
        }

        public void SetCellCheck(int row, int col, CheckEnum check)
        {
            if (row >= Rows.Fixed && Cols[col].DataType == typeof(bool) && check != CheckEnum.None)
            {
                SetData(row, col, check == CheckEnum.Checked || check == CheckEnum.TSChecked);
                return;
            }
            Rows[row].GetCell(Cols[col], true).Check = check;
            Invalidate();
        }

        public CheckEnum GetCellCheck(int row, int col)
        {
            if (row < 0 || col < 0 || row >= Rows.Count || col >= Cols.Count)
            {
                return CheckEnum.None;
            }
            Cell cell = Rows[row].GetCell(Cols[col], false);
            if (cell != null && cell.Check != CheckEnum.None)
            {
                return cell.Check;
            }
            if (row >= Rows.Fixed && Cols[col].DataType == typeof(bool))
            {
                object v = GetData(row, col);
                return v is bool && (bool)v ? CheckEnum.Checked : CheckEnum.Unchecked;
            }
            return CheckEnum.None;
        }

        public CellRange GetCellRange(int row, int col)
        {
            return new CellRange(this, row, col, row, col);
        }

        public CellRange GetCellRange(int row1, int col1, int row2, int col2)
        {
            return new CellRange(this, row1, col1, row2, col2);
        }

        // Adds a row filled from a tab-separated string, starting at the first column.
        public Row AddItem(string item)
        {
            return AddItem(item, Rows.Count);
        }

        public Row AddItem(string item, int index)
        {
            return AddItem((item ?? string.Empty).Split('\t'), index, 0);
        }

        public void AutoSizeCols(int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            // The row range and the flags are ignored: every shown row of each column is measured.
            // C1FlexGrid measures only rows row1 to row2 and honours the AutoSizeFlags.
            AutoSizeCols(col1, col2, extraSpace);
        }

        public Row AddItem(object[] items)
        {
            return AddItem(items, Rows.Count, 0);
        }

        // The items fill the new row from column col on.
        public Row AddItem(object[] items, int index, int col)
        {
            Row row = Rows.Insert(index);
            for (int c = 0; c < items.Length && col + c < Cols.Count; c++)
            {
                if (items[c] != null && !(items[c] is string && ((string)items[c]).Length == 0))
                {
                    SetData(row.Index, col + c, items[c]);
                }
            }
            return row;
        }

        public void RemoveItem(int index)
        {
            Rows.Remove(index);
        }

        public void Clear()
        {
            Clear(ClearFlags.All);
        }

        public void Clear(ClearFlags flags)
        {
            foreach (Row row in Rows)
            {
                foreach (Cell cell in row.Cells.Values)
                {
                    if ((flags & ClearFlags.Content) != 0)
                    {
                        cell.Data = null;
                        cell.Image = null;
                        cell.Check = CheckEnum.None;
                    }
                    if ((flags & ClearFlags.Style) != 0)
                    {
                        cell.Style = null;
                    }
                }
                if ((flags & ClearFlags.UserData) != 0)
                {
                    row.UserData = null;
                }
            }
            Invalidate();
        }

        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                if (mBoundView != null)
                {
                    mBoundView.ListChanged -= BoundViewListChanged;
                }
                mBoundView = value as DataView;
                if (mBoundView == null && value is DataTable)
                {
                    mBoundView = ((DataTable)value).DefaultView;
                }
                // Only a DataView or a DataTable binds. Any other object, such as a BindingSource
                // or a plain IList, is stored in mDataSource but leaves the columns and rows
                // untouched. C1FlexGrid binds to any list source.
                if (mBoundView == null)
                {
                    return;
                }
                DataTable table = mBoundView.Table;
                Cols.Count = Cols.Fixed + table.Columns.Count;
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    Column col = Cols[Cols.Fixed + i];
                    col.Name = table.Columns[i].ColumnName;
                    col.DataType = table.Columns[i].DataType;
                    col.Caption = table.Columns[i].Caption;
                }
                BindRows();
                mBoundView.ListChanged += BoundViewListChanged;
            }
        }

        private void BindRows()
        {
            Rows.Count = Rows.Fixed;
            for (int i = 0; i < mBoundView.Count; i++)
            {
                Rows.Add().DataSource = mBoundView[i];
            }
            // a bound grid puts the cursor on its first row
            if (mRow < 0 && Rows.Count > Rows.Fixed)
            {
                mRow = mRowSel = Rows.Fixed;
            }
        }

        private void BoundViewListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && (mWritingSource || e.NewIndex < Rows.Count))
            {
                Invalidate();
                return;
            }
            if (e.ListChangedType == ListChangedType.ItemAdded && e.NewIndex == Rows.Count - Rows.Fixed && e.NewIndex < mBoundView.Count)
            {
                Rows.Add().DataSource = mBoundView[e.NewIndex];
                return;
            }
            if (!mWritingSource)
            {
                BindRows();
            }
        }

        #endregion

        #region layout

        internal void StructureChanged()
        {
            // without a cell to stand on, the cursor leaves the grid (-1)
            if (mRow >= Rows.Count || mRow < Rows.Fixed && mRow >= 0)
            {
                mRow = mRowSel = Rows.Count > Rows.Fixed ? Rows.Count - 1 : -1;
            }
            if (mCol >= Cols.Count || mCol < Cols.Fixed && mCol >= 0)
            {
                mCol = mColSel = Cols.Count > Cols.Fixed ? Math.Max(Cols.Fixed, Math.Min(mCol, Cols.Count - 1)) : -1;
            }
            LayoutChanged();
        }

        internal void LayoutChanged()
        {
            mLayoutDirty = true;
            Invalidate();
        }

        private Rectangle ViewRect
        {
            get
            {
                int b = mBorderStyle == Util.BaseControls.BorderStyleEnum.None ? 0 : mBorderStyle == Util.BaseControls.BorderStyleEnum.Flat ? 1 : 2;
                int w = ClientSize.Width - 2 * b - (mVScroll.Visible ? mVScroll.Width : 0);
                int h = ClientSize.Height - 2 * b - (mHScroll.Visible ? mHScroll.Height : 0);
                return new Rectangle(b, b, Math.Max(0, w), Math.Max(0, h));
            }
        }

        private int FixedHeight { get { return mRowTop[Rows.Fixed]; } }
        private int FixedWidth { get { return mColLeft[Cols.Fixed]; } }

        // Works out which rows the collapsed nodes hide, each row's and column's position, and the scroll bars.
        internal void EnsureLayout()
        {
            if (!mLayoutDirty && mRowTop.Length == Rows.Count + 1 && mColLeft.Length == Cols.Count + 1)
            {
                return;
            }
            mLayoutDirty = false;
            int collapsedLevel = -1;
            int nodeLevel = -1;
            mHasNodes = false;
            for (int i = Rows.Fixed; i < Rows.Count; i++)
            {
                Row r = Rows[i];
                if (r.mIsNode)
                {
                    mHasNodes = true;
                    if (collapsedLevel >= 0 && r.mLevel <= collapsedLevel)
                    {
                        collapsedLevel = -1;
                    }
                    r.HiddenByTree = collapsedLevel >= 0;
                    if (!r.HiddenByTree && r.mCollapsed)
                    {
                        collapsedLevel = r.mLevel;
                    }
                    nodeLevel = r.mLevel;
                    r.TreeLevel = r.mLevel;
                }
                else
                {
                    r.HiddenByTree = collapsedLevel >= 0;
                    r.TreeLevel = nodeLevel + 1;
                }
            }
            mRowTop = new int[Rows.Count + 1];
            for (int i = 0; i < Rows.Count; i++)
            {
                mRowTop[i + 1] = mRowTop[i] + (Rows[i].IsShown ? Rows[i].Height : 0);
            }
            mColLeft = new int[Cols.Count + 1];
            for (int i = 0; i < Cols.Count; i++)
            {
                mColLeft[i + 1] = mColLeft[i] + (Cols[i].Visible ? Cols[i].Width : 0);
            }
            UpdateScrollBars();
        }

        private void UpdateScrollBars()
        {
            int totalH = mRowTop[Rows.Count];
            int totalW = mColLeft[Cols.Count];
            mHScroll.Visible = false;
            mVScroll.Visible = false;
            Rectangle v = ViewRect;
            bool needV = totalH > v.Height;
            bool needH = totalW > v.Width - (needV ? mVScroll.Width : 0);
            if (!needV && needH)
            {
                needV = totalH > v.Height - mHScroll.Height;
            }
            mVScroll.Visible = needV;
            mHScroll.Visible = needH;
            v = ViewRect;
            int scrollableH = totalH - FixedHeight;
            int viewH = Math.Max(1, v.Height - FixedHeight);
            int scrollableW = totalW - FixedWidth;
            int viewW = Math.Max(1, v.Width - FixedWidth);
            mScrollY = Math.Max(0, Math.Min(mScrollY, scrollableH - viewH));
            mScrollX = Math.Max(0, Math.Min(mScrollX, scrollableW - viewW));
            if (needV)
            {
                mVScroll.SetBounds(v.Right, v.Top, mVScroll.Width, v.Height);
                mVScroll.Maximum = Math.Max(0, scrollableH - 1);
                mVScroll.LargeChange = viewH;
                mVScroll.SmallChange = Rows.DefaultSize;
                mVScroll.Value = Math.Min(mScrollY, mVScroll.Maximum);
            }
            if (needH)
            {
                mHScroll.SetBounds(v.Left, v.Bottom, v.Width, mHScroll.Height);
                mHScroll.Maximum = Math.Max(0, scrollableW - 1);
                mHScroll.LargeChange = viewW;
                mHScroll.SmallChange = 20;
                mHScroll.Value = Math.Min(mScrollX, mHScroll.Maximum);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            mLayoutDirty = true;
            Invalidate();
        }

        private void ScrollTo(int x, int y)
        {
            EnsureLayout();
            Rectangle v = ViewRect;
            mScrollX = Math.Max(0, Math.Min(x, mColLeft[Cols.Count] - FixedWidth - (v.Width - FixedWidth)));
            mScrollY = Math.Max(0, Math.Min(y, mRowTop[Rows.Count] - FixedHeight - (v.Height - FixedHeight)));
            if (mVScroll.Visible)
            {
                mVScroll.Value = Math.Min(mScrollY, mVScroll.Maximum);
            }
            if (mHScroll.Visible)
            {
                mHScroll.Value = Math.Min(mScrollX, mHScroll.Maximum);
            }
            PlaceEditor();
            Invalidate();
        }

        internal int ColWidthDisplay(int col)
        {
            EnsureLayout();
            int w = mColLeft[col + 1] - mColLeft[col];
            if (mExtendLastCol && col == LastVisibleCol())
            {
                int extra = ViewRect.Width - mColLeft[Cols.Count];
                if (extra > 0)
                {
                    w += extra;
                }
            }
            return w;
        }

        private int LastVisibleCol()
        {
            for (int c = Cols.Count - 1; c >= 0; c--)
            {
                if (Cols[c].Visible)
                {
                    return c;
                }
            }
            return -1;
        }

        private int RowAtLogical(int y, int from)
        {
            int lo = from, hi = Rows.Count - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (y < mRowTop[mid])
                {
                    hi = mid - 1;
                }
                else if (y >= mRowTop[mid + 1])
                {
                    lo = mid + 1;
                }
                else
                {
                    return mid;
                }
            }
            return -1;
        }

        private int ColAtLogical(int x, int from)
        {
            for (int c = from; c < Cols.Count; c++)
            {
                if (x >= mColLeft[c] && x < mColLeft[c] + ColWidthDisplay(c))
                {
                    return c;
                }
            }
            return -1;
        }

        // The cell's rectangle in client coordinates.
        public Rectangle GetCellRect(int row, int col)
        {
            EnsureLayout();
            Rectangle v = ViewRect;
            int x = v.X + mColLeft[col] - (col >= Cols.Fixed ? mScrollX : 0);
            int y = v.Y + mRowTop[row] - (row >= Rows.Fixed ? mScrollY : 0);
            return new Rectangle(x, y, ColWidthDisplay(col), mRowTop[row + 1] - mRowTop[row]);
        }

        private Rectangle GetRangeRect(CellRange rg)
        {
            Rectangle a = GetCellRect(rg.TopRow, rg.LeftCol);
            Rectangle b = GetCellRect(rg.BottomRow, rg.RightCol);
            return Rectangle.FromLTRB(a.Left, a.Top, b.Right, b.Bottom);
        }

        internal void ShowCell(int row, int col)
        {
            EnsureLayout();
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Cols.Count)
            {
                return;
            }
            Rectangle v = ViewRect;
            int x = mScrollX, y = mScrollY;
            if (row >= Rows.Fixed)
            {
                int top = mRowTop[row] - FixedHeight;
                int viewH = v.Height - FixedHeight;
                if (top < y)
                {
                    y = top;
                }
                else if (top + Rows[row].HeightDisplay > y + viewH)
                {
                    y = top + Rows[row].HeightDisplay - viewH;
                }
            }
            if (col >= Cols.Fixed)
            {
                int left = mColLeft[col] - FixedWidth;
                int viewW = v.Width - FixedWidth;
                if (left < x)
                {
                    x = left;
                }
                else if (left + Cols[col].WidthDisplay > x + viewW)
                {
                    x = Math.Min(left, left + Cols[col].WidthDisplay - viewW);
                }
            }
            if (x != mScrollX || y != mScrollY)
            {
                ScrollTo(x, y);
            }
        }

        public void AutoSizeCols()
        {
            AutoSizeCols(0, Cols.Count - 1, 0);
        }

        public void AutoSizeCols(int extraSpace)
        {
            AutoSizeCols(0, Cols.Count - 1, extraSpace);
        }

        public void AutoSizeCols(int col1, int col2, int extraSpace)
        {
            for (int c = col1; c <= col2 && c < Cols.Count; c++)
            {
                AutoSizeCol(c, extraSpace);
            }
        }

        public void AutoSizeCol(int col)
        {
            AutoSizeCol(col, 0);
        }

        // Fits the column to the widest content of its cells.
        public void AutoSizeCol(int col, int extraSpace)
        {
            if (col < 0 || col >= Cols.Count)
            {
                return;
            }
            EnsureLayout();
            int width = 0;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                for (int r = 0; r < Rows.Count; r++)
                {
                    if (!Rows[r].IsShown || MergedRange(r, col).LeftCol != MergedRange(r, col).RightCol)
                    {
                        continue;
                    }
                    CellStyle style = ResolveStyle(r, col, false);
                    string text = GetDataDisplay(r, col);
                    Rectangle probe = new Rectangle(0, 0, 10000, Rows[r].HeightDisplay);
                    CellParts parts = LayoutCell(r, col, probe, style);
                    int w = parts.Text.Left;
                    if (text.Length > 0)
                    {
                        w += (int)Math.Ceiling(g.MeasureString(text, style.Font ?? Font).Width) + 2;
                    }
                    w += style.Margins.Right;
                    width = Math.Max(width, w);
                }
            }
            Cols[col].Width = Math.Max(width + extraSpace, 8);
        }

        #endregion

        #region styles and painting

        internal CellStyle BaseStyle(int row, int col)
        {
            return row < Rows.Fixed || col < Cols.Fixed ? Styles.Fixed : Styles.Normal;
        }

        // The style a cell shows: built-in style, then the column's, the row's and the cell's own, and the selection's colours on top.
        internal CellStyle ResolveStyle(int row, int col, bool withSelection)
        {
            bool isFixed = row < Rows.Fixed || col < Cols.Fixed;
            CellStyle b = isFixed ? Styles.Fixed : ((row - Rows.Fixed) % 2 == 1 ? Styles.Alternate : Styles.Normal);
            CellStyle s = new CellStyle(null, this, b);
            s.Grid = null;
            Column column = Cols[col];
            s.MergeWith(isFixed && row < Rows.Fixed ? column.OwnStyleFixed : column.OwnStyle);
            if (!isFixed)
            {
                s.MergeWith(Rows[row].OwnStyle);
            }
            Cell cell = Rows[row].GetCell(column, false);
            if (cell != null && cell.Style != null)
            {
                CellStyle cs = cell.Style;
                var chain = new List<CellStyle>();
                for (CellStyle x = cs; x != null && x != Styles.Normal && x != Styles.Fixed; x = x.BasedOn)
                {
                    chain.Insert(0, x);
                }
                foreach (CellStyle x in chain)
                {
                    s.MergeWith(x);
                }
            }
            if (withSelection && !isFixed && IsSelected(row, col))
            {
                s.MergeWith(Styles.Highlight);
            }
            return s;
        }

        private bool IsSelected(int row, int col)
        {
            if (mSelectionMode == SelectionModeEnum.ListBox)
            {
                return Rows[row].ListSelected;
            }
            if (mRow < 0 || mCol < 0)
            {
                return false;
            }
            bool rowMode = mSelectionMode == SelectionModeEnum.Row || mSelectionMode == SelectionModeEnum.RowRange;
            if (!rowMode && row == mRow && col == mCol)
            {
                return false;
            }
            return Selection.Contains(row, col);
        }

        private struct CellParts
        {
            public Rectangle Symbol, Check, Image, Text;
        }

        // Splits a cell into the tree indent and symbol, the check box, the image and the text.
        private CellParts LayoutCell(int row, int col, Rectangle rc, CellStyle style)
        {
            CellParts p = new CellParts();
            System.Drawing.Printing.Margins m = style.Margins;
            Rectangle inner = Rectangle.FromLTRB(rc.Left + m.Left, rc.Top + m.Top, rc.Right - m.Right, rc.Bottom - m.Bottom);
            Row r = Rows[row];
            if (col == Tree.Column && row >= Rows.Fixed && HasNodes())
            {
                int indent = r.TreeLevel * Tree.Indent;
                p.Symbol = new Rectangle(rc.Left + indent, rc.Top, Tree.Indent, rc.Height);
                inner.X += indent + Tree.Indent;
                inner.Width -= indent + Tree.Indent;
            }
            if (GetCellCheck(row, col) != CheckEnum.None)
            {
                bool center = Cols[col].DataType == typeof(bool) && GetDataDisplay(row, col).Length == 0;
                int x = center ? rc.Left + (rc.Width - CheckSize) / 2 : inner.Left;
                p.Check = new Rectangle(x, rc.Top + (rc.Height - CheckSize) / 2, CheckSize, CheckSize);
                if (!center)
                {
                    inner.X += CheckSize + style.ImageSpacing;
                    inner.Width -= CheckSize + style.ImageSpacing;
                }
            }
            p.Text = inner;
            return p;
        }

        private bool mHasNodes;
        private bool HasNodes()
        {
            EnsureLayout();
            return mHasNodes;
        }

        // Cells merge with equal neighbours where merging is on, or spill over empty neighbours.
        private CellRange MergedRange(int row, int col)
        {
            CellRange single = new CellRange(this, row, col, row, col);
            bool isFixed = row < Rows.Fixed || col < Cols.Fixed;
            AllowMergingEnum mode = isFixed && mAllowMergingFixed != AllowMergingEnum.None ? mAllowMergingFixed : mAllowMerging;
            if (mode == AllowMergingEnum.None || mode == AllowMergingEnum.FixedOnly && !isFixed)
            {
                return single;
            }
            int rowFirst = row < Rows.Fixed ? 0 : Rows.Fixed, rowLast = row < Rows.Fixed ? Rows.Fixed - 1 : Rows.Count - 1;
            int colFirst = col < Cols.Fixed ? 0 : Cols.Fixed, colLast = col < Cols.Fixed ? Cols.Fixed - 1 : Cols.Count - 1;
            string text = GetDataDisplay(row, col);
            if (mode == AllowMergingEnum.Spill || mode == AllowMergingEnum.Nodes)
            {
                if (mode == AllowMergingEnum.Nodes && !Rows[row].mIsNode)
                {
                    return single;
                }
                int c1 = col;
                if (text.Length == 0)
                {
                    // an empty cell belongs to the text spilling over it from the left
                    while (c1 > colFirst && IsEmptyCell(row, c1 - 1))
                    {
                        c1--;
                    }
                    if (c1 == colFirst || GetDataDisplay(row, c1 - 1).Length == 0)
                    {
                        return single;
                    }
                    c1--;
                }
                int c2 = c1;
                while (c2 < colLast && IsEmptyCell(row, c2 + 1))
                {
                    c2++;
                }
                return new CellRange(this, row, c1, row, c2);
            }
            if (text.Length == 0)
            {
                return single;
            }
            // Every mode other than None, FixedOnly, Spill and Nodes reaches the same test. A cell
            // merges along its row first and then down its column without regard to how
            // neighbouring cells merged. C1FlexGrid's Restrict modes merge only where the
            // adjoining row or column also merges.
            if (Rows[row].AllowMerging)
            {
                int c1 = col, c2 = col;
                while (c1 > colFirst && Cols[c1 - 1].Visible && GetDataDisplay(row, c1 - 1) == text)
                {
                    c1--;
                }
                while (c2 < colLast && Cols[c2 + 1].Visible && GetDataDisplay(row, c2 + 1) == text)
                {
                    c2++;
                }
                if (c1 != c2)
                {
                    return new CellRange(this, row, c1, row, c2);
                }
            }
            if (Cols[col].AllowMerging)
            {
                int r1 = row, r2 = row;
                while (r1 > rowFirst && GetDataDisplay(r1 - 1, col) == text)
                {
                    r1--;
                }
                while (r2 < rowLast && GetDataDisplay(r2 + 1, col) == text)
                {
                    r2++;
                }
                return new CellRange(this, r1, col, r2, col);
            }
            return single;
        }

        private bool IsEmptyCell(int row, int col)
        {
            return GetDataDisplay(row, col).Length == 0 && GetCellImage(row, col) == null && GetCellCheck(row, col) == CheckEnum.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!mRedraw)
            {
                return;
            }
            EnsureLayout();
            Graphics g = e.Graphics;
            Rectangle v = ViewRect;
            using (Brush b = new SolidBrush(BackColor))
            {
                g.FillRectangle(b, ClientRectangle);
            }
            int fw = Math.Min(FixedWidth, v.Width), fh = Math.Min(FixedHeight, v.Height);
            int dxs = v.X - mScrollX, dys = v.Y - mScrollY;
            DrawArea(g, Rows.Fixed, Rows.Count, Cols.Fixed, Cols.Count, dxs, dys, new Rectangle(v.X + fw, v.Y + fh, v.Width - fw, v.Height - fh));
            DrawArea(g, 0, Rows.Fixed, Cols.Fixed, Cols.Count, dxs, v.Y, new Rectangle(v.X + fw, v.Y, v.Width - fw, fh));
            DrawArea(g, Rows.Fixed, Rows.Count, 0, Cols.Fixed, v.X, dys, new Rectangle(v.X, v.Y + fh, fw, v.Height - fh));
            DrawArea(g, 0, Rows.Fixed, 0, Cols.Fixed, v.X, v.Y, new Rectangle(v.X, v.Y, fw, fh));
            g.ResetClip();
            if (Focused && mEditor == null && FocusRect != FocusRectEnum.None && mRow >= Rows.Fixed && mCol >= Cols.Fixed && mRow < Rows.Count && mCol < Cols.Count && mSelectionMode != SelectionModeEnum.ListBox)
            {
                Rectangle rc = GetRangeRect(MergedRange(mRow, mCol));
                rc.Width -= 1;
                rc.Height -= 1;
                g.SetClip(new Rectangle(v.X + fw, v.Y + fh, v.Width - fw, v.Height - fh));
                if (FocusRect == FocusRectEnum.Light)
                {
                    ControlPaint.DrawFocusRectangle(g, rc);
                }
                else
                {
                    using (Pen pen = new Pen(Color.Black, FocusRect == FocusRectEnum.Heavy ? 2 : 1))
                    {
                        g.DrawRectangle(pen, rc);
                    }
                }
                g.ResetClip();
            }
            if (ShowCursor && Cols.Fixed > 0 && mRow >= Rows.Fixed && mRow < Rows.Count)
            {
                Rectangle rc = GetCellRect(mRow, 0);
                if (rc.Top >= v.Y + fh)
                {
                    int cy = rc.Top + rc.Height / 2, cx = rc.Left + rc.Width / 2;
                    g.FillPolygon(Brushes.Black, new[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) });
                }
            }
            if (mBorderStyle == Util.BaseControls.BorderStyleEnum.Flat)
            {
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            else if (mBorderStyle != Util.BaseControls.BorderStyleEnum.None)
            {
                ControlPaint.DrawBorder3D(g, ClientRectangle, mBorderStyle == Util.BaseControls.BorderStyleEnum.Light3D ? Border3DStyle.SunkenOuter : Border3DStyle.Sunken);
            }
            base.OnPaint(e);
        }

        // Draws the cells of the given rows and columns, shifted by dx/dy, inside clip.
        private void DrawArea(Graphics g, int row0, int row1, int col0, int col1, int dx, int dy, Rectangle clip)
        {
            if (clip.Width <= 0 || clip.Height <= 0 || row0 >= row1 || col0 >= col1)
            {
                return;
            }
            g.SetClip(clip);
            var drawn = new HashSet<long>();
            int lastCol = LastVisibleCol();
            for (int r = row0; r < row1; r++)
            {
                int top = mRowTop[r] + dy;
                if (top >= clip.Bottom)
                {
                    break;
                }
                if (mRowTop[r + 1] + dy <= clip.Top || !Rows[r].IsShown)
                {
                    continue;
                }
                for (int c = col0; c < col1; c++)
                {
                    int left = mColLeft[c] + dx;
                    if (left >= clip.Right)
                    {
                        break;
                    }
                    int w = ColWidthDisplay(c);
                    if (left + w <= clip.Left || !Cols[c].Visible)
                    {
                        continue;
                    }
                    CellRange rg = MergedRange(r, c);
                    long key = ((long)rg.TopRow << 32) | (uint)rg.LeftCol;
                    if (!drawn.Add(key))
                    {
                        continue;
                    }
                    int right = mColLeft[rg.RightCol] + dx + ColWidthDisplay(rg.RightCol);
                    Rectangle rc = Rectangle.FromLTRB(mColLeft[rg.LeftCol] + dx, mRowTop[rg.TopRow] + dy, right, mRowTop[rg.BottomRow + 1] + dy);
                    DrawOneCell(g, rg.TopRow, rg.LeftCol, rc);
                }
            }
        }

        private void DrawOneCell(Graphics g, int row, int col, Rectangle rc)
        {
            CellStyle style = ResolveStyle(row, col, true);
            string text = GetDataDisplay(row, col);
            Image image = GetCellImage(row, col) ?? GetData(row, col) as Image;
            if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
            {
                var args = new OwnerDrawCellEventArgs(this, g, row, col, style, rc, text, image);
                OwnerDrawCell(this, args);
                if (args.DrawnByHandler)
                {
                    DrawCellButton(g, row, col, rc, false);
                    return;
                }
            }
            PaintCell(g, row, col, rc, style, text, image, DrawCellFlags.All);
        }

        internal void PaintCell(Graphics g, int row, int col, Rectangle rc, CellStyle style, string text, Image image, DrawCellFlags flags)
        {
            style = style ?? ResolveStyle(row, col, true);
            if ((flags & DrawCellFlags.Background) != 0)
            {
                using (Brush b = new SolidBrush(style.BackColor.IsEmpty ? SystemColors.Window : style.BackColor))
                {
                    g.FillRectangle(b, rc);
                }
            }
            if ((flags & DrawCellFlags.Border) != 0)
            {
                Color lc = style.Border.Color.IsEmpty ? SystemColors.ControlDark : style.Border.Color;
                using (Pen pen = new Pen(lc))
                {
                    if ((style.Border.Direction & BorderDirFlags.Vertical) != 0)
                    {
                        g.DrawLine(pen, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                    }
                    if ((style.Border.Direction & BorderDirFlags.Horizontal) != 0)
                    {
                        g.DrawLine(pen, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
                    }
                }
            }
            if ((flags & DrawCellFlags.Content) == 0)
            {
                return;
            }
            CellParts parts = LayoutCell(row, col, rc, style);
            if (!parts.Symbol.IsEmpty)
            {
                DrawTree(g, row, parts.Symbol);
            }
            CheckEnum check = GetCellCheck(row, col);
            if (check != CheckEnum.None)
            {
                ButtonState state = check == CheckEnum.Checked || check == CheckEnum.TSChecked ? ButtonState.Checked : ButtonState.Normal;
                ControlPaint.DrawCheckBox(g, parts.Check, state | ButtonState.Flat);
            }
            Rectangle tr = parts.Text;
            if (image != null && style.ImageAlign != ImageAlignEnum.Hide)
            {
                Rectangle ir = AlignImage(image, tr, style.ImageAlign);
                g.DrawImage(image, ir);
                if (text.Length > 0 && (style.ImageAlign == ImageAlignEnum.LeftCenter || style.ImageAlign == ImageAlignEnum.LeftTop || style.ImageAlign == ImageAlignEnum.LeftBottom))
                {
                    tr = Rectangle.FromLTRB(ir.Right + style.ImageSpacing, tr.Top, tr.Right, tr.Bottom);
                }
            }
            if (text.Length > 0 && tr.Width > 0)
            {
                using (StringFormat sf = MakeFormat(style, GetData(row, col)))
                using (Brush fb = new SolidBrush(style.ForeColor.IsEmpty ? ForeColor : style.ForeColor))
                {
                    g.DrawString(text, style.Font ?? Font, fb, tr, sf);
                }
            }
            DrawCellButton(g, row, col, rc, ShowButtons == ShowButtonsEnum.Always);
        }

        private void DrawCellButton(Graphics g, int row, int col, Rectangle rc, bool always)
        {
            if (row >= Rows.Fixed && col >= Cols.Fixed && Cols[col].ComboList == "..." && (always || row == mRow && col == mCol))
            {
                Rectangle br = ButtonRect(rc);
                ControlPaint.DrawButton(g, br, ButtonState.Normal);
                // The button always shows the text "..." and CellButtonImage is never drawn. In
                // C1FlexGrid, that property supplies the picture shown on cell buttons.
                TextRenderer.DrawText(g, "...", Font, br, SystemColors.ControlText);
            }
        }

        private static Rectangle ButtonRect(Rectangle rc)
        {
            int w = Math.Min(18, rc.Width);
            return new Rectangle(rc.Right - w - 1, rc.Top, w, rc.Height - 1);
        }

        private static Rectangle AlignImage(Image image, Rectangle r, ImageAlignEnum align)
        {
            Size s = image.Size;
            if (align == ImageAlignEnum.Stretch)
            {
                return r;
            }
            if (align == ImageAlignEnum.Scale || s.Height > r.Height || s.Width > r.Width)
            {
                float k = Math.Min((float)r.Width / Math.Max(1, s.Width), (float)r.Height / Math.Max(1, s.Height));
                k = Math.Min(k, align == ImageAlignEnum.Scale ? k : 1f);
                s = new Size((int)(s.Width * k), (int)(s.Height * k));
            }
            int h = (int)align / 3, v = (int)align % 3;
            if (align > ImageAlignEnum.RightBottom)
            {
                h = 1;
                v = 1;
            }
            int x = h == 0 ? r.Left : h == 1 ? r.Left + (r.Width - s.Width) / 2 : r.Right - s.Width;
            int y = v == 0 ? r.Top : v == 1 ? r.Top + (r.Height - s.Height) / 2 : r.Bottom - s.Height;
            return new Rectangle(x, y, s.Width, s.Height);
        }

        private static StringFormat MakeFormat(CellStyle style, object value)
        {
            StringFormat sf = new StringFormat();
            int a = (int)style.TextAlign;
            int h = a / 3, v = a % 3;
            if (h == 3)
            {
                bool number = value != null && (value is IConvertible) && !(value is string) && !(value is bool) && !(value is DateTime);
                h = number ? 2 : 0;
            }
            sf.Alignment = h == 0 ? StringAlignment.Near : h == 1 ? StringAlignment.Center : StringAlignment.Far;
            sf.LineAlignment = v == 0 ? StringAlignment.Near : v == 1 ? StringAlignment.Center : StringAlignment.Far;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            if (!style.WordWrap)
            {
                sf.FormatFlags |= StringFormatFlags.NoWrap;
            }
            return sf;
        }

        private void DrawTree(Graphics g, int row, Rectangle sym)
        {
            Row r = Rows[row];
            int cx = sym.Left + sym.Width / 2, cy = sym.Top + sym.Height / 2;
            if ((Tree.Style & TreeStyleFlags.Lines) != 0 && r.TreeLevel > 0)
            {
                using (Pen pen = new Pen(Tree.LineColor) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                {
                    int px = cx - Tree.Indent;
                    g.DrawLine(pen, px, sym.Top, px, r.mIsNode ? cy : sym.Bottom);
                    g.DrawLine(pen, px, cy, r.mIsNode ? sym.Left + 2 : sym.Right, cy);
                }
            }
            if (r.mIsNode && (Tree.Style & TreeStyleFlags.Symbols) != 0 && NodeHasChildren(row))
            {
                Rectangle box = new Rectangle(cx - 4, cy - 4, 8, 8);
                g.FillRectangle(Brushes.White, box);
                g.DrawRectangle(Pens.Gray, box);
                g.DrawLine(Pens.Black, box.Left + 2, cy, box.Right - 2, cy);
                if (r.mCollapsed)
                {
                    g.DrawLine(Pens.Black, cx, box.Top + 2, cx, box.Bottom - 2);
                }
            }
        }

        private bool NodeHasChildren(int row)
        {
            Row r = Rows[row];
            return row + 1 < Rows.Count && !(Rows[row + 1].mIsNode && Rows[row + 1].mLevel <= r.mLevel);
        }

        internal List<Node> TopLevelNodes()
        {
            var list = new List<Node>();
            int min = int.MaxValue;
            foreach (Row r in Rows)
            {
                if (r.mIsNode && r.mLevel < min)
                {
                    min = r.mLevel;
                }
            }
            foreach (Row r in Rows)
            {
                if (r.mIsNode && r.mLevel == min)
                {
                    list.Add(r.Node);
                }
            }
            return list;
        }

        #endregion

        #region hit test, selection and sorting

        public HitTestInfo HitTest(int x, int y)
        {
            return HitTest(new Point(x, y));
        }

        public HitTestInfo HitTest(Point pt)
        {
            EnsureLayout();
            Rectangle v = ViewRect;
            if (!v.Contains(pt))
            {
                return new HitTestInfo(-1, -1, HitTestTypeEnum.None);
            }
            int ly = pt.Y - v.Y, lx = pt.X - v.X;
            int row = ly < FixedHeight ? RowAtLogical(ly, 0) : RowAtLogical(ly + mScrollY, Rows.Fixed);
            int col = lx < FixedWidth ? ColAtLogical(lx, 0) : ColAtLogical(lx + mScrollX, Cols.Fixed);
            HitTestTypeEnum type = HitTestTypeEnum.None;
            if (row >= 0 && col >= 0)
            {
                bool fr = row < Rows.Fixed, fc = col < Cols.Fixed;
                // Points on a column border never give a resize hit type; they report the header
                // or cell underneath. C1FlexGrid's HitTest returns ColumnResize there.
                type = fr && fc ? HitTestTypeEnum.TopLeft : fr ? HitTestTypeEnum.ColumnHeader : fc ? HitTestTypeEnum.RowHeader : HitTestTypeEnum.Cell;
                if (type == HitTestTypeEnum.Cell)
                {
                    CellRange rg = MergedRange(row, col);
                    Rectangle rc = GetRangeRect(rg);
                    CellParts parts = LayoutCell(rg.TopRow, rg.LeftCol, rc, ResolveStyle(rg.TopRow, rg.LeftCol, false));
                    if (!parts.Check.IsEmpty && parts.Check.Contains(pt))
                    {
                        type = HitTestTypeEnum.Checkbox;
                    }
                    else if (!parts.Symbol.IsEmpty && parts.Symbol.Contains(pt) && Rows[row].mIsNode)
                    {
                        type = HitTestTypeEnum.OutlineTree;
                    }
                }
            }
            return new HitTestInfo(row, col, type);
        }

        public void Select(int row, int col)
        {
            Select(row, col, row, col, true);
        }

        public void Select(int row, int col, bool show)
        {
            Select(row, col, row, col, show);
        }

        public void Select(int row1, int col1, int row2, int col2)
        {
            Select(row1, col1, row2, col2, true);
        }

        public void Select(int row1, int col1, int row2, int col2, bool show)
        {
            if (mSelectionMode == SelectionModeEnum.ListBox)
            {
                int a = Math.Min(row1, row2), b = Math.Max(row1, row2);
                foreach (Row r in Rows)
                {
                    r.ListSelected = r.Index >= a && r.Index <= b && r.Index >= Rows.Fixed;
                }
            }
            SetSelection(row1, col1, row2, col2, false);
            if (show)
            {
                ShowCell(row2, col2);
            }
        }

        private void SetSelection(int row, int col, int rowSel, int colSel, bool fromUser)
        {
            row = Math.Min(row, Rows.Count - 1);
            rowSel = Math.Min(rowSel, Rows.Count - 1);
            col = Math.Min(col, Cols.Count - 1);
            colSel = Math.Min(colSel, Cols.Count - 1);
            if (row == mRow && col == mCol && rowSel == mRowSel && colSel == mColSel)
            {
                return;
            }
            if (mEditor != null && (row != mEditRow || col != mEditCol))
            {
                FinishEditing();
            }
            bool cursorMoved = row != mRow || col != mCol;
            mRow = row;
            mCol = col;
            mRowSel = rowSel;
            mColSel = colSel;
            Invalidate();
            if (cursorMoved && RowColChange != null)
            {
                RowColChange(this, EventArgs.Empty);
            }
            if (AfterSelChange != null)
            {
                // Handlers get a RangeEventArgs built without arguments, so it carries no old or
                // new range. C1FlexGrid fills in both ranges for AfterSelChange.
                AfterSelChange(this, new RangeEventArgs());
            }
        }

        public void Sort(SortFlags order, int col)
        {
            Sort(order, col, col);
        }

        // Sorts the scrollable rows by the given columns; rows that hold tree nodes keep their place.
        public void Sort(SortFlags order, int col1, int col2)
        {
            int first = Rows.Fixed;
            var rows = Rows.List.GetRange(first, Rows.Count - first);
            Comparison<Row> cmp = (a, b) =>
            {
                for (int c = col1; c <= col2; c++)
                {
                    int res = CompareValues(GetData(a.Index, c), GetData(b.Index, c));
                    if (res != 0)
                    {
                        return (order & SortFlags.Descending) != 0 ? -res : res;
                    }
                }
                return a.Index.CompareTo(b.Index);
            };
            rows.Sort(cmp);
            Rows.List.RemoveRange(first, rows.Count);
            Rows.List.InsertRange(first, rows);
            Rows.Renumber(first);
            foreach (Column c in Cols)
            {
                c.mSort = c.Index >= col1 && c.Index <= col2 ? order : SortFlags.None;
            }
            LayoutChanged();
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            if (a.GetType() == b.GetType() && a is IComparable)
            {
                return ((IComparable)a).CompareTo(b);
            }
            double da, db;
            if (double.TryParse(a.ToString(), out da) && double.TryParse(b.ToString(), out db))
            {
                return da.CompareTo(db);
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        private void SortByUser(int col)
        {
            SortFlags order = Cols[col].Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
            var args = new SortColEventArgs(col, order);
            if (BeforeSort != null)
            {
                BeforeSort(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            Sort(args.Order, col);
            if (AfterSort != null)
            {
                AfterSort(this, args);
            }
        }

        #endregion

        #region mouse and keyboard

        private bool CanEdit(int row, int col)
        {
            return AllowEditing && row >= Rows.Fixed && col >= Cols.Fixed && row < Rows.Count && col < Cols.Count && Rows[row].AllowEditing && Cols[col].AllowEditing;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var before = new BeforeMouseDownEventArgs(e.Button, e.X, e.Y);
            if (BeforeMouseDown != null)
            {
                BeforeMouseDown(this, before);
            }
            if (!before.Cancel && e.Clicks == 1)
            {
                if (!Focused)
                {
                    Focus();
                }
                MouseDownAction(e);
            }
            base.OnMouseDown(e);
        }

        private void MouseDownAction(MouseEventArgs e)
        {
            HitTestInfo ht = HitTest(e.Location);
            if (mEditor != null)
            {
                FinishEditing();
            }
            int resizeCol = ResizeColAt(e.Location);
            if (resizeCol >= 0 && e.Button == MouseButtons.Left)
            {
                mResizeCol = resizeCol;
                mResizeStartX = e.X - Cols[resizeCol].Width;
                return;
            }
            if (ht.Row < 0 || ht.Column < 0)
            {
                return;
            }
            if (ht.Type == HitTestTypeEnum.OutlineTree)
            {
                Node n = Rows[ht.Row].Node;
                n.Collapsed = !n.Collapsed;
                return;
            }
            if (ht.Type == HitTestTypeEnum.ColumnHeader)
            {
                if (AllowSorting != AllowSortingEnum.None && e.Button == MouseButtons.Left && ht.Row == Rows.Fixed - 1)
                {
                    SortByUser(ht.Column);
                }
                return;
            }
            if (ht.Type == HitTestTypeEnum.TopLeft)
            {
                return;
            }
            int col = ht.Column < Cols.Fixed ? Math.Max(Cols.Fixed, Math.Min(mCol, Cols.Count - 1)) : ht.Column;
            bool shift = (ModifierKeys & Keys.Shift) != 0, ctrl = (ModifierKeys & Keys.Control) != 0;
            if (mSelectionMode == SelectionModeEnum.ListBox)
            {
                if (shift && mRow >= Rows.Fixed)
                {
                    int a = Math.Min(mRow, ht.Row), b = Math.Max(mRow, ht.Row);
                    foreach (Row r in Rows)
                    {
                        r.ListSelected = r.Index >= a && r.Index <= b && r.Index >= Rows.Fixed;
                    }
                }
                else if (ctrl)
                {
                    Rows[ht.Row].ListSelected = !Rows[ht.Row].ListSelected;
                }
                else if (e.Button == MouseButtons.Left || !Rows[ht.Row].ListSelected)
                {
                    foreach (Row r in Rows)
                    {
                        r.ListSelected = r.Index == ht.Row;
                    }
                }
                SetSelection(ht.Row, col, ht.Row, col, true);
                Invalidate();
            }
            else if (shift && (mSelectionMode == SelectionModeEnum.Default || mSelectionMode == SelectionModeEnum.CellRange || mSelectionMode == SelectionModeEnum.RowRange || mSelectionMode == SelectionModeEnum.ColumnRange))
            {
                SetSelection(mRow, mCol, ht.Row, col, true);
            }
            else
            {
                SetSelection(ht.Row, col, ht.Row, col, true);
                mMouseSelecting = e.Button == MouseButtons.Left;
            }
            if (ht.Type == HitTestTypeEnum.Checkbox && e.Button == MouseButtons.Left && CanEdit(ht.Row, ht.Column))
            {
                ToggleCheck(ht.Row, ht.Column);
            }
            else if (e.Button == MouseButtons.Left && ht.Row >= Rows.Fixed && ht.Column >= Cols.Fixed && Cols[ht.Column].ComboList == "..." && ButtonRect(GetCellRect(ht.Row, ht.Column)).Contains(e.Location) && CellButtonClick != null)
            {
                CellButtonClick(this, new RowColEventArgs(ht.Row, ht.Column));
            }
        }

        private int ResizeColAt(Point pt)
        {
            // Only column borders in the fixed rows can be dragged, so AllowResizingEnum.Rows
            // never resizes anything. C1FlexGrid lets the user drag row borders in the fixed
            // columns as well.
            if (AllowResizing == AllowResizingEnum.None || AllowResizing == AllowResizingEnum.Rows || Rows.Fixed == 0)
            {
                return -1;
            }
            HitTestInfo ht = HitTest(pt);
            if (ht.Row < 0 || ht.Row >= Rows.Fixed)
            {
                return -1;
            }
            for (int c = 0; c < Cols.Count; c++)
            {
                if (Cols[c].Visible)
                {
                    Rectangle rc = GetCellRect(0, c);
                    if (Math.Abs(pt.X - rc.Right) <= 2)
                    {
                        return c;
                    }
                }
            }
            return -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (mResizeCol >= 0)
            {
                Cols[mResizeCol].Width = Math.Max(4, e.X - mResizeStartX);
            }
            else if (mMouseSelecting && e.Button == MouseButtons.Left && (mSelectionMode == SelectionModeEnum.Default || mSelectionMode == SelectionModeEnum.CellRange || mSelectionMode == SelectionModeEnum.RowRange))
            {
                HitTestInfo ht = HitTest(e.Location);
                if (ht.Row >= Rows.Fixed && ht.Column >= Cols.Fixed)
                {
                    SetSelection(mRow, mCol, ht.Row, ht.Column, true);
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                Cursor = ResizeColAt(e.Location) >= 0 ? Cursors.VSplit : Cursors.Default;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mResizeCol = -1;
            mMouseSelecting = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ScrollTo(mScrollX, mScrollY - e.Delta / 120 * 3 * Rows.DefaultSize);
            base.OnMouseWheel(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            Point pt = PointToClient(MousePosition);
            var before = new BeforeMouseDownEventArgs(MouseButtons.Left, pt.X, pt.Y);
            if (BeforeDoubleClick != null)
            {
                BeforeDoubleClick(this, before);
            }
            if (!before.Cancel && mEditor == null)
            {
                HitTestInfo ht = HitTest(pt);
                if (ht.Type == HitTestTypeEnum.Cell && CanEdit(ht.Row, ht.Column) && GetCellCheck(ht.Row, ht.Column) == CheckEnum.None)
                {
                    StartEditing(ht.Row, ht.Column);
                }
            }
            base.OnDoubleClick(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                    return true;
                case Keys.Enter:
                    return KeyActionEnter != KeyActionEnum.None;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || mEditor != null || Rows.Count <= Rows.Fixed)
            {
                return;
            }
            int row = mRow, col = mCol;
            int page = Math.Max(1, (ViewRect.Height - FixedHeight) / Math.Max(1, Rows.DefaultSize));
            switch (e.KeyCode)
            {
                case Keys.Up: row = NextShownRow(row, -1); break;
                case Keys.Down: row = NextShownRow(row, 1); break;
                case Keys.PageUp: for (int i = 0; i < page; i++) { row = NextShownRow(row, -1); } break;
                case Keys.PageDown: for (int i = 0; i < page; i++) { row = NextShownRow(row, 1); } break;
                case Keys.Left: col = Math.Max(Cols.Fixed, col - 1); break;
                case Keys.Right: col = Math.Min(Cols.Count - 1, col + 1); break;
                case Keys.Home: if (e.Control) { row = NextShownRow(Rows.Fixed - 1, 1); } else { col = Cols.Fixed; } break;
                case Keys.End: if (e.Control) { row = NextShownRow(Rows.Count, -1); } else { col = Cols.Count - 1; } break;
                case Keys.Enter:
                    if (KeyActionEnter == KeyActionEnum.MoveDown)
                    {
                        row = NextShownRow(row, 1);
                    }
                    else if (KeyActionEnter == KeyActionEnum.MoveAcross)
                    {
                        col = Math.Min(Cols.Count - 1, col + 1);
                    }
                    break;
                case Keys.F2:
                    if (CanEdit(mRow, mCol))
                    {
                        StartEditing(mRow, mCol);
                    }
                    return;
                case Keys.Space:
                    if (CanEdit(mRow, mCol) && GetCellCheck(mRow, mCol) != CheckEnum.None)
                    {
                        ToggleCheck(mRow, mCol);
                        e.Handled = true;
                    }
                    return;
                case Keys.C:
                case Keys.Insert:
                    if (e.Control && AutoClipboard)
                    {
                        Clipboard.SetText(GetClip(Selection));
                        e.Handled = true;
                    }
                    return;
                case Keys.V:
                    if (e.Control && AutoClipboard && AllowEditing && Clipboard.ContainsText())
                    {
                        SetClip(Selection, Clipboard.GetText());
                        e.Handled = true;
                    }
                    return;
                // With AutoClipboard on, only Ctrl+C, Ctrl+Insert and Ctrl+V are handled; Ctrl+X
                // and Delete do nothing here. C1FlexGrid also cuts and clears the selection with
                // those keys.
                default:
                    return;
            }
            e.Handled = true;
            if (row < Rows.Fixed || col < Cols.Fixed)
            {
                return;
            }
            if (mSelectionMode == SelectionModeEnum.ListBox && row != mRow)
            {
                foreach (Row r in Rows)
                {
                    r.ListSelected = r.Index == row;
                }
            }
            bool extend = e.Shift && (mSelectionMode == SelectionModeEnum.Default || mSelectionMode == SelectionModeEnum.CellRange || mSelectionMode == SelectionModeEnum.RowRange);
            if (extend)
            {
                int rs = e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ? NextShownRow(mRowSel, e.KeyCode == Keys.Up ? -1 : 1) : mRowSel;
                SetSelection(mRow, mCol, Math.Max(Rows.Fixed, rs), col, true);
                ShowCell(mRowSel, mColSel);
            }
            else
            {
                SetSelection(row, col, row, col, true);
                ShowCell(row, col);
            }
        }

        private int NextShownRow(int row, int step)
        {
            int r = row + step;
            while (r >= Rows.Fixed && r < Rows.Count && !Rows[r].IsShown)
            {
                r += step;
            }
            return r >= Rows.Fixed && r < Rows.Count ? r : Math.Max(Rows.Fixed, Math.Min(row, Rows.Count - 1));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar))
            {
                return;
            }
            // a key that a KeyDown handler answered by opening the editor replaces the cell's text
            TextBox box = mEditor as TextBox;
            if (box != null)
            {
                box.Text = e.KeyChar.ToString();
                box.SelectionStart = box.Text.Length;
                e.Handled = true;
                return;
            }
            if (mEditor == null && e.KeyChar != ' ' && CanEdit(mRow, mCol) && GetCellCheck(mRow, mCol) == CheckEnum.None)
            {
                if (StartEditing(mRow, mCol) && mEditor is TextBox)
                {
                    box = (TextBox)mEditor;
                    box.Text = e.KeyChar.ToString();
                    box.SelectionStart = box.Text.Length;
                }
                e.Handled = true;
                return;
            }
            if (mEditor == null && AutoSearch != AutoSearchEnum.None && mCol >= 0)
            {
                if ((DateTime.Now - mSearchTime).TotalSeconds > 1)
                {
                    mSearchText = string.Empty;
                }
                mSearchTime = DateTime.Now;
                mSearchText += e.KeyChar;
                int start = AutoSearch == AutoSearchEnum.FromTop ? Rows.Fixed : Math.Max(Rows.Fixed, mRow);
                for (int r = start; r < Rows.Count; r++)
                {
                    if (Rows[r].IsShown && GetDataDisplay(r, mCol).StartsWith(mSearchText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        Select(r, mCol);
                        break;
                    }
                }
                e.Handled = true;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        internal string GetClip(CellRange rg)
        {
            var sb = new StringBuilder();
            for (int r = rg.TopRow; r <= rg.BottomRow; r++)
            {
                if (mSelectionMode == SelectionModeEnum.ListBox && !Rows[r].ListSelected)
                {
                    continue;
                }
                for (int c = rg.LeftCol; c <= rg.RightCol; c++)
                {
                    sb.Append(GetDataDisplay(r, c));
                    sb.Append(c < rg.RightCol ? "\t" : "\r\n");
                }
            }
            return sb.ToString();
        }

        internal void SetClip(CellRange rg, string text)
        {
            string[] lines = text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            for (int i = 0; i < lines.Length && rg.TopRow + i < Rows.Count; i++)
            {
                string[] cells = lines[i].Split('\t');
                for (int j = 0; j < cells.Length && rg.LeftCol + j < Cols.Count; j++)
                {
                    if (CanEdit(rg.TopRow + i, rg.LeftCol + j))
                    {
                        SetData(rg.TopRow + i, rg.LeftCol + j, cells[j]);
                    }
                }
            }
        }

        #endregion

        #region editing

        private void ToggleCheck(int row, int col)
        {
            var args = new RowColEventArgs(row, col);
            if (BeforeEdit != null)
            {
                BeforeEdit(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            CheckEnum now = GetCellCheck(row, col);
            SetCellCheck(row, col, now == CheckEnum.Checked || now == CheckEnum.TSChecked ? CheckEnum.Unchecked : CheckEnum.Checked);
            if (AfterEdit != null)
            {
                AfterEdit(this, new RowColEventArgs(row, col));
            }
            if (CellChecked != null)
            {
                CellChecked(this, new RowColEventArgs(row, col));
            }
        }

        public bool StartEditing()
        {
            return StartEditing(mRow, mCol);
        }

        // Opens the cell's editor: a check box toggles, a combo list gives a combo box, "..." none (a click on its button raises CellButtonClick), anything else a text box.
        public bool StartEditing(int row, int col)
        {
            if (row < Rows.Fixed || col < Cols.Fixed || row >= Rows.Count || col >= Cols.Count)
            {
                return false;
            }
            FinishEditing();
            var args = new RowColEventArgs(row, col);
            if (BeforeEdit != null)
            {
                BeforeEdit(this, args);
            }
            if (args.Cancel)
            {
                return false;
            }
            if (row != mRow || col != mCol)
            {
                SetSelection(row, col, row, col, true);
            }
            if (GetCellCheck(row, col) != CheckEnum.None)
            {
                CheckEnum now = GetCellCheck(row, col);
                SetCellCheck(row, col, now == CheckEnum.Checked ? CheckEnum.Unchecked : CheckEnum.Checked);
                if (AfterEdit != null)
                {
                    AfterEdit(this, new RowColEventArgs(row, col));
                }
                return true;
            }
            string list = Cols[col].ComboList;
            CellStyle style = ResolveStyle(row, col, false);
            object value = GetData(row, col);
            string text = value == null ? string.Empty : (value is IFormattable && !string.IsNullOrEmpty(Cols[col].Format) ? GetDataDisplay(row, col) : value.ToString());
            if (list == "...")
            {
                return true;
            }
            Control editor;
            if (!string.IsNullOrEmpty(list))
            {
                bool editable = list.StartsWith("|");
                ComboBox combo = new EditorComboBox { DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
                foreach (string item in list.TrimStart('|').Split('|'))
                {
                    if (item != "...")
                    {
                        combo.Items.Add(item);
                    }
                }
                int idx = combo.Items.IndexOf(text);
                if (idx >= 0)
                {
                    combo.SelectedIndex = idx;
                }
                else if (editable)
                {
                    combo.Text = text;
                }
                combo.SelectionChangeCommitted += delegate { if (!editable) { BeginInvoke(new MethodInvoker(() => FinishEditing())); } };
                editor = combo;
            }
            else
            {
                // Every column without a combo list gets a plain text box, including DateTime
                // columns. C1FlexGrid edits DateTime columns with a drop-down calendar.
                TextBox box = new EditorTextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Text = text, Multiline = style.WordWrap, AutoSize = false };
                int a = (int)style.TextAlign / 3;
                box.TextAlign = a == 1 ? HorizontalAlignment.Center : a == 2 ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                editor = box;
            }
            editor.Font = style.Font ?? Font;
            editor.KeyDown += EditorKeyDown;
            editor.Leave += delegate { if (mEditor == editor) { FinishEditing(); } };
            mEditor = editor;
            mEditRow = row;
            mEditCol = col;
            ShowCell(row, col);
            PlaceEditor();
            Controls.Add(editor);
            editor.Focus();
            if (editor is TextBox)
            {
                ((TextBox)editor).SelectAll();
            }
            if (StartEdit != null)
            {
                StartEdit(this, args);
            }
            return true;
        }

        // The editors keep Enter, Escape and Tab for themselves, so that a dialog's accept or cancel button does not take them.
        private class EditorTextBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                Keys k = keyData & Keys.KeyCode;
                return k == Keys.Enter || k == Keys.Escape || k == Keys.Tab || base.IsInputKey(keyData);
            }
        }

        private class EditorComboBox : ComboBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                Keys k = keyData & Keys.KeyCode;
                return k == Keys.Enter || k == Keys.Escape || k == Keys.Tab || base.IsInputKey(keyData);
            }
        }

        private void PlaceEditor()
        {
            if (mEditor == null)
            {
                return;
            }
            Rectangle rc = GetRangeRect(MergedRange(mEditRow, mEditCol));
            if (mEditRow < Rows.Count && mEditCol < Cols.Count && Rows[mEditRow].IsShown)
            {
                CellParts parts = LayoutCell(mEditRow, mEditCol, rc, ResolveStyle(mEditRow, mEditCol, false));
                int left = Math.Max(rc.Left, parts.Text.Left - 1);
                rc = Rectangle.FromLTRB(left, rc.Top, rc.Right - 1, rc.Bottom - 1);
            }
            if (mEditor is TextBox)
            {
                rc.Inflate(-1, -1);
            }
            mEditor.Bounds = rc;
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    FinishEditing(true);
                    e.Handled = e.SuppressKeyPress = true;
                    break;
                case Keys.Enter:
                case Keys.Tab:
                    FinishEditing();
                    e.Handled = e.SuppressKeyPress = true;
                    break;
                case Keys.Up:
                case Keys.Down:
                    if (combo == null || !combo.DroppedDown && e.Alt == false && combo.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        int row = mEditRow;
                        FinishEditing();
                        Select(NextShownRow(row, e.KeyCode == Keys.Up ? -1 : 1), mCol);
                        e.Handled = true;
                    }
                    break;
            }
        }

        public void FinishEditing()
        {
            FinishEditing(false);
        }

        // Writes the editor's text to the cell (unless cancelled) and closes the editor; LeaveEdit comes while the editor is still there.
        public void FinishEditing(bool cancel)
        {
            Control editor = mEditor;
            if (editor == null)
            {
                return;
            }
            int row = mEditRow, col = mEditCol;
            var args = new RowColEventArgs(row, col);
            if (!cancel && row < Rows.Count && col < Cols.Count)
            {
                string text = editor.Text;
                object old = GetData(row, col);
                string oldText = old == null ? string.Empty : (old is IFormattable && !string.IsNullOrEmpty(Cols[col].Format) ? GetDataDisplay(row, col) : old.ToString());
                if (text != oldText)
                {
                    // The text goes straight to SetData without any ValidateEdit event first, so
                    // no handler can refuse it. C1FlexGrid raises ValidateEdit before committing
                    // an edit. If SetData cannot convert the text, the cell keeps its old value.
                    SetData(row, col, text);
                }
            }
            if (LeaveEdit != null)
            {
                LeaveEdit(this, args);
            }
            mEditor = null;
            bool hadFocus = editor.ContainsFocus;
            Controls.Remove(editor);
            editor.Dispose();
            if (hadFocus)
            {
                Focus();
            }
            Invalidate();
            if (!cancel && AfterEdit != null)
            {
                AfterEdit(this, args);
            }
        }

        #endregion

        #region column info

        // Reads "count,fixed,0,0,0,defaultWidth,Columns:index{Key:Value;Style:\"...\";}\t..." as the designer writes it.
        private void ParseColumnInfo(string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                return;
            }
            int at = info.IndexOf("Columns:", StringComparison.Ordinal);
            string[] head = (at < 0 ? info : info.Substring(0, at)).Split(',');
            int n;
            if (head.Length > 0 && int.TryParse(head[0], out n))
            {
                Cols.Count = n;
            }
            if (head.Length > 1 && int.TryParse(head[1], out n))
            {
                Cols.Fixed = n;
            }
            if (head.Length > 5 && int.TryParse(head[5], out n))
            {
                Cols.DefaultSize = n;
            }
            if (at < 0)
            {
                return;
            }
            string body = info.Substring(at + "Columns:".Length);
            int pos = 0;
            while (pos < body.Length)
            {
                int open = body.IndexOf('{', pos);
                if (open < 0)
                {
                    break;
                }
                int index;
                if (!int.TryParse(body.Substring(pos, open - pos).Trim('\t', ' ', '\r', '\n'), out index))
                {
                    break;
                }
                int i = open + 1;
                var props = new List<KeyValuePair<string, string>>();
                while (i < body.Length && body[i] != '}')
                {
                    int colon = body.IndexOf(':', i);
                    if (colon < 0)
                    {
                        break;
                    }
                    string key = body.Substring(i, colon - i);
                    string value;
                    if (colon + 1 < body.Length && body[colon + 1] == '"')
                    {
                        int q = body.IndexOf('"', colon + 2);
                        value = body.Substring(colon + 2, q - colon - 2);
                        i = q + 1;
                    }
                    else
                    {
                        int semi = body.IndexOf(';', colon);
                        value = body.Substring(colon + 1, semi - colon - 1);
                        i = semi;
                    }
                    if (i < body.Length && body[i] == ';')
                    {
                        i++;
                    }
                    props.Add(new KeyValuePair<string, string>(key, value));
                }
                pos = i + 1;
                if (index < 0 || index >= Cols.Count)
                {
                    continue;
                }
                Column col = Cols[index];
                foreach (KeyValuePair<string, string> kv in props)
                {
                    try
                    {
                        if (kv.Key == "Style")
                        {
                            col.Style.ParseString(kv.Value);
                        }
                        else if (kv.Key == "StyleFixed")
                        {
                            col.StyleFixed.ParseString(kv.Value);
                        }
                        else if (kv.Key == "DataType")
                        {
                            col.DataType = Type.GetType(kv.Value);
                        }
                        else
                        {
                            PropertyInfo pi = typeof(Column).GetProperty(kv.Key);
                            if (pi != null && pi.CanWrite)
                            {
                                pi.SetValue(col, TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(kv.Value), null);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // a setting this stand-in cannot read keeps its default
                    }
                }
            }
        }

        #endregion
    }
}
