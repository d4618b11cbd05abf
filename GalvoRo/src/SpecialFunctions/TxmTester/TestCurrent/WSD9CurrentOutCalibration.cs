/*
 * Runs a current-output calibration for one of three transmitter current outputs. For each
 * reference current from the setup's start to its end, in steps of the increment, it writes that
 * current to the transmitter as the alternate value and enables it. It then logs the simulator's
 * measured current for the test duration and records the measured value, the error and a note. The
 * steps are chained through asynchronous completion callbacks: Start reads the setup item, the
 * read callback writes it, the write callback enables the alternate output, and that callback
 * starts the data logger. The logger's finished event stores the point and either restarts the
 * chain for the next point or finishes. Results go into a block appended to the test form's grid,
 * are judged by average error against the setup's limit, and can be copied to an Excel sheet.
 */
namespace GalvoRo.SpecialFunctions.TxmTester.TestCurrent
{
    using C1.C1Excel;
    using C1.Win.C1FlexGrid;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using TelsaVan;
    using static TelsaVan.WSD9AsyncCom;
    using global::GalvoRo.SpecialFunctions.TxmTester.Controls;

    public class WSD9CurrentOutCalibration
    {
        /// <summary>
        /// Transmitter item IDs for the three outputs: current value, current setup and
        /// alternate-enable per output, matching the literals used in CreateNewTest.
        /// </summary>
        private const int itmIDTxmCurrent1Value = 0x78;
        private const int itmIDTxmCurrent1Setup = 0x7b;
        private const int itmIDTxmAlternate1Enable = 0x7e;
        private const int itmIDTxmCurrent2Value = 0x79;
        private const int itmIDTxmCurrent2Setup = 0x7c;
        private const int itmIDTxmAlternate2Enable = 0x7f;
        private const int itmIDTxmCurrent3Value = 0xe5;
        private const int itmIDTxmCurrent3Setup = 230;
        private const int itmIDTxmAlternate3Enable = 0xe7;
        /// <summary>
        /// Indexes into the setup item's variable list; the code uses them as the literal indexes
        /// [1] and [8] when enabling the output and writing the alternate current.
        /// </summary>
        private const int itmIDVarEnabled = 1;
        private const int itmIDVarAltCurrent = 8;
        /// <summary>
        /// Simulator item IDs whose value is the measured current for outputs 1 to 3.
        /// </summary>
        private const int itmIDSimCurrent1Value = 0x29;
        private const int itmIDSimCurrent2Value = 0x2a;
        private const int itmIDSimCurrent3Value = 0x2b;
        /// <summary>
        /// Values written back to the setup item after the last point: variable 1 set to disabled
        /// and variable 8 set to this alternate current.
        /// </summary>
        private const double defAlternateCurrent = 22.0;
        private const byte defCurrentDisabled = 0;
        private const byte defCurrentEnabled = 1;
        /// <summary>
        /// Localizer section and key names; the calls below pass the same strings as literals, so a
        /// rename must change both places.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9TestCurrent";
        private const string HKeyheadCurrentTestName = "headCurrentTestName";
        private const string HKeycolNameRun = "colNameRun";
        private const string HKeycolNameReference = "colNameReference";
        private const string HKeycolNameMeasured = "colNameMeasured";
        private const string HKeycolNameError = "colNameError";
        private const string HKeycolNameNote = "colNameNote";
        private const string HKeynameErrorAverage = "nameErrorAverage";
        private const string HKeynameQualification = "nameQualification";
        private const string HKeyqualificationPassed = "qualificationPassed";
        private const string HKeyqualificationFailed = "qualificationFailed";
        private const string HKeyqualificationNot = "qualificationNot";
        private const string HKeyinfoCurrentTestProgress = "infoCurrentTestProgress";
        private const string HKeyformatNote = "formatNote";
        /// <summary>
        /// Names of the cell styles registered on the report grid; ShowQualification looks up the
        /// result styles by these names again.
        /// </summary>
        private const string styleNameGroups = "styleGroups";
        private const string styleNameHeader = "styleHeader";
        private const string styleNameRight = "styleRight";
        private const string styleNamePassed = "stylePassed";
        private const string styleNameFailed = "styleFailed";
        private const string styleNameNotQualified = "styleNotQualified";

        /// <summary>
        /// Raised to the caller: OnStarted each time a measurement point starts logging, OnFinished
        /// once after the last point, OnCommError on any failed read, write or missing sample set,
        /// and OnAbortedByUser on Abort or a logger abort.
        /// </summary>
        public event OnStartedEventHandler OnStarted;
        public event OnFinishedEventHandler OnFinished;
        public event OnCommErrorEventHandler OnCommError;
        public event OnAbortedByUserEventHandler OnAbortedByUser;

        /// <summary>
        /// The constructor resolves the items for the chosen output and immediately appends the
        /// report block to the form's grid, so a test form shows the empty table before Start is
        /// called.
        /// </summary>
        public WSD9CurrentOutCalibration(IWSD9Transmitter simulator, IWSD9Transmitter transmitter, WSD9Localizer localizer, WSD9TestCurrentSetup setup, WSD9TestCurrent testForm, CurrentOutCalModeEnum mode)
        {
            this.Transmitter = transmitter;
            this.Simulator = simulator;
            this.Localizer = localizer;
            this.Setup = setup;
            this.CalibrationMode = mode;
            this.TestForm = testForm;
            this.CreateNewTest();
        }

        public void SetLanguage()
        {
        }

        /// <summary>
        /// Looks up text in the form's localizer section; GetTextApp uses the application section.
        /// </summary>
        private string GetText(string key)
        {
            return this.Localizer.GetText("WSD9TestCurrent", key);
        }

        private string GetTextApp(string key)
        {
            return this.Localizer.GetText("Application", key);
        }

