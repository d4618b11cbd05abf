/*
 * Downloads localized LCD text from one or more separator-delimited language files into a
 * transmitter's EEPROM, 256 characters per page, and records each step in a read-only log text
 * box. The user picks files with openButton, where CheckFiles keeps only files with enough rows
 * and columns. The user then confirms with downloadButton, and InitializeWriteEEPROM writes
 * EEWriteEnable = 1, whose completion starts EEWriteTimer. Each tick runs WriteNextEEBlock, a
 * state machine (Initialize, WriteSymbols, WriteLists, Idle) that packs Name-column entries into
 * pages. The asynchronous chain WriteEEPage, page index write, page data write and read-back
 * compare then advances the page index and counters. Shared progress lives in the private-set
 * properties, and EEPageWriting keeps ticks from starting a new page until the read-back of the
 * previous one has completed.
 */
#region Using statements

using System;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;

using TelsaVan;
using SolsaVio;

using C1.Framework;
using C1.Win.C1Command;
using C1.Win.C1SuperTooltip;
using C1.Win.C1InputPanel;

using BrivaNo.Functions.Localizer;
using System.Globalization;
using BrivaNo.Properties;

using Timer = System.Windows.Forms.Timer;

#endregion

namespace BrivaNo
{
    public partial class WSD9FormLocalizer : ChildRibbonForm
    {
        #region Nested types

        /// <summary>
        /// Column positions in a language file row. Page (4) supplies the first EEPROM page index
        /// and Name (5) the text that is written. Count (7) equals LocFile, the minimum column
        /// count that CheckFiles and GetPageIndex require.
        /// </summary>
        private enum FileColumns
        {
            Index = 0,
            ItemID,
            VariableName,
            Address,
            Page,
            Name,
            Length,
            Count
        }

        /// <summary>
        /// Progress of the timer-driven download. Initialize loads the current file, WriteSymbols
        /// and WriteLists emit pages, and Idle stops the timer on the next tick; ControlButtons
        /// treats any state other than Idle as busy.
        /// </summary>
        public enum WriteStates
        {
            Idle = 0,
            Initialize,
            WriteSymbols,
            WriteLists
        }

        #endregion

        #region Language keys

        /// <summary>
        /// Keys are resolved through Localizer.GetText. HSecApplication and HSecForm are section
        /// names, and every other constant here is a key in the form section except
        /// HKeybutMsgBoxButtonNames, which GetTextApp reads from the application section.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9FunctionLocalizer";
        private const string HKeyformTitle = "formTitle";
        private const string HKeyinfoHtmlLabel = "infoHtmlLabel";
		private const string HKeyopenButtonTTip = "openButtonTTip";
		private const string HKeydownloadButtonTTip = "downloadButtonTTip";
		private const string HKeyabortButtonTTip = "abortButtonTTip";
		private const string HKeydownloadLabel = "downloadLabel";
		private const string HKeycloseButton = "closeButton";
		private const string HKeyopenLanguageFilesTitle = "openLanguageFilesTitle";
		private const string HKeyfilterLanguageFiles = "filterLanguageFiles";
		private const string HKeydownloadLabelProgress = "downloadLabelProgress";
        private const string HKeyDownloadQuestion = "downloadQuestion";
        private const string HKeydownloadComplete = "downloadComplete";
        private const string HKeydownloadCompleteWithError = "downloadCompleteWithError";
        private const string HKeydownloadPageWriteError = "downloadPageWriteError";
        private const string HKeydownLoadAbortedByUser = "downLoadAbortedByUser";
        private const string HKeyFileSeparatorError = "fileSeparatorError";
        private const string HKeyFileRowCountError = "fileRowCountError";
        private const string HKeyFileNotFoundError = "fileNotFoundError";
        private const string HKeynoAnswerFromTxmError = "noAnswerFromTxmError";
        private const string HKeypageDatNullError = "pageDatNullError";
        private const string HKeypageWriteError = "pageWriteError";
        private const string HKeyerrorCountButton = "errorCountButton";
        private const string HKeyerrorCountButtonTTip = "errorCountButtonTTip";
        private const string HKeymsgNotSupportedCharsFound = "msgNotSupportedCharsFound";
        private const string HKeymsgOriginalPage = "msgOriginalPage";
        private const string HKeymsgReplacementPage = "msgReplacementPage";

        #endregion
        
        #region Constants

        /// <summary>
        /// Symbol area: 512 entries of 20 characters give 10240 characters, exactly 40 pages of
        /// 256, so no symbol remainder spills into the first list page.
        /// </summary>
        public const int LocFileSymbolLenght = 20;
        public const int LocFileSymbolCountPerFile = 512;
        public const int LocFileSymbolPageCountPerFile = 40;

        /// <summary>
        /// List area: 48 entries of 128 characters give 6144 characters, exactly 24 pages of 256,
        /// two entries per page.
        /// </summary>
        public const int LocFileListLength = 128;
        public const int LocFileListCountPerFile = 48;
        public const int LocFileListPageCountPerFile = 24;

        /// <summary>
        /// Minimum row count of a file: one header row plus 512 symbol rows plus 48 list rows
        /// equals 561.
        /// </summary>
        public const int LocFileRowCount = 561;

        /// <summary>
        /// Minimum number of columns the header row (in CheckFiles) and the first data row (in
        /// GetPageIndex) must split into; equal to FileColumns.Count.
        /// </summary>
        public const int LocFile = 7;
        public const int LocFilePageSize = 0x100;
        /// <summary>
        /// 40 + 24 = 64 pages per file. This is both the progress bar maximum and the count at
        /// which onReadEEPageDataComplete moves on to the next file.
        /// </summary>
        public const int LocFilePageCountPerFile = LocFileSymbolPageCountPerFile + LocFileListPageCountPerFile;

        /// <summary>
        /// Timer interval in milliseconds; each tick advances the write state machine by at most
        /// one step.
        /// </summary>
        public const int EEWriteTimerTimeout = 1000;
        /// <summary>
        /// Item IDs looked up in Transmitter.Items by the constructor for the page index, page data
        /// and write-enable items.
        /// </summary>
        public const int itmIdEEPageIndex = 305;
        public const int itmIdEEPageData = 306;
        public const int itmEEWriteEnable = 307;
        /// <summary>
        /// Wraps a page error in the log; FindNextError builds the same formatted string to locate
        /// errors again.
        /// </summary>
        public const string ErrorMsgFormat = "*** {0} ***";
        public const string GardalinLcdCharSetFileName = "gardalinLcdCharSet.xml"; 
 
        #endregion
       
        #region Private fields

