/*
 * Hosts a ribbon child form that opens one transmitter configuration XML file, shows its items,
 * dimensions, lists and baud rates in tree and grid views, and asks to save edits before it
 * closes. The constructor stores the file and plug-in paths and the shared settings, then runs
 * InitUI, which builds the global localizer and transmitter collection, restores the window
 * layout, applies theme and language, and opens a file. Open loads the XML into a transmitter from
 * the global collection, and OpenTxmCfgFile takes the first one as mTxm and fills every view. The
 * global WSDGlobals objects are shared state that GetText, layout restore and loading all read. On
 * closing, CanClose checks mTxm's change flags, may save the XML and the language files, and only
 * then are the layout and last file name written back to the settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using TelsaVan;
using SolsaVio;

namespace WSD9ConfigEditor
{
    public partial class Editor : ChildRibbonForm
    {
        /// <summary>
        /// Transmitter being edited; it stays null until OpenTxmCfgFile succeeds, and CanClose
        /// treats null as nothing to save.
        /// </summary>
        IWSD9Transmitter mTxm = null;

        #region constants

        /// <summary>
        /// Picture index constants; each "Changed" variant is its base value plus four, so open
        /// folder 0 maps to 4, closed folder 1 to 5 and property 2 to 6, while the warning picture
        /// 3 has no changed form.
        /// </summary>
        private const int picOpenFolder = 0;
        private const int picClosedFolder = 1;
        private const int picProperty = 2;
        private const int picWarning = 3;
        private const int picChangedOpenFolder = 4;
        private const int picChangedClosedFolder = 5;
        private const int picChangedProperty = 6;

        /// <summary>
        /// Section name that both GetText overloads pass to the localizer, so every Hkey/HKey
        /// string below is looked up inside this one section.
        /// </summary>
        private const string HSEC_CONFIGEDITOR = "ConfigEditor";
        /// <summary>
        /// Key for the button captions handed to each HtmlMessageBox this form creates.
        /// </summary>
        private const string HkeyButMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Keys for the captions of the five docking tab pages, applied in SetLanguage.
        /// </summary>
        private const string HKeytpBauds = "tpBauds";
        private const string HkeytpDimensions = "tpDimensions";
        private const string HKeytpItems = "tpItems";
        private const string HkeytpLists = "tpLists";
        private const string HkeytpXml = "tpXml";

        /// <summary>
        /// Message and tooltip keys; the string value is the lookup key and must match the
        /// localization file character for character, including its spelling.
        /// </summary>
        private const string HKeyAppTitle = "AppTitle";
        private const string HKeyErrMissingPlugInFiles = "ErrMissingPlugInFiles";
        private const string HKeyMsgSaveConfigFileChages = "MsgSaveConfigFileChages";
        private const string HkeyOpenFDTitle = "OpenFDTitle";
        private const string HkeySaveFDTitle = "SaveFDTitle";
        private const string HkeyTxmConfigFileFilter = "TxmConfigFileFilter";
        private const string HkeyMsgNotUsed = "MsgNotUsed";
        private const string HkeytsbImportTTip = "tsbImportTTip";
        private const string HkeytsbOpenTTip = "tsbOpenTTip";
        private const string HkeysaveButtonTTip = "tsbSaveTTip";
        private const string HkeytsbAboutTTip = "tsbAboutTTip";
        private const string HkeytslFindItemTTip = "tslFindItemTTip";
        private const string HkeytslFindDimensionTTip = "tslFindDimensionTTip";
        private const string HkeytslFindListTTip = "tslFindListTTip";
        private const string HkeytslFindBaudTTip = "tslFindBaudTTip";
        private const string HKeytslFind = "tslFind";

        /// <summary>
        /// Grid column caption key and keys for the error texts.
        /// </summary>
        private const string HkeygridColName = "gridColName";
        private const string HkeygridColValue = "gridColValue";
        private const string HkeyErrCouldNotChangeItemID = "ErrCouldNotChangeItemID";
        private const string HkeyErrInvalidTxmConfigFile = "ErrInvalidTxmConfigFile";
        private const string HkeyErrNotDefinedItem = "ErrNotDefinedItem";
        private const string HkeyErrCouldNotRemoveDim = "ErrCouldNotRemoveDim";
        private const string HkeyErrCouldNotRemoveUnit = "ErrCouldNotRemoveUnit";
        private const string HkeyErrCouldNotRemoveList = "ErrCouldNotRemoveList";
        private const string HkeyErrCouldNotReomeElement = "ErrCouldNotReomeElement";
        private const string HkeyErrCouldNotRemoveBaudRate = "ErrCouldNotRemoveBaudRate";
        private const string HkeyErrCouldNotRemoveVariable = "ErrCouldNotRemoveVariable";
        private const string HkeyErrNoLanguageFileFound = "ErrNoLanguageFileFound";
        private const string HkeyErrNoLanguageFileFoundTTip = "ErrNoLanguageFileFoundTTip";
        private const string HkeyErrMissingConfigLocalization = "ErrMissingConfigLocalization";
        private const string HkeyMsgLocalizationFilesChanged = "MsgLocalizationFilesChanged";

        /// <summary>
        /// Keys for the count texts of items, dimensions, lists and baud rates.
        /// </summary>
        private const string HkeyTxtItemCount = "TxtItemCount";
        private const string HkeyTxtDimCount = "TxtDimCount";
        private const string HkeyTxtListCount = "TxtListCount";
        private const string HkeyTxtBaudCount = "TxtBaudCount";

        // variables
        private const string HkeyTxtBaseVariable = "TxtBaseVariable";
        /// <summary>
        /// Keys for labels of item and variable properties, including the simulation settings.
        /// </summary>
        private const string HkeyTxtItemID = "TxtItemID";
        private const string HkeyTxtAccess = "TxtAccess";
        private const string HkeyTxtWinSDHistorian = "TxtWinSDHistorian";
        private const string HkeyTxtBackup = "TxtBackup";
        private const string HkeyTxtRestore = "TxtRestore";
        private const string HkeyTxtUseItemList = "TxtUseItemList";
        private const string HkeyTxtMasstrackItem = "TxtMasstrackItem";
        private const string HkeyTxtCommTimeOut = "TxtCommTimeOut";
        private const string HkeyTxtCommByteCount = "TxtCommByteCount";
        private const string HkeyTxtAddNewItem = "TxtAddNewItem";
        private const string HkeyTxtDeleteItem = "TxtDeleteItem";

        private const string HkeyTxtVarName = "TxtVarName";
        private const string HkeyTxtVarDescription = "TxtVarDescription";
        private const string HkeyTxtVarSymbol = "TxtVarSymbol";
        private const string HkeyTxtVarDataType = "TxtVarDataType";
        private const string HkeyTxtVarDimension = "TxtVarDimension";
        private const string HkeyTxtVarUnit = "TxtVarUnit";
        private const string HkeyTxtVarDecimals = "TxtVarDecimals";
        private const string HkeyTxtVarList = "TxtVarList";
        private const string HkeyTxtVarParentItem = "TxtVarParentItem";
        private const string HkeyTxtVarItemFunction = "TxtVarItemFunction";
        private const string HkeyTxtVarMinMaxChecking = "TxtVarMinMaxChecking";
        private const string HkeyTxtVarMinimumValue = "TxtVarMinimumValue";
        private const string HkeyTxtVarMaximumValue = "TxtVarMaximumValue";
        private const string HkeyTxtAddNewVariable = "TxtAddNewVariable";
        private const string HkeyTxtDeleteVariable = "TxtDeleteVariable";
        private const string HkeyTxtSimulationValue = "TxtSimulationValue";
        private const string HkeyTxtSimulationDevMax = "TxtSimulationDevMax";
        private const string HkeyTxtSimulationMode = "TxtSimulationMode";
        private const string HkeyTxtSimulationIncrement = "TxtSimulationIncrement";
        private const string HkeyTxtSimulationModeOff = "TxtSimulationModeOff";
        private const string HkeyTxtSimulationModeFixed = "TxtSimulationModeFixed";
        private const string HkeyTxtSimulationModeDeviation = "TxtSimulationModeDeviation";
        private const string HkeyTxtSimulationModeIncrement = "TxtSimulationModeIncrement";
        private const string HkeyTxtSimulationModeIncrementDevaition = "TxtSimulationModeIncrementDeviation";
        private const string HkeyTxtSimulationModeUnknown = "TxtSimulationModeUnknown";
        private const string HkeyTxtSimulationExpression = "TxtSimulationExpression";

        //Dimension
        private const string HkeyTxtDimName = "TxtDimName";
        /// <summary>
        /// Keys for dimension and unit property labels and their context menu texts.
        /// </summary>
        private const string HkeyTxtDimMetricDefault = "TxtDimMetricDefault";
        private const string HkeyTxtDimEnglishDefault = "TxtDimEnglishDefault";
        private const string HkeyTxtUnitName = "TxtUnitName";
        private const string HkeyTxtUnitSlope = "TxtUnitSlope";
        private const string HkeyTxtOffset = "TxtOffset";
        private const string HkeyTxtUnitUnitSystem = "TxtUnitUnitSystem";
        private const string HkeyTxtAddNewDimension = "TxtAddNewDimension";
        private const string HkeyTxtAddNewUnit = "TxtAddNewUnit";
        private const string HkeyTxtDeleteDim = "TxtDeleteDim";
        private const string HkeyTxtDeleteUnit = "TxtDeleteUnit";

        //List
        private const string HkeyTxtListName = "TxtListName";
        /// <summary>
        /// Keys for list element labels and list menu texts.
        /// </summary>
        private const string HkeyTxtElementName = "TxtElementName";
        private const string HkeyTxtElementValue = "TxtElementValue";
        private const string HkeyTxtElementTag = "TxtElementTag";
        private const string HKeyTxtAddNewList = "TxtAddNewList";
        private const string HkeyTxtAddNewElement = "TxtAddNewElement";
        private const string HkeyTxDeleteElement = "TxDeleteElement";

        //Baud rate
        private const string HkeyTxtBaudRates = "TxtBaudRates";
        /// <summary>
        /// Keys for baud rate labels and baud menu texts.
        /// </summary>
        private const string HkeyTxtBaudFormat = "TxtBaudFormat";
        private const string HkeyTxtDefaultBaudRate = "TxtDefaultBaudRate";
        private const string HkeyTxtIdOfBaudRate = "TxtIdOfBaudRate";
        private const string HkeyTxtBaudRateValue = "TxtBaudRateValue";
        private const string HkeyTxtPopMenuAddNewBaudRate = "TxtPopMenuAddNewBaudRate";
        private const string HkeyTxtPopMenuDeleteBaudRate = "TxtPopMenuDeleteBaudRate";
        
        //Xml View
        private const string HkeyTxtXmlName = "TxtXmlName";
        /// <summary>
        /// Keys for the XML view labels.
        /// </summary>
        private const string HkeyTxtXmlValue = "TxtXmlValue";

        /// <summary>
        /// Plain names "ID", "Title" and "Value", with no prefix unlike the other keys.
        /// </summary>
        private const string HkeyXmlID = "ID";
        private const string HkeyXmlTitle = "Title";
        private const string HkeyValue = "Value";
        // property grid
        private const string HkeyTxtLblModify = "TxtLblModify";
        /// <summary>
        /// Keys for property grid labels and for common enabled/disabled and true/false wording.
        /// </summary>
        private const string HkeyTxtLblAlways = "TxtLblAlways";
        private const string HkeyTxtLblIfPW0Set = "TxtLblIfPW0Set";
        private const string HkeyTxtLblDisplay = "TxtLblDisplay";
        private const string HkeyTxtLblUpdatePwLevel = "TxtLblUpdatePwLevel";
        private const string HkeyTxtLblShowPasswordChars = "TxtLblShowPasswordChars";
        private const string HkeyTxtLblImport = "TxtLblImport";

        private const string HkeyTxtCommonEnabled = "TxtCommonEnabled";
        private const string HkeyTxtCommonDisabled = "TxtCommonDisabled";
        private const string HkeyTxtCommonEnable = "TxtCommonEnable";
        private const string HkeyTxtCommonDisable = "TxtCommonDisable";
        private const string HkeyTxtCommonTrue = "TxtCommonTrue";
        private const string HkeyTxtCommonFalse = "TxtCommonFalse";

        /// <summary>
        /// Tooltip keys for the status bar info button and the languages split button.
        /// </summary>
        private const string HkeytssInfoTTip = "tssInfoTTip";
        private const string HkeyLanguagesButtonTTip = "LanguagesButtonTTip";

        /// <summary>
        /// Fallback texts passed to GetText(key, defaultText); they show whenever the localizer has
        /// no entry for the key, for example before any language file is found.
        /// </summary>
        private const string strAppTitle = "Transmitter Configurator 9";
        private const string strErrMissingPlusInModules = "This Computer does not have Transmitter Plug In Module(s)!\r\nPlease reinstall the software or add SYRINEX Transmitter DLL(s) into Configuration folder.";
        
        private const string SEC_GENERAL = "General";
        /// <summary>
        /// Settings key and attribute under which Editor_FormClosing stores the open file name,
        /// grouped under the form's Name.
        /// </summary>
        private const string KEY_RECENTFILES = "RecentFiles";
        private const string ATR_TXMCFGFILE = "TxmCfgFileName";

        public const string XmlSectionItems = "Config.Items";
        /// <summary>
        /// Key pattern taking two integers; string.Format(XmlKeyItem, 3, 12) yields "Item3.12", and
        /// a non-integer argument makes the D specifier throw a FormatException.
        /// </summary>
        public const string XmlKeyItem = "Item{0:D}.{1:D}";

        public const string XmlSectionLists = "Config.Lists";
        /// <summary>
        /// Same two-integer pattern for lists, e.g. "List2.5" for 2 and 5.
        /// </summary>
        public const string XmlKeyList = "List{0:D}.{1:D}";
        /// <summary>
        /// Joins three values with pipes, e.g. "a", "b", "c" becomes "a|b|c".
        /// </summary>
        public const string XmlKeyFormat = "{0}|{1}|{2}";

        public const string XmlKeyAppSection = "Application";

        /// <summary>
        /// Attribute under which each split container's splitter distance is saved; 200 is the
        /// fallback passed as a string when no value is stored.
        /// </summary>
        private const string ATR_SPLITTER = "Splitter";
        private const int SPLITTER_DEFAULT_POS = 200;
        #endregion
        #region Controls
        /// <summary>
        /// Designer-created controls: a tree view and a flex grid in a split container for each of
        /// items, dimensions, lists and bauds, plus a grid for the XML view.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imglMisc;
        private System.Windows.Forms.ContextMenuStrip cxmItems;
        private System.Windows.Forms.ToolStripMenuItem miItemsNewItem;
        private System.Windows.Forms.ToolStripMenuItem miItemsNewVariable;
        private System.Windows.Forms.ToolStripSeparator miItemsSep;
        private System.Windows.Forms.ToolStripMenuItem miItemsDelete;
        private System.Windows.Forms.ContextMenuStrip cxmDims;
        private System.Windows.Forms.ToolStripMenuItem miDimsNewDims;
        private System.Windows.Forms.ToolStripMenuItem miDimsNewUnit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem miDimsDelete;
        private System.Windows.Forms.ContextMenuStrip cxmLists;
        private System.Windows.Forms.ToolStripMenuItem miListsNewList;
        private System.Windows.Forms.ToolStripMenuItem miListsNewElement;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem miListsDelete;
        private System.Windows.Forms.ContextMenuStrip cxmBauds;
        private System.Windows.Forms.ToolStripMenuItem miBaudsNewBaud;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem miBaudsDelete;
        private C1.Win.C1Ribbon.C1StatusBar ssStatus;
        private C1.Win.C1Ribbon.RibbonButton infoButton;
        private C1.Win.C1Ribbon.RibbonSplitButton LanguagesButton;
        private C1.Win.C1Ribbon.RibbonLabel infoLabel;
        private C1.Win.C1Sizer.C1Sizer formSizer;
        private C1.Win.C1InputPanel.C1InputPanel toolbarInputPanel;
        private C1.Win.C1InputPanel.InputButton openButton;
        private C1.Win.C1InputPanel.InputButton saveButton;
        private C1.Win.C1InputPanel.InputSeparator fileSeparator;
        private C1.Win.C1InputPanel.InputLabel findLabel;
        private C1.Win.C1InputPanel.InputTextBox findTextBox;
        private C1.Win.C1InputPanel.InputButton findButton;
        private C1.Win.C1Command.C1DockingTab txmDockingTab;
        private C1.Win.C1Command.C1DockingTabPage ItemsTabPage;
        private System.Windows.Forms.SplitContainer spcItems;
        private System.Windows.Forms.TreeView twItems;
        private C1.Win.C1FlexGrid.C1FlexGrid fgItems;
        private C1.Win.C1Command.C1DockingTabPage dimensionsTabPage;
        private System.Windows.Forms.SplitContainer spcDims;
        private System.Windows.Forms.TreeView twDims;
        private C1.Win.C1FlexGrid.C1FlexGrid fgDims;
        private C1.Win.C1Command.C1DockingTabPage listsTabPage;
        private C1.Win.C1Command.C1DockingTabPage baudRatesTabPage;
        private C1.Win.C1Command.C1DockingTabPage xmlViewTabPage;
        private System.Windows.Forms.SplitContainer spcLists;
        private System.Windows.Forms.TreeView twLists;
        private C1.Win.C1FlexGrid.C1FlexGrid fgLists;
        private System.Windows.Forms.SplitContainer spcBauds;
        private System.Windows.Forms.TreeView twBauds;
        private C1.Win.C1FlexGrid.C1FlexGrid fgBauds;
        private C1.Win.C1FlexGrid.C1FlexGrid fgXml;
        #endregion
        #region Variables
        /// <summary>
        /// Full path of the open configuration file; an empty string means none, which makes InitUI
        /// show the open dialog instead of loading a path.
        /// </summary>
        private string mTxmFileName = string.Empty;
        /// <summary>
        /// Folder from which WSD9Transmitters loads the transmitter plug-ins.
        /// </summary>
        private string mPlugInPath = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the paths, publishes the settings globally before InitUI reads them, and closes
        /// the form right away if InitUI reports that no transmitter plug-ins were found.
        /// </summary>
        public Editor(WSD9Settings settings, string txmConfigFileName, string plugInPath)
        {
            InitializeComponent();

            mTxmFileName = txmConfigFileName;
            mPlugInPath = plugInPath;

            WSDGlobals.gSettings = settings;
            if (!InitUI(mTxmFileName))
            {
                this.Close();
            }
        }
        #endregion
        #region Functions
        /// <summary>
        /// Builds the localizer from "&lt;assembly name&gt;.locx" in the config folder, switches to
        /// the settings' UI culture only if that language exists, and leaves the localizer's own
        /// active language otherwise. It then loads the plug-ins; with none it shows an error and
        /// returns false before any layout or file work. Otherwise it restores window, column and
        /// splitter layout, applies theme and texts, opens the given file or asks for one, and
        /// returns true even when no file was opened.
        /// </summary>
        public bool InitUI(string txmFileName)
        {
            infoButton.Text = txmFileName;

            WSDGlobals.gLocalizer = new WSD9Localizer(Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, string.Format("{0}.locx", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name)));

            if (WSDGlobals.gLocalizer.Languages.Contains(WSDGlobals.gSettings.UICultureName))
            {
                WSDGlobals.gLocalizer.Languages.ActiveLanguageID = WSDGlobals.gSettings.UICultureName;
            }

            // Must follow the localizer setup, since GetText reads WSDGlobals.gLocalizer.
            WSDGlobals.WinSD9_APPTITLE = GetText(HKeyAppTitle, strAppTitle);

            WSDGlobals.gEditTxms = new WSD9Transmitters(mPlugInPath, false);
            if (WSDGlobals.gEditTxms.AvailableTransmitters.Count == 0)
            {
                MessageBox.Show(GetText(HKeyErrMissingPlugInFiles, strErrMissingPlusInModules), WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            WSDGlobals.gSettings.LoadWindowPosition(this);
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgItems);
            // lsCInt turns the stored text into the splitter distance; with nothing stored it gets
            // the string "200".
            spcItems.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcItems.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgDims);
            spcDims.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcDims.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgLists);
            spcLists.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcLists.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgBauds);
            spcBauds.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcBauds.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            
            // Theme and language texts are applied before opening so the views are filled under
            // the chosen culture.
            ChangeTheme();
            if (mTxmFileName != string.Empty)
            {
                OpenTxmCfgFile(mTxmFileName);
            }
            else
            {
                OpenTxmCfgFile();
            }

            return true;
        }

        private void Editor_Resize(object sender, EventArgs e)
        {
         }

        /// <summary>
        /// Applies the same saved window, column and splitter layout as InitUI again when the form
        /// loads.
        /// </summary>
        private void Editor_Load(object sender, EventArgs e)
        {
            WSDGlobals.gSettings.LoadWindowPosition(this);
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgItems);
            spcItems.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcItems.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgDims);
            spcDims.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcDims.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgLists);
            spcLists.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcLists.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
            WSDGlobals.gSettings.GetColumnWidth(this.Name, fgBauds);
            spcBauds.SplitterDistance = WSD9Utility.lsCInt(WSDGlobals.gSettings.GetSettings(this.Name, spcBauds.Name, ATR_SPLITTER, SPLITTER_DEFAULT_POS.ToString()));
        }

        /// <summary>
        /// Persists layout and the current file name only when CanClose agrees; otherwise it sets
        /// Cancel so the form stays open and nothing is written to the settings.
        /// </summary>
        private void Editor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.CanClose())
            {
                WSDGlobals.gSettings.SaveWindowPosition(this);
                WSDGlobals.gSettings.SaveColumnWidth(this.Name, fgItems);
                WSDGlobals.gSettings.SaveSettings(this.Name, spcItems.Name, ATR_SPLITTER, spcItems.SplitterDistance.ToString());
                WSDGlobals.gSettings.SaveColumnWidth(this.Name, fgDims);
                WSDGlobals.gSettings.SaveSettings(this.Name, spcDims.Name, ATR_SPLITTER, spcDims.SplitterDistance.ToString());
                WSDGlobals.gSettings.SaveColumnWidth(this.Name, fgLists);
                WSDGlobals.gSettings.SaveSettings(this.Name, spcLists.Name, ATR_SPLITTER, spcLists.SplitterDistance.ToString());
                WSDGlobals.gSettings.SaveColumnWidth(this.Name, fgBauds);
                WSDGlobals.gSettings.SaveSettings(this.Name, spcBauds.Name, ATR_SPLITTER, spcBauds.SplitterDistance.ToString());

                // Records the last file name, which may be empty, then writes all collected
                // settings in one Save call.
                WSDGlobals.gSettings.SaveSettings(Name, KEY_RECENTFILES, ATR_TXMCFGFILE, mTxmFileName);
                WSDGlobals.gSettings.Save();
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true when there is no transmitter or none of its four Changed flags is set.
        /// Otherwise it asks Yes/No/Cancel: No closes without saving, Cancel or any other answer
        /// keeps the form open, and Yes saves the XML and then the language files.
        /// </summary>
        private bool CanClose()
        {
            bool ret = false;

            if (mTxm == null)
            {
                return true;
            }
            if ((mTxm.Changed || mTxm.Items.Changed || mTxm.Dimensions.Changed || mTxm.Lists.Changed))
            {
                
                string strMsg = string.Format(GetText(HKeyMsgSaveConfigFileChages), Path.GetFileName(mTxmFileName));
                switch (new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, strMsg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        // A file name that is not on disk, such as after a failed open, needs a
                        // save path first.
                        if (!File.Exists(mTxmFileName))
                        {
                            // mTxmFileName takes the dialog result; an empty result skips saving
                            // and leaves ret false, so closing is cancelled.
                            mTxmFileName = ShowSaveDialog();

                            if (mTxmFileName != string.Empty)
                            {
                                mTxm.TxmDocument.Save(mTxmFileName);
                                // The XML is already written here; only a Cancel from the language
                                // prompt keeps the form open, while Yes, No and OK all let it
                                // close.
                                if (SaveLocalization() == DialogResult.Cancel)
                                {
                                    ret = false;
                                }
                                else
                                {
                                    ret = true;
                                }
                            }
                        }
                        else
                        {
                            mTxm.TxmDocument.Save(mTxmFileName);
                            if (SaveLocalization() == DialogResult.Cancel)
                            {
                                ret = false;
                            }
                            else
                            {
                                ret = true;
                            }
                        }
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
        /// Collects languages the transmitter's localizer reports as changed. With none it returns
        /// OK without asking. With silent set it saves all of them and returns Yes. Otherwise it
        /// lists their file names as HTML &lt;li&gt; entries in a Yes/No/Cancel prompt: Yes saves
        /// all and returns Yes, Cancel returns Cancel, and any other answer returns No without
        /// saving.
        /// </summary>
        private DialogResult SaveLocalization(bool silent = false)
        {
            DialogResult ret = DialogResult.Cancel;
            List<WSD9Language> changedLanguages = mTxm.Localizer.Languages.GetChangedLanguages();


            if (changedLanguages.Count > 0)
            {
                if (silent)
                {
                    foreach (var langauge in changedLanguages)
                    {
                        langauge.Save();
                    }
                    ret = DialogResult.Yes;
                }
                else
                {
                    HtmlMessageBox msgBox = new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames));
                    StringBuilder sb = new StringBuilder();
                    foreach (var langauge in changedLanguages)
                    {
                        sb.Append("<li>");
                        sb.Append(Path.GetFileName(langauge.FileName));
                        sb.Append("</li>");
                    }
                    // The localized message must contain a {0} placeholder, which receives the
                    // joined <li> list, e.g. "<li>de.xml</li><li>fr.xml</li>".
                    string strMsg = string.Format(GetText(HkeyMsgLocalizationFilesChanged), sb.ToString());

                    var dialogResult = msgBox.Show(this, strMsg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    switch (dialogResult)
                    {
                        case DialogResult.Yes:
                            foreach (var langauge in changedLanguages)
                            {
                                langauge.Save();
                            }
                            ret = DialogResult.Yes;
                            break;

                        case DialogResult.Cancel:
                            ret = DialogResult.Cancel;
                            break;

                        default:
                            ret = DialogResult.No;
                            break;
                    }


                }
            }
            else
            {
                ret = DialogResult.OK;
            }

            return ret;
        }

        /// <summary>
        /// Shows the properties of the first root node of the item, dimension and list trees,
        /// skipping any tree that has no nodes.
        /// </summary>
        private void ShowDefaultProperty()
        {
            if (twItems.Nodes.Count > 0)
            {
                ShowItemPropery(twItems.Nodes[0]);
            }
            if (twDims.Nodes.Count > 0)
            {
                ShowDimPropery(twDims.Nodes[0]);
            }
            if (twLists.Nodes.Count > 0)
            {
                ShowListPropery(twLists.Nodes[0]);
            }
        }

        /// <summary>
        /// Applies localized texts to the toolbar, grid column names, tab pages and info button;
        /// the find label, text box and button all share the item-search tooltip.
        /// </summary>
        private void SetLanguage()
        {
            // Toolbar1
            openButton.ToolTipText= GetText(HkeytsbOpenTTip);
            saveButton.ToolTipText = GetText(HkeysaveButtonTTip);
            
            findLabel.Text = GetText(HKeytslFind);
            findLabel.ToolTipText = GetText(HkeytslFindItemTTip);
            findTextBox.ToolTipText = GetText(HkeytslFindItemTTip);
            findButton.ToolTipText = GetText(HkeytslFindItemTTip);

            fgBauds.Cols[0].Name = GetText(HkeygridColName);
            fgBauds.Cols[1].Name = GetText(HkeygridColName);
            fgDims.Cols[0].Name = GetText(HkeygridColName);
            fgDims.Cols[1].Name = GetText(HkeygridColName);
            fgItems.Cols[0].Name = GetText(HkeygridColName);
            fgItems.Cols[1].Name = GetText(HkeygridColName);
            fgLists.Cols[0].Name = GetText(HkeygridColName);
            fgLists.Cols[1].Name = GetText(HkeygridColName);
            fgXml.Cols[0].Name = GetText(HkeygridColName);
            fgXml.Cols[1].Name = GetText(HkeygridColName);
            
            // Control texts
            baudRatesTabPage.Text = GetText(HKeytpBauds);
            dimensionsTabPage.Text = GetText(HkeytpDimensions);
            ItemsTabPage.Text = GetText(HKeytpItems);
            listsTabPage.Text = GetText(HkeytpLists);
            xmlViewTabPage.Text = GetText(HkeytpXml);
            
            this.infoButton.ToolTip = GetText(HkeytssInfoTTip);
        }

        /// <summary>
        /// Looks up a key in the ConfigEditor section with no fallback; whatever the localizer
        /// returns for a missing key is shown as is.
        /// </summary>
        public string GetText(string key)
        {
            return WSDGlobals.gLocalizer.GetText(HSEC_CONFIGEDITOR, key);
        }

        /// <summary>
        /// Uses the localizer's Exists result, and a null or empty text gives the caller's default;
        /// e.g. with no "AppTitle" entry the title becomes "Transmitter Configurator 9".
        /// </summary>
        public string GetText(string key, string defaultText)
        {
            string text = WSDGlobals.gLocalizer.Exists(HSEC_CONFIGEDITOR, key);
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        /// <summary>
        /// Sets the window theme, makes the settings' UI culture the thread's formatting culture,
        /// then refreshes all localized texts, so theme and culture are in place before SetLanguage
        /// runs.
        /// </summary>
        private void ChangeTheme()
        {
            WSDGlobals.gSettings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(WSDGlobals.gSettings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// Asks the user for a file; an empty result returns false and leaves everything else
        /// untouched. The XML root must carry a "Type" attribute naming a plug-in transmitter,
        /// which CreateInstance builds and which is then loaded and added to the global collection.
        /// Any exception, including a missing Type attribute, is swallowed and gives false. The
        /// title is updated whenever a name was chosen, even after a failed load.
        /// </summary>
        public bool Open()
        {
            bool ret = false;

            mTxmFileName = ShowOpenDialog();
            if (mTxmFileName != string.Empty)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // A null XmlResolver stops XmlDocument from fetching external resources such
                    // as DTDs or entities while loading.
                    doc.XmlResolver = null;
                    doc.Load(mTxmFileName);
                    string type = doc.DocumentElement.Attributes["Type"].Value;
                    IWSD9Transmitter txm = WSDGlobals.gEditTxms.CreateInstance(type);
                    txm.Load(doc);
                    WSDGlobals.gEditTxms.Add(txm);
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
                UpdateFormTitle(mTxmFileName);
            }
            return ret;
        }

        /// <summary>
        /// Stores the given path even when the file does not exist, in which case it returns false
        /// and leaves the title as it was. For an existing file it rebuilds the global transmitter
        /// collection from the plug-in folder, so the loaded transmitter becomes its only entry;
        /// with no plug-ins it shows an error and returns false. Load errors are caught and give
        /// false, and the title is updated either way.
        /// </summary>
        public bool Open(string fullFileName)
        {
            bool ret = false;

            mTxmFileName = fullFileName;
            if (File.Exists(fullFileName))
            {
                WSDGlobals.gEditTxms = new WSD9Transmitters(mPlugInPath, false);
                if (WSDGlobals.gEditTxms.AvailableTransmitters.Count == 0)
                {
                    new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, GetText(HkeyErrInvalidTxmConfigFile), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {

                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(mTxmFileName);
                        string type = doc.DocumentElement.Attributes["Type"].Value;
                        IWSD9Transmitter txm = WSDGlobals.gEditTxms.CreateInstance(type);
                        txm.Load(doc);
                        WSDGlobals.gEditTxms.Add(txm);
                        ret = true;
                    }
                    catch
                    {
                        ret = false;
                    }
                }
                UpdateFormTitle(mTxmFileName);
            }
            return ret;
        }

        /// <summary>
        /// Opens a file chosen in the dialog and, on success, makes the first transmitter in the
        /// global collection the edited one, then sets up localization, title, languages button and
        /// the four views in turn. The Changed flags are cleared only after the views are filled,
        /// so a freshly opened file starts unmodified whatever loading and filling set. It returns
        /// false and changes nothing else when Open fails.
        /// </summary>
        private bool OpenTxmCfgFile()
        {
            bool ret = false;

            if (Open())
            {
                mTxm = WSDGlobals.gEditTxms[0];
                HandleConfigLocalization(mTxm);
                UpdateFormTitle(mTxmFileName);
                CreateLangugesSplitbutton(mTxm);
                ShowItems(mTxm);
                ShowDimensions(mTxm);
                ShowLists(mTxm);
                ShowBauds(mTxm);
                ShowDefaultProperty();
                // Saving is enabled only once a transmitter is loaded.
                saveButton.Enabled = true;
                mTxm.Changed = false;
                mTxm.Items.Changed = false;
                mTxm.Dimensions.Changed = false;
                mTxm.Lists.Changed = false;
                ret = true;
            }
            return ret;
        }
        #endregion

    }
}
