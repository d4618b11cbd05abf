/*
 * Runs a digital input/output test on a transmitter by handing the work to a
 * WSD9DigitalIOCalibration object and showing its progress in the buttons, the progress controls
 * and the tester form's menu and toolbar. StartTest builds a fresh calibration, subscribes to its
 * started, finished, communication error and aborted events, and starts it. Each handler moves
 * State and refreshes the controls through HandleButtons, and the closing handlers unsubscribe and
 * raise this control's own events. State is the one value that TestState, the buttons and the menu
 * all read, while Qualification is stored in the calibration's two qualification values. SaveTest
 * and LoadTest store the result codes and qualifications under fixed XML keys.
 */
namespace GalvoRo.SpecialFunctions.TxmTester.TestDigitalIO
{
    using System;
    using C1.C1Excel;
    using System.Xml;
    using System.Windows.Forms;
    using SolsaVio;

    public partial class WSD9TestDigitalIO : UserControl, IWSD9TransmitterTest
    {
        #region - Constants -

        /// <summary>
        /// Keys in HSecApplication are looked up in the shared application section of the
        /// localizer, and the keys that follow are looked up in this control's own section, named
        /// by HSecForm.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9TestDigitalIO";
        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutAbortTTip = "butAbortTTip";
        private const string HKeymsgCommError = "msgCommError";
        private const string HKeymsgAborted = "msgAborted";

        private const string HKeyheadTestName = "headTestName";
        private const string HKeynameQualification = "nameQualification";
        private const string HKeyqualificationPassed = "qualificationPassed";
        private const string HKeyqualificationFailed = "qualificationFailed";
        private const string HKeyqualificationNot = "qualificationNot";
        private const string HKeyinfoTestProgress = "infoTestProgress";

        // for xml export/import
        private const string XKEY_ResultInputCodes = "ResultInputCodes";
        /// <summary>
        /// Element names under which SaveTest writes the results and LoadTest reads them back, so
        /// renaming one stops earlier saved data from loading.
        /// </summary>
        private const string XKEY_QualificationInputs = "QualificationInputs";
        private const string XKEY_ResultOutputCodes = "ResultOutputCodes";
        private const string XKEY_QualificationOutputs = "QualificationOutputs";

        #endregion

        public WSD9TestDigitalIO()
        {
            InitializeComponent();
        }

        #region - Language -

        /// <summary>
        /// Sets the text labels to environment language.
        /// </summary>
        public void SetLanguage()
        {
            // Buttons
            this.butAbort.ToolTipText = this.GetText(WSD9TestDigitalIO.HKeybutAbortTTip);
            // The two tool tips are the only texts that SetLanguage localizes here; the grid and
            // the label keep their designer values.
            this.butStart.ToolTipText = this.GetText(WSD9TestDigitalIO.HKeybutStartTTip);
        }

        /// <summary>
        /// Gets the translated text for the resource key.
        /// </summary>
        /// <param name="key">Name of the key.</param>
        /// <returns>Translated text</returns>
        private string GetText(string key)
        {
            // The localizer is reached through TransmitterTests, so this throws
            // NullReferenceException when TesterForm is not set and TransmitterTests is therefore
            // null.
            string text = TransmitterTests.Localizer.GetText(WSD9TestDigitalIO.HSecForm, key);
            return text;
        }

        /// <summary>
        /// Gets the translated text for the resource key..
        /// </summary>
        /// <param name="key">Name of the key.</param>
        /// <returns>Translated text</returns>
        private string GetTextApp(string key)
        {
            // Same lookup as GetText but in the application section, which holds texts shared
            // across tests, such as the message box button names.
            string text = TransmitterTests.Localizer.GetText(WSD9TestDigitalIO.HSecApplication, key);
            return text;
        }

        /// <summary>
        /// Changes application theme.
        /// </summary>
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            // CurrentCulture is set from the settings' UI culture name before SetLanguage runs, so
            // number and date formatting on this thread follows that culture from here on.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.TransmitterTests.Settings.UICultureName);
            this.SetLanguage();
        }
        #endregion

