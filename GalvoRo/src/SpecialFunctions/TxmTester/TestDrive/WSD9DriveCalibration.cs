/*
 * Runs a drive test of a transmitter against a simulator in three chained phases: a settings
 * check, a full-scale drive test and a zero drive test, each driven by its own WSD9SimDataLogger.
 * Start rebuilds the value holders and the report sheet, then starts the settings check. In each
 * phase the update handler counts consecutive samples past a threshold; at the count limit it
 * stops that phase's logger and starts the next phase. The end of the zero phase raises OnFinished
 * and restores the simulator amplitude and driver constants. The phases share
 * StopDataLoggerCounter, ElapsedTime and LoggedItemList, and each phase start resets them.
 */
#region References
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.C1Excel;

using TelsaVan;
using static TelsaVan.WSD9AsyncCom;

using GalvoRo.SpecialFunctions.TxmTester.Controls;

#endregion

namespace GalvoRo.SpecialFunctions.TxmTester.TestDrive
{
    /// <summary>
    /// Holds ten WSD9FPValue holders, five per drive phase. CreateReportSheet assigns their Row and
    /// Column, and every later display call relies on those positions, so the holders and the sheet
    /// must always be rebuilt together.
    /// </summary>
    public class WSD9DriveCalibration
    {
        #region Private constants

        /// <summary>
        /// Localizer section and key names. GetText looks texts up under HSecForm and GetTextApp
        /// under HSecApplication.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9TestDrive";
        private const string HKeyheadFullScaleName = "headFullScaleName";
        private const string HKeynameSensorVoltageA = "nameSensorVoltageA";
        private const string HKeynameSensorVoltageB = "nameSensorVoltageB";
        private const string HKeynameElapsedTime = "nameElapsedTime";
        private const string HKeynameDriveLevel = "nameDriveLevel";
        private const string HKeynameDriveVoltage = "nameDriveVoltage";
        private const string HKeynameQualification = "nameQualification";
        private const string HKeyheadZeroName = "headZeroName";

        /// <summary>
        /// Progress label format strings; each is formatted with the logger's current value as its
        /// only argument.
        /// </summary>
        private const string HKeyinfoCheckDriveLevelProgress = "infoCheckDriveLevelProgress";
        private const string HKeyinfoFullScaleDriveTestProgress = "infoFullScaleDriveTestProgress";
        private const string HKeyinfoNullDriveTestProgress = "infoNullDriveTestProgress";

        /// <summary>
        /// Qualification texts written into the Value column of the two qualification rows and into
        /// the Excel report.
        /// </summary>
        private const string HKeyqualificationPassed = "qualificationPassed";
        private const string HKeyqualificationFailed = "qualificationFailed";
        private const string HKeyqualificationNot = "qualificationNot";
        /// <summary>
        /// Format string that SaveAverageAndStatistics fills with the range, the standard deviation
        /// and the unit name, in that order.
        /// </summary>
        private const string HKeyformatNote = "formatNote";

        private const int defTimerInterval = 1000;

        /// <summary>
        /// Timeout of the settings-check logger in seconds, passed through TimeSpan.FromSeconds.
        /// The drive phases use TimeoutMax100 and TimeoutMax0 from Setup instead.
        /// </summary>
        private const double defCheckSettingsDataLoggerTimeout = 60d;
        private const double defDrivePercentage0 = 4000.0;

        /// <summary>
        /// Number of consecutive samples past the threshold that ends a phase. Every phase start
        /// writes it back to StopDataLoggerCounterMaximum, and it is also passed to each logger's
        /// constructor.
        /// </summary>
        private const int defStopDataLoggerCounterMaximum = 5;

        /// <summary>
        /// Amplitude written back to the simulator by SetBackOrigianlAmplitude after an abort, a
        /// drive-phase communication error or the end of the zero phase.
        /// </summary>
        private const double defSimAmplitude = 0.061;

        /// <summary>
        /// Dimension, unit and decimals for the two elapsed-time holders. Unlike the other holders,
        /// these are not taken from a Setup variable.
        /// </summary>
        private const int defDimTime = 4;
        private const int defUnitTime = 0;
        private const int defDecTime = 0;

        #endregion

        #region Public Enums

        /// <summary>
        /// Start sets CheckSettings; no method shown here changes the value when the later phases
        /// begin.
        /// </summary>
        public enum DriveCalModeEnum
        {
            None = 0,
            CheckSettings = 1,
            FullScaleDrive = 2,
            ZeroDrive = 3
        }

        /// <summary>
        /// Start sets Initializing, Abort sets AbortedByUser, a drive-phase communication error
        /// sets ComError, and the end of the zero phase sets Finished.
        /// </summary>
        public enum DriveCalStateEnum
        {
            Idle = 0,
            Initializing = 1,
            Running = 2,
            Finished = 3,
            ComError = 4,
            AbortedByUser = 5
        }

        /// <summary>
        /// Column indices of the report grid: column 0 holds row numbers, and Count (5) is the
        /// total column count. The Excel report subtracts one from each index, so Name, Value, Unit
        /// and Note land in Excel columns 0 to 3.
        /// </summary>
        public enum DriveTestColIdEnum
        {
            Fixed = 0,
            Name = 1,
            Value = 2,
            Unit = 3,
            Note = 4,
            Count = 5
        }

        #endregion

        #region Public interfaces

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="transmitter">The drive calibration is designed for a specific transmitter</param>
        public WSD9DriveCalibration(IWSD9Transmitter simulator, IWSD9Transmitter transmitter, TelsaVan.WSD9Localizer localizer, WSD9TestDriveSetup setup, WSD9TestDrive testForm, DriveCalModeEnum mode)
        {
            // Stores the devices, the setup and the form, then builds the holders and lays out the
            // sheet at once, so the empty layout is visible before Start is called.
            Transmitter = transmitter;
            Simulator = simulator;
            Localizer = localizer;
            Setup = setup;
            CalibrationMode = mode;
            TestForm = testForm;
            StopDataLoggerCounterMaximum = defStopDataLoggerCounterMaximum;

            // Must come after Setup and TestForm are assigned, because it reads Setup variables
            // and draws on TestForm.ReportSheet.
            CreateNewTest();
        }

        /// <summary>
        /// Has no body. Texts are fetched from the localizer each time a cell or label is written,
        /// so nothing is cached here.
        /// </summary>
        public void SetLanguage()
        {
        }

        #endregion

        #region Public events

        /// <summary>
        /// Start raises OnStarted with value 1 of 100. OnFinished carries 1 of 1 when the settings
        /// logger finishes on its own, and 100 of 100 when the zero phase ends.
        /// </summary>
        public delegate void OnStartedEventHandler(object sender, SimDriveCalibrationEventArgs e);
        public event OnStartedEventHandler OnStarted;

        /// <summary>
        /// Raised together with OnCommError when the settings-check logger reports a communication
        /// error.
        /// </summary>
        public delegate void OnStartErrorEventHandler(object sender, EventArgs e);
        public event OnStartErrorEventHandler OnStartError;

        public delegate void OnFinishedEventHandler(object sender, SimDriveCalibrationEventArgs e);
        public event OnFinishedEventHandler OnFinished;

        /// <summary>
        /// Forwards the logger's communication error arguments unchanged, from the settings check
        /// as well as from both drive phases.
        /// </summary>
        public delegate void OnCommErrorEventHandler(object sender, WSD9AsyncCommEventArgs e);
        public event OnCommErrorEventHandler OnCommError;

        /// <summary>
        /// Raised from the settings-check logger's abort handler. Abort itself does not raise it.
        /// </summary>
        public delegate void OnAbortedByUserEventHandler(object sender, EventArgs e);
        public event OnAbortedByUserEventHandler OnAbortedByUser;

        #endregion

        #region Private Methods

        /// <summary>
        /// Looks up a key in the form's section of the localizer.
        /// </summary>
        private string GetText(string key)
        {
            return (Localizer.GetText(HSecForm, key));
        }

        /// <summary>
        /// Looks up a key in the application-wide section instead of the form section.
        /// </summary>
        private string GetTextApp(string key)
        {
            return (Localizer.GetText(HSecApplication, key));
        }

        /// <summary>
        /// This method creates a new test instance.
        /// </summary>
        private void CreateNewTest()
        {

            // Full-scale holders. The sensor levels and the drive percentage belong to Transmitter
            // and the drive voltage to Simulator. Each takes dimension, unit and decimals from the
            // first variable of its Setup item and starts at 0.0.
            SensorVoltageA100 = new WSD9FPValue
                (
                Transmitter,
                Setup.TxmSensorLevelA.Variables[0].Dimension,
                Setup.TxmSensorLevelA.Variables[0].Unit,
                Setup.TxmSensorLevelA.Variables[0].Decimals,
                0.0
                );

            SensorVoltageB100 = new WSD9FPValue
                (
                Transmitter,
                Setup.TxmSensorLevelB.Variables[0].Dimension,
                Setup.TxmSensorLevelB.Variables[0].Unit,
                Setup.TxmSensorLevelB.Variables[0].Decimals,
                0.0
                );

            // The elapsed-time holder uses the fixed time constants, because no Setup item
            // describes time.
            ElapsedTime100 = new WSD9FPValue
                (
                Transmitter,
                defDimTime,
                defUnitTime,
                defDecTime,
                0.0
                );

            DriveLevel100 = new WSD9FPValue
                (
                Transmitter,
                Setup.TxmDrivePercentage.Variables[0].Dimension,
                Setup.TxmDrivePercentage.Variables[0].Unit,
                Setup.TxmDrivePercentage.Variables[0].Decimals,
                0.0
                );

            DriveVoltage100 = new WSD9FPValue(Simulator, Setup.SimDriveLevel.Variables[0].Dimension, Setup.SimDriveLevel.Variables[0].Unit,
                Setup.SimDriveLevel.Variables[0].Decimals, 0.0);

            // Zero-phase holders mirror the full-scale ones, so both blocks of the report show the
            // same units and decimals.
            SensorVoltageA0 = new WSD9FPValue
                (
                Transmitter,
                Setup.TxmSensorLevelA.Variables[0].Dimension,
                Setup.TxmSensorLevelA.Variables[0].Unit,
                Setup.TxmSensorLevelA.Variables[0].Decimals,
                0.0
                );

            SensorVoltageB0 = new WSD9FPValue
                (
                Transmitter,
                Setup.TxmSensorLevelB.Variables[0].Dimension,
                Setup.TxmSensorLevelB.Variables[0].Unit,
                Setup.TxmSensorLevelB.Variables[0].Decimals,
                0.0
                );

            ElapsedTime0 = new WSD9FPValue
                (
                Transmitter,
                defDimTime,
                defUnitTime,
                defDecTime,
                0.0
                );

            DriveLevel0 = new WSD9FPValue
                (
                Transmitter,
                Setup.TxmDrivePercentage.Variables[0].Dimension,
                Setup.TxmDrivePercentage.Variables[0].Unit,
                Setup.TxmDrivePercentage.Variables[0].Decimals,
                0.0
                );

            DriveVoltage0 = new WSD9FPValue(Simulator, Setup.SimDriveLevel.Variables[0].Dimension, Setup.SimDriveLevel.Variables[0].Unit,
                Setup.SimDriveLevel.Variables[0].Decimals, 0.0);

            // Set sheet to default state
            CreateReportSheet(TestForm.ReportSheet);
        }

