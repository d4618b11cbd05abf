using System;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.C1InputPanel;
using GalvoRo.Properties;
using C1.Win.C1Input;
using C1.Win.C1Sizer;
using System.Threading;
using System.Xml;
using TelsaVan;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using SolsaVio;
using C1.C1Excel;

namespace GalvoRo.SpecialFunctions.TxmTester.TestCurrent
{
    public class WSD9TestCurrent : UserControl, IWSD9TransmitterTest
    {
        #region Definitions

        public enum StateEnum
        {
            Idle = 0,
            Initialize = 1,
            RunFullScaleTest = 2,
            ShowResults = 3,
            Ready = 4,
            AbortedByUser = 5
        }

        #endregion

        #region Events

        public event OnTestFinishedEventHandler OnTestFinished;

        public event OnTestAbortedEventHandler OnTestAborted;

        public event OnTestComErrorEventHandler OnTestComError;

        #endregion

        #region Text Constants

        //Application
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9TestCurrent";
        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutAbortTTip = "butAbortTTip";
        private const string HKeymsgCommError = "msgCommError";
        private const string HKeymsgAborted = "msgAborted";

        #endregion

        #region XML Constants

        private const string XKEY_ReferenceCurrents1 = "ReferenceCurrents1";
        private const string XKEY_MeasuredCurrents1 = "MeasuredCurrents1";
        private const string XKEY_CurrentErrors1 = "CurrentErrors1";
        private const string XKEY_ErrorAverage1 = "ErrorAverage1";
        private const string XKEY_Qualification1 = "Qualification1";

        private const string XKEY_ReferenceCurrents2 = "ReferenceCurrents2";
        private const string XKEY_MeasuredCurrents2 = "MeasuredCurrents2";
        private const string XKEY_CurrentErrors2 = "CurrentErrors2";
        private const string XKEY_ErrorAverage2 = "ErrorAverage2";
        private const string XKEY_Qualification2 = "Qualification2";

        private const string XKEY_ReferenceCurrents3 = "ReferenceCurrents3";
        private const string XKEY_MeasuredCurrents3 = "MeasuredCurrents3";
        private const string XKEY_CurrentErrors3 = "CurrentErrors3";
        private const string XKEY_ErrorAverage3 = "ErrorAverage3";
        private const string XKEY_Qualification3 = "Qualification3";

        #endregion

        #region Public Fields

        public WSD9TestCurrent()
        {
            InitializeComponent();
        }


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



        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }
        #endregion

        #region IWSD9TransmitterTest Interface Members

        #region Properties

        /// <summary>
        /// A flag indicating the the transmitter constants has been changed.
        /// </summary>
        public bool Changed { get; set; }

