/*
 * Holds the ordered rows of a transmitter audit (group headers, setup steps and tests) as a list,
 * and builds, saves and reloads that list. CreateTests fills it with a fixed, localized sequence
 * of rows, while Load rebuilds it from an XML file: each row's class is created from its stored
 * type name and then reads its own node, and Save writes the same layout back. The instance also
 * holds state the rows share: the tester form, the localizer, the transmitter found in the
 * simulator's parent collection, the current test used by GetFirstTest and GetNextTest, and the
 * last caught exception in Error. Helper methods move values between transmitter items,
 * WSD9FPValue quantities and numeric input boxes. Backup and restore requests are written to the
 * transmitter asynchronously, and their completion handlers show a message and raise an event.
 */
using TelsaVan;

using C1.Win.C1InputPanel;

using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml;
using System.Windows.Forms;
using System.Linq;
using System.Reflection;

using GalvoRo.SpecialFunctions.TxmTester.Controls;
using GalvoRo.SpecialFunctions.TxmTester.GeneralSettings;
using GalvoRo.SpecialFunctions.TxmTester.TestPhaseResponse;
using GalvoRo.SpecialFunctions.TxmTester.TestRtd;
using GalvoRo.SpecialFunctions.TxmTester.TestDrive;
using GalvoRo.SpecialFunctions.TxmTester.TestCurrent;
using GalvoRo.SpecialFunctions.TxmTester.TestAnaIn;
using GalvoRo.SpecialFunctions.TxmTester.TestFreqOut;
using GalvoRo.SpecialFunctions.TxmTester.TestDigitalIO;
using SolsaVio;

namespace GalvoRo.SpecialFunctions.TxmTester
{
    /// <summary>
    /// Class that controls list of transmitter test for audit.
    /// </summary>
    public class WSD9TransmitterTests : List<IWSD9TransmitterTest>
    {
        #region public delegates
        /// <summary>
        /// Signature for OnBackupComplete subscribers; they receive this collection as sender and
        /// the communication result the backup write finished with.
        /// </summary>
        public delegate void OnBackupCompleteEventHandler(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e);
        /// <summary>
        /// Signature for OnRestoreComplete subscribers, with the same arguments as the backup
        /// handler.
        /// </summary>
        public delegate void OnRestoreCompleteEventHandler(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e);
        #endregion

        #region public events
        /// <summary>
        /// Raised at the end of onWriteTxmBackupComplete for both success and failure, after any
        /// message box, so subscribers must check e.Result themselves.
        /// </summary>
        public event OnBackupCompleteEventHandler OnBackupComplete = null;
        /// <summary>
        /// Raised at the end of onWriteTxmRestoreComplete whatever the result; the restore handler
        /// shows its message box regardless of BackupSilent.
        /// </summary>
        public event OnRestoreCompleteEventHandler OnRestoreComplete = null;
        #endregion

        #region public enums
        /// <summary>
        /// Outcome states for a test log entry, covering a started run, pass, fail, error, user
        /// abort, an unknown state and the two qualification cases.
        /// </summary>
        public enum TestLogStates
        {
            Started,
            FinishedPassed,
            FinishedFailed,
            FinishedError,
            AbortedByUser,
            Unknown,
            NotQualified,
            DoNotQualify
        }
        #endregion
        #region Private const fields

        /// <summary>
        /// Backing field for FullFileName. Its setter also derives FileName from it, so the two
        /// match only when the path is assigned through FullFileName.
        /// </summary>
        private string mFullFileName = string.Empty;

        //~~~~~~~~~~~~~~~~~~ WSD9TransmitterTest.res ~~~~~~~~~~~~~~~~~~
        private const string HSecApplication = "Application";
        /// <summary>
        /// Section and key names passed to the localizer. The Application section supplies the
        /// button captions for every HtmlMessageBox built here, and the tester form section
        /// supplies the error box title and the auto-close text.
        /// </summary>
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecTesterForm = "WSD9FormTxmTester";
        private const string HKeyTesterFormTitle = "formTitleNoFile";

        /// <summary>
        /// Section read by the one-argument GetText. Each key below pairs a row name with a TTip
        /// key for its tool tip, and CreateTests reads them in the order the rows are added.
        /// </summary>
        private const string HSecForm = "WSD9TransmitterTests";
        private const string HKeygroupInitialization = "groupInitialization";
        private const string HKeygroupInitializationTTip = "groupInitializationTTip";

        private const string HKeytestGeneralSettings = "testGeneralSettings";
        private const string HKeytestGeneralSettingsTTip = "testGeneralSettingsTTip";

        private const string HKeygroupPhaseResponse = "groupPhaseResponse";
        private const string HKeygroupPhaseResponseTTip = "groupPhaseResponseTTip";

        private const string HKeytestPhaseResponseSetup = "testPhaseResponseSetup";
        private const string HKeytestPhaseResponseSetupTTip = "testPhaseResponseSetupTTip";

        private const string HKeytestPhaseResponse = "testPhaseResponse";
        private const string HKeytestPhaseResponseTTip = "testPhaseResponseTTip";

        private const string HKeygroupRtdTest = "groupRtdTest";
        private const string HKeygroupRtdTestTTip = "groupRtdTestTTip";

        private const string HKeytestRtdTestSetup = "testRtdTestSetup";
        private const string HKeytestRtdTestSetupTTip = "testRtdTestSetupTTip";

        private const string HKeytestRtdTest = "testRtdTest";
        private const string HKeytestRtdTestTTip = "testRtdTestTTip";


        /// <summary>
        /// Backup message texts: the complete text gets the transmitter title as its first
        /// argument, and the error text also gets the result code as its second.
        /// </summary>
        private const string HKeymsgTitleTxmBackup = "msgTitleTxmBackup";
        private const string HKeymsgTxmBackupComplete = "msgTxmBackupComplete";
        private const string HKeymsgTxmBackupError = "msgTxmBackupError";

        private const string HKeygroupDriveTest = "groupDriveTest";
        private const string HKeygroupDriveTestTTip = "groupDriveTestTTip";

        private const string HKeytestDriveSetup = "testDriveSetup";
        private const string HKeytestDriveSetupTTip = "testDriveSetupTTip";

        private const string HKeytestDrive = "testDrive";
        private const string HKeytestDriveTTip = "testDriveTTip";

        private const string HKeygroupCurrentTest = "groupCurrentTest";
        private const string HKeygroupCurrentTestTTip = "groupCurrentTestTTip";

        private const string HKeytestCurrentSetup = "testCurrentSetup";
        private const string HKeytestCurrentSetupTTip = "testCurrentSetupTTip";

        private const string HKeytestCurrent = "testCurrent";
        private const string HKeytestCurrentTTip = "testCurrentTTip";

        private const string HKeygroupAnaInTest = "groupAnaInTest";
        private const string HKeygroupAnaInTestTTip = "groupAnaInTestTTip";

        private const string HKeytestAnaInSetup = "testAnaInSetup";
        private const string HKeytestAnaInSetupTTip = "testAnaInSetupTTip";

        private const string HKeytestAnaIn = "testAnaIn";
        private const string HKeytestAnaInTTip = "testAnaInTTip";

        private const string HKeygroupFreqOutTest = "groupFreqOutTest";
        private const string HKeygroupFreqOutTestTTip = "groupFreqOutTestTTip";

        private const string HKeytestFreqOutSetup = "testFreqOutSetup";
        private const string HKeytestFreqOutSetupTTip = "testFreqOutSetupTTip";

        private const string HKeytestFreqOut = "testFreqOut";
        private const string HKeytestFreqOutTTip = "testFreqOutTTip";

        private const string HKeygroupDigitalIOTest = "groupDigitalIOTest";
        private const string HKeygroupDigitalIOTestTTip = "groupDigitalIOTestTTip";

        private const string HKeytestDigitalIO = "testDigitalIO";
        private const string HKeytestDigitalIOTTip = "testDigitalIOTTip";