        private IContainer components;
        private C1.Win.C1Sizer.C1Sizer formSizer;
        private TextBox logTextBox;
        private C1InputPanel c1InputPanel2;
        private InputButton openButton;
        private InputButton downloadButton;
        private C1SuperLabel infoHtmlLabel;
        private InputButton abortButton;
        private PictureBox infoImage;
        private C1.Win.C1Ribbon.C1StatusBar c1StatusBar1;
        private C1.Win.C1Ribbon.RibbonProgressBar downloadProgressBar;
        private C1.Win.C1Ribbon.RibbonLabel downloadLabel;
        private C1.Win.C1Ribbon.RibbonLabel downloadFileName;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator1;
        private C1.Win.C1Ribbon.RibbonButton closeButton;
        private C1.Win.C1Ribbon.RibbonButton errorCountButton;
        private C1.Win.C1Ribbon.RibbonLabel ghostLabel;
        /// <summary>
        /// String.Split treats each of these characters as a field separator, so a Name value
        /// containing ';', ',' or a tab shifts every column after it.
        /// </summary>
        public char[] LocFileSeparator = { ';', ',', '\t' };
        public char[] LocEnumSeparator = { '|' };

        #endregion

        #region Construction and initializing methods

        /// <summary>
        /// Constructor of the WSD9FormLocalizer class
        /// </summary>
        public WSD9FormLocalizer(IWSD9Transmitter transmitter, WSD9Localizer localizer, WSD9Settings settings)
        {
            // Controls are created first because everything below, and the Load handler, works
            // with them.
            InitializeComponent();

            Transmitter = transmitter;
            Localizer = localizer;
            Settings = settings;

            // With a null transmitter the three EEPROM items stay null; downloadButton_Click
            // checks Transmitter before any write is started.
            if (Transmitter != null)
            {
                EEPageIndex = Transmitter.Items.GetItem(itmIdEEPageIndex);
                EEPageData = Transmitter.Items.GetItem(itmIdEEPageData);
                EEWriteEnable = Transmitter.Items.GetItem(itmEEWriteEnable);
            }

            // The timer is created stopped; only a successful enable write or a queued next file
            // starts it.
            EEWriteTimer = new Timer();
            EEWriteTimer.Stop();
            EEWriteTimer.Interval = EEWriteTimerTimeout;
            EEWriteTimer.Tick += new EventHandler(EEWriteTimer_Tick);

            // The character set file is read from the configuration folder.
            // LCDCharacterFilter.Filter transforms each page before it is written, and its
            // Results, holding original and replacement text, are appended to the log after each
            // file.
            string configFileName = Path.Combine(settings.AppFolderConfiguration, GardalinLcdCharSetFileName);
            LCDCharacterFilter = new LCDFilter(configFileName);
        }

        #endregion

        #region External events

        /// <summary>
        /// Restores the saved window position, then applies theme and localized texts, and sets the
        /// initial button states.
        /// </summary>
        private void WSD9FormLocalizer_Load(object sender, EventArgs e)
        {
            Settings.LoadWindowPosition(this);

			ChangeTheme();
			ControlButtons();
        }

        /// <summary>
        /// Closing is refused while EEWriteTimer is running, so a download in progress keeps its
        /// window; the user has to abort or wait for it to finish.
        /// </summary>
        private void WSD9FormLocalizer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (EEWriteTimer == null || !EEWriteTimer.Enabled)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Stores the window position that the Load handler restores.
        /// </summary>
        private void WSD9FormLocalizer_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.SaveWindowPosition(this);
        }

        private void WSD9FormLocalizer_ResizeEnd(object sender, EventArgs e)
        {
        }

        #endregion

        #region Localize text

        /// <summary>
        /// Applies localized texts. The error button starts with a count of 0, and HandleErrorCount
        /// later hides it or updates the count.
        /// </summary>
        private void Localize()
        {
			Text = GetText(HKeyformTitle);
			infoHtmlLabel.Text = string.Format(GetText(HKeyinfoHtmlLabel), Transmitter.TitleForList);
			openButton.ToolTipText = GetText(HKeyopenButtonTTip);
			downloadButton.ToolTipText = GetText(HKeydownloadButtonTTip);
			abortButton.ToolTipText = GetText(HKeyabortButtonTTip);
			closeButton.Text = GetText(HKeycloseButton);
            errorCountButton.Text = string.Format(GetText(HKeyerrorCountButton), 0);
            errorCountButton.ToolTip = GetText(HKeyerrorCountButtonTTip);
        }

        /// <summary>
        /// Three lookup helpers: the form section, the application section, or an explicitly given
        /// section.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }
        #endregion

