/*
 * Restores transmitter settings from a backup XML file through a three-page wizard. Open loads the
 * file's header fields and item list into mItemList, and ShowSourceItems shows it as a
 * transmitter, item, variable tree in fgSource, where the user ticks what to restore.
 * GetRestoreItemList turns the ticked item rows into mRestoreList. StartRestore then starts
 * tmrRestore, and each tick runs ExecuteRestore, which sends only when the previous asynchronous
 * exchange has completed. The completion callbacks write, compare, or compare and then write,
 * depending on the restore type. They add a result row to fgDest and advance
 * mReceivedElementIndex, or stop on a failure. mState gates the toolbar, the timer work, and
 * whether the wizard or the form may close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using SolsaVio;
using WSD9Wizard;

using WSD9HelpManager;
using WinSD9.Properties;

namespace WinSD9
{
  public partial class RestoreWizard : TelsaVan.ChildRibbonForm
  {
    /**************************************************
    * constants
    **************************************************/

    #region constants
    //
    // lookup keys
    private const string HKEYformTitle = "formTitle";

    /// <summary>
    /// Localizer keys. Every lookup in this form passes the form's Name as the section, so these
    /// keys are only unique within that section.
    /// </summary>
    private const string HKEYbutNext = "butNext";
    private const string HKEYbutBack = "butBack";
    private const string HKEYbutCancel = "butCancel";
    private const string HKEYbutFinsh = "butFinsh";

    private const string HKEYwizStepStartTitle = "wizStepStartTitle";
    private const string HKEYwizStepStartSubTitle = "wizStepStartSubTitle";

    private const string HKEYrgpStart = "rgpStart";
    private const string HKEYlblTimeout = "lblTimeout";
    private const string HKEYlblTimeUnit = "lblTimeUnit";
    private const string HKEYlblTitle = "lblTitle";
    private const string HKEYlblNote = "lblNote";
    private const string HKEYlblFileName = "lblFileName";
    private const string HKEYlblFolder = "lblFolder";

    private const string HKEYbutRestoreNow = "butRestoreNow";
    private const string HKEYbutRestoreNowTTip = "butRestoreNowTTip";
    private const string HKEYbutOpenBackup = "butOpenBackup";
    private const string HKEYbutOpenBackupTTip = "butOpenBackupTTip";

    /// <summary>
    /// Keys for the second page. The three column captions are reused for the destination grid on
    /// the third page.
    /// </summary>
    private const string HKEYwizHeaderEditTitle = "wizHeaderEditTitle";
    private const string HKEYwizHeaderEditSubTitle = "wizHeaderEditSubTitle";
    private const string HKEYfgSourceCol0 = "fgSourceCol0";
    private const string HKEYfgSourceCol1 = "fgSourceCol1";
    private const string HKEYfgSourceCol2 = "fgSourceCol2";
    private const string HKEYbutSrcSelectAllTTip = "butSrcSelectAllTTip";
    private const string HKEYbutSrcClearAllTTip = "butSrcClearAllTTip";

    /// <summary>
    /// The suffixes 0, 1 and 2 follow RestoreTypeEnum order as used in UpdateToolButtonTTips:
    /// Restore, CompareOnly, CompareAndRestore.
    /// </summary>
    private const string HKEYlblRestoreMode = "lblRestoreMode";
    private const string HKEYwizHeaderRestoreTitle0 = "wizHeaderRestoreTitle0";
    private const string HKEYwizHeaderRestoreTitle1 = "wizHeaderRestoreTitle1";
    private const string HKEYwizHeaderRestoreTitle2 = "wizHeaderRestoreTitle2";
    private const string HKEYwizHeaderRestoreSubTitle0 = "wizHeaderRestoreSubTitle0";
    private const string HKEYwizHeaderRestoreSubTitle1 = "wizHeaderRestoreSubTitle1";
    private const string HKEYwizHeaderRestoreSubTitle2 = "wizHeaderRestoreSubTitle2";

    /// <summary>
    /// Toolbar tooltips, one set per restore type. The Continue variant replaces the Start tooltip
    /// while the restore is paused.
    /// </summary>
    private const string HKEYbutStartTTip0 = "butStartTTip0";
    private const string HKEYbutPauseTTip0 = "butPauseTTip0";
    private const string HKEYbutStopTTip0 = "butStopTTip0";
    private const string HKEYbutContinueTTip0 = "butContinueTTip0";

    private const string HKEYbutStartTTip1 = "butStartTTip1";
    private const string HKEYbutPauseTTip1 = "butPauseTTip1";
    private const string HKEYbutStopTTip1 = "butStopTTip1";
    private const string HKEYbutContinueTTip1 = "butContinueTTip1";

    private const string HKEYbutStartTTip2 = "butStartTTip2";
    private const string HKEYbutPauseTTip2 = "butPauseTTip2";
    private const string HKEYbutStopTTip2 = "butStopTTip2";
    private const string HKEYbutContinueTTip2 = "butContinueTTip2";

    private const string HKEYbutPrintTTip = "butPrintTTip";

    /// <summary>
    /// Title and filter string for the open-file dialog built in ShowOpenDialog.
    /// </summary>
    private const string HKEYOpenRestoreDialogTitle = "OpenRestoreDialogTitle";
    private const string HKEYSaveRestoreDialogTitle = "SaveRestoreDialogTitle";
    private const string HKEYRestoreFileFilters = "RestoreFileFilters";

    //
    // defaults
    private const string HKEY_DEFAULT_FILENAME = "Restore";

    //
    // xml keys
    private const string HKEY_ROOTELEMENT = "Backup";
    /// <summary>
    /// XML element names. Open in this file reads only Settings and its Title, Note and Date
    /// children. The item list reads its own part of the same document.
    /// </summary>
    private const string HKEY_SETTINGS = "Settings";
    private const string HKEY_TITLE = "Title";
    private const string HKEY_NOTE = "Note";
    private const string HKEY_DATE = "Date";
    private const string HKEY_ITEMLIST = "ItemList";
    private const string HKEY_TXMS = "Txms";
    private const string HKEY_TXM = "Txm";
    private const string HKEY_TXMID = "ID";
    private const string HKEY_TXMTYPE = "Type";
    private const string HKEY_ITEMS = "Items";
    private const string HKEY_ITEM = "Item";
    private const string HKEY_ITEMID = "ID";
    private const string HKEY_VARS = "Vars";
    private const string HKEY_VAR = "Var";
    private const string HKEY_VARID = "Var";
    private const string HKEY_VARVALUE = "Value";
    private const string HKEY_VARUNIT = "Unit";
    private const string HKEY_VARDECIMALS = "Decimals";

    // 
    // grid styles
    private const string styleDisabledRow = "DisabledRow";
    /// <summary>
    /// Row styles for the grids. ShowSourceItems creates the disabled style in gray.
    /// ShowRestoredItems creates the four result styles in green, red, dark blue and gray.
    /// </summary>
    private const string styleRestoreRow = "RestoredRow";
    private const string styleNotRestoreRow = "NotRestoredRow";
    private const string styleEqualRow = "EqualRow";
    private const string styleNotEqualRow = "NotEqualRow";

    //
    // localization keys
    private const string txtRestore = "txtRestore";
    /// <summary>
    /// ComboBox texts added in this order in SetLanguage. The order matters because the selected
    /// index is cast straight to RestoreTypeEnum.
    /// </summary>
    private const string txtCompare = "txtCompare";
    private const string txtCompareAndRestore = "txtCompareAndRestore";
    private const string txtNoAnswer = "txtNoAnswer";
    private const string txtNoBackupFile = "txtNoBackupFile";
    private const string txtItemListEmpty = "txtItemListEmpty";
    private const string txtRestoreFinished = "txtRestoreFinished";
    private const string txtCompareFinished = "txtCompareFinished";
    private const string txtCompareAndRestoreFinished = "txtCompareAndRestoreFinished";
    private const string txtAborted = "txtAborted";
    private const string txtPrintedAt = "txtPrintedAt";
    private const string txtPrintedReport = "txtPrintedReport";

    /// <summary>
    /// Public help key; it is not read anywhere in this form.
    /// </summary>
    public const string HKeyHelpMain = "HelpMain";    // key for help function

    #endregion

    /**************************************************
    * Types
    **************************************************/
    #region types

    public enum RestoreWizardStateEnum
    {
      /// <summary>
      /// Idle is the state before any run and after ShowNoAnswer. Running lets timer ticks send.
      /// Paused makes ticks do nothing. Finished follows completion, a failure or Stop. Only Idle
      /// and Finished allow the form, the wizard cancel or the wizard finish to close.
      /// </summary>
      Idle,
      Running,
      Paused,
      Finished
    }

    public enum RestoreResultsEnum
    {
      /// <summary>
      /// Per-row outcome in the destination grid. Equal and NotEqual come from comparisons,
      /// Restored comes from a successful write, and NotRestored marks a failed exchange.
      /// </summary>
      Restored,
      NotRestored,
      Equal,
      NotEqual
    }

    /// <summary>
    /// Column indexes of fgSource, cast to short wherever a column is addressed.
    /// </summary>
    private enum SourceColIDEnum
    {
      Name,
      Restore,
      Value
    }

    /// <summary>
    /// Column indexes of fgDest. Name is 0 in both enums, so code that mixes the two enums on
    /// fgDest's name column still hits the same column.
    /// </summary>
    private enum DestinationColIDEnum
    {
      Name,
      Value
    }
    #endregion

    /**************************************************
    * Field 
    **************************************************/
    #region fields

    private int mRestoreInterval = 1000;                 // send/receive interval
    /// <summary>
    /// The two indexes work as a handshake. ExecuteRestore sends only while they are equal, and
    /// then advances the sent index. A completion callback advances the received index.
    /// StartRestore sets both to 0.
    /// </summary>
    private int mSentElementIndex = -1;                 // index of last sent element
    private int mReceivedElementIndex = -1;             // index of last succesfully received element

    // fields which should be exposed as properties
    private string mTitle = string.Empty;               // title of the list
    private string mNote = string.Empty;                // comments
    private DateTime mDateStamp = DateTime.Now;         // date of item last saved
    /// <summary>
    /// Built by GetRestoreItemList when page 1 is committed or Restore Now is pressed.
    /// UpdateToolBar treats null as "no run prepared yet" and disables every tool button.
    /// </summary>
    private WSD9ItemList mRestoreList = null;           // the list of item to restore

    /// <summary>
    /// The transmitter collection that Open and OpenBackupFile pass to the item list when it
    /// resolves items from the file.
    /// </summary>
    private WSD9Transmitters mTransmitters;             // pointer to the global list of transmitters
    private IWSD9Transmitter mTransmitter;

    // for communication, internal use only
    private WSD9ItemList mItemList;
    /// <summary>
    /// Seconds spent waiting on the current exchange. It is reset on every send and grows by one
    /// interval per waiting tick in ExecuteRestore.
    /// </summary>
    private double mComTimeOut;                         // a timeout used when reading in a compare operation. This will be used to check for erratic exchange suppression by the XRV

    /// <summary>
    /// Starts as Idle, the enum's zero value, until StartRestore sets Running.
    /// </summary>
    private RestoreWizardStateEnum mState;              // current state of the restore

    private bool mChanged;                              // is something chagned that needs saving ?
    /// <summary>
    /// Holds the exception caught by Open, OpenBackupFile or GetRestoreItemList. A successful Open
    /// sets it back to null.
    /// </summary>
    private Exception mError;                           // last error

    // for compare and restore and compare
    private Dictionary<IWSD9Transmitter, Row> mLstTxms = new Dictionary<IWSD9Transmitter, Row>();
    /// <summary>
    /// Created by the first StartRestore and emptied by later ones.
    /// </summary>
    private List<WSD9Item> mCompareBase = null;

    #endregion

    /**************************************************
    *   Construtor/Destructor
    **************************************************/

    #region constructors/destructor

    public RestoreWizard(WSD9Transmitters transmitters, IWSD9Transmitter transmitter)
    {
      // InitializeComponent must run first, because ChangeTheme calls SetLanguage, which writes
      // into the controls. mItemList must also exist before UpdateLastRestoreInfo fills it.
      InitializeComponent();
      this.mTransmitters = transmitters;
      this.mTransmitter = transmitter;
      mItemList = new WSD9ItemList(this);
      WinSD9Globals.CheckAppFolders();
      ChangeTheme();

      UpdateLastRestoreInfo();
    }

    /// <summary>
    /// Loads the backup file remembered in the settings, if it exists, and shows its title, note,
    /// name and folder. Restore Now is enabled only when Open succeeds. Without a usable file the
    /// fields are blanked and the note shows the current stamp. In both cases the wait time is
    /// taken from the settings and the source grid is rebuilt, so an empty list clears the old
    /// rows.
    /// </summary>
    public void UpdateLastRestoreInfo()
    {
      string fName = WinSD9Globals.Settings.BackupFileName;
      if (fName == string.Empty || !File.Exists(fName))
      {
        fName = string.Empty;
        mTitle = fName;
        // mDateStamp starts at DateTime.Now and nothing has loaded a file yet, so the note shows
        // the date and time the wizard was created.
        mNote = string.Format("{0} {1}", DateStamp.ToLongDateString(), DateStamp.ToLongTimeString());

        butRestoreNow.Enabled = false;

        this.txtTitle.Text = mTitle;
        this.txtNote.Text = mNote;
        this.txtBackupFileName.Text = fName;
        this.txtBackupFolder.Text = WinSD9Globals.Settings.AppFolderBackup;
      }
      else
      {
        // BackupFileName is known to be non-empty here, so Open skips its dialog and loads the
        // file directly.
        butRestoreNow.Enabled = Open(mTransmitters, mItemList);
        this.txtTitle.Text = mTitle;
        this.txtNote.Text = mNote;
        this.txtBackupFileName.Text = Path.GetFileName(fName);
        this.txtBackupFolder.Text = Path.GetDirectoryName(fName);
      }
      this.nudWaitTime.Value = WinSD9Globals.Settings.RestoreWaitTime;

      ShowSourceItems(mItemList);

    }

    /// <summary>
    /// A run in progress or paused keeps the form open. The callbacks and the timer still use its
    /// grid and toolbar.
    /// </summary>
    private void RestoreWizard_FormClosing(object sender, FormClosingEventArgs e)
    {
      switch (mState)
      {
        case RestoreWizardStateEnum.Idle:
          break;

        case RestoreWizardStateEnum.Running:
          e.Cancel = true;
          break;

        case RestoreWizardStateEnum.Paused:
          e.Cancel = true;
          break;

        case RestoreWizardStateEnum.Finished:
          e.Cancel = false;
          break;
      }
    }

    /// <summary>
    /// Key presses go to the help manager, which decides which keys to act on.
    /// </summary>
    private void RestoreWizard_KeyDown(object sender, KeyEventArgs e)
    {
      // All keyboard events that apply to the main screen are handled in the Help Manager
      WinSD9Globals.HelpManager.ShowHelp(this, e);
    }



    #endregion

    /**************************************************
    * Helper functions
    **************************************************/
    #region helper functions

    /**************************************************/

    private void SetLanguage()
    {
      // Every string in this method is looked up in the section named after the form's Name.
      this.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYformTitle);

      this.tspDest.Visible = true;
      this.tspSource.Visible = true;

      // wizard buttons
      this.wizRestore.UIStringBack = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutBack);
      this.wizRestore.UIStringNext = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutNext);
      this.wizRestore.UIStringCancel = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutCancel);
      this.wizRestore.UIStringFinish = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutFinsh);

      //
      // Start Restore page
      this.lblRestoreType.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblRestoreMode);

      // wizard header
      this.wizHeaderStart.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepStartTitle);
      this.wizHeaderStart.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepStartSubTitle);

      // group box controls
      this.rgpStart.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYrgpStart);
      this.lblTimeout.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblTimeout);
      this.lblTimeUnit.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblTimeUnit);
      this.lblTitle.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblTitle);
      this.lblNote.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblNote);
      this.lblFileName.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblFileName);
      this.lblFolder.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblFolder);

      // buttons
      this.butRestoreNow.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutRestoreNow);
      this.ttbutRestoreNow.SetToolTip(this.butRestoreNow, WinSD9Globals.Localizer.GetText(this.Name, HKEYbutRestoreNowTTip));
      this.butOpenBackup.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutOpenBackup);
      this.ttbutOpenBackup.SetToolTip(this.butOpenBackup, WinSD9Globals.Localizer.GetText(this.Name, HKEYbutOpenBackupTTip));

      //
      // Edit Restored Page
      this.wizHeaderEdit.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderEditTitle);
      this.wizHeaderEdit.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderEditSubTitle);

      // The Restore column caption is set only on fgSource. fgDest has just a name and a value
      // column.
      this.fgSource.Cols[(short)SourceColIDEnum.Name].Caption = WinSD9Globals.Localizer.GetText(Name, HKEYfgSourceCol0);
      this.fgSource.Cols[(short)SourceColIDEnum.Restore].Caption = WinSD9Globals.Localizer.GetText(Name, HKEYfgSourceCol1);
      this.fgSource.Cols[(short)SourceColIDEnum.Value].Caption = WinSD9Globals.Localizer.GetText(Name, HKEYfgSourceCol2);

      this.butSrcSelectAll.ToolTipText = WinSD9Globals.Localizer.GetText(Name, HKEYbutSrcSelectAllTTip);
      this.butSrcClearAll.ToolTipText = WinSD9Globals.Localizer.GetText(Name, HKEYbutSrcClearAllTTip);

      //
      // Restoring Page
      this.fgDest.Cols[(short)SourceColIDEnum.Name].Caption = WinSD9Globals.Localizer.GetText(Name, HKEYfgSourceCol0);
      // The destination grid reuses the source grid's value caption.
      this.fgDest.Cols[(short)DestinationColIDEnum.Value].Caption = WinSD9Globals.Localizer.GetText(Name, HKEYfgSourceCol2);

      // restore mode
      this.cmdRestoreType.Items.Add(WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtRestore));
      this.cmdRestoreType.Items.Add(WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtCompare));
      this.cmdRestoreType.Items.Add(WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtCompareAndRestore));
      // Relies on the three entries just added being in RestoreTypeEnum order. Index 2, for
      // example, selects CompareAndRestore.
      this.cmdRestoreType.SelectedIndex = (int)WinSD9Globals.Settings.RestoreType;

    }

    /// <summary>
    /// Applies the theme before the localized texts, so the texts are written onto the themed
    /// controls.
    /// </summary>
    public void ChangeTheme()
    {
      //
      // let the global settings set the theme
      WinSD9Globals.Settings.SetWindowTheme(this);

      //
      // send the translated strings to the localization
      SetLanguage();
    }


    // Shows a dialog to open a backup file
    public string ShowOpenDialog()
    {
      // Returns the chosen path, or an empty string when the user cancels. Callers treat an empty
      // result as a cancel.
      OpenFileDialog dlg = new OpenFileDialog();
      string dlgFileName = string.Empty;

      dlg.Filter = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.HKEYRestoreFileFilters);
      dlg.FilterIndex = 0;
      dlg.RestoreDirectory = false;
      dlg.Title = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.HKEYOpenRestoreDialogTitle);
      dlg.FileName = string.Empty;  // reset the file name to be offsured it is empty
      // The dialog opens in the backup folder from the settings. That folder is updated whenever
      // Open loads a file.
      dlg.InitialDirectory = WinSD9Globals.Settings.AppFolderBackup;    // use the default application folder for loading the data source
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        dlgFileName = dlg.FileName;
      }
      dlg = null;
      return dlgFileName;
    }



    /// <summary>
    /// Loads the backup file named in the settings, first asking for one when the name is empty. A
    /// cancelled dialog returns false and leaves the name empty. Any exception from loading or
    /// parsing is kept in mError and gives false. On success the change flags are cleared and the
    /// backup folder follows the file's directory.
    /// </summary>
    public bool Open(WSD9Transmitters transmitters, WSD9ItemList itemList)
    {
      bool isOK = false;
      if (WinSD9Globals.Settings.BackupFileName == string.Empty)
      {
        WinSD9Globals.Settings.BackupFileName = ShowOpenDialog();
        if (WinSD9Globals.Settings.BackupFileName == string.Empty)
        {
          return isOK;
        }
        // The folder is stored as soon as a file is chosen, before the load is attempted.
        WinSD9Globals.Settings.AppFolderBackup = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);
      }
      try
      {
        XmlDocument Doc = WSD9Xml.CreateXmlDocument();
        // Load throws for a missing or malformed file. The catch below turns that into a false
        // result.
        Doc.Load(WinSD9Globals.Settings.BackupFileName);
        isOK = Open(transmitters, Doc, itemList);
        if (isOK)
        {
          // Clean up and make a new Document
          Changed = false;
          itemList.Changed = false;
          WinSD9Globals.Settings.AppFolderBackup = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);
        }
        mError = null;
      }
      catch (Exception ex)
      {
        mError = ex;
        isOK = false;
      }
      return isOK;
    }

    /**************************************************/
    public bool Open(WSD9Transmitters transmitters, XmlDocument xmlDoc, WSD9ItemList itemList)
    {
      // The list and the header fields are cleared before any checks. Every early false return
      // therefore leaves them empty rather than holding data from the previous file.
      bool isOK = false;


      // Clean out the old list first
      itemList.Clear();
      mTitle = string.Empty;
      mNote = string.Empty;
      mDateStamp = DateTime.Now;


      //
      // sanity Checks
      if (xmlDoc == null || transmitters == null)
      {
        return isOK;
      }

      // Get Settings
      XmlNode root = xmlDoc.DocumentElement;
      if (root == null)
      {
        return isOK;
      }

      XmlNode settingsRoot = WSD9Xml.GetNode(root, HKEY_SETTINGS);
      if (settingsRoot == null)
      {
        return isOK;
      }
      this.mTitle = WSD9Xml.GetNodeValue(settingsRoot, HKEY_TITLE);
      this.mNote = WSD9Xml.GetNodeValue(settingsRoot, HKEY_NOTE);
      // The date is stored as an OLE Automation number. The whole part counts days, and a
      // fractional part of .5 means noon.
      this.mDateStamp = DateTime.FromOADate(WSD9Utility.lsCDbl(WSD9Xml.GetNodeValue(settingsRoot, HKEY_DATE)));

      // Get Item List in File format
      isOK = itemList.Open(transmitters, xmlDoc);
      return isOK;
    }

    /// <summary>
    /// Always asks for a file, even when one is already set, and stores the chosen path in the
    /// settings before loading it. On failure the list and fields are cleared and the exception
    /// text is shown. The returned value is whether the grid ended up with any elements, not
    /// whether the load succeeded.
    /// </summary>
    private bool OpenBackupFile()
    {
      bool isOK = false;

      // get the file name
      string fileName = ShowOpenDialog();
      if (fileName == string.Empty)
      {
        return isOK;      // apparently user canceled
      }
      // open a new backup file
      WinSD9Globals.Settings.BackupFileName = fileName;
      try
      {
        XmlDocument Doc = WSD9Xml.CreateXmlDocument();
        Doc.Load(WinSD9Globals.Settings.BackupFileName);
        isOK = Open(mTransmitters, Doc, mItemList);
        if (isOK)
        {
          // Clean up and make a new Document
          Changed = false;
          mItemList.Changed = false;
        }
        mError = null;
      }
      catch (Exception ex)
      {
        mError = ex;
        isOK = false;
        // A failed load leaves nothing in the list, so the grid rebuilt below comes out empty.
        mItemList.Clear();
        mTitle = string.Empty;
        mNote = string.Empty;

        HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
        MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
        MsgBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }

      // update the edi fields / source grid
      butRestoreNow.Enabled = isOK;
      this.txtTitle.Text = mTitle;
      this.txtNote.Text = mNote;
      this.txtBackupFileName.Text = Path.GetFileName(fileName);
      this.txtBackupFolder.Text = WinSD9Globals.Settings.AppFolderBackup;

      // ShowSourceItems returns the element count, so an empty but valid file also gives false.
      isOK = ShowSourceItems(mItemList) > 0;

      return isOK;
    }

    /// <summary>
    /// Rebuilds fgSource from the list. It keeps only the fixed header rows, then adds a
    /// transmitter node the first time each transmitter appears, followed by the item and variable
    /// rows. The name and restore columns are sized to fit. The return value is the number of list
    /// elements, not the number of grid rows.
    /// </summary>
    public int ShowSourceItems(WSD9ItemList itemList)
    {
      fgSource.Rows.Count = fgSource.Rows.Fixed;

      // create the restored styles
      fgSource.Styles.Add(styleDisabledRow).ForeColor = Color.Gray;

      // Format grid rows
      fgSource.Styles.Normal.ImageSpacing = 2;
      fgSource.Styles.Normal.Margins.Top = 0;
      fgSource.Styles.Normal.Margins.Bottom = 0;

      // Painting is held off while rows are added and resumes at EndUpdate.
      fgSource.BeginUpdate();

      // mLstTxms is shared with the destination grid, which clears it again in ShowRestoredItems.
      // Clearing it here makes every transmitter get a fresh node in this grid.
      mLstTxms.Clear();
      foreach (WSD9ItemListElement element in itemList)
      {
        ShowItemValue(fgSource, element, mLstTxms);
      }
      fgSource.AutoSizeCol((short)SourceColIDEnum.Name);
      fgSource.AutoSizeCol((short)SourceColIDEnum.Restore);
      fgSource.EndUpdate();

      return itemList.Count;
    }

    /// <summary>
    /// Appends the rows for one element. The transmitter goes at level 0, only if mLstTxms has no
    /// row for it yet. The item goes at level 1, and each variable with VarID above 0 goes at level
    /// 2. Row UserData holds the transmitter, item or variable, and the other methods tell rows
    /// apart by that type. Returns the index of the last grid row.
    /// </summary>
    public int ShowItemValue(C1FlexGrid grid, WSD9ItemListElement element, Dictionary<IWSD9Transmitter, Row> lstTxm)
    {
      Row newRow = null;

      // search for
      bool txmExist = false;
      // Looking up an empty dictionary would also fail. The count check only skips that lookup.
      if (lstTxm.Count > 0)
      {
        Row aRow = null;
        if (lstTxm.TryGetValue(element.Transmitter, out aRow))
        {
          txmExist = true;
        }
      }

      if (!txmExist)
      {
        // insert a row for the transmitter
        newRow = grid.Rows.Add();
        newRow.IsNode = true;
        newRow.Node.Level = 0;
        newRow.UserData = element.Transmitter;
        grid[newRow.Index, (short)SourceColIDEnum.Name] = element.Transmitter.TitleForList;
        grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, element.Transmitter.SmallImage);
        lstTxm.Add(element.Transmitter, newRow);
      }

      newRow = grid.Rows.Add();
      newRow.IsNode = true;
      newRow.Node.Level = 1;
      Node n = newRow.Node;
      // Item rows carry a WSD9Item. GetRestoreItemList, UpdateRestoreFlag and fgSource_MouseClick
      // find item rows by this type.
      newRow.UserData = element.Item;
      grid[newRow.Index, (short)SourceColIDEnum.Name] = element.Item.TitleForList;

      // indicate item state
      if (!element.Item.Dirty)
      {
        // Clean items get the properties icon. Dirty items get the error icon just below.
        grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, Properties.Resources.PropertiesHS);
      }
      else
      {
        grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, Properties.Resources.propertyError);
      }

      // show restore indicator
      grid[newRow.Index, (short)SourceColIDEnum.Restore] = element.Item.Restore;
      // A single-variable item shows its value on its own row. A multi-variable item shows blank
      // here and one value per child row.
      if (element.Item.Variables.Count == 1)
      {
        grid[newRow.Index, (short)SourceColIDEnum.Value] = element.Transmitter.GetItemValue(element.Item);
      }

      // indicate restore state
      newRow.AllowEditing = element.Item.Restore;
      // An item not marked restorable is gray, cannot be edited, and gets the disabled icon. Its
      // check stays as loaded, because the select-all and clear-all actions skip it.
      if (!element.Item.Restore)
      {
        newRow.Style = fgSource.Styles[styleDisabledRow];
        grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, Properties.Resources.propertyDisabled);
      }


      // VarID 0 is taken as the base variable already shown on the item row. Only the other
      // variables get child rows.
      if (element.Item.Variables.Count > 1)
      {
        grid[newRow.Index, (short)SourceColIDEnum.Value] = string.Empty;
        newRow.IsNode = true;
        foreach (WSD9Variable variable in element.Item.Variables)
        {
          // The check is made per variable, so an item whose variables all have VarID 0 gets no
          // child rows.
          if (variable.VarID > 0)         // add all except the base variable which has already been processed
          {
            newRow = grid.Rows.Add();
            newRow.IsNode = true;
            newRow.Node.Level = 2;
            newRow.UserData = variable;
            grid[newRow.Index, (short)SourceColIDEnum.Name] = variable.Title;

            // indicate item state
            if (!element.Item.Dirty)
            {
              grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, Properties.Resources.PropertiesHS);
            }
            else
            {
              grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, Properties.Resources.propertyError);
            }

            // show restore indicator
            grid[newRow.Index, (short)SourceColIDEnum.Restore] = element.Item.Restore;
            grid[newRow.Index, (short)SourceColIDEnum.Value] = element.Transmitter.GetItemValue(element.Item, variable.VarID);

            // indicate restore state
            newRow.AllowEditing = element.Item.Restore;
            if (!element.Item.Restore)
            {
              newRow.Style = fgSource.Styles[styleDisabledRow];
              grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, Properties.Resources.propertyDisabled);
            }
          }
        }
        // n is the item's node. Collapsing it hides the variable rows until the user expands the
        // item.
        if (n != null)
        {
          n.Collapsed = true;
        }
      }
      // Rows.Count - 1 is the last row, the one just added for this element.
      return grid.Rows.Count - 1;
    }


    /// <summary>
    /// Returns a new row, or null when index points into the fixed header rows. An index of -1
    /// appends. An index past the end appends. Any other index inserts at that position, and index
    /// is then advanced so that repeated calls keep their order. With Fixed = 1 and Count = 5,
    /// index 3 inserts at row 3 and leaves index at 4.
    /// </summary>
    private Row InsertRow(C1FlexGrid grid, ref int index)
    {
      Row newRow = null;
      if (index == -1)
      {
        newRow = grid.Rows.Add();
      }
      else
      {
        if (index >= grid.Rows.Fixed)
        {
          if (index >= grid.Rows.Count)
          {
            newRow = grid.Rows.Add();
          }
          else
          {
            newRow = grid.Rows.Insert(index);
          }
          index = index + 1;  // adjust growing list on the fly
        }
      }
      return newRow;
    }

    /// <summary>
    /// Sets the Restore cell of every restorable item row, and of every variable row whose
    /// Parent.Parent is restorable, to the given value. Rows of items that cannot be restored are
    /// never touched. indx is never incremented, so the result is always 0.
    /// </summary>
    private int UpdateRestoreFlag(bool restore, C1.Win.C1FlexGrid.C1FlexGrid grid)
    {
      int indx = 0;
      foreach (Row row in grid.Rows)
      {
        if (row.UserData != null)
        {
          if (row.UserData.GetType() == typeof(WSD9Item))
          {
            if ((row.UserData as WSD9Item).Restore)
            {
              grid[row.Index, (short)SourceColIDEnum.Restore] = restore;
            }
          }

          // Change also all subelements since they all are controlled together
          else if (row.UserData.GetType() == typeof(WSD9Variable))
          {
            // A variable row follows the Restore flag reached through Parent.Parent, so it changes
            // together with its item.
            if ((row.UserData as WSD9Variable).Parent.Parent.Restore)
            {
              grid[row.Index, (short)SourceColIDEnum.Restore] = restore;
            }
          }
        }
      }
      return indx;
    }

    // get the list of all items to be restored
    private WSD9ItemList GetRestoreItemList(C1FlexGrid grid)
    {
      // Only checked item rows become elements. Variable rows are skipped, because the whole item
      // is sent. A grid cell that cannot be cast to bool throws; the loop then stops, the
      // exception goes to mError, and the partial list built so far is returned.
      WSD9ItemList list = new WSD9ItemList(this);
      if (grid == null)
      {
        return list;
      }
      try
      {
        foreach (Row row in grid.Rows)
        {
          if (row.UserData != null)
          {
            if (row.UserData.GetType() == typeof(WSD9Item))
            {
              if ((bool)grid[row.Index, (short)SourceColIDEnum.Restore])
              {
                // Put the item in the list
                WSD9ItemListElement newElement = new WSD9ItemListElement(list);
                newElement.Changed = false;
                newElement.Item = row.UserData as WSD9Item;
                // Item.Parent.Parent leads to the transmitter that owns the item, and the element
                // is sent to that transmitter.
                newElement.Transmitter = newElement.Item.Parent.Parent;
                list.Add(newElement);
                newElement = null;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        mError = ex;
      }

      return list;
    }

    /// <summary>
    /// Restore Now runs page 0's checks and page 1's list building, jumps straight to the restore
    /// page and starts. An invalid setting or an empty list stops it before the page changes. isOK
    /// is never set, so the result is always false.
    /// </summary>
    private bool StartRestoreNow()
    {
      bool isOK = false;

      if (!CheckRestoreSettings())
      {
        // get the items to restore (restore plan)
        mRestoreList = GetRestoreItemList(fgSource);
        if (mRestoreList.Count == 0)
        {
          string msg = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtItemListEmpty);
          HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);

          MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
          MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return isOK;
        }

        // switch the page
        this.wizRestore.PageIndex = 2;      // jump to restor page
        this.wizRestore.Refresh();

        // start the restore process
        StartRestore();
      }
      return isOK;
    }


    // start the resotre operation
    private bool StartRestore()
    {
      // isOK is never set to true, so callers always receive false.
      bool isOK = false;

      TxmComFunctions txmCom = new TxmComFunctions();

      if (mRestoreList.Count > 0)
      {
        // Runs only if every transmitter in the list passes the check made in password-level-4
        // mode. Otherwise ShowNoAnswer returns the wizard to Idle and shows the no-answer message.
        if (txmCom.CheckAllTransmitters(this.mRestoreList, TxmComFunctions.CheckTxmModeEnum.CheckPasswordLevel_4))
        {
          #region Start background restore
          // Use a timer to send parameters one by one

          mState = RestoreWizardStateEnum.Running;

          // switch toolbar on/off
          UpdateToolBar();

          // Equal indexes let the first Running tick send element 0.
          mSentElementIndex = 0;
          mReceivedElementIndex = 0;

          // The compare base is created once and emptied on later starts.
          if (mCompareBase == null)
          {
            mCompareBase = new List<WSD9Item>();
          }
          else
          {
            mCompareBase.Clear();
          }

          // Prepare results in the dest grid
          ShowRestoredItems(this.mRestoreList);

          // Prepare the progress bar
          this.pgbRestore.Minimum = 0;
          // Callbacks set Value to the received index only while it is below Count, so the highest
          // value shown is Count - 1. With 5 elements, Maximum is 4 and reached after the fourth
          // reply.
          this.pgbRestore.Maximum = mRestoreList.Count - 1; //  -1 because Maximum -1 will be the last element
          this.pgbRestore.Value = 0;

          // Configure and start the timer
          this.RestoreInterval = WinSD9Globals.Settings.RestoreWaitTime;  // set the timer interval and start
          // The value is in milliseconds. Because the interval goes through the RestoreInterval
          // property, Changed is also set.
          this.tmrRestore.Interval = this.RestoreInterval;
          this.tmrRestore.Start();

          #endregion

        }
        else
        {
          ShowNoAnswer(false);
        }
      }
      txmCom = null;

      return isOK;
    }


    /// <summary>
    /// Enables the tool buttons from mState. Print needs at least one result row in fgDest, and
    /// Start needs a non-empty restore list. Pause is enabled only while Running, and Stop while
    /// Running or Paused. Tooltips and the restore page header are refreshed on every call.
    /// </summary>
    public void UpdateToolBar()
    {
      // True when fgDest has rows beyond its fixed header rows.
      bool destinationExists = (this.fgDest.Rows.Count > this.fgDest.Rows.Fixed);
      // Before any restore list exists, every tool button is off whatever the state.
      if (mRestoreList == null)   //not used yet, turn everything ON/OFF
      {
        // individual buttons
        butPause.Enabled = false;
        butPrint.Enabled = false;
        butStart.Enabled = false;
        butStop.Enabled = false;
        this.UpdateToolButtonTTips();
        return;
      }

      switch (mState)
      {
        case RestoreWizardStateEnum.Idle:
          butPause.Enabled = false;
          butPrint.Enabled = destinationExists;
          butStart.Enabled = mRestoreList.Count > 0;
          butStop.Enabled = false;
          break;

        case RestoreWizardStateEnum.Running:
          butPause.Enabled = true;
          butPrint.Enabled = false;
          butStart.Enabled = false;
          butStop.Enabled = true;
          break;

        case RestoreWizardStateEnum.Paused:
          butPause.Enabled = false;
          butPrint.Enabled = destinationExists;
          butStart.Enabled = mRestoreList.Count > 0;
          butStop.Enabled = true;
          break;

        case RestoreWizardStateEnum.Finished:
          butPause.Enabled = false;
          butPrint.Enabled = destinationExists;
          butStart.Enabled = mRestoreList.Count > 0;
          butStop.Enabled = false;
          break;
      }
      UpdateToolButtonTTips();

    }

    /// <summary>
    /// Chooses the restore page header and the Start, Pause and Stop tooltips for the current
    /// restore type. While paused, Start carries the continue tooltip.
    /// </summary>
    private void UpdateToolButtonTTips()
    {
      switch (WinSD9Globals.Settings.RestoreType)
      {
        case WSD9Settings.RestoreTypeEnum.Restore:
          wizHeaderRestore.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderRestoreTitle0);
          wizHeaderRestore.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderRestoreSubTitle0);

          if (mState == RestoreWizardStateEnum.Paused)
          {
            this.butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutContinueTTip0);
          }
          else
          {
            this.butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip0);
          }
          this.butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip0);
          this.butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip0);
          break;

        case WSD9Settings.RestoreTypeEnum.CompareOnly:
          wizHeaderRestore.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderRestoreTitle1);
          wizHeaderRestore.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderRestoreSubTitle1);

          if (mState == RestoreWizardStateEnum.Paused)
          {
            this.butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutContinueTTip1);
          }
          else
          {
            this.butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip1);
          }
          this.butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip1);
          this.butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip1);
          break;

        case WSD9Settings.RestoreTypeEnum.CompareAndRestore:
          wizHeaderRestore.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderRestoreTitle2);
          wizHeaderRestore.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizHeaderRestoreSubTitle2);

          if (mState == RestoreWizardStateEnum.Paused)
          {
            this.butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutContinueTTip2);
          }
          else
          {
            this.butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip2);
          }
          this.butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip2);
          this.butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip2);
          break;
      }


      this.butPrint.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPrintTTip);
    }

    /// <summary>
    /// Returns true on error, following the wizard's cancel convention. The only error it reports
    /// is a missing backup file, after a message. The wait time and restore type are stored either
    /// way, so the toolbar texts follow the chosen type.
    /// </summary>
    private bool CheckRestoreSettings()
    {
      // Mono's NumericUpDown does not count the first key typed after it shows a value as an
      // edit, so Value would keep the number shown before: the box is given its typed text
      // again, which it then takes.
      string typed = this.nudWaitTime.Text;
      this.nudWaitTime.Text = "";
      this.nudWaitTime.Text = typed;
      // The wait time is written to the settings as soon as the box holds the retyped text.
      WinSD9Globals.Settings.RestoreWaitTime = (int)this.nudWaitTime.Value;

      bool isError = false;
      string msg = string.Empty;

      //
      // Check the existence of the file to restore
      if (!File.Exists(WinSD9Globals.Settings.BackupFileName))
      {
        msg = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtNoBackupFile);
        isError = true;

        HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
        MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
        MsgBox.Show(this, msg, this.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

      }

      //
      // read in the restore settings
      WinSD9Globals.Settings.RestoreWaitTime = (int)nudWaitTime.Value;
      // A cast of the ComboBox index to RestoreTypeEnum, valid because SetLanguage added the items
      // in enum order.
      WinSD9Globals.Settings.RestoreType = (WSD9Settings.RestoreTypeEnum)this.cmdRestoreType.SelectedIndex;
      // Tooltips and the page header are refreshed right away to match the chosen type.
      this.UpdateToolButtonTTips();

      return isError;
    }

  #region restore helpers


    /**************************************************/
    private bool ExecuteRestore()
    {
      // Runs on each Running tick. While elements remain, it sends the next one if the previous
      // reply has arrived, or otherwise counts waiting time and, past the limit, rewinds the sent
      // index to send again. After the last element has been sent it stops the timer once every
      // reply has arrived. It returns whether a send was started or the wait was counted.
      bool isOk = false;

      // still something to send?
      if (this.mSentElementIndex < this.mRestoreList.Count)
      {
        // is the last item received?
        if (this.mSentElementIndex == this.mReceivedElementIndex)
        {
          // Holds the copy that compare modes read into, so the backup values stay untouched.
          WSD9Item itemClone = null;

          // Post-increment: the element at the old index is sent and the sent index moves one
          // ahead of the received index. With both at 2, element 2 is sent and the sent index
          // becomes 3. Later ticks only wait until a callback raises the received index to 3.
          WSD9ItemListElement element = this.mRestoreList[this.mSentElementIndex++];

          // communcation is done asynchronously. so pass the current received element index to the
          // by object parameter to identify the element in the event response
          element.Item.Tag = element;       // store the reference to the element within the item itself so that it can be recovvered within the event
          // The timeout restarts with every send, including a repeated one.
          mComTimeOut = 0;

          // The restore type is read from the settings on each send, and CheckRestoreSettings
          // stores it there.
          switch(WinSD9Globals.Settings.RestoreType)
          {
            case WSD9Settings.RestoreTypeEnum.Restore:
              isOk = element.Transmitter.WriteTxm(element.Item, OnRestoreWriteComplete, true);
              break;

            case WSD9Settings.RestoreTypeEnum.CompareOnly:
              // The transmitter reads into a clone, so element.Item keeps the backup values for
              // CompareItems. The callbacks find the element through the read item's Tag, so they
              // rely on the clone carrying the Tag set above.
              itemClone = element.Item.Clone();
              isOk = element.Transmitter.ReadTxm(itemClone, OnCompareReadComplete, true);
              break;

            case WSD9Settings.RestoreTypeEnum.CompareAndRestore:
              itemClone = element.Item.Clone();
              isOk = element.Transmitter.ReadTxm(itemClone, OnCompareAndRestoreReadComplete, true);
              break;
          }

          
        }
        else
        {
          // if there are some compare operations we need to watch for erratic exchange suppressiion and recover a timeout
          mComTimeOut += this.RestoreInterval / 1000.0;
          // The element still awaiting its reply sits at the sent index, because the received
          // index has not reached it yet.
          WSD9ItemListElement element = this.mRestoreList[this.mSentElementIndex];
          // Each waiting tick adds the interval in seconds. With a 500 ms interval and a Wait of
          // 2, the count passes 6 on the 13th waiting tick, and the element is then resent.
          if (mComTimeOut > element.Item.Wait * 3)
          {
            // Making the sent index equal to the received index lets the next tick send the same
            // element again, since the sent index was one ahead.
            this.mSentElementIndex = this.mReceivedElementIndex;    // recover last element hopefully because of erratic exchanges
          }
          // Waiting on a reply still counts as a successful tick.
          isOk = true;
        }
      }
      else
      {
        //
        // Finish sending by waiting until last element received. Use sent to avoid a last second overflow of received

        if (mReceivedElementIndex >= this.mRestoreList.Count)
        {
          // The callbacks normally stop the timer themselves. This branch also stops it when the
          // last reply was counted but the timer ticked again.
          tmrRestore.Stop();
          mState = RestoreWizardStateEnum.Finished;
        }
      }
      return isOk;
    }

    /// <summary>
    /// Completion of a compare-only read. A failed exchange marks the row NotRestored and ends the
    /// run. ShowNoAnswer then sets Idle and shows the no-answer message. On success the read values
    /// are compared with the backup item, the result row is added, and the received index advances;
    /// the last reply ends the run with the finished message.
    /// </summary>
    private void OnCompareReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      WSD9ItemListElement element = e.Entry.Item.Tag as WSD9ItemListElement;
      if (element == null)
      {
        return;      // apperently timer has aborted restore process
      }
      if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        // The row is added before the timer stops, so the failed element stays visible in the
        // results.
        ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotRestored);

        tmrRestore.Stop();
        mState = RestoreWizardStateEnum.Finished;

        // update the toolbar to the current state
        UpdateToolBar();          // update the toolbar
        fgDest.Update();           // update the row

        // aqknowlege completion to user
        pgbRestore.Visible = false;
        ShowNoAnswer(false);
      }
      else
      {
        WSD9Item refItem = element.Item;   // base item for comparison
        // e.Entry.Item is the clone that ReadTxm filled with the transmitter's current values.
        WSD9Item readItem = e.Entry.Item;  // the value we just read in

        List<RestoreResultsEnum> results = CompareItems(element, refItem, readItem);
        // A single-variable item gets one Equal or NotEqual row from results[0]. An empty result
        // list marks it NotRestored.
        if (refItem.Variables.Count == 1)
        {
          if (results != null && results.Count > 0)
          {
            if (results[0] == RestoreResultsEnum.Equal)
            {
              ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.Equal);
            }
            else
            {
              ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotEqual);
            }
          }
          else
          {
            ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotRestored);
          }
        }
        else
        {
          // Multi-variable items get one status per variable row from the full list.
          ShowRestoredItem(fgDest, element, mLstTxms, results);
        }

        // next element
        if (++this.mReceivedElementIndex >= this.mRestoreList.Count)
        {
          tmrRestore.Stop();
          mState = RestoreWizardStateEnum.Finished;

          // update the toolbar to the current state
          UpdateToolBar();          // update the toolbar
          fgDest.Update();           // update the row

          // aqknowlege completion to user
          pgbRestore.Visible = false;
          string msg = WinSD9Globals.Localizer.GetText(this.Name, txtCompareFinished);

          HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
          MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
          MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
          // This also lets the next tick send, because the sent index now equals the received
          // index again.
          this.pgbRestore.Value = mReceivedElementIndex;
          this.pgbRestore.Visible = true;
        }
      }
    }

    /// <summary>
    /// Builds one result per variable read, in the order the read item lists them. On a
    /// multi-variable item the VarID 0 entry is not compared and stays Equal. Every other variable
    /// is looked up in refItem.Variables by its VarID used as an index. A null reference value is
    /// NotEqual. Otherwise the values are compared according to the transmitter's type name, and an
    /// unknown type name stays Equal. Finally, results[0] is replaced by the overall verdict from
    /// AreVariablesEqual.
    /// </summary>
    List<RestoreResultsEnum> CompareItems(WSD9ItemListElement element, WSD9Item refItem, WSD9Item readItem)
    {
      bool isFirstResult = false;
      RestoreResultsEnum res = RestoreResultsEnum.Equal;
      List<RestoreResultsEnum> results = new List<RestoreResultsEnum>() ;
      foreach (var v in readItem.Variables)
      {
        res = RestoreResultsEnum.Equal;

        // some items like NVEE have a bogus variable with Var ID = 0 added which shoudl be ignored
        if (readItem.Variables.Count > 1 && v.VarID == 0)
        {
          // A lone variable is compared even when its VarID is 0.
          isFirstResult = true;
        }
        else
        {
          isFirstResult = false;
        }

        if (!isFirstResult)
        {
          // The lookup assumes that a variable's position in refItem.Variables equals its VarID.
          if (refItem.Variables[v.VarID].Value == null)
          {
            res = RestoreResultsEnum.NotEqual;
          }
          else
          {
            // The type name is lowercased and trimmed, so " UInt " matches "uint". Each cast
            // unboxes, so a stored value whose runtime type differs from the cast throws
            // InvalidCastException.
            switch (element.Transmitter.DataTypes.GetDataType(v.ItemDataType).TypeName.ToLower().Trim())
            {
              case "byte":
                if ((byte)v.Value != (byte)refItem.Variables[v.VarID].Value)
                {
                  res = RestoreResultsEnum.NotEqual;
                }
                break;

              case "uint":
                if ((UInt16)v.Value != (UInt16)refItem.Variables[v.VarID].Value)
                {
                  res = RestoreResultsEnum.NotEqual;
                }
                break;

              case "ulong":
                if ((UInt32)v.Value != (UInt32)refItem.Variables[v.VarID].Value)
                {
                  res = RestoreResultsEnum.NotEqual;
                }
                break;

              case "string":
                // Both strings are trimmed, so values that differ only in leading or trailing
                // blanks count as Equal.
                if (v.Value.ToString().Trim() != refItem.Variables[v.VarID].Value.ToString().Trim())
                {
                  res = RestoreResultsEnum.NotEqual;
                }
                break;

              case "float":
                if ((float)v.Value != (float)refItem.Variables[v.VarID].Value)
                {
                  res = RestoreResultsEnum.NotEqual;
                }
                break;
            }
          }
        }
        results.Add(res);
      }

      // Patch the result to relese the first one
      results[0] = AreVariablesEqual(results);
      return results;
    }

    /// <summary>
    /// Returns the single entry when there is only one. Otherwise it returns Equal only if every
    /// entry after the first is Equal, and the first entry, the base variable, is ignored. An empty
    /// list yields Equal.
    /// </summary>
    RestoreResultsEnum AreVariablesEqual(List<RestoreResultsEnum> results)
    {
      RestoreResultsEnum res = RestoreResultsEnum.Equal;

      // sanity check
      if (results.Count == 1)
      {
        return results[0];
      }
        
      bool isFirstResult = true;

      foreach (var item in results)
      {
        if ((isFirstResult == false) && item != RestoreResultsEnum.Equal)
        {
          res = RestoreResultsEnum.NotEqual;
        }
        isFirstResult = false;
      }
      return res;
    }


    /**************************************************/

    private void OnCompareAndRestoreReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      // The Tag set in ExecuteRestore links the read item back to its element. Without that link,
      // the method ignores the reply.
      WSD9ItemListElement element = e.Entry.Item.Tag as WSD9ItemListElement;
      if (element == null)
      {
        return;      // apperently timer has aborted restore process
      }
      // Unlike compare-only, a failed read also resets the transmitter's ComServer before the run
      // is ended.
      if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        e.Entry.Transmitter.ComServer.Reset();

        ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotRestored); 

        tmrRestore.Stop();
        mState = RestoreWizardStateEnum.Finished;

        // update the toolbar to the current state
        UpdateToolBar();          // update the toolbar
        fgDest.Update();           // update the row

        // aqknowlege completion to user
        pgbRestore.Visible = false;
        ShowNoAnswer(false);
      }
      else
      {
        WSD9Item refItem = element.Item;   // base item for comparison
        WSD9Item readItem = e.Entry.Item;  // the value we just read in

        List<RestoreResultsEnum> results = CompareItems(element, refItem, readItem);
        // When the item differs, the backup item itself is written. Its Tag still points at the
        // element, and the write callback adds the row and advances the index. Until then,
        // ExecuteRestore keeps counting timeout ticks for this element.
        if (results[0] == RestoreResultsEnum.NotEqual)
        {
            // write new value
            element.Transmitter.WriteTxm(refItem, OnCompareAndRestoreWriteComplete, true);
        }
        else
        {
          // Equal items are not written, and their row is shown exactly as compare-only shows it.
          if (refItem.Variables.Count == 1)
          {
            if (results != null && results.Count > 0)
            {
              if (results[0] == RestoreResultsEnum.Equal)
              {
                ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.Equal);
              }
              else
              {
                ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotEqual);
              }
            }
            else
            {
              ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotRestored);
            }
          }
          else
          {
            ShowRestoredItem(fgDest, element, mLstTxms, results);
          }

          // next element
          if (++this.mReceivedElementIndex >= this.mRestoreList.Count)
          {
            // This ending is reached only when the last element compared equal. A written last
            // element finishes in OnCompareAndRestoreWriteComplete.
            tmrRestore.Stop();
            mState = RestoreWizardStateEnum.Finished;

            // update the toolbar to the current state
            UpdateToolBar();          // update the toolbar
              fgDest.Update();           // update the row

            // aqknowlege completion to user
            pgbRestore.Visible = false;
            string msg = WinSD9Globals.Localizer.GetText(this.Name, txtRestoreFinished);

            HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
            MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
            MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
          else
          {
            this.pgbRestore.Value = mReceivedElementIndex;
            this.pgbRestore.Visible = true;
          }
        }
      }
    }

    /// <summary>
    /// Completion of a write in Restore mode. A failure resets the ComServer, marks the row
    /// NotRestored and ends the run with the no-answer message. Success adds a Restored row and
    /// advances the received index, and the last element shows the finished message.
    /// </summary>
    private void OnRestoreWriteComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      WSD9ItemListElement element = e.Entry.Item.Tag as WSD9ItemListElement;

      // element is not null when restoring an entire other list. It is null when single Añarm or Setup restore
      if (element == null)
      {
        // A write with no element in its Tag is ignored here.
        return;
      }

      if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        // The ComServer is reset before the failure is shown, and only for the transmitter that
        // failed.
        e.Entry.Transmitter.ComServer.Reset();

        ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotRestored);

        tmrRestore.Stop();
        mState = RestoreWizardStateEnum.Finished;

        // update the toolbar to the current state
        UpdateToolBar();   // update the toolbar
        fgDest.Update();   // update the row

        // aqknowlege completion to user
        this.pgbRestore.Visible = false;
        ShowNoAnswer(false);
      }
      else
      {
        // A success row is added for every written element, before the index advances.
        ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.Restored);

        // next element
        if (++this.mReceivedElementIndex >= this.mRestoreList.Count)
        {
          // Stopping the timer here means no later tick runs ExecuteRestore's own end check.
          tmrRestore.Stop();
          mState = RestoreWizardStateEnum.Finished;

          // update the toolbar to the current state
          UpdateToolBar();   // update the toolbar
          fgDest.Update();   // update the row

          // aqknowlege completion to user
          pgbRestore.Visible = false;
          string msg = WinSD9Globals.Localizer.GetText(this.Name, txtRestoreFinished);

          HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
          MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
          MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
          this.pgbRestore.Value = mReceivedElementIndex;
          this.pgbRestore.Visible = true;
        }
      }
    }
    /// <summary>
    /// Completion of the write that compare-and-restore issues for a differing item. On success,
    /// element.Item is replaced with a copy of the written item, so the restore list holds the
    /// values just sent. The row is then marked Restored and the run advances as in the plain
    /// restore.
    /// </summary>
    private void OnCompareAndRestoreWriteComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      WSD9ItemListElement element = e.Entry.Item.Tag as WSD9ItemListElement;
      if (element == null)
      {
        return;      // apperently timer has aborted restore process
      }

      if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        e.Entry.Transmitter.ComServer.Reset();

        ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.NotRestored);

        tmrRestore.Stop();
        mState = RestoreWizardStateEnum.Finished;

        // update the toolbar to the current state
        UpdateToolBar();          // update the toolbar
        fgDest.Update();           // update the row

        // aqknowlege completion to user
        pgbRestore.Visible = false;
        ShowNoAnswer(false);
      }
      else
      {
        // update the list in case something changed
        element.Item = (WSD9Item)e.Entry.Item.Clone();  // get a copy with updated fields

        // The row is built from the element's new copy of the written item.
        ShowRestoredItem(fgDest, element, mLstTxms, RestoreResultsEnum.Restored);

        // next element
        if (++this.mReceivedElementIndex >= this.mRestoreList.Count)
        {
          tmrRestore.Stop();
          mState = RestoreWizardStateEnum.Finished;

          // update the toolbar to the current state
          UpdateToolBar();          // update the toolbar
          fgDest.Update();           // update the row

          // aqknowlege completion to user
          pgbRestore.Visible = false;
          string msg = WinSD9Globals.Localizer.GetText(this.Name, txtRestoreFinished);

          HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
          MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
          MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
            this.pgbRestore.Value = mReceivedElementIndex;
            this.pgbRestore.Visible = true;
        }
      }
    }
    #endregion

    /// <summary>
    /// Prepares fgDest for a run: it keeps only the header rows, sets the formats and the four
    /// result styles, and clears mLstTxms so each transmitter gets a new node in this grid. It adds
    /// no rows; the completion callbacks add one element at a time. It always returns 0.
    /// </summary>
    public int ShowRestoredItems(WSD9ItemList itemList)
    {
      fgDest.Rows.Count = fgDest.Rows.Fixed;
      
      // create the restored styles
      fgDest.Styles.Normal.ImageSpacing = 2;
      fgDest.Styles.Normal.Margins.Top = 0;
      fgDest.Styles.Normal.Margins.Bottom = 0;
      fgDest.Styles.Add(styleEqualRow).ForeColor = Color.Green;
      fgDest.Styles.Add(styleNotEqualRow).ForeColor = Color.Red;
      fgDest.Styles.Add(styleRestoreRow).ForeColor = Color.DarkBlue;
      fgDest.Styles.Add(styleNotRestoreRow).ForeColor = Color.Gray;

      mLstTxms.Clear();

      return 0;
    }

    // Show the result comparing the data
    public int ShowRestoredItem(C1FlexGrid grid, WSD9ItemListElement element, Dictionary<IWSD9Transmitter, Row> lstTxm, RestoreResultsEnum result)
    {
      // Adds the result rows of one element with a single outcome: the transmitter node once, the
      // item row, and a row for each variable with VarID above 0. Every row gets that outcome's
      // style. The item row shows a save, properties, ok or error icon, while the variable rows
      // show only a properties or error icon. A dirty item shows the error icon and keeps the
      // default style.
      Row newRow = null;

      // search for
      bool txmExist = false;
      if (lstTxm.Count > 0)
      {
        Row aRow = null;
        if (lstTxm.TryGetValue(element.Transmitter, out aRow))
        {
          txmExist = true;
        }
      }

      if (!txmExist)
      {
        // insert a row for the transmitter
        newRow = grid.Rows.Add();
        newRow.IsNode = true;
        newRow.Node.Level = 0;
        newRow.UserData = element.Transmitter;
        grid[newRow.Index, (short)SourceColIDEnum.Name] = element.Transmitter.TitleForList;
        grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, element.Transmitter.SmallImage);
        lstTxm.Add(element.Transmitter, newRow);
      }

      newRow = grid.Rows.Add();
      newRow.IsNode = true;
      newRow.Node.Level = 1;
      Node n = newRow.Node;
      newRow.UserData = element.Item;
      grid[newRow.Index, (short)DestinationColIDEnum.Name] = element.Item.TitleForList;
      if (element.Item.Variables.Count == 1)
      {
        // Only single-variable items show a value on the item row. Multi-variable values go to the
        // child rows below.
        grid[newRow.Index, (short)DestinationColIDEnum.Value] = element.Transmitter.GetItemValue(element.Item);
      }

      // The outcome icon and style are applied only to clean items.
      if (!element.Item.Dirty)
      {
        // indicate item state

        switch (result)
        {
          case RestoreResultsEnum.Restored:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.save);
            newRow.Style = grid.Styles[styleRestoreRow];
            break;

          case RestoreResultsEnum.NotRestored:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.PropertiesHS);
            newRow.Style = grid.Styles[styleNotRestoreRow];
            break;

          case RestoreResultsEnum.Equal:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.ok);
            newRow.Style = grid.Styles[styleEqualRow];
            break;

          case RestoreResultsEnum.NotEqual:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.error);
            newRow.Style = grid.Styles[styleNotEqualRow];
            break;

          default:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
            newRow.Style = null;
            break;
        }
      }
      else
      {
        grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
      }


      // for n registers we add the value only at a higher level
      // This case is the fist entry for a multi register item or the result of a single register item 
      if (element.Item.Variables.Count > 1)
      {
        // A multi-variable item row shows no value. Each child row shows its own value.
        grid[newRow.Index, (short)DestinationColIDEnum.Value] = string.Empty;
        newRow.IsNode = true;
        foreach (WSD9Variable variable in element.Item.Variables)
        {
          if (variable.VarID > 0)         // add all except the base variable which has already been processed
          {
            newRow = grid.Rows.Add();
            newRow.IsNode = true;
            newRow.Node.Level = 2;
            newRow.UserData = variable;
            grid[newRow.Index, (short)DestinationColIDEnum.Name] = variable.Title;

            if (!element.Item.Dirty)
            {
              // indicate item state
              switch (result)
              {
                case RestoreResultsEnum.Restored:
                  // Child rows use the properties icon for success and the error icon for failure,
                  // never the item row's save or ok icons.
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.PropertiesHS);
                  newRow.Style = grid.Styles[styleRestoreRow];
                  break;

                case RestoreResultsEnum.NotRestored:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
                  newRow.Style = grid.Styles[styleNotRestoreRow];
                  break;

                case RestoreResultsEnum.Equal:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.PropertiesHS);
                  newRow.Style = grid.Styles[styleEqualRow];
                  break;

                case RestoreResultsEnum.NotEqual:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
                  newRow.Style = grid.Styles[styleNotEqualRow];
                  break;

                default:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
                  newRow.Style = null;
                  break;
              }
            }
            else
            {
              grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
            }
            grid[newRow.Index, (short)DestinationColIDEnum.Value] = element.Transmitter.GetItemValue(element.Item, variable.VarID);
          }
        }
        if (n != null)
        {
          // The item node is collapsed, so a new result takes one line until the user expands it.
          n.Collapsed = true;
        }
      }

      // make the last one visible
      if (newRow != null)
      {
        // Selects the last row added, which is a variable row for multi-variable items, and
        // scrolls it into view so the newest result can be seen.
        grid.Row = newRow.Index;
        newRow.Node.EnsureVisible();
      }
      // The name column is resized after each result, because titles differ in length.
      grid.AutoSizeCol((short)DestinationColIDEnum.Name);
      return grid.Rows.Count - 1;
    }

    // Show the result comparing the data
    public int ShowRestoredItem(C1FlexGrid grid, WSD9ItemListElement element, Dictionary<IWSD9Transmitter, Row> lstTxm, List<RestoreResultsEnum> results)
    {
      // Like the single-outcome version, but the item row takes results[0], the verdict for the
      // whole item, and each variable row takes results[VarID]. That relies on CompareItems
      // placing each variable's result at the position equal to its VarID.
      Row newRow = null;

      // search for transmitter
      bool txmExist = false;
      if (lstTxm.Count > 0)
      {
        Row aRow = null;
        if (lstTxm.TryGetValue(element.Transmitter, out aRow))
        {
          txmExist = true;
        }
      }

      if (!txmExist)
      {
        // insert a row for the transmitter
        newRow = grid.Rows.Add();
        newRow.IsNode = true;
        newRow.Node.Level = 0;
        newRow.UserData = element.Transmitter;
        grid[newRow.Index, (short)SourceColIDEnum.Name] = element.Transmitter.TitleForList;
        grid.SetCellImage(newRow.Index, (short)SourceColIDEnum.Name, element.Transmitter.SmallImage);
        lstTxm.Add(element.Transmitter, newRow);
      }

      newRow = grid.Rows.Add();
      newRow.IsNode = true;
      newRow.Node.Level = 1;
      Node n = newRow.Node;

      newRow.UserData = element.Item;
      grid[newRow.Index, (short)DestinationColIDEnum.Name] = element.Item.TitleForList;
      if (element.Item.Variables.Count == 1)
      {
        grid[newRow.Index, (short)DestinationColIDEnum.Value] = element.Transmitter.GetItemValue(element.Item);
      }


      if (!element.Item.Dirty)
      {
        // indicate item state
        switch (results[0])
        {
          case RestoreResultsEnum.Restored:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.save);
            newRow.Style = grid.Styles[styleRestoreRow];
            break;

          case RestoreResultsEnum.NotRestored:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.PropertiesHS);
            newRow.Style = grid.Styles[styleNotRestoreRow];
            break;

          case RestoreResultsEnum.Equal:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.ok);
            newRow.Style = grid.Styles[styleEqualRow];
            break;

          case RestoreResultsEnum.NotEqual:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.error);
            newRow.Style = grid.Styles[styleNotEqualRow];
            break;

          default:
            grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
            newRow.Style = null;
            break;
        }
      }
      else
      {
        grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
      }

      // for n registers we add the value only at a higher level
      // This case is the fist entry for a multi register item or the result of a single register item 
      if (element.Item.Variables.Count > 1)
      {
        grid[newRow.Index, (short)DestinationColIDEnum.Value] = string.Empty;
        newRow.IsNode = true;
        foreach (WSD9Variable variable in element.Item.Variables)
        {
          // Same test as VarID > 0 in the other builders: the base variable has no child row.
          if (variable.VarID >= 1)      // add all except the base variable which has already been processed
          {
            newRow = grid.Rows.Add();
            newRow.IsNode = true;
            newRow.Node.Level = 2;
            newRow.UserData = variable;
            grid[newRow.Index, (short)DestinationColIDEnum.Name] = variable.Title;

            // A dirty item shows only the error icon on every variable row, whatever the
            // comparison gave.
            if (!element.Item.Dirty)
            {
              // indicate item state
              switch (results[variable.VarID])
              {
                case RestoreResultsEnum.Restored:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.PropertiesHS);
                  newRow.Style = grid.Styles[styleRestoreRow];
                  break;

                case RestoreResultsEnum.NotRestored:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
                  newRow.Style = grid.Styles[styleNotRestoreRow];
                  break;

                case RestoreResultsEnum.Equal:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.PropertiesHS);
                  newRow.Style = grid.Styles[styleEqualRow];
                  break;

                case RestoreResultsEnum.NotEqual:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
                  newRow.Style = grid.Styles[styleNotEqualRow];
                  break;

                default:
                  grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
                  newRow.Style = null;
                  break;
              }
            }
            else
            {
              grid.SetCellImage(newRow.Index, (short)DestinationColIDEnum.Name, Properties.Resources.propertyError);
            }
            grid[newRow.Index, (short)DestinationColIDEnum.Value] = element.Transmitter.GetItemValue(element.Item, variable.VarID);
          }
        }
        if (n != null)
        {
          n.Collapsed = true;
        }
      }
      if (newRow != null)
      {
        // make the last one visible
        grid.Row = newRow.Index;
        newRow.Node.EnsureVisible();
      }

      grid.AutoSizeCol((short)DestinationColIDEnum.Name);
      return grid.Rows.Count - 1;
    }

    /// <summary>
    /// Prints the destination grid with a localized footer and header. The columns are auto-sized
    /// first. The print dialog is shown, the grid is fitted to the page width, and the last column
    /// is stretched to the edge.
    /// </summary>
    private void PrintRestoreReport()
    {
      // Footer
      DateTime dt = DateTime.Now;
      string txt = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtPrintedAt);
      // The localized footer text is a format string: {0} takes the long date and {1} the long
      // time of printing.
      string footer = string.Format(txt, dt.ToLongDateString(), dt.ToLongTimeString());
      this.fgDest.PrintParameters.Footer = footer;
      this.fgDest.PrintParameters.Footer += "\t\tPage {0} of {1}";

      // Header
      txt = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtPrintedReport);
      // The header format receives the form's caption as {0}.
      this.fgDest.PrintParameters.Header = string.Format(txt, this.Text);

      fgDest.AutoSizeCols(20);
      fgDest.PrintGrid(this.Name, PrintGridFlags.FitToPageWidth | PrintGridFlags.ShowPrintDialog | PrintGridFlags.ExtendLastCol);
    }



    /// <summary>
    /// Stops the timer, returns to Idle so the form may close and Start is offered again, and
    /// resets the progress bar. Every call in this form passes false, so the no-answer message is
    /// always shown.
    /// </summary>
    private void ShowNoAnswer(bool silent)
    {
      tmrRestore.Stop();
      mState = RestoreWizardStateEnum.Idle;
      UpdateToolBar();          // update the toolbar
      this.pgbRestore.Value = 0;

      if (!silent)
      {
        // aqknowlege completion to user
        string msg = WinSD9Globals.Localizer.GetText(this.Name, txtNoAnswer);

        HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
        MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
        MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }


    #endregion

    /**************************************************
     * Properties
     **************************************************/
    #region properties
    public bool Changed
    {
      get
      {
        return mChanged;
      }
      set
      {
        // Only Open and OpenBackupFile clear this flag, after a successful load.
        mChanged = value;
      }
    }


    /**************************************************
    * Exposed Properties which are not part of the interface
    **************************************************/
    //
    // gets/sets the date stamp
    public DateTime DateStamp
    {
      get
      {
        return this.mDateStamp;
      }

      set
      {
        // Each setter below marks the wizard as changed before storing its value.
        mChanged = true;
        mDateStamp = value;
      }
    }

    //
    // gets/sets the path to the file name
    public string FileName
    {
      get
      {
        return WinSD9Globals.Settings.BackupFileName;
      }

      set
      {
        mChanged = true;
        // The file name lives in the global settings, so this setter also changes what
        // UpdateLastRestoreInfo and Open load next.
        WinSD9Globals.Settings.BackupFileName = value;
      }
    }


    //
    // gets/sets the note
    public string Note
    {
      get
      {
        return this.mNote;
      }

      set
      {
        mChanged = true;
        mNote = value;
      }
    }


    //
    // gets/sets the title
    public string Title
    {
      get
      {
        return this.mTitle;
      }

      set
      {
        mChanged = true;
        mTitle = value;
      }
    }


    //
    // gets/sets the restore interval
    public int RestoreInterval
    {
      get
      {
        return this.mRestoreInterval;
      }

      set
      {
        mChanged = true;
        // StartRestore sets this from RestoreWaitTime, so every start marks the wizard as changed.
        mRestoreInterval = value;
      }
    }

    //
    // gets the current state of the restore
    public RestoreWizardStateEnum State
    {
      // Read-only. Only the run methods, buttons and callbacks in this form change the state.
      get
      {
        return this.mState;
      }
    }


    #endregion

    /**************************************************
    * Events
    **************************************************/

    #region event handlers

    private void butSrcSelectAll_Click_1(object sender, EventArgs e)
    {
      // Ticks every restorable item and its variable rows. Non-restorable rows keep their state.
      UpdateRestoreFlag(true, fgSource);
    }

    private void butSrcClearAll_Click(object sender, EventArgs e)
    {
      UpdateRestoreFlag(false, fgSource);
    }

    private void butSrcDelete_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Idle and Finished start over from element 0, because StartRestore resets both indexes and
    /// the destination grid. Paused only returns to Running, because the timer kept ticking and
    /// resumes sending on the next tick. Running ignores the click.
    /// </summary>
    private void butStart_Click(object sender, EventArgs e)
    {
      switch (mState)
      {
        case RestoreWizardStateEnum.Idle:
          StartRestore();
          break;

        case RestoreWizardStateEnum.Running:
          break;

        case RestoreWizardStateEnum.Paused:
          this.mState = RestoreWizardStateEnum.Running;
          UpdateToolBar();
          break;

        case RestoreWizardStateEnum.Finished:
          StartRestore();
          break;
      }
    }

    private void butStep_Click(object sender, EventArgs e)
    {
    }

    private void butPause_Click(object sender, EventArgs e)
    {
      // The timer keeps running, but ticks do nothing while Paused. An exchange already sent still
      // completes, and its callback adds its row and advances the received index.
      mState = RestoreWizardStateEnum.Paused;
      UpdateToolBar();          // update the toolbar
    }

    private void butStop_Click(object sender, EventArgs e)
    {
      // Stopping the timer does not cancel an exchange already sent. Its callback can still add a
      // row and move the index afterwards.
      tmrRestore.Stop();
      mState = RestoreWizardStateEnum.Finished;
      UpdateToolBar();          // update the toolbar
      fgDest.Update();           // update the row

      // inform user
      pgbRestore.Visible = false;

      // aqknowlege completion to user
      string msg = WinSD9Globals.Localizer.GetText(this.Name, txtAborted);

      HtmlMessageBox MsgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
      MsgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
      MsgBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void butPrint_Click(object sender, EventArgs e)
    {
      PrintRestoreReport();
    }

    private void butRestoreNow_Click(object sender, EventArgs e)
    {
      // The shortcut path from the start page, which skips the item selection page.
      StartRestoreNow();
    }

    private void butOpenBackup_Click(object sender, EventArgs e)
    {
      // Opening a file here always asks for a file, unlike Open, which reuses the stored name.
      OpenBackupFile();
    }

    private void fgSource_MouseClick(object sender, MouseEventArgs e)
    {
      // Only clicks in the Restore column below the first data row are handled. For an item row,
      // its check is copied to its variable rows. For a variable row, the owning item's check is
      // toggled and copied to all its variables, so variables are always ticked together.
      HitTestInfo info = this.fgSource.HitTest(e.Location);
      if (info.Column == (int)SourceColIDEnum.Restore)
      {
        if (info.Row > this.fgSource.Rows.Fixed)
        {
          Row curRow = this.fgSource.Rows[info.Row];

          if (curRow.UserData != null)
          {
            // update the selection when user clicked in the restore column
            if (curRow.UserData.GetType() == typeof(WSD9Item))
            {
              // the restore selection need some relation between Items and the variable that build it up in the displayGrid
              // since we use a level of nodes for the detail of the item

              this.UpdateItemCheck(info.Row, curRow);
            }

            // Change also check at the 'head' of the node for variables since they all are controlled together
            if (curRow.UserData.GetType() == typeof(WSD9Variable))
            {
              // get the parent node to figure out the head/first variable
              Node node = curRow.Node.GetNode(NodeTypeEnum.Parent);
              if (node != null)
              {
                // The item's check is flipped from its current value, and UpdateItemCheck then
                // copies the new value to every variable row of that item.
                bool restore = (bool)this.fgSource[node.Row.Index, (short)SourceColIDEnum.Restore];
                this.fgSource[node.Row.Index, (short)SourceColIDEnum.Restore] = !restore;
                this.UpdateItemCheck(node.Row.Index, node.Row);
              }

            }
          }
        }
      }
    }

    /// <summary>
    /// For a multi-variable item, copies the item row's check to the Count - 1 rows directly below
    /// it and returns true. An item with 3 variables at row 5, for example, sets rows 6 and 7. This
    /// relies on ShowItemValue adding the variable rows straight after their item, one for each
    /// VarID above 0.
    /// </summary>
    private bool UpdateItemCheck(int rowIndex, Row curRow)
    {
      bool isParent = false;
      // Callers pass only rows whose UserData is a WSD9Item.
      WSD9Item item = (curRow.UserData as WSD9Item);
      if (item.Variables.Count > 1)
      {
        isParent = true;
        bool check = (bool)this.fgSource[rowIndex, (short)SourceColIDEnum.Restore];

        // it is the first one in a group of variables. set all restore properties of all elements 
        for (int j = 1; j < item.Variables.Count; j++)
        {
          this.fgSource[rowIndex + j, (short)SourceColIDEnum.Restore] = check;    // Index=0 is the parent variable of the item and has already been handeled
        }
      }

      return isParent;


    }

    /// <summary>
    /// Checks run only when a page is committed. Page 0 validates the settings and stores them, and
    /// cancels on a missing file. Page 1 builds mRestoreList and refuses an empty one with a
    /// message. The toolbar is refreshed after every page change, so its buttons follow the newly
    /// built list.
    /// </summary>
    private void wizRestore_WizardActivePageChanged(object sender, WSD9Wizard.PageEventArgs e)
    {
      string msg = string.Empty;

      // Check data as sson as the current page is left
      // Cancel leaving it if an error is detected
      switch (this.wizRestore.PageIndex)
      {
        case 0:
          if (e.Direction == WizardStepDirectionEnum.PageCommit)
          {
            e.Cancel = CheckRestoreSettings();
          }
          break;

        case 1:
          if (e.Direction == WizardStepDirectionEnum.PageCommit)
          {
            // get the items to restore (restore plan)
            mRestoreList = GetRestoreItemList(fgSource);
            if (mRestoreList.Count == 0)
            {
              msg = WinSD9Globals.Localizer.GetText(this.Name, RestoreWizard.txtItemListEmpty);
              (new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames){VisualStyle = WinSD9Globals.Settings.UIVisualStyle}).Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              e.Cancel = true;
            }
          }
          break;

        case 2:
          break;
      }

      // switch toolbar on/off
      UpdateToolBar();
    }

    /// <summary>
    /// The wizard cancels only when no run is active. It then closes with Cancel, and FormClosing
    /// applies the same state rule again.
    /// </summary>
    private void wizRestore_WizardCancelled(object sender, System.ComponentModel.CancelEventArgs e)
    {
      switch (mState)
      {
        case RestoreWizardStateEnum.Idle:
          break;

        case RestoreWizardStateEnum.Running:
          e.Cancel = true;
          break;

        case RestoreWizardStateEnum.Paused:
          e.Cancel = true;
          break;

        case RestoreWizardStateEnum.Finished:
          e.Cancel = false;
          break;
      }
      if (!e.Cancel)
      {
        this.DialogResult = DialogResult.Cancel;
        this.Close();

      }

    }

    /// <summary>
    /// Finishing follows the same state rule as cancelling, but closes with OK.
    /// </summary>
    private void wizRestore_WizardFinished(object sender, System.ComponentModel.CancelEventArgs e)
    {
      switch (mState)
      {
        case RestoreWizardStateEnum.Idle:
          break;

        case RestoreWizardStateEnum.Running:
          e.Cancel = true;
          break;

        case RestoreWizardStateEnum.Paused:
          e.Cancel = true;
          break;

        case RestoreWizardStateEnum.Finished:
          e.Cancel = false;
          break;
      }
      if (!e.Cancel)
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    //
    // the function below are called within the timer context
    /**************************************************/
    private void tmrRestore_Tick(object sender, EventArgs e)
    {
      // Only the Running state sends or waits. The timer keeps ticking while Paused, and those
      // ticks do nothing.
      switch (mState)
      {
        case RestoreWizardStateEnum.Idle:
          break;

        case RestoreWizardStateEnum.Running:
          ExecuteRestore();
          break;

        case RestoreWizardStateEnum.Paused:
          break;

        case RestoreWizardStateEnum.Finished:
          break;
      }
    }
  }
  #endregion

}
