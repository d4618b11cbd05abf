/*
 * Runs a two-page wizard that reads one chosen transmitter's masstrack items, gathers statistics
 * for its variable items and stores each finished run as a record in a masstrack file. On the
 * start page the user checks a transmitter. Moving forward rebuilds the result grid and ItemList
 * from that transmitter's masstrack elements. Starting first sets the transmitter password through
 * WSD9PWManager and reads the software version; a timer then sends one element's reads at a time,
 * and OnReadComplete counts the replies until every element is answered. SentElementIndex,
 * ReceivedElementIndex, State and the timer pace the run; sample count, decimals, interval and the
 * last transmitter are loaded on Load and written back on FormClosed.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TelsaVan;
using SolsaVio;
using WSD9Wizard;
using WinSD9.Misc;

#endregion

namespace WinSD9
{
    public partial class MasstrackWizard : ChildRibbonForm
    {
        /// <summary>
        /// Severity passed to UpdateStatusInfo, where it only chooses the status bar icon: warning,
        /// error, or the ok icon for Info and any other value.
        /// </summary>
        public enum StatusInfoEnum
        {
            Info,
            Warning,
            Error,
        }

        /// <summary>
        /// Masstrack henkilön näkymän tilat.
        /// </summary>
        public enum MasstrackWizardStateEnum
        {
            /// <summary>
            /// Idle means no run and the form may close. Running lets timer ticks send reads and
            /// draws the sample bars. Paused keeps the timer ticking but skips ExecuteMasstrack,
            /// and FormClosing still refuses to close.
            /// </summary>
            Idle,
            Running,
            Paused,
        }

        /// <summary>
        /// Masstrack henkilön näkymän sivut.
        /// </summary>
        enum WizardPageEnum
        {
            /// <summary>
            /// These values are compared with PageEventArgs.PageIndex, so they must follow the
            /// order in which the pages were added to wizMasstrack.Pages: start page first, then
            /// the result page.
            /// </summary>
            Start,
            Masstrack,
        }

        /// <summary>
        /// Column indices of the transmitter list. ColumnCount is last, so its value of 2 is what
        /// InitAvailableTransmittersGrid uses for grid.Cols.Count.
        /// </summary>
        enum fgTransmittersColsEnum
        {
            /// <summary>
            /// Checkbox column. CreateMasstrackTransmitters, GetTransmitterIndex and
            /// fgTransmitters_AfterEdit read or write it by the literal index 0.
            /// </summary>
            Enabled,
            TxmName,
            ColumnCount,
        }

        /// <summary>
        /// Column indices of the result grid. ShowStatistics, ClearMasstrackGrid and
        /// UpdateItemValue write columns 1 to 4 by literal number, so the order must stay Item,
        /// Value, Average, Range, StdDev; ColumnCount gives 5.
        /// </summary>
        enum fgMasstrackColsEnum
        {
            Item,
            Value,
            Average,
            Range,
            StdDev,
            ColumnCount,
        }


        #region UI Strings

        /// <summary>
        /// Localizer section in which every HKey constant below is looked up by the one-argument
        /// GetText.
        /// </summary>
        private const string HSecMasstrack = "MasstrackWizard";

        private const string HKeyfromTitle = "fromTitle";
        private const string HKeyfromTitleFmd = "fromTitleFmd";

        /// <summary>
        /// Localized text used as a format string by CreateNewFileName, with the running
        /// UntitledCount as its only argument.
        /// </summary>
        private const string HKeytxtUntitled = "txtUntitled";

        private const string HKEYbutNext = "butNext";
        private const string HKEYbutBack = "butBack";
        private const string HKEYbutCancel = "butCancel";
        private const string HKEYbutFinsh = "butFinsh";

        #region wizPageStart

        private const string HKeywizPageStartTitle = "wizPageStartTitle";
        private const string HKeywizPageStartSubTitle = "wizPageStartSubTitle";

        private const string HKeygrpStart = "grpStart";

        private const string HKeybutExecuteNow = "butExecuteNow";
        private const string HKeybutExecuteNowTTip = "butExecuteNowTTip";

        private const string HKeybutOpenMasstrack = "butOpenMasstrack";
        private const string HKeybutOpenMasstrackTTip = "butOpenMasstrackTTip";

        private const string HKeyfgTransmittersCol0 = "fgTransmittersCol0";
        private const string HKeyfgTransmittersCol1 = "fgTransmittersCol1";

        #endregion wizPageStart

        #region wizPageMasstrack

        private const string HKeywizPageMasstrackTitle = "wizPageMasstrackTitle";
        private const string HKeywizPageMasstrackSubTitle = "wizPageMasstrackSubTitle";

        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutPauseTTip = "butPauseTTip";
        private const string HKeybutStopTTip = "butStopTTip";
        /// <summary>
        /// Tooltip for the start button while paused, when pressing it resumes the current run
        /// instead of starting a new one.
        /// </summary>
        private const string HKeybutContinueTTip = "butContinueTTip";

        private const string HKeybutPrintTTip = "butPrintTTip";
        private const string HKeybutNewTTip = "butNewTTip";
        private const string HKeybutOpenTTip = "butOpenTTip";
        private const string HKeybutSaveTTip = "butSaveTTip";

        private const string HKeybutPreview = "butPreview";

        private const string HKeyfgMasstrackCol0 = "fgMasstrackCol0";
        private const string HKeyfgMasstrackCol1 = "fgMasstrackCol1";
        private const string HKeyfgMasstrackCol2 = "fgMasstrackCol2";
        private const string HKeyfgMasstrackCol3 = "fgMasstrackCol3";
        private const string HKeyfgMasstrackCol4 = "fgMasstrackCol4";
        private const string HKeyfgMasstrackCol5 = "fgMasstrackCol5";

        private const string HKeytxtMasstrackFinished = "txtMasstrackFinished";
        /// <summary>
        /// Shown as a message box by ShowNoAnswer and in the status bar when the software version
        /// read or an element's closing reply fails.
        /// </summary>
        private const string HKEYtxtNoAnswer = "txtNoAnswer";
        private const string HKeytxtAborted = "txtAborted";

        private const string HKeylblSampleCount = "lblSampleCount";
        private const string HKeylblSampleCountTTip = "lblSampleCountTTip";

        private const string HKeybutIncreaseDecimalsTTip = "butIncreaseDecimalsTTip";
        private const string HKeybutDecreaseDecimalsTTip = "butDecreaseDecimalsTTip";

        #endregion wizPageMasstrack

        private const string HKeysavePFTitle = "savePFTitle";
        private const string HKeyopenPFTitle = "openPFTitle";

        private const string HKeytxtChangedSaveIt = "txtChangedSaveIt";

        private const string HKeytxtErrMustSelectTxm = "txtErrMustSelectTxm";

        /// <summary>
        /// Format string that takes the saved file name, shown after a record has been appended to
        /// an existing file.
        /// </summary>
        private const string HKeytxtRecordAppended = "txtRecordAppended";

        private const string HKeytxtErrCouldNotSaveRecord = "txtErrCouldNotSaveRecord";

        private const string HKeytxtLogging = "txtLogging";

        #endregion UI Strings

    public const string HKeyHelpMain = "HelpMain";


        /// <summary>
        /// Set from the constructor argument and passed on to WSD9Masstrack, to masstracks built
        /// when appending to an existing file, and to the viewer opened from a file.
        /// </summary>
        public WSD9Transmitters Transmitters { get; set; }        

        /// <summary>
        /// The one transmitter whose masstrack is run; null until a checked row is picked, and its
        /// presence enables the start button in UpdateToolBar.
        /// </summary>
        public IWSD9Transmitter MasstrackTransmitter { get; set; }

        /// <summary>
        /// Decimals for the Average, Range and StdDev columns, held between 0 and 8 by the decimal
        /// buttons and persisted in settings.
        /// </summary>
        public int StatisticsDecimals { get; set; }

        public MasstrackWizardStateEnum State { get; set; }

        /// <summary>
        /// Count of elements whose reads have been sent. When it equals ReceivedElementIndex no
        /// reply is outstanding and ExecuteMasstrack may send the next element; setting it back to
        /// ReceivedElementIndex after a timeout makes the same element be sent again.
        /// </summary>
        public int SentElementIndex { get; set; }

        /// <summary>
        /// Count of elements whose closing reply OnReadComplete has handled; the run is complete
        /// when it reaches ItemList.Count.
        /// </summary>
        public int ReceivedElementIndex { get; set; }

        /// <summary>
        /// Timer interval in milliseconds, copied to tmrMasstrack when a run starts and also used
        /// by ExecuteMasstrack to turn each tick into seconds of waiting.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Number of reads sent for each variable item, and the sample count at which that item's
        /// statistics are finished; edited through txtSampleCount.
        /// </summary>
        public int VariableReadCount { get; set; }

        /// <summary>
        /// Exclusive upper bound for VariableReadCount accepted by SaveSampleCount, read from
        /// settings on Load.
        /// </summary>
        public int VariableReadCountMax { get; set; }

        /// <summary>
        /// Elements in the order they are read. ShowMasstrack rebuilds it from the transmitter, and
        /// a completed run stores it as a record through Masstrack.AppendNewRecord.
        /// </summary>
        public WSD9ItemList ItemList { get; private set; }

        /// <summary>
        /// Seconds waited so far for the current element, added to on every waiting tick in
        /// ExecuteMasstrack and reset to 0 whenever an element is sent.
        /// </summary>
        public double ComTimeOut { get; private set; }
        public WSD9Masstrack Masstrack { get; set; }
        /// <summary>
        /// Element sent last; ExecuteMasstrack reads its masstrack type while waiting to decide how
        /// many tries the timeout allows.
        /// </summary>
        private WSD9ItemListElement ReadElement { get; set; }

        /// <summary>
        /// Re-entry flag for fgTransmitters_AfterEdit: while it is true that handler returns at
        /// once.
        /// </summary>
        private bool FormLoad { get; set; }

        /// <summary>
        /// Counter for untitled file names, incremented on every CreateNewFileName call.
        /// </summary>
        public int UntitledCount { get; set; }
        /// <summary>
        /// Transmitter manages password huolehtii transmitterin salasanan lukemisesta ja palautuksesta
        /// </summary>
        public WSD9PWManager PasswordManager { get; set; }

        public MasstrackWizard(WSD9Transmitters transmitters)
        {
            InitializeComponent();
            txtSampleCount.TextBox.MinimumSize = new Size(30, 0);   // the designer width, which Mono leaves at 1 px
            Transmitters = transmitters;
            // Created before Masstrack, because the masstrack is built over this same list.
            ItemList = new WSD9ItemList(this);
            MasstrackTransmitter = null;
            WinSD9Globals.CheckAppFolders();
            Masstrack = new WSD9Masstrack(Transmitters, ItemList);
            ChangeTheme();
            UntitledCount = 0;
            // Both change flags are cleared after construction so that closing a form where
            // nothing was run does not bring up the save prompt in CanClose.
            Masstrack.Changed = false;
            Masstrack.ItemList.Changed = false;
            FormLoad = false;
        }

        #region Form Event Handlers

        /// <summary>
        /// Tallennetaan ikkunan sijainti ja masstrackin asetukset.
        /// </summary>
        private void MasstrackWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Persists the run settings that MasstrackWizard_Load reads back the next time the
            // form opens.
            WinSD9Globals.Settings.SaveWindowPosition(this);
            WinSD9Globals.Settings.MassTrackVariableReadCount = VariableReadCount;
            WinSD9Globals.Settings.MassTrackVariableReadCountMax = VariableReadCountMax;
            WinSD9Globals.Settings.MassTrackStatisticsDecimals = StatisticsDecimals;
            WinSD9Globals.Settings.MassTrackInterval = Interval;
            if (MasstrackTransmitter != null)
            {
                // Stored as type name, list position and communication address joined by '|', for
                // example 'TypeA|2|5'; ShowAvailableTransmitters splits it on '|' to pick the row
                // to check. The position comes from GetTransmitterIndex and is -1 when no row is
                // checked.
                WinSD9Globals.Settings.MassTrackRecentTransmitter = string.Format("{0}|{1:D}|{2:D}",
                    MasstrackTransmitter.TxmTypeName,
                    GetTransmitterIndex(MasstrackTransmitter),
                    MasstrackTransmitter.ComAddress);
            }
        }

        /// <summary>
        /// Ikkunaa ei suljeta, jos masstrack on käynnissä.
        /// </summary>
        private void MasstrackWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused without a message while a run is Running or Paused, so the timer
            // and pending replies are never left running behind a closed form.
            if (State != MasstrackWizardStateEnum.Idle)
            {
                e.Cancel = true;
                return;
            }
            // When idle, CanClose asks about unsaved changes and restores the transmitter password
            // before the close is allowed.
            if (!CanClose())
            {
                e.Cancel = true;
            }
        }

        private void MasstrackWizard_Load(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.LoadWindowPosition(this);
            VariableReadCount = WinSD9Globals.Settings.MassTrackVariableReadCount;
            VariableReadCountMax = WinSD9Globals.Settings.MassTrackVariableReadCountMax;
            StatisticsDecimals = WinSD9Globals.Settings.MassTrackStatisticsDecimals;
            Interval = WinSD9Globals.Settings.MassTrackInterval;
            SetLanguage();
            // The grid must be initialized before ShowAvailableTransmitters adds rows, because
            // initialization resets the rows to the single header row.
            InitAvailableTransmittersGrid(fgTransmitters);
            ShowAvailableTransmitters(WinSD9Globals.Transmitters, fgTransmitters);
            InitMasstrackGrid(fgMasstrack);
            // Setting this text raises TextChanged, which runs SaveSampleCount against the
            // VariableReadCountMax just loaded.
            txtSampleCount.Text = VariableReadCount.ToString();
            // The progress bar is shown only while a run is in progress.
            pgbMasstrack.Visible = false;
        }

        private void MasstrackWizard_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so key presses reach this handler first and the help
            // manager sees them whichever control has focus.
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        #endregion Form Event Handlers

        /// <summary>
        /// Näyttää käytettävissä olevat lähettimet ja valitsee edellisellä kerralla käytetyn.
        /// </summary>
        public bool ShowAvailableTransmitters(WSD9Transmitters transmitters, C1FlexGrid grid)
        {
            bool result = false;
            if (transmitters == null || grid == null)
            {
                return result;
            }

            // The remembered transmitter is used only when the setting has at least three '|'
            // parts; otherwise recentTypeName stays empty and the index and address stay -1.
            string recent = WinSD9Globals.Settings.MassTrackRecentTransmitter;
            string recentTypeName = string.Empty;
            int recentIndex = -1;
            int recentAddress = -1;
            if (!string.IsNullOrEmpty(recent))
            {
                string[] parts = recent.Split(new char[] { '|' });
                if (parts.Length >= 3)
                {
                    recentTypeName = parts[0].Trim().ToLower();
                    // lsCInt turns the text parts into integers for comparison with each
                    // transmitter's Index and ComAddress.
                    recentIndex = WSD9Utility.lsCInt(parts[1].Trim());
                    recentAddress = WSD9Utility.lsCInt(parts[2].Trim());
                }
            }

            foreach (IWSD9Transmitter transmitter in transmitters)
            {
                // One row per transmitter below the header row; the transmitter object is kept in
                // UserData so later code can recover it from the checked row.
                Row row = grid.Rows.Add();
                bool selected = false;
                if (!string.IsNullOrEmpty(recent))
                {
                    // A row is checked only when the type name (ignoring case), Index and
                    // ComAddress all equal the remembered values.
                    selected = transmitter.TxmTypeName.Equals(recentTypeName, StringComparison.CurrentCultureIgnoreCase);
                    selected &= transmitter.Index == recentIndex;
                    selected &= transmitter.ComAddress == recentAddress;
                }
                grid.SetData(row.Index, (int)fgTransmittersColsEnum.Enabled, selected);
                grid.SetCellImage(row.Index, (int)fgTransmittersColsEnum.TxmName, transmitter.SmallImage);
                grid.SetData(row.Index, (int)fgTransmittersColsEnum.TxmName, transmitter.TitleForList);
                row.UserData = transmitter;
                if (selected)
                {
                    // If several rows match, each is checked and the last one is left as
                    // MasstrackTransmitter.
                    MasstrackTransmitter = transmitter;
                }
                row.Height = 20;
            }

            // Puts the cursor on the first data row when there is one, and leaves it on the header
            // otherwise.
            if (grid.Rows.Count > grid.Rows.Fixed)
            {
                grid.Row = grid.Rows.Fixed;
            }
            grid.AutoSizeCol(0);
            grid.AutoSizeCol(1);
            return result;
        }

        /// <summary>
        /// Alustaa lähetinlistan sarakkeet.
        /// </summary>
        private bool InitAvailableTransmittersGrid(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }

            // Resets the grid to the two enum columns with only the header row, discarding any
            // earlier rows.
            grid.Cols.Count = (int)fgTransmittersColsEnum.ColumnCount;
            grid.Cols.Fixed = 0;
            grid.Rows.Fixed = 1;
            grid.Rows.Count = grid.Rows.Fixed;

            Column col = grid.Cols[(int)fgTransmittersColsEnum.Enabled];
            // A boolean data type makes the flex grid show and edit this column as a checkbox.
            col.DataType = typeof(bool);
            col.Caption = GetText(HKeyfgTransmittersCol0);
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;

            col = grid.Cols[(int)fgTransmittersColsEnum.TxmName];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeyfgTransmittersCol1);
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.TextAlign = TextAlignEnum.LeftCenter;
            // Names are read-only, so the checkbox is the only cell the user can edit.
            col.AllowEditing = false;

            grid.ExtendLastCol = true;
            grid.AllowEditing = true;
            return true;
        }

        /// <summary>
        /// Alustaa masstrackin tulosgridin sarakkeet.
        /// </summary>
        private bool InitMasstrackGrid(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }

            grid.Cols.Count = (int)fgMasstrackColsEnum.ColumnCount;
            grid.Cols.Fixed = 0;
            grid.Rows.Fixed = 1;
            grid.Rows.Count = grid.Rows.Fixed;

            // Caption keys in column order: Col0 for the item name, then Col2 to Col5 for value,
            // average, range and standard deviation.
            string[] captions = new string[]
            {
                HKeyfgMasstrackCol0,
                HKeyfgMasstrackCol2,
                HKeyfgMasstrackCol3,
                HKeyfgMasstrackCol4,
                HKeyfgMasstrackCol5,
            };

            for (int i = 0; i < captions.Length; i++)
            {
                Column col = grid.Cols[i];
                col.DataType = typeof(string);
                col.Caption = GetText(captions[i]);
                col.TextAlignFixed = TextAlignEnum.LeftCenter;
                col.TextAlign = TextAlignEnum.LeftCenter;
                col.AllowEditing = false;
            }

            grid.ExtendLastCol = true;
            // The result grid is display-only; every cell is filled by code.
            grid.AllowEditing = false;
            return true;
        }

        /// <summary>
        /// Otetaan listalta valittu lähetin masstrackin lähettimeksi.
        /// </summary>
        private bool CreateMasstrackTransmitters(C1FlexGrid grid)
        {
            // Picks the first row whose checkbox is true. When none is checked, false is returned
            // and MasstrackTransmitter keeps whatever value it had before, which CanMasstrackStart
            // then tests.
            bool result = false;
            if (grid == null)
            {
                return result;
            }

            foreach (Row row in grid.Rows)
            {
                // The header row carries no UserData, so the short-circuit limits GetData on
                // column 0 to transmitter rows.
                if (row.UserData != null && WSD9Utility.lsCBool(grid.GetData(row.Index, 0).ToString()))
                {
                    MasstrackTransmitter = (IWSD9Transmitter)row.UserData;
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Palauttaa valitun lähettimen järjestysnumeron listalla tai -1.
        /// </summary>
        private int GetTransmitterIndex(IWSD9Transmitter transmitter)
        {
            // Returns the position of the first checked row among rows that carry a transmitter,
            // counting from 0, or -1 when none is checked; for example with rows A, B, C and B
            // checked the result is 1. The position is decided by the checkboxes.
            int index = 0;
            bool found = false;
            foreach (Row row in fgTransmitters.Rows)
            {
                if (row.UserData != null)
                {
                    if (WSD9Utility.lsCBool(fgTransmitters.GetData(row.Index, 0).ToString()))
                    {
                        found = true;
                        break;
                    }
                    index++;
                }
            }
            if (found)
            {
                return index;
            }
            return -1;
        }

        /// <summary>
        /// Näyttää lähettimen masstrack itemit tulosgridissä.
        /// </summary>
        private bool ShowMasstrack(IWSD9Transmitter transmitter, C1FlexGrid grid)
        {
            bool result = false;
            if (transmitter == null)
            {
                return result;
            }

            // Drawing is suspended while rows are rebuilt; both the grid rows and ItemList are
            // emptied so the list mirrors exactly the item rows created below.
            grid.BeginUpdate();
            grid.Styles.Normal.ImageSpacing = 2;
            grid.Styles.Normal.Margins.Top = 0;
            grid.Styles.Normal.Margins.Bottom = 0;
            grid.Rows.Count = grid.Rows.Fixed;
            ItemList.Clear();

            // Starting from -1 makes AddTransmitter append the transmitter node; the row index it
            // returns becomes the anchor below which each item row is inserted.
            int index = -1;
            index = AddTransmitter(transmitter, fgMasstrack, index);
            foreach (WSD9ItemListElement element in transmitter.Masstrack)
            {
                // Each item goes one row below the previous one; for example a transmitter at row
                // 1 puts the first item at row 2 and the second at row 3.
                index++;
                index = AddItem(element, fgMasstrack, index);
                ItemList.AddItem(element);
            }

            UpdateToolBar();
            // Loading the items is not a user change, so the flag is cleared to keep CanClose from
            // prompting.
            ItemList.Changed = false;
            grid.EndUpdate();
            grid.AutoSizeCols(0);
            grid.AutoSizeCols(1);
            grid.AutoSizeCols(2);
            grid.AutoSizeCols(3);
            grid.Redraw = true;
            result = true;
            return result;
        }

        /// <summary>
        /// Päivittää tilastosarakkeet nykyisillä desimaaleilla.
        /// </summary>
        private bool UpdateMasstrackStatistics(C1FlexGrid grid)
        {
            bool result = false;
            foreach (Row row in grid.Rows)
            {
                // Only item rows whose UserData is exactly WSD9Item and whose type is variable are
                // refreshed; the element comes from the item's Tag, set in AddItem.
                if (row.UserData != null && row.UserData.GetType() == typeof(WSD9Item))
                {
                    WSD9Item item = row.UserData as WSD9Item;
                    if (item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable)
                    {
                        ShowStatistics(item.Tag as WSD9ItemListElement, grid, item, row.Index, StatisticsDecimals);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lisää lähettimen rivin gridiin, jos sitä ei vielä ole.
        /// </summary>
        private int AddTransmitter(IWSD9Transmitter transmitter, C1FlexGrid grid, int insertRowIndex)
        {
            // Looks for an existing node row for this transmitter. A row counts as a transmitter
            // row when its UserData has the runtime type of any transmitter in the global list and
            // is the same object as the argument.
            Row row = null;
            bool found = false;
            foreach (Row r in grid.Rows)
            {
                if (r.UserData != null)
                {
                    bool isTransmitter = false;
                    foreach (IWSD9Transmitter t in WinSD9Globals.Transmitters)
                    {
                        if (t.GetType() == r.UserData.GetType())
                        {
                            isTransmitter = true;
                            break;
                        }
                    }

                    if (isTransmitter && transmitter == (IWSD9Transmitter)r.UserData)
                    {
                        found = true;
                        // When found, the insert position moves past the node's last child: a last
                        // child at row 5 with 2 children gives 8, with no children gives 6. A node
                        // without any child leaves the passed index unchanged.
                        Node lastChild = r.Node.GetNode(NodeTypeEnum.LastChild);
                        if (lastChild == null)
                        {
                            break;
                        }
                        if (lastChild.Children > 0)
                        {
                            insertRowIndex = lastChild.Row.Index + lastChild.Children + 1;
                            break;
                        }
                        insertRowIndex = lastChild.Row.Index + 1;
                        break;
                    }
                }
            }

            if (!found)
            {
                // Not found: a new level-0 node row is inserted, or appended when the index is -1,
                // with the transmitter's title and small image, and its row index is returned.
                row = InsertRow(grid, ref insertRowIndex);
                row.IsNode = true;
                row.Node.Level = 0;
                row.UserData = transmitter;
                insertRowIndex = row.Index;
                grid[row.Index, 0] = transmitter.TitleForList;
                grid.SetCellImage(row.Index, 0, transmitter.SmallImage);
            }
            return insertRowIndex;
        }

        /// <summary>
        /// Lisää masstrack itemin rivin gridiin.
        /// </summary>
        private int AddItem(WSD9ItemListElement element, C1FlexGrid grid, int insertRowIndex)
        {
            // Element, item and row are linked both ways: element.Tag holds the row, item.Tag the
            // element and row.UserData the item. OnReadComplete, UpdateItemValue and
            // DrawMasstrackBargraph follow these links, so they are set before any read is sent.
            WSD9Item item = element.Item;
            Row row = InsertRow(grid, ref insertRowIndex);
            row.Height = 20;
            element.Tag = row;
            item.Tag = element;
            row.IsNode = true;
            row.Node.Level = 1;
            row.UserData = item;
            grid[row.Index, 0] = item.TitleForList;
            // Marking the item dirty makes ShowStatistics show '-' for the new row instead of
            // numbers.
            item.Dirty = true;
            grid.SetCellImage(row.Index, 0, Properties.Resources.PropertiesHS);
            grid[row.Index, 1] = element.Transmitter.GetItemValue(item);
            ShowStatistics(element, grid, item, row.Index, StatisticsDecimals);
            // Selects the new row and makes its node visible in the tree, scrolling to it if
            // needed.
            if (row != null)
            {
                insertRowIndex = row.Index;
                grid.Row = row.Index;
                row.Node.EnsureVisible();
            }
            return insertRowIndex;
        }

        /// <summary>
        /// Näyttää itemin keskiarvon, vaihteluvälin ja keskihajonnan.
        /// </summary>
        private static void ShowStatistics(WSD9ItemListElement element, C1FlexGrid grid, WSD9Item item, int rowIndex, int decimals)
        {
            // Only variable items that are not dirty and have a base value get numbers; every
            // other case writes '-' into the three statistics columns.
            switch (item.MasstrackType)
            {
                case WSD9Item.MasstrackTypeEnum.Variable:
                    if (item.Dirty || item.BaseValue == null)
                    {
                        grid[rowIndex, 2] = "-";
                        grid[rowIndex, 3] = "-";
                        grid[rowIndex, 4] = "-";
                        return;
                    }
                    // The item is cloned so its own value and decimals stay as they are. The clone
                    // gets the display decimals and then, in turn, each statistic as its base
                    // value, and the transmitter formats it like a reading; with decimals 2 an
                    // average of 3.14159 is formatted with 2 decimals.
                    WSD9Item statItem = item.Clone();
                    statItem.Variables[0].Decimals = decimals;
                    statItem.BaseValue = element.Statistics.Average;
                    grid[rowIndex, 2] = item.Parent.Parent.GetItemValue(statItem, 0);
                    statItem.BaseValue = element.Statistics.Range;
                    grid[rowIndex, 3] = item.Parent.Parent.GetItemValue(statItem, 0);
                    statItem.BaseValue = element.Statistics.StdDev;
                    grid[rowIndex, 4] = item.Parent.Parent.GetItemValue(statItem, 0);
                    break;

                default:
                    grid[rowIndex, 2] = "-";
                    grid[rowIndex, 3] = "-";
                    grid[rowIndex, 4] = "-";
                    break;
            }
        }

        #region Wizard Event Handlers

        /// <summary>
        /// Wizardin sivua vaihdettiin. Haodaan tällöin transmitterin.
        /// </summary>
        private void wizMasstrack_WizardActivePageChanged(
            object sender, PageEventArgs e)
        {
            // Jos siirrytään aloitussivulta.
            if ((WizardPageEnum)e.PageIndex == WizardPageEnum.Start)
            {
                // Jos ollan menossa eteenpäin.
                if (e.Direction == WizardStepDirectionEnum.Forward)
                {
                    // Otetaan listalta valittu lähetin ja alustetaan masstrack.
                    CreateMasstrackTransmitters(fgTransmitters);
                    // Jos löytyi lähetin.
                    if (CanMasstrackStart())
                    {
                        // Runs each time the wizard moves forward from the start page, so the
                        // result grid and ItemList are rebuilt for the selected transmitter;
                        // without a selection e.Cancel keeps the wizard on the start page.
                        ShowMasstrack(MasstrackTransmitter, fgMasstrack);
                    }
                    else
                    {
                        // Palattiin taaksepäin.
                        e.Cancel = true;
                    }
                }
            }
        }


        /// <summary>
        /// Masstrack peruttiin.
        /// </summary>
        private void wizMasstrack_WizardCancelled(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing goes through FormClosing, so a cancel is refused while a run is active and
            // may ask to save changes.
            this.Close();
        }

        /// <summary>
        /// Masstrack loppui.
        /// </summary>
        private void wizMasstrack_WizardFinished(object sender, System.ComponentModel.CancelEventArgs e)
        {
            return;
        }

        #endregion Wizard Event Handlers

        private void tmrMasstrack_Tick(object sender, EventArgs e)
        {
            // The timer keeps running while paused; only the Running state sends or times out
            // reads, so Pause holds the run at its current element.
            if (State == MasstrackWizardStateEnum.Running)
            {
                ExecuteMasstrack();
            }
        }

        /// <summary>
        /// Lähettimen parametrit luettu callback.
        /// </summary>
        private void OnReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Set when the reply just handled is the last one expected for its element: the single
            // constant read, or the one that brings a variable's sample count up to
            // VariableReadCount.
            bool isLastVariable = false;

            // The element is recovered through item.Tag, set in AddItem and again in
            // ExecuteMasstrack; replies for items without that link are ignored.
            WSD9ItemListElement element = e.Entry.Item.Tag as WSD9ItemListElement;
            if (element == null)
            {
                return;
            }

            if (e.Entry.Item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable)
            {
                double value = 0;
                // A usable numeric value is added to the statistics. Once the sample count reaches
                // VariableReadCount the statistics are finished and the count is reset to 0 for
                // the next run; with a count of 5, the fifth usable reply finishes the element.
                if (GetItemValue(element, 0, ref value))
                {
                    element.Statistics.Add(value);

                    if (element.Statistics.Sample >= VariableReadCount)
                    {
                        element.Statistics.Finish();
                        element.Statistics.Sample = 0;
                        isLastVariable = true;
                    }

                    //Päivitetään tulokset näytettävään taulukkoon
                    if (element.Tag != null)
                    {
                        (element.Tag as Row).Invalidate();
                    }
                }
                else
                {
                    // A reply without a usable value still advances the sample count so the
                    // element can finish, but adds nothing to the statistics.
                    element.Statistics.Sample++;
                    if (element.Statistics.Sample >= VariableReadCount)
                    {
                        isLastVariable = true;
                    }
                }
            }
            else
            {
                isLastVariable = true;
            }
            if (isLastVariable)
            {
                // Advancing this makes it equal to SentElementIndex again, which lets the next
                // timer tick send the next element.
                ReceivedElementIndex++;
                // Only the closing reply's result is checked here. On a communication error the
                // com server is reset and the run ends in Idle, with a message box and an error in
                // the status bar.
                if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
                {
                    e.Entry.Transmitter.ComServer.Reset();
                    //Lopetetaan masstrack
                    tmrMasstrack.Stop();
                    State = MasstrackWizardStateEnum.Idle;
                    fgMasstrack.Update();
                    pgbMasstrack.Visible = false;
                    ShowNoAnswer(false);
                    UpdateToolBar();
                    UpdateStatusInfo(GetText(HKEYtxtNoAnswer), StatusInfoEnum.Error);
                    return;
                }

                //Päivitetään rivi ja tallennetaan tiedostoon.
                UpdateItemValue(element, fgMasstrack);

                // All elements answered: the run ends, its values become a new record, and that
                // record is written to the file named by the transmitter or, when AppendMasstrack
                // returns false, through the save dialog.
                if (ReceivedElementIndex >= ItemList.Count)
                {
                    //Masstrack on valmis.
                    tmrMasstrack.Stop();
                    State = MasstrackWizardStateEnum.Idle;
                    fgMasstrack.Update();
                    pgbMasstrack.Visible = false;

                    Masstrack.AppendNewRecord(ItemList);


                    // Tallennetaan masstrack suoraan tiedostoon.
                    if (!AppendMasstrack())
                    {
                        // Masstrackista ei ole vielä luotu tiedostoa.
                        SaveMasstrackAs();
                    }

                    UpdateToolBar();
                    // The password that was set before the run is put back once the run has
                    // completed here.
                    PasswordManager.RestorePassword();
                }
                else
                {
                    // Progress runs from 0 to ItemList.Count - 1; with 4 elements the bar is full
                    // after the third element and hidden after the fourth.
                    pgbMasstrack.Value = ReceivedElementIndex;
                    pgbMasstrack.Visible = true;
                }
            }
        }

        private void onReadSWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The timer starts only after the software version read succeeds. StartMasstrackX set
            // State to Running before sending it, so a failure here turns the state back to Idle.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                tmrMasstrack.Start();
                UpdateStatusInfo(GetText(HKeytxtLogging), StatusInfoEnum.Warning);
                return;
            }


            //Lopetetaan masstrack
            tmrMasstrack.Stop();
            State = MasstrackWizardStateEnum.Idle;
            fgMasstrack.Update();
            pgbMasstrack.Visible = false;
            ShowNoAnswer(false);
            UpdateToolBar();
            UpdateStatusInfo(GetText(HKEYtxtNoAnswer), StatusInfoEnum.Error);
        }

        #region Button Event Handlers

        /// <summary>
        /// Idle begins a new run through the password step; Paused resumes by switching the state
        /// back, keeping all indices and samples.
        /// </summary>
        private void butStart_Click(object sender, EventArgs e)
        {
            switch (State)
            {
                case MasstrackWizardStateEnum.Idle:
                    StartMasstrack();
                    break;

                case MasstrackWizardStateEnum.Paused:
                    State = MasstrackWizardStateEnum.Running;
                    UpdateToolBar();
                    break;

                default:
                    break;
            }
        }

        private void butPause_Click(object sender, EventArgs e)
        {
            // Replies already sent still reach OnReadComplete while paused; only new sends stop.
            State = MasstrackWizardStateEnum.Paused;
            UpdateToolBar();
        }

        private void butStop_Click(object sender, EventArgs e)
        {
            StopMasstrack();
        }

        private void butPrint_Click(object sender, EventArgs e)
        {
        }

        private void butPreview_Click(object sender, EventArgs e)
        {
            // The viewer is modal, so the wizard stays blocked until it is closed.
            MasstrackViewer viewer = new MasstrackViewer();
            viewer.Start(Masstrack.Clone(), StatisticsDecimals);
            viewer.ShowDialog(this);
            viewer.Close();
        }

        private void butOpenMasstrack_Click(object sender, EventArgs e)
        {
            // An empty name means the dialog was cancelled, and then no viewer opens.
            string fileName = OpenMasstrack();
            if (!string.IsNullOrEmpty(fileName))
            {
                MasstrackViewer viewer = new MasstrackViewer();
                viewer.Start(fileName, Transmitters, StatisticsDecimals);
                viewer.ShowDialog(this);
                viewer.Close();
            }
        }

        private void butSave_Click(object sender, EventArgs e)
        {
            SaveMasstrackAs();
        }

        private void butIncreaseDecimals_Click(object sender, EventArgs e)
        {
            IncreaseDecimals();
        }

        private void txtSampleCount_TextChanged(object sender, EventArgs e)
        {
            // Every edit is validated at once; invalid text is replaced by the current
            // VariableReadCount.
            SaveSampleCount();
        }

        private void butDecreaseDecimals_Click(object sender, EventArgs e)
        {
            DecreaseDecimals();
        }

        /// <summary>
        /// Selects the checked transmitter, moves to the result page and starts the run in one
        /// click; without a selection only the warning from CanMasstrackStart appears.
        /// </summary>
        private void butExecuteNow_Click(object sender, EventArgs e)
        {
            CreateMasstrackTransmitters(fgTransmitters);
            if (CanMasstrackStart())
            {
                wizMasstrack.StepNext();
                StartMasstrack();
            }
        }

        #endregion Button Event Handlers

        #region Grid Event Handlers

        private void fgMasstrack_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // The designer sets owner drawing, so every cell passes here; DrawMasstrackBargraph
            // returns without drawing except for variable item name cells during a run.
            DrawMasstrackBargraph(e);
        }

        /// <summary>
        /// Listalta voi valita vain yhden lähettimen kerrallaan.
        /// </summary>
        private void fgTransmitters_AfterEdit(object sender, RowColEventArgs e)
        {
            // The flag blocks re-entry while the loop below changes checkboxes.
            if (FormLoad)
            {
                return;
            }

            FormLoad = true;
            // When column 0 was edited, every other transmitter row is set to false and the edited
            // row to true, so at most one transmitter stays checked; checking row 3 clears rows 1
            // and 2. The edited row is set to true in every case.
            foreach (Row row in fgTransmitters.Rows)
            {
                if (row.UserData != null)
                {
                    if (row.Index != e.Row && e.Col == 0)
                    {
                        fgTransmitters.SetData(row.Index, 0, false);
                    }
                    else
                    {
                        fgTransmitters.SetData(row.Index, 0, true);
                    }
                }
            }
            FormLoad = false;
        }

        #endregion Grid Event Handlers


        /// <summary>
        /// Asettaa lähettimen salasanan, jonka jälkeen masstrack käynnistetään.
        /// </summary>
        private bool StartMasstrack()
        {
            // Jos salasana ei ole asetettu
            if (PasswordManager == null) {
                // Asetetaan salasana.
                PasswordManager = new WSD9PWManager( MasstrackTransmitter, WSD9PWManager.PasswordLevelEnum.Level4); // Taso 4 kaikki parametrit
                // The manager is created once, for the transmitter selected at that moment, at
                // password level 4 with both callbacks attached; later starts reuse it. The run
                // itself begins only from pwManager_OnPasswordSet.
                PasswordManager.OnPasswordSet += new WSD9PWManager.OnPasswordSetEventHandler(pwManager_OnPasswordSet);
                PasswordManager.OnPasswordRestored += new WSD9PWManager.OnPasswordRestoredEventHandler(PasswordManager_OnPasswordRestored);
            }
            PasswordManager.SetPassword();
            return false;
        }

        /// <summary>
        /// Salasana palautettu
        /// </summary>
        private void PasswordManager_OnPasswordRestored(object Sender, WSD9PWManager.WSD9PWManagerEventArgs args)
        {
        }

        void pwManager_OnPasswordSet(object sender, WSD9PWManager.WSD9PWManagerEventArgs args)
        {
            // Only the Done state starts the run; Busy, Idle and Error leave everything as it is,
            // and no message is shown here.
            switch (args.State) {
                case WSD9PWManager.StateEnum.Busy:
                case WSD9PWManager.StateEnum.Idle:
                case WSD9PWManager.StateEnum.Error:
                {
                    break;
                }
                case WSD9PWManager.StateEnum.Done:
                { 
                    StartMasstrackX();
                    break;
                }
            }
        }

        private bool StartMasstrackX()
        {            // Aloitetaan masstrack jos on mitään luettavaa.
            // Nothing happens with an empty ItemList. Otherwise statistics and result cells are
            // cleared, the indices reset to 0, and the state becomes Running before any read is
            // sent, so ticks and replies see the new run.
            if (ItemList.Count > 0)
            {
                // Ennen masstrackin aloittamista tulee tyhjentää tilasto.
                ItemList.ClearStatistics();
                // Tyhjennetään masstrackin tulosgridi.
                ClearMasstrackGrid();
                // Asetetaan Masstrackin tila käynnissä.
                State = MasstrackWizardStateEnum.Running;
                UpdateToolBar();
                // Nollataan luetun itemin indeksi.
                SentElementIndex = 0;
                ReceivedElementIndex = 0;
                // Tulosgridin progressbar.
                pgbMasstrack.Minimum = 0;
                // Maximum is Count - 1 because OnReadComplete sets Value to ReceivedElementIndex
                // only while it is still below Count.
                pgbMasstrack.Maximum = ItemList.Count - 1;
                pgbMasstrack.Value = 0;
                pgbMasstrack.Visible = true;
                // Asetetaan masstrackin intervalli.
                tmrMasstrack.Interval = this.Interval;
                // Tallennetaan sample count jotta tulee aikaisintaan käyttöön.
                SaveSampleCount();
                // Luetaan ekaksi version tiedot, joita taas tarvitaan, kun näytetään EEPROM.
                MasstrackTransmitter.ReadTxm(MasstrackTransmitter.SWVersionItem, onReadSWVersionComplete);
            }
            return false;
        }


        /// <summary>
        /// Lopetetaan masstrack.
        /// </summary>
        private void StopMasstrack()
        {
            // Masstrack lähetinten luenta loppuu
            tmrMasstrack.Stop();
            // Stops sending and returns to Idle but leaves the indices and partial statistics; the
            // next start resets them. This path appends no record.
            State = MasstrackWizardStateEnum.Idle;
            fgMasstrack.Update();
            string msg = GetText(HKeytxtAborted);
            HtmlMessageBox box = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
            box.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
            box.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            pgbMasstrack.Visible = false;
            UpdateToolBar(); 
        }

        /// <summary>
        /// Suoritett masstrack henkilön ajknä kullekin elementille.
        /// </summary>
        private bool ExecuteMasstrack()
        {
            bool result = false;
            // Called on each timer tick while Running. With no reply outstanding it sends the next
            // element; otherwise it counts waiting time and, once that is long enough, lets the
            // same element be sent again.
            if (ReceivedElementIndex < this.ItemList.Count)
            {
                if (SentElementIndex == ReceivedElementIndex)
                {
                    // Sending advances SentElementIndex by one, so later ticks wait until
                    // OnReadComplete advances ReceivedElementIndex to match.
                    ReadElement = ItemList[SentElementIndex++];
                    // Links the item back to its element so OnReadComplete can find the element
                    // from the reply.
                    ReadElement.Item.Tag = ReadElement;
                    if (ReadElement.Tag != null)
                    {
                        Row r = ReadElement.Tag as Row;
                        fgMasstrack.Row = r.Index;
                    }
                    // Waiting time restarts for the element just sent.
                    ComTimeOut = 0;

                    switch(ReadElement.Item.MasstrackType )
                    {
                        // A variable item is queued VariableReadCount times in a row; each reply
                        // arrives separately in OnReadComplete and adds one sample.
                        case WSD9Item.MasstrackTypeEnum.Variable:
                            //Luetaan masstrackissä annettu määrä kertoja samaa itemiä.
                            for (int i = 0; i < VariableReadCount; i++)
                            {
                                result = ReadElement.Transmitter.ReadTxm(ReadElement.Item, OnReadComplete, true);
                            }
                            break;
                        case WSD9Item.MasstrackTypeEnum.Constant:
                            result = ReadElement.Transmitter.ReadTxm(ReadElement.Item, OnReadComplete, true);
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // Ei vastausta, lukemista yritettiin kolme kertaa.
                    int tries = 3;
                    // The allowance is 3 tries, multiplied by VariableReadCount for a variable
                    // item. With Interval 500 ms each tick adds 0.5 s; with Wait 1 and 4 reads the
                    // limit is 12, so the 25th waiting tick (12.5) makes Sent equal Received and
                    // the element is sent again.
                    if (ReadElement.Item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable)
                    {
                        tries = tries * VariableReadCount;
                    }
                    ComTimeOut = ComTimeOut + this.Interval / 1000.0;
                    WSD9ItemListElement element2 = ItemList[ReceivedElementIndex];
                    if (ComTimeOut > (element2.Item.Wait * tries))
                    {
                        SentElementIndex = ReceivedElementIndex;
                    }
                    result = true;
                }
            }
            else
            {
                // This branch runs once every reply has been counted. It closes the run and appends
                // the record.
                if (ReceivedElementIndex >= this.ItemList.Count)
                {
                    // Masstrack on valmis.
                    tmrMasstrack.Stop();
                    State = MasstrackWizardStateEnum.Idle;
                    fgMasstrack.Update();
                    pgbMasstrack.Visible = false;

                    Masstrack.AppendNewRecord(ItemList);

                    // This completion path reports with a message box, while OnReadComplete's
                    // completion path writes the file and reports through the status bar.
                    string msg = GetText(HKeytxtMasstrackFinished);
                    new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames)
                    {
                        VisualStyle = WinSD9Globals.Settings.UIVisualStyle,
                    }.Show(this,
                        msg, this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    UpdateToolBar(); 
                }
            }
            return result;
        }

        /// <summary>
        /// Hakee asiakkaan itemin arvon, jos se on muuttunut päivittää taulukon arvon ja värin.
        /// </summary>
        public bool UpdateItemValue(WSD9ItemListElement element, C1FlexGrid grid)
        {
            bool result = false;
            if (element == null || grid == null)
            {
                return result;
            }

            // The row comes from element.Tag, which AddItem set, so the element must already be in
            // the grid.
            WSD9Item item = element.Item;
            Row row = element.Tag as Row;

            string valueFormat = "{0:" + string.Format("F{0:D}", StatisticsDecimals) + "}";
                // Päivitetään item arvo uudella arvolla
                if (!item.Dirty)
                {
                    //asiakkaan arvo on sama kuin UV tai UM arvo
                    grid.SetCellImage(row.Index, 0, Properties.Resources.PropertiesHS);
                }
                else
                {
                    // Imagea vaihdetaan
                    grid.SetCellImage(row.Index, 0, Properties.Resources.propertyError);
                }

                // After the icon shows whether the item is dirty, the value column gets the
                // transmitter's formatted reading and the statistics columns are refreshed with
                // the current decimals.
                grid[row.Index, 1] = element.Transmitter.GetItemValue(item);
                ShowStatistics(element, grid, item, row.Index, StatisticsDecimals);
            // Grid automatic adjusts properties' width
            grid.AutoSizeCols(1);
            grid.AutoSizeCols(2);
            grid.AutoSizeCols(3);
            // Moving the cursor to the updated row keeps the item being read in view.
            grid.Row = row.Index;
            return false;
        }


        private void ClearMasstrackGrid()
        {
            // Blanks the value and three statistics columns of every item row before a run,
            // keeping names, icons and transmitter rows.
            foreach (C1.Win.C1FlexGrid.Row r in fgMasstrack.Rows)
            {
                if (r.UserData != null)
                {
                    if (r.UserData.GetType() == typeof(WSD9Item))
                    {
                        fgMasstrack.SetData(r.Index, 1, string.Empty);
                        fgMasstrack.SetData(r.Index, 2, string.Empty);
                        fgMasstrack.SetData(r.Index, 3, string.Empty);
                        fgMasstrack.SetData(r.Index, 4, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Varmistetaan, että masstrackille on valittu lähetin.
        /// </summary>
        private bool CanMasstrackStart()
        {
            // Only checks that a transmitter was chosen; when none was, a warning with the
            // application's button names and title is shown and false is returned.
            if (MasstrackTransmitter != null)
            {
                return true;
            }

            // Ei löytynyt yhtään lähetintä.
            string names = GetTextApp("butMsgBoxButtonNames");
            HtmlMessageBox box = new HtmlMessageBox(names);

            string msg = GetText(HKeytxtErrMustSelectTxm);
            box.Show(this, msg, WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }


        #region IHasLanguage Members

        /// <summary>
        /// Asettaa teksiet uuden kielen mukaisiksi.
        /// </summary>
        public void SetLanguage()
        {
            // Reapplies every visible text from the localizer; called through ChangeTheme in the
            // constructor and again on Load.
            this.Text = GetText(HKeyfromTitle);

            wizMasstrack.UIStringBack = GetText(HKEYbutBack);
            wizMasstrack.UIStringNext = GetText(HKEYbutNext);
            wizMasstrack.UIStringCancel = GetText(HKEYbutCancel);
            wizMasstrack.UIStringFinish = GetText(HKEYbutFinsh);

            #region wizPageStart

            wizPageStartHeader.TitleText = GetText(HKeywizPageStartTitle);
            wizPageStartHeader.DescriptionText = GetText(HKeywizPageStartSubTitle);

            grpStart.Text = GetText(HKeygrpStart);

            butExecuteNow.Text = GetText(HKeybutExecuteNow);
            ttipMisc.SetToolTip(butExecuteNow, GetText(HKeybutExecuteNowTTip));

            butOpenMasstrack.Text = GetText(HKeybutOpenMasstrack);
            ttipMisc.SetToolTip(butOpenMasstrack, GetText(HKeybutOpenMasstrackTTip));

            #endregion wizPageStart

            #region wizPageMasstrack

            wizPageMasstrackHeader.TitleText = GetText(HKeywizPageMasstrackTitle);
            wizPageMasstrackHeader.DescriptionText = GetText(HKeywizPageMasstrackSubTitle);

            butStart.ToolTipText = GetText(HKeybutStartTTip);
            butPause.ToolTipText = GetText(HKeybutPauseTTip);
            butStop.ToolTipText = GetText(HKeybutStopTTip);
            butSave.ToolTipText = GetText(HKeybutSaveTTip);
            butPrint.ToolTipText = GetText(HKeybutPrintTTip);
            butPreview.ToolTipText = GetText(HKeybutPreview);

            lblSampleCount.Text = GetText(HKeylblSampleCount);
            lblSampleCount.ToolTipText = GetText(HKeylblSampleCountTTip);
            txtSampleCount.ToolTipText = GetText(HKeylblSampleCountTTip);

            butIncreaseDecimals.ToolTipText = GetText(HKeybutIncreaseDecimalsTTip);
            butDecreaseDecimals.ToolTipText = GetText(HKeybutDecreaseDecimalsTTip);

            #endregion wizPageMasstrack
        }

        /// <summary>
        /// Päivittää ohjelman ulkoasun.
        /// </summary>
        private void ChangeTheme()
        {
            // The theme is applied before the texts are set.
            WinSD9Globals.Settings.SetWindowTheme(this);

            SetLanguage();
        }


        private string GetText(string key)
        {
            // All form texts live in the HSecMasstrack section; GetTextApp reads from the
            // Application section instead.
            return WinSD9Globals.Localizer.GetText(HSecMasstrack, key);
        }

        private string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }

        private string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText("Application", key);
        }

        #endregion IHasLanguage Members

        public string CreateNewFileName()
        {
            // Builds a full path in the masstrack folder from the localized untitled text
            // formatted with the next counter value, plus the .mtcx extension; a text of
            // 'Untitled{0}' with the counter going from 0 to 1 gives 'Untitled1.mtcx'. Each call
            // uses up one number, even if nothing is saved under it.
            string folder = WinSD9Globals.Settings.AppFolderMasstrack;
            string name = GetText(HKeytxtUntitled);
            UntitledCount++;
            string fileName = string.Format(name, UntitledCount);
            string fullName = Path.Combine(folder, fileName) + string.Format(".{0}", "mtcx");
            return fullName;
        }

        public void UpdateToolBar()
        {
            // Save, print and preview need at least one record, and start needs a transmitter.
            // Running disables everything but pause and stop, and the sample count is editable
            // only while Idle.
            bool isEnabled = this.Masstrack.Records.Count > 0;

            bool isTransmitter = MasstrackTransmitter != null;

            switch (this.State)
            {
                case MasstrackWizardStateEnum.Idle:

                    butPause.Enabled = false;
                    butPrint.Enabled = isEnabled;
                    butPreview.Enabled = isEnabled;
                    butSave.Enabled = isEnabled;
                    butStart.Enabled = isTransmitter;
                    butStop.Enabled = false;

                    butStart.ToolTipText = GetText(HKeybutStartTTip);
                    butPause.ToolTipText = GetText(HKeybutPauseTTip);
                    butStop.ToolTipText = GetText(HKeybutStopTTip);

                    txtSampleCount.Enabled = true;
                    butDecreaseDecimals.Enabled = true;
                    butIncreaseDecimals.Enabled = true;
                    break;

                case MasstrackWizardStateEnum.Running:

                    butPause.Enabled = true;
                    butPrint.Enabled = false;
                    butPreview.Enabled = false;
                    butSave.Enabled = false;
                    butStart.Enabled = false;
                    butStop.Enabled = true;

                    butStart.ToolTipText = GetText(HKeybutStartTTip);
                    butPause.ToolTipText = GetText(HKeybutPauseTTip);
                    butStop.ToolTipText = GetText(HKeybutStopTTip);

                    txtSampleCount.Enabled = false;
                    butDecreaseDecimals.Enabled = false;
                    butIncreaseDecimals.Enabled = false;
                    break;

                case MasstrackWizardStateEnum.Paused:

                    butPause.Enabled = false;
                    butPrint.Enabled = isEnabled;
                    butPreview.Enabled = isEnabled;
                    butStart.Enabled = isTransmitter;
                    butSave.Enabled = false;
                    butStop.Enabled = true;

                    // While paused the start button continues the run, so its tooltip switches to
                    // the continue text.
                    butStart.ToolTipText = GetText(HKeybutContinueTTip);
                    butPause.ToolTipText = GetText(HKeybutPauseTTip);
                    butStop.ToolTipText = GetText(HKeybutStopTTip);
                    txtSampleCount.Enabled = false;
                    butDecreaseDecimals.Enabled = true;
                    butIncreaseDecimals.Enabled = true;
                    break;

                default:
                    butStart.ToolTipText = GetText(HKeybutStartTTip);
                    butPause.ToolTipText = GetText(HKeybutPauseTTip);
                    butStop.ToolTipText = GetText(HKeybutStopTTip);

                    break;
            }

            butPrint.ToolTipText = GetText(HKeybutPrintTTip);
        }



        private Row InsertRow(C1FlexGrid grid, ref int index)
        {
            // Index -1 appends at the end. An index at or past the header rows inserts there and
            // moves the caller's index on by one through ref, so it points below the new row. Any
            // other index, such as 0 with one header row, returns null.
            Row r = null;
            if (index == -1)
            {
                r = grid.Rows.Add();
            }
            else
            {
                if (index >= grid.Rows.Fixed)
                {
                    r = grid.Rows.Insert(index);
                    index++;
                }
            }
            return r;
        }

        private bool DrawMasstrackBargraph(OwnerDrawCellEventArgs e)
        {
            bool result = false;

            // Draw sample bar graph

            if (this.State != MasstrackWizardStateEnum.Running || e.Col != 0)
            {
                return result;
            }

            // Bars are drawn only during a run, in the name column, for variable item rows whose
            // element link is set.
            Row row = fgMasstrack.Rows[e.Row];
            if (row == null || row.UserData == null)
            {
                return result;
            }

            if (row.UserData.GetType() != typeof(WSD9Item))
            {
                return result;
            }

            WSD9Item item = row.UserData as WSD9Item;

            if (item.MasstrackType != WSD9Item.MasstrackTypeEnum.Variable)
            {
                return result;
            }

            WSD9ItemListElement element = item.Tag as WSD9ItemListElement;
            if (element == null)
            {
                return result;
            }

            // Bar width is the column width scaled by samples over VariableReadCount - 1; with 5
            // reads and 2 samples the bar covers half the column. A gold frame is filled first, a
            // navy bar one pixel inside it, and the content is drawn last so the name stays
            // visible over the bar.
            if (element.Statistics.Sample > 0)
            {
                Rectangle rect = e.Bounds;
                double minval = this.VariableReadCount - 1.0;
                double curval = element.Statistics.Sample;
                rect.Width = (int)((fgMasstrack.Cols[0].WidthDisplay * curval) / minval);

                // Background and border are drawn before the bar, so they do not paint over it.
                e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
                rect.Inflate(-2, -2);
                e.Graphics.FillRectangle(Brushes.Gold, rect);
                rect.Inflate(-1, -1);
                e.Graphics.FillRectangle(Brushes.Navy, rect);

                e.DrawCell(DrawCellFlags.Content);
                result = true;
            }
            return result;
        }


        private void ShowNoAnswer(bool silent)
        {
            // Stops the timer and resets state and progress before optionally showing the error
            // box; the silent form only updates the toolbar.
            this.tmrMasstrack.Stop();
            State = MasstrackWizardStateEnum.Idle;
            pgbMasstrack.Value = 0;
            if (!silent)
            {
                string msg = GetText(HKEYtxtNoAnswer);
                HtmlMessageBox box = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                box.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
                box.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            UpdateToolBar();
        }

        private bool GetItemValue(WSD9ItemListElement element, int variableID, ref double value)
        {
            bool Result = false;
            // Returns false without touching value for a missing element, item or transmitter, or
            // for a variable number outside the item's variable list.
            if ((null == element) || (null == element.Item) || (null == element.Transmitter))
            {
                return Result;
            }

            WSD9Item item = element.Item;            
            IWSD9Transmitter transmitter = element.Transmitter;
           

            // Onko muuttujanumero kunnossa
            if ((variableID < 0) || (variableID >= item.Variables.Count)) return Result;

            WSD9Variable variable = item.Variables[variableID];

            // The variable's data type is looked up in the transmitter's type table, and its name
            // decides whether the value is numeric.
            WSD9DataType dataType = transmitter.DataTypes.GetDataType(variable.ItemDataType);

             

            // Jos item on muuttunut
            if (!(item.Dirty) && (variable.Value != null))
            {
                // A value is produced only when the item is not dirty and the variable has a
                // value: byte, uint, ulong and float are converted to double through their text,
                // while strings and any other type give false.
                switch (dataType.TypeName.ToLower().Trim())
                {
                    case "byte":
                        value = WSD9Utility.lsCDbl(variable.Value.ToString());
                        Result = true;
                        break;

                    case "uint":
                        value = WSD9Utility.lsCDbl(variable.Value.ToString());
                        Result = true;
                        break;

                    case "ulong":
                        value = WSD9Utility.lsCDbl(variable.Value.ToString());
                        Result = true;
                        break;

                    case "float":
                        value = WSD9Utility.lsCDbl(variable.Value.ToString());
                        Result = true;
                        break;

                    case "string":
                        Result = false;
                        break;

                    default:
                        Result = false;
                        break;
                }
            }
            return Result;
        }

        private bool SaveSampleCount()
        {
            bool Result = false;
            // Accepts only values strictly between 0 and VariableReadCountMax; with a maximum of
            // 100, 1 to 99 are taken. Anything else puts the current count back into the text box,
            // which raises TextChanged again with a valid value.
            int value = WSD9Utility.lsCInt(txtSampleCount.Text);

            if ((value > 0) && (value < VariableReadCountMax))
            {
                Result = true;
                VariableReadCount = value;
            }
            else
            {
                txtSampleCount.Text = VariableReadCount.ToString();
            }

            return Result;
        }

        private void DecreaseDecimals()
        {
            //Vähennetään statistiikoissa näytettävien desimaalien määrää
            //Taulukko päivitetään uusilla desimaaleilla
            if (StatisticsDecimals > 0)
            {
                // Decimals stop at 0; the grid is refreshed either way.
                StatisticsDecimals--;
            }
            UpdateMasstrackStatistics(fgMasstrack);
        }

        private void IncreaseDecimals()
        {
            //Lisätään statistiikoissa näytettävien desimaalien määrää
            //Taulukko päivitetään uusilla desimaaleilla.
            if (StatisticsDecimals < 8)
            {
                // Decimals stop at 8; the grid is refreshed either way.
                StatisticsDecimals++;
            }
            UpdateMasstrackStatistics(fgMasstrack);
        }

        public bool AppendMasstrack()
        {
            bool newFile = false;
            try
            {
                // Writes each record not yet saved to a file named by the transmitter. Returns
                // true when a new file was written or an existing one was re-saved with the
                // record, and false when nothing changed, no transmitter is set, no name was
                // produced or an error occurred; OnReadComplete then falls back to the save
                // dialog.
                if (Masstrack.Changed)
                {
                    foreach (WSD9MasstrackRecord r in Masstrack.Records)
                    {
                        if (!(r.Saved ))
                        {
                            if (MasstrackTransmitter != null)
                            {
                                string fileName = MasstrackTransmitter.CreateMasstrackFileName(this.Masstrack, r);
                                if (!string.IsNullOrEmpty(fileName))
                                {
                                    // The transmitter's name is made usable as a file name:
                                    // backslashes removed, slashes turned into '-' and dots into
                                    // '_'; 'A/B.1' becomes 'A-B_1.mtcx' in the masstrack folder.
                                    fileName = fileName.Trim();
                                    fileName = fileName.Replace("\\", string.Empty);
                                    fileName = fileName.Replace("/", "-");
                                    fileName = fileName.Replace(".", "_");
                                    Masstrack.FileName = Path.Combine(WinSD9Globals.Settings.AppFolderMasstrack,
                                        string.Format("{0}.{1}", fileName.Trim(), "mtcx"));

                                    // An existing file is opened into a separate masstrack built
                                    // over Masstrack.ItemList.Clone(), the record is appended and
                                    // the file saved under the same name, so the records already
                                    // in the file are kept.
                                    if (File.Exists(Masstrack.FileName))
                                    {
                                        // Existoiva tiedosto. Tehdään uusi masstrack.
                                        WSD9Masstrack newMasstrack = new WSD9Masstrack(Transmitters, Masstrack.ItemList.Clone());
                                        newMasstrack.Open(Masstrack.FileName);
                                        newMasstrack.AppendNewRecord(r);
                                        newFile = newMasstrack.SaveAs(Masstrack.FileName);
                                        Masstrack.Changed = false;
                                        fileName = Path.GetFileName(Masstrack.FileName);
                                        UpdateStatusInfo(string.Format(GetText(HKeytxtRecordAppended), fileName), StatusInfoEnum.Info);
                                    }
                                    else
                                    {
                                        // No file yet: the whole current masstrack is saved under
                                        // the new name.
                                        Masstrack.SaveAs(Masstrack.FileName);
                                        newFile = true;
                                    }
                                }
                                // Marks the record so later calls skip it.
                                r.Saved = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure is reported in the status bar, not in a message box.
                UpdateStatusInfo(GetText(HKeytxtErrCouldNotSaveRecord), StatusInfoEnum.Error);
                newFile = false;
            }
            return newFile;
        }

        private bool SaveMasstrackAs()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            bool result = false;

            try
            {
                // Suggests the next untitled name in the last used masstrack folder; on OK the
                // whole masstrack is saved and that folder is remembered. Errors are shown in a
                // message box and give false.
                string fileName = Path.GetFileName(CreateNewFileName());
                dialog.Filter = WinSD9Globals.MasstrackFilterString;
                dialog.FilterIndex = 0;
                dialog.Title = GetText(HKeysavePFTitle);
                dialog.FileName = fileName;
                dialog.InitialDirectory = WinSD9Globals.Settings.AppFolderMasstrack;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Masstrack.SaveAs(dialog.FileName);
                    WinSD9Globals.Settings.AppFolderMasstrack = Path.GetDirectoryName(dialog.FileName);
                    result = true; // tallennettiin...
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, GetText(HKeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Avataan Masstrack
        /// </summary>
        /// <returns>avattavan tiedoston nimi</returns>
        public string OpenMasstrack()
        {
            string result = string.Empty;

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = WinSD9Globals.MasstrackFilterString;
            dialog.FilterIndex = 1;
            dialog.Title = GetText(HKeyopenPFTitle);
            // Starts in the current file's folder, or in the settings folder when no file name is
            // set; the chosen folder is remembered. Returns the empty string on cancel.
            if (Masstrack.FileName == string.Empty)
            {
                dialog.InitialDirectory = WinSD9Globals.Settings.AppFolderMasstrack;
            }
            else
            {
                dialog.InitialDirectory = Path.GetDirectoryName(Masstrack.FileName);
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                result = dialog.FileName;
                WinSD9Globals.Settings.AppFolderMasstrack = Path.GetDirectoryName(result);
            }
            return result;
        }


        private bool CanClose()
        {

            bool result = false;
            // Asks only when the masstrack or its item list changed. Cancel keeps the form open,
            // No closes without saving, and Yes stops a running timer and closes only if the save
            // dialog actually saves.
            if (Masstrack.Changed || Masstrack.ItemList.Changed)
            {
                string msg = GetText(HKeytxtChangedSaveIt);
                DialogResult dialogResult = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames)
                {
                    VisualStyle = WinSD9Globals.Settings.UIVisualStyle,
                }.Show(this, msg, GetText(HKeyfromTitle),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dialogResult)
                {
                    case DialogResult.Cancel:
                        result = false;
                        break;
                    case DialogResult.No:
                        result = true;
                        break;
                    case DialogResult.Yes:
                        if (tmrMasstrack.Enabled)
                        {
                            StopMasstrack();
                        }
                        result = SaveMasstrackAs();
                        break;
                }
            }
            else
            {
                result = true;
            }

            // Kun tässä vaiheessa on taattu, että voidaan sulkea, niin
            // palautetaan transmitterin salasana asetusihsn
            if (result && null != PasswordManager) {
                // Handlers are detached first, so the restore raises nothing in this form and a
                // later SetPassword on this manager cannot start a run here.
                PasswordManager.OnPasswordRestored -= PasswordManager_OnPasswordRestored;
                PasswordManager.OnPasswordSet -=pwManager_OnPasswordSet; 
                PasswordManager.RestorePassword();
            }

            return result;
        }


        /// <summary>
        /// Päivitää status info textin .
        /// </summary>
        /// <param name="info">teksti.</param>
        private void UpdateStatusInfo(string info, StatusInfoEnum infoType)
        {
            // Info and any unknown severity show the ok icon.
            switch (infoType)
            {
                case StatusInfoEnum.Warning:
                    lblStatusInfo.Image = Properties.Resources.warning;
                    break;
                case StatusInfoEnum.Error:
                    lblStatusInfo.Image = Properties.Resources.error;
                    break;
                case StatusInfoEnum.Info:
                default:
                    lblStatusInfo.Image = Properties.Resources.ok;
                    break;
            }
            StringBuilder b = new StringBuilder();

            // The date part follows the UI culture from settings, not the thread culture.
            CultureInfo info1 = new System.Globalization.CultureInfo(WinSD9Globals.Settings.UICultureName);
            // The time uses "HH", a 24-hour clock, after the culture's short date.
            string formatString = string.Format("{0} {1}", info1.DateTimeFormat.ShortDatePattern, "HH:mm:ss");

            b.Append(DateTime.Now.ToString(formatString));
            b.AppendFormat(": {0}", info);
            lblStatusInfo.Text = b.ToString();
        }
    }
}