        /// <summary>
        /// Restore message texts, formatted with the same arguments as the backup ones.
        /// </summary>
        private const string HKeymsgTitleTxmRestore = "msgTitleTxmRestore";
        private const string HKeymsgTxmRestoreComplete = "msgTxmRestoreComplete";
        private const string HKeymsgTxmRestoreError = "msgTxmRestoreError";

        /// <summary>
        /// Text shown by ShowInputBoxError beside the auto-start countdown; it is read from the
        /// tester form section, not from this class's section.
        /// </summary>
        private const string HKeymsgAutoCloseErrorBox = "msgAutoCloseErrorBox";

        /// <summary>
        /// Message keys named after the TestLogStates members.
        /// </summary>
        private const string HKeymsgTestStarted = "msgTestStarted";
        private const string HKeymsgTestFinishedPassed = "msgTestFinishedPassed";
        private const string HKeymsgTestFinishedFailed = "msgTestFinishedFailed";
        private const string HKeymsgTestFinishedError = "msgTestFinishedError";
        private const string HKeymsgTestAbortedByUser = "msgTestAbortedByUser";
        private const string HKeymsgTestUnknownState = "msgTestUnknownState";
        private const string HKeymsgTestUnknown = "msgTestUnknown";
        private const string HKeymsgTesNotQualified = "msgTesNotQualified";
        private const string HKeymsgTestDoNotQualify = "msgTestDoNotQualify";

        /// <summary>
        /// Item IDs looked up in the transmitter's item table the first time a backup or restore is
        /// requested; the code then writes a base value of 1 to that item to make the request.
        /// </summary>
        private const int itmIDTxmBackup = 277;
        private const int itmIDTxmRestore = 278;


        //~~~~~~~~~~~~~~~~~~ <WSD9TransmitterTests>.hlp ~~~~~~~~~~~~~~~~~~
        public const string XKEY_TxmTests = "TransmitterTests";
        /// <summary>
        /// XML names used in the saved test file: a TransmitterTests root, one Tests element, and
        /// one Test element per row, whose attributes hold the class name, row type, name, tool tip
        /// and image index. GetTestType and SaveNotes use literal strings that equal XATR_TestType
        /// and XKEY_Note.
        /// </summary>
        private const string XKEY_Tests = "Tests";
        private const string XKEY_Test = "Test";
        private const string XATR_TypeName = "TypeName";
        private const string XATR_TestType = "TestType";
        private const string XATR_TestName = "TestName";
        private const string XATR_TestToolTip = "TestToolTip";
        private const string XATR_TestImageIndex = "TestImageIndex";
        private const string XKEY_Note = "Note";

        /// <summary>
        /// Extension that CreateNewFileName appends to every generated name.
        /// </summary>
        public const string defTesterExtension = "tstx";
        public const string defExcelExtension = "xls";

        /// <summary>
        /// Number of seconds given to the error box's AutoStartTimeOut in ShowInputBoxError.
        /// </summary>
        private const double defAutoCloseErrorBoxTimeOut = 10;

        private const string defTxmTesterLogFileName = @"TxmTesterLog.txt";
        #endregion

        #region Constructors
        /// <summary>
        /// Connects the collection to its form, localizer and settings, and picks the transmitter
        /// to test. simulator must not be null, because its Parent collection is read at once.
        /// Transmitter ends up null when that collection holds no object of the matching type, and
        /// backup, restore, ShowTemperature and FixTemperatureErrorAndLimit all read Transmitter.
        /// The list starts empty; CreateTests or Load fills it.
        /// </summary>
        public WSD9TransmitterTests(WSD9FormTxmTester testerForm, 
                                    C1.Win.C1FlexGrid.C1FlexGrid recentDocsGrid,
                                    IWSD9Transmitter simulator, 
                                    WSD9Localizer localizer, 
                                    WSD9Settings settings, 
                                    string fileName)
        {
            TesterForm = testerForm;
            Simulator = simulator;
            // The tester searches the same collection the simulator belongs to.
            Transmitters = Simulator.Parent;
            // Can be null; see GetSyrinexTransmitter.
            Transmitter = GetSyrinexTransmitter(Transmitters);
            
            

            Localizer = localizer;
            Settings = settings;
            // FileName is set directly here, so FullFileName stays empty until it is assigned, and
            // Save writes nowhere useful before then.
            FileName = fileName;

            // Counter starts at zero for each new collection; nothing else in this class changes
            // it.
            UntitledCount = 0;

            TestMode = TestModeEnum.NewTest;
            AutoTest = new Controls.WSD9AutoTest(this);
            // RecentDocuments wraps the given grid; Load and Save add the file to it and save it
            // only after they succeed.
            RecentDocuments = new WSD9RecentDocuments(recentDocsGrid);

            
        }
        #endregion

        #region Localizer

        /// <summary>
        /// Looks up a key in this class's own section. The overload below takes an explicit
        /// section, and GetTextApp reads the Application section.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }
        #endregion


        #region Test Creation

