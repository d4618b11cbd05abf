/*
 * Drives the ribbon's transmitter access tab. It lists the configured transmitters, fills an items
 * combo box for the active one, reads and writes the selected item's first variable
 * asynchronously, and shows the value, units and decimals in the value toolbar. The constructor
 * finds the ribbon, status-bar and display controls by name and wires their events. Initialize
 * then runs SetLanguage, AddTransmitters and AddTransmitterItems in that order, and it runs again
 * on theme change, config reload and Refresh. Reads and writes go through the transmitter's
 * ReadTxm/WriteTxm with OnTxmExplorerComplete as the callback, which redraws through ShowItem.
 * Protocol events update the status bar, and each transmitter gets a special-functions ribbon tab
 * whose name is built from the transmitter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using TelsaVan;
using SolsaVio;
using WSD9DMXDisplay;


namespace WinSD9
{
    /// <summary>
    /// Holds no controls of its own: every control field below points into the parent form's ribbon
    /// or status bar. Each named ribbon item must therefore exist before construction, because the
    /// constructor dereferences the result of every as-cast.
    /// </summary>
    public class WinSD9TxmExplorer
    {
        #region Constants

        /// <summary>
        /// Default localizer section for the one-argument GetText. The HKey constants below are key
        /// names in this section unless a call passes another section.
        /// </summary>
        public const string HSecForm = "WinSD9TxmExplorer";
        private const string HSecApplication = "Application";
        public const string HKeyComInfoSend = "comInfoSend";
        public const string HKeyComInfoRecevie = "comInfoRecevie";
        public const string HKeyComInfoOk = "comInfoOk";
        public const string HKeyComInfoNoReply = "comInfoNoReply";
        public const string HKeyComInfoComError = "comInfoComError";
        public const string HKeyErrTxtReadDenied = "errTxtReadDenied";
        public const string HKeyErrTxtWriteDenied = "errTxtWriteDenied";
        public const string HKeyErrErrTxtComPortError = "errTxtComPortError";
        public const string HKeyRtabAccess = "rtabAccess";
        public const string HKeyRtabSpecialFunctions = "rtabSpecialFunctions";
        public const string HKeyRsbTxms = "rsbTxms";
        public const string HKeyrsbUnitSystem = "rsbUnitSystem";
        public const string HKeyrbutUnitSystemAll = "rbutUnitSystemAll";
        public const string HKeyrbutUnitSystemAllTTip = "rbutUnitSystemAllTTip";
        public const string HKeyrbutUnitSystemEnglish = "rbutUnitSystemEnglish";
        public const string HKeyrbutUnitSystemEnglishTTip = "rbutUnitSystemEnglishTTip";
        public const string HKeyrbutUnitSystemMetric = "rbutUnitSystemMetric";
        public const string HKeyrbutUnitSystemMetricTTip = "rbutUnitSystemMetricTTip";
        public const string HKeyrbutTxmConfigEditor = "rbutTxmConfigEditor";
        public const string HKeyrbutTxmConfigEditorNoTxm = "rbutTxmConfigEditorNoTxm";
        public const string HKeyTtipListTransmitters = "ttipListTransmitters";
        public const string HKeyTtipListItems = "ttipListItems";
        public const string HKeyTtipReadItem = "ttipReadItem";
        public const string HKeyTtipFindItem = "ttipFindItem";
        public const string HKeyTtipShowComHistory = "ttipShowComHistory";
        public const string HKeyTtipItemValue = "ttipItemValue";
        public const string HKeyTtipWriteItem = "ttipWriteItem";
        public const string HKeyTtipListUnits = "ttipListUnits";
        public const string HKeyTtipIncDecimals = "ttipIncDecimals";
        public const string HKeyTtipDecDecimals = "ttipDecDecimals";
        public const string HKeyTtipCurrentTxm = "ttipCurrentTxm";
        public const string HKeyTtipTxmBrowser = "ttipTxmBrowser";
        public const string HKeyttipItemSymbol = "ttipItemSymbol";
        public const string HKeymGroupAccessText = "mGroupAccessText";
        public const string HKeyrlblTxmInfo = "rlblTxmInfo";
        public const string HKeyrbutTxmIDTTip = "rbutTxmIDTTip";
        public const string HKeyrbutTxmComSettingsTTip = "rbutTxmComSettingsTTip";
        public const string HKeyrbutTxmNameTTip = "rbutTxmNameTTip";
        public const string HKeyrbutTxmProtocolTTip = "rbutTxmProtocolTTip";
        public const string HKeyrbutTxmTypeNameTTip = "rbutTxmTypeNameTTip";
        public const string HKeyrbutTxmCATTip = "rbutTxmCATTip";
        public const string HKeyrbutTxmCA = "rbutTxmCA";
        public const string HKeymsgTxmAnswErrorNo = "msgTxmAnswErrorNo";
        public const string HKeymsgTxmAnswError = "msgTxmAnswError";
        public const string HKeymsgTxmAnswNoReply = "msgTxmAnswNoReply";
        public const string HKeymsgCloseAllRunningDialogs = "msgCloseAllRunningDialogs";
        public const string HKeyttipClearMostFreqUsedList = "ttipClearMostFreqUsedList";
        /// <summary>
        /// HSecTransmitters, HSecTxmFunctions and HSecTxmComHistory are further localizer sections,
        /// used only with the two-argument GetText.
        /// </summary>
        public const string HSecTransmitters = "TxmManager";
        public const string HKeyTransmittersFormTitle = "formTitle";
        public const string HSecTxmFunctions = "TxmFunctions";
        private const string HKeyerrNotTxmDefined = "errNotTxmDefined";
        private const string HSecTxmComHistory = "TxmComHistory";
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
        private const string HKeystrDisplayCommand = "strDisplayCommand";
        /// <summary>
        /// Format for special-functions tab names: class name, title and index of the transmitter,
        /// filled by GetSpecialFunctionTabControlName.
        /// </summary>
        private const string HKeySpecFuncNameFormat = "rtabSF_{0}_{1}_{2}";
        /// <summary>
        /// Prefix shared by every special-functions tab name. AddTransmitters uses it to pick out
        /// the tabs it may have to delete.
        /// </summary>
        private const string HKeySpecFuncName = "rtabSF";

        #endregion

        #region Public fields

        /// <summary>
        /// Direction argument for SelectItem(RibbonComboBox, ...), chosen by the Up and Down keys
        /// in the items combo box.
        /// </summary>
        public enum FindDirectionEnum
        {
            NextItem,
            PreviousItem
        };

        #endregion

        #region Private fields

        /// <summary>
        /// Main form. It owns the dialogs and the MDI children searched for find and browser
        /// windows, and provides IsAnyTransmitterInstalled, whose result AddTransmitters and
        /// AddTransmitterItems return.
        /// </summary>
        private WinSD9Main mParentForm;
        private C1Ribbon mRibbon;
        private RibbonTab mTabAccess;
        private RibbonGroup mGroupAccess;
        private RibbonSplitButton mSplitButTxms;
        private RibbonToolBar mItemsToolBar;
        private RibbonComboBox mItemsComboBox;
        private RibbonButton mComHistoryButton;
        private RibbonToolBar mItemValueToolBar;
        private RibbonEditBox mItemValueTextBox;
        private RibbonComboBox mItemValueList;
        private RibbonLabel mComInfo;
        private RibbonSplitButton mReadItemButton;
        private RibbonButton mFindItemButton;
        private RibbonButton mWriteItemButton;
        private RibbonSplitButton mUnitsSplitButton;
        private RibbonButton mDecDecimalsButton;
        private RibbonButton mIncDecimalsButton;
        private RibbonButton mTxmsManager;
        private RibbonButton mTxmBrowserButton;
        private RibbonButton mTxmsConfigEditorButton;
        /// <summary>
        /// Symbol display beside the items combo. ShowItemSymbol writes the current item's symbol
        /// into its row 0.
        /// </summary>
        private DMXDisplayBase mItemSymbol;
        private C1StatusBar mStatusBar;
        /// <summary>
        /// Transmitter collection, replaced by Refresh. Its ActiveTransmitter is what
        /// GetCurrentTransmitter returns.
        /// </summary>
        private WSD9Transmitters mTxms;
        private WSD9Localizer mLocalizer;
        /// <summary>
        /// Guard checked by ExecReadItem, ExecReadItem(int) and ExecWriteItem. While it is true
        /// they return false without communicating.
        /// </summary>
        private bool mLoading = false;
        private System.Globalization.CultureInfo mCulture = System.Globalization.CultureInfo.CurrentCulture;
        /// <summary>
        /// The single open communication-history window, or null. OnComHistoryClick creates one
        /// only when this is null, and OnComHistoryFormClosed resets it.
        /// </summary>
        private TxmComHistory mComHistoryForm;
        /// <summary>
        /// Set while the items combo's selection changes because of typing, arrow keys or a
        /// programmatic switch, so OnItemsComboBoxSelectedIndexChanged skips its read. Every path
        /// that wants the change to read clears it first.
        /// </summary>
        private bool mTextEntryISR = false;

        #endregion

        #region Constructors and destructor

        // Constructor #1
        public WinSD9TxmExplorer(WinSD9Main parentForm,
                                 C1Ribbon Ribbon,
                                 C1StatusBar StatusBar,
                                 WSD9Transmitters Transmitters,
                                 WSD9Localizer Localizer,
                                 string LanguageID)
        {
            // Ribbon, collection, status bar and localizer are stored first. The control lookups
            // below and the closing Initialize call all depend on them.
            mParentForm = parentForm;
            //조작 영역
            mRibbon = Ribbon;
            mTxms = Transmitters;
            mStatusBar = StatusBar;
            mLocalizer = Localizer;
            // The tab that is used to access the item instrument
            mTabAccess = mRibbon.Tabs[HKeyRtabAccess];
            // The caption is localized at once; AddTransmitters sets it again on every Initialize.
            mTabAccess.Text = GetText(HKeyRtabAccess);
            // The group to show the controls used to access the item instrument
            mGroupAccess = mTabAccess.Groups["rgrpAccess"];
            // 1)
            mSplitButTxms = mGroupAccess.Items[HKeyRsbTxms] as RibbonSplitButton;
            // Both clicking the split button and opening its drop-down run OnTransmitters_Click.
            // That handler rebuilds the transmitter list when its button count is out of step with
            // the collection.
            mSplitButTxms.Click += new EventHandler(OnTransmitters_Click);
            mSplitButTxms.DropDown += new EventHandler(OnTransmitters_Click);
            // 2)
            mItemsToolBar = mGroupAccess.Items["rtbarItems"] as RibbonToolBar;
            // Get the item instrument symbole control
            DMXDisplayHost dmxItemSymbol = mItemsToolBar.Items["dmxItemSymbol"] as DMXDisplayHost;
            // The host wraps the display control. The character set comes from charset.xml in the
            // config directory and is loaded before the layout properties are set.
            mItemSymbol = dmxItemSymbol.Control as DMXDisplayBase;
            string charSet = Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "charset.xml");
            mItemSymbol.LoadCharacterSet(charSet);
            // One row of eight characters, borderless, green and right-aligned; ShowItemSymbol
            // only ever writes row 0.
            mItemSymbol.RowCount = 1;
            mItemSymbol.CharacterCount = 8;
            mItemSymbol.CursorPosition = 255;
            mItemSymbol.ErrorByte = 0;
            mItemSymbol.StatusByte = 0;
            mItemSymbol.PixelsSize = 1;
            mItemSymbol.DisplayColor =  DMXDisplayBase.DisplayColorEnum.Green;
            mItemSymbol.TextAlign = DMXDisplayBase.TextAlignEnum.MiddleRight;
            mItemSymbol.BorderStyle = BorderStyle.None;
            mItemsComboBox = mItemsToolBar.Items["rcmbItems"] as RibbonComboBox;
            // A selection change starts a read unless mTextEntryISR is set; key presses go to
            // OnItemsComboBoxKeyDown.
            mItemsComboBox.SelectedIndexChanged += new EventHandler(OnItemsComboBoxSelectedIndexChanged);
            mItemsComboBox.KeyDown += new KeyEventHandler(OnItemsComboBoxKeyDown);
            mReadItemButton = mItemsToolBar.Items["rbutReadItem"] as RibbonSplitButton;
            mReadItemButton.Click += new EventHandler(OnReadItemButtonClick);
            mFindItemButton = mItemsToolBar.Items["rbutFindItem"] as RibbonButton;
            mFindItemButton.Click += new EventHandler(OnFindItemButtonClick);
            mComHistoryButton = mItemsToolBar.Items["rbutComHistory"] as RibbonButton;
            mComHistoryButton.Click += new EventHandler(OnComHistoryClick);
            mTxmBrowserButton = mItemsToolBar.Items["rbutTxmBrowser"] as RibbonButton;
            mTxmBrowserButton.Click += new EventHandler(OnTxmBrowserButton_Click);
            // 3)
            mItemValueToolBar = mGroupAccess.Items["rtbarItemValue"] as RibbonToolBar;
            mItemValueTextBox = mItemValueToolBar.Items["rtxtValue"] as RibbonEditBox;
            // Enter in the value box writes the value, the same as the Write button.
            mItemValueTextBox.KeyDown += new KeyEventHandler(OnItemValueTextBoxKeyDown);
            mItemValueList = mItemValueToolBar.Items["rcmbItemValueList"] as RibbonComboBox;
            mItemValueList.SelectedIndexChanged += new EventHandler(OnItemValueListSelectedIndexChanged);
            mWriteItemButton = mItemValueToolBar.Items["rbutWriteItem"] as RibbonButton;
            mWriteItemButton.Click += new EventHandler(OnWriteItemButtonClick);
            mUnitsSplitButton = mItemValueToolBar.Items["rsbUnits"] as RibbonSplitButton;
            mIncDecimalsButton = mItemValueToolBar.Items["rbutIncDecimals"] as RibbonButton;
            mIncDecimalsButton.Click += new EventHandler(OnIncDecimalsButtonClick);
            mDecDecimalsButton = mItemValueToolBar.Items["rbutDecDecimals"] as RibbonButton;
            mDecDecimalsButton.Click += new EventHandler(OnDecDecimalsButtonClick);
            // 4) Options
            mTxmsManager = (mSplitButTxms.Items["rbutTransmitterManager"]) as RibbonButton;
            mTxmsManager.SmallImage = Properties.Resources.edit;
            mTxmsManager.Click += new EventHandler(OnTransmittersManagerClick);
            mTxmsConfigEditorButton = (mSplitButTxms.Items[HKeyrbutTxmConfigEditor]) as RibbonButton;
            mTxmsConfigEditorButton.Click += new EventHandler(OnTxmsConfigEditorButtonClick);
            // Get the communication status line label
            mComInfo = mStatusBar.LeftPaneItems["rlblStatusInfo"] as RibbonLabel;
            // Attach communication event handlers
            foreach (IWSD9Transmitter txm in mTxms)
                AttachTxmEventHandlers(txm);
            // Initialize the item instrument access controls
            Initialize(true);
            // ThemeChangedEventHandler
            WinSD9Globals.Settings.OnThemeChanged += Settings_OnThemeChanged;
        }

        #endregion

        #region Theme changed event handler

        /// <summary>
        /// Invoked when the Windows SD9 theme name has been changed. 
        /// This theme name changed will influence the font and color used in the DMX display Item symbol.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            // Reruns the full SetLanguage, AddTransmitters and AddTransmitterItems pass, so the
            // item list is rebuilt and the default item selected again.
            Initialize(false);
        }

        #endregion

        #region Common private methods

        /// <summary>
        /// Sets only tooltips and captions of fixed controls. Tab, split-button and
        /// transmitter-button texts are set in AddTransmitters, and status-bar texts in
        /// ShowCurrentTxm.
        /// </summary>
        private void SetLanguage()
        {
            mGroupAccess.ToolTip = GetText(HKeyTtipCurrentTxm);
            // The group caption contains the active transmitter's title, so it must be set again
            // after a switch. ChangeTransmitter and OnTransmitters_Click do this.
            mGroupAccess.Text = GetGroupAccessTitle();
            mSplitButTxms.ToolTip = GetText(HKeyTtipListTransmitters);
            mItemsComboBox.ToolTip = GetText(HKeyTtipListItems);
            mReadItemButton.ToolTip = GetText(HKeyTtipReadItem);
            mFindItemButton.ToolTip = GetText(HKeyTtipFindItem);
            mComHistoryButton.ToolTip = GetText(HKeyTtipShowComHistory);
            mItemValueTextBox.ToolTip = GetText(HKeyTtipItemValue);
            mWriteItemButton.ToolTip = GetText(HKeyTtipWriteItem);
            mUnitsSplitButton.ToolTip = GetText(HKeyTtipListUnits);
            mIncDecimalsButton.ToolTip = GetText(HKeyTtipIncDecimals);
            mDecDecimalsButton.ToolTip = GetText(HKeyTtipDecDecimals);
            mTxmBrowserButton.ToolTip = GetText(HKeyTtipTxmBrowser);
            mTxmsManager.Text = GetText(HSecTransmitters, HKeyTransmittersFormTitle);
            mItemSymbol.ToolTipText = GetText(HKeyttipItemSymbol);
        }

        /// <summary>
        /// Gets the title for the group instrument access group by the current transmitter.
        /// </summary>
        /// <returns></returns>
        private string GetGroupAccessTitle()
        {
            // Get the current transmitter
            IWSD9Transmitter txm = GetCurrentTransmitter();
            // Example: an active transmitter whose TitleForList is "T1" gives "T1 - " followed by
            // the localized group text. With no active transmitter only the group text is shown.
            string title = string.Empty;
            if (txm != null)
                title = string.Format("{0} - {1}", txm.TitleForList, GetText(HKeymGroupAccessText));
            else
                title = GetText(HKeymGroupAccessText);
            return title;
        }

        /// <summary>
        /// Gets the text value for a specific key and section name.
        /// </summary>
        /// <param name="section">The name of the group that contains the item.</param>
        /// <param name="key">The key name for the item to be retrieved.</param>
        /// <returns></returns>
        private string GetText(string section, string key)
        {
            // Texts come from WinSD9Globals.Localizer, not from the mLocalizer field. The language
            // that Refresh sets on mLocalizer shows here only if both refer to the same localizer.
            return WinSD9Globals.Localizer.GetText(section, key);
        }

        /// <summary>
        /// Gets the text value for a specific key for default section.
        /// </summary>
        /// <param name="key">The key name for the item to be retrieved.</param>
        /// <returns></returns>
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// Gets the text value for a specific key for application section.
        /// </summary>
        /// <param name="key">The key name for the item to be retrieved.</param>
        /// <returns></returns>
        private string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecApplication, key);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Refreshes the user interface when the configuration or the localizer has changed.
        /// </summary>
        /// <param name="Transmitters">The <see cref="WSD9Transmitters"/> to be refreshed.</param>
        /// <param name="LanguageID">The language ID to be displayed.</param>
        public void Refresh(
            WSD9Transmitters Transmitters,
            string LanguageID)
        {
            // The collection is replaced before anything reads it. If none is active but some
            // exist, the one with ID 0 is activated so the access controls have a transmitter to
            // show.
            mTxms = Transmitters;
            if (mTxms.ActiveTransmitter == null && mTxms.Count > 0)
                mTxms.ActiveTransmitterID = 0;
            mLocalizer.Languages.ActiveLanguageID = LanguageID;
            // Rebuilds texts, transmitter buttons, special-function tabs and the item list for the
            // new collection and language.
            Initialize(false);
        }

        /// <summary>
        /// Gets the selected transmitter.
        /// </summary>
        /// <returns><see cref="IWSD9Transmitter"/>: The selected item instrument transmitter.</returns>
        private IWSD9Transmitter GetCurrentTransmitter()
        {
            // The result can be null when the collection has no active transmitter; every caller
            // checks for that.
            IWSD9Transmitter txm = null;
            if (mTxms != null)
                txm = mTxms.ActiveTransmitter;
            else if (mTxms.Count > 0)
            {
                mTxms.ActiveTransmitterID = 0;
                txm = mTxms.ActiveTransmitter;
            }
            return txm;
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <returns>WSD9Item: The selected item.</returns>
        private WSD9Item GetCurrentItem()
        {
            // The current item is the WSD9Item stored in the Tag of the combo's selected button by
            // AddTransmitterItems. It is null when nothing is selected, for example right after
            // ClearItemsComboBox.
            WSD9Item item = null;
            // The source ComboBox
            if (mItemsComboBox != null)
            {
                // Get the selected item
                RibbonButton srcItem = mItemsComboBox.SelectedItem;
                if (srcItem != null)
                    // The destination item
                    item = srcItem.Tag as WSD9Item;
            }
            return item;
        }

        /// <summary>
        /// Gets the selected Variable.
        /// </summary>
        /// <returns>The selected <see cref="WSD9Variable"/>.</returns>
        private WSD9Variable GetCurrentVariable()
        {
            // Only variable 0 is used. Items with several variables are edited in the record
            // editor instead (see ShowItem).
            WSD9Item item = GetCurrentItem();
            WSD9Variable variable = null;
            if (item != null)
                // Support only lsOperationalValue
                variable = item.Variables[0];
            return variable;
        }

        /// <summary>
        /// Control class의 구성요소 변경
        /// </summary>
        /// <param name="AddHandlers"></param>
        /// <returns>boolean</returns>
        private bool Initialize(bool AddHandlers)
        {
            // AddTransmitters reports whether any transmitter is installed. The item list is
            // refilled only when it does, so with none installed the items combo keeps its
            // previous contents.
            bool ret = true;
            SetLanguage();
            ret &= AddTransmitters();
            if (ret)
                ret &= AddTransmitterItems(GetCurrentTransmitter(),
                                           null,
                                           AddHandlers);
            return ret;
        }

        /// <summary>
        /// Shows the information of item instrument's active transmitter.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        public void ShowCurrentTxm(IWSD9Transmitter txm)
        {
            // Each status-bar field falls back to "?" when txm is null, and every tooltip is
            // localized again.
            RibbonButton rbutTxmName = mStatusBar.RightPaneItems["rbutTxmName"] as RibbonButton;
            if (txm != null)
                rbutTxmName.Text = string.Format("{0}", txm.TitleForList);
            else
                rbutTxmName.Text = "?";
            rbutTxmName.ToolTip = GetText(HKeyrbutTxmNameTTip);

            RibbonButton rbutTxmCA = mStatusBar.RightPaneItems[HKeyrbutTxmCA] as RibbonButton;
            // The localized text is a format string that receives the communication address as
            // {0}.
            if (txm != null)
                rbutTxmCA.Text = string.Format(GetText(HKeyrbutTxmCA), txm.ComAddress);
            else
                rbutTxmCA.Text = "?";
            rbutTxmCA.ToolTip = GetText(HKeyrbutTxmCATTip);

            RibbonButton rbutTxmComSettings = mStatusBar.RightPaneItems["rbutTxmComSettings"] as RibbonButton;
            // Example: ComPort shown as COM1, BaudRate 9600, DataBits 8, Parity Even and StopBits
            // One give "COM1: 9600, 8, e, 1". Parity is cut to its lower-case first letter and
            // StopBits is mapped to a number. The D specifier requires BaudRate and DataBits to be
            // integral.
            if (txm != null && txm.Protocols.Active != null)
            {
                IWSD9Protocol protocol = txm.Protocols.Active;
                double stopBits = 0;
                switch (protocol.StopBits)
                {
                    case System.IO.Ports.StopBits.None:
                        stopBits = 0;
                        break;
                    case System.IO.Ports.StopBits.One:
                        stopBits = 1;
                        break;
                    case System.IO.Ports.StopBits.OnePointFive:
                        stopBits = 1.5;
                        break;
                    case System.IO.Ports.StopBits.Two:
                        stopBits = 2;
                        break;
                    default:
                        break;
                }
                rbutTxmComSettings.Text = string.Format("{0}: {1:D}, {2:D}, {3}, {4}",
                                                        txm.ComPort,
                                                        txm.BaudRate,
                                                        protocol.DataBits,
                                                        protocol.Parity.ToString().ToLower().Substring(0, 1),
                                                        stopBits);
            }
            else
                rbutTxmComSettings.Text = "?";
            rbutTxmComSettings.ToolTip = GetText(HKeyrbutTxmComSettingsTTip);

            RibbonButton rbutTxmProtocolName = mStatusBar.RightPaneItems["rbutTxmProtocol"] as RibbonButton;
            if (txm != null)
                rbutTxmProtocolName.Text = string.Format("{0}", txm.Protocols.Active.Name);
            else
                rbutTxmProtocolName.Text = "?";
            rbutTxmProtocolName.ToolTip = GetText(HKeyrbutTxmProtocolTTip);

            RibbonButton rbutTxmTypeName = mStatusBar.RightPaneItems["rbutTxmTypeName"] as RibbonButton;
            if (txm != null)
                rbutTxmTypeName.Text = string.Format("{0}", txm.TxmTypeDisplayName);
            else
                rbutTxmTypeName.Text = "?";
            rbutTxmTypeName.ToolTip = GetText(HKeyrbutTxmTypeNameTTip);

            // Showing a transmitter also makes its special-functions tab visible, creating it if
            // missing, and refreshes that tab's function controls.
            ShowSpecialFunctionsTab(txm);

            // The config-editor entry names the transmitter through a format string, and it is
            // hidden and disabled when no transmitter is active. OnTransmitters_Click later sets
            // Enabled again from the password setting.
            if (mTxmsConfigEditorButton != null)
            {
                if (txm != null)
                {
                    mTxmsConfigEditorButton.Text = string.Format(GetText(HKeyrbutTxmConfigEditor), txm.TitleForList);
                    mTxmsConfigEditorButton.Enabled = true;
                    mTxmsConfigEditorButton.Visible = true;
                }
                else
                {
                    mTxmsConfigEditorButton.Text = GetText(HKeyrbutTxmConfigEditorNoTxm);
                    mTxmsConfigEditorButton.Enabled = false;
                    mTxmsConfigEditorButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Changes the item instrument transmitter. 
        /// Updates unit systems, communications and configed transmitter.
        /// </summary>
        private bool AddTransmitters()
        {
            // Without ribbon, collection or localizer nothing is rebuilt and false is returned,
            // which makes Initialize skip the item list.
            if (mRibbon == null || mTxms == null || mLocalizer == null)
                return false;
            mTabAccess.Text = GetText(HKeyRtabAccess);
            mSplitButTxms.Text = GetText(HKeyRsbTxms);

            RibbonToggleGroup rtgTxms = mSplitButTxms.Items["rtgTxms"] as RibbonToggleGroup;
            if (rtgTxms == null)
                return false;
            // The toggle group is emptied and refilled on every call, one button per transmitter
            // in collection order. SelectItem(TxmComHistoryEventArgs) relies on that order when it
            // compares a button's position with ActiveTransmitter.Index.
            rtgTxms.Items.Clear();
            IWSD9Transmitter currentTxm = GetCurrentTransmitter();

            foreach (IWSD9Transmitter txm in mTxms)
            {
                RibbonToggleButton rbut = new RibbonToggleButton();
                // Each button keeps its transmitter in Tag, which ChangeTransmitter and
                // findItem_OnItemSelected read back. Pressed mirrors the transmitter's Active
                // flag.
                rbut.Text = string.Format(WinSD9Globals.TextTransmitterShort, txm.TitleForList);
                rbut.SmallImage = txm.SmallImage;
                rbut.Pressed = txm.Active;
                rbut.Tag = txm;
                rbut.Click += new EventHandler(OnTransmitterMenuItemClick);
                rtgTxms.Items.Add(rbut);
                // Ensures every transmitter has a special-functions tab. A new tab starts hidden;
                // an existing one only gets its title refreshed.
                AddSpecialFunctionsTab(txm, false);
            }

            // Tabs whose name has the special-functions prefix but matches no transmitter in
            // WinSD9Globals.Transmitters are collected first and removed after the loop, so the
            // Tabs collection is not changed while it is enumerated. Because the name contains
            // title and index, renaming or re-indexing a transmitter leaves its old tab to be
            // removed here.
            var tabsToDelte = new List<RibbonTab>();
            foreach( RibbonTab tab in mRibbon.Tabs )
            {
                if( tab.Name.StartsWith(HKeySpecFuncName) )
                {
                    bool found = false;
                    foreach (IWSD9Transmitter txm in WinSD9Globals.Transmitters)
                    {
                        if (GetSpecialFunctionTabControlName(txm) == tab.Name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        tabsToDelte.Add(tab);
                    }
                }
            }
            while( tabsToDelte.Count > 0 )
            {
                mRibbon.Tabs.Remove(tabsToDelte[0]);
                tabsToDelte.RemoveAt(0);
            }

            // The transmitter active before the rebuild is shown. The split button's large image
            // comes from that transmitter, falls back to the generic transmitters image, or
            // becomes a warning icon when none is active.
            ShowCurrentTxm(currentTxm);

            if (currentTxm != null)
            {
                if (currentTxm.LargeImage != null)
                    mSplitButTxms.LargeImage = currentTxm.LargeImage;
                else
                    mSplitButTxms.LargeImage = Properties.Resources.transmitters;
            }
            else
                mSplitButTxms.LargeImage = Properties.Resources.Warning32x32;
            // The result says whether any transmitter is installed, not whether the rebuild
            // succeeded.
            return mParentForm.IsAnyTransmitterInstalled();
        }

        /// <summary>
        /// Shows the '송신기' Form. 
        /// </summary>
        /// <returns>boolean</returns>
        private bool ShowTransmitterManager()
        {
            // Application.OpenForms includes the main window, so a count above one means another
            // form is open. In that case the manager is refused with a message box.
            bool ret = false;

            // Do not allow to call this form if any other form is still open. 
            if( Application.OpenForms.Count > 1 )
            {
                HtmlMessageBox msgBox = new HtmlMessageBox("butMsgBoxButtonNames");
                // You cannot open the '송신기' dialog while any other dialog is running.  \r\nClose all running dialogs an try again!
                string msg = GetText(HKeymsgCloseAllRunningDialogs);
                msgBox.Show(mParentForm, msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                msgBox.Close();
                ret = false;
                return ret;
            }

            // The manager runs modally with the main form as owner. After it returns, Refresh
            // reloads from WinSD9Globals.Transmitters in the current language, and only then is
            // the form closed.
            TxmManager form = new TxmManager(this, WinSD9Globals.Transmitters);
            form.StartPosition = FormStartPosition.CenterParent;
            WinSD9Main main = mRibbon.Parent as WinSD9Main;
            form.VisualStyle = main.VisualStyle;
            form.ShowDialog(main);
            form.Hide();
            Refresh(WinSD9Globals.Transmitters, WinSD9Globals.Localizer.Languages.ActiveLanguageID);
            form.Close();
            return ret;
        }

        /// <summary>
        /// 단위 시스템 변경
        /// </summary>
        /// <param name="unitSystem"><see cref="WSD9Utility.UnitSystemEnum"/></param>
        /// <returns></returns>
        public bool ChangeUnitSystem(WSD9Utility.UnitSystemEnum unitSystem)
        {
            // Nothing happens, and false is returned, when there is no transmitter or item
            // collection or the requested system is already set. Otherwise the collection's unit
            // system changes and the item is redrawn, which rebuilds the Units drop-down so that
            // only compatible units remain.
            bool ret = false;
            // Get the current transmitter
            IWSD9Transmitter txm = GetCurrentTransmitter();
            // Check the params
            if (txm != null &&
                txm.Items != null &&
                txm.Items.UnitSystem != unitSystem)
            {
                // Change the unit system
                txm.Items.UnitSystem = unitSystem;
                // Update the "Units" drop down button
                ShowItem(GetCurrentTransmitter(), GetCurrentItem(), GetCurrentVariable());
                // Focus goes back to the items combo so typing can continue.
                SelectItemsComboBox();
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// <see cref="RibbonButton"/> 생성
        /// </summary>
        /// <param name="titleKey">Initial title</param>
        /// <param name="ttipKey">Tooltip text</param>
        /// <param name="image">The <see cref="Image"/> to be displayed in the button.</param>
        /// <param name="unitSystem">Unit system to be used.</param>
        /// <param name="pressed">The button is blocked</param>
        /// <returns>The created <see cref="RibbonButton"/>.</returns>
        private RibbonButton CreateUnitSystemButton(string titleKey,
                                                    string ttipKey,
                                                    System.Drawing.Image image,
                                                    WSD9Utility.UnitSystemEnum unitSystem,
                                                    bool pressed)
        {
            // The unit system is stored boxed in Tag. OnUnitSystemClick unboxes it, so Tag must
            // hold exactly a UnitSystemEnum.
            RibbonToggleButton btn = new RibbonToggleButton();
            btn.Text = GetText(titleKey);
            btn.ToolTip = GetText(ttipKey);
            btn.SmallImage = image;
            btn.Pressed = pressed;
            btn.Tag = unitSystem;
            btn.Click += new System.EventHandler(OnUnitSystemClick);
            return btn;
        }

        /// <summary>
        /// The item combo box is cleared and the items shold be loaded again when the transmitter's item list is changed,
        /// but the task to load the item list after the item list of transmitter changed can not be processed here.
        /// so this method is defined. This method is used in WSD9Main.
        /// </summary>
        public void ClearItemsComboBox()
        {
            // Text and selection are reset too, so GetCurrentItem returns null until the list is
            // refilled.
            mItemsComboBox.Items.Clear();
            mItemsComboBox.Text = string.Empty;
            mItemsComboBox.SelectedIndex = -1;
        }

        /// <summary>
        /// 입력된 송신기와 매칭되는 항목 레벨 로드
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        /// <param name="defaultItem"><see cref="WSD9Item"/>: The default item to be seleceded in the item list section.</param>
        /// <param name="AddHandlers"></param>
        /// <returns>boolean</returns>
        private bool AddTransmitterItems(IWSD9Transmitter txm,
                                         WSD9Item defaultItem, bool AddHandlers)
        {
            // The combo is cleared before the null checks, so even a call that returns false
            // leaves it empty.
            ClearItemsComboBox();
            if (txm == null || mGroupAccess == null)
                return false;

            // The default item to be selected
            RibbonButton selectedItem = null;

            // Get the default item ID
            int defaultItemID = -1;
            // The default ID is chosen in this order: the given item, then the transmitter's
            // DefaultItem, then item ID 0 if the list has items. The last case compares against
            // ItemID, not list position, so nothing is preselected when no item has ID 0.
            if (defaultItem != null)
                defaultItemID = defaultItem.ItemID;
            else if (txm.DefaultItem != null)
                defaultItemID = txm.DefaultItem.ItemID;
            else if(txm.Items.Count > 0)
                defaultItemID = 0;

            foreach (WSD9Item item in txm.Items)
            {
                // Add item to list
                RibbonButton btn = new RibbonButton();
                btn.Text = item.TitleForList;
                btn.ToolTip = item.Help;
                // Tag holds the item for GetCurrentItem and FindAndSelectItem; ID holds the item
                // ID as text.
                btn.Tag = item;
                btn.ID = item.ItemID.ToString();
                mItemsComboBox.Items.Add(btn);
                if (item.ItemID == defaultItemID)
                    selectedItem = btn;
            }
            // If assigning the selection throws, the first entry is selected instead.
            try
            {
                mItemsComboBox.SelectedItem = selectedItem;
            }
            catch
            {
                mItemsComboBox.SelectedItem = mItemsComboBox.Items[0] as RibbonButton;
            }
            // The value toolbar and text box are looked up again only if unset. The value box is
            // then emptied because its text belonged to the previous item.
            if(mItemValueToolBar == null)
                mItemValueToolBar = mGroupAccess.Items["rtbarItemValue"] as RibbonToolBar;
            if(mItemValueTextBox == null)
                mItemValueTextBox = mItemValueToolBar.Items["rtxtValue"] as RibbonEditBox;
            mItemValueTextBox.Text = string.Empty;
            // Like AddTransmitters, this returns whether any transmitter is installed.
            return mParentForm.IsAnyTransmitterInstalled();
        }

        /// <summary>
        /// Finds an item that matches the selected item. The text to find may be controlled.
        /// </summary>
        /// <param name="defaultText">Search text.</param>
        /// <returns>boolean</returns>
        public bool FindTxmItem(string defaultText)
        {
            // The value area is reset first: the list is hidden and an empty text box is shown,
            // disabled until ShowItem redraws it with a result.
            bool bRet = false;
            mItemValueTextBox.Text = string.Empty;
            mItemValueList.Visible = false;
            mItemValueTextBox.Visible = true;
            mItemValueTextBox.Enabled = false;

            IWSD9Transmitter txm = GetCurrentTransmitter();

            if (txm != null)
            {
                WSD9Item item = GetCurrentItem();
                // With text but no selected item, the text is interpreted. A comma hands it to the
                // browser as several items; a whole number is taken as an item ID.
                if (!string.IsNullOrEmpty(defaultText))
                {
                    if (item == null)
                    {
                        int itemID = -1;
                        if (defaultText.Contains(","))
                        {
                            ShowTxmBrowser();
                            return true;
                        }
                        // Example: typing "42" looks up the item with ID 42. If its title is in
                        // the combo, selecting that index starts the read through
                        // OnItemsComboBoxSelectedIndexChanged; otherwise the item is read
                        // directly. Either way true is returned when the item exists.
                        if (WSD9Utility.lsCGetNumberInt(defaultText, ref itemID))
                        {
                            item = txm.Items.GetItem(itemID);

                            if (item != null)
                            {
                                bRet = true;
                                int i = mItemsComboBox.Items.IndexOf(item.TitleForList);
                                if(i > -1)
                                {
                                    mItemsComboBox.SelectedIndex = i;
                                }
                                else
                                {
                                    bRet = ReadItem(txm, item);
                                }
                                return bRet;
                            }
                        }
                    }
                    else
                    {
                        // When the combo has a selected item, that item is read again directly,
                        // whatever the text says.
                        bRet = ReadItem(txm, item);
                        return bRet;
                    }
                }

                // Find item
                TxmFindItem frmFind = null;
                // Empty text, non-numeric text and unknown IDs end here. An open find window among
                // the main form's MDI children is reused and retargeted, otherwise a new one is
                // created; the user's choice comes back through findItem_OnItemSelected.
                foreach (var form in mParentForm.MdiChildren)
                {
                    if (form.GetType() == typeof(TxmFindItem))
                    {
                        frmFind = form as TxmFindItem;
                        break;
                    }
                }
                if (frmFind != null)
                {
                    frmFind.Transmitter = txm;
                    frmFind.SelectedItem = item;
                    frmFind.SearchText = defaultText;
                }
                else
                {
                    frmFind = new TxmFindItem(txm, item, defaultText);
                }
                frmFind.MdiParent = mRibbon.Parent as Form;
                frmFind.VisualStyle = mRibbon.VisualStyle;
                frmFind.OnItemSelected += new TxmFindItem.OnItemSelectedEventHandler(findItem_OnItemSelected);
                frmFind.Show();
            }
            // False unless an item was found and read or selected; opening the find window returns
            // false.
            return bRet;
        }

        /// <summary>
        /// Selects the previous or the next item in the item combo box.
        /// </summary>
        /// <param name="itemsComboBox">The combo box to control.</param>
        /// <param name="direction"><see cref="WinSD9TxmExplorer.FindDirectionEnum"/></param>
        /// <returns>boolean</returns>
        public bool SelectItem(RibbonComboBox itemsComboBox, FindDirectionEnum direction)
        {
            // Example: with 5 entries at index 4, NextItem does nothing; at index -1, NextItem
            // moves to 0 while PreviousItem does nothing. After a move the item is read
            // explicitly, because the key handler set mTextEntryISR to suppress the read from the
            // index change.
            bool ret = false;
            if (direction == FindDirectionEnum.NextItem)
            {
                if (itemsComboBox.SelectedIndex + 1 < itemsComboBox.Items.Count)
                {
                    itemsComboBox.SelectedIndex += 1;
                    ExecReadItem();
                    mRibbon.Focus();
                }
            }
            else
            {
                if (itemsComboBox.SelectedIndex > 0)
                {
                    itemsComboBox.SelectedIndex -= 1;
                    ExecReadItem();
                    mRibbon.Focus();
                }
            }
            return ret;
        }

        /// <summary>
        /// Browse(Item Evaluate)을 열어줌
        /// rbutTxmBrowser 버튼
        /// blue notebook icon
        /// </summary>
        /// <returns>boolean</returns>
        private bool ShowTxmBrowser()
        {
            // Every open browser window receives the current item, or the comma-separated combo
            // text as several items, and is activated. A new browser is created only when none is
            // open.
            bool ret = false;
            Form parent = mRibbon.Parent as Form;
            TxmBrowser frm = null;

            foreach (var form in parent.MdiChildren)
            {
                if (form.GetType() == typeof(TxmBrowser))
                {
                    frm = form as TxmBrowser;
                    if (mItemsComboBox.Text.Contains(","))
                    {
                        frm.AppendItems(GetCurrentTransmitter(), mItemsComboBox.Text);
                    }
                    else
                    {
                        frm.AppendItem(GetCurrentTransmitter(), GetCurrentItem());
                    }
                    frm.Activate();
                }
            }

            if (frm == null)
            {
                // A new browser is seeded with the comma text only when no item is selected;
                // otherwise it opens empty. True is returned in every case.
                if (GetCurrentItem() == null && mItemsComboBox.Text.Contains(","))
                {
                    frm = new TxmBrowser(GetCurrentTransmitter(), mItemsComboBox.Text);
                }
                else
                {
                    frm = new TxmBrowser();
                }
                frm.MdiParent = mRibbon.Parent as Form;
                frm.VisualStyle = mRibbon.VisualStyle;
                frm.Show();
                ret = true;
            }
            else
                ret = true;
            return ret;
        }

        /// <summary>
        /// Change Item List depend on a Error
        /// </summary>
        /// <returns>boolean</returns>
        public bool ShowErrorHistory()
        {
            // Reads the transmitter's error-history item when it defines one. The answer is shown
            // by OnTxmExplorerComplete like any other read.
            bool ret = false;
            // Get the current transmitter
            IWSD9Transmitter txm = GetCurrentTransmitter();
            if (txm != null &&
                txm.ErrorHistoryItem != null)
            {
                ReadItem(txm, txm.ErrorHistoryItem);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        ///  rtgUnits의 ToggleGroup을 clear
        /// </summary>
        private void ClearUnits()
        {
            // Empties only the unit buttons, leaving the unit-system group in place.
            RibbonToggleGroup rtgUnits = mUnitsSplitButton.Items["rtgUnits"] as RibbonToggleGroup;

            if (rtgUnits != null)
                rtgUnits.Items.Clear();
        }

        private bool AddUnits(
            IWSD9Transmitter txm,
            WSD9Item item,
            int variableID)
        {
            // Rebuilds the whole Units drop-down: a toggle group for the three unit systems, a
            // separator, and a toggle group with the units of the variable's dimension. The
            // caption starts as "[-]" and becomes the title of the variable's current unit when
            // that unit is listed.
            bool ret = false;

            // "Units" split button
            mUnitsSplitButton.Text = "[-]";
            mUnitsSplitButton.Items.Clear();

            // "rtgUnitSystem"
            RibbonToggleGroup rtgUnitSystem = new RibbonToggleGroup();
            rtgUnitSystem.Name = "rtgUnitSystem";
            rtgUnitSystem.AllowAllButtonsUp = false;
            mUnitsSplitButton.Items.Add(rtgUnitSystem);

            bool blocked = false;
            // Each unit-system button starts pressed only when it matches the collection's current
            // system, so exactly one of the three is pressed.
            blocked = (txm.Items.UnitSystem == WSD9Utility.UnitSystemEnum.AllUnits);

            // mRtbarItemValue
            // "rbutUnitSystemAll"
            rtgUnitSystem.Items.Add(CreateUnitSystemButton(HKeyrbutUnitSystemAll,
                                                           HKeyrbutUnitSystemAllTTip,
                                                           Properties.Resources.unitSysAllSmall,
                                                           WSD9Utility.UnitSystemEnum.AllUnits,
                                                           blocked));
            // "rbutUnitSystemMetric"
            blocked = (txm.Items.UnitSystem == WSD9Utility.UnitSystemEnum.Metric);
            rtgUnitSystem.Items.Add(CreateUnitSystemButton(HKeyrbutUnitSystemMetric,
                                                           HKeyrbutUnitSystemMetricTTip,
                                                           Properties.Resources.unitSysMetricSmall,
                                                           WSD9Utility.UnitSystemEnum.Metric,
                                                           blocked));
            // "rbutUnitSystemEnglish"
            blocked = (txm.Items.UnitSystem == WSD9Utility.UnitSystemEnum.English);
            rtgUnitSystem.Items.Add(CreateUnitSystemButton(HKeyrbutUnitSystemEnglish,
                                                           HKeyrbutUnitSystemEnglishTTip,
                                                           Properties.Resources.unitSysEnglishSmall,
                                                           WSD9Utility.UnitSystemEnum.English,
                                                           blocked));

            // Separator
            mUnitsSplitButton.Items.Add(new RibbonSeparator());

            RibbonToggleGroup rtgUnits = new RibbonToggleGroup();
            rtgUnits.Name = "rtgUnits";
            rtgUnits.AllowAllButtonsUp = false;
            mUnitsSplitButton.Items.Add(rtgUnits);

            /*
             * Create the list of available units and 
             * the decimals increment and decement buttons
             */
            bool available = false;
            try
            {
                WSD9Variable variable = item.Variables[variableID];
                // ParentValueAndUnit/PON Variable Fixing
                if (item.Variables[0].ParentID > 0)
                {
                    WSD9Item parentItem = txm.Items.GetItem(item.Variables[0].ParentID);
                    if (parentItem != null)
                    {
                        WSD9Variable parentVariable = parentItem.Variables[0];
                        if (!string.IsNullOrEmpty(parentVariable.List) && parentVariable.Value != null)
                        {
                            int relItemID = WSD9Utility.lsCInt(parentVariable.Value.ToString());
                            WSD9Item relItem = txm.Items.GetItem(relItemID);
                            variable.Dimension = relItem.Variables[0].Dimension;
                        }
                    }
                }

                // Dimension 0 means no units: the drop-down is disabled and, for single-variable
                // items, both decimals buttons as well.
                if (variable.Dimension > 0)
                {
                    available = true;
                    foreach (WSD9Unit unit in
                        txm.Dimensions[variable.Dimension].Units)
                    {
                        // Example: with the collection set to Metric, an English unit is hidden
                        // and a Metric unit shown. With the collection on AllUnits both are shown,
                        // and units of any other system always appear.
                        bool compatible = false;
                        WSD9Utility.UnitSystemEnum unitSystem = unit.UnitSystem;
                        if (unitSystem == WSD9Utility.UnitSystemEnum.Metric || unitSystem == WSD9Utility.UnitSystemEnum.English)
                        {
                            unitSystem = txm.Items.UnitSystem;
                            if (unitSystem == WSD9Utility.UnitSystemEnum.Metric || unitSystem == WSD9Utility.UnitSystemEnum.English)
                                compatible = unit.UnitSystem == txm.Items.UnitSystem;
                            else
                                compatible = true;
                        }
                        else
                            // Always compatible
                            compatible = true;

                        if (compatible)
                        {
                            RibbonToggleButton rbut = new RibbonToggleButton();
                            rbut.Text = unit.Title;
                            rbut.SmallImage = null;
                            if (variable.Unit == unit.UnitID)
                            {
                                rbut.Pressed = true;
                                mUnitsSplitButton.Text = unit.Title;
                            }
                            else
                                rbut.Pressed = false;
                            rbut.Tag = unit;
                            rbut.Click += new EventHandler(OnUnitMenuItemClick);
                            rtgUnits.Items.Add(rbut);
                        }
                    }
                }
                mUnitsSplitButton.Enabled = available;

                // Decimals range from 0 to 7: Dec is disabled at 0 and Inc at 7. Multi-variable
                // items follow this rule even when no units are available.
                if (item.Variables.Count > 1)
                {
                    if (variable.Decimals <= 0)
                        mDecDecimalsButton.Enabled = false;
                    else
                        mDecDecimalsButton.Enabled = true;
                    if (variable.Decimals >= 7)
                        mIncDecimalsButton.Enabled = false;
                    else
                        mIncDecimalsButton.Enabled = true;
                }
                else if (available)
                {
                    if (variable.Decimals <= 0)
                        mDecDecimalsButton.Enabled = false;
                    else
                        mDecDecimalsButton.Enabled = true;
                    if (variable.Decimals >= 7)
                        mIncDecimalsButton.Enabled = false;
                    else
                        mIncDecimalsButton.Enabled = true;
                }
                else
                {
                    mIncDecimalsButton.Enabled = false;
                    mDecDecimalsButton.Enabled = false;
                }
            }
            catch
            {
                // Any exception in the block is swallowed, for example from a parent value that
                // names no existing item. The controls keep whatever state they had reached.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Reads an item from the current transmitter for the variable Value field.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/>: The transmitter to work with.</param>
        /// <param name="item"><see cref="WSD9Item"/>: The item to read.</param>
        /// <returns>boolean</returns>
        private bool ReadItem(IWSD9Transmitter txm, WSD9Item item)
        {
            // The value box is cleared so no stale value shows while waiting. The item's
            // UsageCount is raised, which feeds GetMostFrequentlyUsed for the Read drop-down.
            bool ret = false;

            if (txm == null || item == null)
                return ret;
            mItemValueTextBox.Text = string.Empty;
            item.UsageCount++;
            // The read is asynchronous; the value appears later through OnTxmExplorerComplete, the
            // callback passed here.
            ret = txm.ReadTxm(item, OnTxmExplorerComplete, true);
            return ret;
        }

        /// <summary>
        /// Writes the to the selected transmitter the item value from the current variable.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/>: The transmitter to work with.</param>
        /// <param name="item"><see cref="WSD9Item"/>: The item to write.</param>
        /// <returns>boolean</returns>
        private bool WriteItem(IWSD9Transmitter txm,
                               WSD9Item item)
        {
            // Only single-variable items are written; others return false and nothing is sent. The
            // value box text, cleaned by lsCFix, is stored into variable 0 before the asynchronous
            // write, whose completion also arrives in OnTxmExplorerComplete.
            bool ret = false;
            if (txm == null || item == null)
                return false;
            if (item.Variables.Count == 1)
            {
                // Remove the blanks from the input
                string inputValue = WSD9Utility.lsCFix(mItemValueTextBox.Text);
                // Input item value
                txm.SetItemValue(inputValue, item, 0);
                ret = txm.WriteTxm(item, OnTxmExplorerComplete, true);
            }
            return ret;
        }

        /// <summary>
        /// Shows a new item in the 아이템 도구 모음 and the 아이템 값 도구 모음.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        /// <param name="item"><see cref="WSD9Item"/></param>
        /// <param name="variable"><see cref="WSD9Variable"/></param>
        /// <returns>boolean</returns>
        private bool ShowItem(IWSD9Transmitter txm, WSD9Item item,
                              WSD9Variable variable)
        {
            // Branches on the item's shape. One variable without a list gets the editable text box
            // and units, one variable with a list gets the drop-down from ShowListItem, and
            // several variables go to the record editor window.
            if (txm == null || item == null || variable == null)
                return false;
            bool ret = false;

            mItemsComboBox.ToolTip = item.Help;

            if (item.Variables.Count == 1)
            {

                // Only a List equal to the empty string counts as a plain value; any other value,
                // including null, takes the list path.
                if (item.Variables[0].List == string.Empty)
                {
                    // 1. Left-side list box section.
                    mItemValueList.Visible = false;
                    // 2. Right-side text box section.
                    mItemValueTextBox.Visible = true;
                    mItemValueTextBox.Enabled = true;
                    mItemValueTextBox.Text = txm.GetItemValue(item, variable.VarID,
                                                              WSD9Utility.ItemDisplayMode.ValueOnly,
                                                              true);
                    // Units and decimals buttons are rebuilt for the variable shown.
                    ret = AddUnits(txm, item, variable.VarID);
                }
                else
                {
                    ShowListItem(txm, item, variable);
                }
            }
            else
            {
                // A clean multi-variable item is handed to the record editor and the value toolbar
                // is disabled; a dirty one only shows "?".
                if (!item.Dirty)
                {
                    FindRecordEditor(item);
                    mUnitsSplitButton.Text = "[-]";   // not set
                    mItemValueList.Visible = false;
                    mItemValueTextBox.Visible = true;
                    mItemValueTextBox.Text = string.Empty;
                    mItemValueTextBox.Enabled = false;
                    mIncDecimalsButton.Enabled = false;
                    mDecDecimalsButton.Enabled = false;
                }
                else
                {
                    mItemValueList.Visible = false;
                    mItemValueTextBox.Visible = true;
                    mItemValueTextBox.Text = "?";
                    mItemValueTextBox.Enabled = false;
                    mIncDecimalsButton.Enabled = false;
                    mDecDecimalsButton.Enabled = false;
                }
            }
            // The symbol display and the Read drop-down are refreshed for every item shape.
            ShowItemSymbol(item);
            CreateMostFrequentlyUsedItemsList(txm);
            return ret;
        }

        private void SelectItemsComboBox()
        {
            // DoEvents lets the tab switch be processed before focus moves into the combo's text
            // box.
            if (mTabAccess != null && mItemsComboBox != null)
            {
                mTabAccess.Selected = true;
                Application.DoEvents();
                mItemsComboBox.TextBox.Focus();
            }
        }

        private bool SelectItemsComboBox(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // After a read, focus returns to the items combo for the next item; after a write, it
            // goes to whichever value control is visible. Any exception while resolving the
            // command type returns false instead of propagating.
            bool ret = false;
            try
            {
                switch (e.Entry.Transmitter.Protocols.Active.CommandType)
                {
                    case CommandTypeEnum.ReadCommand:
                        SelectItemsComboBox();
                        ret = true;
                        break;
                    case CommandTypeEnum.WriteCommand:
                        SelectItemValueComboBox();
                        ret = true;
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        private void SelectItemValueComboBox()
        {
            // The list wins when visible. ShowItem and ShowListItem never leave the list and the
            // text box both visible.
            if (mTabAccess != null && mItemValueList != null && mItemValueTextBox != null)
            {
                mTabAccess.Selected = true;
                Application.DoEvents();
                if (mItemValueList.Visible)
                {
                    mItemValueList.TextBox.Focus();
                }
                else if (mItemValueTextBox.Visible)
                {
                    mItemValueTextBox.TextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Takes the symbol of variable 0, or empty text when there is none, and writes it to row 0
        /// of the display. The fixed widths of the symbol host and the three text areas are applied
        /// on every call. Returns the symbol shown.
        /// </summary>
        private string ShowItemSymbol(WSD9Item item)
        {
            string symbole = string.Empty;
            if ((item != null) && (item.Variables.Count > 0) && !string.IsNullOrEmpty(item.Variables[0].Symbol))
                symbole = item.Variables[0].Symbol;
            var host = mItemsToolBar.Items["dmxItemSymbol"] as DMXDisplayHost;
            host.Visible = true;
            host.Width = 90;
            mItemValueList.TextAreaWidth = 278;
            mItemValueTextBox.TextAreaWidth = 290;
            mItemsComboBox.TextAreaWidth = 188;
            if (string.IsNullOrEmpty(symbole))
                mItemSymbol.SetText(0, string.Empty, true);
            else
                mItemSymbol.SetText(0, symbole, true);
            return symbole;
        }

        /// <summary>
        /// Select a list element in the item value combo box.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        /// <param name="item"><see cref="WSD9Item"/></param>
        /// <param name="variable"><see cref="WSD9Variable"/></param>
        /// <returns>boolean</returns>
        private bool ShowListItem(IWSD9Transmitter txm, WSD9Item item,
                                  WSD9Variable variable)
        {
            // The list is looked up by the name in variable.List. If it is unknown, the drop-down
            // is emptied, nothing else changes and false is returned.
            if (txm == null || item == null || variable == null)
                return false;
            bool ret = false;
            WSD9List list = txm.Lists.GetList(variable.List);

            // 1) mItemValueList
            mItemValueList.Items.Clear();

            if (list != null)
            {
                string title = string.Empty;          // show title
                string selectTitle = string.Empty;    // select title

                foreach (WSD9ListElement element in list.ListElements)
                {
                    RibbonButton rbut = new RibbonButton();
                    // For the parent-name, value, unit and value-and-unit item functions, element
                    // values are item IDs, so each entry shows the referenced item's title.
                    // Example: element value "12" shows item 12's TitleForList when it exists,
                    // otherwise "12, not defined item".
                    string itemFncName = txm.ItemFunctions.GetItemFunction(variable.ItemFunction).TypeName.Trim().ToLower();
                    if (itemFncName == "parentname" ||
                        itemFncName == "parentvalue" ||
                        itemFncName == "parentunit" ||
                        itemFncName == "parentvalueandunit")
                    {
                        title = string.Format("{0}, not defined item", element.Value);
                        WSD9Item refItem = txm.Items.GetItem(WSD9Utility.lsCInt(element.Value));

                        if (refItem != null)
                            title = refItem.TitleForList;

                        // The entry whose value equals the variable's current value as a string
                        // becomes the combo text. If none matches, the text stays empty.
                        if (variable.Value != null)
                        {
                            if (element.Value == variable.Value.ToString())
                                selectTitle = title;
                        }

                        rbut.Text = title;
                        rbut.Tag = element.Value;
                    }
                    else
                    {
                        title = element.Title;

                        if (variable.Value != null)
                        {
                            if (element.Value == variable.Value.ToString())
                                selectTitle = title;
                        }

                        rbut.Text = title;
                        rbut.Tag = element.Value;
                    }
                    // Each entry keeps the element value in Tag;
                    // OnItemValueListSelectedIndexChanged writes it back into variable 0.
                    mItemValueList.Items.Add(rbut);
                }
                
                mItemValueList.Text = selectTitle;
                mItemValueList.Visible = true;
                mItemValueTextBox.Visible = false;
                ret = AddUnits(txm, item, variable.VarID);
            }
            return ret;
        }

        private bool FindRecordEditor(WSD9Item item)
        {
            // Same reuse rule as ShowTxmBrowser but always with the given item. The item is
            // appended to each open browser, or a new browser is opened on it.
            bool ret = false;
            Form parent = mRibbon.Parent as Form;
            TxmBrowser frm = null;

            foreach (var form in parent.MdiChildren)
            {
                if (form.GetType() == typeof(TxmBrowser))
                {
                    frm = form as TxmBrowser;
                    frm.AppendItem(GetCurrentTransmitter(), item);
                    frm.Activate();
                }
            }
            if (frm == null)
            {
                frm = new TxmBrowser(GetCurrentTransmitter(), item);
                frm.MdiParent = mRibbon.Parent as Form;
                frm.VisualStyle = mRibbon.VisualStyle;
                frm.Show();
                ret = true;
            }
            else
                ret = true;
            return ret;
        }

        private bool FindAndSelectItem(WSD9Item item)
        {
            // Matches by ItemID against each entry's Tag and selects the first hit, which fires
            // the combo's selection-changed handler. Returns false when the item is not listed.
            bool bRet = false;
            foreach (RibbonButton btn in mItemsComboBox.Items)
            {
                if ((btn.Tag as WSD9Item).ItemID == item.ItemID)
                {
                    bRet = true;
                    mItemsComboBox.SelectedItem = btn;
                    break;
                }
            }
            return bRet;
        }

        private bool CreateMostFrequentlyUsedItemsList(IWSD9Transmitter transmitter)
        {
            // Asks for at most ten items ordered by usage and rebuilds the Read drop-down only
            // when that list differs from the one last shown. The drop-down holds a clear-list
            // entry (disabled when empty), a separator when items follow, then one entry per item.
            bool ret = false;
            List<WSD9Item> itemList = transmitter.Items.GetMostFrequentlyUsed(10);
            if (!IsMostFrequentlyUsedItemsListChanged(itemList))
                return ret;
            MostFrequentlyUsedItems = itemList;
            mReadItemButton.Items.Clear();
            RibbonButton btn = new RibbonButton();
            btn.Text = GetText(HKeyttipClearMostFreqUsedList);
            btn.Tag = transmitter;
            btn.SmallImage = Properties.Resources.cmd_delete;
            btn.Click += OnClearMostFrequentlyUsedItemsList_Click;
            btn.Enabled = itemList.Count > 0;
            mReadItemButton.Items.Add(btn);
            if (itemList.Count > 0)
                mReadItemButton.Items.Add(new RibbonSeparator());
            foreach (WSD9Item item in itemList)
            {
                AddItemButton(mReadItemButton, item);
            }
            return ret;
        }

        /// <summary>
        /// The clear entry carries its transmitter in Tag. Usage counts are reset and the drop-down
        /// is rebuilt, which only happens if the new list compares as changed.
        /// </summary>
        void OnClearMostFrequentlyUsedItemsList_Click(object sender, EventArgs e)
        {
            RibbonButton btn = sender as RibbonButton;
            if (btn == null || btn.Tag == null)
                return;
            IWSD9Transmitter transmitter = btn.Tag as IWSD9Transmitter;
            if (transmitter != null)
            {
                transmitter.Items.ClearUsageCount();
                CreateMostFrequentlyUsedItemsList(transmitter);
            }
        }

        private bool AddItemButton(RibbonSplitButton refreshButton, WSD9Item item)
        {
            bool ret = false;
            if (refreshButton == null || item == null)
                return ret;
            // Tag holds the item that OnRefreshItemButton_Click selects and reads.
            RibbonButton btn = new RibbonButton();
            btn.Tag = item;
            btn.Text = item.TitleForList;
            btn.ToolTip = item.Help;
            btn.SmallImage = Properties.Resources.PropertiesHS;
            btn.Click += OnRefreshItemButton_Click;
            refreshButton.Items.Add(btn);
            btn = null;
            ret = true;
            return ret;
        }

        /// <summary>
        /// Clears the typing flag, selects the item in the combo, and then runs the same lookup as
        /// the Read button with the combo's text.
        /// </summary>
        void OnRefreshItemButton_Click(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            RibbonButton btn = sender as RibbonButton;
            if (btn == null || btn.Tag == null)
                return;
            WSD9Item item = btn.Tag as WSD9Item;
            if (item == null)
                return;
            mTextEntryISR = false;
            FindAndSelectItem(item);
            FindTxmItem(mItemsComboBox.Text);
        }

        /// <summary>
        /// Compares by count, then by ItemID position by position. Example: [5, 9] against [9, 5]
        /// is a change, while the same IDs in the same order are not. On the first call no list is
        /// stored yet, so the new one is stored and a change reported.
        /// </summary>
        private bool IsMostFrequentlyUsedItemsListChanged(List<WSD9Item> list)
        {
            bool ret = false;
            if (MostFrequentlyUsedItems == null)
            {
                MostFrequentlyUsedItems = list;
                ret = true;
            }
            else
            {
                if (list.Count != MostFrequentlyUsedItems.Count)
                {
                    ret = true;
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        WSD9Item item = list[i];
                        WSD9Item item2 = MostFrequentlyUsedItems[i];
                        if (item.ItemID != item2.ItemID)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the <see cref="System.Globalization.CultureInfo"/> used in number conversions. 
        /// Just used instead of <see cref="System.Globalization.CultureInfo.CurrentCulture"/>.
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get { return mCulture; }
            set { mCulture = value; }
        }

        /// <summary>
        /// Gets the <see cref="IWSD9Transmitter"/> selected.
        /// </summary>
        public IWSD9Transmitter Txm { get { return GetCurrentTransmitter(); } }

        /// <summary>
        /// Gets <see cref="WSD9Item"/> selected.
        /// </summary>
        public WSD9Item Item { get { return GetCurrentItem(); } }

        /// <summary>
        /// Gets the most frequently used items list.
        /// </summary>
        public List<WSD9Item> MostFrequentlyUsedItems { get; private set; }

        #endregion

        #region Common event handlers

        /// <summary>
        /// 하위 송신기 리스트 선택시 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTransmitterMenuItemClick(object sender, EventArgs e)
        {
            // The sender is the transmitter's toggle button from AddTransmitters.
            ChangeTransmitter(sender);
        }

        /// <summary>
        /// 송신기 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="readDefaultItem">Read default item</param>
        void ChangeTransmitter(object sender, bool readDefaultItem = true)
        {
            // sender must be a RibbonToggleButton whose Tag is a transmitter. Any exception during
            // the switch is swallowed, leaving the UI as far as it got.
            try
            {
                // Clear the most frequently used items
                if (MostFrequentlyUsedItems != null)
                    MostFrequentlyUsedItems.Clear();
                // Get the new transmitter from tag field
                IWSD9Transmitter txm = ((RibbonToggleButton)sender).Tag as IWSD9Transmitter;
                // Activate the transmitter
                mTxms.SetActiveTxm(txm.Index);
                // Update split button large and small images
                if (txm.LargeImage != null)
                {
                    mSplitButTxms.LargeImage = txm.LargeImage;
                    mSplitButTxms.SmallImage = txm.SmallImage;
                }
                else
                {
                    mSplitButTxms.LargeImage = Properties.Resources.transmitters;
                    mSplitButTxms.SmallImage = Properties.Resources.transmitters;
                }
                // Show selected transmitter
                ShowCurrentTxm(txm);
                // Add the proper instruments to combo box
                AddTransmitterItems(txm, null, false);
                // Find the instrument and read value
                if(readDefaultItem)
                    FindAndSelectItem(txm.DefaultItem);
                // Update communication status line
                mComInfo.SmallImage = Properties.Resources.comIdle;
                // The status line goes back to idle because the earlier status belonged to the
                // previous transmitter.
                mComInfo.Text = GetText(HKeyComInfoOk);
                mStatusBar.Refresh();
                // Update title of group "Access"
                mGroupAccess.Text = GetGroupAccessTitle(); 
            }
            catch { }
        }

        void OnTransmitters_Click(object sender, EventArgs e)
        {
            // A mismatch between toggle buttons and collection count means transmitters were added
            // or removed, and it triggers a full Refresh from the global collection. The config
            // editor is enabled only when a password is set.
            RibbonToggleGroup rtgTxms = mSplitButTxms.Items["rtgTxms"] as RibbonToggleGroup;
            if (rtgTxms == null)
                return;
            if (rtgTxms.Items.Count != mTxms.Count)
                Refresh(WinSD9Globals.Transmitters, WinSD9Globals.Localizer.Languages.ActiveLanguageID);
            if (mTxmsConfigEditorButton != null)
                mTxmsConfigEditorButton.Enabled = WinSD9Globals.Settings.IsPasswordSet();
            mGroupAccess.Text = GetGroupAccessTitle();
        }

        /// <summary>
        /// "송신기 관리자" 메뉴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTransmittersManagerClick(object sender, EventArgs e)
        {
            ShowTransmitterManager();
        }

        /// <summary>
        /// Config Editor 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTxmsConfigEditorButtonClick(object sender, EventArgs e)
        {
            // Edits the active transmitter's config file modally, then reloads that file and
            // refreshes the whole explorer so changed items, lists and tabs are shown.
            if (Txm != null)
            {
                WSD9ConfigEditor.Editor editor = new WSD9ConfigEditor.Editor(WinSD9Globals.Settings, Txm.TxmConfigFileName, Path.Combine(Application.StartupPath, "Transmitters"));
                editor.ShowDialog(mParentForm);
                editor.Dispose();
                Txm.Load(Txm.TxmConfigFileName);
                Refresh(WinSD9Globals.Transmitters, WinSD9Globals.Localizer.Languages.ActiveLanguageID);
            }
        }

        /// <summary>
        /// Unit 시스템 변경 이벤트 전달
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnitSystemClick(object sender, EventArgs e)
        {
            RibbonToggleButton btn = (RibbonToggleButton)sender;
            if (btn != null && btn.Tag != null)
            {
                // Unboxes the UnitSystemEnum that CreateUnitSystemButton stored in Tag.
                WSD9Utility.UnitSystemEnum unitSystem = (WSD9Utility.UnitSystemEnum)btn.Tag;
                ChangeUnitSystem(unitSystem);
            }
        }

        /// <summary>
        /// rcmbItems control의 Text값 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnItemsComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while mTextEntryISR is set, so digit typing and arrow navigation do not
            // start a read for every intermediate selection.
            if (mTextEntryISR)
                return;
            ExecReadItem();
        }

        void OnReadItemButtonClick(object sender, EventArgs e)
        {
            mTextEntryISR = false;
            FindTxmItem(mItemsComboBox.Text);
        }

        /// <summary>
        /// READ 버튼 KeyDown시 FindTxmItem()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnItemsComboBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter clears the flag and looks up the typed text. Up and Down set the flag and move
            // the selection, which SelectItem reads once. Digits set the flag so the combo's own
            // selection changes while typing do not read. SuppressKeyPress keeps Enter from
            // reaching the control.
            switch (e.KeyCode)
            {
                // 엔터
                case Keys.Enter:
                    mTextEntryISR = false;
                    e.SuppressKeyPress = true;
                    FindTxmItem(mItemsComboBox.Text);
                    // Off clipping sounds..
                    e.Handled = true;
                    break;
                // 위 방향키
                case Keys.Up:
                    mTextEntryISR = true;
                    SelectItem(mItemsComboBox, FindDirectionEnum.PreviousItem);
                    // Off clipping sounds..
                    e.Handled = true;
                    break;
                // 아래 방향키
                case Keys.Down:
                    mTextEntryISR = true;
                    SelectItem(mItemsComboBox, FindDirectionEnum.NextItem);
                    // Off clipping sounds..
                    e.Handled = true;
                    break;
                // 항목 텍스트상자의 숫자 방향키로 인한 READ 버튼 상태 true 
                case Keys.D0:
                case Keys.D1:
                case Keys.D2:
                case Keys.D3:
                case Keys.D4:
                case Keys.D5:
                case Keys.D6:
                case Keys.D7:
                case Keys.D8:
                case Keys.D9:
                case Keys.NumPad0:
                case Keys.NumPad1:
                case Keys.NumPad2:
                case Keys.NumPad3:
                case Keys.NumPad4:
                case Keys.NumPad5:
                case Keys.NumPad6:
                case Keys.NumPad7:
                case Keys.NumPad8:
                case Keys.NumPad9:
                    mTextEntryISR = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 항목 값을 읽음
        /// </summary>
        /// <returns></returns>
        private bool ExecReadItem()
        {
            bool bRet = false;
            // The symbol is updated at once, before the asynchronous read answers.
            if (mLoading)
                return bRet;
            IWSD9Transmitter txm = GetCurrentTransmitter();
            WSD9Item item = GetCurrentItem();
            WSD9Variable variable = GetCurrentVariable();
            ShowItemSymbol(item);

            bRet = ReadItem(txm, item);
            return bRet;
        }

        /// <summary>
        /// Reads by item ID on the active transmitter without touching the combo selection or the
        /// symbol; an unknown ID returns false.
        /// </summary>
        private bool ExecReadItem(int itemID)
        {
            bool bRet = false;
            if (mLoading)
                return bRet;
            IWSD9Transmitter txm = GetCurrentTransmitter();
            if (txm != null)
            {
                WSD9Item item = txm.Items.GetItem(itemID);
                if (item != null)
                    bRet = ReadItem(txm, item);
            }
            return bRet;
        }

        private void OnTxmExplorerComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Shows the entry's ItemUser instead of Item when it is set and differs. The variable
            // passed is variable 0 of the combo's current item.
            WSD9Item txmItem = e.Entry.Item;
            if (e.Entry.ItemUser != null && e.Entry.ItemUser != e.Entry.Item)
                txmItem = e.Entry.ItemUser;
            ShowItem(e.Entry.Transmitter,
                     txmItem,
                     GetCurrentVariable());
            // Queued: its DoEvents would run a click made meanwhile (e.g. a backup's Start) inside
            // the communication timer's Tick, which Mono does not tick again until it returns.
            mParentForm.BeginInvoke(new Action(() => SelectItemsComboBox(e)));
        }

        /// <summary>
        /// 쓰기 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWriteItemButtonClick(object sender, EventArgs e)
        {
            ExecWriteItem();
        }

        /// <summary>
        /// 항목의 텍스트박스 숫자에서 엔터를 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemValueTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter writes the typed value; SuppressKeyPress keeps the key from reaching the text
            // box.
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                ExecWriteItem();
            }
        }

        /// <summary>
        /// Write item to transmitter
        /// </summary>
        /// <returns></returns>
        private bool ExecWriteItem()
        {
            bool bRet = false;
            if (mLoading)
                return bRet;
            IWSD9Transmitter txm = GetCurrentTransmitter();
            WSD9Item item = GetCurrentItem();
            WSD9Variable variable = GetCurrentVariable();
            bRet = WriteItem(txm, item);
            return bRet;
        }

        private void OnFindItemButtonClick(object sender, EventArgs e)
        {
            // Empty text always skips the lookup in FindTxmItem and opens the find window.
            FindTxmItem(string.Empty);
        }

        void findItem_OnItemSelected(object sender, TxmFindItem.FindItemEventArgs e)
        {
            // An item from the active transmitter is selected and read. Otherwise the matching
            // toggle button is pressed, that transmitter is activated and its items loaded, and
            // the status line is reset as in ChangeTransmitter before the item is selected and
            // read.
            if (e.SelectedItem != null)
            {
                IWSD9Transmitter txm = GetCurrentTransmitter();
                if(txm != null && txm == e.Transmitter)
                {
                    FindAndSelectItem(e.SelectedItem);
                    ExecReadItem();
                    return;
                }
                RibbonToggleGroup rbutGroupTransmitter = mSplitButTxms.Items["rtgTxms"] as RibbonToggleGroup;
                if (rbutGroupTransmitter != null)
                {
                    foreach (RibbonToggleButton rbut in rbutGroupTransmitter.Items)
                    {
                        IWSD9Transmitter btxm = rbut.Tag as IWSD9Transmitter;
                        if (btxm == e.Transmitter)
                        {
                            rbut.Pressed = true;
                            mTxms.SetActiveTxm(btxm.Index);
                            ShowCurrentTxm(btxm);
                            AddTransmitterItems(btxm, null, false);
                            FindAndSelectItem(e.SelectedItem);
                            mComInfo.SmallImage = Properties.Resources.comIdle;
                            mComInfo.Text = GetText(HKeyComInfoOk);
                            mStatusBar.Refresh();
                            ExecReadItem();
                        }
                    }
                }
            }
        }

        void OnItemValueListSelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a list entry stores its Tag value into variable 0 and starts a write at
            // once, with no separate Write click.
            RibbonButton selectedIndex = mItemValueList.SelectedItem;
            if (selectedIndex != null)
            {
                object value = selectedIndex.Tag;
                WSD9Item item = GetCurrentItem();
                if (item != null)
                {
                    item.Variables[0].Value = value;
                    ExecWriteItem();
                }
            }
        }

        private void OnTxmBrowserButton_Click(object sender, EventArgs e)
        {
            ShowTxmBrowser();
        }

        private void OnComHistoryClick(object sender, EventArgs e)
        {
            // Only one history window exists at a time. It receives all transmitters, and its read
            // and write requests are handled by ReReadItem and ReWriteItem.
            if (mComHistoryForm == null)
            {
                IWSD9Transmitter transmitter = GetCurrentTransmitter();
                WSD9ComHistory comHistory = null;
                if (transmitter != null)
                    comHistory = transmitter.ComHistory;
                mComHistoryForm = new TxmComHistory(mTxms);
                mComHistoryForm.MdiParent = mRibbon.Parent as Form;
                mComHistoryForm.FormClosed += new FormClosedEventHandler(OnComHistoryFormClosed);
                mComHistoryForm.OnReadItem += new TxmComHistory.OnReadItemEventHandler(OnComHistoryReadItem);
                mComHistoryForm.OnWriteItem += new TxmComHistory.OnWriteItemEventHandler(OnComHistoryWriteItem);
                mComHistoryForm.Show();
            }
        }

        private void OnComHistoryFormClosed(object sender, FormClosedEventArgs e)
        {
            // Handlers are removed and the field cleared, so the next click creates a new window
            // and OnComHistoryChanged stops forwarding.
            mComHistoryForm.OnReadItem -= new TxmComHistory.OnReadItemEventHandler(OnComHistoryReadItem);
            mComHistoryForm.OnWriteItem -= new TxmComHistory.OnWriteItemEventHandler(OnComHistoryWriteItem);
            mComHistoryForm = null;
        }

        private void OnComHistoryReadItem(object sender, TxmComHistory.TxmComHistoryEventArgs e)
        {
            ReReadItem(e);
        }

        private void OnComHistoryWriteItem(object sender, TxmComHistory.TxmComHistoryEventArgs e)
        {
            ReWriteItem(e);
        }

        private void OnComHistoryChanged(object sender, WSD9ComHistory.ComHistoryEventArguments e)
        {
            // History changes are dropped while no history window is open.
            if (mComHistoryForm == null)
                return;
            mComHistoryForm.AddNewHistory(e.Entry);
        }

        /// <summary>
        /// The user has clicked the Units drop down button.
        /// </summary>
        /// <param name="sender">The object sender</param>
        /// <param name="e">The event parameter</param>
        private void OnUnitMenuItemClick(object sender, EventArgs e)
        {
            // The chosen unit's ID is stored in variable 0 and the item redrawn, which rebuilds
            // the Units drop-down with the new unit pressed.
            IWSD9Transmitter txm = GetCurrentTransmitter();
            WSD9Item item = GetCurrentItem();
            WSD9Variable variable = GetCurrentVariable();
            if (txm == null || item == null || variable == null)
                return;
            RibbonToggleButton btn = (RibbonToggleButton)sender;
            if (btn != null && btn.Tag != null)
            {
                WSD9Unit unit = btn.Tag as WSD9Unit;
                variable.Unit = unit.UnitID;
                ShowItem(txm, item, variable);
                SelectItemsComboBox();
            }
        }

        /// <summary>
        /// The direction in which the decimals of an item are changed.
        /// </summary>
        private enum SetDecimalsEnum { IncreaseDecimals, DecreaseDecimals };

        /// <summary>
        /// 아이템 값 Decimals 점(.) 위치 감소
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDecDecimalsButtonClick(object sender, EventArgs e)
        {
            SetDecimals(SetDecimalsEnum.DecreaseDecimals);
        }

        /// <summary>
        /// 아이템 값 Decimals 점(.) 위치 증가
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIncDecimalsButtonClick(object sender, EventArgs e)
        {
            SetDecimals(SetDecimalsEnum.IncreaseDecimals);
        }

        /// <summary>
        /// Sets the decimals for selected item.
        /// </summary>
        /// <param name="mode">The <see cref="SetDecimalsEnum"/></param>
        /// <returns>boolean</returns>
        private bool SetDecimals(SetDecimalsEnum mode)
        {
            // Decimals change only for single-variable items that are not dirty; multi-variable
            // items are just redrawn. Example: Decrease at 2 gives 1, and at 0 it stays 0.
            IWSD9Transmitter txm = GetCurrentTransmitter();
            WSD9Item item = GetCurrentItem();
            WSD9Variable variable = GetCurrentVariable();
            if (txm == null || item == null || variable == null)
                return false;
            // Do not adjust decimals if the item is dirty
            if (item.Dirty)
                return false;
            // Single variable type
            if (item.Variables.Count <= 1)
            {
                if (mode == SetDecimalsEnum.DecreaseDecimals)
                {
                    if (variable.Decimals > 0)
                        variable.Decimals--;
                }
                else
                {
                    // Decimals rise up to 7, the limit the Inc button enforces in AddUnits.
                    if (variable.Decimals < 7)
                        variable.Decimals++;
                }
            }
            bool bRet = ShowItem(txm, item, variable);
            SelectItemsComboBox();
            return bRet;
        }

        #endregion

        #region Communication event handlers

        /// <summary>
        /// Attaches the communication and access event handlers of a transmitter.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        public void AttachTxmEventHandlers(IWSD9Transmitter txm)
        {
            // Protocol events are taken from the protocol active at this moment.
            // DetachTxmEventHandlers removes them from whichever protocol is active when it runs,
            // so both calls must see the same active protocol. Removing with new delegate
            // instances works because delegates compare equal by target and method.
            txm.Protocols.Active.OnSending += new OnSendingEventHandler(TxmCom_OnSending);
            txm.Protocols.Active.OnSent += new OnSentEventHandler(TxmCom_OnSent);
            txm.Protocols.Active.OnReceiving += new OnReceivingEventHandler(TxmCom_OnReceiving);
            txm.Protocols.Active.OnReceived += new OnReceivedEventHandler(TxmCom_OnReceived);
            txm.Protocols.Active.OnNoAnswer += new OnNoAnswerEventHandler(TxmCom_OnNoAnswer);
            txm.Protocols.Active.OnComError += new OnComErrorEventHandler(TxmCom_OnComError);
            txm.OnItemReadDenied += new OnItemReadDeniedEventHandler(TxmCom_OnItemReadDenied);
            txm.OnItemWriteDenied += new OnItemWriteDeniedEventHandler(TxmCom_OnItemWriteDenied);
            txm.OnConfigFileLoaded += new OnConfigFileLoadedEventHandler(TxmCom_OnConfigFileLoaded);
            // History changes reach OnComHistoryChanged, which forwards them to an open history
            // window.
            txm.ComHistory.OnChanged += new WSD9ComHistory.OnChangedEventHandler(OnComHistoryChanged);
            mParentForm.IsAnyTransmitterInstalled();
        }

        /// <summary>
        /// Detaches the communication and access event handlers of a transmitter.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        public void DetachTxmEventHandlers(IWSD9Transmitter txm)
        {
            txm.Protocols.Active.OnSending -= new OnSendingEventHandler(TxmCom_OnSending);
            txm.Protocols.Active.OnSent -= new OnSentEventHandler(TxmCom_OnSent);
            txm.Protocols.Active.OnReceiving -= new OnReceivingEventHandler(TxmCom_OnReceiving);
            txm.Protocols.Active.OnReceived -= new OnReceivedEventHandler(TxmCom_OnReceived);
            txm.Protocols.Active.OnNoAnswer -= new OnNoAnswerEventHandler(TxmCom_OnNoAnswer);
            txm.Protocols.Active.OnComError -= new OnComErrorEventHandler(TxmCom_OnComError);
            txm.OnItemReadDenied -= new OnItemReadDeniedEventHandler(TxmCom_OnItemReadDenied);
            txm.OnItemWriteDenied -= new OnItemWriteDeniedEventHandler(TxmCom_OnItemWriteDenied);
            txm.OnConfigFileLoaded -= new OnConfigFileLoadedEventHandler(TxmCom_OnConfigFileLoaded);
            txm.ComHistory.OnChanged -= new WSD9ComHistory.OnChangedEventHandler(OnComHistoryChanged);
            mParentForm.IsAnyTransmitterInstalled();
        }

        private void TxmCom_OnConfigFileLoaded(object Sender, EventArgs e)
        {
            // A reloaded configuration reruns Initialize so the transmitter and item lists reflect
            // the new file.
            Initialize(false);
        }

        private void TxmCom_OnSending(object sender, WSD9TxmComEventArgs e)
        {
            mComInfo.SmallImage = Properties.Resources.comSend;
            mComInfo.Text = GetText(HKeyComInfoSend);
            mStatusBar.Refresh();
        }

        private void TxmCom_OnSent(object sender, WSD9TxmComEventArgs e)
        {
            // Only the icon goes back to idle; the sending text stays until a receive handler
            // replaces it.
            mComInfo.SmallImage = Properties.Resources.comIdle;
            mStatusBar.Refresh();
        }

        private void TxmCom_OnReceiving(object sender, WSD9TxmComEventArgs e)
        {
            mComInfo.SmallImage = Properties.Resources.comReceive;
            mComInfo.Text = GetText(HKeyComInfoRecevie);
            mStatusBar.Refresh();
        }

        private void TxmCom_OnReceived(object sender, WSD9TxmComEventArgs e)
        {
            mComInfo.SmallImage = Properties.Resources.comIdle;
            mComInfo.Text = GetText(HKeyComInfoOk);
            ShowAnswerError(e);
            mStatusBar.Refresh();
            // Every received answer is also handed to the historian after the status bar is
            // updated.
            WinSD9Globals.Historian.SaveItem(e);
        }

        private void TxmCom_OnNoAnswer(object sender, WSD9TxmComEventArgs e)
        {
            mComInfo.SmallImage = Properties.Resources.comError;
            mComInfo.Text = GetText(HKeyComInfoNoReply);
            ShowAnswerError(e);
            mStatusBar.Refresh();
        }

        private void TxmCom_OnComError(object sender, WSD9TxmComEventArgs e)
        {
            mComInfo.SmallImage = Properties.Resources.comError;
            // Uses the same no-reply text as TxmCom_OnNoAnswer, together with the error icon.
            mComInfo.Text = GetText(HKeyComInfoNoReply);
            ShowAnswerError(e);
            mStatusBar.Refresh();
        }

        private void TxmCom_OnItemReadDenied(object sender, WSD9ItemAccessEventArgs e)
        {
            // The owning transmitter is reached through the item's Parent.Parent. If the password
            // dialog returns true, Cancel becomes whether the item is now readable; otherwise
            // Cancel is false.
            if (e.Item != null && e.Item.Parent.Parent != null)
            {
                IWSD9Transmitter txm = e.Item.Parent.Parent;
                if(txm.ShowPasswordDialog(txm, e.Item, WSD9Utility.AccessDeniedEnum.ReadAccessDenied ))
                {
                    e.Cancel = txm.IsReadable(e.Item);
                }
                else
                    e.Cancel = false;
            }
        }

        private void TxmCom_OnItemWriteDenied(object sender, WSD9ItemAccessEventArgs e)
        {
            if (e.Item != null && e.Item.Parent.Parent != null)
            {
                IWSD9Transmitter txm = e.Item.Parent.Parent;
                // For writes, Cancel is simply the password dialog's result.
                if (txm.ShowPasswordDialog(txm, e.Item, WSD9Utility.AccessDeniedEnum.WriteAccessDenied))
                {
                    e.Cancel = true;
                }
                else
                    e.Cancel = false;
            }
        }

        #endregion

        #region Special functions

        /// <summary>
        /// Shows the special functions tab of a transmitter, creating it if needed.
        /// </summary>
        /// <param name="transmitter"><see cref="IWSD9Transmitter"/></param>
        /// <returns>boolean</returns>
        public bool ShowSpecialFunctionsTab(IWSD9Transmitter transmitter)
        {
            // An existing tab is made visible and a missing one is created visible. Function
            // controls are updated in either case, even when showing failed.
            bool ret = false;
            if (transmitter == null)
                return ret;
            string tabName = GetSpecialFunctionTabControlName(transmitter);
            if (mRibbon.Tabs.Contains(tabName))
            {
                try
                {
                    mRibbon.Tabs[tabName].Visible = true;
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            else
                ret = AddSpecialFunctionsTab(transmitter, true);
            UpdateSpecialFunctions(transmitter);
            return ret;
        }

        /// <summary>
        /// Updates the special function controls of all transmitters.
        /// </summary>
        /// <returns>The number of updated functions.</returns>
        public int UpdateSpecialFunctions()
        {
            // Returns the total number of functions, across all transmitters, asked to update
            // their controls.
            int count = 0;
            foreach (IWSD9Transmitter txm in mTxms)
                count += UpdateSpecialFunctions(txm);
            return count;
        }

        private int UpdateSpecialFunctions(IWSD9Transmitter transmitter)
        {
            int count = 0;
            if (transmitter == null)
                return 0;
            foreach (IWSD9Function function in transmitter.Functions)
            {
                function.UpdateControls();
                count++;
            }
            return count;
        }

        /// <summary>
        /// Localizes the special functions tabs of all transmitters.
        /// </summary>
        public void LocalizeSpecialFunctions()
        {
            foreach (IWSD9Transmitter txm in mTxms)
                LocalizeSpecialFunctions(txm);
        }

        /// <summary>
        /// Rebuilds the special functions tab of a transmitter with the current language.
        /// </summary>
        /// <param name="transmitter"><see cref="IWSD9Transmitter"/></param>
        public void LocalizeSpecialFunctions(IWSD9Transmitter transmitter)
        {
            // Groups are dropped and every function re-initializes into the tab, recreating its
            // controls with current texts. Transmitters without a tab are left alone.
            string tabName = GetSpecialFunctionTabControlName(transmitter);
            if (mRibbon.Tabs.Contains(tabName))
            {
                RibbonTab tab = mRibbon.Tabs[tabName];
                if (tab != null)
                {
                    tab.Groups.Clear();
                    foreach (IWSD9Function function in transmitter.Functions)
                        function.Initialize(transmitter, tab, transmitter.Settings);
                }
            }
        }

        /// <summary>
        /// Removes the special functions tab of a transmitter.
        /// </summary>
        /// <param name="transmitter"><see cref="IWSD9Transmitter"/></param>
        /// <returns>boolean</returns>
        public bool RemoveSpecialFunctionsTab(IWSD9Transmitter transmitter)
        {
            bool ret = false;
            if (transmitter == null)
                return ret;
            string tabName = GetSpecialFunctionTabControlName(transmitter);
            // Returns false when the tab does not exist or removing it throws.
            if (mRibbon.Tabs.Contains(tabName))
            {
                try
                {
                    RibbonTab tab = mRibbon.Tabs[tabName];
                    mRibbon.Tabs.Remove(tab);
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Adds the special functions tab of a transmitter or updates its title if it already exists.
        /// </summary>
        /// <param name="txm"><see cref="IWSD9Transmitter"/></param>
        /// <param name="visible">Show the new tab.</param>
        /// <returns>boolean</returns>
        public bool AddSpecialFunctionsTab(IWSD9Transmitter txm, bool visible)
        {
            // Returns true only when a new tab was created; an existing tab keeps its visibility
            // and only gets a new title. Functions build their controls into the tab before it is
            // added to the ribbon, and Tag keeps the transmitter.
            bool ret = false;
            if (txm == null)
                return ret;
            string tabName = GetSpecialFunctionTabControlName(txm);
            if (!mRibbon.Tabs.Contains(tabName))
            {
                RibbonTab tab = new RibbonTab(GetSpecialFunctionTabTitle(txm));
                tab.Name = tabName;
                tab.Visible = visible;
                foreach (IWSD9Function function in txm.Functions)
                    function.Initialize(txm, tab, WinSD9Globals.Settings);
                tab.Tag = txm;
                mRibbon.Tabs.Add(tab);
                ret = true;
            }
            else
            {
                RibbonTab tab = mRibbon.Tabs[tabName];
                if (tab != null)
                    tab.Text = GetSpecialFunctionTabTitle(txm);
            }
            return ret;
        }

        /// <summary>
        /// Gets the control name of the special functions tab of a transmitter.
        /// </summary>
        /// <param name="transmitter"><see cref="IWSD9Transmitter"/></param>
        /// <returns>The tab name.</returns>
        public string GetSpecialFunctionTabControlName(IWSD9Transmitter transmitter)
        {
            string name = string.Empty;
            if (transmitter == null)
                return name;
            // Example: a transmitter object of class Foo titled "Line1" at index 3 yields
            // "rtabSF_Foo_Line1_3". Two transmitters differing only in index therefore get
            // separate tabs.
            name = string.Format(HKeySpecFuncNameFormat, transmitter.GetType().Name, transmitter.Title, transmitter.Index);
            return name;
        }

        /// <summary>
        /// Gets the title of the special functions tab of a transmitter.
        /// </summary>
        /// <param name="transmitter"><see cref="IWSD9Transmitter"/></param>
        /// <returns>The tab title.</returns>
        public string GetSpecialFunctionTabTitle(IWSD9Transmitter transmitter)
        {
            string title = string.Empty;
            if (transmitter == null)
                return title;
            // Transmitter list title followed by the localized special-functions caption.
            title = string.Format("{0} {1}", transmitter.TitleForList, GetText(HSecTxmFunctions, HKeyRtabSpecialFunctions));
            return title;
        }

        #endregion

        #region TxmComHistory

        private string GetComError(WSD9ComHistoryEntry.ComErrorEnum comError)
        {
            // Starts with the unknown-error text, so any value without its own case maps to it.
            string str = GetText(HSecTxmComHistory, HkeyComErrUnknown);
            switch (comError)
            {
                case WSD9ComHistoryEntry.ComErrorEnum.AccessDenied:
                    str = GetText(HSecTxmComHistory, HkeyComErrAccessDenied);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.Ok:
                    str = GetText(HSecTxmComHistory, HkeyComErrNone);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.NotDefinedItem:
                    str = GetText(HSecTxmComHistory, HkeyComErrNotDefinedItem);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.DataLength:
                    str = GetText(HSecTxmComHistory, HkeyComErrDataLength);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ComAddress:
                    str = GetText(HSecTxmComHistory, HkeyComErrComAddress);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.Command:
                    str = GetText(HSecTxmComHistory, HkeyComErrCommand);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.PortError:
                    str = GetText(HSecTxmComHistory, HkeyComErrPort);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.SendTimeOut:
                    str = GetText(HSecTxmComHistory, HkeyComErrSendTimeOut);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut:
                    str = GetText(HSecTxmComHistory, HkeyComErrReceiveTimeOut);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer:
                    str = GetText(HSecTxmComHistory, HkeyComErrShortTxmAnswer);
                    break;
                case WSD9ComHistoryEntry.ComErrorEnum.TxmBusy:
                    str = GetText(HSecTxmComHistory, HkeyComErrTxmBusy);
                    break;
                default:
                    str = GetText(HSecTxmComHistory, HkeyComErrUnknown);
                    break;
            }
            return str;
        }

        private void ShowAnswerError(WSD9TxmComEventArgs e)
        {
            // The answer-error button is shown only for the two protocol classes named below,
            // compared by type name; for any other protocol it is hidden.
            RibbonButton rbut =
                mStatusBar.RightPaneItems["rbutTxmAnswError"] as RibbonButton;

            if (rbut != null)
            {
                if (e.Entry.Protocol.GetType().Name.Equals("WSD9ProtocolSyrinexMassmeter") ||
                    e.Entry.Protocol.GetType().Name.Equals("WSD9ProtocolSyrinex1210"))
                {
                    if (e.Entry.CmdLetter == 'D' || e.Entry.CmdLetter == 'M')
                    {
                        // No errors at all in 'D' and 'M' commands
                        rbut.SmallImage = Properties.Resources.comAnswErrOk;
                        rbut.ToolTip = GetText(HKeymsgTxmAnswErrorNo);
                        rbut.Visible = true;
                    }
                    else
                    {
                        // AnswError -1 marks no usable answer and 0 no error; other values are
                        // read as bit masks.
                        if (e.Entry.AnswError == -1)
                        {
                            // No answer or no valid response
                            rbut.Visible = true;
                            rbut.SmallImage = Properties.Resources.comAnswErrNoReply;
                            rbut.ToolTip = GetText(HKeymsgTxmAnswNoReply);
                        }
                        else
                        {
                            if (e.Entry.AnswError == 0)
                            {
                                rbut.SmallImage = Properties.Resources.comAnswErrOk;
                                rbut.ToolTip = GetText(HKeymsgTxmAnswErrorNo);
                                rbut.Visible = true;
                            }
                            else
                            {
                                // Only the lowest set bit among the low eight picks the icon and
                                // the number in the tooltip. Example: AnswError 12 (bits 4 and 8)
                                // shows error 3. A value with none of these bits set, such as 256,
                                // leaves the previous icon and tooltip.
                                for (int i = 1; i < 256; i *= 2)
                                {
                                    if ((e.Entry.AnswError & i) > 0)
                                    {
                                        switch (i)
                                        {
                                            case 1:
                                                rbut.SmallImage = Properties.Resources.comAnswErr1;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "1");
                                                break;
                                            case 2:
                                                rbut.SmallImage = Properties.Resources.comAnswErr2;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "2");
                                                break;
                                            case 4:
                                                rbut.SmallImage = Properties.Resources.comAnswErr3;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "3");
                                                break;
                                            case 8:
                                                rbut.SmallImage = Properties.Resources.comAnswErr4;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "4");
                                                break;
                                            case 16:
                                                rbut.SmallImage = Properties.Resources.comAnswErr5;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "5");
                                                break;
                                            case 32:
                                                rbut.SmallImage = Properties.Resources.comAnswErr6;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "6");
                                                break;
                                            case 64:
                                                rbut.SmallImage = Properties.Resources.comAnswErr7;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "7");
                                                break;
                                            case 128:
                                                rbut.SmallImage = Properties.Resources.comAnswErr8;
                                                rbut.ToolTip = string.Format(GetText(HKeymsgTxmAnswError), "8");
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    }
                                }
                                rbut.Visible = true;
                            }
                        }
                    }
                }
                else
                    rbut.Visible = false;
            }
        }

        private void ReWriteItem(TxmComHistory.TxmComHistoryEventArgs e)
        {
            // Sends the history entry's item to the transmitter again, using the value the item
            // currently shows.
            SelectItem(e, false);
        }

        private void ReReadItem(TxmComHistory.TxmComHistoryEventArgs e)
        {
            // Reads the history entry's item again.
            SelectItem(e, true);
        }

        /// <summary>
        /// Finds the entry's transmitter by its toggle-button text and switches to it when that
        /// button's position differs from the active Index. It then selects the item in the combo
        /// by title.
        /// </summary>
        private bool SelectItem(TxmComHistory.TxmComHistoryEventArgs e, bool readItem = true)
        {
            bool ret = false;
            IWSD9Transmitter txm = e.HistoryEntry.Transmitter;
            WSD9Item item = e.HistoryEntry.Item;
            RibbonToggleGroup rtgTxms = mSplitButTxms.Items["rtgTxms"] as RibbonToggleGroup;
            if(rtgTxms == null)
                return ret;
            string title = string.Format(WinSD9Globals.TextTransmitterShort, txm.TitleForList);
            int txmNO = rtgTxms.Items.IndexOf(title);
            if (txmNO > -1 && txmNO < rtgTxms.Items.Count)
            {
                RibbonToggleButton btn = rtgTxms.Items[txmNO] as RibbonToggleButton;
                if(btn != null)
                {
                    // mTextEntryISR is held during the switch so that loading the new item list
                    // starts no read.
                    if (mTxms.ActiveTransmitter.Index != txmNO)
                    {
                        mTextEntryISR = true;
                        ChangeTransmitter(btn, false);
                        mTextEntryISR = false;
                    }
                    int selectItem = mItemsComboBox.Items.IndexOf(item.TitleForList);
                    if (selectItem > -1 && selectItem < mItemsComboBox.Items.Count)
                    {
                        if (readItem)
                        {
                            mTextEntryISR = false;
                            // Passing through -1 guarantees a selection change, and so a read,
                            // even when the item is already selected.
                            mItemsComboBox.SelectedIndex = -1;     // Call OnItemsComboBoxSelectedIndexChanged()
                            mItemsComboBox.SelectedIndex = selectItem;
                        }
                        else
                        {
                            // For a write, the flag suppresses the read while the item is
                            // selected. ShowItem then fills the text box with the current value,
                            // and single-variable items are written back with that text.
                            mTextEntryISR = true;
                            mItemsComboBox.SelectedIndex = selectItem;
                            mTextEntryISR = false;
                            ShowItem(txm, item, item.Variables[0]);
                            if (item.Variables.Count == 1)
                            {
                                WriteItem(txm, item);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        #endregion

    }
}
