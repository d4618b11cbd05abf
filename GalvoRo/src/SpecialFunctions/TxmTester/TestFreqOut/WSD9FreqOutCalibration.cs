/*
 * Runs a stepped frequency-output test. For each point of a sweep it programs the transmitter's
 * frequency output through a chain of asynchronous reads and writes. A simulator data logger then
 * samples the measured frequency, and the code records the average, the error against the
 * achievable frequency computed from the crystal value, and a note with range and standard
 * deviation. Start seeds the sweep and reads the crystal value, and each completion callback
 * issues the next transmitter or simulator call until the last one starts the logger. When the
 * logger finishes, SaveCalibrationResults stores the point, advances the shared CurrentIndex of
 * the four value lists, and then either re-enters the chain at the setup read or computes the
 * error average and pass/fail result, raises OnFinished and switches the output off. Results go
 * into a block appended to the form's report grid, and can also be written to an Excel sheet at
 * the tester form's running row index.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using C1.Win.C1Input;
using C1.C1Excel;
using TelsaVan;
using WSD9DMXDisplay;
using GalvoRo.SpecialFunctions.TxmTester.Controls;
using WSD9AsyncCommEventArgs = TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs;

namespace GalvoRo.SpecialFunctions.TxmTester.TestFreqOut
{
    /// <summary>
    /// One instance holds one run, and it reuses its value lists, recorded grid cell positions and
    /// data logger across all points. The calls must therefore follow the order Start, transmitter
    /// callbacks, logger finish, and then either the next setup read or the final evaluation.
    /// </summary>
    public class WSD9FreqOutCalibration
    {
        /// <summary>
        /// Only Frequency1Test makes CreateNewTest bind items. The numeric value of the mode is
        /// also printed in the group title, in the Excel title and in the progress text.
        /// </summary>
        public enum FrequencyOutCalModeEnum
        {
            None = 0,
            Frequency1Test = 1,
        }
        /// <summary>
        /// State is set to Initializing by Start, to Finished after the last point, to ComError
        /// when the logger returns no samples, and to AbortedByUser by Abort.
        /// </summary>
        public enum FrequencyOutCalStateEnum
        {
            Idle = 0,
            Initializing = 1,
            Running = 2,
            Finished = 3,
            ComError = 4,
            AbortedByUser = 5,
        }

        /// <summary>
        /// These are the column indexes of the report grid, where column 0 is the fixed row-number
        /// column. The Excel output subtracts 1 from each index so its columns start at 0. Count is
        /// the total number of grid columns, including the fixed one.
        /// </summary>
        public enum FrequencyColIdEnum
        {
            Fixed = 0,
            Run = 1,
            Reference = 2,
            Measured = 3,
            Error = 4,
            Note = 5,
            Count = 6,
        }

        /// <summary>
        /// GetText reads form-specific texts from the HSecForm section, and GetTextApp reads shared
        /// texts from HSecApplication.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecForm = "WSD9TestFreqOut";

        //header
        private const string HKeyheadFrequencyTestName = "headFrequencyTestName";

        //columns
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

        /// <summary>
        /// The progress pattern is filled with the mode number, the current reference value, its
        /// unit and the logger's progress value. The note pattern is filled with range, standard
        /// deviation and unit, in that order.
        /// </summary>
        private const string HKeyinfoFrequencyTestProgress = "infoFrequencyTestProgress";
        private const string HKeyformatNote = "formatNote";

        /// <summary>
        /// These IDs are looked up in the transmitter or simulator item lists by CreateNewTest.
        /// itmIDVarEnabled and itmIDVarAltFrequency are used differently: they are indexes into the
        /// Variables of the frequency-out setup item.
        /// </summary>
        private const int itmIDTxmFreqOut1Value = 122;
        private const int itmIDTxmFreqOut1Setup = 125;
        private const int itmIDTxmAlternate1Enable = 128;
        private const int itmIDTxmFreqOut1Enable = 129;
        private const int itmIDTxmFreqOut1Mode = 130;
        private const int itmIDVarEnabled = 1;
        private const int itmIDVarAltFrequency = 8;
        private const int itmIDTxmCrystalFrequency = 261;
        private const int itmIDSimFreqOut1Value = 58;
        private const int itmIDSimFreqOut1Mode = 61;
        /// <summary>
        /// The callbacks write these values. Before each point the setup's enable variable gets
        /// defFrequencyEnabled. At cleanup it gets defFrequencyDisabled, and the
        /// alternate-frequency variable is reset to defAlternateFrequency. Both mode items are
        /// written before sampling starts.
        /// </summary>
        private const double defAlternateFrequency = 100.0;
        private const byte defFrequencyDisabled = 0;
        private const byte defFrequencyEnabled = 1;
        private const byte defTxmFreqOut1ModeEnabled = 0;
        private const byte defSimFreqOut1ModeEnabled = 0;

        /// <summary>
        /// The named grid styles are created once, when the grid is first initialized, and are
        /// fetched by name afterwards by CreateReportSheet and ShowQualification.
        /// </summary>
        private const string styleNameGroups = "styleGroups";
        private const string styleNameHeader = "styleHeader";
        private const string styleNameRight = "styleRight";
        private const string styleNamePassed = "stylePassed";
        private const string styleNameFailed = "styleFailed";
        private const string styleNameNotQualified = "styleNotQualified";

        /// <summary>
        /// Every event passes FreqOutCalibrationEventArgs carrying the calibration mode.
        /// OnCommError also carries the communication arguments of the failed call, which are null
        /// when the logger finished without samples.
        /// </summary>
        public delegate void OnStartedEventHandler(object sender, FreqOutCalibrationEventArgs e);
        public delegate void OnFinishedEventHandler(object sender, FreqOutCalibrationEventArgs e);
        public delegate void OnCommErrorEventHandler(object sender, FreqOutCalibrationEventArgs e);
        public delegate void OnAbortedByUserEventHandler(object sender, FreqOutCalibrationEventArgs e);

        public event OnStartedEventHandler OnStarted;
        public event OnFinishedEventHandler OnFinished;
        public event OnCommErrorEventHandler OnCommError;
        public event OnAbortedByUserEventHandler OnAbortedByUser;
        #region Properties
        /// <summary>
        /// Transmitter supplies the crystal value and receives the setup, enable and mode writes.
        /// Simulator supplies the measured frequency item and receives its own mode write before
        /// sampling.
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }
        public IWSD9Transmitter Simulator { get; set; }

        public WSD9Localizer Localizer { get; set; }
        public WSD9TestFreqOutSetup Setup { get; set; }
        public WSD9TestFreqOut TestForm { get; set; }
        public FrequencyOutCalStateEnum State { get; set; }
        public FrequencyOutCalModeEnum CalibrationMode { get; set; }

        /// <summary>
        /// LoggedItemList is rebuilt by every Start. DataLogger is created on first use and reused
        /// for every later point and run, and its ItemList is assigned only at creation.
        /// </summary>
        public WSD9ItemList LoggedItemList { get; set; }
        public WSD9SimDataLogger DataLogger { get; set; }
        /// <summary>
        /// Error holds the last exception caught by the setup-read callback, GetQualification or
        /// ShowTestData. Nothing in this class clears it.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// This delegates to the test form, so TestForm must be set before it is read. The Excel
        /// output takes its styles and the shared ExcelRowIndex from here.
        /// </summary>
        public WSD9FormTxmTester TesterForm
        {
            get
            {
                return TestForm.TesterForm;
            }
        }

        /// <summary>
        /// These item handles are bound by CreateNewTest and stay null when the mode is None.
        /// </summary>
        public WSD9Item TxmFreqOut1Value { get; set; }
        public WSD9Item TxmFreqOut1Setup { get; set; }
        public WSD9Item TxmAlternateEnable { get; set; }
        public WSD9Item TxmFreqOut1Enable { get; set; }
        public WSD9Item TxmFreqOut1Mode { get; set; }
        public WSD9Item TxmCrystalFrequency { get; set; }
        public WSD9Item SimFreqOut1Value { get; set; }
        public WSD9Item SimFreqOut1Mode { get; set; }

        /// <summary>
        /// These are four parallel lists of FrequencyTestCount values that advance through
        /// CurrentIndex together. Reference holds the requested sweep frequency, calculated holds
        /// the frequency derived from the crystal value, measured holds the logged average, and
        /// errors hold measured minus calculated. FrequencyNotes is indexed the same way.
        /// </summary>
        public WSD9FPValues ReferenceFrequencies { get; set; }
        public WSD9FPValues CalculatedFrequencies { get; set; }
        public WSD9FPValues MeasuredFrequencies { get; set; }
        public WSD9FPValues FrequencyErrors { get; set; }
        public string[] FrequencyNotes { get; set; }
        public int FrequencyTestCount { get; set; }
        /// <summary>
        /// ErrorAverage and Qualification occupy the last two value rows of the grid block.
        /// Qualification stores a TestQualifyingEnum code as a number.
        /// </summary>
        public WSD9FPValue ErrorAverage { get; set; }
        public WSD9FPValue Qualification { get; set; }
        #endregion
        #region WSD9FreqOutCalibration Constructor
        /// <summary>
        /// The test is built immediately, so the item lists and the form's ReportSheet must be
        /// usable when the constructor runs. The grid block is appended during construction.
        /// </summary>
        public WSD9FreqOutCalibration(IWSD9Transmitter simulator, IWSD9Transmitter transmitter, WSD9Localizer localizer, WSD9TestFreqOutSetup setup, WSD9TestFreqOut testForm, FrequencyOutCalModeEnum mode)
        {
            this.Transmitter = transmitter;
            this.Simulator = simulator;
            this.Localizer = localizer;
            this.Setup = setup;
            this.CalibrationMode = mode;
            this.TestForm = testForm;
            CreateNewTest();
        }

        #endregion
        #region Language
        public void SetLanguage()
        {
        }
        string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }
        string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }
        #endregion
        #region Frequency out test preparation

        /// <summary>
        /// Binds the items for the mode, sizes the result lists from the setup's sweep and appends
        /// this test's block to the report grid. For None or any unknown mode it returns false
        /// before touching the lists.
        /// </summary>
        private bool CreateNewTest()
        {
            bool result = false;

            switch (CalibrationMode)
            {
                case FrequencyOutCalModeEnum.None:
                    return result;
                case FrequencyOutCalModeEnum.Frequency1Test:
                    TxmAlternateEnable = Transmitter.Items.GetItem(itmIDTxmAlternate1Enable);
                    TxmFreqOut1Enable = Transmitter.Items.GetItem(itmIDTxmFreqOut1Enable);
                    TxmFreqOut1Mode = Transmitter.Items.GetItem(itmIDTxmFreqOut1Mode);
                    TxmFreqOut1Setup = Transmitter.Items.GetItem(itmIDTxmFreqOut1Setup);
                    TxmCrystalFrequency = Transmitter.Items.GetItem(itmIDTxmCrystalFrequency);
                    TxmFreqOut1Value = Transmitter.Items.GetItem(itmIDTxmFreqOut1Value);
                    SimFreqOut1Value = Simulator.Items.GetItem(itmIDSimFreqOut1Value);
                    SimFreqOut1Mode = Simulator.Items.GetItem(itmIDSimFreqOut1Mode);
                    break;
                default:
                    return result;
            }

            // The sweep length is truncated to whole steps. Example: start 100, end 1050,
            // increment 100 gives 950/100 = 9.5, truncated to 9, plus 1, so 10 points with the
            // last one at 1000.
            FrequencyTestCount = 1 + (int)((Setup.EndFreqOut.Value - Setup.StartFreqOut.Value) / Setup.FreqOutIncrement.Value);
            // Every value list takes its dimension, unit and decimals from the first variable of
            // the frequency-out value item, so all columns show the same unit. Measured values and
            // the error average are bound to the simulator, and the others to the transmitter.
            ReferenceFrequencies = new WSD9FPValues(FrequencyTestCount, Transmitter, TxmFreqOut1Value.Variables[0].Dimension, TxmFreqOut1Value.Variables[0].Unit, TxmFreqOut1Value.Variables[0].Decimals);
            ReferenceFrequencies.CurrentIndex = 0;

            CalculatedFrequencies = new WSD9FPValues(FrequencyTestCount, Transmitter, TxmFreqOut1Value.Variables[0].Dimension, TxmFreqOut1Value.Variables[0].Unit, TxmFreqOut1Value.Variables[0].Decimals);
            CalculatedFrequencies.CurrentIndex = 0;

            MeasuredFrequencies = new WSD9FPValues(FrequencyTestCount, Simulator, TxmFreqOut1Value.Variables[0].Dimension, TxmFreqOut1Value.Variables[0].Unit, TxmFreqOut1Value.Variables[0].Decimals);
            MeasuredFrequencies.CurrentIndex = 0;

            FrequencyErrors = new WSD9FPValues(FrequencyTestCount, Transmitter, TxmFreqOut1Value.Variables[0].Dimension, TxmFreqOut1Value.Variables[0].Unit, TxmFreqOut1Value.Variables[0].Decimals);
            FrequencyErrors.CurrentIndex = 0;

            FrequencyNotes = new string[FrequencyTestCount];

            ErrorAverage = new WSD9FPValue(Simulator, TxmFreqOut1Value.Variables[0].Dimension, TxmFreqOut1Value.Variables[0].Unit, TxmFreqOut1Value.Variables[0].Decimals);

            // Qualification gets zero dimension, unit and decimals because it holds an enum code,
            // not a frequency.
            Qualification = new WSD9FPValue(Simulator, 0, 0, 0);

            // Building the grid block also records each value's row and column, which the Show
            // methods use to find their cells.
            CreateReportSheet(TestForm.ReportSheet);
            result = true;
            return result;
        }
        /// <summary>
        /// Appends one block below whatever the grid already holds. The block consists of a merged
        /// title row, a column-name row, a unit row, one row per sweep point, an error-average row,
        /// a qualification row and a blank spacer row. Afterwards the fixed row and column headers
        /// are renumbered.
        /// </summary>
        private void CreateReportSheet(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            int r = 0;
            CellStyle styleGroups = null;
            CellStyle styleHeader = null;
            CellStyle styleRight = null;

            CellStyle stylePassed = null;
            CellStyle styleFailed = null;
            CellStyle styleNotQualified = null;

            // The first call formats the grid and creates the named styles. Later calls fetch the
            // styles by name and continue from the last existing row, so several test blocks stack
            // in one sheet.
            if (!TestForm.GridInitialized)
            {
                TestForm.GridInitialized = true;

                grid.AllowEditing = false;
                grid.AllowSorting = AllowSortingEnum.None;
                // At first only the fixed header row exists and r stays 0, so the first Rows.Add
                // below produces row 1.
                grid.Rows.Count = 1;
                grid.Rows.Fixed = 1;

                grid.Cols.Count = (int)FrequencyColIdEnum.Count;
                grid.Cols.Fixed = 1;
                grid.Styles.Normal.WordWrap = true;
                grid.AllowMerging = AllowMergingEnum.Free;
                styleGroups = grid.Styles.Add(styleNameGroups);
                styleGroups.TextAlign = TextAlignEnum.LeftCenter;
                styleGroups.BackColor = System.Drawing.Color.SteelBlue;
                styleGroups.ForeColor = System.Drawing.Color.White;

                styleHeader = grid.Styles.Add(styleNameHeader);
                styleHeader.TextAlign = TextAlignEnum.CenterBottom;

                styleRight = grid.Styles.Add(styleNameRight);
                styleRight.TextAlign = TextAlignEnum.RightCenter;

                stylePassed = grid.Styles.Add(styleNamePassed);
                stylePassed.TextAlign = TextAlignEnum.CenterCenter;
                stylePassed.BackColor = System.Drawing.Color.DarkGreen;
                stylePassed.ForeColor = System.Drawing.Color.White;

                styleFailed = grid.Styles.Add(styleNameFailed);
                styleFailed.TextAlign = TextAlignEnum.CenterCenter;
                styleFailed.BackColor = System.Drawing.Color.Red;
                styleFailed.ForeColor = System.Drawing.Color.White;

                styleNotQualified = grid.Styles.Add(styleNameNotQualified);
                styleNotQualified.TextAlign = TextAlignEnum.CenterCenter;
                styleNotQualified.BackColor = System.Drawing.Color.DarkGray;
                styleNotQualified.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                styleGroups = grid.Styles[styleNameGroups];
                styleHeader = grid.Styles[styleNameHeader];
                styleRight = grid.Styles[styleNameRight];
                stylePassed = grid.Styles[styleNamePassed];
                styleFailed = grid.Styles[styleNameFailed];
                styleNotQualified = grid.Styles[styleNameNotQualified];
                // r points at the last row, which is the previous block's spacer row, so the
                // increment after the next Rows.Add lands on the new title row.
                r = grid.Rows.Count - 1;
            }

            string s = string.Empty;
            grid.Rows.Add();
            r++;

            s = string.Format(GetText(HKeyheadFrequencyTestName), ((int)CalibrationMode).ToString());
            // The title spans Run through Note. MergeCells sets the data and style of the whole
            // range, and Free merging then joins the equal cells on that row.
            MergeCells(grid, r, (int)FrequencyColIdEnum.Run, r, (int)FrequencyColIdEnum.Count - 1, s, styleGroups);

            grid.Rows.Add();
            r++;

            grid[r, (int)FrequencyColIdEnum.Run] = GetText(HKeycolNameRun);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Run, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Reference] = GetText(HKeycolNameReference);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Reference, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Measured] = GetText(HKeycolNameMeasured);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Measured, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Error] = GetText(HKeycolNameError);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Error, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Note] = GetText(HKeycolNameNote);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Note, styleHeader);

            grid.Rows.Add();
            r++;

            // Only Reference, Measured and Error get a unit. The Run cell is blanked, and the Note
            // cell of this row is not written.
            grid[r, (int)FrequencyColIdEnum.Run] = string.Empty;
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Run, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Reference] = string.Format("[{0}]", TxmFreqOut1Value.GetUnitName());
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Reference, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Measured] = string.Format("[{0}]", TxmFreqOut1Value.GetUnitName());
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Measured, styleHeader);

            grid[r, (int)FrequencyColIdEnum.Error] = string.Format("[{0}]", TxmFreqOut1Value.GetUnitName());
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Error, styleHeader);


            //index rows
            for (int i = 0; i < FrequencyTestCount; i++)
            {
                grid.Rows.Add();
                r++;

                // Each value object remembers its own cell, and ShowFPValue later writes into that
                // cell without looking the point up again.
                var rv = ReferenceFrequencies[i];
                rv.Row = r;
                rv.Column = (int)FrequencyColIdEnum.Reference;

                // The calculated value shares the Reference column with the reference value.
                // ShowFPValue is called only on the calculated one, so the derived achievable
                // frequency is what appears in that column.
                var cv = CalculatedFrequencies[i];
                cv.Row = r;
                cv.Column = (int)FrequencyColIdEnum.Reference;

                var mv = MeasuredFrequencies[i];
                mv.Row = r;
                mv.Column = (int)FrequencyColIdEnum.Measured;

                var fe = FrequencyErrors[i];
                fe.Row = r;
                fe.Column = (int)FrequencyColIdEnum.Error;

                // Run numbers are 1-based: point index 0 shows 1.
                grid[r, (int)FrequencyColIdEnum.Run] = i + 1;
                grid.SetCellStyle(r, (int)FrequencyColIdEnum.Run, styleRight);
            }

            grid.Rows.Add();
            r++;

            grid[r, (int)FrequencyColIdEnum.Measured] = GetText(HKeynameErrorAverage);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Measured, styleRight);
            // The label goes in the Measured column and the value in the Error column of the same
            // row.
            ErrorAverage.Row = r;
            ErrorAverage.Column = (int)FrequencyColIdEnum.Error;

            grid.Rows.Add();
            r++;

            grid[r, (int)FrequencyColIdEnum.Measured] = GetText(HKeynameQualification);
            grid.SetCellStyle(r, (int)FrequencyColIdEnum.Measured, styleRight);
            Qualification.Row = r;
            Qualification.Column = (int)FrequencyColIdEnum.Error;
            // The qualification cell starts as not qualified and keeps that text until
            // ShowQualification overwrites it.
            grid[r, Qualification.Column] = GetText(HKeyqualificationNot);
            grid.SetCellStyle(r, Qualification.Column, styleNotQualified);

            // This blank row separates the block from the next test's block.
            grid.Rows.Add();
            r++;

            // Column headers become letters, with column 1 as A, so 6 columns give A to E. Row
            // headers number every row from 1 across all stacked blocks.
            for (int i = 1; i < grid.Cols.Count; i++)
            {
                grid[0, i] = (char)('A' + i - 1);
                grid.Cols[i].TextAlignFixed = TextAlignEnum.CenterCenter;
            }
            for (int i = 1; i < grid.Rows.Count; i++)
            {
                grid[i, 0] = i;
            }
            grid.AutoSizeCols();
        }
        #endregion
        #region Test setup and start
        /// <summary>
        /// Builds a new list holding only the simulator's frequency-out value item, at index 0 and
        /// marked dirty. That is why UpdateProgressBar and SaveCalibrationResults read the logger's
        /// samples at index 0.
        /// </summary>
        private WSD9ItemList CreateLoggedItemList()
        {
            WSD9ItemListElement e = null;

            if (LoggedItemList != null)
            {
                LoggedItemList = null;
            }
            LoggedItemList = new WSD9ItemList(this);

            int ii = 0;
            e = new WSD9ItemListElement(LoggedItemList);
            e.Item = SimFreqOut1Value;
            e.Dirty = true;
            // The element's transmitter is taken from the item's Parent chain, not from the
            // Simulator property.
            e.Transmitter = SimFreqOut1Value.Parent.Parent;
            e.Index = (ii++);
            LoggedItemList.Add(e);
            e = null;

            return LoggedItemList;
        }

        /// <summary>
        /// Begins a run and returns true straight away, while the real work continues in the
        /// crystal-read callback. When the grid block has not been built yet, the test is rebuilt
        /// first.
        /// </summary>
        public bool Start()
        {
            State = FrequencyOutCalStateEnum.Initializing;
            if (!TestForm.GridInitialized)
            {
                CreateNewTest();
            }

            CreateLoggedItemList();
            // Seeds both reference and calculated values with the linear sweep. Start 100 and
            // increment 100 give 100, 200, 300 and so on. The crystal callback then overwrites the
            // calculated values.
            double value = Setup.StartFreqOut.Value;
            int index = 0;
            foreach(var referenceFrequency in ReferenceFrequencies)
            {
                referenceFrequency.Value = value;
                CalculatedFrequencies[index++].Value = value;
                value += Setup.FreqOutIncrement.Value;
            }
            //read the transmitter crystal
            Transmitter.ReadTxm(TxmCrystalFrequency, onReadTxmCrystalFrequencyComplete);

            return true;
        }

        /// <summary>
        /// The last callback of the setup chain calls this once per point. The logger is created
        /// only once, but handlers are attached every time because the finish, communication-error
        /// and abort handlers detach them. OnStarted is raised with 1 of 100 for every point, not
        /// only the first.
        /// </summary>
        private void StartDataLogger()
        {
            if (DataLogger == null)
            {
                CreateDataLogger();
                DataLogger.ItemList = LoggedItemList;
            }
            AttachDataLoggerEvents();
            DataLogger.Start();
            if (OnStarted != null)
            {
                OnStarted(this, new FreqOutCalibrationEventArgs(1, 100, CalibrationMode));
            }
        }

        private void CreateDataLogger()
        {
            // The test duration is truncated to whole seconds and capped at 5 for the value passed
            // as sample interval: 3.7 s gives 3, and 12 s gives 5. The full, untruncated duration
            // is still passed as the TimeSpan.
            int sampleIntervalSeconds = (int)Setup.TestDuration.Value;
            if (sampleIntervalSeconds < 5)
            {
                DataLogger = new WSD9SimDataLogger(Simulator, Transmitter, TimeSpan.FromSeconds(Setup.TestDuration.Value), Localizer, sampleIntervalSeconds);
            }
            else
            {
                DataLogger = new WSD9SimDataLogger(Simulator, Transmitter, TimeSpan.FromSeconds(Setup.TestDuration.Value), Localizer, 5);
            }
        }

        #endregion
        #region Test flow control
        /// <summary>
        /// Sets the state, aborts the logger and detaches the handlers before raising
        /// OnAbortedByUser, so any logger event raised after the detach is not forwarded.
        /// DataLogger must already exist, which means sampling must have been started at least
        /// once.
        /// </summary>
        public void Abort()
        {
            State = FrequencyOutCalStateEnum.AbortedByUser;
            DataLogger.Abort();
            DetachDataLoggerEvents();
            if (OnAbortedByUser != null)
            {
                OnAbortedByUser(this, new FreqOutCalibrationEventArgs(1, 1, CalibrationMode));
            }
        }
        /// <summary>
        /// Subscribes all five logger handlers. This pairs with DetachDataLoggerEvents, which runs
        /// at the end of every point, so each point runs with one subscription of each handler.
        /// </summary>
        private void AttachDataLoggerEvents()
        {
            if (DataLogger != null)
            {
                DataLogger.OnAbortedByUser += DataLogger_OnAbortedByUser;
                DataLogger.OnCommError += DataLogger_OnCommError;
                DataLogger.OnFinished += DataLogger_OnFinished;
                DataLogger.OnStarted += DataLogger_OnStarted;
                DataLogger.OnUpdated += DataLogger_OnUpdated;
            }
        }
        private void DetachDataLoggerEvents()
        {
            if (DataLogger != null)
            {
                DataLogger.OnAbortedByUser -= DataLogger_OnAbortedByUser;
                DataLogger.OnCommError -= DataLogger_OnCommError;
                DataLogger.OnFinished -= DataLogger_OnFinished;
                DataLogger.OnStarted -= DataLogger_OnStarted;
                DataLogger.OnUpdated -= DataLogger_OnUpdated;
            }
        }
        #endregion
        #region Show and store test results
        /// <summary>
        /// Returns false instead of throwing when fetching or assigning the range fails, for
        /// example when the indexes lie outside the grid.
        /// </summary>
        private bool MergeCells(C1.Win.C1FlexGrid.C1FlexGrid grid, int row1, int col1, int row2, int
        col2, object value, CellStyle style)
        {
            bool res = false;
            try
            {
                CellRange range = grid.GetCellRange(row1, col1, row2, col2);
                range.Data = value;
                range.Style = style;
                grid.Rows[row1].AllowMerging = true;
                res = true;
            }
            catch
            {
                res = false;
            }
            return res;
        }
        /// <summary>
        /// Maps the stored code to text and style, and ignores a cell position outside the grid.
        /// DoNotQualify writes a dash and keeps whatever style the cell already has, and any
        /// unmapped code shows the not-qualified text.
        /// </summary>
        public void ShowQualification(WSD9FPValue qValue)
        {
            var grid = TestForm.ReportSheet;
            if (qValue.Row < 0 || qValue.Row >= grid.Rows.Count || qValue.Column < 0 || qValue.Column >= grid.Cols.Count)
            {
                return;
            }
            var stylePassed = grid.Styles[styleNamePassed];
            var styleFailed = grid.Styles[styleNameFailed];
            var styleNotQualified = grid.Styles[styleNameNotQualified];
            switch ((TestQualifyingEnum)(int)qValue.Value)
            {
                case TestQualifyingEnum.DoNotQualify:
                    grid.SetData(qValue.Row, qValue.Column, "-");
                    break;
                case TestQualifyingEnum.Passed:
                    grid.SetData(qValue.Row, qValue.Column, GetText(HKeyqualificationPassed));
                    grid.SetCellStyle(qValue.Row, qValue.Column, stylePassed);
                    break;
                case TestQualifyingEnum.Failed:
                    grid.SetData(qValue.Row, qValue.Column, GetText(HKeyqualificationFailed));
                    grid.SetCellStyle(qValue.Row, qValue.Column, styleFailed);
                    break;
                default:
                    grid.SetData(qValue.Row, qValue.Column, GetText(HKeyqualificationNot));
                    grid.SetCellStyle(qValue.Row, qValue.Column, styleNotQualified);
                    break;
            }
        }
        /// <summary>
        /// Writes the formatted value into its recorded cell. When noteColumn is given, it also
        /// writes the value's note into that column on the same row; the default of -1 fails
        /// ShowFPNote's bounds check, so no note is written. Returns false for a null value, a null
        /// grid or a position outside the grid.
        /// </summary>
        private bool ShowFPValue(WSD9FPValue value, int noteColumn = -1)
        {
            bool result = false;
            if (value == null)
            {
                return result;
            }
            var grid = TestForm.ReportSheet;
            if (grid == null)
            {
                return result;
            }
            if (value.Row >= 0 && value.Row < grid.Rows.Count && value.Column >= 0 && value.Column < grid.Cols.Count)
            {
                grid.SetData(value.Row, value.Column, value.ToString());
                ShowFPNote(value, noteColumn);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// An empty note leaves the cell unchanged but still returns true; only a null value, a
        /// null grid or a failed bounds check returns false.
        /// </summary>
        private bool ShowFPNote(WSD9FPValue value, int column)
        {
            bool result = false;
            if (value == null)
            {
                return result;
            }
            var grid = TestForm.ReportSheet;
            if (grid == null)
            {
                return result;
            }
            if (value.Row >= 0 && value.Row < grid.Rows.Count && column >= 0 && column < grid.Cols.Count)
            {
                if (!string.IsNullOrEmpty(value.Note))
                {
                    grid[value.Row, column] = value.Note.ToString();
                }
                result = true;
            }
            return result;
        }
        #endregion
        #region Update GUI and errors
        /// <summary>
        /// Handles both the started and the updated logger events. The bar's range is reset from
        /// each event, and a progress value outside 0..Maximum shows '?' instead. When the logged
        /// item has a current sample, the measured cell shows that live reading and the grid's
        /// current row follows the point under test.
        /// </summary>
        private void UpdateProgressBar(WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                // The localized pattern is filled with the mode number, the current reference
                // value, its unit and the logger's progress value. The outer Format call receives
                // no further arguments.
                string s = string.Format(string.Format(GetText(HKeyinfoFrequencyTestProgress), (int)CalibrationMode, ReferenceFrequencies.Current.ToString(), ReferenceFrequencies.Current.GetUnitName(), e.Value.ToString()));
                TestForm.ProgressLabel.Text = s;
                if(e.Samples.Count > 0)
                {
                    if(e.Samples.GetCurrentValue(0).HasValue)
                    {
                        // This live reading is replaced by the sample average in
                        // SaveCalibrationResults when the point finishes.
                        MeasuredFrequencies.Current.Value = e.Samples.GetCurrentValue(0).Value;
                        ShowFPValue(MeasuredFrequencies.Current);
                        ShowFPValue(CalculatedFrequencies.Current);
                        TestForm.ReportSheet.Row = MeasuredFrequencies.Current.Row;
                    }
                }
            }
            else
            {
                TestForm.ProgressLabel.Text = "?";
            }
            TestForm.ProgressBar.Visible = true;
            TestForm.ProgressLabel.Visible = true;
            TestForm.ProgressBar.Update();
        }

        /// <summary>
        /// Wraps the communication arguments, which may be null, with 1 of 1 progress. The setup
        /// chain and SaveCalibrationResults both report through here, and State is not changed.
        /// </summary>
        private void RaiseComError(WSD9AsyncCommEventArgs e)
        {
            if (OnCommError != null)
            {
                FreqOutCalibrationEventArgs ce = new FreqOutCalibrationEventArgs(1, 1, CalibrationMode);
                ce.CommEventArgs = e;

                OnCommError(this, ce);
            }
        }

        /// <summary>
        /// Stores the finished point and drives the sweep. When there are no samples, State becomes
        /// ComError and a null communication error is raised. When no statistics are available, it
        /// returns without advancing or raising any event. Otherwise the average becomes the
        /// measured value and the error is measured minus calculated, e.g. 1000.40 against 1000.16
        /// gives 0.24.
        /// </summary>
        private bool SaveCalibrationResults(WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            bool result = false;

            if(e == null || e.Samples == null || e.Samples.Count == 0)
            {
                State = FrequencyOutCalStateEnum.ComError;
                RaiseComError(null);
                return result;
            }
            WSD9Statistics s = e.Samples.GetStatistics(0);
            if(s == null)
            {
                return result;
            }
            MeasuredFrequencies.Current.Value = s.Average;
            FrequencyErrors.Current.Value = MeasuredFrequencies.Current.Value - CalculatedFrequencies.Current.Value;

            // Range and standard deviation are formatted with at least 3 decimals, so a list with
            // 1 decimal still shows 0.123. The same value object is reused to format both strings.
            int decimals = MeasuredFrequencies.Current.Decimals;
            if(decimals < 3)
            {
                decimals = 3;
            }
            WSD9FPValue fpVal = new WSD9FPValue(Transmitter, MeasuredFrequencies.Current.Dimension, MeasuredFrequencies.Current.Unit, decimals);
            fpVal.Value = s.Range;
            string range = fpVal.ToString();
            fpVal.Value = s.StdDev;
            string stddev = fpVal.ToString();

            // The note is kept both in FrequencyNotes and on the measured value, which is where
            // the grid and the Excel output read it.
            FrequencyNotes[MeasuredFrequencies.CurrentIndex] = string.Format(GetText(HKeyformatNote), range, stddev, fpVal.GetUnitName());

            ShowFPValue(CalculatedFrequencies.Current);
            MeasuredFrequencies.Current.Note = FrequencyNotes[MeasuredFrequencies.CurrentIndex];
            ShowFPValue(MeasuredFrequencies.Current, (int)FrequencyColIdEnum.Note);
            ShowFPValue(FrequencyErrors.Current);

            // All four lists advance together, and the reference list's index decides whether
            // another point remains.
            ReferenceFrequencies.CurrentIndex ++;
            MeasuredFrequencies.CurrentIndex ++;
            FrequencyErrors.CurrentIndex ++;
            CalculatedFrequencies.CurrentIndex ++;
            if (ReferenceFrequencies.CurrentIndex < FrequencyTestCount)
            {
                // The samples are cleared, and the chain restarts at the setup read, skipping the
                // crystal read, because the crystal callback has already fixed the calculated
                // values for every point.
                e.Samples.Clear();

                Transmitter.ReadTxm(TxmFreqOut1Setup, onReadTxmFreqOut1SetupComplete);
            }
            else
            {
                // After the last point, the errors of all points are averaged. Without statistics,
                // the average is only marked dirty and keeps its previous value for the limit
                // check below.
                s = FrequencyErrors.GetStatistics();
                if (s == null)
                {
                    ErrorAverage.Dirty = true;
                }
                else
                {
                    ErrorAverage.Value = s.Average;
                }
                ShowFPValue(ErrorAverage);

                // Both sides are compared as absolute values: an average of -0.3 passes with a
                // limit of 0.5 or -0.5, and an average of 0.6 fails.
                if (Math.Abs(ErrorAverage.Value) <= Math.Abs(Setup.ErrorLimit.Value))
                {
                    Qualification.Value = (int)TestQualifyingEnum.Passed;
                }
                else
                {
                    Qualification.Value = (int)TestQualifyingEnum.Failed;
                }
                ShowQualification(Qualification);

                // OnFinished is raised before the output is switched off. The three cleanup writes
                // are then issued one after another without waiting for each to complete, and
                // their shared callback does nothing.
                DetachDataLoggerEvents();
                State = FrequencyOutCalStateEnum.Finished;
                if (OnFinished != null)
                {
                    OnFinished(this, new FreqOutCalibrationEventArgs(1, 1, CalibrationMode));
                }

                //cleanup
                TxmFreqOut1Setup.Variables[itmIDVarEnabled].Value = defFrequencyDisabled;
                TxmFreqOut1Setup.Variables[itmIDVarAltFrequency].Value = defAlternateFrequency;
                Transmitter.WriteTxm(TxmFreqOut1Setup, onWriteFrqOut1DisableComplete);
                TxmAlternateEnable.BaseValue = 0;
                Transmitter.WriteTxm(TxmAlternateEnable, onWriteFrqOut1DisableComplete);
                TxmFreqOut1Enable.BaseValue = defFrequencyDisabled;
                Transmitter.WriteTxm(TxmFreqOut1Enable, onWriteFrqOut1DisableComplete);
            }
            return result;
        }
        /// <summary>
        /// Returns NotQualified until a qualification value exists and is not marked dirty. A
        /// conversion that throws is stored in Error.
        /// </summary>
        public TestQualifyingEnum GetQualification()
        {
            TestQualifyingEnum qualification = TestQualifyingEnum.NotQualified;
            if (Qualification != null && (!Qualification.Dirty))
            {
                try
                {
                    qualification = (TestQualifyingEnum)(int)Qualification.Value;
                }
                catch(Exception e)
                {
                    Error = e;
                    qualification = TestQualifyingEnum.NotQualified;
                }
            }
            return qualification;
        }
        /// <summary>
        /// Rewrites every point, the error average and the qualification from the stored values
        /// into the cells recorded by CreateReportSheet. Any exception is stored in Error and the
        /// method returns false.
        /// </summary>
        public bool ShowTestData()
        {
            bool result = true;
            try
            {
                for (int i = 0; i < FrequencyTestCount; i++)
                {
                    ShowFPValue(CalculatedFrequencies[i]);
                    ShowFPValue(MeasuredFrequencies[i], (int)FrequencyColIdEnum.Note);
                    ShowFPValue(FrequencyErrors[i]);
                }
                ShowFPValue(ErrorAverage);
                ShowQualification(Qualification);
                result = true;
            }
            catch(Exception e)
            {
                result = false;
                Error = e;
            }
            return result;
        }
        #endregion
        #region Excel report output
        /// <summary>
        /// Writes the same layout as the grid block into the Excel sheet, starting at
        /// TesterForm.ExcelRowIndex, and leaves that index on the row after the qualification row
        /// so that later tests follow below. Columns use the grid index minus 1 because the sheet
        /// has no fixed column. The method returns true on every path.
        /// </summary>
        public bool CreateExelReport(C1.C1Excel.XLSheet excelSheet)
        {
            XLCell c;

            // The title is merged across columns 0 to 5 of one row. The row index advances before
            // the style is set, but c still refers to the title cell, so the style lands on the
            // title.
            XLCellRange range = new XLCellRange(excelSheet, TesterForm.ExcelRowIndex, TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Fixed, (int)FrequencyColIdEnum.Note);
            excelSheet.MergedCells.Add(range);
            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Fixed];
            c.Value = string.Format(GetText(HKeyheadFrequencyTestName), ((int)CalibrationMode).ToString());
            TesterForm.ExcelRowIndex++;
            c.Style = TesterForm.StyleReportTitle;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Run - 1];
            c.Value = GetText(HKeycolNameRun);
            c.Style = TesterForm.StyleTestColumnTitle;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Reference - 1];
            c.Value = GetText(HKeycolNameReference);
            c.Style = TesterForm.StyleTestColumnTitleWrap;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Measured - 1];
            c.Value = GetText(HKeycolNameMeasured);
            c.Style = TesterForm.StyleTestColumnTitleWrap;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Error - 1];
            c.Value = GetText(HKeycolNameError);
            c.Style = TesterForm.StyleTestColumnTitleWrap;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Note - 1];
            c.Value = GetText(HKeycolNameNote);
            c.Style = TesterForm.StyleTestColumnTitle;
            TesterForm.ExcelRowIndex++;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Run - 1];
            c.Value = string.Empty;
            c.Style = TesterForm.StyleTestColumnTitle;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Reference - 1];
            c.Value = string.Format("[{0}]", TxmFreqOut1Value.GetUnitName());
            c.Style = TesterForm.StyleTestColumnTitleWrap;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Measured - 1];
            c.Value = string.Format("[{0}]", TxmFreqOut1Value.GetUnitName());
            c.Style = TesterForm.StyleTestColumnTitleWrap;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Error - 1];
            c.Value = string.Format("[{0}]", TxmFreqOut1Value.GetUnitName());
            c.Style = TesterForm.StyleTestColumnTitleWrap;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Note - 1];
            c.Value = string.Empty;
            c.Style = TesterForm.StyleTestColumnTitle;

            // The index is advanced before each point row is written, so the first point lands
            // directly below the unit row.
            for (int i = 0; i < FrequencyTestCount; i++)
            {
                TesterForm.ExcelRowIndex++;
                c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Run - 1];
                c.Value = i + 1;

                c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Reference - 1];
                // Values are written through ToUnit rather than ToString. As in the grid, the
                // Reference column holds the calculated frequency.
                c.Value = CalculatedFrequencies[i].ToUnit();

                c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Measured - 1];
                c.Value = MeasuredFrequencies[i].ToUnit();

                c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Error - 1];
                c.Value = FrequencyErrors[i].ToUnit();

                c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Note - 1];
                c.Value = MeasuredFrequencies[i].Note;
            }
            TesterForm.ExcelRowIndex++;
            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Measured - 1];
            c.Value = GetText(HKeynameErrorAverage);
            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Error - 1];
            c.Value = ErrorAverage.ToUnit();

            TesterForm.ExcelRowIndex++;
            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Measured - 1];
            c.Value = GetText(HKeynameQualification);
            c.Style = TesterForm.StyleLabelRight;

            // The stored number is cast straight to the enum. The Excel styles come from the
            // tester form, and unlike the grid, DoNotQualify gets a dedicated style here.
            TestQualifyingEnum qualification = (TestQualifyingEnum)(int)Qualification.Value;

            c = excelSheet[TesterForm.ExcelRowIndex, (int)FrequencyColIdEnum.Error - 1];
            switch (qualification)
            {
                case TestQualifyingEnum.DoNotQualify:
                    c.Value = "-";
                    c.Style = TesterForm.StyleDoNotQualify;
                    break;
                case TestQualifyingEnum.Passed:
                    c.Value = GetText(HKeyqualificationPassed);
                    c.Style = TesterForm.StylePassed;
                    break;
                case TestQualifyingEnum.Failed:
                    c.Value = GetText(HKeyqualificationFailed);
                    c.Style = TesterForm.StyleFailed;
                    break;
                default:
                    c.Value = GetText(HKeyqualificationNot);
                    c.Style = TesterForm.StyleNotQualified;
                    break;
            }
            TesterForm.ExcelRowIndex++;
            return true;
        }

        #endregion
        #region Event reactions
        #region Transmitter event reactions
        /// <summary>
        /// Turns each reference into a frequency the output can produce. The crystal value, or
        /// 100000000 when the read failed, divided by 12 gives a base; the divider is the base over
        /// twice the reference, rounded down; and the result is the base over the divider over 2.
        /// Example: base 8333333.33 and reference 1000 give 4166.67, floored to 4166, for a result
        /// of about 1000.16. A zero reference is copied unchanged.
        /// </summary>
        private void onReadTxmCrystalFrequencyComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            double xtalFrequency = 100000000;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                xtalFrequency = WSD9Utility.lsCDbl(e.Entry.Item.BaseValue);
            }

            double binFrequency = xtalFrequency / 12;

            int i = 0;
            foreach (WSD9FPValue rfValue in ReferenceFrequencies)
            {
                if (rfValue.Value != 0)
                {
                    double td = binFrequency / (2 * rfValue.Value);
                    CalculatedFrequencies[i++].Value = binFrequency / Math.Floor(td) / 2.0;
                }
                else
                {
                    CalculatedFrequencies[i++].Value = rfValue.Value;
                }
            }

            //read the transmitter frequency out setup
            Transmitter.ReadTxm(TxmFreqOut1Setup, onReadTxmFreqOut1SetupComplete);
        }

        /// <summary>
        /// Writes the freshly read setup item back with its enable variable set and its
        /// alternate-frequency variable set to the current point's reference value, not the
        /// calculated one. This is entered once from the crystal callback and then again from
        /// SaveCalibrationResults for each later point. An exception while setting the variables is
        /// stored in Error and reported as a communication error.
        /// </summary>
        private void onReadTxmFreqOut1SetupComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                try
                {
                    e.Entry.Item.Variables[itmIDVarEnabled].Value = defFrequencyEnabled;
                    e.Entry.Item.Variables[itmIDVarAltFrequency].Value = ReferenceFrequencies.Current.Value;
                    Transmitter.WriteTxm(e.Entry.Item, onWriteTxmCurrentSetupComplete);
                }
                catch(Exception ex)
                {
                    Error = ex;
                    this.RaiseComError(e);
                }
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        /// <summary>
        /// Every step of the chain continues only on an Ok result and otherwise reports the failed
        /// arguments. The order is setup, alternate enable, transmitter mode, output enable,
        /// simulator mode, and then the logger start. A failure stops the chain without changing
        /// State.
        /// </summary>
        private void onWriteTxmCurrentSetupComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                TxmAlternateEnable.BaseValue = defFrequencyEnabled;
                Transmitter.WriteTxm(TxmAlternateEnable, onWriteTxmAlternateEnableComplete);
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        private void onWriteTxmAlternateEnableComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                TxmFreqOut1Mode.BaseValue = defTxmFreqOut1ModeEnabled;
                Transmitter.WriteTxm(TxmFreqOut1Mode, onWriteTxmFreqOut1ModeComplete);
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        private void onWriteTxmFreqOut1ModeComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                TxmFreqOut1Enable.BaseValue = defFrequencyEnabled;
                Transmitter.WriteTxm(TxmFreqOut1Enable, onWriteTxmFreqOut1EnableComplete);
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        /// <summary>
        /// The simulator side is written last, after all the transmitter writes have succeeded.
        /// </summary>
        private void onWriteTxmFreqOut1EnableComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                SimFreqOut1Mode.BaseValue = defSimFreqOut1ModeEnabled;
                Simulator.WriteTxm(SimFreqOut1Mode, onWriteSimFreqOut1ModeComplete);
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        /// <summary>
        /// The logger is started for the current point only after every write in the chain has
        /// succeeded.
        /// </summary>
        private void onWriteSimFreqOut1ModeComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                StartDataLogger();
            }
            else
            {
                this.RaiseComError(e);
            }
        }

        private void onWriteFrqOut1DisableComplete(object sender, WSD9AsyncCommEventArgs e)
        {
        }

        #endregion

        #region Datalogger event reactions

        /// <summary>
        /// Both the started and the updated events only refresh the progress display and the live
        /// measured cell.
        /// </summary>
        private void DataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.UpdateProgressBar(e);
        }
        private void DataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.UpdateProgressBar(e);
        }
        /// <summary>
        /// SaveCalibrationResults may already have queued the next point's setup read. The detach
        /// here and the attach in StartDataLogger together keep one subscription per point. The bar
        /// is hidden even when another point follows, and the next started event shows it again.
        /// </summary>
        private void DataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            this.UpdateProgressBar(e);
            this.SaveCalibrationResults(e);

            this.DetachDataLoggerEvents();
            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;

        }
        /// <summary>
        /// Logger communication errors are forwarded with 100 of 100 progress. State is not changed
        /// here, and no further point is started.
        /// </summary>
        private void DataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            if (OnCommError != null)
            {
                FreqOutCalibrationEventArgs ce = new FreqOutCalibrationEventArgs(100, 100, CalibrationMode);
                ce.CommEventArgs = e;
                OnCommError(this, ce);
            }
            this.DetachDataLoggerEvents();
            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }
        /// <summary>
        /// A user abort reported by the logger is forwarded with 100 of 100 progress, then the
        /// handlers are detached and the progress display is hidden.
        /// </summary>
        private void DataLogger_OnAbortedByUser(object sender, System.EventArgs e)
        {
            if (OnAbortedByUser != null)
            {
                OnAbortedByUser(this, new FreqOutCalibrationEventArgs(100, 100, CalibrationMode));
            }
            this.DetachDataLoggerEvents();
            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }
        #endregion
        #region Inner classes
        /// <summary>
        /// Maximum and Value are the progress numbers chosen by each caller that raises an event.
        /// The parameterless constructor gives 0 of 100 and leaves CalibrationMode at None, and
        /// CommEventArgs is set only for communication errors.
        /// </summary>
        public class FreqOutCalibrationEventArgs : System.EventArgs
        {
            public int Maximum { get; set; }
            public int Value { get; set; }
            public FrequencyOutCalModeEnum CalibrationMode { get; set; }
            public WSD9AsyncCommEventArgs CommEventArgs { get; set; }
            public FreqOutCalibrationEventArgs()
            {
                Maximum = 100;
                Value = 0;
            }
            public FreqOutCalibrationEventArgs(int value, int maximum)
            {
                Maximum = maximum;
                Value = value;
            }
            public FreqOutCalibrationEventArgs(int value, int maximum, FrequencyOutCalModeEnum calibrationMode)
            {
                Maximum = maximum;
                Value = value;
                CalibrationMode = calibrationMode;
            }
        }

        #endregion
        #endregion
    }
}
