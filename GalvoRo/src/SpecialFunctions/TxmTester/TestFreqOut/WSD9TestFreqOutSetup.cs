using C1.C1Excel;
using C1.Framework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalvoRo.SpecialFunctions.TxmTester.TestFreqOut
{
    public partial class WSD9TestFreqOutSetup : System.Windows.Forms.UserControl, IWSD9TransmitterTest
    {   
        // the sections to be used in the language files
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9TestFreqOutSetup";

        // general keys
        private const string HKeyighGeneral = "ighGeneral";
        private const string HKeychkWriteProtected = "chkWriteProtected";
        private const string HKeychkWriteProtectedTTip = "chkWriteProtectedTTip";

        // Test Setup keys
        private const string HKeyighTestSetup = "ighTestSetup";
        private const string HKeylblStartFreqOut = "lblStartFreqOut";
        private const string HKeylblEndFreqOut = "lblEndFreqOut";
        private const string HKeylblFreqOutIncrement = "lblFreqOutIncrement";
        private const string HKeylblTestDuration = "lblTestDuration";
        private const string HKeylblErrorLimit = "lblErrorLimit";

        // xml keys
        private const string XKEY_WriteProtected = @"WriteProtected";
        private const string XKEY_StartFreqOut = @"StartFreqOut";
        private const string XKEY_EndFreqOut = @"EndFreqOut";
        private const string XKEY_FreqOutIncrement = @"FreqOutIncrement";
        private const string XKEY_TestDuration = @"TestDuration";
        private const string XKEY_ErrorLimit = @"ErrorLimit";

        // constants
        const int itmIDTxmFreqOutValue = 122;
        /// <summary>
        /// Defaults are in the unit of the transmitter item's first variable. With the defaults,
        /// 741 + 3 × 250 = 1491, so the start reaches the end in exactly three increments.
        /// </summary>
        const double defStartFreqOut = 741.0;
        const double defStartFreqOutMin = 500.0;
        const double defStartFreqOutMax = 10000.0;
        const double defStartFreqOutInc = 250.0;
        const double defEndFreqOut = 1491.0;
        const double defEndFreqOutMin = 500.0;
        const double defEndFreqOutMax = 10000.0;
        const double defEndFreqOutInc = 250.0;
        const double defFreqOutIncrement = 250.0;
        const double defFreqOutIncrementMin = 10.0;
        const double defFreqOutIncrementMax = 5000.0;
        const double defFreqOutIncrementInc = 100.0;
        const double defTestDuration = 3.0;
        const double defTestDurationMin = 1.0;
        const double defTestDurationMax = 1000.0;
        const double defTestDurationInc = 1.0;
        const double defFreqOutErrorLimit = 0.1;
        const double defFreqOutErrorLimitMin = 0.0;
        const double defFreqOutErrorLimitMax = 1.0;
        const double defFreqOutErrorLimitInc = 0.01;
        /// <summary>
        /// Dimension, unit and decimals for the duration, passed to WSD9FPValue in place of the
        /// transmitter item's.
        /// </summary>
        const int defDimTime = 4;
        const int defUnitTime = 0; // seconds
        const int defDecTime = 0;

        #region publics

        /// <summary>
        /// Set to true if the test was changed
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// The test type (ShortTest, LongTest, SpecialTest)
        /// </summary>
        public TestTypeEnum TestType { get; set; }

        /// <summary>
        /// The name of the test
        /// NOTE: Must be unique!
        /// </summary>
        public string TestName { get; set; }

        /// <summary>
        /// The display name of the test
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The tooltip of the test
        /// </summary>
        public string TestToolTip { get; set; }

        /// <summary>
        /// The Image index of the test
        /// </summary>
        public int TestImageIndex { get; set; }

        /// <summary>
        /// Gets or sets the test form this test setup belongs to
        /// </summary>
        public WSD9FormTxmTester TesterForm { get; set; }
        
        /// <summary>
        /// Gets the parent transmitter tests
        /// </summary>
        public WSD9TransmitterTests TransmitterTests 
        { 
            // Null while TesterForm is unset. Transmitter, Simulator and every method that calls
            // into TransmitterTests then fail, so TesterForm must be assigned before
            // InitializeTest.
            get
            {
                if (TesterForm != null)
                    return TesterForm.TransmitterTests;
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the test state (Idle, Running, FinishedSuccess, FinishedByUser)
        /// </summary>
        public TestStateEnum TestState { get; set; }

        /// <summary>
        /// Gets or sets the qualification of the test 
        /// (NotQualified, QualifiedByUser, QualifiedByTest, QualifiedBySimulation)
        /// </summary>
        public TestQualifyingEnum Qualification { get; set; }

        /// <summary>
        /// Set to true while test is loading
        /// </summary>
        public bool FormLoading { get; set; }

        /// <summary>
        /// The transmitter object the test will run on
        /// </summary>
        public TelsaVan.IWSD9Transmitter Transmitter 
        {
            get 
            {
                if (TransmitterTests != null)
                    return TransmitterTests.Transmitter;
                return null; 
            } 
        }

        /// <summary>
        /// The simulator object the test will run on
        /// </summary>
        public TelsaVan.IWSD9Transmitter Simulator 
        {
            get 
            {
                if (TransmitterTests != null)
                    return TransmitterTests.Simulator;
                return null; 
            } 
        }

        /// <summary>
        /// Gets or sets the exception if there was an error
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Gets or sets a flag whether the transmitter constants changed during the test and need to be reloaded
        /// </summary>
        public bool TxmConstantsChanged { get; set; }

        /// <summary>
        /// The event when the test finished
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;

        /// <summary>
        /// The event when the test was aborted by the user
        /// </summary>
        public event OnTestAbortedEventHandler OnTestAborted;

        /// <summary>
        /// The event when there was a communication error
        /// </summary>
        public event OnTestComErrorEventHandler OnTestComError;

        #endregion

        #region fields
        
        /// <summary>
        /// Null until CreateNewTest runs. LoadTest and SaveTest only update the existing objects.
        /// </summary>
        public Controls.WSD9FPValue StartFreqOut { get; set; }

        public Controls.WSD9FPValue EndFreqOut { get; set; }
        
        public Controls.WSD9FPValue FreqOutIncrement { get; set; }

        public Controls.WSD9FPValue TestDuration { get; set; }

        public Controls.WSD9FPValue ErrorLimit { get; set; }
 
        /// <summary>
        /// Assigned by CreateNewTest from item 122.
        /// </summary>
        public TelsaVan.WSD9Item TxmFreqOut1Value { get; set; }
        
        #endregion

        #region privates

        private void chkWriteProtected_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped during loading, when the caller applies HandleWriteProtect itself.
            if (FormLoading)
                return;
            HandleWriteProtect(chkWriteProtected.Checked);
        }

        private void inbStartFreqOut_Validating(object sender, CancelEventArgs e)
        {
            // The event is never cancelled here, so focus always leaves the box. FormLoading is
            // passed on so SaveFPValue can tell loading from user edits.
            TransmitterTests.SaveFPValue(inbStartFreqOut, StartFreqOut, FormLoading);
        }

        private void inbEndFreqOut_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbEndFreqOut, EndFreqOut, FormLoading);
        }

        private void inbFreqOutIncrement_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbFreqOutIncrement, FreqOutIncrement, FormLoading);
        }

        private void inbTestDuration_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbTestDuration, TestDuration, FormLoading);
        }

        private void inbErrorLimit_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbErrorLimit, ErrorLimit, FormLoading);
        }

        #endregion

        #region Methods

        /// <summary>
        /// constructor
        /// </summary>
        public WSD9TestFreqOutSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// activates the Localizer to translate the controls
        /// </summary>
        public void SetLanguage()
        {
            // Needs TransmitterTests, so it cannot run before TesterForm is set.
            ighGeneral.Text = GetText(HKeyighGeneral);
            chkWriteProtected.Text = GetText(HKeychkWriteProtected);
            chkWriteProtected.ToolTipText = GetText(HKeychkWriteProtectedTTip);

            ighTestSetup.Text = GetText(HKeyighTestSetup);
            lblStartFreqOut.Text = GetText(HKeylblStartFreqOut);
            lblEndFreqOut.Text = GetText(HKeylblEndFreqOut);
            lblFreqOutIncrement.Text = GetText(HKeylblFreqOutIncrement);
            lblTestDuration.Text = GetText(HKeylblTestDuration);
            lblErrorLimit.Text = GetText(HKeylblErrorLimit);
        }

        /// <summary>
        /// gets the localizer text
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>the localizer text</returns>
        private string GetText(string key)
        {
            // Looks up the key in this form's section of the language file.
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// gets the application localizer text
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>the localizer text</returns>
        private string GetTextApp(string key)
        {
            // Looks up the key in the shared Application section.
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Changes the theme of the controls
        /// </summary>
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            // Sets the culture of the calling thread, which affects number formatting for
            // everything later on that thread, not only this control.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// initializes the test
        /// </summary>
        public void InitializeTest()
        {
            // FormLoading stays true until the end, so setting the checkbox below does not reach
            // HandleWriteProtect through chkWriteProtected_CheckedChanged, and the Validating
            // handlers pass true to SaveFPValue while the values are built.
            FormLoading = true;
            ChangeTheme();
            chkWriteProtected.Checked = true; // lock up
            // Must be called explicitly: the CheckedChanged handler returns early while
            // FormLoading is true, so without this call the boxes would keep their designer
            // Enabled state.
            HandleWriteProtect(chkWriteProtected.Checked);
            CreateNewTest();
            FormLoading = false;
        }

        /// <summary>
        /// Creates a new test object
        /// </summary>
        private void CreateNewTest()
        {
            // Needs Transmitter to be non-null and item 122 to have at least one variable. Its
            // dimension, unit and decimals are reused for both frequencies, the increment and the
            // error limit, so they show in the transmitter's units rather than the designer's
            // "Hz".
            this.TxmFreqOut1Value = Transmitter.Items.GetItem(itmIDTxmFreqOutValue);

            this.StartFreqOut = new Controls.WSD9FPValue(
                Transmitter,
                TxmFreqOut1Value.Variables[0].Dimension,
                TxmFreqOut1Value.Variables[0].Unit,
                TxmFreqOut1Value.Variables[0].Decimals,
                defStartFreqOut,
                defStartFreqOutMin,
                defStartFreqOutMax,
                defStartFreqOutInc);
            // Called right after each value is built, so the box receives the limits of the value
            // it edits.
            TransmitterTests.SetMinMaxIncrement(inbStartFreqOut, StartFreqOut);

            this.EndFreqOut = new Controls.WSD9FPValue(
                Transmitter,
                TxmFreqOut1Value.Variables[0].Dimension,
                TxmFreqOut1Value.Variables[0].Unit,
                TxmFreqOut1Value.Variables[0].Decimals,
                defEndFreqOut,
                defEndFreqOutMin,
                defEndFreqOutMax,
                defEndFreqOutInc);
            TransmitterTests.SetMinMaxIncrement(inbEndFreqOut, EndFreqOut);

            this.FreqOutIncrement = new Controls.WSD9FPValue(
                Transmitter,
                TxmFreqOut1Value.Variables[0].Dimension,
                TxmFreqOut1Value.Variables[0].Unit,
                TxmFreqOut1Value.Variables[0].Decimals,
                defFreqOutIncrement,
                defFreqOutIncrementMin,
                defFreqOutIncrementMax,
                defFreqOutIncrementInc);
            TransmitterTests.SetMinMaxIncrement(inbFreqOutIncrement, FreqOutIncrement);

            // The duration does not depend on the transmitter item. It uses the fixed time
            // dimension, unit 0 and 0 decimals, so only whole numbers are shown.
            this.TestDuration = new Controls.WSD9FPValue(
                Transmitter,
                defDimTime,
                defUnitTime,
                defDecTime,
                defTestDuration,
                defTestDurationMin,
                defTestDurationMax,
                defTestDurationInc);
            TransmitterTests.SetMinMaxIncrement(inbTestDuration, TestDuration);

            this.ErrorLimit = new Controls.WSD9FPValue(
                Transmitter,
                TxmFreqOut1Value.Variables[0].Dimension,
                TxmFreqOut1Value.Variables[0].Unit,
                TxmFreqOut1Value.Variables[0].Decimals,
                defFreqOutErrorLimit,
                defFreqOutErrorLimitMin,
                defFreqOutErrorLimitMax,
                defFreqOutErrorLimitInc);
            TransmitterTests.SetMinMaxIncrement(inbErrorLimit, ErrorLimit);
        }

        /// <summary>
        /// Shows the test values
        /// </summary>
        private void ShowTest()
        {
            TransmitterTests.ShowItemValue(inbStartFreqOut, lblStartFreqOutUnit, StartFreqOut);
            TransmitterTests.ShowItemValue(inbEndFreqOut, lblEndFreqOutUnit, EndFreqOut);
            TransmitterTests.ShowItemValue(inbFreqOutIncrement, lblFreqOutIncrementUnit, FreqOutIncrement);
            TransmitterTests.ShowItemValue(inbTestDuration, lblTestDurationUnit, TestDuration);
            TransmitterTests.ShowItemValue(inbErrorLimit, lblErrorLimitUnit, ErrorLimit);
        }

        /// <summary>
        /// Handles the write protected mode 
        /// </summary>
        /// <param name="writeProtected">The actual state</param>
        private void HandleWriteProtect(bool writeProtected)
        {
            // Only the five input boxes are locked. The checkbox stays enabled so the user can
            // unlock them again.
            inbFreqOutIncrement.Enabled = !writeProtected;
            inbEndFreqOut.Enabled = !writeProtected;
            inbErrorLimit.Enabled = !writeProtected;
            inbStartFreqOut.Enabled = !writeProtected;
            inbTestDuration.Enabled = !writeProtected;
        }

        /// <summary>
        /// Starts the test
        /// </summary>
        /// <returns>The state of the test (Idle, Running, FinishedSuccess, FinishedByUser)</returns>
        public TestStateEnum Start()
        {
            // Guards the Validating handlers while values are pushed into the boxes. A new test
            // only shows the values. Other modes also reapply the write protection.
            FormLoading = true;
            if (TransmitterTests.TestMode == TestModeEnum.NewTest)
            {
                ShowTest();
            }
            else
            {
                ShowTestData();
            }
            FormLoading = false;
            // Always Idle here, whichever mode ran.
            TestState = TestStateEnum.Idle;
            return TestState;
        }

        /// <summary>
        /// Starts the test
        /// </summary>
        /// <returns>The state of the test (Idle, Running, FinishedSuccess, FinishedByUser)</returns>
        public TestStateEnum StartTest()
        {
            return TestState;
        }

        /// <summary>
        /// aborts the test 
        /// </summary>
        /// <returns></returns>
        public TestStateEnum Abort()
        {
            // Only the state changes. Nothing else is stopped.
            TestState = TestStateEnum.AbortedByUser;
            return TestState;
        }

        /// <summary>
        /// Save the test to session
        /// </summary>
        /// <param name="testNode">The xml node for that test</param>
        /// <returns>true on success</returns>
        public bool SaveTest(System.Xml.XmlNode testNode)
        {
            bool saved = false;
            // A null node returns false without resetting Error.
            if (testNode == null)
                return saved;
            try
            {
                string msg = string.Empty;
                // Cleared on each call, so Error only describes the latest save.
                Error = null;
                saved = true;
                
                // Written as bool.ToString() ("True" or "False"). It is not part of the success
                // result.
                TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_WriteProtected, chkWriteProtected.Checked.ToString());
                // The &= operator always evaluates its right side, so every value is written even
                // after an earlier Save returned false. The result is true only if all five
                // succeed.
                saved &= StartFreqOut.Save(TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_StartFreqOut));
                saved &= EndFreqOut.Save(TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_EndFreqOut));
                saved &= FreqOutIncrement.Save(TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_FreqOutIncrement));
                saved &= TestDuration.Save(TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_TestDuration));
                saved &= ErrorLimit.Save(TelsaVan.WSD9Xml.CreateNode(testNode, XKEY_ErrorLimit));
            }
            catch (Exception ex)
            {
                // Nodes created before the exception stay in testNode, so a failed save can leave
                // a partly filled node.
                this.Error = ex;
                saved = false;
            }
            return saved;
        }

        /// <summary>
        /// Load a saved test
        /// </summary>
        /// <param name="testNode">The xml node for that test</param>
        /// <returns>true on success</returns>
        public bool LoadTest(System.Xml.XmlNode testNode)
        {
            bool loaded = false;
            // A null node returns false without resetting Error.
            if (testNode == null)
                return loaded;
            try
            {
                string s = string.Empty;
                System.Xml.XmlNode valueNode = null;
                // Cleared on each call, so Error only describes the latest load.
                Error = null;
                loaded = true;

                s = TelsaVan.WSD9Xml.GetNodeValue(testNode, XKEY_WriteProtected);
                // If FormLoading is false here, this fires CheckedChanged and the lock is applied
                // at once. Otherwise ShowTestData applies it later.
                chkWriteProtected.Checked = TelsaVan.WSD9Utility.lsCBool(s);

                valueNode = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_StartFreqOut);
                // Needs CreateNewTest to have run first. If the value objects are still null, the
                // exception is caught and the method returns false with Error set.
                loaded &= StartFreqOut.Load(valueNode, Transmitter);

                valueNode = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_EndFreqOut);
                loaded &= EndFreqOut.Load(valueNode, Transmitter);
                
                valueNode = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_FreqOutIncrement);
                loaded &= FreqOutIncrement.Load(valueNode, Transmitter);

                valueNode = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_TestDuration);
                loaded &= TestDuration.Load(valueNode, Transmitter);
                // Only the duration gets its range (1 to 1000) reapplied after loading. The other
                // four values keep whatever their Load call set.
                TestDuration.FixValues(defTestDurationMin, defTestDurationMax);

                valueNode = TelsaVan.WSD9Xml.GetNode(testNode, XKEY_ErrorLimit);
                loaded &= ErrorLimit.Load(valueNode, Transmitter);
            }
            catch (Exception ex)
            {
                this.Error = ex;
                loaded = false;
            }
            return loaded;
        }

        /// <summary>
        /// Shows the test data, mainly used to load test data
        /// </summary>
        /// <returns>true on success</returns>
        public bool ShowTestData()
        {
            // Applies the lock from the checkbox before showing values, so a state set by LoadTest
            // takes effect even if its CheckedChanged was skipped.
            HandleWriteProtect(chkWriteProtected.Checked);
            ShowTest();
            return true;
        }

        /// <summary>
        /// Creates an excel report
        /// </summary>
        /// <returns>true on success</returns>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            return false;
        }
        
        #endregion

        public void DoNotCallThis()
        {
            if (OnTestComError != null)
                OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            if (OnTestAborted != null)
                OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            if (OnTestFinished != null)
                OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
        }
    }
}
