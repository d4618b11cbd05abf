/*
 * Holds the settings of a transmitter drive test and keeps them in step with a panel of C1 numeric
 * boxes, XML test files and the transmitter itself. Seventeen WSD9FPValue holders cover three
 * groups: the 0%-to-100% drive settings, the 100%-to-0% drive settings and the driver factors
 * applied after the test. The owner must set TesterForm and then call InitializeTest.
 * InitializeTest localizes the panel, looks up the simulator and transmitter items and builds the
 * value holders; Start or LoadTest can run only after that. Start fills the boxes and can chain
 * asynchronous reads of the driver gain, derivation and integration from the transmitter. The
 * shared FormLoading flag keeps box events from saving values or writing to the device while code
 * is filling the boxes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using WSD9DMXDisplay;
using TelsaVan;
using SolsaVio;
using C1.C1Excel;
using C1.Framework;
using System.Threading;
using C1.Win.C1Command;
using System.Globalization;
using System.Xml;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester.TestDrive
{
    public partial class WSD9TestDriveSetup : UserControl, IWSD9TransmitterTest
    {
        /// <summary>
        /// Section and key for texts shared across the application. GetTextApp reads this section,
        /// and this key supplies the button captions for every HtmlMessageBox shown here.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Section read by GetText. The keys that follow name the captions that SetLanguage assigns
        /// to the panel's headers, labels and check box.
        /// </summary>
        private const string HSecForm = "WSD9TestDriveSetup";
        private const string HKeyighGeneral = "ighGeneral";
        private const string HKeychkWriteProtected = "chkWriteProtected";
        private const string HKeychkWriteProtectedTTip = "chkWriteProtectedTTip";

        private const string HKeyighNullTo100Percent = "ighNullTo100Percent";

        private const string HKeylblSensorVoltage100 = "lblSensorVoltage100";
        private const string HKeylblTimeoutMin100 = "lblTimeoutMin100";
        private const string HKeylblTimeoutMax100 = "lblTimeoutMax100";
        private const string HKeylblDriveVoltage100 = "lblDriveVoltage100";

        private const string HKeyigh100ToNullPercent = "igh100ToNullPercent";

        private const string HKeylblSensorVoltage0 = "lblSensorVoltage0";
        private const string HKeylblTimeoutMin0 = "lblTimeoutMin0";
        private const string HKeylblTimeoutMax0 = "lblTimeoutMax0";
        private const string HKeylblDriveVoltage0 = "lblDriveVoltage0";

        private const string HKeyighDriveConstants = "ighDriveConstants";
        /// <summary>
        /// Gain, integration and derivation labels have one key each, which SetLanguage reuses for
        /// the 100%, 0% and reset groups.
        /// </summary>
        private const string HKeylblDriverGain = "lblDriverGain";
        private const string HKeylblDriverIntegration = "lblDriverIntegration";
        private const string HKeylblDriverDerivation = "lblDriverDerivation";

        /// <summary>
        /// Message keys for the reread prompt in ShouldReReadConstants and the error box in
        /// ShowCommError.
        /// </summary>
        private const string HKeymsgShouldUploadConstants = "msgShouldUploadConstants";
        private const string HKeymsgCommError = "msgCommError";

        /// <summary>
        /// Names of the child XML nodes written by SaveTest and read by LoadTest. Renaming one
        /// means LoadTest no longer finds that node in files written before the change.
        /// </summary>
        private const string XKEY_WriteProtected = "WriteProtected";

        private const string XKEY_SensorVoltage100 = "SensorVoltage100";
        private const string XKEY_TimeoutMin100 = "TimeoutMin100";
        private const string XKEY_TimeoutMax100 = "TimeoutMax100";
        private const string XKEY_DriveVoltage100 = "DriveVoltage100";
        private const string XKEY_DriverGain100 = "DriverGain100";
        private const string XKEY_DriverIntegration100 = "DriverIntegration100";
        private const string XKEY_DriverDerivation100 = "DriverDerivation100";

        private const string XKEY_SensorVoltage0 = "SensorVoltage0";
        private const string XKEY_TimeoutMin0 = "TimeoutMin0";
        private const string XKEY_TimeoutMax0 = "TimeoutMax0";
        private const string XKEY_DriveVoltage0 = "DriveVoltage0";
        private const string XKEY_DriverGain0 = "DriverGain0";
        private const string XKEY_DriverIntegration0 = "DriverIntegration0";
        private const string XKEY_DriverDerivation0 = "DriverDerivation0";

        private const string XKEY_DriverGainReset = "DriverGainReset";
        private const string XKEY_DriverIntegrationReset = "DriverIntegrationReset";
        private const string XKEY_DriverDerivationReset = "DriverDerivationReset";

        /// <summary>
        /// Item ids that CreateNewTest looks up in the simulator's item list.
        /// </summary>
        private const int itmIDSimAmplitude = 32;
        private const int itmIDSimDriveLevel = 40;

        /// <summary>
        /// Item ids that CreateNewTest looks up in the transmitter's item list. The driver ids are
        /// the targets of the reads in Start and the writes in WriteTransmitterItem.
        /// </summary>
        private const int itmIDTxmDrivePercentage = 184;
        private const int itmIDTxmSensorLevelA = 183;
        private const int itmIDTxmSensorLevelB = 185;
        private const int itmIDTxmDriverGain = 186;
        private const int itmIDTxmDriverDerivation = 187;
        private const int itmIDTxmDriverIntegration = 188;

        /// <summary>
        /// Each block of four gives the default, lower limit, upper limit and step, in the order
        /// the WSD9FPValue constructor takes them. SetMinMaxIncrement then applies them to the
        /// matching box.
        /// </summary>
        private const double defSensorVoltage100 = 0.055;
        private const double defSensorVoltage100Min = .010;
        private const double defSensorVoltage100Max = .080;
        private const double defSensorVoltage100Inc = .005;

        private const double defTimeoutMin100 = 3.0;
        private const double defTimeoutMin100Min = 1.0;
        private const double defTimeoutMin100Max = 100.0;
        private const double defTimeoutMin100Inc = 1.0;

        private const double defTimeoutMax100 = 40.0;
        private const double defTimeoutMax100Min = 1.0;
        private const double defTimeoutMax100Max = 100.0;
        private const double defTimeoutMax100Inc = 1.0;

        private const double defDriveVoltage100 = 2.0;
        private const double defDriveVoltage100Min = .1;
        private const double defDriveVoltage100Max = 3.5;
        private const double defDriveVoltage100Inc = .1;

        private const double defDriveGain100 = 100;
        private const double defGriveGain100Min = 0;
        private const double defDriveGain100Max = 1000;
        private const double defDriveGain100Inc = 1;

        private const double defDriverIntegration100 = 0.5;
        private const double defDriverIntegration100Min = -1000.0;
        private const double defDriverIntegration100Max = 1000.0;
        private const double defDriverIntegration100Inc = 1.0;

        private const double defDriverDerivation100 = 5.0;
        private const double defDriverDerivation100Min = -1000.0;
        private const double defDriverDerivation100Max = 1000.0;
        private const double defDriverDerivation100Inc = 1.0;


        /// <summary>
        /// Same pattern for the group whose header reads 100% to 0%. Defaults differ from the 100%
        /// group, for example 0.065 against 0.055 for the sensor voltage and 0.5 against 2.0 for
        /// the drive voltage.
        /// </summary>
        private const double defSensorVoltage0 = 0.065;
        private const double defSensorVoltage0Min = .010;
        private const double defSensorVoltage0Max = .080;
        private const double defSensorVoltage0Inc = .005;

        private const double defTimeoutMin0 = 3.0;
        private const double defTimeoutMin0Min = 1.0;
        private const double defTimeoutMin0Max = 100.0;
        private const double defTimeoutMin0Inc = 1.0;

        private const double defTimeoutMax0 = 40.0;
        private const double defTimeoutMax0Min = 1.0;
        private const double defTimeoutMax0Max = 100.0;
        private const double defTimeoutMax0Inc = 1.0;

        private const double defDriveVoltage0 = 0.5;
        private const double defDriveVoltage0Min = .1;
        private const double defDriveVoltage0Max = 3.5;
        private const double defDriveVoltage0Inc = .1;

        private const double defDriveGain0 = 100;
        private const double defGriveGain0Min = 0;
        private const double defDriveGain0Max = 1000;
        private const double defDriveGain0Inc = 1;

        private const double defDriverIntegration0 = 0.1;
        private const double defDriverIntegration0Min = -1000.0;
        private const double defDriverIntegration0Max = 1000.0;
        private const double defDriverIntegration0Inc = 1.0;

        private const double defDriverDerivation0 = 5.0;
        private const double defDriverDerivation0Min = -1000.0;
        private const double defDriverDerivation0Max = 1000.0;
        private const double defDriverDerivation0Inc = 1.0;

        /// <summary>
        /// Defaults and limits for the driver factors in the group headed "Reset transmitter after
        /// test".
        /// </summary>
        private const double defDriveGainReset = 10;
        private const double defGriveGainResetMin = 0;
        private const double defDriveGainResetMax = 1000;
        private const double defDriveGainResetInc = 1;

        private const double defDriverIntegrationReset = 1.0;
        private const double defDriverIntegrationResetMin = -1000.0;
        private const double defDriverIntegrationResetMax = 1000.0;
        private const double defDriverIntegrationResetInc = 1.0;

        private const double defDriverDerivationReset = 1.0;
        private const double defDriverDerivationResetMin = -1000.0;
        private const double defDriverDerivationResetMax = 1000.0;
        private const double defDriverDerivationResetInc = 1.0;

        /// <summary>
        /// Dimension, unit and decimals for the four timeout values. These values have no device
        /// item to copy these from, so constants fill the slots that the voltage values take from
        /// an item's first variable.
        /// </summary>
        private const Int32 defDimTime = 4;
        private const Int32 defUnitTime = 0;
        private const Int32 defDecTime = 0;

        /// <summary>
        /// Dimension, unit and decimals for every driver-factor value. Decimals is 1, so the 0.5
        /// and 0.1 integration defaults can be shown.
        /// </summary>
        private const Int32 defDimDriverFactors = 0;
        private const Int32 defUnitDriverFactors = 0;
        private const Int32 defDecDriverFactors = 1;

        /// <summary>
        /// Only builds the controls. The value holders and items stay null until InitializeTest
        /// runs, so no other member that uses them may be called before it.
        /// </summary>
        public WSD9TestDriveSetup()
        {
            InitializeComponent();
        }

        #region IWSD9TransmitterTest Members

        public bool Changed { get; set; }

        public TestTypeEnum TestType { get; set; }

        public string TestName { get; set; }

        public string DisplayName { get; set; }

        public string TestToolTip { get; set; }

        public int TestImageIndex { get; set; }

        public WSD9FormTxmTester TesterForm { get; set; }

        /// <summary>
        /// Returns null while TesterForm is unset. Transmitter, Simulator, GetText and every helper
        /// call reached through TransmitterTests depend on it, so they fail or return null until
        /// the form is assigned.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                return this.TesterForm != null ? this.TesterForm.TransmitterTests : null;
            }
        }

        public TestStateEnum TestState { get; set; }

        public TestQualifyingEnum Qualification { get; set; }

        public bool TxmConstantsChanged { get; set; }

        /// <summary>
        /// Set while code fills the boxes. The checkbox handler and WriteTransmitterItem return
        /// early while it is true, and the Validating handlers pass it on to SaveFPValue.
        /// </summary>
        public bool FormLoading { get; set; }

        public IWSD9Transmitter Transmitter
        {
            get { return this.TransmitterTests != null ? this.TransmitterTests.Transmitter : null; }
        }

        public IWSD9Transmitter Simulator
        {
            get { return this.TransmitterTests != null ? this.TransmitterTests.Simulator : null; }
        }

        /// <summary>
        /// Becomes true once the driver factors have been read in full, or after a successful
        /// LoadTest. When it is true, Start asks the user before reading them again.
        /// </summary>
        public bool ConstantsRead { get; private set; }

        #region Test values

        /// <summary>
        /// Holds the exception caught by the last SaveTest or LoadTest. Each of them clears it at
        /// the start.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Value holders that CreateNewTest creates and SaveTest and LoadTest persist. LoadTest
        /// replaces a driver holder with a fresh default when its node is absent.
        /// </summary>
        public WSD9FPValue SensorVoltage100 { get; set; }
        public WSD9FPValue TimeoutMin100 { get; set; }
        public WSD9FPValue TimeoutMax100 { get; set; }
        public WSD9FPValue DriveVoltage100 { get; set; }
        public WSD9FPValue DriverGain100 { get; set; }
        public WSD9FPValue DriverIntegration100 { get; set; }
        public WSD9FPValue DriverDerivation100 { get; set; }

        public WSD9FPValue SensorVoltage0 { get; set; }
        public WSD9FPValue TimeoutMin0 { get; set; }
        public WSD9FPValue TimeoutMax0 { get; set; }
        public WSD9FPValue DriveVoltage0 { get; set; }
        public WSD9FPValue DriverGain0 { get; set; }
        public WSD9FPValue DriverIntegration0 { get; set; }
        public WSD9FPValue DriverDerivation0 { get; set; }

        public WSD9FPValue DriverGainReset { get; set; }
        public WSD9FPValue DriverIntegrationReset { get; set; }
        public WSD9FPValue DriverDerivationReset { get; set; }

        #endregion

        #region Test items

        /// <summary>
        /// Device items that CreateNewTest fetches by id. The voltage values copy their dimension,
        /// unit and decimals from the first variable of these items, and the driver items are read
        /// and written asynchronously.
        /// </summary>
        public WSD9Item SimAmplitude { get; set; }
        public WSD9Item SimDriveLevel { get; set; }
        public WSD9Item TxmDriverGain { get; set; }
        public WSD9Item TxmDriverDerivation { get; set; }
        public WSD9Item TxmDriverIntegration { get; set; }
        public WSD9Item TxmSensorLevelA { get; set; }
        public WSD9Item TxmSensorLevelB { get; set; }
        public WSD9Item TxmDrivePercentage { get; set; }

        #endregion

        #region LOcalization


        /// <summary>
        /// Replaces each header, label and tooltip text with the localized one. Unit labels are
        /// left alone because ShowItemValue fills them.
        /// </summary>
        public void SetLanguage()
        {
            ighGeneral.Text = GetText(HKeyighGeneral);
            chkWriteProtected.Text = GetText(HKeychkWriteProtected);
            chkWriteProtected.ToolTipText = GetText(HKeychkWriteProtectedTTip);

            ighNullTo100Percent.Text = GetText(HKeyighNullTo100Percent);

            lblSensorVoltage100.Text = GetText(HKeylblSensorVoltage100);
            lblTimeoutMax100.Text = GetText(HKeylblTimeoutMax100);
            lblTimeoutMin100.Text = GetText(HKeylblTimeoutMin100);
            lblDriveVoltage100.Text = GetText(HKeylblDriveVoltage100);
            lblDriverGain100.Text = GetText(HKeylblDriverGain);
            lblDriverIntegration100.Text = GetText(HKeylblDriverIntegration);
            lblDriverDerivation100.Text = GetText(HKeylblDriverDerivation);

            igh100ToNullPercent.Text = GetText(HKeyigh100ToNullPercent);

            lblSensorVoltage0.Text = GetText(HKeylblSensorVoltage0);
            lblTimeoutMax0.Text = GetText(HKeylblTimeoutMax0);
            lblTimeoutMin0.Text = GetText(HKeylblTimeoutMin0);
            lblDriveVoltage0.Text = GetText(HKeylblDriveVoltage0);
            lblDriverGain0.Text = GetText(HKeylblDriverGain);
            lblDriverIntegration0.Text = GetText(HKeylblDriverIntegration);
            lblDriverDerivation0.Text = GetText(HKeylblDriverDerivation);

            lblDriverGainReset.Text = GetText(HKeylblDriverGain);
            lblDriverIntegrationReset.Text = GetText(HKeylblDriverIntegration);
            lblDriverDerivationReset.Text = GetText(HKeylblDriverDerivation);
        }

        /// <summary>
        /// Looks a key up in this control's own section. It dereferences TransmitterTests, so it
        /// throws a NullReferenceException while TesterForm is null.
        /// </summary>
        string GetText(string key)
        {
            return this.TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        string GetTextApp(string key)
        {
            return this.TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        #endregion

        #region Initialize and display test.

        /// <summary>
        /// Applies the window theme, then sets the current thread's culture from the settings
        /// before the texts are loaded. Number parsing and formatting on this thread follow that
        /// culture from then on.
        /// </summary>
        void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// Must run once after TesterForm is set and before Start, LoadTest or SaveTest.
        /// FormLoading stays true throughout, so setting the check box below does not run its
        /// handler and no box event saves values or writes to the device.
        /// </summary>
        public void InitializeTest()
        {
            this.FormLoading = true;

            this.ChangeTheme();

            // Starts write-protected: HandleWriteProtect(true) disables the eleven boxes it
            // controls. The call is made directly because the CheckedChanged handler returns early
            // while FormLoading is true.
            this.chkWriteProtected.Checked = true;
            this.HandleWriteProtect(chkWriteProtected.Checked);

            this.CreateNewTest();
            // A new test has not read the device yet, so the first Start reads the driver factors
            // without asking.
            this.ConstantsRead = false;
            this.FormLoading = false;
        }

        /// <summary>
        /// Fetches the eight items first, because the voltage values copy the dimension, unit and
        /// decimals of an item's first variable. Each value is then built from defaults and limits,
        /// and its box is given the same minimum, maximum and step. It throws if Simulator or
        /// Transmitter is null.
        /// </summary>
        void CreateNewTest()
        {
            this.SimAmplitude = this.Simulator.Items.GetItem(itmIDSimAmplitude);
            this.SimDriveLevel = this.Simulator.Items.GetItem(itmIDSimDriveLevel);
            this.TxmDrivePercentage = this.Transmitter.Items.GetItem(itmIDTxmDrivePercentage);

            this.TxmDriverDerivation = this.Transmitter.Items.GetItem(itmIDTxmDriverDerivation);
            this.TxmDriverGain = this.Transmitter.Items.GetItem(itmIDTxmDriverGain);
            this.TxmDriverIntegration = this.Transmitter.Items.GetItem(itmIDTxmDriverIntegration);
            this.TxmSensorLevelA = this.Transmitter.Items.GetItem(itmIDTxmSensorLevelA);
            this.TxmSensorLevelB = this.Transmitter.Items.GetItem(itmIDTxmSensorLevelB);

            // Both sensor-voltage values take their format from the first variable of the sensor
            // level A item.
            this.SensorVoltage100 = new WSD9FPValue(
                this.Transmitter, this.TxmSensorLevelA.Variables[0].Dimension, this.TxmSensorLevelA.Variables[0].Unit, this.TxmSensorLevelA.Variables[0].Decimals,
                defSensorVoltage100, defSensorVoltage100Min, defSensorVoltage100Max, defSensorVoltage100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbSensorVoltage100, this.SensorVoltage100);

            // Timeouts use the fixed time format constants and the limits 1 to 100 with a step of
            // 1.
            this.TimeoutMin100 = new WSD9FPValue(this.Transmitter, defDimTime, defUnitTime, defDecTime,
            defTimeoutMin100, defTimeoutMin100Min, defTimeoutMin100Max, defTimeoutMin100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbTimeoutMin100, this.TimeoutMin100);

            this.TimeoutMax100 = new WSD9FPValue(this.Transmitter, defDimTime, defUnitTime, defDecTime,
            defTimeoutMax100, defTimeoutMax100Min, defTimeoutMax100Max, defTimeoutMax100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbTimeoutMax100, this.TimeoutMax100);

            // Both drive-voltage limits take their format from the simulator's drive-level item.
            this.DriveVoltage100 = new WSD9FPValue(
                this.Transmitter, this.SimDriveLevel.Variables[0].Dimension, this.SimDriveLevel.Variables[0].Unit, this.SimDriveLevel.Variables[0].Decimals,
                defDriveVoltage100, defDriveVoltage100Min, defDriveVoltage100Max, defDriveVoltage100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriveVoltage100, this.DriveVoltage100);

            // Gain, integration and derivation share one format: dimension 0, unit 0 and one
            // decimal place.
            this.DriverGain100 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriveGain100, defGriveGain100Min, defDriveGain100Max, defDriveGain100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverGain100, this.DriverGain100);

            this.DriverIntegration100 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriverIntegration100, defDriverIntegration100Min, defDriverIntegration100Max, defDriverIntegration100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverIntegration100, this.DriverIntegration100);

            this.DriverDerivation100 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriverDerivation100, defDriverDerivation100Min, defDriverDerivation100Max, defDriverDerivation100Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverDerivation100, this.DriverDerivation100);

            this.SensorVoltage0 = new WSD9FPValue(
                this.Transmitter, this.TxmSensorLevelA.Variables[0].Dimension, this.TxmSensorLevelA.Variables[0].Unit, this.TxmSensorLevelA.Variables[0].Decimals,
                defSensorVoltage0, defSensorVoltage0Min, defSensorVoltage0Max, defSensorVoltage0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbSensorVoltage0, this.SensorVoltage0);

            this.TimeoutMin0 = new WSD9FPValue(this.Transmitter, defDimTime, defUnitTime, defDecTime,
            defTimeoutMin0, defTimeoutMin0Min, defTimeoutMin0Max, defTimeoutMin0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbTimeoutMin0, this.TimeoutMin0);

            this.TimeoutMax0 = new WSD9FPValue(this.Transmitter, defDimTime, defUnitTime, defDecTime,
            defTimeoutMax0, defTimeoutMax0Min, defTimeoutMax0Max, defTimeoutMax0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbTimeoutMax0, this.TimeoutMax0);

            this.DriveVoltage0 = new WSD9FPValue(
                this.Simulator, this.SimDriveLevel.Variables[0].Dimension, this.SimDriveLevel.Variables[0].Unit, this.SimDriveLevel.Variables[0].Decimals,
                defDriveVoltage0, defDriveVoltage0Min, defDriveVoltage0Max, defDriveVoltage0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriveVoltage0, this.DriveVoltage0);

            this.DriverGain0 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriveGain0, defGriveGain0Min, defDriveGain0Max, defDriveGain0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverGain0, this.DriverGain0);

            this.DriverIntegration0 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriverIntegration0, defDriverIntegration0Min, defDriverIntegration0Max, defDriverIntegration0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverIntegration0, this.DriverIntegration0);

            this.DriverDerivation0 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriverDerivation0, defDriverDerivation0Min, defDriverDerivation0Max, defDriverDerivation0Inc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverDerivation0, this.DriverDerivation0);

            this.DriverGainReset = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriveGainReset, defGriveGainResetMin, defDriveGainResetMax, defDriveGainResetInc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverGainReset, this.DriverGainReset);

            this.DriverIntegrationReset = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriverIntegrationReset, defDriverIntegrationResetMin, defDriverIntegrationResetMax, defDriverIntegrationResetInc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverIntegrationReset, this.DriverIntegrationReset);

            this.DriverDerivationReset = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
            defDriverDerivationReset, defDriverDerivationResetMin, defDriverDerivationResetMax, defDriverDerivationResetInc);
            TransmitterTests.SetMinMaxIncrement(this.inbDriverDerivationReset, this.DriverDerivationReset);
        }

        /// <summary>
        /// Copies each of the seventeen values into its box and unit label through ShowItemValue.
        /// The numbered comments count the values in the order they are shown.
        /// </summary>
        void ShowTest()
        {
            //1
            TransmitterTests.ShowItemValue(inbSensorVoltage100, lblSensorVoltage100Unit, SensorVoltage100);
            //2
            TransmitterTests.ShowItemValue(inbTimeoutMin100, lblTimeoutMin100Unit, TimeoutMin100);
            //3
            TransmitterTests.ShowItemValue(inbTimeoutMax100, lblTimeoutMax100Unit, TimeoutMax100);
            //4
            TransmitterTests.ShowItemValue(inbDriveVoltage100, lblDriveVoltage100Unit, DriveVoltage100);
            //5
            TransmitterTests.ShowItemValue(inbDriverGain100, lblDriverGain100Unit, DriverGain100);
            //6
            TransmitterTests.ShowItemValue(inbDriverIntegration100, lblDriverIntegration100Unit, DriverIntegration100);
            //7
            TransmitterTests.ShowItemValue(inbDriverDerivation100, lblDriverDerivation100Unit, DriverDerivation100);

            //8
            TransmitterTests.ShowItemValue(inbSensorVoltage0, lblSensorVoltage0Unit, SensorVoltage0);
            //9
            TransmitterTests.ShowItemValue(inbTimeoutMin0, lblTimeoutMin0Unit, TimeoutMin0);
            //10
            TransmitterTests.ShowItemValue(inbTimeoutMax0, lblTimeoutMax0Unit, TimeoutMax0);
            //11
            TransmitterTests.ShowItemValue(inbDriveVoltage0, lblDriveVoltage0Unit, DriveVoltage0);
            //12
            TransmitterTests.ShowItemValue(inbDriverGain0, lblDriverGain0Unit, DriverGain0);
            //13
            TransmitterTests.ShowItemValue(inbDriverIntegration0, lblDriverIntegration0Unit, DriverIntegration0);
            //14
            TransmitterTests.ShowItemValue(inbDriverDerivation0, lblDriverDerivation0Unit, DriverDerivation0);

            //15
            TransmitterTests.ShowItemValue(inbDriverGainReset, lblDriverGainResetUnit, DriverGainReset);
            //16
            TransmitterTests.ShowItemValue(inbDriverIntegrationReset, lblDriverIntegrationResetUnit, DriverIntegrationReset);
            //17
            TransmitterTests.ShowItemValue(inbDriverDerivationReset, lblDriverDerivationResetUnit, DriverDerivationReset);
        }
        #endregion

        #region Implementation of IWSD9TransmitterTest

        /// <summary>
        /// Called when the test becomes active. In NewTest mode it shows the current values and can
        /// start reading the three driver factors from the device; in any other mode it shows
        /// stored data instead. It returns Idle at once, before any read completes.
        /// </summary>
        public TestStateEnum Start()
        {
            this.FormLoading = true;
            if (this.TransmitterTests.TestMode == TestModeEnum.NewTest)
            {
                this.ShowTest();
                // The first read only starts a chain. Each completion handler shows its result
                // and, if the read succeeded, starts the next read: gain, then derivation, then
                // integration.
                if (this.ShouldReReadConstants())
                {
                    this.Transmitter.ReadTxm(this.TxmDriverGain, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmDriverGainComplete));
                }
            }
            else
            {
                this.ShowTestData();
            }
            // The reads finish after this point, so their callbacks can run while FormLoading is
            // already false.
            this.FormLoading = false;
            this.TestState = TestStateEnum.Idle;
            return this.TestState;
        }

        /// <summary>
        /// Runs nothing and returns the current TestState unchanged.
        /// </summary>
        public TestStateEnum StartTest()
        {

            return this.TestState; ;
        }

        /// <summary>
        /// Only records the state. No asynchronous read is cancelled and no event is raised.
        /// </summary>
        public TestStateEnum Abort()
        {
            this.TestState = TestStateEnum.AbortedByUser;
            return this.TestState;
        }

        /// <summary>
        /// Returns true at once when nothing has been read or loaded yet. Otherwise it asks with
        /// Yes, No and Cancel, and only Yes leads to a reread.
        /// </summary>
        bool ShouldReReadConstants()
        {
            if (this.ConstantsRead)
            {
                HtmlMessageBox htmlMB = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string HKey_msgReassureUser = GetText(HKeymsgShouldUploadConstants);
                string caption = this.TestName;
                return htmlMB.Show(this, HKey_msgReassureUser, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            return true;
        }

        /// <summary>
        /// Writes the write-protect flag and all seventeen values as named child nodes of testNode.
        /// It returns false only when testNode is null.
        /// </summary>
        public bool SaveTest(XmlNode testNode)
        {
            bool success = false;

            if (testNode == null) return success;

            try
            {
                string arg = String.Empty;
                this.Error = null;
                success = true;

                // The flag is stored as the text of Boolean.ToString, either "True" or "False",
                // which LoadTest reads back through lsCBool.
                WSD9Xml.CreateNode(testNode, XKEY_WriteProtected, chkWriteProtected.Checked.ToString());

                // Every Save still runs after an earlier one fails, because &= on bool evaluates
                // its right side every time. Only the combined result records the failure.
                success &= this.SensorVoltage100.Save(WSD9Xml.CreateNode(testNode, XKEY_SensorVoltage100));
                success &= this.TimeoutMin100.Save(WSD9Xml.CreateNode(testNode, XKEY_TimeoutMin100));
                success &= this.TimeoutMax100.Save(WSD9Xml.CreateNode(testNode, XKEY_TimeoutMax100));
                success &= this.DriveVoltage100.Save(WSD9Xml.CreateNode(testNode, XKEY_DriveVoltage100));
                success &= this.DriverGain100.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverGain100));
                success &= this.DriverIntegration100.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverIntegration100));
                success &= this.DriverDerivation100.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverDerivation100));

                success &= this.SensorVoltage0.Save(WSD9Xml.CreateNode(testNode, XKEY_SensorVoltage0));
                success &= this.TimeoutMin0.Save(WSD9Xml.CreateNode(testNode, XKEY_TimeoutMin0));
                success &= this.TimeoutMax0.Save(WSD9Xml.CreateNode(testNode, XKEY_TimeoutMax0));
                success &= this.DriveVoltage0.Save(WSD9Xml.CreateNode(testNode, XKEY_DriveVoltage0));
                success &= this.DriverGain0.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverGain0));
                success &= this.DriverIntegration0.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverIntegration0));
                success &= this.DriverDerivation0.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverDerivation0));

                success &= this.DriverGainReset.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverGainReset));
                success &= this.DriverIntegrationReset.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverIntegrationReset));
                success &= this.DriverDerivationReset.Save(WSD9Xml.CreateNode(testNode, XKEY_DriverDerivationReset));
            }
            catch (Exception err)
            {
                // An exception skips the remaining nodes, but it stays in Error for the caller to
                // inspect.
                this.Error = err;
                success = false;
            }

            // For the moment we don't return false, because of problems with reading back values.
            success = true;

            // Because success is forced true above, a caller must check Error to detect a failed
            // save.
            return success;
        }

        /// <summary>
        /// Restores the settings from the nodes that SaveTest wrote. It returns false for a null
        /// node or a caught exception, and otherwise the combined result of the Load calls. The
        /// boxes are not refreshed here; ShowTestData displays the loaded values.
        /// </summary>
        public bool LoadTest(XmlNode testNode)
        {
            bool success = false;

            if (testNode == null) return success;

            try
            {
                String arg = String.Empty;
                XmlNode node = null;
                this.Error = null;
                success = true;

                arg = WSD9Xml.GetNodeValue(testNode, XKEY_WriteProtected);
                // Setting Checked fires CheckedChanged. Its handler applies the write protection
                // to the boxes unless FormLoading is true.
                chkWriteProtected.Checked = WSD9Utility.lsCBool(arg);

                // These four nodes are passed to Load even when GetNode finds nothing. Only the
                // driver factors below check for a missing node.
                node = WSD9Xml.GetNode(testNode, XKEY_SensorVoltage100);
                success &= this.SensorVoltage100.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_TimeoutMin100);
                success &= this.TimeoutMin100.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_TimeoutMax100);
                success &= this.TimeoutMax100.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_DriveVoltage100);
                success &= this.DriveVoltage100.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_DriverGain100);
                // When the node is absent, the holder is rebuilt from defaults and success is not
                // reduced, so a file without driver factors still loads.
                if (node == null)
                {
                    this.DriverGain100 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriveGain100, defGriveGain100Min, defDriveGain100Max, defDriveGain100Inc);
                }
                else
                {
                    success &= this.DriverGain100.Load(node, this.Transmitter);
                }
                node = WSD9Xml.GetNode(testNode, XKEY_DriverIntegration100);
                if (node == null)
                {
                    this.DriverIntegration100 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriverIntegration100, defDriverIntegration100Min, defDriverIntegration100Max, defDriverIntegration100Inc);
                }
                else
                {
                    success &= this.DriverIntegration100.Load(node, this.Transmitter);
                }
                node = WSD9Xml.GetNode(testNode, XKEY_DriverDerivation100);
                if (node == null)
                {
                    this.DriverDerivation100 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriverDerivation100, defDriverDerivation100Min, defDriverDerivation100Max, defDriverDerivation100Inc);
                    // The derivation fallbacks also reapply the box's limits; the gain and
                    // integration fallbacks do not.
                    TransmitterTests.SetMinMaxIncrement(this.inbDriverDerivation100, this.DriverDerivation100);
                }
                else
                {
                    success &= this.DriverDerivation100.Load(node, this.Transmitter);
                }

                node = WSD9Xml.GetNode(testNode, XKEY_SensorVoltage0);
                success &= this.SensorVoltage0.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_TimeoutMin0);
                success &= this.TimeoutMin0.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_TimeoutMax0);
                success &= this.TimeoutMax0.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_DriveVoltage0);
                success &= this.DriveVoltage0.Load(node, this.Transmitter);
                node = WSD9Xml.GetNode(testNode, XKEY_DriverGain0);
                if (node == null)
                {
                    this.DriverGain0 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriveGain0, defGriveGain0Min, defDriveGain0Max, defDriveGain0Inc);
                }
                else
                {
                    success &= this.DriverGain0.Load(node, this.Transmitter);
                }
                node = WSD9Xml.GetNode(testNode, XKEY_DriverIntegration0);
                if (node == null)
                {
                    this.DriverIntegration0 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriverIntegration0, defDriverIntegration0Min, defDriverIntegration0Max, defDriverIntegration0Inc);
                }
                else
                {
                    success &= this.DriverIntegration0.Load(node, this.Transmitter);
                }
                node = WSD9Xml.GetNode(testNode, XKEY_DriverDerivation0);
                if (node == null)
                {
                    this.DriverDerivation0 = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriverDerivation0, defDriverDerivation0Min, defDriverDerivation0Max, defDriverDerivation0Inc);
                    TransmitterTests.SetMinMaxIncrement(this.inbDriverDerivation0, this.DriverDerivation0);
                }
                else
                {
                    success &= this.DriverDerivation0.Load(node, this.Transmitter);
                }

                node = WSD9Xml.GetNode(testNode, XKEY_DriverGainReset);
                if (node == null)
                {
                    this.DriverGainReset = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriveGainReset, defGriveGainResetMin, defDriveGainResetMax, defDriveGainResetInc);
                }
                else
                {
                    success &= this.DriverGainReset.Load(node, this.Transmitter);
                }
                node = WSD9Xml.GetNode(testNode, XKEY_DriverIntegrationReset);
                if (node == null)
                {
                    this.DriverIntegrationReset = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriverIntegrationReset, defDriverIntegrationResetMin, defDriverIntegrationResetMax, defDriverIntegrationResetInc);
                }
                else
                {
                    success &= this.DriverIntegrationReset.Load(node, this.Transmitter);
                }
                node = WSD9Xml.GetNode(testNode, XKEY_DriverDerivationReset);
                if (node == null)
                {
                    this.DriverDerivationReset = new WSD9FPValue(this.Transmitter, defDimDriverFactors, defUnitDriverFactors, defDecDriverFactors,
                    defDriverDerivationReset, defDriverDerivationResetMin, defDriverDerivationResetMax, defDriverDerivationResetInc);
                    TransmitterTests.SetMinMaxIncrement(this.inbDriverDerivationReset, this.DriverDerivationReset);
                }
                else
                {
                    success &= this.DriverDerivationReset.Load(node, this.Transmitter);
                }
            }
            catch (Exception err)
            {
                this.Error = err;
                success = false;
            }

            if (success)
            {
                // A loaded test counts as already read, so the next Start in NewTest mode asks
                // before reading the device again.
                ConstantsRead = true;
            }

            return success;
        }

        /// <summary>
        /// Shown by the read-chain handlers when a read or write result is not Ok. It blocks until
        /// the user presses OK.
        /// </summary>
        void ShowCommError()
        {
            HtmlMessageBox htmlMB = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string HKey_msgCommError = GetText(HKeymsgCommError);
            string caption = this.TestName;
            htmlMB.Show(this, HKey_msgCommError, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Enables or disables eleven boxes: all seven settings in the 100% group and the four
        /// voltage and timeout settings in the 100%-to-0% group. The driver-factor boxes of that
        /// group and of the reset group keep their Enabled state.
        /// </summary>
        void HandleWriteProtect(bool writeProtected)
        {
            inbDriverDerivation100.Enabled = !writeProtected;
            inbDriverGain100.Enabled = !writeProtected;
            inbDriverIntegration100.Enabled = !writeProtected;
            inbDriveVoltage0.Enabled = !writeProtected;
            inbDriveVoltage100.Enabled = !writeProtected;
            inbSensorVoltage0.Enabled = !writeProtected;
            inbSensorVoltage100.Enabled = !writeProtected;
            inbTimeoutMax0.Enabled = !writeProtected;
            inbTimeoutMax100.Enabled = !writeProtected;
            inbTimeoutMin0.Enabled = !writeProtected;
            inbTimeoutMin100.Enabled = !writeProtected;
        }

        /// <summary>
        /// Used by Start outside NewTest mode. It reapplies the write protection from the check
        /// box, then shows the same seventeen values as ShowTest. It always returns true.
        /// </summary>
        public bool ShowTestData()
        {
            this.HandleWriteProtect(chkWriteProtected.Checked);
            //1
            TransmitterTests.ShowItemValue(inbSensorVoltage100, lblSensorVoltage100Unit, SensorVoltage100);
            //2
            TransmitterTests.ShowItemValue(inbTimeoutMin100, lblTimeoutMin100Unit, TimeoutMin100);
            //3
            TransmitterTests.ShowItemValue(inbTimeoutMax100, lblTimeoutMax100Unit, TimeoutMax100);
            //4
            TransmitterTests.ShowItemValue(inbDriveVoltage100, lblDriveVoltage100Unit, DriveVoltage100);
            //5
            TransmitterTests.ShowItemValue(inbDriverGain100, lblDriverGain100Unit, DriverGain100);
            //6
            TransmitterTests.ShowItemValue(inbDriverIntegration100, lblDriverIntegration100Unit, DriverIntegration100);
            //7
            TransmitterTests.ShowItemValue(inbDriverDerivation100, lblDriverDerivation100Unit, DriverDerivation100);

            //8
            TransmitterTests.ShowItemValue(inbSensorVoltage0, lblSensorVoltage0Unit, SensorVoltage0);
            //9
            TransmitterTests.ShowItemValue(inbTimeoutMin0, lblTimeoutMin0Unit, TimeoutMin0);
            //10
            TransmitterTests.ShowItemValue(inbTimeoutMax0, lblTimeoutMax0Unit, TimeoutMax0);
            //11
            TransmitterTests.ShowItemValue(inbDriveVoltage0, lblDriveVoltage0Unit, DriveVoltage0);
            //12
            TransmitterTests.ShowItemValue(inbDriverGain0, lblDriverGain0Unit, DriverGain0);
            //13
            TransmitterTests.ShowItemValue(inbDriverIntegration0, lblDriverIntegration0Unit, DriverIntegration0);
            //14
            TransmitterTests.ShowItemValue(inbDriverDerivation0, lblDriverDerivation0Unit, DriverDerivation0);

            //15
            TransmitterTests.ShowItemValue(inbDriverGainReset, lblDriverGainResetUnit, DriverGainReset);
            //16
            TransmitterTests.ShowItemValue(inbDriverIntegrationReset, lblDriverIntegrationResetUnit, DriverIntegrationReset);
            //17
            TransmitterTests.ShowItemValue(inbDriverDerivationReset, lblDriverDerivationResetUnit, DriverDerivationReset);

            return true;
        }

        /// <summary>
        /// Sends a changed box value to the device. Nothing happens while FormLoading is true or
        /// while the box equals the item's BaseValue after lsCDecimal. For example, a box set to
        /// 120 against a BaseValue of 100.0 sets BaseValue to 120.0 and starts WriteTxm; a box at
        /// 100 starts nothing.
        /// </summary>
        void WriteTransmitterItem(WSD9Item txmItem, InputNumericBox inBox, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            if (this.FormLoading)
            {
                return;
            }
            // Comparing against the item's current value keeps a Validating event without a real
            // change from sending a write.
            if (inBox.Value != WSD9Utility.lsCDecimal(txmItem.BaseValue))
            {
                txmItem.BaseValue = Convert.ToDouble(inBox.Value);
                this.Transmitter.WriteTxm(txmItem, onComplete);
            }
        }

        /// <summary>
        /// Produces no report and always returns false.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            return false;
        }

        /// <summary>
        /// Raises the three events in the order ComError, Aborted, Finished, each one only when it
        /// has subscribers.
        /// </summary>
        public void DoNotCallThis()
        {
            if (OnTestComError != null)
            {
                OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            }
            if (OnTestAborted != null)
            {
                OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            }
            if (OnTestFinished != null)
            {
                OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
            }
        }
        #endregion


        #region Implementation of OnTestFinished event
        /// <summary>
        /// Declared for IWSD9TransmitterTest. DoNotCallThis is the only place in this class that
        /// raises these events.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;

        #endregion

        #region Implementation of OnTestAborted event
        public event OnTestAbortedEventHandler OnTestAborted;

        #endregion

        #region Implementation of OnTestComError event
        public event OnTestComErrorEventHandler OnTestComError;

        #endregion

        #endregion

        #region Event Hnadlers

        /// <summary>
        /// Finishes a gain read, or a gain write started by inbDriverGain_Validating. The result is
        /// shown in the 100% gain box. On Ok it reads the derivation next; on any other result it
        /// shows the error box and the chain stops.
        /// </summary>
        private void onReadTxmDriverGainComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {

            this.TransmitterTests.ShowItemValue(e, inbDriverGain100, lblDriverGain100Unit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Transmitter.ReadTxm(this.TxmDriverDerivation, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmDriverDerivationComplete));
} else
            {
                ShowCommError();
            }
        }

        /// <summary>
        /// Shows the derivation result in its 100% box. On Ok it continues with the integration
        /// read, so writing the derivation also rereads the integration.
        /// </summary>
        private void onReadTxmDriverDerivationComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {

            this.TransmitterTests.ShowItemValue(e, inbDriverDerivation100, lblDriverDerivation100Unit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Transmitter.ReadTxm(this.TxmDriverIntegration, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmDriverIntegrationComplete));
            }
            else
            {
                ShowCommError();
            }
        }

        /// <summary>
        /// Last link of the chain. Only an Ok result sets ConstantsRead, so a failed integration
        /// read or write leaves Start reading again without asking.
        /// </summary>
        private void onReadTxmDriverIntegrationComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {

            this.TransmitterTests.ShowItemValue(e, inbDriverIntegration100, lblDriverIntegration100Unit, -1);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.ConstantsRead = true;
            }
            else
            {
                ShowCommError();
            }
        }

        /// <summary>
        /// Ignored during loading, because InitializeTest calls HandleWriteProtect itself.
        /// </summary>
        private void chkWriteProtected_CheckedChanged(object sender, EventArgs e)
        {
            if (this.FormLoading) return;

            this.HandleWriteProtect(chkWriteProtected.Checked);
        }

        /// <summary>
        /// The voltage and timeout boxes are not written to the device. They pass their box, their
        /// value holder and FormLoading to the shared SaveFPValue helper.
        /// </summary>
        private void inbSensorVoltage100_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbSensorVoltage100, this.SensorVoltage100, this.FormLoading);
        }

        private void inbTimeoutMin100_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbTimeoutMin100, this.TimeoutMin100, this.FormLoading);
        }

        private void inbTimeoutMax100_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbTimeoutMax100, this.TimeoutMax100, this.FormLoading);
        }

        private void inbDriveVoltage100_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbDriveVoltage100, this.DriveVoltage100, this.FormLoading);
        }

        private void inbSensorVoltage0_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbSensorVoltage0, this.SensorVoltage0, this.FormLoading);
        }

        private void inbTimeoutMin0_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbTimeoutMin0, this.TimeoutMin0, this.FormLoading);
        }

        private void inbTimeoutMax0_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbTimeoutMax0, this.TimeoutMax0, this.FormLoading);
        }

        private void inbDriveVoltage0_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.SaveFPValue(inbDriveVoltage0, this.DriveVoltage0, this.FormLoading);
        }

        /// <summary>
        /// Only the 100% driver boxes are wired to these three handlers. Each one reuses the
        /// matching read-complete handler as the write callback, so a successful gain write goes on
        /// to reread the derivation and then the integration.
        /// </summary>
        private void inbDriverGain_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmDriverGain, this.inbDriverGain100, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmDriverGainComplete));
        }

        private void inbDriverIntegration_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmDriverIntegration, this.inbDriverIntegration100, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmDriverIntegrationComplete));
        }

        private void inbDriverDerivation_Validating(object sender, CancelEventArgs e)
        {
            this.WriteTransmitterItem(this.TxmDriverDerivation, this.inbDriverDerivation100, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmDriverDerivationComplete));
        }

        #endregion

    }
}