        public TestTypeEnum TestType { get; set; }
        public string TestName { get; set; }
        public string DisplayName { get; set; }
        public string TestToolTip { get; set; }
        public int TestImageIndex { get; set; }
        public WSD9FormTxmTester TesterForm { get; set; }

        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null)
                {
                    return TesterForm.TransmitterTests;
                }
                return null;
            }
        }
        public TestStateEnum TestState
        {
            get
            {
                TestStateEnum result = TestStateEnum.Idle;
                switch (State)
                {
                    case StateEnum.Idle:
                        result = TestStateEnum.Idle;
                        break;
                    case StateEnum.Initialize:
                    case StateEnum.RunFullScaleTest:
                    case StateEnum.ShowResults:
                        result = TestStateEnum.Executing;
                        break;
                    case StateEnum.Ready:
                        result = TestStateEnum.Finished;
                        break;
                    case StateEnum.AbortedByUser:
                        result = TestStateEnum.AbortedByUser;
                        break;
                }
                return result;
            }
        }
        public TestQualifyingEnum Qualification
        {
            get
            {
                TestQualifyingEnum qualification1 = TestQualifyingEnum.NotQualified;
                if (Current1OutCalibration != null)
                {
                    qualification1 = (TestQualifyingEnum)((int)Current1OutCalibration.Qualification.Value);
                }
                TestQualifyingEnum qualification2 = TestQualifyingEnum.NotQualified;
                if (Current2OutCalibration != null)
                {
                    qualification2 = (TestQualifyingEnum)((int)Current2OutCalibration.Qualification.Value);
                }
                TestQualifyingEnum qualification3 = TestQualifyingEnum.NotQualified;
                if (Current3OutCalibration != null)
                {
                    qualification3 = (TestQualifyingEnum)((int)Current3OutCalibration.Qualification.Value);
                }

                TestQualifyingEnum result = TestQualifyingEnum.DoNotQualify;
                if (!Setup.Current1TestEnabled)
                {
                    qualification1 = TestQualifyingEnum.Passed;
                }
                if (!Setup.Current2TestEnabled)
                {
                    qualification2 = TestQualifyingEnum.Passed;
                }
                if (!Setup.Current3TestEnabled)
                {
                    qualification3 = TestQualifyingEnum.Passed;
                }

                if ((qualification1 == TestQualifyingEnum.Passed) &&
                    (qualification2 == TestQualifyingEnum.Passed) &&
                    (qualification3 == TestQualifyingEnum.Passed))
                {
                    // All tests are passed
                    result = TestQualifyingEnum.Passed;
                }
                else if ((qualification1 == TestQualifyingEnum.Failed) ||
                    (qualification2 == TestQualifyingEnum.Failed) ||
                    (qualification3 == TestQualifyingEnum.Failed))
                {
                    // At least one test is failed.
                    result = TestQualifyingEnum.Failed;
                }
                else if ((qualification1 == TestQualifyingEnum.NotQualified) ||
                    (qualification2 == TestQualifyingEnum.NotQualified) ||
                    (qualification3 == TestQualifyingEnum.NotQualified))
                {
                    // At least one test is not qualified.
                    result = TestQualifyingEnum.NotQualified;
                }
                return result;
            }
            set
            {
                if (Current1OutCalibration != null)
                {
                    Current1OutCalibration.Qualification.Value = (int)value;
                }
                if (Current2OutCalibration != null)
                {
                    Current2OutCalibration.Qualification.Value = (int)value;
                }
                if (Current3OutCalibration != null)
                {
                    Current3OutCalibration.Qualification.Value = (int)value;
                }
            }
        }

        #endregion

        #region Methods

        public void InitializeTest()
        {
            FormLoading = true;
            GridInitialized = false;

            Setup = GetSetup();

            if (Setup.Current1TestEnabled)
            {
                Current1OutCalibration = new WSD9CurrentOutCalibration(Simulator, Transmitter, TransmitterTests.Localizer, Setup, this, WSD9CurrentOutCalibration.CurrentOutCalModeEnum.Current1Test);
            }
            if (Setup.Current2TestEnabled)
            {
                Current2OutCalibration = new WSD9CurrentOutCalibration(Simulator, Transmitter, TransmitterTests.Localizer, Setup, this, WSD9CurrentOutCalibration.CurrentOutCalModeEnum.Current2Test);
            }
            if (Setup.Current3TestEnabled)
            {
                Current3OutCalibration = new WSD9CurrentOutCalibration(Simulator, Transmitter, TransmitterTests.Localizer, Setup, this, WSD9CurrentOutCalibration.CurrentOutCalModeEnum.Current3Test);
            }
            ChangeTheme();

            FormLoading = false;
        }

        private WSD9TestCurrentSetup GetSetup()
        {
            WSD9TestCurrentSetup setup = null;
            foreach (IWSD9TransmitterTest testItem in TransmitterTests)
            {
                if (testItem.GetType() == typeof(WSD9TestCurrentSetup))
                {
                    setup = testItem as WSD9TestCurrentSetup;
                    break;
                }
            }
            return setup;
        }

        public TestStateEnum Start()
        {
            State = StateEnum.Idle;
            HandleButtons();
            return TestStateEnum.Idle;
        }

        public TestStateEnum StartTest()
        {
            InitializeTest();
            if (Setup.Current1TestEnabled)
            {
                AttachEvents(Current1OutCalibration);
                Current1OutCalibration.Start();
            }
            if (Setup.Current2TestEnabled)
            {
                AttachEvents(Current2OutCalibration);
                Current2OutCalibration.Start();
            }
            if (Setup.Current3TestEnabled)
            {
                AttachEvents(Current3OutCalibration);
                Current3OutCalibration.Start();
            }
            Changed = true;
            HandleButtons();
            return TestStateEnum.Executing;
        }

        public TestStateEnum Abort()
        {
            State = StateEnum.AbortedByUser;
            if (Current1OutCalibration != null)
            {
                Current1OutCalibration.Abort();
            }
            if (Current2OutCalibration != null)
            {
                Current2OutCalibration.Abort();
            }
            if (Current3OutCalibration != null)
            {
                Current3OutCalibration.Abort();
            }
            HandleButtons();
            Qualification = TestQualifyingEnum.NotQualified;
            ShowAbortedByUser();

            // Raise event
            if (OnTestAborted != null)
            {
                OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            }
            return TestState;
        }

        private void AttachEvents(WSD9CurrentOutCalibration currentCalibration)
        {
            currentCalibration.OnAbortedByUser += new WSD9CurrentOutCalibration.OnAbortedByUserEventHandler(CurrentCalibration_OnAbortedByUser);
            currentCalibration.OnCommError += new WSD9CurrentOutCalibration.OnCommErrorEventHandler(CurrentCalibration_OnCommError);
            currentCalibration.OnFinished += new WSD9CurrentOutCalibration.OnFinishedEventHandler(CurrentCalibration_OnFinished);
            currentCalibration.OnStarted += new WSD9CurrentOutCalibration.OnStartedEventHandler(CurrentCalibration_OnStarted);
        }

        private void DetachEvents(WSD9CurrentOutCalibration.CurrentOutCalModeEnum calibrationMode)
        {
            WSD9CurrentOutCalibration currentCalibration;
            switch (calibrationMode)
            {
                case WSD9CurrentOutCalibration.CurrentOutCalModeEnum.Current1Test:
                    currentCalibration = Current1OutCalibration;
                    break;
                case WSD9CurrentOutCalibration.CurrentOutCalModeEnum.Current2Test:
                    currentCalibration = Current2OutCalibration;
                    break;
                case WSD9CurrentOutCalibration.CurrentOutCalModeEnum.Current3Test:
                    currentCalibration = Current3OutCalibration;
                    break;
                case WSD9CurrentOutCalibration.CurrentOutCalModeEnum.None:
                default:
                    currentCalibration = null;
                    break;
            }
            if (currentCalibration != null)
            {
                currentCalibration.OnAbortedByUser -= new WSD9CurrentOutCalibration.OnAbortedByUserEventHandler(CurrentCalibration_OnAbortedByUser);
                currentCalibration.OnCommError -= new WSD9CurrentOutCalibration.OnCommErrorEventHandler(CurrentCalibration_OnCommError);
                currentCalibration.OnFinished -= new WSD9CurrentOutCalibration.OnFinishedEventHandler(CurrentCalibration_OnFinished);
                currentCalibration.OnStarted -= new WSD9CurrentOutCalibration.OnStartedEventHandler(CurrentCalibration_OnStarted);
            }
        }


        private void HandleButtons()
        {
            bool executingMode = false;
            switch (State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowResults:
                    executingMode = true;
                    break;
                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    executingMode = false;
                    break;
            }
            butAbort.Enabled = executingMode;
            butStart.Enabled = !executingMode;
            pbarProgress.Visible = executingMode;
            lblProgress.Visible = executingMode;
            HandleTesterFormMenu();
        }

        private void HandleTesterFormMenu()
        {
            bool enableMenu = false;
            switch (State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowResults:
                    enableMenu = false;
                    break;
                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    enableMenu = true;
                    break;
            }

            // Handle TesterForm items
            TesterForm.HandleMenu(-1, enableMenu, true);
            TesterForm.HandleToolBar(enableMenu);
        }

        private void ShowCommError()
        {
            HtmlMessageBox htmlMsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string msgText = GetText(HKeymsgCommError);
            string caption = TestName;
            htmlMsg.Show(this, msgText, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            State = StateEnum.Idle;
            HandleButtons();
        }

        private void ShowAbortedByUser()
        {
            HtmlMessageBox htmlMsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string msgText = GetText(HKeymsgAborted);
            string caption = TestName;

            // Set the ribbon display theme.
            htmlMsg.VisualStyle = TesterForm.VisualStyle;

            htmlMsg.Show(this, msgText, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            State = StateEnum.Idle;
            HandleButtons();
        }

        public bool SaveTest(XmlNode testNode)
        {
            bool result = false;
            if (testNode == null)
            {
                return result;
            }

            try
            {
                // Initialize the error
                Error = null;

                result = true;
                result &= SaveCurrent1Calibration(testNode);
                result &= SaveCurrent2Calibration(testNode);
                result &= SaveCurrent3Calibration(testNode);
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }

            return result;
        }

        private bool SaveCurrent1Calibration(XmlNode testNode)
        {
            XmlNode textNode = null;
            bool result = true;

            // Save Current Test Data if any
            if (Current1OutCalibration != null)
            {
                for (int i = 0; i < Current1OutCalibration.CurrentTestCount; i++)
                {
                    Current1OutCalibration.MeasuredCurrents[i].Note = Current1OutCalibration.CurrentNotes[i];
                }
                result &= Current1OutCalibration.ReferenceCurrents.Save(testNode, XKEY_ReferenceCurrents1);
                result &= Current1OutCalibration.MeasuredCurrents.Save(testNode, XKEY_MeasuredCurrents1);
                result &= Current1OutCalibration.CurrentErrors.Save(testNode, XKEY_CurrentErrors1);
                textNode = WSD9Xml.CreateNode(testNode, XKEY_ErrorAverage1);
                result &= Current1OutCalibration.ErrorAverage.Save(textNode);
                textNode = WSD9Xml.CreateNode(testNode, XKEY_Qualification1);
                result &= Current1OutCalibration.Qualification.Save(textNode);
            }

            return result;
        }

        private bool SaveCurrent2Calibration(XmlNode testNode)
        {
            XmlNode textNode = null;
            bool result = true;

            // Save Current Test Data if any
            if (Current2OutCalibration != null)
            {
                for (int i = 0; i < Current2OutCalibration.CurrentTestCount; i++)
                {
                    Current2OutCalibration.MeasuredCurrents[i].Note = Current2OutCalibration.CurrentNotes[i];
                }
                result &= Current2OutCalibration.ReferenceCurrents.Save(testNode, XKEY_ReferenceCurrents2);
                result &= Current2OutCalibration.MeasuredCurrents.Save(testNode, XKEY_MeasuredCurrents2);
                result &= Current2OutCalibration.CurrentErrors.Save(testNode, XKEY_CurrentErrors2);
                textNode = WSD9Xml.CreateNode(testNode, XKEY_ErrorAverage2);
                result &= Current2OutCalibration.ErrorAverage.Save(textNode);
                textNode = WSD9Xml.CreateNode(testNode, XKEY_Qualification2);
                result &= Current2OutCalibration.Qualification.Save(textNode);
            }

            return result;
        }

        private bool SaveCurrent3Calibration(XmlNode testNode)
        {
            XmlNode textNode = null;
            bool result = true;

            // Save Current Test Data if any
            if (Current3OutCalibration != null)
            {
                for (int i = 0; i < Current3OutCalibration.CurrentTestCount; i++)
                {
                    Current3OutCalibration.MeasuredCurrents[i].Note = Current3OutCalibration.CurrentNotes[i];
                }
                result &= Current3OutCalibration.ReferenceCurrents.Save(testNode, XKEY_ReferenceCurrents3);
                result &= Current3OutCalibration.MeasuredCurrents.Save(testNode, XKEY_MeasuredCurrents3);
                result &= Current3OutCalibration.CurrentErrors.Save(testNode, XKEY_CurrentErrors3);
                textNode = WSD9Xml.CreateNode(testNode, XKEY_ErrorAverage3);
                result &= Current3OutCalibration.ErrorAverage.Save(textNode);
                textNode = WSD9Xml.CreateNode(testNode, XKEY_Qualification3);
                result &= Current3OutCalibration.Qualification.Save(textNode);
            }

            return result;
        }

        public bool LoadTest(XmlNode testNode)
        {
            bool result = false;
            if (testNode == null)
            {
                return result;
            }

            try
            {
                result = true;

                // Initialize the error
                Error = null;

                result &= LoadCurrent1Calibration(testNode);
                result &= LoadCurrent2Calibration(testNode);
                result &= LoadCurrent3Calibration(testNode);
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }

            return result;
        }


        private bool LoadCurrent1Calibration(XmlNode testNode)
        {
            XmlNode textNode = null;
            bool result = true;

            // Load Current Test Data if any
            if (Current1OutCalibration != null)
            {
                result &= Current1OutCalibration.ReferenceCurrents.Load(testNode, XKEY_ReferenceCurrents1, Transmitter);
                result &= Current1OutCalibration.MeasuredCurrents.Load(testNode, XKEY_MeasuredCurrents1, Simulator);
                result &= Current1OutCalibration.CurrentErrors.Load(testNode, XKEY_CurrentErrors1, Transmitter);
                textNode = WSD9Xml.GetNode(testNode, XKEY_ErrorAverage1);
                result &= Current1OutCalibration.ErrorAverage.Load(textNode, Transmitter);
                textNode = WSD9Xml.GetNode(testNode, XKEY_Qualification1);
                result &= Current1OutCalibration.Qualification.Load(textNode, Transmitter);
                for (int i = 0; i < Current1OutCalibration.CurrentTestCount; i++)
                {
                    Current1OutCalibration.CurrentNotes[i] = Current1OutCalibration.MeasuredCurrents[i].Note;
                }
            }

            return result;
        }

        private bool LoadCurrent2Calibration(XmlNode testNode)
        {
            XmlNode textNode = null;
            bool result = true;

            // Load Current Test Data if any
            if (Current2OutCalibration != null)
            {
                result &= Current2OutCalibration.ReferenceCurrents.Load(testNode, XKEY_ReferenceCurrents2, Transmitter);
                result &= Current2OutCalibration.MeasuredCurrents.Load(testNode, XKEY_MeasuredCurrents2, Simulator);
                result &= Current2OutCalibration.CurrentErrors.Load(testNode, XKEY_CurrentErrors2, Transmitter);
                textNode = WSD9Xml.GetNode(testNode, XKEY_ErrorAverage2);
                result &= Current2OutCalibration.ErrorAverage.Load(textNode, Transmitter);
                textNode = WSD9Xml.GetNode(testNode, XKEY_Qualification2);
                result &= Current2OutCalibration.Qualification.Load(textNode, Transmitter);
                for (int i = 0; i < Current2OutCalibration.CurrentTestCount; i++)
                {
                    Current2OutCalibration.CurrentNotes[i] = Current2OutCalibration.MeasuredCurrents[i].Note;
                }
            }

            return result;
        }

        private bool LoadCurrent3Calibration(XmlNode testNode)
        {
            XmlNode textNode = null;
            bool result = true;

            // Load Current Test Data if any
            if (Current3OutCalibration != null)
            {
                result &= Current3OutCalibration.ReferenceCurrents.Load(testNode, XKEY_ReferenceCurrents3, Transmitter);
                result &= Current3OutCalibration.MeasuredCurrents.Load(testNode, XKEY_MeasuredCurrents3, Simulator);
                result &= Current3OutCalibration.CurrentErrors.Load(testNode, XKEY_CurrentErrors3, Transmitter);
                textNode = WSD9Xml.GetNode(testNode, XKEY_ErrorAverage3);
                result &= Current3OutCalibration.ErrorAverage.Load(textNode, Transmitter);
                textNode = WSD9Xml.GetNode(testNode, XKEY_Qualification3);
                result &= Current3OutCalibration.Qualification.Load(textNode, Transmitter);
                for (int i = 0; i < Current3OutCalibration.CurrentTestCount; i++)
                {
                    Current3OutCalibration.CurrentNotes[i] = Current3OutCalibration.MeasuredCurrents[i].Note;
                }
            }

            return result;
        }

        public bool ShowTestData()
        {
            bool result = true;

            // Show Current Out Test Data if any
            if (Current1OutCalibration != null)
            {
                result &= Current1OutCalibration.ShowTestData();
            }
            if (Current2OutCalibration != null)
            {
                result &= Current2OutCalibration.ShowTestData();
            }
            if (Current3OutCalibration != null)
            {
                result &= Current3OutCalibration.ShowTestData();
            }
            return result;
        }

        public bool CreateExelReport(XLSheet excelSheet)
        {
            bool result = true;

            if (Setup.Current1TestEnabled)
            {
                result &= Current1OutCalibration.CreateExelReport(excelSheet);
                if (Setup.Current2TestEnabled)
                {
                    TesterForm.ExcelRowIndex++;
                    TesterForm.ExcelRowIndex++;
                }
            }

            if (Setup.Current2TestEnabled)
            {
                result &= Current2OutCalibration.CreateExelReport(excelSheet);
                if (Setup.Current3TestEnabled)
                {
                    TesterForm.ExcelRowIndex++;
                    TesterForm.ExcelRowIndex++;
                }
            }

            if (Setup.Current3TestEnabled)
            {
                result &= Current3OutCalibration.CreateExelReport(excelSheet);
            }

            return result;
        }
        #endregion

        #endregion

        #region User defined Fields

        public IWSD9Transmitter Transmitter
        {
            get
            {
                if (TransmitterTests != null) return TransmitterTests.Transmitter;
                return null;
            }
        }
        public IWSD9Transmitter Simulator
        {
            get
            {
                if (TransmitterTests != null) return TransmitterTests.Simulator;
                return null;
            }
        }
        public bool TxmConstantsChanged { get; set; }
        public StateEnum State { get; set; }


        public WSD9TestCurrentSetup Setup { get; set; }

        public WSD9CurrentOutCalibration Current1OutCalibration { get; set; }
        public WSD9CurrentOutCalibration Current2OutCalibration { get; set; }
        public WSD9CurrentOutCalibration Current3OutCalibration { get; set; }

        public bool FormLoading { get; set; }

        public bool GridInitialized { get; set; }

        public ProgressBar ProgressBar { get { return pbarProgress; } }

        public C1Label ProgressLabel { get { return lblProgress; } }

        public InputButton StartButton { get { return butStart; } }

        public InputButton AbortButton { get { return butAbort; } }

        public C1FlexGrid ReportSheet { get { return fgResults; } }

        public Exception Error { get; set; }

        #endregion

        #region Form Events

        void CurrentCalibration_OnStarted(object sender, WSD9CurrentOutCalibration.CurrentOutCalibrationEventArgs e)
        {
            State = StateEnum.RunFullScaleTest;
            HandleButtons();
        }

        void CurrentCalibration_OnFinished(object sender, WSD9CurrentOutCalibration.CurrentOutCalibrationEventArgs e)
        {
            DetachEvents(e.CalibrationMode);
            State = StateEnum.Idle;
            HandleButtons();

            // Check whether completing all current tests
            bool allTestFinished = true;
            if (Setup.Current1TestEnabled && Current1OutCalibration != null)
            {
                allTestFinished &= (Current1OutCalibration.State == WSD9CurrentOutCalibration.CurrentOutCalStateEnum.Finished);
            }
            if (Setup.Current2TestEnabled && Current2OutCalibration != null)
            {
                allTestFinished &= (Current2OutCalibration.State == WSD9CurrentOutCalibration.CurrentOutCalStateEnum.Finished);
            }
            if (Setup.Current3TestEnabled && Current3OutCalibration != null)
            {
                allTestFinished &= (Current3OutCalibration.State == WSD9CurrentOutCalibration.CurrentOutCalStateEnum.Finished);
            }
            
            // Raise event if all current test finished
            if (allTestFinished )
            {
                if (OnTestFinished != null)
                {
                    OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
                }
            }
        }

        void CurrentCalibration_OnCommError(object sender, WSD9CurrentOutCalibration.CurrentOutCalibrationEventArgs calInfo)
        {
            DetachEvents(calInfo.CalibrationMode);
            State = StateEnum.Idle;
            ShowCommError();
            HandleButtons();

            // Raise event
            if (OnTestComError != null)
            {
                OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            }
        }

        void CurrentCalibration_OnAbortedByUser(object sender, WSD9CurrentOutCalibration.CurrentOutCalibrationEventArgs calInfo)
        {
            DetachEvents(calInfo.CalibrationMode);
            State = StateEnum.Idle;
            HandleButtons();
        }

        private void butStart_Click(object sender, EventArgs e)
        {
            StartTest();
        }

        private void butAbort_Click(object sender, EventArgs e)
        {
            Abort();
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.pbarProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new C1.Win.C1Input.C1Label();
            this.fgResults = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panButtons = new C1.Win.C1InputPanel.C1InputPanel();
            this.butStart = new C1.Win.C1InputPanel.InputButton();
            this.butAbort = new C1.Win.C1InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.pbarProgress);
            this.sizerMisc.Controls.Add(this.lblProgress);
            this.sizerMisc.Controls.Add(this.fgResults);
            this.sizerMisc.Controls.Add(this.panButtons);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "8.02919708029197:False:True;85.4014598540146:False:False;3.64963503649635:False:True;\t48.7124463519313:False:False;48.7124463519313:False:False;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(466, 548);
            this.sizerMisc.TabIndex = 2;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // pbarProgress
            // 
            this.pbarProgress.Location = new System.Drawing.Point(235, 524);
            this.pbarProgress.Name = "pbarProgress";
            this.pbarProgress.Size = new System.Drawing.Size(227, 20);
            this.pbarProgress.TabIndex = 3;
            // 
            // lblProgress
            // 
            this.lblProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblProgress.Location = new System.Drawing.Point(4, 524);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(227, 20);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Tag = null;
            this.lblProgress.Text = "Progress info:";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblProgress.TextDetached = true;
            // 
            // fgResults
            // 
            this.fgResults.AutoClipboard = true;
            this.fgResults.ColumnInfo = "5,1,0,0,0,95,Columns:2{AllowSorting:False;AllowDragging:False;AllowEditing:False;}\t";
            this.fgResults.ExtendLastCol = true;
            this.fgResults.Location = new System.Drawing.Point(4, 52);
            this.fgResults.Name = "fgResults";
            this.fgResults.Rows.Count = 2;
            this.fgResults.Rows.DefaultSize = 19;
            this.fgResults.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgResults.Size = new System.Drawing.Size(458, 468);
            this.fgResults.TabIndex = 1;
            // 
            // panButtons
            // 
            this.panButtons.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panButtons.CapturedElement = null;
            this.panButtons.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panButtons.Items.Add(this.butStart);
            this.panButtons.Items.Add(this.butAbort);
            this.panButtons.Location = new System.Drawing.Point(4, 4);
            this.panButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panButtons.Name = "panButtons";
            this.panButtons.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panButtons.Size = new System.Drawing.Size(458, 44);
            this.panButtons.TabIndex = 0;
            this.panButtons.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // butStart
            // 
            this.butStart.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butStart.Image = global::GalvoRo.Properties.Resources.clockstart;
            this.butStart.Name = "butStart";
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butAbort
            // 
            this.butAbort.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAbort.Image = global::GalvoRo.Properties.Resources.Error_32x32;
            this.butAbort.Name = "butAbort";
            this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
            // 
            // WSD9TestCurrent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sizerMisc);
            this.Name = "WSD9TestCurrent";
            this.Size = new System.Drawing.Size(466, 548);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panButtons)).EndInit();
            this.ResumeLayout(false);
        }

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private System.Windows.Forms.ProgressBar pbarProgress;
        private C1.Win.C1Input.C1Label lblProgress;
        private C1.Win.C1FlexGrid.C1FlexGrid fgResults;
        private C1.Win.C1InputPanel.C1InputPanel panButtons;
        private C1.Win.C1InputPanel.InputButton butStart;
        private C1.Win.C1InputPanel.InputButton butAbort;

        #endregion
    }
}
