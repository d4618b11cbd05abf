/*
 * Shows the communication history of a set of transmitters in two grids and lets the user repeat
 * read and write requests from it. The constructor collects every history entry of the given
 * transmitters, sorts them newest first and wraps each in TxmComHistoryData. That wrapper
 * snapshots the item's variable values, units and decimals and classifies the command by its
 * letter. The wrappers go into TxmComHistoryDatabase, a list trimmed to CapacityMax.
 * fgComHistoryView lists raw command and answer strings and fgItemHistoryView lists the same
 * entries per item; only one is visible at a time, according to ViewMode. New entries arrive
 * through AddNewHistory and are inserted at the top of the list and of both grids, with the oldest
 * trimmed away. Double-click or Enter on an item row restores the snapshot into the item and
 * raises OnReadItem or OnWriteItem, and ReReadOrWrittenItem keeps the entry that answers that
 * request from being added as a new row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVan;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using C1.Win.C1Ribbon;

using SolsaVio;
using System.Diagnostics;
using System.IO;

namespace WinSD9
{
    public partial class TxmComHistory : ChildRibbonForm
    {
        // Sections
        private const string HSecTxmComHistory = "TxmComHistory";

        // Keys

        private const string HkeyFormTitle = "FormTitle";
        /// <summary>
        /// Resource keys for the captions of fgComHistoryView columns 0 to 4, which
        /// UpdateComHistory fills with time stamp, filtered command, filtered answer, error text
        /// and timing details.
        /// </summary>
        private const string HkeyFgHistoryCol0 = "fgHistoryCol0";
        private const string HkeyFgHistoryCol1 = "fgHistoryCol1";
        private const string HkeyFgHistoryCol2 = "fgHistoryCol2";
        private const string HkeyFgHistoryCol3 = "fgHistoryCol3";
        private const string HkeyFgHistoryCol4 = "fgHistoryCol4";
        private const string HkeyCmdNew = "CmdNew";
        private const string HkeyCmdDelete = "CmdDelete";
        private const string HkeyCmdProperties = "CmdProperties";
        private const string HkeyCmdRefresh = "CmdRefresh";
        /// <summary>
        /// Keys for the error texts that GetComError picks per ComErrorEnum value;
        /// HkeyComErrUnknown also serves as the fallback for values without a case of their own.
        /// </summary>
        private const string HkeyComErrNone = "ComErrNone";
        private const string HkeyComErrNotDefinedItem = "ComErrNotDefinedItem";
        private const string HkeyComErrDataLength = "ComErrDataLength";
        private const string HkeyComErrComAddress = "ComErrComAddress";
        private const string HkeyComErrCommand = "ComErrCommand";
        private const string HkeyComErrSendTimeOut = "ComErrSendTimeOut";
        private const string HkeyComErrPort = "ComErrPort";
        private const string HkeyComErrReceiveTimeOut = "ComErrReceiveTimeOut";
        private const string HkeyComErrShortTxmAnswer = "ComErrShortTxmAnswer";
        private const string HkeyComErrTxmBusy = "ComErrTxmBusy";
        private const string HkeyComErrUnknown = "ComErrUnknown";
        private const string HkeyComErrAccessDenied = "ComErrAccessDenied";
        private const string HkeyComErrInvalidCharacter = "ComErrInvalidCharacter";
        private const string HkeyComErrParity = "ComErrParity";
        private const string HkeyComErrChecksum = "ComErrChecksum";
        private const string HkeyComErrAborted = "ComErrAborted";
        /// <summary>
        /// Shown as the item label in the status bar for memory dump entries, whose status line
        /// otherwise describes only the transmitter.
        /// </summary>
        private const string HKeystrDisplayCommand = "strDisplayCommand";
        private const string HKeybutExportHistoryTTip = "butExportHistoryTTip";
        private const string HKeylblCapacity = "lblCapacity";
        private const string HKeytxtCapacityTTip = "txtCapacityTTip";
        private const string HKeyexportSFDTitle = "exportSFDTitle";
        private const string HKeyfilterGraphExportFiles = "filterGraphExportFiles";
        private const string HKeyfileNameExport = "fileNameExport";
        private const string HKeyrlblItemCount = "rlblItemCount";
        private const string HKeybutComViewTTip = "butComViewTTip";
        private const string HKeybutItemViewTTip = "butItemViewTTip";
        /// <summary>
        /// Captions for the six fgItemHistoryView columns: time stamp, operation, transmitter,
        /// item, value and value with unit, in the order UpdateItemHistory writes them.
        /// </summary>
        private const string HKeyfgItemHistoryCol0 = "fgItemHistoryCol0";
        private const string HKeyfgItemHistoryCol1 = "fgItemHistoryCol1";
        private const string HKeyfgItemHistoryCol2 = "fgItemHistoryCol2";
        private const string HKeyfgItemHistoryCol3 = "fgItemHistoryCol3";
        private const string HKeyfgItemHistoryCol4 = "fgItemHistoryCol4";
        private const string HKeyfgItemHistoryCol5 = "fgItemHistoryCol5";
        /// <summary>
        /// Operation names written to column 1 of the item grid, one for each TxmComCommandsEnum
        /// value.
        /// </summary>
        private const string HKeyoperationRead = "operationRead";
        private const string HKeyopeartionWrite = "opeartionWrite";
        private const string HKeyoperationReadDisplay = "operationReadDisplay";
        private const string HKeyoperationMemoryDump = "operationMemoryDump";
        private const string HKeyopeartionUnknown = "opeartionUnknown";
        /// <summary>
        /// Shown in the value column for items with more than one variable, where no single value
        /// is displayed.
        /// </summary>
        private const string HKeymsgRecordValue = "msgRecordValue";

        /// <summary>
        /// Keys into imglMisc as named in the designer; entries with error Ok get the image keyed
        /// by imgNotConnected, and any other error gets the one keyed by imgConnected.
        /// </summary>
        private const string imgNotConnected = "connect.png";
        private const string imgConnected = "connectNot.png";

        /// <summary>
        /// Newest-first list of every entry the form knows, capped at CapacityMax; ShowHistory
        /// builds the grids from it and UpdateHistory keeps them in step with it.
        /// </summary>
        private TxmComHistoryDatabase mHistory;
        /// <summary>
        /// Running number for the suggested export file name; it grows on each export attempt,
        /// including cancelled ones.
        /// </summary>
        public int UnitledCount { get; set; }
        public ViewModeEnum ViewMode { get; set; }
        /// <summary>
        /// True only while SwitchView changes the toolbar check states, so the view button handlers
        /// ignore clicks during that time.
        /// </summary>
        public bool FormLoading { get; set; }

        /// <summary>
        /// Set by RaiseReadOrWriteItem just before a read or write is requested and cleared by the
        /// next AddNewHistory call, which uses it to recognise the answer to that request.
        /// </summary>
        public TxmComHistoryEventArgs ReReadOrWrittenItem { get; set; }
        /// <summary>
        /// Holds the last exception caught in UpdateComHistory; nothing in this class clears it.
        /// </summary>
        public System.Exception Error { get; private set; }

        public enum ViewModeEnum : int
        {
            ComHistoryView = 0,
            ItemHistoryView = 1
        }

        /// <summary>
        /// The transmitters are enumerated as IWSD9Transmitter. Their entries are merged and stored
        /// with Add rather than Update, so no trimming to capacity happens here and OnChanged is
        /// not raised; the default capacity of 32 takes effect only when TxmComHistory_Load sets
        /// CapacityMax.
        /// </summary>
        public TxmComHistory(WSD9Transmitters transmitters)
        {
            InitializeComponent();
            txtCapacity.TextBox.MinimumSize = new Size(50, 0);   // the designer width, which Mono leaves at 1 px

            // Keeps the form in step with theme changes; TxmComHistory_FormClosing removes the
            // same handler.
            WinSD9Globals.Settings.OnThemeChanged += new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);

            mHistory = new TxmComHistoryDatabase();
            List<WSD9ComHistoryEntry> entries = new List<WSD9ComHistoryEntry>();
            foreach (IWSD9Transmitter txm in transmitters)
            {
                foreach (WSD9ComHistoryEntry entry in txm.ComHistory)
                {
                    entries.Add(entry);
                }
            }
            // Each transmitter's list is appended as a block, so the merged list must be sorted
            // across transmitters; descending order puts the newest at index 0, the same order
            // Update produces later.
            entries = entries.OrderByDescending(entry => entry.DateTimeStamp).ToList();

            foreach (WSD9ComHistoryEntry entry in entries)
            {
                // Each wrapper snapshots the item's variable state as it is now, while the form is
                // being built.
                TxmComHistoryData data = new TxmComHistoryData(entry);
                mHistory.Add(data);
            }

            SetLanguage();

            // ChangeTheme ends with ShowHistory, and that call is what first fills both grids from
            // mHistory.
            ChangeTheme();
        }

        private void TxmComHistory_Load(object sender, EventArgs e)
        {
            // Settings are applied in Load, after the constructor has filled the grids; only the
            // fgComHistoryView column widths are stored under HSecTxmComHistory.
            WinSD9Globals.Settings.LoadWindowPosition(this);

            WinSD9Globals.Settings.GetColumnWidth(TxmComHistory.HSecTxmComHistory, fgComHistoryView);

            // Setting CapacityMax trims mHistory at once; rows already in the grids stay until
            // ShowHistory or the next added entry trims them.
            mHistory.CapacityMax = WinSD9Globals.Settings.ComHistoryCapacity;
            txtCapacity.Text = mHistory.CapacityMax.ToString();

            try
            {
                // The stored int is cast to the view enum; if reading the setting throws, the com
                // view is used instead.
                this.ViewMode = (TxmComHistory.ViewModeEnum)WinSD9Globals.Settings.ComHistoryViewMode;
            }
            catch { this.ViewMode = ViewModeEnum.ComHistoryView; }
            // SwitchView only toggles visibility and check states, so both grids stay filled
            // whichever view is shown.
            SwitchView(this.ViewMode);
        }

         private void TxmComHistory_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removing with a new delegate instance works because delegates with the same target
            // and method compare equal.
            WinSD9Globals.Settings.OnThemeChanged -= new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);

            WinSD9Globals.Settings.SaveWindowPosition(this);

            WinSD9Globals.Settings.SaveColumnWidth(TxmComHistory.HSecTxmComHistory, fgComHistoryView);

            // Saved as its int value and cast back in TxmComHistory_Load.
            WinSD9Globals.Settings.ComHistoryViewMode = (int)this.ViewMode;
        }

         private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            ChangeTheme();
        }

         /// <summary>
         /// Texts come from the localizer section named after the form; ChangeTheme calls this
         /// again so new text sizes take effect.
         /// </summary>
         private void SetLanguage()
        {
            this.Text = GetText(HkeyFormTitle);
            butNew.ToolTipText = GetText(HkeyCmdNew);
            butDelete.ToolTipText = GetText(HkeyCmdDelete);
            butProperty.ToolTipText = GetText(HkeyCmdProperties);
            butRefresh.ToolTipText = GetText(HkeyCmdRefresh);
            butExportHistory.ToolTipText = GetText(HKeybutExportHistoryTTip);

            lblCapacity.Text = GetText(HKeylblCapacity);
            txtCapacity.ToolTipText = GetText(HKeytxtCapacityTTip);
            lblCapacity.ToolTipText = GetText(HKeytxtCapacityTTip);

            this.butComView.ToolTipText = GetText(HKeybutComViewTTip);
            this.butItemView.ToolTipText = GetText(HKeybutItemViewTTip);

            // The column indices must match the column layout loaded from the designer resources,
            // five columns here and six in the item grid.
            fgComHistoryView.Cols[0].Caption = GetText(HkeyFgHistoryCol0);
            fgComHistoryView.Cols[1].Caption = GetText(HkeyFgHistoryCol1);
            fgComHistoryView.Cols[2].Caption = GetText(HkeyFgHistoryCol2);
            fgComHistoryView.Cols[3].Caption = GetText(HkeyFgHistoryCol3);
            fgComHistoryView.Cols[4].Caption = GetText(HkeyFgHistoryCol4);

            this.fgItemHistoryView.Cols[0].Caption = GetText(HKeyfgItemHistoryCol0);
            this.fgItemHistoryView.Cols[1].Caption = GetText(HKeyfgItemHistoryCol1);
            this.fgItemHistoryView.Cols[2].Caption = GetText(HKeyfgItemHistoryCol2);
            this.fgItemHistoryView.Cols[3].Caption = GetText(HKeyfgItemHistoryCol3);
            this.fgItemHistoryView.Cols[4].Caption = GetText(HKeyfgItemHistoryCol4);
            this.fgItemHistoryView.Cols[5].Caption = GetText(HKeyfgItemHistoryCol5);
        }

        /// <summary>
        /// Looks up a key in an explicit section; GetText(key) uses the form's Name as the section
        /// and GetTextApp uses the Application section.
        /// </summary>
        private string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(base.Name, key);
        }
        private string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText("Application", key);
        }

        /// <summary>
        /// Refreshes the status bar for the selected row of the grid of the current view. It shows
        /// both labels and resets them to '?' through the item overload with two nulls, then fills
        /// them from the row's TxmComHistoryData: memory dump entries show the transmitter with a
        /// fixed item text, and all others show item and transmitter.
        /// </summary>
        private bool UpdateStatusInfo()
        {
            bool invalid = false;

            // get the selcted history element
            C1FlexGrid grid = this.fgComHistoryView;
            if (this.ViewMode == ViewModeEnum.ItemHistoryView)
            {
                grid = this.fgItemHistoryView;
            }
            this.rlblItem.Visible = true;
            this.rlblTransmitter.Visible = true;
            UpdateStatusInfo(null, null);

            // Row 0 is the header row, and Row can be stale after rows were removed, so both
            // bounds are checked before the row is read.
            if ((grid.Row > 0) && (grid.Row < grid.Rows.Count))
            {
                TxmComHistoryData data = grid.Rows[grid.Row].UserData as TxmComHistoryData;
                if (data != null)
                {
                    if (data.Command == TxmComHistoryData.TxmComCommandsEnum.MemoryDump)
                    {
                        invalid = UpdateStatusInfo(data.Entry.Transmitter);
                    }
                    else
                    {
                        invalid = UpdateStatusInfo(data.Entry.Item, data.Entry.Transmitter);
                    }
                }
            }

            // update the item count
            rlblItemCount.Text = string.Format(GetText(HKeyrlblItemCount), mHistory.Count.ToString());

            return invalid;
        }

        /// <summary>
        /// Status line for an entry without an item of its own: the item label gets the
        /// display-command text and the transmitter label its title plus address, port and baud
        /// rate; a null transmitter sets both labels to '?'.
        /// </summary>
        private bool UpdateStatusInfo(IWSD9Transmitter txm)
        {
            bool invalid = true;

            if (txm == null)
            {
                this.rlblTransmitter.Text = "?";
                this.rlblItem.Text = "?";
                invalid = false;
            }   
            else
            {
                // Item
                this.rlblItem.Text = GetText(HKeystrDisplayCommand);

                // Transmitter
                string sTitle = txm.TitleForList;
                // For example, a transmitter at address 1 on port COM3 with 9600 baud adds '
                // (CA=1, COM3:9600)' to its title; the D format only accepts an integral BaudRate.
                sTitle += string.Format(" (CA={0}, {1}:{2:D})", txm.ComAddress, txm.ComPort, txm.BaudRate);
                this.rlblTransmitter.SmallImage = txm.SmallImage;
                this.rlblTransmitter.Text = sTitle;

                invalid = false;
            }

            // update the item count
            rlblItemCount.Text = string.Format(GetText(HKeyrlblItemCount), mHistory.Count.ToString());

            return invalid;
        }

        /// <summary>
        /// Fills the item and transmitter labels independently and writes '?' for whichever is
        /// null; called with two nulls, it resets both labels.
        /// </summary>
        private bool UpdateStatusInfo(WSD9Item item, IWSD9Transmitter txm)
        {
            bool invalid = true;

            if (item == null)
            {
                this.rlblItem.Text = "?";
                invalid = false;
            }
            else
            {
                // Item
                this.rlblItem.Text = item.TitleForList;
            }

            if (txm == null)
            {
                this.rlblTransmitter.Text = "?";
                invalid = false;
            }
            else
            {
                // Transmitter
                string sTitle = txm.TitleForList;
                sTitle += string.Format(" (CA={0}, {1}:{2:D})", txm.ComAddress, txm.ComPort, txm.BaudRate);
                this.rlblTransmitter.SmallImage = txm.SmallImage;
                this.rlblTransmitter.Text = sTitle;

                invalid = false;
            }

            // update the item count
            rlblItemCount.Text = string.Format(GetText(HKeyrlblItemCount), mHistory.Count.ToString());

            return invalid;
        }

        /// <summary>
        /// Entry point for new history entries from outside the form. Unless the entry answers the
        /// request remembered in ReReadOrWrittenItem, it is inserted at the top of mHistory and of
        /// both grids. A matching read answer, command letter 'A', rewrites the selected item grid
        /// row instead, and a matching entry with any other letter is not recorded.
        /// ReReadOrWrittenItem is cleared in every case, so only the first entry after a request is
        /// compared.
        /// </summary>
        public void AddNewHistory(WSD9ComHistoryEntry historyElement)
        {
            bool updateHistory = false;

            // get the history element
            TxmComHistoryData data = new TxmComHistoryData(historyElement);

            if (ReReadOrWrittenItem == null)
            {
                updateHistory = true; // Can not be reread or written, because could not be selected result in the selection
            }
            else
            {
                // check item and transmitter, because after transmitter deselection a new transmitter can be found
                WSD9Item item = ReReadOrWrittenItem.HistoryEntry.Item;
                // All four checks must agree; a transmitter of the same type at another Index, for
                // example, counts as unrelated, and its entry is added normally.
                IWSD9Transmitter txm = ReReadOrWrittenItem.HistoryEntry.Transmitter;
                // need to compare the contents of the object and not the reference
                if (txm.GetType() == historyElement.Transmitter.GetType() &&
                    txm.Index == historyElement.Transmitter.Index &&
                    txm.Protocols.Active == historyElement.Transmitter.Protocols.Active &&
                    item.ItemID == historyElement.Item.ItemID)
                {
                    // continue
                    updateHistory = false;
                    // Only read answers refresh the selected row, and the new data object carries
                    // the item's variable state as it is after the read.
                    if (historyElement.CmdLetter == 'A')
                    {
                        if ((fgItemHistoryView.Row >= fgItemHistoryView.Rows.Fixed) && (fgItemHistoryView.Row < fgItemHistoryView.Rows.Count))
                        {
                            // get the last selected row
                            Row row = fgItemHistoryView.Rows[fgItemHistoryView.Row];
                            UpdateItemHistory(data, row);
                        }
                    }
                }
                else
                {
                    // skip
                    updateHistory = true;
                }
            }
            // Cleared before the update, so a later unrelated entry is never taken for the answer.
            ReReadOrWrittenItem = null;

            // Update inserts at mHistory index 0 and UpdateHistory with index 1 puts the rows
            // right under the header, so the list and both grids keep the same newest-first order;
            // both grids are resized even though only one is visible.
            if (updateHistory)
            {
                // Add the history element to the internal history, which keeps its capacity
                mHistory.Update(data);

                // update both histories
                UpdateHistory(data, 1);

                // Update the grids
                fgComHistoryView.AutoSizeCols();
                fgItemHistoryView.AutoSizeCols();
            }
        }

        // Adds a history element
        public void UpdateHistory(TxmComHistoryData historyData, int index = -1)
        {
            // Index -1 appends below the existing rows, as ShowHistory does while walking mHistory
            // newest first; index 1 puts the row directly under the header row. Each grid gets its
            // own row, and the data object remembers them through ComHistoryRow and
            // ItemHistoryRow.
            UpdateComHistory(historyData, index);
            UpdateItemHistory(historyData, index);
        }

        // Adds a history element
        private void UpdateItemHistory(TxmComHistoryData historyData, int index = -1)
        {
            Row row = null;
            // Six empty cells, one for each item grid column, which the row overload fills
            // afterwards.
            object[] rows = new object[6];

            if (index == -1)
            {
                // add his elment at the bottom of the list
                row = fgItemHistoryView.AddItem(rows);
            }
            else
            {
                // add his elment at the top of the list
                row = fgItemHistoryView.AddItem(rows, index, 0);
            }

            // update his row
            UpdateItemHistory(historyData, row);
        }

        // Adds a history element
        private void UpdateItemHistory(TxmComHistoryData historyData, Row row)
        {
            // Returns before touching the row when the data, entry, row, transmitter or active
            // protocol is missing, so such a row stays empty and has no UserData.
            if (historyData == null) return;
            if (historyData.Entry == null) return;
            if (row == null) return;

            IWSD9Transmitter txm = historyData.Entry.Transmitter;
            if (txm == null) return;
            IWSD9Protocol protocol = txm.Protocols.Active;
            if (protocol == null) return;

            // These defaults give no image and empty text; only the switch below changes them.
            bool isSelected = false;
            Image image = null;
            string protocolName = string.Empty;

            // The data object keeps a link back to its item grid row, and column 0 gets the time
            // stamp whatever the protocol.
            historyData.ItemHistoryRow = row;
            fgItemHistoryView.SetData(row.Index, 0, historyData.Entry.DateTimeStamp.ToString());
            // Columns 1 to 5 are written only when the upper-cased protocol name contains one of
            // these names; for other protocols a new row keeps those cells empty and a reused row
            // keeps its old texts.
            if (protocol.Name.ToUpper().Contains("SYRINEX") ||
                protocol.Name.ToUpper().Contains("ALLEDEX") ||
                protocol.Name.ToUpper().Contains("SYRINEX 12xx") ||
                protocol.Name.ToUpper().Contains("FMD") ||
                protocol.Name.ToUpper().Contains("BMI"))
            {
                // Read and write entries refer to a single item and fill the item columns; display
                // reads, memory dumps and unknown commands show '-' in the value columns. The
                // arrow points right for reads, display reads and dumps, and left for writes.
                switch (historyData.Command)
                {
                    case TxmComHistoryData.TxmComCommandsEnum.ReadItem:
                        {
                            isSelected = true;
                            image = Properties.Resources.arrowRight;
                            protocolName = GetText(HKeyoperationRead);
                        }
                        break;

                    case TxmComHistoryData.TxmComCommandsEnum.WriteItem:
                        {
                            isSelected = true;
                            image = Properties.Resources.arrowLeft;
                            protocolName = GetText(HKeyopeartionWrite);
                        }
                        break;

                    case TxmComHistoryData.TxmComCommandsEnum.ReadDisplay:
                        {
                            isSelected = false;
                            image = Properties.Resources.arrowRight;
                            protocolName = GetText(HKeyoperationReadDisplay);
                        }
                        break;

                    case TxmComHistoryData.TxmComCommandsEnum.MemoryDump:
                        {
                            isSelected = false;
                            image = Properties.Resources.arrowRight;
                            protocolName = GetText(HKeyoperationMemoryDump);
                        }
                        break;

                    case TxmComHistoryData.TxmComCommandsEnum.Unknown:
                    default:
                        {
                            isSelected = false;
                            image = null;
                            protocolName = GetText(HKeyopeartionUnknown);
                        }
                        break;
                }
                fgItemHistoryView.SetData(row.Index, 1, protocolName);

                fgItemHistoryView.SetData(row.Index, 2, txm.TitleForList);
                fgItemHistoryView.SetCellImage(row.Index, 2, txm.SmallImage);

                if (isSelected)
                {
                    fgItemHistoryView.SetData(row.Index, 3, historyData.Entry.Item.TitleForList);
                    // GetItemValue with variable index 0 is used only for single-variable items;
                    // an item with three variables, for example, shows the msgRecordValue text in
                    // column 4 and '-' in column 5.
                    if (historyData.Entry.Item.Variables.Count == 1)
                    {
                        fgItemHistoryView.SetData(row.Index, 4, txm.GetItemValue(historyData.Entry.Item, 0, WSD9Utility.ItemDisplayMode.ValueOnly));
                    }
                    else
                    {
                        fgItemHistoryView.SetData(row.Index, 4, GetText(HKeymsgRecordValue));
                    }

                    if (historyData.Entry.Item.Variables.Count == 1)
                    {
                        fgItemHistoryView.SetData(row.Index, 5, txm.GetItemValue(historyData.Entry.Item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit));
                    }
                    else
                    {
                        fgItemHistoryView.SetData(row.Index, 5, "-");
                    }
                }
                else
                {
                    fgItemHistoryView.SetData(row.Index, 4, "-");
                    fgItemHistoryView.SetData(row.Index, 5, "-");
                }
            }
            // This runs outside the protocol check, so for other protocols the column 1 image is
            // set to null.
            fgItemHistoryView.SetCellImage(row.Index, 1, image);
            // The column 0 image marks whether the exchange ended with error Ok.
            if (historyData.Entry.Error == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                fgItemHistoryView.SetCellImage(row.Index, 0, imglMisc.Images[imgNotConnected]);
            }
            else
            {
                fgItemHistoryView.SetCellImage(row.Index, 0, imglMisc.Images[imgConnected]);
            }

            // UserData links the row back to its TxmComHistoryData for status info, deletion and
            // repeated reads or writes.
            row.UserData = historyData;

            // A fixed display height of 20 for each data row, overriding the designer default of
            // 17.
            row.HeightDisplay = 20;

            // update the buttons state
            UpdateButtonState();

            // remove old rows
            while (fgItemHistoryView.Rows.Count - 1 > mHistory.CapacityMax)
            {
                // Row 0 is the header, so Rows.Count - 1 is the number of data rows. With
                // CapacityMax 32 and 34 rows, that is 33 data rows, so one row, the last and
                // oldest, is removed.
                fgItemHistoryView.Rows.Remove(fgItemHistoryView.Rows.Count - 1);
            }

            // update the count of items
            UpdateStatusInfo();

            // show this row
            if (fgItemHistoryView.Rows.Count > row.Index)
            {
                // Rows.Count is checked again because trimming can remove the row just written
                // when it was appended at the bottom.
                fgItemHistoryView.Select(row.Index, fgItemHistoryView.Col, true);
            }
        }

        /// <summary>
        /// Writes one row into fgComHistoryView, at the bottom for index -1 or at the given index.
        /// Any exception, such as one from a null Entry or Protocol, is stored in Error and the
        /// rest of the update is skipped, so a partly written row may lack its image or UserData.
        /// </summary>
        public void UpdateComHistory(TxmComHistoryData historyData, int index = -1)
        {
            // Create the String array with the history items
            try
            {
                // For example, a Time of 153.6 ms with settings text S and protocol P gives
                // '154ms, S, P' in column 4, since F0 rounds to whole milliseconds. A null command
                // or answer string makes Filter throw, and the catch below handles it.
                string[] rows = { historyData.Entry.DateTimeStamp.ToString(),
                                  Filter(historyData.Entry.CmdString),
                                  Filter(historyData.Entry.AnswString),
                                  GetComError(historyData.Entry.Error),
                string.Format("{0:F0}ms, {1}, {2}", historyData.Entry.Time.TotalMilliseconds, historyData.Entry.ComSettings, historyData.Entry.Protocol.Name) };
                Row row = null;
                if (index == -1)
                {
                    // add his elment at the bottom of the list
                    row = fgComHistoryView.AddItem(rows);
                }
                else
                {
                    // add his elment at the top of the list
                    row = fgComHistoryView.AddItem(rows, index, 0);
                }
                historyData.ComHistoryRow = row;
                if (historyData.Entry.Error == WSD9ComHistoryEntry.ComErrorEnum.Ok)
                {
                    fgComHistoryView.SetCellImage(row.Index, 0, imglMisc.Images[imgNotConnected]);
                }
                else
                {
                    fgComHistoryView.SetCellImage(row.Index, 0, imglMisc.Images[imgConnected]);
                }

                row.UserData = historyData;

                row.HeightDisplay = 20;

                // update the buttons state
                UpdateButtonState();

                // remove old rows
                while (fgComHistoryView.Rows.Count - 1 > mHistory.CapacityMax)
                {
                    // The same trimming rule as in the item grid: data rows beyond CapacityMax are
                    // removed from the bottom.
                    fgComHistoryView.Rows.Remove(fgComHistoryView.Rows.Count - 1);
                }

                // update the count of items
                UpdateStatusInfo();

                // show this row
                if ((row.Index >= fgComHistoryView.Rows.Fixed) && (row.Index < fgComHistoryView.Rows.Count) &&
                    (fgItemHistoryView.Col >= fgItemHistoryView.Cols.Fixed) && (fgItemHistoryView.Col < fgItemHistoryView.Cols.Count))
                {
                    // The row is selected only if it survived trimming and fgItemHistoryView's
                    // current column lies within the scrollable columns; that column index is then
                    // used for this grid.
                    fgComHistoryView.Select(row.Index, fgItemHistoryView.Col, true);
                }
            }
            catch (System.Exception exception)
            {
                Error = exception;
            }
        }

        /// <summary>
        /// Key handling shared by both grids. Delete acts on the grid of the current view through
        /// DeleteHistoryElement, Ctrl+A selects all data rows and columns, and Escape narrows the
        /// selection to the first data row.
        /// </summary>
        private void HandleGirdKeyPress(C1.Win.C1FlexGrid.C1FlexGrid grid, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // clear the selected cell
                DeleteHistoryElement();
            }

            else if ((e.KeyCode == Keys.A) &&
                     (e.Control == true))
            {
                // Select all rows
                if (grid.Rows.Count > grid.Rows.Fixed)
                {
                    // Row 1 is the first data row below the single header row.
                    grid.Select(1, 0, grid.Rows.Count - 1, grid.Cols.Count - 1, true);
                }
            }

            else if (e.KeyCode == Keys.Escape)
            {
                // unselect all rows
                if (grid.Rows.Count > grid.Rows.Fixed)
                {
                    // A range of row 1 and columns 0 to 1 replaces any multi-row selection.
                    grid.Select(1, 0, 1, 1);
                }
            }
            else if ((e.KeyCode == Keys.Enter) || (e.KeyCode == Keys.Return))
            {
                // Keys.Enter and Keys.Return share the value 13, so both tests match the same key.
                // The selected row of fgItemHistoryView is used whichever grid has focus; that
                // grid has KeyActionEnter set to None, so Enter does not move its cursor before
                // Row is read here.
                if ((fgItemHistoryView.Row >= fgItemHistoryView.Rows.Fixed) && (fgItemHistoryView.Row < fgItemHistoryView.Rows.Count))
                {
                    // get the last selected row
                    Row row = fgItemHistoryView.Rows[fgItemHistoryView.Row];
                    RaiseReadOrWriteItem(row);
                }
            }
        }

        /// <summary>
        /// Makes control characters visible in the command and answer columns: for example, the
        /// characters 0x01, 'A', '1', '2', CR and LF become "[START]A12[END][LF]".
        /// </summary>
        private string Filter(string source)
        {
            return source.Replace("\n", "[LF]").Replace("\r", "[END]").Replace("\x0001", "[START]").Replace("\t", "[TAB]");
        }

        /// <summary>
        /// Maps each ComErrorEnum value to its localized text; UnkownError and values without a
        /// case give the ComErrUnknown text.
        /// </summary>
        private string GetComError(WSD9ComHistoryEntry.ComErrorEnum comError)
        {
            string sError = GetText(HkeyComErrUnknown);
            switch (comError)
            {
                case WSD9ComHistoryEntry.ComErrorEnum.Ok:
                    sError = GetText(HkeyComErrNone);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.NotDefinedItem:
                    sError = GetText(HkeyComErrNotDefinedItem);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.DataLength:
                    sError = GetText(HkeyComErrDataLength);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ComAddress:
                    sError = GetText(HkeyComErrComAddress);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.Command:
                    sError = GetText(HkeyComErrCommand);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.PortError:
                    sError = GetText(HkeyComErrPort);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.SendTimeOut:
                    sError = GetText(HkeyComErrSendTimeOut);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut:
                    sError = GetText(HkeyComErrReceiveTimeOut);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer:
                    sError = GetText(HkeyComErrShortTxmAnswer);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.TxmBusy:
                    sError = GetText(HkeyComErrTxmBusy);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.Aborted:
                    sError = GetText(HkeyComErrAborted);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.AccessDenied:
                    sError = GetText(HkeyComErrAccessDenied);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.InvalidCharacter:
                    sError = GetText(HkeyComErrInvalidCharacter);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.CheckSumError:
                    sError = GetText(HkeyComErrChecksum);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ParityError:
                    sError = GetText(HkeyComErrParity);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.UnkownError:
                    sError = GetText(HkeyComErrUnknown);
                    break;
                default:
                    sError = GetText(HkeyComErrUnknown);
                    break;
            }

            return sError;
        }

        /// <summary>
        /// Rebuilds both grids from mHistory. Setting Rows.Count to 1 keeps only the header row,
        /// and then each entry is appended in list order, newest at the top. Every append also
        /// refreshes the status bar and buttons and moves the selection to the new row.
        /// </summary>
        private void ShowHistory()
        {
            this.fgComHistoryView.Rows.Count = 1;
            this.fgItemHistoryView.Rows.Count = 1;
            foreach (TxmComHistoryData data in mHistory)
            {
                UpdateHistory(data);
            }

            this.fgComHistoryView.AutoSizeCols();
            this.fgItemHistoryView.AutoSizeCols();
        }

        /// <summary>
        /// Empties both grids down to the header row and clears mHistory; the transmitters' own
        /// ComHistory lists are not touched by this method.
        /// </summary>
        private void NewHistory()
        {
            this.fgComHistoryView.Rows.Count = 1;
            this.fgItemHistoryView.Rows.Count = 1;
            mHistory.Clear();

            UpdateButtonState();
        }

        /// <summary>
        /// Removes the selected entry of the current view's grid from mHistory and from that grid;
        /// the other grid keeps its row until ShowHistory rebuilds it. Returns false when the
        /// header row is current. A row without TxmComHistoryData passes null to Remove, which then
        /// finds nothing to remove from the list.
        /// </summary>
        private bool DeleteHistoryElement()
        {
            bool bResult = false;

            // get the selcted history element
            C1.Win.C1FlexGrid.C1FlexGrid grid = this.fgComHistoryView;
            if (this.ViewMode == ViewModeEnum.ItemHistoryView)
            {
                grid = this.fgItemHistoryView;
            }
            if (grid.Row > 0)
            {
                TxmComHistoryData data = grid.Rows[grid.Row].UserData as TxmComHistoryData;
                mHistory.Remove(data);
                grid.Rows.Remove(grid.Row);

                UpdateButtonState();
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Delete and Properties are enabled when the grid of the current view has data rows beyond
        /// its fixed header row.
        /// </summary>
        private void UpdateButtonState()
        {
            bool bEnable = false;

            if (this.ViewMode == ViewModeEnum.ComHistoryView)
            {
                if (fgComHistoryView.Rows.Count > this.fgComHistoryView.Rows.Fixed)
                {
                    bEnable = true;
                }
            }
            else
            {
                if (fgItemHistoryView.Rows.Count > this.fgItemHistoryView.Rows.Fixed)
                {
                    bEnable = true;
                }
                this.butProperty.Enabled = false;
            }
            butDelete.Enabled = bEnable;
            butProperty.Enabled = bEnable;
        }

        /// <summary>
        /// Opens the details dialog modally for the selected row of fgComHistoryView, whatever the
        /// current view, and returns true only when a dialog was shown. The dialog is disposed
        /// after ShowDialog returns, because a form shown modally is not disposed when it closes.
        /// </summary>
        private bool ShowDetails()
        {
            bool bResult = false;

            // get the selcted history element
            if (this.fgComHistoryView.Row > 0)
            {
                Row selectedRow = this.fgComHistoryView.Rows[this.fgComHistoryView.Row];
                if (selectedRow != null)
                {
                    if (selectedRow.UserData != null)
                    {
                        TxmComHistoryData data = selectedRow.UserData as TxmComHistoryData;
                        if (data != null)
                        {
                            WSD9ComHistoryEntry historyEntry = data.Entry;
                            if (historyEntry != null)
                            {
                                TxmComHistoryDetails infoForm = new TxmComHistoryDetails(historyEntry);
                                infoForm.StartPosition = FormStartPosition.CenterParent;
                                infoForm.ShowDialog(this);
                                infoForm.Dispose();

                                bResult = true;
                            }
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Runs at construction and on each theme change; the closing ShowHistory rebuilds the grid
        /// rows after the new theme and texts are applied.
        /// </summary>
        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);

            // Adapt to new text size
            SetLanguage();

            // refresh history
            ShowHistory();
        }

        /// <summary>
        /// Accepts only whole numbers from 32 to 10000. For example, '500' sets CapacityMax, which
        /// trims mHistory at once, and stores it in the settings, while '5' leaves the capacity
        /// unchanged. Either way the text box is rewritten with the current capacity, which undoes
        /// rejected input.
        /// </summary>
        private void SaveCapacity()
        {
            int iValue = WSD9Utility.lsCInt(txtCapacity.Text.Trim());
            if ((iValue >= 32) && (iValue <= 10000))
            {
                if (iValue != mHistory.CapacityMax)
                {
                    mHistory.CapacityMax = iValue;
                    WinSD9Globals.Settings.ComHistoryCapacity = iValue;
                }
            }

            // reset the value
            txtCapacity.Text = mHistory.CapacityMax.ToString();
        }

        /// <summary>
        /// Saves the grid of the current view, header row included, to the chosen file, opens the
        /// file through the shell and remembers its folder as the next initial directory. Returns
        /// false on cancel or error; any exception, including one from SaveExcel or Process.Start,
        /// is shown in a warning box.
        /// </summary>
        public bool ExportCommunicationHistory()
        {
            bool bResult = false;

            // Create the SaveFileDialog object
            SaveFileDialog ofd = new SaveFileDialog();
            try
            {
                // Configure the open file dialog box
                ofd.Filter = GetText(HKeyfilterGraphExportFiles);
                ofd.FilterIndex = 0;
                ofd.Title = GetText(HKeyexportSFDTitle);
                ofd.InitialDirectory = WinSD9Globals.Settings.AppFolderExport;
                // Counted before the dialog opens, so the suggested name, the export text followed
                // by the count and '.xls' such as a 3 for the third attempt, advances even when
                // the dialog is cancelled.
                this.UnitledCount++;
                ofd.FileName = string.Format("{0}{1:D}.xls", GetText(HKeyfileNameExport), UnitledCount);

                string path = string.Empty;
                // Show the dialog box.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Get the selected file name and display it
                    path = ofd.FileName;

                    if (this.ViewMode == ViewModeEnum.ComHistoryView)
                    {
                        this.fgComHistoryView.SaveExcel(path, FileFlags.IncludeFixedCells);
                    }
                    else
                    {
                        this.fgItemHistoryView.SaveExcel(path, FileFlags.IncludeFixedCells);
                    }
                    Process.Start(path);
                    WinSD9Globals.Settings.AppFolderExport = Path.GetDirectoryName(ofd.FileName);

                    bResult = true;
                }
                else
                {
                    bResult = false;
                }

            }

            catch (System.Exception exception)
            {
                // show the dialod box
                HtmlMessageBox dlg = new HtmlMessageBox(GetTextApp("butMsgBoxButtonNames"));
                dlg.VisualStyle = this.VisualStyle;
                dlg.Show(this, exception.Message, WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, string.Empty, false);
                bResult = false;
            }

            // Release the object
            ofd.Dispose();

            return bResult;
        }

        private void SwitchView(ViewModeEnum viewMode)
        {
            // FormLoading brackets the check state changes so that the view button Click handlers
            // return early while they happen.
            this.FormLoading = true;
            switch (viewMode)
            {
                case ViewModeEnum.ComHistoryView:
                    this.butComView.Checked = true;
                    this.butItemView.Checked = false;
                    this.fgComHistoryView.Visible = true;
                    this.fgItemHistoryView.Visible = false;
                    break;

                case ViewModeEnum.ItemHistoryView:
                    this.butComView.Checked = false;
                    this.butItemView.Checked = true;
                    this.fgComHistoryView.Visible = false;
                    this.fgItemHistoryView.Visible = true;
                    break;
            }
            this.FormLoading = false;
        }

        private void butNew_Click(object sender, EventArgs e)
        {
            NewHistory();
        }

        private void butProperty_Click(object sender, EventArgs e)
        {
            ShowDetails();
        }

        private void butDelete_Click(object sender, EventArgs e)
        {
            DeleteHistoryElement();
        }

        private void butRefresh_Click(object sender, EventArgs e)
        {
            ShowHistory();
        }

        private void txtCapacity_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the value at once; leaving the box commits it as well, through
            // txtCapacity_Leave.
            if (e.KeyCode == Keys.Return)
            {
                this.SaveCapacity();
            }
            else
            {
                // Only keys whose code is a digit character, Backspace and Delete get through.
                // Keypad digits report codes 0x60 to 0x69, which are not digit characters, so they
                // are suppressed as well.
                if (char.IsDigit((char)e.KeyValue) == false && e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete)
                {
                    e.SuppressKeyPress = true;
                }
            }
        }

        private void txtCapacity_Leave(object sender, EventArgs e)
        {
            SaveCapacity();
        }

        private void butExportHistory_Click(object sender, EventArgs e)
        {
            // export the history entries
            ExportCommunicationHistory();
        }

        private void butComView_Click(object sender, EventArgs e)
        {
            // ViewMode is set before SwitchView so that FormClosing saves the view actually shown.
            if (this.FormLoading) return;
            this.ViewMode = ViewModeEnum.ComHistoryView;
            SwitchView(this.ViewMode);
        }

        private void butItemView_Click(object sender, EventArgs e)
        {
            if (this.FormLoading) return;
            this.ViewMode = ViewModeEnum.ItemHistoryView;
            SwitchView(this.ViewMode);
        }

        /// <summary>
        /// A selection change in either grid refreshes the status bar from the grid of the current
        /// view.
        /// </summary>
        private void fgHistory_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            UpdateStatusInfo();
        }

        private void fgComHistoryView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HitTestInfo hitTestInfo = fgComHistoryView.HitTest(e.X, e.Y);
            // Only double clicks on data rows open the details dialog; the header row is ignored.
            if (hitTestInfo.Row > 0)
            {
                ShowDetails();
            }
        }

        private void fgComHistoryView_KeyDown(object sender, KeyEventArgs e)
        {
            HandleGirdKeyPress(this.fgComHistoryView, e);
        }

        /// <summary>
        /// Raised when the user asks to repeat a read or write from the item grid; the arguments
        /// carry the history entry whose item has had its saved state restored.
        /// </summary>
        public event OnReadItemEventHandler OnReadItem;
        public event OnWriteItemEventHandler OnWriteItem;

        private void fgItemHistoryView_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            UpdateStatusInfo();
        }

        private void fgItemHistoryView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HitTestInfo hitTestInfo = fgItemHistoryView.HitTest(e.X, e.Y);
            // A double click on a data row of the item grid repeats its read or write; display
            // reads, memory dumps and unknown entries do nothing.
            if (hitTestInfo.Row > 0)
            {
                Row row = fgItemHistoryView.Rows[hitTestInfo.Row];
                RaiseReadOrWriteItem(row);
            }
        }

        /// <summary>
        /// Restores the snapshot into the history entry's item, stores the arguments in
        /// ReReadOrWrittenItem for AddNewHistory to compare against, and then raises the event.
        /// Reads restore only unit and decimals, keeping the current value, and are skipped when no
        /// handler is attached; writes restore the value as well, so the saved value is written
        /// again.
        /// </summary>
        private void RaiseReadOrWriteItem(Row row)
        {
            if (row == null) return;
            if (row.UserData == null) return;

            // A direct cast: UserData in the item grid holds the TxmComHistoryData set by
            // UpdateItemHistory.
            TxmComHistoryData historyData = (TxmComHistoryData)row.UserData;
            TxmComHistoryData.TxmComCommandsEnum command = historyData.Command;
            switch (command)
            {
                case TxmComHistoryData.TxmComCommandsEnum.ReadItem:
                    {
                        if (OnReadItem != null)
                        {
                            // The arguments copy Unit and Decimals of variable 0 before
                            // RestoreOriginalData runs, so they hold the item's settings from
                            // before the restore.
                            TxmComHistoryEventArgs eventArgs = new TxmComHistoryEventArgs(historyData.Entry);
                            RestoreOriginalData(historyData, false);
                            ReReadOrWrittenItem = eventArgs;
                            OnReadItem(this, eventArgs);
                        }
                    }
                    break;

                case TxmComHistoryData.TxmComCommandsEnum.WriteItem:
                    {
                        TxmComHistoryEventArgs eventArgs = new TxmComHistoryEventArgs(historyData.Entry);
                        RestoreOriginalData(historyData);
                        ReReadOrWrittenItem = eventArgs;
                        OnWriteItem(this, eventArgs);
                    }
                    break;

                case TxmComHistoryData.TxmComCommandsEnum.Unknown:
                case TxmComHistoryData.TxmComCommandsEnum.ReadDisplay:
                case TxmComHistoryData.TxmComCommandsEnum.MemoryDump:
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the snapshot taken when the entry was wrapped back into the entry's own item;
        /// with restoreValue false the variable values are kept.
        /// </summary>
        private void RestoreOriginalData(TxmComHistoryData historyData, bool restoreValue = true)
        {
            if (historyData == null) return;
            historyData.Restore(historyData.Entry.Item, restoreValue);
        }

        private void fgItemHistoryView_KeyDown(object sender, KeyEventArgs e)
        {
            HandleGirdKeyPress(this.fgItemHistoryView, e);
        }

        private void TxmComHistory_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees keys before the grids do and passes each one to
            // the help manager.
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        public delegate void OnReadItemEventHandler(object sender, TxmComHistoryEventArgs e);
        public delegate void OnWriteItemEventHandler(object sender, TxmComHistoryEventArgs e);

        /// <summary>
        /// Arguments for OnReadItem and OnWriteItem; the constructor reads Variables[0], so the
        /// entry's item needs at least one variable.
        /// </summary>
        public class TxmComHistoryEventArgs : EventArgs
        {
            public WSD9ComHistoryEntry HistoryEntry { get; set; }
            public int Unit { get; set; }
            public int Decimals { get; set; }

            public TxmComHistoryEventArgs(WSD9ComHistoryEntry historyEntry)
            {
                this.HistoryEntry = historyEntry;
                this.Unit = historyEntry.Item.Variables[0].Unit;
                this.Decimals = historyEntry.Item.Variables[0].Decimals;
            }
        }

        /// <summary>
        /// One saved variable state; the parameterless constructor marks an empty state with null
        /// and with -1 for Unit and Decimals.
        /// </summary>
        public class TxmComHistoryValue
        {
            public object Value { get; set; }
            public int Unit { get; set; }
            public int Decimals { get; set; }

            public TxmComHistoryValue()
            {
                this.Value = null;
                this.Unit = -1;
                this.Decimals = -1;
            }
            public TxmComHistoryValue(object value, int unit, int decimals)
            {
                this.Value = value;
                this.Unit = unit;
                this.Decimals = decimals;
            }
        }

        /// <summary>
        /// Snapshot of an item's variables in variable order. Backup and Restore apply the same
        /// selection rule, so Restore must see the same qualifying variables in the same order as
        /// the Backup that filled the list.
        /// </summary>
        public class TxmComHistoryValues : List<TxmComHistoryValue>
        {
            public void Backup(WSD9Item item)
            {
                foreach (WSD9Variable variable in item.Variables)
                {
                    // A lone variable is always kept; when there are several, only those with
                    // VarID above 0 are kept. For example, VarIDs 0, 1 and 2 give two saved
                    // values, for 1 and 2.
                    bool useValue = false;
                    if (item.Variables.Count > 1)
                    {
                        if (variable.VarID > 0)
                        {
                            useValue = true;
                        }
                    }
                    else
                    {
                        useValue = true;
                    }
                    if (useValue)
                    {
                        TxmComHistoryValue value = new TxmComHistoryValue();
                        value.Value = variable.Value;
                        value.Unit = variable.Unit;
                        value.Decimals = variable.Decimals;
                        this.Add(value);
                        value = null;
                    }
                }
            }

            /// <summary>
            /// Walks the item's variables with the Backup rule and takes the saved values in
            /// sequence through valueIndex; if the item now has more qualifying variables than were
            /// saved, the list indexer throws ArgumentOutOfRangeException.
            /// </summary>
            public void Restore(WSD9Item item, bool restoreValue = true)
            {
                int valueIndex = 0;
                foreach (WSD9Variable variable in item.Variables)
                {
                    bool useValue = false;
                    if (item.Variables.Count > 1)
                    {
                        if (variable.VarID > 0)
                        {
                            useValue = true;
                        }
                    }
                    else
                    {
                        useValue = true;
                    }
                    if (useValue)
                    {
                        TxmComHistoryValue value = this[valueIndex];
                        // Unit and Decimals are restored even when restoreValue is false.
                        if (restoreValue)
                        {
                            if (variable.Value != value.Value)
                            {
                                variable.Value = value.Value;
                            }
                        }
                        if(variable.Unit != value.Unit)
                        {
                            variable.Unit = value.Unit;
                        }
                        if (variable.Decimals != value.Decimals)
                        {
                            variable.Decimals = value.Decimals;
                        }
                        value = null;
                        valueIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// One history entry together with its saved variable state, its rows in both grids and the
        /// command kind derived from its command letter.
        /// </summary>
        public class TxmComHistoryData
        {
            public enum TxmComCommandsEnum
            {
                Unknown      = 0,
                ReadItem     = 1,
                WriteItem    = 2,
                ReadDisplay  = 3,
                MemoryDump   = 4
            }

            public TxmComHistoryValues Values { get; set; }
            public WSD9ComHistoryEntry Entry { get; set; }
            public Row ComHistoryRow { get; set; }
            public Row ItemHistoryRow { get; set; }
            public TxmComCommandsEnum Command { get; set; }

            public TxmComHistoryData()
            {
                this.Entry = null;
                this.Values = new TxmComHistoryValues();
                this.ComHistoryRow = null;
                this.ItemHistoryRow = null;
                this.Command = TxmComCommandsEnum.Unknown;
            }
            /// <summary>
            /// Snapshots the item at construction, so Restore later returns the item to its state
            /// at that moment. Needs a non-null entry with an item; the parameterless constructor
            /// instead leaves Entry null and Command Unknown.
            /// </summary>
            public TxmComHistoryData(WSD9ComHistoryEntry historyEntry)
            {
                this.Entry = historyEntry;
                this.Values = new TxmComHistoryValues();
                this.Values.Backup(historyEntry.Item);
                this.ComHistoryRow = null;
                this.ItemHistoryRow = null;
                this.Command = GetCommand();
            }

            /// <summary>
            /// Like the single-argument constructor, but links row to the com grid when
            /// comHistoryViewRow is true and to the item grid otherwise.
            /// </summary>
            public TxmComHistoryData(WSD9ComHistoryEntry historyEntry, Row row, bool comHistoryViewRow)
            {
                this.Entry = historyEntry;
                this.Values = new TxmComHistoryValues();
                this.Values.Backup(historyEntry.Item);
                if (comHistoryViewRow)
                {
                    this.ComHistoryRow = row;
                    this.ItemHistoryRow = null;
                }
                else
                {
                    this.ComHistoryRow = null;
                    this.ItemHistoryRow = row;
                }
                this.Command = GetCommand();
            }

            public void Backup(WSD9Item item)
            {
                Values.Backup(item);
            }

            public void Restore(WSD9Item item, bool restoreValue = true)
            {
                Values.Restore(item, restoreValue);
            }

            /// <summary>
            /// Maps the command letter: 'A' to read item, 'W' to write item, 'D' to read display
            /// and 'M' to memory dump; any other letter or a null Entry gives Unknown.
            /// AddNewHistory tests the letter 'A' directly.
            /// </summary>
            public TxmComCommandsEnum GetCommand()
            {
                TxmComCommandsEnum command = TxmComCommandsEnum.Unknown;
                if (this.Entry == null) return command;
                switch (this.Entry.CmdLetter)
                {
                    case 'A':
                        command = TxmComCommandsEnum.ReadItem;
                        break;
                    case 'W':
                        command = TxmComCommandsEnum.WriteItem;
                        break;
                    case 'D':
                        command = TxmComCommandsEnum.ReadDisplay;
                        break;
                    case 'M':
                        command = TxmComCommandsEnum.MemoryDump;
                        break;
                    default:
                        command = TxmComCommandsEnum.Unknown;
                        break;
                }
                return command;
            }
        }

        /// <summary>
        /// History list kept newest first and trimmed to CapacityMax on every insert after the
        /// first; the first entry of an empty list is added without trimming. The default capacity
        /// is 32, the smallest value SaveCapacity accepts.
        /// </summary>
        public class TxmComHistoryDatabase : List<TxmComHistoryData>
        {
            private int mCapacity;
            private const int defaultCapacity = 32;
            public TxmComHistoryDatabase()
            {
                CapacityMax = defaultCapacity;
            }

            /// <summary>
            /// Inserts at index 0 so the newest entry comes first, trims the tail, raises OnChanged
            /// with the new entry and returns the new count. For example, with capacity 32 and 32
            /// entries the insert makes 33, and the last, oldest entry is removed.
            /// </summary>
            public int Update(TxmComHistoryData entry)
            {
                // Add the history element to the internal history
                if (this.Count == 0)
                {
                    this.Add(entry);
                }
                else
                {
                    this.Insert(0, entry);
                    RemoveOldEntries();
                }

                // Raise the change event
                if (OnChanged != null)
                {
                    ComHistoryEventArguments eventArgs = new ComHistoryEventArguments(entry);
                    OnChanged(this, eventArgs);
                }

                return this.Count;
            }

            /// <summary>
            /// Removes entries from the end, where the oldest are, until Count is no more than the
            /// capacity.
            /// </summary>
            public int RemoveOldEntries()
            {
                int count = 0;
                while (this.Count > mCapacity)
                {
                    this.RemoveAt(this.Count - 1);
                }

                return count;
            }

            /// <summary>
            /// Setting the capacity trims at once; lowering it from 40 to 32 on a full list removes
            /// the 8 oldest entries.
            /// </summary>
            public int CapacityMax
            {
                get { return mCapacity; }
                set
                {
                    mCapacity = value;
                    RemoveOldEntries();
                }
            }

            /// <summary>
            /// Raised by Update after the insert and the trimming, with the added entry.
            /// </summary>
            public event OnChangedEventHandler OnChanged;

            public delegate void OnChangedEventHandler(object sender, ComHistoryEventArguments e);

            public class ComHistoryEventArguments : EventArgs
            {
                public ComHistoryEventArguments(TxmComHistoryData data)
                {
                    this.Entry = data;
                }
                public TxmComHistoryData Entry { get; set; }
            }

        }
    }
}
