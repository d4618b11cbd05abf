/*
 * Shows the entries of the historian's XML document in a grouped, filterable grid and offers
 * toolbar actions on that data. The constructor attaches handlers for theme changes, newly added
 * historian items, grid grouping and filtering, and builds the DataTable that backs the grid. Load
 * restores the window position, applies theme and language texts, and calls ShowHistory, which
 * clears the table, turns each child node of the document into one or more rows through
 * AddNewEntry, binds and formats the grid, reapplies the stored grouping and reports the entry
 * count and any entries that failed. AddNewEntry can create a missing transmitter and add it to
 * the global transmitter collection, so loading history can change state outside this form. The
 * toolbar archives and replaces the historian file, saves it, toggles the group panel, refreshes,
 * and exports the grid to Excel; on closing, the grouping is written back to the historian and the
 * handlers are detached.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using TelsaVan;
using SolsaVio;

namespace WinSD9
{
    public partial class HistorianForm : ChildRibbonForm
    {
        #region ---------- PrivateFields ----------
        /// <summary>
        /// Each member name, through ToString(), is both the DataTable column name created in
        /// CreateHistoryDataTable and the key used to find the grid column in SetGridFormat,
        /// AddNewEntry and Load, so renaming a member renames the column everywhere at once.
        /// </summary>
        enum ColumnIdEnum
        {
            RecordName,
            ItemTitle,
            Date,
            Time,
            TransmitterName,
            Value,
            TxmSerial,
            SensorSerial,
            UserName,
            Company,
            Entry,
            Count
        }

        // [Section: Application]
        const string HSecApplication = "Application";
        /// <summary>
        /// Read from the Application section and passed to every HtmlMessageBox constructor in this
        /// form as its button names.
        /// </summary>
        const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        // [Section: HistorianForm]
        const string HSecForm = "HistorianForm";
        /// <summary>
        /// Keys from here down are read from the HistorianForm section through GetText(key).
        /// </summary>
        const string HKeyFormTitle = "FormTitle";

        /// <summary>
        /// Caption keys for the grid column headers, applied in SetGridFormat on every ShowHistory.
        /// </summary>
        const string HKeycolDate = "colDate";
        const string HKeyColTime = "colTime";
        const string HKeycolTransmitterName = "colTransmitterName";
        const string HKeycolRecordName = "colRecordName";
        const string HKeycolItemTitle = "colItemTitle";
        const string HKeycolValue = "colValue";
        const string HKeycolTxmSerial = "colTxmSerial";
        const string HKeycolSensorSerial = "colSensorSerial";
        const string HKeycolUserName = "colUserName";
        const string HKeycolCompany = "colCompany";
        const string HKeycolEntry = "colEntry";

        /// <summary>
        /// Tooltip keys for the toolbar buttons, applied by SetLanguage.
        /// </summary>
        const string HKeybutNewHistorianTTip = "butNewHistorianTTip";
        const string HKeybutShowGroupsTTip = "butShowGroupsTTip";
        const string HKeybutSaveTTip = "butSaveTTip";
        const string HKeybutRefreshTTip = "butRefreshTTip";
        const string HKeybutExportTTip = "butExportTTip";

        /// <summary>
        /// The confirmation and the two count messages are used as string.Format patterns, so their
        /// localized texts take the archive file name or the entry count as {0}.
        /// </summary>
        const string HKeymsgConfirmCreatingNewHistorian = "msgConfirmCreatingNewHistorian";
        const string HKeymsgHistorianSaved = "msgHistorianSaved";
        const string HKeymsgHistorianSaveError = "msgHistorianSaveError";
        const string HKeymsgParameterFound = "msgParameterFound";
        const string HKeymsgParametersFound = "msgParametersFound";

        /// <summary>
        /// The filter text is assigned straight to SaveFileDialog.Filter, so its localized value
        /// must use that control's filter syntax.
        /// </summary>
        const string HKeyexportSFDTitle = "exportSFDTitle";
        const string HKeyfilterHistorianExportFiles = "filterHistorianExportFiles";

        // [Section: HistorianForm] Error info.
        const string HKeymsgNotExistingTxmError = "msgNotExistingTxmError";
        #endregion
        #region ---------- Constructor and destructor ----------
        /// <summary>
        /// Priority constructor.
        /// </summary>
        public HistorianForm(WSD9Historian historian)
        {
            // Must run first: the lines below attach handlers to fgItems, which only exists after
            // the designer code has created it.
            InitializeComponent();

            // The global settings object holds this handler until FormClosed removes it, so a
            // closed form is not asked to change its theme.
            WinSD9Globals.Settings.OnThemeChanged += new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);

            this.Historian = historian;
            // The historian passed in must not be null, since it is dereferenced here; every new
            // item triggers a full ShowHistory rebuild.
            this.Historian.OnNewItemAdded += new WSD9Historian.OnNewItemAddedHandler(this.Historian_OnNewItemAdded);

            // Grouping changes resize the columns and filtering recounts the displayed entries;
            // both handlers are removed again in FormClosing.
            this.fgItems.OnGroupingChanged += new C1FlexGroup.C1FlexGroup.OnGroupingChangedEventHandler(fgItems_OnGroupingChanged);
            this.fgItems.OnFiltered += new C1FlexGroup.C1FlexGroup.OnFilteredEventHandler(fgItems_OnFiltered);

            this.UnitledCount = 0;
            // The table is created once and kept; ShowHistory only clears and refills its rows, so
            // the grid's bound columns stay the same.
            this.DataTable = CreateHistoryDataTable();
        }
        #endregion
        #region ---------- Form events ----------
        private void HistorianForm_Load(object sender, EventArgs e)
        {
            // Order matters: the position is restored, theme and texts applied, and only then is
            // the grid filled, because the sort and ControlButtons below need the bound columns
            // and rows that ShowHistory creates.
            WinSD9Globals.Settings.LoadWindowPosition(this);
            ChangeTheme();
            this.ShowHistory();
            // Sorting on the Date column descending puts the most recent days first; the column is
            // found by name, which only works once ShowHistory has bound the DataTable.
            this.fgItems.Grid.Cols[ColumnIdEnum.Date.ToString()].Sort = SortFlags.Descending;
            // The group panel always starts hidden; butShowGroups starts unchecked, so the button
            // and the panel agree until the user toggles it.
            this.fgItems.ShowGroups = false;
            ControlButtons(true);
        }
        private void HistorianForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saving the grouping string before closing lets the next form on this historian
            // reapply it in ShowHistory.
            this.Historian.ColumnGrouping = this.fgItems.Groups;
            // Removing with a new delegate instance works because delegates compare equal when
            // they share target and method.
            this.Historian.OnNewItemAdded -= new WSD9Historian.OnNewItemAddedHandler(this.Historian_OnNewItemAdded);
            this.fgItems.OnGroupingChanged -= new C1FlexGroup.C1FlexGroup.OnGroupingChangedEventHandler(fgItems_OnGroupingChanged);
            this.fgItems.OnFiltered -= new C1FlexGroup.C1FlexGroup.OnFilteredEventHandler(fgItems_OnFiltered);
        }
        private void HistorianForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Paired with LoadWindowPosition in Load, so the next form opens where this one was
            // closed.
            WinSD9Globals.Settings.OnThemeChanged -= new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);
            WinSD9Globals.Settings.SaveWindowPosition(this);
        }
        #endregion
        #region ---------- Localizer and LayOut ----------
        /// <summary>
        /// Called through ChangeTheme, so the title and tooltips are reloaded on every theme
        /// change, not only on Load.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetText(HKeyFormTitle);

            this.butShowGroups.ToolTipText = GetText(HKeybutShowGroupsTTip);
            this.butNewHistorian.ToolTipText = GetText(HKeybutNewHistorianTTip);
            this.butSave.ToolTipText = GetText(HKeybutSaveTTip);
            this.butRefresh.ToolTipText = GetText(HKeybutRefreshTTip);
            this.butExport.ToolTipText = GetText(HKeybutExportTTip);
        }
        /// <summary>
        /// Lets a caller read any section; the two overloads below fix the section to the form or
        /// the application.
        /// </summary>
        private string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }
        /// <summary>
        /// Reads from the HistorianForm section, used for almost all texts in this form.
        /// </summary>
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HistorianForm.HSecForm, key);
        }
        /// <summary>
        /// Reads from the Application section, used only for the message box button names.
        /// </summary>
        private string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText(HistorianForm.HSecApplication, key);
        }
        /// <summary>
        /// Theme first, then texts; both Load and the settings' theme event come through here.
        /// </summary>
        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);
            SetLanguage();
        }
        #endregion
        #region ---------- Data filling ----------
        /// <summary>
        /// Columns are added in the order Date, Time, TransmitterName, RecordName, then the rest,
        /// which differs from the enum order; the grid shows them in the table's order once bound.
        /// Entry is typed Object so it can hold the WSD9HistorianEntry each row came from.
        /// </summary>
        private DataTable CreateHistoryDataTable()
        {
            DataTable dataTable = new DataTable();

            // Add new dataColumns to the dataTable
            DataColumn dataColumn;
            dataColumn = new DataColumn();
            // Date and Time are both full DateTime values; AddNewEntry trims them and
            // SetGridFormat only changes how they are displayed.
            dataColumn.DataType = System.Type.GetType("System.DateTime");
            dataColumn.ColumnName = ColumnIdEnum.Date.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.DateTime");
            dataColumn.ColumnName = ColumnIdEnum.Time.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.TransmitterName.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.RecordName.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.ItemTitle.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.Value.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.TxmSerial.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.SensorSerial.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.UserName.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = ColumnIdEnum.Company.ToString();
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            // Holds a reference to the entry object rather than text; SetGridFormat hides this
            // column.
            dataColumn.DataType = System.Type.GetType("System.Object");
            dataColumn.ColumnName = ColumnIdEnum.Entry.ToString();
            dataTable.Columns.Add(dataColumn);

            return dataTable;
        }
        /// <summary>
        /// Must run after the grid is bound, since every column is looked up by the name the
        /// DataTable gave it; returns false only for a null grid. All columns are made read-only
        /// and every column but Entry is visible.
        /// </summary>
        private bool SetGridFormat(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }

            // Retrieve culture
            System.Globalization.CultureInfo cultureInfo = new CultureInfo(WinSD9Globals.Settings.UICultureName);

            C1.Win.C1FlexGrid.Column column;

            // Date
            column = grid.Cols[ColumnIdEnum.Date.ToString()];
            column.DataType = System.Type.GetType("System.DateTime");
            column.Caption = GetText(HKeycolDate);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;
            // The date format follows the configured UI culture rather than the thread culture, so
            // the displayed date order changes with that setting.
            column.Format = cultureInfo.DateTimeFormat.ShortDatePattern;

            // Time
            column = grid.Cols[ColumnIdEnum.Time.ToString()];
            column.DataType = System.Type.GetType("System.DateTime");
            column.Caption = GetText(HKeyColTime);
            column.TextAlign = TextAlignEnum.CenterCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;
            // A fixed 24-hour pattern independent of culture; seconds were already zeroed by
            // AddNewEntry.
            column.Format = "HH:mm";

            // TransmitterName
            column = grid.Cols[ColumnIdEnum.TransmitterName.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolTransmitterName);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // RecordName
            column = grid.Cols[ColumnIdEnum.RecordName.ToString()];
            column.DataType = System.Type.GetType("System.Int32");
            column.Caption = GetText(HKeycolRecordName);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // ItemTitle
            column = grid.Cols[ColumnIdEnum.ItemTitle.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolItemTitle);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // Value
            column = grid.Cols[ColumnIdEnum.Value.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolValue);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // TxmSerial
            column = grid.Cols[ColumnIdEnum.TxmSerial.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolTxmSerial);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // SensorSerial
            column = grid.Cols[ColumnIdEnum.SensorSerial.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolSensorSerial);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // UserName
            column = grid.Cols[ColumnIdEnum.UserName.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolUserName);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // Company
            column = grid.Cols[ColumnIdEnum.Company.ToString()];
            column.DataType = System.Type.GetType("System.String");
            column.Caption = GetText(HKeycolCompany);
            column.TextAlign = TextAlignEnum.LeftCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = true;

            // Entry
            column = grid.Cols[ColumnIdEnum.Entry.ToString()];
            // The entry object is kept per row but never shown, since its text form would mean
            // nothing to a user.
            column.DataType = System.Type.GetType("System.Object");
            column.Caption = GetText(HKeycolEntry);
            column.TextAlign = TextAlignEnum.CenterCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.AllowEditing = false;
            column.Visible = false;

            return true;
        }
        /// <summary>
        /// Rebuilds the whole grid from the historian's current document and returns how many
        /// entries were added. The table rows are cleared before the document is read, so when no
        /// document is returned the table is left empty and 0 is returned without touching grouping
        /// or labels.
        /// </summary>
        public int ShowHistory()
        {
            int validTxmCount = 0;
            int invalidTxmCount = 0;

            C1.Win.C1FlexGrid.C1FlexGrid grid = this.fgItems.Grid;

            // Clear previous error info if available.
            if (this.ErrorInfo != null)
            {
                this.ErrorInfo = null;
            }
            // A fresh buffer per rebuild: AddNewEntry appends failure texts to it and
            // ShowErrorReport shows them at the end of this run.
            this.ErrorInfo = new StringBuilder();

            // Clear the rows in the DataTable.
            this.DataTable.Rows.Clear();

            // Read history data.
            XmlDocument xmlDocument = this.Historian.GetCurrentHistorianDocument();
            if (xmlDocument == null)
            {
                return validTxmCount;
            }

            // Update grid.
            grid.BeginUpdate();

            // Grid repainting is suspended from BeginUpdate until EndUpdate below, so adding many
            // rows and regrouping paints once; each child of the root element is handed to
            // AddNewEntry as one history entry.
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                // A single entry can add several rows but is counted once here, so the return
                // value counts entries, not rows.
                if (AddNewEntry(node))
                {
                    validTxmCount++;
                }
                else
                {
                    invalidTxmCount++;
                }
            }

            // Add rows
            /// NOTE!!! This must be done before applying file format otherwise these 
            /// actions might not be in the same order in the data table.
            grid.DataSource = this.DataTable;

            // Set grid format
            SetGridFormat(grid);

            // Apply group setting
            fgItems.Groups = string.Empty;
            // Clearing first and then assigning the stored string reapplies the grouping from an
            // ungrouped state to the freshly bound rows.
            fgItems.Groups = this.Historian.ColumnGrouping;

            // Update grid
            grid.AutoSizeCols(0, grid.Cols.Count - 1, 0);
            // AutoSizeCols over every column with no extra space fits widths to content, then
            // ExtendLastCol stretches the last column to fill the remaining width.
            grid.ExtendLastCol = true;
            grid.EndUpdate();

            // Update the number of entries found info value.
            ShowHistorianEntryCount();

            // Show the transmitters that not recorded to the Historian.
            ShowErrorReport(invalidTxmCount);

            // Failed entries are not part of the result; their count only decides whether
            // ShowErrorReport shows anything.
            return validTxmCount;
        }
        /// <summary>
        /// Shows nothing and returns false when no entry failed or no text was collected; otherwise
        /// shows one HTML box with the localized header, two line breaks and the collected failure
        /// texts, and returns true.
        /// </summary>
        private bool ShowErrorReport(int itemsNotAdded)
        {
            if (itemsNotAdded == 0 || this.ErrorInfo == null || this.ErrorInfo.Length == 0)
            {
                return false;
            }

            HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
            {
                VisualStyle = this.VisualStyle
            };

            string msgText = string.Format(
                "{0}{1}{2}",
                GetText(HistorianForm.HKeymsgNotExistingTxmError),
                "<br /><br />",
                this.ErrorInfo.ToString());
            msgBox.Show(this, msgText,
                GetText(HistorianForm.HKeyFormTitle),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }
        /// <summary>
        /// Counts rows that carry a bound data record; rows without a DataSource, such as the fixed
        /// header rows, are skipped. Called after every rebuild and every filter change.
        /// </summary>
        private void ShowHistorianEntryCount()
        {
            int count = 0;
            foreach (Row row in this.fgItems.Grid.Rows)
            {
                if (row.DataSource == null)
                {
                    continue;
                }

                count++;
            }

            // Zero and one take the singular message, e.g. 1 gives the singular text with {0} = 1,
            // while 5 gives the plural text with {0} = 5.
            if (count <= 1)
            {
                this.lblHistoryInfo.Text = string.Format(
                    GetText(HistorianForm.HKeymsgParameterFound),
                    count);
            }
            else
            {
                this.lblHistoryInfo.Text = string.Format(
                    GetText(HistorianForm.HKeymsgParametersFound),
                    count);
            }
        }
        /// <summary>
        /// Turns one history node into grid rows and returns false when it cannot. The node is
        /// parsed against the global transmitters; if no transmitter matches, one of the recorded
        /// type is created, loaded, set up from the entry and added to the global collection, and
        /// the node is parsed again so the entry resolves to it. Failures append text to ErrorInfo
        /// and return false.
        /// </summary>
        private bool AddNewEntry(XmlNode node)
        {
            // Date and Time typed fields.
            System.DateTime date = System.DateTime.Now;
            System.DateTime time = date;
            DataRow row = null;

            // Another entries
            IWSD9Transmitter transmitter = null;
            WSD9Item item = null;

            // The entry resolves its Transmitter and Item against WinSD9Globals.Transmitters; a
            // null Transmitter means no match was found there.
            WSD9HistorianEntry entry = new WSD9HistorianEntry(node, WinSD9Globals.Transmitters);
            if (entry.Transmitter == null)
            {
                // Try to create WSD9Transmitter
                try
                {
                    // Create, load, add Transmitter
                    transmitter = WinSD9Globals.Transmitters.CreateInstance(entry.TransmitterTypeName);
                    transmitter.Load();
                    // With 3 transmitters already in the collection, the new one gets Index 3,
                    // read before it is added below.
                    transmitter.Index = WinSD9Globals.Transmitters.Count;
                    transmitter.ComServer = WinSD9Globals.Transmitters.ComServer;
                    transmitter.ComAddress = entry.CommunicationAddress;

                    if (!string.IsNullOrEmpty(entry.TransmitterName))
                    {
                        transmitter.Title = entry.TransmitterName;
                    }

                    // Adding to the global collection outlives this form, so later nodes for the
                    // same transmitter, in this rebuild or later ones, resolve without creating
                    // another.
                    WinSD9Globals.Transmitters.Add(transmitter);
                    // The node is parsed again because the first entry was built before this
                    // transmitter existed and still has no Transmitter or Item.
                    entry = null;
                    entry = new WSD9HistorianEntry(node, WinSD9Globals.Transmitters);
                }
                catch (Exception ex)
                {
                    entry = null;
                    // Each exception adds its message, a comma and an HTML line break, so several
                    // failures list one per line in the error report.
                    this.ErrorInfo.AppendFormat("{0},{1}", ex.Message, "<br />");
                }

                if (entry == null)
                {
                    return false;
                }
                else
                {
                    // Even after creating the transmitter the second parse may resolve no item;
                    // the entry's own error text explains why.
                    if (entry.Transmitter == null || entry.Item == null)
                    {
                        this.ErrorInfo.Append(entry.ErrorInfo.ToString());
                        return false;
                    }
                }
            }

            // Reached when the transmitter was found at once but the item was not, or after the
            // branch above succeeded.
            if (entry.Item == null)
            {
                this.ErrorInfo.Append(entry.ErrorInfo.ToString());
                return false;
            }

            // Retrieve Transmitter and Item pair for History entry.
            item = entry.Item;
            transmitter = entry.Transmitter;

            // With more than one variable, each variable with VarID above 0 gets its own row; e.g.
            // variables with IDs 0, 1 and 2 give two rows. All rows of one entry share the entry
            // object, record name, company, date and time, and differ in ItemTitle and Value.
            if (item.Variables.Count > 1)
            {
                // Record has more than one items.
                // -> Add a row for each Item Variable
                foreach (WSD9Variable variable in item.Variables)
                {
                    // Do not add the Progress
                    if (variable.VarID <= 0)
                    {
                        continue;
                    }

                    row = this.DataTable.NewRow();

                    // Create hidden entry data
                    row[ColumnIdEnum.Entry.ToString()] = entry;

                    // Create record data
                    row[ColumnIdEnum.RecordName.ToString()] = item.TitleForList;

                    // Create user data
                    row[ColumnIdEnum.Company.ToString()] = entry.Company;

                    // Date only
                    date = new System.DateTime(entry.CreatedAt.Year, entry.CreatedAt.Month, entry.CreatedAt.Day, 0, 0, 0);
                    // For a CreatedAt of 14:37:52, Date holds that day at 00:00:00 and Time holds
                    // the same day at 14:37:00; Time keeps the date so sorting on it still orders
                    // across days.
                    row[ColumnIdEnum.Date.ToString()] = date;

                    // Date and time without seconds
                    time = new System.DateTime(entry.CreatedAt.Year, entry.CreatedAt.Month, entry.CreatedAt.Day, entry.CreatedAt.Hour, entry.CreatedAt.Minute, 0);
                    row[ColumnIdEnum.SensorSerial.ToString()] = entry.SensorSerialNumber;
                    row[ColumnIdEnum.Time.ToString()] = time;

                    row[ColumnIdEnum.TransmitterName.ToString()] = entry.TransmitterName;
                    row[ColumnIdEnum.TxmSerial.ToString()] = entry.TransmitterSerialNumber;
                    row[ColumnIdEnum.UserName.ToString()] = entry.Technician;
                    row[ColumnIdEnum.ItemTitle.ToString()] = variable.Title;
                    // The transmitter formats the stored item value for this variable ID, with its
                    // unit.
                    row[ColumnIdEnum.Value.ToString()] = transmitter.GetItemValue(item, variable.VarID, WSD9Utility.ItemDisplayMode.ValueAndUnit);

                    this.DataTable.Rows.Add(row);
                    row = null;
                }
            }
            else
            {
                // Add only one row
                row = this.DataTable.NewRow();

                // Create hidden entry data
                row[ColumnIdEnum.Entry.ToString()] = entry;

                // Create record data
                row[ColumnIdEnum.RecordName.ToString()] = item.TitleForList;

                // Create user data
                row[ColumnIdEnum.Company.ToString()] = entry.Company;

                // Date only
                date = new System.DateTime(entry.CreatedAt.Year, entry.CreatedAt.Month, entry.CreatedAt.Day, 0, 0, 0);
                row[ColumnIdEnum.Date.ToString()] = date;

                // Date and time without seconds
                time = new System.DateTime(entry.CreatedAt.Year, entry.CreatedAt.Month, entry.CreatedAt.Day, entry.CreatedAt.Hour, entry.CreatedAt.Minute, 0);
                row[ColumnIdEnum.SensorSerial.ToString()] = entry.SensorSerialNumber;
                row[ColumnIdEnum.Time.ToString()] = time;

                row[ColumnIdEnum.TransmitterName.ToString()] = entry.TransmitterName;
                row[ColumnIdEnum.TxmSerial.ToString()] = entry.TransmitterSerialNumber;
                row[ColumnIdEnum.UserName.ToString()] = entry.Technician;
                row[ColumnIdEnum.ItemTitle.ToString()] = item.Title;
                // An item with one variable or none gets a single row titled with the item, and
                // its value is read with variable ID 0.
                row[ColumnIdEnum.Value.ToString()] = transmitter.GetItemValue(item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit);

                this.DataTable.Rows.Add(row);
            }

            row = null;

            return true;
        }
        #endregion
        #region ---------- PrivateMethods ----------
        /// <summary>
        /// Nollaa historian- tiedoston sisällön. Luo uuden historian data dokumentin.
        /// </summary>
        private bool CreateNewHistorian()
        {
            // When the document has entries, the user is asked to archive it under a name built
            // from its first and last entry times; only Yes saves that copy and continues, and No
            // or Cancel return false with nothing changed. An empty document skips the archive. On
            // success the historian file is deleted, a new historian replaces the old one globally
            // and here, and the grid is rebuilt.
            bool result = false;

            System.Xml.XmlDocument xmlDocument = this.Historian.GetCurrentHistorianDocument();
            if (xmlDocument == null)
            {
                return false;
            }

            if (xmlDocument.DocumentElement.ChildNodes.Count > 0)
            {
                // Confirm document renaming.
                string fileName = System.IO.Path.GetFileNameWithoutExtension("Historian.xml");
                // Name parts come from the literal file name rather than HistorianFileName, so the
                // archive is always named Historian_<first>_<last>.xml, placed in the directory of
                // HistorianFileName.
                string fileExtension = System.IO.Path.GetExtension("Historian.xml");
                string newFileName = string.Empty;
                StringBuilder sb = new StringBuilder(fileName);

                // Add first entry date and time.
                System.Xml.XmlNode firstNode = xmlDocument.DocumentElement.ChildNodes[0];
                // Each token has the shape yyyyMMdd-HHmmss taken from the entry's creation time,
                // prefixed with an underscore.
                sb.AppendFormat("_{0}", CreateDateTimeToken(firstNode));

                // Add last entry date and time.
                firstNode = xmlDocument.DocumentElement.ChildNodes[(xmlDocument.DocumentElement.ChildNodes.Count - 1)];
                // The same variable is reused for the last child node, giving the second token.
                sb.AppendFormat("_{0}", CreateDateTimeToken(firstNode));

                sb.AppendFormat("{0}", fileExtension);

                newFileName = Path.Combine(Path.GetDirectoryName(this.Historian.HistorianFileName), sb.ToString());

                // Confirm renaming.
                HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
                {
                    VisualStyle = this.VisualStyle
                };

                string msgText = string.Format(
                    GetText(HKeymsgConfirmCreatingNewHistorian),
                    sb.ToString());

                // The prompt shows only the archive file name, not its folder.
                if (msgBox.Show(this, msgText,
                    GetText(HKeyFormTitle), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        // The in-memory document is written to the archive path; the original file
                        // is removed only later, after this has succeeded.
                        xmlDocument.Save(newFileName);
                        result = true;
                    }
                    catch (System.Exception exc)
                    {
                        msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
                        {
                            VisualStyle = this.VisualStyle
                        };

                        msgBox.Show(this, exc.Message,
                            GetText(HKeyFormTitle),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A failed save leaves result false, so the historian file is not deleted
                        // below.
                        result = false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // History does not contain any entries.
                result = true;
            }

            // Create new file
            if (result)
            {
                try
                {
                    // File.Delete raises no error when the file does not exist, so a historian
                    // that was never saved does not block creating a new one.
                    File.Delete(this.Historian.HistorianFileName);

                    // The handler moves from the old historian to the new one so only the new one
                    // refreshes this form; assigning WinSD9Globals.Historian also hands the new
                    // historian to any other code that reads it from there.
                    this.Historian.OnNewItemAdded -= new WSD9Historian.OnNewItemAddedHandler(this.Historian_OnNewItemAdded);
                    WinSD9Globals.Historian = new WSD9Historian(WinSD9Globals.Settings, WinSD9Globals.Localizer);
                    this.Historian = WinSD9Globals.Historian;
                    this.Historian.OnNewItemAdded += new WSD9Historian.OnNewItemAddedHandler(this.Historian_OnNewItemAdded);

                    // Rebuilds the grid from the new historian's document, updating the count
                    // label.
                    ShowHistory();

                    result = true;
                }
                catch (System.Exception exc)
                {
                    HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
                    {
                        VisualStyle = this.VisualStyle
                    };

                    msgBox.Show(this, exc.Message,
                        GetText(HKeyFormTitle),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = false;
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the entry's creation time as digits in the shape yyyyMMdd-HHmmss, or an empty
        /// string for a null node; an empty token still leaves its underscore in the archive name.
        /// </summary>
        private string CreateDateTimeToken(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            WSD9HistorianEntry entry = new WSD9HistorianEntry(node, WinSD9Globals.Transmitters);
            if (entry == null)
            {
                return string.Empty;
            }

            // D4 and D2 pad with zeros, so tokens have a fixed length and sort as text in time
            // order.
            sb.AppendFormat("{0:D4}", entry.CreatedAt.Year);
            sb.AppendFormat("{0:D2}", entry.CreatedAt.Month);
            sb.AppendFormat("{0:D2}", entry.CreatedAt.Day);
            sb.AppendFormat("-{0:D2}", entry.CreatedAt.Hour);
            sb.AppendFormat("{0:D2}", entry.CreatedAt.Minute);
            sb.AppendFormat("{0:D2}", entry.CreatedAt.Second);

            return sb.ToString();
        }
        /// <summary>
        /// New, groups and save buttons follow enabled directly; refresh also needs data rows. The
        /// designer sets two fixed rows, so with Rows.Count 2 the grid has no entries and refresh
        /// stays disabled, while Rows.Count 3 enables it.
        /// </summary>
        private void ControlButtons(bool enabled = true)
        {
            bool enableChildControls = false;
            C1.Win.C1FlexGrid.C1FlexGrid grid = this.fgItems.Grid;

            enableChildControls = (grid.Rows.Count > grid.Rows.Fixed);

            if (!enabled)
            {
                enableChildControls = false;
            }

            this.butNewHistorian.Enabled = enabled;
            this.butShowGroups.Enabled = enabled;
            this.butSave.Enabled = enabled;
            this.butRefresh.Enabled = (enabled && enableChildControls);
        }
        /// <summary>
        /// Saves through the historian and reports the outcome in an information or warning box;
        /// returns the Save result.
        /// </summary>
        private bool SaveHistorian()
        {
            bool result = false;
            HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
            {
                VisualStyle = this.VisualStyle
            };

            if (this.Historian.Save())
            {
                msgBox.Show(this, GetText(HKeymsgHistorianSaved),
                    GetText(HKeyFormTitle),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                result = true;
            }
            else
            {
                msgBox.Show(this, GetText(HKeymsgHistorianSaveError),
                    GetText(HKeyFormTitle),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Asks for a target file, writes the grid there with its fixed header rows, opens it and
        /// remembers its folder for next time. The counter rises each time the dialog opens, even
        /// when cancelled, so suggestions run Historian1.xls, Historian2.xls and so on. Any
        /// exception, including one from opening the file, is shown in a warning box and gives
        /// false.
        /// </summary>
        public bool ExportHistorianToExcel()
        {
            bool bResult = false;

            SaveFileDialog sfdExport = new SaveFileDialog();
            try
            {
                sfdExport.Filter = GetText(HKeyfilterHistorianExportFiles);
                sfdExport.FilterIndex = 0;
                sfdExport.Title = GetText(HKeyexportSFDTitle);
                sfdExport.InitialDirectory = WinSD9Globals.Settings.AppFolderExport;
                this.UnitledCount += 1;
                sfdExport.FileName = string.Format("{0}{1:D}.xls",
                    Path.GetFileNameWithoutExtension("Historian.xml"),
                    this.UnitledCount);

                string filePath = string.Empty;
                if (sfdExport.ShowDialog() == DialogResult.OK)
                {
                    filePath = sfdExport.FileName;

                    // Export grid to Excel.
                    this.fgItems.Grid.SaveExcel(filePath, FileFlags.IncludeFixedCells);
                    // Opens the file with the program associated with its extension; if this
                    // throws, the file is already written but the export folder is not updated.
                    System.Diagnostics.Process.Start(filePath);

                    WinSD9Globals.Settings.AppFolderExport = Path.GetDirectoryName(filePath);

                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
                {
                    VisualStyle = this.VisualStyle
                };

                msgBox.Show(this, ex.Message,
                    WinSD9Globals.AssemblyTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                    string.Empty, false);

                bResult = false;
            }

            // Reached after both the normal path and the catch block, so the dialog is disposed
            // either way.
            sfdExport.Dispose();
            return bResult;
        }
        #endregion
        #region ---------- PublicMembers ----------
        /// <summary>
        /// Replaced by CreateNewHistorian when a new historian file is started.
        /// </summary>
        public WSD9Historian Historian { get; set; }

        /// <summary>
        /// Created once in the constructor and bound as the grid's data source by ShowHistory.
        /// </summary>
        public DataTable DataTable { get; set; }

        /// <summary>
        /// Starts at 0 and only rises, giving each export suggestion a new number for the life of
        /// the form.
        /// </summary>
        public int UnitledCount { get; set; }

        /// <summary>
        /// Recreated by each ShowHistory, filled by AddNewEntry and read by ShowErrorReport.
        /// </summary>
        public System.Text.StringBuilder ErrorInfo { get; set; }
        #endregion
        #region ---------- PrivateFieldEventHandlers ----------
        /// <summary>
        /// Keeps the status label in step with the grid after each filter change.
        /// </summary>
        private void fgItems_OnFiltered(object sender, EventArgs e)
        {
            ShowHistorianEntryCount();
        }

        /// <summary>
        /// Grouping changes the grid layout, so column widths are fitted again.
        /// </summary>
        private void fgItems_OnGroupingChanged(object sender, EventArgs e)
        {
            this.fgItems.Grid.AutoSizeCols();
        }

        /// <summary>
        /// Each new item rebuilds the whole grid rather than adding one row, so any entries that
        /// still fail are reported again each time.
        /// </summary>
        private void Historian_OnNewItemAdded(object sender, XmlNode e)
        {
            ShowHistory();
        }
        #endregion
        #region ---------- LocaleEvents ----------
        /// <summary>
        /// Reapplies the theme and reloads the texts, since a theme change may come with other
        /// settings.
        /// </summary>
        private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            ChangeTheme();
        }

        /// <summary>
        /// The result is not used; CreateNewHistorian shows its own prompts and errors.
        /// </summary>
        private void butNewHistorian_Click(object sender, EventArgs e)
        {
            CreateNewHistorian();
        }

        /// <summary>
        /// The result is not used; SaveHistorian shows the outcome itself.
        /// </summary>
        private void butSave_Click(object sender, EventArgs e)
        {
            SaveHistorian();
        }

        /// <summary>
        /// With CheckOnClick the button's Checked state is toggled before Click is raised, so this
        /// reads the new state.
        /// </summary>
        private void butGroups_Click(object sender, EventArgs e)
        {
            this.fgItems.ShowGroups = this.butShowGroups.Checked;
        }

        /// <summary>
        /// A full rebuild, as in Load, which also reshows any error report.
        /// </summary>
        private void butRefresh_Click(object sender, EventArgs e)
        {
            ShowHistory();
        }

        /// <summary>
        /// The result is not used; errors are shown inside ExportHistorianToExcel.
        /// </summary>
        private void butExport_Click(object sender, EventArgs e)
        {
            ExportHistorianToExcel();
        }
        #endregion
    }
}