        /// <summary>
        /// Create all test for the mass meter.
        /// </summary>
        /// <returns>true if no errors occurred.</returns>
        public bool CreateTests()
        {
            // ok is not changed below, so the method returns true unless an exception escapes.
            bool ok = true;
            // Starts a new calibration session: the start stamp is taken now and the end is
            // cleared before any row is built.
            CalibrationStartDate = DateTime.Now;
            CalibrationEndDate = null;

            // Dispose old testers
            Clear();

            // Rows are added in a fixed order, and GetFirstTest and GetNextTest follow that order:
            // for each area a group header, then its setup row, then its test row. The result is
            // 21 rows: 7 groups, 7 setups and 7 tests. The Initialization group holds only the
            // General Settings setup, and Digital I/O has only a test.
            Type testType = null;

            WSD9TestGroup testGroup = null;
            IWSD9TransmitterTest tester = null;
            // ================================   Initialization =============================
            #region General Settings Tests
            testGroup = new WSD9TestGroup();
            // Group rows are headers only: image index -1, no InitializeTest call, and
            // DoNotQualify.
            testGroup.TestName = GetText(HKeygroupInitialization);
            testGroup.TestToolTip = GetText(HKeygroupInitializationTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TestImageIndex = -1;
            testGroup.TesterForm = TesterForm;
            // Changed is set on every new row, so the collection's Changed getter reports the
            // fresh list as unsaved.
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestGeneralSettings);
            // Each row class is created by its full name through its own assembly, so it needs a
            // public parameterless constructor; the instance is then used through the row
            // interface. TesterForm is assigned before InitializeTest, the same order Load uses.
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestGeneralSettings);
            tester.TestToolTip = GetText(HKeytestGeneralSettingsTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            // Setup rows are marked DoNotQualify and test rows start as NotQualified; only test
            // rows feed the collection's Qualification.
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;
            #endregion
            // ================================   Phase Response =============================

            #region Phase Response Tests


            testGroup = new WSD9TestGroup();
            // Phase response area: a group header, then its setup, then its test, configured the
            // same way as above.
            testGroup.TestName = GetText(HKeygroupPhaseResponse);
            testGroup.TestToolTip = GetText(HKeygroupPhaseResponseTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            // Setup rows use TestType TestSetup, which keeps them out of GetFirstTest, GetNextTest
            // and GetAllTests.
            testType = typeof(WSD9TestPhaseResponseSetup);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestPhaseResponseSetup);
            tester.TestToolTip = GetText(HKeytestPhaseResponseSetupTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;

            // Test rows use TestType Test and are the only rows those iteration helpers return.
            testType = typeof(WSD9TestPhaseResponse);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestPhaseResponse);
            tester.TestToolTip = GetText(HKeytestPhaseResponseTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            // Each test row starts as NotQualified, and that alone makes the collection's
            // Qualification NotQualified until every test is marked Passed.
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;

            #endregion
            // ================================    Rtd Phase Response =============================
            #region Rtd Timing Tests


            testGroup = new WSD9TestGroup();
            // RTD area, built with the same group, setup and test pattern.
            testGroup.TestName = GetText(HKeygroupRtdTest);
            testGroup.TestToolTip = GetText(HKeygroupRtdTestTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestRtdSetup);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestRtdTestSetup);
            tester.TestToolTip = GetText(HKeytestRtdTestSetupTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;

            testType = typeof(WSD9TestRtd);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestRtdTest);
            tester.TestToolTip = GetText(HKeytestRtdTestTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;

            #endregion
            // ================================   Drive =============================
            #region Drive Tests


            testGroup = new WSD9TestGroup();
            // Drive area, built with the same pattern.
            testGroup.TestName = GetText(HKeygroupDriveTest);
            testGroup.TestToolTip = GetText(HKeygroupDriveTestTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestDriveSetup);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestDriveSetup);
            tester.TestToolTip = GetText(HKeytestDriveSetupTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;

            testType = typeof(WSD9TestDrive);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestDrive);
            tester.TestToolTip = GetText(HKeytestDriveTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;

            #endregion
            // ================================   Current =============================
            #region Current Tests

            testGroup = new WSD9TestGroup();
            // Current area, built with the same pattern.
            testGroup.TestName = GetText(HKeygroupCurrentTest);
            testGroup.TestToolTip = GetText(HKeygroupCurrentTestTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestCurrentSetup);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestCurrentSetup);
            tester.TestToolTip = GetText(HKeytestCurrentSetupTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;

            testType = typeof(WSD9TestCurrent);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestCurrent);
            tester.TestToolTip = GetText(HKeytestCurrentTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;

            #endregion
            // ================================   Analog Input =============================
            #region Analog Input Tests

            testGroup = new WSD9TestGroup();
            // Analog input area, built with the same pattern.
            testGroup.TestName = GetText(HKeygroupAnaInTest);
            testGroup.TestToolTip = GetText(HKeygroupAnaInTestTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestAnaInSetup);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestAnaInSetup);
            tester.TestToolTip = GetText(HKeytestAnaInSetupTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;

            testType = typeof(WSD9TestAnaIn);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestAnaIn);
            tester.TestToolTip = GetText(HKeytestAnaInTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;

            #endregion
            // ================================   Frequency Output =============================
            #region Frequency Output Tests

            testGroup = new WSD9TestGroup();
            // Frequency output area, built with the same pattern.
            testGroup.TestName = GetText(HKeygroupFreqOutTest);
            testGroup.TestToolTip = GetText(HKeygroupFreqOutTestTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestFreqOutSetup);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestFreqOutSetup);
            tester.TestToolTip = GetText(HKeytestFreqOutSetupTTip);
            tester.TestType = TestTypeEnum.TestSetup;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.DoNotQualify;

            Add(tester);
            tester = null;

            testType = typeof(WSD9TestFreqOut);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestFreqOut);
            tester.TestToolTip = GetText(HKeytestFreqOutTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;
            #endregion

            #region DigitalIO
            // ================================   Digital I/O =============================

            testGroup = new WSD9TestGroup();
            // Digital I/O area; it has no setup row, so its test follows the group header
            // directly.
            testGroup.TestName = GetText(HKeygroupDigitalIOTest);
            testGroup.TestToolTip = GetText(HKeygroupDigitalIOTestTTip);
            testGroup.TestType = TestTypeEnum.TestGroup;
            testGroup.TesterForm = TesterForm;
            testGroup.TestImageIndex = -1;
            testGroup.Changed = true;
            testGroup.Qualification = TestQualifyingEnum.DoNotQualify;
            Add(testGroup);
            testGroup = null;

            testType = typeof(WSD9TestDigitalIO);
            tester = testType.Assembly.CreateInstance(testType.FullName) as IWSD9TransmitterTest;
            tester.TestName = GetText(HKeytestDigitalIO);
            tester.TestToolTip = GetText(HKeytestDigitalIOTTip);
            tester.TestType = TestTypeEnum.Test;
            tester.TestImageIndex = 0;
            tester.TesterForm = TesterForm;
            tester.InitializeTest();
            tester.Changed = true;
            tester.Qualification = TestQualifyingEnum.NotQualified;

            Add(tester);
            tester = null;

            #endregion

            return ok;
        }
        #endregion
        #region Test Initialization

        /// <summary>
        /// Initialize all the test except the one in skipThisTest
        /// </summary>
        /// <param name="skipThisTest">Test to skip (when loaded from file).</param>
        /// <returns>number of test Initialized.</returns>
        public int InitializeTests(IWSD9TransmitterTest skipThisTest)
        {
            // Counts only the rows it initialises. Rows are matched by runtime type, so every row
            // of the same class as skipThisTest is skipped, not just that instance. Example: on
            // the 21 rows from CreateTests, a null skipThisTest initialises 14 rows; passing the
            // Drive test initialises 13.
            int count = 0;
            foreach (IWSD9TransmitterTest tester in this)
            {
                if (tester.TestType != TestTypeEnum.TestGroup)
                {
                    // A test is initialised when skipThisTest is null or of a different runtime
                    // type. Group rows are never initialised.
                    if (skipThisTest == null ||
                        skipThisTest.GetType() != tester.GetType())
                    {
                        tester.InitializeTest();
                        ++count;
                    }
                }
            }
            return count;
        }
        #endregion


        /// <summary>
        /// Returns the first transmitter whose runtime type full name is exactly BrivaNo.BrivaNo,
        /// or null when there is none. The string comparison is ordinal and case-sensitive.
        /// </summary>
        private IWSD9Transmitter GetSyrinexTransmitter(WSD9Transmitters transmitters)
        {
            IWSD9Transmitter syrinexTransmitter = null;
            
            List<IWSD9Transmitter> txms = transmitters.Where(txm => txm.GetType().FullName == "BrivaNo.BrivaNo").ToList();
            // Take the first matching transmitter, if more than one the extras will be skipped.
            if (txms.Count >0)
            { syrinexTransmitter = txms[0]; }

            return syrinexTransmitter;
        }

        #region File