        /// <summary>
        /// The thread culture is set from Settings.UICultureName before Localize, so values
        /// formatted into the localized strings follow the UI culture.
        /// </summary>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            Localize();
        }

        /// <summary>
        /// Shows a multi-select file dialog. It starts in the configuration folder the first time,
        /// and afterwards in the folder of the first accepted file. A cancelled dialog returns
        /// false and leaves FileNames unchanged.
        /// </summary>
        private bool OpenLanguageFiles()
        {
            bool result = false;

            OpenFileDialog fDialog = new OpenFileDialog();
            fDialog.Filter = GetText(HSecForm, HKeyfilterLanguageFiles);
            fDialog.Title = Localizer.GetText(HSecForm, HKeyopenLanguageFilesTitle);
            if (FileNames == null || FileNames.Count == 0)
            {
                fDialog.InitialDirectory = Settings.AppFolderConfiguration;
            }
            else
            {
                fDialog.InitialDirectory = System.IO.Path.GetDirectoryName(FileNames[0]);
            }
            fDialog.Multiselect = true;

            if (fDialog.ShowDialog() == DialogResult.OK)
            {
                result = CheckFiles(fDialog.FileNames, logTextBox);
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds FileNames from the chosen paths. A file is kept only if it exists, has at least
        /// 561 rows and its first row splits into at least 7 columns. Every file, kept or rejected,
        /// gets a timestamped log line; rejected ones carry the reason or the exception message.
        /// Returns true when at least one file was kept, which is what enables downloadButton.
        /// </summary>
        private bool CheckFiles(string[] fileNames, TextBox log)
        {
            CultureInfo cInfo = new CultureInfo(Settings.UICultureName);
            StringBuilder sBuilder = new StringBuilder();

            // Clear log window
            log.Text = string.Empty;

            // Clear FileNames
            if (FileNames == null)
            {
                // FileNames is emptied before validation, so a selection containing only invalid
                // files leaves no files and disables download.
                FileNames = new List<string>();
            }
            else
            {
                FileNames.Clear();
            }

            // Loop through all files
            foreach (string file in fileNames)
            {
                try
                {
                    if (File.Exists(file))
                    {
                        string[] fileRows = File.ReadAllLines(file);
                        // Example: a file with 560 rows is rejected here with the row count error,
                        // even if its columns are correct.
                        if (fileRows.Length >= LocFileRowCount)
                        {
                            // Only the header row is checked for its column count here.
                            string[] columns = fileRows[0].Split(LocFileSeparator);

                            if (columns != null && columns.Length >= LocFile)
                            {
                                FileNames.Add(file);

                                // Append to log
                                sBuilder.AppendFormat("{0}: {1}", GetDateStamp(cInfo), Path.GetFileName(file));
                                sBuilder.AppendLine();
                            }
                            else
                            {
                                // Append to log
                                sBuilder.AppendFormat("{0}: {1}\t{2}", GetDateStamp(cInfo), Path.GetFileName(file), GetText(HKeyFileSeparatorError));
                                sBuilder.AppendLine();
                            }
                        }
                        else
                        {
                            // Append to log
                            sBuilder.AppendFormat("{0}: {1}\t{2}", GetDateStamp(cInfo), Path.GetFileName(file), GetText(HKeyFileRowCountError));
                            sBuilder.AppendLine();
                        }
                    }
                    else
                    {
                        // Append to log
                        sBuilder.AppendFormat("{0}: {1}\t{2}", GetDateStamp(cInfo), Path.GetFileName(file), GetText(HKeyFileNotFoundError));
                        sBuilder.AppendLine();
                    }
                }
                catch(Exception ex)
                {
                    // Append to log
                    sBuilder.AppendFormat("{0}: {1}\t{2}", GetDateStamp(cInfo), Path.GetFileName(file), ex.Message);
                    sBuilder.AppendLine();
                }
            }

            // write file names
            log.Text = sBuilder.ToString();

            return (FileNames.Count > 0);
        }

        /// <summary>
        /// Formats the current time as the culture's short date followed by a 24-hour time; this
        /// prefixes the log lines.
        /// </summary>
        private string GetDateStamp(CultureInfo cInfo)
        {
            DateTime currentTime = DateTime.Now;
            return string.Format("{0} {1}", currentTime.ToString(cInfo.DateTimeFormat.ShortDatePattern), currentTime.ToString("HH:mm:ss"));
        }

        /// <summary>
        /// Asks for confirmation, listing the files and the transmitter; any answer but Yes returns
        /// false without contacting the transmitter. On Yes it resets the error count, clears the
        /// log, starts at the first file in state Initialize and writes EEWriteEnable = 1. The
        /// return value is that write's result, and the run continues in
        /// onWriteEEWriteEnaleComplete.
        /// </summary>
        private bool InitializeWriteEEPROM()
        {
            bool result = false;

            HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string fileNames = GetFileNamesList();
            string questionMsg = string.Format(GetText(HKeyDownloadQuestion), fileNames, Transmitter.TitleForList);
            DialogResult dlgResult = msgBox.Show(this, questionMsg, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            if (dlgResult != DialogResult.Yes)
            {
                result = false;
                return result;
            }

            // Stopping the timer here means no tick can run the state machine before the enable
            // write has completed.
            EEWriteErrorCount = 0;
            EEWriteTimer.Stop();
            EEWriteTimer.Interval = EEWriteTimerTimeout;

            if (FileNames == null || FileNames.Count == 0)
            {
                return result;
            }

            // clear log window
            logTextBox.Text = string.Empty;

            // Set params
            FileIndex = 0;
            WriteState = WriteStates.Initialize;

            // set EEWriteEnable
            EEWriteEnable.BaseValue = 1;
            result = Transmitter.WriteTxm(EEWriteEnable, onWriteEEWriteEnaleComplete);

            return result;
        }
        
        /// <summary>
        /// Called when EEWriteEnable is written
        /// </summary>
        private void onWriteEEWriteEnaleComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The timer starts only after the transmitter accepts the enable write; its first tick
            // runs the Initialize state.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // start timer 
                EEWriteTimer.Start();
            }
            else
            {
                // stop timer
                EEWriteTimer.Stop();
                // On failure the run ends before any page is written. The state returns to Idle,
                // the progress bar is hidden and the buttons show the idle state, then the error
                // is shown and logged.
                WriteState = WriteStates.Idle;

                // hide progress bar
                InitializeProgressBar(false);
                ControlButtons();

                // show message
                HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string msg = string.Format(GetText(HKeynoAnswerFromTxmError), Transmitter.TitleForList);
                msgBox.Show(this, msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                msgBox.Close();

                // write log
                StringBuilder sBuilder = new StringBuilder();
                CultureInfo cInfo = new CultureInfo(Settings.UICultureName);
                sBuilder.Append(GetDateStamp(cInfo));
                sBuilder.AppendFormat("\t{0}", msg);
                sBuilder.AppendLine();
                logTextBox.AppendText(sBuilder.ToString());

                sBuilder.AppendLine();
                sBuilder.AppendLine();
            }
        }
        
        /// <summary>
        /// Pads or truncates text to exactly length characters ending in a terminator. Null or
        /// empty text gives length-1 spaces followed by '~'. Text longer than length-1 keeps its
        /// first length-1 characters followed by '~'. Otherwise the result is the text, '~' and
        /// trailing spaces. Example with length 20: "Hello" becomes "Hello~" plus 14 spaces, 20
        /// characters in all.
        /// </summary>
        private string CreateEntry(string text, int length, char terminatingCharacter = '~')
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(text))
            {
                result = string.Format("{0}{1}", new string(' ', length - 1), terminatingCharacter);
            }
            else if (text.Length > length - 1)
            {
                result = string.Format("{0}{1}", text.Substring(0, length - 1), terminatingCharacter);
            }
            else
            {
                result = string.Format("{0}{1}{2}", text, terminatingCharacter, new string(' ', length - text.Length - 1));
            }

            return result;
        }
        
        /// <summary>
        /// Runs one step of the download per timer tick. Initialize loads the current file and
        /// resets the per-file counters. WriteSymbols and WriteLists each start one page write
        /// unless the previous one is still pending. Idle stops the timer.
        /// </summary>
        private bool WriteNextEEBlock()
        {
            bool result = false;

            switch (WriteState)
            {
                case WriteStates.Initialize:
                    // Row 0 is the header, so packing starts at row 1.
                    RowIndex = 1;
                    WrittenPageCount = 0;
                    FileRows = GetFileRows(FileNames[FileIndex]);
                    // GetFileRows returns null when the file has gone or cannot be read since
                    // CheckFiles. The run then stops, shows the file name with the not-found text,
                    // and writes EEWriteEnable back to 0.
                    if (FileRows == null)
                    {
                        EEWriteTimer.Stop();
                        WriteState = WriteStates.Idle;
                        HtmlMessageBox errBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                        string errMsg = string.Format("{0}: {1}", Path.GetFileName(FileNames[FileIndex]), GetText(HKeyFileNotFoundError));
                        errBox.Show(this, errMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        errBox.Close();
                        EEWriteEnable.BaseValue = 0;
                        Transmitter.WriteTxm(EEWriteEnable, onWriteEEWriteDisableComplete);
                        break;
                    }
                    // The starting EEPROM page comes from the Page column of the first data row,
                    // and is incremented after each verified page. It is -1 when that row is
                    // missing or short.
                    EEPageIndex.BaseValue = GetPageIndex(FileRows);
                    RemainderText = string.Empty;
                    EEPageWriting = false;

                    WriteState = WriteStates.WriteSymbols;

                    // The status bar file name is reused as the header line of this file's log
                    // block.
                    downloadFileName.Text = Path.GetFileName(FileNames[FileIndex]);
                    InitializeProgressBar(true);

                    // Files after the first get three blank lines before their header block, which
                    // separates each file's entries in the log.
                    if (FileIndex > 0)
                    {
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(new string('-', 80));
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(downloadFileName.Text);
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(new string('-', 80));
                        logTextBox.AppendText(Environment.NewLine);
                    }
                    else
                    {
                        logTextBox.AppendText(new string('-', 80));
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(downloadFileName.Text);
                        logTextBox.AppendText(Environment.NewLine);
                        logTextBox.AppendText(new string('-', 80));
                        logTextBox.AppendText(Environment.NewLine);
                    }
                    break;

                case WriteStates.WriteSymbols:
                    // While a page's write and read-back chain is pending, the tick does nothing.
                    // The first tick after onReadEEPageDataComplete clears EEPageWriting starts
                    // the next page.
                    if (!EEPageWriting)
                    {
                        // The entry width follows WriteState. onReadEEPageDataComplete switches to
                        // WriteLists after 40 pages, when rows 1 to 512 have been consumed, so
                        // rows from 513 on are packed at 128 characters. An empty page means all
                        // rows are used.
                        string pageData = GetOnePageData(FileRows, LocFilePageSize, LocFileSymbolLenght);
                        if (!string.IsNullOrEmpty(pageData))
                        {
                            WriteEEPage(pageData);
                        }
                        else
                        {
                            WriteState = WriteStates.WriteLists;
                        }
                    }
                    break;
                case WriteStates.WriteLists:
                    if (!EEPageWriting)
                    {
                        // List pages hold two 128-character entries each. With a 561-row file the
                        // 24th list page uses rows 559 and 560; after that the data is empty and
                        // the state goes to Idle.
                        string pageData = GetOnePageData(FileRows, LocFilePageSize, LocFileListLength);
                        if (!string.IsNullOrEmpty(pageData))
                        {
                            WriteEEPage(pageData);
                        }
                        else
                        {
                            WriteState = WriteStates.Idle;
                        }
                    }
                    break;
                case WriteStates.Idle:
                default:
                    // stop timer
                    EEWriteTimer.Stop();
                    break;
            }

            return result;
        }

		/// <summary>
		/// Resets the bar to the range 0 to 64 and shows or hides both the bar and its progress
		/// label. The label text uses the current WrittenPageCount and the 64-page total.
		/// </summary>
		private void InitializeProgressBar(bool visibility)
		{
			// set progress bar
			downloadProgressBar.Minimum = 0;
			downloadProgressBar.Maximum = LocFilePageCountPerFile;
			downloadProgressBar.Value = 0;
			downloadProgressBar.Visible = visibility;

			// set progress bar label
			downloadLabel.Text = string.Format(GetText(HKeydownloadLabelProgress), WrittenPageCount, LocFilePageCountPerFile);
			downloadLabel.Visible = visibility;
		}

		/// <summary>
		/// Moves the bar to WrittenPageCount while it lies within 0 to 64, then refreshes the error
		/// count button.
		/// </summary>
		private bool UpdateProgressBar()
        {
            bool result = false;

            if (WrittenPageCount >= downloadProgressBar.Minimum && WrittenPageCount <= downloadProgressBar.Maximum)
            {
                downloadProgressBar.Value = WrittenPageCount;
				downloadLabel.Text = string.Format(GetText(HKeydownloadLabelProgress), WrittenPageCount, LocFilePageCountPerFile);
            }

            HandleErrorCount();

            return result;
        }
        
        /// <summary>
        /// Accepts only a page of exactly 256 characters. The page is passed through
        /// LCDCharacterFilter into EEPageData and logged with its page index. EEPageWriting is set
        /// before the index write so that timer ticks wait; the data itself is sent only after the
        /// index write succeeds.
        /// </summary>
        private bool WriteEEPage(string pageData)
        {
            bool result = false;

            if (string.IsNullOrEmpty(pageData) || pageData.Length != LocFilePageSize)
            {
                return result;
            }

            // filter data
            EEPageData.BaseValue = LCDCharacterFilter.Filter(pageData);

            // write to log
            {
                StringBuilder sBuilder = new StringBuilder();
                CultureInfo cInfo = new CultureInfo(Settings.UICultureName);
                sBuilder.Append(GetDateStamp(cInfo));
                sBuilder.AppendFormat("\t{0}", EEPageIndex.BaseValue.ToString());
                sBuilder.AppendFormat("\t{0}", EEPageData.BaseValue.ToString());
                sBuilder.AppendLine();
                logTextBox.AppendText(sBuilder.ToString());
            }

            // write data
            EEPageWriting = true;
            Transmitter.WriteTxm(EEPageIndex, onWriteEEPageIndexComplete);

            result = true;
            return result;
        }
        
        /// <summary>
        /// Called when EEPageIndex is written
        /// </summary>
        private void onWriteEEPageIndexComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The data is written only after the index write succeeded. On failure the run stops
            // and the page index is shown with the error result.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Transmitter.WriteTxm(EEPageData, onWriteEEPageDataComplete);
            }
            else
            {
                EEWriteTimer.Stop();
                WriteState = WriteStates.Idle;
                HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string msg = string.Format(GetText(HKeydownloadPageWriteError), EEPageIndex.BaseValue.ToString(), e.Result.ToString());
                msgBox.Show(this, msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                msgBox.Close();
            }
        }
        
        /// <summary>
        /// Called when EEPageData is written
        /// </summary>
        private void onWriteEEPageDataComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The filtered value just sent is kept so that the read-back can be compared
                // against it.
                WrittenPageData = EEPageData.BaseValue.ToString();

                // read back page data to check validity
                Transmitter.ReadTxm(EEPageData, onReadEEPageDataComplete);
            }
            else
            {
                HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string msg = string.Format(GetText(HKeydownloadPageWriteError), EEPageIndex.BaseValue.ToString(), e.Result.ToString());
                msgBox.Show(this, msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                msgBox.Close();

                EEWriteTimer.Stop();
                WriteState = WriteStates.Idle;
            }
        }
        
        /// <summary>
        /// Called when EEPageData is read
        /// </summary>
        private void onReadEEPageDataComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // check validity
                CheckEEPageDataValid(WrittenPageData, EEPageData.BaseValue.ToString());

                // Example: starting at page 10, after three verified pages EEPageIndex is 13 and
                // WrittenPageCount is 3.
                int pageIndex = WSD9Utility.lsCInt(EEPageIndex.BaseValue);
                EEPageIndex.BaseValue = (pageIndex + 1);
                WrittenPageCount++;

                // Pages 0 to 39 of a file are written as symbol pages, and pages 40 to 63 as list
                // pages.
                if (WrittenPageCount < LocFileSymbolPageCountPerFile)
                {
                    WriteState = WriteStates.WriteSymbols;
                }
                else
                {
                    WriteState = WriteStates.WriteLists;
                }

                // Progress is updated before the end-of-file check, so the bar reaches 64 before
                // it is hidden.
                UpdateProgressBar();

                // After 64 pages the file is complete: the filter report is appended and FileIndex
                // moves to the next file.
                if (WrittenPageCount >= LocFilePageCountPerFile)
                {
                    AppendLcdCharterFilterReport(LCDCharacterFilter, logTextBox);
                    FileIndex++;

                    // After the last file the run stops, the progress bar is hidden and
                    // EEWriteEnable = 0 is written. A completion message follows, switching to the
                    // warning variant with the error count when any page failed verification.
                    if (FileIndex >= FileNames.Count)
                    {
                        // last page
                        EEWriteTimer.Stop();
                        WriteState = WriteStates.Idle;

                        // hide progress bar
                        InitializeProgressBar(false);

                        // disable write
                        EEWriteEnable.BaseValue = 0;
                        Transmitter.WriteTxm(EEWriteEnable, onWriteEEWriteDisableComplete);

                        // show message
                        HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

                        string msg = string.Empty;
                        string files = GetFileNamesList();
                        MessageBoxIcon icon = MessageBoxIcon.Information;
                        if (EEWriteErrorCount == 0)
                        {
                            msg = string.Format(GetText(HKeydownloadComplete), files);
                        }
                        else
                        {
                            msg = string.Format(GetText(HKeydownloadCompleteWithError), files, EEWriteErrorCount);
                            icon = MessageBoxIcon.Warning;
                        }

                        msgBox.Show(this, msg, Application.ProductName, MessageBoxButtons.OK, icon);
                        msgBox.Close();

                        logTextBox.AppendText(GetFinishedLog());
						ControlButtons();
                    }
                    else
                    {
                        // other file(s) to go in queue
                        EEWriteTimer.Stop();
                        WriteState = WriteStates.Initialize;
                        EEWriteTimer.Start();
                    }
                }

                // Cleared last, so the next tick may start another page.
                EEPageWriting = false;
            }
            else
            {
                EEWriteTimer.Stop();
                WriteState = WriteStates.Idle;
                HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string msg = string.Format(GetText(HKeydownloadPageWriteError), EEPageIndex.BaseValue.ToString(), e.Result.ToString());
                msgBox.Show(this, msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                msgBox.Close();
            }
        }

        /// <summary>
        /// Appends the filter's collected results to the log, showing each original and replacement
        /// text. With no results nothing is appended.
        /// </summary>
        private bool AppendLcdCharterFilterReport(LCDFilter lcdCharacterFilter, TextBox logTextBox)
        {
            bool result = false;

            if (lcdCharacterFilter.Results.Count == 0)
            {
                return result;
            }

            StringBuilder sBuilder = new StringBuilder();
            sBuilder.AppendLine();
            sBuilder.AppendLine(new string('*', 80));
            sBuilder.AppendLine(GetText(HKeymsgNotSupportedCharsFound));
            sBuilder.AppendLine(new string('*', 80));

            foreach (LCDFilter.LCDFilterResult item in lcdCharacterFilter.Results)
            {
                sBuilder.AppendLine();
                sBuilder.AppendFormat(GetText(HKeymsgOriginalPage), item.OriginalText);
                sBuilder.AppendLine();
                sBuilder.AppendFormat(GetText(HKeymsgReplacementPage), item.ReplacementText);
                sBuilder.AppendLine();
            }

            logTextBox.AppendText(sBuilder.ToString());

            return result;
        }

        /// <summary>
        /// Builds the plain-text completion block for the log from the same localized texts used in
        /// the completion message box. Bold tags are dropped and "&lt;br /&gt;" becomes a line
        /// break, because the log is a plain text box. File names are quoted and comma-separated.
        /// The error count is passed as a second argument only when errors occurred.
        /// </summary>
        private string GetFinishedLog()
        {
            StringBuilder sBuilder = new StringBuilder();
            CultureInfo cInfo = new CultureInfo(Settings.UICultureName);

            sBuilder.AppendLine();
            sBuilder.AppendFormat(new string('-', 80));
            sBuilder.AppendLine();
            sBuilder.Append(GetDateStamp(cInfo));

            // get language keyword
            string format = GetText(HKeydownloadComplete);
            if (EEWriteErrorCount > 0)
            {
                format = GetText(HKeydownloadCompleteWithError);
            }

            // modify string
            format = format.Replace("<b>", "");
            format = format.Replace("</b>", "");
            format = format.Replace("<br />", Environment.NewLine);

            StringBuilder sBuilder2 = new StringBuilder();
            foreach (string fileName in FileNames)
            {
                if (sBuilder2.Length == 0)
                {
                    sBuilder2.AppendFormat("'{0}'", Path.GetFileName(fileName));
                }
                else
                {
                    sBuilder2.AppendFormat(", '{0}'", Path.GetFileName(fileName));
                }
            }

            // get text
            string text = string.Empty;
            if (EEWriteErrorCount == 0)
            {
                text = string.Format(format, sBuilder2.ToString());
            }
            else
            {
                text = string.Format(format, sBuilder2.ToString(), EEWriteErrorCount.ToString());
            }

            sBuilder.AppendFormat("\t{0}", text);
            sBuilder.AppendLine();
            sBuilder.AppendFormat(new string('-', 80));
            sBuilder.AppendLine();

            return sBuilder.ToString();
        }

        /// <summary>
        /// Compares the written and the read-back page text. An empty or whitespace value gives the
        /// null-data error, and a difference gives the write error. Both are logged with the page
        /// index and the read value, wrapped in ErrorMsgFormat, and counted in EEWriteErrorCount.
        /// Returns true only when the two match.
        /// </summary>
        private bool CheckEEPageDataValid(string oldValue, string currentValue)
        {
            bool result = false;

            StringBuilder sBuilder = new StringBuilder();
            CultureInfo cInfo = new CultureInfo(Settings.UICultureName);
            string text = string.Empty;

            sBuilder.Append(GetDateStamp(cInfo));
            sBuilder.AppendFormat("\t{0}", EEPageIndex.BaseValue.ToString());

            if (string.IsNullOrWhiteSpace(oldValue) || string.IsNullOrWhiteSpace(currentValue))
            {
                text = GetText(HKeypageDatNullError);
            }
            else if (!oldValue.Equals(currentValue))
            {
                text = GetText(HKeypageWriteError);
            }

            if(!string.IsNullOrWhiteSpace(text))
            {
                // Example: if the localized write error text is "Write error", the log contains
                // "*** Write error ***", the exact string FindNextError searches for; the
                // null-data text produces a different marker.
                sBuilder.AppendFormat("\t{0}", string.Format(ErrorMsgFormat, text));
                sBuilder.AppendLine();
                sBuilder.AppendFormat("\t\t\t\t{0}", currentValue);
                sBuilder.AppendLine();
                logTextBox.AppendText(sBuilder.ToString());

                // store error count
                EEWriteErrorCount++;
                result = false;
            }
            else
            {
                result = true;
            }

            return result;
        }
        
        /// <summary>
        /// Called when EEWriteEnable = 0 is written
        /// </summary>
        private void onWriteEEWriteDisableComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
        }

        /// <summary>
        /// Builds one 256-character page from consecutive rows, starting with the characters left
        /// over from the previous page. Each row's Name column becomes an entry of textLength
        /// characters via CreateEntry. When an entry does not fit, its head fills the page and its
        /// tail is kept in RemainderText. Returns an empty string once RowIndex reaches
        /// fileRows.Length - 1.
        /// </summary>
        private string GetOnePageData(string[] fileRows, int locFilePageSize, int textLength)
        {
            StringBuilder sBuilder = new StringBuilder();

            if (RowIndex >= fileRows.Length - 1)
            {
                // no more lines
                return string.Empty;
            }

            // start with remainder
            sBuilder.Append(RemainderText);
            RemainderText = string.Empty;

            string[] columns = null;
            // add until page is filled
            while (sBuilder.Length < locFilePageSize)
            {
                columns = fileRows[RowIndex++].Split(LocFileSeparator);

                // get text and add the terminating character
                string text = CreateEntry(columns[5], textLength);

                // check length
                if (sBuilder.Length + text.Length <= locFilePageSize)
                {
                    // text
                    sBuilder.Append(text);
                }
                else
                {
                    // Example with 20-character entries: 12 entries fill 240 characters, and the
                    // 13th adds 16 characters to reach 256. Its last 4 characters start the next
                    // page.
                    int remainder = LocFilePageSize - sBuilder.Length;
                    sBuilder.Append(text.Substring(0, remainder));
                    RemainderText = text.Substring(remainder);
                }
            }

            return sBuilder.ToString();
        }
        
        /// <summary>
        /// Reads the starting page from the Page column of row 1. Returns -1 when the file has
        /// fewer than 561 rows or that row has fewer than 7 columns.
        /// </summary>
        private int GetPageIndex(string[] fileRows)
        {
            // -1 is the value to mark the file has an error
            int pageIndex = -1;

            if (fileRows == null || fileRows.Length < LocFileRowCount)
            {
                // file doesn't have a proper lenght
                return pageIndex;
            }

            string[] columns = fileRows[1].Split(LocFileSeparator);
            if (columns == null || columns.Length < LocFile)
            {
                // file doesn't have enough columns
                return pageIndex;
            }

            // a propper init value came available
            pageIndex = WSD9Utility.lsCInt(columns[(int)FileColumns.Page]);

            return pageIndex;
        }
        
        /// <summary>
        /// Returns null when the file is gone or unreadable since it was checked. WriteNextEEBlock
        /// then stops the run with a message.
        /// </summary>
        private string[] GetFileRows(string fileName)
        {
            string[] rows = null;

            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return rows;
            }

            try
            {
                rows = File.ReadAllLines(fileName);
            }
            catch
            {
                rows = null;
            }

            return rows;
        }

        /// <summary>
        /// Builds an HTML list of file names for the message boxes: each name is preceded by
        /// "&lt;br /&gt;", and one more "&lt;br /&gt;" closes the list.
        /// </summary>
        private string GetFileNamesList()
        {
            StringBuilder sBuilder = new StringBuilder();

            foreach (string file in FileNames)
            {
                sBuilder.AppendFormat("<br />{0}", Path.GetFileName(file));
            }
            sBuilder.Append("<br />");

            return sBuilder.ToString();
        }
 
        /// <summary>
        /// Sets the controls from the current state. Open is always enabled and download is enabled
        /// while files are loaded. Abort and the progress area show only while WriteState is not
        /// Idle, and close is enabled only while Idle. Focus returns to the log.
        /// </summary>
        private void ControlButtons()
        {
			openButton.Enabled = true;
			downloadButton.Enabled = FileNames != null && FileNames.Count > 0;
            abortButton.Enabled = WriteState != WriteStates.Idle;

            if (abortButton.Enabled)
            {
                ghostLabel.Visible = true;
                downloadProgressBar.Visible = true;
                downloadLabel.Visible = true;
                downloadFileName.Visible = true;
            }
            else
            {
                ghostLabel.Visible = true;
                downloadProgressBar.Visible = false;
                downloadLabel.Visible = false;
                downloadFileName.Text = string.Empty;
                downloadFileName.Visible = false;
            }

            closeButton.Enabled = WriteState == WriteStates.Idle;

            HandleErrorCount();

            logTextBox.Focus();
        }

        /// <summary>
        /// Hides the error button while the count is 0; otherwise it shows the button with the
        /// count.
        /// </summary>
        private bool HandleErrorCount()
        {
            bool result = false;

            if (EEWriteErrorCount == 0)
            {
                errorCountButton.Text = string.Empty;
                errorCountButton.Visible = false;
                result = true;
            }
            else
            {
                // The count is formatted into the localized button text, and clicking the button
                // jumps to the next logged write error.
                errorCountButton.Text = string.Format(GetText(HKeyerrorCountButton), EEWriteErrorCount.ToString());
                errorCountButton.Visible = true;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Closes only when the timer is not running, matching the FormClosing check; returns
        /// whether Close was called.
        /// </summary>
        private bool CloseApp()
        {
            bool result = false;

            if (EEWriteTimer == null || !EEWriteTimer.Enabled)
            {
                result = true;

                Close();
            }

            return result;
        }

        /// <summary>
        /// Moves the selection to the next logged write error at or after StartIndex, and after a
        /// hit sets StartIndex one character past the match. If nothing is found from a non-zero
        /// StartIndex, it wraps to 0 and searches again. If nothing is found from 0, StartIndex
        /// stays 0 and the loop ends, so at most two searches run.
        /// </summary>
        private bool FindNextError()
        {
            bool result = false;
            bool moreToCheck = true;

            string errorValueText = string.Format(ErrorMsgFormat, GetText(HKeypageWriteError));

            while (moreToCheck)
            {
                int foundIndex = SearchError(this.StartIndex, errorValueText);
                if (foundIndex >= 0)
                {
                    this.StartIndex = foundIndex + errorValueText.Length + 1;
                    moreToCheck = false;
                }
                else if (this.StartIndex > 0)
                {
                    // wrap around to the beginning of the text
                    this.StartIndex = 0;
                }
                else
                {
                    // reached end at the initial startindex
                    StartIndex = 0;
                    moreToCheck = false;
                }
            }

            return result;
        }

        #region Search error in textbox

        /// <summary>
        /// Returns -1 for a start of -1 or at or beyond the end of the text. Otherwise it finds
        /// searchText with String.IndexOf, selecting and scrolling to it when found, or clearing
        /// the selection when not.
        /// </summary>
        private int SearchError(int startIndex, string searchText)
        {
            if (startIndex == -1 || startIndex >= logTextBox.Text.Length)
                return -1;

            int foundIndex = logTextBox.Text.IndexOf(searchText, startIndex);
            
            // parse index means there is something found
            if (foundIndex > -1)
            {
                logTextBox.SelectionStart = foundIndex;
                logTextBox.SelectionLength = searchText.Length;
                logTextBox.ScrollToCaret();
            }
            else
                logTextBox.SelectionLength = 0;

            logTextBox.Focus();
            return foundIndex;
        }
        #endregion

        #region Properties

        public WSD9Localizer Localizer
		{
			get;
            private set;
		}
		
        public WSD9Settings Settings
		{
			get;
            private set;
		}
		
        public IWSD9Transmitter Transmitter
		{
			get;
            private set;
		}

        /// <summary>
        /// Paths accepted by CheckFiles, in selection order; the download writes the files in this
        /// order.
        /// </summary>
        public List<string> FileNames
        {
            get;
            private set;
        }

        public WSD9Item EEPageIndex
        {
            get;
            private set;
        }

        public WSD9Item EEPageData
        {
            get;
            private set;
        }

        public Timer EEWriteTimer
        {
            get;
            private set;
        }

        /// <summary>
        /// Index into FileNames of the file being written.
        /// </summary>
        public int FileIndex
        {
            get;
            private set;
        }

        public WriteStates WriteState
        {
            get;
            private set;
        }

        public string[] FileRows
        {
            get;
            private set;
        }

        /// <summary>
        /// Next row of FileRows that GetOnePageData will read.
        /// </summary>
        public int RowIndex
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Verified pages of the current file, from 0 to 64; drives the progress bar and the switch
        /// from symbol to list pages.
        /// </summary>
        public int WrittenPageCount
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Tail of an entry that did not fit on the previous page; it is written first on the next
        /// page.
        /// </summary>
        public string RemainderText
        {
            get;
            private set;
        }
        
        /// <summary>
        /// True from WriteEEPage until a successful read-back; while it is true, ticks skip page
        /// writes.
        /// </summary>
        public bool EEPageWriting
        {
            get;
            private set;
        }
        
        public WSD9Item EEWriteEnable
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by abortButton and consumed by the next timer tick.
        /// </summary>
        public bool AbortRequest
        {
            get;
            private set;
        }

        /// <summary>
        /// Page text as sent, compared with the read-back value.
        /// </summary>
        public string WrittenPageData
        {
            get;
            private set;
        }

        /// <summary>
        /// Failed page verifications in the current run; reset when a download is confirmed.
        /// </summary>
        public int EEWriteErrorCount
        {
            get;
            private set;
        }
        /// <summary>
        /// Position in the log text where FindNextError continues searching.
        /// </summary>
        public int StartIndex
        {
            get;
            private set;
        }

        public LCDFilter LCDCharacterFilter
        {
            get;
            set;
        }

        #endregion
		#region Internal events

		private void closeButton_Click(object sender, EventArgs e)
		{
			CloseApp();
		}

		private void openButton_Click(object sender, EventArgs e)
		{
			OpenLanguageFiles();
			ControlButtons();
		}

		/// <summary>
		/// A download starts only when a transmitter exists and files are loaded.
		/// </summary>
		private void downloadButton_Click(object sender, EventArgs e)
		{
			if (Transmitter != null && FileNames != null && FileNames.Count > 0)
			{
				InitializeWriteEEPROM();
			}

			ControlButtons();
		}

		/// <summary>
		/// The abort is carried out by the next timer tick, not here.
		/// </summary>
		private void abortButton_Click(object sender, EventArgs e)
		{
			AbortRequest = true;
			ControlButtons();
		}

		/// <summary>
		/// Each tick either performs a requested abort (stop, Idle, message, EEWriteEnable = 0) or
		/// advances the state machine by one step, then refreshes the controls.
		/// </summary>
		private void EEWriteTimer_Tick(object sender, EventArgs e)
		{
			if (AbortRequest)
			{
				AbortRequest = false;
				EEWriteTimer.Stop();

				EEWriteTimer.Stop();
				WriteState = WriteStates.Idle;

				// show message
				HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
				string files = GetFileNamesList();
				string msg = string.Format(GetText(HKeydownLoadAbortedByUser), files);
				msgBox.Show(this, msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				msgBox.Close();

				// disable write
				EEWriteEnable.BaseValue = 0;
				Transmitter.WriteTxm(EEWriteEnable, onWriteEEWriteDisableComplete);
			}
			else
			{
				WriteNextEEBlock();
			}

			ControlButtons();
		}

        #endregion

        private void errorCountButton_Click(object sender, EventArgs e)
        {
            FindNextError();
        }
    
        #region Dispose

        /// <summary>
        /// Disposes the designer components, then the base form.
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
        
		#region Generated code by designer

		/// <summary>
		/// Builds the layout: a sizer holding the info image and label, the open, download and
		/// abort panel, and the log. A status bar holds the progress, file name, error count and
		/// close items. Download and abort start disabled until ControlButtons enables them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(WSD9FormLocalizer));
			this.formSizer = new global::C1.Win.C1Sizer.C1Sizer();
			this.logTextBox = new global::System.Windows.Forms.TextBox();
			this.c1InputPanel2 = new global::C1.Win.C1InputPanel.C1InputPanel();
			this.openButton = new global::C1.Win.C1InputPanel.InputButton();
			this.downloadButton = new global::C1.Win.C1InputPanel.InputButton();
			this.abortButton = new global::C1.Win.C1InputPanel.InputButton();
			this.infoHtmlLabel = new global::C1.Win.C1SuperTooltip.C1SuperLabel();
			this.infoImage = new global::System.Windows.Forms.PictureBox();
			this.c1StatusBar1 = new global::C1.Win.C1Ribbon.C1StatusBar();
            this.ghostLabel = new global::C1.Win.C1Ribbon.RibbonLabel();
			this.downloadProgressBar = new global::C1.Win.C1Ribbon.RibbonProgressBar();
			this.downloadLabel = new global::C1.Win.C1Ribbon.RibbonLabel();
			this.downloadFileName = new global::C1.Win.C1Ribbon.RibbonLabel();
			this.ribbonSeparator1 = new global::C1.Win.C1Ribbon.RibbonSeparator();
			this.errorCountButton = new global::C1.Win.C1Ribbon.RibbonButton();
			this.closeButton = new global::C1.Win.C1Ribbon.RibbonButton();
			((global::System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
			this.formSizer.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.c1InputPanel2)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.infoImage)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// formSizer
			// 
			this.formSizer.Controls.Add(this.logTextBox);
			this.formSizer.Controls.Add(this.c1InputPanel2);
			this.formSizer.Controls.Add(this.infoHtmlLabel);
			this.formSizer.Controls.Add(this.infoImage);
			this.formSizer.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.formSizer.GridDefinition = "20.0501253132832:False:True;12.0300751879699:False:True;63.9097744360902:False:F" +
    "alse;\t11.3122171945701:False:True;66.9683257918552:False:False;18.0995475113122" +
    ":False:False;";
			this.formSizer.Location = new global::System.Drawing.Point(0, 0);
			this.formSizer.Name = "formSizer";
			this.formSizer.Size = new global::System.Drawing.Size(442, 399);
			this.formSizer.TabIndex = 0;
			this.formSizer.Text = "c1Sizer1";
			// 
			// logTextBox
			// 
			this.logTextBox.Font = new global::System.Drawing.Font("Consolas", 12f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
			this.logTextBox.Location = new global::System.Drawing.Point(4, 140);
			this.logTextBox.Multiline = true;
			this.logTextBox.Name = "logTextBox";
			this.logTextBox.ReadOnly = true;
			this.logTextBox.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
			this.logTextBox.Size = new global::System.Drawing.Size(434, 255);
			this.logTextBox.TabIndex = 6;
			this.logTextBox.WordWrap = false;
			// 
			// c1InputPanel2
			// 
			this.c1InputPanel2.AutoSizeElement = global::C1.Framework.AutoSizeElement.Both;
			this.c1InputPanel2.CapturedElement = null;
			this.c1InputPanel2.Font = new global::System.Drawing.Font("Segoe UI", 9f);
			this.c1InputPanel2.Items.Add(this.openButton);
			this.c1InputPanel2.Items.Add(this.downloadButton);
			this.c1InputPanel2.Items.Add(this.abortButton);
			this.c1InputPanel2.Location = new global::System.Drawing.Point(4, 88);
			this.c1InputPanel2.Name = "c1InputPanel2";
			this.c1InputPanel2.Size = new global::System.Drawing.Size(434, 48);
			this.c1InputPanel2.TabIndex = 5;
			// 
			// openButton
			// 
			this.openButton.Break = global::C1.Win.C1InputPanel.BreakType.None;
			this.openButton.Image = global::BrivaNo.Properties.Resources.Open32x32;
			this.openButton.Name = "openButton";
			this.openButton.TabStop = false;
			this.openButton.Click += new global::System.EventHandler(this.openButton_Click);
			// 
			// downloadButton
			// 
			this.downloadButton.Break = global::C1.Win.C1InputPanel.BreakType.None;
			this.downloadButton.Enabled = false;
			this.downloadButton.Image = global::BrivaNo.Properties.Resources.LocalizerLarge;
			this.downloadButton.Name = "downloadButton";
			this.downloadButton.TabStop = false;
			this.downloadButton.Click += new global::System.EventHandler(this.downloadButton_Click);
			// 
			// abortButton
			// 
			this.abortButton.Break = global::C1.Win.C1InputPanel.BreakType.None;
			this.abortButton.Enabled = false;
			this.abortButton.Image = global::BrivaNo.Properties.Resources.Error_32x32;
			this.abortButton.Name = "abortButton";
			this.abortButton.TabStop = false;
			this.abortButton.Click += new global::System.EventHandler(this.abortButton_Click);
			// 
			// infoHtmlLabel
			// 
			this.infoHtmlLabel.Location = new global::System.Drawing.Point(58, 4);
			this.infoHtmlLabel.Name = "infoHtmlLabel";
			this.infoHtmlLabel.Size = new global::System.Drawing.Size(380, 80);
			this.infoHtmlLabel.TabIndex = 4;
			this.infoHtmlLabel.Text = "c1SuperLabel1";
			this.infoHtmlLabel.UseMnemonic = true;
			// 
			// infoImage
			// 
			this.infoImage.Image = global::BrivaNo.Properties.Resources.Info_48x48;
			this.infoImage.Location = new global::System.Drawing.Point(4, 4);
			this.infoImage.Name = "infoImage";
			this.infoImage.Size = new global::System.Drawing.Size(50, 80);
			this.infoImage.TabIndex = 3;
			this.infoImage.TabStop = false;
			// 
			// c1StatusBar1
			// 
			this.c1StatusBar1.AutoSizeElement = global::C1.Framework.AutoSizeElement.Width;
			this.c1StatusBar1.CapturedElement = null;
			this.c1StatusBar1.HandleElementFocus = false;
            this.c1StatusBar1.LeftPaneItems.Add(this.ghostLabel);
			this.c1StatusBar1.LeftPaneItems.Add(this.downloadProgressBar);
			this.c1StatusBar1.LeftPaneItems.Add(this.downloadLabel);
			this.c1StatusBar1.Location = new global::System.Drawing.Point(0, 399);
			this.c1StatusBar1.Name = "c1StatusBar1";
			this.c1StatusBar1.RightPaneItems.Add(this.downloadFileName);
			this.c1StatusBar1.RightPaneItems.Add(this.ribbonSeparator1);
			this.c1StatusBar1.RightPaneItems.Add(this.errorCountButton);
			this.c1StatusBar1.RightPaneItems.Add(this.closeButton);
			this.c1StatusBar1.Size = new global::System.Drawing.Size(442, 22);
			// 
            // ghostLabel
            // 
            this.ghostLabel.Name = "ghostLabel";
            this.ghostLabel.SmallImage = ((global::System.Drawing.Image)(resources.GetObject("ghostLabel.SmallImage")));
            // 
			// downloadProgressBar
			// 
			this.downloadProgressBar.Name = "downloadProgressBar";
			// 
			// downloadLabel
			// 
			this.downloadLabel.Name = "downloadLabel";
			// 
			// downloadFileName
			// 
			this.downloadFileName.Name = "downloadFileName";
			this.downloadFileName.SmallImage = ((global::System.Drawing.Image)(resources.GetObject("downloadFileName.SmallImage")));
			// 
			// ribbonSeparator1
			// 
			this.ribbonSeparator1.Name = "ribbonSeparator1";
			// 
			// errorCountButton
			// 
			this.errorCountButton.Name = "errorCountButton";
			this.errorCountButton.SmallImage = ((global::System.Drawing.Image)(resources.GetObject("errorCountButton.SmallImage")));
			this.errorCountButton.Text = "X error(s)";
			this.errorCountButton.Click += new global::System.EventHandler(this.errorCountButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Name = "closeButton";
			this.closeButton.Text = "Close";
			this.closeButton.Click += new global::System.EventHandler(this.closeButton_Click);
			// 
			// WSD9FormLocalizer
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundColor = global::System.Drawing.Color.FromArgb(246, 246, 246);
			this.ClientSize = new global::System.Drawing.Size(442, 421);
			this.Controls.Add(this.formSizer);
			this.Controls.Add(this.c1StatusBar1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new global::System.Drawing.Size(450, 450);
			this.Name = "WSD9FormLocalizer";
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "WSD9FormLocalizer";
			this.VisualStyleHolder = global::C1.Win.C1Ribbon.VisualStyle.Custom;
			this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.WSD9FormLocalizer_FormClosing);
			this.FormClosed += new global::System.Windows.Forms.FormClosedEventHandler(this.WSD9FormLocalizer_FormClosed);
			this.Load += new global::System.EventHandler(this.WSD9FormLocalizer_Load);
			this.ResizeEnd += new global::System.EventHandler(this.WSD9FormLocalizer_ResizeEnd);
			((global::System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
			this.formSizer.ResumeLayout(false);
			this.formSizer.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.c1InputPanel2)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.infoImage)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
