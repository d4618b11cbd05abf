// Stands in for ComponentOne's C1FlexGrid printing (PrintGrid, PrintParameters) and Excel export (SaveExcel, written through the C1Excel stand-in).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.C1Excel;

namespace C1.Win.C1FlexGrid
{
    public class GridPrinter
    {
        internal GridPrinter(C1FlexGrid grid)
        {
            PrintDocument = new PrintDocument();
        }

        // Header and footer: "left\tcenter\tright", with {0} for the page number and {1} for the page count.
        public string Header { get; set; }
        public string Footer { get; set; }
        public PrintDocument PrintDocument { get; private set; }
    }

    public partial class C1FlexGrid
    {
        public void SaveExcel(string fileName, FileFlags flags)
        {
            SaveExcel(fileName, null, flags);
        }

        // With a sheet name the sheet is put into the workbook already in the file (replacing one of that name); without, the file holds just this grid.
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            C1XLBook book = new C1XLBook();
            XLSheet sheet = book.Sheets[0];
            if (!string.IsNullOrEmpty(sheetName))
            {
                if (sheetName.Length > 31)
                {
                    sheetName = sheetName.Substring(0, 31);
                }
                if (File.Exists(fileName))
                {
                    book.Load(fileName);
                    book.Sheets.Remove(sheetName);
                    sheet = book.Sheets.Add(sheetName);
                }
                else
                {
                    sheet.Name = sheetName;
                }
            }
            bool withFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool asDisplayed = (flags & FileFlags.AsDisplayed) != 0;
            var rows = new List<int>();
            var cols = new List<int>();
            for (int r = withFixed ? 0 : Rows.Fixed; r < Rows.Count; r++)
            {
                // Hidden rows and columns are left out whatever the flags say. C1FlexGrid exports
                // them unless FileFlags.VisibleOnly is given.
                if (Rows[r].Visible)
                {
                    rows.Add(r);
                }
            }
            for (int c = withFixed ? 0 : Cols.Fixed; c < Cols.Count; c++)
            {
                if (Cols[c].Visible)
                {
                    cols.Add(c);
                }
            }
            var styles = new Dictionary<string, XLStyle>();
            var merged = new HashSet<long>();
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < cols.Count; j++)
                {
                    int r = rows[i], c = cols[j];
                    object value = asDisplayed || r < Rows.Fixed ? (object)GetDataDisplay(r, c) : GetData(r, c);
                    if (value is System.Drawing.Image)
                    {
                        value = null;
                    }
                    XLCell cell = sheet[i, j];
                    cell.Value = value is string && ((string)value).Length == 0 ? null : value;
                    cell.Style = ExcelStyle(book, styles, ResolveStyle(r, c, false), r, c);
                    CellRange rg = MergedRange(r, c);
                    if (!rg.IsSingleCell && rg.TopRow == r && rg.LeftCol == c && merged.Add(((long)r << 32) | (uint)c))
                    {
                        int i2 = rows.IndexOf(rg.BottomRow), j2 = cols.IndexOf(rg.RightCol);
                        if (i2 >= i && j2 >= j)
                        {
                            sheet.MergedCells.Add(new XLCellRange(sheet, i, i2, j, j2));
                        }
                    }
                }
            }
            for (int j = 0; j < cols.Count; j++)
            {
                sheet.SetColumnWidthPixels(j, Cols[cols[j]].Width);
            }
            // The file is always written as .xls through the C1XLBook here, even when the name
            // ends in .xlsx. C1FlexGrid's SaveExcel can also produce OpenXml workbooks.
            book.Save(fileName);
        }

        private XLStyle ExcelStyle(C1XLBook book, Dictionary<string, XLStyle> cache, CellStyle s, int row, int col)
        {
            int a = (int)s.TextAlign;
            XLAlignHorzEnum horz = a / 3 == 0 ? XLAlignHorzEnum.Left : a / 3 == 1 ? XLAlignHorzEnum.Center : a / 3 == 2 ? XLAlignHorzEnum.Right : XLAlignHorzEnum.General;
            XLAlignVertEnum vert = a % 3 == 0 ? XLAlignVertEnum.Top : a % 3 == 1 ? XLAlignVertEnum.Center : XLAlignVertEnum.Bottom;
            Font font = s.Font ?? Font;
            string fmt = row >= Rows.Fixed ? Cols[col].Format : null;
            string key = string.Join("|", s.BackColor.ToArgb(), s.ForeColor.ToArgb(), font.Name, font.SizeInPoints, font.Style, horz, vert, s.WordWrap, fmt);
            XLStyle x;
            if (!cache.TryGetValue(key, out x))
            {
                x = new XLStyle(book);
                Color back = s.BackColor;
                if (!back.IsEmpty && back.ToArgb() != Color.White.ToArgb() && back.ToArgb() != SystemColors.Window.ToArgb())
                {
                    x.BackColor = back;
                }
                if (!s.ForeColor.IsEmpty)
                {
                    x.ForeColor = s.ForeColor;
                }
                x.Font = font;
                x.AlignHorz = horz;
                x.AlignVert = vert;
                x.WordWrap = s.WordWrap;
                if (!string.IsNullOrEmpty(fmt) && fmt.Length > 1)
                {
                    x.Format = fmt;
                }
                cache[key] = x;
            }
            return x;
        }

        // Prints all rows page by page (scaled to the page width when asked), with the header and footer of PrintParameters.
        public bool PrintGrid(string docName, PrintGridFlags flags)
        {
            if (mEditor != null)
            {
                FinishEditing();
            }
            EnsureLayout();
            PrintDocument doc = PrintParameters.PrintDocument;
            doc.DocumentName = docName;
            var pageStarts = new List<int>();
            int page = 0;
            PrintPageEventHandler handler = (s, e) =>
            {
                Rectangle mb = e.MarginBounds;
                // Header and footer are drawn in the grid's own Font. C1FlexGrid's PrintParameters
                // has separate HeaderFont and FooterFont properties for them, which this
                // GridPrinter lacks.
                Font hf = Font;
                Font ff = Font;
                int headerH = string.IsNullOrEmpty(PrintParameters.Header) ? 0 : (int)hf.GetHeight(e.Graphics) + 6;
                int footerH = string.IsNullOrEmpty(PrintParameters.Footer) ? 0 : (int)ff.GetHeight(e.Graphics) + 6;
                int totalW = mColLeft[Cols.Count];
                // Columns never continue on further pages. A grid wider than the margins shrinks
                // only with FitToPageWidth; otherwise it runs past the right margin. C1FlexGrid
                // prints the remaining columns on additional pages.
                float scale = (flags & PrintGridFlags.FitToPageWidth) != 0 && totalW > mb.Width ? (float)mb.Width / totalW : 1f;
                int bodyH = (int)((mb.Height - headerH - footerH) / scale) - FixedHeight;
                if (pageStarts.Count == 0)
                {
                    int start = Rows.Fixed;
                    pageStarts.Add(start);
                    for (int r = Rows.Fixed; r < Rows.Count; r++)
                    {
                        if (mRowTop[r + 1] - mRowTop[start] > bodyH && r > start)
                        {
                            start = r;
                            pageStarts.Add(start);
                        }
                    }
                }
                int first = pageStarts[page];
                int last = page + 1 < pageStarts.Count ? pageStarts[page + 1] : Rows.Count;
                PrintText(e.Graphics, PrintParameters.Header, hf, new Rectangle(mb.Left, mb.Top, mb.Width, headerH), page + 1, pageStarts.Count);
                PrintText(e.Graphics, PrintParameters.Footer, ff, new Rectangle(mb.Left, mb.Bottom - footerH, mb.Width, footerH), page + 1, pageStarts.Count);
                var state = e.Graphics.Save();
                e.Graphics.TranslateTransform(mb.Left, mb.Top + headerH);
                e.Graphics.ScaleTransform(scale, scale);
                Rectangle all = new Rectangle(0, 0, Math.Max(1, totalW), Math.Max(1, FixedHeight + mRowTop[last] - mRowTop[first]));
                DrawArea(e.Graphics, 0, Rows.Fixed, 0, Cols.Count, 0, 0, all);
                DrawArea(e.Graphics, first, last, 0, Cols.Count, 0, FixedHeight - mRowTop[first], new Rectangle(0, FixedHeight, all.Width, all.Height - FixedHeight));
                e.Graphics.Restore(state);
                page++;
                e.HasMorePages = page < pageStarts.Count;
            };
            doc.BeginPrint += (s, e) => { pageStarts.Clear(); page = 0; };
            doc.PrintPage += handler;
            try
            {
                if ((flags & PrintGridFlags.ShowPageSetupDialog) != 0)
                {
                    using (PageSetupDialog dlg = new PageSetupDialog { Document = doc })
                    {
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                }
                if ((flags & PrintGridFlags.ShowPreviewDialog) != 0)
                {
                    using (PrintPreviewDialog dlg = new PrintPreviewDialog { Document = doc })
                    {
                        dlg.ShowDialog(this);
                    }
                    return true;
                }
                if ((flags & PrintGridFlags.ShowPrintDialog) != 0)
                {
                    using (PrintDialog dlg = new PrintDialog { Document = doc, UseEXDialog = true })
                    {
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                }
                doc.Print();
                return true;
            }
            finally
            {
                doc.PrintPage -= handler;
            }
        }

        private static void PrintText(Graphics g, string text, Font font, Rectangle rc, int page, int pages)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            string[] parts = text.Split('\t');
            StringAlignment[] align = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                string t;
                try
                {
                    t = string.Format(parts[i], page, pages);
                }
                catch (FormatException)
                {
                    t = parts[i];
                }
                using (StringFormat sf = new StringFormat { Alignment = align[i], LineAlignment = StringAlignment.Center })
                {
                    g.DrawString(t, font, Brushes.Black, rc, sf);
                }
            }
        }
    }
}
