/*
 * Runs the WSD9 drive test by handing the work to a WSD9DriveCalibration object and managing the
 * UI around it. A state value controls which buttons are enabled, whether the progress bar and
 * label are shown, and whether the tester form's menu and toolbar are usable. During a run, the
 * control subscribes to the calibration's events, and the handlers for start error, finish, comm
 * error and abort unsubscribe again. Finish, comm error and Abort() are passed on to listeners
 * through OnTestFinished, OnTestComError and OnTestAborted. TesterForm must be assigned before
 * InitializeTest, because the transmitter, simulator, localizer and settings are all reached
 * through it. InitializeTest must run before StartTest, LoadTest, SaveTest or Qualification,
 * because it creates DriveCalibration.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Globalization;

using TelsaVan;
using static TelsaVan.WSD9AsyncCom;
using SolsaVio;
using WSD9DMXDisplay;

using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using C1.Win.C1Sizer;
using C1.Win.C1Input;
using C1.C1Excel;

namespace GalvoRo.SpecialFunctions.TxmTester.TestDrive
{
    public partial class WSD9TestDrive : UserControl, IWSD9TransmitterTest
    {
        #region Localization

        /// <summary>
        /// These keys are looked up through the localizer: HSecForm names the section for strings
        /// specific to this test, and HSecApplication names the section for strings shared across
        /// the application, such as the message box button names.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9TestDrive";
        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutAbortTTip = "butAbortTTip";
        private const string HKeymsgCommError = "msgCommError";
        private const string HKeymsgAborted = "msgAborted";

        /// <summary>
        /// Only the Start and Abort tooltips are localized here; ChangeTheme calls this after
        /// switching the thread culture.
        /// </summary>
        public void SetLanguage()
        {
            butAbort.ToolTipText = GetText(HKeybutAbortTTip);
            butStart.ToolTipText = GetText(HKeybutStartTTip);
        }

        private string GetText(string key)
        {
            // Needs TesterForm to be set, since TransmitterTests is null without it and this call
            // would then throw.
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }


        /// <summary>
        /// Applies the window theme from the shared settings, sets the current thread's culture
        /// from the configured UI culture name, and then refreshes the localized tooltips.
        /// </summary>
        private void ChangeTheme()
        {
            // Change the theme according to the settings for the control
            TransmitterTests.Settings.SetWindowTheme(this);

            // Take care of the language
            Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }

        #endregion Localization

        #region WSD9TestDrive - Constructor

        /// <summary>
        /// Only the designer controls are built here; Setup and DriveCalibration stay null until
        /// InitializeTest is called.
        /// </summary>
        public WSD9TestDrive()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Handling of IWSD9TransmitterTest

        /// <summary>
        /// Initializes the test
        /// </summary>
        public void InitializeTest()
        {
            // FormLoading stays true while setup, calibration creation and theming run, and is
            // cleared afterwards; this file only writes the flag.
            FormLoading = true;

            // Setup can be null if no matching setup test is registered, and it is passed to the
            // calibration as it is.
            Setup = GetSetup();
            // The calibration starts in mode None; StartTest switches it to CheckSettings. It
            // receives this control, whose public properties expose the progress bar, progress
            // label, buttons and result grid.
            DriveCalibration = new WSD9DriveCalibration(Simulator, Transmitter, TransmitterTests.Localizer, Setup, this, WSD9DriveCalibration.DriveCalModeEnum.None);

            ChangeTheme();

            FormLoading = false;
        }

        /// <summary>
        /// Get the test setup element
        /// </summary>
        /// <returns></returns>
        private WSD9TestDriveSetup GetSetup()
        {
            // The type check is an exact match, so a subclass of WSD9TestDriveSetup would not be
            // found. The first match ends the loop, and null is returned when there is none.
            WSD9TestDriveSetup ret = null;

            foreach (IWSD9TransmitterTest tst in TransmitterTests)
            {
                if (tst.GetType() == typeof(WSD9TestDriveSetup))
                {
                    ret = tst as WSD9TestDriveSetup;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Prepares the test in idle state
        /// </summary>
        /// <returns></returns>
        public TestStateEnum Start()
        {
            // This only resets to Idle and refreshes the UI; no calibration work starts here.
            State = StateEnum.Idle;
            HandleButtons();

            return TestStateEnum.Idle;
        }

        /// <summary>
        /// Starts the test
        /// </summary>
        /// <returns></returns>
        public TestStateEnum StartTest()
        {
            // Handlers are attached before Start so that events raised while the calibration
            // starts are already received.
            DriveCalibration.CalibrationMode = WSD9DriveCalibration.DriveCalModeEnum.CheckSettings;

            AttachDriveCalibrationEvents();

            if (DriveCalibration.Start())
            {
                // SetZeroDrive is the first busy state, so HandleButtons then enables Abort,
                // disables Start and shows the progress bar and label.
                State = StateEnum.SetZeroDrive;
            }
            else
            {
                State = StateEnum.Idle;
            }

            // Marks the test data as modified.
            Changed = true;

            HandleButtons();

            // Executing is returned whether or not the calibration started; TestState reports the
            // state actually reached.
            return TestStateEnum.Executing;
        }

        public TestStateEnum Abort()
        {
            // State is set before the calibration is told to abort. Events are detached only after
            // the Abort call, so anything the calibration raises synchronously from Abort still
            // reaches the handlers.
            State = StateEnum.AbortedByUser;

            if (DriveCalibration != null)
            {
                DriveCalibration.Abort();
            }

            DetachDriveCalibrationEvents();

            HandleButtons();
            // ShowAbortedByUser shows the message and then sets State to Idle. For example, State
            // goes AbortedByUser, then Idle inside this call, so TestState on the next line
            // returns Idle.
            ShowAbortedByUser();

            // Listeners are notified only after the abort message has been shown and the UI
            // refreshed.
            OnTestAborted?.Invoke(this, new WSD9TransmitterTestEventArgs(this));

            return TestState;
        }

        #endregion Handling of IWSD9TransmitterTest

        #region Event Handling of ISimDriveCalibration

        /// <summary>
        /// Attached together in StartTest; the handlers for start error, finish, comm error and
        /// user abort each remove all five again, so a later start does not subscribe twice.
        /// </summary>
        private void AttachDriveCalibrationEvents()
        {
            if (DriveCalibration != null)
            {
                DriveCalibration.OnAbortedByUser += DriveCalibration_OnAbortedByUser;
                DriveCalibration.OnCommError += DriveCalibration_OnCommError;
                DriveCalibration.OnFinished += DriveCalibration_OnFinished;
                DriveCalibration.OnStarted += DriveCalibration_OnStarted;
                DriveCalibration.OnStartError += DriveCalibration_OnStartError;
            }
        }

        private void DetachDriveCalibrationEvents()
        {
            if (DriveCalibration != null)
            {
                DriveCalibration.OnAbortedByUser -= DriveCalibration_OnAbortedByUser;
                DriveCalibration.OnCommError -= DriveCalibration_OnCommError;
                DriveCalibration.OnFinished -= DriveCalibration_OnFinished;
                DriveCalibration.OnStarted -= DriveCalibration_OnStarted;
                DriveCalibration.OnStartError -= DriveCalibration_OnStartError;
            }
        }

        /// <summary>
        /// The button routes into the same StartTest path that the tester framework uses.
        /// </summary>
        private void butStart_Click(object sender, EventArgs e)
        {
            StartTest();
        }

        private void butAbort_Click(object sender, EventArgs e)
        {
            Abort();
        }

        /// <summary>
        /// Only unsubscribes; State and buttons keep whatever StartTest set after Start returned.
        /// </summary>
        private void DriveCalibration_OnStartError(object sender, EventArgs e)
        {
            DetachDriveCalibrationEvents();

        }

        private void DriveCalibration_OnStarted(object sender, WSD9DriveCalibration.SimDriveCalibrationEventArgs e)
        {
        }

        /// <summary>
        /// Finishing sets Idle, not Ready, so TestState reports Idle afterwards. Listeners are
        /// notified after the buttons and menu are updated.
        /// </summary>
        private void DriveCalibration_OnFinished(object sender, WSD9DriveCalibration.SimDriveCalibrationEventArgs e)
        {
            DetachDriveCalibrationEvents();

            State = StateEnum.Idle;
            HandleButtons();

            OnTestFinished?.Invoke(this, new WSD9TransmitterTestEventArgs(this));
        }

        /// <summary>
        /// ShowCommError itself sets Idle and refreshes the buttons again. The OnTestComError event
        /// is raised only after its message has been shown.
        /// </summary>
        private void DriveCalibration_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            DetachDriveCalibrationEvents();

            State = StateEnum.Idle;
            ShowCommError();
            HandleButtons();

            OnTestComError?.Invoke(this, new WSD9TransmitterTestEventArgs(this));
        }


        /// <summary>
        /// An abort that comes from the calibration resets the UI silently: no message is shown and
        /// no OnTestAborted event is raised.
        /// </summary>
        private void DriveCalibration_OnAbortedByUser(object sender, EventArgs e)
        {
            DetachDriveCalibrationEvents();

            State = StateEnum.Idle;
            HandleButtons();
        }

        #endregion Event Handling of ISimDriveCalibration

        #region Functions

        /// <summary>
        /// The five test-phase states count as busy: Abort is enabled, Start is disabled and
        /// progress is visible. Every other state, including Ready through the default branch,
        /// gives the opposite.
        /// </summary>
        private void HandleButtons()
        {
            bool abort = false;

            switch (State)
            {
                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    abort = false;
                    break;
                case StateEnum.SetZeroDrive:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowFullScaleResults:
                case StateEnum.RunZeroDriveTest:
                case StateEnum.ShowZeroDriveResults:
                    abort = true;
                    break;
            }

            butAbort.Enabled = abort;
            butStart.Enabled = !abort;

            pbarProgress.Visible = abort;
            lblProgress.Visible = abort;

            HandleTesterFormMenu();
        }


        /// <summary>
        /// This is the inverse of the busy test in HandleButtons: the tester form's menu and
        /// toolbar are enabled only when the test is not in one of the five test-phase states.
        /// </summary>
        private void HandleTesterFormMenu()
        {
            bool res = false;

            switch (State)
            {
                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    res = true;
                    break;
                case StateEnum.SetZeroDrive:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowFullScaleResults:
                case StateEnum.RunZeroDriveTest:
                case StateEnum.ShowZeroDriveResults:
                    res = false;
                    break;
            }

            // The arguments are passed as they stand; both calls need TesterForm to be set.
            TesterForm.HandleMenu(-1, res, true);
            TesterForm.HandleToolBar(res);
        }

        private void ShowCommError()
        {
            // Button captions come from the Application section, so every test shares the same
            // localized button names.
            HtmlMessageBox msg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

            string message = GetText(HKeymsgCommError);
            // The caption is TestName, which stays null unless the owner sets it.
            string cap = TestName;

            msg.Show(this, message, cap, MessageBoxButtons.OK, MessageBoxIcon.Error);

            State = StateEnum.Idle;

            HandleButtons();
        }

        private void ShowAbortedByUser()
        {
            HtmlMessageBox msg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

            string message = GetText(HKeymsgAborted);
            string cap = TestName;
            // This abort message takes the tester form's visual style; the comm-error message does
            // not set one.
            msg.VisualStyle = TesterForm.VisualStyle;
            msg.Show(this, message, cap, MessageBoxButtons.OK, MessageBoxIcon.Error);

            State = StateEnum.Idle;

            HandleButtons();
        }

        #endregion Functions

        #region Test Specifications (Form, xml, Excel)

        public string TestName { get; set; }
        public string DisplayName { get; set; }
        public string TestToolTip { get; set; }
        public int TestImageIndex { get; set; }
        public WSD9FormTxmTester TesterForm { get; set; }
        /// <summary>
        /// Resolved through TesterForm on every access and returns null while no form is attached,
        /// which also makes Transmitter and Simulator null.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null)
                    return TesterForm.TransmitterTests;
                else
                    return null;
            }
        }

        /// <summary>
        /// Each busy phase maps to Executing, Ready maps to Finished and AbortedByUser keeps its
        /// own value. Any other value leaves the initial Idle.
        /// </summary>
        public TestStateEnum TestState
        {
            get
            {
                TestStateEnum ret = TestStateEnum.Idle;

                switch (State)
                {
                    case StateEnum.Idle:
                        ret = TestStateEnum.Idle;
                        break;
                    case StateEnum.SetZeroDrive:
                    case StateEnum.RunFullScaleTest:
                    case StateEnum.ShowFullScaleResults:
                    case StateEnum.RunZeroDriveTest:
                    case StateEnum.ShowZeroDriveResults:
                        ret = TestStateEnum.Executing;
                        break;
                    case StateEnum.Ready:
                        ret = TestStateEnum.Finished;
                        break;
                    case StateEnum.AbortedByUser:
                        ret = TestStateEnum.AbortedByUser;
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// Both results Passed gives Passed; otherwise any Failed gives Failed; otherwise any
        /// NotQualified gives NotQualified; anything else gives DoNotQualify. For example, Passed
        /// with NotQualified gives NotQualified, Failed with NotQualified gives Failed, and Passed
        /// with DoNotQualify gives DoNotQualify.
        /// </summary>
        public TestQualifyingEnum Qualification
        {
            get
            {

                TestQualifyingEnum fullScaleQual = DriveCalibration.FullScaleDriveTestQualification;
                TestQualifyingEnum nullScaleQual = DriveCalibration.NullDriveTestQualification;

                TestQualifyingEnum ret = TestQualifyingEnum.DoNotQualify;

                if (fullScaleQual == TestQualifyingEnum.Passed && nullScaleQual == TestQualifyingEnum.Passed)
                {
                    ret = TestQualifyingEnum.Passed;
                }
                else if (fullScaleQual == TestQualifyingEnum.Failed || nullScaleQual == TestQualifyingEnum.Failed)
                {
                    ret = TestQualifyingEnum.Failed;
                }
                else if (fullScaleQual == TestQualifyingEnum.NotQualified || nullScaleQual == TestQualifyingEnum.NotQualified)
                {
                    ret = TestQualifyingEnum.NotQualified;
                }
                return ret;
            }
            // Writes the same value into both partial results, so reading back returns that value
            // for Passed, Failed, NotQualified and DoNotQualify alike.
            set
            {
                DriveCalibration.FullScaleDriveTestQualification = value;
                DriveCalibration.NullDriveTestQualification = value;
            }
        }

        public bool Changed { get; set; }

        #endregion Test Specifications (Form, xml, Excel)

        #region Properties


        public TestTypeEnum TestType { get; set; }
        /// <summary>
        /// These element names are shared by LoadTest and SaveTest, so renaming one leaves
        /// previously saved nodes unreadable under the new name. Keys ending in 100 hold full-scale
        /// drive values and keys ending in 0 hold zero drive values.
        /// </summary>
        private const string XKEY_SensorVoltageA100 = "SensorVoltageA100";
        private const string XKEY_SensorVoltageB100 = "SensorVoltageB100";
        private const string XKEY_ElapsedTime100 = "ElapsedTime100";
        private const string XKEY_DriveLevel100 = "DriveLevel100";
        private const string XKEY_DriveVoltage100 = "DriveVoltage100";
        private const string XKEY_FullScaleDriveTestQualification = "FullScaleDriveTestQualification";

        private const string XKEY_SensorVoltageA0 = "SensorVoltageA0";
        private const string XKEY_SensorVoltageB0 = "SensorVoltageB0";
        private const string XKEY_ElapsedTime0 = "ElapsedTime0";
        private const string XKEY_DriveLevel0 = "DriveLevel0";
        private const string XKEY_DriveVoltage0 = "DriveVoltage0";
        private const string XKEY_NullDriveTestQualification = "NullDriveTestQualification";

        public bool TxmConstantsChanged { get; set; }

        /// <summary>
        /// The drive-voltage values are loaded against this object's counterpart Simulator, while
        /// the sensor, time and level values use Transmitter.
        /// </summary>
        public IWSD9Transmitter Transmitter
        {
            get
            {
                if (TransmitterTests != null)
                    return TransmitterTests.Transmitter;
                else
                    return null;
            }
        }


        public IWSD9Transmitter Simulator
        {
            get
            {
                if (TransmitterTests != null)
                    return TransmitterTests.Simulator;
                else
                    return null;
            }
        }

        public bool FormLoading { get; set; }
        /// <summary>
        /// This is the single state variable that drives the buttons, menu, TestState and the
        /// message handlers.
        /// </summary>
        public StateEnum State { get; set; }

        public WSD9TestDriveSetup Setup { get; set; }

        public WSD9DriveCalibration DriveCalibration { get; set; }

        /// <summary>
        /// Reference to the testers progress bar
        /// </summary>
        public ProgressBar ProgressBar
        {
            get
            {
                return pbarProgress;
            }
        }

        /// <summary>
        /// Reference to the test progress label
        /// </summary>
        public C1Label ProgressLabel
        {
            get
            {
                return lblProgress;
            }
        }

        /// <summary>
        /// Reference to the testers start button
        /// </summary>
        public InputButton StartButton
        {
            get
            {
                return butStart;
            }
        }

        /// <summary>
        /// Reference to the testers abort button
        /// </summary>
        public InputButton AbortButton
        {
            get
            {
                return butAbort;
            }
        }


        /// <summary>
        /// Reference to the testers report sheet
        /// </summary>
        public C1FlexGrid ReportSheet
        {
            get
            {
                return fgResults;
            }
        }

        /// <summary>
        /// The busy values follow the test sequence from SetZeroDrive to ShowZeroDriveResults.
        /// Within this control only Idle, SetZeroDrive and AbortedByUser are ever assigned.
        /// </summary>
        public enum StateEnum
        {
            /// <summary>
            /// Idle
            /// </summary>
            Idle,
            /// <summary>
            /// Set the transmitter to zero drive
            /// </summary>
            SetZeroDrive,
            /// <summary>
            /// Run the full scale drive test
            /// </summary>
            RunFullScaleTest,
            /// <summary>
            /// Show the full scale results to the user and wait for OK
            /// </summary>
            ShowFullScaleResults,
            /// <summary>
            /// Run the zero drive test 
            /// </summary>
            RunZeroDriveTest,
            /// <summary>
            /// Show the zero drive results to the user and wait for OK
            /// </summary>
            ShowZeroDriveResults,
            /// <summary>
            /// Set when the test finishes successfully
            /// </summary>
            Ready,
            /// <summary>
            /// Set the to idle after the user aborted the test
            /// </summary>
            AbortedByUser
        }

        #endregion Properties

        #region Error Handling

        /// <summary>
        /// Accesses the localized error info
        /// </summary>
        public Exception Error { get; set; }

        #endregion Error Handling

        #region Event Handling

        /// <summary>
        /// These events are raised from the calibration's finish handler, from Abort, and from the
        /// calibration's comm-error handler, each carrying this test in its event args.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;
        public event OnTestAbortedEventHandler OnTestAborted;
        public event OnTestComErrorEventHandler OnTestComError;

        #endregion Event Handling

        #region Load/Save Excel/Xml

        /// <summary>
        /// Load test data constants from xml node
        /// </summary>
        /// <param name="testNode">The xml node to load from</param>
        /// <returns>True if successful</returns>
        public bool LoadTest(XmlNode testNode)
        {
            // The result starts false, so a null node returns false without touching Error.
            bool ret = false;

            if (testNode == null)
                return ret;

            try
            {
                XmlNode node = null;
                string val = string.Empty;

                // The result is combined with &=, so a failed value load makes the result false
                // but loading continues with the remaining values.
                ret = true;
                // Error is cleared up front, so after a successful load it is null and after an
                // exception it holds that exception.
                Error = null;

                // Test for pos. full drive
                node = WSD9Xml.GetNode(testNode, XKEY_SensorVoltageA100);
                ret &= DriveCalibration.SensorVoltageA100.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_SensorVoltageB100);
                ret &= DriveCalibration.SensorVoltageB100.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_ElapsedTime100);
                ret &= DriveCalibration.ElapsedTime100.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_DriveLevel100);
                ret &= DriveCalibration.DriveLevel100.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_DriveVoltage100);
                // Drive voltage is interpreted against the simulator, unlike the transmitter-based
                // values before it.
                ret &= DriveCalibration.DriveVoltage100.Load(node, Simulator);

                val = WSD9Xml.GetNodeValue(testNode, XKEY_FullScaleDriveTestQualification);
                // The text is parsed case-insensitively, so "passed" gives Passed. Text that is
                // not a member name makes Enum.Parse throw; the catch then returns false, and the
                // zero drive values below are not loaded.
                DriveCalibration.FullScaleDriveTestQualification = (TestQualifyingEnum)Enum.Parse(typeof(TestQualifyingEnum), val, true);

                // Test for zero drive
                node = WSD9Xml.GetNode(testNode, XKEY_SensorVoltageA0);
                ret &= DriveCalibration.SensorVoltageA0.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_SensorVoltageB0);
                ret &= DriveCalibration.SensorVoltageB0.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_ElapsedTime0);
                ret &= DriveCalibration.ElapsedTime0.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_DriveLevel0);
                ret &= DriveCalibration.DriveLevel0.Load(node, Transmitter);

                node = WSD9Xml.GetNode(testNode, XKEY_DriveVoltage0);
                ret &= DriveCalibration.DriveVoltage0.Load(node, Simulator);

                val = WSD9Xml.GetNodeValue(testNode, XKEY_NullDriveTestQualification);
                // Same parsing as for the full-scale result; it is the last step, so a failure
                // here leaves all other values already loaded.
                DriveCalibration.NullDriveTestQualification = (TestQualifyingEnum)Enum.Parse(typeof(TestQualifyingEnum), val, true);
            }
            catch (Exception ex)
            {
                Error = ex;
                ret = false;
            }
            return ret;

        }

        /// <summary>
        /// Save current test data into the provided node
        /// </summary>
        /// <param name="testNode">The node to save to</param>
        /// <returns>True if successful</returns>
        public bool SaveTest(XmlNode testNode)
        {
            // The result starts false, so a null node returns false without touching Error.
            bool ret = false;

            if (testNode == null)
                return ret;

            try
            {
                XmlNode nod = null;
                Error = null;

                // As in LoadTest, one failed save makes the result false, but the remaining nodes
                // are still written.
                ret = true;

                // Test for pos. full drive
                nod = WSD9Xml.CreateNode(testNode, XKEY_SensorVoltageA100);
                ret &= DriveCalibration.SensorVoltageA100.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_SensorVoltageB100);
                ret &= DriveCalibration.SensorVoltageB100.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_ElapsedTime100);
                ret &= DriveCalibration.ElapsedTime100.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_DriveLevel100);
                ret &= DriveCalibration.DriveLevel100.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_DriveVoltage100);
                ret &= DriveCalibration.DriveVoltage100.Save(nod);

                // The qualification is stored as the enum member name, which LoadTest reads back
                // with Enum.Parse; this step does not affect the returned result.
                nod = WSD9Xml.CreateNode(testNode, XKEY_FullScaleDriveTestQualification, DriveCalibration.FullScaleDriveTestQualification.ToString());

                // Test for null drive
                nod = WSD9Xml.CreateNode(testNode, XKEY_SensorVoltageA0);
                ret &= DriveCalibration.SensorVoltageA0.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_SensorVoltageB0);
                ret &= DriveCalibration.SensorVoltageB0.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_ElapsedTime0);
                ret &= DriveCalibration.ElapsedTime0.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_DriveLevel0);
                ret &= DriveCalibration.DriveLevel0.Save(nod);

                nod = WSD9Xml.CreateNode(testNode, XKEY_DriveVoltage0);
                ret &= DriveCalibration.DriveVoltage0.Save(nod);

                // An exception from any node creation stops saving, and the catch stores it in
                // Error and returns false.
                nod = WSD9Xml.CreateNode(testNode, XKEY_NullDriveTestQualification, DriveCalibration.NullDriveTestQualification.ToString());
            }

            catch (Exception ex)
            {
                Error = ex;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// This passes straight through to the calibration, so DriveCalibration must already exist.
        /// </summary>
        public bool ShowTestData()
        {
            return DriveCalibration.ShowTestData();
        }

        /// <summary>
        /// The report sheet is filled entirely by the calibration object.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            return DriveCalibration.CreateExelReport(excelSheet);
        }
        #endregion Load/Save Excel/Xml
    }
}
