/*
 * Holds the lookup keys, transmitter item identifiers, log message templates and designer control
 * fields for an automatic calibration window, and runs the window's open and close sequence. The
 * constructor binds a new measurements object to the transmitter, localizer, settings and file
 * name, and builds the DataTable before any handler runs. Load restores ribbon toolbar and window
 * layout from Settings, subscribes to theme changes, fills the recent document list, reads the
 * transmitter password, and shows the empty measurements only when that list is empty. FormClosing
 * can veto the close. Once it does not, FormClosed undoes the subscription, saves layout and
 * recent documents, closes any open child windows and shuts down each scale.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BrivaNo.Functions.Calibrator.Scales;
using TelsaVan;

namespace BrivaNo
{
    public partial class WSD9FormAutoCalibrator : ChildRibbonForm
    {
        #region INI SECTION TEXT

        /// <summary>
        /// HSec constants name a section of the INI text and HKey constants name a key inside one.
        /// This first pair belongs to the shared application section rather than to this window.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Section name for this window's own texts; it equals the class name, so the keys below
        /// are read from the section named after the form.
        /// </summary>
        private const string HSecForm = "WSD9FormAutoCalibrator";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeytxtUntitledCal = "txtUntitledCal";
        private const string HKeydlgCalibrationChangedSave = "dlgCalibrationChangedSave";
        private const string HKeysaveCalibrationTitle = "saveCalibrationTitle";
        private const string HKeyopenCalibrationTitle = "openCalibrationTitle";
        private const string HKeyopenCalibrationTemplateTitle = "openCalibrationTemplateTitle";
        private const string HKeyfilterCalibrationFiles = "filterCalibrationFiles";
        private const string HKeyfilterCalibrationTemplateFiles = "filterCalibrationTemplateFiles";
        private const string HKeyfilterCalibrationExportFiles = "filterCalibrationExportFiles";
        private const string HKeyexportCalibrationTitle = "exportCalibrationTitle";
        private const string HKeymeasStsIdle = "measStsIdle";
        private const string HKeymeasStsExecuting = "measStsExecuting";
        private const string HKeymeasStsSuspended = "measStsSuspended";
        private const string HKeymeasStsFinished = "measStsFinished";
        private const string HKeymeasStsReady = "measStsReady";
        private const string HKeymeasStsError = "measStsError";
        private const string HKeymeasStsAbortedByUser = "measStsAbortedByUser";

        /// <summary>
        /// These measurement point name keys are public, unlike the neighbouring keys, so code
        /// outside this class can read them too.
        /// </summary>
        public const string HKeympNameZeroCal = "mpNameZeroCal";
        public const string HKeympNameBatch = "mpNameBatch";
        public const string HKeympNameBatchUntilFlow = "mpNameBatchUntilFlow";
        public const string HKeympNameMasterTurbineCalibration = "mpNameMasterTurbineCalibration";

        /// <summary>
        /// Keys for the grid column headings, one per column the measurement table can show.
        /// </summary>
        private const string HKeycolNameID = "colNameID";
        private const string HKeycolNameDateTime = "colNameDateTime";
        private const string HKeycolNameType = "colNameType";
        private const string HKeycolNameZero = "colNameZero";
        private const string HKeycolNameFlowFactor = "colNameFlowFactor";
        private const string HKeycolNameSetPoint = "colNameSetPoint";
        private const string HKeycolNameFlowRate = "colNameFlowRate";
        private const string HKeycolNameFlowRatePerc = "colNameFlowRatePerc";
        private const string HKeycolNameBactchCounter = "colNameBactchCounter";
        private const string HKeycolNameMeasured = "colNameMeasured";
        private const string HKeycolNameError = "colNameError";
        private const string HKeycolNameDuration = "colNameDuration";
        private const string HKeycolNameNote = "colNameNote";
        private const string HKeycolNamePhase = "colNamePhase";
        private const string HKeycolNamePhaseCorrection = "colNamePhaseCorrection";
        private const string HKeycolNameSelected = "colNameSelected";

        /// <summary>
        /// Keys for error message texts shown to the user, kept apart from the English log strings
        /// further down.
        /// </summary>
        private const string HKeyerrFileNotFound = "errFileNotFound";
        private const string HKeyerrShowMeasPoint = "errShowMeasPoint";
        private const string HKeyerrEmptyCalibrationPlan = "errEmptyCalibrationPlan";
        private const string HKeyerrCalibrationPlanContainsData = "errCalibrationPlanContainsData";
        private const string HKeyerrAbortedByUser = "errAbortedByUser";
        private const string HKeyerrScaleNotFound = "errScaleNotFound";
        private const string HKeyerrRestartFromFirstNotCalibratedPoint = "errRestartFromFirstNotCalibratedPoint";
        private const string HKeyerrNoTransmitterConnected = "errNoTransmitterConnected";

        /// <summary>
        /// Keys for ribbon captions and tooltips. A key ending in Ttip or TTip holds the tooltip
        /// for the control whose key precedes it.
        /// </summary>
        private const string HKeyrAppMenu = "rAppMenu";
        private const string HKeynewCalibrationRButton = "newCalibrationRButton";
        private const string HKeynewCalibrationRButtonTtip = "newCalibrationRButtonTtip";
        private const string HKeynewCalibrationFromFileRButton = "newCalibrationFromFileRButton";
        private const string HKeynewCalibrationFromFileRButtonTtip = "newCalibrationFromFileRButtonTtip";
        private const string HKeyCloseRButton = "closeRButton";
        private const string HKeyopenCalibrationRButton = "openCalibrationRButton";
        private const string HKeyopenCalibrationRButtonTtip = "openCalibrationRButtonTtip";
        private const string HKeysaveCalibrationRButton = "saveCalibrationRButton";
        private const string HKeysaveCalibrationRButtonTtip = "saveCalibrationRButtonTtip";
        private const string HKeysaveCalibrationAsRButton = "saveCalibrationAsRButton";
        private const string HKeysaveCalibrationAsRButtonTtip = "saveCalibrationAsRButtonTtip";
        private const string HKeyexportToExcelRButton = "exportToExcelRButton";
        private const string HKeyexportToExcelRButtonTtip = "exportToExcelRButtonTtip";
        private const string HKeyprintCalibrationRButton = "printCalibrationRButton";
        private const string HKeyprintCalibrationRButtonTtip = "printCalibrationRButtonTtip";
        private const string HKeyeditCalInfoRButton = "editCalInfoRButton";
        private const string HKeyeditCalInfoRButtonTtip = "editCalInfoRButtonTtip";
        private const string HKeyeditScaleRButton = "editScaleRButton";
        private const string HKeyeditScaleRButtonTtip = "editScaleRButtonTtip";
        private const string HKeyhomeRTab = "homeRTab";
        private const string HKeycalibrationControlRGroup = "calibrationControlRGroup";
        private const string HKeystartCalibrationRButton = "startCalibrationRButton";
        private const string HKeystartCalibrationRButtonTtip = "startCalibrationRButtonTtip";
        private const string HKeyaborCalibrationRButton = "aborCalibrationRButton";
        private const string HKeyaborCalibrationRButtonTtip = "aborCalibrationRButtonTtip";
        private const string HKeymeasurementPointsRGroup = "measurementPointsRGroup";
        private const string HKeyrefreshRButton = "refreshRButton";
        private const string HKeyrefreshRButtonTtip = "refreshRButtonTtip";
        private const string HKeyeditMeasPointRButton = "editMeasPointRButton";
        private const string HKeyeditMeasPointRButtonTtip = "editMeasPointRButtonTtip";
        private const string HKeynewMeasPointRButton = "newMeasPointRButton";
        private const string HKeynewMeasPointRButtonTtip = "newMeasPointRButtonTtip";
        private const string HKeydeleteMeasPointRButton = "deleteMeasPointRButton";
        private const string HKeydeleteMeasPointRButtonTtip = "deleteMeasPointRButtonTtip";
        private const string HKeycopyMeasPointButton = "copyMeasPointButton";
        private const string HKeycopyMeasPointButtonTTip = "copyMeasPointButtonTTip";
        private const string HKeypasteMeasPointRButton = "pasteMeasPointRButton";
        private const string HKeypasteMeasPointRButtonTTip = "pasteMeasPointRButtonTTip";
        private const string HKeyclearMeasPointRButton = "clearMeasPointRButton";
        private const string HKeyclearMeasPointRButtonTTip = "clearMeasPointRButtonTTip";
        private const string HKeymoreDecimalsRButton = "moreDecimalsRButton";
        private const string HKeymoreDecimalsRButtonTTip = "moreDecimalsRButtonTTip";
        private const string HKeylessDecimalsRButton = "lessDecimalsRButton";
        private const string HKeylessDecimalsRButtonTTip = "lessDecimalsRButtonTTip";
        private const string HKeyunitEditorRButton = "unitEditorRButton";
        private const string HKeyunitEditorRButtonTTip = "unitEditorRButtonTTip";
        private const string HKeymoveMeasPointUpRButton = "moveMeasPointUpRButton";
        private const string HKeymoveMeasPointUpRButtonTTip = "moveMeasPointUpRButtonTTip";
        private const string HKeymoveMeasPointDownRButton = "moveMeasPointDownRButton";
        private const string HKeymoveMeasPointDownRButtonTTip = "moveMeasPointDownRButtonTTip";
        private const string HKeymiscellaneousRGroup = "miscellaneousRGroup";
        private const string HKeydataLoggerGraphRButton = "dataLoggerGraphRButton";
        private const string HKeydataLoggerGraphRButtonTTip = "dataLoggerGraphRButtonTTip";
        private const string HKeyerrorGraphRButton = "errorGraphRButton";
        private const string HKeyerrorGraphRButtonTTip = "errorGraphRButtonTTip";
        private const string HKeyflowGaugeRButton = "flowGaugeRButton";
        private const string HKeyflowGaugeRButtonTTip = "flowGaugeRButtonTTip";
        public const string HKeyspecialFunctionsRGroup = "specialFunctionsRGroup";
        public const string HKeysensorLinearizationManagerRButton = "sensorLinearizationManagerRButton";
        public const string HKeysensorLinearizationManagerRButtonTTip = "sensorLinearizationManagerRButtonTTip";
       
        private const string HKeyreportDialogTitle = "reportDialogTitle";
        
        private const string HKeyformGraphTitle = "formGraphTitle";
        private const string HKeyformGraphTitleMulti = "formGraphTitleMulti";
        
        private const string HKeyerrGraphFormTitle = "errGraphFormTitle";
        private const string HKeyerrGraphTitle = "errGraphTitle";
        private const string HKeyerrGraphXAxisTitle = "errGraphXAxisTitle";
        private const string HKeyerrGraphYAxisTitle = "errGraphYAxisTitle";

        /// <summary>
        /// Keys for confirmation dialogs and for the progress messages shown while the steps of a
        /// calibration run.
        /// </summary>
        private const string HKeydlgDeleteMeasPointConfirmData = "dlgDeleteMeasPointConfirmData";
        private const string HKeydlgDeleteMeasPointConfirm = "dlgDeleteMeasPointConfirm";
        private const string HKeydlgClearPointCalibrationDataQuestion = "dlgClearPointCalibrationDataQuestion";
        private const string HKeymsgEmptyingCatchContainer = "msgEmptyingCatchContainer";
        private const string HKeymsgTaringScale = "msgTaringScale";
        private const string HKeymsgReadingScaleProgress = "msgReadingScaleProgress";
        private const string HKeymsgWaitingForRemoteStart = "msgWaitingForRemoteStart";
        private const string HKeymsgProgress = "msgProgress";
        private const string HKeymsgProgressPreSampling = "msgProgressPreSampling";
        private const string HKeymsgProgressOverSampling = "msgProgressOverSampling";
        private const string HKeyerrCouldNotStart = "errCouldNotStart";
        private const string HKeyerrZeroFlowError = "errZeroFlowError";
        private const string HKeymsgVolumeNote = "msgVolumeNote";

        /// <summary>
        /// Task dialog texts. Each button has a name constant without the HKey prefix, paired with
        /// keys for its text and its note.
        /// </summary>
        public const string HKeyappTaskDialogWindowTitle = "appTaskDialogWindowTitle";
        public const string HKeyappTaskDialogMainInstruction = "appTaskDialogMainInstruction";
        public const string HKeyappTaskDialogContent = "appTaskDialogContent";

        public const string AppTaskDialogUseButtonName = "useButton";
        public const string HKeyappTaskDialogUseButtonText = "appTaskDialogUseButtonText";
        public const string HKeyappTaskDialogUseButtonNote = "appTaskDialogUseButtonNote";

        public const string AppTaskDialogDisableButtonName = "disableButton";
        public const string HKeyappTaskDialogDisableButtonText = "appTaskDialogDisableButtonText";
        public const string HKeyappTaskDialogDisableButtonNote = "appTaskDialogDisableButtonNote";
        
        public const string AppTaskDialogDisableResetButtonName = "disableResetButton";
        public const string HKeyappTaskDialogDisableResetButtonText = "appTaskDialogDisableResetButtonText";
        public const string HKeyappTaskDialogDisableResetButtonNote = "appTaskDialogDisableResetButtonNote";
        
        /// <summary>
        /// Keys for the message texts tied to the task dialog choices above.
        /// </summary>
        public const string HKeyappTaskMsgDisableReset = "appTaskMsgDisableReset";
        public const string HKeyappTaskMsgNoReplay = "appTaskMsgNoReplay";
        public const string HKeyappTaskMsgDisable = "appTaskMsgDisable";

        #endregion

        #region Constants

        /// <summary>
        /// File extensions are stored without a leading dot, so any code that builds a file dialog
        /// filter or a path from them must add the dot itself.
        /// </summary>
        private const string defCalibrationFileExtension = "calx";
        private const string defCalibrationExcelExtension = "xls";

        /// <summary>
        /// Type name held as a string in namespace-dot-type form.
        /// </summary>
        private const string defSimulatorTypeName = "GalvoRo.GalvoRo";
        private const double DEFVAL_BUOYANCY_FACTOR = 0.00124;
        private const int DEFVAL_MAXDECIMALS = 8;
        
        /// <summary>
        /// Bounds of the ribbon progress bar, a range of 0 to 100.
        /// </summary>
        private const int ProgressBarMinimum = 0;
        private const int ProgressBarMaximum = 100;
        /// <summary>
        /// Default repeat counts for the emptying and stable mass steps, each set to 2.
        /// </summary>
        private const int DefaultRepeatEmptyingCount = 2;
        private const int DefaultRepeatStableMassCount = 2;
        /// <summary>
        /// Written in exponent form; 1.5e-8 equals 0.000000015.
        /// </summary>
        private const double DefaultZeroPhaseRange = 1.5e-8;

        /// <summary>
        /// Numeric item identifiers. This first group is public; the current setup, current output,
        /// digital output, simulator and sensor linearization groups below are private to this
        /// class.
        /// </summary>
        public const int ITMID_FIRMWARE_VERSION = 3;
        public const int ITMID_DTZERO = 20;
        public const int ITMID_PHASE_FILTERED = 33;
        public const int ITMID_FLOWFACTOR = 46;
        public const int ITMID_FLOWRATE_PERCENTAGE = 58;
        public const int ITMID_FLOWRATE = 59;
        public const int ITMID_TUBE_FREQ = 60;
        public const int ITMID_TEMPERATURE = 65;
        public const int ITMID_DENSITY = 70;
        public const int ITMID_BATCH_COUNTER = 90;
        public const int ITMID_BATCH_SETPOINT = 93;
        public const int ITMID_PWLEVEL = 140;
        public const int ITMID_COILA_VOLTAGE = 183;
        public const int ITMID_DRIVER_LEVEL = 184;
        public const int ITMID_COILB_VOLTAGE = 185;

        /// <summary>
        /// The third current setup identifier does not follow the first two in sequence, so each
        /// entry must be kept exactly as written.
        /// </summary>
        private const int ITMID_CURSETUP_1 = 123;
        private const int ITMID_CURSETUP_2 = 124;
        private const int ITMID_CURSETUP_3 = 230;

        /// <summary>
        /// Identifiers of the digital output item and the three current output items; the third
        /// again breaks the sequence of the first two.
        /// </summary>
        private const int ITMID_DIGITALOUTPUTS = 15;
        private const int ITMID_CUR1OUT = 120;
        private const int ITMID_CUR2OUT = 121;
        private const int ITMID_CUR3OUT = 229;

        /// <summary>
        /// Identifiers with the SIMITMID prefix form a separate set, so their values may overlap
        /// ITMID values without meaning the same item.
        /// </summary>
        private const int SIMITMID_PHASE = 30;
        private const int SIMITMID_ZEROPHASE = 36;

        /// <summary>
        /// Sensor linearization items: one for the enabled flag and one for the table.
        /// </summary>
        private const int ITMID_SENSORLIN_ENABLED = 310;
        private const int ITMID_SENSORLIN_TABLE = 311;

        /// <summary>
        /// Custom .NET date format: 24-hour clock with milliseconds, so 2:05:09 PM and 37 ms
        /// formats as 14:05:09.037. Lowercase hh would give a 12-hour clock instead.
        /// </summary>
        private const string TimeInMillisecondsFormat = "HH:mm:ss.fff";

        #endregion

        #region Log strings

        /// <summary>
        /// Log messages in plain English, not looked up through INI keys. The ones with braces are
        /// composite format strings and must be given as many arguments as their highest index plus
        /// one.
        /// </summary>
        public const string LogScaleOrTransmitterNull = "Transmitter or current scale is null.";
        public const string LogAutoCalNotExecutingState = "Automatic calibration is not in Executing state.";
        public const string LogAutoCalDisabled = "Automated emptying is disabled in current scale.";
        public const string LogScaleDisabled = "Current scale is disabled.";

        public const string LogReadTxmDigitalOut = "Reading digital outputs from txm.";
        /// <summary>
        /// The D specifier accepts only integral types, so the digital outputs value must be passed
        /// as an integer. A double throws FormatException. A value of 5 formats as "5".
        /// </summary>
        public const string LogReadDigitalOutputs = "Read: digital outputs = {0:D}.";
        public const string LogWriteDigitalOutputs = "Write digital outputs = {0:D}";

        public const string LogErrNoReplyTxm = "No reply from transmitter.";
        public const string LogErrNoReplyScale = "No reply from scale.";
        public const string LogErrAutoCalibrationPhase = "Illegal automatic calibration phase in state machine.";
        public const string LogErrPW4NotSet = "PW4 was not set.";
        /// <summary>
        /// Takes four arguments in order: measured range, its unit, limit, limit unit. F3 rounds to
        /// three decimals, so a range of 0.01234 with unit "us" and a limit of 0.01 with "us" gives
        /// "0.012us &gt; 0.010us (limit)".
        /// </summary>
        public const string LogErrTooBigZeroCalibrationRange = "Calibration was aborted because the range of zero calibrations {0:F3}{1} > {2:F3}{3} (limit)";

        /// <summary>
        /// Messages that trace the emptying of the catch container, one at each step.
        /// </summary>
        public const string LogEmptyingCatchContainer = "Emptying catch container.";
        public const string LogEmptyingStarted = "Emptying catch container started.";
        public const string LogEmptyingComplete = "Emptying catch container complete.";
        public const string LogEmptyingTaskComplete = "Emptying catch container complete.";
        /// <summary>
        /// D2 pads the index to at least two digits, so index 3 with name "Batch" gives "03, Batch
        /// started."; an index of 123 prints in full.
        /// </summary>
        public const string LogMeasurementPointStarted = "{0:D2}, {1} started.";
        public const string LogMeasurementPointFinished = "{0:D2}, {1} complete.";
        public const string LogAutoCalibrationFinished = "Automated calibration finished.";
        public const string LogAutoCalibrationFinishedError = "Automated calibration finished with error.";
        public const string LogUpdateComplete = "GUI successfully updated.";
        public const string LogCalculationsComplete = "Calculations complete.";
        /// <summary>
        /// Messages that trace the tare and measured mass readings. A single {0} uses the
        /// argument's default ToString, so the text of a mass value depends on its type and the
        /// current culture.
        /// </summary>
        public const string LogReadingStableTareMass = "Reading stable tare mass started.";
        public const string LogReadTareMass = "Tare mass = {0}";
        public const string LogTareMasStable = "Tare mass (stable) = {0}";
        /// <summary>
        /// Messages written when no stable mass can be read, either before emptying restarts or
        /// before the run stops.
        /// </summary>
        public const string LogRestartEmptying = "Could not read stable mass after emptying. Restart Emptying.";
        public const string LogAutoCalibrationFinishedErrorEmptying = "Could not read stable mass after emptying. Automated calibration stopped.";
        public const string LogGrossMass = "Gross mass = {0}";
        public const string LogSendTareScaleCommand = "Tare scale command sent...";
        public const string LogScaleTared = "Scale is tared.";
        public const string LogVerifyTaredMass = "Verifying tared mass...";
        public const string LogTaredScale = "Tared scale = {0}";
        public const string LogReadMeasuredMass = "Measured mass = {0}";
        public const string LogMeasuredMassStable = "Measured mass (stable) = {0}";
        public const string LogRestartReadingMass = "Could not read stable measured mass.";
        public const string LogLogAutoCalibrationFinishedErrorMassReading = "Could not read stable measured mass. Automated calibration stopped.";
        /// <summary>
        /// Like the range message, F3 shows the zero to three decimals with the unit after a space,
        /// e.g. 0.1 and "us" gives "0.100 us meter zero downloaded into the transmitter."
        /// </summary>
        public const string LogAverageMeterZeroDownloaded = "{0:F3} {1} meter zero downloaded into the transmitter.";
        public const string LogZeroPhaseShift = "Zero phase shift = {0}";
        public const string LogNoZeroPhaseShift = "Could not calculate zero phase shift. Not enough zero calibration points are finished.";
        public const string LogSimulatorPhaseSet = "Set Phase = {0} in Simulator.";
        public const string LogNoTransmitterConnected = "No transmitter connected";

        #endregion

        #region HKeySensor

        /// <summary>
        /// Keys for the status labels and the extra ribbon buttons; public, unlike most keys in the
        /// first region.
        /// </summary>
        public const string HKeyZeroPhaseRLabel = "ZeroPhaseRLabel";
        public const string HKeyZeroPhaseRLabelTTip = "ZeroPhaseRLabelTTip";
        public const string HKeyZeroShiftRLabel = "ZeroShiftRLabel";
        public const string HKeyZeroShiftRLabelTTip = "ZeroShiftRLabelTTip";
        public const string HKeyCurrentOutRLabel = "CurrentOutRLabel";
        public const string HKeyCurrentOutRLabelTTip = "CurrentOutRLabelTTip";
        public const string HKeyCurrentOutRLabelPidTTip = "CurrentOutRLabelPidTTip";
        public const string HKeyMassRLabel = "MassRLabel";
        public const string HKeyMassRLabelTTip = "MassRLabelTTip";
        public const string HKeyTareMassRLabel = "TareMassRLabel";
        public const string HKeyTareMassRLabelTTip = "TareMassRLabelTTip";
        public const string HKeyautoSaveRToggleButton = "autoSaveRToggleButton";
        public const string HKeyautoSaveRToggleButtonTTip = "autoSaveRToggleButtonTTip";
        public const string HKeyshowLogFileRButton = "showLogFileRButton";
        public const string HKeyshowLogFileRButtonTTip = "showLogFileRButtonTTip";
        public const string HKeyscaleComHistoryRButton = "scaleComHistoryRButton";
        public const string HKeyscaleComHistoryRButtonTTip = "scaleComHistoryRButtonTTip";
        
        #endregion

        #region Field Section

        /// <summary>
        /// Designer component container; the controls below are created by InitializeComponent and
        /// are null until the constructor has called it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Ribbon.C1Ribbon appRibbon;
        private C1.Win.C1Ribbon.RibbonApplicationMenu rAppMenu;
        private C1.Win.C1Ribbon.RibbonBottomToolBar ribbonBottomToolBar;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab homeRTab;
        private C1.Win.C1Ribbon.RibbonGroup calibrationControlRGroup;
        private C1.Win.C1Ribbon.RibbonTopToolBar ribbonTopToolBar1;
        private C1.Win.C1Ribbon.C1StatusBar appStatusBar;
        /// <summary>
        /// Grouping grid whose inner Grid receives the measurements through the DataTable when Show
        /// is called.
        /// </summary>
        private C1FlexGroup.C1FlexGroup fgMeasurements;
        private C1.Win.C1Ribbon.RibbonButton closeRButton;
        private C1.Win.C1Ribbon.RibbonToggleButton autoSaveRToggleButton;
        private C1.Win.C1Ribbon.RibbonButton newCalibrationRButton;
        private C1.Win.C1Ribbon.RibbonButton newCalibrationFromFileRButton;
        private C1.Win.C1Ribbon.RibbonButton openCalibrationRButton;
        private C1.Win.C1Ribbon.RibbonButton saveCalibrationRButton;
        private C1.Win.C1Ribbon.RibbonButton saveCalibrationAsRButton;
        private C1.Win.C1Ribbon.RibbonSeparator appMenuRSeparator1;
        private C1.Win.C1Ribbon.RibbonButton exportToExcelRButton;
        private C1.Win.C1Ribbon.RibbonButton printCalibrationRButton;
        private C1.Win.C1Ribbon.RibbonSeparator appMenuRSeparator2;
        private C1.Win.C1Ribbon.RibbonButton editCalInfoRButton;
        private C1.Win.C1Ribbon.RibbonButton editScaleRButton;
        private C1.Win.C1Ribbon.RibbonButton startCalibrationRButton;
        private C1.Win.C1Ribbon.RibbonButton aborCalibrationRButton;
        private C1.Win.C1Ribbon.RibbonGroup measurementPointsRGroup;
        private C1.Win.C1Ribbon.RibbonButton refreshRButton;
        private C1.Win.C1Ribbon.RibbonButton editMeasPointRButton;
        private C1.Win.C1Ribbon.RibbonButton newMeasPointRButton;
        private C1.Win.C1Ribbon.RibbonButton deleteMeasPointRButton;
        /// <summary>
        /// Label and progress bar used to report progress; the bar's range is set by the progress
        /// bar constants above.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonLabel progressRLabel;
        private C1.Win.C1Ribbon.RibbonProgressBar progressRProgressBar;
        private C1.Win.C1Sizer.C1Sizer appSizer;
        /// <summary>
        /// Text box whose contents are read and written by this form's other handlers.
        /// </summary>
        private System.Windows.Forms.TextBox logTextBox;
        /// <summary>
        /// Status labels whose captions and tooltips come from the HKeySensor keys.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonLabel ZeroPhaseRLabel;
        private C1.Win.C1Ribbon.RibbonLabel CurrentOutRLabel;
        private C1.Win.C1Ribbon.RibbonLabel TareMassRLabel;
        private C1.Win.C1Ribbon.RibbonLabel MassRLabel;
        private C1.Win.C1Ribbon.RibbonButton showLogFileRButton;
        private C1.Win.C1Ribbon.RibbonLabel ZeroShiftRLabel;
        private C1.Win.C1Ribbon.RibbonButton copyMeasPointButton;
        private C1.Win.C1Ribbon.RibbonButton pasteMeasPointRButton;
        private C1.Win.C1Ribbon.RibbonButton clearMeasPointRButton;
        private C1.Win.C1Ribbon.RibbonButton moreDecimalsRButton;
        private C1.Win.C1Ribbon.RibbonButton lessDecimalsRButton;
        private C1.Win.C1Ribbon.RibbonButton unitEditorRButton;
        private C1.Win.C1Ribbon.RibbonButton moveMeasPointUpRButton;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator1;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator2;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator3;
        private C1.Win.C1Ribbon.RibbonButton moveMeasPointDownRButton;
        private C1.Win.C1Ribbon.RibbonLabel ghostRLabel;
        private C1.Win.C1Ribbon.RibbonGroup miscellaneousRGroup;
        private C1.Win.C1Ribbon.RibbonButton dataLoggerGraphRButton;
        private C1.Win.C1Ribbon.RibbonButton errorGraphRButton;
        private C1.Win.C1Ribbon.RibbonButton flowGaugeRButton;
        private C1.Win.C1Ribbon.RibbonButton scaleComHistoryRButton;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator4;
        private C1.Win.C1Ribbon.RibbonGroup specialFunctionsRGroup;
        private C1.Win.C1Ribbon.RibbonButton sensorLinearizationManagerRButton;
       
        #endregion

        /// <summary>
        /// Set once in the constructor from its arguments; Load and FormClosed use them without
        /// null checks, so callers must pass non-null values.
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        
        /// <summary>
        /// Private counter, reset to 0 in the constructor.
        /// </summary>
        private int UntitledCount { get; set; }
        /// <summary>
        /// True only while the Load handler body runs: set at its start and cleared at its end, so
        /// other code can tell calls made during loading from later ones.
        /// </summary>
        public bool FormLoad { get; set; }
        /// <summary>
        /// Load reads Count right after InitializeRecentDocumentList and FormClosed calls
        /// SaveRecentDocuments on it, so that call must leave this property non-null.
        /// </summary>
        public RecentDocumentList RecentDocumentList { get; set; }

        /// <summary>
        /// Child windows; FormClosed closes each one that is not null, so a window that was never
        /// opened is skipped.
        /// </summary>
        private WSD9FormErrorGraph ErrorGraphForm { get; set; }
        private WSD9FormGraph GraphForm { get; set; }
        private WSD9FormGauge GaugeForm { get; set; } 

        /// <summary>
        /// Created in the constructor and bound to the transmitter; FormClosed walks its Scales.
        /// </summary>
        public WSD9Measurements Measurements { get; set; }
        /// <summary>
        /// Table built by CreateDataTable in the constructor and passed with Measurements to Show,
        /// which fills the grid.
        /// </summary>
        public DataTable DataTable { get; set; }

        /// <summary>
        /// InitializeComponent runs first, so the designer controls exist before any property is
        /// set. Transmitter is assigned before the measurements object is built because that object
        /// is built from the Transmitter property, not the txm argument. Measurements then receives
        /// the file name, localizer and settings, UntitledCount starts at zero, and the DataTable
        /// is built last. A Load that runs later can then rely on both objects being present.
        /// </summary>
        public WSD9FormAutoCalibrator(IWSD9Transmitter txm, WSD9Localizer localizer, WSD9Settings settings, string fileName)
        {
            InitializeComponent();

            Transmitter = txm;
            Localizer = localizer;
            Settings = settings;

            // Uses the property assigned above; if this line moved before that assignment,
            // Measurements would be bound to a null transmitter.
            Measurements = new WSD9Measurements(Transmitter);
            // The file name goes straight into the measurements object; the constructor does no
            // check on it.
            Measurements.FileName = fileName;
            Measurements.Localizer = localizer;
            Measurements.Settings = settings;
            UntitledCount = 0;

            // Built here rather than in Load so the table exists before Load can pass it to Show.
            DataTable = CreateDataTable();
        }

        /// <summary>
        /// Runs once when the form first loads; FormLoad brackets the whole body.
        /// </summary>
        private void WSD9FormAutoCalibrator_Load(object sender, EventArgs e)
        {
            FormLoad = true;

            // Restores the quick access toolbar and window position saved by FormClosed, so the
            // two handlers must use the same Settings methods in pairs.
            Settings.LoadRibbonQatAutoMeterCalibrator(appRibbon);
            Settings.LoadWindowPosition(this);
            // The subscription makes Settings hold a reference to this form until FormClosed
            // removes the handler.
            Settings.OnThemeChanged += Settings_OnThemeChanged;

            // Applies the current theme right away, since the handler subscribed above only reacts
            // to changes raised after this point.
            ChangeTheme();
            // Must run before the Count check below, which reads the list it sets up.
            InitializeRecentDocumentList();
            Transmitter.ReadPassword();

            // Only when no recent documents exist is the measurements object shown in the grid and
            // the title set here. With a Count of 3 both steps are skipped and the form keeps its
            // designer title.
            if (RecentDocumentList.Count == 0)
            {
                Show(Measurements, fgMeasurements.Grid, DataTable);
                // Set after Show, so the title matches the measurements just displayed.
                Text = GetFormTitle();
            }

            FormLoad = false;
        }

        /// <summary>
        /// Runs only after FormClosing did not cancel. It reverses Load's work and then shuts down
        /// the scales.
        /// </summary>
        private void WSD9FormAutoCalibrator_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removes the handler added in Load so Settings no longer holds a reference to the
            // closed form.
            Settings.OnThemeChanged -= Settings_OnThemeChanged;
            Settings.SaveWindowPosition(this);
            // Saves the list built in Load; RecentDocumentList must be non-null here.
            RecentDocumentList.SaveRecentDocuments();
            Settings.SaveRibbonQatAutoMeterCalibrator(appRibbon);

            // Each child window is closed only if it was ever created, since the properties stay
            // null until then.
            if (GraphForm != null)
            {
                GraphForm.Close();
            }

            if (ErrorGraphForm != null)
            {
                ErrorGraphForm.Close();
            }
            
            if (GaugeForm != null)
            {
                GaugeForm.Close();
            }

            if (ScaleComHistoryForm != null)
            {
                ScaleComHistoryForm.Close();
            }

            // Scales may be null, e.g. when no scale was ever set up, and then the loop is
            // skipped. Each scale is first set Enabled = false and only then has its COM port
            // closed.
            if (Measurements.Scales != null)
            {
                foreach (IWSD9Scale s in Measurements.Scales)
                {
                    s.Enabled = false;
                    s.CloseComPort();
                }
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps the window open, and WinForms then does not raise FormClosed.
        /// Whether the close goes ahead depends only on CanCloseCurrentCalibration.
        /// </summary>
        private void WSD9FormAutoCalibrator_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanCloseCurrentCalibration())
            {
                e.Cancel = true;
            }
        }
    }
}