        /// <summary>
        /// Chooses the transmitter and simulator items for the calibration mode, sizes the result
        /// arrays and builds the grid block. For mode None it returns false and leaves every item
        /// and array unset, so later calls would find them null.
        /// </summary>
        private bool CreateNewTest()
        {
            bool success = false;
            switch (this.CalibrationMode)
            {
                case CurrentOutCalModeEnum.Current1Test:
                    this.TxmAlternateEnable = this.Transmitter.Items.GetItem(0x7e);
                    this.TxmCurrentSetup = this.Transmitter.Items.GetItem(0x7b);
                    this.TxmCurrentValue = this.Transmitter.Items.GetItem(0x78);
                    this.SimCurrentValue = this.Simulator.Items.GetItem(0x29);
                    break;

                case CurrentOutCalModeEnum.Current2Test:
                    this.TxmAlternateEnable = this.Transmitter.Items.GetItem(0x7f);
                    this.TxmCurrentSetup = this.Transmitter.Items.GetItem(0x7c);
                    this.TxmCurrentValue = this.Transmitter.Items.GetItem(0x79);
                    this.SimCurrentValue = this.Simulator.Items.GetItem(0x2a);
                    break;

                case CurrentOutCalModeEnum.Current3Test:
                    this.TxmAlternateEnable = this.Transmitter.Items.GetItem(0xe7);
                    this.TxmCurrentSetup = this.Transmitter.Items.GetItem(230);
                    this.TxmCurrentValue = this.Transmitter.Items.GetItem(0xe5);
                    this.SimCurrentValue = this.Simulator.Items.GetItem(0x2b);
                    break;

                default:
                    return success;
            }
            // Number of points counts both ends; for example start 4, end 20 and increment 4 give
            // 1 + 16/4 = 5 points (4, 8, 12, 16, 20). The int cast truncates, so an end of 21
            // still gives 5 and the last reference stays at 20.
            this.CurrentTestCount = 1 + (int) ((this.Setup.EndCurrent.Value - this.Setup.StartCurrent.Value) / this.Setup.CurrentIncrement.Value);
            // All three point collections and the average take dimension, unit and decimals from
            // the first variable of the transmitter's current-value item; reference and error
            // values are bound to the transmitter, measured values to the simulator.
            this.ReferenceCurrents = new WSD9FPValues(this.CurrentTestCount, this.Transmitter, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Dimension, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Unit, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Decimals);
            // CurrentIndex selects the point that .Current refers to; all three collections start
            // at point 0 and advance together in SaveCalibrationResults.
            this.ReferenceCurrents.CurrentIndex = 0;
            this.MeasuredCurrents = new WSD9FPValues(this.CurrentTestCount, this.Simulator, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Dimension, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Unit, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Decimals);
            this.MeasuredCurrents.CurrentIndex = 0;
            this.CurrentErrors = new WSD9FPValues(this.CurrentTestCount, this.Transmitter, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Dimension, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Unit, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Decimals);
            this.CurrentErrors.CurrentIndex = 0;
            // One note per point, indexed by MeasuredCurrents.CurrentIndex.
            this.CurrentNotes = new string[this.CurrentTestCount];
            this.ErrorAverage = new WSD9FPValue(this.Simulator, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Dimension, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Unit, ((List<WSD9Variable>) this.TxmCurrentValue.Variables)[0].Decimals);
            // Qualification holds a TestQualifyingEnum value as a number; its text is set from
            // that cast in ShowQualification and CreateExelReport.
            this.Qualification = new WSD9FPValue(this.Simulator, 0, 0, 0, 1.0);
            this.CreateReportSheet(this.TestForm.ReportSheet);
            return true;
        }

