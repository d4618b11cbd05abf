/*
 * A WinForms panel holds the settings of a phase response test and stores them in an XML test
 * node. The settings are the phase sweep, the run duration, the zero calibration repeat counts
 * before and after the run, the simulator and transmitter items and two error limits. TesterForm
 * must be set before InitializeTest, which themes the control, switches the thread culture, fills
 * the captions, locks the inputs and builds the defaults through CreateNewTest. Start copies the
 * stored values into the boxes while FormLoading is set. After that, each edit is written back by
 * a Validating handler, or a ValueChanged handler for phase correction: sweep and limit values go
 * into their FP value through ToBaseUnit, and device items go out through SetItemValue on the
 * simulator or transmitter. SaveTest and LoadTest use the same element names, and the class itself
 * sets TestState only to Idle in Start and to AbortedByUser in Abort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using GalvoRo.SpecialFunctions.TxmTester;
using GalvoRo.SpecialFunctions.TxmTester.Controls;
using System.Drawing;
using C1.Win.C1InputPanel;
using C1.C1Excel;

namespace GalvoRo.SpecialFunctions.TxmTester.TestPhaseResponse
{
    /// <summary>
    /// This is the setup page of the phase response test. It holds the sweep, duration, zero
    /// calibration counts, simulator and transmitter settings, and error limits, and it reads and
    /// writes them as XML. It runs no test itself.
    /// </summary>
    public class WSD9TestPhaseResponseSetup : UserControl, IWSD9TransmitterTest
    {
        #region Constants

        /// <summary>
        /// This is the localizer section for application-wide texts, read by GetTextApp. The form's
        /// own texts are under HSecForm.
        /// </summary>
        private const string HSecApplication = "Application";
        /// <summary>
        /// This is the section name for this panel's own captions, looked up by GetText. Its value
        /// is the class name, so the localizer entries stay under that name even if the class is
        /// renamed.
        /// </summary>
        private const string HSecForm = "WSD9TestPhaseResponseSetup";
        /// <summary>
        /// The keys below must match the entries under the HSecForm section of the localizer. Some
        /// differ from the control names, for example lblResistance for lblResistance1.
        /// </summary>
        private const string HKeyighGeneral = "ighGeneral";
        private const string HKeychkWriteProtected = "chkWriteProtected";
        private const string HKeyighStartZeroCal = "ighStartZeroCal";
        private const string HKeylblStartZeroCalRepeat = "lblStartZeroCalRepeat";
        private const string HKeylblStartZeroCalRepeatUnit = "lblStartZeroCalRepeatUnit";
        private const string HKeyighPhaseTest = "ighPhaseTest";
        private const string HKeylblStartPhase = "lblStartPhase";
        private const string HKeylblStartPhaseUnit = "lblStartPhaseUnit";
        private const string HKeylblEndPhase = "lblEndPhase";
        private const string HKeylblEndPhaseUnit = "lblEndPhaseUnit";
        private const string HKeylblPhaseIncrement = "lblPhaseIncrement";
        private const string HKeylblPhaseIncrementUnit = "lblPhaseIncrementUnit";
        private const string HKeylblTestDuration = "lblTestDuration";
        private const string HKeylblTestDurationUnit = "lblTestDurationUnit";
        private const string HKeyighEndZeroCal = "ighEndZeroCal";
        private const string HKeylblEndZeroCalRepeat = "lblEndZeroCalRepeat";
        private const string HKeylblEndZeroCalRepeatUnit = "lblEndZeroCalRepeatUnit";
        private const string HKeyighSimulatorSettings = "ighSimulatorSettings";
        private const string HKeylblZeroPhase = "lblZeroPhase";
        private const string HKeylblZeroPhaseUnit = "lblZeroPhaseUnit";
        private const string HKeylblFrequency = "lblFrequency";
        private const string HKeylblFrequencyUnit = "lblFrequencyUnit";
        private const string HKeylblAmplitude = "lblAmplitude";
        private const string HKeylblAmplitudeUnit = "lblAmplitudeUnit";
        private const string HKeylblResistance = "lblResistance";
        private const string HKeylblResistanceUnit = "lblResistanceUnit";
        private const string HKeyighTransmitterSettings = "ighTransmitterSettings";
        private const string HKeylblTxmFlowFactor = "lblTxmFlowFactor";
        private const string HKeylblTxmFlowFactorUnit = "lblTxmFlowFactorUnit";
        private const string HKeylblTxmPhaseCorrection = "lblTxmPhaseCorrection";
        private const string HKeylblTxmPhaseCorrectionUnit = "lblTxmPhaseCorrectionUnit";
        private const string HKeyighLimits = "ighLimits";
        private const string HKeylblZeroShiftError = "lblZeroShiftError";
        private const string HKeylblZeroShiftErrorUnit = "lblZeroShiftErrorUnit";
        private const string HKeylblLinearityError = "lblLinearityError";
        private const string HKeylblLinearityErrorUnit = "lblLinearityErrorUnit";
        /// <summary>
        /// The flow maximum keys drop the Txm prefix that the matching controls lblTxmFlowMaximum
        /// and lblTxmFlowMaximumUnit carry, so the localizer entries must use the short form.
        /// </summary>
        private const string HKeylblFlowMaximum = "lblFlowMaximum";
        private const string HKeylblFlowMaximumUnit = "lblFlowMaximumUnit";

        // value of ItemID. See database
        private const int itmIDSimPhase = 30; // Timing Error
        /// <summary>
        /// These ids are passed to Items.GetItem in CreateNewTest: ids 20 to 36 on the simulator
        /// and 44 to 47 on the transmitter. Both RTD ids are fetched from the simulator, though
        /// only RTD 1 has an input on this panel.
        /// </summary>
        private const int itmIDRTD1Control = 20;
        private const int itmIDRTD2Control = 25;
        private const int itmIDSimFrequency = 31;
        private const int itmIDSimAmplitude = 32;
        private const int itmIDSimZeroPhase = 36; // Zero Phase (simulated phase value for zero flow)
        private const int itmIDTxmPhaseCorrection = 44; // Phase Correction
        private const int itmIDTxmFlowFactor = 46; // Flow Factor <- Default value of transmitter
        private const int itmIDTxmFlowMaximum = 47;

        // Default parameter
        // Zero Calibration
        private const int defStartZeroCalRepeat = 3;
        /// <summary>
        /// A repeat count of 0 is accepted. The upper bound is 10.
        /// </summary>
        private const int defStartZeroCalRepeatMin = 0;
        private const int defStartZeroCalRepeatMax = 10;
        private const int defStartZeroCalRepeatInc = 1;
        // Phase Response
        private const double defStartPhase = 0.00001;
        /// <summary>
        /// Start and end phase share one window of -200 µs to +200 µs with a 5 µs step. Nothing in
        /// this class compares StartPhase with EndPhase, so either may be the larger.
        /// </summary>
        private const double defStartPhaseMin = -0.0002;
        private const double defStartPhaseMax = 0.0002;
        private const double defStartPhaseInc = 0.000005;
        /// <summary>
        /// With the defaults the sweep runs from 10 µs to 60 µs in 10 µs increments: (60 - 10) / 10
        /// gives five increments between the two ends.
        /// </summary>
        private const double defEndPhase = 0.00006;
        private const double defEndPhaseMin = -0.0002;
        private const double defEndPhaseMax = 0.0002;
        private const double defEndPhaseInc = 0.000005;
        private const double defPhaseIncrement = 0.00001;
        /// <summary>
        /// The increment must be at least 1 µs. With the maximum span of 400 µs this gives no more
        /// than 400 steps.
        /// </summary>
        private const double defPhaseIncrementMin = 0.000001;
        /// <summary>
        /// The largest allowed increment, 200 µs, is half of the 400 µs distance between the lowest
        /// start and the highest end.
        /// </summary>
        private const double defPhaseIncrementMax = 0.0002;
        private const double defPhaseIncrementInc = 0.000005;
        /// <summary>
        /// The default run lasts 40 s. The box accepts 1 s to 1000 s in 1 s steps.
        /// </summary>
        private const double defTestDuration = 40; // -> Doc: 15 s min.
        /// <summary>
        /// These duration values are seconds. CreateNewTest turns the default into a TimeSpan and
        /// also hands all four values to the duration box as plain numbers.
        /// </summary>
        private const double defTestDurationMin = 1;
        private const double defTestDurationMax = 1000;
        private const double defTestDurationInc = 1;
        // Zero Calibration End
        private const int defEndZeroCalRepeat = 3;
        private const int defEndZeroCalRepeatMin = 0;
        private const int defEndZeroCalRepeatMax = 10;
        private const int defEndZeroCalRepeatInc = 1;
        // Limits
        private const double defZeroShiftError = 0.000000025; // 25 ns
        /// <summary>
        /// Both error limits are in seconds like the sweep and range from 1 ns to 500 ns, so the 25
        /// ns defaults sit near the low end of the range.
        /// </summary>
        private const double defZeroShiftErrorMin = 0.000000001;
        private const double defZeroShiftErrorMax = 0.0000005;
        private const double defZeroShiftErrorInc = 0.000000005;
        private const double defLinearityError = 0.000000025; // 25 ns
        private const double defLinearityErrorMin = 0.000000001;
        private const double defLinearityErrorMax = 0.0000005;
        /// <summary>
        /// The step here is 25 ns, while the zero shift limit steps by 5 ns.
        /// </summary>
        private const double defLinearityErrorInc = 0.000000025;
        // Simulator Settings
        private const double defSimPhase = 0;
        /// <summary>
        /// The default zero-flow phase is 2 µs, adjustable in 1 µs steps within ±10 µs.
        /// </summary>
        private const double defSimZeroPhase = 0.000002;
        private const double defSimZeroPhaseMin = -0.00001;
        private const double defSimZeroPhaseMax = 0.00001;
        private const double defSimZeroPhaseInc = 0.000001;
        /// <summary>
        /// Frequency defaults to 105 within 10 to 300 in steps of 5. The designer separately gives
        /// inbFrequency a Maximum of 1000, and CreateNewTest afterwards passes these limits to
        /// SetMinMaxIncrement for the same box.
        /// </summary>
        private const double defSimFrequency = 105;
        private const double defSimFrequencyMin = 10;
        private const double defSimFrequencyMax = 300;
        private const double defSimFrequencyInc = 5;
        /// <summary>
        /// Amplitude defaults to 0.061 within 0.01 to 0.15 in steps of 0.001. These numbers go into
        /// the amplitude item's BaseValue and into the box limits as they stand.
        /// </summary>
        private const double defSimAmplitude = 0.061;
        private const double defSimAmplitudeMin = 0.01;
        private const double defSimAmplitudeMax = 0.15;
        private const double defSimAmplitudeInc = 0.001;
        /// <summary>
        /// These are public constants, so their value is compiled into any caller that uses them.
        /// Changing them requires rebuilding those callers.
        /// </summary>
        public const byte defSimRTD1Control = 3; // Simulation = Default = 100.39
        public const byte defSimRTD2Control = 3; // Simulation = Default = 100.39
        // Transmitter Settings
        private const double defTxmFlowFactor = 10000;
        /// <summary>
        /// The flow factor range of 1E-12 to 1E+12 spans 24 decades. The designer hides the spin
        /// buttons on inbTxmFlowFactor, so values are typed rather than stepped.
        /// </summary>
        private const double defTxmFlowFactorMin = 1E-12;
        private const double defTxmFlowFactorMax = 1E+12;
        private const double defTxmFlowFactorInc = 1;
        /// <summary>
        /// Phase correction defaults to 1 and may vary from 0.1 to 2 in steps of 0.1, which gives
        /// 20 selectable values.
        /// </summary>
        private const double defTxmPhaseCorrection = 1;
        private const double defTxmPhaseCorrectionMin = 0.1;
        private const double defTxmPhaseCorrectionMax = 2;
        private const double defTxmPhaseCorrectionInc = 0.1;
        /// <summary>
        /// Flow maximum defaults to 10 and shares the flow factor's 1E-12 to 1E+12 range. Its Max
        /// constant is declared before its Min, but CreateNewTest passes them in Min, Max order.
        /// </summary>
        private const double defTxmFlowMaximum = 10;
        private const double defTxmFlowMaximumMax = 1E+12;
        private const double defTxmFlowMaximumMin = 1E-12;
        private const double defTxmFlowMaximumInc = 1;

        /// <summary>
        /// These are element names in the saved test XML. Renaming one breaks loading of files
        /// saved before the rename.
        /// </summary>
        private const string XKEY_SimPhase = "SimPhase";
        private const string XKEY_SimZeroPhase = "SimZeroPhase";
        private const string XKEY_SimFrequency = "SimFrequency";
        private const string XKEY_SimAmplitude = "SimAmplitude";
        private const string XKEY_SimRTD1Control = "SimRTD1Control";
        private const string XKEY_SimRTD2Control = "SimRTD2Control";
        private const string XKEY_StartZeroCalRepeat = "StartZeroCalRepeat";
        private const string XKEY_StartPhase = "StartPhase";
        private const string XKEY_EndPhase = "EndPhase";
        private const string XKEY_PhaseIncrement = "PhaseIncrement";
        private const string XKEY_TestDuration = "TestDuration";
        private const string XKEY_EndZeroCalRepeat = "EndZeroCalRepeat";
        private const string XKEY_ZeroShiftError = "ZeroShiftError";
        private const string XKEY_LinearityError = "LinearityError";
        private const string XKEY_TxmFlowFactor = "TxmFlowFactor";
        private const string XKEY_TxmPhaseCorrection = "TxmPhaseCorrection";
        private const string XKEY_TxmFlowMaximum = "TxmFlowMaximum";

        #endregion Constants

        #region Controls

        /// <summary>
        /// This single C1 input panel hosts every caption, box and group header.
        /// InitializeComponent adds them in the order they are laid out.
        /// </summary>
        private C1.Win.C1InputPanel.C1InputPanel panMisc;
        private InputGroupHeader ighStartZeroCal;
        private InputLabel lblStartZeroCalRepeat;
        private InputNumericBox inbStartZeroCalRepeat;
        private InputLabel lblStartZeroCalRepeatUnit;
        private InputGroupHeader ighPhaseTest;
        private InputLabel lblStartPhase;
        private InputNumericBox inbStartPhase;
        private InputLabel lblStartPhaseUnit;
        private InputLabel lblEndPhase;
        private InputNumericBox inbEndPhase;
        private InputLabel lblEndPhaseUnit;
        private InputLabel lblPhaseIncrement;
        private InputNumericBox inbPhaseIncrement;
        private InputLabel lblPhaseIncrementUnit;
        private InputLabel lblTestDuration;
        private InputNumericBox inbTestDuration;
        private InputLabel lblTestDurationUnit;
        private InputGroupHeader ighEndZeroCal;
        private InputLabel lblEndZeroCalRepeat;
        private InputNumericBox inbEndZeroCalRepeat;
        private InputLabel lblEndZeroCalRepeatUnit;
        private InputGroupHeader ighSimulatorSettings;
        private InputLabel lblZeroPhase;
        private InputNumericBox inbZeroPhase;
        private InputLabel lblZeroPhaseUnit;
        private InputLabel lblFrequency;
        private InputNumericBox inbFrequency;
        private InputLabel lblFrequencyUnit;
        private InputLabel lblAmplitude;
        private InputNumericBox inbAmplitude;
        private InputLabel lblAmplitudeUnit;
        private InputLabel lblResistance1;
        /// <summary>
        /// ShowTest binds this box to the RTD 1 item's list. Its SelectedIndex is the value
        /// exchanged with the simulator.
        /// </summary>
        private InputComboBox cmbResistance1;
        private InputLabel lblResistance1Unit;
        private InputGroupHeader ighLimits;
        private InputLabel lblZeroShiftError;
        private InputNumericBox inbZeroShiftError;
        private InputLabel lblZeroShiftErrorUnit;
        private InputLabel lblLinearityError;
        private InputNumericBox inbLinearityError;
        private InputLabel lblLinearityErrorUnit;
        private InputGroupHeader ighTransmitterSettings;
        private InputLabel lblTxmFlowFactor;
        private InputNumericBox inbTxmFlowFactor;
        private InputLabel lblTxmFlowFactorUnit;
        private InputLabel lblTxmPhaseCorrection;
        private InputNumericBox inbTxmPhaseCorrection;
        private InputLabel lblTxmPhaseCorrectionUnit;
        private InputLabel lblTxmFlowMaximum;
        private InputNumericBox inbTxmFlowMaximum;
        private InputLabel lblTxmFlowMaximumUnit;
        /// <summary>
        /// This is the lock toggle for all inputs. InitializeTest checks it and applies the lock,
        /// and later clicks reach HandleWriteProtect through the CheckedChanged handler.
        /// </summary>
        private InputCheckBox chkWriteProtected;
        private InputGroupHeader ighGeneral;

        /// <summary>
        /// This component container is released in Dispose. InitializeComponent does not create it,
        /// so it stays null and Dispose only disposes the base control.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion Controls

        #region Construction and Destruction

        /// <summary>
        /// Only the designer controls are built here. The items, FP values and captions stay unset
        /// until InitializeTest runs, and ShowTest, SaveTest and LoadTest read those properties.
        /// </summary>
        public WSD9TestPhaseResponseSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This sets each caption from the localizer. It must run after the culture change in
        /// ChangeTheme.
        /// </summary>
        public void SetLanguage()
        {
            // General -------------
            ighGeneral.Text = GetText(HKeyighGeneral);
            chkWriteProtected.Text = GetText(HKeychkWriteProtected);

            // Zero Calibration -------------
            ighStartZeroCal.Text = GetText(HKeyighStartZeroCal);
            lblStartZeroCalRepeat.Text = GetText(HKeylblStartZeroCalRepeat);
            lblStartZeroCalRepeatUnit.Text = GetText(HKeylblStartZeroCalRepeatUnit);

            // Phase Response ------------
            ighPhaseTest.Text = GetText(HKeyighPhaseTest);
            lblStartPhase.Text = GetText(HKeylblStartPhase);
            lblStartPhaseUnit.Text = GetText(HKeylblStartPhaseUnit);
            lblEndPhase.Text = GetText(HKeylblEndPhase);
            lblEndPhaseUnit.Text = GetText(HKeylblEndPhaseUnit);
            lblPhaseIncrement.Text = GetText(HKeylblPhaseIncrement);
            lblPhaseIncrementUnit.Text = GetText(HKeylblPhaseIncrementUnit);
            lblTestDuration.Text = GetText(HKeylblTestDuration);
            lblTestDurationUnit.Text = GetText(HKeylblTestDurationUnit);

            // End Zero Calibration ----------
            ighEndZeroCal.Text = GetText(HKeyighEndZeroCal);
            lblEndZeroCalRepeat.Text = GetText(HKeylblEndZeroCalRepeat);
            lblEndZeroCalRepeatUnit.Text = GetText(HKeylblEndZeroCalRepeatUnit);

            // Simulator settings ----------
            ighSimulatorSettings.Text = GetText(HKeyighSimulatorSettings);
            lblZeroPhase.Text = GetText(HKeylblZeroPhase);
            lblZeroPhaseUnit.Text = GetText(HKeylblZeroPhaseUnit);
            lblFrequency.Text = GetText(HKeylblFrequency);
            lblFrequencyUnit.Text = GetText(HKeylblFrequencyUnit);
            lblAmplitude.Text = GetText(HKeylblAmplitude);
            lblAmplitudeUnit.Text = GetText(HKeylblAmplitudeUnit);
            lblResistance1.Text = GetText(HKeylblResistance);
            lblResistance1Unit.Text = GetText(HKeylblResistanceUnit);

            // Transmitter Settings -----------
            ighTransmitterSettings.Text = GetText(HKeyighTransmitterSettings);
            lblTxmFlowFactor.Text = GetText(HKeylblTxmFlowFactor);
            lblTxmFlowFactorUnit.Text = GetText(HKeylblTxmFlowFactorUnit);
            lblTxmPhaseCorrection.Text = GetText(HKeylblTxmPhaseCorrection);
            lblTxmPhaseCorrectionUnit.Text = GetText(HKeylblTxmPhaseCorrectionUnit);
            lblTxmFlowMaximum.Text = GetText(HKeylblFlowMaximum);
            lblTxmFlowMaximumUnit.Text = GetText(HKeylblFlowMaximumUnit);

            // Limits ------------
            ighLimits.Text = GetText(HKeyighLimits);
            lblZeroShiftError.Text = GetText(HKeylblZeroShiftError);
            lblZeroShiftErrorUnit.Text = GetText(HKeylblZeroShiftErrorUnit);
            lblLinearityError.Text = GetText(HKeylblLinearityError);
            lblLinearityErrorUnit.Text = GetText(HKeylblLinearityErrorUnit);
        }

        /// <summary>
        /// This looks up a caption in the HSecForm section. It goes through TransmitterTests, which
        /// is null until TesterForm is set, so calling it earlier throws a NullReferenceException.
        /// </summary>
        private string GetText(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// This is the same lookup as GetText, but in the application-wide section.
        /// </summary>
        private string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// The theme is applied first, then the culture is set, then the texts are refreshed.
        /// </summary>
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            // CurrentCulture, not the UI culture, is switched here. Every later ToString in this
            // class formats with it. That includes the strings passed to SetItemValue and the
            // seconds and counts written to XML, so the decimal separator depends on this setting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// FormLoading is raised first so that setting the checkbox and filling the boxes does not
        /// run the change and Validating handlers. Because the CheckedChanged handler is skipped
        /// while loading, HandleWriteProtect must be called explicitly here. The panel always
        /// starts locked.
        /// </summary>
        public void InitializeTest()
        {
            // Prevent the control to trigger its changed events.
            FormLoading = true;
            // ChangeTheme runs while FormLoading is set, so the theme, culture and captions are in
            // place before the boxes get their limits and values.
            ChangeTheme();
            chkWriteProtected.Checked = true;
            HandleWriteProtect(chkWriteProtected.Checked);
            // CreateNewTest fetches the items and overwrites their BaseValue with the defaults, so
            // calling InitializeTest again discards any values set since the last call.
            CreateNewTest();
            // FormLoading is cleared only if the steps above return normally. An exception leaves
            // it true, and every change and Validating handler then keeps returning early.
            FormLoading = false;
        }

        /// <summary>
        /// This sets every item and value to its default and gives each numeric box its range and
        /// step. It must run before ShowTest, SaveTest or LoadTest, since those dereference what is
        /// created here.
        /// </summary>
        private void CreateNewTest()
        {
            // This scratch FP value is reused for each item's box limits and dropped after each
            // use. Only the sweep values and the two limits keep their FP value, as properties.
            WSD9FPValue fpValue;

            // Each GetItem result is kept in a property that ShowTest, SaveTest, LoadTest and the
            // handlers use directly, without null checks.
            SimPhase = Simulator.Items.GetItem(itmIDSimPhase);
            // The phase item is boxed as a double 0.0, the value of defSimPhase.
            SimPhase.BaseValue = (object)0.0;

            SimZeroPhase = Simulator.Items.GetItem(itmIDSimZeroPhase);
            SimZeroPhase.BaseValue = (object)defSimZeroPhase;
            // The step is given as the literal 0.000001, which equals defSimZeroPhaseInc. The
            // minimum and maximum use the constants.
            fpValue = new WSD9FPValue(
                Simulator,
                SimZeroPhase.Variables[0].Dimension,
                SimZeroPhase.Variables[0].Unit,
                SimZeroPhase.Variables[0].Decimals,
                defSimZeroPhase,
                defSimZeroPhaseMin,
                defSimZeroPhaseMax,
                0.000001
            );
            TransmitterTests.SetMinMaxIncrement(inbZeroPhase, fpValue);
            // Setting fpValue to null only drops the reference before the variable is reused for
            // the next item.
            fpValue = null;
            
            SimFrequency = Simulator.Items.GetItem(itmIDSimFrequency);
            SimFrequency.BaseValue = defSimFrequency;
            fpValue = new WSD9FPValue(
                Simulator,
                SimFrequency.Variables[0].Dimension,
                SimFrequency.Variables[0].Unit,
                SimFrequency.Variables[0].Decimals,
                defSimFrequency,
                defSimFrequencyMin,
                defSimFrequencyMax,
                defSimFrequencyInc
            );
            TransmitterTests.SetMinMaxIncrement(inbFrequency, fpValue);
            fpValue = null;

            SimAmplitude = Simulator.Items.GetItem(itmIDSimAmplitude);
            SimAmplitude.BaseValue = defSimAmplitude;
            fpValue = new WSD9FPValue(
                Simulator,
                SimAmplitude.Variables[0].Dimension,
                SimAmplitude.Variables[0].Unit,
                SimAmplitude.Variables[0].Decimals,
                defSimAmplitude,
                defSimAmplitudeMin,
                defSimAmplitudeMax,
                defSimAmplitudeInc
            );
            TransmitterTests.SetMinMaxIncrement(inbAmplitude, fpValue);
            fpValue = null;

            // Only RTD 1 has a combo box. RTD 2 is set to its default here and saved and loaded,
            // but it cannot be edited on this panel.
            SimRTD1Control = Simulator.Items.GetItem(itmIDRTD1Control);   // Get resistance of RTD 1
            // BaseValue receives the byte constant. ShowTest later reads it back through ToString
            // and lsCInt to choose the combo index, so 3 selects the fourth list element.
            SimRTD1Control.BaseValue = defSimRTD1Control;

            SimRTD2Control = Simulator.Items.GetItem(itmIDRTD2Control);   // Get resistance of RTD 2
            // RTD 2 gets the same default. After this, only LoadTest changes its value.
            SimRTD2Control.BaseValue = defSimRTD2Control;

            // This is a plain int count, not an item. LoadTest and the box's Validating handler
            // later replace it.
            StartZeroCalRepeat = defStartZeroCalRepeat;
            // The repeat count has no dimension, unit or decimals. This FP value only carries the
            // range and step for the box and is discarded afterwards.
            var startZeroCalRepeatFpValue = new WSD9FPValue(
                Transmitter,
                0,
                0,
                0,
                defStartZeroCalRepeat,
                defStartZeroCalRepeatMin,
                defStartZeroCalRepeatMax,
                defStartZeroCalRepeatInc
            );
            TransmitterTests.SetMinMaxIncrement(inbStartZeroCalRepeat, startZeroCalRepeatFpValue);
            startZeroCalRepeatFpValue = null;

            // SimPhase must be fetched first. Its first variable supplies the dimension, unit and
            // decimals for the start, end and increment phases and for both error limits, so all
            // of them display in the phase unit.
            StartPhase = new WSD9FPValue(
                Simulator,
                SimPhase.Variables[0].Dimension,
                SimPhase.Variables[0].Unit,
                SimPhase.Variables[0].Decimals,
                defStartPhase,
                defStartPhaseMin,
                defStartPhaseMax,
                defStartPhaseInc
            );
            // StartPhase serves both as the stored value and as the source of the box limits. The
            // same object is later shown by ShowTest and updated through ToBaseUnit.
            TransmitterTests.SetMinMaxIncrement(inbStartPhase, StartPhase);

            EndPhase = new WSD9FPValue(
                Simulator,
                SimPhase.Variables[0].Dimension,
                SimPhase.Variables[0].Unit,
                SimPhase.Variables[0].Decimals,
                defEndPhase,
                defEndPhaseMin,
                defEndPhaseMax,
                defEndPhaseInc
            );
            TransmitterTests.SetMinMaxIncrement(inbEndPhase, EndPhase);

            PhaseIncrement = new WSD9FPValue(
                Simulator,
                SimPhase.Variables[0].Dimension,
                SimPhase.Variables[0].Unit,
                SimPhase.Variables[0].Decimals,
                defPhaseIncrement,
                defPhaseIncrementMin,
                defPhaseIncrementMax,
                defPhaseIncrementInc
            );
            TransmitterTests.SetMinMaxIncrement(inbPhaseIncrement, PhaseIncrement);

            // The duration is stored as a TimeSpan of 40 s. The box only receives a throwaway FP
            // value built the same way as the one for the repeat counts.
            TestDuration = TimeSpan.FromSeconds(defTestDuration);
            var testDurationFpValue = new WSD9FPValue(
                Transmitter,
                0,
                0,
                0,
                defTestDuration,
                defTestDurationMin,
                defTestDurationMax,
                defTestDurationInc
            );
            TransmitterTests.SetMinMaxIncrement(inbTestDuration, testDurationFpValue);
            testDurationFpValue = null;

            EndZeroCalRepeat = defEndZeroCalRepeat;
            var endZeroCalRepeatFpValue = new WSD9FPValue(
                Transmitter,
                0,
                0,
                0,
                defEndZeroCalRepeat,
                defEndZeroCalRepeatMin,
                defEndZeroCalRepeatMax,
                defEndZeroCalRepeatInc
            );
            TransmitterTests.SetMinMaxIncrement(inbEndZeroCalRepeat, endZeroCalRepeatFpValue);
            endZeroCalRepeatFpValue = null;

            ZeroShiftError = new WSD9FPValue(
                Simulator,
                SimPhase.Variables[0].Dimension,
                SimPhase.Variables[0].Unit,
                SimPhase.Variables[0].Decimals,
                defZeroShiftError,
                defZeroShiftErrorMin,
                defZeroShiftErrorMax,
                defZeroShiftErrorInc
            );
            TransmitterTests.SetMinMaxIncrement(inbZeroShiftError, ZeroShiftError);

            LinearityError = new WSD9FPValue(
                Simulator,
                SimPhase.Variables[0].Dimension,
                SimPhase.Variables[0].Unit,
                SimPhase.Variables[0].Decimals,
                defLinearityError,
                defLinearityErrorMin,
                defLinearityErrorMax,
                defLinearityErrorInc
            );
            TransmitterTests.SetMinMaxIncrement(inbLinearityError, LinearityError);

            // Transmitter items follow the simulator pattern, but the item and its FP value are
            // both tied to Transmitter, and their edits are later sent to the transmitter.
            TxmFlowFactor = Transmitter.Items.GetItem(itmIDTxmFlowFactor);
            TxmFlowFactor.BaseValue = defTxmFlowFactor;
            fpValue = new WSD9FPValue(
                Transmitter,
                TxmFlowFactor.Variables[0].Dimension,
                TxmFlowFactor.Variables[0].Unit,
                TxmFlowFactor.Variables[0].Decimals,
                defTxmFlowFactor,
                defTxmFlowFactorMin,
                defTxmFlowFactorMax,
                defTxmFlowFactorInc
            );
            TransmitterTests.SetMinMaxIncrement(inbTxmFlowFactor, fpValue);
            fpValue = null;

            TxmPhaseCorrection = Transmitter.Items.GetItem(itmIDTxmPhaseCorrection);
            TxmPhaseCorrection.BaseValue = defTxmPhaseCorrection;
            fpValue = new WSD9FPValue(
                Transmitter,
                TxmPhaseCorrection.Variables[0].Dimension,
                TxmPhaseCorrection.Variables[0].Unit,
                TxmPhaseCorrection.Variables[0].Decimals,
                defTxmPhaseCorrection,
                defTxmPhaseCorrectionMin,
                defTxmPhaseCorrectionMax,
                defTxmPhaseCorrectionInc
            );
            TransmitterTests.SetMinMaxIncrement(inbTxmPhaseCorrection, fpValue);
            fpValue = null;

            TxmFlowMaximum = Transmitter.Items.GetItem(itmIDTxmFlowMaximum);
            TxmFlowMaximum.BaseValue = defTxmFlowMaximum;
            fpValue = new WSD9FPValue(
                Transmitter,
                TxmFlowMaximum.Variables[0].Dimension,
                TxmFlowMaximum.Variables[0].Unit,
                TxmFlowMaximum.Variables[0].Decimals,
                defTxmFlowMaximum,
                defTxmFlowMaximumMin,
                defTxmFlowMaximumMax,
                defTxmFlowMaximumInc
            );
            TransmitterTests.SetMinMaxIncrement(inbTxmFlowMaximum, fpValue);
            fpValue = null;
        }

        /// <summary>
        /// The current settings are shown and the state is reset to Idle.
        /// </summary>
        public TestStateEnum Start()
        {
            // FormLoading keeps the Validating handlers from writing the freshly shown values back
            // into the items.
            FormLoading = true;
            ShowTest();
            FormLoading = false;
            // TestState is set only after the controls are filled. If ShowTest throws, FormLoading
            // stays true and TestState keeps its previous value.
            TestState = TestStateEnum.Idle;
            return TestState;
        }

        /// <summary>
        /// No test runs from this panel, so the state set by Start or Abort is returned unchanged.
        /// </summary>
        public TestStateEnum StartTest()
        {
            return TestState;
        }

        /// <summary>
        /// Only the state changes. No event is raised.
        /// </summary>
        public TestStateEnum Abort()
        {
            TestState = TestStateEnum.AbortedByUser;
            return TestState;
        }

        /// <summary>
        /// This copies the current settings into the controls. Items go through ShowItemValue,
        /// which also fills the unit label. Plain counts and seconds are set directly.
        /// </summary>
        private void ShowTest()
        {
            // This holds the simulator list named by the RTD 1 item, and its elements feed the
            // combo box.
            WSD9List list;

            // Zero Calibration
            inbStartZeroCalRepeat.Value = StartZeroCalRepeat;

            // Phase Response
            TransmitterTests.ShowItemValue(inbStartPhase, lblStartPhaseUnit, StartPhase);
            TransmitterTests.ShowItemValue(inbEndPhase, lblEndPhaseUnit, EndPhase);
            TransmitterTests.ShowItemValue(inbPhaseIncrement, lblPhaseIncrementUnit, PhaseIncrement);
            // The cast from double to decimal is within range because the box limits the duration
            // to 1000 s.
            inbTestDuration.Value = (decimal)TestDuration.TotalSeconds;

            // End Zero Calibration
            inbEndZeroCalRepeat.Value = EndZeroCalRepeat;

            // Simulator Settings
            TransmitterTests.ShowItemValue(inbZeroPhase, lblZeroPhaseUnit, SimZeroPhase);
            TransmitterTests.ShowItemValue(inbFrequency, lblFrequencyUnit, SimFrequency);
            TransmitterTests.ShowItemValue(inbAmplitude, lblAmplitudeUnit, SimAmplitude);

            // The first variable of the RTD 1 item names a list, and GetList resolves that name on
            // the simulator.
            string resistanceList = SimRTD1Control.Variables[0].List;
            list = Simulator.Lists.GetList(resistanceList);

            // The combo box lists the elements named by the RTD 1 item's list, showing Title and
            // binding ElementID.
            cmbResistance1.DataSource = list.ListElements;
            cmbResistance1.DisplayMember = "Title";
            cmbResistance1.ValueMember = "ElementID";

            // A stored RTD 1 setting that differs from defSimRTD1Control is put back to the
            // default each time the panel is shown. The value loaded from XML is therefore never
            // shown or kept.
            if (WSD9Utility.lsCInt(SimRTD1Control.BaseValue.ToString()) != defSimRTD1Control)
                SimRTD1Control.BaseValue = defSimRTD1Control;
            // The item's value is used directly as the combo index, and the Validating handler
            // writes the index back as the value. The order of list elements must therefore match
            // the item values, and the value must be within the list's bounds.
            cmbResistance1.SelectedIndex = WSD9Utility.lsCInt(SimRTD1Control.BaseValue.ToString());

            // Both the ohm unit from the designer and the caption from SetLanguage are blanked
            // each time the settings are shown, and nothing here refills the label.
            lblResistance1Unit.Text = string.Empty;

            // Transmitter Settings
            TransmitterTests.ShowItemValue(inbTxmFlowFactor, lblTxmFlowFactorUnit, TxmFlowFactor);
            TransmitterTests.ShowItemValue(inbTxmPhaseCorrection, lblTxmPhaseCorrectionUnit, TxmPhaseCorrection);
            TransmitterTests.ShowItemValue(inbTxmFlowMaximum, lblTxmFlowMaximumUnit, TxmFlowMaximum);

            // Limits
            TransmitterTests.ShowItemValue(inbZeroShiftError, lblZeroShiftErrorUnit, ZeroShiftError);
            TransmitterTests.ShowItemValue(inbLinearityError, lblLinearityErrorUnit, LinearityError);
        }

        /// <summary>
        /// Every editable input follows the lock. The checkbox itself stays enabled so the lock can
        /// be lifted. cmbResistance1 starts disabled in the designer, and this method enables it
        /// only when unlocked.
        /// </summary>
        private void HandleWriteProtect(bool writeProtected)
        {
            inbStartZeroCalRepeat.Enabled = !writeProtected;
            inbStartPhase.Enabled = !writeProtected;
            inbEndPhase.Enabled = !writeProtected;
            inbPhaseIncrement.Enabled = !writeProtected;
            inbTestDuration.Enabled = !writeProtected;
            inbEndZeroCalRepeat.Enabled = !writeProtected;
            inbZeroPhase.Enabled = !writeProtected;
            inbFrequency.Enabled = !writeProtected;
            inbAmplitude.Enabled = !writeProtected;
            cmbResistance1.Enabled = !writeProtected;
            inbTxmFlowFactor.Enabled = !writeProtected;
            inbTxmPhaseCorrection.Enabled = !writeProtected;
            inbTxmFlowMaximum.Enabled = !writeProtected;
            inbZeroShiftError.Enabled = !writeProtected;
            inbLinearityError.Enabled = !writeProtected;
        }

        /// <summary>
        /// A null node returns false without touching Error. Otherwise Error is cleared and then
        /// set to any exception thrown while writing.
        /// </summary>
        public bool SaveTest(XmlNode testNode)
        {
            // ok starts false so that a null node reports failure.
            bool ok = false;

            if (testNode == null)
                return (ok);

            try
            {
                // Error is cleared before the first write, so it is null after any save that
                // throws nothing.
                Error = null;
                // Each result below is combined with &=, which always evaluates its right side.
                // One false result makes the whole save false, yet every later element is still
                // written.
                ok = true;

                // Simulator-Setup
                ok &= TransmitterTests.SaveItem(SimPhase, testNode, XKEY_SimPhase);
                ok &= TransmitterTests.SaveItem(SimZeroPhase, testNode, XKEY_SimZeroPhase);
                ok &= TransmitterTests.SaveItem(SimFrequency, testNode, XKEY_SimFrequency);
                ok &= TransmitterTests.SaveItem(SimAmplitude, testNode, XKEY_SimAmplitude);
                ok &= TransmitterTests.SaveItem(SimRTD1Control, testNode, XKEY_SimRTD1Control);
                ok &= TransmitterTests.SaveItem(SimRTD2Control, testNode, XKEY_SimRTD2Control);

                // Test Setup
                WSD9Xml.CreateNode(testNode, XKEY_StartZeroCalRepeat, StartZeroCalRepeat.ToString());
                // Phase and limit values are saved as child nodes through their own Save method.
                // Counts and duration are saved as plain text values.
                ok &= StartPhase.Save(WSD9Xml.CreateNode(testNode, XKEY_StartPhase));
                ok &= EndPhase.Save(WSD9Xml.CreateNode(testNode, XKEY_EndPhase));
                ok &= PhaseIncrement.Save(WSD9Xml.CreateNode(testNode, XKEY_PhaseIncrement));
                // The duration and both counts are written without checking the result, so they
                // never lower ok. The default duration's TotalSeconds of 40 is written as 40.
                WSD9Xml.CreateNode(testNode, XKEY_TestDuration, TestDuration.TotalSeconds.ToString());
                WSD9Xml.CreateNode(testNode, XKEY_EndZeroCalRepeat, EndZeroCalRepeat.ToString());

                // Error limits of comparison with qualifying value
                ok &= ZeroShiftError.Save(WSD9Xml.CreateNode(testNode, XKEY_ZeroShiftError));
                ok &= LinearityError.Save(WSD9Xml.CreateNode(testNode, XKEY_LinearityError));

                // Transmitter-Settings
                ok &= TransmitterTests.SaveItem(TxmFlowFactor, testNode, XKEY_TxmFlowFactor);
                ok &= TransmitterTests.SaveItem(TxmPhaseCorrection, testNode, XKEY_TxmPhaseCorrection);
                ok &= TransmitterTests.SaveItem(TxmFlowMaximum, testNode, XKEY_TxmFlowMaximum);
            }
            catch (Exception excep)
            {
                // The exception is kept in Error instead of being rethrown, and elements written
                // before it stay in testNode.
                Error = excep;
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// A null node returns false and leaves Error unchanged. An exception stops loading at the
        /// point reached, stores the exception in Error and returns false.
        /// </summary>
        public bool LoadTest(XmlNode testNode)
        {
            bool ok = false;

            if (testNode == null)
                return (ok);

            try
            {
                string val = string.Empty;
                XmlNode node = null;

                ok = true;
                Error = null;

                // Simulator-Setup
                ok &= TransmitterTests.LoadItem(SimPhase, testNode, XKEY_SimPhase);
                ok &= TransmitterTests.LoadItem(SimZeroPhase, testNode, XKEY_SimZeroPhase);
                ok &= TransmitterTests.LoadItem(SimFrequency, testNode, XKEY_SimFrequency);
                ok &= TransmitterTests.LoadItem(SimAmplitude, testNode, XKEY_SimAmplitude);
                ok &= TransmitterTests.LoadItem(SimRTD1Control, testNode, XKEY_SimRTD1Control);
                ok &= TransmitterTests.LoadItem(SimRTD2Control, testNode, XKEY_SimRTD2Control);

                // Test Setup
                val = WSD9Xml.GetNodeValue(testNode, XKEY_StartZeroCalRepeat);
                // The repeat counts are taken as read. The 0 to 10 range of the boxes is not
                // applied here.
                StartZeroCalRepeat = WSD9Utility.lsCInt(val);
                // Each node from GetNode is handed to Load together with Simulator, without a null
                // check here.
                node = WSD9Xml.GetNode(testNode, XKEY_StartPhase);
                ok &= StartPhase.Load(node, Simulator);
                node = WSD9Xml.GetNode(testNode, XKEY_EndPhase);
                ok &= EndPhase.Load(node, Simulator);
                node = WSD9Xml.GetNode(testNode, XKEY_PhaseIncrement);
                ok &= PhaseIncrement.Load(node, Simulator);
                val = WSD9Xml.GetNodeValue(testNode, XKEY_TestDuration);
                // The duration is read back through lsCInt, an integer conversion, while SaveTest
                // writes TotalSeconds. Only whole seconds are restored, which matches the box's
                // step of 1 s.
                TestDuration = TimeSpan.FromSeconds(WSD9Utility.lsCInt(val));
                val = WSD9Xml.GetNodeValue(testNode, XKEY_EndZeroCalRepeat);
                EndZeroCalRepeat = WSD9Utility.lsCInt(val);

                // Error limits of comparison with qualifying value
                node = WSD9Xml.GetNode(testNode, XKEY_ZeroShiftError);
                ok &= ZeroShiftError.Load(node, Simulator);
                node = WSD9Xml.GetNode(testNode, XKEY_LinearityError);
                ok &= LinearityError.Load(node, Simulator);

                // Transmitter-Settings
                ok &= TransmitterTests.LoadItem(TxmFlowFactor, testNode, XKEY_TxmFlowFactor);
                ok &= TransmitterTests.LoadItem(TxmPhaseCorrection, testNode, XKEY_TxmPhaseCorrection);
                ok &= TransmitterTests.LoadItem(TxmFlowMaximum, testNode, XKEY_TxmFlowMaximum);
            }
            catch (Exception excep)
            {
                // Properties set before the exception keep their loaded values, and those after it
                // keep their previous values.
                Error = excep;
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// There is no result data to show, so this always reports success.
        /// </summary>
        public bool ShowTestData()
        {
            return true;
        }

        /// <summary>
        /// This raises the error, aborted and finished events in that order, each with this test as
        /// argument. Events without subscribers are skipped.
        /// </summary>
        public void DoNotCallThis()
        {
            // Each event is checked for subscribers before it is raised. This method is the only
            // place in the class that raises these events.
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

        #endregion Construction and Destruction

        #region IWSD9TannsmitterTest Members

        public bool Changed { get; set; }

        public TestTypeEnum TestType { get; set; }

        public string TestName { get; set; }

        public string DisplayName { get; set; }

        public string TestToolTip { get; set; }

        public int TestImageIndex { get; set; }

        public WSD9FormTxmTester TesterForm { get; set; }

        /// <summary>
        /// This is null until TesterForm is assigned, and Transmitter and Simulator follow from it.
        /// CreateNewTest, ShowTest and the handlers use them without checks, so TesterForm must be
        /// set before InitializeTest.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null)
                    return (TesterForm.TransmitterTests);

                return (null);
            }
        }

        public TestStateEnum TestState { get; set; }

        public TestQualifyingEnum Qualification { get; set; }

        public bool TxmConstantsChanged { get; set; }

        /// <summary>
        /// While this is true, every change and Validating handler returns at once, leaving items
        /// and properties untouched.
        /// </summary>
        public bool FormLoading { get; set; }

        /// <summary>
        /// This resolves TesterForm and then TransmitterTests on every access, and returns null
        /// when either is missing.
        /// </summary>
        public IWSD9Transmitter Transmitter
        {
            get
            {
                if (TransmitterTests != null)
                    return (TransmitterTests.Transmitter);

                return (null);
            }
        }

        /// <summary>
        /// This follows the same chain as Transmitter but yields the simulator. The Validating
        /// handlers call SetItemValue on it without a null check.
        /// </summary>
        public IWSD9Transmitter Simulator
        {
            get
            {
                if (TransmitterTests != null)
                    return (TransmitterTests.Simulator);

                return (null);
            }
        }

        /// <summary>
        /// SaveTest and LoadTest set this. It is null after a run that threw nothing, holds the
        /// caught exception otherwise, and is left as it was when the node is null.
        /// </summary>
        public Exception Error { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// CreateNewTest, LoadTest and the box's Validating handler set this plain count, and
        /// SaveTest writes it as text.
        /// </summary>
        public int StartZeroCalRepeat { get; set; }

        public WSD9FPValue StartPhase { get; set; }

        public WSD9FPValue EndPhase { get; set; }

        public WSD9FPValue PhaseIncrement { get; set; }

        /// <summary>
        /// LoadTest sets this from whole seconds, while the Validating handler takes the box's
        /// decimal value as it stands.
        /// </summary>
        public TimeSpan TestDuration { get; set; }

        public int EndZeroCalRepeat { get; set; }

        public WSD9FPValue ZeroShiftError { get; set; }

        public WSD9FPValue LinearityError { get; set; }

        /// <summary>
        /// This is a simulator item. Edits from its box reach it through Simulator.SetItemValue,
        /// not through this property's setter.
        /// </summary>
        public WSD9Item SimZeroPhase { get; set; }

        /// <summary>
        /// This item has no input box on this panel. CreateNewTest sets it to 0.0, and otherwise it
        /// is only saved and loaded.
        /// </summary>
        public WSD9Item SimPhase { get; set; }

        public WSD9Item SimFrequency { get; set; }

        public WSD9Item SimAmplitude { get; set; }

        public WSD9Item SimRTD1Control { get; set; }

        public WSD9Item SimRTD2Control { get; set; }

        /// <summary>
        /// This is a transmitter item. Edits from its box are sent through Transmitter.SetItemValue
        /// on every value change.
        /// </summary>
        public WSD9Item TxmPhaseCorrection { get; set; }

        public WSD9Item TxmFlowFactor { get; set; }

        public WSD9Item TxmFlowMaximum { get; set; }

        #endregion Properties

        #region IWSD9TransmitterTest Members

        /// <summary>
        /// This panel produces no report sheet.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            return false;
        }

        #endregion

        #region Event Handling

        public event OnTestFinishedEventHandler OnTestFinished;

        public event OnTestAbortedEventHandler OnTestAborted;

        public event OnTestComErrorEventHandler OnTestComError;

        private void chkWriteProtected_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoading)
                return;
            HandleWriteProtect(chkWriteProtected.Checked);
        }

        private void inbStartZeroCalRepeat_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            // The decimal is truncated toward zero by the int cast. A step of 1 keeps the value
            // whole.
            if (!inbStartZeroCalRepeat.ValueIsNull)
                StartZeroCalRepeat = (int)inbStartZeroCalRepeat.Value;
        }

        private void inbStartPhase_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            // ToBaseUnit receives the value as shown in the box. An empty box leaves the stored
            // phase unchanged.
            if (!inbStartPhase.ValueIsNull)
                StartPhase.ToBaseUnit((double)inbStartPhase.Value);
        }

        /// <summary>
        /// This follows the start phase pattern: the edited value is only stored through
        /// ToBaseUnit, and nothing is sent to the simulator.
        /// </summary>
        private void inbEndPhase_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            if (!inbEndPhase.ValueIsNull)
                EndPhase.ToBaseUnit((double)inbEndPhase.Value);
        }

        private void inbPhaseIncrement_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            if (!inbPhaseIncrement.ValueIsNull)
                PhaseIncrement.ToBaseUnit((double)inbPhaseIncrement.Value);
        }

        private void inbTestDuration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            // The decimal box value becomes seconds through a double, so TestDuration keeps any
            // fraction the box holds.
            if (!inbTestDuration.ValueIsNull)
                TestDuration = TimeSpan.FromSeconds((double)inbTestDuration.Value);
        }

        private void inbEndZeroCalRepeat_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            if (!inbEndZeroCalRepeat.ValueIsNull)
                EndZeroCalRepeat = (int)inbEndZeroCalRepeat.Value;
        }

        private void inbZeroPhase_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;

            // Unlike the sweep values, simulator items are not stored locally here. The box value
            // is turned into text and sent to the device.
            if (!inbZeroPhase.ValueIsNull)
            {
                // The value goes to the simulator as a string in the current culture, set in
                // ChangeTheme.
                string val = inbZeroPhase.Value.ToString();
                // SetItemValue receives the text, the item and variable index 0. That is the same
                // first variable whose dimension, unit and decimals CreateNewTest used for the box
                // limits.
                Simulator.SetItemValue(val, SimZeroPhase, 0);
            }
        }

        private void inbFrequency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;

            if (!inbFrequency.ValueIsNull)
            {
                string val = inbFrequency.Value.ToString();
                Simulator.SetItemValue(val, SimFrequency, 0);
            }
        }

        private void inbAmplitude_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;

            if (!inbAmplitude.ValueIsNull)
            {
                string val = inbAmplitude.Value.ToString();
                Simulator.SetItemValue(val, SimAmplitude, 0);
            }
        }

        private void cmbResistance1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;

            // -1 means nothing is selected. Otherwise the index itself is sent as the RTD 1 value,
            // so index and item value must coincide.
            if (cmbResistance1.SelectedIndex > -1)
            {
                string val = cmbResistance1.SelectedIndex.ToString();
                Simulator.SetItemValue(val, SimRTD1Control, 0);
            }
        }

        private void inbZeroShiftError_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            if (!inbZeroShiftError.ValueIsNull)
                ZeroShiftError.ToBaseUnit((double)inbZeroShiftError.Value);
        }

        private void inbLinearityError_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;
            if (!inbLinearityError.ValueIsNull)
                LinearityError.ToBaseUnit((double)inbLinearityError.Value);
        }

        private void inbTxmFlowFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;

            if (!inbTxmFlowFactor.ValueIsNull)
            {
                // The flow factor goes to the transmitter, not the simulator, again as a
                // culture-formatted string.
                string val = inbTxmFlowFactor.Value.ToString();
                Transmitter.SetItemValue(val, TxmFlowFactor, 0);
            }
        }

        /// <summary>
        /// This is the only field handled on ValueChanged instead of Validating. Each change is
        /// sent to the transmitter at once, except while FormLoading is set.
        /// </summary>
        private void inbTxmPhaseCorrection_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoading)
                return;

            if (!inbTxmPhaseCorrection.ValueIsNull)
            {
                string val = inbTxmPhaseCorrection.Value.ToString();
                // ShowTest sets this box's value from code. FormLoading, held by Start, keeps that
                // fill from reaching the transmitter, and later changes are sent one by one.
                Transmitter.SetItemValue(val, TxmPhaseCorrection, 0);
            }
        }

        /// <summary>
        /// The handler name lacks the Txm prefix, but the designer wires it to the Validating event
        /// of inbTxmFlowMaximum.
        /// </summary>
        private void inbFlowMaximum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoading)
                return;

            if (!inbTxmFlowMaximum.ValueIsNull)
            {
                string val = inbTxmFlowMaximum.Value.ToString();
                Transmitter.SetItemValue(val, TxmFlowMaximum, 0);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// This designer code creates every element, adds them to panMisc in display order and
        /// wires the handlers. SetLanguage replaces the Text values set here, and ShowItemValue
        /// later replaces the unit labels of items.
        /// </summary>
        private void InitializeComponent()
        {
            this.panMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighGeneral = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkWriteProtected = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighStartZeroCal = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblStartZeroCalRepeat = new C1.Win.C1InputPanel.InputLabel();
            this.inbStartZeroCalRepeat = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblStartZeroCalRepeatUnit = new C1.Win.C1InputPanel.InputLabel();
            this.ighPhaseTest = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblStartPhase = new C1.Win.C1InputPanel.InputLabel();
            this.inbStartPhase = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblStartPhaseUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblEndPhase = new C1.Win.C1InputPanel.InputLabel();
            this.inbEndPhase = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblEndPhaseUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblPhaseIncrement = new C1.Win.C1InputPanel.InputLabel();
            this.inbPhaseIncrement = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblPhaseIncrementUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTestDuration = new C1.Win.C1InputPanel.InputLabel();
            this.inbTestDuration = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTestDurationUnit = new C1.Win.C1InputPanel.InputLabel();
            this.ighEndZeroCal = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblEndZeroCalRepeat = new C1.Win.C1InputPanel.InputLabel();
            this.inbEndZeroCalRepeat = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblEndZeroCalRepeatUnit = new C1.Win.C1InputPanel.InputLabel();
            this.ighSimulatorSettings = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblZeroPhase = new C1.Win.C1InputPanel.InputLabel();
            this.inbZeroPhase = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblZeroPhaseUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblFrequency = new C1.Win.C1InputPanel.InputLabel();
            this.inbFrequency = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblFrequencyUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblAmplitude = new C1.Win.C1InputPanel.InputLabel();
            this.inbAmplitude = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblAmplitudeUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblResistance1 = new C1.Win.C1InputPanel.InputLabel();
            this.cmbResistance1 = new C1.Win.C1InputPanel.InputComboBox();
            this.lblResistance1Unit = new C1.Win.C1InputPanel.InputLabel();
            this.ighTransmitterSettings = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTxmFlowFactor = new C1.Win.C1InputPanel.InputLabel();
            this.inbTxmFlowFactor = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTxmFlowFactorUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTxmPhaseCorrection = new C1.Win.C1InputPanel.InputLabel();
            this.inbTxmPhaseCorrection = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTxmPhaseCorrectionUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTxmFlowMaximum = new C1.Win.C1InputPanel.InputLabel();
            this.inbTxmFlowMaximum = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTxmFlowMaximumUnit = new C1.Win.C1InputPanel.InputLabel();
            this.ighLimits = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblZeroShiftError = new C1.Win.C1InputPanel.InputLabel();
            this.inbZeroShiftError = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblZeroShiftErrorUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblLinearityError = new C1.Win.C1InputPanel.InputLabel();
            this.inbLinearityError = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblLinearityErrorUnit = new C1.Win.C1InputPanel.InputLabel();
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
            this.panMisc.Items.Add(this.ighStartZeroCal);
            this.panMisc.Items.Add(this.lblStartZeroCalRepeat);
            this.panMisc.Items.Add(this.inbStartZeroCalRepeat);
            this.panMisc.Items.Add(this.lblStartZeroCalRepeatUnit);
            this.panMisc.Items.Add(this.ighPhaseTest);
            this.panMisc.Items.Add(this.lblStartPhase);
            this.panMisc.Items.Add(this.inbStartPhase);
            this.panMisc.Items.Add(this.lblStartPhaseUnit);
            this.panMisc.Items.Add(this.lblEndPhase);
            this.panMisc.Items.Add(this.inbEndPhase);
            this.panMisc.Items.Add(this.lblEndPhaseUnit);
            this.panMisc.Items.Add(this.lblPhaseIncrement);
            this.panMisc.Items.Add(this.inbPhaseIncrement);
            this.panMisc.Items.Add(this.lblPhaseIncrementUnit);
            this.panMisc.Items.Add(this.lblTestDuration);
            this.panMisc.Items.Add(this.inbTestDuration);
            this.panMisc.Items.Add(this.lblTestDurationUnit);
            this.panMisc.Items.Add(this.ighEndZeroCal);
            this.panMisc.Items.Add(this.lblEndZeroCalRepeat);
            this.panMisc.Items.Add(this.inbEndZeroCalRepeat);
            this.panMisc.Items.Add(this.lblEndZeroCalRepeatUnit);
            this.panMisc.Items.Add(this.ighSimulatorSettings);
            this.panMisc.Items.Add(this.lblZeroPhase);
            this.panMisc.Items.Add(this.inbZeroPhase);
            this.panMisc.Items.Add(this.lblZeroPhaseUnit);
            this.panMisc.Items.Add(this.lblFrequency);
            this.panMisc.Items.Add(this.inbFrequency);
            this.panMisc.Items.Add(this.lblFrequencyUnit);
            this.panMisc.Items.Add(this.lblAmplitude);
            this.panMisc.Items.Add(this.inbAmplitude);
            this.panMisc.Items.Add(this.lblAmplitudeUnit);
            this.panMisc.Items.Add(this.lblResistance1);
            this.panMisc.Items.Add(this.cmbResistance1);
            this.panMisc.Items.Add(this.lblResistance1Unit);
            this.panMisc.Items.Add(this.ighTransmitterSettings);
            this.panMisc.Items.Add(this.lblTxmFlowFactor);
            this.panMisc.Items.Add(this.inbTxmFlowFactor);
            this.panMisc.Items.Add(this.lblTxmFlowFactorUnit);
            this.panMisc.Items.Add(this.lblTxmPhaseCorrection);
            this.panMisc.Items.Add(this.inbTxmPhaseCorrection);
            this.panMisc.Items.Add(this.lblTxmPhaseCorrectionUnit);
            this.panMisc.Items.Add(this.lblTxmFlowMaximum);
            this.panMisc.Items.Add(this.inbTxmFlowMaximum);
            this.panMisc.Items.Add(this.lblTxmFlowMaximumUnit);
            this.panMisc.Items.Add(this.ighLimits);
            this.panMisc.Items.Add(this.lblZeroShiftError);
            this.panMisc.Items.Add(this.inbZeroShiftError);
            this.panMisc.Items.Add(this.lblZeroShiftErrorUnit);
            this.panMisc.Items.Add(this.lblLinearityError);
            this.panMisc.Items.Add(this.inbLinearityError);
            this.panMisc.Items.Add(this.lblLinearityErrorUnit);
            this.panMisc.Location = new System.Drawing.Point(0, 0);
            this.panMisc.Name = "panMisc";
            this.panMisc.Size = new System.Drawing.Size(454, 612);
            this.panMisc.TabIndex = 0;
            this.panMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighGeneral
            // 
            this.ighGeneral.Collapsible = true;
            this.ighGeneral.Name = "ighGeneral";
            this.ighGeneral.Text = "General";
            // 
            // chkWriteProtected
            // 
            this.chkWriteProtected.Name = "chkWriteProtected";
            this.chkWriteProtected.Text = "Write protected";
            this.chkWriteProtected.CheckedChanged += new System.EventHandler(this.chkWriteProtected_CheckedChanged);
            // 
            // ighStartZeroCal
            // 
            this.ighStartZeroCal.Collapsible = true;
            this.ighStartZeroCal.Name = "ighStartZeroCal";
            this.ighStartZeroCal.Text = "Zero Calibration before test";
            // 
            // lblStartZeroCalRepeat
            // 
            this.lblStartZeroCalRepeat.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblStartZeroCalRepeat.Name = "lblStartZeroCalRepeat";
            this.lblStartZeroCalRepeat.Text = "Repeat Zero Calibration:";
            this.lblStartZeroCalRepeat.Width = 200;
            // 
            // inbStartZeroCalRepeat
            // 
            this.inbStartZeroCalRepeat.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbStartZeroCalRepeat.Name = "inbStartZeroCalRepeat";
            this.inbStartZeroCalRepeat.Validating += new System.ComponentModel.CancelEventHandler(this.inbStartZeroCalRepeat_Validating);
            // 
            // lblStartZeroCalRepeatUnit
            // 
            this.lblStartZeroCalRepeatUnit.Name = "lblStartZeroCalRepeatUnit";
            this.lblStartZeroCalRepeatUnit.Text = "times";
            // 
            // ighPhaseTest
            // 
            this.ighPhaseTest.Collapsible = true;
            this.ighPhaseTest.Name = "ighPhaseTest";
            this.ighPhaseTest.Text = "Phase Response test";
            // 
            // lblStartPhase
            // 
            this.lblStartPhase.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblStartPhase.Name = "lblStartPhase";
            this.lblStartPhase.Text = "Start phase:";
            this.lblStartPhase.Width = 200;
            // 
            // inbStartPhase
            // 
            this.inbStartPhase.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbStartPhase.Name = "inbStartPhase";
            this.inbStartPhase.Validating += new System.ComponentModel.CancelEventHandler(this.inbStartPhase_Validating);
            // 
            // lblStartPhaseUnit
            // 
            this.lblStartPhaseUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblStartPhaseUnit.Name = "lblStartPhaseUnit";
            this.lblStartPhaseUnit.Text = "µs";
            // 
            // lblEndPhase
            // 
            this.lblEndPhase.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblEndPhase.Name = "lblEndPhase";
            this.lblEndPhase.Text = "End phase:";
            this.lblEndPhase.Width = 200;
            // 
            // inbEndPhase
            // 
            this.inbEndPhase.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbEndPhase.Name = "inbEndPhase";
            this.inbEndPhase.Validating += new System.ComponentModel.CancelEventHandler(this.inbEndPhase_Validating);
            // 
            // lblEndPhaseUnit
            // 
            this.lblEndPhaseUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblEndPhaseUnit.Name = "lblEndPhaseUnit";
            this.lblEndPhaseUnit.Text = "µs";
            // 
            // lblPhaseIncrement
            // 
            this.lblPhaseIncrement.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblPhaseIncrement.Name = "lblPhaseIncrement";
            this.lblPhaseIncrement.Text = "Phase increment:";
            this.lblPhaseIncrement.Width = 200;
            // 
            // inbPhaseIncrement
            // 
            this.inbPhaseIncrement.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbPhaseIncrement.Name = "inbPhaseIncrement";
            this.inbPhaseIncrement.Validating += new System.ComponentModel.CancelEventHandler(this.inbPhaseIncrement_Validating);
            // 
            // lblPhaseIncrementUnit
            // 
            this.lblPhaseIncrementUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblPhaseIncrementUnit.Name = "lblPhaseIncrementUnit";
            this.lblPhaseIncrementUnit.Text = "µs";
            // 
            // lblTestDuration
            // 
            this.lblTestDuration.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTestDuration.Name = "lblTestDuration";
            this.lblTestDuration.Text = "Duration of a single run:";
            this.lblTestDuration.Width = 200;
            // 
            // inbTestDuration
            // 
            this.inbTestDuration.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTestDuration.Name = "inbTestDuration";
            this.inbTestDuration.Validating += new System.ComponentModel.CancelEventHandler(this.inbTestDuration_Validating);
            // 
            // lblTestDurationUnit
            // 
            this.lblTestDurationUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTestDurationUnit.Name = "lblTestDurationUnit";
            this.lblTestDurationUnit.Text = "s";
            // 
            // ighEndZeroCal
            // 
            this.ighEndZeroCal.Collapsible = true;
            this.ighEndZeroCal.Name = "ighEndZeroCal";
            this.ighEndZeroCal.Text = "Zero Calibration after test";
            // 
            // lblEndZeroCalRepeat
            // 
            this.lblEndZeroCalRepeat.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblEndZeroCalRepeat.Name = "lblEndZeroCalRepeat";
            this.lblEndZeroCalRepeat.Text = "Repeat Zero Calibration:";
            this.lblEndZeroCalRepeat.Width = 200;
            // 
            // inbEndZeroCalRepeat
            // 
            this.inbEndZeroCalRepeat.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbEndZeroCalRepeat.Name = "inbEndZeroCalRepeat";
            this.inbEndZeroCalRepeat.Validating += new System.ComponentModel.CancelEventHandler(this.inbEndZeroCalRepeat_Validating);
            // 
            // lblEndZeroCalRepeatUnit
            // 
            this.lblEndZeroCalRepeatUnit.Name = "lblEndZeroCalRepeatUnit";
            this.lblEndZeroCalRepeatUnit.Text = "times";
            // 
            // ighSimulatorSettings
            // 
            this.ighSimulatorSettings.Collapsible = true;
            this.ighSimulatorSettings.Name = "ighSimulatorSettings";
            this.ighSimulatorSettings.Text = "Simulator settings";
            // 
            // lblZeroPhase
            // 
            this.lblZeroPhase.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblZeroPhase.Name = "lblZeroPhase";
            this.lblZeroPhase.Text = "Zero phase:";
            this.lblZeroPhase.Width = 200;
            // 
            // inbZeroPhase
            // 
            this.inbZeroPhase.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbZeroPhase.Name = "inbZeroPhase";
            this.inbZeroPhase.Validating += new System.ComponentModel.CancelEventHandler(this.inbZeroPhase_Validating);
            // 
            // lblZeroPhaseUnit
            // 
            this.lblZeroPhaseUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblZeroPhaseUnit.Name = "lblZeroPhaseUnit";
            this.lblZeroPhaseUnit.Text = "µs";
            // 
            // lblFrequency
            // 
            this.lblFrequency.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Text = "Frequency:";
            this.lblFrequency.Width = 200;
            // 
            // inbFrequency
            // 
            this.inbFrequency.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFrequency.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.inbFrequency.Name = "inbFrequency";
            this.inbFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.inbFrequency_Validating);
            // 
            // lblFrequencyUnit
            // 
            this.lblFrequencyUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblFrequencyUnit.Name = "lblFrequencyUnit";
            this.lblFrequencyUnit.Text = "Hz";
            // 
            // lblAmplitude
            // 
            this.lblAmplitude.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblAmplitude.Name = "lblAmplitude";
            this.lblAmplitude.Text = "Amplitude:";
            this.lblAmplitude.Width = 200;
            // 
            // inbAmplitude
            // 
            this.inbAmplitude.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbAmplitude.Name = "inbAmplitude";
            this.inbAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.inbAmplitude_Validating);
            // 
            // lblAmplitudeUnit
            // 
            this.lblAmplitudeUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblAmplitudeUnit.Name = "lblAmplitudeUnit";
            this.lblAmplitudeUnit.Text = "mV";
            // 
            // lblResistance1
            // 
            this.lblResistance1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblResistance1.Name = "lblResistance1";
            this.lblResistance1.Text = "Resistance:";
            this.lblResistance1.Width = 200;
            // 
            // cmbResistance1
            // 
            this.cmbResistance1.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbResistance1.Enabled = false;
            this.cmbResistance1.Name = "cmbResistance1";
            this.cmbResistance1.Validating += new System.ComponentModel.CancelEventHandler(this.cmbResistance1_Validating);
            // 
            // lblResistance1Unit
            // 
            this.lblResistance1Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblResistance1Unit.Name = "lblResistance1Unit";
            this.lblResistance1Unit.Text = "Ω";
            // 
            // ighTransmitterSettings
            // 
            this.ighTransmitterSettings.Collapsible = true;
            this.ighTransmitterSettings.Name = "ighTransmitterSettings";
            this.ighTransmitterSettings.Text = "Transmitter settings";
            // 
            // lblTxmFlowFactor
            // 
            this.lblTxmFlowFactor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmFlowFactor.Name = "lblTxmFlowFactor";
            this.lblTxmFlowFactor.Text = "Flow Factor:";
            this.lblTxmFlowFactor.Width = 200;
            // 
            // inbTxmFlowFactor
            // 
            this.inbTxmFlowFactor.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTxmFlowFactor.Name = "inbTxmFlowFactor";
            this.inbTxmFlowFactor.ShowSpinButtons = false;
            this.inbTxmFlowFactor.Validating += new System.ComponentModel.CancelEventHandler(this.inbTxmFlowFactor_Validating);
            // 
            // lblTxmFlowFactorUnit
            // 
            this.lblTxmFlowFactorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTxmFlowFactorUnit.Name = "lblTxmFlowFactorUnit";
            this.lblTxmFlowFactorUnit.Text = "kg/s^2";
            // 
            // lblTxmPhaseCorrection
            // 
            this.lblTxmPhaseCorrection.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmPhaseCorrection.Name = "lblTxmPhaseCorrection";
            this.lblTxmPhaseCorrection.Text = "Phase Correction:";
            this.lblTxmPhaseCorrection.Width = 200;
            // 
            // inbTxmPhaseCorrection
            // 
            this.inbTxmPhaseCorrection.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTxmPhaseCorrection.Name = "inbTxmPhaseCorrection";
            this.inbTxmPhaseCorrection.ShowSpinButtons = false;
            this.inbTxmPhaseCorrection.ValueChanged += new System.EventHandler(this.inbTxmPhaseCorrection_ValueChanged);
            // 
            // lblTxmPhaseCorrectionUnit
            // 
            this.lblTxmPhaseCorrectionUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTxmPhaseCorrectionUnit.Name = "lblTxmPhaseCorrectionUnit";
            this.lblTxmPhaseCorrectionUnit.Text = "-";
            // 
            // lblTxmFlowMaximum
            // 
            this.lblTxmFlowMaximum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmFlowMaximum.Name = "lblTxmFlowMaximum";
            this.lblTxmFlowMaximum.Text = "Flow Maximum:";
            this.lblTxmFlowMaximum.Width = 200;
            // 
            // inbTxmFlowMaximum
            // 
            this.inbTxmFlowMaximum.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTxmFlowMaximum.Name = "inbTxmFlowMaximum";
            this.inbTxmFlowMaximum.ShowSpinButtons = false;
            this.inbTxmFlowMaximum.Validating += new System.ComponentModel.CancelEventHandler(this.inbFlowMaximum_Validating);
            // 
            // lblTxmFlowMaximumUnit
            // 
            this.lblTxmFlowMaximumUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTxmFlowMaximumUnit.Name = "lblTxmFlowMaximumUnit";
            this.lblTxmFlowMaximumUnit.Text = "lb/m";
            // 
            // ighLimits
            // 
            this.ighLimits.Collapsible = true;
            this.ighLimits.Name = "ighLimits";
            this.ighLimits.Text = "Error limits of Phase Response test";
            // 
            // lblZeroShiftError
            // 
            this.lblZeroShiftError.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblZeroShiftError.Name = "lblZeroShiftError";
            this.lblZeroShiftError.Text = "Zero shift limit:";
            this.lblZeroShiftError.Width = 200;
            // 
            // inbZeroShiftError
            // 
            this.inbZeroShiftError.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbZeroShiftError.Name = "inbZeroShiftError";
            this.inbZeroShiftError.ShowSpinButtons = false;
            this.inbZeroShiftError.Validating += new System.ComponentModel.CancelEventHandler(this.inbZeroShiftError_Validating);
            // 
            // lblZeroShiftErrorUnit
            // 
            this.lblZeroShiftErrorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblZeroShiftErrorUnit.Name = "lblZeroShiftErrorUnit";
            this.lblZeroShiftErrorUnit.Text = "µs";
            // 
            // lblLinearityError
            // 
            this.lblLinearityError.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblLinearityError.Name = "lblLinearityError";
            this.lblLinearityError.Text = "Linearity error limit:";
            this.lblLinearityError.Width = 200;
            // 
            // inbLinearityError
            // 
            this.inbLinearityError.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbLinearityError.Name = "inbLinearityError";
            this.inbLinearityError.ShowSpinButtons = false;
            this.inbLinearityError.Validating += new System.ComponentModel.CancelEventHandler(this.inbLinearityError_Validating);
            // 
            // lblLinearityErrorUnit
            // 
            this.lblLinearityErrorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblLinearityErrorUnit.Name = "lblLinearityErrorUnit";
            this.lblLinearityErrorUnit.Text = "µs";
            // 
            // WSD9TestPhaseResponseSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMisc);
            this.Name = "WSD9TestPhaseResponseSetup";
            this.Size = new System.Drawing.Size(454, 612);
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
