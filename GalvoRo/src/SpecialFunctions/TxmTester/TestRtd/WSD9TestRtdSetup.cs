/*
 * Edits, uploads and persists the setup of a two-channel RTD test: four simulator resistor values
 * and an execute flag per channel, offset and slope constants held in the transmitter, a run
 * duration and an error limit. CreateNewTest looks up every device item by ID and sets its default
 * and input range; the numeric boxes then show those items, and each edit is written back to the
 * simulator or transmitter when its box validates. Device values come back through a chain of
 * asynchronous reads in which each completion handler shows one value and requests the next.
 * SaveTest and LoadTest copy the same items to and from an XML test node. TesterForm must be set
 * before InitializeTest, and InitializeTest must run before Start, LoadTest or SaveTest, because
 * the items are null until it runs; FormLoading and ConstantsRead are shared flags that gate
 * writes and re-reads.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using static TelsaVan.WSD9AsyncCom;
using SolsaVio;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester.TestRtd
{
    public partial class WSD9TestRtdSetup : UserControl, IWSD9TransmitterTest
    {
        #region Private constants

        /// <summary>
        /// Localizer section for application-wide texts; GetTextApp reads from it, and here it
        /// supplies only the message box button names.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Localizer section for this control's own texts; GetText reads every label, header and
        /// message key below from it.
        /// </summary>
        private const string HSecForm = "WSD9TestRtdSetup";
        private const string HKeyighRTD1Resistors = "ighRTD1Resistors";
        private const string HKeylblRTD11Resistor = "lblRTD11Resistor";
        private const string HKeylblRTD11ResistorUnit = "lblRTD11ResistorUnit";
        private const string HKeylblRTD12Resistor = "lblRTD12Resistor";
        private const string HKeylblRTD12ResistorUnit = "lblRTD12ResistorUnit";
        private const string HKeylblRTD13Resistor = "lblRTD13Resistor";
        private const string HKeylblRTD13ResistorUnit = "lblRTD13ResistorUnit";
        private const string HKeylblRTD14Resistor = "lblRTD14Resistor";
        private const string HKeylblRTD14ResistorUnit = "lblRTD14ResistorUnit";
        private const string HKeyighRTD2Resistors = "ighRTD2Resistors";
        private const string HKeylblRTD21Resistor = "lblRTD21Resistor";
        private const string HKeylblRTD21ResistorUnit = "lblRTD21ResistorUnit";
        private const string HKeylblRTD22Resistor = "lblRTD22Resistor";
        private const string HKeylblRTD22ResistorUnit = "lblRTD22ResistorUnit";
        private const string HKeylblRTD23Resistor = "lblRTD23Resistor";
        private const string HKeylblRTD23ResistorUnit = "lblRTD23ResistorUnit";
        private const string HKeylblRTD24Resistor = "lblRTD24Resistor";
        private const string HKeylblRTD24ResistorUnit = "lblRTD24ResistorUnit";
        private const string HKeyighRTD1Constants = "ighRTD1Constants";
        private const string HKeylblRTD1Offset = "lblRTD1Offset";
        private const string HKeylblRTD1OffsetUnit = "lblRTD1OffsetUnit";
        private const string HKeylblRTD1Slope = "lblRTD1Slope";
        private const string HKeylblRTD1SlopeUnit = "lblRTD1SlopeUnit";
        private const string HKeychkRTD1Execute = "chkRTD1Execute";
        private const string HKeyighRTD2Constants = "ighRTD2Constants";
        private const string HKeylblRTD2Offset = "lblRTD2Offset";
        private const string HKeylblRTD2OffsetUnit = "lblRTD2OffsetUnit";
        private const string HKeylblRTD2Slope = "lblRTD2Slope";
        private const string HKeylblRTD2SlopeUnit = "lblRTD2SlopeUnit";
        private const string HKeychkRTD2Execute = "chkRTD2Execute";
        private const string HKeychkWriteProtected = "chkWriteProtected";
        private const string HKeychkWriteProtectedTTip = "chkWriteProtectedTTip";
        private const string HKeylblTestDuration = "lblTestDuration";
        private const string HKeylblTestDurationUnit = "lblTestDurationUnit";
        /// <summary>
        /// Message shown by ShowCommError whenever one step of the read chain finishes with a
        /// result other than Ok.
        /// </summary>
        private const string HKeymsgCommError = "msgCommError";
        /// <summary>
        /// Question asked by ShouldReReadConstants before values already loaded or read are
        /// overwritten by a new device read.
        /// </summary>
        private const string HKeymsgShouldUploadConstants = "msgShouldUploadConstants";
        private const string HKeyighError = "ighError";
        private const string HKeylblErrorLimit = "lblErrorLimit";

        #endregion
        #region Private constants - Item IDs
            /// <summary>
            /// Item IDs passed to Items.GetItem in CreateNewTest: the RTD control and resistor IDs
            /// are looked up on the Simulator, and the offset, slope and temperature IDs on the
            /// Transmitter.
            /// </summary>
            private const Int32 itmIDSimRtd1Control = 20;
            private const Int32 itmIDSimRtd11Resistor = 21;
            private const Int32 itmIDSimRtd12Resistor = 22;
            private const Int32 itmIDSimRtd13Resistor = 23;
            private const Int32 itmIDSimRtd14Resistor = 24;
            private const Int32 itmIDSimRtd2Control = 25;
            private const Int32 itmIDSimRtd21Resistor = 26;
            private const Int32 itmIDSimRtd22Resistor = 27;
            private const Int32 itmIDSimRtd23Resistor = 28;
            private const Int32 itmIDSimRtd24Resistor = 29;
            private const Int32 itmIDTxmRtd1Offset = 51;
            private const Int32 itmIDTxmRtd1Slope = 52;
            private const Int32 itmIDTxmRtd2Offset = 234;
            private const Int32 itmIDTxmRtd2Slope = 235;
            private const Int32 itmIDTxmTemperature1 = 65;
            private const Int32 itmIDTxmTemperature2 = 136;
        #endregion
        #region Private constants - Default values
            /// <summary>
            /// Duration defaults are in seconds, because TestDuration converts the box value with
            /// TimeSpan.FromSeconds; 15 gives a 15 s run.
            /// </summary>
            private const Double defTestDuration = 15;
            private const Double defTestDurationMin = 1;
            private const Double defTestDurationMax = 1000;
            private const Double defTestDurationInc = 1;

            /// <summary>
            /// Base values written into the two simulator control items in CreateNewTest; no box
            /// edits them, but SaveTest and LoadTest store them.
            /// </summary>
            private const byte defSimRtd1Control = 1;
            private const byte defSimRtd2Control = 1;

            /// <summary>
            /// Each resistor default sits in the middle of a ±10 range with a 0.1 step, e.g.
            /// resistor 1 defaults to 83 and is limited to 73..93. The same four sets are used for
            /// both RTD1 and RTD2.
            /// </summary>
            private const Double defSimRtdResistor1 = 83;
            private const Double defSimRtdResistor1Min = 73;
            private const Double defSimRtdResistor1Max = 93;
            private const Double defSimRtdResistor1Inc = 0.1;
            private const Double defSimRtdResistor2 = 100;
            private const Double defSimRtdResistor2Min = 90;
            private const Double defSimRtdResistor2Max = 110;
            private const Double defSimRtdResistor2Inc = 0.1;
            private const Double defSimRtdResistor3 = 110;
            private const Double defSimRtdResistor3Min = 100;
            private const Double defSimRtdResistor3Max = 120;
            private const Double defSimRtdResistor3Inc = 0.1;
            private const Double defSimRtdResistor4 = 171;
            private const Double defSimRtdResistor4Min = 161;
            private const Double defSimRtdResistor4Max = 181;
            private const Double defSimRtdResistor4Inc = 0.1;

            /// <summary>
            /// RTD1 always starts with this value; the RTD2 default applies only when the tested
            /// transmitter type is RCTN.
            /// </summary>
            private const bool defChkRtd1Execute = true;
            private const bool defChkRtd2Execute = true;

            /// <summary>
            /// Offset and slope defaults: offset 0 and slope 1 for both channels, with shared
            /// ranges of -50..50 for offsets and 0.1..2 for slopes.
            /// </summary>
            private const Double defTxmRtd1Offset = 0.0F;
            private const Double defTxmRtd1Slope = 1;
            private const Double defTxmRtd2Offset = 0.0F;
            private const Double defTxmRtd2Slope = 1;
            private const Double defTxmRtdOffsetMin = -50.0F;
            private const Double defTxmRtdOffsetMax = 50.0F;
            private const Double defTxmRtdOffsetInc = 0.1;
            private const Double defTxmRtdSlopeMin = 0.1;
            private const Double defTxmRtdSlopeMax = 2.0F;
            private const Double defTxmRtdSlopeInc = 0.1;

            /// <summary>
            /// Error limit default and range; with a 0.05 step, moving up from 0.1 gives 0.15, 0.2
            /// and so on up to 5.
            /// </summary>
            private const Double defErrorLimit = 0.1;
            private const Double defErrorLimitMin = 0.001;
            private const Double defErrorLimitMax = 5.0;
            private const Double defErrorLimitInc = 0.05;
        #endregion
        #region Private constants - Xml file keys
            /// <summary>
            /// Element names created under the test node by SaveTest and looked up by LoadTest;
            /// renaming one makes existing saved tests lose that value on load.
            /// </summary>
            private const String XKEY_TestDuration   = "TestDuration";
            private const String XKEY_WriteProtected = "WriteProtected";

            private const String XKEY_SimRtd1Control   = "SimRtd1Control";
            private const String XKEY_SimRtd11Resistor  = "SimRtd11Resistor";
            private const String XKEY_SimRtd12Resistor  = "SimRtd12Resistor";
            private const String XKEY_SimRtd13Resistor  = "SimRtd13Resistor";
            private const String XKEY_SimRtd14Resistor = "SimRtd14Resistor";
            private const String XKEY_RTD1Execute = "RTD1Execute";

            private const String XKEY_SimRtd2Control   = "SimRtd2Control";
            private const String XKEY_SimRtd21Resistor  = "SimRtd21Resistor";
            private const String XKEY_SimRtd22Resistor  = "SimRtd22Resistor";
            private const String XKEY_SimRtd23Resistor  = "SimRtd23Resistor";
            private const String XKEY_SimRtd24Resistor = "SimRtd24Resistor";
            private const String XKEY_RTD2Execute = "RTD2Execute";

            private const String XKEY_TxmRtd1Offset = "TxmRtd1Offset";
            private const String XKEY_TxmRtd1Slope  = "TxmRtd1Slope";
            private const String XKEY_TxmRtd2Offset = "TxmRtd2Offset";
            private const String XKEY_TxmRtd2Slope  = "TxmRtd2Slope";

            private const String XKEY_ErrorLimit = "ErrorLimit";
        #endregion
        #region Private constants - Control dimensions
            /// <summary>
            /// Dimension handed to the ErrorLimit value in place of an item's own dimension; unit
            /// and decimals still come from TxmTemperature1.
            /// </summary>
            private const Int32 defDimTemperatureError = 21;
        #endregion
        #region Public properties
        /// <summary>
        /// Set to true by LoadTest when FixTemperatureErrorAndLimit reports that it adjusted the
        /// loaded error limit.
        /// </summary>
        public Boolean Changed { get; set; }
        public TestTypeEnum TestType { get; set; }
        public String TestName { get; set; }
        public String DisplayName { get; set; }
        public String TestToolTip { get; set; }
        public Int32 TestImageIndex { get; set; }
        /// <summary>
        /// Root of every service this control uses: TransmitterTests, and through it Transmitter,
        /// Simulator, Localizer and Settings, are all reached from here.
        /// </summary>
        public WSD9FormTxmTester TesterForm { get; set; }
        /// <summary>
        /// Yields null while TesterForm is unset; most methods dereference TransmitterTests without
        /// a check, so they throw in that state.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null) return TesterForm.TransmitterTests;
                return null;
            }
        }
        public TestStateEnum TestState { get; set; }
        public TestQualifyingEnum Qualification { get; set; }
        public Boolean TxmConstantsChanged { get; set; }
        /// <summary>
        /// True while InitializeTest and the synchronous part of Start run. WriteTransmitterItem,
        /// WriteResistorItem and the write-protect handler return at once while it is set, so
        /// values assigned by code are not sent to the devices.
        /// </summary>
        public Boolean FormLoading { get; set; }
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
        /// <summary>
        /// True after LoadTest succeeds or after the read chain reaches its last item with an Ok
        /// result; while true, Start asks the user before reading the devices again.
        /// </summary>
        public Boolean ConstantsRead { get; set; }
        /// <summary>
        /// Exception caught by the last SaveTest or LoadTest; both methods reset it to null when
        /// they start.
        /// </summary>
        public Exception Error { get; set; }
        #endregion
        #region Properties - Simulator
        /// <summary>
        /// Simulator items assigned by CreateNewTest; they stay null until InitializeTest has run.
        /// </summary>
        public WSD9Item SimRtd1Control { get; set; }

        public WSD9Item SimRtd11Resistor { get; set; }
        public WSD9Item SimRtd12Resistor { get; set; }
        public WSD9Item SimRtd13Resistor { get; set; }
        public WSD9Item SimRtd14Resistor { get; set; }

        public WSD9Item SimRtd2Control { get; set; }

        public WSD9Item SimRtd21Resistor { get; set; }
        public WSD9Item SimRtd22Resistor { get; set; }
        public WSD9Item SimRtd23Resistor { get; set; }
        public WSD9Item SimRtd24Resistor { get; set; }

        /// <summary>
        /// Transmitter constant items assigned by CreateNewTest and written back when their boxes
        /// validate.
        /// </summary>
        public WSD9Item TxmRtd1Offset { get; set; }
        public WSD9Item TxmRtd1Slope  { get; set; }
        public WSD9Item TxmRtd2Offset { get; set; }
        public WSD9Item TxmRtd2Slope  { get; set; }

        /// <summary>
        /// Temperature items that are never read or written here; they give ErrorLimit its unit and
        /// decimals and are passed to ShowResistorItemValue with each channel's resistors.
        /// </summary>
        public WSD9Item TxmTemperature1 { get; set; }
        public WSD9Item TxmTemperature2 { get; set; }

        /// <summary>
        /// Has no backing field: the value lives in chkRTD1Execute itself, so SaveTest stores
        /// exactly what the checkbox shows.
        /// </summary>
        public Boolean RTD1Execute
        {
            get { return chkRTD1Execute.Checked; }
            set
            {
                chkRTD1Execute.Checked = value;
            }

        }
        /// <summary>
        /// Backed by chkRTD2Execute in the same way; LoadTest, ShowTestData and ControlRtd2Test all
        /// set it according to the transmitter type.
        /// </summary>
        public Boolean RTD2Execute
        {
            get { return chkRTD2Execute.Checked; }
            set 
            { 
                chkRTD2Execute.Checked = value;
            }
        
        }
        /// <summary>
        /// Reads and writes inbTestDuration in seconds.
        /// </summary>
        public TimeSpan TestDuration
        {
            get
            {
                return TimeSpan.FromSeconds((Double)inbTestDuration.Value);
            }
            set
            {
                // A value outside the box's current Minimum..Maximum is dropped silently and the
                // box keeps its old value, so a loaded duration outside the range does not take
                // effect.
                if (value.TotalSeconds >= (Double)inbTestDuration.Minimum && value.TotalSeconds <= (Double)inbTestDuration.Maximum) 
                    inbTestDuration.Value = (decimal)value.TotalSeconds;
            }
        }
        /// <summary>
        /// Created by CreateNewTest and stored in its own child node; inbErrorLimit edits it
        /// through SaveFPValue, and no device item is involved.
        /// </summary>
        public WSD9FPValue ErrorLimit { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Builds only the designer controls; no items exist until InitializeTest calls
        /// CreateNewTest.
        /// </summary>
        public WSD9TestRtdSetup()
        {
            InitializeComponent();
        }
        #endregion
        #region Methods - Language and themes
        /// <summary>
        /// Copies the localized text for every label, header and checkbox from the form section; it
        /// needs TransmitterTests.Localizer, so it works only after TesterForm is set.
        /// </summary>
        public void SetLanguage()
        {
            ighRTD1Resistors.Text    = GetText(HKeyighRTD1Resistors);
            lblRTD11Resistor.Text    = GetText(HKeylblRTD11Resistor);
            lblRTD11ResistorUnit.Text = GetText(HKeylblRTD11ResistorUnit);
            lblRTD12Resistor.Text     = GetText(HKeylblRTD12Resistor);
            lblRTD12ResistorUnit.Text  = GetText(HKeylblRTD12ResistorUnit);
            lblRTD13Resistor.Text     = GetText(HKeylblRTD13Resistor);
            lblRTD13ResistorUnit.Text  = GetText(HKeylblRTD13ResistorUnit);
            lblRTD14Resistor.Text     = GetText(HKeylblRTD14Resistor);
            lblRTD14ResistorUnit.Text  = GetText(HKeylblRTD14ResistorUnit);
            chkRTD1Execute.Text      = GetText(HKeychkRTD1Execute);

            ighRTD2Resistors.Text = GetText(HKeyighRTD2Resistors);
            lblRTD21Resistor.Text  = GetText(HKeylblRTD21Resistor);
            lblRTD21ResistorUnit.Text = GetText(HKeylblRTD21ResistorUnit);
            lblRTD22Resistor.Text  = GetText(HKeylblRTD22Resistor);
            lblRTD22ResistorUnit.Text = GetText(HKeylblRTD22ResistorUnit);
            lblRTD23Resistor.Text  = GetText(HKeylblRTD23Resistor);
            lblRTD23ResistorUnit.Text = GetText(HKeylblRTD23ResistorUnit);
            lblRTD24Resistor.Text  = GetText(HKeylblRTD24Resistor);
            lblRTD24ResistorUnit.Text = GetText(HKeylblRTD24ResistorUnit);
            chkRTD2Execute.Text   = GetText(HKeychkRTD2Execute);

            ighRTD1Constants.Text = GetText(HKeyighRTD1Constants);
            lblRTD1Offset.Text       = GetText(HKeylblRTD1Offset);
            lblRTD1OffsetUnit.Text   = GetText(HKeylblRTD1OffsetUnit);
            lblRTD1Slope.Text        = GetText(HKeylblRTD1Slope);
            lblRTD1SlopeUnit.Text    = GetText(HKeylblRTD1SlopeUnit);

            ighRTD2Constants.Text  = GetText(HKeyighRTD2Constants);
            lblRTD2Offset.Text        = GetText(HKeylblRTD2Offset);
            lblRTD2OffsetUnit.Text    = GetText(HKeylblRTD2OffsetUnit);
            lblRTD2Slope.Text         = GetText(HKeylblRTD2Slope);
            lblRTD2SlopeUnit.Text     = GetText(HKeylblRTD2SlopeUnit);

            chkWriteProtected.Text             = GetText(HKeychkWriteProtected);
            chkWriteProtected.ToolTipText      = GetText(HKeychkWriteProtectedTTip);
            lblTestDuration.Text               = GetText(HKeylblTestDuration);
            lblTestDurationUnit.Text           = GetText(HKeylblTestDurationUnit);

            ighError.Text = GetText(HKeyighError);
            lblErrorLimit.Text = GetText(HKeylblErrorLimit);
        }
        /// <summary>
        /// Looks up a key in this control's own section of the localizer.
        /// </summary>
        private String GetText(String key)
        {
            return TransmitterTests.Localizer.
                GetText(HSecForm, key);
        }
        /// <summary>
        /// Looks up a key in the application-wide section, which is shared with other screens.
        /// </summary>
        private String GetTextApp(String key)
        {
            return TransmitterTests.Localizer.
                GetText(HSecApplication, key);
        }
        /// <summary>
        /// Applies the window theme, sets the current thread's culture to the configured UI culture
        /// and then refreshes the texts. Because the culture changes here, later number formatting
        /// on this thread, such as TotalSeconds.ToString in SaveTest, follows that culture.
        /// </summary>
        private void  ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new
                System.Globalization.CultureInfo(TransmitterTests.Settings.UICultureName);
            this.SetLanguage();
        }
        #endregion
        #region Methods - New test and common test methods
        /// <summary>
        /// Sets up a fresh test. FormLoading is raised first so that none of the assignments below
        /// reach the devices, the controls are write-protected, the items receive their defaults,
        /// the error limit is shown, and ConstantsRead is cleared so that the first Start reads
        /// without asking.
        /// </summary>
        public void InitializeTest()
        {
            FormLoading = true;
            ChangeTheme();

            // Setting Checked raises CheckedChanged, but its handler returns while FormLoading is
            // set, so protection is applied by the explicit call that follows.
            chkWriteProtected.Checked = true;
            HandleWriteProtect(chkWriteProtected.Checked);
            
            CreateNewTest();

            TransmitterTests.ShowItemValue(inbErrorLimit, lblErrorLimitUnit, ErrorLimit);

            ConstantsRead = false;

            FormLoading = false;
        }
        /// <summary>
        /// For each item the steps are the same: fetch it by ID from the Simulator or Transmitter,
        /// set its default BaseValue, build a WSD9FPValue from the item's first variable
        /// (dimension, unit, decimals) plus the default and its min, max and step, and give that to
        /// SetMinMaxIncrement for the matching box. Each item must therefore have at least one
        /// variable.
        /// </summary>
        private void CreateNewTest()
        {
            WSD9FPValue fpdefault = null;

            // The duration box is set directly and gets a value with zero dimension, unit and
            // decimals, because no device item stands behind it.
            inbTestDuration.Value  = (Decimal)defTestDuration;
            fpdefault = new WSD9FPValue(this.Transmitter, 0, 0, 0,
                    defTestDuration, defTestDurationMin, defTestDurationMax, 
                    defTestDurationInc);
            TransmitterTests.SetMinMaxIncrement(inbTestDuration, fpdefault);
            fpdefault = null;

            // Control items have no box; only their base value is set, and it is stored with the
            // test.
            SimRtd1Control   = Simulator.Items.GetItem(itmIDSimRtd1Control);
            SimRtd1Control.BaseValue   = defSimRtd1Control;

            SimRtd11Resistor  = Simulator.Items.GetItem(itmIDSimRtd11Resistor);
            SimRtd11Resistor.BaseValue  = defSimRtdResistor1;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd11Resistor.Variables[0].Dimension, 
                SimRtd11Resistor.Variables[0].Unit, 
                SimRtd11Resistor.Variables[0].Decimals, 
                defSimRtdResistor1, 
                defSimRtdResistor1Min, 
                defSimRtdResistor1Max, 
                defSimRtdResistor1Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD11Resistor, fpdefault);
            fpdefault = null;

            SimRtd12Resistor  = Simulator.Items.GetItem(itmIDSimRtd12Resistor);
            SimRtd12Resistor.BaseValue  = defSimRtdResistor2;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd12Resistor.Variables[0].Dimension, 
                SimRtd12Resistor.Variables[0].Unit, 
                SimRtd12Resistor.Variables[0].Decimals, 
                defSimRtdResistor2, defSimRtdResistor2Min, defSimRtdResistor2Max, 
                defSimRtdResistor2Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD12Resistor, fpdefault);
            fpdefault = null;

            SimRtd13Resistor  = Simulator.Items.GetItem(itmIDSimRtd13Resistor);
            SimRtd13Resistor.BaseValue  = defSimRtdResistor3;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd13Resistor.Variables[0].Dimension, 
                SimRtd13Resistor.Variables[0].Unit, 
                SimRtd13Resistor.Variables[0].Decimals, 
                defSimRtdResistor3, defSimRtdResistor3Min, defSimRtdResistor3Max, 
                defSimRtdResistor3Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD13Resistor, fpdefault);
            fpdefault = null;
            SimRtd14Resistor = Simulator.Items.GetItem(itmIDSimRtd14Resistor);
            SimRtd14Resistor.BaseValue = defSimRtdResistor4;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd14Resistor.Variables[0].Dimension, 
                SimRtd14Resistor.Variables[0].Unit, 
                SimRtd14Resistor.Variables[0].Decimals, 
                defSimRtdResistor4, defSimRtdResistor4Min, defSimRtdResistor4Max, 
                defSimRtdResistor4Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD14Resistor, fpdefault);
            fpdefault = null;

            // RTD1 starts selected for every transmitter type.
            chkRTD1Execute.Checked = defChkRtd1Execute;

            SimRtd2Control = Simulator.Items.GetItem(itmIDSimRtd2Control);
            SimRtd2Control.BaseValue = defSimRtd2Control;
            // RTD2 resistors reuse the RTD1 default values and ranges one for one.
            SimRtd21Resistor = Simulator.Items.GetItem(itmIDSimRtd21Resistor);
            SimRtd21Resistor.BaseValue = defSimRtdResistor1;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd21Resistor.Variables[0].Dimension, 
                SimRtd21Resistor.Variables[0].Unit, 
                SimRtd21Resistor.Variables[0].Decimals, 
                defSimRtdResistor1, defSimRtdResistor1Min, defSimRtdResistor1Max, 
                defSimRtdResistor1Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD21Resistor, fpdefault);
            fpdefault = null;
            SimRtd22Resistor = Simulator.Items.GetItem(itmIDSimRtd22Resistor);
            SimRtd22Resistor.BaseValue = defSimRtdResistor2;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd22Resistor.Variables[0].Dimension, 
                SimRtd22Resistor.Variables[0].Unit, 
                SimRtd22Resistor.Variables[0].Decimals, 
                defSimRtdResistor2, 
                defSimRtdResistor2Min, 
                defSimRtdResistor2Max, 
                defSimRtdResistor2Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD22Resistor, fpdefault);
            fpdefault = null;
            SimRtd23Resistor = Simulator.Items.GetItem(itmIDSimRtd23Resistor);
            SimRtd23Resistor.BaseValue = defSimRtdResistor3;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd23Resistor.Variables[0].Dimension, 
                SimRtd23Resistor.Variables[0].Unit, 
                SimRtd23Resistor.Variables[0].Decimals, 
                defSimRtdResistor3, defSimRtdResistor3Min, defSimRtdResistor3Max, 
                defSimRtdResistor3Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD23Resistor, fpdefault);
            fpdefault = null;
            SimRtd24Resistor = Simulator.Items.GetItem(itmIDSimRtd24Resistor);
            SimRtd24Resistor.BaseValue = defSimRtdResistor4;
            fpdefault = new WSD9FPValue(Simulator, 
                SimRtd24Resistor.Variables[0].Dimension, 
                SimRtd24Resistor.Variables[0].Unit, 
                SimRtd24Resistor.Variables[0].Decimals, 
                defSimRtdResistor4, defSimRtdResistor4Min, defSimRtdResistor4Max,
                defSimRtdResistor4Inc);
            TransmitterTests.SetMinMaxIncrement(inbRTD24Resistor, fpdefault);
            fpdefault = null;

            // RTD2 is preselected only for RCTN; other types start with it off.
            if (TransmitterTests.TestedTransmitterType == TestedTxmTypeEnum.RCTN)
            {
                chkRTD2Execute.Checked = defChkRtd2Execute;
            }
            else
            {
                chkRTD2Execute.Checked = false;
            }

            // The constants come from the Transmitter, not the Simulator, so their edits go
            // through WriteTransmitterItem.
            TxmRtd1Offset = Transmitter.Items.GetItem(itmIDTxmRtd1Offset);
            TxmRtd1Offset.BaseValue = defTxmRtd1Offset;
            fpdefault = new WSD9FPValue(Transmitter, 
                TxmRtd1Offset.Variables[0].Dimension, 
                TxmRtd1Offset.Variables[0].Unit, 
                TxmRtd1Offset.Variables[0].Decimals, 
                defTxmRtd1Offset, defTxmRtdOffsetMin, defTxmRtdOffsetMax, 
                defTxmRtdOffsetInc);
            TransmitterTests.SetMinMaxIncrement(inbRTD1Offset, fpdefault);
            fpdefault = null;

            TxmRtd1Slope  = Transmitter.Items.GetItem(itmIDTxmRtd1Slope);
            TxmRtd1Slope.BaseValue  = defTxmRtd1Slope;
            fpdefault = new WSD9FPValue(Transmitter, 
                TxmRtd1Slope.Variables[0].Dimension, 
                TxmRtd1Slope.Variables[0].Unit, 
                TxmRtd1Slope.Variables[0].Decimals, 
                defTxmRtd1Slope, 
                defTxmRtdSlopeMin, defTxmRtdSlopeMax, 
                defTxmRtdSlopeInc);
            TransmitterTests.SetMinMaxIncrement(inbRTD1Slope, fpdefault);
            fpdefault = null;

            TxmRtd2Offset  = Transmitter.Items.GetItem(itmIDTxmRtd2Offset);
            TxmRtd2Offset.BaseValue = defTxmRtd2Offset;
            fpdefault = new WSD9FPValue(Transmitter, 
                TxmRtd2Offset.Variables[0].Dimension, 
                TxmRtd2Offset.Variables[0].Unit, 
                TxmRtd2Offset.Variables[0].Decimals, 
                defTxmRtd2Offset, defTxmRtdOffsetMin, defTxmRtdOffsetMax, 
                defTxmRtdOffsetInc);
            TransmitterTests.SetMinMaxIncrement(inbRTD2Offset, fpdefault);
            fpdefault = null;

            TxmRtd2Slope   = Transmitter.Items.GetItem(itmIDTxmRtd2Slope);
            TxmRtd2Slope.BaseValue   = defTxmRtd2Slope;
            fpdefault = new WSD9FPValue(Transmitter, 
                TxmRtd2Slope.Variables[0].Dimension, 
                TxmRtd2Slope.Variables[0].Unit, 
                TxmRtd2Slope.Variables[0].Decimals, 
                defTxmRtd2Slope, defTxmRtdSlopeMin, defTxmRtdSlopeMax, 
                defTxmRtdSlopeInc);
            TransmitterTests.SetMinMaxIncrement(inbRTD2Slope, fpdefault);
            fpdefault = null;

            // Fetched only for their variable metadata; ErrorLimit and the resistor display use
            // it.
            TxmTemperature1 = Transmitter.Items.GetItem(itmIDTxmTemperature1);
            TxmTemperature2 = Transmitter.Items.GetItem(itmIDTxmTemperature2);
            // ErrorLimit takes the fixed dimension constant together with Temperature1's unit and
            // decimals, so the limit appears in the same unit as the measured temperature.
            ErrorLimit = new WSD9FPValue(Transmitter, 
                defDimTemperatureError, 
                TxmTemperature1.Variables[0].Unit,
                TxmTemperature1.Variables[0].Decimals,
                defErrorLimit, defErrorLimitMin,
                defErrorLimitMax, defErrorLimitInc);
            // The same ErrorLimit object sets the box range here and later receives the box's
            // edits in inbErrorLimit_Validating.
            TransmitterTests.SetMinMaxIncrement(inbErrorLimit, ErrorLimit);

        }
        /// <summary>
        /// Checked true disables the editable boxes and the execute checkboxes. For GARDALIN the RTD2
        /// checkbox stays disabled whether protected or not.
        /// </summary>
        private void HandleWriteProtect(Boolean writeProtected)
        {
            // Every editable control takes the inverse of the flag; chkWriteProtected itself is
            // never disabled, so the user can always switch protection off again.
            chkRTD1Execute.Enabled  = !writeProtected;
            if (TransmitterTests.TestedTransmitterType == TestedTxmTypeEnum.GARDALIN)
            {
                chkRTD2Execute.Enabled  = false;
            }
            else
            {
                chkRTD2Execute.Enabled  = !writeProtected;
            }

            // Duration and error limit are not device items, yet they follow the same protection
            // flag as the device values.
            inbTestDuration.Enabled = !writeProtected;


            inbRTD11Resistor.Enabled = !writeProtected;
            inbRTD12Resistor.Enabled = !writeProtected;
            inbRTD13Resistor.Enabled = !writeProtected;
            inbRTD14Resistor.Enabled = !writeProtected;
            inbRTD21Resistor.Enabled = !writeProtected;
            inbRTD22Resistor.Enabled = !writeProtected;
            inbRTD23Resistor.Enabled = !writeProtected;
            inbRTD24Resistor.Enabled = !writeProtected;

            inbRTD1Offset.Enabled = !writeProtected;
            inbRTD1Slope.Enabled  = !writeProtected;
            inbRTD2Offset.Enabled = !writeProtected;
            inbRTD2Slope.Enabled  = !writeProtected;

            inbErrorLimit.Enabled = !writeProtected;

        }
        /// <summary>
        /// Sends one transmitter constant after its box validates. Nothing is sent while
        /// FormLoading is set or when the box already equals the item's base value (for example a
        /// box at 1.0 against a slope of 1), so leaving a box unchanged causes no traffic.
        /// Otherwise the base value is updated and an asynchronous write starts.
        /// </summary>
        private void WriteTransmitterItem(WSD9Item txmItem, 
            C1.Win.C1InputPanel.InputNumericBox inBox, 
            OnCompleteEventHandler onComplete)
        {
            if (FormLoading) return;

            if ((Decimal)inBox.Value != WSD9Utility.lsCDecimal(txmItem.BaseValue))
            {
                txmItem.BaseValue = (double)((double)inBox.Value);
                // The callback passed in is the same handler the read chain uses, so when it runs
                // with an Ok result it goes on to read the next item, and every later item up to
                // the end of the chain is read again.
                Transmitter.WriteTxm(txmItem, onComplete);
            }
        }
        /// <summary>
        /// Same as WriteTransmitterItem, but the item goes to the Simulator; for example, with a
        /// base value of 83, entering 83.4 writes 83.4 to the simulator, then the chain continues
        /// from the next resistor.
        /// </summary>
        private void WriteResistorItem(WSD9Item resistorItem, 
            C1.Win.C1InputPanel.InputNumericBox inBox, 
            OnCompleteEventHandler onComplete)
        {
            if (FormLoading) return;

            if ((Decimal)inBox.Value != WSD9Utility.lsCDecimal(resistorItem.BaseValue))
            {
                resistorItem.BaseValue = (double)((double)inBox.Value);
                Simulator.WriteTxm(resistorItem, onComplete);
            }
        }
        /// <summary>
        /// In a new test it starts the device read chain when ShouldReReadConstants agrees; in any
        /// other mode it only shows the stored data. It returns Idle at once, and the reads finish
        /// later, after FormLoading has been cleared again.
        /// </summary>
        public TestStateEnum Start()
        {
            FormLoading = true;

            if (TransmitterTests.TestMode == TestModeEnum.NewTest)
            {
                // A declined prompt keeps the values already on screen; write protection is
                // applied again either way.
                if (ShouldReReadConstants())
                    Simulator.ReadTxm(SimRtd11Resistor, onSimRtd11ResistorComplete);

                HandleWriteProtect(chkWriteProtected.Checked);
            }
            else ShowTestData();
            
            FormLoading = false;
            
            TestState = TestStateEnum.Idle;
            return TestState;
        }
        /// <summary>
        /// Does no work and returns whatever state Start or Abort last set.
        /// </summary>
        public TestStateEnum StartTest()
        {
            return TestState;
        }
        /// <summary>
        /// Only records the state; reads already queued by the chain keep running.
        /// </summary>
        public TestStateEnum Abort()
        {
            TestState = TestStateEnum.AbortedByUser;
            return TestState;
        }
        /// <summary>
        /// Returns true at once when nothing has been read yet. Otherwise it shows a Yes/No/Cancel
        /// question, and only Yes returns true, so No and Cancel both keep the current values.
        /// </summary>
        private Boolean ShouldReReadConstants()
        {
            if (ConstantsRead)
            {
                HtmlMessageBox htmlMsgBox = 
                    new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                String msgText = GetText(HKeymsgShouldUploadConstants);
                String msgCaption = this.TestName;
                DialogResult result = htmlMsgBox.Show(this, msgText, msgCaption,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result != DialogResult.Yes) return false;
            }
            return true;
        }
        /// <summary>
        /// Starts the same read chain as Start, but without the confirmation prompt, without
        /// raising FormLoading and without reapplying write protection.
        /// </summary>
        public void UploadConstants()
        {
            Simulator.ReadTxm(SimRtd11Resistor, 
                new OnCompleteEventHandler(onSimRtd11ResistorComplete));
        }
        /// <summary>
        /// RTD2 is on exactly for RCTN transmitters.
        /// </summary>
        public void ControlRtd2Test()
        {
            // Here every type other than RCTN switches RTD2 off, whereas HandleWriteProtect and
            // ShowTestData only single out GARDALIN.
            if (TransmitterTests.TestedTransmitterType == TestedTxmTypeEnum.RCTN)
            {
                RTD2Execute = true;
            }
            else
            {
                RTD2Execute = false;
            }
        }
        /// <summary>
        /// Shows a modal error box; the chain handler that calls it requests no further item, so
        /// the chain stops at the failed step.
        /// </summary>
        private void ShowCommError()
        {
            HtmlMessageBox htmlMsgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            String msgText = GetText(HKeymsgCommError);
            String msgCaption = TestName;
            htmlMsgBox.Show(this, msgText, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Writes the setup under testNode and returns false for a null node. The result is the AND
        /// of every item save, so one failed SaveItem makes the result false while the remaining
        /// items are still written. An exception stops further writes and is kept in Error, and
        /// nodes already created stay in the document.
        /// </summary>
        public Boolean SaveTest(XmlNode testNode)
        {
            Boolean success = false;
            if (testNode == null) return success;
            try
            {
                Error = null;
                // Initial
                success = true;
                // General
                WSD9Xml.CreateNode(testNode, XKEY_TestDuration, TestDuration.TotalSeconds.ToString());
                // The checkbox state is stored as Boolean text, which LoadTest reads back through
                // lsCBool.
                WSD9Xml.CreateNode(testNode, XKEY_WriteProtected, chkWriteProtected.Checked.ToString());
                // RTD1
                success &= TransmitterTests.SaveItem(SimRtd1Control, testNode, XKEY_SimRtd1Control);
                // Each simulator item is stored through SaveItem under its own key, including the
                // control item that has no box.
                success &= TransmitterTests.SaveItem(SimRtd11Resistor, testNode, XKEY_SimRtd11Resistor);
                success &= TransmitterTests.SaveItem(SimRtd12Resistor, testNode, XKEY_SimRtd12Resistor);
                success &= TransmitterTests.SaveItem(SimRtd13Resistor, testNode, XKEY_SimRtd13Resistor);
                success &= TransmitterTests.SaveItem(SimRtd14Resistor, testNode, XKEY_SimRtd14Resistor);
                // Stores the checkbox state exactly as shown, with no check of the transmitter
                // type.
                WSD9Xml.CreateNode(testNode, XKEY_RTD1Execute, RTD1Execute.ToString());
                // RTD2
                success &= TransmitterTests.SaveItem(SimRtd2Control, testNode, XKEY_SimRtd2Control);
                success &= TransmitterTests.SaveItem(SimRtd21Resistor, testNode, XKEY_SimRtd21Resistor);
                success &= TransmitterTests.SaveItem(SimRtd22Resistor, testNode, XKEY_SimRtd22Resistor);
                success &= TransmitterTests.SaveItem(SimRtd23Resistor, testNode, XKEY_SimRtd23Resistor);
                success &= TransmitterTests.SaveItem(SimRtd24Resistor, testNode, XKEY_SimRtd24Resistor);
                WSD9Xml.CreateNode(testNode, XKEY_RTD2Execute, RTD2Execute.ToString());
            
                // Control
                // RTD1
                success &= TransmitterTests.SaveItem(TxmRtd1Offset, testNode, XKEY_TxmRtd1Offset);
                success &= TransmitterTests.SaveItem(TxmRtd1Slope, testNode, XKEY_TxmRtd1Slope);
                // RTD2
                success &= TransmitterTests.SaveItem(TxmRtd2Offset, testNode, XKEY_TxmRtd2Offset);
                // The error limit then goes into a child node of its own through ErrorLimit.Save.
                success &= TransmitterTests.SaveItem(TxmRtd2Slope, testNode, XKEY_TxmRtd2Slope);

                // Errors
                success &= ErrorLimit.Save(WSD9Xml.CreateNode(testNode, XKEY_ErrorLimit));
            }
            catch (Exception ex)
            {
                Error = ex;
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Reads a setup saved by SaveTest back into the items and controls; the items must already
        /// exist, so CreateNewTest must have run. The result is combined in the same way as in
        /// SaveTest, and only a fully successful load sets ConstantsRead.
        /// </summary>
        public Boolean LoadTest(XmlNode testNode)
        {
            Boolean success = false;
            XmlNode node = null;
            if (testNode == null) return success;
            try
            {
                String nodeValue = String.Empty;
                Error = null;
                // Initial
                success = true;
                // General
                nodeValue = WSD9Xml.GetNodeValue(testNode, XKEY_TestDuration);
                // Parsed with lsCInt and passed through the TestDuration setter, so a value
                // outside the box range leaves the previous duration in place.
                TestDuration = TimeSpan.FromSeconds(WSD9Utility.lsCInt(nodeValue));
                nodeValue = WSD9Xml.GetNodeValue(testNode, XKEY_WriteProtected);
                // LoadTest does not raise FormLoading, so when this changes the checkbox,
                // CheckedChanged applies HandleWriteProtect immediately unless the caller has
                // already set FormLoading.
                chkWriteProtected.Checked = WSD9Utility.lsCBool(nodeValue);
                // RTD1
                success &= TransmitterTests.LoadItem(SimRtd1Control, testNode, XKEY_SimRtd1Control);
                success &= TransmitterTests.LoadItem(SimRtd11Resistor, testNode, XKEY_SimRtd11Resistor);
                success &= TransmitterTests.LoadItem(SimRtd12Resistor, testNode, XKEY_SimRtd12Resistor);
                success &= TransmitterTests.LoadItem(SimRtd13Resistor, testNode, XKEY_SimRtd13Resistor);
                success &= TransmitterTests.LoadItem(SimRtd14Resistor, testNode, XKEY_SimRtd14Resistor);
                nodeValue = WSD9Xml.GetNodeValue(testNode, XKEY_RTD1Execute);
                // The execute flag goes straight into the checkbox through the property.
                RTD1Execute = WSD9Utility.lsCBool(nodeValue);
                // RTD2
                success &= TransmitterTests.LoadItem(SimRtd2Control, testNode, XKEY_SimRtd2Control);
                success &= TransmitterTests.LoadItem(SimRtd21Resistor, testNode, XKEY_SimRtd21Resistor);
                success &= TransmitterTests.LoadItem(SimRtd22Resistor, testNode, XKEY_SimRtd22Resistor);
                success &= TransmitterTests.LoadItem(SimRtd23Resistor, testNode, XKEY_SimRtd23Resistor);
                success &= TransmitterTests.LoadItem(SimRtd24Resistor, testNode, XKEY_SimRtd24Resistor);
                nodeValue = WSD9Xml.GetNodeValue(testNode, XKEY_RTD2Execute);
                // RTD2 can be selected only for RCTN transmitters. For any other type the saved
                // flag is ignored and the test is switched off.
                if (TransmitterTests.TestedTransmitterType == TestedTxmTypeEnum.RCTN)
                {
                    RTD2Execute = WSD9Utility.lsCBool(nodeValue);
                }
                else
                {
                    RTD2Execute = false;
                }
            
                // Control
                // RTD1
                success &= TransmitterTests.LoadItem(TxmRtd1Offset, testNode, XKEY_TxmRtd1Offset);
                // The constants are loaded into the items only; the transmitter keeps its own
                // values until an edited box validates.
                success &= TransmitterTests.LoadItem(TxmRtd1Slope, testNode, XKEY_TxmRtd1Slope);
                // RTD2
                success &= TransmitterTests.LoadItem(TxmRtd2Offset, testNode, XKEY_TxmRtd2Offset);
                success &= TransmitterTests.LoadItem(TxmRtd2Slope, testNode, XKEY_TxmRtd2Slope);
                // Errors
                node = WSD9Xml.GetNode(testNode, XKEY_ErrorLimit);
                // The loaded limit is then passed to FixTemperatureErrorAndLimit; when that
                // returns true the limit was adjusted, and Changed marks the test as modified so
                // that it can be saved again.
                success &= ErrorLimit.Load(node, this.Transmitter);
                if (TransmitterTests.FixTemperatureErrorAndLimit(ErrorLimit))
                    this.Changed = true;
            }
            catch (Exception ex)
            {
                Error = ex;
                success = false;
            }
            // Marking the values as read makes a later Start in new-test mode ask before device
            // reads replace what was loaded.
            if (success) ConstantsRead = true;
            return success;
        }
        /// <summary>
        /// Copies the item values into the boxes; resistors are shown with their channel's
        /// temperature item, RTD1 with Temperature1 and RTD2 with Temperature2. It always returns
        /// true, and the final HandleWriteProtect call decides the Enabled state of every control.
        /// </summary>
        public Boolean ShowTestData()
        {
            // General
            inbTestDuration.Value = (Decimal)TestDuration.TotalSeconds;
            // RTD1
            TransmitterTests.ShowResistorItemValue(SimRtd11Resistor,
                inbRTD11Resistor, lblRTD11ResistorUnit,
                TxmTemperature1, -1);
            TransmitterTests.ShowResistorItemValue(SimRtd12Resistor,
                inbRTD12Resistor, lblRTD12ResistorUnit,
                TxmTemperature1, -1);
            TransmitterTests.ShowResistorItemValue(SimRtd13Resistor,
                inbRTD13Resistor, lblRTD13ResistorUnit,
                TxmTemperature1, -1);
            TransmitterTests.ShowResistorItemValue(SimRtd14Resistor,
                inbRTD14Resistor, lblRTD14ResistorUnit,
                TxmTemperature1, -1);
            chkRTD1Execute.Checked = RTD1Execute;
            // RTD2
            TransmitterTests.ShowResistorItemValue(SimRtd21Resistor,
                inbRTD21Resistor, lblRTD21ResistorUnit,
                TxmTemperature2, -1);
            TransmitterTests.ShowResistorItemValue(SimRtd22Resistor,
                inbRTD22Resistor, lblRTD22ResistorUnit,
                TxmTemperature2, -1);
            TransmitterTests.ShowResistorItemValue(SimRtd23Resistor,
                inbRTD23Resistor, lblRTD23ResistorUnit,
                TxmTemperature2, -1);
            TransmitterTests.ShowResistorItemValue(SimRtd24Resistor,
                inbRTD24Resistor, lblRTD24ResistorUnit,
                TxmTemperature2, -1);

            // GARDALIN has no selectable RTD2 test, so it is forced off and its checkbox disabled.
            Boolean rtd2ExecutionEnabled = true;
            // Only GARDALIN is forced off here; for other types RTD2 keeps whatever LoadTest or
            // the user set.
            if (TransmitterTests.TestedTransmitterType == TestedTxmTypeEnum.GARDALIN)
            {
                RTD2Execute = false;
                rtd2ExecutionEnabled = false;
            }
            chkRTD2Execute.Checked = RTD2Execute;
            // HandleWriteProtect below sets Enabled again, so for types other than GARDALIN the
            // checkbox ends up following the protection flag.
            chkRTD2Execute.Enabled = rtd2ExecutionEnabled;
            // Control
            // RTD1
            TransmitterTests.ShowItemValue(TxmRtd1Offset,
                inbRTD1Offset, lblRTD1OffsetUnit, -1);
            TransmitterTests.ShowItemValue(TxmRtd1Slope,
                inbRTD1Slope, lblRTD1SlopeUnit, -1);
            // RTD2
            TransmitterTests.ShowItemValue(TxmRtd2Offset,
                inbRTD2Offset, lblRTD2OffsetUnit, -1);
            TransmitterTests.ShowItemValue(TxmRtd2Slope,
                inbRTD2Slope, lblRTD2SlopeUnit, -1);
            // Errors
            TransmitterTests.ShowItemValue(
                inbErrorLimit, lblErrorLimitUnit, ErrorLimit);

            // Applied last so that protection wins over any Enabled state set above.
            HandleWriteProtect(chkWriteProtected.Checked);
            
            return true;
        }
        #endregion
        #region Events - OnTestFinishedEvent
        /// <summary>
        /// Required by the test interface; in this class these three events are raised only from
        /// DoNotCallThis.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;
        #endregion
        #region Events - OnTestAbortedEvent
        public event OnTestAbortedEventHandler OnTestAborted;
        #endregion
        #region Events - OnTestComError
        public event OnTestComErrorEventHandler OnTestComError;
        #endregion
        #region Delegates - OnConstantsUploaded
        public delegate void OnConstantsUploadedEventHandler(
            System.Object sender, System.EventArgs e);
        /// <summary>
        /// Raised once, by the last handler of the read chain, after every item has been read with
        /// an Ok result.
        /// </summary>
        public event OnConstantsUploadedEventHandler OnConstantsUploaded;
        #endregion
        #region Methods - Simulator handling
        /// <summary>
        /// First link of the read chain: simulator resistors 11 to 14, then 21 to 24, then
        /// transmitter offset and slope for RTD1 and RTD2. Each handler first shows what came back,
        /// even on failure, and then either requests the next item or shows the communication error
        /// and ends the chain with no retry.
        /// </summary>
        private void onSimRtd11ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD11Resistor, lblRTD11ResistorUnit, TxmTemperature1,
                -1);
            // Only an Ok result lets the chain go on; any other result stops it here.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {   
                // Request next
                Simulator.ReadTxm(SimRtd12Resistor, 
                    new OnCompleteEventHandler(onSimRtd12ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Next step shows resistor 12 and, on Ok, requests resistor 13 from the simulator.
        /// </summary>
        private void onSimRtd12ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD12Resistor, lblRTD12ResistorUnit, TxmTemperature1,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {   
                // Request next
                Simulator.ReadTxm(SimRtd13Resistor, 
                    new OnCompleteEventHandler(onSimRtd13ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Shows resistor 13 and, on Ok, requests resistor 14 from the simulator.
        /// </summary>
        private void onSimRtd13ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD13Resistor, lblRTD13ResistorUnit, TxmTemperature1,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {   
                // Request next
                Simulator.ReadTxm(SimRtd14Resistor, 
                    new OnCompleteEventHandler(onSimRtd14ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Last RTD1 resistor; on Ok the chain moves on to the RTD2 resistors.
        /// </summary>
        private void onSimRtd14ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD14Resistor, lblRTD14ResistorUnit, TxmTemperature1,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Simulator.ReadTxm(SimRtd21Resistor, 
                    new OnCompleteEventHandler(onSimRtd21ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// From here on, resistors are shown with TxmTemperature2 instead of TxmTemperature1.
        /// </summary>
        private void onSimRtd21ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD21Resistor, lblRTD21ResistorUnit, TxmTemperature2,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Simulator.ReadTxm(SimRtd22Resistor, 
                    new OnCompleteEventHandler(onSimRtd22ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Shows resistor 22 and, on Ok, requests resistor 23 from the simulator.
        /// </summary>
        private void onSimRtd22ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD22Resistor, lblRTD22ResistorUnit, TxmTemperature2,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Simulator.ReadTxm(SimRtd23Resistor, 
                    new OnCompleteEventHandler(onSimRtd23ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Shows resistor 23 and, on Ok, requests resistor 24 from the simulator.
        /// </summary>
        private void onSimRtd23ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD23Resistor, lblRTD23ResistorUnit, TxmTemperature2,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Simulator.ReadTxm(SimRtd24Resistor, 
                    new OnCompleteEventHandler(onSimRtd24ResistorComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Last simulator step; on Ok the chain moves from the Simulator to the Transmitter.
        /// </summary>
        private void onSimRtd24ResistorComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowResistorItemValue(e, 
                inbRTD24Resistor, lblRTD24ResistorUnit, TxmTemperature2,
                -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Transmitter.ReadTxm(TxmRtd1Offset, 
                    new OnCompleteEventHandler(onTxmRtd1OffsetComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Transmitter constants are shown with ShowItemValue, which takes no temperature item.
        /// </summary>
        private void onTxmRtd1OffsetComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowItemValue(e, 
                inbRTD1Offset, lblRTD1OffsetUnit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Transmitter.ReadTxm(TxmRtd1Slope, 
                    new OnCompleteEventHandler(onTxmRtd1SlopeComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Shows the RTD1 slope and, on Ok, requests the RTD2 offset from the transmitter.
        /// </summary>
        private void onTxmRtd1SlopeComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowItemValue(e, 
                inbRTD1Slope, lblRTD1SlopeUnit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Transmitter.ReadTxm(TxmRtd2Offset, 
                    new OnCompleteEventHandler(onTxmRtd2OffsetComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Shows the RTD2 offset and, on Ok, requests the RTD2 slope from the transmitter.
        /// </summary>
        private void onTxmRtd2OffsetComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowItemValue(e, 
                inbRTD2Offset, lblRTD2OffsetUnit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Request next
                Transmitter.ReadTxm(TxmRtd2Slope, 
                    new OnCompleteEventHandler(onTxmRtd2SlopeComplete));
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// End of the chain: no further read is requested.
        /// </summary>
        private void onTxmRtd2SlopeComplete(
            System.Object sender, 
            WSD9AsyncCommEventArgs e)
        {
            // Show
            TransmitterTests.ShowItemValue(e, 
                inbRTD2Slope, lblRTD2SlopeUnit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Set only here, after all twelve values have arrived in order, so a chain that
                // failed part-way leaves ConstantsRead as it was.
                ConstantsRead = true;
                // Fire event 
                if (OnConstantsUploaded != null) 
                    OnConstantsUploaded(this, new System.EventArgs());
            }
            else
                ShowCommError();
        }
        /// <summary>
        /// Each resistor box passes its own chain handler, so after a successful write the chain
        /// reads the items that come after it.
        /// </summary>
        private void inbRTD11Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd11Resistor, this.inbRTD11Resistor, this.onSimRtd11ResistorComplete);
        }
        private void inbRTD12Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd12Resistor, this.inbRTD12Resistor, this.onSimRtd12ResistorComplete);
        }
        private void inbRTD13Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd13Resistor, this.inbRTD13Resistor, this.onSimRtd13ResistorComplete);
        }
        private void inbRTD14Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd14Resistor, this.inbRTD14Resistor, this.onSimRtd14ResistorComplete);
        }
        private void inbRTD21Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd21Resistor, this.inbRTD21Resistor, this.onSimRtd21ResistorComplete);
        }
        private void inbRTD22Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd22Resistor, this.inbRTD22Resistor, this.onSimRtd22ResistorComplete);
        }
        private void inbRTD23Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd23Resistor, this.inbRTD23Resistor, this.onSimRtd23ResistorComplete);
        }
        private void inbRTD24Resistor_Validating(object sender, CancelEventArgs e)
        {
            this.WriteResistorItem(this.SimRtd24Resistor, this.inbRTD24Resistor, this.onSimRtd24ResistorComplete);
        }
        /// <summary>
        /// Constant boxes use WriteTransmitterItem, so their writes go to the transmitter instead
        /// of the simulator.
        /// </summary>
        private void inbRTD1Offset_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmRtd1Offset, this.inbRTD1Offset, this.onTxmRtd1OffsetComplete);
        }
        private void inbRTD1Slope_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmRtd1Slope, this.inbRTD1Slope, this.onTxmRtd1SlopeComplete);
        }
        private void inbRTD2Offset_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmRtd2Offset, this.inbRTD2Offset, this.onTxmRtd2OffsetComplete);
        }
        private void inbRTD2Slope_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmRtd2Slope, this.inbRTD2Slope, this.onTxmRtd2SlopeComplete);
        }
        /// <summary>
        /// Ignores changes made by code while FormLoading is set; InitializeTest and Start apply
        /// protection themselves.
        /// </summary>
        private void chkWriteProtected_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoading) return;
            HandleWriteProtect(chkWriteProtected.Checked);
        }
        #endregion
        #region Methods - Error limit
        /// <summary>
        /// The error limit lives only in ErrorLimit; SaveFPValue receives FormLoading so that it
        /// can tell edits from loading.
        /// </summary>
        private void inbErrorLimit_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbErrorLimit, ErrorLimit, FormLoading);
        }
        #endregion
        #region Methods - ReportExcel
        public Boolean CreateExelReport(C1.C1Excel.XLSheet excelSheet)
        {
            return false;
        }
        #endregion
        #region Methods - Do not call

        /// <summary>
        /// Events to ensure that the linker does not remove them.
        /// </summary>
        public void DoNotCallThis()
        {
            if (OnTestComError != null) OnTestComError(this,
                new WSD9TransmitterTestEventArgs(this));
            if (OnTestAborted != null) OnTestAborted(this,
                new WSD9TransmitterTestEventArgs(this));
            if (OnTestFinished != null) OnTestFinished(this,
                new WSD9TransmitterTestEventArgs(this));
        }

        #endregion
    }
}