        /// <summary>
        /// Appends one test block to the grid: a merged title row, a column-name row, a unit row,
        /// one row per point, an average-error row, a qualification row and an empty spacer row, so
        /// N points take N + 6 rows. Styles and grid layout are set up only for the first block;
        /// later blocks reuse the registered styles and start after the last existing row.
        /// </summary>
        private void CreateReportSheet(C1FlexGrid grid)
        {
            int numRows = 0;
            CellStyle style_groups = null;
            CellStyle style_header = null;
            CellStyle style_right = null;
            CellStyle style_notQualified = null;
            // GridInitialized is shared on the form, so each calibration added to the same form
            // appends below the earlier ones instead of resetting the grid.
            if (!this.TestForm.GridInitialized)
            {
                this.TestForm.GridInitialized = true;
                grid.AllowEditing = false;
                grid.AllowSorting = AllowSortingEnum.None;
                // Row 0 and column 0 are fixed headers; columns 1 to 5 match CurrentColIdEnum
                // (Run, Reference, Measured, Error, Note).
                grid.Rows.Count = 1;
                grid.Rows.Fixed = 1;
                grid.Cols.Count = 6;
                grid.Cols.Fixed = 1;
                grid.Styles.Normal.WordWrap = true;
                grid.AllowMerging = AllowMergingEnum.Free;
                style_groups = grid.Styles.Add("styleGroups");
                style_groups.TextAlign = TextAlignEnum.LeftCenter;
                style_groups.BackColor = Color.SteelBlue;
                style_groups.ForeColor = Color.White;
                style_header = grid.Styles.Add("styleHeader");
                style_header.TextAlign = TextAlignEnum.CenterBottom;
                style_right = grid.Styles.Add("styleRight");
                style_right.TextAlign = TextAlignEnum.RightCenter;
                CellStyle style_passed = grid.Styles.Add("stylePassed");
                style_passed.TextAlign = TextAlignEnum.CenterCenter;
                style_passed.BackColor = Color.DarkGreen;
                style_passed.ForeColor = Color.White;
                CellStyle style_failed = grid.Styles.Add("styleFailed");
                style_failed.TextAlign = TextAlignEnum.CenterCenter;
                style_failed.BackColor = Color.Red;
                style_failed.ForeColor = Color.White;
                style_notQualified = grid.Styles.Add("styleNotQualified");
                style_notQualified.TextAlign = TextAlignEnum.CenterCenter;
                style_notQualified.BackColor = Color.DarkGray;
                style_notQualified.ForeColor = Color.White;
            }
            else
            {
                style_groups = grid.Styles["styleGroups"];
                style_header = grid.Styles["styleHeader"];
                style_right = grid.Styles["styleRight"];
                CellStyle cellStyle = grid.Styles["stylePassed"];
                cellStyle = grid.Styles["styleFailed"];
                style_notQualified = grid.Styles["styleNotQualified"];
                // Continue after the last existing row; the next Rows.Add gives the new title row
                // index Rows.Count.
                numRows = grid.Rows.Count - 1;
            }
            string text = string.Empty;
            grid.Rows.Add();
            numRows++;
            text = string.Format(this.GetText("headCurrentTestName"), ((int) this.CalibrationMode).ToString());
            // The title spans columns 1 to 5 and shows the mode's numeric value as the test
            // number.
            this.MergeCells(grid, numRows, 1, numRows, 5, text, style_groups);
            grid.Rows.Add();
            numRows++;
            grid[numRows, 1] = this.GetText("colNameRun");
            grid.SetCellStyle(numRows, 1, style_header);
            grid[numRows, 2] = this.GetText("colNameReference");
            grid.SetCellStyle(numRows, 2, style_header);
            grid[numRows, 3] = this.GetText("colNameMeasured");
            grid.SetCellStyle(numRows, 3, style_header);
            grid[numRows, 4] = this.GetText("colNameError");
            grid.SetCellStyle(numRows, 4, style_header);
            grid[numRows, 5] = this.GetText("colNameNote");
            grid.SetCellStyle(numRows, 5, style_header);
            grid.Rows.Add();
            numRows++;
            grid[numRows, 1] = string.Empty;
            grid.SetCellStyle(numRows, 1, style_header);
            // Reference unit comes from the transmitter item, measured and error units from the
            // simulator item.
            grid[numRows, 2] = string.Format("[{0}]", this.TxmCurrentValue.GetUnitName());
            grid.SetCellStyle(numRows, 2, style_header);
            grid[numRows, 3] = string.Format("[{0}]", this.SimCurrentValue.GetUnitName());
            grid.SetCellStyle(numRows, 3, style_header);
            grid[numRows, 4] = string.Format("[{0}]", this.SimCurrentValue.GetUnitName());
            grid.SetCellStyle(numRows, 4, style_header);
            for (int i = 0; i < this.CurrentTestCount; i++)
            {
                grid.Rows.Add();
                numRows++;
                // Each value remembers its grid cell so ShowFPValue can later write it in place;
                // only the run number is written now.
                WSD9FPValue refValue = this.ReferenceCurrents[i];
                refValue.Row = numRows;
                refValue.Column = 2;
                WSD9FPValue measValue = this.MeasuredCurrents[i];
                measValue.Row = numRows;
                measValue.Column = 3;
                WSD9FPValue errValue = this.CurrentErrors[i];
                errValue.Row = numRows;
                errValue.Column = 4;
                grid[numRows, 1] = i + 1;
                grid.SetCellStyle(numRows, 1, style_right);
            }
            grid.Rows.Add();
            numRows++;
            // The label sits in the Measured column and the value goes to the Error column on the
            // same row; the qualification row follows the same layout.
            grid[numRows, 3] = this.GetText("nameErrorAverage");
            grid.SetCellStyle(numRows, 3, style_right);
            this.ErrorAverage.Row = numRows;
            this.ErrorAverage.Column = 4;
            grid.Rows.Add();
            numRows++;
            grid[numRows, 3] = this.GetText("nameQualification");
            grid.SetCellStyle(numRows, 3, style_right);
            this.Qualification.Row = numRows;
            this.Qualification.Column = 4;
            // The qualification cell starts as not-qualified text and style until a result is
            // written by ShowQualification.
            grid[numRows, this.Qualification.Column] = this.GetText("qualificationNot");
            grid.SetCellStyle(numRows, this.Qualification.Column, style_notQualified);
            // Adds the empty spacer row that separates this block from the next one.
            grid.Rows.Add();
            numRows++;
            // Column letters in the fixed header row: 0x40 + 1 gives 'A' for column 1, up to 'E'
            // for column 5.
            for (int column = 1; column < grid.Cols.Count; column++)
            {
                grid[0, column] = (char) (0x40 + column);
                grid.Cols[column].TextAlignFixed = TextAlignEnum.CenterCenter;
            }
            // Renumbers every row of the grid, including earlier blocks, in the fixed column.
            for (int row = 1; row < grid.Rows.Count; row++)
            {
                grid[row, 0] = row;
            }
            grid.AutoSizeCols();
        }

        /// <summary>
        /// Builds the list of items the data logger samples: only the simulator's measured-current
        /// item at index 0, which is why sample index 0 is read in UpdateProgressBar and
        /// SaveCalibrationResults.
        /// </summary>
        private WSD9ItemList CreateLoggedItemList()
        {
            WSD9ItemListElement itemlistElement = null;
            if (this.LoggedItemList != null)
            {
                this.LoggedItemList = null;
            }
            this.LoggedItemList = new WSD9ItemList(this);
            int nextIndex = 0;
            itemlistElement = new WSD9ItemListElement(this.LoggedItemList);
            itemlistElement.Item = this.SimCurrentValue;
            itemlistElement.Dirty = true;
            // The element's transmitter is taken from the item's parent's parent.
            itemlistElement.Transmitter = this.SimCurrentValue.Parent.Parent;
            itemlistElement.Index = nextIndex++;
            this.LoggedItemList.Add(itemlistElement);
            itemlistElement = null;
            return this.LoggedItemList;
        }