        /// <summary>
        /// Phases of the test. HandleButtons, HandleTesterFormMenu and TestState all treat
        /// Initialize, RunDigitalOutTest, RunDigitalInTest and ShowResults as "running".
        /// </summary>
        public enum StateEnum
        {
            Idle,
            Initialize,
            RunDigitalOutTest,
            RunDigitalInTest,
            ShowResults,
            Ready,
            AbortedByUser,
        }

        #region - Public properties -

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
                // Transmitter, Simulator and every localized text go through this property, so all
                // of them are unavailable until TesterForm is assigned.
                if (this.TesterForm != null)
                {
                    return this.TesterForm.TransmitterTests;
                }
                else
                {
                    return null;
                }
            }
        }

        public TestStateEnum TestState 
        {
            get
            {
                // Folds the detailed state into the generic test state: the four running phases
                // become Executing, Ready becomes Finished, and Idle and any unlisted value become
                // Idle.
                TestStateEnum result = TestStateEnum.Idle;
                switch(this.State)
                {
                    case StateEnum.Initialize: 
                    case StateEnum.RunDigitalOutTest: 
                    case StateEnum.RunDigitalInTest: 
                    case StateEnum.ShowResults: 
                        result = TestStateEnum.Executing;
                        break;

                    case StateEnum.Ready: result = TestStateEnum.Finished; break;
                    case StateEnum.AbortedByUser: result = TestStateEnum.AbortedByUser; break;
                    case StateEnum.Idle:default: result = TestStateEnum.Idle; break;
                }
                return result;
            }
        }

        public bool TxmConstantsChanged
        {
            get;
            set;
        }
        
        public TestQualifyingEnum Qualification
        {
            get
            {
                // Combines the two stored qualifications: Failed if either one failed, Passed only
                // if both passed, otherwise NotQualified. For example, inputs Passed with outputs
                // NotQualified gives NotQualified. The stored values are numeric and are cast
                // through int to the enum.
                TestQualifyingEnum result = TestQualifyingEnum.NotQualified;
                TestQualifyingEnum inputs = (TestQualifyingEnum)(int)this.DigitalIOCalibration.QualificationInputs.Value;
                TestQualifyingEnum outputs = (TestQualifyingEnum)(int)this.DigitalIOCalibration.QualificationOutputs.Value;             
                if(inputs == TestQualifyingEnum.Failed || outputs == TestQualifyingEnum.Failed)
                {
                    result = TestQualifyingEnum.Failed;
                }
                else if(inputs == TestQualifyingEnum.Passed && outputs == TestQualifyingEnum.Passed)
                {
                    result = TestQualifyingEnum.Passed;
                }                
                return result;
            }
            set
            {
                // The setter writes the same value to both halves, so setting Failed or Passed
                // reads back as that same value through the getter above.
                this.DigitalIOCalibration.QualificationInputs.Value = (int)value;
                this.DigitalIOCalibration.QualificationOutputs.Value = (int)value;
            }
        }
        
        public bool FormLoading { get; set; }
        public bool GridInitialized { get; set; }
        #endregion

        #region - Public functions -

        public void InitializeTest()
        {
            this.FormLoading = true;
            this.GridInitialized = false;
            // A new calibration object replaces any earlier one on every call, so its event
            // handlers have to be attached again, which StartTest does right after this.
            this.DigitalIOCalibration = new WSD9DigitalIOCalibration(this.Simulator, this.Transmitter, TransmitterTests.Localizer, this);

            this.ChangeTheme();
            this.FormLoading = false;
        }

        public TelsaVan.IWSD9Transmitter Transmitter 
        { 
            get 
            { 
                // Null when there is no tester form, and likewise for Simulator below; both are
                // handed to the calibration constructor.
                if (this.TransmitterTests != null) return this.TransmitterTests.Transmitter;
                else return null;
            }
        }
        
        public TelsaVan.IWSD9Transmitter Simulator 
        { 
            get 
            {
                if (this.TransmitterTests != null) return this.TransmitterTests.Simulator;
                else return null;
            }
        }
        
        public StateEnum State { get; set; }
        public global::GalvoRo.SpecialFunctions.TxmTester.TestFreqOut.WSD9TestFreqOutSetup Setup { get; set; }
        public event OnTestFinishedEventHandler OnTestFinished;
        public event OnTestAbortedEventHandler OnTestAborted;
        public event OnTestComErrorEventHandler OnTestComError;

        public WSD9DigitalIOCalibration DigitalIOCalibration { get; set; }

        /// <summary>
        /// Only resets the control to Idle and refreshes the buttons and menu; the test itself runs
        /// through StartTest.
        /// </summary>
        public TestStateEnum Start()
        {
            this.State = StateEnum.Idle;
            this.HandleButtons();
            return TestStateEnum.Idle;
        }

        /// <summary>
        /// AttachEvents runs before DigitalIOCalibration.Start so that events raised by Start reach
        /// this control. State is not changed here; the OnStarted handler moves it to
        /// RunDigitalInTest.
        /// </summary>
        public TestStateEnum StartTest()
        {
            this.InitializeTest();
            this.AttachEvents();
            this.DigitalIOCalibration.Start();
            this.Changed = true;
            this.HandleButtons();
            return TestStateEnum.Executing;
        }

        public TestStateEnum Abort()
        {
            // Because ShowAbortedByUser sets State back to Idle after the message box, the value
            // returned at the end is Idle, not AbortedByUser. Qualification is reset to
            // NotQualified on both inputs and outputs.
            this.State = StateEnum.AbortedByUser;
            if(this.DigitalIOCalibration != null)
            {
                this.DigitalIOCalibration.Abort();
            }

            this.HandleButtons();
            this.Qualification = TestQualifyingEnum.NotQualified;
            this.ShowAbortedByUser();
            if(this.OnTestAborted != null)
            {
                this.OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            }
            return this.TestState;
        }

        #endregion

        #region - Private functions -

        private void AttachEvents()
        {
            // These subscriptions stay in place until DetachEvents, which the finished,
            // communication error and aborted handlers call.
            this.DigitalIOCalibration.OnAbortedByUser   += new WSD9DigitalIOCalibration.OnAbortedByUserEventHandler(DigitalIOCalibration_OnAbortedByUser);
            this.DigitalIOCalibration.OnCommError       += new WSD9DigitalIOCalibration.OnCommErrorEventHandler(DigitalIOCalibration_OnCommError);
            this.DigitalIOCalibration.OnFinished        += new WSD9DigitalIOCalibration.OnFinishedEventHandler(DigitalIOCalibration_OnFinished);
            this.DigitalIOCalibration.OnStarted         += new WSD9DigitalIOCalibration.OnStartedEventHandler(DigitalIOCalibration_OnStarted);
        }

        private void DetachEvents()
        {
            if(this.DigitalIOCalibration != null)
            {
                // Removing with new delegate instances works because delegates compare equal when
                // they have the same target and method.
                this.DigitalIOCalibration.OnAbortedByUser   -= new WSD9DigitalIOCalibration.OnAbortedByUserEventHandler(DigitalIOCalibration_OnAbortedByUser);
                this.DigitalIOCalibration.OnCommError       -= new WSD9DigitalIOCalibration.OnCommErrorEventHandler(DigitalIOCalibration_OnCommError);
                this.DigitalIOCalibration.OnFinished        -= new WSD9DigitalIOCalibration.OnFinishedEventHandler(DigitalIOCalibration_OnFinished);
                this.DigitalIOCalibration.OnStarted         -= new WSD9DigitalIOCalibration.OnStartedEventHandler(DigitalIOCalibration_OnStarted);
            }
        }

        private void HandleButtons()
        {
            // Ready is not listed, so like Idle and AbortedByUser it counts as not running: Start
            // is enabled and Abort is disabled.
            bool testRunning = false;
            switch(this.State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunDigitalOutTest:
                case StateEnum.RunDigitalInTest:
                case StateEnum.ShowResults:
                    testRunning = true; 
                    break;

                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    testRunning = false;
                    break;
            }
            
            this.butAbort.Enabled = testRunning;
            this.butStart.Enabled = !testRunning; 
            
            // The progress bar and its label are visible only while a running phase is active.
            this.pbarProgress.Visible = testRunning; 
            this.lblProgress.Visible = testRunning;
            
            this.HandleTesterFormMenu();
        }

        private void HandleTesterFormMenu()
        {
            // The inverse of testRunning in HandleButtons: the tester form's menu and toolbar are
            // enabled only when no test is running. TesterForm must be set, or this throws.
            bool onOff = false;
            switch(this.State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunDigitalOutTest:
                case StateEnum.RunDigitalInTest:
                case StateEnum.ShowResults:
                    onOff = false;
                    break;

                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    onOff = true;
                    break;
            }
            this.TesterForm.HandleMenu(-1, onOff, true);
            this.TesterForm.HandleToolBar(onOff);
        }

        private void butStart_Click(object sender, EventArgs e)
        {
            this.StartTest();
        }

        private void butAbort_Click(object sender, EventArgs e)
        {
            this.Abort();
        }

        private void DigitalIOCalibration_OnStarted(object sender, WSD9DigitalIOCalibration.DigitalIOCalibrationEventArgs e)
        {
            // The started event goes straight to RunDigitalInTest, which enables Abort and
            // disables Start, the menu and the toolbar.
            this.State = StateEnum.RunDigitalInTest;
            this.HandleButtons();
        }

        private void DigitalIOCalibration_OnFinished(object sender, WSD9DigitalIOCalibration.DigitalIOCalibrationEventArgs e)
        {
            // Unsubscribing first means later events from this calibration instance no longer
            // reach these handlers.
            this.DetachEvents();
            this.State = StateEnum.Idle;
            this.HandleButtons();
            this.ProgressBar.Visible = false;
            this.ProgressLabel.Visible = false;
            if(this.OnTestFinished != null)
            {
                this.OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
            }
        }

        private void DigitalIOCalibration_OnCommError(object sender, WSD9DigitalIOCalibration.DigitalIOCalibrationEventArgs calInfo)
        {
            this.DetachEvents();
            this.State = StateEnum.Idle;
            // The error message is shown before OnTestComError is raised, and ShowCommError itself
            // returns State to Idle as well.
            this.ShowCommError();
            this.HandleButtons();
            this.ProgressBar.Visible = false;
            this.ProgressLabel.Visible = false;
            if(this.OnTestComError != null)
            {
                this.OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            }
        }
        /// <summary>
        /// No outward event is raised here; OnTestAborted is raised by Abort when the user presses
        /// the abort button.
        /// </summary>
        private void DigitalIOCalibration_OnAbortedByUser(object sender, WSD9DigitalIOCalibration.DigitalIOCalibrationEventArgs e)
        {
            this.DetachEvents();
            this.State = StateEnum.Idle;
            this.HandleButtons();
            this.ProgressBar.Visible = false;
            this.ProgressLabel.Visible = false;
        }

        private void ShowCommError()
        {
            // The message box is built with localized button names taken from the application
            // section.
            HtmlMessageBox msgCommError = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string message = this.GetText(HKeymsgCommError);
            string caption = this.TestName;
            msgCommError.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.State = StateEnum.Idle;
            this.HandleButtons();
        }

        private void ShowAbortedByUser()
        {
            HtmlMessageBox msgCommError = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string message = this.GetText(HKeymsgAborted);
            string caption = this.TestName;
            // Only the aborted message takes the tester form's visual style; the communication
            // error box keeps its default style.
            msgCommError.VisualStyle = this.TesterForm.VisualStyle;
            msgCommError.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.State = StateEnum.Idle;
            this.HandleButtons();
        }

        #endregion

        #region - Save and load -

        //----------------------------------------------------------------------------------
        public bool SaveTest(XmlNode testNode)
        {
            // A null node returns false without clearing or setting Error.
            bool ok = false;
            XmlNode node = null;
            if(testNode == null) return ok;

            try
            {
                this.Error = null;
                // ok starts at true and each save is ANDed into it, so a failing part makes the
                // result false while later parts are still saved. For example, results true, true,
                // false, true give false.
                ok = true;
                // Result
                ok &= this.DigitalIOCalibration.ResultInputCodes.Save(testNode, XKEY_ResultInputCodes);
                // The result codes save themselves under their key, while each qualification is
                // written into a child node created here first.
                node = TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_QualificationInputs);
                ok &= this.DigitalIOCalibration.QualificationInputs.Save(node);
                ok &= this.DigitalIOCalibration.ResultOutputCodes.Save(testNode, XKEY_ResultOutputCodes);
                node = TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_QualificationOutputs);
                ok &= this.DigitalIOCalibration.QualificationOutputs.Save(node);
            }
            catch (Exception ex)
            {
                this.Error = ex;
                ok = false;
            }
            return ok;
        }

        //----------------------------------------------------------------------------------
        public bool LoadTest(XmlNode testNode)
        {
            bool ok = false;
            XmlNode node = null;
            if(testNode == null) return ok;

            try
            {
                ok = true;
                this.Error = null;

                // Mirrors SaveTest in the same order, passing the transmitter to each loader. An
                // exception, including the one thrown when no calibration exists yet, is stored in
                // Error and gives false.
                ok &= this.DigitalIOCalibration.ResultInputCodes.Load(testNode, XKEY_ResultInputCodes, this.Transmitter);
                node = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_QualificationInputs);
                ok &= this.DigitalIOCalibration.QualificationInputs.Load(node, this.Transmitter);
                ok &= this.DigitalIOCalibration.ResultOutputCodes.Load(testNode, XKEY_ResultOutputCodes, this.Transmitter);
                node = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_QualificationOutputs);
                ok &= this.DigitalIOCalibration.QualificationOutputs.Load(node, this.Transmitter);
            }
            catch (Exception ex)
            {
                this.Error = ex;
                ok = false;
            }
            return ok;
        }

        //----------------------------------------------------------------------------------
        public bool ShowTestData()
        {
            // Returns true when no calibration exists, since there is nothing to show.
            bool ok = true;

            if(this.DigitalIOCalibration != null)
            {
                ok &= this.DigitalIOCalibration.ShowTestData();
            }
            return ok;
        }

        /// <summary>
        /// Delegates straight to the calibration, so this throws NullReferenceException if
        /// InitializeTest has not run.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            return this.DigitalIOCalibration.CreateExelReport(excelSheet);
        }

        #endregion

        /// <summary>
        /// Exposes the designer controls to code that holds a reference to this control, such as
        /// the calibration constructed with this.
        /// </summary>
        public C1.Win.C1Input.C1Label ProgressLabel
        {
            get
            {
                return this.lblProgress;
            }
        }

        public System.Windows.Forms.ProgressBar ProgressBar
        {
            get
            {
                return this.pbarProgress;
            }
        }

        #region properties

        public C1.Win.C1InputPanel.InputButton StartButton
        {
            get { return this.butStart; }
        }

        public C1.Win.C1InputPanel.InputButton AbortButton
        {
            get { return this.butAbort; }
        }

        public C1.Win.C1FlexGrid.C1FlexGrid ReportSheet
        {
            get { return this.fgResults; }
        }

        /// <summary>
        /// Holds the exception from the last SaveTest or LoadTest; both clear it at the start of
        /// their try block.
        /// </summary>
        public Exception Error
        {
            get;
            set;
        }

        #endregion

    }
}
