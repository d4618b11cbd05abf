/*
 * Hosts one transmitter test session: a side menu lists the tests held in TransmitterTests, the
 * selected test's own control fills the right panel, and a toolbar creates, opens, saves and
 * exports the session and starts or aborts the automatic run. Control flows from Shown through
 * CreateMenu and StartFirstTestPoint, and every later menu click or remote call comes back through
 * StartTestPoint and HandleMenu, which also repaint each link's icon from the test's
 * Qualification. File state is shared through TransmitterTests (FullFileName, Changed,
 * UntitledCount, ExportFileName) and Settings, so the prompt, save and open helpers all read and
 * update the same flags. Closing runs an ordered chain: abort running tests, offer a backup or
 * restore, then ask to save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.IO;

using TelsaVan;
using SolsaVio;

using GalvoRo.SpecialFunctions;




namespace GalvoRo.SpecialFunctions.TxmTester {
    public partial class WSD9FormTxmTester : ChildRibbonForm {

        /// <summary>
        /// Form constructor used with () constructor automatically created by .NET
        /// </summary>
        public WSD9FormTxmTester() {
            // TransmitterTests is not assigned here, so the caller must set it after construction
            // and before the form loads, because Load, Shown and nearly every other member
            // dereference it without a null check.
            InitializeComponent();
        }
        /// <summary>
        ///  Loads form, restores its position and applies the theme
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WSD9FormTxmTester_Load(object sender, EventArgs e) {
            // Restores the saved window bounds before the theme and language are applied, so the
            // form opens where it was last closed.
            TransmitterTests.Settings.LoadWindowPosition(this);
            // Column 0 of the sizer grid holds the test menu, so this restores the menu width the
            // user last dragged it to; FormClosed writes it back.
            sizerTxmTester.Grid.Columns[0].Size = TransmitterTests.Settings.TxmTesterMenuWidth; 
            ChangeTheme();
        }
        /// <summary>
        /// Closes form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WSD9FormTxmTester_FormClosed(object sender, FormClosedEventArgs e) {
            // Mirrors Load: the position and menu width go back into Settings and are then
            // persisted, so the next session reopens with the same layout.
            TransmitterTests.Settings.SaveWindowPosition(this);
            TransmitterTests.Settings.TxmTesterMenuWidth = sizerTxmTester.Grid.Columns[0].Size;
            global::GalvoRo.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Creates tests Pages and items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WSD9FormTxmTester_Shown(object sender, EventArgs e) {
            // The menu must exist before StartFirstTestPoint, which reads the first link of the
            // first page, and the qualification label is computed last so it counts the tests the
            // menu was built from.
            CreateMenu();
            StartFirstTestPoint();
            ShowOverallQualification();
        }
        /// <summary>
        /// Checks if the data was saved before exiting 
        /// and prompt to the user for that
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WSD9FormTxmTester_FormClosing(object sender, FormClosingEventArgs e) {
            // AbortManager returns false when it just aborted a running test; the close is refused
            // so the user can close again once the abort has taken effect.
            if (!AbortManager()) {
                e.Cancel = true;
                SolsaVio.HtmlMessageBox mb = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string fileName = GetText(HKeyformTitleNoFile);
                mb.Show(this,GetText(HKeymsgCanNotCloseNow), fileName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return;
            }

            // First make a backup if equipments equations has changed
            if (BackupManager(true) != WSD9BackupDialog.BackupDialogEnum.DoNothing) {
                e.Cancel = true;
                return;
            }
            
            // If there is changes, ask the user
            if (TransmitterTests.Changed) {
                // SaveAs returns true only when the file was really written, so the form closes at
                // once in that case.
                if (SaveAs()) {
                    e.Cancel = false;
                }
                else {
                    // Choosing No in SaveAs clears Changed, so the close goes ahead; Cancel, a
                    // cancelled save dialog or a failed save leaves Changed true and keeps the
                    // form open.
                    e.Cancel = TransmitterTests.Changed;
                }
            }
            else {
                e.Cancel = false;
            }
        }
        /// <summary>
        /// Set localized text strings for the WSD9Form
        /// </summary>
        private void SetLanguage() {
            // The title is built first; it may consume an untitled number when no file name is set
            // yet.
            GetFormTitle();

            butNewProject.ToolTipText = GetText(HKeybutNewProjectTTip);
            butOpenProject.ToolTipText = GetText(HKeybutOpenProjectTTip);
            butSaveProject.ToolTipText = GetText(HKeybutSaveProjectTTip);
            butSaveProjectAs.ToolTipText = GetText(HKeybutSaveProjectAsTTip);
            butExportToExcel.ToolTipText = GetText(HKeybutExportToExcelTTip); 
            butAutoTest.ToolTipText = GetText(HKeybutAutoTestTTip);
            butAbortAutoTest.ToolTipText = GetText(HKeybutAbortAutoTestTTip);
        }

        /// <summary>
        /// Changes Form's text properties
        /// </summary>
        /// <returns>The new title form</returns>
        public string GetFormTitle() {
            string fileName = string.Empty;
            // With no file name, a numbered untitled name is generated and stored in FullFileName,
            // so the FileName read below is never empty after this point.
            if (string.IsNullOrEmpty(TransmitterTests.FileName)) {
                GetUntitledFileName();
            }

            fileName = Path.GetFileName(TransmitterTests.FileName);
            Text = string.Format(GetText(HKeyFormTitle), fileName);
            return Text;
        }
        /// <summary>
        /// Check the number of used untitled files and generates a new test name
        /// </summary>
        private string GetUntitledFileName() {
            // The counter is raised before use and never reset here, so each call hands out a new
            // number: with a localized prefix "Untitled" and a count going from 1 to 2 the name
            // becomes "Untitled2.tstx", the D format adding no zero padding.
            TransmitterTests.UntitledCount++;
            string fileName = string.Format("{0}{1:D}.{2}", GetText(HKeytxtUntitledTests), 
                                TransmitterTests.UntitledCount, defTxmTestsFileExtension);
            // The untitled file goes into the last test folder. SaveProject
            // only relocates names that have no folder at all.
            TransmitterTests.FullFileName = Path.Combine(TransmitterTests.Settings.AppFolderTxmTester, fileName);
            return TransmitterTests.FileName;
        }
        /// <summary>
        /// Gets text strings in the current locale (language)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetText(string key) {
            // Every form string is looked up under the form's own section, while GetTextApp below
            // reads the shared Application section, which holds the message box button names.
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }
        /// <summary>
        /// Gets text strings in the current locale (language) for section
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetTextApp(string key) {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }
        /// <summary>
        /// Changes form visual style based on the selected theme
        /// set the current culture to the selected UI culture
        /// and get the actual description according to the new culture
        /// </summary>
        private void ChangeTheme() {
            TransmitterTests.Settings.SetWindowTheme(this);
            // Only the formatting culture of the UI thread is changed; localized strings come from
            // the Localizer, so SetLanguage runs after this to refresh the texts.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }
        /// <summary>
        /// Creates menu according to the tests structure
        /// </summary>
        public int CreateMenu() {
            // The returned count adds pages and links together: the sequence Group, Test, Test,
            // Group, TestSetup yields 2 pages plus 3 links, so 5.
            int count = 0;
            // Clearing first lets the menu be rebuilt after New and Open without leaving pages
            // from the previous session.
            MenuBar.Pages.Clear();
            C1.Win.C1Command.C1TopicPage page = null;

            // Order matters: each Test or TestSetup is attached to the most recent TestGroup page,
            // and any test that comes before the first group is skipped and not counted.
            foreach (IWSD9TransmitterTest test in TransmitterTests) {
                switch (test.TestType) {
                    case TestTypeEnum.TestGroup: // Test Group
                        page = new C1.Win.C1Command.C1TopicPage(test.TestName, test.TestToolTip, test.TestImageIndex);
                        page.Tag = test;
                        page.ImageList = imgListTestIcons;
                        MenuBar.Pages.Add(page);
                        count++;
                        break;
                    case TestTypeEnum.Test:         // Test
                    case TestTypeEnum.TestSetup:    // Test Setup
                        if (page != null) {
                            if (string.IsNullOrWhiteSpace(test.DisplayName)) {
                                // A test with no display name inherits its group's page title.
                                test.DisplayName = page.Text;
                            }
                            // The qualification enum value is used directly as an index into
                            // imgListTestIcons, which holds four images; any value outside 0..3
                            // falls back to image 0.
                            int qualificationImage = (Int32)test.Qualification;
                            if ((qualificationImage < 0)
                                || (qualificationImage > (imgListTestIcons.Images.Count - 1))) {
                                qualificationImage = 0;
                            }
                            C1.Win.C1Command.C1TopicLink link = 
                                    new C1.Win.C1Command.C1TopicLink(test.TestName, test.TestToolTip, qualificationImage, test);
                            page.Links.Add(link);
                            link = null;
                            count++;
                        }
                        break;
                    case TestTypeEnum.Unknown:
                        break;
                }
            }
            return count;
        }
        /// <summary>
        /// Starts actions to be executed as soon the test point is created
        /// After created starts the test execution
        /// </summary>
        /// <param name="test"></param>
        public void StartTestPoint(IWSD9TransmitterTest test) {
            UserControl testControl = null;
            switch (test.TestType) {
                // A group has no control of its own, so only focus moves and the panel keeps
                // showing the previous test.
                case TestTypeEnum.TestGroup:    // Test Groups
                    panTest.Focus();
                    break;
                case TestTypeEnum.Test:         // Test
                case TestTypeEnum.TestSetup:    // Test Setup
                    // Children are removed one at a time from index 0 until the panel is empty, so
                    // only one test control is shown at a time; Remove detaches a control without
                    // disposing it, which lets the same test instance be shown again later.
                    while (panTest.Controls.Count > 0) {
                        Control ctlX = panTest.Controls[0];
                        panTest.Controls.Remove(ctlX);
                    }
                    // The test object is itself the control that gets shown, so every Test or
                    // TestSetup type must derive from UserControl or this cast throws.
                    testControl = (UserControl) test;
                    testControl.Visible = true;
                    testControl.Dock = DockStyle.Fill;
                    panTest.Controls.Add(testControl);
                    panTest.Focus();
                    // Start runs only after the control is docked into the panel, and ShowTestData
                    // fills it in afterwards.
                    test.Start();
                    test.ShowTestData();
                    break;
                case TestTypeEnum.Unknown:
                    break;
            }
        }
        /// <summary>
        /// Starts actions to be executed as soon the first test point is created
        /// </summary>
        public void StartFirstTestPoint() {
            try {
                // Throws when the menu has no pages or the first page has no links; the catch then
                // blanks the title and empties the panel, and it also catches any exception thrown
                // from the test's Start.
                C1.Win.C1Command.C1TopicLink link = MenuBar.Pages[0].Links[0];
                IWSD9TransmitterTest test = link.Tag as IWSD9TransmitterTest;
                // The header shows the group title and the test title, for example "Inputs -
                // Current input".
                lblTestTitle.Text = string.Format("{0} - {1}", link.TopicPage.Text, link.Text);
                StartTestPoint(test);
            }
            catch {
                lblTestTitle.Text = string.Empty;
                panTest.Controls.Clear();
            }
        }
        /// <summary>
        /// Checks if the current data was saved before performing
        /// Open, Exit or New and prompt to the user for that
        /// </summary>
        /// <returns>true if the data was saved, false otherwise</returns>
        public bool SaveAs() {
            bool done = false;
            SolsaVio.HtmlMessageBox mb = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            // The message names only the file, not its folder, because FileName is formatted in
            // rather than FullFileName.
            string msg = string.Format(GetText(HKeydlgCalibrationChangedSave), TransmitterTests.FileName);
            string fileName = GetText(HKeyformTitleNoFile);
            DialogResult result = mb.Show(this, msg, fileName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
            switch (result) {
                case DialogResult.Yes:
                    // Yes always goes through the save dialog, even when the tests already have a
                    // file name.
                    string fullFileName = ShowSaveDialog();
                    if (!string.IsNullOrEmpty(fullFileName)) {
                        TransmitterTests.FullFileName = fullFileName;
                        done = SaveProject();
                    }
                    break;
                case DialogResult.No:
                    // No discards the edits by clearing Changed yet still returns false; callers
                    // tell No apart from Cancel by reading Changed afterwards.
                    TransmitterTests.Changed = false;
                    done = false;
                    break;
                case DialogResult.Cancel:
                default:
                    done = false;
                    break;
            }
            return done;
        }
        /// <summary>
        /// Shows the Save As dialog
        /// </summary>
        /// <returns></returns>
        public string ShowSaveDialog() {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            string fullFileName = string.Empty;

            saveFileDialog.Filter = GetText(HKeyfilterTxmTesterFiles);
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = false;
            saveFileDialog.Title = GetText(HKeysaveTxmTesterTitle);
            // The suggested name is only the file part; the folder is chosen separately below.
            saveFileDialog.FileName = Path.GetFileName(TransmitterTests.FullFileName);
            // The current file's folder is used only when that file exists on disk, so an untitled
            // session starts in the remembered test folder.
            if (File.Exists(TransmitterTests.FullFileName)) {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(TransmitterTests.FullFileName);
            }
            else {
                saveFileDialog.InitialDirectory = TransmitterTests.Settings.AppFolderTxmTester;
            }
            if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                fullFileName = saveFileDialog.FileName;
            }
            else {
                // Cancelling returns an empty string, which every caller treats as "do nothing".
                fullFileName = string.Empty;
            }
            return fullFileName;
        }
        /// <summary>
        /// Shows the Open Dialog
        /// </summary>
        /// <returns></returns>
        public string ShowOpenDialog() {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            string fullFileName = string.Empty;

            openFileDialog.Filter = GetText(HKeyfilterTxmTesterFiles);
            openFileDialog.FilterIndex = 0;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = false;
            openFileDialog.Title = GetText(HKeyopenTxmTesterTitle);
            // Uses the same folder rule as ShowSaveDialog, so Open and Save start in the same
            // place.
            if (File.Exists(TransmitterTests.FullFileName)) {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(TransmitterTests.FullFileName);
            }
            else {
                openFileDialog.InitialDirectory = TransmitterTests.Settings.AppFolderTxmTester;
            }
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                fullFileName = openFileDialog.FileName;
            }
            else {
                fullFileName = string.Empty;
            }
            return fullFileName;
        }
        /// <summary>
        /// Opens a new test
        /// </summary>
        /// <returns></returns>
        public bool OpenProject() {
            bool loaded = false;
            bool continueLoad = false;
            if (TransmitterTests.Changed) {
                // Proceeds when the save succeeded or when the user chose No (Changed now false);
                // Cancel or a failed save stops the open.
                if (SaveAs())
                    continueLoad = true;
                else if (!TransmitterTests.Changed)
                    continueLoad = true;
            }
            else
                continueLoad = true;
            if (continueLoad) {
                string fullFileName = ShowOpenDialog();
                if (!string.IsNullOrEmpty(fullFileName)) {
                    // The mode is switched to ViewTest before loading, so the loaded tests are
                    // marked as viewed results rather than a new run.
                    TransmitterTests.TestMode = TestModeEnum.ViewTest;
                    TransmitterTests.FullFileName = fullFileName;
                    if (TransmitterTests.Load(TransmitterTests.FullFileName)) {
                        // A successful load remembers the folder, so the next dialog, untitled
                        // name and save all default to it.
                        TransmitterTests.Settings.AppFolderTxmTester =
                                    Path.GetDirectoryName(TransmitterTests.FullFileName);
                        // The loaded file matches its data, so Changed is cleared before the
                        // title, menu and first test are rebuilt from the new tests.
                        TransmitterTests.Changed = false;
                        GetFormTitle();
                        CreateMenu();
                        StartFirstTestPoint();
                        loaded = true;
                    }
                }
            }
            return loaded;
        }

        /// <summary>
        /// Create a new Project
        /// </summary>
        /// <returns></returns>
        public bool CreateNewProject() {
            bool clean = false;
            bool created = false;
            if (TransmitterTests.Changed) {
                // Same decision as OpenProject: continue after a save or a No, stop on Cancel or a
                // failed save.
                if (SaveAs())
                    clean = true;
                else if (!TransmitterTests.Changed)
                    clean = true;
            }
            else
                clean = true;
            if (clean) {
                TransmitterTests.TestMode = TestModeEnum.NewTest;
                TransmitterTests.CreateTests();
                // A fresh session is marked as changed at once, so closing or opening before any
                // save still asks to save it.
                TransmitterTests.Changed = true;
                GetFormTitle();
                CreateMenu();
                StartFirstTestPoint();
                created = true;
            }
            return created;
        }

        /// <summary>
        /// Prints the report
        /// </summary>
        private void PrintReport() {
            MessageBox.Show("Print Report!");
        }

        /// <summary>
        /// Saves the current Project to file, in a different file name
        /// </summary>
        /// <returns></returns>
        private bool SaveProjectAs() {
            bool saved = false;
            string fullFileName = ShowSaveDialog();
            if (!string.IsNullOrEmpty(fullFileName)) {
                TransmitterTests.FullFileName = fullFileName;
                saved = SaveProject();
            }
            return saved;
        }

        /// <summary>
        /// Saves the current Project to file, in the same file name
        /// </summary>
        /// <returns></returns>
        public bool SaveProject() {
            bool saved = false;

            // A bare file name with no folder is placed in the remembered test folder:
            // "Untitled1.tstx" becomes that folder combined with "Untitled1.tstx".
            if (string.IsNullOrEmpty(Path.GetDirectoryName(TransmitterTests.FullFileName))) {
                TransmitterTests.FullFileName = Path.Combine(TransmitterTests.Settings.AppFolderTxmTester, TransmitterTests.FileName);
            }
            // An empty full name falls back to the interactive SaveAs prompt instead of writing.
            if (string.IsNullOrEmpty(TransmitterTests.FullFileName)) {
                saved = SaveAs();
            }
            else {
                // Changed is cleared and the folder remembered only when Save reports success, so
                // a failed write keeps the unsaved state and later prompts.
                if (TransmitterTests.Save(TransmitterTests.FullFileName)) {
                    TransmitterTests.Settings.AppFolderTxmTester = 
                            Path.GetDirectoryName(TransmitterTests.FullFileName);
                    TransmitterTests.Changed = false;
                    saved = true;
                }
            }
            return saved;
        }

        /// <summary>
        /// Remotely calls a specific test showing menu selection
        /// </summary>
        /// <param name="test"></param>
        /// <returns></returns>
        public bool RemoteShowTest(IWSD9TransmitterTest test) {
            bool found = false;
            // Error is reset on every call, so it only ever describes the failure of the latest
            // call.
            Error = null;
            if (test == null) {
                return found;
            }
            try {
                foreach (C1.Win.C1Command.C1TopicPage page in MenuBar.Pages) {
                    foreach (C1.Win.C1Command.C1TopicLink link in page.Links) {
                        if (link.Tag != null) {
                            IWSD9TransmitterTest thisTest = link.Tag as IWSD9TransmitterTest;
                            if (thisTest != null) {
                                // Matching is by runtime type, not by reference, and the test
                                // passed in is started, not the instance held by the link.
                                if (thisTest.GetType() == test.GetType()) {
                                    lblTestTitle.Text = string.Format("{0} - {1}", link.TopicPage.Text, link.Text);
                                    // Passing the page index expands only the matching page and
                                    // repaints icons without touching the enabled state here.
                                    HandleMenu(page.Index, false, false);
                                    StartTestPoint(test);
                                    // The menu is then disabled so the user cannot switch tests
                                    // while the remote caller drives this one.
                                    MenuBar.Enabled = false;
                                    MenuBar.Refresh();
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc) {
                Error = exc;
                found = false;
            }
            return found;
        }
        /// <summary>
        /// Expand or collapse the menu but the specific skipTaskID task
        /// </summary>
        /// <param name="skipTaskID"></param>
        /// <param name="expand">true to expand the menu and false to collapse the menu</param>
        /// <param name="disableMenu">
        /// true to disable the entire menu when collapsed and enable when expanded, false otherwise
        /// </param>
        /// <returns></returns>
        public bool HandleMenu(int skipTaskID, bool expand, bool disableMenu = true) {
            bool handled = false;
            Error = null;
            try {
                foreach (C1.Win.C1Command.C1TopicPage page in MenuBar.Pages) {
                    // The page whose index equals skipTaskID always stays expanded; every other
                    // page follows the expand argument.
                    if (page.Index == skipTaskID) {
                        page.Expand();
                    }
                    else if (expand) {
                        page.Expand();
                    }
                    else {
                        page.Collapse();
                    }
                    // Update the test status
                    foreach (C1.Win.C1Command.C1TopicLink link in page.Links) {
                        if (link.Tag != null) {
                            IWSD9TransmitterTest test = link.Tag as IWSD9TransmitterTest;
                            if (test != null) {
                                Int32 imageIndex = (Int32)test.Qualification;
                                if ((imageIndex < 0) || (imageIndex > (imgListTestIcons.Images.Count - 1))) {
                                    imageIndex = 0;
                                }
                                link.ImageIndex = imageIndex;
                            }
                        }
                    }
                }
                MenuBar.Refresh();
                // With disableMenu set, collapsing also disables the menu and expanding enables it
                // again; callers that pass false keep the current enabled state.
                if (disableMenu)
                    MenuBar.Enabled = expand;
                MenuBar.Refresh();
                // The summary label is recomputed after icons change so both show the same
                // results.
                ShowOverallQualification();
                handled = true;
            }
            catch (Exception exc) {
                Error = exc;
                handled = false;
            }
            return handled;
        }
        /// <summary>
        /// Enables or disables ToodBar
        /// </summary>
        /// <param name="enable"></param>
        public void HandleToolBar(bool enable) {
            butNewProject.Enabled = enable;
            butOpenProject.Enabled = enable;
            butSaveProject.Enabled = enable;
            butSaveProjectAs.Enabled = enable;
            butExportToExcel.Enabled = enable;
            butAutoTest.Enabled = enable;
            // The abort button ignores enable and follows the automatic test: it is enabled only
            // while that test is Executing or Suspended, even when the rest of the toolbar is
            // disabled.
            switch (TransmitterTests.AutoTest.State) {
                case TestStateEnum.Executing:
                case TestStateEnum.Suspended:
                    butAbortAutoTest.Enabled = true;
                    break;
                case TestStateEnum.Idle:
                case TestStateEnum.AbortedByUser:
                default:
                    butAbortAutoTest.Enabled = false;
                    break;
            }
            
        }
        /// <summary>
        /// Shows overall transmitter qualification based on test done
        /// </summary>
        /// <returns></returns>
        public TestQualifyingEnum ShowOverallQualification() {
            TestQualifyingEnum overallQualification = TestQualifyingEnum.DoNotQualify;
            // Counts cover every test returned by GetAllTests, not just the ones shown in the
            // menu.
            List<IWSD9TransmitterTest> allTests = TransmitterTests.GetAllTests();
            int ct_passed = 0;
            int ct_failed = 0;
            int ct_notTested = 0;
            foreach (IWSD9TransmitterTest test in allTests) {
                switch(test.Qualification) {
                    // NotQualified, DoNotQualify and any other value are all counted as not tested
                    // yet.
                    case TestQualifyingEnum.NotQualified:
                        ct_notTested ++;
                        break;
                    case TestQualifyingEnum.Passed:
                        ct_passed++;
                        break;
                    case TestQualifyingEnum.Failed:
                        ct_failed++;
                        break;
                    case TestQualifyingEnum.DoNotQualify:
                    default:
                        ct_notTested++;
                        break;
                }
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(GetText(HKeyPassedTestCount), ct_passed);
            sb.AppendFormat(GetText(HKeyFailedTestCount), ct_failed);
            sb.AppendFormat(GetText(HKeyNotTestedYetCount), ct_notTested);
            // Icon priority: any failure shows the error icon, otherwise any untested test shows
            // the info icon, otherwise ok; 5 passed, 0 failed and 2 not tested gives the info
            // icon, and an empty list gives ok.
            if (ct_failed > 0) {
                lblQualification.Image = Properties.Resources.error;
            }
            else if (ct_notTested > 0) {
                lblQualification.Image = Properties.Resources.info;
            }
            else {
                lblQualification.Image = Properties.Resources.ok;
            }
            // The label joins the three localized count formats in order: passed, failed, not
            // tested.
            lblQualification.Text = sb.ToString();
            // The builder is reused for the tooltip, which shows the total number of tests.
            sb.Length = 0;
            sb.AppendFormat(GetText(HKeyOveralQualificationTTip), allTests.Count);
            ttipGeneral.SetToolTip(lblQualification, sb.ToString());
            return overallQualification;
        }
        /// <summary>
        /// Show a Backup Manager dialog if the transmitter constants had changed during the tests execution.
        /// </summary>
        /// <param name="silent">if true makes the backup in a silent mode</param>
        private WSD9BackupDialog.BackupDialogEnum BackupManager(bool silent = false) {
            WSD9BackupDialog.BackupDialogEnum backupResult = WSD9BackupDialog.BackupDialogEnum.DoNothing;
            bool makeTransmitterBackup = false;
            // Flags are collected from every Test and TestSetup and cleared at once, so each
            // change is offered for backup only once, even if the dialog is declined or disabled.
            foreach (IWSD9TransmitterTest test in TransmitterTests) {
                if (test.TestType == TestTypeEnum.Test || test.TestType == TestTypeEnum.TestSetup) {
                    makeTransmitterBackup |= test.TxmConstantsChanged;
                    test.TxmConstantsChanged = false;
                }
            }

            // If the backup operation is disabled 
            if (TransmitterTests.Settings.TxmTesterDialogTimeout == 0) {
                makeTransmitterBackup = false;
            }
            if (makeTransmitterBackup) {
                WSD9BackupDialog backupManager = new WSD9BackupDialog(TransmitterTests.Localizer);
                // Closing the dialog without OK leaves the result at DoNothing, so the form is
                // free to close.
                if (backupManager.ShowDialog(this) == DialogResult.OK) {
                    backupResult = backupManager.BackupResult;
                    switch (backupResult) {
                        case WSD9BackupDialog.BackupDialogEnum.DoNothing:
                            break;
                        case WSD9BackupDialog.BackupDialogEnum.Backup:
                            TransmitterTests.MakeTransmitterBackup(silent);
                            // The form closes itself only after the backup finishes; returning
                            // Backup meanwhile makes FormClosing cancel the current close.
                            TransmitterTests.OnBackupComplete += (sender, e) => {
                                Close();
                            };
                            break;
                        case WSD9BackupDialog.BackupDialogEnum.Restore:
                            TransmitterTests.MakeTransmitterRestore(silent);
                            // Same pattern for a restore: the close is deferred until the restore
                            // completes.
                            TransmitterTests.OnRestoreComplete += (sender, e) => {
                                Close();
                            };
                            break;
                        default:
                            break;
                    }
                }
            }
            return backupResult;
        }
        /// <summary>
        /// Aborts all ongoing test operations
        /// </summary>
        /// <returns>false if was some ongoing operation to be aborted</returns>
        private bool AbortManager() {
            bool inactive = true;
            foreach (IWSD9TransmitterTest test in TransmitterTests) {
                switch (test.TestType) {
                    case TestTypeEnum.Test:
                    case TestTypeEnum.TestSetup:
                        // Only tests that are Executing are aborted; Suspended or Idle tests do
                        // not block closing.
                        if (test.TestState == TestStateEnum.Executing) {
                            test.Abort();
                            inactive = false;
                        }
                        break;
                    case TestTypeEnum.TestGroup:
                    case TestTypeEnum.Unknown:
                        break;
                }
            }
            return inactive;
        }
       
        /// <summary>
        /// Creates and deploy Excel spreadsheet with transmitter test report
        /// </summary>
        /// <param name="showExcelFile">If true shows the Excel file after export operation, if false doesn't show.</param>
        /// <returns></returns>
        public bool ExportToExcel(bool showExcelFile = true) {
            bool done = false;

            // Creates the actual exportation settings file name
            string suggestedFileName = string.Empty;
            // With no earlier export name, the suggestion uses the tests file's folder (or the
            // remembered folder when it has none) and its base name with xls: "C:\T\Unit5.tstx"
            // gives "C:\T\Unit5.xls".
            if (string.IsNullOrEmpty(TransmitterTests.ExportFileName)) {
                string defaultPath = Path.GetDirectoryName(TransmitterTests.FullFileName);
                if (string.IsNullOrEmpty(defaultPath)) {
                    defaultPath = TransmitterTests.Settings.AppFolderTxmTester;
                }
                suggestedFileName = Path.Combine(defaultPath,string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(TransmitterTests.FullFileName), "xls"));
            }
            else {
                // A previous export name is reused, so repeated exports suggest the same file.
                suggestedFileName = TransmitterTests.ExportFileName;
            }
            // showExcelFile also decides whether the user is asked: when false the report is
            // written straight to the suggested path with no dialog and not opened.
            if (showExcelFile) {
                TransmitterTests.ExportFileName = ShowExportDialog(suggestedFileName);
            }
            else {
                TransmitterTests.ExportFileName = suggestedFileName;
            }
            // A cancelled dialog sets ExportFileName to an empty string, so nothing is written and
            // the next export builds a fresh suggestion.
            if (TransmitterTests.ExportFileName != string.Empty) {
                try {
                    // A new book is built for every export, and the report styles below are
                    // recreated against it each time.
                    ExcelBook = new C1.C1Excel.C1XLBook();
                    CreateExcelReport(ExcelBook);
                    ExcelBook.Save(TransmitterTests.ExportFileName);
                    ExcelBook = null;
                    done = true;
                }
                catch (Exception exc) {
                    SolsaVio.HtmlMessageBox mb = new HtmlMessageBox();
                    mb.VisualStyle = VisualStyle;
                    // The message carries the exception text and the target file name.
                    string msg = string.Format(GetText(HKeyerrCouldNotExportHistory), exc.Message, Path.GetFileName(TransmitterTests.ExportFileName));
                    mb.Show(this, msg, GetText(HKeyformTitleNoFile), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    done = false;
                }
                if (showExcelFile) {
                    if (done) {
                        try {
                            // The saved file is opened with the program the system associates with
                            // it; if that fails the user is told Excel could not be found, but
                            // done stays true because the file was written.
                            System.Diagnostics.Process.Start(TransmitterTests.ExportFileName);
                        }
                        catch {
                            SolsaVio.HtmlMessageBox mb = new HtmlMessageBox();
                            mb.VisualStyle = VisualStyle;
                            string msg = string.Format(GetText(HKeyerrCouldNotFindExcel));
                            mb.Show(this, msg, GetText(HKeyformTitleNoFile), MessageBoxButtons.OK, MessageBoxIcon.Error); 
                        }
                    }
                }
            }
            return done;
        }
        /// <summary>
        /// Create the report on the Excel worksheet for each point and other information
        /// </summary>
        /// <param name="excelBook"></param>
        /// <returns></returns>
        private bool CreateExcelReport(C1.C1Excel.C1XLBook excelBook) {
            bool done = true;
            // Only the first sheet of the new book is used and renamed with the localized sheet
            // name.
            C1.C1Excel.XLSheet doc = excelBook.Sheets[0];
            doc.Name = GetText(HKeyexportReportSheetName);

            StyleReportTitle = new C1.C1Excel.XLStyle(excelBook);
            StyleReportTitle.BackColor = Color.SteelBlue;
            StyleReportTitle.ForeColor = Color.White;
            StyleReportTitle.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleReportTitle.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleLabelRight = new C1.C1Excel.XLStyle(excelBook);
            StyleLabelRight.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Right;

            StyleDateTime = new C1.C1Excel.XLStyle(ExcelBook);
            CultureInfo ci = new CultureInfo(TransmitterTests.Settings.UICultureName);
            // The date style uses the UI culture's short date pattern plus the time, so for en-US
            // the format is "M/d/yyyy h:mm".
            StyleDateTime.Format = string.Format("{0} h:mm", ci.DateTimeFormat.ShortDatePattern);

            StyleTestNameTitle = new C1.C1Excel.XLStyle(excelBook);
            StyleTestNameTitle.BackColor = Color.SteelBlue;
            StyleTestNameTitle.ForeColor = Color.White;
            StyleTestNameTitle.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Left;
            StyleTestNameTitle.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleSubTestTitle = new C1.C1Excel.XLStyle(excelBook);
            StyleSubTestTitle.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Left;
            StyleSubTestTitle.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;
            StyleSubTestTitle.Font = new Font(excelBook.DefaultFont, FontStyle.Bold);

            StyleTestColumnTitle = new C1.C1Excel.XLStyle(excelBook);
            StyleTestColumnTitle.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleTestColumnTitle.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleTestColumnTitleWrap = new C1.C1Excel.XLStyle(excelBook);
            StyleTestColumnTitleWrap.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleTestColumnTitleWrap.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;
            StyleTestColumnTitleWrap.WordWrap = true;

            StylePassed = new C1.C1Excel.XLStyle(excelBook);
            StylePassed.BackColor = Color.DarkGreen;
            StylePassed.ForeColor = Color.White;
            StylePassed.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StylePassed.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleFailed = new C1.C1Excel.XLStyle(excelBook);
            StyleFailed.BackColor = Color.Red;
            StyleFailed.ForeColor = Color.White;
            StyleFailed.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleFailed.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleNotQualified = new C1.C1Excel.XLStyle(excelBook);
            StyleNotQualified.BackColor = Color.DarkGray;
            StyleNotQualified.ForeColor = Color.White;
            StyleNotQualified.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleNotQualified.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleDoNotQualify = new C1.C1Excel.XLStyle(excelBook);
            StyleDoNotQualify.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleDoNotQualify.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            StyleDigitalIOTestCell = new C1.C1Excel.XLStyle(excelBook);
            StyleDigitalIOTestCell.AlignHorz = C1.C1Excel.XLAlignHorzEnum.Center;
            StyleDigitalIOTestCell.AlignVert = C1.C1Excel.XLAlignVertEnum.Center;

            // The shared row counter is reset before the tests write their sections and raised
            // once after each test's report.
            ExcelRowIndex = 0;
            foreach (IWSD9TransmitterTest test in TransmitterTests) {
                switch (test.TestType) {
                    case TestTypeEnum.Test:
                        // done is combined with AND, so one failing test makes the whole export
                        // report false while the other tests still write their parts.
                        done &= test.CreateExelReport(doc);
                        ExcelRowIndex++;
                        break;
                    case TestTypeEnum.TestSetup:
                        // Of the setup items, only the general settings page appears in the
                        // report; groups and other setup pages are skipped.
                        if (test.GetType() == typeof(global::GalvoRo.SpecialFunctions.TxmTester.GeneralSettings.WSD9TestGeneralSettings)) {
                            done &= test.CreateExelReport(doc);
                            ExcelRowIndex++;
                        }
                        break;
                }
            }
            return done;
        }
        /// <summary>
        /// Shows the Export Dialog
        /// </summary>
        /// <param name="defaultFileName"></param>
        /// <returns></returns>
        public string ShowExportDialog(string defaultFileName) {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            string fullFileName = string.Empty;

            saveFileDialog.Filter = GetText(HKeyfilterTestExportFiles);
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = false;
            saveFileDialog.Title = GetText(HKeyexportTestTitle);
            // Without a suggestion the dialog opens in the export folder; otherwise it is split
            // into the proposed name and its folder.
            if (string.IsNullOrEmpty(defaultFileName)) {
                saveFileDialog.InitialDirectory = TransmitterTests.Settings.AppFolderExport;
            }
            else {
                saveFileDialog.FileName = Path.GetFileName(defaultFileName);
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(defaultFileName);
            }
            // The user must confirm before an existing report file is replaced.
            saveFileDialog.OverwritePrompt = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                fullFileName = saveFileDialog.FileName;
            }
            saveFileDialog = null;
            return fullFileName;
        }
        /// <summary>
        /// Start automatic test execution
        /// </summary>
        /// <returns></returns>
        private bool StartAutomaticTest() {
            // Previous results are cleared and the summary refreshed before starting, so the label
            // does not show the last run's outcome.
            TransmitterTests.ClearQualification();
            ShowOverallQualification();
            bool started = TransmitterTests.AutoTest.Start();
            return started;
        }
        /// <summary>
        /// Aborts the automatic test execution
        /// </summary>
        /// <returns></returns>
        private bool AbortAutomaticTest() {
            return TransmitterTests.AutoTest.Abort();
        }
        #region Event handlers

        /// <summary>
        /// Opens the new test point menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbarMenu_LinkClick(object sender, C1.Win.C1Command.C1TopicBarClickEventArgs e) {
            if (e.Link.Tag != null) {
                IWSD9TransmitterTest test = e.Link.Tag as IWSD9TransmitterTest;
                if (test != null) {
                    // The header is set before the test starts, then HandleMenu collapses the
                    // other pages and repaints the icons while keeping the menu enabled.
                    lblTestTitle.Text = string.Format("{0} - {1}", e.Link.TopicPage.Text, e.Link.Text);
                    StartTestPoint(test);
                    HandleMenu(e.Page.Index, false, false);
                }
            }
        }
        /// <summary>
        /// Creates a new test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butNewProject_Click(object sender, EventArgs e) {
            CreateNewProject();
            // Each toolbar handler puts focus back on the test panel after its action.
            panTest.Focus();
        }
        /// <summary>
        /// Opens a test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butOpenProject_Click(object sender, EventArgs e) {
            OpenProject();
            panTest.Focus();
        }
        /// <summary>
        /// Saves the test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butSaveProject_Click(object sender, EventArgs e) {
            SaveProject();
            panTest.Focus();
        }
        /// <summary>
        /// Saves the test in another file name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butSaveProjectAs_Click(object sender, EventArgs e) {
            SaveProjectAs();
            panTest.Focus();
        }
        /// <summary>
        /// Print the report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butPrintReport_Click(object sender, EventArgs e) {
            PrintReport();
            panTest.Focus();
        }
        /// <summary>
        /// Exports the test report to Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butExportToExcel_Click(object sender, EventArgs e) {
            ExportToExcel();
            panTest.Focus();
        }
        /// <summary>
        /// Start automatic test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butAutoTest_Click(object sender, EventArgs e) {
            StartAutomaticTest();
        }
        /// <summary>
        /// Ends the automatic test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butAbortAutoTest_Click(object sender, EventArgs e) {
            AbortAutomaticTest();
        }
        #endregion
    }
}