        /// <summary>
        /// Begins the asynchronous chain and returns at once; completion, errors and aborts come
        /// back only as events.
        /// </summary>
        public bool Start()
        {
            this.State = CurrentOutCalStateEnum.Initializing;
            if (!this.TestForm.GridInitialized)
            {
                // Rebuilds items and the grid block when the form's grid has been reset since
                // construction.
                this.CreateNewTest();
            }
            this.CreateLoggedItemList();
            double current = this.Setup.StartCurrent.Value;
            // Fills the reference currents in the collection's enumeration order, from the start
            // current in increment steps, e.g. 4, 8, 12, 16, 20 for the example above.
            foreach (WSD9FPValue value3 in this.ReferenceCurrents)
            {
                value3.Value = current;
                current += this.Setup.CurrentIncrement.Value;
            }
            // The read result is handled by onReadTxmCurrentSetupComplete, which writes the first
            // point's reference current.
            this.Transmitter.ReadTxm(this.TxmCurrentSetup, new OnCompleteEventHandler(this.onReadTxmCurrentSetupComplete));
            return true;
        }

        /// <summary>
        /// Called once per point after the transmitter accepted the alternate current. The logger
        /// is created only on the first point and reused afterwards, keeping the same item list and
        /// duration.
        /// </summary>
        private void StartDataLogger()
        {
            if (this.DataLogger == null)
            {
                this.DataLogger = new WSD9SimDataLogger(this.Simulator, this.Transmitter, TimeSpan.FromSeconds(this.Setup.TestDuration.Value), this.Localizer, 5);
                this.DataLogger.ItemList = this.LoggedItemList;
            }
            this.State = CurrentOutCalStateEnum.Running;
            // Handlers are attached here for each point and detached by the finished, error and
            // abort handlers.
            this.AttachDataLoggerEvents();
            this.DataLogger.WaitForStableSignal = 1;
            this.DataLogger.Start();
            if (this.OnStarted != null)
            {
                this.OnStarted(this, new CurrentOutCalibrationEventArgs(1, 100, this.CalibrationMode));
            }
        }

        /// <summary>
        /// Marks the calibration aborted, stops listening to the logger and notifies the caller.
        /// Abort itself does not call any stop method on the logger.
        /// </summary>
        public void Abort()
        {
            this.State = CurrentOutCalStateEnum.AbortedByUser;
            this.DetachDataLoggerEvents();
            if (this.OnAbortedByUser != null)
            {
                this.OnAbortedByUser(this, new CurrentOutCalibrationEventArgs(1, 1, this.CalibrationMode));
            }
        }

        private void AttachDataLoggerEvents()
        {
            if (this.DataLogger != null)
            {
                this.DataLogger.OnAbortedByUser += new WSD9SimDataLogger.OnAbortedByUserEventHandler(this.DataLogger_OnAbortedByUser);
                this.DataLogger.OnCommError += new WSD9SimDataLogger.OnCommErrorEventHandler(this.DataLogger_OnCommError);
                this.DataLogger.OnFinished += new WSD9SimDataLogger.OnFinishedEventHandler(this.DataLogger_OnFinished);
                this.DataLogger.OnStarted += new WSD9SimDataLogger.OnStartedEventHandler(this.DataLogger_OnStarted);
                this.DataLogger.OnUpdated += new WSD9SimDataLogger.OnUpdatedEventHandler(this.DataLogger_OnUpdated);
            }
        }

        private void DetachDataLoggerEvents()
        {
            if (this.DataLogger != null)
            {
                this.DataLogger.OnAbortedByUser -= new WSD9SimDataLogger.OnAbortedByUserEventHandler(this.DataLogger_OnAbortedByUser);
                this.DataLogger.OnCommError -= new WSD9SimDataLogger.OnCommErrorEventHandler(this.DataLogger_OnCommError);
                this.DataLogger.OnFinished -= new WSD9SimDataLogger.OnFinishedEventHandler(this.DataLogger_OnFinished);
                this.DataLogger.OnStarted -= new WSD9SimDataLogger.OnStartedEventHandler(this.DataLogger_OnStarted);
                this.DataLogger.OnUpdated -= new WSD9SimDataLogger.OnUpdatedEventHandler(this.DataLogger_OnUpdated);
            }
        }

