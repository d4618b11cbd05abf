/*
 * Shows a masstrack's records as one tab page per transmitter, each page holding a flex grid with
 * three fixed header rows and one row per record. Either Start overload stores Masstrack and
 * StatisticsDecimals, takes the transmitter list from the item list, reuses or creates the page
 * and grid for each index, builds columns from the first record, fills rows, then restores saved
 * column widths or auto-sizes. The toolbar reopens a file (which runs Start again), exports every
 * page to an Excel file, or prints the selected grid. Pages and grids are found again by names
 * built from their index, so creation, lookup, export and width saving all rely on that naming.
 * Window position is restored on Load; position and column widths are saved on FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using System.Windows.Forms;
using TelsaVan;
using C1.Win.C1FlexGrid;

namespace WinSD9
{
    /// <summary>
    /// Masstrackビューアの表示、処理を行います。
    /// </summary>
    public partial class MasstrackViewer : TelsaVan.ChildRibbonForm
    {
        #region "プロパティ"

        /// <summary>
        /// Shared by all the methods below; Open, SaveToExcel and the column-width methods
        /// dereference it, so Start must have set it before they run.
        /// </summary>
        public WSD9Masstrack Masstrack { get; set; }
        /// <summary>
        /// Reassigned from Masstrack.ItemList by Start and by the column-width methods; the order
        /// of this list decides which page index each transmitter gets.
        /// </summary>
        public List<IWSD9Transmitter> Transmitters { get; set; }
        /// <summary>
        /// Decimal places used only for the Average, Range and StdDev cells in AddParameters; the
        /// raw value cell keeps the item's own decimals.
        /// </summary>
        public int StatisticsDecimals { get; set; }

        /// <summary>
        /// Incremented before use by CreateNewFileName, so the first generated name uses 1.
        /// </summary>
        public int UntitledCount { get; set; }

        #endregion

        /// <summary>
        /// Localizer section for the one-argument GetText; the HKey constants below are keys inside
        /// it.
        /// </summary>
        private const string HSecMasstrackViewer = "MasstrackViewer";
        private const string HKeyfromTitle = "fromTitle";
        private const string HKeygridColCreatedAt = "gridColCreatedAt";
        private const string HKeygridColValue = "gridColValue";
        private const string HKeygridColAverage = "gridColAverage";
        private const string HKeygridColRange = "gridColRange";
        private const string HKeygridColStdDev = "gridColStdDev";
        private const string HKeysavePFTitle = "savePFTitle";
        private const string HKeyopenPFTitle = "openPFTitle";
        private const string HKeytxtPrintedAt = "txtPrintedAt";
        private const string HKeytxtPrintedReport = "txtPrintedReport";
        private const string HKeytxtPrintReportPageIndex = "txtPrintReportPageIndex";
        private const string HKeybutOpenTTip = "butOpenTTip";
        private const string HKeybutSaveTTip = "butSaveTTip";
        private const string HKeybutPrintTTip = "butPrintTTip";
        /// <summary>
        /// Index 0 yields "dpageTxm0" and "fgTxm0", the page and grid the designer creates, so
        /// Start reuses them for the first transmitter and creates pages only for later ones.
        /// </summary>
        private const string txtPageNameFormat = "dpageTxm{0:D}";
        private const string txtGridNameFormat = "fgTxm{0:D}";

        /// <summary>
        /// Second localizer section, read only through the two-argument GetText for the untitled
        /// file name template.
        /// </summary>
        private const string HSecMasstrack = "MasstrackWizard";
        private const string HKeytxtUntitled = "txtUntitled";

        public const string HKeyHelpMain = "HelpMain";

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MasstrackViewer()
        {
            // Must run first, because ChangeTheme and SetLanguage write tooltips on buttons
            // created here.
            InitializeComponent();

            // Masstrack is still null here, so the title set through SetLanguage is the plain
            // localized title.
            ChangeTheme();
        }

        /// <summary>
        /// フォームのロード時の処理を行います。
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベントデータ</param>
        private void MasstrackViewer_Load(object sender, EventArgs e)
        {
            // Restores the window position saved by FormClosed.
            WinSD9Globals.Settings.LoadWindowPosition(this);
        }

        /// <summary>
        /// フォームの終了時の処理を行います。
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベントデータ</param>
        private void MasstrackViewer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Position and column widths are saved on close; SaveColumnWidth walks
            // Masstrack.ItemList, so it expects a Start call to have set Masstrack.
            WinSD9Globals.Settings.SaveWindowPosition(this);

            SaveColumnWidth();
        }

        private void MasstrackViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// ヘルプ画面を表示します。
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベントデータ</param>
        private void MasstrackViewer_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true in the designer, so every key reaches the form before the focused
            // grid and the help manager decides whether to react.
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        /// <summary>
        /// テキストを切り替えます。
        /// </summary>
        public void SetLanguage()
        {
            // Can be called again after a language change; the title is rebuilt so the file name
            // prefix is kept.
            UpdateFormTitle();
            butOpen.ToolTipText = GetText(HKeybutOpenTTip);
            butSave.ToolTipText = GetText(HKeybutSaveTTip);
            butPrint.ToolTipText = GetText(HKeybutPrintTTip);
        }

        /// <summary>
        /// テーマを切り替える
        /// </summary> 
        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);
            SetLanguage();
        }

        /// <summary>
        /// テキストを取得します。
        /// </summary>  
        /// <remarks>
        /// [in]テキストのキー
        /// </remarks>
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecMasstrackViewer, key);
        }

        private string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }

        /// <summary>
        /// フォームのタイトルを更新します。
        /// </summary> 
        private void UpdateFormTitle()
        {
            // No masstrack or no file name gives the bare localized title; otherwise
            // C:\data\run1.mtcx gives "run1.mtcx - " followed by the title.
            if (Masstrack == null || string.IsNullOrEmpty(Masstrack.FileName))
            {
                this.Text = GetText(HKeyfromTitle);
                return;
            }

            String s = Path.GetFileName(Masstrack.FileName);
            this.Text = String.Format("{0} - {1}", s, GetText(HKeyfromTitle));
        }

        /// <summary>
        /// ファイルのフルパスを取得します。
        /// </summary> 
        public string CreateNewFileName()
        {
            // The localized template is a format string whose {0} receives the counter; a template
            // "Untitled{0}" with count 2 gives the masstrack folder plus "Untitled2.mtcx".
            String s = WinSD9Globals.Settings.AppFolderMasstrack;
            String t = GetText(HSecMasstrack, HKeytxtUntitled);

            // Each call advances the counter, so repeated calls in one session give different
            // names.
            UntitledCount++;
            s = Path.Combine(s, string.Format(t, UntitledCount)) + string.Format(".{0}", "mtcx");

            return s;
        }

        /// <summary>
        /// アイテムリスト、データ値を取得してMasstrackViewerを更新する
        /// \remarks Masstrackを作成したときに呼び出す
        /// </summary>
        public void Start(WSD9Masstrack masstrack, int statisticsDecimals)
        {
            // Both values are stored before the empty check, so with no records the form keeps the
            // new masstrack but its pages and title are left unchanged.
            Masstrack = masstrack;
            StatisticsDecimals = statisticsDecimals;

            if (Masstrack.Records.Count == 0)
            {
                return;
            }

            //FlexGridColumnListを更新
            Transmitters = Masstrack.ItemList.GetTransmitters();

            // The loop index ties each transmitter to a page and grid name; pages beyond the
            // current transmitter count are not removed.
            int index = 0;
            foreach (IWSD9Transmitter txm in Transmitters)
            {
                string pageName = string.Format(txtPageNameFormat, index);
                string gridName = string.Format(txtGridNameFormat, index);

                //データシートに対応したページが存在するかチェック
                C1.Win.C1Command.C1DockingTabPage page = dtabViewer.TabPages[pageName];
                // A newly created page is looked up again by name, so the code below handles new
                // and existing pages the same way.
                if (page == null)
                {
                    //データシートを作成する
                    CreateNewTransmitterPage(pageName, gridName);
                    page = dtabViewer.TabPages[pageName];
                }

                //送信機用のページを更新する
                page.Text = txm.Title;
                // Text is the tab label; CaptionText is the caption shown above the grid, since
                // CaptionVisible is set.
                page.CaptionText = txm.TitleForList;

                //データシートにFlexGridColumnEntryをコレクションする
                C1FlexGrid grid = page.Controls[gridName] as C1FlexGrid;
                // CreateColumns resets the grid to its three header rows before AddParameters
                // appends one row per record, so running Start again rebuilds the grid instead of
                // adding to it.
                if (grid != null)
                {
                    CreateColumns(index, grid);
                    AddParameters(index, grid);
                }

                // Widths saved under the form name take priority; only if none are found are
                // columns sized over rows 1 to last and all columns with 10 extra pixels. Row 0,
                // which holds the merged item titles, is not measured.
                if (!RestoreColumnWidth(grid)) {
                    grid.AutoSizeCols(1, 0, grid.Rows.Count - 1, grid.Cols.Count - 1, 10, C1.Win.C1FlexGrid.AutoSizeFlags.None);
                }

                index++;
            }

            // Updated last so the title shows the file name of the masstrack just loaded.
            UpdateFormTitle();
        }

        /// <summary>
        /// アイテムリスト、データ値を取得してMasstrackViewerを更新する
        /// \remarks Masstrackを開いたときに呼び出す
        /// </summary>
        public void Start(String fileName, WSD9Transmitters transmitters, int statisticsDecimals)
        {

            //アイテムリストを作成する
            Masstrack = new WSD9Masstrack(transmitters, new WSD9ItemList(this));
            // A fresh masstrack with an item list bound to this form replaces the current one
            // before opening; if Open fails the method returns with that unopened object kept and
            // StatisticsDecimals unchanged.
            if (!Masstrack.Open(fileName))
            {
                return;
            }

            StatisticsDecimals = statisticsDecimals;

            if (Masstrack.Records.Count == 0)
            {
                return;
            }

            //FlexGridColumnListを更新
            Transmitters = Masstrack.ItemList.GetTransmitters();

            // From here the page building matches the other overload; a change to how pages are
            // built has to be made in both.
            int index = 0;
            foreach (IWSD9Transmitter txm in Transmitters)
            {
                string pageName = string.Format(txtPageNameFormat, index);
                string gridName = string.Format(txtGridNameFormat, index);

                //データシートに対応したページが存在するかチェック
                C1.Win.C1Command.C1DockingTabPage page = dtabViewer.TabPages[pageName];
                if (page == null)
                {
                    //データシートを作成する
                    CreateNewTransmitterPage(pageName, gridName);
                    page = dtabViewer.TabPages[pageName];
                }

                //送信機用のページを更新する
                page.Text = txm.Title;
                page.CaptionText = txm.TitleForList;

                //データシートにFlexGridColumnEntryをコレクションする
                C1FlexGrid grid = page.Controls[gridName] as C1FlexGrid;
                if (grid != null)
                {
                    CreateColumns(index, grid);
                    AddParameters(index, grid);
                }

                if (!RestoreColumnWidth(grid)) {
                    grid.AutoSizeCols(1, 0, grid.Rows.Count - 1, grid.Cols.Count - 1, 10, C1.Win.C1FlexGrid.AutoSizeFlags.None);
                }

                index++;
            }

            UpdateFormTitle();
        }

        /// <summary>
        /// データシート用のグリッドを作成する
        /// </summary>
        private void CreateColumns(int txmIndex, C1FlexGrid grid)
        {
            // Header labels for row 1; row 2 of each column carries the unit.
            string strValue = GetText(HKeygridColValue);
            string strAverage = GetText(HKeygridColAverage);
            string strRange = GetText(HKeygridColRange);
            string strStdDev = GetText(HKeygridColStdDev);

            //ひとつサンプルのアイテムを取得する
            WSD9MasstrackRecord r = Masstrack.Records[0];

            //データシートテキストの作成
            grid.Rows.Count = 3;
            // Rows 0 to 2 are all fixed: row 0 holds column captions and merged item titles, row 1
            // the kind label, row 2 the unit. Cols.Count = 1 drops every column except the
            // timestamp. Columns come from record 0, so every record must list its parameters in
            // the same order, because AddParameters writes cells in sequence.
            grid.Rows.Fixed = 3;
            grid.Cols.Count = 1;
            grid.Cols.Fixed = 0;

            grid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            // Row 0 is three times the height of row 1 so that titles wrapped by WordWrap fit.
            grid.Rows[0].Height = 3 * grid.Rows[1].HeightDisplay;
            grid.Styles.Normal.WordWrap = true;

            //行列マージ
            grid.AllowMerging = AllowMergingEnum.Spill;
            // Spill merging, allowed for row 0, lets an item title show across the statistic
            // columns that follow its value column.
            grid.Rows[0].AllowMerging = true;

            int col = 0;
            // Column 0 holds each record's creation time and cannot be edited.
            grid.Cols[col].DataType = (typeof(DateTime));
            grid.Cols[(col)].Caption = GetText(HKeygridColCreatedAt);
            grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterBottom;
            grid.Cols[col].TextAlign = TextAlignEnum.LeftCenter;
            grid.Cols[col].AllowEditing = false;

            //日時書式は現在のカルチャから変更する
            //各言語の日付表現に対応
            CultureInfo culture = new CultureInfo(WinSD9Globals.Settings.UICultureName);
            // Short date pattern of the UI culture plus a 24-hour time, e.g. ja-JP gives
            // "yyyy/MM/dd HH:mm:ss" and en-US gives "M/d/yyyy HH:mm:ss".
            grid.Cols[col].Format = culture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";

            // The timestamp column has no unit, so row 2 stays empty.
            grid.SetData(1, col, strValue);
            grid.SetData(2, col, string.Empty);

            //アイテムリストからindexとvariationのリストを作成
            foreach (WSD9MasstrackParameter p in r.Parameters)
            {
                //送信機ごとのアイテムリストを取得する
                WSD9ItemListElement e = Masstrack.ItemList[p.ItemListElementIndex];

                // A parameter whose item list index does not resolve gets no column; AddParameters
                // skips the same parameters, which keeps cells aligned with columns.
                if (e != null)
                {
                    WSD9Item item = e.Item;
                    // The unit comes from the item's first variable and is repeated under every
                    // column of that item.
                    string strUnit = e.Transmitter.GetUnit(item, item.Variables[0]).Title;

                    // Each resolved item gets one string column for its displayed value.
                    grid.Cols.Add();
                    col = grid.Cols.Count - 1;
                    grid.Cols[col].DataType = (typeof(string));
                    grid.Cols[col].Caption = item.Title;
                    grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterBottom;
                    grid.Cols[col].TextAlign = TextAlignEnum.LeftCenter;
                    grid.Cols[col].AllowEditing = false;

                    grid.SetData(1, col, strValue);
                    grid.SetData(2, col, strUnit);

                    //個別アイテムの種類が統計ならば列を追加する　Average、Range、StdDev
                    if (item != null && item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable)
                    {
                        grid.Cols.Add();
                        col = grid.Cols.Count - 1;
                        grid.Cols[col].DataType = (typeof(double));
                        grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterBottom;
                        grid.Cols[col].TextAlign = TextAlignEnum.RightCenter;
                        grid.Cols[col].AllowEditing = false;

                        grid.SetData(1, col, strAverage);
                        grid.SetData(2, col, strUnit);

                        grid.Cols.Add();
                        col = grid.Cols.Count - 1;
                        grid.Cols[col].DataType = (typeof(double));
                        grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterBottom;
                        grid.Cols[col].TextAlign = TextAlignEnum.RightCenter;
                        grid.Cols[col].AllowEditing = false;

                        grid.SetData(1, col, strRange);
                        grid.SetData(2, col, strUnit);

                        grid.Cols.Add();
                        col = grid.Cols.Count - 1;
                        grid.Cols[col].DataType = (typeof(double));
                        grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterBottom;
                        grid.Cols[col].TextAlign = TextAlignEnum.RightCenter;
                        grid.Cols[col].AllowEditing = false;

                        grid.SetData(1, col, strStdDev);
                        grid.SetData(2, col, strUnit);

                        //アイテム名のセルを結合
                        grid.Cols[col-3].Caption = string.Empty;
                        CellRange c = grid.GetCellRange(0, col-3, 0, col);
                        c.Data = item.Title;
                    }
                }
            }
        }

        /// <summary>
        /// データシート列に[data]を追加します。
        /// </summary>
        private void AddParameters(int txmIndex, C1FlexGrid grid)
        {
            foreach (WSD9MasstrackRecord record in Masstrack.Records)
            {
                // Rows are appended after the three fixed rows, so record k lands on row 3 + k.
                Row row = grid.Rows.Add();
                int colIndex = 0;

                // colIndex advances in the order CreateColumns built the columns: timestamp, then
                // per resolved parameter its value and, for Variable items, the three statistics.
                grid.SetData(row.Index, colIndex++, record.CreatedAt);

                //送信機ごとのアイテムリストを取得する
                foreach (WSD9MasstrackParameter p in record.Parameters)
                {
                    WSD9ItemListElement e = Masstrack.ItemList[p.ItemListElementIndex];

                    if (e != null)
                    {
                        WSD9Item item = e.Item;
                        IWSD9Transmitter txm = e.Transmitter;

                        // A clone is edited so that setting Value and Decimals leaves the item in
                        // the item list unchanged; the transmitter then formats the clone as text.
                        WSD9Item tmp = item.Clone();
                        tmp.Variables[0].Value = p.Value;

                        grid.SetData(row.Index, colIndex++, txm.GetItemValue(tmp, 0, WSD9Utility.ItemDisplayMode.ValueOnly));

                        //個別アイテムの種類が統計ならば値を追加する　Average、Range、StdDev
                        if (item != null && item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable)
                        {
                            // Decimals change only after the raw value is formatted, so the value
                            // keeps the item's own precision and the statistics use
                            // StatisticsDecimals.
                            tmp.Variables[0].Decimals = StatisticsDecimals;

                            tmp.Variables[0].Value = p.Average;
                            grid.SetData(row.Index, colIndex++, txm.GetItemValue(tmp, 0, WSD9Utility.ItemDisplayMode.ValueOnly));

                            tmp.Variables[0].Value = p.Range;
                            grid.SetData(row.Index, colIndex++, txm.GetItemValue(tmp, 0, WSD9Utility.ItemDisplayMode.ValueOnly));

                            tmp.Variables[0].Value = p.StdDev;
                            grid.SetData(row.Index, colIndex++, txm.GetItemValue(tmp, 0, WSD9Utility.ItemDisplayMode.ValueOnly));
                        }
                    }                   
                }
            }
        }

        /// <summary>
        /// データシート用のグリッドを作成する
        /// </summary>
        private void CreateNewTransmitterPage(string pageName, string gridName)
        {
            C1.Win.C1Command.C1DockingTabPage page = new C1.Win.C1Command.C1DockingTabPage();
            page.Name = pageName;
            // The count before adding equals the new page's position.
            page.TabIndex = (dtabViewer.TabPages).Count;
            dtabViewer.TabPages.Add(page);

            //datasheet
            C1FlexGrid grid = new C1FlexGrid();
            // The name must match txtGridNameFormat, because GetGrid, Start and the width methods
            // find the grid by name; the other settings copy those of the designer grid fgTxm0.
            grid.Name = gridName;
            grid.Dock = DockStyle.Fill;
            grid.Location = new System.Drawing.Point(0, 20);
            grid.Rows.DefaultSize = 17;
            page.Controls.Add(grid);
        }

        /// <summary>
        /// 統計値ファイルを開きます
        /// </summary>
        /// <returns></returns>
        private bool Open()
        {
            // Opens a masstrack file into the current object and rebuilds the view.
            OpenFileDialog dlg = new OpenFileDialog();
            bool ret = false;

            dlg.Filter = WinSD9Globals.MasstrackFilterString;
            dlg.FilterIndex = 1;
            dlg.Title = GetText(HKeyopenPFTitle);
            // With no file name the dialog starts in the masstrack folder; otherwise it starts in
            // the current file's folder.
            if (Masstrack.FileName == string.Empty)
            {
                dlg.InitialDirectory = WinSD9Globals.Settings.AppFolderMasstrack;
            }
            else
            {
                dlg.InitialDirectory = Path.GetDirectoryName(Masstrack.FileName);
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The same Masstrack object is reopened, and Start rebuilds the pages with the
                // current StatisticsDecimals; on cancel or a failed open it returns false and the
                // grids stay as they were.
                ret = Masstrack.Open(dlg.FileName);
                if (ret)
                {
                    Start(Masstrack, StatisticsDecimals);
                }
            }

            return ret;
        }

        /// <summary>
        /// 統計値をExcelファイルに保存します。
        /// </summary>
        /// <returns>成功した場合はtrue</returns>
        private bool SaveToExcel()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            bool ret = false;

            try
            {
                dlg.Filter = WinSD9Globals.MasstrackExcelFilterString;
                dlg.FilterIndex = 0;
                dlg.Title = GetText(HKeysavePFTitle);

                // The default name is the current file or a new untitled name with its extension
                // swapped for .xls, e.g. C:\data\run1.mtcx gives run1.xls in C:\data. Each use of
                // an untitled name advances UntitledCount.
                string s = Masstrack.FileName;
                if (s == string.Empty)
                {
                    s = CreateNewFileName();
                }

                string ext = Path.GetExtension(s);
                s = s.Replace(ext, string.Empty);
                s += ".xls";
                dlg.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(s));
                dlg.FileName = Path.GetFileName(s);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    //送信機ごとのページをシートとして保存する
                    for (int i = 0; i < dtabViewer.TabPages.Count; i++)
                    {
                        // Page and grid are found by name for each tab index; each grid is written
                        // to the chosen file under its tab text as the sheet name, with header
                        // rows and displayed formatting.
                        C1FlexGrid grid = GetGrid(i);
                        C1.Win.C1Command.C1DockingTabPage page = GetPage(i);
                        if (page != null && grid != null)
                        {
                            grid.SaveExcel(dlg.FileName, page.Text, FileFlags.IncludeFixedCells | FileFlags.AsDisplayed);
                        }
                    }

                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown with the save title and gives false; the dialog is
                // disposed on both paths.
                MessageBox.Show(ex.Message, GetText(HKeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ret = false;
            }

            dlg.Dispose();

            return ret;
        }

        /// <summary>
        /// Masstrackをプリンタへ送信する。
        /// </summary>
        public void PrintMasstrack()
        {
            // Read once so the date and time in the footer come from the same moment.
            DateTime tmp = DateTime.Now;

            string s = GetText(HKeytxtPrintedAt);

            // Only the grid of the selected tab is printed; with none found nothing happens.
            C1FlexGrid p = GetCurrentGrid();

            if (p != null)
            {
                // The footer template receives the long date as {0} and the long time as {1}, then
                // the page index text is appended; page setup and print dialogs let the user
                // change or cancel.
                p.PrintParameters.Footer = string.Format(s, tmp.ToLongDateString(), tmp.ToLongTimeString());
                p.PrintParameters.Footer += GetText(HKeytxtPrintReportPageIndex);
                p.PrintParameters.Header = GetText(HKeytxtPrintedReport);
                p.PrintParameters.PrintDocument.PrinterSettings.DefaultPageSettings.Landscape = true;
                p.PrintGrid(this.Name, PrintGridFlags.ShowPageSetupDialog | PrintGridFlags.ShowPrintDialog);
            }
        }

        public C1FlexGrid GetCurrentGrid()
        {
            // The grid name is built from SelectedIndex, so this relies on the selected tab's
            // position matching the number in its page name.
            string txtGridName = string.Format(txtGridNameFormat, dtabViewer.SelectedIndex);
            return dtabViewer.SelectedTab.Controls[txtGridName] as C1FlexGrid;
        }

        public C1FlexGrid GetGrid(int pageIndex)
        {
            // Works by name rather than position and returns null when the page or its grid is
            // missing.
            C1.Win.C1Command.C1DockingTabPage page = GetPage(pageIndex);

            if (page != null)
            {
                String s = String.Format(txtGridNameFormat, pageIndex);
                return page.Controls[s] as C1FlexGrid;
            }

            return null;
        }

        public C1.Win.C1Command.C1DockingTabPage GetPage(int pageIndex)
        {
            string txtPageName = String.Format(txtPageNameFormat, pageIndex);
            // Returns null when no page has that name.
            return dtabViewer.TabPages[txtPageName] as C1.Win.C1Command.C1DockingTabPage;
        }

        /// <summary>
        /// 各送信機ページの列幅をxmlファイルに保存する
        /// </summary>
        private void SaveColumnWidth()
        {
            //アイテムリストを取得する
            Transmitters = Masstrack.ItemList.GetTransmitters();

            int index = 0;
            foreach (IWSD9Transmitter txm in Transmitters)
            {
                string pageName = string.Format(txtPageNameFormat, index);
                string gridName = string.Format(txtGridNameFormat, index);

                //データシートに対応したページが存在するかチェック
                C1.Win.C1Command.C1DockingTabPage page = dtabViewer.TabPages[pageName];
                if (page != null)
                {
                    C1FlexGrid grid = page.Controls[gridName] as C1FlexGrid;
                    if (grid != null)
                    {
                        WinSD9Globals.Settings.SaveColumnWidth(this.Name, grid);
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// 各送信機ページの列幅をxmlファイルから取得する
        /// </summary>
        private void RestoreColumnWidth()
        {
            //アイテムリストを取得する
            Transmitters = Masstrack.ItemList.GetTransmitters();

            int index = 0;
            foreach (IWSD9Transmitter txm in Transmitters)
            {
                string pageName = string.Format(txtPageNameFormat, index);
                string gridName = string.Format(txtGridNameFormat, index);

                //データシートに対応したページが存在するかチェック
                C1.Win.C1Command.C1DockingTabPage page = dtabViewer.TabPages[pageName];
                if (page != null)
                {
                    C1FlexGrid grid = page.Controls[gridName] as C1FlexGrid;
                    if (grid != null)
                    {
                        WinSD9Globals.Settings.GetColumnWidth(this.Name, grid);
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// False for a null grid or when settings has no saved widths, which tells Start to
        /// auto-size.
        /// </summary>
        private bool RestoreColumnWidth(C1FlexGrid grid)
        {
            bool blnRet = false;
            if (grid != null)
            {
                blnRet = WinSD9Globals.Settings.GetColumnWidth(this.Name, grid);
            }

            return blnRet;
        }


        /// <summary>
        /// 開くボタンクリック時の処理を行います
        /// </summary> 
        private void butOpen_Click(object sender, System.EventArgs e)
        {
            // The result is not used; on cancel or failure the current view stays.
            Open();
        }

        /// <summary>
        /// 保存ボタンクリック時の処理を行います
        /// </summary> 
        private void butSave_Click(object sender, System.EventArgs e)
        {
            // SaveToExcel reports its own errors, so its result is not needed here.
            SaveToExcel();
        }

        /// <summary>
        /// 印刷ボタンクリック時の処理を行います
        /// </summary> 
        private void butPrint_Click(object sender, System.EventArgs e)
        {
            // Prints only the grid of the selected tab.
            PrintMasstrack();
        }
    }
}
