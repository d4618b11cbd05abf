/*
 * Shows a set of transmitter items in a tree grid, reads their values from the transmitters
 * asynchronously, and writes user edits back. The grid has transmitter rows at level 0, item rows
 * at level 1 and extra variable rows at level 2. ItemList is the shared model: the constructors,
 * AppendItems/AppendItem, the item editor dialog, Open and DeleteItem change it, then ShowItems
 * rebuilds the grid, ReadItems requests fresh values and ToolbarManager re-derives the button
 * states. Every read or write finishes in OnItemReadComplete, which finds its row through the
 * item's Tag and its list element through TagTxmBrowser, both set before the request. A timer
 * drives the Started/Paused/Manual refresh cycle and also delays closing while a refresh is
 * active.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using TelsaVan;

namespace WinSD9
{
    public partial class TxmBrowser : ChildRibbonForm
    {
        #region INTERNAL FONCTIONS
        /// <summary>
        /// Localizer section shared by the whole application; GetTextApp reads from it, here only
        /// for the button names of the unsaved-changes message box.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Section holding this form's own texts; the one-argument GetText always reads from it.
        /// </summary>
        private const string HSecForm = "TxmBrowser";
        private const string HKeybutNewTxmBrowser = "butNewTxmBrowser";
        private const string HKeyfromTitle = "fromTitle";
        private const string HKeybutOpen = "butOpen";
        private const string HKeybutSave = "butSave";
        private const string HKeybutAdd = "butAdd";
        private const string HKeybutDelete = "butDelete";
        private const string HKeybutStart = "butStart";
        private const string HKeybutPause = "butPause";
        private const string HKeybutStop = "butStop";
        private const string HKeylblRefreshTime = "lblRefreshTime";
        private const string HKeylblRefreshTimeUnit = "lblRefreshTimeUnit";
        private const string HKeybutRefresh = "butRefresh";
        private const string HKeyfgItemsCol_0 = "fgItemsCol_0";
        private const string HKeyfgItemsCol_1 = "fgItemsCol_1";
        private const string HKeyfgItemsCol_2 = "fgItemsCol_2";
        private const string HkeyErrNotDefinedItem = "errNotDefinedItem";

        /// <summary>
        /// Section that supplies the two decimal-button tooltips, read through the two-argument
        /// GetText.
        /// </summary>
        private const string HSecWinSD9TxmExplorer = "WinSD9TxmExplorer";
        private const string HKeyttipIncDecimals = "ttipIncDecimals";
        private const string HKeyttipDecDecimals = "ttipDecDecimals";

        /// <summary>
        /// Dialog titles and the file filter list are looked up in this form's section, so the
        /// accepted extensions come from the localized text.
        /// </summary>
        private const string HKEYOpenDialogTitle = "OpenDialogTitle";
        private const string HKEYSaveDialogTitle = "SaveDialogTitle";
        private const string HKEYFileFilters = "TxmBrowserFileFilters";

        /// <summary>
        /// Format string that GetNewFileName fills with the running index and the "ilsx" extension.
        /// </summary>
        private const string HKeyDefaultFileName = "DefaultFileName";
        /// <summary>
        /// Question shown by CanCreateNew when ItemList has unsaved changes.
        /// </summary>
        private const string HKeytxtChangedSaveIt = "txtChangedSaveIt";

        /// <summary>
        /// Shown in the status bar when no item can be resolved, and in the Value column when a
        /// completed exchange leaves the item Dirty.
        /// </summary>
        private const string errUnknownItem = "?";
        private const string errUnknownTransmitter = "?";
        /// <summary>
        /// Appended to the transmitter title in the status bar, with {0} filled by ComAddress, {1}
        /// by ComPort and {2} by BaudRate.
        /// </summary>
        private const string txtTxmComInfoFormat = " (CA={0}, {1}:{2:D})";

        /// <summary>
        /// Item text in the status bar when a transmitter row is selected, which has no item of its
        /// own.
        /// </summary>
        private const string errItemNone = "-";

        const string HKeyHelpFile = @"C:\Work\SYRINEX\WinSD\WinSD9\PC\VS2010\WinSD9\WinSD9\WinSD9.chm";
        const string HKeyHelpTopic = @"TransmitterExplorer\TransmitterBrowser.htm";

        /// <summary>
        /// Grid column indices. Count is not a column: InitGrid uses it as the number of columns,
        /// so adding a column means inserting it before Count.
        /// </summary>
        enum ColIDEnum
        {
            Name = 0,
            Value = 1,
            Unit = 2,
            Count = 3,
        }

        /// <summary>
        /// Direction for ManageDecimals; its switch treats any value other than Increase as a
        /// decrease.
        /// </summary>
        private enum DecimalsEnum
        {
            Increase,
            Decrease,
        }

        private Dictionary<IWSD9Transmitter, C1.Win.C1FlexGrid.Row> TransmitterList
        {
            get;
            set;
        }
        /// <summary>
        /// The model that the grid mirrors. Each element pairs a transmitter with one of its items,
        /// and Changed marks unsaved edits, which enables Save and triggers the prompt in
        /// CanCreateNew.
        /// </summary>
        private WSD9ItemList ItemList
        {
            get;
            set;
        }
        #endregion INTERNAL FONCTIONS

        #region LINKS FUNCTION TO PROPERTIES
        /// <summary>
        /// Refresh cycle state read by the timer tick, FormClosing and ToolbarManager; every switch
        /// here treats Stopped the same way as Manual.
        /// </summary>
        public RefreshStateEnum State
        {
            get;
            set;
        }

        public enum RefreshStateEnum
        {
            Manual = 0,
            Started = 1,
            Paused = 2,
            Stopped = 3,
        }

        /// <summary>
        /// Counter for default session names. It starts at 1 and GetNewFileName increments it after
        /// each use, so the first new session gets index 1 and the next one index 2.
        /// </summary>
        public int DefaultFileIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Full path of the current session; used for the form title, proposed in the save dialog
        /// and stored in settings on close.
        /// </summary>
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Copy of an item taken in SetEditMode just before its editor opens; OnItemReadComplete
        /// puts it back if the following exchange ends in a receive timeout.
        /// </summary>
        public WSD9Item BackupItem            
        {
            get;
            set;
        }

        /// <summary>
        /// Upper bound for a variable's Decimals. It is set to 8 at init, so Increase stops at 8
        /// and Decrease stops at 0.
        /// </summary>
        public int MaxDecimals
        {
            get;
            set;
        }
        /// <summary>
        /// Refresh period in milliseconds while the text box shows whole seconds, e.g. 5000 is
        /// shown as "5". It stays 0 until TxmBrowser_Shown loads it from settings, so the text box
        /// shows "0" until then.
        /// </summary>
        public int WaitTime
        {
            get;
            set;
        }

        /// <summary>
        /// Set by FormClosing while a refresh is running; the next timer tick sees it, winds down
        /// the transmitters and calls Close again.
        /// </summary>
        private bool CloseMe
        {
            get;
            set;
        }

        /// <summary>
        /// True only for the parameterless constructor; TxmBrowser_Shown then opens the last
        /// session file instead of only taking over its name.
        /// </summary>
        private bool LoadLastBrowser
        {
            get;
            set;
        }

        #endregion LINKS FUNCTION TO PROPERTIES

        #region EVENT
        /// <summary>
        /// Re-applies the theme and every localized text when the global theme changes. The handler
        /// is attached in IntializeVariables and detached in FormClosed.
        /// </summary>
        void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            ChangeTheme();
        }
        #endregion EVENT

        #region HANDLERS
        /// <summary>
        /// Browser that restores the last session. ShowItems on the new empty list leaves only the
        /// header row, and TxmBrowser_Shown later opens the file stored in settings.
        /// </summary>
        public TxmBrowser()
        {
            InitializeComponent();

            IntializeVariables();


            LoadLastBrowser = true;
            ItemList = new WSD9ItemList(this);

            ShowItems(ItemList);
        }

        /// <summary>
        /// Shows a list supplied by the caller. The reference is kept, so this form's edits and its
        /// Changed flag act on the caller's list object.
        /// </summary>
        public TxmBrowser(WSD9ItemList itemList)
        {
            InitializeComponent();
            IntializeVariables();

            LoadLastBrowser = false;
            ItemList = itemList;

            ShowItems(ItemList);
        }

        /// <summary>
        /// items is a comma-separated list of item IDs. For example "3,,7,x" splits into "3", "7"
        /// and "x" because empty entries are dropped; "x" fails TryParse, and IDs the transmitter
        /// does not know are skipped. Unlike AppendItems there is no duplicate check, so "3,3" adds
        /// item 3 twice.
        /// </summary>
        public TxmBrowser(IWSD9Transmitter transmitter, string items)
        {
            InitializeComponent();
            IntializeVariables();

            LoadLastBrowser = false;
            ItemList = new WSD9ItemList(this);

            if (transmitter != null)
            {
                if (!(string.IsNullOrEmpty(items)))
                {
                    string[] itemIDList = items.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string itemIDStr in itemIDList)
                    {
                        int itemID = 0;
                        if (int.TryParse(itemIDStr, out itemID))
                        {
                            WSD9Item item = transmitter.Items.GetItem(itemID);
                            if (item != null)
                            {
                                WSD9ItemListElement wile = new WSD9ItemListElement(ItemList);
                                wile.Item = item;
                                wile.Transmitter = transmitter;
                                ItemList.AddItem(wile);
                            }
                        }
                    }
                }
            }

            ShowItems(ItemList);
        }

        /// <summary>
        /// Browser for a single item; a null transmitter or a null item leaves the list empty.
        /// </summary>
        public TxmBrowser(IWSD9Transmitter transmitter, WSD9Item item)
        {
            InitializeComponent();
            IntializeVariables();

            LoadLastBrowser = false;
            ItemList = new WSD9ItemList(this);

            if ((transmitter != null) && (item != null))
            {
                WSD9ItemListElement wile = new WSD9ItemListElement(ItemList);
                wile.Item = item;
                wile.Transmitter = transmitter;
                ItemList.AddItem(wile);
            }

            ShowItems(ItemList);
        }

        /// <summary>
        /// Setup shared by all four constructors. It must run after InitializeComponent because it
        /// touches the controls, and before ShowItems because InitGrid creates the columns that
        /// ShowItems fills.
        /// </summary>
        private void IntializeVariables()
        {
            txtRefreshTime.TextBox.MinimumSize = new System.Drawing.Size(30, 0);   // the designer width, which Mono leaves at 1 px
            // The global settings object holds this handler, which keeps the form reachable until
            // FormClosed detaches it; without that, theme changes would still call into a closed
            // form.
            WinSD9Globals.Settings.OnThemeChanged += new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);

             // Init variables
            TransmitterList = new Dictionary<IWSD9Transmitter, C1.Win.C1FlexGrid.Row>();
            State = RefreshStateEnum.Manual;
            CloseMe = false;
            // GetNewFileName, called below, uses this index for the first default name and leaves
            // the counter at 2.
            DefaultFileIndex = 1;
            MaxDecimals = 8;

            // Init grid 
            InitGrid(fgItems);

            // Init session filename
            GetNewFileName();

            // Change language
            ChangeTheme();
        }

        /// <summary>
        /// Window position is restored on Load, before the form is first shown; FormClosed stores
        /// it again.
        /// </summary>
        private void TxmBrowser_Load(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.LoadWindowPosition(this);
        }

        /// <summary>
        /// While the refresh is Started or Paused, the close is cancelled and the timer is re-armed
        /// with 100 ms. tmrUpdate_Tick then sees CloseMe, resets the com servers, sets State to
        /// Manual and calls Close again, which goes through the Manual branch. In Manual or Stopped
        /// the close goes on only if CanCreateNew agrees: no unsaved changes, the user answers No,
        /// or Save As succeeds.
        /// </summary>
        private void TxmBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            switch (State)
            {
                case RefreshStateEnum.Started:
                case RefreshStateEnum.Paused:
                    CloseMe = true;
                    e.Cancel = true;
                    // The timer is stopped before Interval changes and started again afterwards.
                    // In Paused it was already stopped, so without Start no tick would come and
                    // the close would never finish.
                    tmrUpdate.Stop();
                    tmrUpdate.Interval = 100;
                    tmrUpdate.Start();
                    break;
                case RefreshStateEnum.Manual:
                case RefreshStateEnum.Stopped:
                default:
                    e.Cancel = !CanCreateNew();
                    break;
            }
        }

        /// <summary>
        /// Stores the window position, the session file name and the refresh period, which the next
        /// parameterless browser reads back in TxmBrowser_Shown.
        /// </summary>
        private void TxmBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            WinSD9Globals.Settings.OnThemeChanged -= new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);
            WinSD9Globals.Settings.SaveWindowPosition(this);

            WinSD9Globals.Settings.TxmBrowserFileName = FileName;
            WinSD9Globals.Settings.TxmBrowserWaitTime = WaitTime;
        }

        /// <summary>
        /// Runs after the constructor has filled the grid. It loads the refresh period (in
        /// milliseconds) from settings and shows it in whole seconds.
        /// </summary>
        private void TxmBrowser_Shown(object sender, EventArgs e)
        {
            WaitTime = WinSD9Globals.Settings.TxmBrowserWaitTime;
            txtRefreshTime.Text = string.Format("{0:F0}", (WaitTime / 1000.0));

            string fileName = WinSD9Globals.Settings.TxmBrowserFileName;
            if (!string.IsNullOrEmpty(fileName))
            {
                // With LoadLastBrowser the stored file is opened, which replaces ItemList.
                // Otherwise only its name is taken over as FileName, and the list given to the
                // constructor is kept and read.
                if (LoadLastBrowser)
                {
                    Open(fileName);
                }
                else
                {
                    FileName = fileName;
                    ReadItems();
                }
            }
            else
            {
                ReadItems();
            }
            // Called last so the button states match whichever list the steps above ended up with.
            ToolbarManager();
        }

        /// <summary>
        /// Keys pressed anywhere on the form reach the help manager, since the designer sets
        /// KeyPreview so the form sees keys before the grid does.
        /// </summary>
        private void TxmBrowser_KeyDown(object sender, KeyEventArgs e)
        {
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }
        #endregion

        #region INITIALIZATION
        /// <summary>
        /// Applies every localized string (title, tooltips, labels, column captions) and re-formats
        /// the refresh box from WaitTime. Runs at init and after each theme change through
        /// ChangeTheme.
        /// </summary>
        private void SetLanguage()
		{
            CreateFormTitle();
            butAdd.ToolTipText = GetText(HKeybutAdd);
            butDelete.ToolTipText = GetText(HKeybutDelete);
            butDecreaseDecimals.ToolTipText = GetText(HSecWinSD9TxmExplorer, HKeyttipDecDecimals);
            butIncreaseDecimals.ToolTipText = GetText(HSecWinSD9TxmExplorer, HKeyttipIncDecimals);
            butNewTxmBrowser.ToolTipText = GetText(HKeybutNewTxmBrowser);
            butOpen.ToolTipText = GetText(HKeybutOpen);
            butPause.ToolTipText = GetText(HKeybutPause);
            butRefresh.ToolTipText = GetText(HKeybutRefresh);
            butSave.ToolTipText = GetText(HKeybutSave);
            butStart.ToolTipText = GetText(HKeybutStart);
            butStop.ToolTipText= GetText(HKeybutStop);
            lblRefreshTime.Text = GetText(HKeylblRefreshTime);
            lblRefreshTimeUnit.Text = GetText(HKeylblRefreshTimeUnit);
            fgItems.Cols[(int)ColIDEnum.Name].Caption = GetText(HKeyfgItemsCol_0);
            fgItems.Cols[(int)ColIDEnum.Value].Caption = GetText(HKeyfgItemsCol_1);
            fgItems.Cols[(int)ColIDEnum.Unit].Caption = GetText(HKeyfgItemsCol_2);
            txtRefreshTime.Text = string.Format("{0:F0}", (WaitTime / 1000.0));
        }

        /// <summary>
        /// Lookup in an explicit localizer section, used for texts that do not belong to this
        /// form's own section.
        /// </summary>
        private string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }

        /// <summary>
        /// Lookup in this form's own section.
        /// </summary>
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// Lookup in the application-wide section.
        /// </summary>
        private string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// The theme is applied before the texts, and both steps run again on each global theme
        /// change.
        /// </summary>
        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);
            SetLanguage();
        }
        #endregion INITIALIZATION

        #region ITEM MANAGEMENT
        /// <summary>
        /// Rebuilds the whole grid from itemList. All data rows are dropped, then each element is
        /// placed under its transmitter row: rows for a new transmitter are appended, and rows for
        /// a transmitter already shown are inserted after its last subtree. Returns Rows.Count - 1,
        /// which with the single header row equals the number of data rows.
        /// </summary>
        public int ShowItems(WSD9ItemList itemList)
        {
            // Truncating to the fixed rows removes every data row, so each call starts from an
            // empty tree rather than merging.
            fgItems.Rows.Count = fgItems.Rows.Fixed;
            this.fgItems.BeginUpdate();

            fgItems.Styles.Normal.ImageSpacing = 2;
            fgItems.Styles.Normal.Margins.Top = 0;
            fgItems.Styles.Normal.Margins.Bottom = 0;

            // rowID carries the insertion point from one element to the next; -1 means "append at
            // the end", and InsertRow moves it forward after each insert.
            bool found = false;
            int rowID = -1;
            // rowTxm is reused for every row inserted, so after the loop it is the last row added;
            // rowItem keeps the first item row for the final selection.
            C1.Win.C1FlexGrid.Row rowTxm = null;
            C1.Win.C1FlexGrid.Row rowItem = null;

            foreach (WSD9ItemListElement e in itemList)
            {
                found = false;

                foreach (C1.Win.C1FlexGrid.Row row in this.fgItems.Rows)
                {
                    if (row.UserData != null)
                    {
                        // Transmitter rows are recognised by any UserData type that implements an
                        // interface named IWSD9Transmitter; item and variable rows hold WSD9Item
                        // and WSD9Variable objects.
                        if (row.UserData.GetType().GetInterface("IWSD9Transmitter") != null)
                        {
                            if (e.Transmitter == (IWSD9Transmitter)row.UserData)
                            {
                                found = true;
                                C1.Win.C1FlexGrid.Node aNode = row.Node.GetNode(C1.Win.C1FlexGrid.NodeTypeEnum.LastChild);
                                // A transmitter row without children leaves rowID as it was and
                                // ends the search.
                                if (aNode == null)
                                {
                                    break;
                                }
                                // New rows must go after the last child's own variable rows.
                                // Example: transmitter at row 1, items at rows 2 and 3, and row 3
                                // has two variable rows (4 and 5); LastChild is row 3 with
                                // Children 2, so rowID = 3 + 2 + 1 = 6. Without variables the
                                // result would be 3 + 1 = 4.
                                if (aNode.Children > 0)
                                {
                                    rowID = aNode.Row.Index + aNode.Children + 1;
                                }
                                else
                                {
                                    rowID = aNode.Row.Index + 1;
                                }
                                break;
                            }
                        }
                    }
                }

                // First time this transmitter appears: it gets a level-0 node row carrying the
                // transmitter as UserData, with its title and icon.
                if (!found)
                {
                        rowTxm = InsertRow(fgItems, ref rowID);
                        rowTxm.IsNode = true;
                        rowTxm.Node.Level = 0;
                        rowTxm.UserData = e.Transmitter;
                        fgItems[rowTxm.Index, (int)ColIDEnum.Name] = e.Transmitter.TitleForList;
                        fgItems.SetCellImage(rowTxm.Index, (int)ColIDEnum.Name, e.Transmitter.SmallImage);
                }

                // Each element gets one level-1 row for its item, directly below the transmitter
                // row or its earlier items.
                rowTxm = InsertRow(fgItems, ref rowID);
                if (rowItem == null)
                {
                    rowItem = rowTxm;
                }
                rowTxm.IsNode = true;
                rowTxm.Node.Level = 1;
                C1.Win.C1FlexGrid.Node itemNode = rowTxm.Node;
                
                // The Tag will be used for return to update the item only
                e.Item.TagTxmBrowser = e;
                
                // UserData holds the item itself. ReadItems, ToolbarManager, the editing methods
                // and OnItemReadComplete all decide what a row is from the runtime type of
                // UserData.
                rowTxm.UserData = e.Item;
                fgItems[rowTxm.Index, (int)ColIDEnum.Name] = e.Item.TitleForList;

                // The Dirty flag chooses the error icon over the normal one; the Value cell stays
                // empty until a read completes.
                if (e.Item.Dirty)
                {
                    fgItems.SetCellImage(rowTxm.Index, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                }
                else
                {
                    fgItems.SetCellImage(rowTxm.Index, (int)ColIDEnum.Name, Properties.Resources.PropertiesHS);
                }

                fgItems[rowTxm.Index, (int)ColIDEnum.Value] = string.Empty;
                // The unit column of the item row comes from the first variable, so every item
                // shown must have at least one variable.
                fgItems[rowTxm.Index, (int)ColIDEnum.Unit] = e.Transmitter.GetUnit(e.Item, e.Item.Variables[0]).Title;

                // Multi-variable items get one level-2 row for each variable with VarID 1 or
                // higher, while variable 0 stays on the item row. OnItemReadComplete later writes
                // variable i into row index + i, which relies on these rows directly following the
                // item row in variable order.
                if (e.Item.Variables.Count > 1)
                {
                    rowTxm.IsNode = true;
                    foreach (WSD9Variable v in e.Item.Variables)
                    {
                        if (v.VarID >= 1)
                        {
                            rowTxm = InsertRow(fgItems, ref rowID);
                            rowTxm.IsNode = true;
                            rowTxm.Node.Level = 2;
                            rowTxm.UserData = v;
                            fgItems[rowTxm.Index, (int)ColIDEnum.Name] = v.Title;
                            if (e.Item.Dirty)
                            {
                                fgItems.SetCellImage(rowTxm.Index, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                            }
                            else
                            {
                                fgItems.SetCellImage(rowTxm.Index, (int)ColIDEnum.Name, Properties.Resources.PropertiesHS);
                            }
                            fgItems[rowTxm.Index, (int)ColIDEnum.Value] = string.Empty;
                            fgItems[rowTxm.Index, (int)ColIDEnum.Unit] = e.Transmitter.GetUnit(e.Item, v).Title;
                        }
                    }
                    // The item node is collapsed, so only the item row shows until the user
                    // expands it.
                    if (itemNode != null)
                    {
                        itemNode.Collapsed = true;
                    }
                }
                else
                {
                    fgItems.SetCellImage(rowTxm.Index, (int)ColIDEnum.Name, Properties.Resources.PropertiesHS);
                }
            }
            // Only the name column is fitted here; OnItemReadComplete fits all columns once values
            // arrive.
            fgItems.AutoSizeCol((int)ColIDEnum.Name);

            // The last inserted row is scrolled into view first, inside the update block; the
            // selection then moves to the first item row below.
            if (rowTxm != null)
            {
                fgItems.Row = rowTxm.Index;
                rowTxm.Node.EnsureVisible();
            }
            this.fgItems.EndUpdate();
            fgItems.Focus();

            // Selecting the first item row also fills the status bar, so it describes the
            // selection right after a rebuild.
            if (rowItem != null)
            {
                fgItems.Row = rowItem.Index;
                UpdateStatusInfo(rowItem);
            }
            return fgItems.Rows.Count - 1;
        }

        /// <summary>
        /// Index -1 appends and stays -1. An index at or past the header row inserts there and
        /// moves one step on, so consecutive inserts keep their order, e.g. 4 inserts at 4 and
        /// leaves 5. An index between 0 and the last fixed row returns null.
        /// </summary>
        private C1.Win.C1FlexGrid.Row InsertRow(C1.Win.C1FlexGrid.C1FlexGrid grid, ref int index)
        {
            C1.Win.C1FlexGrid.Row row = null;
            if (index == -1)
            {
                row = grid.Rows.Add();
            }
            else if (index >= grid.Rows.Fixed)
            {
                row = grid.Rows.Insert(index);
                index += 1;
            }
            return row;
        }

        /// <summary>
        /// Like the string constructor, but it adds an item only if GetElement finds no element
        /// with that ItemID and transmitter, and then rebuilds, reads and refreshes the toolbar. It
        /// returns the resulting list size, not the number added: with 2 elements and items "5,5",
        /// item 5 is added once and 3 is returned.
        /// </summary>
        public int AppendItems(IWSD9Transmitter transmitter, string items)
        {
            if (ItemList == null)
            {
                ItemList = new WSD9ItemList(this);
            }
            if (transmitter != null)
            {
                if (!(string.IsNullOrEmpty(items)))
                {
                    string[] itemIDList = items.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // The same variable is reused for every ID, since TryParse overwrites it on
                    // each call.
                    int itemID = 0;

                    foreach (string itemIDStr in itemIDList)
                    {
                        if (int.TryParse(itemIDStr, out itemID))
                        {
                            WSD9Item item = transmitter.Items.GetItem(itemID);
                            if (item != null)
                            {
                                if (ItemList.GetElement(item.ItemID, transmitter) == null)
                                {
                                    WSD9ItemListElement wile = new WSD9ItemListElement(ItemList);
                                    wile.Item = item;
                                    wile.Transmitter = transmitter;
                                    ItemList.AddItem(wile);
                                }
                            }
                        }
                    }
                }
            }

            ShowItems(ItemList);
            ReadItems();
            ToolbarManager();
            return ItemList.Count;
        }

        /// <summary>
        /// Single-item form of AppendItems with the same duplicate check and the same rebuild, read
        /// and toolbar refresh; it returns the list size.
        /// </summary>
        public int AppendItem(IWSD9Transmitter transmitter, WSD9Item item)
        {
            if (ItemList == null)
            {
                ItemList = new WSD9ItemList(this);
            }
            if (transmitter != null)
            {
                if (item != null)
                {
                    if (ItemList.GetElement(item.ItemID, transmitter) == null)
                    {
                        WSD9ItemListElement wile = new WSD9ItemListElement(ItemList);
                        wile.Item = item;
                        wile.Transmitter = transmitter;
                        ItemList.AddItem(wile);
                    }
                }
            }

            ShowItems(ItemList);
            ReadItems();
            ToolbarManager();
            return ItemList.Count;
        }

        /// <summary>
        /// Fills the two status-bar labels. Item label: with no item it shows "-" if a transmitter
        /// is known (a transmitter row) and "?" otherwise; an item shows its title plus its Help
        /// text when not empty; a variable shows the item title with the variable's Help.
        /// Transmitter label: title followed by the communication format above, or "?" with no icon
        /// when the transmitter is unknown.
        /// </summary>
        private bool UpdateStatusInfo(IWSD9Transmitter txm, WSD9Item item, WSD9Variable variable)
        {
            bool ret = true;
            
            if (item == null)
            {
                if (txm != null)
                {
                    rlblItem.Text = errItemNone;
                }
                else
                {
                    rlblItem.Text = errUnknownItem;
                }
                ret = false;
            }
            else
            {
                if (variable == null)
                {
                    if (string.IsNullOrEmpty(item.Help))
                    {
                        rlblItem.Text = item.TitleForList;
                    }
                    else
                    {
                        rlblItem.Text = string.Format("{0} - {1}", item.TitleForList, item.Help);
                    }
                }
                else
                {
                    rlblItem.Text = string.Format("{0} - {1}", item.TitleForList, variable.Help);
                }
            }

            if (txm == null)
            {
                rlblTransmitter.SmallImage = null;
                rlblTransmitter.Text = errUnknownTransmitter;
                ret = false;
            }
            else
            {
                string txt = txm.TitleForList;
                txt += string.Format(txtTxmComInfoFormat, txm.ComAddress, txm.ComPort, txm.BaudRate);
                rlblTransmitter.SmallImage = txm.SmallImage;
                rlblTransmitter.Text = txt;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Works out transmitter, item and variable from a row. For an item row, the item's
        /// Parent.Parent is the transmitter; for a variable row, the variable's Parent.Parent is
        /// the item. Any other UserData is cast to IWSD9Transmitter, and an empty row gives "?" in
        /// both labels.
        /// </summary>
        private void UpdateStatusInfo(C1.Win.C1FlexGrid.Row row)
        {
            IWSD9Transmitter txm = null;
            WSD9Item item = null;
            WSD9Variable variable = null;

            if (row.UserData == null)
            {
                UpdateStatusInfo(txm, item, variable);
                return;
            }

            // Exact type comparison, so only WSD9Item itself matches this branch.
            if (row.UserData.GetType() == typeof(WSD9Item))
            {
                item = row.UserData as WSD9Item;
                txm = item.Parent.Parent;
                UpdateStatusInfo(txm, item, variable);
                return;
            }

            if (row.UserData.GetType() == typeof(WSD9Variable))
            {
                variable = row.UserData as WSD9Variable;
                item = variable.Parent.Parent;
                txm = item.Parent.Parent;
                UpdateStatusInfo(txm, item, variable);
                return;
            }
            txm = row.UserData as IWSD9Transmitter;
            UpdateStatusInfo(txm, item, variable);
        }
        #endregion ITEM MANAGEMENT

        #region DECIMAL MANAGEMENT
        /// <summary>
        /// Changes the display decimals of the selected variable (an item row uses its first
        /// variable) within 0..MaxDecimals, then redraws that row's value. Returns true only if
        /// Decimals changed. For example, with Decimals at 8 and MaxDecimals 8, Increase changes
        /// nothing and returns false, but the value is still redrawn.
        /// </summary>
        private bool ManageDecimals(DecimalsEnum mode)
        {
            bool ret = false;
            object obj = GetSelectedObject();
            if (obj == null)
            {
                return ret;
            }
            // GetSelectedObject already needs a valid row, so this check only returns early
            // together with the one above.
            C1.Win.C1FlexGrid.Row row = GetSelectedRow();
            if (row == null)
            {
                return ret;
            }

            IWSD9Transmitter txm = null;
            WSD9Item item = null;
            WSD9Variable variable = null;

            WSD9ItemListElement wile = null;
            if (obj.GetType() == typeof(WSD9Item))
            {
                item = obj as WSD9Item;
                txm = item.Parent.Parent;
                // Item rows show variable 0, so the decimals of that variable are the ones
                // adjusted.
                variable = item.Variables[0];
                wile = ItemList.GetElement(item.ItemID, txm);
            }
            else if (obj.GetType() == typeof(WSD9Variable))
            {
                variable = obj as WSD9Variable;
                item = variable.Parent.Parent;
                txm = item.Parent.Parent;
                wile = ItemList.GetElement(item.ItemID, txm);
            }
            // Transmitter rows match neither branch and leave wile null; elements no longer in
            // ItemList are also ignored.
            if (wile == null)
            {
                return ret;
            }
            switch(mode)
            {
                case DecimalsEnum.Increase:
                    if (variable.Decimals < MaxDecimals)
                    {
                        variable.Decimals += 1;
                        ret = true;
                    }
                    break;
                default:
                    if (variable.Decimals > 0)
                    {
                        variable.Decimals -= 1;
                        ret = true;
                    }
                    break;
            }
            // The new decimals take effect by re-formatting the value already held by the item; no
            // exchange with the transmitter happens.
            fgItems[row.Index, (int)ColIDEnum.Value] = txm.GetItemValue(item, variable.VarID, WSD9Utility.ItemDisplayMode.ValueOnly);
            // The toolbar re-checks the bounds, so reaching 0 or MaxDecimals greys out the
            // matching button.
            ToolbarManager();
            return ret;
        }
        #endregion DECIMAL MANAGEMENT

        #region ASYNC MANAGEMENT
        /// <summary>
        /// Requests an asynchronous read for every item row in the grid. Each row gets the error
        /// icon, which stays until OnItemReadComplete replaces it with the normal one. Variable
        /// rows only get the icon, since their values arrive with their parent item's read. An
        /// empty or missing list returns at once.
        /// </summary>
        private bool ReadItems()
        {
            bool ret = false;

            if ((ItemList == null) || (ItemList.Count == 0))
            {
                return ret;
            }

            // Read actual transmitter values
            foreach (C1.Win.C1FlexGrid.Row row in fgItems.Rows)
            {
                // Rows are walked in the grid rather than in ItemList, so only items currently
                // shown are read.
                object UserData = row.UserData;
                if (UserData != null)
                {
                    if (UserData.GetType() == typeof(WSD9Item))
                    {
                        WSD9Item item = UserData as WSD9Item;
                        if (item != null)
                        {
                            if (item.Parent != null)
                            {
                                if (item.Parent.Parent != null)
                                {
                                    IWSD9Transmitter txm = item.Parent.Parent;
                                    if (txm != null)
                                    {
                                        fgItems.SetCellImage(row.Index, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                                        // The row must be stored in Tag before ReadTxm, because
                                        // the completion handler finds the row to update only
                                        // through this Tag.
                                        item.Tag = row;
                                        ret &= txm.ReadTxm(item,
                                                       new WSD9AsyncCom.OnCompleteEventHandler(OnItemReadComplete),
                                                       true);
                                    }
                                }
                            }
                        }
                    }
                    else if (UserData.GetType() == typeof(WSD9Variable))
                    {
                        fgItems.SetCellImage(row.Index, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Completion callback for every read and write started here. It finds the row through the
        /// request's item Tag (or, if that is empty, the ItemUser's Tag) and the list element
        /// through the row item's TagTxmBrowser. It then redraws the value, unit and icon of the
        /// item row and its variable rows. Updates that arrive after the form is disposed are
        /// dropped.
        /// </summary>
        private void OnItemReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            C1.Win.C1FlexGrid.Row row = e.Entry.Item.Tag as C1.Win.C1FlexGrid.Row;
            if (e.Entry.Item.Tag == null)
            {
                row = e.Entry.ItemUser.Tag as C1.Win.C1FlexGrid.Row;
            }
            if (row == null)
            {
                return;
            }

            // The Tag always points at an item row: ReadItems tags item rows, and the save methods
            // tag the parent item row for variable edits.
            WSD9Item oldItem = row.UserData as WSD9Item;
            if (oldItem == null)
            {
                return;
            }

            WSD9ItemListElement wile = oldItem.TagTxmBrowser as WSD9ItemListElement;
            if (wile == null)
            {
                return;
            }

            // If Timeout and a backup of this element's item available, restore data
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut)
            {
                // The backup is used only if it is the same item of the same parent. Example: an
                // edit of item 12 whose write times out replaces the element's item with a clone
                // of the copy taken in SetEditMode, and the element is marked unchanged.
                if ((BackupItem != null) && (BackupItem.ItemID == wile.Item.ItemID) && (BackupItem.Parent == wile.Item.Parent))
                {
                    wile.Item = BackupItem.Clone();
                    wile.Changed = false;
                }
            }

            // Single-variable items show value and unit on their own row; multi-variable items
            // only get an icon on the item row, and variable i is written to row rowID + i.
            int rowID = row.Index;
            // Update displayed values of the item
            if (wile.Item.Variables.Count == 1)
            {
                // A Dirty flag on either the element's item or the request's item marks the result
                // as failed: error icon and "?" as the value.
                if (wile.Item.Dirty | e.Entry.Item.Dirty)
                {
                    fgItems.SetCellImage(row.Index, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                    fgItems[rowID, (int)ColIDEnum.Value] = errUnknownItem;
                }
                else
                {
                    fgItems.SetCellImage(row.Index, (int)ColIDEnum.Name, Properties.Resources.PropertiesHS);
                    fgItems[rowID, (int)ColIDEnum.Value] = wile.Transmitter.GetItemValue(wile.Item, 0, WSD9Utility.ItemDisplayMode.ValueOnly);
                }
                fgItems[rowID, (int)ColIDEnum.Unit] = wile.Transmitter.GetItemValue(wile.Item, 0, WSD9Utility.ItemDisplayMode.UnitOnly);
            }
            else
            {           
                if (wile.Item.Dirty | e.Entry.Item.Dirty)
                {
                    fgItems.SetCellImage(row.Index, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                }
                else
                {
                    fgItems.SetCellImage(row.Index, (int)ColIDEnum.Name, Properties.Resources.PropertiesHS);
                }

                // Example: an item row at 10 with 3 variables updates rows 11 and 12 with
                // variables 1 and 2; variable 0 has no value cell of its own here.
                for (int i = 1; i < wile.Item.Variables.Count; i++)
                {
                    if (wile.Item.Dirty | e.Entry.Item.Dirty)
                    {
                        fgItems.SetCellImage(row.Index + i, (int)ColIDEnum.Name, Properties.Resources.propertyError);
                        fgItems[rowID + i, (int)ColIDEnum.Value] = errUnknownItem;
                    }
                    else
                    {
                        fgItems.SetCellImage(row.Index + i, (int)ColIDEnum.Name, Properties.Resources.PropertiesHS);
                        fgItems[rowID + i, (int)ColIDEnum.Value] = wile.Transmitter.GetItemValue(wile.Item, i, WSD9Utility.ItemDisplayMode.ValueOnly);
                    }
                    fgItems[rowID + i, (int)ColIDEnum.Unit] = wile.Transmitter.GetItemValue(wile.Item, i, WSD9Utility.ItemDisplayMode.UnitOnly);
                }
            }
            // Columns are re-fitted after each completion because value widths are known only once
            // the values arrive.
            fgItems.AutoSizeCols();
        }
        #endregion ASYNC MANAGEMENT

        #region SCREEN MANAGEMENT
        /// <summary>
        /// Sets up three columns, no fixed column and one header row, and clears all data rows. The
        /// Value column is typed object so it can hold whatever GetItemValue returns or the "?"
        /// marker. Returns false only for a null grid.
        /// </summary>
        private bool InitGrid(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }

            // ColIDEnum.Count gives the number of columns, so the enum and the grid must stay in
            // step.
            grid.Cols.Count = (int)ColIDEnum.Count;
            grid.Cols.Fixed = 0;

            grid.Rows.Fixed = 1;

            grid.Rows.Count = grid.Rows.Fixed;
            // #### Config Grid Style #####
            int id = (int)ColIDEnum.Name;
            grid.Cols[id].DataType = typeof(string);
            grid.Cols[id].Caption = GetText(HKeyfgItemsCol_0);
            grid.Cols[id].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            grid.Cols[id].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;

            id = (int)ColIDEnum.Value;
            grid.Cols[id].DataType = typeof(object);
            grid.Cols[id].Caption = GetText(HKeyfgItemsCol_1);
            grid.Cols[id].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;

            id = (int)ColIDEnum.Unit;
            grid.Cols[id].DataType = typeof(string);
            grid.Cols[id].Caption = GetText(HKeyfgItemsCol_2);
            grid.Cols[id].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            grid.Cols[id].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;

            // Also set in the designer; the Unit column absorbs the spare width.
            grid.ExtendLastCol = true;

            return true;
        }

        /// <summary>
        /// Derives every button state from State and the current selection. While Started, only
        /// pause, stop and the decimal buttons are usable (ManageDecimals still enforces the
        /// bounds). Otherwise adding and opening stay available, Delete needs a selected row, Save
        /// needs unsaved changes, and the decimal buttons need a variable with Dimension &gt; 0 and
        /// room to move.
        /// </summary>
        public void ToolbarManager()
        {
            if (State == RefreshStateEnum.Started)
            {
                butAdd.Enabled = false;
                butDecreaseDecimals.Enabled = true;
                butDelete.Enabled = false;
                butIncreaseDecimals.Enabled = true;
                butNewTxmBrowser.Enabled = false;
                butOpen.Enabled = false;
                butPause.Enabled = true;
                butRefresh.Enabled = false;
                butSave.Enabled = false;
                butStart.Enabled = false;
                butStop.Enabled = true;
                return;
            }

            // Any non-null UserData that is neither an item nor a variable counts as a
            // transmitter, which is enough to enable Delete.
            object obj = GetSelectedObject();
            bool isTxm = false;
            bool isItem = false;
            bool isVariable = false;
            WSD9Variable variable = null;
            if (obj != null)
            {
                if (obj.GetType() == typeof(WSD9Item))
                {
                    isItem = true;
                    // Item rows act on variable 0, matching what ManageDecimals changes.
                    variable = ((WSD9Item)obj).Variables[0];
                }
                else if (obj.GetType() == typeof(WSD9Variable))
                {
                    isVariable = true;
                    variable = obj as WSD9Variable;
                }
                else
                {
                    isTxm = true;
                }
            }

            butAdd.Enabled = true;
            butDelete.Enabled = (isItem | isVariable | isTxm);
            butNewTxmBrowser.Enabled = true;
            butOpen.Enabled = true;
            butPause.Enabled = (State == RefreshStateEnum.Paused);
            // Refresh needs at least one element, and Save is enabled only while ItemList reports
            // unsaved changes.
            butRefresh.Enabled = ItemList.Count > 0;
            butSave.Enabled = ItemList.Changed;
            butStart.Enabled = (State == RefreshStateEnum.Manual) | (State == RefreshStateEnum.Paused) | (State == RefreshStateEnum.Stopped);
            butStop.Enabled = (State == RefreshStateEnum.Started) | (State == RefreshStateEnum.Paused);

            butIncreaseDecimals.Enabled = false;
            butDecreaseDecimals.Enabled = false;
            // Variables with Dimension 0 or less keep both decimal buttons disabled.
            if (variable != null)
            {
                if (variable.Dimension > 0)
                {
                    if (variable.Decimals > 0)
                    {
                        butDecreaseDecimals.Enabled = true;
                    }
                    if (variable.Decimals < MaxDecimals)
                    {
                        butIncreaseDecimals.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the row under the grid cursor, or null when the cursor is on the header or out
        /// of range, e.g. Row = -1 with nothing selected.
        /// </summary>
        private C1.Win.C1FlexGrid.Row GetSelectedRow()
        {
            C1.Win.C1FlexGrid.Row row = null;
            if ((fgItems.Row >= fgItems.Rows.Fixed) && (fgItems.Row < fgItems.Rows.Count))
            {
                row = fgItems.Rows[fgItems.Row];
            }
            return row;
        }

        /// <summary>
        /// UserData of the selected row: a transmitter, a WSD9Item or a WSD9Variable, or null.
        /// </summary>
        private object GetSelectedObject()
        {
            object obj = null;
            C1.Win.C1FlexGrid.Row row = GetSelectedRow();
            if (row != null)
            {
                obj = row.UserData;
            }
            return obj;
        }
        #endregion SCREEN MANAGEMENT

        #region FORM TITLE AND SESSION FILENAME
        /// <summary>
        /// Get default file name in constructor if not defined by user
        /// </summary>
        /// <returns>File name</returns>
        public string GetNewFileName()
        {
            // Builds the default session path in the browser folder from the localized format, the
            // index and "ilsx", stores it in FileName and advances the counter. For example, with
            // a format of "Session{0}.{1}" and index 1 the name is "Session1.ilsx" and the next
            // call uses 2.
            string fileName = WinSD9Globals.Settings.AppFolderTxmBrowser;
            string defaultFileName = GetText(HKeyDefaultFileName);
            FileName = System.IO.Path.Combine(fileName, string.Format(defaultFileName, DefaultFileIndex.ToString(), "ilsx"));
            DefaultFileIndex++;
            return FileName;
        }

        /// <summary>
        /// Create form title displaying file name
        /// </summary>
        public void CreateFormTitle()
        {
            // With a file name the title shows only its file part before the localized title; the
            // folder is never shown.
            if (string.IsNullOrEmpty(FileName))
            {
                Text = GetText(HKeyfromTitle);
            }
            else
            {
                string fileName = System.IO.Path.GetFileName(FileName);
                Text = string.Format("{0} - {1}", fileName, GetText(HKeyfromTitle));
            }
        }
        #endregion FORM TITLE AND SESSION FILENAME

        #region FILE OPERATIONS

        #region OPEN FUNCTIONS
        /// <summary>
        /// Ouvre un dialogue pour choisir le nom du fichier à ouvrir
        /// </summary>
        /// <returns>Nom de fichier en mode texte</returns>
        public string ShowOpenDialog()
        {
            // Returns the chosen path, or an empty string on cancel; callers treat an empty string
            // as "do nothing".
            OpenFileDialog dlg = new OpenFileDialog();
            string fileName = string.Empty;

            dlg.Filter = GetText(HKEYFileFilters);
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = false;
            dlg.Title = GetText(HKEYOpenDialogTitle);
            dlg.FileName = string.Empty;
            dlg.InitialDirectory = WinSD9Globals.Settings.AppFolderTxmBrowser;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fileName = dlg.FileName;
            }
            dlg = null;
            return fileName;
        }

        /// <summary>
        /// Open dialog for user to choice file name and load it 
        /// </summary>
        /// <returns>True if loaded else false</returns>
        public bool Open()
        {
            // Offers to save unsaved changes first; if the user cancels, nothing changes. FileName
            // is set before loading, so a failed load still renames the session, and the grid and
            // title are rebuilt either way. The folder is remembered and Changed is cleared only
            // after a successful load.
            bool ret = false;

            if (!CanCreateNew())
            {
                return ret;
            }

            
            string fileName = ShowOpenDialog();
            if (string.IsNullOrEmpty(fileName))
            {
                return ret;
            }

            FileName = fileName;
            // Load receives the global transmitter collection to resolve the elements stored in
            // the file.
            ret = ItemList.Load(WinSD9Globals.Transmitters, FileName);

            ShowItems(ItemList);
            ReadItems();

            // Update toolbar
            ToolbarManager();

            // Update form title
            CreateFormTitle();

            if (ret)
            {
                WinSD9Globals.Settings.AppFolderTxmBrowser = System.IO.Path.GetDirectoryName(FileName);
                ItemList.Changed = false;
            }

            return ret;
        }

        /// <summary>
        /// Open a file name and load it
        /// </summary>
        /// <returns>True if loaded else false</returns>
        public bool Open(string fileName)
        {
            // Same steps as Open() but with a given path. A missing file returns false before
            // FileName is touched, although CanCreateNew may already have saved. TxmBrowser_Shown
            // uses this to reopen the last session.
            bool ret = false;

            if (!CanCreateNew())
            {
                return ret;
            }

            if (!System.IO.File.Exists(fileName))
            {
                return ret;
            }

            FileName = fileName;
            ret = ItemList.Load(WinSD9Globals.Transmitters, FileName);

            ShowItems(ItemList);
            ReadItems();

            // Update toolbar
            ToolbarManager();

            // Update form title
            CreateFormTitle();

            if (ret)
            {
                WinSD9Globals.Settings.AppFolderTxmBrowser = System.IO.Path.GetDirectoryName(FileName);
                ItemList.Changed = false;
            }

            return ret;
        }
        #endregion OPEN FUNCTIONS

        #region CLOSE FUNCTIONS
        /// <summary>
        /// Check if current actions are finished and if modifications have ever been saved
        /// </summary>
        /// <returns>True if no modifications or if action can be finished else false</returns>
        public bool CanCreateNew()
        {
            // Returns true when there is nothing to save. Otherwise the user chooses: Yes returns
            // SaveAs's result (a cancelled save dialog gives false), No discards and returns true,
            // and Cancel or closing the box returns false.
            bool ret = false;

            if (ItemList.Changed)
            {
                DialogResult action = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames))
                                .Show(this,
                                GetText(HKeytxtChangedSaveIt),
                                WinSD9Globals.AssemblyProduct,
                                MessageBoxButtons.YesNoCancel,
                                 MessageBoxIcon.Question);
                switch (action)
                {
                    case DialogResult.Yes:
                        ret = SaveAs();
                        break;
                    case DialogResult.No:
                        ret = true;
                        break;
                    default:
                        ret = false;
                        break;
                }
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Create a new browser
        /// </summary>
        /// <returns>True if is new else false (in order to keep actual browser visible)</returns>
        public bool CreateNewTxmBrowser()
        {
            // Starts a new, empty session in this same window once CanCreateNew agrees: the list
            // is cleared in place, a new default name is drawn, and grid, title and toolbar are
            // rebuilt.
            bool ret = false;

            // Set file name
            if (CanCreateNew())
            {
                ItemList.Clear();
                GetNewFileName();

                // Update Grid
                ShowItems(ItemList);

                // Update form title
                CreateFormTitle();

                // Update toolbar
                ToolbarManager();

                return ret;
            }

            return ret;
        }
        #endregion CLOSE FUNCTIONS

        #region SAVE FUNCTIONS
        /// <summary>
        /// Open dialog to get the file name where to save session
        /// </summary>
        /// <returns>File name</returns>
        public string ShowSaveDialog(string defaultFileName)
        {
            // The save dialog opens in the browser folder from settings, not the folder of
            // defaultFileName, and proposes only its file part. It asks before overwriting and
            // returns an empty string on cancel.
            SaveFileDialog dlg = new SaveFileDialog();
            string fileName = string.Empty;

            dlg.Filter = GetText(HKEYFileFilters);
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = false;
            dlg.Title = GetText(HKEYSaveDialogTitle);
            dlg.FileName = System.IO.Path.GetFileName(defaultFileName);
            dlg.InitialDirectory = WinSD9Globals.Settings.AppFolderTxmBrowser;
            dlg.OverwritePrompt = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fileName = dlg.FileName;
            }
            dlg = null;
            return fileName;
        }

        /// <summary>
        /// Save the current session in a new file 
        /// </summary>
        /// <returns>True if saved else false</returns>
        public bool SaveAs()
        {
            // FileName takes the new path before Save runs, so a failed save still renames the
            // session. The folder is remembered and Changed is cleared only on success; the title
            // is refreshed in both cases.
            bool ret = false;

            string newFileName = ShowSaveDialog(FileName);
            if (string.IsNullOrEmpty(newFileName))
            {
                return ret;
            }

            FileName = newFileName;
            ret = ItemList.Save(newFileName);

            if (ret)
            {
                WinSD9Globals.Settings.AppFolderTxmBrowser = System.IO.Path.GetDirectoryName(FileName);

                ItemList.Changed = false;
            }

            CreateFormTitle();
            return ret;
        }
        #endregion SAVE FUNCTIONS

        #endregion FILE OPERATIONS

        #region MANAGE ITEM
        /// <summary>
        /// Opens the item editor on ItemList with a transmitter preselected from the selection.
        /// From an item row it is Parent.Parent; from a variable row it takes four Parent steps
        /// (variable to item, then item to transmitter); from a transmitter row it is the
        /// transmitter itself; with no selection it is the active transmitter, if any. On OK the
        /// grid is rebuilt and read. Returns the net change in list size, e.g. 4 before and 6 after
        /// gives 2.
        /// </summary>
        private int AddNewItems()
        {
            int count = ItemList.Count;

            object obj = GetSelectedObject();
            IWSD9Transmitter txm = null;
            if (obj != null)
            {
                if (obj.GetType() == typeof(WSD9Item))
                {
                    txm = ((WSD9Item)obj).Parent.Parent;
                }
                else if (obj.GetType() == typeof(WSD9Variable))
                {
                    txm = ((WSD9Variable)obj).Parent.Parent.Parent.Parent;
                }
                else
                {
                    txm = obj as IWSD9Transmitter;
                }
            }
            else
            {
                if (WinSD9Globals.Transmitters.Count > 0)
                {
                    txm = WinSD9Globals.Transmitters.ActiveTransmitter;
                }
            }

            ItemListEditor dlg = new ItemListEditor(ItemList, WinSD9Globals.Transmitters, txm);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                ShowItems(ItemList);
                ReadItems();
                ToolbarManager();

                CreateFormTitle();
            }
            return (ItemList.Count - count);
        }

        /// <summary>
        /// Removes the element that owns the selected item or variable row, or every element of a
        /// selected transmitter, reindexes and marks the list changed. The grid is rebuilt and read
        /// only when something was removed.
        /// </summary>
        private bool DeleteItem()
        {
            bool ret = false;
            object obj = GetSelectedObject();
            if (obj == null)
            {
                return ret;
            }

            IWSD9Transmitter txm = null;
            WSD9Item item = null;
            WSD9ItemListElement wile = null; 

            if (obj.GetType() == typeof(WSD9Item))
            {
                item = obj as WSD9Item;
                txm = item.Parent.Parent;
                wile = ItemList.GetElement(item.ItemID, txm);
                if (wile != null)
                {
                    ItemList.Remove(wile);
                    ItemList.Reindex();
                    ItemList.Changed = true;
                    ret = true;
                }
            }
            else if (obj.GetType() == typeof(WSD9Variable))
            {
                item = ((WSD9Variable)obj).Parent.Parent;
                txm = item.Parent.Parent;
                wile = ItemList.GetElement(item.ItemID, txm);
                if (wile != null)
                {
                    ItemList.Remove(wile);
                    ItemList.Reindex();
                    ItemList.Changed = true;
                    ret = true;
                }
            }
            else
            {
                txm = obj as IWSD9Transmitter;
                for (int i = 0;  i < ItemList.Count; i++)
                {
                    wile = ItemList[i];
                    if (wile.Transmitter == txm)
                    {
                        ItemList.Remove(wile);
                        ItemList.Reindex();
                        ItemList.Changed = true;
                        ret = true;
                        // Removal shifts the following elements down, so the index steps back to
                        // look at the same position again. Example: [A1, A2, B1] with A selected:
                        // A1 is removed at 0, the index returns to 0, A2 is removed, then B1 is
                        // kept.
                        i--;
                    }
                }
            }

            if (ret)
            {
                ShowItems(ItemList);
                ReadItems();
                ToolbarManager();
                CreateFormTitle();
            }
            return ret;
        }

        /// <summary>
        /// Decides whether a cell may open its editor, and prepares it. Only data rows and columns
        /// 1 and up qualify, so names are never editable, and transmitter rows are refused. The
        /// transmitter must be Connected and the item neither Dirty nor IsDirty(). A backup is
        /// cloned before the Value or Unit combo is built. Returns true only when the editor may
        /// open.
        /// </summary>
        private bool SetEditMode(int row, int col)
        {
            bool ret = false;

            // Check if cell is valid
            if ((row < fgItems.Rows.Fixed) || (row >= fgItems.Rows.Count))
            {
                return ret;
            }
            
            if ((col <= 0) || (col >= fgItems.Cols.Count))
            {
                return ret;
            }

            object obj = fgItems.Rows[row].UserData;
            if (obj == null)
            {
                return ret;
            }
            if (obj.GetType().GetInterface("IWSD9Transmitter") != null)
            {
                return ret;
            }


            // Clears any combo list left on this column by an earlier edit before a new one may be
            // built.
            fgItems.Cols[col].ComboList = string.Empty;

            WSD9Variable wsv = null;
            WSD9Item item = null;
            IWSD9Transmitter txm = null;
            if (obj.GetType() == typeof(WSD9Item))
            {
                item = fgItems.Rows[row].UserData as WSD9Item;
                txm = item.Parent.Parent;
                WSD9ItemListElement wile = ItemList.GetElement(item.ItemID, txm);

                if (wile == null)
                {
                    return ret;
                }
                // Editing works on the element's item rather than the row's object, since
                // OnItemReadComplete may have replaced it with a clone after a timeout.
                item = wile.Item;
                wsv = item.Variables[0];
                txm = item.Parent.Parent;
            }
            else
            {
                wsv = fgItems.Rows[row].UserData as WSD9Variable;
                item = wsv.Parent.Parent;
                txm = item.Parent.Parent;
                WSD9ItemListElement wile = ItemList.GetElement(item.ItemID, txm);

                if (wile == null)
                {
                    return ret;
                }
                item = wile.Item;
                // The variable in the element's item is found by indexing Variables with the row
                // variable's VarID.
                wsv = item.Variables[wsv.VarID];
                txm = item.Parent.Parent;
            }

            if (txm.Connected)
            {
                if (!item.Dirty)
                {
                    if (!item.IsDirty())
                    {
                        // Taken on every edit start, so BackupItem always holds the state from
                        // just before the latest edit.
                        BackupItem = item.Clone();

                        switch (col)
                        {
                            case (int)ColIDEnum.Value:
                                ret = StartEditVariable(row, col, txm, item, wsv);
                                break;
                            case (int)ColIDEnum.Unit:
                                ret = StartEditUnit(col, txm, item, wsv);
                                break;
                            default:
                                return ret;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills the Value column's combo list for variables that name a list; elements are joined
        /// with "|", e.g. elements 0 "Off" and 1 "On" give "Off|On". Variables without a list edit
        /// as free text and return true. A named list the transmitter does not know returns false,
        /// so no editor opens.
        /// </summary>
        private bool StartEditVariable(int rowID, int colID, IWSD9Transmitter transmitter, WSD9Item item, WSD9Variable variable)
        {
            bool ret = false;
            if (variable.List != string.Empty)
            {
                WSD9List lst = transmitter.Lists.GetList(variable.List);
                if (lst != null)
                {
                    string strListElement = string.Empty;
                    foreach (WSD9ListElement lst_e in lst.ListElements)
                    {
                        // The item function name is trimmed and lower-cased, so "ParentName "
                        // matches. For the four parent* functions the element values are item IDs,
                        // and the combo shows those items' titles, or the localized "not defined"
                        // text built from the value.
                        string itemfunctionName = transmitter.ItemFunctions.GetItemFunction(variable.ItemFunction).TypeName.Trim().ToLower();
                        if ((itemfunctionName == "parentname") ||
                            (itemfunctionName == "parentvalue") ||
                            (itemfunctionName == "parentunit") ||
                            (itemfunctionName == "parentvalueandunit"))
                        {
                            WSD9Item foundItem = transmitter.Items.GetItem(WSD9Utility.lsCInt(lst_e.Value));
                            string foundItemTitle = string.Format(GetText(HkeyErrNotDefinedItem), lst_e.Value);
                            if (foundItem != null)
                            {
                                foundItemTitle = foundItem.TitleForList;
                            }
                            // Element 0 starts the string and every other element adds a "|"
                            // separator first.
                            if (lst_e.ElementID == 0)
                            {
                                strListElement += foundItemTitle;
                            }
                            else
                            {
                                strListElement += string.Format("|{0}", foundItemTitle);
                            }
                        }
                        else
                        {
                            if (lst_e.ElementID == 0)
                            {
                                strListElement += lst_e.Title;
                            }
                            else
                            {
                                strListElement += string.Format("|{0}", lst_e.Title);
                            }
                        }
                    }
                    fgItems.Cols[colID].ComboList = strListElement;
                    ret = true;
                }
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Builds the unit combo from the variable's dimension. A positive ParentID names another
        /// item whose first variable is a list; a negative ParentID names, by its absolute value, a
        /// variable of this same item. In both cases the list value is an item ID whose first
        /// variable's dimension replaces this variable's dimension before the units are listed. A list
        /// value that names no item of the transmitter has no units, so editing is refused.
        /// </summary>
        private bool StartEditUnit(int colID, IWSD9Transmitter transmitter, WSD9Item item, WSD9Variable variable)
        {
            bool ret = false;

            // MANAGE DIMENSION OR UNIT LINKED TO ANOTHER
            if (variable.ParentID > 0)
            {
                // The dimension found here is written into variable.Dimension, so it stays on the
                // variable, and SaveUnit later looks up units in that same dimension.
                WSD9Item foundItem = transmitter.Items.GetItem(variable.ParentID);
                if (foundItem != null)
                {
                    WSD9Variable fountFiriableInFoundItem = foundItem.Variables[0];
                    if (!string.IsNullOrEmpty(fountFiriableInFoundItem.List))
                    {
                        if (fountFiriableInFoundItem.Value != null)
                        {
                            int vID = WSD9Utility.lsCInt(fountFiriableInFoundItem.Value.ToString());
                            WSD9Item itemByValue = transmitter.Items.GetItem(vID);
                            if (itemByValue == null)
                            {
                                return ret;
                            }
                            variable.Dimension = itemByValue.Variables[0].Dimension;
                        }
                    }
                }
            }
            else if (variable.ParentID < 0)
            {            
                // Same redirection with a sibling variable of this item, named by the absolute
                // ParentID, e.g. -2 uses variable 2.
                WSD9Variable fountFiriableInFoundItem = item.Variables.GetVariable(Math.Abs(variable.ParentID));
                if (fountFiriableInFoundItem != null)
                {
                    if (!string.IsNullOrEmpty(fountFiriableInFoundItem.List))
                    {
                        if (fountFiriableInFoundItem.Value != null)
                        {
                            int vID = WSD9Utility.lsCInt(fountFiriableInFoundItem.Value.ToString());
                            WSD9Item itemByValue = transmitter.Items.GetItem(vID);
                            if (itemByValue == null)
                            {
                                return ret;
                            }
                            variable.Dimension = itemByValue.Variables[0].Dimension;
                        }
                    }
                }
            }
            
            // An unknown dimension or a DimensionID of 0 or less returns false, leaving the combo
            // empty as SetEditMode set it.
            WSD9Dimension dim = transmitter.Dimensions.GetDimension(variable.Dimension);
            if (dim != null)
            {
                if (dim.DimensionID > 0)
                {
                    string strUnitElement = string.Empty;
                    // Units are joined in the same way as list elements: unit 0 first, every other
                    // unit preceded by "|".
                    foreach (WSD9Unit lst_e in dim.Units)
                    {
                        if (lst_e.UnitID == 0)
                        {
                            strUnitElement += lst_e.Title;
                        }
                        else
                        {
                            strUnitElement += string.Format("|{0}", lst_e.Title);
                        }
                    }
                    if (!string.IsNullOrEmpty(strUnitElement))
                    {
                        fgItems.Cols[colID].ComboList = strUnitElement;
                        ret = true;
                    }
                    else
                    {
                        fgItems.Cols[colID].ComboList = string.Empty;
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs when the grid editor closes and commits the typed text. It applies the same cell
        /// checks as SetEditMode and needs the active Editor to read the text. An item row commits
        /// variable 0 and a variable row its own variable. The column's combo list is cleared after
        /// a Value or Unit save.
        /// </summary>
        private bool SaveEditedObject(int row, int col)
        {
            bool ret = false;

            // Check if cell is valid
            if ((row < fgItems.Rows.Fixed) || (row >= fgItems.Rows.Count))
            {
                return ret;
            }

            if ((col <= 0) || (col >= fgItems.Cols.Count))
            {
                return ret;
            }

            object UserData = fgItems.Rows[row].UserData;
            if (UserData == null)
            {
                return ret;
            }
            if (UserData.GetType().GetInterface("IWSD9Transmitter") != null)
            {
                return ret;
            }

            if (fgItems.Editor == null)
            {
                return ret;
            }

            WSD9Variable wsv = null;
            WSD9Item item = null;
            IWSD9Transmitter txm = null;
            if (UserData.GetType() == typeof(WSD9Item))
            {
                item = fgItems.Rows[row].UserData as WSD9Item;
                wsv = item.Variables[0];
                txm = item.Parent.Parent;
            }
            else
            {
                wsv = fgItems.Rows[row].UserData as WSD9Variable;
                item = wsv.Parent.Parent;
                txm = item.Parent.Parent;
            }

            switch (col)
            {
                case (int)ColIDEnum.Value:
                    ret = SaveVariable(row, col, txm, item, wsv, fgItems.Editor.Text);
                    break;
                case (int)ColIDEnum.Unit:
                    ret = SaveUnit(row, col, txm, item, wsv, fgItems.Editor.Text);
                    break;
                default:
                    return ret;
            }
            fgItems.Cols[col].ComboList = string.Empty;
            return ret;
        }

        /// <summary>
        /// Applies the text to the element's item through SetItemValue. If that succeeds, the item
        /// is written to the transmitter; if not, it is read back so the grid shows the
        /// transmitter's current value again. The row shows the error icon until the completion,
        /// which redraws the whole item block.
        /// </summary>
        private bool SaveVariable(int rowID, int colID, IWSD9Transmitter transmitter, WSD9Item item, WSD9Variable variable, string value)
        {
            bool ret = false;

            WSD9ItemListElement wile = ItemList.GetElement(item.ItemID, transmitter);
            if (wile != null)
            {
                ret = transmitter.SetItemValue(value, wile.Item, variable.VarID);

                fgItems.SetCellImage(rowID, (int)ColIDEnum.Name, Properties.Resources.propertyError);

                // The Tag must point at the item row, so a variable row is tagged with its parent
                // node's row; OnItemReadComplete only accepts rows that hold an item.
                if (variable.VarID == 0)
                {
                    wile.Item.Tag = fgItems.Rows[rowID];
                }
                else
                {
                    wile.Item.Tag = fgItems.Rows[rowID].Node.Parent.Row;
                }

                if (ret)
                {
                    transmitter.WriteTxm(wile.Item,
                                         new WSD9AsyncCom.OnCompleteEventHandler(OnItemReadComplete),
                                         true);
                }
                else
                {
                    transmitter.ReadTxm(wile.Item,
                                         new WSD9AsyncCom.OnCompleteEventHandler(OnItemReadComplete),
                                         true);
                }
            }
            return ret;
        }


        /// <summary>
        /// Looks for a unit of the variable's dimension whose title matches the typed text,
        /// ignoring case in the current culture, so "mbar" matches "mBar". With ParentID 0 the
        /// variable's own unit changes. Otherwise the unit goes to the first variable of the item
        /// named by the linked variable's value (a sibling for negative ParentID, or variable 0 of
        /// the ParentID item for positive). The item is then re-read. Text matching no unit changes
        /// nothing.
        /// </summary>
        private bool SaveUnit(int rowID, int colID, IWSD9Transmitter transmitter, WSD9Item item, WSD9Variable variable, string value)
        {
            bool ret = false;
            
            WSD9Dimension dim = transmitter.Dimensions.GetDimension(variable.Dimension);
            if (dim != null)
            {
                foreach (WSD9Unit txmUnit in dim.Units)
                {
                    if (txmUnit.Title.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (variable.ParentID == 0)
                        {
                            variable.Unit = txmUnit.UnitID;
                        }
                        else if (variable.ParentID < 0)
                        {
                            WSD9Variable slaveVariableOfAxisType = item.Variables.GetVariable(Math.Abs(variable.ParentID));
                            if (slaveVariableOfAxisType != null)
                            {
                                WSD9Item axisType = null;
                                if (slaveVariableOfAxisType.Value != null)
                                {
                                    int axisTypeItemID = WSD9Utility.lsCInt(slaveVariableOfAxisType.Value);
                                    axisType = transmitter.Items.GetItem(axisTypeItemID);
                                }
                                else
                                {
                                    // A sibling variable without a value falls back to item 0 of
                                    // the transmitter.
                                    axisType = transmitter.Items.GetItem(0);
                                }
                                axisType.Variables[0].Unit = txmUnit.UnitID;
                            }
                        }
                        else
                        {
                            int axisTypeItemID = WSD9Utility.lsCInt(transmitter.Items.GetItem(variable.ParentID).Variables[0].Value);
                            WSD9Item axisType = transmitter.Items.GetItem(axisTypeItemID);
                            axisType.Variables[0].Unit = txmUnit.UnitID;
                        }

                        WSD9ItemListElement wile = ItemList.GetElement(item.ItemID, transmitter);
                        if (wile == null)
                        {
                            break;
                        }

                        fgItems.SetCellImage(rowID, (int)ColIDEnum.Name, Properties.Resources.propertyError);

                        if (variable.VarID == 0)
                        {
                            wile.Item.Tag = fgItems.Rows[rowID];
                        }
                        else
                        {
                            wile.Item.Tag = fgItems.Rows[rowID].Node.Parent.Row;
                        }
                        // A unit change is not written to the transmitter; the read that follows
                        // lets the completion redraw value and unit.
                        transmitter.ReadTxm(wile.Item,
                                                    new WSD9AsyncCom.OnCompleteEventHandler(OnItemReadComplete),
                                                    true);
                        break;
                    }
                }
            }
            return ret;
        }
        #endregion MANAGE ITEM

        #region CONTINOUS MANAGEMENT
        /// <summary>
        /// Interval is set from WaitTime before the timer starts, and one read is done at once so
        /// values appear without waiting a full period.
        /// </summary>
        public void Start()
        {
            tmrUpdate.Interval = WaitTime;
            State = RefreshStateEnum.Started;
            ToolbarManager();
            ReadItems();
            tmrUpdate.Start();
        }

        /// <summary>
        /// Pausing only stops the timer; State stays Paused, so FormClosing still defers the close
        /// and Start resumes through Continue.
        /// </summary>
        public void Pause()
        {
            State = RefreshStateEnum.Paused;
            tmrUpdate.Stop();
            ToolbarManager();
        }

        /// <summary>
        /// Resumes with the existing Interval, which UpdateRefreshTime may have changed during the
        /// pause, and reads once at once.
        /// </summary>
        public void Continue()
        {
            State = RefreshStateEnum.Started;
            ToolbarManager();
            ReadItems();
            tmrUpdate.Start();
        }

        /// <summary>
        /// Ending the refresh returns to Manual, the same state a new browser starts in, so Start
        /// then takes its full path again.
        /// </summary>
        public void Finish()
        {
            State = RefreshStateEnum.Manual;
            tmrUpdate.Stop();
            ToolbarManager();
        }

        /// <summary>
        /// The text is taken as whole seconds: "3" gives 3000 ms, while results below 1 leave
        /// WaitTime unchanged. A Started or Paused timer is restarted with the new interval; in
        /// Paused the ticks do nothing. The box is always rewritten from WaitTime, so rejected
        /// input is replaced by the current period.
        /// </summary>
        private bool UpdateRefreshTime(string value)
        {
            bool ret = false;
            int newTime = WSD9Utility.lsCInt(value);
            if (newTime >= 1)
            {
                WaitTime = newTime * 1000;
                switch (State)
                {
                    case RefreshStateEnum.Started:
                    case RefreshStateEnum.Paused:
                        tmrUpdate.Stop();
                        tmrUpdate.Interval = WaitTime;
                        tmrUpdate.Start();
                        break;
                    default:
                        break;
                }
            }
            txtRefreshTime.Text = string.Format("{0:F0}", (WaitTime / 1000.0));
            return ret;
        }
        #endregion CONTINOUS MANAGEMENT


        #region BUTTON HANDLERS
        private void butNewTxmBrowser_Click(object sender, EventArgs e)
        {
            // Clears the current session in this window after the save prompt; no new window is
            // created.
            CreateNewTxmBrowser();
        }

        private void butRefresh_Click(object sender, EventArgs e)
        {
            // One read of every item row, independent of the timer.
            ReadItems();
            ToolbarManager();
        }

        private void butOpen_Click(object sender, EventArgs e)
        {
            // Open() asks about unsaved changes before showing its dialog.
            Open();
        }

        private void butSave_Click(object sender, EventArgs e)
        {
            // Always asks for a file name, even when the session already has one.
            SaveAs();
        }

        private void butAdd_Click(object sender, EventArgs e)
        {
            // The returned count difference is not used here.
            AddNewItems();
        }

        private void butDelete_Click(object sender, EventArgs e)
        {
            DeleteItem();
        }

        private void butIncreaseDecimals_Click(object sender, EventArgs e)
        {
            // ManageDecimals re-checks the bounds, so a click while Started never goes past
            // MaxDecimals or below 0.
            ManageDecimals(DecimalsEnum.Increase);
        }

        private void butDecreaseDecimals_Click(object sender, EventArgs e)
        {
            ManageDecimals(DecimalsEnum.Decrease);
        }
        #endregion BUTTON HANDLERS

        #region GRID HANDLERS
        private void fgItems_MouseClick(object sender, MouseEventArgs e)
        {
            // Status bar and toolbar follow the row under the click; clicks on the header or
            // outside the rows change nothing.
            C1.Win.C1FlexGrid.HitTestInfo hti = fgItems.HitTest(e.Location);
            if ((hti.Row >= fgItems.Rows.Fixed) && (hti.Row < fgItems.Rows.Count))
            {
                C1.Win.C1FlexGrid.Row clickedRow = fgItems.Rows[hti.Row];
                UpdateStatusInfo(clickedRow);
                ToolbarManager();
                return;
            }
        }

        private void fgItems_LeaveEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Commits the editor text before the grid closes it; SaveEditedObject returns false
            // when no Editor is active.
            SaveEditedObject(e.Row, e.Col);
        }

        private void fgItems_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        private void fgItems_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The cell under the pointer opens its editor only when SetEditMode has approved it
            // and prepared its combo list.
            C1.Win.C1FlexGrid.HitTestInfo hti = fgItems.HitTest(e.Location);

            if (SetEditMode(hti.Row, hti.Column))
            {
                fgItems.StartEditing(hti.Row, hti.Column);
            }
        }

        private void fgItems_KeyDown(object sender, KeyEventArgs e)
        {
            // The key itself is not looked at, so any key pressed on an approved cell opens the
            // editor of the current cell.
            if (SetEditMode(fgItems.Row, fgItems.Col))
            {
                fgItems.StartEditing(fgItems.Row, fgItems.Col);
            }
        }
        #endregion GRID HANDLERS

        #region TIMER HANDLERS
        /// <summary>
        /// A pending close has priority: the timer stops, every element's transmitter com server is
        /// reset (once per element, so a transmitter with several elements is reset several times),
        /// State becomes Manual and Close runs again through the Manual branch of FormClosing.
        /// Otherwise Started reads, Paused waits, and Manual or Stopped stop the timer.
        /// </summary>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            if (CloseMe)
            {
                tmrUpdate.Stop();
                CloseMe = false;
                foreach (WSD9ItemListElement wile in ItemList)
                {
                    wile.Transmitter.ComServer.Reset();
                }
                State = RefreshStateEnum.Manual;
                Close();
                return;
            }

            switch (State)
            {
                case RefreshStateEnum.Manual:
                    tmrUpdate.Stop();
                    return;
                case RefreshStateEnum.Started:
                    ReadItems();
                    return;
                case RefreshStateEnum.Paused:
                    return;
                case RefreshStateEnum.Stopped:
                default:
                    tmrUpdate.Stop();
                    return;
            }
        }
        #endregion TIMER HANDLERS

        #region REFRESH BUTTON HANDLERS
        /// <summary>
        /// Manual and Stopped begin a fresh cycle through Start, and Paused resumes through
        /// Continue; the button is disabled while Started.
        /// </summary>
        private void butStart_Click(object sender, EventArgs e)
        {
            switch (State)
            {
            case RefreshStateEnum.Manual:
                Start();
                break;
            case RefreshStateEnum.Paused:
                Continue();
                break;
            case RefreshStateEnum.Stopped:
                Start();
                break;
            case RefreshStateEnum.Started:
            default:
                break;
            }
        }

        private void butPause_Click(object sender, EventArgs e)
        {
            // The timer is stopped while State stays Paused until Start or Stop is clicked.
            Pause();
        }

        private void butStop_Click(object sender, EventArgs e)
        {
            // Stop always returns the browser to Manual mode.
            Finish();
        }

        private void txtRefreshTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the new period at once; marking it handled keeps the key from reaching
            // the text box.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                UpdateRefreshTime(txtRefreshTime.Text);
            }
        }

        private void txtRefreshTime_Leave(object sender, EventArgs e)
        {
            // Leaving the box also applies the value, so a change takes effect without pressing
            // Enter.
            UpdateRefreshTime(txtRefreshTime.Text);
        }
        #endregion REFRESH BUTTON HANDLERS
    }
}
