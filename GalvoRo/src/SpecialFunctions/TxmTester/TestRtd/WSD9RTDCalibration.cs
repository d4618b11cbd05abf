/*
 * Runs an RTD calibration of a transmitter against a resistance simulator, one sensor at a time,
 * and reports the results in a grid and in a spreadsheet sheet. Start clears the selected sensor's
 * offset and slope through a chain of asynchronous writes. A data logger then samples the
 * transmitter once per reference resistor, stepping the simulator control value up from 1, and
 * SaveCalibrationResult stores each average. After the fourth point it fits offset and slope and
 * raises OnConstantsCalculated. If a subscriber reports the constants as downloaded, a second
 * logger repeats the points for verification, and SaveVerificationResult computes the errors and
 * the qualification. CalibrationMode chooses which sensor's collections every handler uses, and
 * RTD-1 always runs before RTD-2.
 */
namespace GalvoRo.SpecialFunctions.TxmTester.TestRtd
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using C1.C1Excel;
    using C1.Win.C1FlexGrid;

    using TelsaVan;
    using static TelsaVan.WSD9AsyncCom;

    using global::GalvoRo.SpecialFunctions.TxmTester.Controls;
 
    public class WSD9RTDCalibration
    {
        #region Constants

        /// <summary>
        /// Fixed limit in the temperature unit of the readings, used only by QualifyFunctionalTest.
        /// A point whose absolute error is above 10 fails the whole sensor. The timed verification
        /// path compares against the configurable Setup.ErrorLimit instead.
        /// </summary>
        private const    double TEMPERATURE_ERROR_RANGE            = 10.0;

        /// <summary>
        /// Localizer section for application-wide texts, read through GetTextApp.
        /// </summary>
        private const    string HSecApplication                    = "Application";
        private const    string HKeybutMsgBoxButtonNames           = "butMsgBoxButtonNames";

        /// <summary>
        /// Localizer section that holds every text of this test, read through GetText. The HKey
        /// constants that follow are keys inside it.
        /// </summary>
        private const    string HSecForm                           = "WSD9TestRtd";

        /// <summary>
        /// Captions of the report grid and the spreadsheet. The RTD1 and RTD2 names are section
        /// titles; the others are column captions shared by both sections.
        /// </summary>
        private const    string HKeyheadRTD1TestName               = "headRTD1TestName";
        private const    string HKeyheadRTD2TestName               = "headRTD2TestName";
        private const    string HKeyheadIndex                      = "headIndex";
        private const    string HKeyheadResistor                   = "headResistor";
        private const    string HKeyheadMeasTemperature            = "headMeasTemperature";
        private const    string HKeyheadRefTemperature             = "headRefTemperature";
        private const    string HKeyheadVerTemperature             = "headVerTemperature";
        private const    string HKeyheadError                      = "headError";
        private const    string HKeyheadNote                       = "headNote";
        /// <summary>
        /// Key of a format string that takes three arguments: the sample range, the standard
        /// deviation and the unit name. Both result-saving methods fill it in to build the note for
        /// a point.
        /// </summary>
        private const    string HKeyformatNote                     = "formatNote";
        /// <summary>
        /// Row labels for the fitted coefficients. SaveCalibrationResult also passes them to
        /// OnConstantsCalculated subscribers as OffsetName and SlopeName.
        /// </summary>
        private const    string HKeyheadRTD1Offset                 = "headRTD1Offset";
        private const    string HKeyheadRTD1Slope                  = "headRTD1Slope";
        private const    string HKeyheadRTD2Offset                 = "headRTD2Offset";
        private const    string HKeyheadRTD2Slope                  = "headRTD2Slope";
        /// <summary>
        /// Label and the three result texts for the qualification cell, used by ShowQualification
        /// and the spreadsheet export. The not-qualified text is also the cell's initial content in
        /// CreateReportSheet.
        /// </summary>
        private const    string HKeynameQualification              = "nameQualification";
        private const    string HKeyqualificationPassed            = "qualificationPassed";
        private const    string HKeyqualificationFailed            = "qualificationFailed";
        private const    string HKeyqualificationNot               = "qualificationNot";
        
        /// <summary>
        /// The progress label formats take three arguments: the reference temperature text, its
        /// unit name and the logger progress value rounded to a whole number.
        /// </summary>
        private const    string HKeyinfoRTDTestProgress        = "infoRTDTestProgress";
        private const    string HKeyinfoRTDVerificationProgress   = "infoRTDVerificationProgress";
        
        /// <summary>
        /// Section and key for the test group name, read through GetTextTestNames.
        /// </summary>
        private const    string HSecTestsNames                     = "WSD9TransmitterTests";
        private const    string HKeyTestName                       = "groupRtdTest";

        /// <summary>
        /// Interval in milliseconds for Timer. The constructor sets it and leaves the timer
        /// stopped.
        /// </summary>
        private const    int    defTimerInterval                   = 1000;           // 1 sec

        /// <summary>
        /// Identity calibration values. An offset of 0 and a slope of 1 make the transmitter report
        /// its uncorrected reading, so the calibration points are measured without an earlier
        /// correction.
        /// </summary>
        private const    double defTxmRtd1Offset                   = 0;
        private const    double defTxmRtd1Slope                    = 1;
        private const    double defTxmRtd2Offset                   = 0;
        private const    double defTxmRtd2Slope                    = 1;

        /// <summary>
        /// Number of reference points per sensor. It bounds the reference-temperature loops in
        /// CreateNewTest and matches the four simulator resistors.
        /// </summary>
        private const    int    defCalibrationPointCount           = 4;
        private const    int    defVerificationPointCount          = 4;

        private const    int    defDimPercentage                   = 11;
        private const    int    defUnitPercentage                  = 1;
        private const    int    defDecimalsPercentage              = 2;
        /// <summary>
        /// Dimension code given to every error value, and to the range and standard-deviation
        /// notes, so they format as temperature differences rather than absolute temperatures.
        /// </summary>
        private const    int    defDimTemperatureError             = 21;

        /// <summary>
        /// Item ids handed to the data logger as its single channel. StartCalibrationDataLogger and
        /// StartVerificationDataLogger choose one of them for each sensor.
        /// </summary>
        private const    int    itmIDTxmTemperature1               = 65;          // Txm Temperature 1
        private const    int    itmIDTxmTemperature2               = 136;         // Txm Temperature 2

        /// <summary>
        /// Style names registered on the grid in CreateReportSheet and looked up again by
        /// ShowQualification. Both places must use the same strings.
        /// </summary>
        private const    string styleNameGroups                    = "styleGroups";
        private const    string styleNameHeader                    = "styleHeader";
        private const    string styleNameRight                     = "styleRight";
        private const    string styleNamePassed                    = "stylePassed";
        private const    string styleNameFailed                    = "styleFailed";
        private const    string styleNameNotQualified              = "styleNotQualified";

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Stores the collaborators and prepares a stopped timer. It then builds the result
        /// collections and the report grid right away, so the grid shows the layout for the
        /// selected sensors before any run.
        /// </summary>
        public  WSD9RTDCalibration(IWSD9Transmitter   simulator, 
                                   IWSD9Transmitter   transmitter, 
                                   WSD9Localizer      localizer,
                                   WSD9TestRtdSetup   setup,
                                   WSD9TestRtd        testForm,
                                   RTDCalModeEnum     mode)
        {
            this.Transmitter          = transmitter;
            this.Simulator            = simulator;
            this.Localizer            = localizer;
            this.Setup                = setup;
            this.CalibrationMode      = mode;
            this.TestForm             = testForm;

            // Timer ticks are routed to HandleTimerTick through Timer_Tick.
            this.Timer                = new Timer();
            this.Timer.Tick          += new EventHandler(Timer_Tick);
            this.Timer.Interval       = defTimerInterval;

            this.Timer.Stop();

            // Called last, because it reads Transmitter, Simulator, Setup and TestForm, which are
            // assigned above, and it writes into TestForm.ReportSheet.
            this.CreateNewTest();
        }

        #endregion Constructors

        #region Methods

        public  void  SetLanguage()
        {
        }

        /// <summary>
        /// Looks up a text in this test's localizer section. GetTextApp and GetTextTestNames do the
        /// same for the application section and the test-name section.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(WSD9RTDCalibration.HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(WSD9RTDCalibration.HSecApplication, key);
        }

        private string GetTextTestNames(string key)
        {
            return Localizer.GetText(HSecTestsNames, key);
        }
        
        //
        // Public methods.
        //
        public  bool  Start()
        {
            // Returns true as soon as the first asynchronous write is issued. The measurements
            // finish later through the write callbacks and the logger events, so true does not
            // mean the run succeeded. It returns false when constants are not read or no sensor is
            // selected.
            bool  result = false;

            // Without constants read from the setup, the run is refused and the buttons are reset
            // to idle.
            if (!Setup.ConstantsRead)
            {
                // Subscribers are told through OnStartError, and the caller gets false.
                if (OnStartError != null)
                {
                    OnStartError(this, new EventArgs());
                }

                this.State = RTDCalStateEnum.Idle;
                this.HandleButtons();

                return result;
            }

            // Marks the run as busy before any write is issued. StartCalibrationDataLogger later
            // moves it to Running.
            this.State = RTDCalStateEnum.Initializing;

            // Rebuilding the collections clears all indexes and rebuilds the grid. Without this, a
            // second run would continue from the previous indexes.
            this.CreateNewTest();

            // RTD-1 takes priority. RTD-2 is reached from here only when RTD-1 is not selected;
            // otherwise it follows through StartRTD2.
            if (Setup.RTD1Execute)
            {
                this.CalibrationMode = RTDCalModeEnum.RTD1Test;
            }
            else if (Setup.RTD2Execute)
            {
                this.CalibrationMode = RTDCalModeEnum.RTD2Test;
            }
            else
            {
                // By this point CreateNewTest has already rebuilt the grid. With neither sensor
                // selected it holds only the fixed header row and the column letters.
                if (OnNoTestSelected != null)
                {
                    OnNoTestSelected(this, new EventArgs());
                }
                
                result = false;
                return result;
            }

            if (OnStarted != null)
            {
                // Progress starts at 1 of 100. The finishing paths later report 100 of 100 through
                // OnFinished.
                OnStarted(this, new SimRtdCalibrationEventArgs(1, 100));
            }

            if (this.CalibrationMode == RTDCalModeEnum.RTD1Test)
            {
                // Offset is cleared to 0, and its write callback then sets slope to 1.
                // Measurements are then taken against the identity calibration, not the previous
                // constants.
                this.Setup.TxmRtd1Offset.BaseValue    = 0.0;
                // The write is asynchronous. The chain goes offset written, then slope written,
                // then logger started, and any write failure ends in RaiseOnCommError.
                Transmitter.WriteTxm(this.Setup.TxmRtd1Offset, onTxmRtd1OffsetWriteComplete);
            }
            else
            {
                // Path for RTD-2 alone: the same chain runs through the RTD-2 write callbacks, and
                // the RTD-1 constants are left untouched.
                this.Setup.TxmRtd2Offset.BaseValue    = 0.0;
                Transmitter.WriteTxm(this.Setup.TxmRtd2Offset, onTxmRtd2OffsetWriteComplete);
            }

            result = true;

            return result;
        }

        /// <summary>
        /// Second stage, entered after RTD-1 completes. It does not call CreateNewTest, so the
        /// RTD-1 results stay on the grid.
        /// </summary>
        public  bool   StartRTD2()
        {
            // The internal callers, the finishing branches of RTD-1 calibration or verification,
            // check RTD2Execute before calling, so the else branch below is reached only when this
            // public method is called from elsewhere.
            State = RTDCalStateEnum.Initializing;

            if (Setup.RTD2Execute)
            {
                this.CalibrationMode = RTDCalModeEnum.RTD2Test;
            }
            else
            {
                if (OnNoTestSelected != null)
                {
                    OnNoTestSelected(this, new EventArgs());
                }
                return false;
            }

            if (OnStarted != null)
            {
                // The progress bar starts over at 1 of 100 for the second sensor.
                OnStarted(this, new SimRtdCalibrationEventArgs(1, 100));
            }

            // Resets offset to its default before measuring, as Start does for the selected
            // sensor.
            this.Setup.TxmRtd2Offset.BaseValue = defTxmRtd2Offset;
            // The same completion chain as in Start follows: the slope is reset to 1, then the
            // calibration logger starts for RTD-2. The RTD-1 results already in the grid stay in
            // place.
            Transmitter.WriteTxm(this.Setup.TxmRtd2Offset, onTxmRtd2OffsetWriteComplete);

            return true;
        }

        public  void  Abort()
        {
            // Each logger's events are detached before it is aborted, so abort-driven callbacks do
            // not store partial results.
            State = RTDCalStateEnum.AbortedByUser;

            if (this.CalibrationDataLogger != null)
            {
                this.DetachCalibrationDataLoggerEvents();
                this.CalibrationDataLogger.Abort();
            }

            if (this.VerificationDataLogger != null)
            {
                this.DetachVerificationDataLoggerEvents();
                this.VerificationDataLogger.Abort();
            }

            // Raised last, after State is AbortedByUser and both loggers' handlers are detached,
            // so subscribers get no further result callbacks from these loggers.
            if (OnAbortedByUser != null)
            {
                OnAbortedByUser(this, new EventArgs());
            }
        }

        //
        // Events
        //
        private  void  HandleTimerTick()
        {
        }
        
        //
        // Private methods.
        //
        private  void  CreateNewTest()
        {
            //
            // RTD-1.
            //
            if (RTD1Results != null)
            {
                RTD1Results = null;
            }
            // The four result slots match the four simulator resistors below. The loops elsewhere
            // assume four points, which is defCalibrationPointCount.
            RTD1Results = new WSD9FPValues(4, 
                                           Transmitter, 
                                           Setup.TxmTemperature1.Variables[0].Dimension,
                                           Setup.TxmTemperature1.Variables[0].Unit,
                                           Setup.TxmTemperature1.Variables[0].Decimals);
            // CurrentIndex 0 points the collection at the first reference point.
            // SaveCalibrationResult moves it forward after each stored average.
            RTD1Results.CurrentIndex = 0;

            if (RTD1Resistances != null)
            {
                RTD1Resistances = null;
            }
            // Resistances belong to the simulator, so their unit and decimals come from the
            // simulator resistor item. The temperature collections take theirs from the
            // transmitter's temperature item.
            RTD1Resistances = new WSD9FPValues(4, 
                                               Simulator, 
                                               Setup.SimRtd11Resistor.Variables[0].Dimension,
                                               Setup.SimRtd11Resistor.Variables[0].Unit,
                                               Setup.SimRtd11Resistor.Variables[0].Decimals);
            RTD1Resistances.CurrentIndex = 0;
            
            // The four configured simulator resistances, converted with lsCDbl from each item's
            // BaseValue, become the fixed calibration points for this run.
            RTD1Resistances[0].Value = WSD9Utility.lsCDbl(Setup.SimRtd11Resistor.BaseValue);
            RTD1Resistances[1].Value = WSD9Utility.lsCDbl(Setup.SimRtd12Resistor.BaseValue);
            RTD1Resistances[2].Value = WSD9Utility.lsCDbl(Setup.SimRtd13Resistor.BaseValue);
            RTD1Resistances[3].Value = WSD9Utility.lsCDbl(Setup.SimRtd14Resistor.BaseValue);

            if (RTD1RefTemperatures != null)
            {
                RTD1RefTemperatures = null;
            }
            RTD1RefTemperatures = new WSD9FPValues(4, 
                                                   Transmitter, 
                                                   Setup.TxmTemperature1.Variables[0].Dimension,
                                                   Setup.TxmTemperature1.Variables[0].Unit,
                                                   Setup.TxmTemperature1.Variables[0].Decimals);
            RTD1RefTemperatures.CurrentIndex = 0;
            // Reference temperatures are computed once from the configured resistances, so a
            // change to the Setup resistor values only takes effect in a new test.
            for (int   i = 0; i < WSD9RTDCalibration.defCalibrationPointCount; i++)
            {
                // Example: a configured 100 ohm resistor gives a reference of 0, and 80 ohm gives
                // about -50.8, both through GetTemperature.
                RTD1RefTemperatures[i].Value = GetTemperature(RTD1Resistances[i].Value);
            }

            if (RTD1VerTemperatures != null)
            {
                RTD1VerTemperatures = null;
            }
            // Verification readings get their own collection. The calibration readings in
            // RTD1Results then stay intact for the report and for QualifyFunctionalTest.
            RTD1VerTemperatures = new WSD9FPValues(4, 
                                                   Transmitter, 
                                                   Setup.TxmTemperature1.Variables[0].Dimension,
                                                   Setup.TxmTemperature1.Variables[0].Unit,
                                                   Setup.TxmTemperature1.Variables[0].Decimals);
            RTD1VerTemperatures.CurrentIndex = 0;

            if (RTD1Errors != null)
            {
                RTD1Errors = null;
            }
            // The error collection uses the temperature-error dimension so its values are shown as
            // differences.
            RTD1Errors = new WSD9FPValues(4, 
                                          Transmitter, 
                                          WSD9RTDCalibration.defDimTemperatureError,
                                          Setup.TxmTemperature1.Variables[0].Unit,
                                          Setup.TxmTemperature1.Variables[0].Decimals);
            // Error indexes move only during verification, together with the verification and
            // reference indexes.
            RTD1Errors.CurrentIndex = 0;

            if (RTD1Notes != null)
            {
                RTD1Notes = null;
            }
            // One note per measured point, indexed by the collection's CurrentIndex.
            RTD1Notes    = new string[RTD1Results.Count];

            if (RTD1Offset != null)
            {
                RTD1Offset = null;
            }
            // Offset and slope hold the fitted coefficients for display. CalculateCoefficients
            // fills them, and their formatting follows the transmitter's offset and slope items.
            RTD1Offset = new WSD9FPValue(Transmitter,
                                         Setup.TxmRtd1Offset.Variables[0].Dimension,
                                         Setup.TxmRtd1Offset.Variables[0].Unit,
                                         Setup.TxmRtd1Offset.Variables[0].Decimals);
            
            if (RTD1Slope != null)
            {
                RTD1Slope = null;
            }
            RTD1Slope = new WSD9FPValue(Transmitter,
                                        Setup.TxmRtd1Slope.Variables[0].Dimension,
                                        Setup.TxmRtd1Slope.Variables[0].Unit,
                                        Setup.TxmRtd1Slope.Variables[0].Decimals);

            if (RTD1Qualification != null)
            {
                RTD1Qualification = null;
            }
            // Qualification uses zero dimension, unit and decimals because it holds an enum value,
            // not a physical quantity.
            RTD1Qualification = new WSD9FPValue(Simulator,
                                                0, 0, 0);
            //
            // RTD-2.
            //
            if (RTD2Results != null)
            {
                RTD2Results = null;
            }
            // The RTD-2 block repeats the RTD-1 block above, using the second temperature item and
            // the SimRtd2x resistors. Both sets are built whichever sensors are selected, so
            // ShowTestData and the handlers can use either set without null checks.
            RTD2Results = new WSD9FPValues(4, 
                                           Transmitter, 
                                           Setup.TxmTemperature2.Variables[0].Dimension,
                                           Setup.TxmTemperature2.Variables[0].Unit,
                                           Setup.TxmTemperature2.Variables[0].Decimals);
            RTD2Results.CurrentIndex = 0;

            if (RTD2Resistances != null)
            {
                RTD2Resistances = null;
            }
            RTD2Resistances = new WSD9FPValues(4,
                                               Simulator, 
                                               Setup.SimRtd21Resistor.Variables[0].Dimension,
                                               Setup.SimRtd21Resistor.Variables[0].Unit,
                                               Setup.SimRtd21Resistor.Variables[0].Decimals);
            RTD2Resistances.CurrentIndex = 0;
            
            RTD2Resistances[0].Value = WSD9Utility.lsCDbl(Setup.SimRtd21Resistor.BaseValue);
            RTD2Resistances[1].Value = WSD9Utility.lsCDbl(Setup.SimRtd22Resistor.BaseValue);
            RTD2Resistances[2].Value = WSD9Utility.lsCDbl(Setup.SimRtd23Resistor.BaseValue);
            RTD2Resistances[3].Value = WSD9Utility.lsCDbl(Setup.SimRtd24Resistor.BaseValue);

            if (RTD2RefTemperatures != null)
            {
                RTD2RefTemperatures = null;
            }
            RTD2RefTemperatures = new WSD9FPValues(4, 
                                                   Transmitter, 
                                                   Setup.TxmTemperature2.Variables[0].Dimension,
                                                   Setup.TxmTemperature2.Variables[0].Unit,
                                                   Setup.TxmTemperature2.Variables[0].Decimals);
            RTD2RefTemperatures.CurrentIndex = 0;
            for (int   i = 0; i < WSD9RTDCalibration.defCalibrationPointCount; i++)
            {
                RTD2RefTemperatures[i].Value = GetTemperature(RTD2Resistances[i].Value);
            }

            if (RTD2VerTemperatures != null)
            {
                RTD2VerTemperatures = null;
            }
            RTD2VerTemperatures = new WSD9FPValues(4, 
                                                   Transmitter, 
                                                   Setup.TxmTemperature2.Variables[0].Dimension,
                                                   Setup.TxmTemperature2.Variables[0].Unit,
                                                   Setup.TxmTemperature2.Variables[0].Decimals);
            RTD2VerTemperatures.CurrentIndex = 0;

            if (RTD2Errors != null)
            {
                RTD2Errors = null;
            }
            RTD2Errors = new WSD9FPValues(4, 
                                          Transmitter, 
                                          WSD9RTDCalibration.defDimTemperatureError,
                                          Setup.TxmTemperature2.Variables[0].Unit,
                                          Setup.TxmTemperature2.Variables[0].Decimals);
            RTD2Errors.CurrentIndex = 0;

            if (RTD2Notes != null)
            {
                RTD2Notes = null;
            }
            RTD2Notes    = new string[RTD2Results.Count];

            if (RTD2Offset != null)
            {
                RTD2Offset = null;
            }
            RTD2Offset = new WSD9FPValue(Transmitter,
                                         Setup.TxmRtd2Offset.Variables[0].Dimension,
                                         Setup.TxmRtd2Offset.Variables[0].Unit,
                                         Setup.TxmRtd2Offset.Variables[0].Decimals);
            
            if (RTD2Slope != null)
            {
                RTD2Slope = null;
            }
            RTD2Slope = new WSD9FPValue(Transmitter,
                                        Setup.TxmRtd2Slope.Variables[0].Dimension,
                                        Setup.TxmRtd2Slope.Variables[0].Unit,
                                        Setup.TxmRtd2Slope.Variables[0].Decimals);

            if (RTD2Qualification != null)
            {
                RTD2Qualification = null;
            }
            RTD2Qualification = new WSD9FPValue(Simulator,
                                                0, 0, 0);
            // 
            // Report sheet.
            //
            CreateReportSheet(this.TestForm.ReportSheet);
        }

        /// <summary>
        /// Lays out the grid sections for each selected sensor, and records the row and column of
        /// every value so later updates can write by position. Row 0 and column 0 are fixed
        /// headers.
        /// </summary>
        private void CreateReportSheet(C1FlexGrid grid)
        {
            CellStyle    groupStyle  = null;
            CellStyle    headStyle   = null;
            CellStyle    nameStyle   = null;

            // The grid is a read-only report. Editing and sorting are off so that the row
            // positions stored in the value objects stay valid.
            grid.AllowEditing             = false;
            grid.AllowSorting             = AllowSortingEnum.None;

            // Cutting the grid back to its single fixed row removes every earlier section, so a
            // rebuilt test starts from an empty sheet.
            grid.Rows.Count           = 1;
            grid.Rows.Fixed           = 1;

            // The column count comes from the enum, so adding a column there widens the grid
            // automatically.
            grid.Cols.Count           = (int) RTDTestColIdEnum.Count;
            grid.Cols.Fixed           = 1;

            grid.Styles.Normal.WordWrap   = true;

            grid.AllowMerging             = AllowMergingEnum.Free;

            // Styles are registered by name so that ShowQualification can fetch them later from
            // grid.Styles.
            groupStyle                 = grid.Styles.Add(styleNameGroups);
            groupStyle.TextAlign       = TextAlignEnum.LeftCenter;
            groupStyle.BackColor       = System.Drawing.Color.SteelBlue;
            groupStyle.ForeColor       = System.Drawing.Color.White;

            headStyle                  = grid.Styles.Add(styleNameHeader);
            headStyle.TextAlign        = TextAlignEnum.CenterBottom;

            nameStyle                  = grid.Styles.Add(styleNameRight);
            nameStyle.TextAlign        = TextAlignEnum.RightCenter;

            CellStyle    passedStyle   = grid.Styles.Add(styleNamePassed);
            passedStyle.TextAlign      = TextAlignEnum.CenterCenter;
            passedStyle.BackColor      = System.Drawing.Color.DarkGreen;
            passedStyle.ForeColor      = System.Drawing.Color.White;

            CellStyle    failedStyle   = grid.Styles.Add(styleNameFailed);
            failedStyle.TextAlign      = TextAlignEnum.CenterCenter;
            failedStyle.BackColor      = System.Drawing.Color.Red;
            failedStyle.ForeColor      = System.Drawing.Color.White;

            CellStyle    notStyle      = grid.Styles.Add(styleNameNotQualified);
            notStyle.TextAlign         = TextAlignEnum.CenterCenter;
            notStyle.BackColor         = System.Drawing.Color.DarkGray;
            notStyle.ForeColor         = System.Drawing.Color.White;

            // currow tracks the last added row. With both sensors selected, RTD-1 takes rows 1 to
            // 11: title 1, captions 2, units 3, points 4 to 7, offset 8, slope 9, qualification
            // 10, separator 11. RTD-2 takes rows 12 to 21, for 22 rows in all including the fixed
            // row.
            int         currow = 0;

            if (Setup.RTD1Execute == true)
            {
                //
                // Row: RTD Title
                //
                grid.Rows.Add();
                currow++;
                // The title is merged across the six data columns, Resistor through Note, in a
                // single row.
                MergeCells(grid, currow, (int) RTDTestColIdEnum.Resistor, currow, (int) RTDTestColIdEnum.Note,
                           GetText(HKeyheadRTD1TestName), groupStyle);

                //
                // Row: Test Column Headers.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.Resistor]      = GetText(HKeyheadResistor);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, headStyle);

                grid[currow, (int) RTDTestColIdEnum.MeasTemperature] = GetText(HKeyheadMeasTemperature);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.MeasTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.RefTemperature]  = GetText(HKeyheadRefTemperature);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.RefTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.VerTemperature]  = GetText(HKeyheadVerTemperature);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.VerTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Error]         = GetText(HKeyheadError);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Error, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Note]          = GetText(HKeyheadNote);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Note, headStyle);

                // Double height gives the wrapped header captions room, since WordWrap is enabled
                // above.
                grid.Rows[currow].Height = 2 * grid.Rows[0].HeightDisplay;

                grid.Rows.Add();
                currow++;

                // Unit row: each column shows its collection's unit name in brackets. The name is
                // taken from the first entry because all four entries share one unit.
                grid[currow, (int) RTDTestColIdEnum.Resistor]      = "[" 
                                                                + RTD1Resistances[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, headStyle);

                grid[currow, (int) RTDTestColIdEnum.MeasTemperature] = "[" 
                                                                + RTD1Results[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.MeasTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.RefTemperature]  = "[" 
                                                                + RTD1RefTemperatures[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.RefTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.VerTemperature]  = "[" 
                                                                + RTD1VerTemperatures[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.VerTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Error]         = "[" + RTD1Errors[0].GetUnitName() + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Error, headStyle);

                // The note column has no unit, so its unit cell is blank.
                grid[currow, (int) RTDTestColIdEnum.Note]          = string.Format("{0}", string.Empty);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Note, headStyle);


                //
                // Row: RTD-1 Test Result.
                //
                for (int   i = 0; i < 4; i++)
                {
                    grid.Rows.Add();
                    currow++;

                    // Only the resistance is written now. The other four values get positions but
                    // stay blank until results arrive.
                    RTD1Resistances[i].Row                            = currow;
                    RTD1Resistances[i].Column                         = (int) RTDTestColIdEnum.Resistor;
                    grid[RTD1Resistances[i].Row, 
                         RTD1Resistances[i].Column]                    = RTD1Resistances[i].ToString();
                    
                    // The measured temperature shares the point's row, in the MeasTemperature
                    // column, where SaveCalibrationResult writes it.
                    RTD1Results[i].Row                                = currow;
                    RTD1Results[i].Column                             = (int) RTDTestColIdEnum.MeasTemperature;

                    RTD1RefTemperatures[i].Row                        = currow;
                    RTD1RefTemperatures[i].Column                     = (int) RTDTestColIdEnum.RefTemperature;

                    RTD1VerTemperatures[i].Row                        = currow;
                    RTD1VerTemperatures[i].Column                     = (int) RTDTestColIdEnum.VerTemperature;

                    RTD1Errors[i].Row                                 = currow;
                    RTD1Errors[i].Column                              = (int) RTDTestColIdEnum.Error;
                }

                //
                // Row: RTD-1 Offset.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.Resistor]         = GetText(HKeyheadRTD1Offset);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, nameStyle);

                RTD1Offset.Row                                     = currow;
                // Column 2 is the MeasTemperature column, so the offset value sits beside its
                // label in column 1.
                RTD1Offset.Column                                  = 2;


                //
                // Row: RTD-1 Slope.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.Resistor]         = GetText(HKeyheadRTD1Slope);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, nameStyle);

                RTD1Slope.Row                                      = currow;
                RTD1Slope.Column                                   = 2;


                //
                // Row: RTD-1 Qualification.
                //
                grid.Rows.Add();
                currow++;

                // The label sits in the VerTemperature column, just left of the qualification
                // value in the Error column.
                grid[currow, (int) RTDTestColIdEnum.VerTemperature] = GetText(HKeynameQualification);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.VerTemperature, nameStyle);

                RTD1Qualification.Row                              = currow;
                // The qualification cell starts as not qualified and is restyled by
                // ShowQualification.
                RTD1Qualification.Column                           = (int) RTDTestColIdEnum.Error; // Column E
                grid[RTD1Qualification.Row,
                     RTD1Qualification.Column]                     = GetText(HKeyqualificationNot);
                grid.SetCellStyle(RTD1Qualification.Row,
                                  RTD1Qualification.Column,
                                  notStyle);


                //
                // Row: Separator.
                //
                grid.Rows.Add();
                // An empty row separates RTD-1 from RTD-2. No separator row follows RTD-2.
                currow++;

            }
            // If only RTD-2 is selected, its section starts at row 1, because currow is still 0
            // here.
            if (Setup.RTD2Execute == true)
            {
                //
                // Row: RTD Title
                //
                grid.Rows.Add();
                currow++;
                MergeCells(grid, currow, (int) RTDTestColIdEnum.Resistor, currow, (int) RTDTestColIdEnum.Note,
                           GetText(HKeyheadRTD2TestName), groupStyle);

                //
                // Row: Test Column Headers.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.Resistor]      = GetText(HKeyheadResistor);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, headStyle);

                grid[currow, (int) RTDTestColIdEnum.MeasTemperature] = GetText(HKeyheadMeasTemperature);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.MeasTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.RefTemperature]  = GetText(HKeyheadRefTemperature);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.RefTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.VerTemperature]  = GetText(HKeyheadVerTemperature);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.VerTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Error]         = GetText(HKeyheadError);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Error, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Note]          = GetText(HKeyheadNote);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Note, headStyle);

                // Double height for the wrapped captions, as in the RTD-1 section.
                grid.Rows[currow].Height = 2 * grid.Rows[0].HeightDisplay;

                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.Resistor]      = "[" 
                                                                + RTD2Resistances[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, headStyle);

                grid[currow, (int) RTDTestColIdEnum.MeasTemperature] = "[" 
                                                                + RTD2Results[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.MeasTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.RefTemperature]  = "[" 
                                                                + RTD2RefTemperatures[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.RefTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.VerTemperature]  = "[" 
                                                                + RTD2VerTemperatures[0].GetUnitName() 
                                                                + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.VerTemperature, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Error]         = "[" + RTD2Errors[0].GetUnitName() + "]";
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Error, headStyle);

                grid[currow, (int) RTDTestColIdEnum.Note]          = string.Format("{0}", string.Empty);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Note, headStyle);

                //
                // Rows: RTD-2 Test Result
                //
                for (int   i = 0; i < 4; i++)
                {
                    grid.Rows.Add();
                    currow++;

                    // SaveCalibrationResult and SaveVerificationResult later write to the
                    // positions assigned here. When RTD-2 is not selected, these assignments never
                    // happen.
                    RTD2Resistances[i].Row                            = currow;
                    RTD2Resistances[i].Column                         = (int) RTDTestColIdEnum.Resistor;
                    grid[RTD2Resistances[i].Row, 
                         RTD2Resistances[i].Column]                    = RTD2Resistances[i].ToString();
                    
                    RTD2Results[i].Row                                = currow;
                    RTD2Results[i].Column                             = (int) RTDTestColIdEnum.MeasTemperature;

                    RTD2RefTemperatures[i].Row                        = currow;
                    RTD2RefTemperatures[i].Column                     = (int) RTDTestColIdEnum.RefTemperature;
                    
                    RTD2VerTemperatures[i].Row                        = currow;
                    RTD2VerTemperatures[i].Column                     = (int) RTDTestColIdEnum.VerTemperature;

                    RTD2Errors[i].Row                                 = currow;
                    RTD2Errors[i].Column                              = (int) RTDTestColIdEnum.Error;
                }

                //
                // Row: RTD-2 Offset.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.Resistor]         = GetText(HKeyheadRTD2Offset);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, nameStyle);

                RTD2Offset.Row                                     = currow;
                RTD2Offset.Column                                  = 2;


                //
                // Row: RTD-2 Slope.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, ((int) RTDTestColIdEnum.Resistor)]       = GetText(HKeyheadRTD2Slope);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.Resistor, nameStyle);

                RTD2Slope.Row                                      = currow;
                RTD2Slope.Column                                   = 2;


                //
                // Row: RTD-2 Qualification.
                //
                grid.Rows.Add();
                currow++;

                grid[currow, (int) RTDTestColIdEnum.VerTemperature] = GetText(HKeynameQualification);
                grid.SetCellStyle(currow, (int) RTDTestColIdEnum.VerTemperature, nameStyle);

                RTD2Qualification.Row                              = currow;
                RTD2Qualification.Column                           = (int) RTDTestColIdEnum.Error; // Column E
                grid[RTD2Qualification.Row,
                     RTD2Qualification.Column]                     = GetText(HKeyqualificationNot);
                grid.SetCellStyle(RTD2Qualification.Row,
                                  RTD2Qualification.Column,
                                  notStyle);

            }

            for (int col = 1; col < grid.Cols.Count; col++)
            {
                // Fixed header letters follow spreadsheet style: column 1 becomes 'A' because 64 +
                // 1 is the code for 'A'.
                grid[0, col]                    = (char) (64 + col);
                grid.Cols[col].TextAlignFixed   = TextAlignEnum.CenterCenter;
            }

            for (int row = 1; row < grid.Rows.Count; row++)
            {
                // Fixed row numbers count from 1 to match spreadsheet row labels.
                grid[row, 0]                    = row;
            }
        
            // Run after all text is in place, so the widths fit the longest caption, unit or
            // resistance.
            grid.AutoSizeCols();
        }
        
        /// <summary>
        /// Stops the timer and marks the state first, so handlers of OnCommError see ComError.
        /// </summary>
        private void RaiseOnCommError(WSD9AsyncCommEventArgs e)
        {
            this.Timer.Stop();
            this.State = RTDCalStateEnum.ComError;
            if (OnCommError != null)
            {
                OnCommError(this, e);
            }
        }

        /// <summary>
        /// Start and Abort are mutually exclusive. Progress widgets are shown only while
        /// initializing or running.
        /// </summary>
        private void HandleButtons()
        {
            bool    boOn = false;

            // Finished and ComError are not listed, so they fall to the default branch and make
            // Start available again.
            switch (State)
            {
                case RTDCalStateEnum.Initializing:
                case RTDCalStateEnum.Running:
                    boOn = true;
                    break;

                case RTDCalStateEnum.Idle:
                case RTDCalStateEnum.AbortedByUser:
                default:
                    boOn = false;
                    break;
            }

            // The Start and Abort buttons are always in opposite states, and the progress widgets
            // follow the Abort button.
            TestForm.AbortButton.Enabled           = boOn;
            TestForm.StartButton.Enabled           = !boOn;

            TestForm.ProgressBar.Visible           = boOn;
            TestForm.ProgressLabel.Visible         = boOn;
        }

        /// <summary>
        /// Returns false instead of throwing if the range cannot be set, for example when the
        /// indexes are out of bounds.
        /// </summary>
        bool MergeCells(
            C1FlexGrid   grid,
            int          row1,
            int          col1,
            int          row2,
            int          col2,
            object       value,
            CellStyle    style)
        {
            bool    boResult = false;

            try
            {
                // Both corners are grid coordinates. The callers pass one row, so the range is a
                // single row spanning several columns.
                CellRange     range  = grid.GetCellRange(row1, col1, row2, col2);

                range.Data           = value;
                range.Style          = style;

                // Merging is allowed only on this row, so other rows with equal neighbouring
                // values do not merge under AllowMergingEnum.Free.
                grid.Rows[row1].AllowMerging = true;

                boResult             = true;
            }
            catch (Exception)
            {
                boResult             = false;
            }

            return boResult;
        }
        
        private void  StartCalibrationDataLogger()
        {
            // Entered from a slope write callback, once the identity offset and slope have been
            // written to the transmitter.
            this.State = RTDCalStateEnum.Running;

            // With a single item id, channel 0 of the samples is the selected temperature, which
            // is what SaveCalibrationResult reads.
            int[]          items  = new int[1];

            if (this.CalibrationMode == RTDCalModeEnum.RTD1Test)
            {
                items[0]     = itmIDTxmTemperature1;
                // Control value 1 selects the first reference resistor. SaveCalibrationResult
                // increments it for each following point.
                Setup.SimRtd1Control.BaseValue  = 1;
                // Current is checked for null, so a collection with no current entry leaves the
                // grid selection unchanged. Otherwise the row of the first point is selected.
                if (RTD1Results.Current != null)
                {
                    TestForm.ReportSheet.Row  = RTD1Results.Current.Row;
                }
            }
            else
            {
                items[0]     = itmIDTxmTemperature2;
                Setup.SimRtd2Control.BaseValue  = 1;
                if (RTD2Results.Current != null)
                {
                    TestForm.ReportSheet.Row  = RTD2Results.Current.Row;
                }
            }

            // A new logger is created each time a sensor's calibration starts. The RTD-1 logger's
            // handlers were detached after its last point, so only the new logger reports here.
            CalibrationDataLogger                   
                                      = CreateDataLogger(items);
            // Only the sensor channels are initialized for this logger.
            CalibrationDataLogger.InitializationMode = WSD9SimDataLogger.DlogInitModeEnum.RTD12Only;
            AttachCalibrationDataLoggerEvents();

            // Points arrive through the OnFinished handler, which calls SaveCalibrationResult and
            // restarts this same logger for each following point.
            CalibrationDataLogger.Start();

            HandleButtons();
        }

        private  WSD9SimDataLogger  CreateDataLogger(int[] items)
        {
            WSD9SimDataLogger  dataLogger = null;

            // The second logger argument is capped at 5. For durations under 5 seconds the whole
            // duration is used, for example 3 seconds passes 3.
            int    iTotalDuration = (int) Setup.TestDuration.TotalSeconds;

            if (iTotalDuration < 5)
            {
                // The same construction serves calibration and verification. Setup.TestDuration is
                // passed as given.
                dataLogger = new WSD9SimDataLogger(Simulator, Transmitter, items,
                                                   Setup.TestDuration, Localizer, iTotalDuration);
            }
            else
            {
                dataLogger = new WSD9SimDataLogger(Simulator, Transmitter, items, 
                                                   Setup.TestDuration, Localizer, 5);
            }

            return dataLogger;
        }

        /// <summary>
        /// Subscribes to every event of the current CalibrationDataLogger. It must run after the
        /// logger is created and before Start. DetachCalibrationDataLoggerEvents removes the same
        /// five handlers.
        /// </summary>
        private void AttachCalibrationDataLoggerEvents()
        {
            CalibrationDataLogger.OnAbortedByUser 
                      += new WSD9SimDataLogger.OnAbortedByUserEventHandler(this.CalibrationDataLogger_OnAbortedByUser);
            CalibrationDataLogger.OnCommError 
                      += new WSD9SimDataLogger.OnCommErrorEventHandler(this.CalibrationDataLogger_OnCommError);
            CalibrationDataLogger.OnFinished 
                      += new WSD9SimDataLogger.OnFinishedEventHandler(this.CalibrationDataLogger_OnFinished);
            CalibrationDataLogger.OnStarted 
                      += new WSD9SimDataLogger.OnStartedEventHandler(this.CalibrationDataLogger_OnStarted);
            CalibrationDataLogger.OnUpdated 
                      += new WSD9SimDataLogger.OnUpdatedEventHandler(this.CalibrationDataLogger_OnUpdated);
        }

        /// <summary>
        /// Removes the five handlers added above. It has no null check, so its callers either test
        /// CalibrationDataLogger or call it while a calibration logger is set.
        /// </summary>
        private void DetachCalibrationDataLoggerEvents()
        {
            CalibrationDataLogger.OnAbortedByUser 
                      -= new WSD9SimDataLogger.OnAbortedByUserEventHandler(this.CalibrationDataLogger_OnAbortedByUser);
            CalibrationDataLogger.OnCommError 
                      -= new WSD9SimDataLogger.OnCommErrorEventHandler(this.CalibrationDataLogger_OnCommError);
            CalibrationDataLogger.OnFinished 
                      -= new WSD9SimDataLogger.OnFinishedEventHandler(this.CalibrationDataLogger_OnFinished);
            CalibrationDataLogger.OnStarted 
                      -= new WSD9SimDataLogger.OnStartedEventHandler(this.CalibrationDataLogger_OnStarted);
            CalibrationDataLogger.OnUpdated 
                      -= new WSD9SimDataLogger.OnUpdatedEventHandler(this.CalibrationDataLogger_OnUpdated);
        }

        /// <summary>
        /// Handles one finished calibration point. It stores the average and writes it and its
        /// reference to the grid. It then restarts the logger for the next point, or after the last
        /// point fits the coefficients and chooses between verification, RTD-2 and finishing.
        /// </summary>
        private  bool  SaveCalibrationResult(WSD9Samples samples)
        {
            bool    boResult = false;

            // An empty or missing sample set stores nothing and does not restart the logger, so
            // the sequence stops at this point.
            if (samples == null || samples.Count == 0)
            {
                return boResult;
            }

            WSD9FPValues    results    = null;
            WSD9FPValues    refTemps   = null;
            WSD9FPValue     offset     = null;
            WSD9FPValue     slope      = null;
            string[]        notes      = null;

            string          offsetName = "?";
            string          slopeName  = "?";

            WSD9Item        offsetItem = null;
            WSD9Item        slopeItem  = null;

            // The mode picks which sensor's collections and Setup items the rest of the method
            // uses. Start or StartRTD2 sets CalibrationMode before the logger runs.
            switch (this.CalibrationMode)
            {
                case RTDCalModeEnum.RTD1Test:
                    results              = RTD1Results;
                    refTemps             = RTD1RefTemperatures;
                    offset               = RTD1Offset;
                    slope                = RTD1Slope;
                    offsetName           = this.GetText(HKeyheadRTD1Offset);
                    slopeName            = this.GetText(HKeyheadRTD1Slope);
                    offsetItem           = Setup.TxmRtd1Offset;
                    slopeItem            = Setup.TxmRtd1Slope;
                    notes                = RTD1Notes;
                    break;

                case RTDCalModeEnum.RTD2Test:
                    results              = RTD2Results;
                    refTemps             = RTD2RefTemperatures;
                    offset               = RTD2Offset;
                    slope                = RTD2Slope;
                    offsetName           = this.GetText(HKeyheadRTD2Offset);
                    slopeName            = this.GetText(HKeyheadRTD2Slope);
                    offsetItem           = Setup.TxmRtd2Offset;
                    slopeItem            = Setup.TxmRtd2Slope;
                    notes                = RTD2Notes;
                    break;

                case RTDCalModeEnum.None:
                default:
                    results              = null;
                    refTemps             = null;
                    offset               = null;
                    slope                = null;
                    offsetName           = "?";
                    slopeName            = "?";
                    offsetItem           = null;
                    slopeItem            = null;
                    notes                = null;
                    break;
            }

            // Any collection left null by an unknown mode stops processing here, before it could
            // be dereferenced.
            if (results == null  ||  refTemps == null  ||  offset == null  ||  slope == null  ||  notes == null)
            {
                return boResult;
            }

            // Statistics are taken for channel 0 only, because the logger was created with a
            // single item id.
            WSD9Statistics  stats      = samples.GetStatistics(0);

            if (stats == null)
            {
                // Without statistics nothing is stored and the logger is not restarted, so the run
                // stays at this point, as it does with empty samples.
                return boResult;
            }

            // Average becomes the measured point, while range and standard deviation only feed the
            // note text. Both are formatted in the temperature-error dimension so they show as
            // differences, not absolute temperatures.
            results.Current.Value      = stats.Average;
            // valError is a scratch value reused first for the range and then for the standard
            // deviation. Each is formatted before the next assignment overwrites it.
            WSD9FPValue     valError   = new WSD9FPValue(Transmitter,
                                                         WSD9RTDCalibration.defDimTemperatureError,
                                                         results.Current.Unit,
                                                         results.Current.Decimals);
            valError.Value             = stats.Range;
            string          strError   = valError.ToString();
            valError.Value             = stats.StdDev;
            string          strStdDev  = valError.ToString();

            // The note is stored by point index, so ShowTestData and the spreadsheet export can
            // show it again on the same row.
            notes[results.CurrentIndex] 
                                       = string.Format(this.GetText(WSD9RTDCalibration.HKeyformatNote),
                                                       strError, strStdDev, valError.GetUnitName()); 

            C1FlexGrid      grid       = this.TestForm.ReportSheet;
            // The measured and reference temperatures share the measured point's row. The
            // reference value is written here, not in CreateReportSheet.
            grid[results.Current.Row, results.Current.Column]
                                       = results.Current.ToString();
            grid[results.Current.Row, refTemps.Current.Column]
                                       = refTemps.Current.ToString();
            grid[results.Current.Row, (int) RTDTestColIdEnum.Note]
                                       = notes[results.CurrentIndex];

            // Both indexes must move together. The next reference temperature, progress text and
            // grid row all depend on Current matching across the collections.
            results.CurrentIndex++;
            refTemps.CurrentIndex++;

            // While points remain, the simulator control value is raised by one to select the next
            // reference resistor, and the same logger is restarted. Clearing the samples first
            // keeps each point's average free of earlier data.
            if (results.CurrentIndex < results.Count)
            {
                samples.Clear();

                if (this.CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    // The control value counts from 1, set by StartCalibrationDataLogger, so after
                    // point index i is saved it becomes i + 2, which selects the resistor for
                    // index i + 1.
                    int    value = WSD9Utility.lsCInt(Setup.SimRtd1Control.BaseValue.ToString());

                    value++;

                    Setup.SimRtd1Control.BaseValue = value;
                    if (RTD1Results.Current != null)
                    {
                        TestForm.ReportSheet.Row  = RTD1Results.Current.Row;
                    }

                    // Restarting the same logger reuses its attached handlers, so the next
                    // OnFinished comes back into this method at the next index.
                    this.CalibrationDataLogger.Start();

                    HandleButtons();
                }
                else if (this.CalibrationMode == RTDCalModeEnum.RTD2Test)
                {
                    int    value = WSD9Utility.lsCInt(Setup.SimRtd2Control.BaseValue.ToString());

                    value++;

                    // The RTD-2 branch repeats the RTD-1 steps with the second simulator control
                    // and the RTD-2 collections.
                    Setup.SimRtd2Control.BaseValue = value;
                    if (RTD2Results.Current != null)
                    {
                        TestForm.ReportSheet.Row  = RTD2Results.Current.Row;
                    }

                    this.CalibrationDataLogger.Start();

                    HandleButtons();
                }
            }
            else
            {
                // After the last point, the calibration logger's events are detached first, so a
                // late finish from it cannot store a fifth point past the end of the collections.
                this.DetachCalibrationDataLoggerEvents();

                // The coefficients are written into Setup items and into the grid before
                // subscribers see them, so a handler that downloads them sends the fitted values.
                this.CalculateCoefficients();
                // The offset and slope cells are in column 2 of the rows that CreateReportSheet
                // assigned.
                grid[offset.Row, offset.Column]  
                                       = offset.ToString();
                grid[slope.Row, slope.Column]  
                                       = slope.ToString();

                bool    isDownloaded   = false;

                if (OnConstantsCalculated != null)
                {
                    SimRtdConstantsEventArgs    args 
                                           = new SimRtdConstantsEventArgs();
                    
                    // Both the raw double and the formatted text are sent, together with the Setup
                    // items, so a subscriber can show the constants and also write them to the
                    // transmitter.
                    args.OffsetBaseValue = offset.Value;
                    args.OffsetName      = offsetName;
                    args.OffsetValue     = offset.ToString();
                    args.OffsetItem      = offsetItem;

                    args.SlopeBaseValue  = slope.Value;
                    args.SlopeName       = slopeName;
                    args.SlopeValue      = slope.ToString();
                    args.SlopeItem       = slopeItem;

                    if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                    {
                        // The correlation of the sensor just fitted. The None branch sends 0.
                        args.Correlation     = RTD1Correlation;
                    }
                    else if (CalibrationMode == RTDCalModeEnum.RTD2Test)
                    {
                        args.Correlation     = RTD2Correlation;
                    }
                    else
                    {
                        args.Correlation     = 0.0;
                    }

                    // ConstantsDownloaded and Cancel are outputs. They start false and are read
                    // back after the event returns.
                    args.ConstantsDownloaded = false;

                    args.Cancel          = false;

                    OnConstantsCalculated(this, args);

                    // A subscriber setting Cancel aborts the whole run, including any RTD-2 pass
                    // that is still pending.
                    if (args.Cancel)
                    {
                        // Abort detaches both loggers and raises OnAbortedByUser, so nothing more
                        // is measured.
                        Abort();
                        boResult    = false;
                        return boResult;
                    }

                    isDownloaded         = args.ConstantsDownloaded;
                }
                
                // Verification only runs if a subscriber reports the constants as downloaded. With
                // no subscriber, it is always skipped.
                if (isDownloaded == true)
                {
                    // Verification measures with the coefficients just computed. The calibration
                    // logger stays detached.
                    StartVerificationDataLogger();
                }
                else
                {
                    // When RTD-1 finishes without verification and RTD-2 is selected, the run
                    // moves on to RTD-2 instead of finishing.
                    bool    callingStartRTD2 = true;
                    // Only RTD-1 can chain to RTD-2. After RTD-2, the run always finishes here.
                    if (this.CalibrationMode == RTDCalModeEnum.RTD1Test  &&  this.Setup.RTD2Execute)
                    {
                        this.StartRTD2();
                        callingStartRTD2 = false;
                    }
                    if (callingStartRTD2)
                    {
                        // Guarded against null, so it does nothing when no verification logger has
                        // been created.
                        DetachVerificationDataLoggerEvents();
                        if (OnFinished != null)
                        {
                            OnFinished(this, new SimRtdCalibrationEventArgs(100, 100));
                        }
                        // State is set after OnFinished, so finished-event handlers still see
                        // Running.
                        State = RTDCalStateEnum.Finished;
                        HandleButtons();
                    }
                }
            }

            return boResult;
        }

        /// <summary>
        /// Handles one finished verification point the way SaveCalibrationResult handles a
        /// calibration point, but stores the reading as the verified temperature and computes the
        /// signed error against the reference. After the fourth point it qualifies the sensor and
        /// either starts RTD-2 or finishes. It returns true once a point has been stored.
        /// </summary>
        private  bool   SaveVerificationResult(WSD9Samples samples)
        {
            bool    boResult = false;

            // Empty samples stop the sequence without advancing, as in SaveCalibrationResult.
            if (samples == null || samples.Count == 0)
            {
                return boResult;
            }

            WSD9FPValues    refTemps   = null;
            WSD9FPValues    results    = null;
            WSD9FPValues    errors     = null;
            string[]        notes      = null;

            switch (CalibrationMode)
            {
                case RTDCalModeEnum.RTD1Test:
                    refTemps             = RTD1RefTemperatures;
                    results              = RTD1VerTemperatures;
                    errors               = RTD1Errors;
                    notes                = RTD1Notes;
                    break;

                case RTDCalModeEnum.RTD2Test:
                    refTemps             = RTD2RefTemperatures;
                    results              = RTD2VerTemperatures;
                    errors               = RTD2Errors;
                    notes                = RTD2Notes;
                    break;

                case RTDCalModeEnum.None:
                default:
                    refTemps             = null;
                    results              = null;
                    errors               = null;
                    notes                = null;
                    break;
            }

            // refTemps is not part of this null check. In both known modes it is set together with
            // the others.
            if (results == null  ||  errors == null  ||  notes == null)
            {
                return boResult;
            }

            // Channel 0 is the single temperature item the verification logger was created with.
            WSD9Statistics  stats      = samples.GetStatistics(0);

            if (stats == null)
            {
                return boResult;
            }
            
            results.Current.Value      = stats.Average;
            WSD9FPValue     valError   = new WSD9FPValue(Transmitter,
                                                         WSD9RTDCalibration.defDimTemperatureError,
                                                         results.Current.Unit,
                                                         results.Current.Decimals);
            valError.Value             = stats.Range;
            string          strError   = valError.ToString();
            valError.Value             = stats.StdDev;
            string          strStdDev  = valError.ToString();
            notes[results.CurrentIndex] 
                                       = string.Format(this.GetText(WSD9RTDCalibration.HKeyformatNote),
                                                       strError, strStdDev, valError.GetUnitName()); 

            // Error is verified reading minus reference: positive means the transmitter reads
            // high. This must be computed before refTemps advances.
            errors.Current.Value       = results.Current.Value - refTemps.Current.Value;

            // Example: a verified reading of 100.3 against a reference of 100.0 gives an error of
            // 0.3, written in the Error column of that point's row.
            C1FlexGrid      grid       = this.TestForm.ReportSheet;
            grid[results.Current.Row, results.Current.Column]
                                       = results.Current.ToString();
            grid[errors.Current.Row, errors.Current.Column]
                                       = errors.Current.ToString();
            // The notes array is the one calibration filled, indexed the same way, so the
            // verification note replaces the calibration note both in the array and in the grid's
            // Note column.
            grid[results.Current.Row, (int) RTDTestColIdEnum.Note]
                                       = notes[results.CurrentIndex];

            // All three verification indexes advance together, so error, reference and
            // verification stay on the same row.
            refTemps.CurrentIndex++;
            results.CurrentIndex++;
            errors.CurrentIndex++;

            // Four points in all: after the fourth save, CurrentIndex reaches Count and the else
            // branch finishes the sensor.
            if (results.CurrentIndex < results.Count)
            {
                samples.Clear();

                if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    // The control value counts on from 1, as in calibration: after point i is
                    // saved it becomes i + 2.
                    int    value = WSD9Utility.lsCInt(Setup.SimRtd1Control.BaseValue.ToString());

                    value++;

                    Setup.SimRtd1Control.BaseValue  = value;
                    if (RTD1RefTemperatures.Current != null)
                    {
                        // The grid selection follows the reference row of the next verification
                        // point.
                        this.TestForm.ReportSheet.Row  = RTD1RefTemperatures.Current.Row;
                    }
                }
                else
                {
                    int    value = WSD9Utility.lsCInt(Setup.SimRtd2Control.BaseValue.ToString());

                    value++;

                    Setup.SimRtd2Control.BaseValue  = value;
                    if (RTD2RefTemperatures.Current != null)
                    {
                        this.TestForm.ReportSheet.Row  = RTD2RefTemperatures.Current.Row;
                    }
                }

                // The control value was reset to 1 in StartVerificationDataLogger, so verification
                // steps through the same resistors in the same order as calibration.
                VerificationDataLogger.Start();

                HandleButtons();
            }
            else
            {
                bool    finalize = true;

                // RTD-1 is qualified here because StartRTD2 switches CalibrationMode, and after
                // that this branch could not reach RTD-1 any more.
                if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    // Qualify decides from the mean of the four errors, and ShowQualification then
                    // restyles the qualification cell to match.
                    Qualify(RTD1Errors, RTD1Qualification);
                    ShowQualification(RTD1Qualification);
                    if (Setup.RTD2Execute == true)
                    {
                        StartRTD2();
                        finalize = false;
                    }
                }
                if (finalize == true)
                {
                    // After a chained RTD-2 pass, CalibrationMode is RTD2Test, so only RTD-2 is
                    // qualified here. RTD-1 was qualified before StartRTD2 was called.
                    if (CalibrationMode == RTDCalModeEnum.RTD2Test)
                    {
                        Qualify(RTD2Errors, RTD2Qualification);
                        ShowQualification(RTD2Qualification);
                    }

                    DetachVerificationDataLoggerEvents();
                    if (OnFinished != null)
                    {
                        OnFinished(this, new SimRtdCalibrationEventArgs(100, 100));
                    }
                    State = RTDCalStateEnum.Finished;
                    HandleButtons();
                }
            }

            boResult = true;

            return boResult;
        }

        /// <summary>
        /// Sets the qualification to Passed or Failed from the signed errors and returns the same
        /// value as an enum. Example: with ErrorLimit 0.5 and errors of 0.2, 0.4, -0.1 and 0.3, the
        /// mean is 0.2, so the sensor passes.
        /// </summary>
        private TestQualifyingEnum Qualify(WSD9FPValues errors, WSD9FPValue qualification)
        {
            // Passes when the mean of the four signed errors is within the limit, compared as
            // magnitudes. Errors of opposite sign cancel out, for example +3 and -3 average to 0.
            if (Math.Abs(errors.GetStatistics().Average) <= Math.Abs(Setup.ErrorLimit.Value))
            {
                qualification.Value  = (int) TestQualifyingEnum.Passed;
            }
            else
            {
                qualification.Value  = (int) TestQualifyingEnum.Failed;
            }
            // Read back from the stored double, so the returned value matches what
            // ShowQualification will show.
            return (TestQualifyingEnum) (int) qualification.Value;
        }

        /// <summary>
        /// Qualifies a sensor that has no verification readings by checking each calibration
        /// reading against its reference. Example: errors of 2 and then 12 fail at the second
        /// point, and the third and fourth error values keep what they held before.
        /// </summary>
        private TestQualifyingEnum QualifyFunctionalTest(WSD9FPValues refTemperatures, WSD9FPValues results, WSD9FPValues errors, WSD9FPValue qualification)
        {
            // Starts as passed and fails on the first point whose absolute error exceeds
            // TEMPERATURE_ERROR_RANGE. After that break, later errors are left uncomputed.
            qualification.Value    = (int) TestQualifyingEnum.Passed;

            for (int i = 0; i < results.Count; i++)
            {
                // Uses the calibration readings, not the verification readings, since no
                // verification logger ran on this path.
                errors[i].Value   = results[i].Value - refTemperatures[i].Value;

                // Only an absolute error above the range fails. An error of exactly 10 still
                // passes.
                if (Math.Abs(errors[i].Value) > WSD9RTDCalibration.TEMPERATURE_ERROR_RANGE)
                {
                    qualification.Value  = (int) TestQualifyingEnum.Failed;
                    break;
                }
            }
            
            return (TestQualifyingEnum) (int) qualification.Value;
        }

        /// <summary>
        /// Fits one sensor's four measured temperatures to its reference temperatures. It stores
        /// offset, slope and correlation both in the Setup items that OnConstantsCalculated hands
        /// to subscribers and in the display values. Returns true when a sensor mode is set.
        /// </summary>
        private bool CalculateCoefficients()
        {
            bool  boResult  = false;

            // Fits the measured temperatures as x against the reference temperatures as y, so the
            // offset and slope map a transmitter reading onto the reference scale.
            WSD9StatisticsXY   stats = new WSD9StatisticsXY();

            if (this.CalibrationMode == RTDCalModeEnum.RTD1Test)
            {
                // Uses all Count points of the calibration readings, so every point must have been
                // measured before the fit.
                for (int   i = 0; i < RTD1Results.Count; i++)
                {
                    stats.Add(RTD1Results[i].Value, RTD1RefTemperatures[i].Value);
                }

                // Example: if every reading is 0.5 above its reference, a straight-line fit gives
                // slope 1 and offset -0.5, which maps each reading back onto its reference.
                stats.Finish();

                // offset
                Setup.TxmRtd1Offset.BaseValue    = stats.Offset;
                // The Setup item and the display value receive the same offset. The Setup item is
                // what the OnConstantsCalculated arguments point to.
                RTD1Offset.Value                 = stats.Offset;

                // slope
                Setup.TxmRtd1Slope.BaseValue     = stats.Slope;
                RTD1Slope.Value                  = stats.Slope;

                // The correlation is sent with OnConstantsCalculated so a subscriber can judge the
                // fit.
                RTD1Correlation                  = stats.Correlation;
                
                boResult                         = true;
            }
            else if (this.CalibrationMode == RTDCalModeEnum.RTD2Test)
            {
                for (int   i = 0; i < RTD2Results.Count; i++)
                {
                    stats.Add(RTD2Results[i].Value, RTD2RefTemperatures[i].Value);
                }

                stats.Finish();

                // offset
                Setup.TxmRtd2Offset.BaseValue    = stats.Offset;
                RTD2Offset.Value                 = stats.Offset;

                // slope
                Setup.TxmRtd2Slope.BaseValue     = stats.Slope;
                RTD2Slope.Value                  = stats.Slope;

                 RTD2Correlation = stats.Correlation;
                
                boResult                         = true;

            }
            else
            {
                // With no mode set, every coefficient, slope included, is written as zero and
                // false is returned.
                Setup.TxmRtd1Offset.BaseValue    = 0;
                RTD1Offset.ToBaseUnit(0);

                Setup.TxmRtd1Slope.BaseValue     = 0;
                RTD1Slope.ToBaseUnit(0);

                RTD1Correlation                  = 0;

                Setup.TxmRtd2Offset.BaseValue    = 0;
                RTD2Offset.ToBaseUnit(0);

                Setup.TxmRtd2Slope.BaseValue     = 0;
                RTD2Slope.ToBaseUnit(0);

                RTD2Correlation                  = 0;
                
                boResult                         = false;
            }

            return  boResult;
        }

        /// <summary>
        /// Returns the temperature in degree celsius according to the RTD resistance value.
        /// </summary>
        /// <param name="resistance">The RTD resistance value. </param>
        /// <returns>Temperature in degree celsius. </returns>
        private double GetTemperature(double resistance)
        {
            // Inverts a quadratic resistance model around a 100 ohm zero point in one pass: the
            // first-order temperature (R - 100) is used inside the divisor as the estimate.
            // Example: 138.5 ohm gives 38.5 / (0.39058539 - 0.000145 * 38.5), which is 38.5 /
            // 0.38500, or about 100.0 degrees. Below 100 ohm the result is negative.
            double        temperature = resistance - 100;     // Taking away 100 ohms equivalent to 0 degree celsius.
            // The divisor uses the first-order estimate, not the final temperature, so the result
            // is a single-step approximation and does not iterate to convergence.
            temperature /= 0.39058539 + -0.000145 * temperature;

            // Example: 80 ohm gives -20 / (0.39058539 + 0.0029), about -50.8 degrees, and exactly
            // 100 ohm gives 0.
            return temperature;
        }

        /// <summary>
        /// Starts the verification pass for the current sensor. When the dialog timeout setting is
        /// zero or less, it instead qualifies at once from the calibration readings and then chains
        /// RTD-2 or finishes the run.
        /// </summary>
        private  void  StartVerificationDataLogger()
        {
            this.State = RTDCalStateEnum.Running;

            int[]        items = new int[1];

            if (this.CalibrationMode == RTDCalModeEnum.RTD1Test)
            {
                items[0]     = itmIDTxmTemperature1;

                // The control value goes back to 1, so verification replays the resistors from the
                // first one.
                Setup.SimRtd1Control.BaseValue  = 1;
                // Indexes are rewound because calibration left them at Count.
                RTD1RefTemperatures.CurrentIndex = 0;
                RTD1Errors.CurrentIndex          = 0;
                RTD1VerTemperatures.CurrentIndex    = 0;
            }
            else
            {
                items[0]     = itmIDTxmTemperature2;

                Setup.SimRtd2Control.BaseValue  = 1;
                RTD2RefTemperatures.CurrentIndex = 0;
                RTD2Errors.CurrentIndex          = 0;
                RTD2VerTemperatures.CurrentIndex    = 0;
            }

            // A timeout of zero or less skips the timed verification and instead qualifies from
            // the calibration readings against the fixed error range.
            if (this.TestForm.TransmitterTests.Settings.TxmTesterDialogTimeout > 0)
            {
                // The verification logger is separate from the calibration logger. Its handlers
                // are the Verification methods, which save through SaveVerificationResult.
                this.VerificationDataLogger     
                                      = CreateDataLogger(items);
                VerificationDataLogger.InitializationMode = WSD9SimDataLogger.DlogInitModeEnum.RTD12Only;
                AttachVerificationDataLoggerEvents();

                VerificationDataLogger.Start();
            }
            else
            {
                if (this.CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    // Errors are computed from the calibration readings against the references,
                    // using the fixed range of 10 instead of ErrorLimit.
                    QualifyFunctionalTest(RTD1RefTemperatures, RTD1Results, RTD1Errors, RTD1Qualification);
                    ShowQualification(RTD1Qualification);
                    // QualifyFunctionalTest stores the errors only in the values, so they are
                    // written to the grid here.
                    ShowFPValues(RTD1Errors);
                    if (this.Setup.RTD2Execute)
                    {
                        this.StartRTD2();
                        // Returns before the finishing block, so OnFinished is not raised while
                        // RTD-2 runs.
                        HandleButtons();
                        return;
                    }
                }
                else
                {
                    QualifyFunctionalTest(RTD2RefTemperatures, RTD2Results, RTD2Errors, RTD2Qualification);
                    ShowQualification(RTD2Qualification);
                    ShowFPValues(RTD2Errors);
                }
 
                // Null-guarded, so it does nothing when no verification logger was ever created on
                // this path.
                DetachVerificationDataLoggerEvents();
                if (OnFinished != null)
                {
                    OnFinished(this, new SimRtdCalibrationEventArgs(100, 100));
                }
                State = RTDCalStateEnum.Finished;
            }

            // Makes Start available again when the run finished here. While a verification logger
            // runs, Abort stays enabled.
            HandleButtons();
        }

        /// <summary>
        /// Null-guarded, unlike the calibration pair. Attach and Detach for verification both do
        /// nothing while no verification logger has been created.
        /// </summary>
        private void AttachVerificationDataLoggerEvents()
        {
            if (this.VerificationDataLogger != null)
            {
                this.VerificationDataLogger.OnAbortedByUser 
                          += new WSD9SimDataLogger.OnAbortedByUserEventHandler(this.VerificationDataLogger_OnAbortedByUser);
                this.VerificationDataLogger.OnCommError 
                          += new WSD9SimDataLogger.OnCommErrorEventHandler(this.VerificationDataLogger_OnCommError);
                this.VerificationDataLogger.OnFinished 
                          += new WSD9SimDataLogger.OnFinishedEventHandler(this.VerificationDataLogger_OnFinished);
                this.VerificationDataLogger.OnStarted 
                          += new WSD9SimDataLogger.OnStartedEventHandler(this.VerificationDataLogger_OnStarted);
                this.VerificationDataLogger.OnUpdated 
                          += new WSD9SimDataLogger.OnUpdatedEventHandler(this.VerificationDataLogger_OnUpdated);
            }
        }

        private void DetachVerificationDataLoggerEvents()
        {
            if (this.VerificationDataLogger != null)
            {
                this.VerificationDataLogger.OnAbortedByUser 
                          -= new WSD9SimDataLogger.OnAbortedByUserEventHandler(this.VerificationDataLogger_OnAbortedByUser);
                this.VerificationDataLogger.OnCommError 
                          -= new WSD9SimDataLogger.OnCommErrorEventHandler(this.VerificationDataLogger_OnCommError);
                this.VerificationDataLogger.OnFinished 
                          -= new WSD9SimDataLogger.OnFinishedEventHandler(this.VerificationDataLogger_OnFinished);
                this.VerificationDataLogger.OnStarted 
                          -= new WSD9SimDataLogger.OnStartedEventHandler(this.VerificationDataLogger_OnStarted);
                this.VerificationDataLogger.OnUpdated 
                          -= new WSD9SimDataLogger.OnUpdatedEventHandler(this.VerificationDataLogger_OnUpdated);
            }
        }
 
        /// <summary>
        /// Redraws every stored value, note, coefficient and qualification of both sensors at their
        /// grid positions. The helpers write only to positions inside the grid bounds. Always
        /// returns true.
        /// </summary>
        public bool ShowTestData()
        {
            ShowFPValues(RTD1Resistances);
            ShowFPValues(RTD1Results);
            ShowFPValues(RTD1RefTemperatures);
            ShowFPValues(RTD1VerTemperatures);
            ShowFPValues(RTD1Errors);
            ShowFPNotes(RTD1Notes, RTD1Resistances, (int) RTDTestColIdEnum.Note);
            // Offset and slope are given the Note column, so a non-empty Note on those values is
            // shown beside them.
            ShowFPValue(RTD1Offset, (int) RTDTestColIdEnum.Note);
            ShowFPValue(RTD1Slope, (int) RTDTestColIdEnum.Note);
            ShowQualification(RTD1Qualification);

            ShowFPValues(RTD2Resistances);
            ShowFPValues(RTD2Results);
            ShowFPValues(RTD2RefTemperatures);
            ShowFPValues(RTD2VerTemperatures);
            ShowFPValues(RTD2Errors);
            ShowFPNotes(RTD2Notes, RTD2Resistances, (int) RTDTestColIdEnum.Note);
            ShowFPValue(RTD2Offset, (int) RTDTestColIdEnum.Note);
            ShowFPValue(RTD2Slope, (int) RTDTestColIdEnum.Note);
            ShowQualification(RTD2Qualification);

            return true;
        }

        /// <summary>
        /// Writes each value of a collection to its own cell, with an optional note column. The
        /// default of -1 means no note, because ShowFPNote rejects negative columns.
        /// </summary>
        private bool ShowFPValues(WSD9FPValues values, int noteColumn = -1)
        {
            bool    result    = false;

            if (values != null  &&  values.Count > 0)
            {
                foreach (WSD9FPValue value in values)
                {
                    ShowFPValue(value, noteColumn);
                }
                // Writing each value leaves the display index reset to the first point.
                values.CurrentIndex     = 0;

                result              = true;
            }

            return result;
        }

        /// <summary>
        /// Writes the notes array into one column, pairing note i with the row of values[i].
        /// </summary>
        private bool  ShowFPNotes(string[] notes, WSD9FPValues values, int column)
        {
            bool   result = false;

            C1FlexGrid  grid = TestForm.ReportSheet;

            if (grid == null)
            {
                return result;
            }

            if (notes != null  &&  notes.Length > 0  &&  values != null  &&  values.Count > 0)
            {
                int     index = 0;

                // Assumes values has at least as many entries as notes; both are built with four.
                foreach (string note in notes)
                {
                    WSD9FPValue  value =  values[index++];

                    // Out-of-range positions are skipped silently, which covers sensors not laid
                    // out on the grid, whose Row and Column stay unset.
                    if (value.Row >= 0  &&  value.Row <  grid.Rows.Count  &&
                        column    >= 0  &&  column    <  grid.Cols.Count)
                    {
                        grid[value.Row, column] = note;
                    }
                }

                result              = true;
            }

            return result;
        }

        /// <summary>
        /// Writes one value's formatted text at its own row and column, then its note. Returns
        /// false for a null value, a missing grid or a position outside the grid.
        /// </summary>
        private bool  ShowFPValue(WSD9FPValue value, int noteColumn = -1)
        {
            bool   result = false;

            if (value == null)
            {
                return result;
            }

            C1FlexGrid  grid = TestForm.ReportSheet;

            if (grid == null)
            {
                return result;
            }

            if (value.Row    >= 0  &&  value.Row    < grid.Rows.Count  &&
                value.Column >= 0  &&  value.Column < grid.Cols.Count)
            {
                grid[value.Row, value.Column] = value.ToString();
                ShowFPNote(value, noteColumn);

                result              = true;
            }

            return result;
        }

        /// <summary>
        /// Writes the value's Note at its row in the given column. An empty or null Note leaves the
        /// cell as it is but still counts as success.
        /// </summary>
        private bool ShowFPNote(WSD9FPValue value, int column)
        {
            bool    result = false;

            if (value == null)
            {
                return result;
            }

            C1FlexGrid  grid = TestForm.ReportSheet;

            if (grid == null)
            {
                return result;
            }

            if (value.Row    >= 0  && value.Row    < grid.Rows.Count  &&
                column       >= 0  && column       < grid.Cols.Count)
            {
                if (string.IsNullOrEmpty(value.Note) == false)
                {
                    grid[value.Row, column] = value.Note.ToString();
                }

                result              = true;
            }

            return result;
        }

        /// <summary>
        /// Shows a stored qualification as text and colour in its cell. DoNotQualify shows a dash
        /// and keeps the current style. Passed, Failed and any other value set the matching style.
        /// </summary>
        public void ShowQualification(WSD9FPValue qValue)
        {
            C1FlexGrid  grid = TestForm.ReportSheet;

            // Writes only when the value has a position inside the grid, so a sensor that was not
            // laid out is skipped.
            if (qValue.Row    >= 0  &&  qValue.Row    < grid.Rows.Count  &&
                qValue.Column >= 0  &&  qValue.Column < grid.Cols.Count)
            {
                // Styles are fetched by the names registered in CreateReportSheet.
                CellStyle     passStyle  = grid.Styles[WSD9RTDCalibration.styleNamePassed];
                CellStyle     failStyle  = grid.Styles[WSD9RTDCalibration.styleNameFailed];
                CellStyle     notStyle   = grid.Styles[WSD9RTDCalibration.styleNameNotQualified];

                // The stored double is truncated to int before the enum cast, so it must hold an
                // exact enum value.
                switch ((TestQualifyingEnum) (int) qValue.Value)
                {
                    case TestQualifyingEnum.DoNotQualify:
                        grid[qValue.Row, qValue.Column] = "-";
                        break;

                    case TestQualifyingEnum.Passed:
                        grid[qValue.Row, qValue.Column] = this.GetText(WSD9RTDCalibration.HKeyqualificationPassed);
                        grid.SetCellStyle(qValue.Row, qValue.Column, passStyle);
                        break;

                    case TestQualifyingEnum.Failed:
                        grid[qValue.Row, qValue.Column] = this.GetText(WSD9RTDCalibration.HKeyqualificationFailed);
                        grid.SetCellStyle(qValue.Row, qValue.Column, failStyle);
                        break;

                    default:
                        grid[qValue.Row, qValue.Column] = this.GetText(WSD9RTDCalibration.HKeyqualificationNot);
                        grid.SetCellStyle(qValue.Row, qValue.Column, notStyle);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one block per selected sensor at the tester form's shared row cursor, leaving an
        /// extra blank row between the two blocks.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            bool    result  = true;

            if (this.Setup.RTD1Execute == true)
            {
                result &= CreateExcelRTDReport(excelSheet,
                                               this.GetText(WSD9RTDCalibration.HKeyheadRTD1TestName),
                                               this.GetText(WSD9RTDCalibration.HKeyheadRTD1Offset),
                                               this.GetText(WSD9RTDCalibration.HKeyheadRTD1Slope),
                                               this.RTD1Resistances,
                                               this.RTD1Results,
                                               this.RTD1RefTemperatures,
                                               this.RTD1VerTemperatures,
                                               this.RTD1Errors,
                                               this.RTD1Notes,
                                               this.RTD1Offset,
                                               this.RTD1Slope,
                                               this.RTD1Qualification);
                if (this.Setup.RTD2Execute == true)
                {
                    // Trace: if the RTD-1 block ends on row R + 9, this increment and the one in
                    // the RTD-2 branch put RTD-2's title on R + 11, leaving row R + 10 blank.
                    this.TestForm.TesterForm.ExcelRowIndex++;
                }
            }

            if (this.Setup.RTD2Execute == true)
            {
                if (this.Setup.RTD1Execute == true)
                {
                    this.TestForm.TesterForm.ExcelRowIndex++;
                }

                result &= CreateExcelRTDReport(excelSheet,
                                               this.GetText(WSD9RTDCalibration.HKeyheadRTD2TestName),
                                               this.GetText(WSD9RTDCalibration.HKeyheadRTD2Offset),
                                               this.GetText(WSD9RTDCalibration.HKeyheadRTD2Slope),
                                               this.RTD2Resistances,
                                               this.RTD2Results,
                                               this.RTD2RefTemperatures,
                                               this.RTD2VerTemperatures,
                                               this.RTD2Errors,
                                               this.RTD2Notes,
                                               this.RTD2Offset,
                                               this.RTD2Slope,
                                               this.RTD2Qualification);
            }

            // Each block's result is combined with &=. CreateExcelRTDReport returns true when it
            // completes, so the combined result is true once both blocks are written.
            return result;
        }


        /// <summary>
        /// Writes one sensor block starting at the shared row cursor TesterForm.ExcelRowIndex:
        /// title, captions, units, one row per resistance, offset, slope and qualification. Sheet
        /// columns are the grid columns shifted left by one, from Resistor in 0 to Note in 5.
        /// Starting at row R it fills R to R + 9 and leaves the cursor on R + 9.
        /// </summary>
        private bool  CreateExcelRTDReport(
            XLSheet              excelSheet,
            string               testTitle,
            string               rtdOffsetTitle,
            string               rtdSlopeTitle,
            WSD9FPValues      rtdResistances,
            WSD9FPValues      measTemperatures,
            WSD9FPValues      refTemperatures,
            WSD9FPValues      verTemperatures,
            WSD9FPValues      rtdErrors,
            string[]             rtdNotes,
            WSD9FPValue       rtdOffset,
            WSD9FPValue       rtdSlope,
            WSD9FPValue       rtdQualification)
        {
            XLCell          currCell;
            XLCellRange     cellRange;

            // The title spans columns 0 to 5, the six data columns without the grid's fixed
            // column.
            cellRange                  = new XLCellRange(excelSheet, 
                                                         TesterForm.ExcelRowIndex, TesterForm.ExcelRowIndex, 
                                                         0, 5);
            // The merged range is registered on the sheet, and the title is then written into its
            // first cell.
            excelSheet.MergedCells.Add(cellRange);

            //
            // Row: RTD-x Test Title & Column Header.
            //
            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 0];
            currCell.Value             = testTitle;
            currCell.Style             = TesterForm.StyleReportTitle;
            this.TestForm.TesterForm.ExcelRowIndex++;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 0];
            // Captions reuse the grid's localized texts, so both reports show the same labels.
            currCell.Value             = this.GetText(WSD9RTDCalibration.HKeyheadResistor);
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 1];
            currCell.Value             = this.GetText(WSD9RTDCalibration.HKeyheadMeasTemperature);
            currCell.Style             = TesterForm.StyleTestColumnTitleWrap;

            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
            currCell.Value             = this.GetText(WSD9RTDCalibration.HKeyheadRefTemperature);
            currCell.Style             = TestForm.TesterForm.StyleTestColumnTitleWrap;

            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
            currCell.Value             = this.GetText(WSD9RTDCalibration.HKeyheadVerTemperature);
            currCell.Style             = TestForm.TesterForm.StyleTestColumnTitleWrap;

            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
            currCell.Value             = this.GetText(WSD9RTDCalibration.HKeyheadError);
            currCell.Style             = TestForm.TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 5];
            currCell.Value             = this.GetText(WSD9RTDCalibration.HKeyheadNote);
            currCell.Style             = TestForm.TesterForm.StyleTestColumnTitle;
                
            TesterForm.ExcelRowIndex++;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 0];
            currCell.Value             = string.Format("[{0}]", rtdResistances[0].GetUnitName());
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 1];
            currCell.Value             = string.Format("[{0}]", measTemperatures[0].GetUnitName());
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 2];
            currCell.Value             = string.Format("[{0}]", refTemperatures[0].GetUnitName());
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 3];
            currCell.Value             = string.Format("[{0}]", verTemperatures[0].GetUnitName());
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 4];
            currCell.Value             = string.Format("[{0}]", rtdErrors[0].GetUnitName());
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 5];
            // The note column has no unit, as in the grid.
            currCell.Value             = string.Empty;
            currCell.Style             = TesterForm.StyleTestColumnTitle;

            //
            // Rows: RTD-x Calibration.
            //
            for (int  i = 0; i < rtdResistances.Count; i++)
            {
                // The cursor moves before each row, so it ends on the last written row and each
                // next section starts by advancing.
                TesterForm.ExcelRowIndex++;

                currCell               = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 0];
                // Sheet cells receive ToUnit() results, while the grid cells receive ToString()
                // text.
                currCell.Value         = rtdResistances[i].ToUnit();

                currCell               = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 1];
                currCell.Value         = measTemperatures[i].ToUnit();

                currCell               = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 2];
                currCell.Value         = refTemperatures[i].ToUnit();

                currCell               = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
                currCell.Value         = verTemperatures[i].ToUnit();

                currCell               = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
                currCell.Value         = rtdErrors[i].ToUnit();

                currCell               = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 5];
                // Notes are indexed like the resistances, so rtdNotes needs at least as many
                // entries. Both are built with four.
                currCell.Value         = rtdNotes[i];
            }

            //
            // Row: RTD-x Offset and Slope.
            //
            this.TestForm.TesterForm.ExcelRowIndex++;
            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 0];
            currCell.Value             = rtdOffsetTitle;
            currCell.Style             = TesterForm.StyleLabelRight;
            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 1];
            // Offset and slope values go in column 1, one left of their grid column 2, following
            // the shift of every column.
            currCell.Value             = rtdOffset.ToUnit();

            TesterForm.ExcelRowIndex++;
            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 0];
            currCell.Value             = rtdSlopeTitle;
            currCell.Style             = TesterForm.StyleLabelRight;
            currCell                   = excelSheet[TesterForm.ExcelRowIndex, 1];
            currCell.Value             = rtdSlope.ToUnit();

            //
            // Row: RTD-x Qualification.
            //
            this.TestForm.TesterForm.ExcelRowIndex++;

            // The qualification label goes in column 3 and the result in column 4, which are the
            // grid's VerTemperature and Error columns shifted left by one.
            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 3];
            currCell.Value             = this.GetText(HKeynameQualification);
            currCell.Style             = TesterForm.StyleLabelRight;
            currCell                   = excelSheet[this.TestForm.TesterForm.ExcelRowIndex, 4];
            // The same double-to-int-to-enum cast as in ShowQualification. Unlike the grid,
            // DoNotQualify here also gets its own style.
            switch ((TestQualifyingEnum) (int) rtdQualification.Value)
            {
                case TestQualifyingEnum.DoNotQualify:
                    currCell.Value      = "-";
                    currCell.Style       = TesterForm.StyleDoNotQualify;
                    break;

                case TestQualifyingEnum.Passed:
                    currCell.Value       = this.GetText(WSD9RTDCalibration.HKeyqualificationPassed);
                    currCell.Style       = TesterForm.StylePassed;
                    break;

                case TestQualifyingEnum.Failed:
                    currCell.Value       = this.GetText(WSD9RTDCalibration.HKeyqualificationFailed);
                    currCell.Style       = TesterForm.StyleFailed;
                    break;

                default:
                    currCell.Value       = this.GetText(WSD9RTDCalibration.HKeyqualificationNot);
                    currCell.Style       = TesterForm.StyleNotQualified;
                    break;
            }

            return true;
        }

        //
        // Transmitter write completion.
        //
        private void onTxmRtd1OffsetWriteComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            // Second link of the RTD-1 chain started in Start. Only a successful offset write
            // leads on to the slope write; any other result ends the run through RaiseOnCommError.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The slope is set to 1 in the Setup item before writing, so the item holds the
                // identity value sent to the transmitter.
                this.Setup.TxmRtd1Slope.BaseValue     = defTxmRtd1Slope;
                Transmitter.WriteTxm(this.Setup.TxmRtd1Slope, onTxmRtd1SlopeWriteComplete);
                return;
            }

            // Reached on any result other than Ok. The slope is then not written and no logger
            // starts.
            RaiseOnCommError(e);
        }

        private void onTxmRtd1SlopeWriteComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Both identity constants are now written, so sampling can start against the
                // uncorrected reading.
                StartCalibrationDataLogger();
                return;
            }

            RaiseOnCommError(e);
        }

        private void onTxmRtd2OffsetWriteComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            // The same chain for RTD-2, used by Start on the path for RTD-2 alone and by
            // StartRTD2.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Setup.TxmRtd2Slope.BaseValue     = defTxmRtd2Slope;
                Transmitter.WriteTxm(this.Setup.TxmRtd2Slope, onTxmRtd2SlopeWriteComplete);
                return;
            }

            RaiseOnCommError(e);
        }

        private void onTxmRtd2SlopeWriteComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Last link for RTD-2. The calibration logger starts with CalibrationMode already
                // set to RTD2Test.
                StartCalibrationDataLogger();
                return;
            }

            RaiseOnCommError(e);
        }

        //
        // Calibration data logger events.
        //
        private void CalibrationDataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Out-of-range progress values show "?" instead of throwing from the progress bar
            // setter.
            if (e.Value >= TestForm.ProgressBar.Minimum  &&  e.Value <= TestForm.ProgressBar.Maximum)
            {
                // The label names the reference temperature of the point being measured.
                // SaveCalibrationResult moves Current on before restarting the logger, so the
                // label follows the points.
                TestForm.ProgressBar.Value     = e.Value;

                string    info = null;

                // Any mode other than RTD1Test uses the RTD-2 reference.
                if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    info = string.Format(GetText(HKeyinfoRTDTestProgress),
                                         RTD1RefTemperatures.Current.ToString(),
                                         RTD1RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }
                else
                {
                    info = string.Format(GetText(HKeyinfoRTDTestProgress),
                                         RTD2RefTemperatures.Current.ToString(),
                                         RTD2RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }

                TestForm.ProgressLabel.Text    = info;
                TestForm.ProgressLabel.Visible = true;
            }
            else
            {
                // An out-of-range value leaves the bar unchanged and shows a question mark instead
                // of the progress text.
                TestForm.ProgressLabel.Text    = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible       = true;
            // Update repaints the bar immediately instead of waiting for the next paint.
            TestForm.ProgressBar.Update();
        }

        private void CalibrationDataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Maximum is set before Value is checked, so the range test uses the new bounds.
            TestForm.ProgressBar.Maximum       = e.Maximum;
            // Minimum is fixed at 0, so the logger's Maximum defines the whole range of the bar.
            TestForm.ProgressBar.Minimum       = 0;

            if (e.Value >= TestForm.ProgressBar.Minimum  &&  e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value     = e.Value;

                string    info = null;

                if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    info = string.Format(GetText(HKeyinfoRTDTestProgress),
                                         RTD1RefTemperatures.Current.ToString(),
                                         RTD1RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }
                else
                {
                    info = string.Format(GetText(HKeyinfoRTDTestProgress),
                                         RTD2RefTemperatures.Current.ToString(),
                                         RTD2RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }

                TestForm.ProgressLabel.Text    = info;
                TestForm.ProgressLabel.Visible = true;
            }
            else
            {
                TestForm.ProgressLabel.Text    = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible       = true;
            TestForm.ProgressBar.Update();
        }

        private void CalibrationDataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Stores the point and may restart the logger, which then fires OnStarted again.
            // Hiding the progress widgets afterwards is overridden by that restart.
            SaveCalibrationResult(e.Samples);

            TestForm.ProgressBar.Visible       = false;
            TestForm.ProgressLabel.Visible     = false;
        }

        private void CalibrationDataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            // A logger communication error ends the run the same way as a failed constant write.
            RaiseOnCommError(e);
        }

        private void CalibrationDataLogger_OnAbortedByUser(object sender, EventArgs e)
        {
        }

        //
        // Verification data logger events.
        //
        private void VerificationDataLogger_OnUpdated(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Same as the calibration progress handler, but with the verification text. The
            // reference indexes were rewound to 0 when verification started, so the label follows
            // the verification points.
            if (e.Value >= TestForm.ProgressBar.Minimum  &&  e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value     = e.Value;

                string    info = null;

                if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    info = string.Format(GetText(HKeyinfoRTDVerificationProgress),
                                         RTD1RefTemperatures.Current.ToString(),
                                         RTD1RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }
                else
                {
                    info = string.Format(GetText(HKeyinfoRTDVerificationProgress),
                                         RTD2RefTemperatures.Current.ToString(),
                                         RTD2RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }

                TestForm.ProgressLabel.Text    = info;
                TestForm.ProgressLabel.Visible = true;
            }
            else
            {
                TestForm.ProgressLabel.Text    = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible       = true;
            TestForm.ProgressBar.Update();
        }

        private void VerificationDataLogger_OnStarted(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Resets the bar range each time the verification logger starts a point, as the
            // calibration handler does.
            TestForm.ProgressBar.Maximum       = e.Maximum;
            TestForm.ProgressBar.Minimum       = 0;

            if (e.Value >= TestForm.ProgressBar.Minimum  &&  e.Value <= TestForm.ProgressBar.Maximum)
            {
                TestForm.ProgressBar.Value     = e.Value;

                string    info = null;

                if (CalibrationMode == RTDCalModeEnum.RTD1Test)
                {
                    info = string.Format(GetText(HKeyinfoRTDVerificationProgress),
                                         RTD1RefTemperatures.Current.ToString(),
                                         RTD1RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }
                else
                {
                    info = string.Format(GetText(HKeyinfoRTDVerificationProgress),
                                         RTD2RefTemperatures.Current.ToString(),
                                         RTD2RefTemperatures.Current.GetUnitName(),
                                         e.Value.ToString("F0"));
                }

                TestForm.ProgressLabel.Text    = info;
                TestForm.ProgressLabel.Visible = true;
            }
            else
            {
                TestForm.ProgressLabel.Text    = "?";
                TestForm.ProgressLabel.Visible = true;
            }

            TestForm.ProgressBar.Visible       = true;
            TestForm.ProgressBar.Update();
        }

        private void VerificationDataLogger_OnFinished(object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e)
        {
            // Stores the verification point, which may restart the logger or finish the run. The
            // progress widgets are hidden afterwards.
            SaveVerificationResult(e.Samples);

            TestForm.ProgressBar.Visible       = false;
            TestForm.ProgressLabel.Visible     = false;
        }

        private void VerificationDataLogger_OnCommError(object sender, WSD9AsyncCommEventArgs e)
        {
            // Same error path as for the calibration logger.
            RaiseOnCommError(e);
        }

        private void VerificationDataLogger_OnAbortedByUser(object sender, EventArgs e)
        {
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            HandleTimerTick();
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// The transmitter under test, which receives the constant writes and is sampled by the
        /// loggers. Simulator supplies the reference resistances.
        /// </summary>
        public IWSD9Transmitter       Transmitter            { get; set; }
        public IWSD9Transmitter       Simulator              { get; set; }
        public WSD9Localizer          Localizer              { get; set; }
        public WSD9TestRtdSetup       Setup                  { get; set; }
        public WSD9TestRtd            TestForm               { get; set; }

        /// <summary>
        /// Created in the constructor and stopped by RaiseOnCommError. Its Tick goes through
        /// Timer_Tick.
        /// </summary>
        public Timer                  Timer                  { get; private set; }

        /// <summary>
        /// Drives HandleButtons: Initializing and Running disable Start and enable Abort.
        /// </summary>
        public RTDCalStateEnum        State                  { get; set; }
        /// <summary>
        /// Selects the RTD-1 or RTD-2 collections in every handler, so it must not change while a
        /// sensor's loggers run. After construction, only Start and StartRTD2 change it.
        /// </summary>
        public RTDCalModeEnum         CalibrationMode        { get; set; }

        /// <summary>
        /// The loggers persist between runs. CreateNewTest does not reset them;
        /// StartCalibrationDataLogger and StartVerificationDataLogger replace them.
        /// </summary>
        public WSD9SimDataLogger      CalibrationDataLogger     { get; set; }
        public WSD9SimDataLogger      VerificationDataLogger    { get; set; }

        // Test RTD1.
        public WSD9FPValues        RTD1Results               { get; set; }
        /// <summary>
        /// Each RTD-1 collection holds four entries that line up by index with the four resistors,
        /// and each entry carries its grid row and column.
        /// </summary>
        public WSD9FPValues        RTD1RefTemperatures       { get; set; }
        public WSD9FPValues        RTD1VerTemperatures       { get; set; }
        public WSD9FPValues        RTD1Resistances           { get; set; }
        public WSD9FPValues        RTD1Errors                { get; set; }
        public string[]               RTD1Notes                 { get; set; }
        public WSD9FPValue         RTD1Offset                { get; set; }
        public WSD9FPValue         RTD1Slope                 { get; set; }
        /// <summary>
        /// Correlation of the last fit for this sensor, set by CalculateCoefficients.
        /// </summary>
        public double                 RTD1Correlation           { get; set; }
        /// <summary>
        /// Holds a TestQualifyingEnum value as a double. ShowQualification and the export cast it
        /// back.
        /// </summary>
        public WSD9FPValue         RTD1Qualification         { get; set; }

        // Test RTD2.
        public WSD9FPValues        RTD2Results               { get; set; }
        /// <summary>
        /// The RTD-2 counterparts, with the same four-entry layout.
        /// </summary>
        public WSD9FPValues        RTD2RefTemperatures       { get; set; }
        public WSD9FPValues        RTD2VerTemperatures       { get; set; }
        public WSD9FPValues        RTD2Resistances           { get; set; }
        public WSD9FPValues        RTD2Errors                { get; set; }
        public string[]               RTD2Notes                 { get; set; }
        public WSD9FPValue         RTD2Offset                { get; set; }
        public WSD9FPValue         RTD2Slope                 { get; set; }
        public double                 RTD2Correlation           { get; set; }
        public WSD9FPValue         RTD2Qualification         { get; set; }

        /// <summary>
        /// Shortcut to the tester form owned by TestForm, which holds the shared spreadsheet row
        /// cursor and styles.
        /// </summary>
        public  WSD9FormTxmTester      TesterForm
        { 
            get
            {
                return TestForm.TesterForm;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Progress payload for OnStarted and OnFinished. Start and StartRTD2 send 1 of 100, and
        /// the finishing paths send 100 of 100.
        /// </summary>
        public class SimRtdCalibrationEventArgs : EventArgs
        {
            public int      Maximum   { get; set; }
            public int      Value     { get; set; }

            public SimRtdCalibrationEventArgs()
            {
                Maximum = 100;
                Value   = 0;
            }

            /// <summary>
            /// The argument order is value first and maximum second, the reverse of the property
            /// order above.
            /// </summary>
            public SimRtdCalibrationEventArgs(int value, int maximum)
            {
                this.Maximum = maximum;
                this.Value   = value;
            }
        }

        /// <summary>
        /// Payload of OnConstantsCalculated. The fitted offset and slope go out as raw values,
        /// formatted text, labels and Setup items. Cancel and ConstantsDownloaded come back from
        /// the subscriber and steer SaveCalibrationResult.
        /// </summary>
        public class SimRtdConstantsEventArgs : EventArgs
        {
            public string   OffsetName            { get; set; }
            public string   OffsetValue           { get; set; }
            public double   OffsetBaseValue       { get; set; }
            public WSD9Item OffsetItem            { get; set; }
            public string   SlopeName             { get; set; }
            public string   SlopeValue            { get; set; }
            public double   SlopeBaseValue        { get; set; }
            public WSD9Item SlopeItem             { get; set; }
            public double   Correlation           { get; set; }
            public bool     Cancel                { get; set; }
            public bool     ConstantsDownloaded   { get; set; }

            public  SimRtdConstantsEventArgs()
            {
                OffsetBaseValue     = 0;
                OffsetName          = string.Empty;
                OffsetValue         = OffsetBaseValue.ToString();
                OffsetItem          = null;
                SlopeBaseValue      = 0;
                SlopeName           = string.Empty;
                // Initialized from the offset's zero, which is equal to SlopeBaseValue's zero
                // here.
                SlopeValue          = OffsetBaseValue.ToString();
                SlopeItem           = null;
                Correlation         = 0;
                Cancel              = false;
                ConstantsDownloaded = false;
            }
        }
        /// <summary>
        /// Delegate types for the public events below. Every event is raised behind a null check,
        /// so having no subscriber is allowed.
        /// </summary>
        public delegate void OnStartedEventHandler(object sender, SimRtdCalibrationEventArgs e);
        public delegate void OnStartErrorEventHandler(object sender, EventArgs e);
        public delegate void OnFinishedEventHandler(object sender, SimRtdCalibrationEventArgs e);
        public delegate void OnCommErrorEventHandler(object sender, WSD9AsyncCommEventArgs e);
        public delegate void OnAbortedByUserEventHandler(object sender, EventArgs e);
        public delegate void OnConstantsCalculatedEventHandler(object sender, SimRtdConstantsEventArgs e);
        public delegate void OnNoTestSelectedErrorEventHandler(object sender, EventArgs e);
        public event OnStartedEventHandler             OnStarted;
        public event OnStartErrorEventHandler          OnStartError;
        public event OnFinishedEventHandler            OnFinished;
        public event OnCommErrorEventHandler           OnCommError;
        public event OnAbortedByUserEventHandler       OnAbortedByUser;
        public event OnConstantsCalculatedEventHandler OnConstantsCalculated;
        public event OnNoTestSelectedErrorEventHandler OnNoTestSelected;

        #endregion Events

        #region Enumerations

        /// <summary>
        /// Start and StartRTD2 set only RTD1Test or RTD2Test. None, or any value given to the
        /// constructor, falls into the default branches of the switch statements.
        /// </summary>
        public enum RTDCalModeEnum
        {
            None            = 0,
            RTD1Test        = 1,
            RTD2Test        = 2,
        }

        /// <summary>
        /// HandleButtons treats Initializing and Running as busy. Every other state, including
        /// Finished and ComError, counts as idle.
        /// </summary>
        public enum RTDCalStateEnum
        {
            Idle            = 0,
            Initializing    = 1,
            Running         = 2,
            Finished        = 3,
            ComError        = 4,
            AbortedByUser   = 5,
        }

        public enum RTDConstColIdEnum
        {
            Fixed           = 0,
            Name            = 1,
            Value           = 2,
            Count           = 3,
        }

        /// <summary>
        /// Column indexes of the report grid. Count is the total number of columns, including the
        /// fixed column 0. The spreadsheet export uses the same order shifted left by one.
        /// </summary>
        public enum RTDTestColIdEnum
        {
            Fixed           = 0,
            Resistor        = 1,
            MeasTemperature = 2,
            RefTemperature  = 3,
            VerTemperature  = 4,
            Error           = 5,
            Note            = 6,
            Count           = 7,
        }

        #endregion Enumerations
    }
}
