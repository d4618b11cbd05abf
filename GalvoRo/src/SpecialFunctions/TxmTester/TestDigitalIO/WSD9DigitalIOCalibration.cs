using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TelsaVan;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester.TestDigitalIO
{
    /// <summary>
    /// Instances of this class Run a Digital IO calibration
    /// on a connected transmitter in comparison to a virtual
    /// simulator
    /// </summary>
    public class WSD9DigitalIOCalibration
    {
        // localizable definitions
        #region Localizable Text Constants

        // Some form controls have no label property or text property
        // to load text from a localized resource.
        // So we load text for them from strings defined here
        // SecCategory is always HsecForm
        private const string HSecApplication = "Application";
        /// <summary>
        /// Key inside the Application section, read through GetTextApp.
        /// </summary>
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        // Other texts are included in the form, wired in their labels.
        // These are statuses and grid header values
        private const string HSecForm = "WSD9TestDigitalIO";
        // Strings for qualification values
        private const string HKeyqualificationPassed = "qualificationPassed";
        private const string HKeyqualificationFailed = "qualificationFailed";
        private const string HKeyqualificationNot = "qualificationNot";

        // Progress display
        private const string HkeyinfoTestDigitalIOProgress = "infoTestProgress";

        // Header
        private const string HKeyheadTestName = "headTestName";
        private const string HKeycolNameTestName = "colNameTestName";
        private const string HKeycolNameIO1 = "colNameIO1";
        private const string HKeycolNameIO2 = "colNameIO2";
        private const string HKeycolNameIO3 = "colNameIO3";
        private const string HKeycolNameIO4 = "colNameIO4";
        private const string HKeycolNameQualification = "colNameQualification";
        private const string HKeylabelDigitalIn = "labelDigitalIn";
        private const string HKeylabelDigitalOut = "labelDigitalOut";
        private const string HKeylabelFullQualification = "labelFullQualification";
        #endregion

        #region Definition constants

        // IDs for transmitter data items
        private const int itmIDTxmStatusInputs = 14;       // tlSignalIn (enable)
        private const int itmIDTxmStatusOutputs = 15;       // tlSignalOut (enable)
        private const int itmIDTxmDisableApp = 287;         // tlEnableApp (enable)

        // IDs for simulator data items
        private const int itmIDSimDigitalInputs = 35;    // sim letMtrIoIn (enable)
        private const int itmIDSimDigitalOutputs = 56;    // sim letMtrIoOut (enable)

        // Definitions to convert item value and display as needed
        private const int defDimNone = 0;
        private const int defUnitNone = 0;
        private const int defDecNone = 3;

        // Named styles for the report sheet
        private const string styleNameGroups = "styleGroups";
        private const string styleNameHeader = "styleHeader";
        private const string styleNameRight = "styleRight";
        private const string styleNamePassed = "stylePassed";
        private const string styleNameFailed = "styleFailed";
        private const string styleNameNotQualified = "styleNotQualified";

        // count the Digital IO tests
        private const int defDigitalIOTestCount = 4;

        // Values for Enable Application
        private const int defDisableApp = 1;
        private const int defEnableApp = 0;

        // Control timer interval
        private const int defControlTimerInterval = 333;
        // 16 is minimum when Verbose = false
        // >>> 333 is minimum when Verbose = true <<< 

        #endregion

        #region Column Id Enum

        /// <summary>
        /// Column constants for tested Inputs and outputs
        /// </summary>
        public enum DigitalIOColIdEnum
        {
            /// <summary>
            /// These values are grid column indexes. CreateReportSheet and the Row/Column bindings
            /// rely on them matching the grid layout.
            /// </summary>
            Fixed = 0,                     // 0
            TestName = 1,                  // 1
            IO1 = 2,                       // 2
            IO2 = 3,                       // 3
            IO3 = 4,                       // 4
            IO4 = 5,                       // 5
            Qualification = 6,             // 6
            NotUsed = 7,                   // 7
            Count = 8                      // 8
        }
        #endregion

        #region IO States Enum

        /// <summary>
        /// Digital IO States Enum
        /// </summary>
        public enum IOStatesEnum
        {
            NotTested = 0,           // 0
            Testing = 1,             // 1
            Passed = 2,              // 2
            Failed = 3               // 3
        }
        #endregion

        #region DigitalIOCal State Enum

        /// <summary>
        /// DigitalIOCalibration State Enum
        /// </summary>
        public enum DigitalIOCalStateEnum
        {
            Idle = 0,                      // 0 Initial value
            Initializing = 1,              // 1
            Running = 2,                   // 2
            Finished = 3,                  // 3
            ComError = 4,                  // 4
            AbortedByUser = 5              // 5
        }
        #endregion

        #region Conditional Constants for TestPhase

        /// <summary>
        /// Sequence of testing phases
        /// </summary>
        public enum TestPhasesEnum
        {
            /// <summary>
            /// The numeric order is the test sequence. Phases are stepped with ++, and the progress
            /// bar divides by Count.
            /// </summary>
            Idle = 0,
            Input1 = 1,
            Input2 = 2,
            Input3 = 3,
            Input4 = 4,
            ShowInputQualifying = 5,
            // all transmitters have digital outputs
            Output1 = 6,
            Output2 = 7,
            Output3 = 8,
            Output4 = 9,
            ShowOutputQualifying = 10,
            EnableApp = 11,
            Finish = 12,
            Count = 13
        }
        #endregion

        #region Construction and Properties

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="simulator">The simulator object</param>
        /// <param name="transmitter">The tested transmitter</param>
        /// <param name="localizer">Localizer to access resources</param>
        /// <param name="testForm">Parent</param>
        public WSD9DigitalIOCalibration(TelsaVan.IWSD9Transmitter simulator, TelsaVan.IWSD9Transmitter transmitter, TelsaVan.WSD9Localizer localizer, WSD9TestDigitalIO testForm)
        {
            this.Transmitter = transmitter;
            this.Simulator = simulator;
            this.Localizer = localizer;
            this.TestForm = testForm;

            // This object creates and maintains the data items
            // It also accesses all controls
            // CreateNewTest also initializes the form
            CreateNewTest();
        }

        /// <summary>
        /// Adjust text to language
        /// </summary>
        public void SetLanguage()
        {

        }

        /// <summary>
        /// Get one text from resources of this object
        /// </summary>
        /// <param name="key">Label name of control</param>
        /// <returns>Text from Localizer</returns>
        private string GetText(string key)
        {
            // Texts come from this form's section. The keys are the HKey constants above.
            return this.Localizer.GetText(WSD9DigitalIOCalibration.HSecForm, key);
        }

        /// <summary>
        /// Get one text from resources of the application
        /// </summary>
        /// <param name="key">Label name of control</param>
        /// <returns>Text from Localizer</returns>
        private string GetTextApp(string key)
        {
            return this.Localizer.GetText(WSD9DigitalIOCalibration.HSecApplication, key);
        }

        #endregion

        #region Create New Test

        /// <summary>
        /// Create new Register Test environment
        /// 
        /// Create items to be used.
        /// Create controls and eventual bindings with items.
        /// Build report sheet.
        /// </summary>
        /// <returns>True when successful</returns>
        private bool CreateNewTest()
        {
            // Locate the items to be used to control the transmitter
            this.TxmDisableApp = this.Transmitter.Items.GetItem(WSD9DigitalIOCalibration.itmIDTxmDisableApp);

            // Locate the items we need to observe
            this.TxmStatusInputs = this.Transmitter.Items.GetItem(WSD9DigitalIOCalibration.itmIDTxmStatusInputs);
            this.TxmStatusOutputs = this.Transmitter.Items.GetItem(WSD9DigitalIOCalibration.itmIDTxmStatusOutputs);

            // Locate the simulator input we need
            this.SimDigitalInputs = this.Simulator.Items.GetItem(WSD9DigitalIOCalibration.itmIDSimDigitalInputs);

            // Locate the simulator output we need
            this.SimDigitalOutputs = this.Simulator.Items.GetItem(WSD9DigitalIOCalibration.itmIDSimDigitalOutputs);

            // Adjust for common standard, later made configurable
            this.DigitalIOTestCount = defDigitalIOTestCount;       // test Inputs A, B, C and D - in that sequence
                                                                   // also applies to outputs

            // Create a bunch of FP values for the 4 inputs
            this.ReferenceInputCodes = new WSD9FPValues(defDigitalIOTestCount, this.Simulator, defDecNone, defDimNone, defUnitNone);
            this.ReferenceInputCodes.CurrentIndex = 0;

            // Create a bunch of FP values for the 4 outputs
            this.ReferenceOutputCodes = new WSD9FPValues(defDigitalIOTestCount, this.Transmitter, defDecNone, defDimNone, defUnitNone);
            this.ReferenceOutputCodes.CurrentIndex = 0;

            // Create a bunch of FP values for the 4 inputs
            this.ResultInputCodes = new WSD9FPValues(defDigitalIOTestCount, this.Transmitter, defDecNone, defDimNone, defUnitNone);
            this.ResultInputCodes.CurrentIndex = 0;

            // Create a bunch of FP values for the 4 outputs
            this.ResultOutputCodes = new WSD9FPValues(defDigitalIOTestCount, this.Simulator, defDecNone, defDimNone, defUnitNone);
            this.ResultOutputCodes.CurrentIndex = 0;

            // Create FP IO Qualifications
            this.QualificationInputs = new WSD9FPValue(this.Transmitter, defDecNone, defDimNone, defUnitNone);
            this.QualificationOutputs = new WSD9FPValue(this.Transmitter, defDecNone, defDimNone, defUnitNone);

            // Create report sheet
            CreateReportSheet(this.TestForm.ReportSheet);

            this.State = DigitalIOCalStateEnum.Idle;
            this.TestPhase = TestPhasesEnum.Idle;

            return true;
        }

        /// <summary>
        /// Create Digital IO Calibration Test report sheet
        /// </summary>
        /// <param name="grid">C1FlexGrid control contained in the test form</param>
        private void CreateReportSheet(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            int nextTestRow = 0;
            C1.Win.C1FlexGrid.CellStyle styleGroups = null;
            C1.Win.C1FlexGrid.CellStyle styleHeader = null;
            C1.Win.C1FlexGrid.CellStyle styleNotQualified = null;

            // The grid styles and dimensions are set up only once per form. Later calls look the
            // styles up by name and append a new block below the existing rows.
            if (this.TestForm.GridInitialized == false)
            {
                this.TestForm.GridInitialized = true;

                grid.AllowEditing = false;
                grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;

                // set table dimensions
                grid.Rows.Count = 1;
                grid.Rows.Fixed = 1;
                // Count is 8, which gives grid columns 0..7: the fixed column, the test name,
                // IO1..IO4, the qualification column and one unused column.
                grid.Cols.Count = (int)DigitalIOColIdEnum.Count;
                grid.Cols.Fixed = 1;

                grid.Styles.Normal.WordWrap = true;

                // Free merging only merges rows whose AllowMerging is true; MergeCells sets that
                // flag for the title row.
                grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Free;

                // create various styles
                styleGroups = grid.Styles.Add(styleNameGroups);
                styleGroups.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
                styleGroups.BackColor = System.Drawing.Color.SteelBlue;
                styleGroups.ForeColor = System.Drawing.Color.White;

                styleHeader = grid.Styles.Add(styleNameHeader);
                styleHeader.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
                styleHeader.ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;

                C1.Win.C1FlexGrid.CellStyle styleRight = grid.Styles.Add(styleNameRight);
                styleRight.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;

                C1.Win.C1FlexGrid.CellStyle stylePassed = grid.Styles.Add(styleNamePassed);
                stylePassed.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                stylePassed.BackColor = System.Drawing.Color.DarkGreen;
                stylePassed.ForeColor = System.Drawing.Color.White;

                C1.Win.C1FlexGrid.CellStyle styleFailed = grid.Styles.Add(styleNameFailed);
                styleFailed.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                styleFailed.BackColor = System.Drawing.Color.Red;
                styleFailed.ForeColor = System.Drawing.Color.White;

                styleNotQualified = grid.Styles.Add(styleNameNotQualified);
                styleNotQualified.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                styleNotQualified.BackColor = System.Drawing.Color.DarkGray;
                styleNotQualified.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                // styles already established
                styleGroups = grid.Styles[styleNameGroups];
                styleHeader = grid.Styles[styleNameHeader];
                C1.Win.C1FlexGrid.CellStyle styleRight = grid.Styles[styleNameRight];
                C1.Win.C1FlexGrid.CellStyle stylePassed = grid.Styles[styleNamePassed];
                C1.Win.C1FlexGrid.CellStyle styleFailed = grid.Styles[styleNameFailed];
                styleNotQualified = grid.Styles[styleNameNotQualified];

                // Temporarily insert unmerged group header
                nextTestRow = grid.Rows.Count - 1;
            }

            string s = string.Empty;

            // ++++ Group level 1: test name ++++
            grid.Rows.Add();
            nextTestRow++;
            s = GetText(WSD9DigitalIOCalibration.HKeyheadTestName);
            // The title is merged over columns 1 to 6, that is from the test name through the
            // qualification column.
            MergeCells(grid, nextTestRow, 1, nextTestRow, 6, s, styleGroups);        // merged over all test columns
                                                                                     // ++++ Group level 2: column names ++++
            grid.Rows.Add();
            nextTestRow++;

            grid[nextTestRow, 1] = GetText(WSD9DigitalIOCalibration.HKeycolNameTestName);
            grid.SetCellStyle(nextTestRow, 1, styleHeader);

            grid[nextTestRow, 2] = GetText(WSD9DigitalIOCalibration.HKeycolNameIO1);
            grid.SetCellStyle(nextTestRow, 2, styleHeader);

            grid[nextTestRow, 3] = GetText(WSD9DigitalIOCalibration.HKeycolNameIO2);
            grid.SetCellStyle(nextTestRow, 3, styleHeader);

            grid[nextTestRow, 4] = GetText(WSD9DigitalIOCalibration.HKeycolNameIO3);
            grid.SetCellStyle(nextTestRow, 4, styleHeader);

            grid[nextTestRow, 5] = GetText(WSD9DigitalIOCalibration.HKeycolNameIO4);
            grid.SetCellStyle(nextTestRow, 5, styleHeader);

            grid[nextTestRow, 6] = GetText(WSD9DigitalIOCalibration.HKeycolNameQualification);
            grid.SetCellStyle(nextTestRow, 6, styleHeader);

            grid.Rows.Add();
            nextTestRow++;
            grid.Rows[nextTestRow].Height = 22;
            // ++++ Group level 3: IN-Test codes ++++
            grid[nextTestRow, 1] = GetText(WSD9DigitalIOCalibration.HKeylabelDigitalIn);
            grid.SetCellStyle(nextTestRow, (int)DigitalIOColIdEnum.Qualification, styleNameRight);
            // current input codes
            int col = 0;
            // i runs over the grid columns 2..5, while col indexes the value list 0..3. As a
            // result IO1 lands in column 2 and IO4 in column 5.
            for (int i = (int)DigitalIOColIdEnum.IO1; i <= (int)DigitalIOColIdEnum.IO4; i++)
            {
                WSD9FPValue value = this.ResultInputCodes[col++];
                value.Row = nextTestRow;
                value.Column = i;
            }
            // The qualification cell is bound to the Qualification column, 6, of the same row.
            // ShowQualification later writes there using Row and Column.
            this.QualificationInputs.Row = nextTestRow;
            this.QualificationInputs.Column = (int)DigitalIOColIdEnum.Qualification;
            grid[nextTestRow, (int)DigitalIOColIdEnum.Qualification] = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
            // The cell starts as not qualified until the qualification phase sets a value.
            grid.SetCellStyle(nextTestRow, (int)DigitalIOColIdEnum.Qualification, styleNotQualified);

            grid.Rows.Add();
            nextTestRow++;
            grid.Rows[nextTestRow].Height = 22;
            // ++++ Group level 4: OUT-Test codes ++++
            grid[nextTestRow, 1] = GetText(HKeylabelDigitalOut);
            grid.SetCellStyle(nextTestRow, (int)DigitalIOColIdEnum.Qualification, styleNameRight);
            // current output codes
            col = 0;
            for (int i = (int)DigitalIOColIdEnum.IO1; i <= (int)DigitalIOColIdEnum.IO4; i++)
            {
                WSD9FPValue value = this.ResultOutputCodes[col++];
                value.Row = nextTestRow;
                value.Column = i;
            }
            this.QualificationOutputs.Row = nextTestRow;
            this.QualificationOutputs.Column = (int)DigitalIOColIdEnum.Qualification;
            grid[nextTestRow, (int)DigitalIOColIdEnum.Qualification] = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
            grid.SetCellStyle(nextTestRow, (int)DigitalIOColIdEnum.Qualification, styleNotQualified);

            grid.Rows.Add();
            nextTestRow++;

            // Add numbers to inputs and outputs
            for (int col2 = 1; col2 < grid.Cols.Count; col2++)
            {
                // Letters for the columns

                grid[0, col2] = (char)('A' + col2 - 1);
                grid.Cols[col2].TextAlignFixed = TextAlignEnum.CenterCenter;
            }

            // Numbers for the testcases (line numbers)
            for (int row = 1; row < grid.Rows.Count; ++row)
            {
                grid[row, 0] = row;
            }

            // Column widths are recalculated after all texts and letters are in place.
            grid.AutoSizeCols();
        }
        #endregion

        #region CreateLoggedItemList

        /// <summary>
        /// Create a list of items to be logged
        /// </summary>
        /// <returns>Item list created</returns>
        private WSD9ItemList CreateLoggedItemList()
        {
            // Any previous list is dropped and a new one is built for this owner on every call.
            if (this.LoggedItemList != null)
            {
                this.LoggedItemList = null;
            }

            this.LoggedItemList = new WSD9ItemList(this);

            return this.LoggedItemList;
        }
        #endregion

        #region Test Run

        /// <summary>
        /// Start Digital IO Calibration test
        /// </summary>
        /// <returns>True when successful</returns>
        public bool Start()
        {
            // State stays Initializing until the reference and result codes are reset. It is then
            // set to Running, and StartTest sets it again once the timer runs.
            State = DigitalIOCalStateEnum.Initializing;

            // Start rebuilds items and the report rows only when the form reports an uninitialized
            // grid. Otherwise the rows bound in the earlier CreateReportSheet are reused.
            if (this.TestForm.GridInitialized == false)
            {
                CreateNewTest();
            }

            // Fill the reference input codes and reset the results
            byte mask = 0;

            // Test codes for inputs
            mask = 0b00000001;                // first reference code
            // Input reference codes walk a single bit upward: 1, 2, 4, 8 for inputs A to D. Each
            // result is reset to NotTested at the same time.
            for (int i = 0; i < defDigitalIOTestCount; i++)
            {
                this.ReferenceInputCodes[i].Value = mask;

                this.ResultInputCodes[i].Value = (int)IOStatesEnum.NotTested;

                mask <<= 1;                     // next bit
            }
            this.ReferenceInputCodes.CurrentIndex = 0;
            this.ResultInputCodes.CurrentIndex = 0;

            // Test codes for outputs
            mask = 0b00001000;                // first reference code
            // Output reference codes walk a single bit downward: 8, 4, 2, 1 for Output1 to
            // Output4.
            for (int i = 0; i < defDigitalIOTestCount; i++)
            {
                this.ReferenceOutputCodes[i].Value = mask;

                this.ResultOutputCodes[i].Value = (int)IOStatesEnum.NotTested;

                mask >>= 1;                     // next bit
            }
            this.ReferenceOutputCodes.CurrentIndex = 0;
            this.ResultOutputCodes.CurrentIndex = 0;


            State = DigitalIOCalStateEnum.Running;

            // Phase 1 and following: Test Inputs and outputs
            TestPhase = TestPhasesEnum.Input1;

            // Activate control 
            if (this.OnStarted != null)
            {
                // Started reports progress 1 of 100. Finished reports 100 of 100, and abort and
                // error report 1 of 1.
                this.OnStarted.Invoke(this, new DigitalIOCalibrationEventArgs(1, 100));
            }

            // Always start with disable application
            this.TxmDisableApp.BaseValue = defDisableApp;
            this.Transmitter.WriteTxm(this.TxmDisableApp, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteTxmDisableAppComplete));

            return true;
        }

        /// <summary>
        /// Abort Digital IO Calibration test
        /// </summary>
        public void Abort()
        {
            // State changes to AbortedByUser at once. The simulator inputs are then cleared to 0,
            // and the completion of that write re-enables the transmitter application.
            this.State = DigitalIOCalStateEnum.AbortedByUser;

            // Stop the control timer
            this.ControlTimer?.Stop();

            // Reset ioInput register in simulator
            this.SimDigitalInputs.BaseValue = 0x00;
            this.Simulator.WriteTxm(this.SimDigitalInputs, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteSimDigitalInputsAbortComplete));

            if (this.OnAbortedByUser != null)
            {
                this.OnAbortedByUser.Invoke(this, new DigitalIOCalibrationEventArgs(1, 1));
            }
        }

        /// <summary>
        /// Call back after a write transmitter disableApp has completed
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onWriteTxmDisableAppComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // continue test 
                StartTest();
            }
            else
            {
                RaiseComError(e);
            }
        }

        /// <summary>
        /// Call back after a write transmitter enableApp has completed
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onWriteTxmEnableAppComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // continue at next phase
                this.TestPhase = TestPhasesEnum.Finish;
                this.ControlTimer.Start();
            }
            else
            {
                // handle activities
                RaiseComError(e);
            }
        }
        /// <summary>
        /// Call back after the simulator inputs have been reset 
        /// because the test has been aborted by the user
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">This parameter is not used</param>
        private void onWriteSimDigitalInputsAbortComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Reset transmitter appEnable
            this.TxmDisableApp.BaseValue = defEnableApp;
            this.Transmitter.WriteTxm(this.TxmDisableApp, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteTxmEnableAppAbortComplete));
        }

        /// <summary>
        /// Call back after the simulator inputs have been cleared 
        /// at the end of the test
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">This parameter is not used</param>
        private void onWriteSimClearDigitalInputsComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The result is unimportant
        }

        /// <summary>
        /// Call back after transmitter enableApplication has been promted
        /// because the test has been aborted by the user
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onWriteTxmEnableAppAbortComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // After a successful re-enable the phase returns to Idle, so any later tick does
                // nothing.
                this.TestPhase = TestPhasesEnum.Idle;
                this.ControlTimer?.Stop();

                // set qualifications to prevent further crap
                this.QualificationInputs.Value = (int)TestQualifyingEnum.NotQualified;
                this.QualificationOutputs.Value = (int)TestQualifyingEnum.NotQualified;

                // Update called by owner
            }
            else
            {
                // handle activities
                RaiseComError(e);
            }
        }

        /// <summary>
        /// Event after writing simulator inputs
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onWriteSimDigitalInputsComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // new item to read display inputs on the note sheet
                this.TxmStatusInputs.BaseValue = 0;
                this.TxmStatusInputs.Dirty = true;
                this.Transmitter.ReadTxm(this.TxmStatusInputs, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onTxmStatusInputsComplete));
            }
            else
            {
                RaiseComError(e);
            }
        }

        /// <summary>
        /// Event after reading transmitter inputs
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onTxmStatusInputsComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The read value is compared as an exact bit pattern. Any additional bit that is
                // set, for example 3 during Input1, counts as Failed.
                int value = TelsaVan.WSD9Utility.lsCInt(e.Entry.Item.BaseValue);

                // We avaluate the expected pattern for the current test and set states accordingly

                // Set default to failed if no restriction is made in switch()
                IOStatesEnum ioValue = IOStatesEnum.Failed;

                // Value stated to true if test codes fit to test phase
                bool valueOk = true;

                // Only the phases that drive an input have an expected pattern. In Idle the read
                // is accepted and the value stays Failed. In any other phase valueOk becomes
                // false, nothing is recorded and the timer is not restarted.
                switch (this.TestPhase)
                {
                    case TestPhasesEnum.Input1:
                        // accept only known pattern
                        if (value == (int)0b0000_0001)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Input2:
                        if (value == (int)0b0000_0010)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Input3:
                        if (value == (int)0b0000_0100)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Input4:
                        if (value == (int)0b0000_1000)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Idle:
                        break;
                    default:
                        valueOk = false;
                        break;
                }
                if (valueOk)
                {
                    // show result
                    this.ResultInputCodes.Current.Value = (int)ioValue;
                    ShowFPValue(this.ResultInputCodes.Current);

                    // step forward
                    this.TestPhase++;
                    // The reference and result indexes move together with the phase, so Current
                    // always points at the channel that belongs to the phase. With four channels,
                    // Input1..Input4 use indexes 0..3.
                    this.ReferenceInputCodes.CurrentIndex++;
                    this.ResultInputCodes.CurrentIndex++;

                    // reschedule timer to evaluate next phase
                    this.ControlTimer.Start();
                }
            }
            else
            {
                RaiseComError(e);
            }
        }

        /// <summary>
        /// Event after writing transmitter status outputs
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onWriteTxmStatusOutputsComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // new item to read display inputs on the note sheet
                this.SimDigitalOutputs.BaseValue = 0;
                this.SimDigitalOutputs.Dirty = true;
                this.Simulator.ReadTxm(this.SimDigitalOutputs, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onSimDigitalOutputsComplete));
            }
            else
            {
                RaiseComError(e);
            }
        }

        /// <summary>
        /// Event after reading simulator status inputs
        /// </summary> 
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments providing request status</param>
        private void onSimDigitalOutputsComplete(Object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Check for error
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                int value = TelsaVan.WSD9Utility.lsCInt(e.Entry.Item.BaseValue);

                // We avaluate the expected pattern for the current test and set states accordingly

                // Set default to failed if no restriction is made in switch()
                IOStatesEnum ioValue = IOStatesEnum.Failed;

                // Value stated to true if test codes fit to test phase
                bool valueOk = true;

                // Only the output phases have an expected pattern. In Idle the value stays Failed.
                // In any other phase the read is ignored and the timer stays stopped.
                switch (this.TestPhase)
                {
                    case TestPhasesEnum.Output1:
                        // accept only known pattern
                        if (value == (int)0b0000_0001)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Output2:
                        if (value == (int)0b0000_0010)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Output3:
                        if (value == (int)0b0000_0100)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Output4:
                        if (value == (int)0b0000_1000)
                        {
                            ioValue = IOStatesEnum.Passed;
                        }
                        break;
                    case TestPhasesEnum.Idle:
                        break;
                    default:
                        valueOk = false;
                        break;
                }
                if (valueOk)
                {
                    // show result
                    this.ResultOutputCodes.Current.Value = (int)ioValue;
                    ShowFPValue(this.ResultOutputCodes.Current);

                    // step forward
                    this.TestPhase++;
                    this.ReferenceOutputCodes.CurrentIndex++;
                    this.ResultOutputCodes.CurrentIndex++;

                    // reschedule timer to evaluate next phase
                    this.ControlTimer.Start();
                }
            }
            else
            {
                RaiseComError(e);
            }
        }


        /// <summary>
        /// This method starts the control timer
        /// </summary>
        private void StartTest()
        {
            // The timer is created once and then reused by later runs. Its Tick handler is
            // attached only at creation, so repeated starts never add a second handler.
            if (this.ControlTimer == null)
            {
                this.ControlTimer = new Timer();
                this.ControlTimer.Interval = defControlTimerInterval;
                this.ControlTimer.Tick += new EventHandler(this.ControlTimer_Tick);
            }
            this.ControlTimer.Start();
            this.State = DigitalIOCalStateEnum.Running;
        }

        /// <summary>
        /// This is the event handler for the control timer tick event
        /// which controls the test phases
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">this parameter is not  used</param>
        private void ControlTimer_Tick(object sender, EventArgs e)
        {
            ExecuteTestPhase(this.TestPhase);
        }

        /// <summary>
        /// Execute a test phase
        /// </summary>
        /// <param name="phase">phase to execute</param>
        private void ExecuteTestPhase(TestPhasesEnum phase)
        {
            // reschedule control timer
            this.ControlTimer.Stop();

            UpdateProgressBar(phase);

            // Decide whether the current input or output exists on the tested transmitter type
            bool ioAvailable = false;
            TestedTxmTypeEnum txmType = this.TesterForm.TransmitterTests.TestedTransmitterType;
            // For GARDALIN transmitters only Input1..Input3 and Output1..Output2 are driven. The other
            // channels are marked NotTested and skipped without any communication. All other
            // transmitter types test all four channels in both directions.
            if (txmType == TestedTxmTypeEnum.GARDALIN)
            {
                // only the first three inputs and the first two outputs are tested
                if ((phase >= TestPhasesEnum.Input1 && phase <= TestPhasesEnum.Input3)
                    || phase == TestPhasesEnum.Output1 || phase == TestPhasesEnum.Output2)
                {
                    ioAvailable = true;
                }
                else
                {
                    ioAvailable = false;
                }
            }
            else
            {
                ioAvailable = true;
            }

            switch (phase)
            {
                case TestPhasesEnum.Input1:
                case TestPhasesEnum.Input2:
                case TestPhasesEnum.Input3:
                case TestPhasesEnum.Input4:
                    {
                        // loopback to digital inputs A to D
                        // Reset qualification indicator
                        this.QualificationInputs.Value = (int)TestQualifyingEnum.NotQualified;
                        ShowQualification(this.QualificationInputs);

                        if (ioAvailable)
                        {
                            // Set indicator to "testing"
                            this.ResultInputCodes.Current.Value = (int)IOStatesEnum.Testing;
                            ShowFPValue(this.ResultInputCodes.Current);

                            // write simulator inputs
                            this.SimDigitalInputs.BaseValue = this.ReferenceInputCodes.Current.Value;

                            this.Simulator.WriteTxm(this.SimDigitalInputs, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteSimDigitalInputsComplete));
                        }
                        else
                        {
                            // input not present: mark as not tested and step forward
                            this.ResultInputCodes.Current.Value = (int)IOStatesEnum.NotTested;
                            ShowFPValue(this.ResultInputCodes.Current);

                            this.TestPhase++;
                            this.ReferenceInputCodes.CurrentIndex++;
                            this.ResultInputCodes.CurrentIndex++;
                            this.ControlTimer.Start();
                        }
                        break;
                    }

                case TestPhasesEnum.ShowInputQualifying:
                    // Evaluate Register test result
                    // start qualification

                    TestQualifyingEnum qualifying = TestQualifyingEnum.Passed;    // presume passed consequently

                    // check all results
                    foreach (WSD9FPValue value in this.ResultInputCodes)
                    {
                        // Value is stored as a number, so it goes through int before the enum
                        // cast. A value outside 0..3 matches neither Failed nor any other case and
                        // counts as not failed.
                        IOStatesEnum ioState = (IOStatesEnum)(int)value.Value;

                        // if any input turns out to be failure, the final test tells failure
                        if (ioState == IOStatesEnum.Failed)
                        {
                            qualifying = TestQualifyingEnum.Failed;
                            break;              // skip evaluating remaining inputs
                        }
                    }
                    // Set qualification result
                    this.QualificationInputs.Value = (int)qualifying;
                    ShowQualification(this.QualificationInputs);

                    // finished with digital inputs, go off testing transmitter outputs

                    // reschedule the tick event with new phase
                    this.TestPhase = TestPhasesEnum.Output1;
                    this.ControlTimer.Start();
                    break;

                case TestPhasesEnum.Output1:
                case TestPhasesEnum.Output2:
                case TestPhasesEnum.Output3:
                case TestPhasesEnum.Output4:
                    {
                        // loopback from digital outputs A to D
                        // Reset qualification indicator
                        this.QualificationOutputs.Value = (int)TestQualifyingEnum.NotQualified;
                        ShowQualification(this.QualificationOutputs);

                        if (ioAvailable)
                        {
                            // Set indicator to "testing"
                            this.ResultOutputCodes.Current.Value = (int)IOStatesEnum.Testing;
                            ShowFPValue(this.ResultOutputCodes.Current);

                            // write transmitter status outputs
                            this.TxmStatusOutputs.BaseValue = this.ReferenceOutputCodes.Current.Value;

                            this.Transmitter.WriteTxm(this.TxmStatusOutputs, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteTxmStatusOutputsComplete));
                        }
                        else
                        {
                            // output not present: mark as not tested and step forward
                            this.ResultOutputCodes.Current.Value = (int)IOStatesEnum.NotTested;
                            ShowFPValue(this.ResultOutputCodes.Current);

                            this.TestPhase++;
                            this.ReferenceOutputCodes.CurrentIndex++;
                            this.ResultOutputCodes.CurrentIndex++;
                            this.ControlTimer.Start();
                        }
                        break;
                    }

                case TestPhasesEnum.ShowOutputQualifying:
                    // Evaluate Register test result
                    // start qualification

                    qualifying = TestQualifyingEnum.Passed;    // presume passed consequently

                    // check all results
                    foreach (WSD9FPValue value in this.ResultOutputCodes)
                    {
                        IOStatesEnum ioState = (IOStatesEnum)(int)value.Value;

                        // if any output turns out to be failure, the final test tells failure
                        if (ioState == IOStatesEnum.Failed)
                        {
                            qualifying = TestQualifyingEnum.Failed;
                            break;              // skip evaluating remaining outputs
                        }
                    }
                    // Set qualification result
                    this.QualificationOutputs.Value = (int)qualifying;
                    ShowQualification(this.QualificationOutputs);

                    // finished with digital outputs, go off enabling the application

                    // reschedule the tick event with new phase
                    this.TestPhase = TestPhasesEnum.EnableApp;
                    this.ControlTimer.Start();
                    break;

                case TestPhasesEnum.EnableApp:
                    {
                        // Reset ioInput register in simulator
                        this.SimDigitalInputs.BaseValue = 0x00;
                        this.Simulator.WriteTxm(this.SimDigitalInputs, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteSimClearDigitalInputsComplete));

                        // Reset transmitter appEnable
                        this.TxmDisableApp.BaseValue = defEnableApp;
                        this.Transmitter.WriteTxm(this.TxmDisableApp, new TelsaVan.WSD9AsyncCom.OnCompleteEventHandler(this.onWriteTxmEnableAppComplete));
                        break;
                    }


                case TestPhasesEnum.Finish:
                    // Stop the control timer
                    this.ControlTimer.Stop();

                    // Report to owner that the result can now be displayed in the report sheet
                    State = DigitalIOCalStateEnum.Finished;

                    if (this.OnFinished != null)
                    {
                        this.OnFinished(this, new DigitalIOCalibrationEventArgs(100, 100));
                    }
                    break;

                // Ticks in Idle do nothing and leave the timer stopped, because it was stopped at
                // the top of this method.
                case TestPhasesEnum.Idle: break;

                // Count or any value outside the enum ends up here and keeps the timer stopped.
                default:
                    // Stop the control timer
                    this.ControlTimer.Stop();
                    break;
            }
        }

        /// <summary>
        /// Show all values in the report sheet
        /// </summary>
        /// <returns>True when successfull</returns>
        public bool ShowTestData()
        {
            // Show list of register ios state
            bool valueOk = true;

            // Exceptions during display are caught and stored in Error, and the method returns
            // false, so callers have to check Error themselves.
            try
            {
                foreach (WSD9FPValue value in this.ResultInputCodes)
                {
                    ShowFPValue(value);
                }

                // Show qualification               
                ShowQualification(this.QualificationInputs);

                // Show single io state test
                foreach (WSD9FPValue value in this.ResultOutputCodes)
                {
                    ShowFPValue(value);
                }

                // Show qualification               
                ShowQualification(this.QualificationOutputs);
                valueOk = true;
            }
            catch (Exception e)
            {
                // Save the error to enable external error interpretation
                valueOk = false;
                this.Error = e;
            }
            return valueOk;
        }
        #endregion

        #region Show Report Sheet Submethods

        /// <summary>
        /// Merge spreadsheet cell range
        /// </summary>
        /// <param name="grid">C1FlexGrid to addres</param>
        /// <param name="row1">Start row</param>
        /// <param name="col1">Start col</param>
        /// <param name="row2">End row</param>
        /// <param name="col2">End col</param>
        /// <param name="value">Value</param>
        /// <param name="style">Grid style</param>
        /// <returns>True when ok</returns>
        private bool MergeCells(C1.Win.C1FlexGrid.C1FlexGrid grid, Int32 row1, Int32 col1, Int32 row2, Int32 col2, Object value, C1.Win.C1FlexGrid.CellStyle style)
        {
            bool result = false;
            try
            {
                // Any exception while building the range is swallowed and reported as false.
                C1.Win.C1FlexGrid.CellRange cr = grid.GetCellRange(row1, col1, row2, col2);
                cr.Data = value;
                cr.Style = style;
                // The row flag is needed because the grid uses Free merging, which only merges
                // flagged rows.
                grid.Rows[row1].AllowMerging = true;
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Raise error event in owner
        /// </summary>
        /// <param name="e">Communication event</param>
        private void RaiseComError(TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (this.OnCommError != null)
            {
                // The original communication arguments travel with the event so the owner can read
                // the failed request.
                DigitalIOCalibrationEventArgs ioEvent = new DigitalIOCalibrationEventArgs(1, 1);
                ioEvent.CommEventArgs = e;
                this.OnCommError.Invoke(this, ioEvent);
            }
        }
        #endregion

        #region Show Grid Values

        /// <summary>
        /// Show FP value in grid
        /// </summary>
        /// <param name="value">FPt value</param>
        /// <param name="noteColumn">Note column, none when -1</param>
        /// <returns>Success</returns>
        private bool ShowFPValue(WSD9FPValue value, int noteColumn = -1)
        {
            bool valueOk = false;

            // Check accessibility
            if (value == null)
            {
                return valueOk;
            }

            C1.Win.C1FlexGrid.C1FlexGrid grid = this.TestForm.ReportSheet;
            if (grid == null)
            {
                return valueOk;
            }

            // Check location
            if (value.Row < 0 || value.Row >= grid.Rows.Count || value.Column < 0 || value.Column >= grid.Cols.Count)
            {
                return valueOk;
            }

            // Show decorative bool value
            switch ((IOStatesEnum)(int)value.Value)
            {
                case IOStatesEnum.Testing:
                    grid.SetCellImage(value.Row, value.Column, Properties.Resources.ledRed);
                    break;

                case IOStatesEnum.Passed:
                    grid.SetCellImage(value.Row, value.Column, Properties.Resources.ok);
                    break;

                case IOStatesEnum.Failed:
                    grid.SetCellImage(value.Row, value.Column, Properties.Resources.error);
                    break;

                case IOStatesEnum.NotTested:
                default:
                    grid.SetCellImage(value.Row, value.Column, Properties.Resources.ledNormal);
                    break;
            }
            // The header style centres the image in the cell.
            grid.SetCellStyle(value.Row, value.Column, grid.Styles[WSD9DigitalIOCalibration.styleNameHeader]);

            // Optionally add verbose diagnostic information
            ShowFPNote(value, noteColumn);

            valueOk = true;

            return valueOk;
        }

        /// <summary>
        /// Show FP value note in grid
        /// </summary>
        /// <param name="value">FP value</param>
        /// <param name="column">Column</param>
        /// <returns>Success</returns>
        private bool ShowFPNote(WSD9FPValue value, int column)
        {
            bool valueOk = false;

            // Check accessibility
            if (value == null)
            {
                return valueOk;
            }

            C1.Win.C1FlexGrid.C1FlexGrid grid = this.TestForm.ReportSheet;
            if (grid == null)
            {
                return valueOk;
            }

            // Check location
            if (value.Row < 0 || value.Row >= grid.Rows.Count || column < 0 || column >= grid.Cols.Count)
            {
                return valueOk;
            }

            // Show if any
            if (!string.IsNullOrEmpty(value.Note))
            {
                grid[value.Row, column] = value.Note.ToString();
            }

            valueOk = true;

            return valueOk;
        }

        /// <summary>
        /// Show state of qualification FP value in grid
        /// </summary>
        /// <param name="qValue">Show qualification</param>
        public void ShowQualification(WSD9FPValue qValue)
        {
            C1.Win.C1FlexGrid.C1FlexGrid grid = this.TestForm.ReportSheet;

            // Check location
            if (qValue.Row < 0 || qValue.Row >= grid.Rows.Count || qValue.Column < 0 || qValue.Column >= grid.Cols.Count)
            {
                return;
            }

            // Decorative show of Done, Number of retries, Qualification
            C1.Win.C1FlexGrid.CellStyle stylePassed = grid.Styles[styleNamePassed];
            C1.Win.C1FlexGrid.CellStyle styleFailed = grid.Styles[styleNameFailed];
            C1.Win.C1FlexGrid.CellStyle styleNotQualified = grid.Styles[styleNameNotQualified];

            // A reset qualification (NotQualified) shows the not-qualified
            // text and style, as any unknown value does.
            switch ((TestQualifyingEnum)(int)qValue.Value)
            {
                case TestQualifyingEnum.DoNotQualify:

                    // DoNotQualify writes only a dash and leaves the cell style as it is.
                    grid[qValue.Row, qValue.Column] = "-";
                    break;

                case TestQualifyingEnum.Passed:

                    grid[qValue.Row, qValue.Column] = GetText(WSD9DigitalIOCalibration.HKeyqualificationPassed);
                    grid.SetCellStyle(qValue.Row, qValue.Column, stylePassed);
                    break;

                case TestQualifyingEnum.Failed:

                    grid[qValue.Row, qValue.Column] = GetText(WSD9DigitalIOCalibration.HKeyqualificationFailed);
                    grid.SetCellStyle(qValue.Row, qValue.Column, styleFailed);
                    break;

                case TestQualifyingEnum.NotQualified:
                default:

                    grid[qValue.Row, qValue.Column] = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
                    grid.SetCellStyle(qValue.Row, qValue.Column, styleNotQualified);
                    break;
            }
        }

        /// <summary>
        /// Update the progress bar as per test phase
        /// </summary>
        /// <param name="phase">test phase</param>
        private void UpdateProgressBar(TestPhasesEnum phase)
        {
            // Format the display progress

            this.TestForm.ProgressBar.Maximum = (int)TestPhasesEnum.Count;
            this.TestForm.ProgressBar.Minimum = 0;
            int value = (int)phase;

            if (value >= this.TestForm.ProgressBar.Minimum && value <= this.TestForm.ProgressBar.Maximum)
            {
                this.TestForm.ProgressBar.Value = value;
                int percent = (100 * this.TestForm.ProgressBar.Value) / this.TestForm.ProgressBar.Maximum;
                // The localized text is used as a format string with the percent as argument {0}.
                string s = string.Format(string.Format(GetText(WSD9DigitalIOCalibration.HkeyinfoTestDigitalIOProgress), percent.ToString()));
                this.TestForm.ProgressLabel.Text = s;
            }
            else
            {
                // A phase outside 0..13 leaves the bar value unchanged and shows "?" instead of a
                // percentage.
                this.TestForm.ProgressLabel.Text = "?";
            }
            this.TestForm.ProgressBar.Visible = true;
            this.TestForm.ProgressLabel.Visible = true;
            // Update repaints the bar immediately instead of waiting for the next message loop
            // pass.
            this.TestForm.ProgressBar.Update();
        }
        #endregion

        #region Create Excel Report Sheet

        /// <summary>
        /// Create excel report for digital IO cal test
        /// </summary>
        /// <param name="excelSheet">Target excel sheet</param>
        public bool CreateExelReport(C1.C1Excel.XLSheet excelSheet)
        {
            C1.C1Excel.XLCell xlCell = null;

            // Header with digital IO cal test name
            C1.C1Excel.XLCellRange range = new C1.C1Excel.XLCellRange(excelSheet, this.TesterForm.ExcelRowIndex, this.TesterForm.ExcelRowIndex, 0, 5);
            excelSheet.MergedCells.Add(range);
            xlCell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyheadTestName);
            xlCell.Style = this.TesterForm.StyleReportTitle;
            this.TestForm.TesterForm.ExcelRowIndex++;

            // column titles
            xlCell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeycolNameTestName);
            xlCell.Style = this.TesterForm.StyleTestColumnTitle;

            xlCell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 1];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeycolNameIO1);
            xlCell.Style = this.TesterForm.StyleTestColumnTitleWrap;

            xlCell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeycolNameIO2);
            xlCell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;

            xlCell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeycolNameIO3);
            xlCell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;

            xlCell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeycolNameIO4);
            xlCell.Style = this.TesterForm.StyleTestColumnTitle;

            xlCell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 5];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeycolNameQualification);
            xlCell.Style = this.TesterForm.StyleTestColumnTitle;
            this.TestForm.TesterForm.ExcelRowIndex++;

            // Input test for a,b,c,d and qalification
            xlCell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeylabelDigitalIn);
            xlCell.Style = this.TesterForm.StyleLabelRight;
            // The Excel layout is shifted one column to the left compared with the grid. IO1..IO4
            // go to columns 1..4 and the qualification goes to column 5.
            int col = 1;

            TestQualifyingEnum qual;
            foreach (WSD9FPValue value in this.ResultInputCodes)
            {
                // Each channel value is interpreted as a TestQualifyingEnum for the report.
                TestQualifyingEnum ioState = (TestQualifyingEnum)(int)value.Value;
                xlCell = excelSheet[this.TesterForm.ExcelRowIndex, col++];
                switch (ioState)
                {
                    case TestQualifyingEnum.DoNotQualify:
                        xlCell.Value = "-";
                        xlCell.Style = this.TesterForm.StyleDoNotQualify;
                        break;

                    case TestQualifyingEnum.Passed:
                        xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationPassed);
                        xlCell.Style = this.TesterForm.StylePassed;
                        break;

                    case TestQualifyingEnum.Failed:
                        xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationFailed);
                        xlCell.Style = this.TesterForm.StyleFailed;
                        break;

                    case TestQualifyingEnum.NotQualified:
                    default:
                        xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
                        xlCell.Style = this.TesterForm.StyleNotQualified;
                        break;
                }
            }
            qual = (TestQualifyingEnum)(int)this.QualificationInputs.Value;
            xlCell = excelSheet[this.TesterForm.ExcelRowIndex, 5];
            switch (qual)
            {
                case TestQualifyingEnum.DoNotQualify:
                    xlCell.Value = "-";
                    xlCell.Style = this.TesterForm.StyleDoNotQualify;
                    break;

                case TestQualifyingEnum.Passed:
                    xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationPassed);
                    xlCell.Style = this.TesterForm.StylePassed;
                    break;

                case TestQualifyingEnum.Failed:
                    xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationFailed);
                    xlCell.Style = this.TesterForm.StyleFailed;
                    break;

                case TestQualifyingEnum.NotQualified:
                default:
                    xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
                    xlCell.Style = this.TesterForm.StyleNotQualified;
                    break;
            }

            // The output row follows directly below the input row.
            this.TesterForm.ExcelRowIndex++;


            // Output test for a,b,c,d and qalification
            xlCell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeylabelDigitalOut);
            xlCell.Style = this.TesterForm.StyleLabelRight;
            col = 1;

            foreach (WSD9FPValue value in this.ResultOutputCodes)
            {
                TestQualifyingEnum ioState = (TestQualifyingEnum)(int)value.Value;
                xlCell = excelSheet[this.TesterForm.ExcelRowIndex, col++];
                switch (ioState)
                {
                    case TestQualifyingEnum.DoNotQualify:
                        xlCell.Value = "-";
                        xlCell.Style = this.TesterForm.StyleDoNotQualify;
                        break;

                    case TestQualifyingEnum.Passed:
                        xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationPassed);
                        xlCell.Style = this.TesterForm.StylePassed;
                        break;

                    case TestQualifyingEnum.Failed:
                        xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationFailed);
                        xlCell.Style = this.TesterForm.StyleFailed;
                        break;

                    case TestQualifyingEnum.NotQualified:
                    default:
                        xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
                        xlCell.Style = this.TesterForm.StyleNotQualified;
                        break;
                }
            }
            qual = (TestQualifyingEnum)(int)this.QualificationOutputs.Value;
            xlCell = excelSheet[this.TesterForm.ExcelRowIndex, 5];
            switch (qual)
            {
                case TestQualifyingEnum.DoNotQualify:
                    xlCell.Value = "-";
                    xlCell.Style = this.TesterForm.StyleDoNotQualify;
                    break;

                case TestQualifyingEnum.Passed:
                    xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationPassed);
                    xlCell.Style = this.TesterForm.StylePassed;
                    break;

                case TestQualifyingEnum.Failed:
                    xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationFailed);
                    xlCell.Style = this.TesterForm.StyleFailed;
                    break;

                case TestQualifyingEnum.NotQualified:
                default:
                    xlCell.Value = GetText(WSD9DigitalIOCalibration.HKeyqualificationNot);
                    xlCell.Style = this.TesterForm.StyleNotQualified;
                    break;
            }
            // The method always returns true. Exceptions thrown by the sheet are not caught here.
            return true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Transmitter to be tested
        /// </summary>
        public TelsaVan.IWSD9Transmitter Transmitter
        {
            get;
            set;
        }

        /// <summary>
        /// The simulator
        /// </summary>
        public TelsaVan.IWSD9Transmitter Simulator
        {
            get;
            set;
        }

        /// <summary>
        /// Localization access
        /// </summary>
        public TelsaVan.WSD9Localizer Localizer
        {
            get;
            set;
        }

        /// <summary>
        /// Parent form of the control
        /// </summary>
        public WSD9TestDigitalIO TestForm
        {
            get;
            set;
        }

        /// <summary>
        /// State of test
        /// </summary>
        public DigitalIOCalStateEnum State
        {
            get;
            set;
        }

        /// <summary>
        /// List of items to be logged during the test
        /// </summary>
        public TelsaVan.WSD9ItemList LoggedItemList
        {
            get;
            set;
        }

        /// <summary>
        /// Data collecting in collecting mode
        /// </summary>
        public WSD9SimDataLogger DataLogger
        {
            get;
            set;
        }

        /// <summary>
        /// Error that might have occurred during show test results
        /// </summary>
        public Exception Error
        {
            get;
            set;
        }

        /// <summary>
        /// Control timer
        /// </summary>
        private Timer ControlTimer
        {
            get;
            set;
        }

        /// <summary>
        /// Current test phase when test is running
        /// </summary>
        public TestPhasesEnum TestPhase
        {
            get;
            set;
        }

        /// <summary>
        /// Controlling instance of WSD9FormTxmTester type
        /// </summary>
        public WSD9FormTxmTester TesterForm
        {
            // Passes through to the test form, so it requires TestForm to be set.
            get { return this.TestForm.TesterForm; }
        }

        /// <summary>
        /// Item for reading or writing txm inputs status
        /// </summary>
        public TelsaVan.WSD9Item TxmStatusInputs
        {
            get;
            set;
        }

        /// <summary>
        /// Item for reading or writing txm outputs tatus
        /// </summary>
        public TelsaVan.WSD9Item TxmStatusOutputs
        {
            get;
            set;
        }

        /// <summary>
        /// Item for enabling and disabling applications 
        /// </summary>
        public TelsaVan.WSD9Item TxmDisableApp
        {
            get;
            set;
        }

        /// <summary>
        /// Item for reading or writing simulator inputs status
        /// </summary>
        public TelsaVan.WSD9Item SimDigitalInputs
        {
            get;
            set;
        }

        /// <summary>
        /// Item for reading or writing simulator outputs status
        /// </summary>
        public TelsaVan.WSD9Item SimDigitalOutputs
        {
            get;
            set;
        }

        /// <summary>
        /// Number of tests to be performed 
        /// </summary>
        public int DigitalIOTestCount
        {
            get;
            set;
        }

        /// <summary>
        /// Reference codes to apply input
        /// </summary>
        public WSD9FPValues ReferenceInputCodes
        {
            get;
            set;
        }

        /// <summary>
        /// Reference codes to apply output
        /// </summary>
        public WSD9FPValues ReferenceOutputCodes
        {
            get;
            set;
        }

        /// <summary>
        /// Transmitter codes to read
        /// </summary>
        public WSD9FPValues ResultInputCodes
        {
            get;
            set;
        }

        /// <summary>
        /// Simulator codes to read
        /// </summary>
        public WSD9FPValues ResultOutputCodes
        {
            get;
            set;
        }

        /// <summary>
        /// Qualification of input test
        /// </summary>
        public WSD9FPValue QualificationInputs
        {
            get;
            set;
        }

        /// <summary>
        /// Qualification of output test
        /// </summary>
        public WSD9FPValue QualificationOutputs
        {
            get;
            set;
        }
        #endregion

        #region Events

        /// <summary>
        /// Event at test start
        /// </summary>
        public event OnStartedEventHandler OnStarted;

        /// <summary>
        /// Event argument for started, finished, abort and error events
        /// </summary>
        public class DigitalIOCalibrationEventArgs : EventArgs
        {
            public int Maximum { get; set; }
            public int Value { get; set; }
            public TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs CommEventArgs { get; set; }

            /// <summary>
            /// Without arguments the event reports 0 of 100.
            /// </summary>
            public DigitalIOCalibrationEventArgs()
            {
                this.Maximum = 100;
                this.Value = 0;
            }

            public DigitalIOCalibrationEventArgs(int value, int maximum)
            {
                this.Maximum = maximum;
                this.Value = value;
            }
        }

        /// <summary>
        /// Test started event handler
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">no specific information</param>
        public delegate void OnStartedEventHandler(object sender, DigitalIOCalibrationEventArgs e);

        /// <summary>
        /// Event at test finish
        /// </summary>
        public event OnFinishedEventHandler OnFinished;

        /// <summary>
        /// Test finished event handler
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">no specific information</param>
        public delegate void OnFinishedEventHandler(object sender, DigitalIOCalibrationEventArgs e);

        /// <summary>
        /// Event at test communication error
        /// </summary>
        public event OnCommErrorEventHandler OnCommError;

        /// <summary>
        /// Test communication error event handler
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">no specific information</param>
        public delegate void OnCommErrorEventHandler(object sender, DigitalIOCalibrationEventArgs e);

        /// <summary>
        /// Event at test abort by the user
        /// </summary>
        public event OnAbortedByUserEventHandler OnAbortedByUser;

        /// <summary>
        /// On aborted by user finished event handler
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">no specific information</param>
        public delegate void OnAbortedByUserEventHandler(object sender, DigitalIOCalibrationEventArgs e);
        #endregion
    }
}
