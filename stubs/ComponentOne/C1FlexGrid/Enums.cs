// Stands in for the ComponentOne C1FlexGrid enumerations (C1.Win.C1FlexGrid) that the parts use.
using System;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }
    public enum AllowResizingEnum { None, Columns, Rows, Both }
    public enum AutoSearchEnum { None, FromTop, FromCursor }
    [Flags] public enum AutoSizeFlags { None = 0, IgnoreHidden = 1, IgnoreMerged = 2, SameSize = 4 }
    [Flags] public enum BorderDirFlags { None = 0, Horizontal = 1, Vertical = 2, Both = 3 }
    public enum CheckEnum { None, Checked, Unchecked, TSChecked, TSUnchecked, TSGrayed }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum DropModeEnum { None, Manual, Automatic }
    public enum DragModeEnum { Manual, Automatic }
    [Flags] public enum EditFlags { None = 0, AutoSearch = 1, MultiCheck = 2, UseMnemonic = 4, ExitOnLeftRightKeys = 8 }
    [Flags] public enum FileFlags { None = 0, IncludeFixedCells = 1, AsDisplayed = 2 }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Inset, Raised }
    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, Stretch, Scale, Tile, Hide }
    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut }
    public enum NodeTypeEnum { Root, Parent, FirstChild, LastChild, FirstSibling, LastSibling, NextSibling, PreviousSibling }
    [Flags] public enum ScrollFlags { None = 0, ShowScrollTips = 1 }
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }
    public enum ShowButtonsEnum { WithFocus, Always, WhenEditing }
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
    [Flags] public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, ButtonBar = 4, Leaf = 8, Simple = Lines | Symbols, Complete = Lines | Symbols | ButtonBar, SimpleLeaf = Simple | Leaf, CompleteLeaf = Complete | Leaf }
    [Flags] public enum DrawCellFlags { Background = 1, Border = 2, Content = 4, All = 7 }
    [Flags] public enum PrintGridFlags { None = 0, FitToPageWidth = 1, ShowPreviewDialog = 2, ShowPrintDialog = 4, ShowPageSetupDialog = 8, ExtendLastCol = 16 }
    /// <summary>
    /// This SortFlags lacks members of C1FlexGrid's SortFlags, such as IgnoreCase and UseColSort.
    /// </summary>
    [Flags] public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }
    /// <summary>
    /// This HitTestTypeEnum lacks members of C1FlexGrid's HitTestTypeEnum, such as ColumnResize and
    /// RowResize.
    /// </summary>
    public enum HitTestTypeEnum { None, Cell, ColumnHeader, RowHeader, TopLeft, Checkbox, OutlineTree }
    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, Flat, Fixed3D, Light3D, XpThemes }
}
