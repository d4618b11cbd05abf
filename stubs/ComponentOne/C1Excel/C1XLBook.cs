// Stands in for ComponentOne's C1XLBook, XLSheet, XLCell, XLCellRange and XLStyle (C1.C1Excel): real .xls workbooks written and read through NPOI.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace C1.C1Excel
{
    public enum XLAlignHorzEnum { General, Left, Center, Right }
    public enum XLAlignVertEnum { Top, Center, Bottom }

    public class C1XLBook
    {
        internal HSSFWorkbook Book;
        internal readonly Dictionary<short, XLStyle> Styles = new Dictionary<short, XLStyle>();

        // A new book holds one empty sheet.
        public C1XLBook()
        {
            Book = new HSSFWorkbook();
            DefaultFont = new Font("Arial", 10);
            Sheets = new XLSheetCollection(this);
            Sheets.Add("Sheet1");
        }

        public XLSheetCollection Sheets { get; private set; }

        public Font DefaultFont { get; set; }

        public void Load(string fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
            {
                // Only the binary .xls format can be read, because the whole file goes to
                // HSSFWorkbook. C1Excel's C1XLBook also opens .xlsx workbooks, which NPOI's HSSF
                // reader rejects with an exception.
                Book = new HSSFWorkbook(fs);
            }
            Styles.Clear();
            Sheets = new XLSheetCollection(this);
            for (int i = 0; i < Book.NumberOfSheets; i++)
            {
                Sheets.List.Add(new XLSheet(this, Book.GetSheetAt(i)));
            }
        }

        public void Save(string fileName)
        {
            using (FileStream fs = File.Create(fileName))
            {
                // Always writes a BIFF .xls workbook, whatever extension the file name has.
                // C1Excel's C1XLBook can also save OpenXml .xlsx workbooks.
                Book.Write(fs);
            }
        }
    }

    public class XLSheetCollection
    {
        private readonly C1XLBook mBook;
        internal readonly List<XLSheet> List = new List<XLSheet>();

        internal XLSheetCollection(C1XLBook book) { mBook = book; }

        public XLSheet this[int index] { get { return List[index]; } }

        public XLSheet this[string name]
        {
            get { return List.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public XLSheet Add(string name)
        {
            XLSheet sheet = new XLSheet(mBook, mBook.Book.CreateSheet(name));
            List.Add(sheet);
            return sheet;
        }

        public void Remove(string name)
        {
            XLSheet sheet = this[name];
            if (sheet != null)
            {
                mBook.Book.RemoveSheetAt(List.IndexOf(sheet));
                List.Remove(sheet);
            }
        }
    }

    public class XLSheet
    {
        private readonly C1XLBook mBook;
        internal readonly ISheet Sheet;

        internal XLSheet(C1XLBook book, ISheet sheet)
        {
            mBook = book;
            Sheet = sheet;
            MergedCells = new XLCellRangeCollection(this);
        }

        internal C1XLBook Book { get { return mBook; } }

        public string Name
        {
            get { return Sheet.SheetName; }
            set { mBook.Book.SetSheetName(mBook.Book.GetSheetIndex(Sheet), value); }
        }

        public XLCellRangeCollection MergedCells { get; private set; }

        // Reaching a cell creates it, as on a sheet every cell exists.
        public XLCell this[int row, int col]
        {
            get
            {
                IRow r = Sheet.GetRow(row) ?? Sheet.CreateRow(row);
                ICell c = r.GetCell(col) ?? r.CreateCell(col);
                return new XLCell(this, c);
            }
        }

        internal void SetColumnWidthPixels(int col, int pixels)
        {
            Sheet.SetColumnWidth(col, Math.Min(255 * 256, Math.Max(0, pixels * 256 / 7)));
        }
    }

    public class XLCellRange
    {
        public XLCellRange(XLSheet sheet, int rowFrom, int rowTo, int colFrom, int colTo)
        {
            Sheet = sheet;
            RowFrom = rowFrom;
            RowTo = rowTo;
            ColumnFrom = colFrom;
            ColumnTo = colTo;
        }

        internal XLSheet Sheet { get; private set; }
        internal int RowFrom { get; private set; }
        internal int RowTo { get; private set; }
        internal int ColumnFrom { get; private set; }
        internal int ColumnTo { get; private set; }
    }

    public class XLCellRangeCollection
    {
        private readonly XLSheet mSheet;

        internal XLCellRangeCollection(XLSheet sheet) { mSheet = sheet; }

        public void Add(XLCellRange range)
        {
            if (range.RowFrom == range.RowTo && range.ColumnFrom == range.ColumnTo)
            {
                return;
            }
            mSheet.Sheet.AddMergedRegion(new CellRangeAddress(range.RowFrom, range.RowTo, range.ColumnFrom, range.ColumnTo));
        }
    }

    public class XLCell
    {
        private readonly XLSheet mSheet;
        private readonly ICell mCell;

        internal XLCell(XLSheet sheet, ICell cell)
        {
            mSheet = sheet;
            mCell = cell;
        }

        public object Value
        {
            get
            {
                switch (mCell.CellType)
                {
                    case CellType.String:
                        return mCell.StringCellValue;
                    case CellType.Boolean:
                        return mCell.BooleanCellValue;
                    case CellType.Numeric:
                        if (DateUtil.IsCellDateFormatted(mCell))
                        {
                            return mCell.DateCellValue;
                        }
                        return mCell.NumericCellValue;
                    default:
                        return null;
                }
            }
            set
            {
                if (value == null || value is DBNull)
                {
                    mCell.SetBlank();
                }
                else if (value is string)
                {
                    mCell.SetCellValue((string)value);
                }
                else if (value is bool)
                {
                    mCell.SetCellValue((bool)value);
                }
                else if (value is DateTime)
                {
                    mCell.SetCellValue((DateTime)value);
                    if (mCell.CellStyle == null || mCell.CellStyle.DataFormat == 0)
                    {
                        mCell.CellStyle = DateStyle();
                    }
                }
                else if (value is IConvertible && !(value is char) && !(value is Enum))
                {
                    mCell.SetCellValue(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    mCell.SetCellValue(value.ToString());
                }
            }
        }

        private ICellStyle DateStyle()
        {
            XLStyle style = new XLStyle(mSheet.Book);
            style.Format = "yyyy-mm-dd hh:mm";
            return style.CellStyle;
        }

        public XLStyle Style
        {
            get
            {
                XLStyle s;
                return mCell.CellStyle != null && mSheet.Book.Styles.TryGetValue(mCell.CellStyle.Index, out s) ? s : null;
            }
            set
            {
                if (value != null)
                {
                    mCell.CellStyle = value.CellStyle;
                }
            }
        }
    }

    public class XLStyle
    {
        private readonly C1XLBook mBook;
        internal readonly ICellStyle CellStyle;
        private IFont mFont;
        private Color mBackColor = Color.Empty, mForeColor = Color.Empty;
        private Font mDrawingFont;
        private XLAlignHorzEnum mAlignHorz;
        private XLAlignVertEnum mAlignVert = XLAlignVertEnum.Bottom;
        private string mFormat;

        public XLStyle(C1XLBook book)
        {
            mBook = book;
            CellStyle = book.Book.CreateCellStyle();
            book.Styles[CellStyle.Index] = this;
        }

        public Color BackColor
        {
            get { return mBackColor; }
            set
            {
                mBackColor = value;
                CellStyle.FillForegroundColor = PaletteIndex(value);
                CellStyle.FillPattern = value.IsEmpty ? FillPattern.NoFill : FillPattern.SolidForeground;
            }
        }

        public Color ForeColor
        {
            get { return mForeColor; }
            set
            {
                mForeColor = value;
                FontOfStyle().Color = PaletteIndex(value);
            }
        }

        public Font Font
        {
            get { return mDrawingFont; }
            set
            {
                mDrawingFont = value;
                if (value != null)
                {
                    IFont f = FontOfStyle();
                    f.FontName = value.Name;
                    f.FontHeightInPoints = value.SizeInPoints;
                    f.IsBold = value.Bold;
                    f.IsItalic = value.Italic;
                    f.Underline = value.Underline ? FontUnderlineType.Single : FontUnderlineType.None;
                }
            }
        }

        public XLAlignHorzEnum AlignHorz
        {
            get { return mAlignHorz; }
            set
            {
                mAlignHorz = value;
                CellStyle.Alignment = value == XLAlignHorzEnum.Left ? HorizontalAlignment.Left : value == XLAlignHorzEnum.Center ? HorizontalAlignment.Center : value == XLAlignHorzEnum.Right ? HorizontalAlignment.Right : HorizontalAlignment.General;
            }
        }

        public XLAlignVertEnum AlignVert
        {
            get { return mAlignVert; }
            set
            {
                mAlignVert = value;
                CellStyle.VerticalAlignment = value == XLAlignVertEnum.Top ? VerticalAlignment.Top : value == XLAlignVertEnum.Center ? VerticalAlignment.Center : VerticalAlignment.Bottom;
            }
        }

        public bool WordWrap
        {
            get { return CellStyle.WrapText; }
            set { CellStyle.WrapText = value; }
        }

        public string Format
        {
            get { return mFormat; }
            set
            {
                mFormat = value;
                CellStyle.DataFormat = mBook.Book.CreateDataFormat().GetFormat(value);
            }
        }

        private IFont FontOfStyle()
        {
            if (mFont == null)
            {
                mFont = mBook.Book.CreateFont();
                mFont.FontName = mBook.DefaultFont.Name;
                mFont.FontHeightInPoints = mBook.DefaultFont.SizeInPoints;
                CellStyle.SetFont(mFont);
            }
            return mFont;
        }

        private short PaletteIndex(Color c)
        {
            if (c.IsEmpty)
            {
                return HSSFColor.Automatic.Index;
            }
            HSSFColor found = mBook.Book.GetCustomPalette().FindSimilarColor(c.R, c.G, c.B);
            return found == null ? HSSFColor.Automatic.Index : found.Indexed;
        }
    }
}
