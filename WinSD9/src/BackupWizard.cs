/*
 * Runs a three-page wizard that reads the values of a list of transmitter items, shows them in a
 * tree grid and writes them with a title, note and date into an XML backup file.
 * CheckBackupSettings validates the start page and copies its values into the shared
 * WinSD9Globals.Settings, whose BackupFileName Save and Open use as the file path. A form timer
 * calls ExecuteBackup, which sends the next read only after OnReadComplete has counted the
 * previous reply. Once every element is received, the timer stops and the file is saved. The
 * mState field gates the toolbar, timer ticks and closing.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;


using TelsaVan;
using SolsaVio;

namespace WinSD9
{
    /// <summary>
    /// Summary description for BackupWizard.
    /// </summary>
    public class BackupWizard : TelsaVan.ChildRibbonForm
    {
        /// <summary>
        /// The transmitter collection given to the constructor. It is passed to the item list
        /// editor and to the Open calls made inside this class, which rebuild the item list from a
        /// file.
        /// </summary>
        private WSD9Transmitters mTransmitters;
        /// <summary>
        /// The single transmitter given to the constructor. This class only passes it on to the
        /// item list editor's Install.
        /// </summary>
        private IWSD9Transmitter mTransmitter;
        /// <summary>
        /// Seconds waited so far for the outstanding read. ExecuteBackup resets it to 0 when it
        /// sends an element and adds one timer period per tick while it waits.
        /// </summary>
        private double mComTimeOut;

        /// <summary>
        /// Timer period in milliseconds, which ExecuteBackup also uses to count waiting time.
        /// StartBackup replaces the 1000 default with the wait time setting, using at least 1.
        /// </summary>
        private int mBackupInterval = 1000;

        /// <summary>
        /// Index of the next element to send. Both indices stay at -1 until StartBackup sets them
        /// to 0. While a read is outstanding, the sent index is one above the received index.
        /// </summary>
        private int mSentElementIndex = -1;
        /// <summary>
        /// Count of replies handled so far, advanced only in OnReadComplete. The run is complete
        /// when it reaches the item list count.
        /// </summary>
        private int mReceivedElementIndex = -1;

        /// <summary>
        /// Starts as Idle, the enum's zero value. It moves to Running, Paused or Finished through
        /// the toolbar handlers and the backup methods.
        /// </summary>
        private BackupWizardStateEnum mState;
        /// <summary>
        /// Title and note written into the Settings node of the backup file. Open and
        /// UpdateLastBackupInfo fill them, and CheckBackupSettings copies them from the text boxes.
        /// </summary>
        private string mTitle = string.Empty;
        private string mNote = string.Empty;
        /// <summary>
        /// Reset to the current time by CreateNewFileName and by Open before it reads a file, then
        /// set from the file's Date node when Open gets that far.
        /// </summary>
        private DateTime mDateStamp = DateTime.Now;
        /// <summary>
        /// Set by each property setter below and cleared after a successful Save or Open.
        /// </summary>
        private bool mChanged = false;
        /// <summary>
        /// Exception from the last Save or Open that threw, or null after one that did not. The
        /// finish code shows its message when saving fails.
        /// </summary>
        private Exception mError = null;

        #region Language Helpkeys - Main Panel

        /// <summary>
        /// Keys that are looked up with the form's Name in WinSD9Globals.Localizer to get the
        /// localized text of each control, message and tooltip.
        /// </summary>
        private const string HKEYformTitle = "formTitle";
        private const string HKEYbutNext = "butNext";
        private const string HKEYbutBack = "butBack";
        private const string HKEYbutCancel = "butCancel";
        private const string HKEYbutFinsh = "butFinsh";

        // Start page

        private const string HKEYwizStepStartTitle = "wizStepStartTitle";
        private const string HKEYwizStepStartSubTitle = "wizStepStartSubTitle";

        private const string HKEYrgpStart = "rgpStart";
        private const string HKEYlblBackupMode = "lblBackupMode";
        private const string HKEYlblTimeout = "lblTimeout";
        private const string HKEYlblTimeUnit = "lblTimeUnit";
        private const string HKEYlblTitle = "lblTitle";
        private const string HKEYlblNote = "lblNote";
        private const string HKEYlblFileName = "lblFileName";
        private const string HKEYlblFolder = "lblFolder";
        private const string HKEYbutBackupFolderTTip = "butBackupFolderTTip";

        private const string HKEYbutBackupNow = "butBackupNow";
        private const string HKEYbutBackupNowTTip = "butBackupNowTTip";
        private const string HKEYtxtOverwriteCurrent = "txtOverwriteCurrent";
        private const string HKEYtxtKeepCurrent = "txtKeepCurrent";

        private const string HKEYbutOpenBackup = "butOpenBackup";
        private const string HKEYbutOpenBackupTTip = "butOpenBackupTTip";

        // ItemList page

        private const string HKEYwizStepItemListTitle = "wizStepItemListTitle";
        private const string HKEYwizStepItemListSubTitle = "wizStepItemListSubTitle";

        // Backup page

        private const string HKEYtxtFolderBrowserDesc = "txtFolderBrowserDesc";

        private const string HKEYwizStepBackupTitle = "wizStepBackupTitle";
        private const string HKEYwizStepBackupSubTitle = "wizStepBackupSubTitle";

        private const string HKEYbutStartTTip = "butStartTTip";
        private const string HKEYbutPauseTTip = "butPauseTTip";
        private const string HKEYbutStopTTip = "butStopTTip";
        private const string HKEYbutContinueTTip = "butContinueTTip";
        private const string HKEYbutPrintTTip = "butPrintTTip";

        private const string HKEYfgDestCol0 = "fgDestCol0";
        private const string HKEYfgDestCol1 = "fgDestCol1";

        private const string HKEYtxtItemReadComError = "txtItemReadComError";
        private const string HKEYtxtItemListChanged = "txtItemListChanged";
        private const string HKEYtxtItemListEmpty = "txtItemListEmpty";

        private const string HKEYtxtNoAnswer = "txtNoAnswer";

        private const string HKEYtxtNoBackupFile = "txtNoBackupFile";
        private const string HKEYtxtInvalidBackupPath = "txtInvalidBackupPath";
        private const string HKEYtxtBackupFinished = "txtBackupFinished";
        private const string HKEYtxtAborted = "txtAborted";

        private const string HKEYtxtPrintedAt = "txtPrintedAt";
        private const string HKEYtxtPrintedReport = "txtPrintedReport";
        private const string HKEYtxtPrintedPage = "txtPrintedPage";

        private const string HKEYOpenBackupDialogTitle = "OpenBackupDialogTitle";
        private const string HKEYSaveBackupDialogTitle = "SaveBackupDialogTitle";
        private const string HKEYBackupFileFilters = "BackupFileFilters";

        /// <summary>
        /// Prefix that CreateNewFileName puts in front of the date and time in a generated file
        /// name.
        /// </summary>
        private const string HKEY_DEFAULT_FILENAME = "Backup";
        /// <summary>
        /// XML names used in the backup file layout. This class writes the root and the Settings
        /// node with Title, Note and Date. The item list writes its own part through Append and
        /// reads it back in its own Open.
        /// </summary>
        private const string HKEY_ROOTELEMENT = "Backup";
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


        public const string HKeyHelpMain = "HelpMain";

        #endregion

        /// <summary>
        /// Form timer whose ticks call ExecuteBackup while the state is Running. StartBackup sets
        /// its interval and starts it. Finishing, Stop and ShowNoAnswer stop it.
        /// </summary>
        private Timer tmrBackup;

        private WSD9Wizard.Wizard wizBackup;
        private WSD9Wizard.WizardPage wizStepItemList;
        /// <summary>
        /// Item list editor on the second page. Its ItemList is the list that is backed up, saved
        /// and opened, and its Changed flag drives the prompt on closing.
        /// </summary>
        private WSD9ItemListEditor itmListEditor;
        private WSD9Wizard.WizardPage wizStepBackup;
        private System.Windows.Forms.Panel panBackup;
        private ProgressBar pgbBackup;
        /// <summary>
        /// Result tree on the backup page. Level 0 rows hold a transmitter, level 1 rows an item
        /// and level 2 rows a variable, with that object in UserData. Column 0 carries the tree and
        /// the titles, and column 1 the read value.
        /// </summary>
        private C1FlexGrid fgDest;
        private System.Windows.Forms.ToolStrip tsBackup;
        private System.Windows.Forms.ToolStripButton butPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton butStart;
        private System.Windows.Forms.ToolStripButton butPause;
        private System.Windows.Forms.ToolStripButton butStop;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private ToolTip ttbutBackupFolder;
        private ToolTip ttbutBackupNow;
        private ToolTip ttbutOpenBackup;
        private WSD9Wizard.WizardPage wizStepStart;
        private System.Windows.Forms.GroupBox rgpStart;
        private System.Windows.Forms.Button butOpenBackup;
        private System.Windows.Forms.Label lblTimeUnit;
        private System.Windows.Forms.NumericUpDown nudWaitTime;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.ComboBox cmdBackupType;
        private System.Windows.Forms.Label lblBackupMode;
        private System.Windows.Forms.Button butBackupNow;
        private System.Windows.Forms.Button butBackupFolder;
        private System.Windows.Forms.TextBox txtBackupFolder;
        private System.Windows.Forms.Label lblFolder;
        private System.Windows.Forms.TextBox txtBackupFileName;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblTitle;
        private WSD9Wizard.WizardHeader wizHeaderStart;
        private WSD9Wizard.WizardHeader wizHeaderBackup;
        private WSD9Wizard.WizardHeader wizHeaderItemList;

        #region VS Support

        private System.ComponentModel.IContainer components;

        #endregion

        /// <summary>
        /// The order matters. The controls exist only after InitializeComponent, and the editor is
        /// installed before ChangeTheme fills the combo box through SetLanguage. Only after that
        /// can UpdateLastBackupInfo read the combo's selected index and open the last file into the
        /// editor's list.
        /// </summary>
        public BackupWizard(WSD9Transmitters transmitters, IWSD9Transmitter transmitter)
            : base()
        {
            InitializeComponent();

            mTransmitters = transmitters;
            mTransmitter = transmitter;

            // Runs before the backup folder setting is handed to the editor and shown on the start
            // page.
            WinSD9Globals.CheckAppFolders();

            itmListEditor.Install(mTransmitters, mTransmitter, null, WinSD9Globals.Settings.AppFolderBackup);
            itmListEditor.SetLanguage(WinSD9Globals.Localizer.Languages.ActiveLanguageID, WinSD9Globals.GetLocalizerFileFullPath(), this.Name,
                WinSD9Globals.Settings.UIVisualStyle);

            ChangeTheme();
            UpdateLastBackupInfo();
        }


        /// <summary>
        /// Fills the start page from the last backup named in the settings, loading that file's
        /// list and header. When there is no such file, it fills the page with fresh defaults
        /// instead. The constructor and OpenBackupFile call it.
        /// </summary>
        private void UpdateLastBackupInfo()
        {
            string backupFileName = WinSD9Globals.Settings.BackupFileName;

            // With no stored backup file, or one that no longer exists, fresh defaults are shown
            // and Backup Now stays disabled until a list exists.
            if ((backupFileName == string.Empty) || !File.Exists(backupFileName))
            {
                // The default title is the generated file name itself. The note is the long date
                // followed by the long time of the same stamp that the name was built from,
                // because CreateNewFileName has just reset mDateStamp.
                backupFileName = CreateNewFileName();
                mTitle = backupFileName;
                mNote = string.Format("{0} {1}", mDateStamp.ToLongDateString(), mDateStamp.ToLongTimeString());

                butBackupNow.Enabled = false;
                txtTitle.Text = mTitle;
                txtNote.Text = mNote;
                txtBackupFileName.Text = backupFileName;
                txtBackupFolder.Text = WinSD9Globals.Settings.AppFolderBackup;
            }
            else
            {
                // Open loads the title and note from the file into mTitle and mNote before they
                // are copied into the text boxes.
                Open(mTransmitters, itmListEditor.ItemList);
                // Refreshes the editor's view of the list that Open has just filled.
                itmListEditor.ShowDestItems();
                butBackupNow.Enabled = true;
                txtTitle.Text = mTitle;
                txtNote.Text = mNote;
                
                // In create-new-file mode the file name box shows a fresh time-stamped name, so
                // the previous backup is kept.
                if(WinSD9Globals.Settings.BackupType == WSD9Settings.BackupTypeEnum.CreateNewFile)
                    backupFileName = CreateNewFileName();

                // Only the file name part goes in this box. The folder is shown separately, and
                // CheckBackupSettings joins the two again.
                txtBackupFileName.Text = Path.GetFileName(backupFileName);
                txtBackupFolder.Text = WinSD9Globals.Settings.AppFolderBackup;

            }

            // The setting is cast straight to decimal. The box takes 0 to 30000 in steps of 250,
            // as set in InitializeComponent, and NumericUpDown throws when Value is set outside
            // its range.
            nudWaitTime.Value = (decimal)WinSD9Globals.Settings.BackupWaitTime;
            // This writes the combo index back into the settings. It relies on SetLanguage, which
            // runs earlier from the constructor, having already filled the combo and selected an
            // index.
            WinSD9Globals.Settings.BackupType = (WSD9Settings.BackupTypeEnum)cmdBackupType.SelectedIndex;
        }

        /// <summary>
        /// Builds a name of the form prefix-date-time.extension from the current time and also
        /// resets mDateStamp. The colons are removed from the short time so the name is valid as a
        /// file name.
        /// </summary>
        private string CreateNewFileName()
        {
            mDateStamp = DateTime.Now;
            // MMddyyy writes month, day and then the year, and the yyy specifier prints at least
            // three digits, so a four-digit year appears in full. A short time shown as 14:05
            // becomes 1405.
            string dateStr = string.Format("{0}-{1}", mDateStamp.ToString("MMddyyy"), mDateStamp.ToShortTimeString().Replace(":", ""));

            return string.Format("{0}-{1}.{2}", HKEY_DEFAULT_FILENAME, dateStr, WinSD9Globals.EXT_BACKUPFILE);
        }
        

		#region Event Handlers

        /// <summary>
        /// Restores the window position kept in the settings. FormClosed writes it back.
        /// </summary>
        private void BackupWizard_Load(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.LoadWindowPosition(this);
        }

        private void BackupWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            WinSD9Globals.Settings.SaveWindowPosition(this);
        }

        /// <summary>
        /// Two checks run in order. The state can force the close to be cancelled, and only a close
        /// that is still allowed asks about unsaved item list changes.
        /// </summary>
        private void BackupWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form cannot close while a backup is running or paused. In the other states the
            // flag passed in by the caller is left as it is.
            switch (mState)
            {
                case BackupWizardStateEnum.Running: e.Cancel = true; break;
                case BackupWizardStateEnum.Paused: e.Cancel = true; break;

                case BackupWizardStateEnum.Finished: 
                    e.Cancel = false; 
                    break;
            }

            // Changed here is the item list's own flag, not this form's Changed property.
            if (!e.Cancel && itmListEditor.ItemList.Changed)
            {
                HtmlMessageBox m = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                
                m.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;

                string title = this.Text;
                string txt = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtItemListChanged);

                // Yes saves the list through the editor, No closes without saving, and Cancel
                // keeps the form open.
                switch (m.Show(this, txt, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
                {
                    case DialogResult.Yes:
                        // If saving the list fails, the form stays open.
                        if (itmListEditor.SaveItemList())
                        {
                            e.Cancel = false;
                            return;
                        }
                        e.Cancel = true;
                        break;

                    case DialogResult.No:
                        e.Cancel = false;
                        return;

                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so keys pressed in the form's controls reach
        /// this handler first and are handed to the help manager.
        /// </summary>
        private void BackupWizard_KeyDown(object sender, KeyEventArgs e)
        {
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        #endregion
        #region Language Methods

        /// <summary>
        /// Sets every caption, header and tooltip from the localizer for the active language and
        /// fills the backup type combo box. It is called only from ChangeTheme.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYformTitle);

            tsBackup.Visible = true;
            wizBackup.UIStringBack = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutBack);
            wizBackup.UIStringNext = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutNext);
            wizBackup.UIStringCancel = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutCancel);
            wizBackup.UIStringFinish = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutFinsh);

            // Start page

            wizHeaderStart.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepStartTitle);
            wizHeaderStart.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepStartSubTitle);

            rgpStart.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYrgpStart);
            lblBackupMode.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblBackupMode);
            lblTimeout.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblTimeout);
            lblTimeUnit.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblTimeUnit);
            lblTitle.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblTitle);
            lblNote.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblNote);
            lblFileName.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblFileName);
            lblFolder.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYlblFolder);
            ttbutBackupFolder.SetToolTip(butBackupFolder, WinSD9Globals.Localizer.GetText(this.Name, HKEYbutBackupFolderTTip));

            butBackupNow.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutBackupNow);
            ttbutBackupNow.SetToolTip(butBackupNow, WinSD9Globals.Localizer.GetText(this.Name, HKEYbutBackupNowTTip));
            
            butOpenBackup.Text = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutOpenBackup);
            ttbutOpenBackup.SetToolTip(butOpenBackup, WinSD9Globals.Localizer.GetText(this.Name, HKEYbutOpenBackupTTip));

            // Items are appended on every call, so repeated ChangeTheme calls add the two entries
            // again. The selected index maps directly onto BackupTypeEnum.
            cmdBackupType.Items.Add(WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtOverwriteCurrent));
            cmdBackupType.Items.Add(WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtKeepCurrent));
            cmdBackupType.SelectedIndex = (int)WinSD9Globals.Settings.BackupType;


            // ItemList page

            wizHeaderItemList.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepItemListTitle);
            wizHeaderItemList.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepItemListSubTitle);

            // Backup page

            wizHeaderBackup.TitleText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepBackupTitle);
            wizHeaderBackup.DescriptionText = WinSD9Globals.Localizer.GetText(this.Name, HKEYwizStepBackupSubTitle);

            // The grid has two columns, set by ColumnInfo in InitializeComponent: the titles and
            // the values.
            fgDest.Cols[0].Caption = WinSD9Globals.Localizer.GetText(this.Name, HKEYfgDestCol0);
            fgDest.Cols[1].Caption = WinSD9Globals.Localizer.GetText(this.Name, HKEYfgDestCol1);
        }

        /// <summary>
        /// Applies the window theme from the settings and then reruns SetLanguage.
        /// </summary>
        public void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);
            SetLanguage();
        }
        #endregion
        #region File Methods


        /// <summary>
        /// Shows a save dialog that starts in the folder of the stored backup file, or in the
        /// backup folder when no file is stored. It returns the chosen path, or an empty string on
        /// cancel.
        /// </summary>
        private string ShowSaveDialog()
        {
            SaveFileDialog SaveDialog = new SaveFileDialog();
            string fname = string.Empty;

            SaveDialog.Filter = WinSD9Globals.Localizer.GetText(this.Name, HKEYBackupFileFilters);
            SaveDialog.FilterIndex = 0;
            SaveDialog.RestoreDirectory = false;
            SaveDialog.Title = WinSD9Globals.Localizer.GetText(this.Name, HKEYSaveBackupDialogTitle);

            SaveDialog.FileName = Path.GetFileName(WinSD9Globals.Settings.BackupFileName);

            if (WinSD9Globals.Settings.BackupFileName == string.Empty)
            {
                SaveDialog.InitialDirectory = WinSD9Globals.Settings.AppFolderBackup;
            }
            else
                SaveDialog.InitialDirectory = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);

            // The dialog itself asks before replacing an existing file.
            SaveDialog.OverwritePrompt = true;

            if (SaveDialog.ShowDialog() == DialogResult.OK)
            {
                fname = SaveDialog.FileName;
            }
            SaveDialog = null;

            return fname;
        }


        /// <summary>
        /// Writes the header and the item list to the path in Settings.BackupFileName and returns
        /// whether this succeeded. On success the change flags are cleared and the file's folder
        /// becomes the backup folder.
        /// </summary>
        public bool Save()
        {
            bool rc = false;

            // With no stored name the save dialog is shown. Cancelling it leaves the name empty
            // and ends without writing anything.
            if (WinSD9Globals.Settings.BackupFileName == string.Empty)
            {
                WinSD9Globals.Settings.BackupFileName = ShowSaveDialog();
                if (WinSD9Globals.Settings.BackupFileName == string.Empty)
                    return rc;

                WinSD9Globals.Settings.AppFolderBackup = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);
            }

            try
            {
                // A fresh document with the backup root element, which the overload below fills.
                XmlDocument xmlDoc = WSD9Xml.CreateXmlDocument(HKEY_ROOTELEMENT);

                rc = Save(xmlDoc, itmListEditor.ItemList);
                if (rc)
                {
                    // If writing throws, the flags stay set and the catch records the exception.
                    xmlDoc.Save(WinSD9Globals.Settings.BackupFileName);
                    Changed = false;
                    itmListEditor.ItemList.Changed = false;
                    WinSD9Globals.Settings.AppFolderBackup = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);
                }
                // The error is cleared even when the item list failed to serialize; only
                // exceptions are kept in Error.
                mError = null;
            }
            catch (Exception ex)
            {
                mError = ex;
                rc = false;
            }

            return rc;
        }


        /// <summary>
        /// Fills xmlDoc with a Settings node holding the title, note and date, then lets the item
        /// list add its part. It returns false for a null document and otherwise the result of the
        /// item list's Append.
        /// </summary>
        public bool Save(XmlDocument xmlDoc, WSD9ItemList itemList)
        {
            if (xmlDoc == null)
                return false;

            bool rc = false;
            // A document without a root first gets a Backup root element.
            XmlNode node = xmlDoc.DocumentElement;
            if (node == null)
            {
                node = xmlDoc.CreateElement(HKEY_ROOTELEMENT);
                xmlDoc.AppendChild(node);
            }

            if (node == null)
                return rc;

            // Removes all existing children, so a document that is passed in again is rewritten
            // instead of being appended to.
            node.RemoveAll();

            XmlNode node0 = WSD9Xml.CreateNode(node, HKEY_SETTINGS);
            WSD9Xml.CreateNode(node0, HKEY_TITLE, mTitle);
            WSD9Xml.CreateNode(node0, HKEY_NOTE, mNote);
            // The date is stored as an OLE Automation number using the current culture. Open reads
            // it back through lsCDbl.
            WSD9Xml.CreateNode(node0, HKEY_DATE, mDateStamp.ToOADate().ToString());

            // The item list adds its entries to the same document.
            rc = itemList.Append(xmlDoc);
            return rc;
        }
        /// <summary>
        /// Shows an open dialog that starts in the backup folder with no preset name. It returns
        /// the chosen path, or an empty string on cancel.
        /// </summary>
        public string ShowOpenDialog()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            string fname = string.Empty;

            openFileDialog.Filter = WinSD9Globals.Localizer.GetText(this.Name, HKEYBackupFileFilters);
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = false;
            openFileDialog.Title = WinSD9Globals.Localizer.GetText(this.Name, HKEYOpenBackupDialogTitle);

            openFileDialog.FileName = string.Empty;
            openFileDialog.InitialDirectory = WinSD9Globals.Settings.AppFolderBackup;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                fname = openFileDialog.FileName;
            }
            openFileDialog = null;

            return fname;
        }

        /// <summary>
        /// Loads the file named in Settings.BackupFileName into itemList and the header fields,
        /// asking for a file first when no name is stored. It returns false on cancel, on a failed
        /// read or parse, or when the document lacks the expected parts. Exceptions end up in
        /// Error.
        /// </summary>
        public bool Open(WSD9Transmitters transmitters, WSD9ItemList itemList)
        {
            bool rc = false;

            if (WinSD9Globals.Settings.BackupFileName == string.Empty)
            {
                WinSD9Globals.Settings.BackupFileName = ShowOpenDialog();
                if (WinSD9Globals.Settings.BackupFileName == string.Empty)
                    return rc;
                
                WinSD9Globals.Settings.AppFolderBackup = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);
            }

            try
            {
                XmlDocument xmlDoc = WSD9Xml.CreateXmlDocument();
                // With no resolver set, no external DTDs or entities are fetched while loading the
                // file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(WinSD9Globals.Settings.BackupFileName);

                rc = Open(transmitters, xmlDoc, itemList);
                if (rc)
                {
                    Changed = false;
                    itmListEditor.ItemList.Changed = false;
                    WinSD9Globals.Settings.AppFolderBackup = Path.GetDirectoryName(WinSD9Globals.Settings.BackupFileName);
                }
                mError = null;
            }
            catch (Exception ex)
            {
                mError = ex;
                rc = false;
            }

            return rc;
        }

        /// <summary>
        /// Reads the Settings node into the title, note and date, then lets the item list rebuild
        /// itself from the same document using transmitters. It returns false when either argument
        /// is null or when the root or Settings node is absent.
        /// </summary>
        public bool Open(WSD9Transmitters transmitters, XmlDocument xmlDoc, WSD9ItemList itemList)
        {
            bool rc = false;

            // The list and header fields are reset before validation, so a failed open still
            // leaves them empty or at their defaults.
            itemList.Clear();
            mTitle = string.Empty;
            mNote = string.Empty;
            mDateStamp = DateTime.Now;

            if ((xmlDoc == null) || (transmitters == null))
                return rc;

            XmlNode rootNode = xmlDoc.DocumentElement;
            if (rootNode == null)
                return rc;

            XmlNode node0 = WSD9Xml.GetNode(rootNode, HKEY_SETTINGS);
            if (node0 == null)
                return rc;

            mTitle = WSD9Xml.GetNodeValue(node0, HKEY_TITLE);
            mNote = WSD9Xml.GetNodeValue(node0, HKEY_NOTE);
            // The date text goes through WSD9Utility.lsCDbl before FromOADate turns it back into a
            // DateTime.
            mDateStamp = DateTime.FromOADate(WSD9Utility.lsCDbl(WSD9Xml.GetNodeValue(node0, HKEY_DATE)));

            rc = itemList.Open(transmitters, xmlDoc);
            return rc;
        }

        #endregion

        #region Form Methods
        /// <summary>
        /// Shows a folder browser that starts at initFolder when that folder exists, and returns
        /// the selected path.
        /// </summary>
        private string GetBackupFolder(string initFolder)
        {
            FolderBrowserDialog fdlg = new FolderBrowserDialog();

            fdlg.Description = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtFolderBrowserDesc);

            if (Directory.Exists(initFolder))
            {
                fdlg.SelectedPath = initFolder;
            }
            else
                fdlg.SelectedPath = string.Empty;

            fdlg.ShowNewFolderButton = true;
            // The dialog result is ignored. On cancel the selected path is whatever it was before,
            // and that may be empty if the start folder did not exist.
            fdlg.ShowDialog(this);
            
            string fname = fdlg.SelectedPath;
            fdlg = null;

            return fname;
        }

        /// <summary>
        /// Adds the result of one element to the tree, creating the transmitter's row the first
        /// time that transmitter appears, and returns the last row index. OnReadComplete calls it
        /// for each reply, and each item row lands under its own transmitter.
        /// </summary>
        public int ShowItemValue(WSD9ItemListElement element)
        {
            // BeginUpdate and the matching EndUpdate near the end suspend redrawing while rows are
            // added.
            fgDest.BeginUpdate();

            fgDest.Styles.Normal.ImageSpacing = 2;
            fgDest.Styles.Normal.Margins.Top = 0;
            fgDest.Styles.Normal.Margins.Bottom = 0;

            bool found = false;
            int row = -1;
            Row r = null;

            found = false;
            // Searches the existing rows for this element's transmitter row to find where the new
            // item row goes.
            foreach (Row rw in fgDest.Rows)
            {                
                if (rw.UserData != null)
                {
                    bool ok = false;
                    // The UserData is compared by runtime type against the transmitters in
                    // WinSD9Globals.Transmitters, not against the list being backed up.
                    foreach (IWSD9Transmitter t in WinSD9Globals.Transmitters)
                    {
                        if (t.GetType() == rw.UserData.GetType())
                        {
                            ok = true;
                            break;
                        }
                    }

                    // The type match against the global transmitter list keeps item and variable
                    // rows, whose UserData is not a transmitter, out of the cast below. Only
                    // level-0 transmitter rows are compared.
                    if (ok && (element.Transmitter == ((IWSD9Transmitter)rw.UserData)))
                    {
                        found = true;
                        // LastChild is the transmitter's most recently added item row.
                        Node n = rw.Node.GetNode(NodeTypeEnum.LastChild);
                        // A transmitter row with no child leaves row at -1, so the new item row is
                        // appended at the end of the grid.
                        if (n == null)
                            break;

                        // The new item row goes after the last item of this transmitter. When that
                        // item has children, its variable rows are skipped too. For example, a
                        // last child at row 5 with 2 children gives insert row 8.
                        if (n.Children > 0)
                            row = n.Row.Index + n.Children + 1;
                        else
                            row = n.Row.Index + 1;
                        break;
                    }
                }
            }

            // The first item of a transmitter adds a level-0 row for it, appended at the end
            // because row is still -1 here.
            if (!found)
            {
                r = InsertRow(fgDest, ref row);
                // IsNode makes the row a tree node, and Level 0 puts it at the top of the tree in
                // column 0.
                r.IsNode = true;
                r.Node.Level = 0;
                r.UserData = element.Transmitter;
                fgDest[r.Index, 0] = element.Transmitter.TitleForList;

                fgDest.SetCellImage(r.Index, 0, element.Transmitter.SmallImage);
            }

            Node fn = null;
            // Level-1 row for the item. fn keeps its node so that the variable rows can be
            // collapsed under it.
            r = InsertRow(fgDest, ref row);
            r.IsNode = true;
            r.Node.Level = 1;
            fn = r.Node;
            r.UserData = element.Item;
            fgDest[r.Index, 0] = element.Item.TitleForList;

            // A Dirty item is shown with the error image and the read-error text in place of a
            // value.
            if (!element.Item.Dirty)
            {
                fgDest.SetCellImage(r.Index, 0, WinSD9.Properties.Resources.PropertiesHS);
                fgDest[r.Index, 1] = element.Transmitter.GetItemValue(element.Item);
            }
            else
            {
                fgDest.SetCellImage(r.Index, 0, WinSD9.Properties.Resources.propertyError);
                fgDest[r.Index, 1] = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtItemReadComError);
            }

            // An item with more than one variable shows its values on level-2 child rows instead
            // of its own value cell. Only variables with an ID above 1 get a row, and the group is
            // collapsed.
            if (element.Item.Variables.Count > 1)
            {
                fgDest[r.Index, 1] = string.Empty;
                r.IsNode = true;

                foreach (WSD9Variable v in element.Item.Variables)
                {
                    if (v.VarID > 1)
                    {
                        r = InsertRow(fgDest, ref row);
                        r.IsNode = true;
                        r.Node.Level = 2;
                        r.UserData = v;
                        fgDest[r.Index, 0] = v.Title;

                        if (!element.Item.Dirty)
                        {
                            fgDest.SetCellImage(r.Index, 0, WinSD9.Properties.Resources.PropertiesHS);
                        }
                        else
                        {
                            fgDest.SetCellImage(r.Index, 0, WinSD9.Properties.Resources.propertyError);
                        }
                        // Each variable row shows the transmitter's value for that variable ID.
                        // For a dirty item the error image is used, but the value is still
                        // fetched.
                        fgDest[r.Index, 1] = element.Transmitter.GetItemValue(element.Item, v.VarID);
                    }
                }

                if (fn != null)
                    fn.Collapsed = true;
            }
            // Column 0 is resized to the widest title after each addition.
            fgDest.AutoSizeCol(0);

            // r is the last row inserted, either the item row or its last variable row. It is
            // selected and scrolled into view.
            if (r != null)
            {
                fgDest.Row = r.Index;
                r.Node.EnsureVisible();
            }
            UpdateToolBar();
            fgDest.EndUpdate();

            // Returns the index of the last grid row, which is the row count minus one and
            // includes the fixed row.
            return fgDest.Rows.Count - 1;
        }

        /// <summary>
        /// Row -1 means append. A valid row index inserts at that place and advances the index, so
        /// the next call lands just below. An index inside the fixed rows returns null.
        /// </summary>
        private Row InsertRow(C1FlexGrid grid, ref int index)
        {
            Row r = null;

            if (index == -1)
            {
                r = grid.Rows.Add();
            }
            else if (index >= grid.Rows.Fixed)
            {
                r = grid.Rows.Insert(index);
                index = index + 1;
            }
            return r;
        }
        /// <summary>
        /// Sets the enabled state and tooltips of Start, Pause, Stop and Print from mState, the
        /// grid contents and the list size. It is called after each state change and page change.
        /// </summary>
        public void UpdateToolBar()
        {
            // Results exist only when there are rows beyond the fixed header row.
            bool ResultPresent = fgDest.Rows.Count > fgDest.Rows.Fixed;

            switch (mState)
            {
                case BackupWizardStateEnum.Idle:
                    butPause.Enabled = false;
                    butPrint.Enabled = ResultPresent;
                    butStart.Enabled = itmListEditor.ItemList.Count > 0;
                    butStop.Enabled = false;

                    butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip);
                    butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip);
                    butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip);
                    break;

                case BackupWizardStateEnum.Running:
                    butPause.Enabled = true;
                    butPrint.Enabled = false;
                    butStart.Enabled = false;
                    butStop.Enabled = true;

                    butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip);
                    butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip);
                    butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip);
                    break;

                // In Paused, Start resumes the run, and its tooltip switches to the continue text
                // to show this.
                case BackupWizardStateEnum.Paused:
                    butPause.Enabled = false;
                    butPrint.Enabled = ResultPresent;
                    butStart.Enabled = itmListEditor.ItemList.Count > 0;
                    butStop.Enabled = true;

                    butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutContinueTTip);
                    butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip);
                    butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip);
                    break;

                case BackupWizardStateEnum.Finished:
                    butPause.Enabled = false;
                    butPrint.Enabled = ResultPresent;
                    butStart.Enabled = itmListEditor.ItemList.Count > 0;
                    butStop.Enabled = false;

                    butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip);
                    butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip);
                    butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip);
                    break;

                default:
                    butStart.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStartTTip);
                    butPause.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPauseTTip);
                    butStop.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutStopTTip);
                    break;
            }

            butPrint.ToolTipText = WinSD9Globals.Localizer.GetText(this.Name, HKEYbutPrintTTip);
        }

        #endregion
        #region Backup Execution

        /// <summary>
        /// Called on each timer tick while Running. It either sends the next element, counts
        /// waiting time for the outstanding one, or finishes the run once every reply is in.
        /// </summary>
        private bool ExecuteBackup()
        {
            bool rc = false;

            // Reads are strictly one at a time. A new element is only sent once the received index
            // has caught up with the sent index, so at most one request is outstanding.
            if ((mSentElementIndex < (int)itmListEditor.ItemList.Count) || (mReceivedElementIndex < mSentElementIndex))
            {
                // Trace for three elements: a tick sends element 0 and the sent index becomes 1,
                // and further ticks wait until a reply makes the received index 1. The next tick
                // sends element 1, and so on. After element 2 is sent the sent index is 3, and the
                // last reply raises the received index to 3 and finishes the run in
                // OnReadComplete.
                if (mSentElementIndex == mReceivedElementIndex)
				{
                    // The post-increment takes the element at the current index and moves the sent
                    // index past it. After this the sent index runs one ahead of the received
                    // index until OnReadComplete catches up.
                    WSD9ItemListElement element = itmListEditor.ItemList[mSentElementIndex++];
					// The element is stored on the item so the completion callback can find which
					// list entry the reply belongs to. The callback only receives the item.
					element.Item.Tag = element;
                    mComTimeOut = 0;
					// The read is started with OnReadComplete as its callback, and its result
					// becomes this method's result.
					rc = element.Transmitter.ReadTxm(element.Item, OnReadComplete, true);
				}
                else
                {
                    // Each tick adds one timer interval in seconds, so with a 500 ms interval a
                    // read that has not answered reaches 1.5 s after three ticks.
                    mComTimeOut += (mBackupInterval / 1000.0);
                    // The element whose reply is awaited. Its Wait value sets the timeout below.
                    WSD9ItemListElement element = itmListEditor.ItemList[mReceivedElementIndex];

                    // If the reply has not come within three times the item's own wait value, the
                    // sent index is reset to the received index. The next tick then resends the
                    // same element instead of waiting forever on a lost reply.
                    if (mComTimeOut > element.Item.Wait * 3)
                    {
                        mSentElementIndex = mReceivedElementIndex;
                    }
                    rc = true;
                }
            }
            else if(mReceivedElementIndex >= (int)itmListEditor.ItemList.Count)
            {
                tmrBackup.Stop();
                mState = BackupWizardStateEnum.Finished;

                UpdateToolBar();
                fgDest.Update();
				pgbBackup.Visible = false;

                // Save writes to the path that CheckBackupSettings stored. It asks for a path with
                // a dialog only if none is stored.
                bool saved = Save();

                HtmlMessageBox m = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                m.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;

                string txt = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtBackupFinished);
                // On failure the exception message is shown when there is one, otherwise the
                // no-backup-file text.
                if (!saved)
                    txt = (mError != null) ? mError.Message : WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtNoBackupFile);
                m.Show(this, txt, this.Text, MessageBoxButtons.OK, saved ? MessageBoxIcon.Asterisk : MessageBoxIcon.Hand);
            }

			return rc;
        }

		/// <summary>
		/// Handles the reply to one read: it counts the reply, adds the value to the grid and
		/// either finishes the run or moves the progress bar. It does not check mState, so a reply
		/// that arrives while paused is still shown and can complete the run.
		/// </summary>
		private void OnReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
            // The received index is advanced before the element check. A reply whose item carries
            // no element still counts as received and releases the next send.
            mReceivedElementIndex++;

			// ExecuteBackup set Tag to the element just before the read was sent.
			WSD9ItemListElement element = e.Entry.Item.Tag as WSD9ItemListElement;
			if (element == null)
				return;

            ShowItemValue(element);

			// This block mirrors the finish block in ExecuteBackup. Whichever path first sees
			// every item received stops the timer and saves the file.
			if (mReceivedElementIndex >= (int)itmListEditor.ItemList.Count)
			{
				tmrBackup.Stop();
				mState = BackupWizardStateEnum.Finished;
				UpdateToolBar();

				fgDest.Update();
				pgbBackup.Visible = false;
                bool saved = Save();

                HtmlMessageBox m = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                m.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
                
                string txt = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtBackupFinished);
                if (!saved)
                    txt = (mError != null) ? mError.Message : WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtNoBackupFile);
				m.Show(this, txt, this.Text, MessageBoxButtons.OK, saved ? MessageBoxIcon.Asterisk : MessageBoxIcon.Hand);

			}
			else
			{
				// The progress bar runs from 0 to Count-1 in StartBackup, and this branch is only
				// taken while the received index is below Count. So the value stays inside that
				// range.
				pgbBackup.Value = mReceivedElementIndex;
				pgbBackup.Visible = true;
			}
		}

        #endregion
        #region Backup Methods

        /// <summary>
        /// Asks for a backup file, loads it into the item list and then refreshes the start page
        /// from it. It returns whether the open succeeded.
        /// </summary>
        private bool OpenBackupFile()
        {
            // Called for what it stores: the backup type and wait time, and with valid boxes also
            // the path, title and note. Its result does not stop the open.
            CheckBackupSettings();
            // Clearing the stored file name makes Open show the file dialog instead of reopening
            // the last backup.
            WinSD9Globals.Settings.BackupFileName = string.Empty;

            bool rc = Open(mTransmitters, itmListEditor.ItemList);
            if (rc)
            {
                // With the new name now stored, UpdateLastBackupInfo reads the same file again and
                // copies its header into the text boxes.
                UpdateLastBackupInfo();    
            }
            
            return rc;
        }        

        /// <summary>
        /// Backup Now on the start page: it validates the settings, jumps to the backup page and
        /// starts the run.
        /// </summary>
        private bool StartBackupNow()
        {
            bool rc = false;
			// CheckBackupSettings returns true on error, so the backup starts only when it returns
			// false. This method always returns false.
			if (!CheckBackupSettings())
			{
                // Page index 2 is the backup page in the page order set in InitializeComponent:
                // start, item list, backup.
                wizBackup.PageIndex = 2;
                wizBackup.Refresh();
				StartBackup();
			}
			return rc;
        }

        /// <summary>
        /// Begins a run when every transmitter in the list passes the check. It resets the indices,
        /// the grid and the progress bar and starts the timer.
        /// </summary>
        private bool StartBackup()
        {
            bool rc = false;

			TxmComFunctions CIOFunctions = new TxmComFunctions();

			// Update item list first. This is necessary as the item list may not contain all CIOs. Reason:
			// Only the HS20 Add New Transmitter wizard exports CIO to item list immediately. The FS85 add new
			// data items wizard leaves the CIO settings until load backup file time.
			itmListEditor.ItemList = itmListEditor.ItemList;	// Update itemlist with transmitter CIOs
            if (itmListEditor.ItemList != null)
            {
                // The run starts only if every transmitter in the list passes the password level 4
                // check. Otherwise the state goes back to Idle with a no-answer message.
                if (CIOFunctions.CheckAllTransmitters(itmListEditor.ItemList, TxmComFunctions.CheckTxmModeEnum.CheckPasswordLevel_4))
                {
                    // Running is set before the timer starts, so the first tick goes to
                    // ExecuteBackup.
                    mState = BackupWizardStateEnum.Running;
                    UpdateToolBar();

                    // Both indices start equal at 0, so the first timer tick sends element 0 at
                    // once.
                    mSentElementIndex = 0;
                    mReceivedElementIndex = 0;
                    // Cutting the rows back to the fixed count clears the results of an earlier
                    // run while keeping the header row.
                    fgDest.Rows.Count = fgDest.Rows.Fixed;

                    pgbBackup.Minimum = 0;
                    // For a list of 10 items the bar runs from 0 to 9. Count is at least 1 when
                    // Start is enabled, because UpdateToolBar enables it only for a non-empty
                    // list.
                    pgbBackup.Maximum = itmListEditor.ItemList.Count-1;
                    pgbBackup.Value = 0;

                    // The wait time from the start page, in milliseconds, becomes both the timer
                    // period and the step that ExecuteBackup adds to the timeout counter.
                    BackupInterval = Math.Max(1, WinSD9Globals.Settings.BackupWaitTime);
                    tmrBackup.Interval = BackupInterval;
                    tmrBackup.Start();
                }
                else
                {
                    // Shows the no-answer message and returns the state to Idle.
                    ShowNoAnswer(false);
                }
            }

            CIOFunctions = null;
            return rc;
        }

        #endregion
        #region Print Methods

        /// <summary>
        /// Prints the result grid with a header and a footer that carries the print time. It shows
        /// a preview first and fits the grid to the page width.
        /// </summary>
        private void PrintRestoreReport()
        {
            DateTime now = DateTime.Now;
            string s = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtPrintedAt);

            // The localized txtPrintedAt text is used as a format string: {0} receives the long
            // date and {1} the long time of the same moment.
            fgDest.PrintParameters.Footer = string.Format(s, now.ToLongDateString(), now.ToLongTimeString());
            // The page text is added after two tab characters, following the timestamp in the same
            // footer.
            fgDest.PrintParameters.Footer += string.Format("\t\t{0}", WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtPrintedPage));
            fgDest.PrintParameters.Header = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtPrintedReport);

            fgDest.AutoSizeCols(20);
            fgDest.PrintGrid(this.Name, PrintGridFlags.FitToPageWidth | PrintGridFlags.ShowPreviewDialog | PrintGridFlags.ExtendLastCol);
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Stops the timer, returns to Idle and sets the progress bar to 0. silent suppresses the
        /// message box, and inside this class it is called only with false.
        /// </summary>
        private void ShowNoAnswer(bool silent)
        {
            tmrBackup.Stop();
            mState = BackupWizardStateEnum.Idle;
            UpdateToolBar();
            pgbBackup.Value = 0;

            if (!silent)
            {
                HtmlMessageBox m = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                m.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;

                string hlp = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtNoAnswer);
                m.Show(this, hlp, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        } 

        #endregion

        #region Properties

        public Exception Error
        {
            get { return mError; }
        }

        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

        /// <summary>
        /// The DateStamp, FileName, Note, Title and BackupInterval setters all mark the backup as
        /// changed.
        /// </summary>
        public DateTime DateStamp
        {
            get { return mDateStamp; }
            set { mChanged = true; mDateStamp = value; }
        }

        /// <summary>
        /// Reads and writes the shared setting directly, so setting it changes the path that Save
        /// and Open use.
        /// </summary>
        public string FileName
        {
            get { return WinSD9Globals.Settings.BackupFileName; }
            set { mChanged = true; WinSD9Globals.Settings.BackupFileName = value; }
        }

        public string Note
        {
            get { return mNote; }
            set { mChanged = true; mNote = value; }
        }

        public string Title
        {
            get { return mTitle; }
            set { mChanged = true; mTitle = value; }
        }

        /// <summary>
        /// Setting this does not change a running timer. StartBackup copies the value into the
        /// timer interval.
        /// </summary>
        public int BackupInterval
        {
            get { return mBackupInterval; }
            set { mChanged = true; mBackupInterval = value; }
        }

        public BackupWizardStateEnum State
        {
            get { return mState; }
        }

        #endregion

        #region Event Handlers

      
		/// <summary>
		/// Idle and Finished both start a new run from the first element. Running ignores the
		/// click.
		/// </summary>
		private void butStart_Click(object sender, EventArgs e)
		{
            switch (mState)
			{
                case BackupWizardStateEnum.Idle:
					StartBackup();
                	break;

                case BackupWizardStateEnum.Paused:
                    // Resume only changes the state. The timer kept ticking while paused, so
                    // ExecuteBackup carries on from the current indices.
                    mState = BackupWizardStateEnum.Running;
                    UpdateToolBar();
                	break;

                case BackupWizardStateEnum.Finished:
                	StartBackup();
                	break;

                case BackupWizardStateEnum.Running:
                	break;
            }
        }

        private void butPause_Click(object sender, EventArgs e)
        {
            // Pausing leaves the timer running; ticks are ignored while the state is not Running.
            mState = BackupWizardStateEnum.Paused;
            UpdateToolBar();
        }

        private void butStop_Click(object sender, EventArgs e)
        {
            // Stopping leaves the grid and indices as they are and saves nothing. A later Start
            // resets them.
            tmrBackup.Stop();

            mState = BackupWizardStateEnum.Idle;
            UpdateToolBar();

            fgDest.Update();
            pgbBackup.Visible = false;

            HtmlMessageBox m = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
            m.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;

            string txt = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtAborted);
            m.Show(this, txt, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void butPrint_Click(object sender, EventArgs e)
        {
            PrintRestoreReport();
        }

        private void butClear_Click(object sender, EventArgs e)
        {
        }

        private void butSaveAs_Click(object sender, EventArgs e)
        {
        }

        private void butOpenAndExecute_Click(object sender, EventArgs e)
        {
        }


        private void butOpenBackup_Click(object sender, EventArgs e)
        {
            OpenBackupFile();
        }

        private void butBackupNow_Click(object sender, EventArgs e)
        {
            StartBackupNow();
        }

        /// <summary>
        /// Returns true when the settings are NOT usable; callers use it as a cancel flag. On
        /// success the full path, title and note are copied for Save.
        /// </summary>
        private bool CheckBackupSettings()
        {
           
            // With nothing selected the index is -1, and the stored type is kept.
            if (cmdBackupType.SelectedIndex >= 0)
            {
                WinSD9Globals.Settings.BackupType = (WSD9Settings.BackupTypeEnum)cmdBackupType.SelectedIndex;
            }
            
            // Mono's NumericUpDown does not count the first key typed after it shows a value as an
            // edit, so Value would keep the number shown before: the box is given its typed text
            // again, which it then takes.
            string typed = nudWaitTime.Text;
            nudWaitTime.Text = "";
            nudWaitTime.Text = typed;
            // The wait time from the box becomes the timer period at the next StartBackup.
            WinSD9Globals.Settings.BackupWaitTime = (int)nudWaitTime.Value;

            // rc true means a check failed. Only one message is shown, and the file name check
            // comes first.
            bool rc = false;
            string s = string.Empty;

            // The extension check is exact, so a name with the right extension in different letter
            // case is rejected.
            if ((txtBackupFileName.Text == string.Empty) || (Path.GetExtension(txtBackupFileName.Text) != string.Format(".{0}", WinSD9Globals.EXT_BACKUPFILE)))
            {
                s = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtNoBackupFile);
                rc = true;

                HtmlMessageBox hm = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                hm.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
                hm.Show(this, s, this.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if ((txtBackupFolder.Text == string.Empty) || !Directory.Exists(txtBackupFolder.Text))
            {
                s = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtInvalidBackupPath);
                rc = true;

                HtmlMessageBox hm = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                hm.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
                hm.Show(this, s, this.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // The folder and name are joined into the full path that Save and Open use.
                WinSD9Globals.Settings.BackupFileName = Path.Combine(txtBackupFolder.Text, txtBackupFileName.Text);
                mTitle = txtTitle.Text;
                mNote = txtNote.Text;
            }
            UpdateToolBar();
            return rc;
        }

		private void tmrBackup_Tick(object sender, EventArgs e)
		{
			switch (mState)
			{
				case BackupWizardStateEnum.Running:
					ExecuteBackup();
					break;

				case BackupWizardStateEnum.Idle:
				case BackupWizardStateEnum.Paused:
				case BackupWizardStateEnum.Finished:
					break;
			}
		}

        /// <summary>
        /// Validates before leaving a page in the forward direction: the start page goes through
        /// CheckBackupSettings, and the item list page refuses an empty list. Setting e.Cancel
        /// keeps the wizard where it is. Moving back is not checked.
        /// </summary>
        private void wizBackup_WizardActivePageChanged(object sender, WSD9Wizard.PageEventArgs e)
        {
            string s = string.Empty;

            switch (wizBackup.PageIndex)
            {
                case 0:
                    if (e.Direction == WSD9Wizard.WizardStepDirectionEnum.Next)
                    {
                        e.Cancel = CheckBackupSettings();
                    }
                    break;

                case 1:
                    if (e.Direction == WSD9Wizard.WizardStepDirectionEnum.Next)
                    {
                        if (itmListEditor.ItemList.Count == 0)
                        {
                            s = WinSD9Globals.Localizer.GetText(this.Name, HKEYtxtItemListEmpty);

                            HtmlMessageBox hm = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
                            hm.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
                            hm.Show(this, s, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            e.Cancel = true;
                        }
                    }
                    break;

                case 2:
                    break;
            }
            // Runs on every page change, so Start reflects the current list size.
            UpdateToolBar();
        }

		/// <summary>
		/// When the state does not block it, the form closes with OK, and FormClosing then still
		/// asks about unsaved list changes.
		/// </summary>
		private void wizBackup_WizardFinished(object sender, CancelEventArgs e)
		{
            // Finishing and cancelling are blocked while running or paused, the same as in
            // FormClosing.
            switch (mState)
            {
                case BackupWizardStateEnum.Running: e.Cancel = true; break;
                case BackupWizardStateEnum.Paused: e.Cancel = true; break;

                case BackupWizardStateEnum.Finished: 
                    e.Cancel = false; 
                    break;
            }

            if (!e.Cancel)
			{
                this.DialogResult = DialogResult.OK;
                Close();
			}
		}

		/// <summary>
		/// Follows the same rule as WizardFinished, but the form closes with Cancel.
		/// </summary>
		private void wizBackup_WizardCancelled(object sender, CancelEventArgs e)
		{
            switch (mState)
            {
                case BackupWizardStateEnum.Running: e.Cancel = true; break;
                case BackupWizardStateEnum.Paused: e.Cancel = true; break;

                case BackupWizardStateEnum.Finished: 
                    e.Cancel = false; 
                    break;
            }

            if (!e.Cancel)
			{
                this.DialogResult = DialogResult.Cancel;
                Close();
			}
		}

        #endregion

        /// <summary>
        /// The returned folder replaces both the setting and the text box at once.
        /// </summary>
        private void butBackupFolder_Click(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.AppFolderBackup = GetBackupFolder(WinSD9Globals.Settings.AppFolderBackup);
            txtBackupFolder.Text = WinSD9Globals.Settings.AppFolderBackup;
        }


        #region VSS

        /// <summary>
        /// Disposes the designer container, which owns the timer and the tooltips, before the base
        /// form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The page order in Pages is start, item list, backup, which is what
        /// PageIndex 2 relies on. The timer defaults to 1000 ms. The wait time box defaults to 500,
        /// within 0 to 30000 in steps of 250. The grid has two columns, one fixed row and a tree in
        /// column 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupWizard));
            this.tmrBackup = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.ttbutBackupFolder = new System.Windows.Forms.ToolTip(this.components);
            this.ttbutBackupNow = new System.Windows.Forms.ToolTip(this.components);
            this.ttbutOpenBackup = new System.Windows.Forms.ToolTip(this.components);
            this.wizBackup = new WSD9Wizard.Wizard();
            this.wizStepStart = new WSD9Wizard.WizardPage();
            this.wizHeaderStart = new WSD9Wizard.WizardHeader();
            this.butOpenBackup = new System.Windows.Forms.Button();
            this.rgpStart = new System.Windows.Forms.GroupBox();
            this.lblTimeUnit = new System.Windows.Forms.Label();
            this.nudWaitTime = new System.Windows.Forms.NumericUpDown();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.cmdBackupType = new System.Windows.Forms.ComboBox();
            this.lblBackupMode = new System.Windows.Forms.Label();
            this.butBackupFolder = new System.Windows.Forms.Button();
            this.txtBackupFolder = new System.Windows.Forms.TextBox();
            this.lblFolder = new System.Windows.Forms.Label();
            this.txtBackupFileName = new System.Windows.Forms.TextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.butBackupNow = new System.Windows.Forms.Button();
            this.wizStepBackup = new WSD9Wizard.WizardPage();
            this.wizHeaderBackup = new WSD9Wizard.WizardHeader();
            this.panBackup = new System.Windows.Forms.Panel();
            this.pgbBackup = new System.Windows.Forms.ProgressBar();
            this.fgDest = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tsBackup = new System.Windows.Forms.ToolStrip();
            this.butStart = new System.Windows.Forms.ToolStripButton();
            this.butPause = new System.Windows.Forms.ToolStripButton();
            this.butStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butPrint = new System.Windows.Forms.ToolStripButton();
            this.wizStepItemList = new WSD9Wizard.WizardPage();
            this.wizHeaderItemList = new WSD9Wizard.WizardHeader();
            this.itmListEditor = new TelsaVan.WSD9ItemListEditor();
            this.wizBackup.SuspendLayout();
            this.wizStepStart.SuspendLayout();
            this.rgpStart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaitTime)).BeginInit();
            this.wizStepBackup.SuspendLayout();
            this.panBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgDest)).BeginInit();
            this.tsBackup.SuspendLayout();
            this.wizStepItemList.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrBackup
            // 
            this.tmrBackup.Interval = 1000;
            this.tmrBackup.Tick += new System.EventHandler(this.tmrBackup_Tick);
            // 
            // wizBackup
            // 
            this.wizBackup.Controls.Add(this.wizStepStart);
            this.wizBackup.Controls.Add(this.wizStepBackup);
            this.wizBackup.Controls.Add(this.wizStepItemList);
            this.wizBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizBackup.Location = new System.Drawing.Point(0, 0);
            this.wizBackup.Name = "wizBackup";
            this.wizBackup.PageIndex = 0;
            this.wizBackup.Pages.AddRange(new WSD9Wizard.WizardPage[] {
            this.wizStepStart,
            this.wizStepItemList,
            this.wizStepBackup});
            this.wizBackup.Size = new System.Drawing.Size(556, 480);
            this.wizBackup.TabIndex = 0;
            this.wizBackup.WizardActivePageChanged += new WSD9Wizard.PageEventHandler(this.wizBackup_WizardActivePageChanged);
            this.wizBackup.WizardFinished += new System.ComponentModel.CancelEventHandler(this.wizBackup_WizardFinished);
            this.wizBackup.WizardCancelled += new System.ComponentModel.CancelEventHandler(this.wizBackup_WizardCancelled);
            // 
            // wizStepStart
            // 
            this.wizStepStart.Controls.Add(this.wizHeaderStart);
            this.wizStepStart.Controls.Add(this.butOpenBackup);
            this.wizStepStart.Controls.Add(this.rgpStart);
            this.wizStepStart.Controls.Add(this.butBackupNow);
            this.wizStepStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizStepStart.FinishPage = false;
            this.wizStepStart.ForeColor = System.Drawing.SystemColors.ControlText;
            this.wizStepStart.Location = new System.Drawing.Point(0, 0);
            this.wizStepStart.Name = "wizStepStart";
            this.wizStepStart.Size = new System.Drawing.Size(556, 432);
            this.wizStepStart.TabIndex = 2;
            // 
            // wizHeaderStart
            // 
            this.wizHeaderStart.DescriptionText = "Description";
            this.wizHeaderStart.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizHeaderStart.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderStart.Image")));
            this.wizHeaderStart.Location = new System.Drawing.Point(0, 0);
            this.wizHeaderStart.Name = "wizHeaderStart";
            this.wizHeaderStart.Size = new System.Drawing.Size(556, 95);
            this.wizHeaderStart.SpaceImageAndText = 4;
            this.wizHeaderStart.TabIndex = 3;
            this.wizHeaderStart.TitleText = "Title";
            // 
            // butOpenBackup
            // 
            this.butOpenBackup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butOpenBackup.Image = global::WinSD9.Properties.Resources.Open32x32;
            this.butOpenBackup.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butOpenBackup.Location = new System.Drawing.Point(364, 167);
            this.butOpenBackup.Name = "butOpenBackup";
            this.butOpenBackup.Size = new System.Drawing.Size(180, 60);
            this.butOpenBackup.TabIndex = 1;
            this.butOpenBackup.Text = "Open Backup";
            this.butOpenBackup.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butOpenBackup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.butOpenBackup.UseVisualStyleBackColor = true;
            this.butOpenBackup.Click += new System.EventHandler(this.butOpenBackup_Click);
            // 
            // rgpStart
            // 
            this.rgpStart.Controls.Add(this.lblTimeUnit);
            this.rgpStart.Controls.Add(this.nudWaitTime);
            this.rgpStart.Controls.Add(this.lblTimeout);
            this.rgpStart.Controls.Add(this.cmdBackupType);
            this.rgpStart.Controls.Add(this.lblBackupMode);
            this.rgpStart.Controls.Add(this.butBackupFolder);
            this.rgpStart.Controls.Add(this.txtBackupFolder);
            this.rgpStart.Controls.Add(this.lblFolder);
            this.rgpStart.Controls.Add(this.txtBackupFileName);
            this.rgpStart.Controls.Add(this.lblFileName);
            this.rgpStart.Controls.Add(this.txtNote);
            this.rgpStart.Controls.Add(this.lblNote);
            this.rgpStart.Controls.Add(this.txtTitle);
            this.rgpStart.Controls.Add(this.lblTitle);
            this.rgpStart.Location = new System.Drawing.Point(12, 101);
            this.rgpStart.Name = "rgpStart";
            this.rgpStart.Size = new System.Drawing.Size(347, 325);
            this.rgpStart.TabIndex = 2;
            this.rgpStart.TabStop = false;
            this.rgpStart.Text = "Current Backup Settings";
            // 
            // lblTimeUnit
            // 
            this.lblTimeUnit.AutoSize = true;
            this.lblTimeUnit.Location = new System.Drawing.Point(101, 159);
            this.lblTimeUnit.Name = "lblTimeUnit";
            this.lblTimeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblTimeUnit.TabIndex = 14;
            this.lblTimeUnit.Text = "ms";
            // 
            // nudWaitTime
            // 
            this.nudWaitTime.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nudWaitTime.Location = new System.Drawing.Point(19, 157);
            this.nudWaitTime.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nudWaitTime.Name = "nudWaitTime";
            this.nudWaitTime.Size = new System.Drawing.Size(76, 20);
            this.nudWaitTime.TabIndex = 5;
            this.nudWaitTime.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(16, 141);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(51, 13);
            this.lblTimeout.TabIndex = 12;
            this.lblTimeout.Text = "Wait time";
            // 
            // cmdBackupType
            // 
            this.cmdBackupType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdBackupType.FormattingEnabled = true;
            this.cmdBackupType.Location = new System.Drawing.Point(19, 39);
            this.cmdBackupType.Name = "cmdBackupType";
            this.cmdBackupType.Size = new System.Drawing.Size(283, 21);
            this.cmdBackupType.TabIndex = 2;
            // 
            // lblBackupMode
            // 
            this.lblBackupMode.AutoSize = true;
            this.lblBackupMode.Location = new System.Drawing.Point(16, 23);
            this.lblBackupMode.Name = "lblBackupMode";
            this.lblBackupMode.Size = new System.Drawing.Size(74, 13);
            this.lblBackupMode.TabIndex = 10;
            this.lblBackupMode.Text = "Backup Type:";
            // 
            // butBackupFolder
            // 
            this.butBackupFolder.Location = new System.Drawing.Point(308, 115);
            this.butBackupFolder.Name = "butBackupFolder";
            this.butBackupFolder.Size = new System.Drawing.Size(24, 20);
            this.butBackupFolder.TabIndex = 8;
            this.butBackupFolder.Text = "...";
            this.butBackupFolder.UseVisualStyleBackColor = true;
            this.butBackupFolder.Click += new System.EventHandler(this.butBackupFolder_Click);
            // 
            // txtBackupFolder
            // 
            this.txtBackupFolder.Location = new System.Drawing.Point(19, 116);
            this.txtBackupFolder.Name = "txtBackupFolder";
            this.txtBackupFolder.Size = new System.Drawing.Size(283, 20);
            this.txtBackupFolder.TabIndex = 4;
            // 
            // lblFolder
            // 
            this.lblFolder.AutoSize = true;
            this.lblFolder.Location = new System.Drawing.Point(16, 100);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(79, 13);
            this.lblFolder.TabIndex = 6;
            this.lblFolder.Text = "Backup Folder:";
            // 
            // txtBackupFileName
            // 
            this.txtBackupFileName.Location = new System.Drawing.Point(19, 77);
            this.txtBackupFileName.Name = "txtBackupFileName";
            this.txtBackupFileName.Size = new System.Drawing.Size(283, 20);
            this.txtBackupFileName.TabIndex = 3;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(16, 61);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(57, 13);
            this.lblFileName.TabIndex = 4;
            this.lblFileName.Text = "File Name:";
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(19, 235);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.txtNote.Size = new System.Drawing.Size(283, 84);
            this.txtNote.TabIndex = 7;
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(16, 219);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(33, 13);
            this.lblNote.TabIndex = 2;
            this.lblNote.Text = "Note:";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(19, 196);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(283, 20);
            this.txtTitle.TabIndex = 6;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(16, 180);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(30, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title:";
            // 
            // butBackupNow
            // 
            this.butBackupNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butBackupNow.Image = global::WinSD9.Properties.Resources.Backup32x32;
            this.butBackupNow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butBackupNow.Location = new System.Drawing.Point(365, 101);
            this.butBackupNow.Name = "butBackupNow";
            this.butBackupNow.Size = new System.Drawing.Size(180, 60);
            this.butBackupNow.TabIndex = 0;
            this.butBackupNow.Text = "Backup Now";
            this.butBackupNow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butBackupNow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.butBackupNow.UseVisualStyleBackColor = true;
            this.butBackupNow.Click += new System.EventHandler(this.butBackupNow_Click);
            // 
            // wizStepBackup
            // 
            this.wizStepBackup.Controls.Add(this.wizHeaderBackup);
            this.wizStepBackup.Controls.Add(this.panBackup);
            this.wizStepBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizStepBackup.FinishPage = false;
            this.wizStepBackup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.wizStepBackup.Location = new System.Drawing.Point(0, 0);
            this.wizStepBackup.Name = "wizStepBackup";
            this.wizStepBackup.Size = new System.Drawing.Size(556, 432);
            this.wizStepBackup.TabIndex = 4;
            // 
            // wizHeaderBackup
            // 
            this.wizHeaderBackup.DescriptionText = "Description";
            this.wizHeaderBackup.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizHeaderBackup.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderBackup.Image")));
            this.wizHeaderBackup.Location = new System.Drawing.Point(0, 0);
            this.wizHeaderBackup.Name = "wizHeaderBackup";
            this.wizHeaderBackup.Size = new System.Drawing.Size(556, 85);
            this.wizHeaderBackup.SpaceImageAndText = 4;
            this.wizHeaderBackup.TabIndex = 16;
            this.wizHeaderBackup.TitleText = "Title";
            // 
            // panBackup
            // 
            this.panBackup.Controls.Add(this.pgbBackup);
            this.panBackup.Controls.Add(this.fgDest);
            this.panBackup.Controls.Add(this.tsBackup);
            this.panBackup.Location = new System.Drawing.Point(12, 88);
            this.panBackup.Name = "panBackup";
            this.panBackup.Size = new System.Drawing.Size(532, 337);
            this.panBackup.TabIndex = 15;
            // 
            // pgbBackup
            // 
            this.pgbBackup.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pgbBackup.Location = new System.Drawing.Point(0, 319);
            this.pgbBackup.Name = "pgbBackup";
            this.pgbBackup.Size = new System.Drawing.Size(532, 18);
            this.pgbBackup.TabIndex = 2;
            // 
            // fgDest
            // 
            this.fgDest.ColumnInfo = "2,0,0,0,0,85,Columns:1{Style:\"DataType:System.String;TextAlign:LeftCenter;\";}\t";
            this.fgDest.Dock = System.Windows.Forms.DockStyle.Top;
            this.fgDest.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
            this.fgDest.ExtendLastCol = true;
            this.fgDest.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgDest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgDest.Location = new System.Drawing.Point(0, 25);
            this.fgDest.Name = "fgDest";
            this.fgDest.Rows.DefaultSize = 17;
            this.fgDest.Rows.Count = 1;
            this.fgDest.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgDest.Size = new System.Drawing.Size(532, 276);
            this.fgDest.StyleInfo = resources.GetString("fgDest.StyleInfo");
            this.fgDest.TabIndex = 14;
            this.fgDest.Tree.Column = 0;
            this.fgDest.Tree.Indent = 16;
            this.fgDest.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;
            this.fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
            // 
            // tsBackup
            // 
            this.tsBackup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butStart,
            this.butPause,
            this.butStop,
            this.toolStripSeparator1,
            this.butPrint});
            this.tsBackup.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsBackup.Location = new System.Drawing.Point(0, 0);
            this.tsBackup.Name = "tsBackup";
            this.tsBackup.Size = new System.Drawing.Size(532, 25);
            this.tsBackup.TabIndex = 13;
            this.tsBackup.Text = "toolStrip1";
            // 
            // butStart
            // 
            this.butStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butStart.Image = global::WinSD9.Properties.Resources.DataContainer_MoveNextHS;
            this.butStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butStart.Name = "butStart";
            this.butStart.Size = new System.Drawing.Size(23, 22);
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butPause
            // 
            this.butPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPause.Enabled = false;
            this.butPause.Image = global::WinSD9.Properties.Resources.PauseHS;
            this.butPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPause.Name = "butPause";
            this.butPause.Size = new System.Drawing.Size(23, 22);
            this.butPause.Click += new System.EventHandler(this.butPause_Click);
            // 
            // butStop
            // 
            this.butStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butStop.Enabled = false;
            this.butStop.Image = global::WinSD9.Properties.Resources.StopHS;
            this.butStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butStop.Name = "butStop";
            this.butStop.Size = new System.Drawing.Size(23, 22);
            this.butStop.Click += new System.EventHandler(this.butStop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butPrint
            // 
            this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrint.Enabled = false;
            this.butPrint.Image = ((System.Drawing.Image)(resources.GetObject("butPrint.Image")));
            this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(23, 22);
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // wizStepItemList
            // 
            this.wizStepItemList.BackColor = System.Drawing.SystemColors.Control;
            this.wizStepItemList.Controls.Add(this.wizHeaderItemList);
            this.wizStepItemList.Controls.Add(this.itmListEditor);
            this.wizStepItemList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizStepItemList.FinishPage = false;
            this.wizStepItemList.ForeColor = System.Drawing.SystemColors.ControlText;
            this.wizStepItemList.Location = new System.Drawing.Point(0, 0);
            this.wizStepItemList.Name = "wizStepItemList";
            this.wizStepItemList.Size = new System.Drawing.Size(556, 432);
            this.wizStepItemList.TabIndex = 3;
            // 
            // wizHeaderItemList
            // 
            this.wizHeaderItemList.DescriptionText = "Description";
            this.wizHeaderItemList.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizHeaderItemList.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderItemList.Image")));
            this.wizHeaderItemList.Location = new System.Drawing.Point(0, 0);
            this.wizHeaderItemList.Name = "wizHeaderItemList";
            this.wizHeaderItemList.Size = new System.Drawing.Size(556, 89);
            this.wizHeaderItemList.SpaceImageAndText = 4;
            this.wizHeaderItemList.TabIndex = 4;
            this.wizHeaderItemList.TitleText = "Title";
            // 
            // itmListEditor
            // 
            this.itmListEditor.AllowAddRecordTypeItem = true;
            this.itmListEditor.AllowChangeTransmitter = true;
            this.itmListEditor.ItemList = null;
            this.itmListEditor.Location = new System.Drawing.Point(12, 95);
            this.itmListEditor.Mode = TelsaVan.WSD9ItemListEditor.ModeEnum.EditItemList;
            this.itmListEditor.Name = "itmListEditor";
            this.itmListEditor.Size = new System.Drawing.Size(532, 331);
            this.itmListEditor.TabIndex = 0;
            // 
            // BackupWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(556, 480);
            this.Controls.Add(this.wizBackup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BackupWizard";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackupWizard_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BackupWizard_FormClosed);
            this.Load += new System.EventHandler(this.BackupWizard_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BackupWizard_KeyDown);
            this.wizBackup.ResumeLayout(false);
            this.wizStepStart.ResumeLayout(false);
            this.rgpStart.ResumeLayout(false);
            this.rgpStart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaitTime)).EndInit();
            this.wizStepBackup.ResumeLayout(false);
            this.panBackup.ResumeLayout(false);
            this.panBackup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgDest)).EndInit();
            this.tsBackup.ResumeLayout(false);
            this.tsBackup.PerformLayout();
            this.wizStepItemList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Idle is 0, so a new form starts Idle. The toolbar, tick, closing and wizard handlers
        /// each switch on these values.
        /// </summary>
        public enum BackupWizardStateEnum
        {
            Idle = 0,
            Running = 1,
            Paused = 2,
            Finished = 3,
        }
    }
}