        /// <summary>
        /// Create a new file name from serial number and a date stamp.
        /// </summary>
        /// <param name="dateStamp">the date stamp.</param>
        /// <param name="serialNumber">the serial number.</param>
        /// <returns></returns>
        public string CreateNewFileName(DateTime dateStamp, string serialNumber)
        {
            // Builds TXM-<serial>_<date>_<time>.tstx. If the serial contains txm in any case, only
            // the part after its first occurrence is kept, taken from the untrimmed input.
            // Example: the serial 'ABC txm 12/3' gives ' 12/3', then ' 12_3', and so 'TXM- 12_3'.
            string newSerialNumber = serialNumber.Trim();
            int idxTxm = serialNumber.IndexOf("txm", StringComparison.InvariantCultureIgnoreCase);
            if (idxTxm > -1)
            {
                newSerialNumber = serialNumber.Substring(idxTxm + 3);
            }
            // Both kinds of slash become underscores, so the serial cannot add directory levels to
            // the name.
            newSerialNumber = newSerialNumber.Replace(@"\", @"_");
            newSerialNumber = newSerialNumber.Replace(@"/", @"_");
            string txmSn = string.Format("TXM-{0}", newSerialNumber);

            // The time is zero-padded to HHmmss from the 24-hour Hour property; for example
            // 9:05:03 gives 090503.
            string hmsString = string.Format("{0:D2}{1:D2}{2:D2}", dateStamp.Hour, dateStamp.Minute, dateStamp.Second);
            // The date pattern is month and day as two digits each, then the year padded to at
            // least three digits.
            string stampString = string.Format("{0}_{1}", dateStamp.ToString("MMddyyy"), hmsString);

            return string.Format("{0}_{1}.{2}", txmSn, stampString, defTesterExtension);
        }
        #endregion

        #region Transmitter Backup and Restore


        /// <summary>
        /// Requests a backup by writing 1 to the backup item and returns WriteTxm's result; the
        /// outcome arrives later in onWriteTxmBackupComplete. The item is looked up once and cached
        /// in TxmBackup, and Transmitter must not be null. silent suppresses only the result
        /// message; OnBackupComplete is raised either way.
        /// </summary>
        public bool MakeTransmitterBackup(bool silent = false)
        {
            BackupSilent = silent;
            if (TxmBackup == null)
            {
                TxmBackup = Transmitter.Items.GetItem(itmIDTxmBackup);
            }
            TxmBackup.BaseValue = 1;
            return Transmitter.WriteTxm(TxmBackup, onWriteTxmBackupComplete);
        }

        /// <summary>
        /// Same steps as the backup for the restore item, cached in TxmRestore. It sets the shared
        /// BackupSilent flag, but onWriteTxmRestoreComplete does not read it, so restore results
        /// are always shown.
        /// </summary>
        public bool MakeTransmitterRestore(bool silent = false)
        {
            BackupSilent = silent;
            if (TxmRestore == null)
            {
                TxmRestore = Transmitter.Items.GetItem(itmIDTxmRestore);
            }
            TxmRestore.BaseValue = 1;
            return Transmitter.WriteTxm(TxmRestore, onWriteTxmRestoreComplete);
        }

        /// <summary>
        /// Completion callback passed to WriteTxm. The message uses the title of the transmitter in
        /// the finished entry, plus the result code on failure, and OnBackupComplete is raised
        /// last.
        /// </summary>
        private void onWriteTxmBackupComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (!BackupSilent)
                {
                    SolsaVio.HtmlMessageBox msgBox = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                    string title = GetText(HKeymsgTitleTxmBackup);
                    msgBox.Show(TesterForm,
                        string.Format(GetText(HKeymsgTxmBackupComplete), e.Entry.Transmitter.TitleForList),
                        title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                if (!BackupSilent)
                {
                    SolsaVio.HtmlMessageBox msgBox = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                    string title = GetText(HKeymsgTitleTxmBackup);
                    msgBox.Show(TesterForm,
                        string.Format(GetText(HKeymsgTxmBackupError), e.Entry.Transmitter.TitleForList, e.Result.ToString()),
                        title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            // Subscribers are called synchronously, with this collection as sender.
            if (OnBackupComplete != null)
            {
                OnBackupComplete(this, e);
            }
        }

        /// <summary>
        /// Restore counterpart of the backup callback, except that the message box is shown
        /// unconditionally.
        /// </summary>
        private void onWriteTxmRestoreComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                SolsaVio.HtmlMessageBox msgBox = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string title = GetText(HKeymsgTitleTxmRestore);
                msgBox.Show(TesterForm,
                    string.Format(GetText(HKeymsgTxmRestoreComplete), e.Entry.Transmitter.TitleForList),
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            else
            {
                SolsaVio.HtmlMessageBox msgBox = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string title = GetText(HKeymsgTitleTxmRestore);
                msgBox.Show(TesterForm,
                    string.Format(GetText(HKeymsgTxmRestoreError), e.Entry.Transmitter.TitleForList, e.Result.ToString()),
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            // Raised for success and failure alike, after the message box call.
            if (OnRestoreComplete != null)
            {
                OnRestoreComplete(this, e);
            }
        }

        #endregion
        #region General Helpers

        /// <summary>
        /// Wraps an item's current base value as a WSD9FPValue that carries the owning transmitter
        /// (item.Parent.Parent) and the dimension, unit and decimals of the item's first variable.
        /// A null item gives null, which LoadItem and SaveItem treat as failure.
        /// </summary>
        public Controls.WSD9FPValue CreateFPValue(WSD9Item item)
        {
            if (item == null) { return null; }

            double siValue = 0;
            // BaseValue is converted with lsCDbl, so the quantity holds the item's base-unit
            // value, not its display text.
            siValue = WSD9Utility.lsCDbl(item.BaseValue);

            return new Controls.WSD9FPValue(
                item.Parent.Parent,
                item.Variables[0].Dimension,
                item.Variables[0].Unit,
                item.Variables[0].Decimals,
                siValue);
        }

        /// <summary>
        /// Load an Item (Txm Constant) from the txmTest Note.
        /// </summary>
        /// <param name="item">Transmitter Constant</param>
        /// <param name="testNode">Test Node</param>
        /// <param name="nodeName">Key to xml Node (Key must be in the Test.Note)</param>
        /// <returns>true if no erros</returns>
        public bool LoadItem(TelsaVan.WSD9Item item, XmlNode testNode, string nodeName)
        {
            // Reads a quantity from the child node named nodeName. The value is copied back into
            // the item's BaseValue only when WSD9FPValue.Load succeeds, so a failed load leaves
            // the item unchanged. A null item returns false.
            bool ok = false;
            Controls.WSD9FPValue fpValue = CreateFPValue(item);

            if (fpValue != null)
            {
                XmlNode node = WSD9Xml.GetNode(testNode, nodeName);
                ok = fpValue.Load(node, item.Parent.Parent);  // Load quantity
                if (ok)
                {
                    item.BaseValue = fpValue.Value;
                }
            }
            return ok;
        }

        /// <summary>
        /// Set the min and max values of the inputBox
        /// </summary>
        /// <param name="inBox"></param>
        /// <param name="fpValue"></param>
        /// <returns></returns>
        public bool SetMinMaxIncrement(InputNumericBox inBox, Controls.WSD9FPValue fpValue)
        {
            // Copies the quantity's limits into the input box. A missing minimum or maximum opens
            // that side to the full decimal range, while a missing increment leaves the box's
            // current increment alone. Error is cleared first, so it is null after success. If a
            // conversion throws, the error box is shown, Error is set and false is returned, and
            // any limits set before the throw stay applied.
            bool ok = false;

            Error = null;
            try
            {
                ok = true;
                if (fpValue.Minimum != null)
                {
                    inBox.Minimum = fpValue.GetMinimum();
                }
                else
                {
                    inBox.Minimum = decimal.MinValue;
                }
                if (fpValue.Maximum != null)
                {
                    inBox.Maximum = fpValue.GetMaximum();
                }
                else
                {
                    inBox.Maximum = decimal.MaxValue;
                }
                if (fpValue.Increment != null)
                {
                    inBox.Increment = fpValue.GetIncrement();
                }
            }
            catch (Exception ex)
            {
                ShowInputBoxError(ex);
                ok = false;
            }

            return ok;
        }
        #endregion
        #region Show Item Values

        /// <summary>
        /// Show item value after a read completes.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="inBox"></param>
        /// <param name="unitLabel"></param>
        /// <param name="decimals"></param>
        public void ShowItemValue(TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e,
            InputNumericBox inBox,
            InputLabel unitLabel,
            int decimals = -1)
        {
            // Called with a read-completion result. Only an Ok result with both a transmitter and
            // an item updates the box; in every other case the box is cleared and the unit label
            // shows a question mark.
            WSD9Item item = e.Entry.Item;
            IWSD9Transmitter txm = e.Entry.Transmitter;
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok &&
                txm != null &&
                item != null)
            {
                // decimals acts only as a switch: -1 uses the item's own decimals (a negative
                // count gives an empty format), and any other value gives eight fixed decimals.
                // Example: item decimals 3 with the default gives F3, while passing 2 still gives
                // F8.
                if (decimals == -1)
                {
                    if (item.Variables[0].Decimals < 0)
                    {
                        inBox.Format = string.Empty;
                    }
                    else
                    {
                        inBox.Format = string.Format("F{0:D}", item.Variables[0].Decimals);
                    }
                }
                else
                {
                    inBox.Format = string.Format("F{0:D}", 8);
                }

                try
                {
                    // The value is read through the transmitter in value-only form and converted
                    // via lsCDbl. If that fails, the error box appears, but the label and
                    // ValueIsNull below are still updated, so the box keeps whatever number it
                    // held before.
                    inBox.Value = Convert.ToDecimal(TelsaVan.WSD9Utility.lsCDbl(txm.GetItemValue(item, 0, TelsaVan.WSD9Utility.ItemDisplayMode.ValueOnly)));
                }
                catch (Exception ex)
                {
                    ShowInputBoxError(ex);

                }
                unitLabel.Text = e.Entry.Item.GetUnitName();
                inBox.ValueIsNull = false;
            }
            else
            {
                inBox.ValueIsNull = true;
                unitLabel.Text = "?";
            }
        }

        /// <summary>
        /// Same display logic as the callback version, for an item already at hand; the transmitter
        /// comes from item.Parent.Parent instead of the communication entry. A null item clears the
        /// box.
        /// </summary>
        public void ShowItemValue(TelsaVan.WSD9Item item,
            InputNumericBox inBox,
            InputLabel unitLabel,
            int decimals = -1)
        {
            if (item != null)
            {
                IWSD9Transmitter txm = item.Parent.Parent;
                if (decimals == -1)
                {
                    if (item.Variables[0].Decimals < 0)
                    {
                        inBox.Format = string.Empty;
                    }
                    else
                    {
                        inBox.Format = string.Format("F{0:D}", item.Variables[0].Decimals);
                    }
                }
                else
                {
                    inBox.Format = string.Format("F{0:D}", 8);
                }

                try
                {
                    inBox.Value = Convert.ToDecimal(TelsaVan.WSD9Utility.lsCDbl(txm.GetItemValue(item, 0, TelsaVan.WSD9Utility.ItemDisplayMode.ValueOnly)));
                }
                catch (Exception ex)
                {
                    ShowInputBoxError(ex);

                }
                unitLabel.Text = item.GetUnitName();
                inBox.ValueIsNull = false;
            }
            else
            {
                inBox.ValueIsNull = true;
                unitLabel.Text = "?";
            }
        }

        /// <summary>
        /// Show item value that is not based on an WSD9item.
        /// </summary>
        /// <param name="inbBox"></param>
        /// <param name="unitLabel"></param>
        /// <param name="fpValue"></param>
        public void ShowItemValue(InputNumericBox inbBox,
            InputLabel unitLabel,
            Controls.WSD9FPValue fpValue)
        {
            // Shows a quantity that is not tied to an item: its value converted to the display
            // unit, its limits and its unit name. Any exception shows the error box and skips the
            // remaining steps, including the label.
            try
            {
                decimal displayValue = Convert.ToDecimal(fpValue.ToUnit());
                // The limits are assigned before the value, so the new value is set against the
                // box's new range.
                inbBox.Maximum = fpValue.GetMaximum();
                inbBox.Minimum = fpValue.GetMinimum();
                inbBox.Value = displayValue;
                unitLabel.Text = fpValue.GetUnitName();
            }
            catch (Exception ex)
            {
                ShowInputBoxError(ex);
            }

        }
        /// <summary>
        /// Show User item value
        /// </summary>
        /// <param name="inbBox"></param>
        /// <param name="unitLabel"></param>
        /// <param name="item"></param>
        public void ShowItemValue(InputNumericBox inbBox,
                                  InputLabel unitLabel,
                                  WSD9Item item)
        {
            // Chooses the result passed to the four-argument overload: a dirty item is handled
            // like a failed read (UnkownError), which blanks the box, and a clean item is shown.
            // The unit label is filled in both cases.
            if (item.IsDirty())
            {
                ShowItemValue(inbBox, unitLabel, item, WSD9ComHistoryEntry.ComErrorEnum.UnkownError);
            }
            else
            {
                ShowItemValue(inbBox, unitLabel, item, WSD9ComHistoryEntry.ComErrorEnum.Ok);
            }
        }
        public void ShowItemValue(InputNumericBox inbBox, 
                                  InputLabel unitLabel, 
                                  WSD9Item item,
                                  TelsaVan.WSD9ComHistoryEntry.ComErrorEnum result)
        {
            // result affects only the number: Ok formats and shows the value, anything else blanks
            // it. On the Ok path this overload does not set ValueIsNull to false, and the unit
            // label is updated on both paths when a label is given.
            if (result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (item.Variables[0].Decimals < 0)
                {
                    inbBox.Format = string.Empty;
                }
                else
                {
                    inbBox.Format = string.Format("F{0:D}", item.Variables[0].Decimals);
                }

                try
                {
                    inbBox.Value = Convert.ToDecimal(TelsaVan.WSD9Utility.lsCDbl(item.Parent.Parent.GetItemValue(item, 0, TelsaVan.WSD9Utility.ItemDisplayMode.ValueOnly)));
                }
                catch (Exception ex)
                {
                    ShowInputBoxError(ex);
                }
            }
            else
            {
                inbBox.ValueIsNull = true;
            }
            if (unitLabel != null)
            {
                unitLabel.Text = item.GetUnitName();
            }
        }

        /// <summary>
        /// Save user input into display value.
        /// </summary>
        /// <param name="inBox"></param>
        /// <param name="value"></param>
        /// <param name="formLoading"></param>
        /// <returns></returns>
        public bool SaveFPValue(InputNumericBox inBox, Controls.WSD9FPValue value, bool formLoading)
        {
            // Converts the box's number from the display unit back into the quantity's base unit.
            // It returns false without touching value while formLoading is true or when the box is
            // empty, so callers can tell whether anything was stored.
            bool ok = false;

            if (formLoading) { return ok; }

            if (!inBox.ValueIsNull)
            {
                value.ToBaseUnit((double)inBox.Value);
                ok = true;
            }

            return ok;
        }

        /// <summary>
        /// Show resistor value after ADC testing.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="inBox"></param>
        /// <param name="unitLabel"></param>
        /// <param name="temperatureItem"></param>
        /// <param name="decimals"></param>
        public void ShowResistorItemValue(TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e,
                                          InputNumericBox inBox,
                                          InputLabel unitLabel,
                                          WSD9Item temperatureItem,
                                          int decimals = -1)
        {
            // Resistance version of ShowItemValue. Besides the resistance, it derives a
            // temperature from the item's BaseValue with GetTemperature and writes '<unit>
            // (<temperature>)' into the label through ShowTemperature. With decimals -1 the item's
            // decimals are used as given, without the negative check that ShowItemValue makes.
            WSD9Item item = e.Entry.Item;
            IWSD9Transmitter txm = e.Entry.Transmitter;
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok &&
                txm != null &&
                item != null)
            {
                if (decimals == -1)
                {
                    inBox.Format = string.Format("F{0:D}", item.Variables[0].Decimals);
                }
                else
                {
                    inBox.Format = string.Format("F{0:D}", 8);
                }

                double temperature;
                try
                {
                    inBox.Value = Convert.ToDecimal(TelsaVan.WSD9Utility.lsCDbl(txm.GetItemValue(item, 0, TelsaVan.WSD9Utility.ItemDisplayMode.ValueOnly)));
                }
                catch (Exception ex)
                {
                    ShowInputBoxError(ex);
                }
                // The temperature comes from BaseValue, not from the displayed value, and is
                // computed even when the display conversion above failed.
                temperature = GetTemperature(TelsaVan.WSD9Utility.lsCDbl(item.BaseValue));
                ShowTemperature(e.Entry.Item, temperatureItem, temperature, unitLabel);
                inBox.ValueIsNull = false;
            }
            else
            {
                inBox.ValueIsNull = true;
                unitLabel.Text = "?";
            }
        }

        /// <summary>
        /// Show resistor item value
        /// </summary>
        /// <param name="item"></param>
        /// <param name="inBox"></param>
        /// <param name="unitLabel"></param>
        /// <param name="temperatureItem"></param>
        /// <param name="decimals"></param>
        public void ShowResistorItemValue(WSD9Item item,
            InputNumericBox inBox,
            InputLabel unitLabel,
            WSD9Item temperatureItem,
            int decimals = -1)
        {
            if (item != null)
            {
                // Item-based version of the method above; the transmitter comes from
                // item.Parent.Parent.
                IWSD9Transmitter txm = item.Parent.Parent;
                if (decimals == -1)
                {
                    inBox.Format = string.Format("F{0:D}", item.Variables[0].Decimals);
                }
                else
                {
                    inBox.Format = string.Format("F{0:D}", 8);
                }

                double temperature;
                try
                {
                    // Only this overload clears Dirty. The flag is reset before the value is read,
                    // even if the read then fails.
                    if (item.Dirty)
                    {
                        item.Dirty = false;
                    }
                    inBox.Value = Convert.ToDecimal(TelsaVan.WSD9Utility.lsCDbl(txm.GetItemValue(item, 0, TelsaVan.WSD9Utility.ItemDisplayMode.ValueOnly)));
                }
                catch (Exception ex)
                {
                    ShowInputBoxError(ex);
                }
                temperature = GetTemperature(TelsaVan.WSD9Utility.lsCDbl(item.BaseValue));
                ShowTemperature(item, temperatureItem, temperature, unitLabel);
                inBox.ValueIsNull = false;
            }
            else
            {
                inBox.ValueIsNull = true;
                unitLabel.Text = "?";
            }
        }

        /// <summary>
        /// Display calculate temperature using RTD equation.
        /// </summary>
        /// <param name="resistorItem"></param>
        /// <param name="temperatureItem"></param>
        /// <param name="temperature"></param>
        /// <param name="unitLabel"></param>
        public void ShowTemperature(WSD9Item resistorItem, 
                                    WSD9Item temperatureItem, 
                                    double temperature, 
                                    InputLabel unitLabel)
        {
            temperatureItem.BaseValue = temperature;
            string dispTemperature = Transmitter.GetItemValue(temperatureItem);
            string dispResistance = resistorItem.GetUnitName();
            unitLabel.Text = string.Format("{0} ({1})", dispResistance, dispTemperature);
        }

        /// <summary>
        /// Temperature: 100 ohms at 0 deg Celcius.
        /// </summary>
        /// <param name="resistance"></param>
        /// <returns></returns>
        public double GetTemperature(double resistance)
        {
            // Divides the deviation from 100 ohms by a term that falls as the deviation grows.
            // Example: 100 ohms gives 0, and 138.5 ohms gives 38.5 / (0.39058539 - 0.000145 x
            // 38.5) = 38.5 / 0.385003, about 100.0. Below 100 ohms the result is negative. The
            // denominator reaches zero near a deviation of 2694, where the double division yields
            // infinity.
            const double ZERO = 100;
            const double ALPHA = 0.39058539;
            const double BRANCH = -0.00014500;

            double temperature;

            double deviation = resistance - ZERO;
            temperature = deviation / (ALPHA + (BRANCH * deviation));

            return temperature;
        }

        /// <summary>
        /// Due to an error. Items high temperature limit and low temperature limit have the same dimension (Unit).
        /// Ther dimension low temperature limit should be "Temperature Error" so that it can display on "-".
        /// This routine will fix the dimension and return true is the dimension is fixed.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if low temperature item being fixed.</returns>
        public bool FixTemperatureErrorAndLimit(Controls.WSD9FPValue value)
        {
            // Switches the quantity's dimension from Temperature to Temperature Error when both
            // dimensions exist on Transmitter and the quantity currently has the Temperature one.
            // The code does not check which limit the value is, so any Temperature quantity passed
            // in is switched. Otherwise it returns false and changes nothing; a second call on the
            // same value also returns false.
            bool fixed1 = false;
            WSD9Dimension temperature = Transmitter.Dimensions.GetDimension("Temperature");
            WSD9Dimension temperatureError = Transmitter.Dimensions.GetDimension("Temperature Error");
            if (temperature != null &&
                temperatureError != null &&
                value.Dimension == temperature.DimensionID)
            {
                value.Dimension = temperatureError.DimensionID;
                fixed1 = true;
            }

            return fixed1;
        }

        /// <summary>
        /// Show exception message in a message box.
        /// </summary>
        /// <param name="ex">exception to show</param>
        public void ShowInputBoxError(Exception ex)
        {
            // Records the exception in Error and shows its message in an error box. The box uses
            // the tester form's no-file title, the form's visual style and a 10-second auto-start
            // timeout. The display and limit helpers above send their conversion failures here.
            Error = ex;
            SolsaVio.HtmlMessageBox msgBox = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            msgBox.AutoStartText = GetText(HSecTesterForm, HKeymsgAutoCloseErrorBox);
            msgBox.AutoStartTimeOut = TimeSpan.FromSeconds(defAutoCloseErrorBoxTimeOut);
            msgBox.VisualStyle = TesterForm.VisualStyle;
            string title = GetText(HSecTesterForm, HKeyTesterFormTitle);
            msgBox.Show(TesterForm, ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        
        #endregion

        #region Load and Save test to/from file on disk.

        /// <summary>
        /// Loads the tests from a file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Load(string fileName)
        {
            // Returns false for an empty name, a root not named TransmitterTests
            // (case-insensitive) or a missing Tests element, and in those cases keeps the current
            // rows. The list is cleared only after those checks. Each child becomes a row in file
            // order; rows with an unresolved class name or an Unknown type are skipped. A row that
            // fails to build sets Error but does not make the result false.
            bool ok = false;
            if (string.IsNullOrEmpty(fileName)) { return ok; }

            XmlDocument document = new XmlDocument();

            try
            {
                Error = null;
                ok = true;
                // document.Load throws for a missing or malformed file; the outer catch turns that
                // into false with Error set.
                document.Load(fileName);
                XmlNode root = document.DocumentElement;
                if (!root.Name.Equals(XKEY_TxmTests, StringComparison.CurrentCultureIgnoreCase))
                    return false;

                XmlNode tests = WSD9Xml.GetNode(root, XKEY_Tests);
                if (tests == null) 
                {
                    ok = false;
                    return ok;
                }

                // Begin by clearing all 
                Clear();

                // Get a list of all the test types
                Type[] dllTypes = this.GetType().Assembly.GetTypes();

                IWSD9TransmitterTest test = null;
                foreach (XmlNode testNode in tests.ChildNodes)
                {
                    // First figure out the type of the test
                    TestTypeEnum testType = GetTestType(testNode);

                    // Get the .NET type
                    string fullClassName = FixTypeName(WSD9Xml.GetAttributeValue(testNode, XATR_TypeName), dllTypes);
                    // Rows whose stored class name cannot be resolved against this assembly are
                    // dropped without setting Error.
                    if (!string.IsNullOrEmpty(fullClassName))
                    {
                        switch (testType)
                        {
                            case TestTypeEnum.TestGroup:
                                // Groups are rebuilt as WSD9TestGroup directly, whatever their
                                // TypeName says.
                                test = new WSD9TestGroup();
                                test.TestType = TestTypeEnum.TestGroup;
                                LoadTestHeader(testNode, test);
                                test.TesterForm = TesterForm;
                                Add(test);
                                break;
                            case TestTypeEnum.Test:
                            case TestTypeEnum.TestSetup:
                                try
                                {
                                    // The order matters: form and header first, then
                                    // InitializeTest sets defaults, then LoadTest reads the saved
                                    // values over them. Exceptions here are stored in Error and
                                    // the loop moves on to the next node.
                                    test = Type.GetType(fullClassName).Assembly.CreateInstance(fullClassName) as IWSD9TransmitterTest;
                                    if (test != null)
                                    {
                                        test.TesterForm = TesterForm;
                                        LoadTestHeader(testNode, test);
                                        test.InitializeTest();
                                        test.LoadTest(testNode);
                                        Add(test);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Error = ex;
                                }
                                break;
                            case TestTypeEnum.Unknown:
                            default:
                                test = null;
                                break;

                        }
                    }
                }
                // Enforces the setup type for setup classes in case the file stored them as Test.
                FixSetupTypeTest();
                // The recent-documents entry uses FullFileName, not the fileName argument that was
                // loaded.
                RecentDocuments.InsertDocument(FullFileName, string.Empty);
                RecentDocuments.Save();
            }
            catch (Exception ex)
            {
                Error = ex;
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// The test where saved as NameSpace.Class. If the NameSpace is change we need to fix the full name.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="dllTypes"></param>
        /// <returns></returns>
        private string FixTypeName(string typeName, Type[] dllTypes)
        {
            // Resolves a stored class name. If Type.GetType finds it, the name is kept as is;
            // otherwise the last dotted segment is lowercased and the first type in dllTypes whose
            // full name contains it is used. Example: 'Old.Space.WSD9TestDrive' looks for
            // 'wsd9testdrive', which WSD9TestDriveSetup also contains, so the match depends on the
            // array order. Empty or whitespace input, and no match, both return an empty string.
            string fixedName = string.Empty;
            if (string.IsNullOrWhiteSpace(typeName)) { return fixedName; }

            Type testType = Type.GetType(typeName);
            if (testType == null)
            {
                string[] subStrings = typeName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                string findThis = subStrings[subStrings.Length - 1].ToLower();
                Type[] types = dllTypes.Where(xType => xType.FullName.ToLower().Contains(findThis)).ToArray();
                if (types.Length > 0)
                {
                    fixedName = types[0].FullName;
                }
            }
            else
            {
                fixedName = typeName;
            }

            return fixedName;
        }

        public bool LoadTestHeader(XmlNode testNode, IWSD9TransmitterTest test)
        {
            // Copies the type, name, tool tip and image index from the node's attributes into the
            // row; a missing image index becomes -1, as for groups. The type is read again from
            // the node, so it replaces whatever the caller set. Returns false only for a null
            // node.
            bool ok = false;
            if (testNode == null) { return ok; }

            TestTypeEnum testType = TestTypeEnum.Unknown;
            string toolTip = string.Empty;

            ok = true;
            testType = GetTestType(testNode);
            test.TestType = testType; 
            test.TestName = WSD9Xml.GetAttributeValue(testNode, XATR_TestName);
            test.TestToolTip = WSD9Xml.GetAttributeValue(testNode, XATR_TestToolTip);

            string imageIndex = WSD9Xml.GetAttributeValue(testNode, XATR_TestImageIndex);
            if (string.IsNullOrEmpty(imageIndex))
            {
                test.TestImageIndex = -1;
            }
            else
            {
                test.TestImageIndex = WSD9Utility.lsCInt(imageIndex);
            }
            return ok;
        }

        public bool LoadNotes(string[] notes, XmlNode testNode, string nodeName)
        {
            // Fills notes in order from the children of the nodeName element, stopping at
            // notes.Length. Extra children are ignored and unused slots keep their old contents;
            // for example, three slots and five Note children keep the first three. A missing
            // element still returns true, while null arguments or an empty name return false.
            bool ok = false;
            if (notes == null || testNode == null || string.IsNullOrEmpty(nodeName)) { return ok; }

            XmlNode node = WSD9Xml.GetNode(testNode, nodeName);
            if (node != null)
            {
                int nth = 0;
                foreach (XmlNode nod in node)
                {
                    string line = nod.InnerText;
                    if (nth < notes.Length)
                    {
                        notes[nth++] = line;
                    }
                }
            }
            ok = true;

            return ok;
        }

        private TestTypeEnum GetTestType(XmlNode testNode)
        {
            // Parses the TestType attribute case-insensitively, and anything Enum.Parse rejects
            // yields Unknown through the catch. A numeric string parses to that number even when
            // no member has it, and Load then handles it in its default branch.
            TestTypeEnum testType = TestTypeEnum.Unknown;
            string strTestType = WSD9Xml.GetAttributeValue(testNode, "TestType");
            try
            {
                object enmValue = Enum.Parse(typeof(TestTypeEnum), strTestType, true);
                if (enmValue != null)
                {
                    testType = (TestTypeEnum)enmValue;
                }
            }
            catch
            {
                testType = TestTypeEnum.Unknown;
            }

            return testType;
        }

        private int FixSetupTypeTest()
        {
            // Sets TestSetup on every row whose class name contains Setup or Settings, ignoring
            // case, and returns how many rows it changed. This keeps such rows out of
            // GetFirstTest, GetNextTest, GetAllTests and Qualification, which take only Test rows.
            // Example: a WSD9TestGeneralSettings row saved as Test is switched back.
            int count = 0;
            foreach (IWSD9TransmitterTest test in this)
            {
                string className = test.GetType().Name;
                if (className.IndexOf("Setup", StringComparison.CurrentCultureIgnoreCase) > -1 ||
                    className.IndexOf("Settings", StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    if (test.TestType != TestTypeEnum.TestSetup)
                    {
                        test.TestType = TestTypeEnum.TestSetup;
                        ++count;
                    }
                }

            }
            return count;
        }

        /// <summary>
        /// Save the tests to a file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Save(string fileName)
        {
            // Writes one Test element per row in list order: the header attributes, then the row's
            // own data. The results are combined with AND, so every row is still written into the
            // document after a failure, but the file is saved only when all rows succeeded. The
            // file goes to FullFileName; fileName is only checked for being empty, and an empty
            // name returns true without writing.
            bool ok = true;
            if (string.IsNullOrEmpty(fileName)) { return ok; }

            try
            {
                XmlDocument document = WSD9Xml.CreateXmlDocument(XKEY_TxmTests);
                XmlNode tests = WSD9Xml.CreateNode(document.DocumentElement, XKEY_Tests);
                foreach (IWSD9TransmitterTest test in this)
                {
                    XmlNode testNode = WSD9Xml.CreateNode(tests, XKEY_Test);
                    ok &= SaveTestHeader(testNode, test);
                    ok &= test.SaveTest(testNode);
                }
                if (ok)
                {
                    // RecentDocuments is updated only after the document has been written.
                    document.Save(FullFileName);
                    RecentDocuments.InsertDocument(FullFileName, string.Empty);
                    RecentDocuments.Save();
                }
            }
            catch (Exception ex)
            {

                Error = ex;
                ok = false;
            }
            return ok;
        }

        public bool SaveTestHeader(XmlNode testNode, IWSD9TransmitterTest test)
        {
            // Writes the attributes that LoadTestHeader and FixTypeName read back: full class
            // name, type, trimmed name, trimmed tool tip and image index. A null name or tool tip
            // throws here, and Save turns that into a false result.
            bool ok = false;
            if (testNode == null) { return ok; }

            string strTestType = string.Empty;
            ok = true;
            WSD9Xml.CreateAttribute(testNode, XATR_TypeName, test.GetType().FullName);
            WSD9Xml.CreateAttribute(testNode, XATR_TestType, test.TestType.ToString());
            WSD9Xml.CreateAttribute(testNode, XATR_TestName, test.TestName.Trim());
            WSD9Xml.CreateAttribute(testNode, XATR_TestToolTip, test.TestToolTip.Trim());
            WSD9Xml.CreateAttribute(testNode, XATR_TestImageIndex, test.TestImageIndex.ToString());

            return ok;
        }

        public bool SaveItem(TelsaVan.WSD9Item item, XmlNode testNode, string nodeName)
        {
            // Mirror of LoadItem: stores the item's current base value as a quantity under a new
            // child element named nodeName. A null item returns false and adds no element.
            bool ok = false;
            Controls.WSD9FPValue fpValue = CreateFPValue(item);

            if (fpValue != null)
            {
                XmlNode node = WSD9Xml.CreateNode(testNode, nodeName, string.Empty);
                ok = fpValue.Save(node);  // save quantity
            }


            return ok;
        }

        public bool SaveNotes(string[] notes, XmlNode testNode, string nodeName)
        {
            // Writes one Note child per array entry, with empty text for null or empty entries, so
            // the positions LoadNotes reads back stay aligned. Text is trimmed. Null arguments or
            // an empty name return false and write nothing.
            bool ok = false;
            if (notes == null || testNode == null || string.IsNullOrEmpty(nodeName)) { return ok; }

            XmlNode node = WSD9Xml.CreateNode(testNode, nodeName);
            foreach (string line in notes)
            {
                XmlNode nod = WSD9Xml.CreateNode(node, "Note");
                if (!string.IsNullOrEmpty(line))
                {
                    nod.InnerText = line.Trim();
                }
                else
                {
                    nod.InnerText = string.Empty;
                }
            }
            ok = true;

            return ok;
        }
        #endregion


        #region Helpers 

        /// <summary>
        /// Get the first test in the list. If none fount return null.
        /// </summary>
        /// <returns></returns>
        public IWSD9TransmitterTest GetFirstTest()
        {
            // Starts iteration at the first Test row in list order, skipping groups and setups,
            // and stores it in CurrentTest. With no Test rows it returns null and leaves
            // CurrentTest unchanged.
            List<IWSD9TransmitterTest> found = this.Where(test => (test.TestType == TestTypeEnum.Test)).ToList();
            if (found.Count > 0)
            {
                CurrentTest = found[0];
                return CurrentTest;
            }

            return null;
        }

        /// <summary>
        /// Get next test. This sets the CurrentTest. We must use GetFirstTest first to set the first test.
        /// </summary>
        /// <returns></returns>
        public IWSD9TransmitterTest GetNextTest()
        {
            // Finds CurrentTest's position among the Test rows by runtime type and moves
            // CurrentTest to the next one. CurrentTest must be set first, because its type is
            // read. Example with tests A, B, C and CurrentTest B: A does not match, B matches, and
            // CurrentTest becomes C. With C current, the next index 3 is past the end, so null is
            // returned and CurrentTest stays C; a type with no matching row also gives null.
            List<IWSD9TransmitterTest> testList = this.Where(test => (test.TestType == TestTypeEnum.Test)).ToList();

            if (testList.Count > 0) // make sure there are some
            {
                // Need to skip to the current test and then get the next test.
                int currIndex = 0;
                bool found = false;
                foreach (IWSD9TransmitterTest test in testList)
                {
                    if (test.GetType() == CurrentTest.GetType())
                    {
                        ++currIndex;
                        if (currIndex >= testList.Count) { break; }
                        found = true;
                        CurrentTest = testList[currIndex];
                        break;
                    }
                    ++currIndex;
                }

                if (found)
                {
                    return CurrentTest;
                }

                // No next test, return null.
                return null;
            }

            return null;

        }

        /// <summary>
        /// Get Test for specific type
        /// </summary>
        /// <param name="type"></param>
        /// <returns>null if test not found</returns>
        public IWSD9TransmitterTest GetTest(Type type)
        {
            // Returns the first row whose runtime type equals type exactly, since a derived class
            // does not match, or null when there is none.
            List<IWSD9TransmitterTest> found = this.Where(test => (test.GetType() == type)).ToList();
            if (found.Count > 0)
            {
                return found[0];
            }

            return null;
        }

        /// <summary>
        /// Get all tests that is actually a test not a group of tests.
        /// </summary>
        /// <returns></returns>
        public List<IWSD9TransmitterTest> GetAllTests()
        {
            // Returns only rows typed Test, leaving out setups and groups. A new list is built on
            // each call, so changing it does not change this collection.
            List<IWSD9TransmitterTest> testList = this.Where(test => test.TestType == TestTypeEnum.Test).ToList();

            return testList;
        }

        /// <summary>
        /// Make all test TestQualifyingEnum.NotQualified
        /// </summary>
        /// <returns>Count of test affected.</returns>
        public int ClearQualification()
        {
            // Resets only Test rows; setups and groups keep their qualification. The returned
            // count is 7 after CreateTests.
            int count = 0;
            List<IWSD9TransmitterTest> testList = GetAllTests();
            foreach (IWSD9TransmitterTest test in testList)
            {
                test.Qualification = TestQualifyingEnum.NotQualified;
                ++count;
            }

            return count;
        }

        #endregion


        #region Public properties
        /// <summary>
        /// Passed to every row and used as the owner of every message box shown here.
        /// </summary>
        public WSD9FormTxmTester TesterForm { get; set; }

        public IWSD9Transmitter Simulator { get; set; }
        public IWSD9Transmitter Transmitter { get; set; }
        public WSD9Transmitters Transmitters { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        /// <summary>
        /// File name without its directory, set by the constructor or through FullFileName.
        /// </summary>
        public string FileName 
        { 
            get; 
            private set; 
        }
        public string ExportFileName { get; set; }
        /// <summary>
        /// Path that Save writes to and that Load and Save record in RecentDocuments. Setting it
        /// also resets FileName through Path.GetFileName; for example, dir\a.tstx gives a.tstx.
        /// </summary>
        public string FullFileName 
        {
            get
            {
                return mFullFileName;
            }
            set
            {
                mFullFileName = value;
                FileName = Path.GetFileName(mFullFileName);
            }
        }
        public int UntitledCount { get; set; }
        /// <summary>
        /// Set to the current time by CreateTests, which also clears CalibrationEndDate.
        /// </summary>
        public DateTime? CalibrationStartDate { get; set; }
        public DateTime? CalibrationEndDate { get; set; }
        /// <summary>
        /// Last error message
        /// </summary>
        public Exception Error { get; set; }
        // Most recently open files
        public Controls.WSD9RecentDocuments RecentDocuments { get; set; }

        /// <summary>
        /// Starts as NewTest in the constructor.
        /// </summary>
        public TestModeEnum TestMode { get; set; }

        /// True if any test has changed
        public bool Changed 
        {
            // True when at least one row, groups included, has Changed set; an empty list gives
            // false. Setting it assigns the same value to every row.
            get
            {
                bool changed = false;
                foreach (IWSD9TransmitterTest test in this)
                {
                    changed |= test.Changed;
                }

                return changed;
            }
            set
            {
                foreach (IWSD9TransmitterTest test in this)
                {
                    test.Changed = value;
                }
            }
        }

        public bool TxmConstantsChanged { get; set; }

        public TestedTxmTypeEnum TestedTransmitterType { get; set; }
        public bool EthernetCard { get; set; }

        public Controls.WSD9AutoTest AutoTest { get; set; }
        /// <summary>
        /// Set by both MakeTransmitterBackup and MakeTransmitterRestore, but only the backup
        /// completion handler reads it.
        /// </summary>
        public bool BackupSilent { get; set; }


        /// <summary>
        /// Get or set the current Test
        /// </summary>
        public IWSD9TransmitterTest CurrentTest { get; set; }



        // Actually made for Adding and SimulatingTest but needed for all the Test.
        public WSD9Item TxmSerialNumber { get; set; }
        /// <summary>
        /// Backup and restore items, looked up on first use and cached here.
        /// </summary>
        public WSD9Item TxmBackup { get; set; }
        public WSD9Item TxmRestore { get; set; }
        public WSD9Item SimSerialNumber { get; set; }
        public string Calibrators { get; set; }
        public string Laboratory { get; set; }

        /// <summary>
        /// Summary over Test rows only. Failed wins if any test failed; otherwise any test that is
        /// NotQualified, DoNotQualify or another value gives NotQualified; otherwise the result is
        /// Passed. Examples: 6 passed and 1 failed gives Failed, 6 passed and 1 not qualified gives
        /// NotQualified, and all 7 passed gives Passed. With no Test rows both counters stay zero,
        /// so the result is Passed.
        /// </summary>
        public TestQualifyingEnum Qualification
        {
            get
            {
                TestQualifyingEnum qualification = TestQualifyingEnum.DoNotQualify;
                List<IWSD9TransmitterTest> tests = GetAllTests();

                int cntPassed = 0;
                int cntFailed = 0;
                int cntNotQualified = 0;

                foreach (IWSD9TransmitterTest test in tests)
                {
                    switch (test.Qualification)
                    {
                        case TestQualifyingEnum.NotQualified:
                            ++cntNotQualified;
                            break;
                        case TestQualifyingEnum.Passed:
                            ++cntPassed;
                            break;
                        case TestQualifyingEnum.Failed:
                            ++cntFailed;
                            break;
                        case TestQualifyingEnum.DoNotQualify:
                        default:
                            // DoNotQualify and any other value count as not yet qualified.
                            ++cntNotQualified;
                            break;
                    }
                }

                if (cntNotQualified > 0) { qualification = TestQualifyingEnum.NotQualified; }
                // A failure overrides the NotQualified set just above, so Failed is reported even
                // while other tests are still unqualified.
                if (cntFailed > 0) 
                { 
                    qualification = TestQualifyingEnum.Failed; 
                }
                else if (cntNotQualified == 0)
                {
                    qualification = TestQualifyingEnum.Passed;
                }
                
                return qualification;
            }
        }
        public string TxmTesterLogFileName { get; private set; }
        #endregion
    }
}
