/*
 * Edits and stores the setup of a current-output test: which of three outputs to test, a start
 * current, an end current, a step, the length of each run and an error limit. The host sets
 * TesterForm first. InitializeTest then applies theme, culture and texts, locks the inputs behind
 * write protection and builds five WSD9FPValue objects from the defaults. Start shows them, the
 * Validating handlers write edited boxes back, and SaveTest and LoadTest move them to and from XML
 * child nodes. FormLoading is shared state that marks programmatic refreshes, and output 1 is
 * forced off and disabled whenever TransmitterTests.EthernetCard is true.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using TelsaVan;
using GalvoRo.SpecialFunctions.TxmTester.Controls;
using System.Xml;
using System.Globalization;


namespace GalvoRo.SpecialFunctions.TxmTester.TestCurrent
{
    /// <summary>
    /// The five value properties stay null until CreateNewTest runs. ShowTest, SaveTest, LoadTest
    /// and the Validating handlers all use them, so InitializeTest must run before any of these.
    /// </summary>
    public class WSD9TestCurrentSetup : UserControl, IWSD9TransmitterTest
    {
        public WSD9TestCurrentSetup()
        {
            // The designer code reads HSecForm and the HKey fields as element names. It gets their
            // values because instance field initializers run before the constructor body.
            InitializeComponent();
        }

        /// <summary>
        /// Section and key names for Localizer lookups. The designer also uses the HKey strings as
        /// element names, so renaming one changes both the lookup and the name.
        /// </summary>
        string HSecApplication = "Application";
        /// <summary>
        /// This key belongs to the Application section rather than this form's section. GetTextApp
        /// is the helper that queries that section.
        /// </summary>
        string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// This string is also assigned as the control's Name in InitializeComponent.
        /// </summary>
        string HSecForm = "WSD9TestCurrentSetup";
        string HKeyighGeneral = "ighGeneral";
        string HKeychkWriteProtected = "chkWriteProtected";
        /// <summary>
        /// Unlike its neighbours, this key only supplies the tooltip of chkWriteProtected and is
        /// not used as an element name.
        /// </summary>
        string HKeychkWriteProtectedTTip = "chkWriteProtectedTTip";
        string HKeyighCurrentSelector = "ighCurrentSelector";
        string HKeychkTestCurrent1Out = "chkTestCurrent1Out";
        string HKeychkTestCurrent2Out = "chkTestCurrent2Out";
        string HKeychkTestCurrent3Out = "chkTestCurrent3Out";
        string HKeyighTestSetup = "ighTestSetup";
        string HKeylblStartCurrent = "lblStartCurrent";
        string HKeylblEndCurrent = "lblEndCurrent";
        string HKeylblCurrentIncrement = "lblCurrentIncrement";
        string HKeylblTestDuration = "lblTestDuration";
        string HKeylblErrorLimit = "lblErrorLimit";


        /// <summary>
        /// These are the child node names under the test node. SaveTest and LoadTest must use the
        /// same name for each value, so renaming one changes the stored format.
        /// </summary>
        const string XKEY_WriteProtected = "WriteProtected";

        const string XKEY_Current1TestEnabled = "Current1TestEnabled";
        const string XKEY_Current2TestEnabled = "Current2TestEnabled";
        const string XKEY_Current3TestEnabled = "Current3TestEnabled";
        const string XKEY_StartCurrent = "StartCurrent";
        const string XKEY_EndCurrent = "EndCurrent";
        const string XKEY_CurrentIncrement = "CurrentIncrement";
        const string XKEY_TestDuration = "TestDuration";
        const string XKEY_ErrorLimit = "ErrorLimit";

        // hardcoded item IDs
        const int itmIDTxmCurrent1Value = 120;

        // default values for test
        const double defStartCurrent = 2.0;
        /// <summary>
        /// Each default, minimum, maximum and increment group is passed to the WSD9FPValue
        /// constructor in CreateNewTest. Start and end current share the range 0 to 22 with a step
        /// of 1.
        /// </summary>
        const double defStartCurrentMin = 0.0;
        const double defStartCurrentMax = 22.0;
        const double defStartCurrentInc = 1;
        const double defEndCurrent = 20.0;
        const double defEndCurrentMin = 0.0;
        const double defEndCurrentMax = 22.0;
        const double defEndCurrentInc = 1;
        /// <summary>
        /// With the defaults, stepping from 2 mA by 9 mA reaches 2, 11 and 20 mA, so three points
        /// are tested.
        /// </summary>
        const double defCurrentIncrement = 9.0;
        const double defCurrentIncrementMin = 0.0;
        const double defCurrentIncrementMax = 22.0;
        const double defCurrentIncrementInc = 1;
        const double defTestDuration = 10;
        const double defTestDurationMin = 1.0;
        const double defTestDurationMax = 10000.0;
        const double defTestDurationInc = 1;
        /// <summary>
        /// The error limit is expressed in the same dimension and unit as the current item,
        /// defaulting to 0.05 with steps of 0.01 between 0 and 1.
        /// </summary>
        const double defCurrentErrorLimit = 0.05;
        const double defCurrentErrorLimitMin = 0.0;
        const double defCurrentErrorLimitMax = 1.0;
        const double defCurrentErrorLimitInc = 0.01;
        const bool defCurrent1TestEnabled = true;
        const bool defCurrent2TestEnabled = true;
        const bool defCurrent3TestEnabled = true;
        /// <summary>
        /// Dimension, unit and decimals for the run duration, which does not follow the current
        /// item.
        /// </summary>
        const int defDimTime = 4;
        /// <summary>
        /// These three values go into the TestDuration constructor in place of the current item's
        /// dimension, unit and decimals. The duration therefore ranges from 1 to 10000 with a step
        /// of 1.
        /// </summary>
        const int defUnitTime = 0;
        const int defDecTime = 0;

        // public properties
        public bool Current1TestEnabled
        {
            // This getter has a side effect: with an Ethernet card it unchecks output 1 before
            // reading it, so callers such as SaveTest always get false for that output.
            get
            {
                if (TransmitterTests.EthernetCard) chkTestCurrent1Out.Checked = false;
                return chkTestCurrent1Out.Checked;
            }
            set
            {
                // With an Ethernet card the assigned value is ignored, so output 1 cannot be
                // switched on through this property.
                if (!TransmitterTests.EthernetCard) chkTestCurrent1Out.Checked = value;
            }
        }
        public bool Current2TestEnabled
        {
            get { return chkTestCurrent2Out.Checked; }
            set { chkTestCurrent2Out.Checked = value; }
        }
        public bool Current3TestEnabled
        {
            get { return chkTestCurrent3Out.Checked; }
            set { chkTestCurrent3Out.Checked = value; }
        }

        #region language dependent texts

        /// <summary>
        /// This overwrites the English texts set in InitializeComponent. Keys missing from the
        /// localizer affect what appears here.
        /// </summary>
        public void SetLanguage()
        {
            ighGeneral.Text = GetText(HKeyighGeneral);
            chkWriteProtected.Text = GetText(HKeychkWriteProtected);
            chkWriteProtected.ToolTipText = GetText(HKeychkWriteProtectedTTip);
            ighCurrentSelector.Text = GetText(HKeyighCurrentSelector);
            chkTestCurrent1Out.Text = GetText(HKeychkTestCurrent1Out);
            chkTestCurrent2Out.Text = GetText(HKeychkTestCurrent2Out);
            chkTestCurrent3Out.Text = GetText(HKeychkTestCurrent3Out);
            ighTestSetup.Text = GetText(HKeyighTestSetup);
            lblStartCurrent.Text = GetText(HKeylblStartCurrent);
            lblEndCurrent.Text = GetText(HKeylblEndCurrent);
            lblCurrentIncrement.Text = GetText(HKeylblCurrentIncrement);
            lblTestDuration.Text = GetText(HKeylblTestDuration);
            lblErrorLimit.Text = GetText(HKeylblErrorLimit);
        }

        /// <summary>
        /// Both text helpers go through TransmitterTests.Localizer, so they depend on TesterForm
        /// being set.
        /// </summary>
        string GetText(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        #endregion


        /// <summary>
        /// The order matters: theme first, then culture, then texts. SetLanguage runs last, so the
        /// texts are fetched after the culture has changed.
        /// </summary>
        void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            // The thread culture is taken from the settings before the texts are loaded; it also
            // governs number formatting and parsing on this thread from now on.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }

        public void InitializeTest()
        {
            // FormLoading stays true during setup so chkWriteProtected_CheckedChanged ignores the
            // change below, and HandleWriteProtect is called explicitly instead.
            FormLoading = true;
            // ChangeTheme runs inside the FormLoading window. The culture is therefore already in
            // place when CreateNewTest builds the value objects.
            ChangeTheme();

            // A new test always starts write-protected, with every input disabled until the user
            // clears the box.
            chkWriteProtected.Checked = true;
            HandleWriteProtect(chkWriteProtected.Checked);

            // CreateNewTest runs after write protection has been applied, so the boxes are
            // configured while already disabled. It does not call ShowTest, so the values appear
            // only when Start or ShowTestData runs.
            CreateNewTest();

            // From here on, user clicks on chkWriteProtected reach HandleWriteProtect through the
            // CheckedChanged handler.
            FormLoading = false;
        }

        /// <summary>
        /// This needs a Transmitter that holds item 120. The dimension, unit and decimals of its
        /// first variable are used for all current values, so changing that item changes how start,
        /// end, increment and error limit are shown.
        /// </summary>
        void CreateNewTest()
        {
            // Variables[0] of this item is read repeatedly below, so the item must exist and hold
            // at least one variable. Otherwise the dereference throws before any value is built.
            TxmCurrent1Value = Transmitter.Items.GetItem(itmIDTxmCurrent1Value);
            // The box is set directly rather than through Current1TestEnabled, because that setter
            // ignores any value when an Ethernet card is present. The result is the same either
            // way: output 1 is off with the card and on without it.
            if (TransmitterTests.EthernetCard) chkTestCurrent1Out.Checked = false;
            else chkTestCurrent1Out.Checked = true;
            chkTestCurrent2Out.Checked = true;
            chkTestCurrent3Out.Checked = true;

            // Arguments run transmitter, dimension, unit, decimals, default, minimum, maximum,
            // increment. Here that means 2 within 0 to 22 in steps of 1, in the current item's
            // unit.
            StartCurrent = new WSD9FPValue(Transmitter,
                TxmCurrent1Value.Variables[0].Dimension, TxmCurrent1Value.Variables[0].Unit, TxmCurrent1Value.Variables[0].Decimals,
                defStartCurrent, defStartCurrentMin, defStartCurrentMax, defStartCurrentInc);
            // Each box is handed to SetMinMaxIncrement right after its value object is built. A
            // box is therefore configured from the same object it later shows through
            // ShowItemValue and writes back to through SaveFPValue.
            TransmitterTests.SetMinMaxIncrement(inbStartCurrent, StartCurrent);

            EndCurrent = new WSD9FPValue(Transmitter,
                TxmCurrent1Value.Variables[0].Dimension, TxmCurrent1Value.Variables[0].Unit, TxmCurrent1Value.Variables[0].Decimals,
                defEndCurrent, defEndCurrentMin, defEndCurrentMax, defEndCurrentInc);
            TransmitterTests.SetMinMaxIncrement(inbEndCurrent, EndCurrent);

            CurrentIncrement = new WSD9FPValue(Transmitter,
                TxmCurrent1Value.Variables[0].Dimension, TxmCurrent1Value.Variables[0].Unit, TxmCurrent1Value.Variables[0].Decimals,
                defCurrentIncrement, defCurrentIncrementMin, defCurrentIncrementMax, defCurrentIncrementInc);
            TransmitterTests.SetMinMaxIncrement(inbCurrentIncrement, CurrentIncrement);

            // The duration uses the fixed time constants rather than the current item's dimension
            // and unit.
            TestDuration = new WSD9FPValue(Transmitter,
                defDimTime, defUnitTime, defDecTime,
                defTestDuration, defTestDurationMin, defTestDurationMax, defTestDurationInc);
            TransmitterTests.SetMinMaxIncrement(inbTestDuration, TestDuration);

            // The error limit borrows the current item's dimension, unit and decimals, just like
            // the three current values.
            ErrorLimit = new WSD9FPValue(Transmitter,
                TxmCurrent1Value.Variables[0].Dimension, TxmCurrent1Value.Variables[0].Unit, TxmCurrent1Value.Variables[0].Decimals,
                defCurrentErrorLimit, defCurrentErrorLimitMin, defCurrentErrorLimitMax, defCurrentErrorLimitInc);
            TransmitterTests.SetMinMaxIncrement(inbErrorLimit, ErrorLimit);

        }

        /// <summary>
        /// The unit labels are rewritten from each value, replacing the designer's fixed "mA" and
        /// "s".
        /// </summary>
        void ShowTest()
        {
            // Each call takes the numeric box, its unit label and the value object. The five calls
            // are independent, so their order does not matter.
            TransmitterTests.ShowItemValue(inbStartCurrent, lblStartCurrentUnit, StartCurrent);
            TransmitterTests.ShowItemValue(inbEndCurrent, lblEndCurrentUnit, EndCurrent);
            TransmitterTests.ShowItemValue(inbCurrentIncrement, lblCurrentIncrementUnit, CurrentIncrement);
            TransmitterTests.ShowItemValue(inbTestDuration, lblTestDurationUnit, TestDuration);
            TransmitterTests.ShowItemValue(inbErrorLimit, lblErrorLimitUnit, ErrorLimit);
        }

        /// <summary>
        /// This skips changes made while the form is loading, since InitializeTest calls
        /// HandleWriteProtect itself.
        /// </summary>
        private void chkWriteProtected_CheckedChanged(object sender, System.EventArgs e)
        {
            if (FormLoading) return;
            HandleWriteProtect(chkWriteProtected.Checked);
        }

        /// <summary>
        /// Only the Enabled flags change here. Checked states and numbers are left as they are, so
        /// a protected test keeps and saves its settings unchanged.
        /// </summary>
        void HandleWriteProtect(bool writeProtected)
        {
            // Output 1 stays disabled with an Ethernet card whatever the write-protect state is.
            // The other outputs and all boxes follow the write-protect box only.
            if (TransmitterTests.EthernetCard) chkTestCurrent1Out.Enabled = false;
            else chkTestCurrent1Out.Enabled = !writeProtected;
            // Outputs 2 and 3 and all five numeric boxes take the inverse of writeProtected.
            // Passing true locks everything; passing false unlocks everything except output 1 when
            // an Ethernet card is present.
            chkTestCurrent2Out.Enabled = !writeProtected;
            chkTestCurrent3Out.Enabled = !writeProtected;
            inbCurrentIncrement.Enabled = !writeProtected;
            inbEndCurrent.Enabled = !writeProtected;
            inbErrorLimit.Enabled = !writeProtected;
            inbStartCurrent.Enabled = !writeProtected;
            inbTestDuration.Enabled = !writeProtected;
        }

        #region IWSD9TransmitterTest Members

        /// <summary>
        /// Changed and the descriptive properties below are plain storage for the host. Nothing in
        /// this control sets them.
        /// </summary>
        public bool Changed
        { get; set; }

        public TestTypeEnum TestType { get; set; }

        public string TestName { get; set; }
        public string DisplayName { get; set; }
        public string TestToolTip { get; set; }
        public int TestImageIndex { get; set; }

        public WSD9FormTxmTester TesterForm { get; set; }

        /// <summary>
        /// This is null until TesterForm is set, and so are Transmitter and Simulator. Most methods
        /// here dereference it without a check, so TesterForm must be set before InitializeTest,
        /// Start or LoadTest.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                return (TesterForm != null) ? TesterForm.TransmitterTests : null;
            }
        }
        public TestStateEnum TestState { get; set; }

        public TestQualifyingEnum Qualification { get; set; }

        public bool TxmConstantsChanged { get; set; }

        public bool FormLoading { get; set; }

        public IWSD9Transmitter Transmitter
        {
            // Transmitter is passed into every WSD9FPValue constructor and every Load call. It
            // depends on TesterForm and on TransmitterTests holding a transmitter.
            get { return (TransmitterTests != null) ? TransmitterTests.Transmitter : null; }
        }

        public IWSD9Transmitter Simulator
        {
            get { return (TransmitterTests != null) ? TransmitterTests.Simulator : null; }
        }


        /// <summary>
        /// In view mode only the values are shown. Otherwise ShowTestData also reapplies write
        /// protection. FormLoading keeps the Validating handlers from treating the refresh as user
        /// input.
        /// </summary>
        public TestStateEnum Start()
        {
            FormLoading = true;
            // TestMode is read from TransmitterTests, so Start also needs TesterForm. In view mode
            // write protection is not reapplied, and the enabled state stays whatever it was.
            if (TransmitterTests.TestMode == TestModeEnum.ViewTest)
                ShowTest();
            else
                ShowTestData();

            FormLoading = false;
            // Whichever branch ran, Start always leaves the test Idle and returns that state.
            TestState = TestStateEnum.Idle;
            return TestState;
        }

        public TestStateEnum StartTest()
        {
            // The state is returned unchanged, so after Start this reports Idle.
            return TestState;
        }

        public TestStateEnum Abort()
        {
            // Abort only records the state. It raises no event and does not touch the controls.
            TestState = TestStateEnum.AbortedByUser;
            return TestState;
        }

        public Exception Error { get; set; }

        /// <summary>
        /// A null node returns false and writes nothing. The flags are stored as bool.ToString
        /// text, and each value gets its own child node under testNode.
        /// </summary>
        public bool SaveTest(XmlNode testNode)
        {
            // success starts as false, so an early return on a null node reports failure.
            bool success = false;

            if (testNode == null) return success;

            try
            {
                string s = string.Empty;
                Error = null;
                // success is set to true before the writes so the &= chain below starts from true.
                // After that it can only turn false.
                success = true;

                // The write-protected flag is stored first, and LoadTest also reads it first. The
                // flags are written as text nodes, while each value object writes into its own
                // created child node.
                WSD9Xml.CreateNode(testNode, XKEY_WriteProtected, chkWriteProtected.Checked.ToString());

                // Current1TestEnabled is read through its getter, so with an Ethernet card false
                // is always stored.
                WSD9Xml.CreateNode(testNode, XKEY_Current1TestEnabled, Current1TestEnabled.ToString());
                WSD9Xml.CreateNode(testNode, XKEY_Current2TestEnabled, Current2TestEnabled.ToString());
                WSD9Xml.CreateNode(testNode, XKEY_Current3TestEnabled, Current3TestEnabled.ToString());

                // &= keeps saving the remaining values after one fails, but any single failure
                // clears success.
                success &= StartCurrent.Save(WSD9Xml.CreateNode(testNode, XKEY_StartCurrent));
                success &= EndCurrent.Save(WSD9Xml.CreateNode(testNode, XKEY_EndCurrent));
                success &= CurrentIncrement.Save(WSD9Xml.CreateNode(testNode, XKEY_CurrentIncrement));
                success &= TestDuration.Save(WSD9Xml.CreateNode(testNode, XKEY_TestDuration));
                success &= ErrorLimit.Save(WSD9Xml.CreateNode(testNode, XKEY_ErrorLimit));
            }
            catch (Exception ex)
            {
                // Child nodes created before the exception remain in testNode. A failed save can
                // therefore leave a partly written test node.
                Error = ex;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A null node returns false and changes nothing. After an exception, values loaded before
        /// it stay in place, and Error holds the exception.
        /// </summary>
        public bool LoadTest(XmlNode testNode)
        {
            bool success = false;

            if (testNode == null) return success;

            try
            {
                string s = string.Empty;
                XmlNode node = null;
                Error = null;
                // As in SaveTest, true here means every Load call that ran succeeded and nothing
                // threw.
                success = true;

                // The stored text goes through WSD9Utility.lsCBool to become a bool. Boxes are set
                // directly or through the properties, not through the value objects.
                s = WSD9Xml.GetNodeValue(testNode, XKEY_WriteProtected);
                // If FormLoading is false, this raises CheckedChanged and reapplies write
                // protection at once.
                chkWriteProtected.Checked = WSD9Utility.lsCBool(s);

                // With an Ethernet card the stored flag for output 1 is not read at all.
                if (TransmitterTests.EthernetCard) Current1TestEnabled = false;
                else
                {
                    // This branch runs only without an Ethernet card. The value then passes
                    // through the property setter, which accepts it in that case.
                    s = WSD9Xml.GetNodeValue(testNode, XKEY_Current1TestEnabled);
                    Current1TestEnabled = WSD9Utility.lsCBool(s);
                }

                // Outputs 2 and 3 are loaded as stored, with no card check.
                s = WSD9Xml.GetNodeValue(testNode, XKEY_Current2TestEnabled);
                Current2TestEnabled = WSD9Utility.lsCBool(s);

                s = WSD9Xml.GetNodeValue(testNode, XKEY_Current3TestEnabled);
                Current3TestEnabled = WSD9Utility.lsCBool(s);

                // The node found under each key is passed to Load together with Transmitter. Load
                // is called on an existing object, so CreateNewTest must have created it first.
                node = WSD9Xml.GetNode(testNode, XKEY_StartCurrent);
                // Each value is loaded even if an earlier one failed, and a single failure makes
                // the whole load report false.
                success &= StartCurrent.Load(node, Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_EndCurrent);
                success &= EndCurrent.Load(node, Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_CurrentIncrement);
                success &= CurrentIncrement.Load(node, Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_TestDuration);
                success &= TestDuration.Load(node, Transmitter);
                // This call runs even when Load returned false. Its outcome does not affect
                // success.
                TestDuration.FixValues(defTestDurationMin, defTestDurationMax);     // Transmitter может не быть, поэтому лучше так!
                node = WSD9Xml.GetNode(testNode, XKEY_ErrorLimit);
                success &= ErrorLimit.Load(node, Transmitter);
            }
            catch (Exception ex)
            {
                Error = ex;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Write protection is applied before the values are shown, so the enabled state matches
        /// the loaded checkbox.
        /// </summary>
        public bool ShowTestData()
        {
            HandleWriteProtect(chkWriteProtected.Checked);
            ShowTest();
            // ShowTestData always reports true. An exception from ShowTest or HandleWriteProtect
            // would propagate to the caller instead.
            return true;
        }

        public bool CreateExelReport(C1.C1Excel.XLSheet excelSheet)
        {
            // The sheet is not touched and the method always returns false.
            return false;
        }

        public void DoNotCallThis()
        {
            // Each event is raised only if it has subscribers, in the order communication error,
            // aborted, finished. Every event gets arguments that wrap this control.
            if (OnTestComError != null) OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            if (OnTestAborted != null) OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            if (OnTestFinished != null) OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
        }

        #endregion

        #region events

        /// <summary>
        /// In the code shown, these events are raised only from DoNotCallThis.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;
        public event OnTestAbortedEventHandler OnTestAborted;
        public event OnTestComErrorEventHandler OnTestComError;
        #endregion


        /// <summary>
        /// All five objects are replaced each time CreateNewTest runs. Any references a caller kept
        /// to the old objects then stop reflecting what the boxes show.
        /// </summary>
        public WSD9FPValue StartCurrent { get; set; }
        public WSD9FPValue EndCurrent { get; set; }
        public WSD9FPValue CurrentIncrement { get; set; }
        public WSD9FPValue TestDuration { get; set; }
        public WSD9FPValue ErrorLimit { get; set; }
        /// <summary>
        /// This holds item 120 as fetched in CreateNewTest. It supplies the dimension, unit and
        /// decimals for the current values and the error limit.
        /// </summary>
        public WSD9Item TxmCurrent1Value { get; set; }

        /// <summary>
        /// Each box writes back into its own value object when it loses focus. The current
        /// FormLoading state is passed along with it.
        /// </summary>
        private void inbStartCurrent_Validating(object sender, CancelEventArgs e)
        {
            // SaveFPValue receives the box, its value object and FormLoading. During Start,
            // FormLoading is true, so refresh-driven validation is reported as such.
            TransmitterTests.SaveFPValue(inbStartCurrent, StartCurrent, FormLoading);
        }

        private void inbEndCurrent_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbEndCurrent, EndCurrent, FormLoading);
        }

        private void inbCurrentIncrement_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbCurrentIncrement, CurrentIncrement, FormLoading);
        }

        private void inbTestDuration_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbTestDuration, TestDuration, FormLoading);
        }

        private void inbErrorLimit_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbErrorLimit, ErrorLimit, FormLoading);
        }

        #region designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Items lay out in the order they are added. Each numeric box has Break None and its unit
        /// label has Break Row, so a caption, its box and its unit share one row.
        /// </summary>
        private C1.Win.C1InputPanel.C1InputPanel panMisc;
        private C1.Win.C1InputPanel.InputGroupHeader ighGeneral;
        private C1.Win.C1InputPanel.InputCheckBox chkWriteProtected;
        private C1.Win.C1InputPanel.InputGroupHeader ighCurrentSelector;
        private C1.Win.C1InputPanel.InputCheckBox chkTestCurrent1Out;
        private C1.Win.C1InputPanel.InputCheckBox chkTestCurrent2Out;
        private C1.Win.C1InputPanel.InputCheckBox chkTestCurrent3Out;
        private C1.Win.C1InputPanel.InputGroupHeader ighTestSetup;
        private C1.Win.C1InputPanel.InputLabel lblStartCurrent;
        private C1.Win.C1InputPanel.InputNumericBox inbStartCurrent;
        private C1.Win.C1InputPanel.InputLabel lblStartCurrentUnit;
        private C1.Win.C1InputPanel.InputLabel lblEndCurrent;
        private C1.Win.C1InputPanel.InputNumericBox inbEndCurrent;
        private C1.Win.C1InputPanel.InputLabel lblEndCurrentUnit;
        private C1.Win.C1InputPanel.InputLabel lblCurrentIncrement;
        private C1.Win.C1InputPanel.InputNumericBox inbCurrentIncrement;
        private C1.Win.C1InputPanel.InputLabel lblCurrentIncrementUnit;
        private C1.Win.C1InputPanel.InputLabel lblTestDuration;
        private C1.Win.C1InputPanel.InputNumericBox inbTestDuration;
        private C1.Win.C1InputPanel.InputLabel lblTestDurationUnit;
        private C1.Win.C1InputPanel.InputLabel lblErrorLimit;
        private C1.Win.C1InputPanel.InputNumericBox inbErrorLimit;
        private C1.Win.C1InputPanel.InputLabel lblErrorLimitUnit;

        protected override void Dispose(bool disposing)
        {
            // disposing is true only when called through Dispose rather than a finalizer. Only
            // then are the managed components released, and base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighGeneral = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkWriteProtected = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighCurrentSelector = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkTestCurrent1Out = new C1.Win.C1InputPanel.InputCheckBox();
            this.chkTestCurrent2Out = new C1.Win.C1InputPanel.InputCheckBox();
            this.chkTestCurrent3Out = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighTestSetup = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblStartCurrent = new C1.Win.C1InputPanel.InputLabel();
            this.inbStartCurrent = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblStartCurrentUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblEndCurrent = new C1.Win.C1InputPanel.InputLabel();
            this.inbEndCurrent = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblEndCurrentUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblCurrentIncrement = new C1.Win.C1InputPanel.InputLabel();
            this.inbCurrentIncrement = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblCurrentIncrementUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTestDuration = new C1.Win.C1InputPanel.InputLabel();
            this.inbTestDuration = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTestDurationUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblErrorLimit = new C1.Win.C1InputPanel.InputLabel();
            this.inbErrorLimit = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblErrorLimitUnit = new C1.Win.C1InputPanel.InputLabel();
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).BeginInit();
            this.SuspendLayout();
            // 
            // panMisc
            // 
            this.panMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panMisc.CapturedElement = null;
            this.panMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panMisc.Items.Add(this.ighGeneral);
            this.panMisc.Items.Add(this.chkWriteProtected);
            this.panMisc.Items.Add(this.ighCurrentSelector);
            this.panMisc.Items.Add(this.chkTestCurrent1Out);
            this.panMisc.Items.Add(this.chkTestCurrent2Out);
            this.panMisc.Items.Add(this.chkTestCurrent3Out);
            this.panMisc.Items.Add(this.ighTestSetup);
            this.panMisc.Items.Add(this.lblStartCurrent);
            this.panMisc.Items.Add(this.inbStartCurrent);
            this.panMisc.Items.Add(this.lblStartCurrentUnit);
            this.panMisc.Items.Add(this.lblEndCurrent);
            this.panMisc.Items.Add(this.inbEndCurrent);
            this.panMisc.Items.Add(this.lblEndCurrentUnit);
            this.panMisc.Items.Add(this.lblCurrentIncrement);
            this.panMisc.Items.Add(this.inbCurrentIncrement);
            this.panMisc.Items.Add(this.lblCurrentIncrementUnit);
            this.panMisc.Items.Add(this.lblTestDuration);
            this.panMisc.Items.Add(this.inbTestDuration);
            this.panMisc.Items.Add(this.lblTestDurationUnit);
            this.panMisc.Items.Add(this.lblErrorLimit);
            this.panMisc.Items.Add(this.inbErrorLimit);
            this.panMisc.Items.Add(this.lblErrorLimitUnit);
            this.panMisc.Location = new System.Drawing.Point(0, 0);
            this.panMisc.Name = "panMisc";
            this.panMisc.Size = new System.Drawing.Size(454, 568);
            this.panMisc.TabIndex = 0;
            this.panMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighGeneral
            // 
            this.ighGeneral.Collapsible = true;
            this.ighGeneral.Name = HKeyighGeneral;
            this.ighGeneral.Text = "General";
            // 
            // chkWriteProtected
            // 
            this.chkWriteProtected.Name = HKeychkWriteProtected;
            this.chkWriteProtected.Text = "Write protected";
            this.chkWriteProtected.CheckedChanged += new System.EventHandler(this.chkWriteProtected_CheckedChanged);
            // 
            // ighCurrentSelector
            // 
            this.ighCurrentSelector.Collapsible = true;
            this.ighCurrentSelector.Name = HKeyighCurrentSelector;
            this.ighCurrentSelector.Text = "Select current output for testing";
            // 
            // chkTestCurrent1Out
            // 
            this.chkTestCurrent1Out.Name = HKeychkTestCurrent1Out;
            this.chkTestCurrent1Out.Text = "Test Current#1 output";
            // 
            // chkTestCurrent2Out
            // 
            this.chkTestCurrent2Out.Name = HKeychkTestCurrent2Out;
            this.chkTestCurrent2Out.Text = "Test Current#2 output";
            // 
            // chkTestCurrent3Out
            // 
            this.chkTestCurrent3Out.Name = HKeychkTestCurrent3Out;
            this.chkTestCurrent3Out.Text = "Test Current#3 output";
            // 
            // ighTestSetup
            // 
            this.ighTestSetup.Collapsible = true;
            this.ighTestSetup.Name = HKeyighTestSetup;
            this.ighTestSetup.Text = "Current output test setup";
            // 
            // lblStartCurrent
            // 
            this.lblStartCurrent.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblStartCurrent.Name = HKeylblStartCurrent;
            this.lblStartCurrent.Text = "Start current:";
            this.lblStartCurrent.Width = 200;
            // 
            // inbStartCurrent
            // 
            this.inbStartCurrent.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbStartCurrent.Maximum = new decimal(new int[] { 22, 0, 0, 0 });
            this.inbStartCurrent.Name = "inbStartCurrent";
            this.inbStartCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.inbStartCurrent_Validating);
            // 
            // lblStartCurrentUnit
            // 
            this.lblStartCurrentUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblStartCurrentUnit.Name = "lblStartCurrentUnit";
            this.lblStartCurrentUnit.Text = "mA";
            // 
            // lblEndCurrent
            // 
            this.lblEndCurrent.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblEndCurrent.Name = HKeylblEndCurrent;
            this.lblEndCurrent.Text = "End current:";
            this.lblEndCurrent.Width = 200;
            // 
            // inbEndCurrent
            // 
            this.inbEndCurrent.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbEndCurrent.Maximum = new decimal(new int[] { 22, 0, 0, 0 });
            this.inbEndCurrent.Name = "inbEndCurrent";
            this.inbEndCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.inbEndCurrent_Validating);
            // 
            // lblEndCurrentUnit
            // 
            this.lblEndCurrentUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblEndCurrentUnit.Name = "lblEndCurrentUnit";
            this.lblEndCurrentUnit.Text = "mA";
            // 
            // lblCurrentIncrement
            // 
            this.lblCurrentIncrement.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblCurrentIncrement.Name = HKeylblCurrentIncrement;
            this.lblCurrentIncrement.Text = "Current increment:";
            this.lblCurrentIncrement.Width = 200;
            // 
            // inbCurrentIncrement
            // 
            this.inbCurrentIncrement.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbCurrentIncrement.Maximum = new decimal(new int[] { 22, 0, 0, 0 });
            this.inbCurrentIncrement.Name = "inbCurrentIncrement";
            this.inbCurrentIncrement.Validating += new System.ComponentModel.CancelEventHandler(this.inbCurrentIncrement_Validating);
            // 
            // lblCurrentIncrementUnit
            // 
            this.lblCurrentIncrementUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblCurrentIncrementUnit.Name = "lblCurrentIncrementUnit";
            this.lblCurrentIncrementUnit.Text = "mA";
            // 
            // lblTestDuration
            // 
            this.lblTestDuration.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTestDuration.Name = HKeylblTestDuration;
            this.lblTestDuration.Text = "Duration of a single run:";
            this.lblTestDuration.Width = 200;
            // 
            // inbTestDuration
            // 
            this.inbTestDuration.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTestDuration.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.inbTestDuration.Name = "inbTestDuration";
            this.inbTestDuration.Validating += new System.ComponentModel.CancelEventHandler(this.inbTestDuration_Validating);
            // 
            // lblTestDurationUnit
            // 
            this.lblTestDurationUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTestDurationUnit.Name = "lblTestDurationUnit";
            this.lblTestDurationUnit.Text = "s";
            // 
            // lblErrorLimit
            // 
            this.lblErrorLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblErrorLimit.Name = HKeylblErrorLimit;
            this.lblErrorLimit.Text = "Error limit:";
            this.lblErrorLimit.Width = 200;
            // 
            // inbErrorLimit
            // 
            this.inbErrorLimit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbErrorLimit.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.inbErrorLimit.Name = "inbErrorLimit";
            this.inbErrorLimit.Validating += new System.ComponentModel.CancelEventHandler(this.inbErrorLimit_Validating);
            // 
            // lblErrorLimitUnit
            // 
            this.lblErrorLimitUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblErrorLimitUnit.Name = "lblErrorLimitUnit";
            this.lblErrorLimitUnit.Text = "mA";
            // 
            // WSD9TestCurrentSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMisc);
            this.Name = HSecForm;
            this.Size = new System.Drawing.Size(454, 568);
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
