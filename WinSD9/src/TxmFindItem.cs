using System;
using System.Windows.Forms;

using C1.Win.C1Ribbon;

using TelsaVan;

namespace WinSD9
{
    /// <summary>
    /// Form to search the items of a transmitter
    /// </summary>
    public partial class TxmFindItem : ChildRibbonForm
    {
        #region Properties

        WSD9Items mItems;

        /// <summary>
        /// Item selected in the list
        /// </summary>
        public WSD9Item SelectedItem { get; set; }

        /// <summary>
        /// Transmitter to search
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// String to find
        /// </summary>
        public string SearchText
        {
            get { return txtFind.Text; }
            set { txtFind.Text = value; }
        }

        #endregion

        #region Localization

        private const string HSecTxmFindItem = "TxmFindItem";
        private const string HkeyFormTitle = "formTitle";

        private const string HkeylblFind = "lblFind";

        private const string HkeyFgHistoryCol0 = "fgHistoryCol0";

        private const string HkeyFgHistoryCol1 = "fgHistoryCol1";

        private const string HkeyFgHistoryCol2 = "fgHistoryCol2";

        private const string HKeyrlblInfo = "rlblInfo";

        private const string HkeybutClear = "butClear";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the dialog with the specified transmitter and the selected item
        /// </summary>
        /// <param name="txm">Transmitter instance</param>
        /// <param name="selectedItem">Item which is selected in calling form</param>
        public TxmFindItem(IWSD9Transmitter txm, WSD9Item selectedItem)
        {
            InitializeComponent();
            txtFind.TextBox.MinimumSize = new System.Drawing.Size(200, 0);   // the designer width, which Mono leaves at 1 px
            InitGrid();

            // Subscribes to a global settings event, so the handler must be removed again when the
            // form closes.
            WinSD9Globals.Settings.OnThemeChanged += new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);
            this.Transmitter = txm;
            this.SelectedItem = selectedItem;

            if (txm != null)
                mItems = txm.Items;

            ChangeTheme();
        }

        /// <summary>
        /// Initializes the dialog with the specified transmitter, the selected item, and a pre-specified find string term
        /// </summary>
        /// <param name="txm">Transmitter instance</param>
        /// <param name="selectedItem">Item which is selected in calling form</param>
        /// <param name="searchText">Term for initial search.  If no search is needed, call alternate constructor</param>
        public TxmFindItem(IWSD9Transmitter txm, WSD9Item selectedItem, string searchText)
        {
            InitializeComponent();
            txtFind.TextBox.MinimumSize = new System.Drawing.Size(200, 0);   // the designer width, which Mono leaves at 1 px
            InitGrid();

            WinSD9Globals.Settings.OnThemeChanged += new WSD9Settings.OnThemeChangedEventHandler(Settings_OnThemeChanged);
            this.Transmitter = txm;
            this.SelectedItem = selectedItem;

            if (txm != null) 
                mItems = txm.Items;

            // Setting the text raises TextChanged, which runs ShowItems before the form is loaded.
            txtFind.Text = searchText;
            
            ChangeTheme();
        }
        #endregion

        #region Functions

        private void TxmFindItem_Load(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.LoadWindowPosition(this);

            // Runs after construction, so a search text given to the constructor takes precedence
            // over the title of the selected item.
            if ((SelectedItem != null) && (txtFind.Text == String.Empty))
                txtFind.Text = SelectedItem.TitleForList;

            SetLanguage();
            // Fills the grid even when the search text did not change. Setting Text to the same
            // value would not raise TextChanged.
            ShowItems();
        }

        private void TxmFindItem_FormClosing(object sender, FormClosingEventArgs e)        
        {
            // Removes the handler from the global settings object. Without this, the closed form
            // would stay reachable and still react to theme changes.
            WinSD9Globals.Settings.OnThemeChanged -= Settings_OnThemeChanged;
            WinSD9Globals.Settings.SaveWindowPosition(this);
        }
        #endregion

        #region Private Methods

