/*
 * Shows a scale's communication log in a grid with the newest entry on the top row, and keeps the
 * grid in step with the WSD9ScaleComHistory passed to the constructor. The constructor subscribes
 * to the history's OnNewAdded and OnUpdated events. OnNewAdded inserts the history's Current entry
 * at row 1, and OnUpdated rewrites row 1 from Current, so both rely on Current being the entry
 * shown there. A full redraw on Shown, on refresh and after clearing rebuilds the columns and then
 * adds one row per list entry, last entry first. The column order set in InitFlexGrid must match
 * the order of the SetData calls in UpdateRow.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;
using System;
using System.Windows.Forms;
using BrivaNo.Properties;
using TelsaVan;

namespace BrivaNo.Functions.Calibrator.Scales
{
    public partial class WSD9FormScaleComHistory : ChildRibbonForm
    {

        #region Constants

        /// <summary>
        /// Section and keys passed to Localizer.GetText. The section is fixed to this form, and
        /// each key selects one localized caption, tooltip or status text.
        /// </summary>
        public const string HSecForm = "WSD9FormScaleComHistory";
        public const string HKeyFormTitle = "formTitle";
        public const string HKeyItemCountLabelEmpty = "itemCountLabelEmpty";
        public const string HKeyItemCountLabel = "itemCountLabel";
        public const string HKeyItemCountLabelMany = "itemCountLabelMany";
        public const string HKeyColSentDate = "colSentDate";
        public const string HKeyColScaleTpye = "colScaleTpye";
        public const string HKeyColCommand = "colCommand";
        public const string HKeyColAnswer = "colAnswer";
        public const string HKeycolTime = "colTime";
        public const string HKeyColSettings = "colSettings";
        public const string HKeyColPort = "colPort";
        public const string HKeyColState = "colState";
        public const string HKeyNewButtonTTip = "newButtonTTip";
        public const string HKeyRefreshButtonTTip = "refreshButtonTTip";

        #endregion

        #region Localization

        /// <summary>
        /// Applies localized texts to the title and the toolbar tooltips only. Column captions are
        /// read when the grid is built, and the item count text is read whenever the count changes.
        /// </summary>
        private void SetLanguage()
        {
            Text = GetText(HKeyFormTitle);
            newButton.ToolTipText = GetText(HKeyNewButtonTTip);
            refreshButton.ToolTipText = GetText(HKeyRefreshButtonTTip);

        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        #endregion

        #region Eventhandler

        #region Interne Ereignise

        /// <summary>
        /// Stores the history, localizer and settings, and subscribes to both history events.
        /// FormClosed removes these subscriptions, so the history stops calling into this form once
        /// it is closed.
        /// </summary>
        public WSD9FormScaleComHistory(WSD9ScaleComHistory comHistory, WSD9Localizer localizer,  WSD9Settings settings)
        {
            InitializeComponent();

            ComHistory = comHistory;
            Localizer = localizer;
            Settings = settings;

            ComHistory.OnUpdated += ComHistory_OnUpdated;
            ComHistory.OnNewAdded += ComHistory_OnNewAdded;
        }


        /// <summary>
        /// Restores the saved window position before the form first appears, then applies texts for
        /// the current culture.
        /// </summary>
        private void WSD9FormScaleComHistory_Load(object sender, EventArgs e)
        {
            Settings.LoadWindowPosition(this);
            SetLanguage();
        }

        /// <summary>
        /// Saves the position that LoadWindowPosition reads back on the next Load, and removes both
        /// handlers added in the constructor.
        /// </summary>
        private void WSD9FormScaleComHistory_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.SaveWindowPosition(this);
            ComHistory.OnUpdated -= ComHistory_OnUpdated;
            ComHistory.OnNewAdded -= ComHistory_OnNewAdded;
        }


        private void WSD9FormScaleComHistory_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Fills the grid only once the form is shown, then applies the theme. ChangeTheme calls
        /// SetLanguage again, so the texts follow Settings.UICultureName.
        /// </summary>
        private void WSD9FormScaleComHistory_Shown(object sender, EventArgs e)
        {
            ShowComHistory(comHistoryFlexGrid, ComHistory);
            ChangeTheme();
        }
        #endregion

        #region Öffentliche Ereignise

        public WSD9ScaleComHistory ComHistory { get; private set; }
        public WSD9Localizer Localizer { get; set; }

        public WSD9Settings Settings { get; set; }

        /// <summary>
        /// Does nothing once the form is disposed, because its grid and labels can no longer be
        /// used. Otherwise it rewrites the top row from ComHistory.Current.
        /// </summary>
        private void ComHistory_OnUpdated(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            UpdateCurrentComEntry();
        }


        /// <summary>
        /// Uses the same disposed check as ComHistory_OnUpdated, then inserts the new Current entry
        /// as the top data row.
        /// </summary>
        private void ComHistory_OnNewAdded(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            AddNewComEntry();
        }

        #endregion

        #region GUI Ereignise

        private void newButton_Click(object sender, EventArgs e)
        {
            CreateNewComHistory();
        }

        /// <summary>
        /// Rebuilds the grid from scratch: rows added earlier by events are dropped, and every
        /// entry in the list is loaded again.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            ShowComHistory(comHistoryFlexGrid, ComHistory);
        }
        #endregion
        #endregion

        #region Methods
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // Switches the current thread's culture to the configured UI culture before
            // SetLanguage reads the texts again.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// InitFlexGrid first clears the grid down to its header row. Entries are then added from
        /// the last list index to the first, so the newest appears on top. An empty history returns
        /// true right after the header is rebuilt. Once UpdateRow rejects a row, done stays false,
        /// so itemCount stops counting from that row on.
        /// </summary>
        private bool ShowComHistory(C1FlexGrid grid, WSD9ScaleComHistory comHistory)
        {
            bool done = false;
            if (grid == null && comHistory == null)
            {
                return done;
            }

            WSD9ScaleComEntry comEntry = null;
            done = true;
            int itemCount = 0;
            InitFlexGrid(grid);
            if (comHistory.Count == 0)
            {
                return done;
            }
            // BeginUpdate and EndUpdate hold back repainting while rows are added and columns are
            // sized.
            grid.BeginUpdate();
            // With three entries, the loop visits indices 2, 1 and 0, so entry 2 lands in grid row
            // 1 and entry 0 in row 3.
            for (int index = comHistory.Count - 1; index > -1; --index)
            {
                comEntry = comHistory[index];
                Row row = grid.Rows.Add();
                done &= UpdateRow(grid, row, comEntry);
                if (done){
                    ++itemCount;
                }
            }
            grid.AutoSizeCols();
            grid.EndUpdate();
            UpdateItemCount(itemCount);
            return done;
        }

        /// <summary>
        /// Inserts Current at index 1, directly below the fixed header row 0, which keeps the
        /// newest-first order that ShowComHistory builds. Returns false without touching the grid
        /// when there is no Current entry.
        /// </summary>
        private bool AddNewComEntry()
        {
            bool done = false;
            WSD9ScaleComEntry comEntry = ComHistory.Current;
            if (comEntry == null)
            {
                return done;
            }
            Row insertedRow = comHistoryFlexGrid.Rows.Insert(1);
            done = UpdateRow(comHistoryFlexGrid, insertedRow, comEntry);
            comHistoryFlexGrid.AutoSizeCols();
            // Counts data rows as all rows minus the fixed header rows: with a header and three
            // entries, 4 - 1 gives 3.
            UpdateItemCount(comHistoryFlexGrid.Rows.Count - comHistoryFlexGrid.Rows.Fixed);
            return done;
        }

        /// <summary>
        /// Rewrites grid row 1 from Current, treating the most recently inserted entry as the one
        /// in that row. It needs at least the header plus one data row; with only the header it
        /// changes nothing and returns false.
        /// </summary>
        private bool UpdateCurrentComEntry()
        {
            bool done = false;
            WSD9ScaleComEntry comEntry = ComHistory.Current;
            if (comEntry == null || comHistoryFlexGrid.Rows.Count < 2)
            {
                return done;
            }

            Row row = comHistoryFlexGrid.Rows[1];
            done = UpdateRow(comHistoryFlexGrid, row, comEntry);
            UpdateItemCount(comHistoryFlexGrid.Rows.Count - comHistoryFlexGrid.Rows.Fixed);

            return done;
        }

        /// <summary>
        /// Chooses the empty, singular or plural text by count; 0 gives the empty text and 5 gives
        /// the plural one. The singular and plural texts are used as format strings with the count
        /// as their argument.
        /// </summary>
        private void UpdateItemCount(int itemCount)
        {
            switch (itemCount)
            {
                case 0:
                   itemCountLabel.Text = GetText(HKeyItemCountLabelEmpty);
                   break;
                
                case 1:
                    itemCountLabel.Text = String.Format(GetText(HKeyItemCountLabel), itemCount.ToString());
                    break;

                default:
                    itemCountLabel.Text = String.Format(GetText(HKeyItemCountLabelMany), itemCount.ToString());
                    break;
            }
        }

        /// <summary>
        /// Writes one entry into the row's eight cells, in the column order that InitFlexGrid sets.
        /// Returns false only when the grid, row or entry is null, and true otherwise.
        /// </summary>
        private bool UpdateRow(C1FlexGrid grid, Row row, WSD9ScaleComEntry comEntry)
        {
            bool done = false;

            if (grid == null || row == null || comEntry == null)
            {
                return done;
            }

            int colIndex = 0;
            
            grid.SetData(row.Index, colIndex++, comEntry.SendDateTime);
            grid.SetData(row.Index, colIndex++, comEntry.Scale.Name);
            grid.SetData(row.Index, colIndex++, Filter(comEntry.Command));
            grid.SetData(row.Index, colIndex++, Filter(comEntry.Answer));

            // Round-trip time in milliseconds. It stays 0 unless both times were set, since Clear
            // leaves them at MinValue. Example: an answer received 250 ms after sending gives 250.
            double timeDiff =  0;
            if (comEntry.SendDateTime > DateTime.MinValue && comEntry.ReceivedDateTime > DateTime.MinValue)
            {
                TimeSpan span = comEntry.ReceivedDateTime.Subtract(comEntry.SendDateTime);
                timeDiff =  span.TotalMilliseconds;
            }
            grid.SetData(row.Index, colIndex++, timeDiff);  
            grid.SetData(row.Index, colIndex++, comEntry.ComSettings);
            grid.SetData(row.Index, colIndex++, comEntry.PortState);
            grid.SetData(row.Index, colIndex++, comEntry.State.ToString());
     
           done = true;

            return done;
        }



        /// <summary>
        /// Makes control characters in command and answer text visible by replacing each with a
        /// bracketed name, so "W\r\n" becomes "W[CR][LF]". Null, empty or whitespace-only input
        /// comes back unchanged, so an answer of only "\r\n" is shown as is.
        /// </summary>
        private string Filter(string source)
        {
            string result = source;
            if(! string.IsNullOrWhiteSpace(source))
            {
                result = result.Replace("\x01", "[SOH]");
                result = result.Replace("\x1b", "[Esc]");
                result = result.Replace("\x04", "[EOT]");
                result = result.Replace("\x0A", "[LF]");
                result = result.Replace("\x0D", "[CR]");
                result = result.Replace("\x09", "[TAB]");
            }
            return result;
        }

        /// <summary>
        /// Setting Rows.Count to 1 drops every data row and keeps only the fixed caption row.
        /// Cols.Fixed of 0 leaves no row-header column, so the eight columns are indices 0 to 7, as
        /// UpdateRow uses them.
        /// </summary>
        private void InitFlexGrid(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return;
            }
            grid.Rows.Count = 1; 
            grid.Rows.Fixed = 1;

            grid.Cols.Count = 8; 
            grid.Cols.Fixed = 0;
           
            int colIndex = 0;

            // Send time column, formatted with the standard "G" date and time pattern.
            Column col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(DateTime);
            col.Caption = GetText(HKeyColSentDate);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.Format = "G";

            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyColScaleTpye);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyColCommand);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyColAnswer);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            // Round-trip time stored as a double and shown by "N0" without decimals, so 250.4
            // displays as 250.
            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolTime);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.Format = "N0";

            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyColSettings);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyColPort);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            col = grid.Cols[colIndex++];
            col.AllowEditing = false;
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyColState);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;


            // ListBox selection together with AutoClipboard lets whole rows be selected and
            // copied, while editing stays off for the entire grid.
            grid.AutoClipboard = true;
            grid.SelectionMode = SelectionModeEnum.ListBox;
            grid.AllowEditing = false;

            grid.ExtendLastCol = true;
        }

        /// <summary>
        /// Empties the history and clears its Current entry, then redraws. From then on
        /// UpdateCurrentComEntry ignores OnUpdated until AddNew sets a new Current.
        /// </summary>
        private void CreateNewComHistory()
        {
            if (ComHistory != null)
            {
                ComHistory.Clear();
                ComHistory.Current = null;
                ShowComHistory(comHistoryFlexGrid, ComHistory);
            }
        }
        #endregion

        #region dispose
        /// <summary>
        /// When called through Dispose, disposes the designer's components container, then lets the
        /// base form release everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
