/*
 * Builds the program's main MDI window and connects the global settings, localizer, transmitter
 * list and historian to the ribbon. The constructor only builds controls; Load then creates the
 * transmitter explorer, gives the ribbon to the plug-ins through WSD9Utility, sets the captions,
 * restores the recent documents and opens a file given on the command line. Shown closes the
 * splash, warns about simulation mode and runs the update check if it is due. The ribbon handlers
 * open modal dialogs or single-instance MDI children found by type, and every new window takes the
 * current visual style. Closing first asks to save changed transmitters and can be cancelled; only
 * then are the recent lists, historian, toolbar, window position and settings written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;

using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;

using TelsaVan;
using SolsaVio;
using WSD9UpdateLib;

namespace WinSD9
{
    /// <summary>
    /// The main window: an MDI container with the ribbon and the status bar. It is built by
    /// WinSD9Globals.InitializeWinSD9Application before the localizer, the transmitters and the
    /// historian are set, so everything that needs them starts in Load.
    /// </summary>
    public partial class WinSD9Main : C1RibbonForm
    {
        #region Constants

        /// <summary>
        /// Localizer section read by the one-argument GetText; it is public so other code can reach
        /// this form's texts.
        /// </summary>
        public const string HSecForm = "WinSD9Main";
        /// <summary>
        /// Section for application-wide texts, such as the style and window menu captions set at
        /// the end of SetLanguage.
        /// </summary>
        private const string HSecApplication = WinSD9Globals.HSecApplication;
        public const string HKeyHelpMain = "HelpMain";
        /// <summary>
        /// Each key below is read from HSecForm and sets the caption of the ribbon control it is
        /// named after.
        /// </summary>
        private const string HKeyrappMenu = "rappMenu";
        private const string HKeyrtabTools = "rtabTools";
        private const string HKeyrtabView = "rtabView";
        private const string HKeyrgrpUnitSystem = "rgrpUnitSystem";
        private const string HKeyrgrpData = "rgrpData";
        private const string HKeyrgrpEngineering = "rgrpEngineering";
        private const string HKeyrgrpView = "rgrpView";
        private const string HKeyrgrpHelp = "rgrpHelp";
        private const string HKeyrbutOpen = "rbutOpen";
        private const string HKeyrbutNewGraph = "rbutNewGraph";
        private const string HKeyrbutOpenGraph = "rbutOpenGraph";
        private const string HKeyOpenGraphDialogTitle = "OpenGraphDialogTitle";
        private const string HKeyrbutExit = "rbutExit";
        private const string HKeyrbutErrorHistory = "rbutErrorHistory";
        private const string HKeyrbutBackup = "rbutBackup";
        private const string HKeyrbutRestore = "rbutRestore";
        private const string HKeyrbutMasstrack = "rbutMasstrack";
        private const string HKeyrbutHistorian = "rbutHistorian";
        private const string HKeyrbutSyncClock = "rbutSyncClock";
        /// <summary>
        /// Format text whose {0} receives the transmitter clock carried in the sync result.
        /// </summary>
        private const string HKeymsgClockSynchronized = "msgClockSynchronized";
        private const string HKeymsgClockNotSynchronized = "msgClockNotSynchronized";
        private const string HKeyrbutPassword = "rbutPassword";
        private const string HKeyrbutCharSetDesigner = "rbutCharSetDesigner";
        private const string HKeyrbutAbout = "rbutAbout";
        private const string HKeymnuWindowCascade = "mnuWindowCascade";
        private const string HKeymnuWindowTileHorizontal = "mnuWindowTileHorizontal";
        private const string HKeymnuWindowTileVertical = "mnuWindowTileVertical";
        private const string HKeyOpenDialogTitle = "OpenDialogTitle";
        /// <summary>
        /// Shown once the window appears, and only when both Simulation and SimulationWarning are
        /// on.
        /// </summary>
        private const string HKeymsgSimulation = "msgSimulation";
        private const string HKeyrbutUpdate = "rbutUpdate";

        // Settings/AutoUpdate keys of the update server, read here for WSD9FtpClient (it reads ServiceUrl itself).
        private const string HKeyUpdateFolder = "UpdateFolder";
        /// <summary>
        /// The FTP user and password become the NetworkCredential used for the update folder.
        /// </summary>
        private const string HKeyFtpUser = "FtpUser";
        private const string HKeyFtpPassword = "FtpPassword";
        private const string HKeySiteAddress = "SiteAddress";
        private const string HKeyServiceUser = "ServiceUser";
        private const string HKeyServicePassword = "ServicePassword";
        private const string HKeyMailFrom = "MailFrom";
        private const string HKeyServerCulture = "ServerCulture";
        /// <summary>
        /// Read from the update client's AutoUpdate section through ftp.GetText, not from this
        /// form's section.
        /// </summary>
        private const string HKeymsgYouHaveTheLatest = "msgYouHaveTheLatest";

        // The update zips on the server are named Software_Vendor_Major-Minor-Build-Revision.zip.
        private const string UpdateSoftwareName = "RCTConsole";
        private const string UpdateVendorName = "Contoso";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Only the first argument is used, as a document to open in Load.
        /// </summary>
        private readonly string[] mArgs;
        /// <summary>
        /// Handed over by the startup code; CloseSplash closes it and sets it to null, so Shown and
        /// FormClosed can both call CloseSplash.
        /// </summary>
        private Splash mSplash;
        /// <summary>
        /// Null until Load runs; several handlers test it before use.
        /// </summary>
        private WinSD9TxmExplorer mExplorer;
        /// <summary>
        /// Null until Load runs, which is why LoadDocument and FormClosing test it before use.
        /// </summary>
        private RecentDocumentList mRecentDocuments;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Only the controls are built here: the globals are not set yet.
        /// </summary>
        public WinSD9Main(string[] args, Splash splash)
        {
            InitializeComponent();

            // Kept for Load, which uses them once the globals exist.
            mArgs = args;
            mSplash = splash;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the transmitter explorer of the ribbon, once the main window is loaded.
        /// </summary>
        public WinSD9TxmExplorer Explorer
        {
            // Returns null before Load has run.
            get { return mExplorer; }
        }

        #endregion Properties

        #region Form events

        private void WinSD9Main_Load(object sender, EventArgs e)
        {
            // The form registers itself with the settings first, then takes its saved position,
            // theme and visual style.
            WinSD9Globals.Settings.MainForm = this;
            Icon = WinSD9Globals.GetApplicationIcon();
            Text = WinSD9Globals.WinSD9_APPTITLE;
            WinSD9Globals.Settings.LoadWindowPosition(this);
            WinSD9Globals.Settings.SetWindowTheme(this);
            // ChangeVisualStyle also writes the style back to the settings and to WSD9Utility, so
            // reapplying the saved value keeps all three the same.
            ChangeVisualStyle(WinSD9Globals.Settings.UIVisualStyle);

            // The explorer fills the access tab and the status bar from the transmitters.
            mExplorer = new WinSD9TxmExplorer(this, ribbon, statusBar,
                                              WinSD9Globals.Transmitters,
                                              WinSD9Globals.Localizer,
                                              WinSD9Globals.Localizer.Languages.ActiveLanguageID);

            // The function plug-ins of the transmitters find the ribbon through these.
            WSD9Utility.HostApplicationRibbon = ribbon;
            // Must come after the explorer is created, because the tab name depends on the
            // explorer's current transmitter.
            WSD9Utility.HostApplicationFunctionsRibbonTab = ribbon.Tabs[mExplorer.GetSpecialFunctionTabControlName(mExplorer.Txm)];

            SetLanguage();

            // Clicking a recent entry calls LoadDocument; the list is stored in the settings
            // document.
            mRecentDocuments = new RecentDocumentList(rappMenu.RightPaneItems, LoadDocument, WinSD9Globals.Settings.Document);
            // The saved list is read before the command-line file is opened, so that file is added
            // to the top of the loaded list.
            mRecentDocuments.GetRecentDocuments();

            // An item list file given on the command line opens in the transmitter browser.
            if (mArgs != null && mArgs.Length > 0)
                LoadDocument(mArgs[0]);

            // The quick access toolbar is restored after all ribbon items exist and have their
            // captions.
            WinSD9Globals.Settings.LoadRibbonQat(ribbon);
            rtabAccess.Selected = true;
        }

        private void WinSD9Main_Shown(object sender, EventArgs e)
        {
            // Shown fires after the first display, so the splash covers all of Load.
            CloseSplash();

            if (WinSD9Globals.Settings.Simulation && WinSD9Globals.Settings.SimulationWarning)
            {
                ShowMessage(GetText(HKeymsgSimulation), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // False means the check runs only when the AutoUpdate settings say it is due.
            CheckForUpdates(false);
        }

        private void WinSD9Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A child window (e.g. a running masstrack) may have refused to close.
            if (e.Cancel)
                return;

            // If the user cancels the save dialog, closing is cancelled and nothing below is
            // persisted.
            if (!SaveChangedTransmitters())
            {
                e.Cancel = true;
                return;
            }

            // SaveSettingsDocument stays last so that whatever the earlier calls hand to the
            // settings and its document is written out.
            WinSD9Globals.Transmitters.SaveRecentTransmitters(WinSD9Globals.Settings.Document);
            WinSD9Globals.Historian.Save();
            if (mRecentDocuments != null)
                mRecentDocuments.SaveRecentDocuments();
            WinSD9Globals.Settings.SaveRibbonQat(ribbon);
            WinSD9Globals.Settings.SaveWindowPosition(this);
            WinSD9Globals.Settings.SaveSettingsDocument();
        }

        private void WinSD9Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Covers a window that closes without ever being shown, when the splash is still open.
            CloseSplash();
        }

        private void WinSD9Main_KeyDown(object sender, KeyEventArgs e)
        {
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        #endregion Form events

        #region Public methods

        /// <summary>
        /// Tells whether any transmitter is set up, and enables the controls that need one.
        /// </summary>
        public bool IsAnyTransmitterInstalled()
        {
            // A null list and an empty list both count as no transmitter.
            bool installed = WinSD9Globals.Transmitters != null && WinSD9Globals.Transmitters.Count > 0;

            // Every control that needs a transmitter follows the same flag, so the return value
            // and the enabled state always agree.
            rtbarItems.Enabled = installed;
            rtbarItemValue.Enabled = installed;
            rsbUnitSystem.Enabled = installed;
            rbutErrorHistory.Enabled = installed;
            rbutBackup.Enabled = installed;
            rbutRestore.Enabled = installed;
            rbutMasstrack.Enabled = installed;
            rbutSyncClock.Enabled = installed;

            return installed;
        }

        /// <summary>
        /// Opens an item list file in the transmitter browser and puts it on top of the recent
        /// documents.
        /// </summary>
        public void LoadDocument(string fileName)
        {
            // A missing name or file is ignored: no window opens and the recent list stays as it
            // is.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;

            // The browser is shown before Open, so its window appears even if Open fails; only a
            // successful Open updates the recent list, with the browser title as the display text.
            TxmBrowser browser = new TxmBrowser(null, string.Empty);
            browser.MdiParent = this;
            browser.VisualStyle = VisualStyle;
            browser.Show();
            if (browser.Open(fileName) && mRecentDocuments != null)
                mRecentDocuments.Update(fileName, browser.Text, string.Empty);
        }

        #endregion Public methods

        #region Language and style

        private void SetLanguage()
        {
            // The unit system captions use the explorer's section and keys, so both places show
            // the same texts.
            string section = WinSD9TxmExplorer.HSecForm;

            rappMenu.Text = GetText(HKeyrappMenu);
            rtabTools.Text = GetText(HKeyrtabTools);
            rtabView.Text = GetText(HKeyrtabView);
            rgrpUnitSystem.Text = GetText(HKeyrgrpUnitSystem);
            rgrpData.Text = GetText(HKeyrgrpData);
            rgrpEngineering.Text = GetText(HKeyrgrpEngineering);
            rgrpView.Text = GetText(HKeyrgrpView);
            rgrpHelp.Text = GetText(HKeyrgrpHelp);
            rbutOpen.Text = GetText(HKeyrbutOpen);
            rbutNewGraph.Text = GetText(HKeyrbutNewGraph);
            rbutOpenGraph.Text = GetText(HKeyrbutOpenGraph);
            rbutExit.Text = GetText(HKeyrbutExit);
            rbutErrorHistory.Text = GetText(HKeyrbutErrorHistory);
            rbutBackup.Text = GetText(HKeyrbutBackup);
            rbutRestore.Text = GetText(HKeyrbutRestore);
            rbutMasstrack.Text = GetText(HKeyrbutMasstrack);
            rbutHistorian.Text = GetText(HKeyrbutHistorian);
            rbutSyncClock.Text = GetText(HKeyrbutSyncClock);
            rbutPassword.Text = GetText(HKeyrbutPassword);
            rbutCharSetDesigner.Text = GetText(HKeyrbutCharSetDesigner);
            rbutAbout.Text = GetText(HKeyrbutAbout);
            rbutUpdate.Text = GetText(HKeyrbutUpdate);

            rsbUnitSystem.Text = GetText(section, WinSD9TxmExplorer.HKeyrsbUnitSystem);
            rbutUnitSystemAll.Text = GetText(section, WinSD9TxmExplorer.HKeyrbutUnitSystemAll);
            rbutUnitSystemAll.ToolTip = GetText(section, WinSD9TxmExplorer.HKeyrbutUnitSystemAllTTip);
            rbutUnitSystemMetric.Text = GetText(section, WinSD9TxmExplorer.HKeyrbutUnitSystemMetric);
            rbutUnitSystemMetric.ToolTip = GetText(section, WinSD9TxmExplorer.HKeyrbutUnitSystemMetricTTip);
            rbutUnitSystemEnglish.Text = GetText(section, WinSD9TxmExplorer.HKeyrbutUnitSystemEnglish);
            rbutUnitSystemEnglish.ToolTip = GetText(section, WinSD9TxmExplorer.HKeyrbutUnitSystemEnglishTTip);

            // Style and window menu captions come from the application section shared with
            // WinSD9Globals.
            mnuStyle.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyle);
            mnuStyleItem0.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyleItem0);
            mnuStyleItem1.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyleItem1);
            mnuStyleItem2.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyleItem2);
            mnuStyleItem3.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyleItem3);
            mnuStyleItem4.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyleItem4);
            mnuStyleItem5.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuStyleItem5);
            mnuWindow.Text = GetText(HSecApplication, WinSD9Globals.HKeyMnuWindow);
        }

        /// <summary>
        /// Shows the ribbon, the status bar and the windows in a visual style and keeps it in the
        /// settings.
        /// </summary>
        private void ChangeVisualStyle(VisualStyle visualStyle)
        {
            // The style goes to this form, to the settings (written on closing) and to
            // WSD9Utility, which plug-in windows read.
            VisualStyle = visualStyle;
            WinSD9Globals.Settings.UIVisualStyle = visualStyle;
            WSD9Utility.HostVisualStyle = visualStyle;

            // Only children that are ribbon forms can take a visual style; other children keep
            // theirs.
            foreach (Form child in MdiChildren)
            {
                C1RibbonForm ribbonForm = child as C1RibbonForm;
                if (ribbonForm != null)
                    ribbonForm.VisualStyle = visualStyle;
            }

            // The MDI client is one of the form's controls; its background is matched to the
            // style.
            foreach (Control control in Controls)
            {
                if (control is MdiClient)
                    control.BackColor = WinSD9Globals.GetBackColor(visualStyle);
            }

            foreach (RibbonItem item in rtgStyle.Items)
            {
                RibbonToggleButton button = item as RibbonToggleButton;
                if (button != null)
                    button.Pressed = button.Tag is VisualStyle && (VisualStyle)button.Tag == visualStyle;
            }
        }

        #endregion Language and style

        #region Ribbon event handlers

        private void rbutOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = GetText(HKeyOpenDialogTitle);
            // The filter alternates description and pattern: first the browser's default
            // extension, then all files.
            dlg.Filter = string.Format("*.{0}|*.{0}|*.*|*.*", WinSD9Globals.TxmBrowserDefaultExtension);
            dlg.InitialDirectory = WinSD9Globals.Settings.AppFolderTxmBrowser;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                LoadDocument(dlg.FileName);
            dlg.Dispose();
        }

        private void rbutNewGraph_Click(object sender, EventArgs e)
        {
            // Each new graph gets its own window, and the graph wizard starts in it.
            ShowGraphForm().GraphControl.ShowGrapWizard();
        }

        /// <summary>
        /// Opens a graph file (.dlgx, the older program's .dlg, or a logger backup) in a new graph
        /// window.
        /// </summary>
        private void rbutOpenGraph_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = GetText(HKeyOpenGraphDialogTitle);
            // Four filter pairs: the current graph format, the older program's format, the logger
            // backup, and the combined pattern.
            dlg.Filter = string.Format("*.{0}|*.{0}|*.{1}|*.{1}|*.{2}|*.{2}|*.{3}|*.{3}", WinSD9Globals.GraphDefaultExtension,
                                       WinSD9Globals.GraphWinSD567Extension, WinSD9Globals.GraphBackupExtension, WinSD9Globals.GraphAllExtension);
            dlg.InitialDirectory = WinSD9Globals.Settings.AppFolderGraph;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                ShowGraphForm().GraphControl.OpenGraph(dlg.FileName);
            dlg.Dispose();
        }

        private void rbutExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which can still cancel.
            Close();
        }

        private void rsbUnitSystem_DropDown(object sender, EventArgs e)
        {
            // The pressed state is rebuilt each time the list drops down, so it follows the unit
            // system of the current transmitter's items; with no transmitter or no items, all
            // buttons are released.
            IWSD9Transmitter txm = mExplorer == null ? null : mExplorer.Txm;
            foreach (RibbonItem item in rtgUnitSystem.Items)
            {
                RibbonToggleButton button = item as RibbonToggleButton;
                if (button != null)
                    button.Pressed = txm != null && txm.Items != null && (WSD9Utility.UnitSystemEnum)button.Tag == txm.Items.UnitSystem;
            }
        }

        private void rbutUnitSystem_Click(object sender, EventArgs e)
        {
            RibbonToggleButton button = sender as RibbonToggleButton;
            // The button tag holds the unit system to switch to.
            if (mExplorer != null && button != null && button.Tag != null)
                mExplorer.ChangeUnitSystem((WSD9Utility.UnitSystemEnum)button.Tag);
        }

        private void rbutErrorHistory_Click(object sender, EventArgs e)
        {
            if (mExplorer != null)
                mExplorer.ShowErrorHistory();
        }

        private void rbutBackup_Click(object sender, EventArgs e)
        {
            // The wizard gets the whole transmitter list and the explorer's current transmitter.
            BackupWizard wizard = new BackupWizard(WinSD9Globals.Transmitters, mExplorer.Txm);
            wizard.VisualStyle = VisualStyle;
            wizard.ShowDialog(this);
            wizard.Dispose();
        }

        private void rbutRestore_Click(object sender, EventArgs e)
        {
            RestoreWizard wizard = new RestoreWizard(WinSD9Globals.Transmitters, mExplorer.Txm);
            wizard.VisualStyle = VisualStyle;
            wizard.ShowDialog(this);
            wizard.Dispose();
            // Restored items may change the values and units the access tab shows.
            mExplorer.Refresh(WinSD9Globals.Transmitters, WinSD9Globals.Localizer.Languages.ActiveLanguageID);
        }

        private void rbutMasstrack_Click(object sender, EventArgs e)
        {
            // Single instance: an open, undisposed masstrack window is activated instead of
            // opening a second one.
            MasstrackWizard wizard = FindMdiChild<MasstrackWizard>();
            if (wizard == null)
            {
                wizard = new MasstrackWizard(WinSD9Globals.Transmitters);
                wizard.MdiParent = this;
                wizard.VisualStyle = VisualStyle;
                wizard.Show();
            }
            else
                wizard.Activate();
        }

        private void rbutHistorian_Click(object sender, EventArgs e)
        {
            // Uses the same single-instance pattern as masstrack, over the shared historian.
            HistorianForm historian = FindMdiChild<HistorianForm>();
            if (historian == null)
            {
                historian = new HistorianForm(WinSD9Globals.Historian);
                historian.MdiParent = this;
                historian.VisualStyle = VisualStyle;
                historian.Show();
            }
            else
                historian.Activate();
        }

        /// <summary>
        /// Sets the clock of the current transmitter to the PC clock; OnSyncClock tells the result.
        /// </summary>
        private void rbutSyncClock_Click(object sender, EventArgs e)
        {
            IWSD9Transmitter txm = mExplorer == null ? null : mExplorer.Txm;
            if (txm == null)
                return;
            // Removing the handler before adding it keeps exactly one subscription, so repeated
            // clicks still show one message per result.
            txm.OnSyncClock -= OnSyncClock;
            txm.OnSyncClock += OnSyncClock;
            // Uses the PC's local time; the result arrives through OnSyncClock, not as a return
            // value.
            txm.SynchronizeTxmClock(DateTime.Now);
        }

        private void OnSyncClock(object sender, WSD9SyncClockEventArgs e)
        {
            // Every state other than Success shows the same warning.
            if (e.State == WSD9SyncClockEventArgs.SyncClockEnum.Success)
                ShowMessage(string.Format(GetText(HKeymsgClockSynchronized), e.Clock), MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                ShowMessage(GetText(HKeymsgClockNotSynchronized), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void rbutPassword_Click(object sender, EventArgs e)
        {
            // The engineering password opens the transmitter configuration editor.
            WinSD9Globals.Settings.ShowPasswordDialog(this, WinSD9Globals.Localizer);
            // The functions behind the password follow it at once.
            if (Explorer != null)
                Explorer.UpdateSpecialFunctions();
        }

        /// <summary>
        /// Opens the character set editor on the program's charset.xml, which the LCD displays read.
        /// </summary>
        private void rbutCharSetDesigner_Click(object sender, EventArgs e)
        {
            // Single instance, like masstrack; the designer gets the localizer, the settings and
            // the full path of the charset file.
            WSD9DMXDisplay.CharSetDesigner designer = FindMdiChild<WSD9DMXDisplay.CharSetDesigner>();
            if (designer == null)
            {
                designer = new WSD9DMXDisplay.CharSetDesigner(WinSD9Globals.Localizer, WinSD9Globals.Settings, WinSD9Globals.GetCharSetFileFullPath());
                designer.MdiParent = this;
                designer.VisualStyle = VisualStyle;
                designer.Show();
            }
            else
                designer.Activate();
        }

        private void mnuStyleItem_Click(object sender, EventArgs e)
        {
            RibbonToggleButton button = sender as RibbonToggleButton;
            if (button != null && button.Tag is VisualStyle)
                ChangeVisualStyle((VisualStyle)button.Tag);
        }

        private void mnuWindow_DropDown(object sender, EventArgs e)
        {
            // The menu is rebuilt on every opening: three layout commands, a separator only when
            // there are children, then one toggle per child, pressed for the active one.
            mnuWindow.Items.Clear();
            mnuWindow.Items.Add(CreateWindowButton(GetText(HKeymnuWindowCascade), MdiLayout.Cascade));
            mnuWindow.Items.Add(CreateWindowButton(GetText(HKeymnuWindowTileHorizontal), MdiLayout.TileHorizontal));
            mnuWindow.Items.Add(CreateWindowButton(GetText(HKeymnuWindowTileVertical), MdiLayout.TileVertical));
            if (MdiChildren.Length > 0)
                mnuWindow.Items.Add(new RibbonSeparator());
            foreach (Form child in MdiChildren)
            {
                RibbonToggleButton button = new RibbonToggleButton();
                button.Text = child.Text;
                button.Pressed = child == ActiveMdiChild;
                // The child form is stored in the tag so OnWindowItemClick can activate it.
                button.Tag = child;
                button.Click += OnWindowItemClick;
                mnuWindow.Items.Add(button);
            }
        }

        private void OnWindowLayoutClick(object sender, EventArgs e)
        {
            RibbonButton button = sender as RibbonButton;
            // The layout button tag holds the MdiLayout to apply.
            if (button != null && button.Tag is MdiLayout)
                LayoutMdi((MdiLayout)button.Tag);
        }

        private void OnWindowItemClick(object sender, EventArgs e)
        {
            RibbonButton button = sender as RibbonButton;
            Form child = button == null ? null : button.Tag as Form;
            // A child closed after the menu was built is skipped through IsDisposed.
            if (child != null && !child.IsDisposed)
                child.Activate();
        }

        private void rbutUpdate_Click(object sender, EventArgs e)
        {
            // On demand, the check runs whatever the AutoUpdate settings say.
            CheckForUpdates(true);
        }

        private void rbutAbout_Click(object sender, EventArgs e)
        {
            About about = new About();
            about.VisualStyle = VisualStyle;
            about.ShowDialog(this);
            about.Dispose();
        }

        #endregion Ribbon event handlers

        #region Private methods

        /// <summary>
        /// Checks for a newer version of the program, when the check is due (AutoUpdate settings)
        /// or on demand. The update library is joined here.
        /// </summary>
        private void CheckForUpdates(bool onDemand)
        {
            WSD9Settings settings = WinSD9Globals.Settings;
            // An automatic check runs only when enabled and once AutoUpdateDays have passed: with
            // a last time T and 7 days, it is skipped until T plus 7 days.
            if (!onDemand && !(settings.AutoUpdateEnabled && DateTime.Now >= settings.AutoUpdateLastTime.AddDays(settings.AutoUpdateDays)))
                return;

            // Without an update folder in the settings there is no server to ask.
            Uri updateFolder;
            // This return skips the timestamp update below, so without a valid absolute folder the
            // automatic check is tried again on every start.
            if (!Uri.TryCreate(GetUpdateSetting(HKeyUpdateFolder), UriKind.Absolute, out updateFolder))
                return;

            // The client uses the configured server culture and the settings' taskbar button, or a
            // new one when there is none, so it always has a button.
            using (WSD9FtpClient ftp = new WSD9FtpClient(new CultureInfo(GetUpdateSetting(HKeyServerCulture)), WinSD9Globals.Localizer, settings, VisualStyle,
                                                         GetUpdateSetting(HKeyServiceUser), GetUpdateSetting(HKeyServicePassword),
                                                         GetUpdateSetting(HKeyMailFrom), GetUpdateSetting(HKeySiteAddress),
                                                         settings.MainTaskbarButton ?? new C1TaskbarButton()))
            {
                ftp.Owner = this;
                ftp.DialogTitle = Application.ProductName;
                ftp.UpdateFolder = updateFolder;
                ftp.Credentials = new NetworkCredential(GetUpdateSetting(HKeyFtpUser), GetUpdateSetting(HKeyFtpPassword));
                ftp.DownloadFolder = settings.AppFolderUpdates;
                // The server zips are compared against the name, vendor and running assembly
                // version.
                bool updated = ftp.Update(new WSD9UpdateInfo(UpdateSoftwareName, UpdateVendorName, WinSD9Globals.AssemblyVersion, Application.ProductName));

                // Asked for, the check also tells when the server has nothing newer.
                if (onDemand && !updated && ftp.LatestVersionInstalled && ftp.Error == null)
                    ShowMessage(ftp.GetText(WSD9FtpClient.HSecAutoUpdate, HKeymsgYouHaveTheLatest), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Set after every check that got past the folder test, manual ones included, so a
            // manual check also postpones the next automatic one.
            settings.AutoUpdateLastTime = DateTime.Now;
            settings.Save();
        }

        private string GetUpdateSetting(string key)
        {
            // Every key is read from the value attribute in the AutoUpdate section, with an empty
            // string when it is missing.
            return WinSD9Globals.Settings.GetSettings(WSD9Settings.HSEC_AUTOUPDATE, key, WSD9Settings.HATTR_AUTOUPDATEVALUE, string.Empty);
        }

        /// <summary>
        /// Asks to save the transmitters whose configuration has changed.
        /// </summary>
        /// <returns>False when the user cancels closing.</returns>
        private bool SaveChangedTransmitters()
        {
            // With no changed transmitters, closing goes ahead without a dialog.
            List<IWSD9Transmitter> changed = WinSD9Globals.Transmitters.GetChangedList();
            if (changed.Count == 0)
                return true;

            TxmsChanged dlg = new TxmsChanged(changed);
            dlg.VisualStyle = VisualStyle;
            DialogResult result = dlg.ShowDialog(this);
            // Read before Dispose; this is the list of transmitters the user chose to save.
            List<IWSD9Transmitter> toSave = dlg.Transmitters;
            dlg.Dispose();

            // Cancel stops closing, Yes saves the chosen transmitters, and any other result closes
            // without saving.
            if (result == DialogResult.Cancel)
                return false;
            if (result == DialogResult.Yes)
            {
                foreach (IWSD9Transmitter txm in toSave)
                {
                    // Transmitters without a document or a file name are skipped and stay marked
                    // as changed.
                    if (txm == null || txm.TxmDocument == null || string.IsNullOrEmpty(txm.TxmConfigFileName))
                        continue;
                    try
                    {
                        txm.TxmDocument.Save(txm.TxmConfigFileName);
                        // Changed is cleared only after a successful save; a failing save shows
                        // its message, the loop goes on, and closing still proceeds.
                        txm.Changed = false;
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return true;
        }

        private RibbonButton CreateWindowButton(string text, MdiLayout layout)
        {
            RibbonButton button = new RibbonButton();
            button.Text = text;
            button.Tag = layout;
            // All layout buttons share one handler, which reads the layout from the tag.
            button.Click += OnWindowLayoutClick;
            return button;
        }

        private GraphForm ShowGraphForm()
        {
            // Always a new window; callers use the returned graph control right away.
            GraphForm graph = new GraphForm();
            graph.MdiParent = this;
            graph.VisualStyle = VisualStyle;
            graph.Show();
            return graph;
        }

        private T FindMdiChild<T>() where T : Form
        {
            foreach (Form child in MdiChildren)
            {
                T found = child as T;
                // Returns the first open child of the type; disposed children are skipped.
                if (found != null && !found.IsDisposed)
                    return found;
            }
            return null;
        }

        private void CloseSplash()
        {
            if (mSplash != null)
            {
                // Closes the splash only if it is still alive, then drops the reference so later
                // calls do nothing.
                if (!mSplash.IsDisposed)
                    mSplash.Close();
                mSplash = null;
            }
        }

        private DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            HtmlMessageBox msgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
            msgBox.VisualStyle = VisualStyle;
            // The box is owned by this form and titled with the application title; its result is
            // returned to the caller.
            DialogResult result = msgBox.Show(this, text, WinSD9Globals.WinSD9_APPTITLE, buttons, icon);
            msgBox.Close();
            return result;
        }

        private string GetText(string key)
        {
            // Reads from this form's section; the two-argument overload reads any section.
            return WinSD9Globals.Localizer.GetText(HSecForm, key);
        }

        private string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }

        #endregion Private methods
    }
}
