/*
 * Wraps a C1FlexGrid in a box with a panel above it: dropping a column header there groups the
 * rows by that column, and an optional fixed row filters them. The constructor builds the grid and
 * then the panel, and wires mouse and sort events on both. Header drags, chip drags inside the
 * panel and the Groups setter all edit the ordered list mGroups, and ApplyGroups then rebuilds the
 * grouping from scratch: it strips old group rows and the tree column, stably sorts the data rows
 * by the group values, and inserts a tree column plus counted group rows. Text typed into the
 * filter row goes into mFilters; ApplyFilter sets it as a RowFilter on a bound DataView, or hides
 * rows of an unbound grid, and then groups again. Grouping edits raise OnGroupingChanged and
 * filter edits raise OnFiltered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace C1FlexGroup
{
    /// <summary>
    /// Group box that always hosts one C1FlexGrid filling its client area below the group panel
    /// (ShowGroups); the grid is built in the constructor, so Grid is never null after construction.
    /// </summary>
    public class C1FlexGroup : System.Windows.Forms.GroupBox, ISupportInitialize
    {
        public enum enumGroupType
        {
            GroupWithFlexGridUseLocalizer,
            GroupWithFlexGrid
        }

        protected enumGroupType mGroupType = enumGroupType.GroupWithFlexGrid;
        public enumGroupType GroupType
        {
            get { return mGroupType; }
            set
            {
                this.SuspendLayout();
                mGroupType = value;
                switch (mGroupType)
                {
                    case enumGroupType.GroupWithFlexGridUseLocalizer:
                        {
                            break;
                        }
                    case enumGroupType.GroupWithFlexGrid:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Set by CreateGrid, which the constructor calls before CreateGroupPanel subscribes to
        /// this grid's events.
        /// </summary>
        protected C1FlexGrid mGrid;
        public C1FlexGrid Grid { get { return mGrid; } }


        /// <summary>
        /// The order matters: CreateGroupPanel hooks mGrid events and relies on the grid already
        /// being in place for docking.
        /// </summary>
        public C1FlexGroup()
        {
            this.CreateGrid();
            this.CreateGroupPanel();
        }

        protected void CreateGrid()
        {
            C1.Win.C1FlexGrid.CellStyle cellStyle1 = new C1.Win.C1FlexGrid.CellStyle();

            this.mGrid = new C1.Win.C1FlexGrid.C1FlexGrid(this);

            this.mGrid.Location = new System.Drawing.Point(10, 26);
            // With Fill docking, the grid takes whatever is left of DisplayRectangle after the
            // top-docked group panel, so the Location set above has no lasting effect.
            this.mGrid.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            this.mGrid.ForeColor = System.Drawing.Color.Black;
            // Each new column starts 135 pixels wide.
            this.mGrid.Cols.DefaultSize = 135;
            cellStyle1.Border.Direction = C1.Win.C1FlexGrid.BorderDirFlags.None;
            cellStyle1.ForeColor = System.Drawing.Color.Black;
            this.mGrid.Styles.Add("Normal").Border.Direction = C1.Win.C1FlexGrid.BorderDirFlags.None;
            this.mGrid.Styles.Add("Normal").ForeColor = System.Drawing.Color.Black;
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
        }

        #region - Group panel, grouping and filter row -

        /// <summary>
        /// Name of the leading column that holds the group tree while the grid is grouped.
        /// </summary>
        private const string defGroupColumnName = "C1FlexGroup.GroupColumn";
        /// <summary>
        /// Bold style for group rows; ApplyGroups creates it on first use and reuses it afterwards.
        /// </summary>
        private const string defGroupNodeStyleName = "C1FlexGroup.GroupNode";
        /// <summary>
        /// Chips are 21 high in a 35 high panel, so their top is (35 - 21) / 2 = 7.
        /// </summary>
        private const int defGroupPanelHeight = 35;
        private const int defChipHeight = 21;
        /// <summary>
        /// Gap before the first chip, after the image and between chips.
        /// </summary>
        private const int defChipSpace = 8;

        public delegate void OnGroupingChangedEventHandler(object sender, EventArgs e);
        public delegate void OnFilteredEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised after the grid was grouped anew (Groups set, or a column dragged into or out of
        /// the group panel).
        /// </summary>
        public event OnGroupingChangedEventHandler OnGroupingChanged;

        /// <summary>
        /// Raised after a filter typed into the filter row changed the rows shown.
        /// </summary>
        public event OnFilteredEventHandler OnFiltered;

        /// <summary>
        /// Panel above the grid: the grouped columns, or GroupMessage while there are none.
        /// </summary>
        private class GroupPanel : Panel
        {
            public GroupPanel()
            {
                // Double buffering avoids flicker while chips are redrawn; ResizeRedraw repaints
                // the whole panel on resize, because the ellipsis of the message depends on the
                // width.
                this.DoubleBuffered = true;
                this.ResizeRedraw = true;
            }
        }

        private GroupPanel mGroupPanel;
        private BorderStyle mBorderStyle = BorderStyle.None;
        private bool mShowGroups = true;
        private bool mFilterRow = false;
        /// <summary>
        /// Drawn only while mGroups is empty.
        /// </summary>
        private string mGroupMessage = "Drag a column header here to group by that column";
        private Image mImage = null;
        // column names, outermost group first
        private readonly List<string> mGroups = new List<string>();
        // filter text by column name
        private readonly Dictionary<string, string> mFilters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Tree column that was in effect before grouping; RemoveGrouping restores it only while
        /// mTreeColumnSet is true, so removing twice never overwrites it with the group column.
        /// </summary>
        private bool mTreeColumnSet = false;
        private int mSavedTreeColumn = -1;
        /// <summary>
        /// True while ApplyGroups runs; a nested call returns at once.
        /// </summary>
        private bool mGrouping = false;
        /// <summary>
        /// Created on the first filter edit. mFilterEditCol is -1 whenever no edit is open.
        /// </summary>
        private TextBox mFilterEditor;
        private int mFilterEditCol = -1;
        // header column dragged from the grid, group dragged inside the group panel
        private int mDragCol = -1;
        private int mDragGroup = -1;
        /// <summary>
        /// Shared by both drags; it is in the coordinates of whichever control received the press.
        /// </summary>
        private Point mDragStart;

        /// <summary>
        /// Border drawn around the box (instead of a group box frame)
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                // DisplayRectangle depends on the border width, so the layout is redone and the
                // new border repainted.
                mBorderStyle = value;
                this.PerformLayout();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Shows or hides the group panel above the grid; the grouping itself stays.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowGroups
        {
            get { return mShowGroups; }
            set
            {
                mShowGroups = value;
                if (mGroupPanel != null)
                    mGroupPanel.Visible = value;
                // Relayout so the grid takes over or gives back the panel's height.
                this.PerformLayout();
            }
        }

        /// <summary>
        /// The last fixed row of the grid is a filter row: a text typed into one of its cells
        /// shows only the rows whose value in that column contains the text.
        /// </summary>
        [DefaultValue(false)]
        public bool FilterRow
        {
            get { return mFilterRow; }
            set
            {
                mFilterRow = value;
                // Raises Fixed to 2, so row 0 stays the header and row 1 becomes the filter row;
                // turning the option off never lowers Fixed again.
                if (value && mGrid.Rows.Fixed < 2)
                    mGrid.Rows.Fixed = 2;
                // Fills the filter cells from mFilters; it does nothing while the option is off.
                ShowFilterTexts();
            }
        }

        /// <summary>
        /// Text shown in the group panel while no column is grouped
        /// </summary>
        public string GroupMessage
        {
            get { return mGroupMessage; }
            set
            {
                mGroupMessage = value;
                // The message is drawn only in the panel's Paint handler, so a repaint is enough.
                if (mGroupPanel != null)
                    mGroupPanel.Invalidate();
            }
        }

        /// <summary>
        /// Image at the left of the group panel
        /// </summary>
        public Image Image
        {
            get { return mImage; }
            set
            {
                mImage = value;
                if (mGroupPanel != null)
                    mGroupPanel.Invalidate();
            }
        }

        /// <summary>
        /// The grouped columns as a comma separated list of column names, outermost first, e.g.
        /// "TransmitterName,ItemTitle". Names of columns the grid does not have are dropped.
        /// An empty string ungroups the grid. Setting it groups the rows anew.
        /// </summary>
        [DefaultValue("")]
        public string Groups
        {
            // For example, mGroups ["City","Country"] gives "City,Country"; an empty list gives
            // "".
            get { return string.Join(",", mGroups.ToArray()); }
            set
            {
                mGroups.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    // Each part is trimmed, unknown names fail IsDataColumn because IndexOf
                    // returns -1, and repeats are skipped. For example, "City, Country,City,Foo"
                    // without a Foo column becomes City, then Country.
                    foreach (string part in value.Split(','))
                    {
                        string name = part.Trim();
                        if (IsDataColumn(mGrid.Cols.IndexOf(name)) && !mGroups.Contains(name))
                            mGroups.Add(name);
                    }
                }
                // Grouping and the event run even when the list did not change.
                ApplyGroups();
                RaiseGroupingChanged();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                // inside the border only: the box has no group box frame or caption
                int b = BorderWidth;
                Rectangle r = this.ClientRectangle;
                // For example, a 200 by 100 client area with a Fixed3D border gives (2, 2, 196,
                // 96), and docked children are laid out inside it.
                return new Rectangle(r.X + b, r.Y + b, Math.Max(0, r.Width - 2 * b), Math.Max(0, r.Height - 2 * b));
            }
        }

        private int BorderWidth
        {
            get
            {
                switch (mBorderStyle)
                {
                    case BorderStyle.Fixed3D: return 2;
                    case BorderStyle.FixedSingle: return 1;
                    default: return 0;
                }
            }
        }

        public void BeginInit()
        {
            // Suspends layout while designer code sets properties; EndInit resumes it and performs
            // the pending layout.
            this.SuspendLayout();
        }

        public void EndInit()
        {
            this.ResumeLayout(true);
        }

        /// <summary>
        /// base.OnPaint is not called, so the GroupBox frame and caption are never painted; with
        /// BorderStyle.None nothing is drawn here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            switch (mBorderStyle)
            {
                case BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Sunken);
                    break;
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
                    break;
            }
        }

        /// <summary>
        /// A grid docked at the bottom takes the height below the group panel.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (mGrid != null && mGroupPanel != null && mGrid.Dock == DockStyle.Bottom)
            {
                // Acts only when the grid is docked at the bottom. For example, a display height
                // of 200 with the 35 high panel shown gives a grid 165 high; with the panel hidden
                // the grid gets all 200. A non-positive height is ignored.
                int height = this.DisplayRectangle.Height - (mShowGroups ? mGroupPanel.Height : 0);
                if (height > 0 && mGrid.Height != height)
                    mGrid.Height = height;
            }
            base.OnLayout(levent);
        }

        private void CreateGroupPanel()
        {
            mGroupPanel = new GroupPanel();
            mGroupPanel.Dock = DockStyle.Top;
            mGroupPanel.Height = defGroupPanelHeight;
            mGroupPanel.Visible = mShowGroups;
            // Paint draws the image and then either the message or the chips; MouseDown and
            // MouseUp together implement moving a chip or dragging it out.
            mGroupPanel.Paint += new PaintEventHandler(GroupPanel_Paint);
            mGroupPanel.MouseDown += new MouseEventHandler(GroupPanel_MouseDown);
            mGroupPanel.MouseUp += new MouseEventHandler(GroupPanel_MouseUp);
            // added after the grid, so it is docked first
            this.Controls.Add(mGroupPanel);

            // BeforeMouseDown is used because it can cancel the grid's own handling of a click on
            // the filter row.
            mGrid.BeforeMouseDown += new BeforeMouseDownEventHandler(Grid_BeforeMouseDown);
            mGrid.MouseMove += new MouseEventHandler(Grid_MouseMove);
            mGrid.MouseUp += new MouseEventHandler(Grid_MouseUp);
            // Sorting reorders rows under existing group rows, so the handler groups again.
            mGrid.AfterSort += new SortColEventHandler(Grid_AfterSort);
        }

        #region - Group panel -

        private string GetColumnCaption(string name)
        {
            // Falls back to the name when the column is missing or has no caption.
            Column col = mGrid.Cols[name];
            if (col != null && !string.IsNullOrEmpty(col.Caption))
                return col.Caption;
            return name;
        }

        /// <summary>
        /// Bounds of the group chips in the panel, in the order of mGroups
        /// </summary>
        private List<Rectangle> GetChipBounds()
        {
            List<Rectangle> chips = new List<Rectangle>();
            // For example, with a 16 pixel image and a caption 50 pixels wide, x = 8 + 16 + 8 =
            // 32, the chip is (32, 7, 62, 21), and the next chip starts at 94 + 8 = 102.
            int x = defChipSpace;
            if (mImage != null)
                x += mImage.Width + defChipSpace;
            int y = (mGroupPanel.Height - defChipHeight) / 2;
            foreach (string name in mGroups)
            {
                Size size = TextRenderer.MeasureText(GetColumnCaption(name), mGroupPanel.Font);
                // 12 pixels of horizontal padding around the caption.
                Rectangle chip = new Rectangle(x, y, size.Width + 12, defChipHeight);
                chips.Add(chip);
                x = chip.Right + defChipSpace;
            }
            return chips;
        }

        /// <summary>
        /// Position among the groups for a drop at x
        /// </summary>
        private int GetGroupInsertIndex(int x)
        {
            // Counts chips whose middle lies left of x. For example, with chip middles at 63 and
            // 150, a drop at x = 100 gives index 1, between the two chips.
            int index = 0;
            foreach (Rectangle chip in GetChipBounds())
                if (chip.Left + chip.Width / 2 < x)
                    index++;
            return index;
        }

        private void GroupPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int x = defChipSpace;
            if (mImage != null)
            {
                // The image keeps its own size and is centred vertically.
                g.DrawImage(mImage, x, (mGroupPanel.Height - mImage.Height) / 2, mImage.Width, mImage.Height);
                x += mImage.Width + defChipSpace;
            }
            if (mGroups.Count == 0)
            {
                // Math.Max keeps the text rectangle at least 1 wide when the panel is narrower
                // than the image area.
                Rectangle text = new Rectangle(x, 0, Math.Max(1, mGroupPanel.Width - x), mGroupPanel.Height);
                TextRenderer.DrawText(g, mGroupMessage, mGroupPanel.Font, text, this.ForeColor,
                                      TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                return;
            }
            List<Rectangle> chips = GetChipBounds();
            for (int i = 0; i < chips.Count; i++)
            {
                Rectangle chip = chips[i];
                g.FillRectangle(SystemBrushes.Control, chip);
                ControlPaint.DrawBorder3D(g, chip, Border3DStyle.RaisedInner);
                TextRenderer.DrawText(g, GetColumnCaption(mGroups[i]), mGroupPanel.Font, chip, SystemColors.ControlText,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                // A line at mid height joins each chip to the one before it, showing the nesting
                // order from outer to inner.
                if (i > 0)
                {
                    int y = chip.Top + chip.Height / 2;
                    using (Pen pen = new Pen(this.ForeColor))
                        g.DrawLine(pen, chips[i - 1].Right, y, chip.Left, y);
                }
            }
        }

        private void GroupPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Reset first, so a right click or a press beside the chips leaves no chip armed.
            mDragGroup = -1;
            if (e.Button != MouseButtons.Left)
                return;
            List<Rectangle> chips = GetChipBounds();
            for (int i = 0; i < chips.Count; i++)
                if (chips[i].Contains(e.Location))
                    mDragGroup = i;
            // The start point is stored even when no chip was hit; MouseUp then returns because
            // mDragGroup is -1.
            mDragStart = e.Location;
        }

        /// <summary>
        /// A group dropped outside the panel is ungrouped; dropped inside, it moves to the drop
        /// position.
        /// </summary>
        private void GroupPanel_MouseUp(object sender, MouseEventArgs e)
        {
            int group = mDragGroup;
            mDragGroup = -1;
            // A release within the drag threshold counts as a click and changes nothing.
            if (group < 0 || group >= mGroups.Count || !IsDrag(mDragStart, e.Location))
                return;
            string name = mGroups[group];
            // The chip is removed before the insert index is computed, so the index counts only
            // the remaining chips; released outside the panel, it stays removed, which ungroups
            // that column.
            mGroups.RemoveAt(group);
            if (mGroupPanel.ClientRectangle.Contains(e.Location))
                mGroups.Insert(Math.Min(GetGroupInsertIndex(e.X), mGroups.Count), name);
            ApplyGroups();
            RaiseGroupingChanged();
        }

        private static bool IsDrag(Point start, Point end)
        {
            // Counts as a drag once either axis moves further than the system drag size. If that
            // size were 4 by 4, a move of 3 right and 5 down would count.
            return Math.Abs(end.X - start.X) > SystemInformation.DragSize.Width ||
                   Math.Abs(end.Y - start.Y) > SystemInformation.DragSize.Height;
        }

        #endregion

        #region - Grid mouse: header drag and filter row -

        private void Grid_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
        {
            mDragCol = -1;
            if (e.Button != MouseButtons.Left)
                return;
            // Only a left press on a data column of the filter row or of header row 0 is acted on.
            HitTestInfo ht = mGrid.HitTest(e.X, e.Y);
            if (IsFilterRow(ht.Row) && IsDataColumn(ht.Column))
            {
                // the filter row is edited here, not sorted by the grid
                e.Cancel = true;
                StartFilterEdit(ht.Column);
            }
            else if (ht.Row == 0 && IsDataColumn(ht.Column))
            {
                // Only arms a possible header drag; MouseUp decides between a sort click and a
                // group drop.
                mDragCol = ht.Column;
                mDragStart = new Point(e.X, e.Y);
            }
        }

        private Point GridToGroupPanel(Point pt)
        {
            // The grid and the panel have separate client origins, so the point is converted
            // through screen coordinates.
            return mGroupPanel.PointToClient(mGrid.PointToScreen(pt));
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // Cursor feedback starts only past the drag threshold: Hand over the panel, No
            // elsewhere; Grid_MouseUp sets it back to Default.
            if (mDragCol >= 0 && mShowGroups && e.Button == MouseButtons.Left && IsDrag(mDragStart, e.Location))
                mGrid.Cursor = mGroupPanel.ClientRectangle.Contains(GridToGroupPanel(e.Location)) ? Cursors.Hand : Cursors.No;
        }

        /// <summary>
        /// A column header dropped on the group panel groups by that column. A click on the
        /// header sorts by the column when the filter row takes the grid's sort row.
        /// </summary>
        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            int col = mDragCol;
            mDragCol = -1;
            // Checked against the current column count, since columns can change between press and
            // release.
            if (col < 0 || col >= mGrid.Cols.Count)
                return;
            mGrid.Cursor = Cursors.Default;
            if (!IsDrag(mDragStart, e.Location))
            {
                // Clicks toggle the order: Ascending becomes Descending, any other state becomes
                // Ascending. The rows are then grouped again explicitly.
                if (IsFilterRow(mGrid.Rows.Fixed - 1) && mGrid.AllowSorting != AllowSortingEnum.None)
                {
                    SortFlags order = (mGrid.Cols[col].Sort == SortFlags.Ascending) ? SortFlags.Descending : SortFlags.Ascending;
                    mGrid.Sort(order, col);
                    if (mGroups.Count > 0)
                        ApplyGroups();
                }
                return;
            }
            Point pt = GridToGroupPanel(e.Location);
            // A drop outside the panel, or while the panel is hidden, changes nothing.
            if (!mShowGroups || !mGroupPanel.ClientRectangle.Contains(pt))
                return;
            string name = mGrid.Cols[col].Name;
            // A column that is already grouped moves to its new position instead of appearing
            // twice. For example, dropping Country before City turns [City, Country] into
            // [Country, City].
            if (mGroups.Contains(name))
                mGroups.Remove(name);
            mGroups.Insert(Math.Min(GetGroupInsertIndex(pt.X), mGroups.Count), name);
            ApplyGroups();
            RaiseGroupingChanged();
        }

        private void Grid_AfterSort(object sender, SortColEventArgs e)
        {
            // sorting moves the group rows; group the sorted rows again
            if (mGroups.Count > 0)
                ApplyGroups();
        }

        #endregion

        #region - Grouping -

        private bool IsDataColumn(int col)
        {
            // IndexOf gives -1 for unknown names, which fails the first test; the group column is
            // excluded, so it never becomes a group or a filter key.
            return col >= mGrid.Cols.Fixed && col < mGrid.Cols.Count &&
                   !string.IsNullOrEmpty(mGrid.Cols[col].Name) &&
                   mGrid.Cols[col].Name != defGroupColumnName;
        }

        private void RaiseGroupingChanged()
        {
            // Repaints the chips before listeners run.
            if (mGroupPanel != null)
                mGroupPanel.Invalidate();
            if (OnGroupingChanged != null)
                OnGroupingChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the group rows and the group column
        /// </summary>
        private void RemoveGrouping()
        {
            // Runs backwards so each removal does not shift rows not yet visited; fixed rows are
            // never touched.
            for (int i = mGrid.Rows.Count - 1; i >= mGrid.Rows.Fixed; i--)
                if (mGrid.Rows[i].IsNode)
                    mGrid.Rows.Remove(i);
            int groupCol = mGrid.Cols.IndexOf(defGroupColumnName);
            if (groupCol >= 0)
                mGrid.Cols.Remove(groupCol);
            // Restores the tree column only if ApplyGroups saved one.
            if (mTreeColumnSet)
            {
                mGrid.Tree.Column = mSavedTreeColumn;
                mTreeColumnSet = false;
            }
        }

        private static int CompareValues(object a, object b)
        {
            // Nulls sort first; two nulls are equal.
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            // Values of the same comparable type compare directly; mixed types compare their text,
            // so 10 against "9" compares "10" with "9" and sorts first.
            if (a.GetType() == b.GetType() && a is IComparable)
                return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Groups the data rows by the columns in mGroups: the rows are ordered by the group
        /// values (keeping their order within a group), a leading column shows the group tree,
        /// and a group row "caption: value (count)" opens each group at each level.
        /// </summary>
        private void ApplyGroups()
        {
            if (mGrouping)
                return;
            mGrouping = true;
            // The Redraw state is restored in finally, also after an early return.
            bool redraw = mGrid.Redraw;
            mGrid.Redraw = false;
            try
            {
                // Old group rows and the group column go first so that every row index below
                // refers to a data row; the filter cells are rewritten because removing the group
                // column shifted them.
                RemoveGrouping();
                ShowFilterTexts();

                List<int> cols = new List<int>();
                foreach (string name in mGroups)
                {
                    int col = mGrid.Cols.IndexOf(name);
                    if (IsDataColumn(col))
                        cols.Add(col);
                }
                // If no grouped name is still a column, the grid stays ungrouped.
                if (cols.Count == 0)
                    return;

                // order the data rows by the group values, stable
                int first = mGrid.Rows.Fixed;
                List<Row> rows = new List<Row>();
                for (int i = first; i < mGrid.Rows.Count; i++)
                    rows.Add(mGrid.Rows[i]);
                // Snapshot of each row's index; rows do not move while sorting, so GetData on
                // these indexes reads the right cells.
                Dictionary<Row, int> order = new Dictionary<Row, int>();
                foreach (Row r in rows)
                    order[r] = r.Index;
                rows.Sort(delegate(Row a, Row b)
                {
                    foreach (int c in cols)
                    {
                        int res = CompareValues(mGrid.GetData(order[a], c), mGrid.GetData(order[b], c));
                        if (res != 0)
                            return res;
                    }
                    // Ties fall back to the original position, which makes the sort stable because
                    // List.Sort itself is not.
                    return order[a].CompareTo(order[b]);
                });
                // Rows before position i already hold rows[0..i-1], so rows[i] is at or below
                // first + i and a single Move puts it in place.
                for (int i = 0; i < rows.Count; i++)
                    if (rows[i].Index != first + i)
                        mGrid.Rows.Move(rows[i].Index, first + i);

                // the group column holds the tree
                Column groupCol = mGrid.Cols.Insert(mGrid.Cols.Fixed);
                groupCol.Name = defGroupColumnName;
                groupCol.AllowEditing = false;
                groupCol.AllowSorting = false;
                // One indent per level plus one; with an indent of 20 and two groups the column is
                // 60 wide.
                groupCol.Width = mGrid.Tree.Indent * (cols.Count + 1);
                // The new column at Cols.Fixed shifts every grouped column right by one.
                for (int i = 0; i < cols.Count; i++)
                    cols[i]++;
                mSavedTreeColumn = mGrid.Tree.Column;
                mTreeColumnSet = true;
                mGrid.Tree.Column = groupCol.Index;

                CellStyle nodeStyle = mGrid.Styles[defGroupNodeStyleName];
                if (nodeStyle == null)
                {
                    nodeStyle = mGrid.Styles.Add(defGroupNodeStyleName);
                    nodeStyle.Font = new Font(mGrid.Font, FontStyle.Bold);
                }

                // a group row before each row that starts a new group, at each level
                List<Node> nodes = new List<Node>();
                object[] previous = null;
                int row = first;
                while (row < mGrid.Rows.Count)
                {
                    // Raw values decide where groups break; display texts go into the captions.
                    object[] keys = new object[cols.Count];
                    string[] texts = new string[cols.Count];
                    for (int l = 0; l < cols.Count; l++)
                    {
                        keys[l] = mGrid.GetData(row, cols[l]);
                        texts[l] = mGrid.GetDataDisplay(row, cols[l]);
                    }
                    // Level is the first grouping column whose value differs from the previous
                    // data row. For example, grouping by Country and City over (DE, Berlin), (DE,
                    // Bonn), (FR, Paris) inserts DE and Berlin, then only Bonn at level 1, then FR
                    // and Paris.
                    int level = 0;
                    if (previous != null)
                        while (level < keys.Length && CompareValues(keys[level], previous[level]) == 0)
                            level++;
                    for (int l = level; l < keys.Length; l++)
                    {
                        // InsertNode puts the group row at row and pushes the data row down, so
                        // row advances past each inserted group row.
                        Node node = mGrid.Rows.InsertNode(row, l);
                        node.Row.Style = nodeStyle;
                        node.Key = keys[l];
                        node.Data = string.Format("{0}: {1}", mGrid.Cols[cols[l]].Caption, texts[l]);
                        nodes.Add(node);
                        row++;
                    }
                    previous = keys;
                    // Steps past the data row itself.
                    row++;
                }

                // the number of data rows in each group
                foreach (Node node in nodes)
                {
                    // Counts data rows until the next group row at the same or an outer level. In
                    // the example, DE counts Berlin and Bonn as 2, skipping their city group rows,
                    // and its text becomes "Country: DE (2)".
                    int count = 0;
                    for (int i = node.Row.Index + 1; i < mGrid.Rows.Count; i++)
                    {
                        Row r = mGrid.Rows[i];
                        if (r.IsNode && r.Node.Level <= node.Level)
                            break;
                        if (!r.IsNode)
                            count++;
                    }
                    node.Data = string.Format("{0} ({1})", node.Data, count);
                }
            }
            finally
            {
                mGrid.Redraw = redraw;
                mGrouping = false;
            }
        }

        #endregion

        #region - Filter row -

        private bool IsFilterRow(int row)
        {
            // True only for the last fixed row, and only while the option is on and there are at
            // least two fixed rows.
            return mFilterRow && mGrid.Rows.Fixed > 1 && row == mGrid.Rows.Fixed - 1;
        }

        /// <summary>
        /// Writes the filter texts into the filter row
        /// </summary>
        private void ShowFilterTexts()
        {
            if (!mFilterRow || mGrid.Rows.Fixed < 2)
                return;
            int row = mGrid.Rows.Fixed - 1;
            for (int col = mGrid.Cols.Fixed; col < mGrid.Cols.Count; col++)
            {
                string text = null;
                if (IsDataColumn(col))
                    mFilters.TryGetValue(mGrid.Cols[col].Name, out text);
                // Writes only changed cells; columns that are not data columns, such as the group
                // column, are cleared to null.
                if (!object.Equals(mGrid.GetData(row, col), text))
                    mGrid.SetData(row, col, text);
            }
        }

        private void StartFilterEdit(int col)
        {
            // The editor is a child of the grid, so the cell rectangle from GetCellRect applies to
            // it directly.
            if (mFilterEditor == null)
            {
                mFilterEditor = new TextBox();
                mFilterEditor.BorderStyle = BorderStyle.FixedSingle;
                mFilterEditor.KeyDown += new KeyEventHandler(FilterEditor_KeyDown);
                mFilterEditor.Leave += new EventHandler(FilterEditor_Leave);
                mGrid.Controls.Add(mFilterEditor);
            }
            string text;
            // A column without a filter yields null, shown as an empty box.
            mFilters.TryGetValue(mGrid.Cols[col].Name, out text);
            mFilterEditCol = col;
            mFilterEditor.Bounds = mGrid.GetCellRect(mGrid.Rows.Fixed - 1, col);
            mFilterEditor.Text = text ?? string.Empty;
            mFilterEditor.Visible = true;
            mFilterEditor.BringToFront();
            mFilterEditor.Focus();
            mFilterEditor.SelectAll();
        }

        private void FinishFilterEdit(bool apply)
        {
            int col = mFilterEditCol;
            // Cleared first, so the Leave event raised by mGrid.Focus below, or after Enter or
            // Escape, finds -1 and returns.
            mFilterEditCol = -1;
            if (col < 0)
                return;
            string text = mFilterEditor.Text.Trim();
            mFilterEditor.Visible = false;
            mGrid.Focus();
            // Escape discards the text; a column index past the end, left by columns that changed
            // meanwhile, is ignored.
            if (!apply || col >= mGrid.Cols.Count)
                return;
            string name = mGrid.Cols[col].Name;
            // An empty text removes the column's filter.
            if (text.Length > 0)
                mFilters[name] = text;
            else
                mFilters.Remove(name);
            ApplyFilter();
        }

        private void FilterEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // SuppressKeyPress keeps Enter and Escape from reaching the text box as key
                // presses.
                e.SuppressKeyPress = true;
                FinishFilterEdit(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                FinishFilterEdit(false);
            }
        }

        private void FilterEditor_Leave(object sender, EventArgs e)
        {
            // Leaving the editor, for example by clicking elsewhere, applies the text like Enter.
            FinishFilterEdit(true);
        }

        /// <summary>
        /// The view the grid is bound to, null for an unbound grid
        /// </summary>
        private DataView GetBoundView()
        {
            object source = mGrid.DataSource;
            // A DataSet supplies only its first table; any other source counts as unbound.
            if (source is DataView)
                return (DataView)source;
            if (source is DataTable)
                return ((DataTable)source).DefaultView;
            if (source is DataSet && ((DataSet)source).Tables.Count > 0)
                return ((DataSet)source).Tables[0].DefaultView;
            return null;
        }

        /// <summary>
        /// Text for a LIKE pattern: wildcards and brackets are taken literally, quotes doubled
        /// </summary>
        private static string EscapeLikeValue(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                // For example, "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil".
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Row filter of the bound view: each filtered column contains its filter text
        /// </summary>
        private string BuildRowFilter(DataTable table)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> filter in mFilters)
            {
                // Filters on grid columns the table lacks are skipped.
                if (!table.Columns.Contains(filter.Key))
                    continue;
                DataColumn column = table.Columns[filter.Key];
                Type type = column.DataType;
                // Backslash and closing bracket in the column name are escaped with a backslash
                // inside the brackets.
                string field = "[" + column.ColumnName.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
                if (type != typeof(string))
                {
                    // Only primitive, decimal and DateTime columns are converted to text and
                    // filtered; any other type, such as Guid, is skipped.
                    if (!(type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime)))
                        continue;
                    field = "CONVERT(" + field + ", 'System.String')";
                }
                if (sb.Length > 0)
                    sb.Append(" AND ");
                // For example, Name "ab" and an int column Qty "5" give [Name] LIKE '*ab*' and
                // CONVERT([Qty], 'System.String') LIKE '*5*', joined with AND.
                sb.AppendFormat("{0} LIKE '*{1}*'", field, EscapeLikeValue(filter.Value));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Shows only the rows that contain the filter texts, groups them again and raises
        /// OnFiltered.
        /// </summary>
        private void ApplyFilter()
        {
            DataView view = GetBoundView();
            if (view != null)
            {
                // the grid takes the rows of the filtered view
                string rowFilter = BuildRowFilter(view.Table);
                // The filter is assigned only when it changed, so the view is not rebuilt without
                // need.
                if (view.RowFilter != rowFilter)
                    view.RowFilter = rowFilter;
            }
            else
            {
                foreach (Row row in mGrid.Rows)
                {
                    // Fixed rows and group rows are never hidden here.
                    if (row.Index < mGrid.Rows.Fixed || row.IsNode)
                        continue;
                    bool visible = true;
                    foreach (KeyValuePair<string, string> filter in mFilters)
                    {
                        int col = mGrid.Cols.IndexOf(filter.Key);
                        // A row stays visible only if its display text in every filtered column
                        // contains that filter, ignoring case; filters on missing columns are
                        // ignored. For example, filter "er" keeps "Berlin" and hides "Bonn".
                        if (col >= 0 && mGrid.GetDataDisplay(row.Index, col).IndexOf(filter.Value, StringComparison.CurrentCultureIgnoreCase) < 0)
                            visible = false;
                    }
                    row.Visible = visible;
                }
            }
            // Groups again so the group rows and counts follow the filtered rows.
            ApplyGroups();
            if (OnFiltered != null)
                OnFiltered(this, EventArgs.Empty);
        }

        #endregion

        #endregion
    }
}
