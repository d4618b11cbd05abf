// Stands in for ComponentOne's C1FlexGrid Row, Column, RowCollection, ColumnCollection, Node and GridTree (C1.Win.C1FlexGrid).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    internal class Cell
    {
        public object Data;
        public CellStyle Style;
        public Image Image;
        public CheckEnum Check;
    }

    public abstract class RowCol
    {
        internal C1FlexGrid Grid;
        internal int mIndex;
        internal int mSize = -1;
        private bool mVisible = true;
        private bool mAllowEditing = true;
        private CellStyle mStyle;

        internal RowCol(C1FlexGrid grid) { Grid = grid; }

        public int Index { get { return mIndex; } }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; Grid.LayoutChanged(); }
        }

        public bool AllowEditing
        {
            get { return mAllowEditing; }
            set { mAllowEditing = value; }
        }

        public bool AllowMerging { get; set; }
        public bool AllowDragging { get; set; }
        public object UserData { get; set; }

        /// <summary>
        /// Reading Style creates and keeps a new style based on Normal when none is set, unlike
        /// C1FlexGrid, where Style gives null until a style is assigned and StyleNew is the call
        /// that creates one.
        /// </summary>
        public CellStyle Style
        {
            get
            {
                if (mStyle == null)
                {
                    mStyle = new CellStyle(null, Grid, Grid.Styles.Normal);
                }
                return mStyle;
            }
            set { mStyle = value; Grid.Invalidate(); }
        }

        /// <summary>
        /// This stub repaints the whole grid rather than only this row or column.
        /// </summary>
        public void Invalidate()
        {
            Grid.Invalidate();
        }

        internal CellStyle OwnStyle { get { return mStyle; } }

        public Type DataType
        {
            get { return mStyle == null ? null : mStyle.DataType; }
            set { Style.DataType = value; }
        }

        public string Format
        {
            get { return mStyle == null ? null : mStyle.Format; }
            set { Style.Format = value; }
        }

        public TextAlignEnum TextAlign
        {
            get { return Style.TextAlign; }
            set { Style.TextAlign = value; }
        }

        public ImageAlignEnum ImageAlign
        {
            get { return Style.ImageAlign; }
            set { Style.ImageAlign = value; }
        }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<Column, Cell> Cells = new Dictionary<Column, Cell>();
        private Node mNode;
        internal int mLevel;
        internal bool mIsNode;
        internal bool mCollapsed;
        internal bool HiddenByTree;
        internal int TreeLevel;
        private bool mSelected;

        internal Row(C1FlexGrid grid) : base(grid) { }

        internal Cell GetCell(Column col, bool create)
        {
            Cell cell;
            if (!Cells.TryGetValue(col, out cell) && create)
            {
                cell = new Cell();
                Cells[col] = cell;
            }
            return cell;
        }

        public int Height
        {
            get { return mSize < 0 ? Grid.Rows.DefaultSize : mSize; }
            set { mSize = value; Grid.LayoutChanged(); }
        }

        public int Size { get { return Height; } set { Height = value; } }

        public int HeightDisplay
        {
            get
            {
                Grid.EnsureLayout();
                return IsShown ? Height : 0;
            }
            set { Height = value; }
        }

        internal bool IsShown { get { return Visible && !HiddenByTree; } }

        public object DataSource { get; internal set; }

        public bool Selected
        {
            get
            {
                if (Grid.SelectionMode == SelectionModeEnum.ListBox)
                {
                    return mSelected;
                }
                CellRange sel = Grid.Selection;
                return mIndex >= sel.TopRow && mIndex <= sel.BottomRow;
            }
            set
            {
                mSelected = value;
                Grid.Invalidate();
            }
        }

        internal bool ListSelected { get { return mSelected; } set { mSelected = value; } }

        public bool IsNode
        {
            get { return mIsNode; }
            set { mIsNode = value; Grid.LayoutChanged(); }
        }

        public Node Node
        {
            get
            {
                if (!mIsNode)
                {
                    return null;
                }
                if (mNode == null)
                {
                    mNode = new Node(this);
                }
                return mNode;
            }
        }
    }

    public class Column : RowCol
    {
        private string mCaption;
        private CellStyle mStyleFixed;

        internal Column(C1FlexGrid grid) : base(grid) { }

        public string Name { get; set; }

        public int Width
        {
            get { return mSize < 0 ? Grid.Cols.DefaultSize : mSize; }
            set { mSize = value; Grid.LayoutChanged(); }
        }

        public int Size { get { return Width; } set { Width = value; } }

        public int WidthDisplay { get { return Visible ? Grid.ColWidthDisplay(mIndex) : 0; } }

        public bool AllowSorting { get; set; }

        internal SortFlags mSort;

        // Setting a sort order sorts the grid by this column.
        public SortFlags Sort
        {
            get { return mSort; }
            // Setting a sort order here calls Grid.Sort at once, unlike C1FlexGrid, where a
            // column's Sort only records the order that a later sort with UseColSort applies.
            set
            {
                if (value == SortFlags.None)
                {
                    mSort = value;
                }
                else
                {
                    Grid.Sort(value, mIndex);
                }
            }
        }

        public string ComboList
        {
            get { return OwnStyle == null ? null : OwnStyle.ComboList; }
            set { Style.ComboList = value; }
        }

        // The caption lives in the first fixed row when the grid has one.
        public string Caption
        {
            get
            {
                if (Grid.Rows.Fixed > 0)
                {
                    object v = Grid.GetData(0, mIndex);
                    return v == null ? string.Empty : v.ToString();
                }
                return mCaption ?? string.Empty;
            }
            set
            {
                mCaption = value;
                if (Grid.Rows.Fixed > 0)
                {
                    Grid.SetData(0, mIndex, value);
                }
            }
        }

        internal CellStyle StyleFixed
        {
            get
            {
                if (mStyleFixed == null)
                {
                    mStyleFixed = new CellStyle(null, Grid, Grid.Styles.Fixed);
                }
                return mStyleFixed;
            }
            set { mStyleFixed = value; Grid.Invalidate(); }
        }

        public CellStyle StyleFixedDisplay { get { return StyleFixed; } }

        internal CellStyle OwnStyleFixed { get { return mStyleFixed; } }

        public TextAlignEnum TextAlignFixed
        {
            get { return StyleFixed.TextAlign; }
            set { StyleFixed.TextAlign = value; }
        }
    }

    public abstract class RowColCollection<T> : IEnumerable<T> where T : RowCol
    {
        internal readonly C1FlexGrid Grid;
        internal readonly List<T> List = new List<T>();
        private int mFixed;
        private int mDefaultSize;

        internal RowColCollection(C1FlexGrid grid, int defaultSize)
        {
            Grid = grid;
            mDefaultSize = defaultSize;
        }

        internal abstract T Create();

        internal void Renumber(int from)
        {
            for (int i = Math.Max(0, from); i < List.Count; i++)
            {
                List[i].mIndex = i;
            }
        }

        public int Count
        {
            get { return List.Count; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                while (List.Count > value)
                {
                    RemoveItem(List.Count - 1);
                }
                while (List.Count < value)
                {
                    T item = Create();
                    item.mIndex = List.Count;
                    List.Add(item);
                }
                if (mFixed > value)
                {
                    mFixed = value;
                }
                Grid.StructureChanged();
            }
        }

        public int Fixed
        {
            get { return mFixed; }
            set
            {
                mFixed = Math.Max(0, value);
                if (Count < mFixed)
                {
                    Count = mFixed;
                }
                Grid.StructureChanged();
            }
        }

        public int DefaultSize
        {
            get { return mDefaultSize; }
            set { mDefaultSize = value; Grid.LayoutChanged(); }
        }

        public T this[int index] { get { return List[index]; } }

        public T Add()
        {
            return Insert(List.Count);
        }

        public T Insert(int index)
        {
            T item = Create();
            List.Insert(index, item);
            Renumber(index);
            Grid.StructureChanged();
            return item;
        }

        public void Remove(int index)
        {
            RemoveItem(index);
            Grid.StructureChanged();
        }

        public void Remove(T item)
        {
            Remove(item.Index);
        }

        internal virtual void RemoveItem(int index)
        {
            List.RemoveAt(index);
            Renumber(index);
        }

        public void Move(int oldIndex, int newIndex)
        {
            T item = List[oldIndex];
            List.RemoveAt(oldIndex);
            List.Insert(newIndex, item);
            Renumber(0);
            Grid.StructureChanged();
        }

        public IEnumerator<T> GetEnumerator() { return List.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGrid grid) : base(grid, 17) { }

        internal override Row Create() { return new Row(Grid); }

        public Node InsertNode(int index, int level)
        {
            Row row = Insert(index);
            row.mIsNode = true;
            row.mLevel = level;
            return row.Node;
        }

    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGrid grid) : base(grid, 75) { }

        internal override Column Create() { return new Column(Grid); }

        internal override void RemoveItem(int index)
        {
            Column col = List[index];
            foreach (Row row in Grid.Rows)
            {
                row.Cells.Remove(col);
            }
            base.RemoveItem(index);
        }

        public Column this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : List[i];
            }
        }

        public int IndexOf(string name)
        {
            return List.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Contains(string name) { return IndexOf(name) >= 0; }
    }

    public class Node
    {
        private readonly Row mRow;

        internal Node(Row row) { mRow = row; }

        public Row Row { get { return mRow; } }

        private C1FlexGrid Grid { get { return mRow.Grid; } }

        public int Level
        {
            get { return mRow.mLevel; }
            set { mRow.mLevel = value; Grid.LayoutChanged(); }
        }

        public object Data
        {
            get { return Grid.GetData(mRow.Index, Math.Max(0, Grid.Tree.Column)); }
            set { Grid.SetData(mRow.Index, Math.Max(0, Grid.Tree.Column), value); }
        }

        public object Key
        {
            get { return mRow.UserData; }
            set { mRow.UserData = value; }
        }

        public Image Image
        {
            get { return Grid.GetCellImage(mRow.Index, Math.Max(0, Grid.Tree.Column)); }
            set { Grid.SetCellImage(mRow.Index, Math.Max(0, Grid.Tree.Column), value); }
        }

        public bool Collapsed
        {
            get { return mRow.mCollapsed; }
            set
            {
                // Only the after-collapse notice is raised here. C1FlexGrid also raises
                // BeforeCollapse first, which a handler can cancel to keep the node as it was.
                if (mRow.mCollapsed != value)
                {
                    mRow.mCollapsed = value;
                    Grid.LayoutChanged();
                    Grid.OnAfterCollapse(mRow.Index);
                }
            }
        }

        public bool Expanded
        {
            get { return !Collapsed; }
            set { Collapsed = !value; }
        }

        // The rows after this node down to the next node of the same or a higher level.
        internal int LastRowOfSubtree()
        {
            int i = mRow.Index + 1;
            RowCollection rows = Grid.Rows;
            while (i < rows.Count && !(rows[i].mIsNode && rows[i].mLevel <= Level))
            {
                i++;
            }
            return i - 1;
        }

        // The rows directly under this node: child nodes and the plain rows between them.
        public int Children
        {
            get
            {
                Grid.EnsureLayout();
                int last = LastRowOfSubtree();
                int count = 0;
                for (int i = mRow.Index + 1; i <= last; i++)
                {
                    if (Grid.Rows[i].TreeLevel == Level + 1)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        private List<Node> GetChildren()
        {
            var list = new List<Node>();
            int last = LastRowOfSubtree();
            int childLevel = int.MaxValue;
            for (int i = mRow.Index + 1; i <= last; i++)
            {
                Row r = Grid.Rows[i];
                if (r.mIsNode && r.mLevel <= childLevel)
                {
                    childLevel = r.mLevel;
                }
            }
            for (int i = mRow.Index + 1; i <= last; i++)
            {
                Row r = Grid.Rows[i];
                if (r.mIsNode && r.mLevel == childLevel)
                {
                    list.Add(r.Node);
                }
            }
            return list;
        }

        public Node Parent
        {
            get
            {
                for (int i = mRow.Index - 1; i >= Grid.Rows.Fixed; i--)
                {
                    Row r = Grid.Rows[i];
                    if (r.mIsNode && r.mLevel < Level)
                    {
                        return r.Node;
                    }
                }
                return null;
            }
        }

        public Node GetNode(NodeTypeEnum type)
        {
            Node parent = Parent;
            List<Node> siblings;
            switch (type)
            {
                case NodeTypeEnum.Parent:
                    return parent;
                case NodeTypeEnum.Root:
                    Node n = this;
                    while (n.Parent != null)
                    {
                        n = n.Parent;
                    }
                    return n;
                case NodeTypeEnum.FirstChild:
                    siblings = GetChildren();
                    return siblings.Count > 0 ? siblings[0] : null;
                case NodeTypeEnum.LastChild:
                    siblings = GetChildren();
                    return siblings.Count > 0 ? siblings[siblings.Count - 1] : null;
            }
            siblings = parent != null ? parent.GetChildren() : Grid.TopLevelNodes();
            int idx = siblings.IndexOf(this);
            switch (type)
            {
                case NodeTypeEnum.FirstSibling:
                    return siblings[0];
                case NodeTypeEnum.LastSibling:
                    return siblings[siblings.Count - 1];
                case NodeTypeEnum.NextSibling:
                    return idx + 1 < siblings.Count ? siblings[idx + 1] : null;
                default:
                    return idx > 0 ? siblings[idx - 1] : null;
            }
        }

        public void EnsureVisible()
        {
            for (Node p = Parent; p != null; p = p.Parent)
            {
                p.Collapsed = false;
            }
            Grid.ShowCell(mRow.Index, Math.Max(0, Grid.Tree.Column));
        }
    }

    public class GridTree
    {
        private readonly C1FlexGrid mGrid;
        private int mColumn = -1;
        private int mIndent = 16;
        private TreeStyleFlags mStyle = TreeStyleFlags.Complete;

        internal GridTree(C1FlexGrid grid) { mGrid = grid; }

        public int Column { get { return mColumn; } set { mColumn = value; mGrid.Invalidate(); } }
        public int Indent { get { return mIndent; } set { mIndent = value; mGrid.Invalidate(); } }
        public TreeStyleFlags Style { get { return mStyle; } set { mStyle = value; mGrid.Invalidate(); } }
        /// <summary>
        /// The line colour is always gray and cannot be set in this stub, unlike C1FlexGrid, where
        /// the tree's LineColor can be set.
        /// </summary>
        internal Color LineColor { get { return Color.Gray; } }

        // Shows the outline down to the given level: nodes at that level and deeper collapse, the others open; -1 opens all.
        public void Show(int level)
        {
            foreach (Row r in mGrid.Rows)
            {
                if (r.mIsNode)
                {
                    r.mCollapsed = level >= 0 && r.mLevel >= level;
                }
            }
            mGrid.LayoutChanged();
        }
    }
}
