/*
 * Runs a transmitter phase-response test as a WinForms user control: an optional series of zero
 * calibrations, then a sweep of simulator phase set points each recorded by a data logger, an
 * optional slope correction written to the transmitter, and a closing series of zero calibrations
 * whose shift from the start series is qualified. Each step ends in an asynchronous callback or
 * helper event that files the value into a WSD9FPValues set, draws it at the grid cell
 * CreateNewTest assigned, and starts the next step, while State records which step is running.
 * HandleButtons and HandleTesterFormMenu derive button, progress and menu availability from State
 * after each transition. CreateNewTest, called by InitializeTest and StartTest, must run before
 * results are saved, loaded, shown or exported, because it builds every result set and fixes its
 * grid position. SaveTest, LoadTest, ShowTestData and CreateExelReport carry the same sets to XML,
 * back to the grid, and into an Excel sheet.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using TelsaVan;
using static TelsaVan.WSD9AsyncCom;
using C1.Win.C1InputPanel;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.C1Excel;
using SolsaVio;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester.TestPhaseResponse
{
  /// <summary>
  /// Implements IWSD9TransmitterTest; completion, user aborts and communication failures are
  /// reported to subscribers through OnTestFinished, OnTestAborted and OnTestComError.
  /// </summary>
  public class WSD9TestPhaseResponse : UserControl, IWSD9TransmitterTest
  {
    #region Private Types
    /// <summary>
    /// Grid column indices of the zero-calibration section, which reuses columns 1 to 4 of the same
    /// grid as PhaseColIdEnum. Count (5) is used as the last column of the section's merged header,
    /// so that header reaches the Note column.
    /// </summary>
    private enum ZCalColIdEnum
    {
      Fixed = 0,
      Run,
      BeforeTest,
      AfterTest,
      ZeroShift,
      Count,
    }

    /// <summary>
    /// Grid column indices of the phase-response section; Count (6) sets the total column count of
    /// fgResults, and column 0 is the fixed row-number column. The Excel report subtracts 1 from
    /// these indices, so its columns start at 0 without the fixed column.
    /// </summary>
    private enum PhaseColIdEnum
    {
      Fixed = 0,
      Run,
      Simulator,
      Transmitter,
      Error,
      Note,
      Count
    }

    /// <summary>
    /// Step of the test sequence. The Run states mark asynchronous work in progress, Ready means
    /// every step completed, and AbortedByUser is set by Abort. TestState, HandleButtons and
    /// HandleTesterFormMenu each map these values onto their own coarser view.
    /// </summary>
    public enum StateEnum
    {
      Idle,
      RunStartZeroCalibration,
      ShowStartZeroCalResults,
      RunPhaseTest,
      ShowPhaseTestResults,
      RunEndZeroCalibration,
      ShowEndZeroCalResults,
      Ready,
      AbortedByUser,
    }

    #endregion

    #region Private Constants
    /// <summary>
    /// Localizer section and key names used by GetText, GetTextApp and GetTextTestNames; HSecForm
    /// selects this control's section and HSecApplication the shared application section.
    /// </summary>
    private const string HSecApplication = "Application";
    private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
    private const string HSecForm = "WSD9TestPhaseResponse";
    private const string HKeyheadZeroCal = "headZeroCal";
    private const string HKeyheadRun = "headRun";
    private const string HKeyheadBeforeTest = "headBeforeTest";
    private const string HKeyheadAfterTest = "headAfterTest";
    private const string HKeyheadDifference = "headDifference";
    private const string HKeyheadState = "headState";
    private const string HKeyheadNote = "headNote";
    private const string HKeyheadAverage = "headAverage";
    private const string HKeyheadRange = "headRange";
    private const string HKeyheadStd = "headStd";
    private const string HKeyheadPhaseResponse = "headPhaseResponse";
    private const string HKeyheadSimulator = "headSimulator";
    private const string HKeyheadTransmitter = "headTransmitter";
    private const string HKeyheadError = "headError";
    private const string HKeyheadOmegaC = "headOmegaC";
    private const string HKeyinfoZeroCalProgress = "infoZeroCalProgress";
    private const string HKeybutStartTTip = "butStartTTip";
    private const string HKeybutAbortTTip = "butAbortTTip";
    private const string HKeymsgConfirmAbort = "msgConfirmAbort";
    private const string HKeymsgAborted = "msgAborted";
    private const string HKeymsgCommError = "msgCommError";
    private const string HKeymsgZCalStartError = "msgZCalStartError";
    private const string HKeymsgDownloadOmegaC = "msgDownloadOmegaC";
    private const string HKeymsgDownloadOmegaCTitle = "msgDownloadOmegaCTitle";
    private const string HKeymsgDownloadOmegaAutoStart = "msgDownloadOmegaAutoStart";
    private const string HKeyinfoPhaseResponseProgress = "infoPhaseResponseProgress";
    private const string HKeyfrmOffsetCorrelation = "frmOffsetCorrelation";
    private const string HKeyfrmRangeStdDev = "frmRangeStdDev";
    private const string HKeynameQualification = "nameQualification";
    private const string HKeyqualificationPassed = "qualificationPassed";
    private const string HKeyqualificationFailed = "qualificationFailed";
    private const string HKeyqualificationNot = "qualificationNot";
    private const string HSecTestsNames = "WSD9TransmitterTests";
    private const string HKeyTestName = "groupPhaseResponse";

    /// <summary>
    /// Item identifiers passed to Items.GetItem of the transmitter and simulator in CreateNewTest;
    /// itmIDTxmPhase is also the only item the data logger records, which is why
    /// SavePhaseResponseResult reads statistics index 0.
    /// </summary>
    private const int itmIDSimPhase = 30;
    private const int itmIDTxmZeroPhase = 20;
    private const int itmIDTxmPhase = 33;
    private const int itmIDTxmPhaseCorrection = 44;
    private const int defDimPercentage = 11;
    private const int defUnitPercentage = 1;
    private const int defUnitDecimals = 2;

    /// <summary>
    /// XML element names under the test node; SaveTest and LoadTest must use the same key for each
    /// set, so a change here affects both.
    /// </summary>
    private const string XKEY_StartZeroResults = "StartZeroResults";
    private const string XKEY_EndZeroResults = "EndZeroResults";
    private const string XKEY_ZeroShiftResults = "ZeroShiftResults";
    private const string XKEY_PhaseSetPoints = "PhaseSetPoints";
    private const string XKEY_PhaseResults = "PhaseResults";
    private const string XKEY_PhaseErrors = "PhaseErrors";
    private const string XKEY_TxmPhaseCorrection = "TxmPhaseCorrection";
    private const string XKEY_LinearityQualification = "LinearityQualification";
    private const string XKEY_ZeroShiftQualification = "ZeroShiftQualification";

    /// <summary>
    /// Names of the cell styles CreateNewTest registers in fgResults; ShowQualification looks the
    /// passed, failed and not-qualified styles up again by these names.
    /// </summary>
    private const string styleNameGroups = "styleGroups";
    private const string styleNameHeader = "styleHeader";
    private const string styleNameRight = "styleRight";
    private const string styleNamePassed = "stylePassed";
    private const string styleNameFailed = "styleFailed";
    private const string styleNameNotQualified = "styleNotQualified";

    /// <summary>
    /// Interval of the WaitTimer that pauses between zeroing the simulator phase and reading the
    /// transmitter phase when no start zero calibration is configured; Timer intervals are in
    /// milliseconds.
    /// </summary>
    private const int DefaultZeroPhaseWaitTime = 5000; //5 Sekunden;
    #endregion

    #region Locale Texts

    /// <summary>
    /// Applies localized tooltips to the two buttons; ChangeTheme calls it after switching the
    /// thread culture.
    /// </summary>
    public void SetLanguage()
    {
      butAbort.ToolTipText = GetText(HKeybutAbortTTip);
      butStart.ToolTipText = GetText(HKeybutStartTTip);
    }

    /// <summary>
    /// Looks a text up in this control's section of the localizer reached through
    /// TesterForm.TransmitterTests, so TesterForm must be set before any text is requested.
    /// </summary>
    private string GetText(string key)
    {
      return TransmitterTests.Localizer.GetText(HSecForm, key);
    }

    /// <summary>
    /// Looks a text up in the section holding test names; CreateExelReport uses it for the report
    /// title.
    /// </summary>
    private string GetTextTestNames(string key)
    {
      return TransmitterTests.Localizer.GetText(HSecTestsNames, key);
    }

    /// <summary>
    /// Looks a text up in the application-wide section, used here for the message-box button
    /// captions.
    /// </summary>
    private string GetTextApp(string key)
    {
      return TransmitterTests.Localizer.GetText(HSecApplication, key);
    }

    #endregion

    #region Construction

    /// <summary>
    /// Builds the child controls only; result sets, items and grid layout are created later by
    /// InitializeTest, once TesterForm is set.
    /// </summary>
    public WSD9TestPhaseResponse()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Disposes the component container when called from code rather than from a finalizer, then
    /// lets the base class dispose the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout of the control: a sizer fills it and holds the button panel at the top, the results
    /// grid in the middle, and the progress label and bar side by side at the bottom. The Click
    /// events of the two buttons are wired here to butStart_Click and butAbort_Click.
    /// </summary>
    private void InitializeComponent()
    {
      sizerMisc = new C1.Win.C1Sizer.C1Sizer();
      pbarProgress = new System.Windows.Forms.ProgressBar();
      lblProgress = new C1.Win.C1Input.C1Label();
      fgResults = new C1.Win.C1FlexGrid.C1FlexGrid();
      panButtons = new C1.Win.C1InputPanel.C1InputPanel();
      butStart = new C1.Win.C1InputPanel.InputButton();
      butAbort = new C1.Win.C1InputPanel.InputButton();
      ((System.ComponentModel.ISupportInitialize)sizerMisc).BeginInit();
      sizerMisc.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)lblProgress).BeginInit();
      ((System.ComponentModel.ISupportInitialize)fgResults).BeginInit();
      ((System.ComponentModel.ISupportInitialize)panButtons).BeginInit();
      SuspendLayout();
      // 
      // sizerMisc
      // 
      sizerMisc.Controls.Add(pbarProgress);
      sizerMisc.Controls.Add(lblProgress);
      sizerMisc.Controls.Add(fgResults);
      sizerMisc.Controls.Add(panButtons);
      sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
      sizerMisc.GridDefinition = "8.8:False:True;84:False:False;4:False:True;\t48.9090909090909:False:False;48.9090909090909:False:False;";
      sizerMisc.Location = new System.Drawing.Point(0, 0);
      sizerMisc.Name = "sizerMisc";
      sizerMisc.Size = new System.Drawing.Size(550, 500);
      sizerMisc.TabIndex = 0;
      sizerMisc.Text = "c1Sizer1";
      // 
      // pbarProgress
      // 
      pbarProgress.Location = new System.Drawing.Point(277, 476);
      pbarProgress.Name = "pbarProgress";
      pbarProgress.Size = new System.Drawing.Size(269, 20);
      pbarProgress.TabIndex = 3;
      // 
      // lblProgress
      // 
      lblProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
      lblProgress.Location = new System.Drawing.Point(4, 476);
      lblProgress.Name = "lblProgress";
      lblProgress.Size = new System.Drawing.Size(269, 20);
      lblProgress.TabIndex = 2;
      lblProgress.Tag = null;
      lblProgress.Text = "Progress info:";
      lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      lblProgress.TextDetached = true;
      // 
      // fgResults
      // 
      fgResults.AutoClipboard = true;
      fgResults.ColumnInfo = "5,1,0,0,0,95,Columns:2{AllowSorting:False;AllowDragging:False;AllowEditing:False;}\t";
      fgResults.ExtendLastCol = true;
      fgResults.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      fgResults.Location = new System.Drawing.Point(4, 52);
      fgResults.Name = "fgResults";
      fgResults.Rows.Count = 2;
      fgResults.Rows.DefaultSize = 19;
      fgResults.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      fgResults.Size = new System.Drawing.Size(542, 420);
      fgResults.TabIndex = 1;
      // 
      // panButtons
      // 
      panButtons.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
      panButtons.CapturedElement = null;
      panButtons.Font = new System.Drawing.Font("Segoe UI", 9F);
      panButtons.Items.Add(butStart);
      panButtons.Items.Add(butAbort);
      panButtons.Location = new System.Drawing.Point(4, 4);
      panButtons.Margin = new System.Windows.Forms.Padding(0);
      panButtons.Name = "panButtons";
      panButtons.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
      panButtons.Size = new System.Drawing.Size(542, 44);
      panButtons.TabIndex = 0;
      panButtons.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
      // 
      // butStart
      // 
      butStart.Break = C1.Win.C1InputPanel.BreakType.None;
      butStart.Image = global::GalvoRo.Properties.Resources.clockstart;
      butStart.Name = "butStart";
      butStart.Click += new System.EventHandler(butStart_Click);
      // 
      // butAbort
      // 
      butAbort.Break = C1.Win.C1InputPanel.BreakType.None;
      butAbort.Image = global::GalvoRo.Properties.Resources.Error_32x32;
      butAbort.Name = "butAbort";
      butAbort.Click += new System.EventHandler(butAbort_Click);
      // 
      // WSD9TestPhaseResponse
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(sizerMisc);
      Name = "WSD9TestPhaseResponse";
      Size = new System.Drawing.Size(550, 500);
      ((System.ComponentModel.ISupportInitialize)sizerMisc).EndInit();
      sizerMisc.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)lblProgress).EndInit();
      ((System.ComponentModel.ISupportInitialize)fgResults).EndInit();
      ((System.ComponentModel.ISupportInitialize)panButtons).EndInit();
      ResumeLayout(false);
    }

    #endregion

    #region Members
    /// <summary>
    /// Container for designer components; Dispose only disposes it when it is not null.
    /// </summary>
    private IContainer components;
    private C1.Win.C1Sizer.C1Sizer sizerMisc;
    private C1.Win.C1InputPanel.C1InputPanel panButtons;
    private C1.Win.C1InputPanel.InputButton butStart;
    private C1.Win.C1InputPanel.InputButton butAbort;
    private C1.Win.C1FlexGrid.C1FlexGrid fgResults;
    private System.Windows.Forms.ProgressBar pbarProgress;
    private C1.Win.C1Input.C1Label lblProgress;

    #endregion

    #region Local Functions

    /// <summary>
    /// Set to true when a start zero calibration begins or when the transmitter zero phase has been
    /// written in the zero-phase chain; no method in this control sets it back to false.
    /// </summary>
    public bool Changed { get; set; }
    /// <summary>
    /// Applies the tester's window theme and switches the current thread's culture to the
    /// configured UI culture, which then governs number formatting of the ToString calls used for
    /// grid and label text, before the localized texts are applied.
    /// </summary>
    private void ChangeTheme()
    {
      TransmitterTests.Settings.SetWindowTheme(this);
      System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(TransmitterTests.Settings.UICultureName);
      SetLanguage();
    }

    /// <summary>
    /// Prepares the control for display: theme and language first, so the headers built by
    /// CreateNewTest are localized, then the grid and result sets, then button states. FormLoading
    /// is true only while these steps run.
    /// </summary>
    public void InitializeTest()
    {
      FormLoading = true;
      ChangeTheme();
      CreateNewTest();
      HandleButtons();
      FormLoading = false;
    }

    /// <summary>
    /// Rebuilds the whole results grid and every result set from the current setup. It resets the
    /// base values of the four items, creates new zero and phase result sets, and gives each value
    /// the row and column where it is later drawn, so ShowResult, ShowFPValue and ShowQualification
    /// need no layout knowledge of their own. A setup test must be present, because Setup is read
    /// without a null check.
    /// </summary>
    private void CreateNewTest()
    {
      CellStyle groupStyle = null;
      CellStyle headerStyle = null;
      CellStyle rightStyle = null;
      CellStyle passedStyle = null;
      CellStyle failedStyle = null;
      CellStyle notQualifiedStyle = null;

      int idx = 0;

      // Fetched on every rebuild, so changes made in the setup test take effect in the next run.
      Setup = GetSetup();

      // Base values are reset before each run: zero phase and phase to 0, phase correction to 1
      // and simulator phase to 0. StartTest writes this zero phase to the transmitter when no
      // start calibration is configured.
      TxmZeroPhase = Transmitter.Items.GetItem(itmIDTxmZeroPhase);
      TxmZeroPhase.BaseValue = (double)0;

      TxmPhase = Transmitter.Items.GetItem(itmIDTxmPhase);
      TxmPhase.BaseValue = (double)0;

      TxmPhaseCorrection = Transmitter.Items.GetItem(itmIDTxmPhaseCorrection);
      TxmPhaseCorrection.BaseValue = (double)1;

      SimPhase = Simulator.Items.GetItem(itmIDSimPhase);
      SimPhase.BaseValue = (double)0;

      // Qualification values are recreated for each run, so verdicts of an earlier run do not
      // carry into Qualification.
      LinearityQualification = new WSD9FPValue(Transmitter, 0, 0, 0);
      ZeroShiftQualification = new WSD9FPValue(Transmitter, 0, 0, 0);

      fgResults.AllowEditing = false;
      fgResults.AllowSorting = AllowSortingEnum.None;
      // Only the letter header row remains; every later row is appended one at a time, and idx
      // tracks the index of the last appended row.
      fgResults.Rows.Count = 1;
      fgResults.Rows.Fixed = 1;
      // Six columns: the fixed numbering column plus Run, Simulator, Transmitter, Error and Note;
      // the zero-calibration section uses columns 1 to 4 of the same grid.
      fgResults.Cols.Count = (int)PhaseColIdEnum.Count;
      fgResults.Cols.Fixed = 1;
      fgResults.Styles.Normal.WordWrap = true;
      // Free merging lets MergeCells join adjacent cells of a group header row once that row
      // allows merging.
      fgResults.AllowMerging = AllowMergingEnum.Free;


      // Styles for group headers, column headers, right-aligned labels and the three qualification
      // outcomes; ShowQualification reads the last three back by name.
      groupStyle = fgResults.Styles.Add(styleNameGroups);
      groupStyle.TextAlign = TextAlignEnum.LeftCenter;
      groupStyle.BackColor = Color.SteelBlue;
      groupStyle.ForeColor = Color.White;

      headerStyle = fgResults.Styles.Add(styleNameHeader);
      headerStyle.TextAlign = TextAlignEnum.CenterBottom;

      rightStyle = fgResults.Styles.Add(styleNameRight);
      rightStyle.TextAlign = TextAlignEnum.RightCenter;

      passedStyle = fgResults.Styles.Add(styleNamePassed);
      passedStyle.TextAlign = TextAlignEnum.CenterCenter;
      passedStyle.BackColor = Color.DarkGreen;
      passedStyle.ForeColor = Color.White;

      failedStyle = fgResults.Styles.Add(styleNameFailed);
      failedStyle.TextAlign = TextAlignEnum.CenterCenter;
      failedStyle.BackColor = Color.Red;
      failedStyle.ForeColor = Color.White;

      notQualifiedStyle = fgResults.Styles.Add(styleNameNotQualified);
      notQualifiedStyle.TextAlign = TextAlignEnum.CenterCenter;
      notQualifiedStyle.BackColor = Color.DarkGray;
      notQualifiedStyle.ForeColor = Color.White;

      //Zero point calibration section header group
      fgResults.Rows.Add();
      idx++;
      // The zero-calibration group header spans columns Run through Count, that is 1 to 5.
      MergeCells(fgResults, idx, (int)ZCalColIdEnum.Run, idx, (int)ZCalColIdEnum.Count, GetText(HKeyheadZeroCal), groupStyle);

      //2nd row
      fgResults.Rows.Add();
      idx++;
      fgResults[idx, (int)ZCalColIdEnum.Run] = GetText(HKeyheadRun);
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.Run, headerStyle);
      fgResults[idx, (int)ZCalColIdEnum.BeforeTest] = GetText(HKeyheadBeforeTest);
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.BeforeTest, headerStyle);
      fgResults[idx, (int)ZCalColIdEnum.AfterTest] = GetText(HKeyheadAfterTest);
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.AfterTest, headerStyle);
      fgResults[idx, (int)ZCalColIdEnum.ZeroShift] = GetText(HKeyheadDifference);
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.ZeroShift, headerStyle);

      //3rd row
      fgResults.Rows.Add();
      idx++;
      // The third header row shows the unit name of the zero phase item in brackets above each
      // value column.
      fgResults[idx, (int)ZCalColIdEnum.Run] = string.Empty;
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.Run, headerStyle);
      fgResults[idx, (int)ZCalColIdEnum.BeforeTest] = string.Format("[{0}]", TxmZeroPhase.GetUnitName());
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.BeforeTest, headerStyle);
      fgResults[idx, (int)ZCalColIdEnum.AfterTest] = string.Format("[{0}]", TxmZeroPhase.GetUnitName());
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.AfterTest, headerStyle);
      fgResults[idx, (int)ZCalColIdEnum.ZeroShift] = string.Format("[{0}]", TxmZeroPhase.GetUnitName());
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.ZeroShift, headerStyle);

      // One row per run of the longer of the two zero-calibration series, e.g. 3 start runs and 5
      // end runs give 5 rows, of which the start series fills only the first 3.
      int rc = Math.Max(Setup.StartZeroCalRepeat, Setup.EndZeroCalRepeat);

      // Each set is sized to rc, so start, end and shift value i all sit in the same grid row, the
      // one numbered i + 1 in the Run column.
      StartZeroResults = null;
      StartZeroResults = new WSD9FPValues(rc, Transmitter, TxmZeroPhase.Variables[0].Dimension, TxmZeroPhase.Variables[0].Unit, TxmZeroPhase.Variables[0].Decimals);

      if (EndZeroResults != null)
      {
        EndZeroResults = null;
      }
      EndZeroResults = new WSD9FPValues(rc, Transmitter, TxmZeroPhase.Variables[0].Dimension, TxmZeroPhase.Variables[0].Unit, TxmZeroPhase.Variables[0].Decimals);

      ZeroShiftResults = null;

      rc = Math.Max(Setup.StartZeroCalRepeat, rc);
      ZeroShiftResults = new WSD9FPValues(rc, Transmitter, TxmZeroPhase.Variables[0].Dimension, TxmZeroPhase.Variables[0].Unit, TxmZeroPhase.Variables[0].Decimals);

      // Links value i of the start, end and shift sets to the BeforeTest, AfterTest and ZeroShift
      // cells of the same row, and numbers the run from 1.
      for (int row = 0; row < rc; row++)
      {
        fgResults.Rows.Add();
        idx++;

        WSD9FPValue startZeroResult = StartZeroResults[row];
        startZeroResult.Row = idx;
        startZeroResult.Column = (int)ZCalColIdEnum.BeforeTest;

        WSD9FPValue endZeroResult = EndZeroResults[row];
        endZeroResult.Row = idx;
        endZeroResult.Column = (int)ZCalColIdEnum.AfterTest;

        WSD9FPValue zeroShiftResult = ZeroShiftResults[row];
        zeroShiftResult.Row = idx;
        zeroShiftResult.Column = (int)ZCalColIdEnum.ZeroShift;

        fgResults[idx, (int)ZCalColIdEnum.Run] = row + 1;
        fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.Run, rightStyle);
      }

      // Average, range and standard-deviation rows exist only when a start or end calibration is
      // configured. With both repeat counts 0 their positions are not assigned here.
      if (rc > 0)
      {
        // Start Zero Point Average
        fgResults.Rows.Add();
        idx++;
        fgResults[idx, (int)ZCalColIdEnum.Run] = GetText(HKeyheadAverage);
        fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.Run, rightStyle);
        // Start and end statistics share one row each, in the BeforeTest and AfterTest columns;
        // ShowZeroCalStatistics writes the start-minus-end difference of each into the column to
        // their right.
        StartZeroResults.Average.Row = idx;
        StartZeroResults.Average.Column = (int)ZCalColIdEnum.BeforeTest;
        EndZeroResults.Average.Row = idx;
        EndZeroResults.Average.Column = (int)ZCalColIdEnum.AfterTest;

        // Start Zero Point Range
        fgResults.Rows.Add();
        idx++;
        fgResults[idx, (int)ZCalColIdEnum.Run] = GetText(HKeyheadRange);
        fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.Run, rightStyle);
        StartZeroResults.Range.Row = idx;
        StartZeroResults.Range.Column = (int)ZCalColIdEnum.BeforeTest;
        EndZeroResults.Range.Row = idx;
        EndZeroResults.Range.Column = (int)ZCalColIdEnum.AfterTest;

        // Start Zero Point Standard Deviation
        fgResults.Rows.Add();
        idx++;
        fgResults[idx, (int)ZCalColIdEnum.Run] = GetText(HKeyheadStd);
        fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.Run, rightStyle);
        StartZeroResults.StdDev.Row = idx;
        StartZeroResults.StdDev.Column = (int)ZCalColIdEnum.BeforeTest;
        EndZeroResults.StdDev.Row = idx;
        EndZeroResults.StdDev.Column = (int)ZCalColIdEnum.AfterTest;
      }

      // Zero Shift Result
      fgResults.Rows.Add();
      // The zero shift qualification sits in the ZeroShift column below the statistics and shows
      // not qualified until the end calibration or StartEndZeroCalibration sets it.
      idx++;
      fgResults[idx, (int)ZCalColIdEnum.AfterTest] = GetText(HKeynameQualification);
      fgResults.SetCellStyle(idx, (int)ZCalColIdEnum.AfterTest, rightStyle);
      ZeroShiftQualification.Row = idx;
      ZeroShiftQualification.Column = (int)ZCalColIdEnum.ZeroShift;
      fgResults[idx, ZeroShiftQualification.Column] = GetText(HKeyqualificationNot);
      fgResults.SetCellStyle(idx, ZeroShiftQualification.Column, notQualifiedStyle);


      // Phase Response Header
      fgResults.Rows.Add();
      // Blank spacer row between the two sections.
      idx++;

      fgResults.Rows.Add();
      idx++;
      // The phase-response group header spans Run through Note.
      MergeCells(fgResults, idx, (int)PhaseColIdEnum.Run, idx, (int)PhaseColIdEnum.Note, GetText(HKeyheadPhaseResponse), groupStyle);

      //2nd row
      int rows = (int)Math.Round((Setup.EndPhase.Value - Setup.StartPhase.Value) / Setup.PhaseIncrement.Value) + 1;
      // The set point count comes from the sweep limits: start 0, end 90 and increment 10 give
      // Math.Round(90 / 10) + 1 = 10 points, with the rounding taking care of a division result
      // that is not exactly whole.
      if (PhaseResults != null)
      {
        PhaseResults = null;
      }
      // Set points, measured results and errors are parallel sets of the same length and with the
      // unit of the phase item, so index i of each describes the same sweep step.
      PhaseResults = new WSD9FPValues(rows, Transmitter, TxmPhase.Variables[0].Dimension, TxmPhase.Variables[0].Unit, TxmPhase.Variables[0].Decimals);

      if (PhaseSetPoints != null)
      {
        PhaseSetPoints = null;
      }
      PhaseSetPoints = new WSD9FPValues(rows, Transmitter, TxmPhase.Variables[0].Dimension, TxmPhase.Variables[0].Unit, TxmPhase.Variables[0].Decimals);

      if (PhaseErrors != null)
      {
        PhaseErrors = null;
      }
      PhaseErrors = new WSD9FPValues(rows, Transmitter, TxmPhase.Variables[0].Dimension, TxmPhase.Variables[0].Unit, TxmPhase.Variables[0].Decimals);

      fgResults.Rows.Add();
      idx++;
      fgResults[idx, (int)PhaseColIdEnum.Run] = GetText(HKeyheadRun);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Run, headerStyle);
      fgResults[idx, (int)PhaseColIdEnum.Simulator] = GetText(HKeyheadSimulator);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Simulator, headerStyle);
      fgResults[idx, (int)PhaseColIdEnum.Transmitter] = GetText(HKeyheadTransmitter);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Transmitter, headerStyle);
      fgResults[idx, (int)PhaseColIdEnum.Error] = GetText(HKeyheadError);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Error, headerStyle);
      fgResults[idx, (int)PhaseColIdEnum.Note] = GetText(HKeyheadNote);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Note, headerStyle);

      //3rd row
      fgResults.Rows.Add();
      idx++;
      fgResults[idx, (int)PhaseColIdEnum.Run] = string.Empty;
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Run, headerStyle);
      // Unit headers are written only when the sweep has at least one point.
      if ((PhaseResults != null) && (PhaseResults.Count > 0))
      {
        fgResults[idx, (int)PhaseColIdEnum.Simulator] = string.Format("[{0}]", PhaseSetPoints[0].GetUnitName());
        fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Simulator, headerStyle);
        fgResults[idx, (int)PhaseColIdEnum.Transmitter] = string.Format("[{0}]", PhaseResults[0].GetUnitName());
        fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Transmitter, headerStyle);
        fgResults[idx, (int)PhaseColIdEnum.Error] = string.Format("[{0}]", PhaseErrors[0].GetUnitName());
        fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Error, headerStyle);
      }
      fgResults[idx, (int)PhaseColIdEnum.Note] = string.Empty;
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Note, headerStyle);

      // Set points are generated by repeated addition starting at StartPhase, e.g. 0, 10, 20 and
      // so on for an increment of 10, and are drawn at once; results and errors are drawn with
      // whatever value they hold at this point.
      double value = Setup.StartPhase.Value;

      for (int row = 0; row < rows; row++)
      {
        fgResults.Rows.Add();
        idx++;

        fgResults[idx, (int)PhaseColIdEnum.Run] = row + 1;
        fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Run, rightStyle);

        WSD9FPValue phaseValue = PhaseSetPoints[row];
        phaseValue.Value = value;
        value += Setup.PhaseIncrement.Value;
        phaseValue.Row = idx;
        phaseValue.Column = (int)PhaseColIdEnum.Simulator;
        fgResults[phaseValue.Row, phaseValue.Column] = phaseValue.ToString();

        WSD9FPValue phaseResult = PhaseResults[row];
        phaseResult.Row = idx;
        phaseResult.Column = (int)PhaseColIdEnum.Transmitter;
        fgResults[phaseResult.Row, phaseResult.Column] = phaseResult.ToString();
        WSD9FPValue phaseError = PhaseErrors[row];
        phaseError.Row = idx;
        phaseError.Column = (int)PhaseColIdEnum.Error;
        fgResults[phaseError.Row, phaseError.Column] = phaseError.ToString();
      }

      // Linearity Result
      fgResults.Rows.Add();
      // The linearity qualification sits in the Error column of the row after the last set point
      // and shows not qualified until the sweep ends.
      idx++;
      fgResults[idx, (int)PhaseColIdEnum.Transmitter] = GetText(HKeynameQualification);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Transmitter, rightStyle);
      LinearityQualification.Row = idx;
      LinearityQualification.Column = (int)PhaseColIdEnum.Error;
      fgResults[idx, LinearityQualification.Column] = GetText(HKeyqualificationNot);
      fgResults.SetCellStyle(idx, LinearityQualification.Column, notQualifiedStyle);

      //OmegaC value
      fgResults.Rows.Add();
      // OmegaC is created only once, from the phase correction item, and kept across rebuilds;
      // only its grid position is renewed here.
      idx++;
      fgResults[idx, (int)PhaseColIdEnum.Transmitter] = GetText(HKeyheadOmegaC);
      fgResults.SetCellStyle(idx, (int)PhaseColIdEnum.Transmitter, rightStyle);
      if(OmegaC == null)
        OmegaC = TransmitterTests.CreateFPValue(TxmPhaseCorrection);

      OmegaC.Row = idx;
      OmegaC.Column = (int)PhaseColIdEnum.Error;

      // Row 0 gets column letters A, B, C and so on, and column 0 gets row numbers, giving
      // spreadsheet-like cell references.
      for (int col = 1; col < fgResults.Cols.Count; col++)
      {
        fgResults[0, col] = (char)('A' + col - 1);
        fgResults.Cols[col].TextAlignFixed = TextAlignEnum.CenterCenter;
      }
      for (int row = 1; row < fgResults.Rows.Count; row++)
      {
        fgResults[row, 0] = row;
      }

      // Spaltenbreiten automatisch einstellen
      fgResults.AutoSizeCols();

    }

    /// <summary>
    /// Diese Methode vereint alle Zellen im Bereich {Row1; Col1} bis {Row2; Col2} und setzt den Zellinhalt
    /// auf den angebenen Wert.
    /// Achtung! MergeRow muss für jeden Row des Bereichs angegeben werden!
    /// </summary>
    /// <param name="grid">Das Grid mit den vereinten Zeilen.</param>
    /// <param name="row1">Erste Zeile, wird verbunden.</param>
    /// <param name="col1">Erste Spalte, wird verbunden.</param>
    /// <param name="row2">Letzte Zeile, wird verbunden.</param>
    /// <param name="col2">Letzte Spalte, wird verbunden.</param>
    /// <param name="value">Der neue Wert des Eintrages.</param>
    /// <returns>true bei Erfolg.</returns>
    private bool MergeCells(C1.Win.C1FlexGrid.C1FlexGrid grid, int row1, int col1, int row2, int col2, object value, CellStyle style)
    {
      // Any exception while building or styling the range is caught and returned as false; only
      // row1 is given AllowMerging, which covers the single-row group headers this control merges.
      bool result = false;

      try
      {
        CellRange cr = grid.GetCellRange(row1, col1, row2, col2);
        cr.Data = value;
        cr.Style = style;
        grid.Rows[row1].AllowMerging = true; // Aktiviere Vereinen der Zellen

        result = true;
      }
      catch
      {
        result = false;
      }

      return result;
    }
    /// <summary>
    /// Get set parameters of First test in tester form.
    /// </summary>
    /// <returns></returns>
    private WSD9TestPhaseResponseSetup GetSetup()
    {
      // Returns the first test in TransmitterTests whose runtime type is exactly
      // WSD9TestPhaseResponseSetup, or null when there is none; a derived type would not match
      // because the comparison uses GetType equality.
      WSD9TestPhaseResponseSetup setup = null;

      foreach (IWSD9TransmitterTest test in TransmitterTests)
      {
        if (test.GetType() == typeof(WSD9TestPhaseResponseSetup))
        {
          setup = test as WSD9TestPhaseResponseSetup;
          break;
        }
      }

      return setup;
    }

    #endregion

    #region Test Start

    /// <summary>
    /// Puts the control into Idle and refreshes the buttons without running anything; measuring
    /// begins only with StartTest.
    /// </summary>
    public TestStateEnum Start()
    {
      State = StateEnum.Idle;
      HandleButtons();

      return TestStateEnum.Idle;
    }

    /// <summary>
    /// Starts a new run on freshly built result sets and returns Executing at once, since every
    /// step continues in callbacks. With no start calibration configured it clears the transmitter
    /// zero phase and enters the zero-phase chain that begins in onClearTransmitterPhaseComplete;
    /// otherwise it starts the first of StartZeroCalRepeat zero calibrations.
    /// </summary>
    public TestStateEnum StartTest()
    {
      CreateNewTest();

      if (Setup.StartZeroCalRepeat == 0)
      {
        // State is already RunPhaseTest during the zero-phase chain, so HandleButtons keeps Abort
        // available while it runs.
        State = StateEnum.RunPhaseTest;
        TxmZeroPhase.BaseValue = (double)0;
        Transmitter.WriteTxm(TxmZeroPhase, onClearTransmitterPhaseComplete);
      }
      else
      {
        ZeroCalibration = new WSD9SimZeroCalibration(Simulator, Transmitter, TransmitterTests.Localizer);

        // Both run indices restart at 0, so the first finished calibration fills the first row.
        StartZeroResults.CurrentIndex = 0;
        EndZeroResults.CurrentIndex = 0;

        // Both simulator RTD controls are set to 3 when they hold another value; the current value
        // is compared through its string form converted to int.
        if (WSD9Utility.lsCInt(Setup.SimRTD1Control.BaseValue.ToString()) != 3)
        {
          Setup.SimRTD1Control.BaseValue = (byte)3;
        }
        if (WSD9Utility.lsCInt(Setup.SimRTD2Control.BaseValue.ToString()) != 3)
        {
          Setup.SimRTD2Control.BaseValue = (byte)3;
        }

        // Handlers are attached before Start so that events raised by the new helper from the
        // first run on reach this control.
        AttachZeroCalibrationEvents();
        ZeroCalibration.Start();

        // SaveZeroCalibrationResult reads this state to file incoming results into
        // StartZeroResults rather than EndZeroResults.
        State = StateEnum.RunStartZeroCalibration;
        Changed = true;
      }

      HandleButtons();

      return TestStateEnum.Executing;
    }

    /// <summary>
    /// Stops whatever step is running, marks the run not qualified, raises OnTestAborted and shows
    /// a modal message. The returned TestState is computed after ShowAbortedByUser has set State to
    /// Idle, so it is Idle.
    /// </summary>
    public TestStateEnum Abort()
    {
      // Both helpers and the zero phase wait are stopped and unhooked, so no later event from them
      // reaches this control.
      if (ZeroCalibration != null)
      {
        ZeroCalibration.Abort();
        DetachZeroCalibrationEvents();
      }
      if (DataLogger != null)
      {
        DataLogger.Abort();
        DetachDataLoggerEvents();
      }
      if (WaitTimer != null)
      {
        WaitTimer.Stop();
        WaitTimer.Tick -= ClearSimulatorPhase_Tick;
        // Dropping the timer after unhooking its Tick keeps the pending transmitter read of the
        // zero-phase chain from happening.
        WaitTimer = null;
      }

      State = StateEnum.AbortedByUser;
      // Both linearity and zero shift become NotQualified, so Qualification reports NotQualified
      // for the aborted run.
      Qualification = TestQualifyingEnum.NotQualified;
      HandleButtons();

      //User abort is no error, OnTestAborted is for error handling
      if (OnTestAborted != null)
        OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));

      ShowAbortedByUser();

      return TestState;
    }

    #endregion

    #region Show Status Dialogs

    /// <summary>
    /// Modal notice for a user abort, styled like the tester form; once it is closed, the control
    /// returns to Idle and Start is enabled again.
    /// </summary>
    private void ShowAbortedByUser()
    {
      HtmlMessageBox box = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
      string msg = GetText(HKeymsgAborted);
      string title = TestName;
      box.VisualStyle = TesterForm.VisualStyle;
      box.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
      State = StateEnum.Idle;
      HandleButtons();
    }
    #endregion

    #region Command Handling
    /// <summary>
    /// Start and Abort are never enabled together: Abort is enabled only in the three Run states,
    /// and the progress bar and label follow the Abort button's state. Every call also refreshes
    /// the tester form's menu and toolbar.
    /// </summary>
    private void HandleButtons()
    {
      switch (State)
      {
        case StateEnum.Idle:
        case StateEnum.Ready:
        case StateEnum.ShowStartZeroCalResults:
        case StateEnum.ShowPhaseTestResults:
        case StateEnum.ShowEndZeroCalResults:
        case StateEnum.AbortedByUser:
          butAbort.Enabled = false;
          butStart.Enabled = true;
          break;
        case StateEnum.RunStartZeroCalibration:
        case StateEnum.RunPhaseTest:
        case StateEnum.RunEndZeroCalibration:
          butAbort.Enabled = true;
          butStart.Enabled = false;
          break;
      }
      pbarProgress.Visible = butAbort.Enabled;
      lblProgress.Visible = butAbort.Enabled;

      HandleTesterFormMenu();
    }

    /// <summary>
    /// Locks the tester form's menu and toolbar while any Run or Show state is active; Idle,
    /// AbortedByUser and, through default, Ready unlock them.
    /// </summary>
    private void HandleTesterFormMenu()
    {
      bool enableTesterForm;

      switch (State)
      {
        case StateEnum.RunStartZeroCalibration:
        case StateEnum.ShowStartZeroCalResults:
        case StateEnum.RunPhaseTest:
        case StateEnum.ShowPhaseTestResults:
        case StateEnum.RunEndZeroCalibration:
        case StateEnum.ShowEndZeroCalResults:
          enableTesterForm = false;
          break;
        case StateEnum.Idle:
        case StateEnum.AbortedByUser:
        default:
          enableTesterForm = true;
          break;
      }

      TesterForm.HandleMenu(-1, enableTesterForm, true);
      TesterForm.HandleToolBar(enableTesterForm);
    }

    /// <summary>
    /// Shown for any failed asynchronous read or write; the message is modal, and only after it is
    /// closed is State set to Idle and OnTestComError raised.
    /// </summary>
    private void ShowCommError()
    {
      HtmlMessageBox box = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
      string msg = GetText(HKeymsgCommError);
      string title = TestName;
      box.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Stop);

      State = StateEnum.Idle;
      if (OnTestComError != null)
        OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
      HandleButtons();
    }

    /// <summary>
    /// Draws a qualification value at its stored cell when that cell lies inside the grid.
    /// DoNotQualify writes a dash and keeps the cell's style; Passed, Failed and every other value
    /// get the localized text and their colored style.
    /// </summary>
    public void ShowQualification(WSD9FPValue qValue)
    {
      C1FlexGrid fastGrid = this.fgResults;
      if ((qValue.Row >= 0) && (qValue.Row < fastGrid.Rows.Count) &&
          (qValue.Column >= 0) && (qValue.Column < fastGrid.Cols.Count))
      {
        CellStyle passedStyle = fastGrid.Styles[styleNamePassed];
        CellStyle failedStyle = fastGrid.Styles[styleNameFailed];
        CellStyle notStyle = fastGrid.Styles[styleNameNotQualified];
        // The stored numeric Value is cast to TestQualifyingEnum, so it must hold an enum value
        // stored as a number, as the qualification code writes it.
        switch ((TestQualifyingEnum)qValue.Value)
        {
          case TestQualifyingEnum.DoNotQualify:
            fastGrid[qValue.Row, qValue.Column] = "-";
            break;
          case TestQualifyingEnum.Passed:
            fastGrid[qValue.Row, qValue.Column] = GetText(HKeyqualificationPassed);
            fastGrid.SetCellStyle(qValue.Row, qValue.Column, passedStyle);
            break;
          case TestQualifyingEnum.Failed:
            fastGrid[qValue.Row, qValue.Column] = GetText(HKeyqualificationFailed);
            fastGrid.SetCellStyle(qValue.Row, qValue.Column, failedStyle);
            break;

          default:
            fastGrid[qValue.Row, qValue.Column] = GetText(HKeyqualificationNot);
            fastGrid.SetCellStyle(qValue.Row, qValue.Column, notStyle);
            break;
        }
      }
    }
    #endregion

    #region Zero Calibration
    /// <summary>
    /// Every handler attached here is removed again by DetachZeroCalibrationEvents, so both lists
    /// must name the same handlers.
    /// </summary>
    private void AttachZeroCalibrationEvents()
    {
      ZeroCalibration.OnCommError += ZeroCalibration_OnCommError;
      ZeroCalibration.OnFinished += ZeroCalibration_OnFinished;
      ZeroCalibration.OnStarted += ZeroCalibration_OnStarted;
      ZeroCalibration.OnStartError += ZeroCalibration_OnStartError;
      ZeroCalibration.OnUpdated += ZeroCalibration_OnUpdated;
      ZeroCalibration.OnAbortedByUser += ZeroCalibration_OnAbortedByUser;
    }

    private void DetachZeroCalibrationEvents()
    {
      ZeroCalibration.OnCommError -= ZeroCalibration_OnCommError;
      ZeroCalibration.OnFinished -= ZeroCalibration_OnFinished;
      ZeroCalibration.OnStarted -= ZeroCalibration_OnStarted;
      ZeroCalibration.OnStartError -= ZeroCalibration_OnStartError;
      ZeroCalibration.OnUpdated -= ZeroCalibration_OnUpdated;
      ZeroCalibration.OnAbortedByUser -= ZeroCalibration_OnAbortedByUser;
    }

    /// <summary>
    /// Handles the end of one zero calibration run. The result goes into StartZeroResults or
    /// EndZeroResults depending on State, and the helper is restarted until the configured repeat
    /// count is reached. After the last start run the average is written to the transmitter; after
    /// the last end run the zero shift is qualified and the test finishes. Nothing is recorded when
    /// the helper's zero phase has no value.
    /// </summary>
    private void SaveZeroCalibrationResult()
    {
      WSD9FPValues zeroResults = StartZeroResults;
      int zeroCalRepeat = Setup.StartZeroCalRepeat;
      if (State == StateEnum.RunEndZeroCalibration)
      {
        zeroResults = EndZeroResults;
        zeroCalRepeat = Setup.EndZeroCalRepeat;
      }

      if (ZeroCalibration.TxmZeroPhase.BaseValue != null)
      {
        // The calibrated zero phase is converted to double through its string form before it is
        // stored in the current run's slot.
        zeroResults.Current.Value = WSD9Utility.lsCDbl(ZeroCalibration.TxmZeroPhase.BaseValue.ToString());
        ShowResult(zeroResults);

        // Advancing the index after drawing makes the next run write into the next row.
        zeroResults.CurrentIndex++;

        if (State == StateEnum.RunEndZeroCalibration)
        {
          // End runs are paired with start runs by index. The shift for run i is start[i] minus
          // end[i], e.g. 0.12 − 0.05 = 0.07; an end run without a start run gets no shift.
          // ZeroShiftResults keeps its own index, which StartEndZeroCalibration resets together
          // with EndZeroResults.
          int zeroShiftIdx = ZeroShiftResults.CurrentIndex;

          double startValue = StartZeroResults[zeroShiftIdx].Value;
          double endValue = EndZeroResults[zeroShiftIdx].Value;

          if (!StartZeroResults[zeroShiftIdx].Dirty)
          {
            ZeroShiftResults.Current.Value = startValue - endValue;
            ShowResult(ZeroShiftResults);
          }

          // The shift index advances even when no shift is written, keeping it equal to the end
          // run index.
          ZeroShiftResults.CurrentIndex++;
        }

        // Example: with a repeat count of 3, runs 1 and 2 restart the helper here, and only the
        // third result, with CurrentIndex 3, falls through to the completion switch.
        if (zeroResults.CurrentIndex < zeroCalRepeat)
        {
          ZeroCalibration.Start();
          return;
        }

        switch (State)
        {
          case StateEnum.RunStartZeroCalibration:
            // State moves to RunPhaseTest before the write, so onTxmWriteZeroPhaseCompleted starts
            // the sweep once the averaged zero phase is stored.
            State = StateEnum.RunPhaseTest;
            ShowZeroCalStatistics(zeroResults);
            DownloadAverageZero(Transmitter, zeroResults.Average.Value);
            return;

          case StateEnum.ShowStartZeroCalResults:
            State = StateEnum.RunPhaseTest;
            break;

          case StateEnum.RunEndZeroCalibration:
          case StateEnum.ShowEndZeroCalResults:
            // Statistics of the end series come first, then the zero shift verdict: it passes when
            // the magnitude of the mean shift is within the magnitude of the configured limit,
            // e.g. mean 0.07 against a limit of 0.1 passes and mean −0.12 fails.
            ShowZeroCalStatistics(zeroResults);

            //Calculate zero shift Qualification
            if (Math.Abs(ZeroShiftResults.GetStatistics().Average) <= Math.Abs(Setup.ZeroShiftError.Value))
            {
              ZeroShiftQualification.Value = (int)TestQualifyingEnum.Passed;
            }
            else
            {
              ZeroShiftQualification.Value = (int)TestQualifyingEnum.Failed;
            }
            ShowQualification(ZeroShiftQualification);

            State = StateEnum.Ready;
            HandleButtons();
            if (OnTestFinished != null)
              OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
            break;

          default:
            break;
        }
      }
    }

    /// <summary>
    /// Stores the averaged start zero phase in the transmitter item and sends it asynchronously;
    /// TxmConstantsChanged records that a transmitter constant was written.
    /// </summary>
    private void DownloadAverageZero(IWSD9Transmitter transmitter, double averageZero)
    {
      TxmZeroPhase.BaseValue = averageZero;
      transmitter.WriteTxm(TxmZeroPhase, onTxmWriteZeroPhaseCompleted);
      TxmConstantsChanged = true;
    }

    /// <summary>
    /// Continues after the zero phase write: in RunPhaseTest the sweep starts, in
    /// ShowEndZeroCalResults or Ready the control settles in Ready, and a communication failure
    /// shows the error instead.
    /// </summary>
    private void onTxmWriteZeroPhaseCompleted(object sender, WSD9AsyncCommEventArgs e)
    {
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        switch (State)
        {
          case StateEnum.RunPhaseTest:
            StartPhaseResponseTest();
            break;
          case StateEnum.ShowEndZeroCalResults:
          case StateEnum.Ready:
            State = StateEnum.Ready;
            HandleButtons();
            break;
          default:
            break;
        }
      }
      else
      {
        ShowCommError();
      }
    }

    /// <summary>
    /// Draws the current value of a set at its stored cell and moves the grid cursor there, so the
    /// newest value is visible; returns false when the set or its current value is null.
    /// </summary>
    private bool ShowResult(WSD9FPValues results)
    {
      bool retV = false;
      if (results != null)
      {
        WSD9FPValue result = results.Current;

        if (result != null)
        {
          fgResults[result.Row, result.Column] = result.ToString();
          fgResults.Row = result.Row;
          fgResults.Col = result.Column;
          retV = true;
        }
      }
      return retV;
    }

    /// <summary>
    /// Draws average, range and standard deviation of a finished zero calibration series, moving
    /// the grid cursor with each write. GetStatistics is called first and its return value
    /// discarded; the three members are read after it.
    /// </summary>
    private void ShowZeroCalStatistics(WSD9FPValues zeroResults)
    {
      zeroResults.GetStatistics();

      fgResults[zeroResults.Average.Row, zeroResults.Average.Column] = zeroResults.Average.ToString();
      fgResults.Row = zeroResults.Average.Row;
      fgResults.Col = zeroResults.Average.Column;

      fgResults[zeroResults.Range.Row, zeroResults.Range.Column] = zeroResults.Range.ToString();
      fgResults.Row = zeroResults.Range.Row;
      fgResults.Col = zeroResults.Range.Column;

      fgResults[zeroResults.StdDev.Row, zeroResults.StdDev.Column] = zeroResults.StdDev.ToString();
      fgResults.Row = zeroResults.StdDev.Row;
      fgResults.Col = zeroResults.StdDev.Column;

      // Only during the end calibration after start runs: start minus end of average, range and
      // standard deviation goes into the column right of AfterTest, i.e. the ZeroShift column. It
      // is formatted with the first set point's dimension, unit and decimals, e.g. averages 0.10
      // and 0.04 give 0.06.
      if (State == StateEnum.RunEndZeroCalibration && Setup.StartZeroCalRepeat > 0)
      {
        //delta value is not int, therfore a workaround is needed.
        WSD9FPValue deltaValue = new WSD9FPValue(Transmitter, PhaseSetPoints[0].Dimension, PhaseSetPoints[0].Unit, PhaseSetPoints[0].Decimals);

        deltaValue.Value = StartZeroResults.Average.Value - zeroResults.Average.Value;
        fgResults[zeroResults.Average.Row, zeroResults.Average.Column + 1] = deltaValue.ToString();

        deltaValue.Value = StartZeroResults.Range.Value - zeroResults.Range.Value;
        fgResults[zeroResults.Range.Row, zeroResults.Range.Column + 1] = deltaValue.ToString();

        deltaValue.Value = StartZeroResults.StdDev.Value - zeroResults.StdDev.Value;
        fgResults[zeroResults.StdDev.Row, zeroResults.StdDev.Column + 1] = deltaValue.ToString();
      }
    }
    #endregion

    #region Phase Response Test

    /// <summary>
    /// Begins the set point sweep at index 0: a new data logger is created, all three phase sets
    /// are aligned to index 0, the simulator phase item takes the first set point and the logger
    /// starts. SavePhaseResponseResult continues the sweep from the logger's OnFinished event.
    /// </summary>
    private void StartPhaseResponseTest()
    {
      State = StateEnum.RunPhaseTest;
      CreateDataLogger();
      PhaseSetPoints.CurrentIndex = 0;
      PhaseResults.CurrentIndex = PhaseSetPoints.CurrentIndex;
      PhaseErrors.CurrentIndex = PhaseSetPoints.CurrentIndex;
      SimPhase.BaseValue = PhaseSetPoints.Current.Value;
      AttachDataLoggerEvents();
      DataLogger.Start();
      HandleButtons();
    }

    private void CreateDataLogger()
    {
      // Logging duration per set point in whole seconds, with the logger's last argument capped at
      // 5: a 3 s duration passes 3, a 12 s duration passes 5, and 4.9 s truncates to 4.
      int readingIntervall = (int)Setup.TestDuration.TotalSeconds;
      if (readingIntervall < 5)
      {
        DataLogger = new WSD9SimDataLogger(Simulator, Transmitter, new int[] { itmIDTxmPhase }, Setup.TestDuration, TransmitterTests.Localizer, readingIntervall);
      }
      else
      {
        DataLogger = new WSD9SimDataLogger(Simulator, Transmitter, new int[] { itmIDTxmPhase }, Setup.TestDuration, TransmitterTests.Localizer, 5);
      }
    }

    private void AttachDataLoggerEvents()
    {
      DataLogger.OnAbortedByUser += DataLogger_OnAbortedByUser;
      DataLogger.OnCommError += DataLogger_OnCommError;
      DataLogger.OnFinished += DataLogger_OnFinished;
      DataLogger.OnStarted += DataLogger_OnStarted;
      DataLogger.OnUpdated += DataLogger_OnUpdated;
    }

    private void DetachDataLoggerEvents()
    {
      DataLogger.OnAbortedByUser -= DataLogger_OnAbortedByUser;
      DataLogger.OnCommError -= DataLogger_OnCommError;
      DataLogger.OnFinished -= DataLogger_OnFinished;
      DataLogger.OnStarted -= DataLogger_OnStarted;
      DataLogger.OnUpdated -= DataLogger_OnUpdated;
    }

    /// <summary>
    /// Called after each set point has been logged. It stores the average of the logged item as the
    /// transmitter phase, the difference to the set point as the error, and range and standard
    /// deviation as a note. It then either moves the simulator to the next set point and restarts
    /// the logger or, after the last point, qualifies linearity and continues with the optional
    /// slope correction and the end zero calibration. Null or empty samples return at once without
    /// recording anything.
    /// </summary>
    private bool SavePhaseResponseResult(WSD9Samples samples)
    {
      bool retV = false;

      if ((samples == null) || (samples.Count == 0))
      {
        return retV;
      }

      WSD9Statistics stats = samples.GetStatistics(0);
      if(stats == null)
        return retV;

      PhaseResults.Current.Value = stats.Average;
      ShowResult(PhaseResults);
      // Error is measured minus set point, e.g. 45.3 − 45.0 = 0.3 in the unit of the phase item.
      PhaseErrors.Current.Value = PhaseResults.Current.Value - PhaseSetPoints.Current.Value;
      ShowResult(PhaseErrors);
      // A temporary value with the set point's formatting turns range and standard deviation into
      // text with the same unit and decimals.
      WSD9FPValue rangeValue = new WSD9FPValue(Transmitter, PhaseSetPoints.Current.Dimension, PhaseSetPoints.Current.Unit, PhaseSetPoints.Current.Decimals);
      
      rangeValue.Value = stats.Range;
      string range = rangeValue.ToString();

      rangeValue.Value = stats.StdDev;
      string stdDev = rangeValue.ToString();

      // The note is kept on the set point rather than on the result and written to the Note column
      // of this row; CreateExelReport reads it back from PhaseSetPoints.
      PhaseSetPoints.Current.Note = string.Format(GetText(HKeyfrmRangeStdDev), range, stdDev, rangeValue.GetUnitName());
      fgResults[PhaseErrors.Current.Row, (int)PhaseColIdEnum.Note] = PhaseSetPoints.Current.Note;
      PhaseSetPoints.CurrentIndex++;

      if (PhaseSetPoints.CurrentIndex < PhaseSetPoints.Count)
      {
        // Samples are cleared before the next logging, so the next statistics cover only the new
        // set point.
        samples.Clear();
        PhaseResults.CurrentIndex = PhaseSetPoints.CurrentIndex;
        PhaseErrors.CurrentIndex = PhaseSetPoints.CurrentIndex;
        SimPhase.BaseValue = PhaseSetPoints.Current.Value;
        DataLogger.Start();
        HandleButtons();
      }
      else
      {
        DetachDataLoggerEvents();

        //calculate linearity qualification
        stats = PhaseErrors.GetStatistics();
        // Linearity passes when the magnitude of the mean error over all set points is within the
        // magnitude of the configured limit, e.g. errors 0.3, −0.1 and 0.1 average 0.1 and pass a
        // limit of 0.2.
        if (Math.Abs(stats.Average) <= Math.Abs(Setup.LinearityError.Value))
        {
          LinearityQualification.Value = (int)TestQualifyingEnum.Passed;
        }
        else
        {
          LinearityQualification.Value = (int)TestQualifyingEnum.Failed;
        }
        ShowQualification(LinearityQualification);

        // A confirmed slope is written to the transmitter first, and the end zero calibration
        // follows that write; otherwise the end calibration starts at once.
        if (CalculateOmegaC(PhaseResults, PhaseSetPoints))
          DownloadOmegaC();
        else
          StartEndZeroCalibration();
      }

      return retV;
    }

    /// <summary>
    /// With no end runs configured, the zero shift counts as passed and the test finishes here.
    /// Otherwise a new zero calibration helper starts the first of EndZeroCalRepeat runs, with the
    /// end and shift indices reset so results fill from the first row.
    /// </summary>
    private void StartEndZeroCalibration()
    {
      if (Setup.EndZeroCalRepeat == 0)
      {
        ZeroShiftQualification.Value = (int)TestQualifyingEnum.Passed;
        ShowQualification(ZeroShiftQualification);

        State = StateEnum.Ready;
        if (OnTestFinished != null)
          OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
        HandleButtons();
      }
      else
      {
        ZeroCalibration = null;
        ZeroCalibration = new WSD9SimZeroCalibration(Simulator, Transmitter, TransmitterTests.Localizer);

        EndZeroResults.CurrentIndex = 0;
        ZeroShiftResults.CurrentIndex = 0;

        AttachZeroCalibrationEvents();
        ZeroCalibration.Start();

        // SaveZeroCalibrationResult checks for this state to file results into EndZeroResults and
        // to compute shifts.
        State = StateEnum.RunEndZeroCalibration;

        HandleButtons();
      }
    }

    /// <summary>
    /// Fits measured phases against set points and offers the slope for download. It runs only when
    /// the dialog timeout setting is positive and there are at least two set points; otherwise it
    /// returns false and nothing is offered. The slope is stored in TxmPhaseCorrection and shown
    /// with offset and correlation before the user answers; only Yes returns true, while No and
    /// Cancel return false.
    /// </summary>
    private bool CalculateOmegaC(WSD9FPValues phases, WSD9FPValues refPhases)
    {
      bool retV = false;

      if ((phases == null) || (phases.Count == 0) ||
          (refPhases == null) || (refPhases.Count == 0))
      {
        return retV;
      }

      if ((TransmitterTests.Settings.TxmTesterDialogTimeout > 0) && (refPhases.Count > 1))
      {
        WSD9StatisticsXY stats = new WSD9StatisticsXY();
        // Pairs set point i with measured phase i; both sets have the same length, given to them
        // by CreateNewTest.
        for (int i = 0; i < refPhases.Count; i++)
        {
          double refPhase = refPhases[i].Value;
          double phase = phases[i].Value;

          stats.Add(refPhase, phase);
        }

        stats.Finish();
        TxmPhaseCorrection.BaseValue = stats.Slope;

        OmegaC.Value = stats.Slope;
        ShowFPValue(OmegaC, -1);
        OmegaC.Note = string.Format(GetText(HKeyfrmOffsetCorrelation), stats.Offset, stats.Correlation);
        ShowFPNote(OmegaC, (int)PhaseColIdEnum.Note);

        HtmlMessageBox box = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
        box.AutoStartText = GetText(HKeymsgDownloadOmegaAutoStart);
        // The same setting gives the dialog's auto start timeout in seconds, e.g. a setting of 30
        // becomes a TimeSpan of 30 seconds.
        box.AutoStartTimeOut = TimeSpan.FromSeconds((double)TransmitterTests.Settings.TxmTesterDialogTimeout);
        // Slope, offset and correlation are shown with six decimals, e.g. 1.000235.
        string msg = string.Format(GetText(HKeymsgDownloadOmegaC), stats.Slope.ToString("F6"), stats.Offset.ToString("F6"), stats.Correlation.ToString("F6"));
        string title = TestName;

        DialogResult res = box.Show(this, msg, GetText(HKeymsgDownloadOmegaCTitle), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (res == DialogResult.Yes)
        {
          retV = true;
        }
        else
        {
          retV = false;
        }

      }
      else
      {
        retV = false;
      }

      return retV;
    }

    /// <summary>
    /// Sends the phase correction item, which already holds the slope from CalculateOmegaC, to the
    /// transmitter; the end zero calibration starts only if this write succeeds.
    /// </summary>
    private void DownloadOmegaC()
    {
      Transmitter.WriteTxm(TxmPhaseCorrection, onTxmWritePhaseCorrectionCompleted);
      TxmConstantsChanged = true;
    }

    private void onTxmWritePhaseCorrectionCompleted(object sender, WSD9AsyncCommEventArgs e)
    {
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        StartEndZeroCalibration();
      }
      else
      {
        ShowCommError();
      }
    }
    #endregion

    #region Status / Error Report

    /// <summary>
    /// Maps the detailed State onto the shared test states: every Run and Show state is Executing,
    /// Ready is Finished, AbortedByUser stays AbortedByUser.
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
          case StateEnum.RunStartZeroCalibration:
          case StateEnum.ShowStartZeroCalResults:
          case StateEnum.RunPhaseTest:
          case StateEnum.ShowPhaseTestResults:
          case StateEnum.RunEndZeroCalibration:
          case StateEnum.ShowEndZeroCalResults:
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
    /// <summary>
    /// Combines both verdicts: both Passed gives Passed, either Failed gives Failed, both
    /// NotQualified gives NotQualified, and any other mix, such as Passed with NotQualified, gives
    /// DoNotQualify.
    /// </summary>
    public TestQualifyingEnum Qualification
    {
      get
      {
        TestQualifyingEnum linearityQual = (TestQualifyingEnum)LinearityQualification.Value;
        TestQualifyingEnum zeroShiftQual = (TestQualifyingEnum)ZeroShiftQualification.Value;

        TestQualifyingEnum qualification = TestQualifyingEnum.DoNotQualify;
        if ((linearityQual == TestQualifyingEnum.Passed) &&
            (zeroShiftQual == TestQualifyingEnum.Passed))
        {
          qualification = TestQualifyingEnum.Passed;
        }
        else if ((linearityQual == TestQualifyingEnum.Failed) ||
                 (zeroShiftQual == TestQualifyingEnum.Failed))
        {
          qualification = TestQualifyingEnum.Failed;

        }
        else if ((linearityQual == TestQualifyingEnum.NotQualified) &&
                 (zeroShiftQual == TestQualifyingEnum.NotQualified))
        {
          qualification = TestQualifyingEnum.NotQualified;
        }

        return qualification;
      }
      // Writes the same verdict into both linearity and zero shift.
      set
      {
        LinearityQualification.Value = (int)value;
        ZeroShiftQualification.Value = (int)value;
      }
    }

    /// <summary>
    /// Set whenever a transmitter constant write is issued, for the averaged zero phase or the
    /// phase correction.
    /// </summary>
    public bool TxmConstantsChanged { get; set; }
    public bool FormLoading { get; set; } //always set to false after InitializeTest() !!!
    #endregion

    //****  Object Section  ****
    //Members of IWSD9TransmitterTest:	
    #region Object Properties

    public WSD9FormTxmTester TesterForm { get; set; }
    public TestTypeEnum TestType { get; set; }
    public string TestName { get; set; }
    public string DisplayName { get; set; }
    public string TestToolTip { get; set; }
    public int TestImageIndex { get; set; }

    /// <summary>
    /// Reached through TesterForm, so this, Transmitter and Simulator are all null until TesterForm
    /// is assigned.
    /// </summary>
    public WSD9TransmitterTests TransmitterTests
    {
      get
      {
        if (TesterForm != null)
          return TesterForm.TransmitterTests;
        return null;
      }
    }

    public IWSD9Transmitter Transmitter
    {
      get
      {
        if (TransmitterTests != null)
          return TransmitterTests.Transmitter;

        return null;
      }
    }
    public IWSD9Transmitter Simulator
    {
      get
      {
        if (TransmitterTests != null)
          return TransmitterTests.Simulator;

        return null;
      }
    }

    public StateEnum State { get; set; }
    public WSD9TestPhaseResponseSetup Setup { get; set; }
    public Exception Error { get; set; }
    /// <summary>
    /// Helper for the current zero calibration series; StartEndZeroCalibration replaces it with a
    /// new instance for the end series.
    /// </summary>
    public WSD9SimZeroCalibration ZeroCalibration { get; set; }
    public WSD9SimDataLogger DataLogger { get; set; }
    /// <summary>
    /// Holds a timer only while the zero-phase chain waits between zeroing the simulator and
    /// reading the transmitter; Abort and the Tick handler both set it back to null.
    /// </summary>
    public Timer WaitTimer { get; set; }

    /// <summary>
    /// Items read and written on the devices; their BaseValue is what the asynchronous reads and
    /// writes carry.
    /// </summary>
    public WSD9Item TxmZeroPhase { get; set; }
    public WSD9Item TxmPhase { get; set; }
    public WSD9Item TxmPhaseCorrection { get; set; }
    public WSD9FPValue OmegaC { get; set; }

    public WSD9Item SimPhase { get; set; }

    /// <summary>
    /// Each value in these sets carries its own grid Row and Column, assigned by CreateNewTest.
    /// </summary>
    public WSD9FPValues StartZeroResults { get; set; }
    public WSD9FPValues EndZeroResults { get; set; }
    public WSD9FPValues ZeroShiftResults { get; set; }

    public WSD9FPValues PhaseResults { get; set; }
    public WSD9FPValues PhaseSetPoints { get; set; }
    public WSD9FPValues PhaseErrors { get; set; }
    public WSD9FPValue ZeroShiftQualification { get; set; }
    public WSD9FPValue LinearityQualification { get; set; }

    #endregion
    #region Zero Calibration Events

    /// <summary>
    /// Advances the progress bar and label for the running calibration when the value lies within
    /// the bar's range; HandleButtons then sets bar and label visibility from the Abort button
    /// again.
    /// </summary>
    private void ZeroCalibration_OnUpdated(object sender, WSD9SimZeroCalibration.SimZeroCalibrationEventArgs e)
    {
      if ((e.Value >= pbarProgress.Minimum) && (e.Value <= pbarProgress.Maximum))
      {
        pbarProgress.Value = e.Value;

        string info = string.Format(GetText(HKeyinfoZeroCalProgress), e.Value.ToString("F0"));
        lblProgress.Text = info;
        lblProgress.Visible = true;
      }

      pbarProgress.Visible = true;
      pbarProgress.Update();

      HandleButtons();
    }

    /// <summary>
    /// The helper could not start: after the modal message the control returns to Idle and stops
    /// listening to the helper.
    /// </summary>
    private void ZeroCalibration_OnStartError(object sender, WSD9AsyncCommEventArgs e)
    {
      HtmlMessageBox box = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
      string msg = GetText(HKeymsgZCalStartError);
      string title = TestName;
      box.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Stop);

      State = StateEnum.Idle;
      HandleButtons();
      DetachZeroCalibrationEvents();
    }

    /// <summary>
    /// Sets the progress range from the helper's maximum before showing the first value.
    /// </summary>
    private void ZeroCalibration_OnStarted(object sender, WSD9SimZeroCalibration.SimZeroCalibrationEventArgs e)
    {
      pbarProgress.Maximum = e.Maximum;
      pbarProgress.Minimum = 0;

      if ((e.Value >= pbarProgress.Minimum) && (e.Value <= pbarProgress.Maximum))
      {
        pbarProgress.Value = e.Value;

        string info = string.Format(GetText(HKeyinfoZeroCalProgress), e.Value.ToString("F0"));
        lblProgress.Text = info;
        lblProgress.Visible = true;
      }

      pbarProgress.Visible = true;
      pbarProgress.Update();
    }

    /// <summary>
    /// Records the finished run, which may start the next run or the next phase, then hides the
    /// progress display.
    /// </summary>
    private void ZeroCalibration_OnFinished(object sender, WSD9SimZeroCalibration.SimZeroCalibrationEventArgs e)
    {
      SaveZeroCalibrationResult();

      pbarProgress.Visible = false;
      lblProgress.Visible = false;
    }

    /// <summary>
    /// ShowCommError moves to Idle and raises OnTestComError; the handlers are removed afterwards.
    /// </summary>
    private void ZeroCalibration_OnCommError(object sender, WSD9AsyncCommEventArgs e)
    {
      ShowCommError();
      DetachZeroCalibrationEvents();
    }

    /// <summary>
    /// Only informs the user and stops listening to the helper; State is left as it was.
    /// </summary>
    private void ZeroCalibration_OnAbortedByUser(object sender, EventArgs e)
    {
      HtmlMessageBox box = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
      string msg = GetText(HKeymsgAborted);
      string title = TestName;
      box.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

      DetachZeroCalibrationEvents();
    }
    #endregion

    #region Data Logger events

    /// <summary>
    /// The label names the current set point with its unit and the progress value without decimals.
    /// </summary>
    void DataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
    {
      if ((e.Value >= pbarProgress.Minimum) && (e.Value <= pbarProgress.Maximum))
      {
        pbarProgress.Value = e.Value;
        string info = string.Format(GetText(HKeyinfoPhaseResponseProgress), PhaseSetPoints.Current.ToString(), PhaseSetPoints.Current.GetUnitName(), e.Value.ToString("F0"));
        lblProgress.Text = info;
        lblProgress.Visible = true;
      }

      pbarProgress.Visible = true;
      pbarProgress.Update();
    }

    /// <summary>
    /// Sets the progress range from the logger's maximum and shows the first value for the current
    /// set point.
    /// </summary>
    void DataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
    {
      pbarProgress.Maximum = e.Maximum;
      pbarProgress.Minimum = 0;

      if ((e.Value >= pbarProgress.Minimum) && (e.Value <= pbarProgress.Maximum))
      {
        pbarProgress.Value = e.Value;
        string info = string.Format(GetText(HKeyinfoPhaseResponseProgress), PhaseSetPoints.Current.ToString(), PhaseSetPoints.Current.GetUnitName(), e.Value.ToString("F0"));
        lblProgress.Text = info;
        lblProgress.Visible = true;
      }

      pbarProgress.Visible = true;
      pbarProgress.Update();
    }

    /// <summary>
    /// Processes the samples of the finished set point, which may restart the logger for the next
    /// one, then hides the progress display.
    /// </summary>
    void DataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
    {
      SavePhaseResponseResult(e.Samples);

      pbarProgress.Visible = false;
      lblProgress.Visible = false;
    }

    /// <summary>
    /// Same handling as a zero calibration communication error, applied to the data logger's
    /// handlers.
    /// </summary>
    void DataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
    {
      ShowCommError();
      DetachDataLoggerEvents();
    }

    void DataLogger_OnAbortedByUser(object sender, EventArgs e)
    {
    }

    #endregion

    #region Handle Buttons
    private void butStart_Click(object sender, EventArgs e)
    {
      // Each start builds a fresh run, so CreateNewTest replaces any results shown before.
      StartTest();
    }

    private void butAbort_Click(object sender, EventArgs e)
    {
      Abort();
    }
    #endregion
    #region Events
    public event OnTestFinishedEventHandler OnTestFinished;
    public event OnTestAbortedEventHandler OnTestAborted;
    public event OnTestComErrorEventHandler OnTestComError;
    #endregion

    #region Phase Response Test methods
    /// <summary>
    /// Step 2 of the zero-phase chain used when no start calibration is configured: after the
    /// transmitter zero phase was cleared, the simulator phase is set to 0 and written.
    /// </summary>
    private void onClearTransmitterPhaseComplete(object sender, WSD9AsyncCommEventArgs e)
    {
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        SimPhase.BaseValue = (double)0;
        Simulator.WriteTxm(SimPhase, onClearSimulatorPhaseComplete);
      }
      else
      {
        ShowCommError();
      }
    }

    /// <summary>
    /// Step 3: starts a wait of DefaultZeroPhaseWaitTime; the Tick handler stops the timer on its
    /// first tick.
    /// </summary>
    private void onClearSimulatorPhaseComplete(object sender, WSD9AsyncCommEventArgs e)
    {
      WaitTimer = new Timer();
      WaitTimer.Interval = DefaultZeroPhaseWaitTime;
      WaitTimer.Tick += ClearSimulatorPhase_Tick;
      WaitTimer.Start();
    }

    /// <summary>
    /// Step 4: stops and drops the timer so it fires only once, then reads the transmitter phase
    /// item.
    /// </summary>
    private void ClearSimulatorPhase_Tick(object sender, EventArgs e)
    {
      WaitTimer.Stop();
      WaitTimer.Tick -= ClearSimulatorPhase_Tick;
      WaitTimer = null;

      Transmitter.ReadTxm(TxmPhase, onReadZeroPhaseComplete);
    }

    /// <summary>
    /// Step 5: the phase value returned by the read, taken while the simulator phase is 0, is cast
    /// to float, becomes the transmitter's new zero phase and is written back.
    /// </summary>
    private void onReadZeroPhaseComplete(object sender, WSD9AsyncCommEventArgs e)
    {
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        TxmZeroPhase.BaseValue = (float)e.Entry.Item.BaseValue;

        Transmitter.WriteTxm(TxmZeroPhase, onWriteZeroPhaseComplete);
      }
      else
      {
        ShowCommError();
      }
    }

    /// <summary>
    /// Step 6: once the zero phase is stored, the sweep begins.
    /// </summary>
    private void onWriteZeroPhaseComplete(object sender, WSD9AsyncCommEventArgs e)
    {
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        StartPhaseResponseTest();
        Changed = true;
      }
      else
      {
        ShowCommError();
      }
    }
    #endregion

    #region ZeroCalibration methods

    /// <summary>
    /// Writes every result set and the three single values under child elements of testNode and
    /// returns true only if every individual save reports success. Zero calibration sets are
    /// written only when their Count is above 0; the phase sets, OmegaC and both qualifications are
    /// always written, so CreateNewTest must have run. Any exception is stored in Error and makes
    /// the result false.
    /// </summary>
    public bool SaveTest(XmlNode testNode)
    {
      bool retV = false;

      if (testNode == null)
      {
        return retV;
      }

      try
      {
        string node = string.Empty;
        Error = null;
        retV = true;
        #region Saving to XML
        if (StartZeroResults.Count > 0)
        {
          retV &= StartZeroResults.Save(testNode, XKEY_StartZeroResults);
        }

        if (EndZeroResults.Count > 0)
        {
          retV &= EndZeroResults.Save(testNode, XKEY_EndZeroResults);
        }

        if (ZeroShiftResults.Count > 0)
        {
          retV &= ZeroShiftResults.Save(testNode, XKEY_ZeroShiftResults);
        }

        retV &= PhaseSetPoints.Save(testNode, XKEY_PhaseSetPoints);
        retV &= PhaseResults.Save(testNode, XKEY_PhaseResults);
        retV &= PhaseErrors.Save(testNode, XKEY_PhaseErrors);

        XmlNode fpNode;
        fpNode = WSD9Xml.CreateNode(testNode, XKEY_TxmPhaseCorrection);
        retV &= OmegaC.Save(fpNode);

        fpNode = WSD9Xml.CreateNode(testNode, XKEY_LinearityQualification);
        retV &= LinearityQualification.Save(fpNode);

        fpNode = WSD9Xml.CreateNode(testNode, XKEY_ZeroShiftQualification);
        retV &= ZeroShiftQualification.Save(fpNode);
        #endregion
      }
      catch (Exception e)
      {
        Error = e;
        retV = false;
      }

      return retV;
    }

    /// <summary>
    /// Reads the elements SaveTest writes into the sets and values CreateNewTest built, returning
    /// true only if every load succeeds; exceptions are kept in Error. The loaded OmegaC is also
    /// copied into TxmPhaseCorrection, so a later correction write would send that value.
    /// </summary>
    public bool LoadTest(XmlNode testNode)
    {
      bool retV = false;
      if (testNode == null)
      {
        return retV;
      }

      try
      {
        string node = string.Empty;
        retV = true;
        Error = null;
        #region Loading from XML
        retV &= StartZeroResults.Load(testNode, XKEY_StartZeroResults, Transmitter);
        retV &= EndZeroResults.Load(testNode, XKEY_EndZeroResults, Transmitter);
        retV &= ZeroShiftResults.Load(testNode, XKEY_ZeroShiftResults, Transmitter);
        retV &= PhaseSetPoints.Load(testNode, XKEY_PhaseSetPoints, Transmitter);
        retV &= PhaseResults.Load(testNode, XKEY_PhaseResults, Transmitter);
        retV &= PhaseErrors.Load(testNode, XKEY_PhaseErrors, Transmitter);

        XmlNode fpNode;
        fpNode = WSD9Xml.GetNode(testNode, XKEY_TxmPhaseCorrection);
        retV &= OmegaC.Load(fpNode, Transmitter);
        TxmPhaseCorrection.BaseValue = (double)OmegaC.Value;

        fpNode = WSD9Xml.GetNode(testNode, XKEY_LinearityQualification);
        retV &= LinearityQualification.Load(fpNode, Transmitter);

        fpNode = WSD9Xml.GetNode(testNode, XKEY_ZeroShiftQualification);
        retV &= ZeroShiftQualification.Load(fpNode, Transmitter);
        #endregion
      }
      catch (Exception e)
      {
        Error = e;
        retV = false;
      }

      return retV;
    }

    /// <summary>
    /// Redraws loaded data at the positions set by CreateNewTest: both zero series with their
    /// statistics, the shift series, the phase sets with notes in the Note column, OmegaC with its
    /// note, and both verdicts.
    /// </summary>
    public bool ShowTestData()
    {
      bool retV = false;

      this.ShowFPValues(StartZeroResults);
      this.ShowFPValue(StartZeroResults.Average);
      this.ShowFPValue(StartZeroResults.Range);
      this.ShowFPValue(StartZeroResults.StdDev);

      this.ShowFPValues(EndZeroResults);
      this.ShowFPValue(EndZeroResults.Average);
      this.ShowFPValue(EndZeroResults.Range);
      this.ShowFPValue(EndZeroResults.StdDev);

      this.ShowFPValues(ZeroShiftResults);

      this.ShowFPValues(PhaseSetPoints, (int)PhaseColIdEnum.Note);
      this.ShowFPValues(PhaseResults, (int)PhaseColIdEnum.Note);
      this.ShowFPValues(PhaseErrors, (int)PhaseColIdEnum.Note);

      this.ShowFPValue(OmegaC);
      this.ShowFPNote(OmegaC, (int)PhaseColIdEnum.Note);

      ShowQualification(ZeroShiftQualification);
      ShowQualification(LinearityQualification);

      return retV;
    }

    /// <summary>
    /// Draws every value of a set and then resets CurrentIndex to 0; a null or empty set draws
    /// nothing and returns false.
    /// </summary>
    private bool ShowFPValues(WSD9FPValues values, int noteColumn = -1)
    {
      bool retV = false;

      if ((values != null) && (values.Count > 0))
      {
        foreach (var value in values)
        {
          ShowFPValue(value, noteColumn);
        }

        values.CurrentIndex = 0;

        retV = true;
      }

      return retV;
    }

    /// <summary>
    /// Draws one value at its stored cell when that cell lies inside the grid. The default note
    /// column of −1 fails the bounds check in ShowFPNote, so no note is written then.
    /// </summary>
    private bool ShowFPValue(WSD9FPValue value, int noteColumn = -1)
    {
      bool retV = false;

      if (value == null)
      {
        return retV;
      }

      if ((value.Row >= 0) && (value.Row < fgResults.Rows.Count) &&
        (value.Column >= 0) && (value.Column < fgResults.Cols.Count))
      {
        fgResults[value.Row, value.Column] = value.ToString();

        ShowFPNote(value, noteColumn);

        retV = true;
      }

      return retV;
    }

    /// <summary>
    /// Writes a value's note into the given column of its row when the note is not empty; returns
    /// true for a cell inside the grid even when there was no note to write.
    /// </summary>
    private bool ShowFPNote(WSD9FPValue value, int column)
    {
      bool retV = false;

      if (value == null)
      {
        return retV;
      }

      if ((value.Row >= 0) && (value.Row < fgResults.Rows.Count) &&
        (column >= 0) && (column < fgResults.Cols.Count))
      {

        if (string.IsNullOrEmpty(value.Note) == false)
        {
          fgResults[value.Row, column] = value.Note.ToString();
        }

        retV = true;
      }

      return retV;
    }

    /// <summary>
    /// Appends this test's section to a shared Excel sheet, using TesterForm.ExcelRowIndex as the
    /// row cursor and leaving it on the last row written. Columns are the grid's columns shifted
    /// left by one, dropping the numbering column, and values go in as numbers through ToUnit
    /// rather than as formatted text. PhaseSetPoints, PhaseResults and PhaseErrors must each hold
    /// at least one value, because their first element supplies units and formatting.
    /// </summary>
    public bool CreateExelReport(XLSheet excelSheet)
    {
      XLCell cell = null;
      string text = string.Empty;

      // The title is merged across the range from Fixed (0) to Note (5) on the current row.
      XLCellRange title = new XLCellRange(excelSheet, TesterForm.ExcelRowIndex, TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Fixed, (int)PhaseColIdEnum.Note);
      excelSheet.MergedCells.Add(title);
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Fixed];
      cell.Value = GetTextTestNames(HKeyTestName);
      cell.Style = TesterForm.StyleReportTitle;

      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Fixed];
      cell.Value = GetText(HKeyheadZeroCal);
      cell.Style = TesterForm.StyleSubTestTitle;

      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Run - 1];
      cell.Value = GetText(HKeyheadRun);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.BeforeTest - 1];
      cell.Value = GetText(HKeyheadBeforeTest);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
      cell.Value = GetText(HKeyheadAfterTest);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.ZeroShift - 1];
      cell.Value = GetText(HKeyheadDifference);
      cell.Style = TesterForm.StyleTestColumnTitle;

      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Run - 1];
      cell.Value = string.Empty;
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.BeforeTest - 1];
      if (StartZeroResults.Count > 0)
      {
        cell.Value = string.Format("[{0}]", StartZeroResults[0].GetUnitName());
      }
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
      if (EndZeroResults.Count > 0)
      {
        cell.Value = string.Format("[{0}]", EndZeroResults[0].GetUnitName());
      }
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.ZeroShift - 1];
      if (ZeroShiftResults.Count > 0)
      {
        cell.Value = string.Format("[{0}]", ZeroShiftResults[0].GetUnitName());
      }
      cell.Style = TesterForm.StyleTestColumnTitle;

      for (int i = 0; i < StartZeroResults.Count; i++)
      {
        TesterForm.ExcelRowIndex++;
        cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Run - 1];
        // The run cell holds the zero-based index i.
        cell.Value = i;
        if (i <= StartZeroResults.Count && !StartZeroResults[i].Dirty)
        {
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.BeforeTest - 1];
          cell.Value = StartZeroResults[i].ToUnit();
        }
        if (i <= EndZeroResults.Count && !EndZeroResults[i].Dirty)
        {
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
          cell.Value = EndZeroResults[i].ToUnit();
        }
        if ((i <= StartZeroResults.Count) && (i <= EndZeroResults.Count) && !StartZeroResults[i].Dirty && !EndZeroResults[i].Dirty)
        {
          // The shift is recomputed from unit values as start minus end, e.g. 0.12 − 0.05 = 0.07,
          // only when neither value is Dirty.
          double diff = StartZeroResults[i].ToUnit() - EndZeroResults[i].ToUnit();
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.ZeroShift - 1];
          cell.Value = diff;
        }
      }

      // Start Zero Point Statistics
      WSD9Statistics stats;
      // With an empty series, a newly created WSD9Statistics supplies the values for the
      // statistics rows.
      if (StartZeroResults.Count > 0)
      {
        stats = StartZeroResults.GetStatistics();
      }
      else
      {
        stats = new WSD9Statistics();
      }

      // End Zero Point Statistics
      WSD9Statistics endStats;
      if (EndZeroResults.Count > 0)
      {
        endStats = EndZeroResults.GetStatistics();
      }
      else
      {
        endStats = new WSD9Statistics();
      }

      // All zero statistics are formatted with the dimension, unit and decimals of the first set
      // point, as ShowZeroCalStatistics does for its differences.
      WSD9FPValue tmpFPValue = new WSD9FPValue(Transmitter, PhaseSetPoints[0].Dimension, PhaseSetPoints[0].Unit, PhaseSetPoints[0].Decimals);

      // Zero Point Average
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Run - 1];
      cell.Value = GetText(HKeyheadAverage);
      cell.Style = TesterForm.StyleLabelRight;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.BeforeTest - 1];
      tmpFPValue.Value = stats.Average;
      cell.Value = tmpFPValue.ToUnit();
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
      tmpFPValue.Value = endStats.Average;
      cell.Value = tmpFPValue.ToUnit();

      // Zero Point Range
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Run - 1];
      cell.Value = GetText(HKeyheadRange);
      cell.Style = TesterForm.StyleLabelRight;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.BeforeTest - 1];
      tmpFPValue.Value = stats.Range;
      cell.Value = tmpFPValue.ToUnit();
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
      tmpFPValue.Value = endStats.Range;
      cell.Value = tmpFPValue.ToUnit();

      // Zero Point Standard Deviation
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.Run - 1];
      cell.Value = GetText(HKeyheadStd);
      cell.Style = TesterForm.StyleLabelRight;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.BeforeTest - 1];
      tmpFPValue.Value = stats.StdDev;
      cell.Value = tmpFPValue.ToUnit();
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
      tmpFPValue.Value = endStats.StdDev;
      cell.Value = tmpFPValue.ToUnit();

      // Zero Shift Result
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.AfterTest - 1];
      cell.Value = GetText(HKeynameQualification);
      cell.Style = TesterForm.StyleLabelRight;
      // Same mapping as ShowQualification, except that DoNotQualify also receives a style of its
      // own.
      TestQualifyingEnum zeroShiftQual = (TestQualifyingEnum)ZeroShiftQualification.Value;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)ZCalColIdEnum.ZeroShift - 1];
      switch (zeroShiftQual)
      {
        case TestQualifyingEnum.DoNotQualify:
          cell.Value = "-";
          cell.Style = TesterForm.StyleDoNotQualify;
          break;
        case TestQualifyingEnum.Passed:
          cell.Value = GetText(HKeyqualificationPassed);
          cell.Style = TesterForm.StylePassed;
          break;
        case TestQualifyingEnum.Failed:
          cell.Value = GetText(HKeyqualificationFailed);
          cell.Style = TesterForm.StyleFailed;
          break;
        default:
          cell.Value = GetText(HKeyqualificationNot);
          cell.Style = TesterForm.StyleNotQualified;
          break;
      }

      // Phase Response
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Fixed];
      cell.Value = GetText(HKeyheadPhaseResponse);
      cell.Style = TesterForm.StyleSubTestTitle;

      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Run - 1];
      cell.Value = GetText(HKeyheadRun);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Simulator - 1];
      cell.Value = GetText(HKeyheadSimulator);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Transmitter - 1];
      cell.Value = GetText(HKeyheadTransmitter);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Error - 1];
      cell.Value = GetText(HKeyheadError);
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Note - 1];
      cell.Value = GetText(HKeyheadNote);
      cell.Style = TesterForm.StyleTestColumnTitle;

      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Run - 1];
      cell.Value = string.Empty;
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Simulator - 1];
      cell.Value = string.Format("[{0}]", PhaseSetPoints[0].GetUnitName());
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Transmitter - 1];
      cell.Value = string.Format("[{0}]", PhaseResults[0].GetUnitName());
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Error - 1];
      cell.Value = string.Format("[{0}]", PhaseErrors[0].GetUnitName());
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Note - 1];
      cell.Value = string.Empty;
      cell.Style = TesterForm.StyleTestColumnTitle;

      WSD9Statistics tmpStats = PhaseResults.GetStatistics();
      tmpFPValue = new WSD9FPValue(Transmitter, PhaseResults[0].Dimension, PhaseResults[0].Unit, PhaseResults[0].Decimals);

      for (int i = 0; i < PhaseSetPoints.Count; i++)
      {
        TesterForm.ExcelRowIndex++;
        cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Run - 1];
        cell.Value = i;
        if (i <= PhaseSetPoints.Count)
        {
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Simulator - 1];
          cell.Value = PhaseSetPoints[i].ToUnit();
        }
        if (i <= PhaseResults.Count)
        {
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Transmitter - 1];
          cell.Value = PhaseResults[i].ToUnit();
        }
        if (i <= PhaseErrors.Count)
        {
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Error - 1];
          cell.Value = PhaseErrors[i].ToUnit();
        }
        if (i <= PhaseSetPoints.Count)
        {
          cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Note - 1];
          cell.Value = PhaseSetPoints[i].Note;
        }
      }

      // Linearity Qualification
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Transmitter - 1];
      cell.Value = GetText(HKeynameQualification);
      cell.Style = TesterForm.StyleLabelRight;

      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Error - 1];
      // This row shows the combined Qualification property, which also takes the zero shift
      // verdict into account.
      switch(Qualification)
      {
        case TestQualifyingEnum.DoNotQualify:
          cell.Value = "-";
          cell.Style = TesterForm.StyleDoNotQualify;
          break;
        case TestQualifyingEnum.Passed:
          cell.Value = GetText(HKeyqualificationPassed);
          cell.Style = TesterForm.StylePassed;
          break;
        case TestQualifyingEnum.Failed:
          cell.Value = GetText(HKeyqualificationFailed);
          cell.Style = TesterForm.StyleFailed;
          break;
        default:
          cell.Value = GetText(HKeyqualificationNot);
          cell.Style = TesterForm.StyleNotQualified;
          break;
      }

      // Omega C value
      TesterForm.ExcelRowIndex++;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Transmitter - 1];
      cell.Value = GetText(HKeyheadOmegaC);
      cell.Style = TesterForm.StyleLabelRight;
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Error - 1];
      // OmegaC is written as a unit value, with its offset and correlation note beside it.
      cell.Value = OmegaC.ToUnit();
      cell = excelSheet[TesterForm.ExcelRowIndex, (int)PhaseColIdEnum.Note - 1];
      cell.Value = OmegaC.Note;

      return true;
    }
    #endregion
  }
}
