/*
 * Shows a transmitter's data-logger memory in a grid and moves it between the device, graph files
 * and Excel. Start sends a sample count and starts tmrNewSession, whose ticks poll the sample
 * counter; once it reaches the record count, ReadData requests the whole memory while tmrUpload
 * moves a progress bar across the estimated transfer time. The answer is split into records that
 * fill Samples and the grid, and ItemList and SampleItemList tell which item each value column
 * belongs to. Open and Save work through a graph window, opened hidden when needed, and ShowGraph
 * turns the stored base values back into display units for plotting. ToolbarManager sets the host
 * function's ribbon buttons from State, the two timers and whether the grid holds data rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

// Resharper -- Constant name refers to methods
// ReSharper disable InconsistentNaming
// ReSharper disable once IdentifierTypo

// Reshaper -- class defined in Designer
// ReSharper disable once CheckNamespace


// Misc
using SolsaVio;
using System.Threading;

// Charts
using BrateTra;
using System.IO;
using System.IO.Ports;

// TelsaVan
using TelsaVan;

using C1.Win.C1FlexGrid;

namespace BrivaNo
{
    public partial class WSD9FormMemoryDump : ChildRibbonForm
    {
        #region Constants

        /// <summary>
        /// Localizer section and key for texts shared by the whole application.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Localizer section for this form's own texts; the HKey constants below are keys inside it
        /// and are looked up through GetText(key).
        /// </summary>
        private const string HSecForm = "WSD9FormMemoryDump";
        private const string HKeyformTitle = "formTitle";
        private const string HKeycolIdName = "colIdName";
        private const string HKeycolTimeName = "colTimeName";
        private const string HKeymsgUploading = "msgUploading";
        private const string HKeymsgUploaded = "msgUploaded";
        private const string HKeymsgAbortByUser = "msgAbortByUser";
        private const string HKeymsgWarningFinshCom = "msgWarningFinshCom";
        private const string HKeymsgIdle = "msgIdle";
        private const string HKeyerrUploaded = "errUploaded";
        private const string HKeyerrAbortedByUser = "errAbortedByUser";
        private const string HKeymsgSampleCounter = "msgSampleCounter";
        private const string HKeydefaultFileName = "defaultFileName";
        private const string HKeymsgChangedSaveIt = "msgChangedSaveIt";
        private const string HKeySaveDialogTitle = "SaveDialogTitle";
        private const string HKeyGraphTitle = "GraphTitle";
        private const string HKeyerrNoAnswerFromTxm = "errNoAnswerFromTxm";

        /// <summary>
        /// Extensions, not localizer keys: they are appended after a dot when CreateExcelFileName
        /// and CreateGraphFileName build default file names.
        /// </summary>
        private const string HKeyExcelExtension = "xls";
        private const string HKeyExportFileFilter = "ExportFileFilter";
        private const string HKeyExportDialogTitle = "ExportDialogTitle";
        private const string HkeyExcelSheetName = "ExcelSheetName";
        private const string HKeyGraphExtension = "dlgx";

        private const string HKeyerrCouldNotExportHistory = "errCouldNotExportHistory";
        private const string HKeyerrCouldNotFindExcel = "errCouldNotFindExcel";

        /// <summary>
        /// Transmitter item IDs of the logged quantities; Transmitter.Items.GetItem resolves each
        /// one in AddItemToList.
        /// </summary>
        public const int ItmIdDriverOutput = 184;
        public const int ItmIdCoilAVoltage = 183;
        public const int ItmIdCoilBVoltage = 185;
        public const int ItmIdTubeFrequency = 60;
        public const int ItmIdTemperature = 65;
        public const int ItmIdPhaseFiltered = 33;
        public const int ItmIdPhaseRaw = 30;
        // The items in slots 1–7 of a logger record, in the order InitDataLogger adds them.
        private static readonly int[] DataLoggerItemIds = { ItmIdDriverOutput, ItmIdCoilAVoltage, ItmIdCoilBVoltage, ItmIdTubeFrequency, ItmIdTemperature, ItmIdPhaseFiltered, ItmIdPhaseRaw };

        /// <summary>
        /// Layout of the logger memory: 512 records of 8 four-byte slots. A full dump is 512 × 8 ×
        /// 4 = 16384 bytes, and ShowData(grid, string) rejects any answer shorter than that.
        /// </summary>
        public const int DataLoggerRecordCount = 512;
        public const int DataLoggerItemCountInRecord = 8;
        public const int DataLoggerByteCountInItem = 4;
        public const int DataLoggerByteCount = DataLoggerRecordCount * DataLoggerItemCountInRecord * DataLoggerByteCountInItem;

        /// <summary>
        /// Two properties use this: LoggerMode gates Start and ReadSampleCounter, and State selects
        /// the button set in ToolbarManager.
        /// </summary>
        public enum DataLoggerModeEnum
        {
            Stopped,
            Updating,
            Finished,
            Error
        }

        /// <summary>
        /// Cast to uint and passed to Transmitter.ReadDataLogger, the same call that Start uses
        /// with a sample count; ReadDataLoggerMemory is 0 and ReadSampleCounter is 65535.
        /// </summary>
        public enum DataLoggerCommand
        {
            ReadDataLoggerMemory,
            ReadSampleCounter = 65535
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here: Transmitter has to be set before InitDataLogger, because
        /// AddItemToList resolves items through Transmitter.Items, and ItemList has to exist before
        /// InitGrid lays out one column per item.
        /// </summary>
        public WSD9FormMemoryDump(WSD9FunctionMemoryDump function,
                                  bool loadRecent,
                                  bool autoUpload)
        {
            InitializeComponent();
            Function = function;
            LoadRecent = loadRecent;
            AutoUpload = autoUpload;
            Transmitter = (BrivaNo)Function.Transmitter;
            DefaultFileIndex = 0;

            InitDataLogger();

            InitGrid(fgItems, ItemList);
            rpgbProgress.Visible = false;

            CloseMe = false;
            Changed = false;
        }

        /// <summary>
        /// Restores the saved window position and column widths, applies theme and culture, then
        /// shows the idle status text before the buttons are set.
        /// </summary>
        private void WSD9FormMemoryDump_Load(object sender, EventArgs e)
        {
            Settings.LoadWindowPosition(this);
            ChangeTheme();

            Function.Settings.GetColumnWidth(Name, fgItems);

            State = DataLoggerModeEnum.Stopped;
            rlblStatus.Text = GetText(HKeymsgIdle);
            rlblStatus.SmallImage = Properties.Resources.property;

            ToolbarManager();
        }

        /// <summary>
        /// Saves window position and column widths, turns the buttons off, and closes any graph
        /// window this form opened.
        /// </summary>
        private void WSD9FormMemoryDump_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.SaveWindowPosition(this);
            Function.Settings.SaveColumnWidth(Name, fgItems);

            ToolbarManager(false);

            if (GraphForm != null)
            {
                GraphForm.Close();
                GraphForm = null;
            }
        }

        /// <summary>
        /// Refuses to close while either timer runs, because a poll or upload is still in progress,
        /// and records the request in CloseMe. It also refuses when IsChanged returns true, meaning
        /// the user cancelled the save prompt or the save failed.
        /// </summary>
        private void WSD9FormMemoryDump_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((tmrNewSession.Enabled) ||
                (tmrUpload.Enabled))
            {
                CloseMe = true;
                e.Cancel = true;
            }
            else if (IsChanged())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Activated, Enter and Shown re-apply the button states for this form, and Deactivate
        /// turns them off, so the ribbon reflects whichever child form is active.
        /// </summary>
        private void WSD9FormMemoryDump_Activated(object sender, EventArgs e)
        {
            ToolbarManager();
        }

        private void WSD9FormMemoryDump_Deactivate(object sender, EventArgs e)
        {
            ToolbarManager(false);
        }

        private void WSD9FormMemoryDump_Enter(object sender, EventArgs e)
        {
            ToolbarManager();
        }

        /// <summary>
        /// Refresh paints the form before ReadData, so that with AutoUpload the upload begins on a
        /// window that is already drawn.
        /// </summary>
        private void WSD9FormMemoryDump_Shown(object sender, EventArgs e)
        {
            Refresh();
            ToolbarManager();


            if (AutoUpload)
            {
                ReadData();
            }
        }

        /// <summary>
        /// Only the title depends on the language here; grid captions are localized when InitGrid
        /// runs.
        /// </summary>
        private void SetLanguage()
        {
            CreateFormTitle();
        }


        /// <summary>
        /// These three overloads are thin wrappers that fix the localizer section: an explicit one,
        /// this form's section, or the application section.
        /// </summary>
        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        // Theme & Language
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// With no file name the title is just the localized form title; otherwise the file name
        /// without its folder comes first, as in "name - title".
        /// </summary>
        public void CreateFormTitle()
        {

            if (string.IsNullOrEmpty(ItemList.FileName))
            {
                Text = GetText(HKeyformTitle);
                return;
            }

            // name title
            var name = Path.GetFileName(ItemList.FileName);

            Text = $@"{name} - {GetText(HKeyformTitle)}";

        }

        /// <summary>
        /// Called with false on Deactivate and FormClosed, which disables every button but Open.
        /// Otherwise State chooses the set: while Updating, only Abort can be enabled, and only
        /// when a timer is running; in the other states Save, Excel and Graph need data rows.
        /// dataExists counts rows beyond the two fixed header rows, so a grid cleared to its fixed
        /// rows counts as empty.
        /// </summary>
        public void ToolbarManager(bool enabled = true)
        {
            if (Function == null) return;

            // data in grid
            var dataExists = fgItems.Rows.Count > fgItems.Rows.Fixed;

            // is back ground stuff 
            var background =  tmrNewSession.Enabled || tmrUpload.Enabled;

            // Enabled/Disabled the buttons
            if (!enabled)
            {
                // Inactive form: Open stays available and everything else is disabled.
                Function.OpenButton.Enabled = true;
                Function.SaveButton.Enabled = false;
                Function.ExcelButton.Enabled = false;
                Function.GraphButton.Enabled = false;

                Function.NewButton.Enabled = false;
                Function.AbortButton.Enabled = false;
                Function.RefreshButton.Enabled = false;
            }
            else switch (State)
            {

                 // Upload in progress: nothing that reads or replaces the data may run, and Abort
                 // follows whether a timer is active.
                 case  DataLoggerModeEnum.Updating:            

                    Function.OpenButton.Enabled = false;
                     Function.SaveButton.Enabled = false;
                     Function.ExcelButton.Enabled = false;
                     Function.GraphButton.Enabled = false;

                     Function.NewButton.Enabled = false;

                     Function.AbortButton.Enabled = background;

                     Function.RefreshButton.Enabled = false;

                     Function.GraphButton.Enabled = false;

                    break;

                // Idle: a new session, a refresh or opening a file is allowed, and the data
                // buttons need at least one data row.
                case DataLoggerModeEnum.Stopped:

                    Function.OpenButton.Enabled = true;
                    Function.SaveButton.Enabled = dataExists;
                    Function.ExcelButton.Enabled = dataExists;
                    Function.GraphButton.Enabled = dataExists;

                    Function.RefreshButton.Enabled = true;

                    Function.AbortButton.Enabled = background;

                     Function.NewButton.Enabled = true;


                    break;

                 case DataLoggerModeEnum.Finished:

                     Function.OpenButton.Enabled = true;
                     Function.SaveButton.Enabled = dataExists;

                     Function.NewButton.Enabled = true;

                     Function.RefreshButton.Enabled = true;

                    Function.ExcelButton.Enabled = dataExists;

                     Function.AbortButton.Enabled = background;

                     Function.GraphButton.Enabled = dataExists;

                    break;

                default:

                     Function.OpenButton.Enabled = true;
                     Function.SaveButton.Enabled = dataExists;
                     Function.ExcelButton.Enabled = dataExists;
                     Function.GraphButton.Enabled = dataExists;

                     Function.NewButton.Enabled = true;
                     Function.AbortButton.Enabled = background;
                     Function.RefreshButton.Enabled = true;

                    break;
            }

            // Select the active tab page the function window is on.
            if (Function.HostRibbonTab != null && !Function.HostRibbonTab.Selected)
            {
                Function.HostRibbonTab.Selected = true;
            }

        }

        /// <summary>
        /// The name is the localized default name, or the transmitter title when there is one,
        /// followed by DefaultFileIndex and the extension; with index 3 that gives the title
        /// followed by "3.xls". CreateGraphFileName builds the same way with the graph extension.
        /// </summary>
        public string CreateExcelFileName()
        {

            // file for excel
            string excelFileName;

            if (Transmitter == null)
            {
                excelFileName = $@"{GetText(HKeydefaultFileName)}{DefaultFileIndex:D}.{HKeyExcelExtension}";
            }
            else
            {
                excelFileName = $@"{Transmitter.Title}{DefaultFileIndex:D}.{HKeyExcelExtension}";
            }
            return excelFileName;
        }

        public string CreateGraphFileName()
        {
            // file for graph
            string graphFileName;

            if (Transmitter == null)
            {
                graphFileName = $@"{GetText(HKeydefaultFileName)}{DefaultFileIndex:D}.{HKeyGraphExtension}";
            }
            else
            {
                graphFileName = $@"{Transmitter.Title}{DefaultFileIndex:D}.{HKeyGraphExtension}";
            }
            return graphFileName;
        }
     
        /// <summary>
        /// Rebuilds ItemList from scratch, and ReadData calls this before every upload, so any
        /// items added in the graph window are lost at that point. The sample count defaults to 2
        /// and is offered as the preset in the start dialog. Each call raises DefaultFileIndex by
        /// one, which makes the default file names of each session differ, and resets both change
        /// flags.
        /// </summary>
        public void InitDataLogger()
        {
            LoggerMode = DataLoggerModeEnum.Stopped;
            LoggerSampleCount = 2;

            // init item list
            ItemList = new WSD9ItemList(this);

            // set =><= indexes 0-6
            AddItemToList(ItmIdDriverOutput, Color.Red);
            // Items are added in the same order as DataLoggerItemIds; ShowData(grid, string)
            // depends on that order to match record slots to list entries.
            AddItemToList(ItmIdCoilAVoltage, Color.Green);
            AddItemToList(ItmIdCoilBVoltage, Color.Blue);
            AddItemToList(ItmIdTubeFrequency, Color.Pink);
            AddItemToList(ItmIdTemperature, Color.Violet);
            AddItemToList(ItmIdPhaseFiltered, Color.Brown);
            AddItemToList(ItmIdPhaseRaw, Color.Cyan);

            // make chart visible
            ItemList[0].VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
            // Shows the first two list entries on the Y1 axis, the first on chart 1 and the second
            // on chart 2.
            ItemList[1].VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;

            // the file number
            DefaultFileIndex++;

            // file for graph
            ItemList.FileName = CreateGraphFileName();

            // file for excel
            ExcelFileName = CreateExcelFileName();

            ItemList.Changed = false;
            Changed = false;
        }

        /// <summary>
        /// Returns false, without adding anything, when the transmitter has no item with this ID,
        /// so the list can end up shorter than seven entries and later items move up one index.
        /// </summary>
        private bool AddItemToList(int itemID, Color color)
        {
            bool result;

            var item = new WSD9ItemListElement(ItemList)
            {
                Item = Transmitter.Items.GetItem(itemID)
            };

            if (item.Item != null)
            {
                item.Transmitter = Transmitter;
                item.PenColor = color;
                ItemList.AddItem(item, false);
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        // Device commands

        public bool Start()
        {
            // Runs only when LoggerMode is Stopped or Finished. IsChanged may first ask whether to
            // save unsaved data; if it returns true, nothing is sent and the result is false.
            bool result;
            switch (LoggerMode)
            {
                case DataLoggerModeEnum.Stopped:
                case DataLoggerModeEnum.Finished:
                    result = false;
                    if (!IsChanged())
                    {
                        var dlg = new WSD9StartDlogDialog(Settings, Localizer, Transmitter, LoggerSampleCount);
                        dlg.ShowDialog(this);
                        // Cancelling the dialog aborts the start before any file index, grid or
                        // device change.
                        if (dlg.DialogResult == DialogResult.OK)
                        {
                            LoggerSampleCount = dlg.SampleCount;
                        }
                        else
                        {
                            dlg.Close();
                            result = false;
                            return result;
                        }
                        dlg.Close();
                        // The new session gets fresh default graph and Excel names, and the title
                        // shows the new graph name.
                        DefaultFileIndex++;
                        ItemList.FileName = CreateGraphFileName();
                        ExcelFileName = CreateExcelFileName();
                        CreateFormTitle();
                        
                        // Clearing to the fixed rows empties the data but keeps the header rows.
                        fgItems.Rows.Count = fgItems.Rows.Fixed;

                        // Sends the chosen sample count; onDlogStartedComplete only refreshes the
                        // buttons when the reply arrives.
                        result = Transmitter.ReadDataLogger(LoggerSampleCount, onDlogStartedComplete);

                        // From here tmrNewSession polls the sample counter once a second until
                        // onDlogReadSampleCounterComplete stops it.
                        tmrNewSession.Interval = 1000;
                        tmrNewSession.Start();
                    }
                    break;

                case DataLoggerModeEnum.Updating:
                default:
                    result = false;
                    break;
            }

            // State goes back to Stopped whatever happened, so the buttons reflect idle while
            // polling continues in the background and Abort stays enabled through the running
            // timer.
            State = DataLoggerModeEnum.Stopped;
            ToolbarManager();
            return result;
        }

        private void onDlogStartedComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            ToolbarManager();
        }

        /// <summary>
        /// Called by tmrNewSession on each tick; the device's answer arrives asynchronously in
        /// onDlogReadSampleCounterComplete.
        /// </summary>
        public bool ReadSampleCounter()
        {
            bool result;
            switch (LoggerMode)
            {
                case DataLoggerModeEnum.Stopped:
                case DataLoggerModeEnum.Finished:
                    result = Transmitter.ReadDataLogger((uint) DataLoggerCommand.ReadSampleCounter,
                                                        onDlogReadSampleCounterComplete);
                    break;

                case DataLoggerModeEnum.Updating:
                default:
                    result = false;
                    break;
            }
            State = DataLoggerModeEnum.Stopped;

            ToolbarManager();
            return result;
        }

        /// <summary>
        /// The first two characters of the answer form the counter, high byte first. Once it
        /// reaches the 512-record capacity the polling timer stops and ReadData fetches the full
        /// memory. A failed reply also stops polling and shows the no-answer error.
        /// </summary>
        private void onDlogReadSampleCounterComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            ToolbarManager();

            // progress
            string format = GetText(HKeymsgSampleCounter);
            // For example, characters 0x02 and 0x00 give (2 << 8) + 0 = 512, which starts the
            // upload.
            uint counter = GetUint(e.Entry.AnswString);
            rlblStatus.Text = string.Format(format, counter);
            rlblStatus.SmallImage = Properties.Resources.property;

            if (counter >= DataLoggerRecordCount)
            {
                tmrNewSession.Stop();
                State = DataLoggerModeEnum.Stopped;
                ReadData();
            }

            // something wrong
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                tmrNewSession.Stop();

                State = DataLoggerModeEnum.Stopped;

                rlblStatus.Text = GetText(HKeyerrNoAnswerFromTxm);
                rlblStatus.SmallImage = Properties.Resources.error;
                ToolbarManager();
            }
        }

        /// <summary>
        /// Starts the memory upload: clears the grid, shows the progress estimate, starts tmrUpload
        /// and sends the read command. State becomes Updating until onDlogReadDataComplete or
        /// AbortDataLogger resets it.
        /// </summary>
        public bool ReadData()
        {
            // InitDataLogger rebuilds ItemList and bumps the file index before every upload.
            // ShowData(grid, string) finds the item of each record slot in it.
            InitDataLogger();
               
            ShowProgressBar();

            fgItems.Rows.Count = fgItems.Rows.Fixed;
            // Update repaints the cleared grid right away, before the blocking work that follows.
            fgItems.Update();
            tmrUpload.Start();

            bool result = Transmitter.ReadDataLogger((uint) DataLoggerCommand.ReadDataLoggerMemory,
                                                     onDlogReadDataComplete);

            State = DataLoggerModeEnum.Updating;

            ToolbarManager();

            CreateFormTitle();

            return result;
        }

        /// <summary>
        /// Estimates the transfer time from the serial settings. Each byte costs a start bit, the
        /// data bits, one parity bit when parity is on, and a stop bit. At 9600 baud with 8 data
        /// bits and no parity that is 1 + 8 + 0 + 1 = 10 bits, so 16384 bytes take 1000 × 16384 ×
        /// 10 / 9600 ≈ 17067 ms. That value becomes the bar's maximum, and the status shows "17.1"
        /// seconds.
        /// </summary>
        private void ShowProgressBar()
        {
            double baudrate = Transmitter.ComServer.ComObject.BaudRate;
            double parity = 0;
            double stopBit;

            if (Transmitter.ComServer.ComObject.Parity != Parity.None)
            {
                parity = 1;
            }

            stopBit = 1 + Transmitter.ComServer.ComObject.DataBits + parity + 1;

            double bytes = DataLoggerRecordCount*DataLoggerItemCountInRecord*DataLoggerByteCountInItem;
            UploadTime = 1000*bytes*stopBit/baudrate;
         
            rpgbProgress.Minimum = 0;
            rpgbProgress.Maximum = (int) Math.Round(UploadTime,0);
            rpgbProgress.Value = 0;
            rpgbProgress.Visible = true;
            var seconds = $@"{UploadTime/1000:F01}";
            rlblStatus.Text = string.Format(GetText(HKeymsgUploading),seconds);
            rlblStatus.SmallImage = Properties.Resources.property;
        }

        /// <summary>
        /// Stops the progress timer and hands the answer to ShowData whether or not the read
        /// succeeded; ShowData ignores answers shorter than a full dump.
        /// </summary>
        private void onDlogReadDataComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            tmrUpload.Stop();
            rpgbProgress.Visible = false;
           

            ShowData(fgItems, e.Entry.AnswString);

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Records received equal the answer length divided by 32 bytes per record; 16384
                // bytes give 512.
                var record = $"{e.Entry.AnswString.Length/DataLoggerItemCountInRecord/DataLoggerByteCountInItem:D}";
                rlblStatus.Text = string.Format(GetText(HKeymsgUploaded), record);
                rlblStatus.SmallImage = Properties.Resources.ok;
                State = DataLoggerModeEnum.Stopped;
                ToolbarManager();
                // Only a successful upload marks the data as changed, which later triggers the
                // save prompt in IsChanged.
                Changed = true;
            }
            else
            {
                rlblStatus.Text = GetText(HKeyerrUploaded);
                rlblStatus.SmallImage = Properties.Resources.error;
                State = DataLoggerModeEnum.Stopped;
                ToolbarManager();
            }
        }

        /// <summary>
        /// Reads four characters from startIndex as one float, casting each character to a byte.
        /// Returns 0 for a null or empty string or when fewer than four characters remain, so a
        /// short final record yields zeros for its missing slots.
        /// </summary>
        public float GetFloat(string source, int startIndex)
        {
            float result = 0f;

            if (string.IsNullOrEmpty(source) || source.Length < startIndex + 4) return result;

            result = GetFloat((byte)source[startIndex],
                              (byte)source[startIndex + 1],
                              (byte)source[startIndex + 2],
                              (byte)source[startIndex + 3]);
            return result;
        }

        /// <summary>
        /// The four bytes are written in reverse into WSD9FloatConverter: the first goes to data4
        /// and the last, named the exponent here, goes to data1. The float is then read back from
        /// the same fp structure.
        /// </summary>
        public float GetFloat(byte mantissa1, byte mantissa2, byte mantissa3, byte exponent)
        {
            var floatConverter = new WSD9FloatConverter();

            floatConverter.fp.data4 = mantissa1;
            floatConverter.fp.data3 = mantissa2;
            floatConverter.fp.data2 = mantissa3;
            floatConverter.fp.data1 = exponent;
            return floatConverter.fp.f;
        }

        /// <summary>
        /// Returns 0 for a null, empty or one-character string; otherwise the first two characters
        /// form a 16-bit value with the first as the high byte.
        /// </summary>
        public ushort GetUint(string source)
        {
            ushort result = 0;

            if (string.IsNullOrEmpty(source) || source.Length < 2) return result;

            result = GetUint((byte)source[0],
                             (byte)source[1]);
            return result;
        }

        public ushort GetUint(byte high, byte low)
        {
            return (ushort)((high << 8) + low);
        }

        /// <summary>
        /// Returns true when the caller has to stop: the user pressed Cancel, or chose Yes and Save
        /// failed. Without unsaved changes, or after No, it returns false and the caller goes on,
        /// with the data dropped in the No case.
        /// </summary>
        public bool IsChanged()
        {
            bool result = false;
            if (Changed)
            {
                var messageBox = new HtmlMessageBox {VisualStyle = VisualStyle};
                string text = GetText(HKeymsgChangedSaveIt);
                switch (messageBox.Show(this,text, GetText(HKeyformTitle),
                                        MessageBoxButtons.YesNoCancel,
                                        MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        ShowSaveDialog(ItemList.FileName);
                        result = !Save();
                        break;

                    case DialogResult.Cancel:
                        result = true;
                        break;

                    case DialogResult.No:
                        result = false;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog is cancelled. Without a
        /// default name the dialog opens in the export folder; otherwise the default is split into
        /// its folder and file name.
        /// </summary>
        public string ShowSaveDialog(string defaultFileName)
        {
            var dialog = new SaveFileDialog();
            var resultString = string.Empty;
                
            // Save...
            dialog.Filter = GetText(HKeyExportFileFilter);
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = false;
            dialog.Title = GetText(HKeySaveDialogTitle);
            if (string.IsNullOrEmpty(defaultFileName))
            {
                dialog.InitialDirectory = Settings.AppFolderExport;
            }
            else
            {
                dialog.FileName = Path.GetFileName(defaultFileName);
                dialog.InitialDirectory = Path.GetDirectoryName(defaultFileName);
            }
            dialog.OverwritePrompt = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                resultString = dialog.FileName;
            }
            dialog = null;

            return resultString;
        }

        /// <summary>
        /// Saving goes through the graph window's SaveGraphAs. The window is created hidden when
        /// needed and closed again afterwards if it was not open before. ShowGraph first loads the
        /// current samples into it so the saved file contains them.
        /// </summary>
        public bool Save()
        {
            bool result = false;
            var graphIsOpen = (GraphForm != null);
                
            ShowGraph(true);
            var graph = GraphForm.GraphControl;
            if (graph == null) return result;
            result = graph.SaveGraphAs();
            if (!graphIsOpen)
            {
                GraphForm.Close();
                GraphForm = null;
            }
            // Changed is cleared only when SaveGraphAs reports success.
            if (result) Changed = false;
            return result;
        }

        /// <summary>
        /// Loads a graph file through the graph window, then rebuilds ItemList, Samples and the
        /// grid from its series. When opening fails, a graph window created only for this call is
        /// closed again. On success the loaded data counts as unchanged.
        /// </summary>
        public bool Open()
        {
            bool result = false;

            // Hide dropdown menu
            Refresh();

            bool graphIsOpen = (GraphForm != null);

            ShowGraph(true);
            var graph = GraphForm.GraphControl;
            if (graph == null) return result;

            result = graph.OpenGraph("");

            if (!result)
            {
                if (!graphIsOpen)
                {
                    GraphForm.Close();
                    GraphForm = null;
                }

                result = false;
                return result;
                
            }

            if (graphIsOpen)
            {
                GraphForm.Close();
                GraphForm = null;
            }
            CreateSamplesFromGraph(graph);
            ShowData(fgItems, Samples);

            if (!graphIsOpen)
            {
                GraphForm.Close();
                GraphForm = null;
            }
            ToolbarManager();
            Changed = false;
            return result;
        }

        /// <summary>
        /// Turns the graph's series into samples. ItemList and SampleItemList both become the
        /// graph's item list, so sample values line up with its indices. Rows come from the length
        /// of the first series, and a row is dropped when any series has a MaxValue, MinValue,
        /// infinite or NaN X or Y there. The X of the first series becomes the sample time. Returns
        /// false when the graph has no items.
        /// </summary>
        private bool CreateSamplesFromGraph(lsDualGraph graph)
        {
            Samples = null;
            Samples = new WSD9Samples(null);

            SampleItemList = ItemList = graph.ItemList;

            if (ItemList.Count == 0)
                return false;
 
            InitGrid(fgItems, ItemList);

            var pointsOfSeries = new PointF[ItemList.Count][];

            foreach (var element in ItemList)
            {
                pointsOfSeries[element.Index] = GetDataPoints(graph, element.Index);
            }

            // Every series is indexed with the row numbers of the first one, so all series are
            // expected to have at least that many points.
            for (int i = 0; i < pointsOfSeries[0].Length; i++)
            {
                bool pointOk = true;

                foreach (var element in ItemList)
                {
                    float lValue = pointsOfSeries[element.Index][i].Y;
                    float rValue = pointsOfSeries[element.Index][i].X;
                    if (lValue == float.MaxValue || lValue == float.MinValue ||
                        rValue == float.MaxValue || rValue == float.MinValue ||
                        float.IsInfinity(lValue) || float.IsInfinity(rValue) ||
                        float.IsNaN(lValue) || float.IsNaN(rValue))
                    {
                        pointOk = false;
                        break;
                    }
                }

                if (pointOk)
                {
                    // Index counts only kept rows, so indices stay contiguous from 0; ShowGraph
                    // uses them to place points in an array of Samples.Count entries.
                    var sample = new WSD9Sample(Samples) {Index = Samples.Count};
                    sample.Values.Clear();
                    foreach (var element in ItemList)
                    {
                        // The graph's values of this row first: they are turned into base
                        // values per item afterwards by item index.
                        sample.Values.Add(pointsOfSeries[element.Index][i].Y);
                    }
                    var sec = pointsOfSeries[0][i].X;
                    try
                    {
                        // A time beyond TimeSpan's range throws, and such a sample falls back to
                        // zero.
                        sample.SampleTime = TimeSpan.FromSeconds(sec);
                    }
                    catch
                    {
                        sample.SampleTime = TimeSpan.Zero;
                    }
                    Samples.Add(sample);
                }
            }

            // Converts each display value back to a base value as (value − Offset) / Slope; with
            // Slope 2 and Offset 10, a display 30 becomes 10. Without a unit, or with a zero
            // slope, the value stays as it is.
            foreach (var element in ItemList)
            {
                // The graph holds the values in the item's display unit; the samples keep base values.
                WSD9Unit unit = element.Transmitter != null && element.Item != null ? element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]) : null;
                for (int i = 0; i < Samples.Count; i++)
                {
                    // The sample's own row, whichever rows were dropped before it.
                    float value = (float) Samples[i].Values[element.Index];
                    Samples[i].Values[element.Index] = unit != null && unit.Slope != 0 ? (value - unit.Offset) / unit.Slope : value;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the points of one series from the first chart group of Graph1. An index out of
        /// range or any exception gives an empty array.
        /// </summary>
        public PointF[] GetDataPoints(lsDualGraph graph, int seriesIndex)
        {
            var points = new PointF[0];

            try
            {
                var series = graph.Graph1.Chart.ChartGroups[0].ChartData.SeriesList;
                if (seriesIndex >= 0 && seriesIndex < series.Count)
                {
                    points = (PointF[])series[seriesIndex].PointData.CopyDataOut();
                }
            }
            catch
            {
                points = new PointF[0];
            }
            return points;
        }

        /// <summary>
        /// Only Yes aborts; No and Cancel leave everything running. Aborting resets the com server,
        /// stops both timers and hides the bar. During an upload with an open port, it then drains
        /// incoming bytes until the line is quiet before returning to Stopped.
        /// </summary>
        public void AbortDataLogger()
        {
            var messageBox = new HtmlMessageBox();
            messageBox.VisualStyle = VisualStyle;
            bool result = false;

            string text = GetText(HKeymsgAbortByUser);
            switch (messageBox.Show(this,text, GetText(HKeyformTitle),
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    result = true;
                    break;

                case DialogResult.Cancel:
                    result = false;
                    break;

                case DialogResult.No:
                    result = false;
                    break;
            }

            if (result)
            {
                Transmitter.ComServer.Reset();
                tmrNewSession.Stop();
                tmrUpload.Stop();
                rpgbProgress.Visible = false;

                if (State == DataLoggerModeEnum.Updating)
                {
                    if (Transmitter.ComServer.ComObject.IsOpen)
                    {
                        // Wait until the transmitter stops sending.
                        const int maxScore = 2;
                        int score = maxScore;
                        bool loop = true;

                        rlblStatus.Text = GetText(HKeymsgWarningFinshCom);
                        rlblStatus.SmallImage = Properties.Resources.error;

                        // Checks at most once a second: ReadExisting discards what has arrived,
                        // and two checks in a row with nothing left to read end the wait, so it
                        // lasts at least about two seconds. Any bytes reset the count, so the loop
                        // runs for as long as data keeps coming. DoEvents keeps the UI responsive
                        // in the meantime.
                        var old = DateTime.Now;

                        while (loop)
                        {
                            if (DateTime.Now.Subtract(old).TotalSeconds > 1)
                            {
                                old = DateTime.Now;

                                // Any new bytes came?
                                Transmitter.ComServer.ComObject.ReadExisting();
                                if (Transmitter.ComServer.ComObject.BytesToRead == 0)
                                {
                                    score--;
                                    if (score <= 0)
                                    {
                                        loop = false;
                                    }
                                }
                                else
                                {
                                    score = maxScore;
                                }
                            }
                            Application.DoEvents();
                        }
                    }
                    State = DataLoggerModeEnum.Stopped;
                    ToolbarManager();
                }

                rlblStatus.Text = GetText(HKeyerrAbortedByUser);
                rlblStatus.SmallImage = Properties.Resources.error;
            }
        }

        #endregion


        #region Grid

        /// <summary>
        /// Lays out the grid for an item list: column 0 is a narrow fixed column, 1 holds the
        /// record number, 2 the time, one column follows per item, and a last column stays empty.
        /// With 7 items that gives 4 + 7 = 11 columns, with items in 3 to 9. Row 0 carries the
        /// captions and row 1 the units.
        /// </summary>
        private bool InitGrid(C1.Win.C1FlexGrid.C1FlexGrid grid,  WSD9ItemList itemList)
        {

            // no item list => init grid to empty
            if ((grid == null) || (itemList == null))
            {
                grid.Cols.Count = 1;
                grid.Cols.Fixed = 1;
                grid.Rows.Fixed = 2;
                grid.Rows.Count = grid.Rows.Fixed;
                return false;
            }

            // set number of columns
            grid.Cols.Count = 4 + itemList.Count;
            grid.Cols.Fixed = 1;


            // set number of rows, fixed row for text
            // there shoud be at least one line for column text.
            grid.Rows.Fixed = 2;
            grid.Rows.Count = grid.Rows.Fixed;

            // column header style
            var style = grid.Styles["Fixed"];
            style.WordWrap = true;
            style.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterTop;
            // The height of the fixed row can be increased.
            grid.Rows[0].Height = 3*grid.Rows.DefaultSize;

            var index = 0;

            // Width of first (fixed) column.
            grid.Cols[index].Width = 16;

            // Id column
            index++;
            grid.Cols[index].DataType = typeof (int);
            grid.Cols[index].Caption = GetText(HKeycolIdName);
            grid.Cols[index].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;

            // Time column
            index++;
            grid.Cols[index].Caption = GetText(HKeycolTimeName);
            grid.Cols[index].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            grid.Cols[index].Format = "F03";
            // Row 1 holds units: seconds for the time column, and for each item the unit text from
            // GetItemValue in UnitOnly mode.
            grid.SetData(1, index, "s");
            if (itemList.Count > 0)
            {
                foreach (var element in itemList)
            {
                    index++;

                    var item = element.Item;

                    grid.Cols[index].Caption = item.Title;

                    var value = element.Transmitter.GetItemValue(item, 0, WSD9Utility.ItemDisplayMode.UnitOnly);
                    grid.SetData(1, index, value);
                }
            }

            // last column stays empty
            index = grid.Cols.Count - 1;
            grid.Cols[index].Caption = string.Empty;
            grid.SetData(1, index, string.Empty);

            return true;
        }

        /// <summary>
        /// Rebuilds rows from samples that hold base values. The loops run over the Samples
        /// property and ItemList, not the parameter, so both have to be set first, as
        /// CreateSamplesFromGraph does. Returns false and leaves only the header rows when the
        /// given samples are null or empty.
        /// </summary>
        private bool ShowData(C1.Win.C1FlexGrid.C1FlexGrid grid, WSD9Samples samples)
        {
            bool result = false;
            grid.Rows.Count = grid.Rows.Fixed;


            if ((samples == null) ||
                (samples.Count == 0)) return result;

            grid.BeginUpdate();
            // Re-lays out the columns for ItemList, which may differ from the list of the previous
            // data.
            InitGrid(fgItems, ItemList);

            for (var sampleIndex = 0; sampleIndex < Samples.Count; sampleIndex++)
            {
                var row = grid.Rows.Add();

                // index
                grid.SetData(row.Index, 1, sampleIndex + 1);


                for (var itemIndex = 0; itemIndex < ItemList.Count; itemIndex++)
            {
                    // sample time
                try
                {
                    // The time goes into column 2 once per item of the row; a failure shows "?" in
                    // its place.
                    grid.SetData(row.Index, 2, Samples[sampleIndex].SampleTime.TotalSeconds);
                }
                catch
                {
                    grid.SetData(row.Index, 2, "?");
                }


                    var element = ItemList[itemIndex];
                    var item = element.Item;

                    var variable = item.Variables[0];

                    // The samples hold base values, as after an upload: the value is stored into the
                    // transmitter item and GetItemValue reads it back formatted in the display unit.
                    variable.Value = (float) Samples[sampleIndex].Values[itemIndex];

                    var value = Transmitter.GetItemValue(element.Item, 0, WSD9Utility.ItemDisplayMode.ValueOnly);

                    // Item values start at column 3, after the record number and time columns.
                    grid.SetData(row.Index, itemIndex + 3, value);

                    item.Variables[0].Changed = false;
                }
            }

            grid.EndUpdate();

            grid.Redraw = true;
            CreateFormTitle();
            rpgbProgress.Visible = false;

            result = true;

            return result;
        }

        /// <summary>
        /// Parses a memory dump into Samples and the grid and makes ItemList the sample item list.
        /// Answers that are null, empty or shorter than 16384 characters leave the grid empty and
        /// return false. Longer answers are walked in full, 32 characters per record.
        /// </summary>
        private bool ShowData(C1.Win.C1FlexGrid.C1FlexGrid grid, string answer)
        {
            bool result = false;

            // clear grid
            grid.Rows.Count = grid.Rows.Fixed;

            // answer ok
            if ((string.IsNullOrEmpty(answer) == false) &&
                (answer.Length >= DataLoggerByteCount))
            {
                Samples = new WSD9Samples(null);
                SampleItemList = ItemList;
                grid.BeginUpdate();
                // The answer is walked in 32-byte records (8 items × 4 bytes). A 16384-byte answer
                // yields 512 rows. Slot 0 of each record is the sample time, and slots 1–7 hold the
                // items of DataLoggerItemIds; a slot whose item the transmitter lacks is skipped.
                for (var i = 0; i < answer.Length; i += DataLoggerItemCountInRecord*DataLoggerByteCountInItem)
                {
                    // Index is the record number from 0, so the character offset 320 gives record
                    // 10, and the grid shows 11.
                    var sample = new WSD9Sample(Samples) {Index = i/(DataLoggerItemCountInRecord*DataLoggerByteCountInItem)};

                    var row = grid.Rows.Add();

                    var col = 1;
                    grid.SetData(row.Index, col, sample.Index + 1);
                    col++;

                    for (var j = 0; j < DataLoggerItemCountInRecord; j++)
                    {
                        var itemStartIndex = i + j*DataLoggerByteCountInItem;
                        float data = 0;

                        if (j == 0) //sample time
                        {
                            data = GetFloat(answer, itemStartIndex);
                            grid.SetData(row.Index, col, data);
                            col++;
                            // A time outside TimeSpan's range in seconds, or NaN, which fails both
                            // tests, leaves SampleTime at its default while the raw float still
                            // appears in the grid.
                            if (data > TimeSpan.MinValue.TotalSeconds &&
                                data < TimeSpan.MaxValue.TotalSeconds)
                            {
                                sample.SampleTime = TimeSpan.FromSeconds(data);
                            }
                        }
                        else
                        {
                            // Slot j holds the item DataLoggerItemIds[j − 1]. When that item is
                            // not in the list, the slot adds neither a column nor a sample value,
                            // which keeps Values in the same order as ItemList.
                            var element = ItemList.Find(e => e.Item.ItemID == DataLoggerItemIds[j - 1]);
                            if (element == null) continue;
                            data = GetFloat(answer, itemStartIndex);
                            element.Item.Dirty = false;
                            // The raw float is stored as the item's value so that GetItemValue
                            // formats it in the display unit; the sample keeps the raw value.
                            element.Item.Variables[0].Value = data;
                            var value = Transmitter.GetItemValue(element.Item, 0, WSD9Utility.ItemDisplayMode.ValueOnly);

                            grid.SetData(row.Index, col, value);
                            col++;

                            sample.Values.Add(data);
                            element.Item.Variables[0].Changed = false;
                        }
                    }

                    Samples.Add(sample);
                }
                grid.EndUpdate();

                grid.Redraw = true;
                CreateFormTitle();
                rpgbProgress.Visible = false;

                result = true;
            }
            return result;
        }

        /// <summary>
        /// Same as ShowSaveDialog but with the export dialog title: it returns the chosen path, or
        /// an empty string when cancelled.
        /// </summary>
        public string ShowExportDialog(string defaultFileName)
        {
            var dialog = new SaveFileDialog();
            string resultString = string.Empty;

            // Save...
            dialog.Filter = GetText(HKeyExportFileFilter);
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = false;
            dialog.Title = GetText(HKeyExportDialogTitle);
            if (string.IsNullOrEmpty(defaultFileName))
            {
                dialog.InitialDirectory = Settings.AppFolderExport;
            }
            else
            {
                dialog.FileName = Path.GetFileName(defaultFileName);
                dialog.InitialDirectory = Path.GetDirectoryName(defaultFileName);
            }
            dialog.OverwritePrompt = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                resultString = dialog.FileName;
            }
            dialog = null;

            return resultString;
        }

        /// <summary>
        /// Asks for a target file, writes the grid including fixed cells as an Excel sheet, then
        /// opens the file with the program Windows associates with it. Returns true once the sheet
        /// is written, even if opening the file afterwards fails.
        /// </summary>
        public bool ExportToExcel()
        {
            bool result = false;

            string fileName = ExcelFileName;

            if (string.IsNullOrEmpty(fileName))
            {
                // With no stored name, a default path is built in the export folder from it and
                // the xls extension.
                fileName = Path.GetFileNameWithoutExtension(ExcelFileName);
                fileName = $"{fileName}.{HKeyExcelExtension}";
                fileName = Path.Combine(Settings.AppFolderExport, fileName);
            }


            fileName = ShowExportDialog(fileName);

            if (fileName != string.Empty)
            {
                ExcelFileName = fileName;
                var now = DateTime.Now;

                // Month-day-year and hour-minute-second values fill the localized sheet name
                // pattern; dots, spaces and slashes are then replaced or removed from the result.
                var dateString = $"{now.Month:D2}-{now.Day:D2}-{now.Year}";
                var timeString = $"{now.Hour:D2}{now.Minute:D2}{now.Second:D2}";

                var sheetName = string.Format(GetText(HkeyExcelSheetName), dateString, timeString);

                sheetName = sheetName.Replace(".", "-");
                sheetName = sheetName.Replace(" ", "");
                sheetName = sheetName.Replace("/", "-");

                try
                {
                    fgItems.SaveExcel(ExcelFileName, sheetName, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                    result = true;
                }
                catch (Exception ex)
                {
                    var messageBox = new HtmlMessageBox {VisualStyle = VisualStyle};
                    string text = $"{string.Format(GetText(HKeyerrCouldNotExportHistory), ex.Message, Path.GetFileName(ExcelFileName))}";
                    messageBox.Show(this,text, GetText(HKeyformTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (result)
                {
                    try
                    {
                        System.Diagnostics.Process.Start(ExcelFileName);
                    }
                    catch
                    {
                        var messageBox = new HtmlMessageBox {VisualStyle = VisualStyle};
                        string text = $"{string.Format(GetText(HKeyerrCouldNotFindExcel))}";
                        messageBox.Show(this,text, GetText(HKeyformTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the graph window when it does not exist yet and reloads every item's points from
        /// Samples. Save and Open pass hideForm true to use the window without showing it. Each
        /// stored base value is written to the item's BaseValue and converted back to display units
        /// by ToUnit.
        /// </summary>
        public bool ShowGraph(bool hideForm=false)
        {
            bool result = false;

            if (GraphForm != null)
            {
                // Existing points are cleared first, so reloading replaces the data rather than
                // appending to it.
                GraphForm.ClearDataPoints(ItemList);
            }

            string graphLayoutFileName = string.Empty;
            string graphSetupFileName = string.Empty;

            graphLayoutFileName = Path.Combine(Transmitter.Settings.AppFolderGraph, "_GraphLayout.xml");
            graphSetupFileName = Path.Combine(Path.GetDirectoryName(Localizer.FileName), "GraphReportDef.xml");

            bool needToShow = false;

            if (GraphForm == null)
            {
                GraphForm = new WSD9FormGraph(Settings,
                                              Localizer,
                                              Transmitter.Parent,
                                              graphLayoutFileName,
                                              Settings.UIVisualStyle,
                                              graphSetupFileName,
                                              ItemList,
                                              GetText(HKeyGraphTitle));

                GraphForm.FormClosed += GraphForm_FormClosed;

                needToShow = true;
            }

            if ((Samples != null) && (Samples.Count > 0))
            {
                double timeValue = 0;
                for (var i = 0; i < ItemList.Count; i++)
                {
                    // Each item takes its values from its own column, its index in the list the
                    // samples came with; an item added in the graph window has none.
                    var column = SampleItemList.FindIndex(e => e.Item == ItemList[i].Item);
                    if (column < 0) continue;
                    var data = new PointF[Samples.Count];
                    foreach (var sample in Samples)
                    {
                        timeValue = sample.SampleTime.TotalSeconds;
                        // Points are placed at the sample's Index, which is why indices must run
                        // from 0 to Count − 1 without gaps.
                        data[sample.Index].X = (float) timeValue;

                        var item = ItemList[i].Item;
                        var transmitter = ItemList[i].Transmitter;
                        var value = sample.Values[column];

                        //shoud never happend
                        if (transmitter != null && item != null)
                        {
                            item.Dirty = false;
                            item.BaseValue = value;
                            data[sample.Index].Y = (float) transmitter.ToUnit(item, 0);
                        }
                        else
                        {
                            data[sample.Index].Y = (float) value;
                        }
                    }
                    GraphForm.AddDataPoints(i, data);
                    data = null;
                }
            }

            if (!hideForm)
            {
                if (needToShow)
                {
                    GraphForm.Show(this);
                }
                else
                {
                    GraphForm.Activate();
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps the graph window's item list as ItemList, so items changed there carry over, and
        /// unhooks the handler before dropping the reference.
        /// </summary>
        private void GraphForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (GraphForm != null)
            { 
                ItemList= GraphForm.ItemList;
                GraphForm.FormClosed -= GraphForm_FormClosed;
                GraphForm = null;
            }
            
        }

        #endregion

        #region Common

        public WSD9FunctionMemoryDump Function { get; set; }
        public BrivaNo Transmitter { get; set; }

        /// <summary>
        /// Settings and Localizer are null whenever Function is not set.
        /// </summary>
        private WSD9Settings Settings
        {
            get
            {
                if (Function != null)
                {
                    return Function.Settings;
                }
                return null;
            }
        }


        private WSD9Localizer Localizer
        {
            get
            {
                if (Function != null)
                {
                    return Function.Localizer;
                }
                return null;
            }
        }

        /// <summary>
        /// Raised by InitDataLogger and Start; it numbers the default graph and Excel file names.
        /// </summary>
        public int DefaultFileIndex { get; set; }

        public bool LoadRecent { get; set; }
        public bool AutoUpload { get; set; }
        /// <summary>
        /// Set by FormClosing when a close is refused because a poll or upload is running.
        /// </summary>
        public bool CloseMe { get; set; }
        /// <summary>
        /// True after a successful upload, false after init, open or a successful save; IsChanged
        /// asks to save only while it is true.
        /// </summary>
        public bool Changed { get; set; }
       
        #endregion

        #region "Data Logger Stuff"

        public DataLoggerModeEnum LoggerMode { get; set; }

        /// <summary>
        /// Sample count sent when a session starts; the start dialog is preset with it and returns
        /// a new value.
        /// </summary>
        public uint LoggerSampleCount { get; set; }

        public WSD9ItemList ItemList { get; set; }

        /// <summary>
        /// Estimated upload time in milliseconds, set by ShowProgressBar and counted down by
        /// tmrUpload_Tick for the status text.
        /// </summary>
        public double UploadTime { get; set; }

        public DataLoggerModeEnum State { get; set; }

        /// <summary>
        /// Base values per record, in the order of SampleItemList.
        /// </summary>
        public WSD9Samples Samples { get; set; }

        // The item list of the upload or opened file: the samples' values are in its order.
        private WSD9ItemList SampleItemList { get; set; }

        public string ExcelFileName { get; set; }

        private WSD9FormGraph GraphForm { get; set; }
        #endregion

        /// <summary>
        /// Each 500 ms tick advances the bar by the interval without passing its maximum and lowers
        /// the remaining time shown. Nothing happens when the estimate is shorter than one
        /// interval, so at 17067 ms the bar moves about 34 times before the answer normally ends
        /// it.
        /// </summary>
        private void tmrUpload_Tick(object sender, EventArgs e)
        {
            int interval = tmrUpload.Interval;
            if (interval < rpgbProgress.Maximum)
            {
                if (rpgbProgress.Value + interval <= rpgbProgress.Maximum)
                {
                    rpgbProgress.Value += interval;
                }
                UploadTime -= interval;
                var seconds = $@"{UploadTime/1000:F01}";
                rlblStatus.Text = string.Format(GetText(HKeymsgUploading), seconds);
            }
        }


        /// <summary>
        /// Polls the sample counter once per second, the interval Start sets, until the counter is
        /// full, an error occurs or the user aborts.
        /// </summary>
        private void tmrNewSession_Tick(object sender, EventArgs e)
        {
            ReadSampleCounter();
        }
    }
}