        /// <summary>
        /// Writes one value and style across a cell range and enables merging on the first row, so
        /// the grid's free merging joins the equal cells. It returns false if the grid throws for
        /// an invalid range.
        /// </summary>
        private bool MergeCells(C1FlexGrid grid, int row1, int col1, int row2, int col2, object value, CellStyle style)
        {
            bool success = false;
            try
            {
                CellRange range = grid.GetCellRange(row1, col1, row2, col2);
                range.Data = value;
                range.Style = style;
                grid.Rows[row1].AllowMerging = true;
                success = true;
            }
            catch
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Writes a value's text into its remembered cell when that cell lies inside the grid;
        /// values outside the grid or null are skipped with false. A noteColumn of -1 skips the
        /// note, because ShowFPNote rejects negative columns.
        /// </summary>
        private bool ShowFPValue(WSD9FPValue value, int noteColumn = -1)
        {
            bool success = false;
            if (value == null)
            {
                return success;
            }
            C1FlexGrid grid = this.TestForm.ReportSheet;
            if (grid == null)
            {
                return success;
            }
            if ((value.Row >= 0) && (value.Row < grid.Rows.Count) && (value.Column >= 0) && (value.Column < grid.Cols.Count))
            {
                grid[value.Row, value.Column] = value.ToString();
                ShowFPNote(value, noteColumn);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Writes the value's note into the given column of its row; an empty note leaves the cell
        /// unchanged but still counts as success when the position is valid.
        /// </summary>
        private bool ShowFPNote(WSD9FPValue value, int column)
        {
            bool success = false;
            if (value == null)
            {
                return success;
            }
            C1FlexGrid grid = this.TestForm.ReportSheet;
            if (grid == null)
            {
                return success;
            }
            if ((value.Row >= 0) && (value.Row < grid.Rows.Count) && (column >= 0) && (column < grid.Cols.Count))
            {
                if (!string.IsNullOrEmpty(value.Note))
                {
                    grid[value.Row, column] = value.Note.ToString();
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Sets the qualification cell's text and style from the stored value cast to
        /// TestQualifyingEnum. DoNotQualify only changes the text and keeps the current style, and
        /// any other value shows the not-qualified text.
        /// </summary>
        public void ShowQualification(WSD9FPValue qValue)
        {
            C1FlexGrid grid = this.TestForm.ReportSheet;
            if ((qValue.Row >= 0) && (qValue.Row < grid.Rows.Count) && (qValue.Column >= 0) && (qValue.Column < grid.Cols.Count))
            {
                CellStyle style_passed = grid.Styles["stylePassed"];
                CellStyle style_failed = grid.Styles["styleFailed"];
                CellStyle style_notQualified = grid.Styles["styleNotQualified"];
                switch (((TestQualifyingEnum) ((int) qValue.Value)))
                {
                    case TestQualifyingEnum.DoNotQualify:
                        grid[qValue.Row, qValue.Column] = "-";
                        break;

                    case TestQualifyingEnum.Passed:
                        grid[qValue.Row, qValue.Column] = this.GetText("qualificationPassed");
                        grid.SetCellStyle(qValue.Row, qValue.Column, style_passed);
                        break;

                    case TestQualifyingEnum.Failed:
                        grid[qValue.Row, qValue.Column] = this.GetText("qualificationFailed");
                        grid.SetCellStyle(qValue.Row, qValue.Column, style_failed);
                        break;

                    default:
                        grid[qValue.Row, qValue.Column] = this.GetText("qualificationNot");
                        grid.SetCellStyle(qValue.Row, qValue.Column, style_notQualified);
                        break;
                }
            }
        }

        /// <summary>
        /// Shows logger progress on the form and, when samples exist, the live measured current for
        /// the active point. A progress value outside 0..Maximum replaces the label with "?" and
        /// skips the live update.
        /// </summary>
        private void UpdateProgressBar(WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.TestForm.ProgressBar.Maximum = e.Maximum;
            this.TestForm.ProgressBar.Minimum = 0;
            if ((e.Value >= this.TestForm.ProgressBar.Minimum) && (e.Value <= this.TestForm.ProgressBar.Maximum))
            {
                this.TestForm.ProgressBar.Value = e.Value;
                // The localized pattern receives the mode number, the reference current text, its
                // unit and the progress value, in that order.
                string txt = string.Format(this.GetText("infoCurrentTestProgress"), (int) this.CalibrationMode, this.ReferenceCurrents.Current.ToString(), this.ReferenceCurrents.Current.GetUnitName(), e.Value.ToString());
                txt = string.Format(txt, new object[0]);
                this.TestForm.ProgressLabel.Text = txt;
                if (e.Samples.Count > 0)
                {
                    // Index 0 is the simulator current item, the only entry in the logged item
                    // list.
                    double? currentValue = e.Samples.GetCurrentValue(0);
                    if (currentValue.HasValue)
                    {
                        // The logged value is multiplied by 1000 before it is stored;
                        // SaveCalibrationResults applies the same factor to average, range and
                        // standard deviation.
                        this.MeasuredCurrents.Current.Value = 1000.0 * currentValue.Value;
                        this.ShowFPValue(this.MeasuredCurrents.Current, -1);
                        this.ShowFPValue(this.ReferenceCurrents.Current, -1);
                        // Moves the grid's current row to the active point so the user sees it
                        // being measured.
                        this.TestForm.ReportSheet.Row = this.MeasuredCurrents.Current.Row;
                    }
                }
            }
            else
            {
                this.TestForm.ProgressLabel.Text = "?";
            }
            this.TestForm.ProgressBar.Visible = true;
            this.TestForm.ProgressLabel.Visible = true;
            this.TestForm.ProgressBar.Update();
        }

        /// <summary>
        /// Raises OnCommError with the communication details, which may be null when the cause is
        /// an empty sample set.
        /// </summary>
        private void RaiseComError(WSD9AsyncCommEventArgs e)
        {
            if (this.OnCommError != null)
            {
                CurrentOutCalibrationEventArgs ex = new CurrentOutCalibrationEventArgs(1, 1, this.CalibrationMode);
                ex.CommEventArgs = e;
                this.OnCommError(this, ex);
            }
        }

        /// <summary>
        /// Stores the finished point and moves on. The measured value is the sample average, the
        /// error is measured minus reference, and the note holds range and standard deviation. Then
        /// either the next point's setup write is started or, after the last point, the average
        /// error is judged against the limit and the output is disabled.
        /// </summary>
        private bool SaveCalibrationResults(WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            bool success = false;
            // Without samples nothing is stored and the position does not advance; the calibration
            // then ends with a communication error.
            if (((e == null) || (e.Samples == null)) || (e.Samples.Count == 0))
            {
                this.State = CurrentOutCalStateEnum.ComError;
                this.RaiseComError(null);
                return success;
            }
            // A null statistics result returns without advancing or raising any event, so the
            // chain stops at this point.
            WSD9Statistics statResult = e.Samples.GetStatistics(0);
            if (statResult == null)
            {
                return success;
            }
            this.MeasuredCurrents.Current.Value = 1000.0 * statResult.Average;
            // Example: reference 12.000 and measured average 12.034 give an error of 0.034 in the
            // same unit.
            this.CurrentErrors.Current.Value = this.MeasuredCurrents.Current.Value - this.ReferenceCurrents.Current.Value;
            // Notes use at least 3 decimals, so with 1 decimal a spread of 0.004 shows as 0.004
            // rather than 0.0.
            int decs = this.MeasuredCurrents.Current.Decimals;
            if (decs < 3)
            {
                decs = 3;
            }
            WSD9FPValue fpCalc = new WSD9FPValue(this.Transmitter, this.MeasuredCurrents.Current.Dimension, this.MeasuredCurrents.Current.Unit, decs);
            fpCalc.Value = 1000.0 * statResult.Range;
            string strRange = fpCalc.ToString();
            fpCalc.Value = 1000.0 * statResult.StdDev;
            string strDev = fpCalc.ToString();
            // The note index is read before the collections advance below, so it matches the point
            // just measured.
            this.CurrentNotes[this.MeasuredCurrents.CurrentIndex] = string.Format(this.GetText("formatNote"), strRange, strDev, fpCalc.GetUnitName());
            this.ShowFPValue(this.ReferenceCurrents.Current, -1);
            this.MeasuredCurrents.Current.Note = this.CurrentNotes[this.MeasuredCurrents.CurrentIndex];
            // Only the measured value carries the note, shown in column 5 (Note).
            this.ShowFPValue(this.MeasuredCurrents.Current, 5);
            this.ShowFPValue(this.CurrentErrors.Current, -1);
            // All three collections advance together so their .Current always refers to the same
            // point.
            this.ReferenceCurrents.CurrentIndex++;
            this.MeasuredCurrents.CurrentIndex++;
            this.CurrentErrors.CurrentIndex++;
            // More points remain: clear the samples of the finished point and restart the chain at
            // the setup read, whose callback writes the new reference current.
            if (this.ReferenceCurrents.CurrentIndex < this.CurrentTestCount)
            {
                e.Samples.Clear();
                this.Transmitter.ReadTxm(this.TxmCurrentSetup, new OnCompleteEventHandler(this.onReadTxmCurrentSetupComplete));
            }
            else
            {
                // The average is taken over all stored errors; if no statistics result is returned
                // the average is only marked dirty and keeps its previous value.
                statResult = this.CurrentErrors.GetStatistics();
                if (statResult == null)
                {
                    this.ErrorAverage.Dirty = true;
                }
                else
                {
                    this.ErrorAverage.Value = statResult.Average;
                }
                this.ShowFPValue(this.ErrorAverage, -1);
                // The error limit is compared by absolute value, so a limit of 0.1 accepts an
                // average of -0.05; any larger deviation stores the other result value.
                if (Math.Abs(this.ErrorAverage.Value) <= Math.Abs(this.Setup.ErrorLimit.Value))
                {
                    this.Qualification.Value = 2.0;
                }
                else
                {
                    this.Qualification.Value = 3.0;
                }
                this.ShowQualification(this.Qualification);
                this.DetachDataLoggerEvents();
                this.State = CurrentOutCalStateEnum.Finished;
                // OnFinished is raised before the disabling writes below are even queued, so
                // listeners cannot rely on the output already being switched off.
                if (this.OnFinished != null)
                {
                    this.OnFinished(this, new CurrentOutCalibrationEventArgs(1, 1, this.CalibrationMode));
                }
                ((List<WSD9Variable>) this.TxmCurrentSetup.Variables)[1].Value = (byte) 0;
                ((List<WSD9Variable>) this.TxmCurrentSetup.Variables)[8].Value = defAlternateCurrent;
                // The setup write and the alternate-enable write are both queued; their shared
                // completion handler does nothing, so their result is not checked.
                this.Transmitter.WriteTxm(this.TxmCurrentSetup, new OnCompleteEventHandler(this.onWriteTxmCurrentDisableComplete));
                this.TxmAlternateEnable.BaseValue = 0;
                this.Transmitter.WriteTxm(this.TxmAlternateEnable, new OnCompleteEventHandler(this.onWriteTxmCurrentDisableComplete));
            }
            return success;
        }

        /// <summary>
        /// Returns NotQualified while no qualification has been computed (null or dirty value);
        /// otherwise the stored number cast to the enum.
        /// </summary>
        public TestQualifyingEnum GetQualification()
        {
            TestQualifyingEnum ret = TestQualifyingEnum.NotQualified;
            if ((this.Qualification != null) && !this.Qualification.Dirty)
            {
                try
                {
                    ret = (TestQualifyingEnum) ((int) this.Qualification.Value);
                }
                catch (Exception ex)
                {
                    // The exception is kept in Error for the caller instead of being rethrown.
                    this.Error = ex;
                    ret = TestQualifyingEnum.NotQualified;
                }
            }
            return ret;
        }

        /// <summary>
        /// Rewrites every stored point, the average and the qualification into their remembered
        /// grid cells. Any exception is kept in Error and returns false.
        /// </summary>
        public bool ShowTestData()
        {
            bool success = true;
            try
            {
                for (int i = 0; i < this.CurrentTestCount; i++)
                {
                    this.ShowFPValue(this.ReferenceCurrents[i], -1);
                    this.ShowFPValue(this.MeasuredCurrents[i], 5);
                    this.ShowFPValue(this.CurrentErrors[i], -1);
                }
                this.ShowFPValue(this.ErrorAverage, -1);
                this.ShowQualification(this.Qualification);
                return true;
            }
            catch (Exception ex)
            {
                success = false;
                this.Error = ex;
            }
            return success;
        }

        /// <summary>
        /// Writes the same block as the grid into an Excel sheet, shifted one column to the left
        /// because there is no fixed column. Rows are placed at the tester form's shared
        /// ExcelRowIndex, which this method advances by N + 4 for N points (9 for 5 points). It
        /// leaves the index on the qualification row, so the next writer must advance it first.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            XLCell cell = null;
            // The title row is merged over columns 0 to 5 at the current index before the index
            // moves.
            XLCellRange cellRange = new XLCellRange(excelSheet, this.TesterForm.ExcelRowIndex, this.TesterForm.ExcelRowIndex, 0, 5);
            excelSheet.MergedCells.Add(cellRange);
            cell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            cell.Value = string.Format(this.GetText("headCurrentTestName"), ((int) this.CalibrationMode).ToString());
            cell.Style = this.TesterForm.StyleReportTitle;
            // TesterForm and TestForm.TesterForm are the same object, since the property returns
            // TestForm.TesterForm; the index is incremented through a local for each new row.
            WSD9FormTxmTester testerForm = this.TestForm.TesterForm;
            int num = testerForm.ExcelRowIndex;
            testerForm.ExcelRowIndex = num + 1;
            cell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            cell.Value = this.GetText("colNameRun");
            cell.Style = this.TesterForm.StyleTestColumnTitle;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 1];
            cell.Value = this.GetText("colNameReference");
            cell.Style = this.TesterForm.StyleTestColumnTitleWrap;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
            cell.Value = this.GetText("colNameMeasured");
            cell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
            cell.Value = this.GetText("colNameError");
            cell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
            cell.Value = this.GetText("colNameNote");
            cell.Style = this.TesterForm.StyleTestColumnTitle;
            testerForm = this.TestForm.TesterForm;
            num = testerForm.ExcelRowIndex;
            testerForm.ExcelRowIndex = num + 1;
            cell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
            cell.Value = string.Empty;
            cell.Style = this.TesterForm.StyleTestColumnTitle;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 1];
            cell.Value = string.Format("[{0}]", this.TxmCurrentValue.GetUnitName());
            cell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
            cell.Value = string.Format("[{0}]", this.SimCurrentValue.GetUnitName());
            cell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
            cell.Value = string.Format("[{0}]", this.SimCurrentValue.GetUnitName());
            cell.Style = this.TestForm.TesterForm.StyleTestColumnTitleWrap;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
            cell.Value = string.Empty;
            cell.Style = this.TesterForm.StyleTestColumnTitle;
            for (int i = 0; i < this.CurrentTestCount; i++)
            {
                testerForm = this.TesterForm;
                num = testerForm.ExcelRowIndex;
                testerForm.ExcelRowIndex = num + 1;
                cell = excelSheet[this.TesterForm.ExcelRowIndex, 0];
                cell.Value = i + 1;
                cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 1];
                // ToUnit supplies the value written to the sheet for each point, the average and
                // the error.
                cell.Value = this.ReferenceCurrents[i].ToUnit();
                cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
                cell.Value = this.MeasuredCurrents[i].ToUnit();
                cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
                cell.Value = this.CurrentErrors[i].ToUnit();
                cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
                cell.Value = this.MeasuredCurrents[i].Note;
            }
            testerForm = this.TesterForm;
            num = testerForm.ExcelRowIndex;
            testerForm.ExcelRowIndex = num + 1;
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
            cell.Value = this.GetText("nameErrorAverage");
            cell = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
            cell.Value = this.ErrorAverage.ToUnit();
            testerForm = this.TesterForm;
            num = testerForm.ExcelRowIndex;
            testerForm.ExcelRowIndex = num + 1;
            cell = excelSheet[this.TesterForm.ExcelRowIndex, 2];
            cell.Value = this.GetText("nameQualification");
            cell.Style = this.TesterForm.StyleLabelRight;
            // The qualification text and style follow the same cases as ShowQualification, using
            // the tester form's Excel styles.
            TestQualifyingEnum qNum = (TestQualifyingEnum) ((int) this.Qualification.Value);
            cell = excelSheet[this.TesterForm.ExcelRowIndex, 3];
            switch (qNum)
            {
                case TestQualifyingEnum.DoNotQualify:
                    cell.Value = "-";
                    cell.Style = this.TesterForm.StyleDoNotQualify;
                    break;

                case TestQualifyingEnum.Passed:
                    cell.Value = this.GetText("qualificationPassed");
                    cell.Style = this.TesterForm.StylePassed;
                    break;

                case TestQualifyingEnum.Failed:
                    cell.Value = this.GetText("qualificationFailed");
                    cell.Style = this.TesterForm.StyleFailed;
                    break;

                default:
                    cell.Value = this.GetText("qualificationNot");
                    cell.Style = this.TesterForm.StyleNotQualified;
                    break;
            }
            return true;
        }

        /// <summary>
        /// First callback of a point's chain, after the setup item was read from the transmitter.
        /// </summary>
        private void onReadTxmCurrentSetupComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Variable 1 is set to enabled and variable 8 to the active point's reference
                // current; the item is then written back. An exception while setting them is kept
                // in Error and reported as a communication error.
                try
                {
                    ((List<WSD9Variable>) e.Entry.Item.Variables)[1].Value = (byte) 1;
                    ((List<WSD9Variable>) e.Entry.Item.Variables)[8].Value = this.ReferenceCurrents.Current.Value;
                    this.Transmitter.WriteTxm(e.Entry.Item, new OnCompleteEventHandler(this.onWriteTxmCurrentSetupComplete));
                }
                catch (Exception ex)
                {
                    this.Error = ex;
                    this.RaiseComError(e);
                }
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        /// <summary>
        /// After the setup write succeeds, the alternate output is enabled with a further write.
        /// </summary>
        private void onWriteTxmCurrentSetupComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.TxmAlternateEnable.BaseValue = (byte) 1;
                this.Transmitter.WriteTxm(this.TxmAlternateEnable, new OnCompleteEventHandler(this.onWriteTxmAlternateEnableComplete));
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        /// <summary>
        /// After the enable write succeeds, logging starts for the point; any failure in this chain
        /// raises OnCommError and stops it.
        /// </summary>
        private void onWriteTxmAlternateEnableComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.StartDataLogger();
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        /// <summary>
        /// Completion target of the two closing writes after the last point; no further step
        /// follows them.
        /// </summary>
        private void onWriteTxmCurrentDisableComplete(object sender, WSD9AsyncCommEventArgs e)
        {
        }

        private void DataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.UpdateProgressBar(e);
        }

        private void DataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.UpdateProgressBar(e);
        }