        /// <summary>
        /// Sets the test sheet to default state
        /// </summary>
        /// <param name="grid"></param>
        private void CreateReportSheet(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            // Resets the grid to one fixed header row and five columns, discarding all earlier
            // rows. Calling this after a run therefore clears the previous results.
            grid.AllowEditing = false;
            grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            grid.Rows.Count = 1;
            grid.Rows.Fixed = 1;
            grid.Cols.Count = (int)DriveTestColIdEnum.Count;
            grid.Cols.Fixed = 1;

            grid.Styles.Normal.WordWrap = true;

            // Merge all title cells using "AllowMerging" property
            grid.AllowMerging = AllowMergingEnum.Free;

            // Styles
            C1.Win.C1FlexGrid.CellStyle sytleGroup = grid.Styles.Add("styleGroups");
            // The qualify methods and ShowQualification fetch these styles again by name, so the
            // names given here must match those lookups.
            sytleGroup.TextAlign = TextAlignEnum.LeftCenter;
            sytleGroup.BackColor = Color.SteelBlue;
            sytleGroup.ForeColor = Color.White;

            C1.Win.C1FlexGrid.CellStyle styleHeader = grid.Styles.Add("styleHeader");
            styleHeader.TextAlign = TextAlignEnum.CenterBottom;

            C1.Win.C1FlexGrid.CellStyle styleRight = grid.Styles.Add("styleRight");
            styleRight.TextAlign = TextAlignEnum.RightCenter;

            C1.Win.C1FlexGrid.CellStyle stylePassed = grid.Styles.Add("stylePassed");
            stylePassed.TextAlign = TextAlignEnum.CenterCenter;
            stylePassed.BackColor = Color.DarkGreen;
            stylePassed.ForeColor = Color.White;

            C1.Win.C1FlexGrid.CellStyle styleFailed = grid.Styles.Add("styleFailed");
            styleFailed.TextAlign = TextAlignEnum.CenterCenter;
            styleFailed.BackColor = Color.Red;
            styleFailed.ForeColor = Color.White;

            C1.Win.C1FlexGrid.CellStyle styleNotQualified = grid.Styles.Add("styleNotQualified");
            styleNotQualified.TextAlign = TextAlignEnum.CenterCenter;
            styleNotQualified.BackColor = Color.DarkGray;
            styleNotQualified.ForeColor = Color.White;

            // Add "Group" label
            int currentRow = 0;
            // currentRow tracks the index of the row just added. Row 0 is the header, so the
            // full-scale group label lands on row 1.
            grid.Rows.Add();
            currentRow++;
            // Merges the Name through Note columns (1 to 4) of the label row into one titled band.
            MergeCells(grid, currentRow, 1, currentRow, 4, GetText(HKeyheadFullScaleName), sytleGroup);

            // Sensor-Voltage A
            grid.Rows.Add();
            currentRow++;
            // The holder remembers its row and the Value column, and ShowFPValue and ShowFPNote
            // write there later. Trace: the full-scale rows are sensor A = 2, sensor B = 3, time =
            // 4, level = 5 and voltage = 6.
            SensorVoltageA100.Row = currentRow;
            SensorVoltageA100.Column = (int)DriveTestColIdEnum.Value;
            grid[SensorVoltageA100.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameSensorVoltageA);
            grid.SetCellStyle(SensorVoltageA100.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[SensorVoltageA100.Row, (int)DriveTestColIdEnum.Unit] = SensorVoltageA100.GetUnitName();

            // Sensor-Voltage B
            grid.Rows.Add();
            currentRow++;
            SensorVoltageB100.Row = currentRow;
            SensorVoltageB100.Column = (int)DriveTestColIdEnum.Value;
            grid[SensorVoltageB100.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameSensorVoltageB);
            grid.SetCellStyle(SensorVoltageB100.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[SensorVoltageB100.Row, (int)DriveTestColIdEnum.Unit] = SensorVoltageB100.GetUnitName();

            // Elapsed time
            grid.Rows.Add();
            currentRow++;
            ElapsedTime100.Row = currentRow;
            ElapsedTime100.Column = (int)DriveTestColIdEnum.Value;
            grid[ElapsedTime100.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameElapsedTime);
            grid.SetCellStyle(ElapsedTime100.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[ElapsedTime100.Row, (int)DriveTestColIdEnum.Unit] = ElapsedTime100.GetUnitName();

            // Drive Level
            grid.Rows.Add();
            currentRow++;
            DriveLevel100.Row = currentRow;
            DriveLevel100.Column = (int)DriveTestColIdEnum.Value;
            grid[DriveLevel100.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameDriveLevel);
            grid.SetCellStyle(DriveLevel100.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[DriveLevel100.Row, (int)DriveTestColIdEnum.Unit] = DriveLevel100.GetUnitName();

            // Drive Voltage
            grid.Rows.Add();
            currentRow++;
            DriveVoltage100.Row = currentRow;
            DriveVoltage100.Column = (int)DriveTestColIdEnum.Value;
            grid[DriveVoltage100.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameDriveVoltage);
            grid.SetCellStyle(DriveVoltage100.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[DriveVoltage100.Row, (int)DriveTestColIdEnum.Unit] = DriveVoltage100.GetUnitName();

            // Qualification
            grid.Rows.Add();
            currentRow++;
            // The qualification row has no holder. It is always the drive voltage row + 1 (row 7),
            // which is how the qualify methods and ShowTestData find it.
            grid[currentRow, (int)DriveTestColIdEnum.Name] = GetText(HKeynameQualification);
            grid.SetCellStyle(currentRow, (int)DriveTestColIdEnum.Name, styleRight);
            grid[currentRow, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationNot);
            grid.SetCellStyle(currentRow, (int)DriveTestColIdEnum.Value, styleNotQualified);

            // Two more rows are added: row 8 stays empty as a spacer, and row 9 takes the
            // zero-phase group label.
            grid.Rows.Add();
            currentRow++;
            grid.Rows.Add();
            currentRow++;

            // Add "Group" label
            MergeCells(grid, currentRow, 1, currentRow, 4, GetText(HKeyheadZeroName), sytleGroup);

            // Sensor-Voltage A
            grid.Rows.Add();
            currentRow++;
            // Zero-phase rows follow the same pattern: sensor A = 10, sensor B = 11, time = 12,
            // level = 13, voltage = 14 and qualification = 15, giving 16 rows in all.
            SensorVoltageA0.Row = currentRow;
            SensorVoltageA0.Column = (int)DriveTestColIdEnum.Value;
            grid[SensorVoltageA0.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameSensorVoltageA);
            grid.SetCellStyle(SensorVoltageA0.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[SensorVoltageA0.Row, (int)DriveTestColIdEnum.Unit] = SensorVoltageA0.GetUnitName();

            // Sensor-Voltage B
            grid.Rows.Add();
            currentRow++;
            SensorVoltageB0.Row = currentRow;
            SensorVoltageB0.Column = (int)DriveTestColIdEnum.Value;
            grid[SensorVoltageB0.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameSensorVoltageB);
            grid.SetCellStyle(SensorVoltageB0.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[SensorVoltageB0.Row, (int)DriveTestColIdEnum.Unit] = SensorVoltageB0.GetUnitName();

            // Elapsed time
            grid.Rows.Add();
            currentRow++;
            ElapsedTime0.Row = currentRow;
            ElapsedTime0.Column = (int)DriveTestColIdEnum.Value;
            grid[ElapsedTime0.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameElapsedTime);
            grid.SetCellStyle(ElapsedTime0.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[ElapsedTime0.Row, (int)DriveTestColIdEnum.Unit] = ElapsedTime0.GetUnitName();

            // Drive Level
            grid.Rows.Add();
            currentRow++;
            DriveLevel0.Row = currentRow;
            DriveLevel0.Column = (int)DriveTestColIdEnum.Value;
            grid[DriveLevel0.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameDriveLevel);
            grid.SetCellStyle(DriveLevel0.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[DriveLevel0.Row, (int)DriveTestColIdEnum.Unit] = DriveLevel0.GetUnitName();

            // Drive Voltage
            grid.Rows.Add();
            currentRow++;
            DriveVoltage0.Row = currentRow;
            DriveVoltage0.Column = (int)DriveTestColIdEnum.Value;
            grid[DriveVoltage0.Row, (int)DriveTestColIdEnum.Name] = GetText(HKeynameDriveVoltage);
            grid.SetCellStyle(DriveVoltage0.Row, (int)DriveTestColIdEnum.Name, styleRight);
            grid[DriveVoltage0.Row, (int)DriveTestColIdEnum.Unit] = DriveVoltage0.GetUnitName();

            // Qualification
            grid.Rows.Add();
            currentRow++;
            grid[currentRow, (int)DriveTestColIdEnum.Name] = GetText(HKeynameQualification);
            grid.SetCellStyle(currentRow, (int)DriveTestColIdEnum.Name, styleRight);
            grid[currentRow, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationNot);
            grid.SetCellStyle(currentRow, (int)DriveTestColIdEnum.Value, styleNotQualified);

            // Setup columns headers
            for (int i = 1; i < grid.Cols.Count; i++)
            {
                // Column headers are letters: 'A' - 1 + i gives A for column 1 through D for
                // column 4.
                grid[0, i] = (char)((int)'A' - 1 + i);
                grid.Cols[i].TextAlignFixed = TextAlignEnum.CenterCenter;
            }

            // Setup rows headers
            for (int i = 1; i < grid.Rows.Count; i++)
            {
                // Row headers number the rows 1 to 15, matching their grid indices.
                grid[i, 0] = i;
            }

            grid.AutoSizeCols();
        }

        private WSD9ItemList CreateLoggedItemList()
        {
            // Builds a fresh list of the four logged items and stores it in LoggedItemList,
            // replacing the previous one. The Index set on each element (0 sensor A, 1 sensor B, 2
            // drive percentage, 3 simulator drive level) is what the qualify methods later pass to
            // WSD9Samples.GetStatistics.
            WSD9ItemListElement itemListElement = null;

            if (LoggedItemList != null)
            {
                LoggedItemList = null;
            }

            // The list is constructed with this instance as its owner argument.
            LoggedItemList = new WSD9ItemList(this);

            int index = 0;

            itemListElement = new WSD9ItemListElement(LoggedItemList);
            itemListElement.Item = Setup.TxmSensorLevelA;
            itemListElement.Dirty = true;
            // The element's Transmitter comes from its item's Parent.Parent, not from the
            // Transmitter property, so each element follows the object that owns its own item.
            itemListElement.Transmitter = Setup.TxmSensorLevelA.Parent.Parent;
            // index++ hands out 0, 1, 2 and 3 in the order the elements are added.
            itemListElement.Index = index++;
            LoggedItemList.Add(itemListElement);
            itemListElement = null;

            itemListElement = new WSD9ItemListElement(LoggedItemList);
            itemListElement.Item = Setup.TxmSensorLevelB;
            itemListElement.Dirty = true;
            itemListElement.Transmitter = Setup.TxmSensorLevelB.Parent.Parent;
            itemListElement.Index = index++;
            LoggedItemList.Add(itemListElement);
            itemListElement = null;

            itemListElement = new WSD9ItemListElement(LoggedItemList);
            itemListElement.Item = Setup.TxmDrivePercentage;
            itemListElement.Dirty = true;
            itemListElement.Transmitter = Setup.TxmDrivePercentage.Parent.Parent;
            itemListElement.Index = index++;
            LoggedItemList.Add(itemListElement);
            itemListElement = null;

            itemListElement = new WSD9ItemListElement(LoggedItemList);
            itemListElement.Item = Setup.SimDriveLevel;
            itemListElement.Dirty = true;
            itemListElement.Transmitter = Setup.SimDriveLevel.Parent.Parent;
            itemListElement.Index = index++;
            LoggedItemList.Add(itemListElement);
            itemListElement = null;

            return (LoggedItemList);
        }

        /// <summary>
        /// This method is used to start the WSD9DataCalibration test restarting with check drive session.
        /// </summary>        
        public bool Start()
        {
            // Every run restarts at the settings check, whatever mode the constructor was given.
            CalibrationMode = DriveCalModeEnum.CheckSettings;
            State = DriveCalStateEnum.Initializing;

            // Rebuilding the holders also rebuilds the sheet, so the results of a previous run
            // disappear as soon as a new run starts.
            CreateNewTest();

            // Create a new instance of item list.
            CreateLoggedItemList();

            if (OnStarted != null)
            {
                OnStarted(this, new SimDriveCalibrationEventArgs(1, 100));
            }

            // StartCheckSettingsTest builds another list for its own logger, so LoggedItemList
            // ends up pointing at that list. The return is true whenever the settings logger was
            // started.
            return (StartCheckSettingsTest());
        }

        /// <summary>
        /// This method is used to abort the WSD9DataCalibration test by the user.
        /// </summary>
        public void Abort()
        {
            State = DriveCalStateEnum.AbortedByUser;
            // Each non-null logger is detached before it is aborted, so events it raises
            // afterwards no longer reach this class's handlers. These properties keep the last
            // logger of each phase, including finished ones from an earlier run.
            if (CheckSettingsDataLogger != null)
            {
                DetachStartCheckSettingsDataLoggerEvents(CheckSettingsDataLogger);
                CheckSettingsDataLogger.Abort();
            }

            if (FullScaleDriveTestDataLogger != null)
            {
                DetachFullScaleDriveTestDataLoggerEvents(FullScaleDriveTestDataLogger);
                FullScaleDriveTestDataLogger.Abort();
            }

            if (NullDriveTestDataLogger != null)
            {
                DetachZeroDriveTestDataLoggerEvents(NullDriveTestDataLogger);
                NullDriveTestDataLogger.Abort();
            }

            // The amplitude and the driver constants are restored whichever phase was running.
            SetBackOrigianlAmplitude();
            SetBackDriverConstants();
        }

        private void SetBackOrigianlAmplitude()
        {
            // Writes the fixed default amplitude, not the value held before the run. Completion
            // goes to a callback with no body.
            Setup.SimAmplitude.BaseValue = defSimAmplitude;
            Simulator.WriteTxm(Setup.SimAmplitude, onWriteSimAmplitudeComplete);
        }

        private void SetBackDriverConstants()
        {
            // Each driver constant is set to its reset value from Setup and sent to the
            // transmitter as a separate asynchronous write.
            Setup.TxmDriverGain.BaseValue = Setup.DriverGainReset.Value;
            Transmitter.WriteTxm(Setup.TxmDriverGain, onWriteDriveFactorsComplete);

            Setup.TxmDriverIntegration.BaseValue = Setup.DriverIntegrationReset.Value;
            Transmitter.WriteTxm(Setup.TxmDriverIntegration, onWriteDriveFactorsComplete);

            Setup.TxmDriverDerivation.BaseValue = Setup.DriverDerivationReset.Value;
            Transmitter.WriteTxm(Setup.TxmDriverDerivation, onWriteDriveFactorsComplete);
        }

        #endregion

        #region Start-CheckDrive Test - Methods

        /// <summary>
        /// This method starts the simulator CheckDrive test and attaches neccessary events to proerly
        /// handle the simulator behavior.
        /// </summary>
        private bool StartCheckSettingsTest()
        {
            // The amplitude base value starts at the zero-phase sensor voltage for the settings
            // check.
            Setup.SimAmplitude.BaseValue = Setup.SensorVoltage0.Value;

            // Construct a drive logger
            CheckSettingsDataLogger = new WSD9SimDataLogger(Simulator, Transmitter, TimeSpan.FromSeconds(defCheckSettingsDataLoggerTimeout), Localizer, defStopDataLoggerCounterMaximum);
            // The logger gets its own item list, which CreateLoggedItemList also makes the current
            // LoggedItemList.
            CheckSettingsDataLogger.ItemList = CreateLoggedItemList();
            // Handlers are attached before Start so that no event raised once logging begins is
            // missed.
            AttachStartCheckSettingsDataLoggerEvents(CheckSettingsDataLogger);

            // Initial states of counters
            StopDataLoggerCounter = 0;
            // The counter and its maximum are reset here. The drive phases reuse the same counter
            // and reset it again when they start.
            StopDataLoggerCounterMaximum = defStopDataLoggerCounterMaximum;

            // Initial state of testing
            CheckSettingsDataLogger.WaitForStableSignal = 1;
            CheckSettingsDataLogger.Start();

            // true only means the logger was started. Progress and results come back through the
            // attached handlers.
            return (true);

        }

        /// <summary>
        /// Attaches OnStarted, OnAbortedByUser, OnFinoished, and OnUpdated events to the CheckSettingsDataLogger instance.
        /// </summary>
        /// <param name="dataLogger"></param>
        private void AttachStartCheckSettingsDataLoggerEvents(WSD9SimDataLogger dataLogger)
        {
            // Subscribes the five settings-check handlers; the matching Detach method removes the
            // same five.
            dataLogger.OnAbortedByUser += new WSD9SimDataLogger.OnAbortedByUserEventHandler(CheckSettingsDataLogger_OnAbortedByUser);
            dataLogger.OnCommError += new WSD9SimDataLogger.OnCommErrorEventHandler(CheckSettingsDataLogger_OnCommError);
            dataLogger.OnFinished += new WSD9SimDataLogger.OnFinishedEventHandler(CheckSettingsDataLogger_OnFinished);
            dataLogger.OnStarted += new WSD9SimDataLogger.OnStartedEventHandler(CheckSettingsDataLogger_OnStarted);
            dataLogger.OnUpdated += new WSD9SimDataLogger.OnUpdatedEventHandler(CheckSettingsDataLogger_OnUpdated);
        }

        /// <summary>
        /// Dettaches OnStarted, OnAbortedByUser, OnFinoished, and OnUpdated events to the CheckSettingsDataLogger instance.
        /// </summary>
        /// <param name="dataLogger"></param>
        private void DetachStartCheckSettingsDataLoggerEvents(WSD9SimDataLogger dataLogger)
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method. Removing one that is not subscribed does nothing, so repeated detaches are
            // harmless.
            dataLogger.OnAbortedByUser -= new WSD9SimDataLogger.OnAbortedByUserEventHandler(CheckSettingsDataLogger_OnAbortedByUser);
            dataLogger.OnCommError -= new WSD9SimDataLogger.OnCommErrorEventHandler(CheckSettingsDataLogger_OnCommError);
            dataLogger.OnFinished -= new WSD9SimDataLogger.OnFinishedEventHandler(CheckSettingsDataLogger_OnFinished);
            dataLogger.OnStarted -= new WSD9SimDataLogger.OnStartedEventHandler(CheckSettingsDataLogger_OnStarted);
            dataLogger.OnUpdated -= new WSD9SimDataLogger.OnUpdatedEventHandler(CheckSettingsDataLogger_OnUpdated);
        }

        #endregion Start-CheckDrive Test - Methods

        #region Start-FullScale Test - Methods

        private bool StartFullScaleDriveTest()
        {
            // Writes the full-scale gain, integration and derivation to the transmitter as three
            // asynchronous writes before the logger is armed.
            Setup.TxmDriverGain.BaseValue = Setup.DriverGain100.Value;
            Transmitter.WriteTxm(Setup.TxmDriverGain, onWriteDriveFactorsComplete);

            Setup.TxmDriverIntegration.BaseValue = Setup.DriverIntegration100.Value;
            Transmitter.WriteTxm(Setup.TxmDriverIntegration, onWriteDriveFactorsComplete);

            Setup.TxmDriverDerivation.BaseValue = Setup.DriverDerivation100.Value;
            Transmitter.WriteTxm(Setup.TxmDriverDerivation, onWriteDriveFactorsComplete);


            // The amplitude base value becomes the full-scale sensor voltage.
            Setup.SimAmplitude.BaseValue = Setup.SensorVoltage100.Value;

            // Construct a drive logger
            FullScaleDriveTestDataLogger = new WSD9SimDataLogger(Simulator, Transmitter, TimeSpan.FromSeconds(Setup.TimeoutMax100.Value), Localizer, defStopDataLoggerCounterMaximum);
            FullScaleDriveTestDataLogger.ItemList = CreateLoggedItemList();
            AttachFullScaleDriveTestDataLoggerEvents(FullScaleDriveTestDataLogger);

            // Both drive phases share one ElapsedTime object. The first phase creates it and later
            // phases reset it, so each phase measures from its own start.
            if (ElapsedTime == null)
            {
                ElapsedTime = new WSD9ElapsedTime();
            }
            else
            {
                ElapsedTime.Reset();
            }
            // Clears the shown time so the row starts at 0 before the first update arrives.
            ElapsedTime100.Value = 0.0;

            // Initial states of counters
            StopDataLoggerCounter = 0;
            StopDataLoggerCounterMaximum = defStopDataLoggerCounterMaximum;

            // Stays NotQualified until QualifyFullScaleDriveTest decides. ShowQualification draws
            // NotQualified as the grey default cell.
            FullScaleDriveTestQualification = TestQualifyingEnum.NotQualified;

            // Initial state of testing
            FullScaleDriveTestDataLogger.WaitForStableSignal = 1;
            FullScaleDriveTestDataLogger.Start();

            return (true);

        }

        /// <summary>
        /// Completion callback for the driver constant writes. It has no body, so the outcome of
        /// each write is not used.
        /// </summary>
        private void onWriteDriveFactorsComplete(object sender, WSD9AsyncCommEventArgs e)
        {
        }

        /// <summary>
        /// Attaches OnStarted, OnAbortedByUser, OnFinoished, and OnUpdated events to the WSD9DataLogger instance.
        /// </summary>
        /// <param name="dataLogger"></param>
        private void AttachFullScaleDriveTestDataLoggerEvents(WSD9SimDataLogger dataLogger)
        {
            // Subscribes the five full-scale handlers. Detach removes the same set, including the
            // OnCommError handler with its different name.
            dataLogger.OnAbortedByUser += new WSD9SimDataLogger.OnAbortedByUserEventHandler(FullScaleDriveTest_OnAbortedByUser);
            dataLogger.OnCommError += new WSD9SimDataLogger.OnCommErrorEventHandler(FullScaleDriveTestsDataLogger_OnCommError);
            dataLogger.OnFinished += new WSD9SimDataLogger.OnFinishedEventHandler(FullScaleDriveTestDataLogger_OnFinished);
            dataLogger.OnStarted += new WSD9SimDataLogger.OnStartedEventHandler(FullScaleDriveTestDataLogger_OnStarted);
            dataLogger.OnUpdated += new WSD9SimDataLogger.OnUpdatedEventHandler(FullScaleDriveTestDataLogger_OnUpdated);
        }

        /// <summary>
        /// Dettaches OnStarted, OnAbortedByUser, OnFinoished, and OnUpdated events to the WSD9DataLogger instance.
        /// </summary>
        /// <param name="dataLogger"></param>
        private void DetachFullScaleDriveTestDataLoggerEvents(WSD9SimDataLogger dataLogger)
        {
            dataLogger.OnAbortedByUser -= new WSD9SimDataLogger.OnAbortedByUserEventHandler(FullScaleDriveTest_OnAbortedByUser);
            dataLogger.OnCommError -= new WSD9SimDataLogger.OnCommErrorEventHandler(FullScaleDriveTestsDataLogger_OnCommError);
            dataLogger.OnFinished -= new WSD9SimDataLogger.OnFinishedEventHandler(FullScaleDriveTestDataLogger_OnFinished);
            dataLogger.OnStarted -= new WSD9SimDataLogger.OnStartedEventHandler(FullScaleDriveTestDataLogger_OnStarted);
            dataLogger.OnUpdated -= new WSD9SimDataLogger.OnUpdatedEventHandler(FullScaleDriveTestDataLogger_OnUpdated);
        }

        /// <summary>
        /// Copies the latest base values of the four logged items into the full-scale holders and
        /// shows them, then counts consecutive samples whose simulator drive level exceeds
        /// DriveVoltage100. Returns true once the count reaches the maximum, after stopping and
        /// detaching the logger.
        /// </summary>
        private bool UpdateFullScaleDriveTest()
        {
            bool retVal = false;

            // Update gui elapsed time
            ElapsedTime100.Value = ElapsedTime.Update().TotalSeconds;

            // Update gui other items
            SensorVoltageA100.Value = WSD9Utility.lsCDbl(Setup.TxmSensorLevelA.BaseValue);
            SensorVoltageB100.Value = WSD9Utility.lsCDbl(Setup.TxmSensorLevelB.BaseValue);
            DriveLevel100.Value = WSD9Utility.lsCDbl(Setup.TxmDrivePercentage.BaseValue);
            DriveVoltage100.Value = WSD9Utility.lsCDbl(Setup.SimDriveLevel.BaseValue);

            // Show elapsed time in the test form
            ShowFPValue(ElapsedTime100);
            ShowFPValue(SensorVoltageA100);
            ShowFPValue(SensorVoltageB100);
            ShowFPValue(DriveLevel100);
            ShowFPValue(DriveVoltage100);

            // If either base value is still null, the counter is left as it is, neither raised nor
            // cleared.
            if (Setup.TxmDrivePercentage.BaseValue != null && Setup.SimDriveLevel.BaseValue != null)
            {
                // Example with the maximum of 5: levels above, above, below, then five above give
                // counts 1, 2, 0, 1, 2, 3, 4, 5, so the phase stops on the eighth sample. A level
                // exactly equal to the threshold resets the count.
                if (WSD9Utility.lsCDbl(Setup.SimDriveLevel.BaseValue) > Setup.DriveVoltage100.Value)
                {
                    StopDataLoggerCounter++;
                    if (StopDataLoggerCounter >= StopDataLoggerCounterMaximum)
                    {
                        // Stopping and detaching here keeps a later OnFinished from this logger
                        // from qualifying the phase and starting the zero phase a second time.
                        FullScaleDriveTestDataLogger.Stop();
                        DetachFullScaleDriveTestDataLoggerEvents(FullScaleDriveTestDataLogger);
                        retVal = true;
                    }
                }
                else
                {
                    StopDataLoggerCounter = 0;
                }
            }
            return (retVal);
        }

        /// <summary>
        /// Stores the average, range and standard deviation of both sensor levels from the logged
        /// samples. The phase passes if the elapsed time lies within TimeoutMin100 and
        /// TimeoutMax100 inclusive. The outcome goes into FullScaleDriveTestQualification and the
        /// qualification row; callers here ignore the return value.
        /// </summary>
        private TestQualifyingEnum QualifyFullScaleDriveTest(WSD9Samples samples)
        {
            int resultQualification = (int)TestQualifyingEnum.Passed;

            // GetElement finds the sensor's element in the current list by item ID and
            // transmitter, and its Index selects the matching sample column.
            int sampleIndex = LoggedItemList.GetElement(Setup.TxmSensorLevelA.ItemID, Transmitter).Index;
            SaveAverageAndStatistics(samples, SensorVoltageA100, sampleIndex);

            sampleIndex = LoggedItemList.GetElement(Setup.TxmSensorLevelB.ItemID, Transmitter).Index;
            SaveAverageAndStatistics(samples, SensorVoltageB100, sampleIndex);

            C1.Win.C1FlexGrid.C1FlexGrid reportSheet = TestForm.ReportSheet;
            C1.Win.C1FlexGrid.CellStyle stylePassed = reportSheet.Styles["stylePassed"];
            C1.Win.C1FlexGrid.CellStyle styleFailed = reportSheet.Styles["styleFailed"];

            FullScaleDriveTestQualification = TestQualifyingEnum.Failed;
            // Example: with TimeoutMin100 = 2 and TimeoutMax100 = 10, an elapsed 6.5 passes, while
            // 1.5 or 12 fails. Values equal to either bound pass.
            if (ElapsedTime100.Value >= Setup.TimeoutMin100.Value && ElapsedTime100.Value <= Setup.TimeoutMax100.Value)
            {
                FullScaleDriveTestQualification = TestQualifyingEnum.Passed;

                // Progress is hidden here only on a pass. Both callers hide it afterwards in
                // either case.
                TestForm.ProgressBar.Visible = false;
                TestForm.ProgressLabel.Visible = false;
            }

            if (FullScaleDriveTestQualification == TestQualifyingEnum.Failed)
            {
                // The qualification row sits directly under the drive voltage row, so Row + 1
                // addresses it.
                reportSheet[DriveVoltage100.Row + 1, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationFailed);
                reportSheet.SetCellStyle(DriveVoltage100.Row + 1, (int)DriveTestColIdEnum.Value, styleFailed);

                return ((TestQualifyingEnum)resultQualification);
            }
            else if (FullScaleDriveTestQualification == TestQualifyingEnum.Passed)
            {
                reportSheet[DriveVoltage100.Row + 1, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationPassed);
                reportSheet.SetCellStyle(DriveVoltage100.Row + 1, (int)DriveTestColIdEnum.Value, stylePassed);
            }

            return ((TestQualifyingEnum)resultQualification);
        }

        /// <summary>
        /// This method updates the value and saves the average, range, and standard deviation of a logged sample.
        /// </summary>
        /// <param name="samples"></param>
        /// <param name="fpValue"></param>
        /// <param name="valueIndex"></param>
        /// <returns></returns>
        private bool SaveAverageAndStatistics(WSD9Samples samples, WSD9FPValue fpValue, int valueIndex)
        {
            bool retVal = false;

            // Returns false and changes nothing when the samples or the holder is null, or when no
            // statistics exist for valueIndex.
            if (samples == null || fpValue == null)
            {
                return (retVal);
            }

            // Update the fpValue instance directly by WSD9Sample data
            WSD9Statistics statistics = samples.GetStatistics(valueIndex);
            if (statistics == null)
            {
                return (retVal);
            }

            // The holder's value becomes the average of the logged samples, replacing the last
            // live reading shown during the phase.
            fpValue.Value = statistics.Average;

            // Showing deciamls of range and standard deviation must be at least equal to fpValue decimals.
            int decimals = fpValue.Decimals;
            // Example: a holder with 1 decimal shows range and standard deviation with 3 decimals,
            // while one with 4 keeps 4.
            if (fpValue.Decimals < 3)
            {
                decimals = 3;
            }

            // Drive decimals = 0, so we need a new WSD9FPValue instance wiht at least 3 decimals for showing range and standard deviation
            WSD9FPValue fpStatistic = new WSD9FPValue(Transmitter, fpValue.Dimension, fpValue.Unit, decimals);

            // A single extra holder formats both figures in turn, so range and standard deviation
            // share dimension, unit and decimals.
            fpStatistic.Value = statistics.Range;
            string rangeString = fpStatistic.ToString();

            fpStatistic.Value = statistics.StdDev;
            string stdDevString = fpStatistic.ToString();

            // The finished note is kept on the holder, so ShowTestData and the Excel report can
            // show it again later.
            fpValue.Note = string.Format(GetText(HKeyformatNote), rangeString, stdDevString, fpStatistic.GetUnitName());

            // Show the note along with the average value in the report sheet
            ShowFPValue(fpValue, (int)DriveTestColIdEnum.Note);

            retVal = true;

            return (retVal);
        }

        #endregion  // Start-FullScale Test - Methods

        #region Start-Zero Test - Methods

        /// <summary>
        /// Mirrors the full-scale start with the zero-phase gain, integration, derivation and
        /// timeout.
        /// </summary>
        private bool StartZeroDriveTest()
        {
            Setup.TxmDriverGain.BaseValue = Setup.DriverGain0.Value;
            Transmitter.WriteTxm(Setup.TxmDriverGain, onWriteDriveFactorsComplete);

            Setup.TxmDriverIntegration.BaseValue = Setup.DriverIntegration0.Value;
            Transmitter.WriteTxm(Setup.TxmDriverIntegration, onWriteDriveFactorsComplete);

            Setup.TxmDriverDerivation.BaseValue = Setup.DriverDerivation0.Value;
            Transmitter.WriteTxm(Setup.TxmDriverDerivation, onWriteDriveFactorsComplete);

            // The amplitude base value returns to the zero-phase sensor voltage, the same value
            // the settings check used.
            Setup.SimAmplitude.BaseValue = Setup.SensorVoltage0.Value;

            // Construct a drive logger
            NullDriveTestDataLogger = new WSD9SimDataLogger(Simulator, Transmitter, TimeSpan.FromSeconds(Setup.TimeoutMax0.Value), Localizer, defStopDataLoggerCounterMaximum);
            NullDriveTestDataLogger.ItemList = CreateLoggedItemList();
            AttachZeroDriveTestDataLoggerEvents(NullDriveTestDataLogger);

            // After a full-scale phase the object already exists and is only reset. The create
            // branch covers a zero phase started without one.
            if (ElapsedTime == null)
            {
                ElapsedTime = new WSD9ElapsedTime();
            }
            else
            {
                ElapsedTime.Reset();
            }
            ElapsedTime0.Value = 0.0;

            // Initial states of counters
            StopDataLoggerCounter = 0;
            StopDataLoggerCounterMaximum = defStopDataLoggerCounterMaximum;

            // Stays NotQualified until QualifyZeroDriveTest decides.
            NullDriveTestQualification = TestQualifyingEnum.NotQualified;

            // Initial state of testing
            NullDriveTestDataLogger.WaitForStableSignal = 1;
            NullDriveTestDataLogger.Start();

            return (true);

        }

        /// <summary>
        /// Attaches OnStarted, OnAbortedByUser, OnFinoished, and OnUpdated events to the WSD9DataLogger instance.
        /// </summary>
        /// <param name="dataLogger"></param>
        private void AttachZeroDriveTestDataLoggerEvents(WSD9SimDataLogger dataLogger)
        {
            dataLogger.OnAbortedByUser += new WSD9SimDataLogger.OnAbortedByUserEventHandler(ZeroDriveTest_OnAbortedByUser);
            dataLogger.OnCommError += new WSD9SimDataLogger.OnCommErrorEventHandler(ZeroDriveTestsDataLogger_OnCommError);
            dataLogger.OnFinished += new WSD9SimDataLogger.OnFinishedEventHandler(ZeroDriveTestDataLogger_OnFinished);
            dataLogger.OnStarted += new WSD9SimDataLogger.OnStartedEventHandler(ZeroDriveTestDataLogger_OnStarted);
            dataLogger.OnUpdated += new WSD9SimDataLogger.OnUpdatedEventHandler(ZeroDriveTestDataLogger_OnUpdated);
        }

        /// <summary>
        /// Dettaches OnStarted, OnAbortedByUser, OnFinoished, and OnUpdated events to the WSD9DataLogger instance.
        /// </summary>
        /// <param name="dataLogger"></param>
        private void DetachZeroDriveTestDataLoggerEvents(WSD9SimDataLogger dataLogger)
        {
            dataLogger.OnAbortedByUser -= new WSD9SimDataLogger.OnAbortedByUserEventHandler(ZeroDriveTest_OnAbortedByUser);
            dataLogger.OnCommError -= new WSD9SimDataLogger.OnCommErrorEventHandler(ZeroDriveTestsDataLogger_OnCommError);
            dataLogger.OnFinished -= new WSD9SimDataLogger.OnFinishedEventHandler(ZeroDriveTestDataLogger_OnFinished);
            dataLogger.OnStarted -= new WSD9SimDataLogger.OnStartedEventHandler(ZeroDriveTestDataLogger_OnStarted);
            dataLogger.OnUpdated -= new WSD9SimDataLogger.OnUpdatedEventHandler(ZeroDriveTestDataLogger_OnUpdated);
        }

        /// <summary>
        /// Works like the full-scale update, but fills the zero-phase holders and counts samples
        /// whose simulator drive level is below DriveVoltage0, the same condition the settings
        /// check uses.
        /// </summary>
        private bool UpdateZeroDriveTest()
        {
            bool retVal = false;

            // Update gui elapsed time
            ElapsedTime0.Value = ElapsedTime.Update().TotalSeconds;

            // Update gui other items
            SensorVoltageA0.Value = WSD9Utility.lsCDbl(Setup.TxmSensorLevelA.BaseValue);
            SensorVoltageB0.Value = WSD9Utility.lsCDbl(Setup.TxmSensorLevelB.BaseValue);
            DriveLevel0.Value = WSD9Utility.lsCDbl(Setup.TxmDrivePercentage.BaseValue);
            DriveVoltage0.Value = WSD9Utility.lsCDbl(Setup.SimDriveLevel.BaseValue);

            // Show elapsed time in the test form
            ShowFPValue(ElapsedTime0);
            ShowFPValue(SensorVoltageA0);
            ShowFPValue(SensorVoltageB0);
            ShowFPValue(DriveLevel0);
            ShowFPValue(DriveVoltage0);

            if (Setup.TxmDrivePercentage.BaseValue != null && Setup.SimDriveLevel.BaseValue != null)
            {
                // The comparison is strict: a level exactly equal to DriveVoltage0 resets the
                // count to zero.
                if (WSD9Utility.lsCDbl(Setup.SimDriveLevel.BaseValue) < Setup.DriveVoltage0.Value)
                {
                    StopDataLoggerCounter++;
                    if (StopDataLoggerCounter >= StopDataLoggerCounterMaximum)
                    {
                        NullDriveTestDataLogger.Stop();
                        DetachZeroDriveTestDataLoggerEvents(NullDriveTestDataLogger);
                        retVal = true;
                    }
                }
                else
                {
                    StopDataLoggerCounter = 0;
                }
            }
            return (retVal);
        }

        /// <summary>
        /// Same scheme as the full-scale qualification, using the zero-phase holders, the
        /// zero-phase qualification row and the bounds TimeoutMin0 and TimeoutMax0.
        /// </summary>
        private TestQualifyingEnum QualifyZeroDriveTest(WSD9Samples samples)
        {
            int resultQualification = (int)TestQualifyingEnum.Passed;

            int sampleIndex = LoggedItemList.GetElement(Setup.TxmSensorLevelA.ItemID, Transmitter).Index;
            SaveAverageAndStatistics(samples, SensorVoltageA0, sampleIndex);

            sampleIndex = LoggedItemList.GetElement(Setup.TxmSensorLevelB.ItemID, Transmitter).Index;
            SaveAverageAndStatistics(samples, SensorVoltageB0, sampleIndex);

            C1.Win.C1FlexGrid.C1FlexGrid reportSheet = TestForm.ReportSheet;
            C1.Win.C1FlexGrid.CellStyle stylePassed = reportSheet.Styles["stylePassed"];
            C1.Win.C1FlexGrid.CellStyle styleFailed = reportSheet.Styles["styleFailed"];

            NullDriveTestQualification = TestQualifyingEnum.Failed;
            // Example: with TimeoutMin0 = 1 and TimeoutMax0 = 8, an elapsed 8 still passes and 8.2
            // fails.
            if (ElapsedTime0.Value >= Setup.TimeoutMin0.Value && ElapsedTime0.Value <= Setup.TimeoutMax0.Value)
            {
                NullDriveTestQualification = TestQualifyingEnum.Passed;

                TestForm.ProgressBar.Visible = false;
                TestForm.ProgressLabel.Visible = false;
            }

            if (NullDriveTestQualification == TestQualifyingEnum.Failed)
            {
                reportSheet[DriveVoltage0.Row + 1, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationFailed);
                reportSheet.SetCellStyle(DriveVoltage0.Row + 1, (int)DriveTestColIdEnum.Value, styleFailed);
                return ((TestQualifyingEnum)resultQualification);
            }
            else if (NullDriveTestQualification == TestQualifyingEnum.Passed)
            {
                reportSheet[DriveVoltage0.Row + 1, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationPassed);
                reportSheet.SetCellStyle(DriveVoltage0.Row + 1, (int)DriveTestColIdEnum.Value, stylePassed);
            }

            return ((TestQualifyingEnum)resultQualification);
        }

        #endregion  // Start-Zero Test - Methods

        #region Report sheet Methods

        /// <summary>
        /// This method merges the C1 cells together.
        /// If row1 = row2 then the cells are aligned in the same row.
        /// If column1 = column2 then the cells are aligned in the same column.
        /// If row1 != row2 and col1 != col2 then the cells are aligned in matrix.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="row1"></param>
        /// <param name="col1"></param>
        /// <param name="row2"></param>
        /// <param name="col2"></param>
        /// <param name="value"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        private bool MergeCells(C1.Win.C1FlexGrid.C1FlexGrid grid, int row1, int col1, int row2, int col2, object value, C1.Win.C1FlexGrid.CellStyle style)
        {
            // Writes the value and the style to every cell of the range and enables merging on
            // row1. With the grid's Free merging, adjacent cells holding the same value are drawn
            // as one. Any exception from the grid becomes a false return.
            bool retVal = false;

            try
            {
                C1.Win.C1FlexGrid.CellRange cellRange = grid.GetCellRange(row1, col1, row2, col2);
                cellRange.Data = value;
                cellRange.Style = style;

                // Only row1 gets AllowMerging, which is enough for the single-row ranges used by
                // this class.
                grid.Rows[row1].AllowMerging = true;

                retVal = true;
            }
            catch
            {
                retVal = false;
            }

            return (retVal);
        }

        /// <summary>
        /// This method shows a WSD9FPValue instance in report sheet according to the Row and Column
        /// properties of the WSD9FPValue instance. Value data is converted to string according to the
        /// DimensionNames, UIntNames, and FPUnitNames collections.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool ShowFPValue(WSD9FPValue value, int noteColumn = -1)
        {
            // Writes the holder's formatted value at its Row and Column when both lie inside the
            // grid; a holder outside the grid is skipped and false is returned. The default
            // noteColumn of -1 makes ShowFPNote write nothing, so live updates leave the note cell
            // alone.
            bool retVal = false;

            if (value == null)
            {
                return (retVal);
            }

            C1.Win.C1FlexGrid.C1FlexGrid reportSheet = TestForm.ReportSheet;

            if (reportSheet == null)
            {
                return (retVal);
            }

            if ((value.Row >= 0) && (value.Row < reportSheet.Rows.Count) && (value.Column >= 0) && (value.Column < reportSheet.Cols.Count))
            {
                // Update value
                reportSheet[value.Row, value.Column] = value.ToString();

                // Update note
                ShowFPNote(value, noteColumn);

                retVal = true;
            }

            return (retVal);
        }

        /// <summary>
        /// This method shows a WSD9FPValue instance's note in report sheet according to the Row and Note column number
        /// properties of the WSD9FPValue and column number passed the method.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        private bool ShowFPNote(WSD9FPValue value, int column)
        {
            // Returns true whenever the position is inside the grid, even if the note is null or
            // empty and nothing is written. An empty note therefore leaves any older note text in
            // place.
            bool retVal = false;

            if (value == null)
            {
                return (retVal);
            }

            C1.Win.C1FlexGrid.C1FlexGrid reportSheet = TestForm.ReportSheet;

            if (reportSheet == null)
            {
                return (retVal);
            }

            if ((value.Row >= 0) && (value.Row < reportSheet.Rows.Count) && (column >= 0) && (column < reportSheet.Cols.Count))
            {
                if (!string.IsNullOrEmpty(value.Note))
                {
                    // Update Note
                    reportSheet[value.Row, column] = value.Note.ToString();
                }

                retVal = true;
            }

            return (retVal);
        }

        /// <summary>
        /// This method shows test data in the report sheet.
        /// </summary>
        /// <returns></returns>
        public bool ShowTestData()
        {
            // Full-Scale
            ShowFPValue(SensorVoltageA100, (int)DriveTestColIdEnum.Note);
            ShowFPValue(SensorVoltageB100, (int)DriveTestColIdEnum.Note);

            // Time, level and voltage are shown without a note column, so only the sensor rows
            // display range and deviation.
            ShowFPValue(ElapsedTime100);
            ShowFPValue(DriveLevel100);
            ShowFPValue(DriveVoltage100);

            // Redraws each qualification row from its stored enum, so the sheet can be repainted
            // from the properties alone.
            ShowQualification(DriveVoltage100.Row + 1, FullScaleDriveTestQualification);

            // Zero
            ShowFPValue(SensorVoltageA0, (int)DriveTestColIdEnum.Note);
            ShowFPValue(SensorVoltageB0, (int)DriveTestColIdEnum.Note);

            ShowFPValue(ElapsedTime0);
            ShowFPValue(DriveLevel0);
            ShowFPValue(DriveVoltage0);

            ShowQualification(DriveVoltage0.Row + 1, NullDriveTestQualification);

            // Returns true without checking the results of the individual Show calls.
            return (true);
        }

        /// <summary>
        /// This function shows the qualification information in the report sheet.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="qualification"></param>
        public void ShowQualification(int row, TestQualifyingEnum qualification)
        {
            // Rows outside the grid are ignored. DoNotQualify writes '-' without setting a style,
            // so the cell keeps whatever style it had. NotQualified and any other value fall to
            // the grey default.
            C1.Win.C1FlexGrid.C1FlexGrid reportSheet = TestForm.ReportSheet;

            if (row >= 0 && row < reportSheet.Rows.Count)
            {
                C1.Win.C1FlexGrid.CellStyle stylePassed = reportSheet.Styles["stylePassed"];
                C1.Win.C1FlexGrid.CellStyle styleFailed = reportSheet.Styles["styleFailed"];
                C1.Win.C1FlexGrid.CellStyle styleNotQualified = reportSheet.Styles["styleNotQualified"];

                switch (qualification)
                {
                    case TestQualifyingEnum.DoNotQualify:
                        reportSheet[row, (int)DriveTestColIdEnum.Value] = "-";
                        break;
                    case TestQualifyingEnum.Passed:
                        reportSheet[row, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationPassed);
                        reportSheet.SetCellStyle(row, (int)DriveTestColIdEnum.Value, stylePassed);
                        break;
                    case TestQualifyingEnum.Failed:
                        reportSheet[row, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationFailed);
                        reportSheet.SetCellStyle(row, (int)DriveTestColIdEnum.Value, styleFailed);
                        break;
                    default:
                        reportSheet[row, (int)DriveTestColIdEnum.Value] = GetText(HKeyqualificationNot);
                        reportSheet.SetCellStyle(row, (int)DriveTestColIdEnum.Value, styleNotQualified);
                        break;
                }
            }
        }

        #endregion

        #region Exel Methods

        /// <summary>
        /// This method creats an excel report of the drive calibration test.
        /// </summary>
        /// <param name="excelSheet"></param>
        /// <returns></returns>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            // Construct Full-Scale test report
            CreateExelDriveReport
                (
                excelSheet,
                GetText(HKeyheadFullScaleName),
                SensorVoltageA100,
                SensorVoltageB100,
                ElapsedTime100,
                DriveLevel100,
                DriveVoltage100,
                FullScaleDriveTestQualification
                );

            // Construct Zero test report
            TesterForm.ExcelRowIndex++;
            // TesterForm shares ExcelRowIndex, and after a block it points at that block's last
            // row. Trace: a block starting at row r ends at its qualification row r + 6, and the
            // two increments move to r + 8, leaving r + 7 blank before the zero title.
            TesterForm.ExcelRowIndex++;

            // Only the zero block's result is returned; the full-scale block's result is
            // discarded.
            return (CreateExelDriveReport
                (
                excelSheet,
                GetText(HKeyheadZeroName),
                SensorVoltageA0,
                SensorVoltageB0,
                ElapsedTime0,
                DriveLevel0,
                DriveVoltage0,
                NullDriveTestQualification
                ));
        }

        public bool CreateExelDriveReport
            (
            XLSheet excelSheet,
            string testTitle,
            WSD9FPValue sensorAVoltage,
            WSD9FPValue sensorBVoltage,
            WSD9FPValue elapsedTime,
            WSD9FPValue driveLevel,
            WSD9FPValue driveVoltage,
            TestQualifyingEnum qualification
            )
        {
            // Writes one block: a merged title row, five value rows and a qualification row. The
            // cursor advances after every row except the last, so the caller decides the spacing
            // before the next block.
            bool retVal = false;

            XLCell excelCell = null;

            // Add Test Title
            XLCellRange excelRange = new XLCellRange(excelSheet, TesterForm.ExcelRowIndex, TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Fixed, (int)DriveTestColIdEnum.Count);
            // The title spans columns Fixed (0) through Count (5) of the current row.
            excelSheet.MergedCells.Add(excelRange);
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Fixed];
            excelCell.Value = testTitle;
            excelCell.Style = TesterForm.StyleReportTitle;
            TesterForm.ExcelRowIndex++;

            // Add Sensor-Voltage A test
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Name - 1];
            excelCell.Value = GetText(HKeynameSensorVoltageA);
            excelCell.Style = TesterForm.StyleLabelRight;

            // Excel columns are the grid columns minus one, because the Excel sheet has no
            // row-number column: Name 0, Value 1, Unit 2, Note 3.
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Value - 1];
            // Here ToUnit supplies the cell value, whereas the grid shows ToString.
            excelCell.Value = sensorAVoltage.ToUnit();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Unit - 1];
            excelCell.Value = sensorAVoltage.GetUnitName();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Note - 1];
            // Only the sensor rows carry a note, and SaveAverageAndStatistics sets it when a phase
            // is qualified.
            excelCell.Value = sensorAVoltage.Note;
            TesterForm.ExcelRowIndex++;

            // Add Sensor-Voltage B test
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Name - 1];
            excelCell.Value = GetText(HKeynameSensorVoltageB);
            excelCell.Style = TesterForm.StyleLabelRight;

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Value - 1];
            excelCell.Value = sensorBVoltage.ToUnit();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Unit - 1];
            excelCell.Value = sensorBVoltage.GetUnitName();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Note - 1];
            excelCell.Value = sensorBVoltage.Note;
            TesterForm.ExcelRowIndex++;

