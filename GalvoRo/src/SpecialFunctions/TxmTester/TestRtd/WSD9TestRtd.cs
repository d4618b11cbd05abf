/*
 * Runs the RTD test of the transmitter tester by driving a WSD9RTDCalibration object and showing
 * its progress through a start/abort button pair, a progress bar and label, and the tester form's
 * menu and toolbar. InitializeTest must run first: it picks the setup from TransmitterTests,
 * builds the calibration object with the transmitter, simulator and localizer, and applies theme
 * and language. StartTest chooses RTD1 or RTD2 mode from the setup, subscribes to the calibration
 * events and starts it. The event handlers and Abort unsubscribe again and set State back to Idle,
 * raising this control's finished, aborted or communication error events to the tester. State is
 * the single value from which the buttons, the menu and the public TestState are derived, and
 * SaveTest and LoadTest move all RTD1 and RTD2 lists, notes, offsets, slopes and qualifications to
 * and from one XML test node.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;

using TelsaVan;
using SolsaVio;
using C1.C1Excel;
using C1.Win.C1Ribbon;

namespace GalvoRo.SpecialFunctions.TxmTester.TestRtd
{
    public partial class WSD9TestRtd : UserControl, IWSD9TransmitterTest
    {
        #region Constants---------------------------------------------------
        /// <summary>
        /// Internal steps of a test run. HandleButtons, HandleTesterFormMenu and TestState each map
        /// these into coarser states, so adding a value means checking all three switches; a value
        /// they do not list falls to their default branches.
        /// </summary>
        public enum StateEnum
        {
            Idle,
            SetResistor,
            RunRtdTest,
            ShowRtdTestResults,
            CalculateCoeffcients,
            WriteCoeffcients,
            RunVerification,
            Ready,
            AbortedByUser
        }

        /// <summary>
        /// Localizer keys: butMsgBoxButtonNames is read from the Application section, and every
        /// other HKey value is read from the section named by HSecForm.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9TestRtd";
        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutAbortTTip = "butAbortTTip";
        private const string HKeymsgCommError = "msgCommError";
        private const string HKeymsgAborted = "msgAborted";
        private const string HKeymsgRunSetup = "msgRunSetup";
        private const string HKeymsgDownloadRTDConstants = "msgDownloadRTDConstants";
        private const string HKeymsgNoTestSelected = "msgNoTestSelected";
        private const string HKeymsgDownloadOmegaAutoStart = "msgDownloadOmegaAutoStart";

        /// <summary>
        /// Element names under the test node. SaveTest and LoadTest use the same constants, so
        /// renaming one changes where data in files saved earlier is looked up.
        /// </summary>
        private const string XKEY_RTD1Resistances = "RTD1Resistances";
        private const string XKEY_RTD1Results = "RTD1Results";
        private const string XKEY_RTD1RefTemperatures = "RTD1RefTemperatures";
        private const string XKEY_RTD1VerTemperatures = "RTD1VerTemperatures";
        private const string XKEY_RTD1Errors = "RTD1Errors";
        private const string XKEY_RTD1Notes = "RTD1Notes";
        private const string XKEY_RTD1Offset = "RTD1Offset";
        private const string XKEY_RTD1Slope = "RTD1Slope";
        private const string XKEY_RTD1Qualification = "RTD1Qualification";

        private const string XKEY_RTD2Resistances = "RTD2Resistances";
        private const string XKEY_RTD2Results = "RTD2Results";
        private const string XKEY_RTD2RefTemperatures = "RTD2RefTemperatures";
        private const string XKEY_RTD2VerTemperatures = "RTD2VerTemperatures";
        private const string XKEY_RTD2Errors = "RTD2Errors";
        private const string XKEY_RTD2Notes = "RTD2Notes";
        private const string XKEY_RTD2Offset = "RTD2Offset";
        private const string XKEY_RTD2Slope = "RTD2Slope";
        private const string XKEY_RTD2Qualification = "RTD2Qualification";

        private const int defAutoStartTimeOut = 30;
        #endregion

        #region Public event handlers---------------------------------------
        /// <summary>
        /// Raised to the tester when a run ends through the calibration's finished event, through
        /// Abort, or through a communication error; the event args carry this control.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;
        public event OnTestAbortedEventHandler OnTestAborted;
        public event OnTestComErrorEventHandler OnTestComError;
        #endregion

        #region Constructors------------------------------------------------
        public WSD9TestRtd()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods----------------------------------------------
        /// <summary>
        /// Only the two button tooltips are localized here. The texts come from the form section
        /// through the tester's localizer, so TesterForm must already be set.
        /// </summary>
        public void SetLanguage()
        {
            butAbort.ToolTipText = GetText(HKeybutAbortTTip);
            butStart.ToolTipText = GetText(HKeybutStartTTip);
        }
        #endregion

        #region private proporties------------------------------------------
        /// <summary>
        /// Both lookups go through TransmitterTests, which is null while TesterForm is unset, so
        /// they can only be used after the tester form has been assigned.
        /// </summary>
        private string GetText(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Applies the window theme from the tester settings, then sets the current thread's
        /// CurrentCulture from the UI culture name in the settings and reloads the tooltips.
        /// CurrentCulture drives number formatting, so values later placed in the constants message
        /// follow that culture, e.g. a comma as decimal separator for a culture that uses one.
        /// </summary>
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);

            // Set language UI Language
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(
                TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }
        #endregion

        #region IWSD9TransmitterTest interface implementation---------------
        /// <summary>
        /// Setup has to be found before the calibration object is built, because it is passed to
        /// its constructor. GetSetup returns the first item of TransmitterTests whose exact type is
        /// WSD9TestRtdSetup, or null if there is none. The RTD1Test mode given here is replaced by
        /// StartTest on every run.
        /// </summary>
        public void InitializeTest()
        {
            // set form loading flag
            FormLoading = true;

            // Get test setup
            Setup = GetSetup();

            // Create calibration class
            RTDCalibration = new WSD9RTDCalibration(Simulator, Transmitter, TransmitterTests.Localizer,
                Setup, this, WSD9RTDCalibration.RTDCalModeEnum.RTD1Test);
            ChangeTheme();

            // Handle buttons
            HandleButtons();
            // FormLoading is true only for the duration of this method.
            FormLoading = false;
        }

        /// <summary>
        /// Resets to Idle and refreshes the controls without starting anything; the return value is
        /// always Idle.
        /// </summary>
        public TestStateEnum Start()
        {
            // set state to Idle
            State = StateEnum.Idle;

            HandleButtons();
            return TestStateEnum.Idle;
        }

        /// <summary>
        /// RTD1 takes priority: with both RTD1Execute and RTD2Execute set, the mode is RTD1Test;
        /// with neither set, the mode None is passed on to the calibration object as it is.
        /// </summary>
        public TestStateEnum StartTest()
        {
            // Set RTD calibration mode 
            WSD9RTDCalibration.RTDCalModeEnum mode = WSD9RTDCalibration.RTDCalModeEnum.None;

            if (Setup.RTD1Execute)
            {
                mode = WSD9RTDCalibration.RTDCalModeEnum.RTD1Test;
            }
            else if (Setup.RTD2Execute)
            {
                mode = WSD9RTDCalibration.RTDCalModeEnum.RTD2Test;
            }
            else
            {
                mode = WSD9RTDCalibration.RTDCalModeEnum.None;
            }
            RTDCalibration.CalibrationMode = mode;

            // Attach events
            AttachRTDCalibrationEvents();

            // Start RTD calibration
            if (RTDCalibration.Start())
            {
                // Events are attached before Start so that any event the calibration raises from
                // within Start reaches the handlers. If Start returns false, they are removed
                // again and the state goes back to Idle.
                State = StateEnum.RunRtdTest;
            }
            else
            {
                DetachRTDCalibrationEvents();
                State = StateEnum.Idle;
            }
            // Changed and the NewTest mode are set whether or not the calibration started, and the
            // method reports Executing in both cases; TestState gives the state actually reached.
            Changed = true;
            TransmitterTests.TestMode = TestModeEnum.NewTest;
            HandleButtons();
            return TestStateEnum.Executing;
        }

        /// <summary>
        /// The order matters: State becomes AbortedByUser first, so HandleButtons and the
        /// OnTestAborted handlers see it. ShowAbortedByUser then sets State back to Idle, so once
        /// its message box is closed the returned TestState is Idle, not AbortedByUser.
        /// </summary>
        public TestStateEnum Abort()
        {
            // Settingup state
            State = StateEnum.AbortedByUser;

            // Abort RTD calibration
            RTDCalibration.Abort();

            // dettach events
            DetachRTDCalibrationEvents();

            // Handle buttons
            HandleButtons();

            // Raise aborted event
            if (OnTestAborted != null)
            {
                OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            }

            // Show cancel by user notification
            ShowAbortedByUser();

            return TestState;
        }

        /// <summary>
        /// Attach RTD calibration events
        /// </summary>
        private void AttachRTDCalibrationEvents()
        {
            // Subscribes the seven handlers. This runs on every StartTest, and each ending path
            // (finished, communication error, aborted, no test selected, failed start, Abort)
            // removes them again; without that, a second run would call each handler twice.
            RTDCalibration.OnAbortedByUser += new WSD9RTDCalibration.OnAbortedByUserEventHandler(RTDCalibration_OnAbortedByUser);
            RTDCalibration.OnCommError += new WSD9RTDCalibration.OnCommErrorEventHandler(RTDCalibration_OnCommError);
            RTDCalibration.OnConstantsCalculated += new WSD9RTDCalibration.OnConstantsCalculatedEventHandler(RTDCalibration_OnConstantsCalculated);
            RTDCalibration.OnFinished += new WSD9RTDCalibration.OnFinishedEventHandler(RTDCalibration_OnFinished);
            RTDCalibration.OnStarted += new WSD9RTDCalibration.OnStartedEventHandler(RTDCalibration_OnStarted);
            RTDCalibration.OnStartError += new WSD9RTDCalibration.OnStartErrorEventHandler(RTDCalibration_OnStartError);
            RTDCalibration.OnNoTestSelected += new WSD9RTDCalibration.OnNoTestSelectedErrorEventHandler(RTDCalibration_OnNoTestSelected);
        }

        /// <summary>
        /// Dettach RTD calibration events
        /// </summary>
        private void DetachRTDCalibrationEvents()
        {
            // Removal works with a freshly created delegate because delegates compare equal when
            // they have the same target and method. Removing a handler that is not attached does
            // nothing, so detaching twice does no harm.
            RTDCalibration.OnAbortedByUser -= new WSD9RTDCalibration.OnAbortedByUserEventHandler(RTDCalibration_OnAbortedByUser);
            RTDCalibration.OnCommError -= new WSD9RTDCalibration.OnCommErrorEventHandler(RTDCalibration_OnCommError);
            RTDCalibration.OnConstantsCalculated -= new WSD9RTDCalibration.OnConstantsCalculatedEventHandler(RTDCalibration_OnConstantsCalculated);
            RTDCalibration.OnFinished -= new WSD9RTDCalibration.OnFinishedEventHandler(RTDCalibration_OnFinished);
            RTDCalibration.OnStarted -= new WSD9RTDCalibration.OnStartedEventHandler(RTDCalibration_OnStarted);
            RTDCalibration.OnStartError -= new WSD9RTDCalibration.OnStartErrorEventHandler(RTDCalibration_OnStartError);
            RTDCalibration.OnNoTestSelected -= new WSD9RTDCalibration.OnNoTestSelectedErrorEventHandler(RTDCalibration_OnNoTestSelected);
        }

        /// <summary>
        /// Handles controls
        /// </summary>
        private void HandleButtons()
        {
            // Abort is enabled only while the run is in one of the five active steps, and Start is
            // always the opposite. Ready and RunVerification are not listed and fall to default,
            // so for example State = Ready gives Abort disabled, Start enabled and the progress
            // bar and label hidden.
            bool enableAbort = false;
            switch (State)
            {
                case StateEnum.SetResistor:
                case StateEnum.RunRtdTest:
                case StateEnum.ShowRtdTestResults:
                case StateEnum.CalculateCoeffcients:
                case StateEnum.WriteCoeffcients:
                    enableAbort = true;
                    break;

                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    enableAbort = false;
                    break;
            }

            // Abort button
            butAbort.Enabled = enableAbort;

            // Start button
            butStart.Enabled = !enableAbort;

            // Progress bar
            pbarProgress.Visible = enableAbort;
            lblProgress.Visible = enableAbort;

            // The menu and toolbar are refreshed on every button update so they stay in step with
            // State.
            HandleTesterFormMenu();
        }

        /// <summary>
        /// Handles form menu
        /// </summary>
        private void HandleTesterFormMenu()
        {
            // fileOption is false during the same five active steps as in HandleButtons, so file
            // actions on the tester form's menu and toolbar are off while a run is in progress.
            bool fileOption;

            switch (State)
            {
                case StateEnum.SetResistor:
                case StateEnum.RunRtdTest:
                case StateEnum.ShowRtdTestResults:
                case StateEnum.CalculateCoeffcients:
                case StateEnum.WriteCoeffcients:
                    {
                        fileOption = false;
                        break;
                    }

                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    {
                        fileOption = true;
                        break;
                    }
            }

            // Handle test form menu
            TesterForm.HandleMenu(-1, fileOption, true);

            // Handle test form toolbar
            TesterForm.HandleToolBar(fileOption);
        }

        /// <summary>
        /// Show communication error
        /// </summary>
        private void ShowCommError()
        {
            // show message
            HtmlMessageBox msgBox = new HtmlMessageBox(
                GetTextApp(HKeybutMsgBoxButtonNames));

            // The localized error text goes in the middle and the test name below it. After the
            // user confirms, the state is forced back to Idle.
            string midTi = GetText(HKeymsgCommError);
            string botTi = TestName;
            msgBox.Show(this, midTi, botTi,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Reset state
            State = StateEnum.Idle;
            HandleButtons();
        }

        /// <summary>
        /// Called from the constants-calculated event. The method reports the user's decision back
        /// through the Cancel and ConstantsDownloaded properties of the event args.
        /// </summary>
        private void ManageDownloadConstants(WSD9RTDCalibration.SimRtdConstantsEventArgs e)
        {
            // Show results if time-out greater than 0
            if (TransmitterTests.Settings.TxmTesterDialogTimeout > 0)
            {
                // Placeholders {0} to {4} in the localized text receive the offset name, offset
                // value, slope name, slope value and the correlation rounded to six decimals; e.g.
                // 0.9999874 becomes 0.999987, with the decimal separator of the current culture.
                string botTi = string.Format(GetText(HKeymsgDownloadRTDConstants), e.OffsetName, e.OffsetValue,
                                     e.SlopeName, e.SlopeValue, e.Correlation.ToString("F6"));

                HtmlMessageBox msgBox = new HtmlMessageBox(
                    GetTextApp(HKeybutMsgBoxButtonNames));
                string topTi = TestName;

                // AutoStartText and AutoStartTimeOut give the dialog a countdown of
                // TxmTesterDialogTimeout seconds; e.g. a setting of 10 gives a 10 second TimeSpan.
                msgBox.AutoStartText = GetText(HKeymsgDownloadOmegaAutoStart);
                msgBox.AutoStartTimeOut = TimeSpan.FromSeconds(TransmitterTests.Settings.TxmTesterDialogTimeout);

                DialogResult res = msgBox.Show(this, botTi, topTi,
                  MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);

                // Yes writes the offset item and then the slope item to the transmitter and marks
                // TxmConstantsChanged. No lets the run continue without downloading. Any other
                // result, such as Cancel, both cancels and marks the constants as not downloaded.
                switch (res)
                {
                    default:
                        e.ConstantsDownloaded = false;
                        e.Cancel = true;
                        break;
                    case DialogResult.No:
                        e.Cancel = false;
                        e.ConstantsDownloaded = false;
                        break;
                    case DialogResult.Yes:
                        // Both writes pass onConstantsWriteComplete as their completion callback,
                        // and that callback takes no action on the result.
                        Transmitter.WriteTxm(e.OffsetItem, this.onConstantsWriteComplete);
                        Transmitter.WriteTxm(e.SlopeItem, this.onConstantsWriteComplete);
                        TxmConstantsChanged = true;
                        e.Cancel = false;
                        e.ConstantsDownloaded = true;
                        break;
                }
            }
            else
            {
                // With a timeout of zero or below, no dialog is shown and the args report the
                // constants as downloaded and not cancelled; this branch makes no WriteTxm call.
                e.ConstantsDownloaded = true;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Shows message box for aborted by user
        /// </summary>
        private void ShowAbortedByUser()
        {
            // Show message
            HtmlMessageBox msgBox = new HtmlMessageBox(
                GetTextApp(HKeybutMsgBoxButtonNames));

            // Unlike the other message boxes, this one takes the tester form's visual style.
            // Closing it resets State to Idle, which is why Abort returns Idle.
            string topTi = GetText(HKeymsgAborted);
            string botTi = TestName;
            msgBox.VisualStyle = TesterForm.VisualStyle;
            msgBox.Show(this, topTi, botTi,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Reset state
            State = StateEnum.Idle;
            HandleButtons();
        }
        #endregion

        #region IWSD9TransmitterTest Public proporties
        /// <summary>
        /// A null node gives false without touching Error. Because ok &amp;= uses the
        /// non-short-circuit &amp; operator, every item is saved even after an earlier one fails,
        /// and ok stays true only if all of them report success. An exception stops the remaining
        /// saves, is stored in Error, and the method returns false.
        /// </summary>
        public bool SaveTest(XmlNode testNode)
        {
            bool ok = false;

            if (testNode == null)
            {
                return ok;
            }

            try
            {
                Error = null;
                ok = true;

                // Save RTD1 proporties
                ok &= RTDCalibration.RTD1Resistances.Save(testNode, XKEY_RTD1Resistances);
                ok &= RTDCalibration.RTD1Results.Save            (testNode, XKEY_RTD1Results        );
                ok &= RTDCalibration.RTD1RefTemperatures.Save(testNode, XKEY_RTD1RefTemperatures);
                ok &= RTDCalibration.RTD1VerTemperatures.Save(testNode, XKEY_RTD1VerTemperatures);
                ok &= RTDCalibration.RTD1Errors.Save             (testNode, XKEY_RTD1Errors         );
                ok &= TransmitterTests.SaveNotes(RTDCalibration.RTD1Notes, testNode, XKEY_RTD1Notes);
                XmlNode subNode = null;
                // Offset, slope and qualification are each saved into their own child node created
                // under the test node, while the lists and notes take the test node plus a key.
                subNode = WSD9Xml.CreateNode(testNode, XKEY_RTD1Offset);
                ok &= RTDCalibration.RTD1Offset.Save             (subNode);
                subNode = WSD9Xml.CreateNode(testNode, XKEY_RTD1Slope);
                ok &= RTDCalibration.RTD1Slope.Save              (subNode);
                subNode = WSD9Xml.CreateNode(testNode, XKEY_RTD1Qualification);
                ok &= RTDCalibration.RTD1Qualification.Save      (subNode);

                // Save RTD2 proporties
                ok &= RTDCalibration.RTD2Resistances.Save(testNode, XKEY_RTD2Resistances);
                ok &= RTDCalibration.RTD2Results.Save(testNode, XKEY_RTD2Results);
                ok &= RTDCalibration.RTD2RefTemperatures.Save(testNode, XKEY_RTD2RefTemperatures);
                ok &= RTDCalibration.RTD2VerTemperatures.Save(testNode, XKEY_RTD2VerTemperatures);
                ok &= RTDCalibration.RTD2Errors.Save(testNode, XKEY_RTD2Errors);
                ok &= TransmitterTests.SaveNotes(RTDCalibration.RTD2Notes, testNode, XKEY_RTD2Notes);
                subNode = WSD9Xml.CreateNode(testNode, XKEY_RTD2Offset);
                ok &= RTDCalibration.RTD2Offset.Save(subNode);
                subNode = WSD9Xml.CreateNode(testNode, XKEY_RTD2Slope);
                ok &= RTDCalibration.RTD2Slope.Save(subNode);
                subNode = WSD9Xml.CreateNode(testNode, XKEY_RTD2Qualification);
                ok &= RTDCalibration.RTD2Qualification.Save(subNode);
            }
            catch (Exception ex)
            {
                Error = ex;
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Mirrors SaveTest with the same keys and the same null, exception and accumulation rules;
        /// the list loads also receive the transmitter.
        /// </summary>
        public bool LoadTest(XmlNode testNode)
        {
            bool ok = false;

            if (testNode == null)
            {
                return ok;
            }

            try
            {
                XmlNode subNode = null;
                ok = true;
                Error = null;

                // RTD1
                ok &= RTDCalibration.RTD1Resistances.Load            (testNode, XKEY_RTD1Resistances, Transmitter);
                ok &= RTDCalibration.RTD1Results.Load                (testNode, XKEY_RTD1Results        , Transmitter);
                ok &= RTDCalibration.RTD1RefTemperatures.Load        (testNode, XKEY_RTD1RefTemperatures, Transmitter);
                ok &= RTDCalibration.RTD1VerTemperatures.Load        (testNode, XKEY_RTD1VerTemperatures, Transmitter);
                ok &= RTDCalibration.RTD1Errors.Load                 (testNode, XKEY_RTD1Errors         , Transmitter);
                // Fix temperature limit or enabled
                foreach (Controls.WSD9FPValue item in RTDCalibration.RTD1Errors)
                {
                    // FixTemperatureErrorAndLimit returns true when it changed an error entry. Any
                    // such change marks the test as Changed even though it came from loading
                    // alone.
                    if (TransmitterTests.FixTemperatureErrorAndLimit(item)) Changed = true;
                }
                ok &= TransmitterTests.LoadNotes(RTDCalibration.RTD1Notes, testNode, XKEY_RTD1Notes);
                // The offsets, like the lists, keep the unit they were built with (the current one).
                int unit = RTDCalibration.RTD1Offset.Unit;
                subNode = WSD9Xml.GetNode(testNode, XKEY_RTD1Offset);
                // Only the list and notes loads feed ok; the results of the offset, slope and
                // qualification Load calls are not part of the returned value.
                RTDCalibration.RTD1Offset.Load                       (subNode, Transmitter);
                RTDCalibration.RTD1Offset.Unit = unit;
                subNode = WSD9Xml.GetNode(testNode, XKEY_RTD1Slope);
                RTDCalibration.RTD1Slope.Load                        (subNode, Transmitter);
                subNode = WSD9Xml.GetNode(testNode, XKEY_RTD1Qualification);
                RTDCalibration.RTD1Qualification.Load                (subNode, Transmitter);

                // RTD2
                ok &= RTDCalibration.RTD2Resistances.Load(testNode, XKEY_RTD2Resistances, Transmitter);
                ok &= RTDCalibration.RTD2Results.Load(testNode, XKEY_RTD2Results, Transmitter);
                ok &= RTDCalibration.RTD2RefTemperatures.Load(testNode, XKEY_RTD2RefTemperatures, Transmitter);
                ok &= RTDCalibration.RTD2VerTemperatures.Load(testNode, XKEY_RTD2VerTemperatures, Transmitter);
                ok &= RTDCalibration.RTD2Errors.Load(testNode, XKEY_RTD2Errors, Transmitter);
                // Fix temperature limit or enabled
                foreach (Controls.WSD9FPValue item in RTDCalibration.RTD2Errors)
                {
                    if (TransmitterTests.FixTemperatureErrorAndLimit(item)) Changed = true;
                }
                ok &= TransmitterTests.LoadNotes(RTDCalibration.RTD2Notes, testNode, XKEY_RTD2Notes);
                unit = RTDCalibration.RTD2Offset.Unit;
                subNode = WSD9Xml.GetNode(testNode, XKEY_RTD2Offset);
                RTDCalibration.RTD2Offset.Load(subNode, Transmitter);
                RTDCalibration.RTD2Offset.Unit = unit;
                subNode = WSD9Xml.GetNode(testNode, XKEY_RTD2Slope);
                RTDCalibration.RTD2Slope.Load(subNode, Transmitter);
                subNode = WSD9Xml.GetNode(testNode, XKEY_RTD2Qualification);
                RTDCalibration.RTD2Qualification.Load(subNode, Transmitter);
            }
            catch (Exception ex)
            {
                Error = ex;
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Display and report creation are fully delegated to the calibration object, which holds
        /// all measured data.
        /// </summary>
        public bool ShowTestData()
        {
            return RTDCalibration.ShowTestData();
        }

        public bool CreateExelReport(XLSheet excelSheet)
        {
            return RTDCalibration.CreateExelReport(excelSheet);
        }

        public bool Changed { get; set; }
        public TestTypeEnum TestType { get; set; }
        public string TestName { get; set; }
        public string DisplayName { get; set; }
        public string TestToolTip { get; set; }
        public int TestImageIndex { get; set; }
        /// <summary>
        /// Must be assigned before InitializeTest, because TransmitterTests, the localizer, the
        /// settings and the menu handling all go through it.
        /// </summary>
        public WSD9FormTxmTester TesterForm { get; set; }
        /// <summary>
        /// Resolved through TesterForm on each access, and null while TesterForm is not set;
        /// Transmitter and Simulator below follow the same rule.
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
        /// RunVerification has no case and keeps the default Idle, and only Ready maps to Finished.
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

                    case StateEnum.SetResistor:
                    case StateEnum.RunRtdTest:
                    case StateEnum.ShowRtdTestResults:
                    case StateEnum.CalculateCoeffcients:
                    case StateEnum.WriteCoeffcients:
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

        public TestQualifyingEnum Qualification
        {
            get
            {
                // Each stored value is converted to int and then to the enum. DoNotQualify is
                // treated as NotQualified, so a channel without a verdict cannot count as a pass.
                TestQualifyingEnum q1 = (TestQualifyingEnum)(int)RTDCalibration.RTD1Qualification.Value;
                TestQualifyingEnum q2 = (TestQualifyingEnum)(int)RTDCalibration.RTD2Qualification.Value;
                TestQualifyingEnum test;

                if (q1 == TestQualifyingEnum.DoNotQualify)
                    q1 = TestQualifyingEnum.NotQualified;

                if (q2 == TestQualifyingEnum.DoNotQualify)
                    q2 = TestQualifyingEnum.NotQualified;

                // With both channels run, Failed wins over NotQualified, which wins over Passed:
                // q1 Passed and q2 DoNotQualify gives NotQualified, and q1 Failed with q2 Passed
                // gives Failed. With one channel run its own value is returned, and with none the
                // result is DoNotQualify.
                if (Setup.RTD1Execute && Setup.RTD2Execute)
                {
                    if (q1 == TestQualifyingEnum.Failed || q2 == TestQualifyingEnum.Failed)
                    {
                        test = TestQualifyingEnum.Failed;
                    }
                    else if (q1 == TestQualifyingEnum.NotQualified || q2 == TestQualifyingEnum.NotQualified)
                    {
                        test = TestQualifyingEnum.NotQualified;
                    }
                    else
                    {
                        test = TestQualifyingEnum.Passed;
                    }
                }
                else if (Setup.RTD1Execute)
                {
                    test = q1;
                }
                else if (Setup.RTD2Execute)
                {
                    test = q2;
                }
                else
                {
                    test = TestQualifyingEnum.DoNotQualify;
                }

                return test;
            }

            set
            {
                // The setter writes the same value to both channels, whichever channels the setup
                // runs.
                RTDCalibration.RTD1Qualification.Value = (int)value;
                RTDCalibration.RTD2Qualification.Value = (int)value;
            }
        }
        /// <summary>
        /// Set when the user accepts writing the calculated offset and slope to the transmitter.
        /// </summary>
        public bool TxmConstantsChanged { get; set; }

        /// <summary>
        /// Form loading flag
        /// </summary>
        public bool    FormLoading { get; set; }
        #endregion

        #region private proporties------------------------------------------
        /// <summary>
        /// Transmitter device
        /// </summary>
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

        /// <summary>
        /// Transmitter simulator
        /// </summary>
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
        /// State
        /// </summary>
        public StateEnum State { get; set; }

        /// <summary>
        /// Calibration settigs
        /// </summary>
        public WSD9TestRtdSetup Setup { get; set; }

        /// <summary>
        /// RTD calibration class
        /// </summary>
        public WSD9RTDCalibration RTDCalibration { get; set; }

        /// <summary>
        /// Progress bar
        /// </summary>
        public ProgressBar ProgressBar { get { return pbarProgress; } }

        /// <summary>
        /// Progress label
        /// </summary>
        public C1.Win.C1Input.C1Label ProgressLabel { get { return lblProgress; } }

        /// <summary>
        /// Star button
        /// </summary>
        public C1.Win.C1InputPanel.InputButton StartButton { get { return butStart; } }

        /// <summary>
        /// Abort button
        /// </summary>
        public C1.Win.C1InputPanel.InputButton AbortButton { get { return butAbort; } }

        /// <summary>
        /// Report grid
        /// </summary>
        public C1.Win.C1FlexGrid.C1FlexGrid ReportSheet { get { return fgResults; } }

        /// <summary>
        /// Exception for error
        /// </summary>
        public Exception Error { get; set; }
        #endregion

        #region private methods---------------------------------------------
        // Start button clicked
        private void butStart_Click(object sender, EventArgs e)
        {
            // Both buttons call the same public methods the tester uses, so a click behaves
            // exactly like a StartTest or Abort call from outside.
            StartTest();
        }

        // Abort button clicked
        private void butAbort_Click(object sender, EventArgs e)
        {
            Abort();
        }

        // RTD calibration started event
        void RTDCalibration_OnStarted(object sender, WSD9RTDCalibration.SimRtdCalibrationEventArgs e)
        {
            // nothing to do here
        }

        // RTD calibration start error
        void RTDCalibration_OnStartError(object sender, EventArgs e)
        {
            // show message
            HtmlMessageBox msgBox = new HtmlMessageBox(
                GetTextApp(HKeybutMsgBoxButtonNames));

            // Only a warning is shown here; this handler changes neither State nor the event
            // subscriptions.
            string midTi = GetText(HKeymsgRunSetup);
            string botTi = TestName;
            msgBox.Show(this, midTi, botTi,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // RTD calibration Finished event
        void RTDCalibration_OnFinished(object sender, WSD9RTDCalibration.SimRtdCalibrationEventArgs e)
        {
            // Dettach events
            DetachRTDCalibrationEvents();

            // Handlers are removed and State is set to Idle before the finished event, so handlers
            // of OnTestFinished see an Idle control with Start enabled.
            State = StateEnum.Idle;
            HandleButtons();

            // Raise finished event
            if (OnTestFinished != null)
            {
                OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
            }
        }

        // RTD calibration com error event
        void RTDCalibration_OnCommError(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Show error
            ShowCommError();

            // Dettach events
            DetachRTDCalibrationEvents();

            // ShowCommError has already set Idle and refreshed the buttons after its modal
            // message. This repeats it after the handlers are removed and before OnTestComError is
            // raised.
            State = StateEnum.Idle;
            HandleButtons();

            // Raise com error event
            if (OnTestComError != null)
            {
                OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            }
        }

        // RTD calibration constants calculated event
        void RTDCalibration_OnConstantsCalculated(object sender, WSD9RTDCalibration.SimRtdConstantsEventArgs e)
        {
            // manage download constants to transmitter
            ManageDownloadConstants(e);
        }

        // RTD calibration aborted by user event
        void RTDCalibration_OnAbortedByUser(object sender, EventArgs e)
        {
            // Dettach events
            DetachRTDCalibrationEvents();

            // This ending path sets Idle without raising OnTestAborted or showing a message; both
            // of those happen only in Abort.
            State = StateEnum.Idle;
            HandleButtons();
        }

        // RTD calibration no test selected event
        void RTDCalibration_OnNoTestSelected(object sender, EventArgs e)
        {
            // No valid test selected, show message
            HtmlMessageBox msgBox = new HtmlMessageBox(
                GetTextApp(HKeybutMsgBoxButtonNames));

            // The message is shown first; the handlers are removed and the state is reset only
            // after it is closed.
            string midTi = GetText(HKeymsgNoTestSelected);
            string botTi = TestName;
            msgBox.Show(this, midTi, botTi,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // Dettach device client events
            DetachRTDCalibrationEvents();

            // Finish calibration
            State = StateEnum.Idle;
            HandleButtons();
        }

        /// <summary>
        /// Writing of constants to transmitter comletes event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onConstantsWriteComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
        }
        #endregion
    }
}