        private bool ShowItems()
        {
            string findText = txtFind.Text;

            if (String.IsNullOrEmpty(findText))
                butClear.Enabled = false;
            else
                butClear.Enabled = true;
    
            bool itemsFound = false;
            // BeginUpdate and EndUpdate bracket the whole refill so the grid is not repainted once
            // for each added row.
            fgItems.BeginUpdate();

            int itemsShown = 0;
            // Cuts the grid down to its header row, so each search replaces the previous results
            // rather than adding to them.
            fgItems.Rows.Count = 1;

            // With no transmitter the grid stays empty, and the title and count are left
            // unchanged.
            if (Transmitter != null)
            {
                Text = String.Format(WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HkeyFormTitle),  Transmitter.TitleForList);

                bool thisItemFound = false;
                // Holds five values, but InitGrid sets only four columns; the fifth value (always
                // empty) is passed to AddItem as well.
                object[] fgItem = new object[5];

                foreach (WSD9Item item in mItems)
                {
                    // Every item starts as a match, so a null search text lists all items. An
                    // empty search text also lists all, because IndexOf with an empty string
                    // returns 0.
                    thisItemFound = true;

                    if (findText != null)
                    {
                        // Matching is a case-insensitive substring test on the list title, then on
                        // the symbol of the first variable. Item.Variables[0] is read for every
                        // matching item, so each item is expected to have at least one variable.
                        if (item.TitleForList.IndexOf(findText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                            thisItemFound = true;

                        else if (item.Variables[0].Symbol.IndexOf(findText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                            thisItemFound = true;

                        else
                            thisItemFound = false;
                    }

                    if (thisItemFound)
                    {
                        // The row number counts only the shown rows. For example, with 3 of 10
                        // items matching, the rows are numbered 1 to 3, not by their position
                        // among all items.
                        fgItem[0] = ++itemsShown;
                        fgItem[1] = item.TitleForList;
                        fgItem[2] = item.Help;
                        fgItem[3] = item.Variables[0].Symbol;
                        fgItem[4] = String.Empty;
                        // The item is stored as the row's UserData so that GetCurrentItem can get
                        // it back without searching by title.
                        fgItems.AddItem(fgItem).UserData = item;
                    }
                }

                if (itemsShown > 0)
                    itemsFound = true;

                // The status text shows the matches against the total. For example, "3" of "10"
                // when three of ten items match.
                rlblInfo.Text = String.Format(WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HKeyrlblInfo), itemsShown.ToString(), mItems.Count.ToString());
            }
            fgItems.AutoSizeCols();
            fgItems.ExtendLastCol = true;
            fgItems.EndUpdate();

            return itemsFound;
        }

        private WSD9Item GetCurrentItem()
        {
            WSD9Item currentItem = null;

            // Row 0 is the fixed header row, so only rows from 1 up can hold an item.
            if (fgItems.Row >= 1)
            {
                try
                {
                    // The result is null if the row has no UserData or holds something other than
                    // a WSD9Item.
                    currentItem = fgItems.Rows[fgItems.Row].UserData as WSD9Item;
                }
                catch { }
            }

            return currentItem;
        }

        private void SetLanguage()
        {
            fgItems.Cols[0].Caption = String.Empty;
            fgItems.Cols[1].Caption = WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HkeyFgHistoryCol0);
            fgItems.Cols[2].Caption = WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HkeyFgHistoryCol1);
            fgItems.Cols[3].Caption = WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HkeyFgHistoryCol2);

            lblFind.Text = WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HkeylblFind);
            butFind.Text = WinSD9Globals.Localizer.GetText("Application", "butFind"); 
            butOK.Text = WinSD9Globals.Localizer.GetText("Application", "butOK");
            butClear.Text = WinSD9Globals.Localizer.GetText(HSecTxmFindItem, HkeybutClear);
        }

        /// <summary>
        /// Change the visual settings of form depending on theme and settings
        /// </summary>
        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);
            SetLanguage();
        }

        private void InitGrid()
        {
            this.fgItems.Rows.Count = 1;
            this.fgItems.Rows.Fixed = 1;
            // Column 0 is fixed and shows the running row number. Columns 1 to 3 show title, help
            // and symbol.
            this.fgItems.Cols.Count = 4;
            this.fgItems.Cols.Fixed = 1;
        }
        #endregion

        #region Controls events

        /// <summary>
        /// Set the look of controls on global theme menu change
        /// </summary>
        private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            ChangeTheme();
        }

        private void butFind_Click(object sender, EventArgs e)
        {
            ShowItems();
        }
        #endregion

        private void butOK_Click(object sender, EventArgs e)
        {
            SelectedItem = GetCurrentItem();
            // The item may be null if no data row is current. It is still passed on to the event.
            ItemSelected(Transmitter, SelectedItem);
        }

        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            ShowItems();
        }

        private void butClear_Click(object sender, EventArgs e)
        {
            // Clearing the text raises TextChanged, which refills the grid with all items.
            txtFind.Text = String.Empty;
        }

        #region OnItemSelected Event Implementation
        /// <summary>
        /// Event arguments for selection of an item
        /// </summary>
        public class FindItemEventArgs : EventArgs
        {
            /// <summary>
            /// Instantiates <see cref="FindItemEventArgs"/> with the specified transmitter and item
            /// </summary>
            public FindItemEventArgs(IWSD9Transmitter transmitter, WSD9Item item)
            {
                this.Transmitter = transmitter;
                this.SelectedItem = item;
            }

            /// <summary>
            /// Active transmitter
            /// </summary>
            public IWSD9Transmitter Transmitter { get; set; }

            /// <summary>
            /// Selected item
            /// </summary>
            public WSD9Item SelectedItem { get; set; }
        }

        /// <summary>
        /// An item in the list has been selected; return details to calling form
        /// </summary>
        public delegate void OnItemSelectedEventHandler(Object sender, FindItemEventArgs e);

        /// <summary>
        /// The class raises this event when OnItemSelected function is performed in the class
        /// </summary>
        public event OnItemSelectedEventHandler OnItemSelected;

        /// <summary>
        /// This function raises the <see cref="OnItemSelected"/> event
        /// </summary>
        /// <param name="transmitter">Transmitter that has the selected item</param>
        /// <param name="item">Selected item</param>
        public bool ItemSelected(IWSD9Transmitter transmitter, WSD9Item item)
        {
            bool retVal = false;

            // Returns false and raises nothing when no handler is attached.
            if (OnItemSelected != null)
            {
                retVal = true;

                OnItemSelected(this, new FindItemEventArgs(transmitter, item));
            }

            return retVal;
        }
        #endregion

        private void fgItems_BeforeDoubleClick(object sender, C1.Win.C1FlexGrid.BeforeMouseDownEventArgs e)
        {
            // Ignores double-clicks on the header row or outside any row.
            if (fgItems.HitTest(e.X, e.Y).Row > 0)  
            {
                SelectedItem = GetCurrentItem();
                ItemSelected(Transmitter, SelectedItem);
            }
        }
    }
}
