/*
 * Hosts the meter calibration document window: a ribbon form that loads measurement points from a
 * WSD9Measurements object into a data table bound to a grouped FlexGrid, and relabels every ribbon
 * control from the "Calibrator" section of the localizer. The constructor wires the transmitter,
 * localizer and settings into a new WSD9Measurements and builds the data table. Load then applies
 * theme, culture and texts before filling the grid. Show rebuilds the table from the measurements
 * and keeps group rows expanded across the rebuild by recording and restoring their keys.
 * FormClosing offers to save changed data, and FormClosed persists window and ribbon settings,
 * closes the child forms and releases the scale COM ports.
 */
namespace BrivaNo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1FlexGrid.Util;
    using C1.Win.C1Ribbon;
    using C1.Win.C1Sizer;
    using C1FlexGroup;
    using global::BrivaNo.Functions.Calibrator;
    using global::BrivaNo.Functions.Calibrator.Scales;
    using WSD9DMXDisplay;
    using global::TelsaVan;
    using global::SolsaVio;

    public partial class WSD9FormCalibrator : ChildRibbonForm
    {
        private System.ComponentModel.IContainer components = null;
        private C1Ribbon ribbonMain;
        private RibbonApplicationMenu rAppMenu;
        private RibbonConfigToolBar ribbonConfigToolBar1;
        private RibbonQat ribbonQat1;
        private RibbonTab rtabHome;
        private RibbonGroup rgrpMeasControl;
        private RibbonButton rbutClose;
        private RibbonButton rbutNew;
        private RibbonButton rbutOpen;
        private RibbonButton rbutSave;
        private RibbonButton rbutSaveAs;
        private RibbonButton rbutExport;
        private RibbonButton rbutPrint;
        private RibbonButton rbutStart;
        private RibbonButton rbutAbort;
        private RibbonGroup rgrpMeasPoints;
        private RibbonButton rbutEdit;
        private RibbonButton rbutAdd;
        private RibbonButton rbutDelete;
        private RibbonButton rbutRefresh;
        private RibbonButton rbutCopy;
        private RibbonButton rbutPaste;
        private RibbonGroup rgrpGroups;
        private RibbonToolBar rtbarGrouping;
        private RibbonButton rbutMakeGroup;
        private RibbonToolBar rtbarMoveDecimals;
        private RibbonButton rbutMoreDecimals;
        private RibbonButton rbutLessDecimals;
        private RibbonSeparator ribbonSeparator1;
        private RibbonButton rbutMoveUp;
        private RibbonButton rbutMoveDown;
        private RibbonGroup rgrpDiagrams;
        private RibbonButton rbutGraph;
        private RibbonButton rbutErrorGraph;
        private RibbonButton rbutSetFlowRate;
        private RibbonButton rbutShowGroups;
        private RibbonButton rbutHideGroups;
        private RibbonSeparator ribbonSeparator2;
        private RibbonButton rbutExpandAll;
        private RibbonSeparator ribbonSeparator3;
        private RibbonButton rbutCalProperties;
        private RibbonButton rbutCollapseAll;
        private RibbonGroup rgrpFunctions;
        private RibbonButton rbutFuncZeroCal;
        private RibbonButton rbutFuncFFCal;
        private RibbonSeparator ribbonSeparator5;
        private RibbonButton rbutUnits;
        private RibbonButton rbutClearCalibration;
        private RibbonSeparator ribbonSeparator4;
        private RibbonButton rbutScaleProperties;
        private C1StatusBar appStatusBar;
        private RibbonToggleButton chkAutoSave;
        private RibbonSeparator ribbonSeparator6;
        private RibbonTextBox txtScaleWeight;
        private RibbonButton butReadScale;
        private RibbonLabel lblProgress;
        private RibbonProgressBar pbarProgress;
        /// <summary>
        /// Grouping grid wrapper; its Grid property is the C1FlexGrid that Show fills and whose
        /// group rows SaveExpandState and LoadExpandState walk.
        /// </summary>
        private global::C1FlexGroup.C1FlexGroup fgMeasurements;
        private RibbonButton rbutClearPointData;
        private RibbonBottomToolBar ribbonBottomToolBar1;
        private RibbonTopToolBar ribbonTopToolBar1;
        private RibbonLabel rlblPIDCurrent;
        private RibbonButton butScaleComHistory;

        private RibbonButton rbutNewFromFile;
        #region constant

        #region key
        // App
        private const String HSecApplication = "Application";
        /// <summary>
        /// Looked up in the shared "Application" section rather than the form section and passed to
        /// every HtmlMessageBox built here to label its buttons.
        /// </summary>
        private const String HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        // form
        private const String HSecForm = "Calibrator";

        /// <summary>
        /// Form title format in which {0} is replaced by the bare file name; message boxes reuse it
        /// as a caption by removing the literal "{0} - " prefix, so the text must keep that exact
        /// prefix for the strip to work.
        /// </summary>
        private const string HKeyFormTitle = "formTitle";

        /// <summary>
        /// Keys in the "Calibrator" section, named after the control they label; the TTip variants
        /// supply tooltips, and SetLanguage reads them all.
        /// </summary>
        private const String HKeyrAppMenu = "rAppMenu";
        private const String HKeyrbutNew = "rbutNew";
        private const String HKeyrbutNewFromFile = "rbutNewFromFile";
        private const String HKeyrbutNewFromFileTTip = "rbutNewFromFileTtip";
        private const String HKeyrbutOpen = "rbutOpen";
        private const String HKeyrbutClearCalibration = "rbutClearCalibration";
        private const String HKeyrbutSave = "rbutSave";
        private const String HKeyrbutSaveAs = "rbutSaveAs";
        private const String HKeyrbutExport = "rbutExport";
        private const String HKeyrbutPrint = "rbutPrint";
        private const String HKeyrbutCalProperties = "rbutCalProperties";
        private const String HKeyrbutScaleProperties = "rbutScaleProperties";
        private const String HKeyrchkAutoSave = "rchkAutoSave";
        private const String HKeyrbutClose = "rbutClose";
        private const String HKeyrgrpMeasControl = "rgrpMeasControl";
        private const String HKeyrbutStart = "rbutStart";
        private const String HKeyrbutStartTTip = "rbutStartTTip";
        /// <summary>
        /// The Stop keys label the rbutAbort button, so a search for an "Abort" key finds nothing.
        /// </summary>
        private const String HKeyrbutStop = "rbutStop";
        private const String HKeyrbutStopTTip = "rbutStopTTip";
        private const String HKeyrgrpMeasPoints = "rgrpMeasPoints";
        private const String HKeyrbutRefresh = "rbutRefresh";
        private const String HKeyrbutRefreshTTip = "rbutRefreshTTip";
        private const String HKeyrbutEdit = "rbutEdit";
        private const String HKeyrbutEditTTip = "rbutEditTTip";
        private const String HKeyrbutAdd = "rbutAdd";
        private const String HKeyrbutAddTTip = "rbutAddTTip";
        private const String HKeyrbutDelete = "rbutDelete";
        private const String HKeyrbutDeleteTTip = "rbutDeleteTTip";
        private const String HKeyrbutCopy = "rbutCopy";
        private const String HKeyrbutCopyTTip = "rbutCopyTTip";
        private const String HKeyrbutPaste = "rbutPaste";
        private const String HKeyrbutPasteTTip = "rbutPasteTTip";
        private const String HKeyrbutClearPointData = "rbutClearPointData";
        private const String HKeyrbutClearPointDataTTip = "rbutClearPointDataTTip";
        private const String HKeyrgrpGroups = "rgrpGroups";
        /// <summary>
        /// The spelling "Goup" must match the key in the localization data exactly, or the tooltip
        /// lookup will not find its text.
        /// </summary>
        private const String HKeyrbutMakeGoupTTip = "rbutMakeGoupTTip";
        private const String HKeyrbutShowGroupsTTip = "rbutShowGroupsTTip";
        private const String HKeyrbutHideGroupsTTip = "rbutHideGroupsTTip";
        private const String HKeyrbutExpandAllTTip = "rbutExpandAllTTip";
        private const String HKeyrbutCollapseAllTTip = "rbutCollapseAllTTip";
        private const String HKeyrbutMoreDecimalsTTip = "rbutMoreDecimalsTTip";
        private const String HKeyrbutLessDecimalsTTip = "rbutLessDecimalsTTip";
        private const String HKeyrbutUnits = "rbutUnits";
        private const String HKeyrbutUnitsTTip = "rbutUnitsTTip";
        private const String HKeyrbutMoveUpTTip = "rbutMoveUpTTip";
        private const String HKeyrbutMoveDownTTip = "rbutMoveDownTTip";
        private const String HKeyrgrpDiagrams = "rgrpDiagrams";
        private const String HKeyrbutGraph = "rbutGraph";
        private const String HKeyrbutGraphTTip = "rbutGraphTTip";
        private const String HKeyrbutErrorGraph = "rbutErrorGraph";
        private const String HKeyrbutErrorGraphTTip = "rbutErrorGraphTTip";

        private const String HKeyrbutSetFlowRate = "rbutSetFlowRate";
        private const String HKeyrbutSetFlowRateTTip = "rbutSetFlowRateTTip";
        private const String HKeyrgrpFunctions = "rgrpFunctions";
        private const String HKeyrbutZeroCalibration = "rbutZeroCalibration";
        private const String HKeyrbutZeroCalibrationTTip = "rbutZeroCalibrationTTip";
        private const String HKeyrbutFFCalibration = "rbutFFCalibration";
        private const String HKeyrbutFFCalibrationTTip = "rbutFFCalibrationTTip";
        private const String HKeylblProgress = "lblProgress";
        private const String HKeylblProgressPreSampling = "lblProgressPreSampling";
        private const String HKeylblProgressOverSampling = "lblProgressOverSampling";
        private const String HKeylblWaitingForRemoteStart = "lblWaitingForRemoteStart";


        /// <summary>
        /// Keys for the grid column captions.
        /// </summary>
        private const String HKeycolNameID = "colNameID";
        private const String HKeycolNameDateTime = "colNameDateTime";
        private const String HKeycolNameType = "colNameType";
        private const String HKeycolNameZero = "colNameZero";
        private const String HKeycolNameFlowFactor = "colNameFlowFactor";
        private const String HKeycolNameSetPoint = "colNameSetPoint";
        private const String HKeycolNameFlowRate = "colNameFlowRate";
        private const String HKeycolNameFlowRatePerc = "colNameFlowRatePerc";
        private const String HKeycolNameBactchCounter = "colNameBactchCounter";
        private const String HKeycolNameMeasured = "colNameMeasured";
        private const String HKeycolNameError = "colNameError";
        private const String HKeycolNameDuration = "colNameDuration";
        private const String HKeycolNameNote = "colNameNote";

        private const String HKeysaveCalibrationTitle = "saveCalibrationTitle";
        private const String HKeyopenCalibrationTitle = "openCalibrationTitle";
        private const String HKeyfilterCalibrationFiles = "filterCalibrationFiles";
        private const String HKeyopenCalibrationTemplateTitle = "openCalibrationTemplateTitle";
        private const String HKeyfilterCalibrationTemplateFiles = "filterCalibrationTemplateFiles";
        private const String HKeyfilterCalibrationExportFiles = "filterCalibrationExportFiles";
        private const String HKeyexportCalibrationTitle = "exportCalibrationTitle";

        /// <summary>
        /// Public so that other classes can fetch the same localized measurement point names.
        /// </summary>
        public const string HKeympNameZeroCal = "mpNameZeroCal";
        public const string HKeympNameBatch = "mpNameBatch";
        public const string HKeympNameBatchUntilFlow = "mpNameBatchUntilFlow";
        public const string HKeympNameMasterTurbineCalibration =
            "mpNameMasterTurbineCalibration";

        /// <summary>
        /// Keys for the measurement status texts shown per point.
        /// </summary>
        private const String HKeymeasStsIdle = "measStsIdle";
        private const String HKeymeasStsExecuting = "measStsExecuting";
        private const String HKeymeasStsSuspended = "measStsSuspended";
        private const String HKeymeasStsFinished = "measStsFinished";
        private const String HKeymeasStsReady = "measStsReady";
        private const String HKeymeasStsError = "measStsError";
        private const String HKeymeasStsAbortedByUser = "measStsAbortedByUser";
        private const String HKeyformGraphTitle = "formGraphTitle";
        private const String HKeyformGraphTitleMulti = "formGraphTitleMulti";

        private const String HKeyerrPointAlreadyMeasured = "errPointAlreadyMeasured";
        private const String HKeyerrAbortedByUser = "errAbortedByUser";
        private const String HKeyerrCouldNotStart = "errCouldNotStart";
        private const String HKeyerrCommReadError = "errCommReadError";
        private const String HKeyerrCommWriteError = "errCommWriteError";
        private const String HKeyerrZeroFlowError = "errZeroFlowError";
        /// <summary>
        /// Format string used in FormClosing with {0} as the file name and {1} as the message of
        /// Measurements.Error.
        /// </summary>
        private const String HKeyerrCouldNotSave = "errCouldNotSave";
        private const String HKeyerrFFDownload = "errFFDownload";
        private const String HKeyerrFileNotFound = "errFileNotFound";


        /// <summary>
        /// Format string filled with the bare file name when asking whether to save changes before
        /// closing.
        /// </summary>
        private const String HKeydlgCalibrationChangedSave = "dlgCalibrationChangedSave";
        private const String HKeydlgDeleteMeasPointConfirmData =
            "dlgDeleteMeasPointConfirmData";
        private const String HKeydlgDeleteMeasPointConfirm =
            "dlgDeleteMeasPointConfirm";
        private const String HKeydlgNewCalibrationQuestion =
            "dlgNewCalibrationQuestion";

        private const String HKeyrepDialogTitle = "repDialogTitle";

        private const String HKeydlgClearCalibrationQuestion =
            "dlgClearCalibrationQuestion";
        private const String HKeydlgClearPointCalibrationDataQuestion =
            "dlgClearPointCalibrationDataQuestion";

        /// <summary>
        /// Key for the text behind untitled documents.
        /// </summary>
        private const String HKeytxtUntitledCal = "txtUntitledCal";

        private const String HKeyZeroCalDialogTitle = "ZeroCalDialogTitle";
        private const String HKeyerrNoZeroCalSelected = "errNoZeroCalSelected";
        private const String HKeymsgZeroCalStatistics = "msgZeroCalStatistics";
        private const String HKeymsgStatCount = "msgStatCount";
        private const String HKeymsgStatAverage = "msgStatAverage";
        private const String HKeymsgStatRange = "msgStatRange";
        private const String HKeymsgStatStdDev = "msgStatStdDev";
        private const String HKeymsgDoYouWantToDownload = "msgDoYouWantToDownload";
        private const String HKeymsgZeroModified = "msgZeroModified";
        private const String HKeymsgZeroNoReply = "msgZeroNoReply";

        private const String HKeyFFCalDialogTitle = "FFCalDialogTitle";
        private const String HKeymsgFFCalStatistics = "msgFFCalStatistics";
        private const String HKeymsgFFStatCount = "msgFFStatCount";
        private const String HKeymsgFFStatAverage = "msgFFStatAverage";
        private const String HKeymsgFFStatRange = "msgFFStatRange";
        private const String HKeymsgFFStatStdDev = "msgFFStatStdDev";
        private const String HKeymsgFFStatOldFF = "msgFFStatOldFF";
        private const String HKeymsgFFDoYouWantToDownload = "msgFFDoYouWantToDownload";
        private const String HKeyerrNoBatchSelected = "errNoBatchSelected";
        private const String HKeymsgFFModified = "msgFFModified";
        private const String HKeymsgFFNoReply = "msgFFNoReply";
        private const String HKeymsgPW4Level = "msgPW4Level";
        private const String HKeymsgNoStdDev = "msgNoStdDev";
        private const String HKeymsgVolumeNote = "msgVolumeNote";
        private const String HKeymsgRepeatPIDChanges = "msgRepeatPIDChanges";

        private const String HKeylblScaleText = "lblScaleText";
        private const String HKeylblScaleTextTTip = "lblScaleTextTTip";
        private const String HkeybutScaleComHistoryTTip = "butScaleComHistoryTTip";
        private const String HKeylblScaleError = "lblScaleError";
        private const String HKeymsgScaleOverflow = "msgScaleOverflow";

        /// <summary>
        /// Key for the text that Show collects for each measurement point that could not be
        /// converted into a grid row.
        /// </summary>
        private const String HKeyerrShowMeasPoint = "errShowMeasPoint";

        private const String HKeyerrGraphFormTitle = "errGraphFormTitle";
        private const String HKeyerrGraphTitle = "errGraphTitle";
        private const String HKeyerrGraphXAxisTitle = "errGraphXAxisTitle";
        private const String HKeyerrGraphYAxisTitle = "errGraphYAxisTitle";
        #endregion key

        /// <summary>
        /// Numeric item identifiers exposed as public constants so that other classes can refer to
        /// them by name.
        /// </summary>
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
        private const double DEFVAL_BUOYANCY_FACTOR = 0.00124;
        private const int DEFVAL_MAXDECIMALS = 8;

        /// <summary>
        /// Extensions are stored without a leading dot.
        /// </summary>
        private const string defCalibrationFileExtension = "calx";
        private const string defCalibrationExcelExtension = "xls";
        #endregion constant

        #region コンストラクタ/デストラクタ
        /// <summary>
        /// InitializeComponent must run first so that the ribbon and grid exist; Transmitter must
        /// be set before the WSD9Measurements is built from it, and the data table is created here
        /// so that Load can call Show straight away.
        /// </summary>
        public WSD9FormCalibrator(IWSD9Transmitter txm, WSD9Localizer localizer,
            WSD9Settings settings, string fileName)
        {
            InitializeComponent();
            Transmitter = txm;
            Localizer = localizer;
            Settings = settings;
            // The measurements object gets the same localizer and settings as the form, and the
            // fileName argument becomes its FileName.
            Measurements = new WSD9Measurements(Transmitter);
            Measurements.FileName = fileName;
            Measurements.Localizer = localizer;
            Measurements.Settings = settings;

            // Counter that GetUntitledFileName can use for untitled documents; it starts at zero
            // for each new window.
            UntitledCount = 0;
            DataTable = CreateDataTable();
        }
        #endregion コンストラクタ/デストラクタ

        #region イベントハンドラ
        //*****************************************************************************
        //	イベントハンドラ
        //*****************************************************************************

        /******************************************************************************
         概要 ：Formの呼び出しでFormを初期化
         作成 ：2016/07/06
        *******************************************************************************/
        private void WSD9FormCalibrator_Load(object sender, EventArgs e)
        {
            // Flag held true only while the load steps run, so handlers can tell initialization
            // apart from user actions.
            FormLoad = true;
            Settings.LoadRibbonQatMeterCalibrator(ribbonMain);
            Settings.LoadWindowPosition(this);
            // Subscribed here and removed again in FormClosed, so the settings object does not
            // keep calling a closed form.
            Settings.OnThemeChanged += Settings_OnThemeChanged;
            // Theme, thread culture and all localized texts are applied before the grid is filled,
            // so column captions and number formats come out in the chosen culture.
            ChangeTheme();
            InitializeRecentDocumentList();
            Transmitter.ReadPassword();
            // With no recent documents, the measurements given to the constructor are shown at
            // once and the title is refreshed; otherwise the grid is not filled here and only the
            // untitled counter is reset.
            if (RecentDocumentList.Count == 0)
            {
                Show(Measurements, fgMeasurements.Grid, DataTable);
                Text = GetFormTitle();
            }
            else
            {
                UntitledCount = 0;
            }

            FormLoad = false;
        }
        ///**
        //@return
        //	起動用途：Form クローズ前の処理
        //	作成日 ：2016/06/01
        //	＊引数：
        //	　・sender 
        //	　・e 
        //*/
        private void WSD9FormCalibrator_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            // Closing goes ahead without a prompt when nothing has changed.
            if (Measurements.Changed)
            {
                HtmlMessageBox msgBox =
                    new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string sText = string.Format(GetText(HKeydlgCalibrationChangedSave),
                            Path.GetFileName(Measurements.FileName));
                // Caption example: a title format "{0} - Calibrator" becomes "Calibrator".
                string sCaption = GetText(HKeyFormTitle).Replace("{0} - ", "");

                // Yes saves, No discards, and any other answer (Cancel or the dialog closed) keeps
                // the form open.
                switch (msgBox.Show(this, sText, sCaption,
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        // An untitled document has no file to save to, so Save As is shown; if it
                        // reports failure or is cancelled, the close is cancelled.
                        if (Measurements.Untitled)
                        {
                            e.Cancel = !SaveAs();
                        }
                        else if (!Save())
                        {
                            msgBox =
                                new HtmlMessageBox(
                                    GetTextApp(HKeybutMsgBoxButtonNames));
                            sText = string.Format(GetText(HKeyerrCouldNotSave),
                                        Path.GetFileName(Measurements.FileName),
                                        Measurements.Error.Message);
                            sCaption =
                                GetText(HKeyFormTitle)
                                    .Replace("{0} - ", "");

                            msgBox.Show(this, sText, sCaption, MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

                            e.Cancel = !SaveAs();
                        }
                        else
                        {
                            e.Cancel = false;
                        }
                        break;

                    case DialogResult.No:
                        e.Cancel = false;
                        break;

                    // Cancel and every other result stop the close, so unsaved data is kept.
                    default:
                        e.Cancel = true;
                        break;
                }
            }
        }
        /******************************************************************************
         概要 ：FormCloseアクション
         作成 ：2016/07/06
        *******************************************************************************/
        private void WSD9FormCalibrator_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing the handler first means a theme change fired during the rest of the
            // teardown no longer reaches this form.
            Settings.OnThemeChanged -= Settings_OnThemeChanged;
            Settings.SaveWindowPosition(this);
            // Recent documents and the quick access toolbar layout are persisted on every close,
            // whether or not data was saved.
            RecentDocumentList.SaveRecentDocuments();
            Settings.SaveRibbonQatMeterCalibrator(ribbonMain);
            // Each child window opened from this form is closed with it, so none outlives its
            // document.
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

            // Each scale is disabled before its port is closed, so it stops working before the
            // port goes away.
            if (Measurements.Scales != null)
            {
                foreach (IWSD9Scale scale in Measurements.Scales)
                {
                    scale.Enabled = false;
                    scale.CloseComPort();
                }
            }
        }
        #endregion イベントハンドラ

        #region Localise & Settings
        /// <summary>
        /// Runs from ChangeTheme both at load and on each theme change, so every visible text is
        /// reassigned from the localizer each time.
        /// </summary>
        private void SetLanguage()
        {
            Text = GetFormTitle();

            rAppMenu.Text = GetText(HKeyrAppMenu);
            rbutNew.Text = GetText(HKeyrbutNew);
            rbutNewFromFile.Text = GetText(HKeyrbutNewFromFile);
            rbutNewFromFile.ToolTip = GetText(HKeyrbutNewFromFileTTip);
            rbutOpen.Text = GetText(HKeyrbutOpen);
            rbutClearCalibration.Text = GetText(HKeyrbutClearCalibration);
            rbutSave.Text = GetText(HKeyrbutSave);
            rbutSaveAs.Text = GetText(HKeyrbutSaveAs);
            rbutExport.Text = GetText(HKeyrbutExport);
            rbutPrint.Text = GetText(HKeyrbutPrint);
            rbutCalProperties.Text = GetText(HKeyrbutCalProperties);
            rbutScaleProperties.Text = GetText(HKeyrbutScaleProperties);
            rbutClose.Text = GetText(HKeyrbutClose);
            rgrpMeasControl.Text = GetText(HKeyrgrpMeasControl);
            rbutStart.Text = GetText(HKeyrbutStart);
            rbutStart.ToolTip = GetText(HKeyrbutStartTTip);
            // The abort button shows the Stop texts.
            rbutAbort.Text = GetText(HKeyrbutStop);
            rbutAbort.ToolTip = GetText(HKeyrbutStopTTip);
            rgrpMeasPoints.Text = GetText(HKeyrgrpMeasPoints);
            rbutRefresh.Text = GetText(HKeyrbutRefresh);
            rbutRefresh.ToolTip = GetText(HKeyrbutRefreshTTip);
            rbutEdit.Text = GetText(HKeyrbutEdit);
            rbutEdit.ToolTip = GetText(HKeyrbutEditTTip);
            rbutAdd.Text = GetText(HKeyrbutAdd);
            rbutAdd.ToolTip = GetText(HKeyrbutAddTTip);
            rbutDelete.Text = GetText(HKeyrbutDelete);
            rbutDelete.ToolTip = GetText(HKeyrbutDeleteTTip);
            rbutCopy.Text = GetText(HKeyrbutCopy);
            rbutCopy.ToolTip = GetText(HKeyrbutCopyTTip);
            rbutPaste.Text = GetText(HKeyrbutPaste);
            rbutPaste.ToolTip = GetText(HKeyrbutPasteTTip);
            rbutClearPointData.Text = GetText(HKeyrbutClearPointData);
            rbutClearPointData.ToolTip = GetText(HKeyrbutClearPointDataTTip);
            rgrpGroups.Text = GetText(HKeyrgrpGroups);
            rbutMakeGroup.ToolTip = GetText(HKeyrbutMakeGoupTTip);
            rbutShowGroups.ToolTip = GetText(HKeyrbutShowGroupsTTip);
            rbutHideGroups.ToolTip = GetText(HKeyrbutHideGroupsTTip);
            rbutExpandAll.ToolTip = GetText(HKeyrbutExpandAllTTip);
            rbutCollapseAll.ToolTip = GetText(HKeyrbutCollapseAllTTip);
            rbutMoreDecimals.ToolTip = GetText(HKeyrbutMoreDecimalsTTip);
            rbutLessDecimals.ToolTip = GetText(HKeyrbutLessDecimalsTTip);
            rbutUnits.Text = GetText(HKeyrbutUnits);
            rbutUnits.ToolTip = GetText(HKeyrbutUnitsTTip);
            rbutMoveUp.ToolTip = GetText(HKeyrbutMoveUpTTip);
            rbutMoveDown.ToolTip = GetText(HKeyrbutMoveDownTTip);
            rgrpDiagrams.Text = GetText(HKeyrgrpDiagrams);
            rbutGraph.Text = GetText(HKeyrbutGraph);
            rbutGraph.ToolTip = GetText(HKeyrbutGraphTTip);
            rbutErrorGraph.Text = GetText(HKeyrbutErrorGraph);
            rbutErrorGraph.ToolTip = GetText(HKeyrbutErrorGraphTTip);
            rbutSetFlowRate.Text = GetText(HKeyrbutSetFlowRate);
            rbutSetFlowRate.ToolTip = GetText(HKeyrbutSetFlowRateTTip);
            rgrpFunctions.Text = GetText(HKeyrgrpFunctions);
            rbutFuncZeroCal.Text = GetText(HKeyrbutZeroCalibration);
            rbutFuncZeroCal.ToolTip = GetText(HKeyrbutZeroCalibrationTTip);
            rbutFuncFFCal.Text = GetText(HKeyrbutFFCalibration);
            rbutFuncFFCal.ToolTip = GetText(HKeyrbutFFCalibrationTTip);
            // The progress format is filled with 0 and 10 as starting values; a format such as
            // "{0} / {1}" would read "0 / 10".
            lblProgress.Text = string.Format(GetText(HKeylblProgress), 0, 10);
            chkAutoSave.Text = GetText(HKeyrchkAutoSave);
            // The read scale button starts with no text, and ControlScaleDisplay(false, false)
            // sets the initial scale display state.
            butReadScale.Text = string.Empty;
            butReadScale.ToolTip = GetText(HKeylblScaleTextTTip);
            butScaleComHistory.ToolTip = GetText(HkeybutScaleComHistoryTTip);
            ControlScaleDisplay(false, false);
        }
        /**
@return 
    起動用途：Form Title の取得
    作成日 ：2016/06/20
*/
        private String GetFormTitle()
        {
            // The file name of the measurements is preferred; the untitled name is used when
            // Measurements is null or has no file name.
            string filepath = "";

            if (Measurements != null && !String.IsNullOrEmpty(Measurements.FileName))
            {
                filepath = Measurements.FileName;
            }
            else
            {
                filepath = GetUntitledFileName();
            }
            // Only the file part goes into the title, so "D:\cal\run1.calx" with the format "{0} -
            // Calibrator" gives "run1.calx - Calibrator".
            return String.Format(GetText(HKeyFormTitle), Path.GetFileName(filepath));
        }

        private String GetText(String key)
        {
            // Form texts come from the "Calibrator" section, so every HKey constant except the
            // button names key must exist there.
            return Localizer.GetText(HSecForm, key);
        }

        private String GetTextApp(String key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // The current thread's culture is replaced with the one from the settings, which
            // changes how numbers and dates are formatted for every later formatting call on this
            // thread, not just in this form.
            Thread.CurrentThread.CurrentCulture =
                new System.Globalization.CultureInfo(Settings.UICultureName);
            SetLanguage();
        }
        #endregion Localise & Settings

        #region Public Methods
        //*****************************************************************************
        //	Public Methods
        //*****************************************************************************

        /// <summary>
        /// Show document
        /// </summary>
        /// <param name="measurements"></param>
        /// <param name="grid"></param>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        public bool Show(WSD9Measurements measurements, C1FlexGrid grid,
            DataTable dataTable)
        {
            // Returns false without touching the grid when any argument is null; otherwise returns
            // true, even if some points could not be shown.
            bool result = false;
            // Check
            if ((measurements == null) || (grid == null) || (dataTable == null))
            {
                return result;
            }
            // Show data
            SaveExpandState();
            // Expanded group keys are saved before the rows are cleared, because rebuilding the
            // table discards the group nodes; BeginUpdate suspends repainting until EndUpdate.
            grid.BeginUpdate();
            dataTable.Rows.Clear();
            StringBuilder sb = new StringBuilder();
            // Each point gets a fresh row, and the row is added only when UpdateMeasurementPoint
            // reports success; failed points are left out and noted for the warning.
            foreach (IWSD9Measurement measPoint in measurements)
            {
                DataRow row = dataTable.NewRow();
                if (UpdateMeasurementPoint(measPoint, row, false))
                {
                    dataTable.Rows.Add(row);
                }
                else
                {
                    // The first note is written without a separator, so the text never starts with
                    // one.
                    if (sb.Length == 0)
                    {
                        sb.AppendFormat("{0}",
                                        GetText(HKeyerrShowMeasPoint),
                                        measPoint.Index + 1);
                    }
                    else
                    {
                        // The doubled braces are format escapes that write a literal "{BR}"
                        // between notes; two failed points give "text{BR}text".
                        sb.AppendFormat("{{BR}}{0}", GetText(HKeyerrShowMeasPoint),
                                        measPoint.Index + 1);
                    }
                }
                row = null;
            }
            // Binding, formatting and grouping must run in this order, because grouping works on
            // the bound rows and the column sizes depend on the formatted and grouped content.
            grid.DataSource = DataTable;
            SetGridFormat(grid);
            GroupMeasurementPoints("");
            // Every column from the first to the last is sized to its content with no extra space,
            // and ExtendLastCol then stretches the last one to fill the grid width.
            grid.AutoSizeCols(0, grid.Cols.Count - 1, 0);
            grid.ExtendLastCol = true;
            // Expansion is restored only after GroupMeasurementPoints has built the new group
            // rows, because before that there are no nodes to expand.
            LoadExpandState();
            grid.Focus();
            grid.EndUpdate();
            // Control buttons
            ControlButtons();
            // show error and return
            if (sb.Length > 0)
            {
                // The warning is shown only after the grid has been repainted and the buttons
                // updated, so the data that did load is visible behind the dialog.
                HtmlMessageBox msgBox =
                    new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                String sCaption = GetText(HKeyFormTitle).Replace("{0} - ", "");
                msgBox.Show(this, sb.ToString(), sCaption, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                msgBox.Close();
            }
            result = true;
            return result;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Remember which group rows are expanded
        /// </summary>
        private void SaveExpandState()
        {
            // The list is created on first use and cleared on each call, so it holds only the
            // state from just before the latest rebuild.
            if (ExpandedRows == null)
            {
                ExpandedRows = new List<string>();
            }
            ExpandedRows.Clear();
            foreach (Row gridRow in fgMeasurements.Grid.Rows)
            {
                // Group rows are recognized as rows with a node but no bound data row; only
                // expanded ones are recorded, keyed by the text of their node data.
                if (gridRow.DataSource == null && gridRow.Node != null &&
                    gridRow.Node.Expanded)
                {
                    // Two groups whose node data give the same text share one entry, so both are
                    // treated as expanded on restore.
                    ExpandedRows.Add(gridRow.Node.Data.ToString());
                }
            }
        }

        /// <summary>
        /// Restore the expanded state of the group rows
        /// </summary>
        private void LoadExpandState()
        {
            // Every group row takes its state from IsExpandedRow, so groups it reports as not
            // expanded, new groups among them, end up collapsed.
            foreach (Row gridRow in fgMeasurements.Grid.Rows)
            {
                if (gridRow.DataSource == null && gridRow.Node != null)
                {
                    gridRow.Node.Expanded = IsExpandedRow(gridRow);
                }
            }
        }
        #endregion Private Methods
    }
}