            // Add Elapsed time
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Name - 1];
            excelCell.Value = GetText(HKeynameElapsedTime);
            excelCell.Style = TesterForm.StyleLabelRight;

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Value - 1];
            excelCell.Value = elapsedTime.ToUnit();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Unit - 1];
            excelCell.Value = elapsedTime.GetUnitName();
            TesterForm.ExcelRowIndex++;

            // Add drive level
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Name - 1];
            excelCell.Value = GetText(HKeynameDriveLevel);
            excelCell.Style = TesterForm.StyleLabelRight;

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Value - 1];
            excelCell.Value = driveLevel.ToUnit();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Unit - 1];
            excelCell.Value = driveLevel.GetUnitName();
            TesterForm.ExcelRowIndex++;

            // Add drive voltage
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Name - 1];
            excelCell.Value = GetText(HKeynameDriveVoltage);
            excelCell.Style = TesterForm.StyleLabelRight;

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Value - 1];
            excelCell.Value = driveVoltage.ToUnit();

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Unit - 1];
            excelCell.Value = driveVoltage.GetUnitName();
            TesterForm.ExcelRowIndex++;

            // Add qualification
            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Name - 1];
            excelCell.Value = GetText(HKeynameQualification);
            excelCell.Style = TesterForm.StyleLabelRight;

            excelCell = excelSheet[TesterForm.ExcelRowIndex, (int)DriveTestColIdEnum.Value - 1];
            // Uses the same mapping as ShowQualification, except that DoNotQualify gets its own
            // style from TesterForm.
            switch (qualification)
            {
                case TestQualifyingEnum.DoNotQualify:
                    excelCell.Value = "-";
                    excelCell.Style = TesterForm.StyleDoNotQualify;
                    break;
                case TestQualifyingEnum.Passed:
                    excelCell.Value = GetText(HKeyqualificationPassed);
                    excelCell.Style = TesterForm.StylePassed;
                    break;
                case TestQualifyingEnum.Failed:
                    excelCell.Value = GetText(HKeyqualificationFailed);
                    excelCell.Style = TesterForm.StyleFailed;
                    break;
                default:
                    excelCell.Value = GetText(HKeyqualificationNot);
                    excelCell.Style = TesterForm.StyleNotQualified;
                    break;
            }

            return (retVal);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The sensor levels and the drive percentage are read from this device, and the driver
        /// constants are written to it.
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// Owns the drive voltage holders and receives the amplitude writes.
        /// </summary>
        public IWSD9Transmitter Simulator { get; set; }

        public WSD9Localizer Localizer { get; set; }

        public WSD9TestDriveSetup Setup { get; set; }

        public WSD9TestDrive TestForm { get; set; }

        /// <summary>
        /// Only assigned by the methods shown here; it reports the run's progress to whoever holds
        /// this object.
        /// </summary>
        public DriveCalStateEnum State { get; set; }

        public DriveCalModeEnum CalibrationMode { get; set; }

        /// <summary>
        /// Points at the list built most recently by CreateLoggedItemList, which is the list of the
        /// current phase's logger.
        /// </summary>
        public WSD9ItemList LoggedItemList { get; set; }

        /// <summary>
        /// Timer shared by both drive phases. It is created on first use and reset at each drive
        /// phase start.
        /// </summary>
        public WSD9ElapsedTime ElapsedTime { get; set; }

        /// <summary>
        /// Consecutive-sample counter shared by all three phases; each phase start sets it to 0.
        /// </summary>
        public int StopDataLoggerCounter { get; set; }

        /// <summary>
        /// Maximum number of wrong item samples waits before stoping DataLogger.
        /// </summary>
        public int StopDataLoggerCounterMaximum { get; set; }

        /// <summary>
        /// Read from the test form on each access. It supplies the Excel row cursor and the Excel
        /// styles.
        /// </summary>
        public WSD9FormTxmTester TesterForm { get { return TestForm.TesterForm; } }

        #endregion

        #region Item List Drive Test Properties

        /// <summary>
        /// Logger of the settings check. It is kept after the phase ends so that Abort can still
        /// reach it.
        /// </summary>
        public WSD9SimDataLogger CheckSettingsDataLogger { get; set; }

        public WSD9FPValue SensorVoltageA100 { get; set; }

        public WSD9FPValue SensorVoltageB100 { get; set; }

        public WSD9FPValue ElapsedTime100 { get; set; }

        public WSD9FPValue DriveLevel100 { get; set; }

        public WSD9FPValue DriveVoltage100 { get; set; }

        #endregion

        #region Full Drive Test Properties

        public WSD9SimDataLogger FullScaleDriveTestDataLogger { get; set; }

        /// <summary>
        /// Set to NotQualified at phase start and to Passed or Failed by QualifyFullScaleDriveTest.
        /// ShowTestData and the Excel report read it.
        /// </summary>
        public TestQualifyingEnum FullScaleDriveTestQualification { get; set; }

        #endregion

        #region Item List Zero Drive Test Properties

        public WSD9FPValue SensorVoltageA0 { get; set; }

        public WSD9FPValue SensorVoltageB0 { get; set; }

        public WSD9FPValue ElapsedTime0 { get; set; }

        public WSD9FPValue DriveLevel0 { get; set; }

        public WSD9FPValue DriveVoltage0 { get; set; }

        #endregion

        #region Zero Drive Test Properties

        /// <summary>
        /// Logger of the zero phase, started by StartZeroDriveTest.
        /// </summary>
        public WSD9SimDataLogger NullDriveTestDataLogger { get; set; }

        /// <summary>
        /// Set to NotQualified at zero-phase start and to Passed or Failed by QualifyZeroDriveTest.
        /// </summary>
        public TestQualifyingEnum NullDriveTestQualification { get; set; }

        #endregion

        #region DataLogger instances Events

        #region Start-CheckDrive test DataLogger Events

        private void CheckSettingsDataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Updates the progress bar from the logger's value and maximum. A value outside
            // 0..Maximum shows '?' and skips the threshold check for that update.
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                TestForm.ProgressLabel.Text = string.Format(GetText(HKeyinfoCheckDriveLevelProgress), e.Value.ToString());

                // The settings check counts consecutive samples in which the simulator drive level
                // is below DriveVoltage0.
                if (Setup.SimDriveLevel.BaseValue != null)
                {
                    // Example with the maximum of 5: the fifth consecutive sample below
                    // DriveVoltage0 stops this logger, detaches it and starts the full-scale phase
                    // within the same call. A sample at or above the threshold resets the count.
                    if (WSD9Utility.lsCDbl(Setup.SimDriveLevel.BaseValue) < Setup.DriveVoltage0.Value)
                    {
                        StopDataLoggerCounter++;
                        if (StopDataLoggerCounter >= StopDataLoggerCounterMaximum)
                        {
                            CheckSettingsDataLogger.Stop();
                            DetachStartCheckSettingsDataLoggerEvents(CheckSettingsDataLogger);

                            // Start the next test; which is full-scale drive test
                            StartFullScaleDriveTest();
                        }
                    }
                    else
                    {
                        StopDataLoggerCounter = 0;
                    }
                }
            }
            else
            {
                // '?' marks a logger value outside the bar's range. The bar keeps its previous
                // value.
                TestForm.ProgressLabel.Text = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            // The bar is shown after every update. The full-scale start above does not hide it, so
            // the bar stays visible across the phase change.
            TestForm.ProgressBar.Visible = true;
            TestForm.ProgressBar.Update();
        }

        /// <summary>
        /// Only sets up progress; counting starts with the first update.
        /// </summary>
        private void CheckSettingsDataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                TestForm.ProgressLabel.Text = string.Format(GetText(HKeyinfoCheckDriveLevelProgress), e.Value.ToString());
            }
            else
            {
                TestForm.ProgressLabel.Text = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible = true;
            TestForm.ProgressBar.Update();
        }

        /// <summary>
        /// Runs only while the handlers are still attached, that is, before the update handler has
        /// started the full-scale phase. Listeners get 1 of 1, and progress is hidden.
        /// </summary>
        private void CheckSettingsDataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            if (OnFinished != null)
            {
                OnFinished(this, new SimDriveCalibrationEventArgs(1, 1));
            }
            DetachStartCheckSettingsDataLoggerEvents(CheckSettingsDataLogger);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        /// <summary>
        /// Reports the error to both OnCommError and OnStartError. Unlike a drive-phase error, it
        /// leaves State unchanged and writes no restore values; the driver constants are not
        /// written during this phase.
        /// </summary>
        private void CheckSettingsDataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            if (OnCommError != null)
            {
                OnCommError(this, e);
            }

            if (OnStartError != null)
            {
                OnStartError(this, new EventArgs());
            }

            DetachStartCheckSettingsDataLoggerEvents(CheckSettingsDataLogger);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        /// <summary>
        /// Raises the class's own OnAbortedByUser event, then detaches and hides progress.
        /// </summary>
        private void CheckSettingsDataLogger_OnAbortedByUser(object sender, EventArgs e)
        {
            if (OnAbortedByUser != null)
            {
                OnAbortedByUser(this, new EventArgs());
            }

            DetachStartCheckSettingsDataLoggerEvents(CheckSettingsDataLogger);


            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        #endregion

        #region Start-FullScale Test DataLogger Events

        /// <summary>
        /// Each in-range update refreshes the live values. When UpdateFullScaleDriveTest reports
        /// the stop condition, the phase is qualified with this event's samples and the zero phase
        /// starts at once. Out-of-range values show '?' and skip the update, including the
        /// threshold check.
        /// </summary>
        void FullScaleDriveTestDataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                // The progress text is prepared first but shown only if the phase continues.
                string noteString = string.Format(GetText(HKeyinfoFullScaleDriveTestProgress), e.Value.ToString());

                if (UpdateFullScaleDriveTest())
                {
                    // Qualify and calculate statistics of reading which have collected after disactivating the drive.
                    QualifyFullScaleDriveTest(e.Samples);

                    TestForm.ProgressBar.Visible = false;
                    TestForm.ProgressLabel.Visible = false;

                    // Start Null-Drive Test
                    StartZeroDriveTest();
                }
                else
                {
                    TestForm.ProgressLabel.Text = noteString;
                    TestForm.ProgressLabel.Visible = true;
                    TestForm.ProgressBar.Visible = true;
                    TestForm.ProgressBar.Update();
                }
            }
            else
            {
                TestForm.ProgressLabel.Text = "?";
                TestForm.ProgressLabel.Visible = true;
                TestForm.ProgressBar.Visible = true;
                TestForm.ProgressBar.Update();
            }

        }

        void FullScaleDriveTestDataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                TestForm.ProgressLabel.Text = string.Format(GetText(HKeyinfoFullScaleDriveTestProgress), e.Value.ToString());
            }
            else
            {
                TestForm.ProgressLabel.Text = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible = true;
            TestForm.ProgressBar.Update();
        }

        /// <summary>
        /// Reached only while the handlers are still attached, so the update handler never met the
        /// stop condition. The phase is still qualified and the zero phase started, and the
        /// elapsed-time bounds decide pass or fail.
        /// </summary>
        void FullScaleDriveTestDataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // For completely and precisely shutting down the amplitude, one more update should be invoked.
            UpdateFullScaleDriveTest();

            // Qualify and calculate statistics of reading which have collected after disactivating the drive.
            QualifyFullScaleDriveTest(e.Samples);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;

            // Start Null-Drive Test
            StartZeroDriveTest();
        }

        void FullScaleDriveTestsDataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            // A communication error during a drive test detaches the handlers, hides progress,
            // raises OnCommError and restores the amplitude and driver constants.
            EndDriveTestWithComError(e);

            // The zero phase is not started after a communication error, so the run ends in the
            // ComError state.
            DetachFullScaleDriveTestDataLoggerEvents(FullScaleDriveTestDataLogger);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        /// <summary>
        /// Marks the run as ended by a communication error, raises OnCommError and restores the
        /// simulator amplitude and the driver constants.
        /// </summary>
        private void EndDriveTestWithComError(WSD9AsyncCommEventArgs e)
        {
            // ComError is set before listeners hear of the error, so a listener that reads State
            // sees it.
            State = DriveCalStateEnum.ComError;
            if (OnCommError != null)
            {
                OnCommError(this, e);
            }
            SetBackOrigianlAmplitude();
            SetBackDriverConstants();
        }

        /// <summary>
        /// Only detaches and hides progress. Abort, which calls the logger's Abort, restores the
        /// amplitude and constants itself.
        /// </summary>
        void FullScaleDriveTest_OnAbortedByUser(object sender, EventArgs e)
        {
            DetachFullScaleDriveTestDataLoggerEvents(FullScaleDriveTestDataLogger);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        #endregion

        #region Start-Zero Test DataLogger Events

        void ZeroDriveTestDataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                // As in the full-scale handler, this text is shown only if the phase continues.
                string noteString = string.Format(GetText(HKeyinfoNullDriveTestProgress), e.Value.ToString());

                if (UpdateZeroDriveTest())
                {
                    // FinishZeroDriveTest is shared with the finish handler, so both ends of the
                    // phase qualify, notify and restore in the same order.
                    FinishZeroDriveTest(e.Samples);
                }
                else
                {
                    TestForm.ProgressLabel.Text = noteString;
                    TestForm.ProgressLabel.Visible = true;
                    TestForm.ProgressBar.Visible = true;
                    TestForm.ProgressBar.Update();
                }
            }
            else
            {
                TestForm.ProgressLabel.Text = "?";
                TestForm.ProgressLabel.Visible = true;
                TestForm.ProgressBar.Visible = true;
                TestForm.ProgressBar.Update();
            }
        }

        void ZeroDriveTestDataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            TestForm.ProgressBar.Maximum = e.Maximum;
            TestForm.ProgressBar.Minimum = 0;
            if (e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value = e.Value;
                TestForm.ProgressLabel.Text = string.Format(GetText(HKeyinfoNullDriveTestProgress), e.Value.ToString());
            }
            else
            {
                TestForm.ProgressLabel.Text = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible = true;
            TestForm.ProgressBar.Update();
        }

        /// <summary>
        /// As in the full-scale phase, this runs only if the update handler has not already
        /// detached the logger.
        /// </summary>
        void ZeroDriveTestDataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // For completely and precisely shutting down the amplitude, one more update should be invoked.
            UpdateZeroDriveTest();
            FinishZeroDriveTest(e.Samples);
        }

        /// <summary>
        /// Ends the run once the zero test is over, whether an update or the zero logger finishing
        /// ends it.
        /// </summary>
        private void FinishZeroDriveTest(WSD9Samples samples)
        {
            // Qualify and calculate statistics of reading which have collected after disactivating the drive.
            QualifyZeroDriveTest(samples);
            // UpdateZeroDriveTest may have detached the handlers already; detaching again does no
            // harm.
            DetachZeroDriveTestDataLoggerEvents(NullDriveTestDataLogger);

            // Listeners get OnFinished (100 of 100) before State becomes Finished, so a listener
            // reading State during the event still sees the earlier value.
            if (OnFinished != null)
            {
                OnFinished(this, new SimDriveCalibrationEventArgs(100, 100));
            }

            State = DriveCalStateEnum.Finished;

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;

            // Ends the run by writing back the default amplitude and the reset driver constants.
            SetBackOrigianlAmplitude();
            SetBackDriverConstants();
        }

        void ZeroDriveTestsDataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            // Sets ComError, notifies listeners and restores the constants before detaching, as in
            // the full-scale phase.
            EndDriveTestWithComError(e);

            DetachZeroDriveTestDataLoggerEvents(NullDriveTestDataLogger);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        /// <summary>
        /// Like the full-scale abort handler, this leaves restoring to Abort.
        /// </summary>
        void ZeroDriveTest_OnAbortedByUser(object sender, EventArgs e)
        {
            DetachZeroDriveTestDataLoggerEvents(NullDriveTestDataLogger);

            TestForm.ProgressBar.Visible = false;
            TestForm.ProgressLabel.Visible = false;
        }

        #endregion

        #endregion

        #region WSD9SimDriveCalibrationEventArgs
        /// <summary>
        /// Represets a class for passing as Maximum and Current values of an event.
        /// </summary>
        public class SimDriveCalibrationEventArgs : EventArgs
        {
            /// <summary>
            /// Maximum and Value let listeners draw overall progress: 1 of 100 at start, 1 of 1
            /// when the settings logger finishes on its own, and 100 of 100 at the end.
            /// </summary>
            public int Maximum { get; set; }
            public int Value { get; set; }

            /// <summary>
            /// Default constructor
            /// </summary>
            public SimDriveCalibrationEventArgs()
            {
                // By default the arguments describe 0 of 100.
                Maximum = 100;
                Value = 0;
            }

            /// <summary>
            /// Constructs a new instance with value and maximum integer properties.
            /// </summary>
            /// <param name="value"></param>
            /// <param name="maximum"></param>
            public SimDriveCalibrationEventArgs(int value, int maximum)
            {
                Maximum = maximum;
                Value = value;
            }
        }
        #endregion

        /// <summary>
        /// Completion callback for the amplitude writes. It has no body, so the write result is not
        /// used.
        /// </summary>
        private void onWriteSimAmplitudeComplete(object sender, WSD9AsyncCommEventArgs e)
        {
        }
    }
}
