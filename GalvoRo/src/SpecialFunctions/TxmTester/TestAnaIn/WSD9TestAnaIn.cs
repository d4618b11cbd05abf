/*
 * Runs a voltage test on up to two analog inputs of the transmitter under test, with one
 * WSD9AnaInCalibration object per enabled input doing the measuring. StartTest reads the shared
 * setup, builds the calibration objects through InitializeTest, subscribes to their events and
 * starts them. The handlers for those events move State, and State alone decides which buttons,
 * progress controls and tester-form menu items are enabled. When every calibration has finished,
 * OnTestFinished is raised. The same calibration objects are the source and target for XML save
 * and load and for the Excel report, and their two qualifications are merged into one result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml;

using C1.C1Excel;
using C1.Win.C1Ribbon;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;

using TelsaVan;
using SolsaVio;

namespace GalvoRo.SpecialFunctions.TxmTester.TestAnaIn
{
    public partial class WSD9TestAnaIn : UserControl, IWSD9TransmitterTest
    {

        #region Constants

        /// <summary>
        /// HSec and HKey constants are section and key pairs passed to the localizer; the
        /// HSecApplication section holds texts shared across the application, and HSecForm holds
        /// texts for this control only.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9TestAnaIn";
        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutAbortTTip = "butAbortTTip";
        private const string HKeymsgCommError = "msgCommError";
        private const string HKeymsgAborted = "msgAborted";

        /// <summary>
        /// Node names used when writing and reading XML for input 1; the set with suffix 2 below
        /// does the same for input 2, so both inputs' results can sit under one test node without
        /// clashing.
        /// </summary>
        private const string XKEY_ReferenceVoltages1 = "ReferenceVoltages1";
        private const string XKEY_MeasuredVoltages1 = "MeasuredVoltages1";
        private const string XKEY_VoltageErrors1 = "VoltageErrors1";
        private const string XKEY_ErrorAverage1 = "ErrorAverage1";
        private const string XKEY_Qualification1 = "Qualification1";

        private const string XKEY_ReferenceVoltages2 = "ReferenceVoltages2";
        private const string XKEY_MeasuredVoltages2 = "MeasuredVoltages2";
        private const string XKEY_VoltageErrors2 = "VoltageErrors2";
        private const string XKEY_ErrorAverage2 = "ErrorAverage2";
        private const string XKEY_Qualification2 = "Qualification2";

        #endregion


        #region Enumerations

        /// <summary>
        /// Within this control only Idle, RunFullScaleTest and AbortedByUser are ever assigned.
        /// HandleButtons and TestState treat Initialize, RunFullScaleTest and ShowResults alike as
        /// running, and TestState maps Ready to Finished.
        /// </summary>
        public enum StateEnum
        {
            Idle,
            Initialize,
            RunFullScaleTest,
            ShowResults,
            Ready,
            AbortedByUser
        }

        #endregion


        #region Constructor

        public WSD9TestAnaIn()
        {
            InitializeComponent();
        }

        #endregion


        #region Localization


        /// <summary>
        /// Re-reads the tooltip texts of the two buttons from the localizer, so it must be called
        /// again after the UI language changes.
        /// </summary>
        public void SetLanguage()
        {
            butAbort.ToolTipText = GetText(HKeybutAbortTTip);
            butStart.ToolTipText = GetText(HKeybutStartTTip);
        }

        private string GetText(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        #endregion


        #region Theme
        /// <summary>
        /// Applies the window theme, then sets the current thread's CurrentCulture from
        /// UICultureName, then reloads localized texts. SetLanguage comes last, after the culture
        /// has been set.
        /// </summary>
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);

            System.Threading.Thread thread = System.Threading.Thread.CurrentThread;

            thread.CurrentCulture = new System.Globalization.CultureInfo(TransmitterTests.Settings.UICultureName);

            SetLanguage();
        }

        #endregion


        #region Initialization

        /// <summary>
        /// FormLoading stays true while the calibration objects are being built and is cleared at
        /// the end. GridInitialized is reset so the results grid counts as not yet prepared for the
        /// new run. Each calibration object is handed this control, whose public properties expose
        /// the progress bar, label, buttons and result grid.
        /// </summary>
        public void InitializeTest()
        {

            FormLoading = true;
            GridInitialized = false;

            Setup = GetSetup();

            if (Setup.Voltage1TestEnabled)
            {
                // A new calibration object is built on every run. If an input is disabled on this
                // run, its object from an earlier run is dropped.
                Analog1InCalibration = new WSD9AnaInCalibration(Simulator
                                                              , Transmitter
                                                              , TransmitterTests.Localizer
                                                              , Setup
                                                              , this
                                                              , WSD9AnaInCalibration.AnaInCalModeEnum.AnaIn1Test);
            }
            else
            {
                Analog1InCalibration = null;
            }

            if (Setup.Voltage2TestEnabled)
            {
                // Same as input 1, but with AnaIn2Test mode, so events from this object carry a
                // mode that DetachEvents maps back to Analog2InCalibration.
                Analog2InCalibration = new WSD9AnaInCalibration(Simulator
                                                              , Transmitter
                                                              , TransmitterTests.Localizer
                                                              , Setup
                                                              , this
                                                              , WSD9AnaInCalibration.AnaInCalModeEnum.AnaIn2Test);
            }
            else
            {
                Analog2InCalibration = null;
            }

            // Run after the calibration objects exist; it does not depend on them, only on
            // TesterForm's settings.
            ChangeTheme();

            FormLoading = false;
        }


        /// <summary>
        /// Returns the first entry in the test list whose runtime type is exactly
        /// WSD9TestAnaInSetup; a subclass would not match. If no entry matches, the result is null.
        /// </summary>
        private WSD9TestAnaInSetup GetSetup()
        {
            WSD9TestAnaInSetup setup = null;

            foreach (IWSD9TransmitterTest test in TransmitterTests)
            {
                if (test.GetType() == typeof(WSD9TestAnaInSetup))
                {
                    setup = test as WSD9TestAnaInSetup;
                    break;
                }
            }

            return setup;
        }

        #endregion


        #region Start / Stop

        /// <summary>
        /// Only resets the state to Idle and refreshes the controls. No calibration runs until
        /// StartTest is called.
        /// </summary>
        public TestStateEnum Start()
        {
            State = StateEnum.Idle;

            HandleButtons();

            return TestStateEnum.Idle;
        }

        /// <summary>
        /// For GARDALIN transmitters the second input is switched off on the current Setup before
        /// InitializeTest runs. That keeps a second calibration from being built only when GetSetup
        /// yields the same setup object again.
        /// </summary>
        public TestStateEnum StartTest()
        {
            TestedTxmTypeEnum txmType = TransmitterTests.TestedTransmitterType;

            switch (txmType)
            {
                default:
                    break;

                case TestedTxmTypeEnum.GARDALIN:
                    Setup.Voltage2TestEnabled = false;
                    break;
            }

            // InitializeTest replaces both calibration objects, so handlers attached below always
            // go onto the new objects and never pile up on objects from an earlier run.
            this.InitializeTest();

            if (Setup.Voltage1TestEnabled)
            {
                // Events are attached before Start so that the OnStarted notification from the
                // calibration is not missed.
                AttachEvents(Analog1InCalibration);

                Analog1InCalibration.Start();
            }

            if (Setup.Voltage2TestEnabled)
            {
                AttachEvents(Analog2InCalibration);

                Analog2InCalibration.Start();
            }

            // Changed marks the test as modified, because new measurement data will be produced.
            Changed = true;

            HandleButtons();

            return TestStateEnum.Executing;
        }

        /// <summary>
        /// Aborts every calibration object that exists, then marks both inputs NotQualified through
        /// the Qualification setter. ShowAbortedByUser resets State to Idle before the return, so
        /// the TestState returned here maps to Idle, not AbortedByUser.
        /// </summary>
        public TestStateEnum Abort()
        {
            State = StateEnum.AbortedByUser;

            if (Analog1InCalibration != null)
            {
                Analog1InCalibration.Abort();
            }

            if (Analog2InCalibration != null)
            {
                Analog2InCalibration.Abort();
            }

            HandleButtons();

            // The setter writes NotQualified into each existing calibration. Reading Qualification
            // afterwards gives NotQualified when both inputs are enabled.
            Qualification = TestQualifyingEnum.NotQualified;

            ShowAbortedByUser();

            // Listeners receive this same test object in the event args.
            if (OnTestAborted != null)
            {
                WSD9TransmitterTestEventArgs args = new WSD9TransmitterTestEventArgs(this);

                OnTestAborted(this, args);
            }

            return TestState;
        }


        #endregion


        #region Events

        /// <summary>
        /// Subscribes all four calibration events. DetachEvents removes these same four handlers,
        /// so the two lists must be kept in step.
        /// </summary>
        private void AttachEvents(WSD9AnaInCalibration anaInCalibration)
        {
            anaInCalibration.OnAbortedByUser += new WSD9AnaInCalibration.OnAbortedByUserEventHandler(AnaInCalibration_OnAbortedByUser);
            anaInCalibration.OnCommError += new WSD9AnaInCalibration.OnCommErrorEventHandler(AnaInCalibration_OnCommError);
            anaInCalibration.OnFinished += new WSD9AnaInCalibration.OnFinishedEventHandler(AnaInCalibration_OnFinished);
            anaInCalibration.OnStarted += new WSD9AnaInCalibration.OnStartedEventHandler(AnaInCalibration_OnStarted);
        }

        /// <summary>
        /// The calibration object is chosen by the mode carried in the event args, not by the
        /// sender. None and any unknown mode detach nothing. Removing a newly built delegate works
        /// because delegates compare equal when their target and method match.
        /// </summary>
        private void DetachEvents(WSD9AnaInCalibration.AnaInCalModeEnum calibrationMode)
        {
            WSD9AnaInCalibration anaInCalibration;

            switch (calibrationMode)
            {
                default:
                case WSD9AnaInCalibration.AnaInCalModeEnum.None:
                    anaInCalibration = null;
                    break;

                case  WSD9AnaInCalibration.AnaInCalModeEnum.AnaIn1Test:
                    anaInCalibration = Analog1InCalibration;
                    break;

                case WSD9AnaInCalibration.AnaInCalModeEnum.AnaIn2Test:
                    anaInCalibration = Analog2InCalibration;
                    break;
            }

            if (anaInCalibration != null)
            {
                anaInCalibration.OnAbortedByUser -= new WSD9AnaInCalibration.OnAbortedByUserEventHandler(AnaInCalibration_OnAbortedByUser);
                anaInCalibration.OnCommError -= new WSD9AnaInCalibration.OnCommErrorEventHandler(AnaInCalibration_OnCommError);
                anaInCalibration.OnFinished -= new WSD9AnaInCalibration.OnFinishedEventHandler(AnaInCalibration_OnFinished);
                anaInCalibration.OnStarted -= new WSD9AnaInCalibration.OnStartedEventHandler(AnaInCalibration_OnStarted);
            }
        }

        #endregion


        #region Form Control

        /// <summary>
        /// Start and Abort are mutually exclusive: Abort is enabled only in the running states, and
        /// Start only outside them. The progress bar and label are shown only while running. Ready
        /// falls into the default branch and counts as not running.
        /// </summary>
        private void HandleButtons()
        {
            bool runningState = false;

            switch (State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowResults:
                    runningState = true;
                    break;

                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    runningState = false;
                    break;
            }

            butAbort.Enabled = runningState;
            butStart.Enabled = !runningState;

            pbarProgress.Visible = runningState;
            lblProgress.Visible = runningState;

            HandleTesterFormMenu();

        }

        /// <summary>
        /// Uses the opposite mapping to HandleButtons: the tester form's menu and toolbar are
        /// enabled only while this test is not running, so no other action can begin during a
        /// measurement.
        /// </summary>
        private void HandleTesterFormMenu()
        {
            bool runningState = false;

            switch (State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowResults:
                    runningState = false;
                    break;

                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    runningState = true;
                    break;
            }

            TesterForm.HandleMenu(-1, runningState, true);
            TesterForm.HandleToolBar(runningState);
        }


        /// <summary>
        /// The button names for the message box come from the application-wide section. The box
        /// title is the test's name.
        /// </summary>
        private void ShowCommError()
        {
            HtmlMessageBox messageBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

            string msg = GetText(HKeymsgCommError);
            string caption = TestName;

            messageBox.Show(this,
                            msg,
                            caption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop);

            // After the user confirms the message, the test returns to Idle, which enables Start
            // again.
            State = StateEnum.Idle;

            HandleButtons();
        }

        /// <summary>
        /// Unlike ShowCommError, this one also copies the tester form's visual style onto the
        /// message box.
        /// </summary>
        private void ShowAbortedByUser()
        {
            HtmlMessageBox messageBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

            string msg = GetText(HKeymsgAborted);
            string caption = TestName;

            messageBox.VisualStyle = TesterForm.VisualStyle;

            messageBox.Show(this,
                            msg,
                            caption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop);

            State = StateEnum.Idle;

            HandleButtons();

        }

        #endregion


        #region Storage

        /// <summary>
        /// Returns false at once for a null node. Otherwise the two inputs are saved in turn, and
        /// any exception is stored in Error and turns the result into false. Error is cleared at
        /// the start, so a successful save leaves it null.
        /// </summary>
        public bool SaveTest(XmlNode testNode)
        {
            bool saved = false;

            if (testNode == null)
            {
                return saved;
            }

            try
            {
                Error = null;
                saved = true;

                // With &= the right-hand call always runs, so input 2 is still saved when input 1
                // reports false. The result is true only if both report true.
                saved &= SaveAnaIn1Calibration(testNode);

                saved &= SaveAnaIn2Calibration(testNode);
            }
            catch (Exception ex)
            {
                Error = ex;

                saved = false;
            }

            return saved;
        }

        /// <summary>
        /// Does nothing and returns true when input 1 has no calibration object, which is the case
        /// when it was disabled on the last InitializeTest. Voltage lists are saved straight under
        /// testNode with their key, while the average and the qualification each get their own
        /// child node first.
        /// </summary>
        private bool SaveAnaIn1Calibration(XmlNode testNode)
        {
            XmlNode subNode = null;

            bool saved = true;

            if (Analog1InCalibration != null)
            {
                // The user's notes are stored on the measured-voltage entries so they are written
                // out with that list. LoadCurrent1Calibration copies them back the other way after
                // loading.
                for (int i = 0; i < Analog1InCalibration.VoltageTestCount; i++)
                {
                    Analog1InCalibration.MeasuredVoltages[i].Note = Analog1InCalibration.VoltageNotes[i];
                }

                saved &= Analog1InCalibration.ReferenceVoltages.Save(testNode, XKEY_ReferenceVoltages1);

                saved &= Analog1InCalibration.MeasuredVoltages.Save(testNode, XKEY_MeasuredVoltages1);

                saved &= Analog1InCalibration.VoltageErrors.Save(testNode, XKEY_VoltageErrors1);

                subNode = WSD9Xml.CreateNode(testNode, XKEY_ErrorAverage1);
                saved &= Analog1InCalibration.ErrorAverage.Save(subNode);

                subNode = WSD9Xml.CreateNode(testNode, XKEY_Qualification1);
                saved &= Analog1InCalibration.Qualification.Save(subNode);
            }

            return saved;
        }

        /// <summary>
        /// Mirror of SaveAnaIn1Calibration for input 2, using the keys with suffix 2. It returns
        /// true without writing anything when input 2 has no calibration object.
        /// </summary>
        private bool SaveAnaIn2Calibration(XmlNode testNode)
        {
            XmlNode subNode = null;

            bool saved = true;

            if (Analog2InCalibration != null)
            {
                for (int i = 0; i < Analog2InCalibration.VoltageTestCount; i++)
                {
                    Analog2InCalibration.MeasuredVoltages[i].Note = Analog2InCalibration.VoltageNotes[i];
                }

                saved &= Analog2InCalibration.ReferenceVoltages.Save(testNode, XKEY_ReferenceVoltages2);

                saved &= Analog2InCalibration.MeasuredVoltages.Save(testNode, XKEY_MeasuredVoltages2);

                saved &= Analog2InCalibration.VoltageErrors.Save(testNode, XKEY_VoltageErrors2);

                subNode = WSD9Xml.CreateNode(testNode, XKEY_ErrorAverage2);
                saved &= Analog2InCalibration.ErrorAverage.Save(subNode);

                subNode = WSD9Xml.CreateNode(testNode, XKEY_Qualification2);
                saved &= Analog2InCalibration.Qualification.Save(subNode);
            }

            return saved;
        }



        /// <summary>
        /// Same pattern as SaveTest: null node gives false, every step runs, and an exception is
        /// caught into Error. Data are loaded only into calibration objects that exist, so
        /// InitializeTest must have run with the matching inputs enabled.
        /// </summary>
        public bool LoadTest(XmlNode testNode)
        {
            bool loaded = false;

            if (testNode == null)
            {
                return loaded;
            }

            try
            {
                loaded = true;
                Error = null;

                loaded &= LoadCurrent1Calibration(testNode);

                loaded &= LoadCurrent2Calibration(testNode);
            }
            catch (Exception ex)
            {
                Error = ex;

                loaded = false;
            }

            return loaded;
        }


        /// <summary>
        /// Reference voltages are loaded against the Simulator and then given the unit of
        /// SimVoltageOutValue. Measured voltages, errors and the average are loaded against the
        /// Transmitter and given the unit of TxmAnaInValue. The qualification is loaded last, and
        /// then the notes are copied back into VoltageNotes.
        /// </summary>
        private bool LoadCurrent1Calibration(XmlNode testNode)
        {
            XmlNode subNode = null;

            bool load = true;

            if (Analog1InCalibration != null)
            {

                load &= Analog1InCalibration.ReferenceVoltages.Load(testNode, XKEY_ReferenceVoltages1, Simulator);
                Analog1InCalibration.ReferenceVoltages.ChangeUnit(Analog1InCalibration.SimVoltageOutValue,
                                                                  0);

                load &= Analog1InCalibration.MeasuredVoltages.Load(testNode, XKEY_MeasuredVoltages1, Transmitter);
                Analog1InCalibration.MeasuredVoltages.ChangeUnit(Analog1InCalibration.TxmAnaInValue,
                                                                 0);

                load &= Analog1InCalibration.VoltageErrors.Load(testNode, XKEY_VoltageErrors1, Transmitter);
                Analog1InCalibration.VoltageErrors.ChangeUnit(Analog1InCalibration.TxmAnaInValue,
                                                              0);


                // Looks up the child node that SaveAnaIn1Calibration created under the same key.
                subNode = WSD9Xml.GetNode(testNode, XKEY_ErrorAverage1);
                load &= Analog1InCalibration.ErrorAverage.Load(subNode, Transmitter);
                Analog1InCalibration.ErrorAverage.ChangeUnit(Analog1InCalibration.TxmAnaInValue,
                                                             0);

                subNode = WSD9Xml.GetNode(testNode, XKEY_Qualification1);
                load &= Analog1InCalibration.Qualification.Load(subNode, Transmitter);

                for (int i = 0; i < Analog1InCalibration.VoltageTestCount; i++)
                {
                    Analog1InCalibration.VoltageNotes[i] = Analog1InCalibration.MeasuredVoltages[i].Note;
                }

            }




            return load;
        }

        /// <summary>
        /// Mirror of LoadCurrent1Calibration for input 2 and the keys with suffix 2. It returns
        /// true without reading anything when input 2 has no calibration object.
        /// </summary>
        private bool LoadCurrent2Calibration(XmlNode testNode)
        {
            XmlNode subNode = null;

            bool load = true;

            if (Analog2InCalibration != null)
            {

                load &= Analog2InCalibration.ReferenceVoltages.Load(testNode, XKEY_ReferenceVoltages2, Simulator);
                Analog2InCalibration.ReferenceVoltages.ChangeUnit(Analog2InCalibration.SimVoltageOutValue,
                                                                  0);

                load &= Analog2InCalibration.MeasuredVoltages.Load(testNode, XKEY_MeasuredVoltages2, Transmitter);
                Analog2InCalibration.MeasuredVoltages.ChangeUnit(Analog2InCalibration.TxmAnaInValue,
                                                                 0);

                load &= Analog2InCalibration.VoltageErrors.Load(testNode, XKEY_VoltageErrors2, Transmitter);
                Analog2InCalibration.VoltageErrors.ChangeUnit(Analog2InCalibration.TxmAnaInValue,
                                                              0);


                subNode = WSD9Xml.GetNode(testNode, XKEY_ErrorAverage2);
                load &= Analog2InCalibration.ErrorAverage.Load(subNode, Transmitter);
                Analog2InCalibration.ErrorAverage.ChangeUnit(Analog2InCalibration.TxmAnaInValue,
                                                             0);

                subNode = WSD9Xml.GetNode(testNode, XKEY_Qualification2);
                load &= Analog2InCalibration.Qualification.Load(subNode, Transmitter);

                for (int i = 0; i < Analog2InCalibration.VoltageTestCount; i++)
                {
                    Analog2InCalibration.VoltageNotes[i] = Analog2InCalibration.MeasuredVoltages[i].Note;
                }

            }

            return load;
        }


        /// <summary>
        /// Asks each existing calibration to display its data. The result is true only if every
        /// call returns true, and true when no calibration exists.
        /// </summary>
        public bool ShowTestData()
        {
            bool loaded = true;

            if (Analog1InCalibration != null)
            {
                loaded &= Analog1InCalibration.ShowTestData();
            }


            if (Analog2InCalibration != null)
            {
                loaded &= Analog2InCalibration.ShowTestData();
            }


            return loaded;
        }






        #endregion


        #region Excel report

        /// <summary>
        /// Each enabled input writes its own block into the same sheet. Between the two blocks,
        /// TesterForm's shared row index is moved on by two, so the second block starts two rows
        /// further down than the first block left it.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            bool created = true;

            if (Setup.Voltage1TestEnabled)
            {
                created &= Analog1InCalibration.CreateExelReport(excelSheet);

                if (Setup.Voltage1TestEnabled)
                {
                    TesterForm.ExcelRowIndex++;
                    TesterForm.ExcelRowIndex++;
                }
            }

            if (Setup.Voltage2TestEnabled)
            {
                created &= Analog2InCalibration.CreateExelReport(excelSheet);
            }

            return created;
        }





        #endregion


        #region Public properties


        public bool Changed { get; set; }

        public TestTypeEnum TestType { get; set; }
        public string TestName { get; set; }

        public string DisplayName { get; set; }
        public string TestToolTip { get; set; }
        public int TestImageIndex { get; set; }

        public WSD9FormTxmTester TesterForm { get; set; }

        /// <summary>
        /// Returns null while TesterForm is unset. Transmitter and Simulator below also pass
        /// through this property, so they are null too in that case.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null)
                {
                    return TesterForm.TransmitterTests;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps the internal state onto the interface-wide test state, for example RunFullScaleTest
        /// gives Executing and Ready gives Finished. Idle, and any value not listed, gives Idle.
        /// </summary>
        public TestStateEnum TestState
        {
            get
            {
                TestStateEnum state = TestStateEnum.Idle;

                switch (State)
                {
                    case StateEnum.Initialize:
                    case StateEnum.RunFullScaleTest:
                    case StateEnum.ShowResults:
                        state = TestStateEnum.Executing;
                        break;

                    case StateEnum.Ready:
                        state = TestStateEnum.Finished;
                        break;

                    case StateEnum.AbortedByUser:
                        state = TestStateEnum.AbortedByUser;
                        break;

                    case StateEnum.Idle:
                    default:
                        state = TestStateEnum.Idle;
                        break;
                }

                return state;
            }
        }

        /// <summary>
        /// A disabled input counts as Passed, and a missing calibration object counts as
        /// NotQualified. Traced: Passed and Passed give Passed; Failed with anything gives Failed;
        /// NotQualified and NotQualified give NotQualified. A mix such as Passed and NotQualified
        /// matches none of the branches, so the result stays DoNotQualify.
        /// </summary>
        public TestQualifyingEnum Qualification
        {
            get
            {
                TestQualifyingEnum qualify1 = TestQualifyingEnum.NotQualified;
                TestQualifyingEnum qualify2 = TestQualifyingEnum.NotQualified;

                if (Analog1InCalibration != null)
                {
                    // The stored value is first cast to int and then to the enum, so the stored
                    // numbers must match the enum's underlying values.
                    qualify1 = (TestQualifyingEnum)((int)Analog1InCalibration.Qualification.Value);
                }

                if (Analog2InCalibration != null)
                {
                    qualify2 = (TestQualifyingEnum)((int)Analog2InCalibration.Qualification.Value);
                }

                TestQualifyingEnum result = TestQualifyingEnum.DoNotQualify;

                if (Setup.Voltage1TestEnabled == false)
                {
                    qualify1 = TestQualifyingEnum.Passed;
                }
                if (Setup.Voltage2TestEnabled == false)
                {
                    qualify2 = TestQualifyingEnum.Passed;
                }


                if (qualify1 == TestQualifyingEnum.Passed && qualify2 == TestQualifyingEnum.Passed)
                {
                    result = TestQualifyingEnum.Passed;
                }
                else if (qualify1 == TestQualifyingEnum.Failed || qualify2 == TestQualifyingEnum.Failed)
                {
                    result = TestQualifyingEnum.Failed;
                }
                else    // At least, one of them is NotQualified
                {
                    if (qualify1 == TestQualifyingEnum.NotQualified && qualify2 == TestQualifyingEnum.NotQualified)
                    {
                        result = TestQualifyingEnum.NotQualified;
                    }
                }

                return result;
            }

            // Writes the same value into both calibration objects that exist. The getter can still
            // return something else, because disabled inputs are read as Passed.
            set
            {
                if (Analog1InCalibration != null)
                {
                    Analog1InCalibration.Qualification.Value = (int)value;
                }
                if (Analog2InCalibration != null)
                {
                    Analog2InCalibration.Qualification.Value = (int)value;
                }

            }
        }

        public bool TxmConstantsChanged { get; set; }

        #endregion


        #region Internal properties

        /// <summary>
        /// Set while InitializeTest is running, so other code can tell that the control is still
        /// being set up.
        /// </summary>
        public bool FormLoading { get; set; }

        public bool GridInitialized { get; set; }

        public IWSD9Transmitter Transmitter
        {
            get
            {
                if (TransmitterTests != null)
                {
                    return TransmitterTests.Transmitter;
                }
                else
                {
                    return null;
                }
            }
        }
        public IWSD9Transmitter Simulator
        {
            get
            {
                if (TransmitterTests != null)
                {
                    return TransmitterTests.Simulator;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Drives HandleButtons, HandleTesterFormMenu and TestState. After changing it, call
        /// HandleButtons to bring the controls up to date.
        /// </summary>
        public StateEnum State { get; set; }

        public WSD9TestAnaInSetup Setup { get; set; }

        public WSD9AnaInCalibration Analog1InCalibration { get; set; }

        public WSD9AnaInCalibration Analog2InCalibration { get; set; }

        /// <summary>
        /// The progress bar, label, buttons and grid are exposed so that code holding this control
        /// can reach them.
        /// </summary>
        public ProgressBar ProgressBar
        {
            get
            {
                return pbarProgress;
            }
        }

        public C1Label ProgressLabel
        {
            get
            {
                return lblProgress;
            }
        }

        public C1.Win.C1InputPanel.InputButton StartButton
        {
            get
            {
                return butStart;
            }
        }

        public C1.Win.C1InputPanel.InputButton AbortButton
        {
            get
            {
                return butAbort;
            }
        }

        public C1FlexGrid ReportSheet
        {
            get
            {
                return fgResults;
            }
        }

        /// <summary>
        /// Holds the exception from the last failed SaveTest or LoadTest. Each of those calls sets
        /// it back to null when it begins.
        /// </summary>
        public Exception Error { get; set; }

        #endregion


        #region Control events

        private void butStart_Click(object sender, EventArgs e)
        {
            StartTest();
        }

        private void butAbort_Click(object sender, EventArgs e)
        {
            Abort();
        }

        #endregion


        #region AnaInCalibration events


        /// <summary>
        /// Runs for each calibration that starts. Any one start is enough to put the control into
        /// its running state.
        /// </summary>
        private void AnaInCalibration_OnStarted(object sender, WSD9AnaInCalibration.AnaInCalibrationEventArgs e)
        {
            State = StateEnum.RunFullScaleTest;

            HandleButtons();
        }

        /// <summary>
        /// The finished calibration is detached first. The flag then becomes true only when every
        /// existing calibration reports Finished, and the test goes back to Idle. For example, if
        /// input 1 finishes while input 2 is still measuring, the flag is false and nothing else
        /// happens.
        /// </summary>
        private void AnaInCalibration_OnFinished(object sender, WSD9AnaInCalibration.AnaInCalibrationEventArgs e)
        {
            DetachEvents(e.CalibrationMode);

            bool running = true;

            if (Analog1InCalibration != null)
            {
                running &= (Analog1InCalibration.State == WSD9AnaInCalibration.AnaInCalStateEnum.Finished);
            }

            if (Analog2InCalibration != null)
            {
                running &= (Analog2InCalibration.State == WSD9AnaInCalibration.AnaInCalStateEnum.Finished);
            }

            if (running)
            {
                State = StateEnum.Idle;
                HandleButtons();
            }

            // This handler runs once for each calibration that finishes, but OnTestFinished is
            // raised only when all calibrations of this run have finished.
            if (running && OnTestFinished != null)
            {
                WSD9TransmitterTestEventArgs args = new WSD9TransmitterTestEventArgs(this);

                OnTestFinished(this, args);
            }
        }

        /// <summary>
        /// Only the calibration that reported the error is detached, and any other calibration is
        /// left running. ShowCommError also sets Idle and refreshes the buttons, after the user has
        /// closed its message box.
        /// </summary>
        private void AnaInCalibration_OnCommError(object sender, WSD9AnaInCalibration.AnaInCalibrationEventArgs calInfo)
        {
            DetachEvents(calInfo.CalibrationMode);

            State = StateEnum.Idle;

            ShowCommError();

            HandleButtons();
        }

        /// <summary>
        /// Unlike Abort, this path shows no message and does not change the qualification. It only
        /// detaches the sender's calibration, returns to Idle and raises OnTestAborted.
        /// </summary>
        private void AnaInCalibration_OnAbortedByUser(object sender, WSD9AnaInCalibration.AnaInCalibrationEventArgs calInfo)
        {
            DetachEvents(calInfo.CalibrationMode);

            State = StateEnum.Idle;

            HandleButtons();

            if (OnTestAborted != null)
            {
                WSD9TransmitterTestEventArgs args = new WSD9TransmitterTestEventArgs(this);

                OnTestAborted(this, args);
            }
        }


        #endregion


        #region Public Events


        /// <summary>
        /// OnTestFinished is raised from AnaInCalibration_OnFinished, and OnTestAborted from both
        /// Abort and AnaInCalibration_OnAbortedByUser.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;

        public event OnTestAbortedEventHandler OnTestAborted;

        public event OnTestComErrorEventHandler OnTestComError;


        #endregion


    }
}