        /// <summary>
        /// Shows the last progress, stores the point (which may already start the next point's
        /// chain), detaches the logger handlers and hides the progress display. StartDataLogger
        /// attaches them again for the next point.
        /// </summary>
        private void DataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.UpdateProgressBar(e);
            this.SaveCalibrationResults(e);
            this.DetachDataLoggerEvents();
            this.TestForm.ProgressBar.Visible = false;
            this.TestForm.ProgressLabel.Visible = false;
        }

        /// <summary>
        /// A logger communication error is passed on and stops handling of this point's logger
        /// events; State is left unchanged.
        /// </summary>
        private void DataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            if (this.OnCommError != null)
            {
                CurrentOutCalibrationEventArgs ex = new CurrentOutCalibrationEventArgs(100, 100, this.CalibrationMode);
                ex.CommEventArgs = e;
                this.OnCommError(this, ex);
            }
            this.DetachDataLoggerEvents();
            this.TestForm.ProgressBar.Visible = false;
            this.TestForm.ProgressLabel.Visible = false;
        }

        /// <summary>
        /// A logger abort is passed on to the caller like Abort, but State is left unchanged here.
        /// </summary>
        private void DataLogger_OnAbortedByUser(object sender, EventArgs e)
        {
            if (this.OnAbortedByUser != null)
            {
                this.OnAbortedByUser(this, new CurrentOutCalibrationEventArgs(100, 100, this.CalibrationMode));
            }
            this.DetachDataLoggerEvents();
            this.TestForm.ProgressBar.Visible = false;
            this.TestForm.ProgressLabel.Visible = false;
        }

        public IWSD9Transmitter Transmitter { get; set; }

        public IWSD9Transmitter Simulator { get; set; }

        public WSD9Localizer Localizer { get; set; }

        public WSD9TestCurrentSetup Setup { get; set; }

        public WSD9TestCurrent TestForm { get; set; }

        /// <summary>
        /// Set to Initializing by Start, Running when logging starts, and Finished, ComError or
        /// AbortedByUser at the end; Idle is the enum's default value.
        /// </summary>
        public CurrentOutCalStateEnum State { get; set; }

        public CurrentOutCalModeEnum CalibrationMode { get; set; }

        public WSD9ItemList LoggedItemList { get; set; }

        public WSD9SimDataLogger DataLogger { get; set; }

        /// <summary>
        /// Holds the last exception caught by GetQualification, ShowTestData or the setup read
        /// callback.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// The tester form holding the shared Excel row index and report styles.
        /// </summary>
        public WSD9FormTxmTester TesterForm
        {
            get
            {
                return this.TestForm.TesterForm;
            }
        }

        /// <summary>
        /// Items resolved for the selected output by CreateNewTest; they stay null for mode None.
        /// </summary>
        public WSD9Item TxmCurrentValue { get; set; }

        public WSD9Item TxmCurrentSetup { get; set; }

        public WSD9Item TxmAlternateEnable { get; set; }

        public WSD9Item SimCurrentValue { get; set; }

        /// <summary>
        /// Per-point reference, measured and error values; their CurrentIndex marks the point being
        /// measured.
        /// </summary>
        public WSD9FPValues ReferenceCurrents { get; set; }

        public WSD9FPValues MeasuredCurrents { get; set; }

        public WSD9FPValues CurrentErrors { get; set; }

        public string[] CurrentNotes { get; set; }

        public int CurrentTestCount { get; set; }

        public WSD9FPValue ErrorAverage { get; set; }

        public WSD9FPValue Qualification { get; set; }

        public delegate void OnAbortedByUserEventHandler(object sender, CurrentOutCalibrationEventArgs e);

        public delegate void OnCommErrorEventHandler(object sender, CurrentOutCalibrationEventArgs e);

        public delegate void OnFinishedEventHandler(object sender, CurrentOutCalibrationEventArgs e);

        public delegate void OnStartedEventHandler(object sender, CurrentOutCalibrationEventArgs e);

        /// <summary>
        /// Progress-style arguments for this class's events; Value and Maximum are passed through
        /// as given, and CommEventArgs is set only for communication errors.
        /// </summary>
        public class CurrentOutCalibrationEventArgs : EventArgs
        {
            public CurrentOutCalibrationEventArgs()
            {
                this.Maximum = 100;
                this.Value = 0;
            }

            public CurrentOutCalibrationEventArgs(int value, int maximum)
            {
                this.Maximum = maximum;
                this.Value = value;
            }

            public CurrentOutCalibrationEventArgs(int value, int maximum, WSD9CurrentOutCalibration.CurrentOutCalModeEnum calibrationMode)
            {
                this.Maximum = maximum;
                this.Value = value;
                this.CalibrationMode = calibrationMode;
            }

            public int Maximum { get; set; }

            public int Value { get; set; }

            public WSD9CurrentOutCalibration.CurrentOutCalModeEnum CalibrationMode { get; set; }

            public WSD9AsyncCommEventArgs CommEventArgs { get; set; }
        }

        /// <summary>
        /// Grid column indexes of the report block, as used in CreateReportSheet; Count equals the
        /// grid's column count of 6.
        /// </summary>
        public enum CurrentColIdEnum
        {
            Fixed = 0,
            Run = 1,
            Reference = 2,
            Measured = 3,
            Error = 4,
            Note = 5,
            Count = 6
        }

        /// <summary>
        /// The numeric value selects the output's items and is shown as the test number in titles
        /// and progress text.
        /// </summary>
        public enum CurrentOutCalModeEnum
        {
            None = 0,
            Current1Test = 1,
            Current2Test = 2,
            Current3Test = 3
        }

        /// <summary>
        /// Lifecycle states stored in State; none of the code here reads State to decide anything.
        /// </summary>
        public enum CurrentOutCalStateEnum
        {
            Idle,
            Initializing,
            Running,
            Finished,
            ComError,
            AbortedByUser
        }
    }
}
