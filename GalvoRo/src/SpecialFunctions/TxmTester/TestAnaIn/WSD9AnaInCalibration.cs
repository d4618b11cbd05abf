/*
 * Runs a stepwise calibration check of one analog input channel of a transmitter against a
 * simulator. It shows each step in a C1FlexGrid report and can export the same table to an Excel
 * sheet. The constructor picks the channel items, builds the per-step value arrays and draws the
 * empty table. Start fills the reference voltages and writes the first one to the simulator. Each
 * successful simulator write starts a fresh data logger, and each logger's finish event feeds
 * SaveCalibrationResults, which stores the averaged reading, advances the shared step index and
 * then either writes the next reference or computes the error average and the pass/fail result.
 */
using System;
using System.Linq;
using GalvoRo.SpecialFunctions.TxmTester.Controls;
using TelsaVan;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.C1Excel;
using System.Drawing;


namespace GalvoRo.SpecialFunctions.TxmTester.TestAnaIn
{
  /// <summary>
  /// Holds the whole state of one channel's test: the selected items, the per-step reference,
  /// measured and error values, the summary values and the grid cell each value writes to. Because
  /// TestForm.GridInitialized lives on the form, a later instance appends its table below the rows
  /// already in the shared grid.
  /// </summary>
  public class WSD9AnaInCalibration
  {
    /// <summary>
    /// Column indices of the report grid. Reference, Measured and Error are assigned to the FP
    /// values as their target columns, and Count sets the grid's total column count: one fixed
    /// column plus five data columns.
    /// </summary>
    public enum AnaInColIdEnum
    {
      Fixed = 0,      // row headers and column headers
      Run,
      Reference,
      Measured,
      Error,
      Note,
      Count
    }

    /// <summary>
    /// Progress of a run as exposed through State. Idle is only the default value: Start sets
    /// Initializing, StartDataLogger sets Running and the last step sets Finished. ComError is set
    /// only when a finished logger step delivers no samples; other communication failures raise
    /// OnCommError without changing State.
    /// </summary>
    public enum AnaInCalStateEnum
    {
      Idle,
      Initializing,
      Running,
      Finished,
      ComError,
      AbortedByUser
    };

    /// <summary>
    /// Selects the channel under test. The numeric value is also printed in the table titles and
    /// the progress text, so AnaIn1Test shows as 1 and AnaIn2Test as 2.
    /// </summary>
    public enum AnaInCalModeEnum
    {
      None = 0,
      AnaIn1Test = 1,
      AnaIn2Test = 2
    };

    /// <summary>
    /// All collaborators are stored before CreateNewTest runs, because it reads Setup, Transmitter,
    /// Simulator and TestForm to size the arrays and draw the grid rows. With mode None the value
    /// arrays stay null and no grid rows are added.
    /// </summary>
    public WSD9AnaInCalibration( IWSD9Transmitter simulator,                    // instrument, that provides the reference values
                                 IWSD9Transmitter transmitter,                  // transmitter to be tested
                                 WSD9Localizer localizer,                       // GUI text localization tool for messages
                                 WSD9TestAnaInSetup setup,                      // simulator settings like start values, delta, etc.
                                 WSD9TestAnaIn testForm,                        // main test page form
                                 AnaInCalModeEnum mode ) 
    {
      Transmitter = transmitter;
      Simulator = simulator;
      Localizer = localizer;
      Setup = setup;
      CalibrationMode = mode;
      TestForm = testForm;
      CreateNewTest(); 
    }

    /// <summary>
    /// OnStarted is raised for every step when its logger starts, and OnFinished once after the
    /// last step. OnCommError covers failed simulator writes, loggers that fail to start, logger
    /// errors and steps without samples. OnAbortedByUser comes both from Abort and from an abort
    /// reported by the logger.
    /// </summary>
    public event OnStartedEventHandler OnStarted;
    public event OnFinishedEventHandler OnFinished;
    public event OnCommErrorEventHandler OnCommError;
    public event OnAbortedByUserEventHandler OnAbortedByUser;
    public delegate void OnStartedEventHandler( object sender, AnaInCalibrationEventArgs e );
    public delegate void OnFinishedEventHandler( object sender, AnaInCalibrationEventArgs e );
    public delegate void OnCommErrorEventHandler( object sender, AnaInCalibrationEventArgs e );
    public delegate void OnAbortedByUserEventHandler(object sender, AnaInCalibrationEventArgs e);

    /// <summary>
    /// Progress-style payload of the calibration events. Value and Maximum are fixed pairs chosen
    /// by the raiser, for example 1 of 100 on start and 1 of 1 on finish. CommEventArgs is filled
    /// only for communication errors, and it is null when a step had no samples.
    /// </summary>
    public class AnaInCalibrationEventArgs : EventArgs
    {
      public int Maximum { get; set; }
      public int Value { get; set; }
      public AnaInCalModeEnum CalibrationMode { get; set; }
      public WSD9AsyncCom.WSD9AsyncCommEventArgs CommEventArgs { get; set; }
      /// <summary>
      /// Without arguments the args describe 0 of 100 and leave CalibrationMode at its default,
      /// None.
      /// </summary>
      public AnaInCalibrationEventArgs()
      {
        Maximum = 100;
        Value = 0;
      }

      public AnaInCalibrationEventArgs(int value, int maximum)
      {
        Maximum = maximum;
        Value = value;
      }

      public AnaInCalibrationEventArgs(int value, int maximum, AnaInCalModeEnum calibrationMode )
      {
        Maximum = maximum;
        Value = value;
        CalibrationMode = calibrationMode;
      }
    }

    // Constants
    private const String HSecApplication = "Application";
    private const String HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

    /// <summary>
    /// Localization section of the form and the keys looked up in it through GetText; the
    /// application section above is read through GetTextApp.
    /// </summary>
    private const String HSecForm = "WSD9TestAnaIn";
    private const String HKeyheadAnaInTestName = "headAnaInTestName";
    private const String HKeycolNameRun = "colNameRun";
    private const String HKeycolNameReference = "colNameReference";
    private const String HKeycolNameMeasured = "colNameMeasured";
    private const String HKeycolNameError = "colNameError";
    private const String HKeycolNameNote = "colNameNote";
    private const String HKeynameErrorAverage = "nameErrorAverage";
    private const String HKeynameQualification = "nameQualification";
    private const String HKeyqualificationPassed = "qualificationPassed";
    private const String HKeyqualificationFailed = "qualificationFailed";
    private const String HKeyqualificationNot = "qualificationNot";
    private const String HKeyinfoAnaInTestProgress = "infoAnaInTestProgress";
    private const String HKeyformatNote = "formatNote";

    // Variable IDs in the transmitter
    private const int itmIDTxmAnaIn1Value = 226;           // AnaIn1In
    private const int itmIDTxmAnaIn2Value = 135;           // AnaIn2IN

    /// <summary>
    /// Simulator item IDs for the two voltage outputs. CreateNewTest pairs output 1 with the
    /// transmitter's AnaIn1 item and output 2 with the AnaIn2 item.
    /// </summary>
    private const int itmIDSimVoltage1Value = 33;
    private const int itmIDSimVoltage2Value = 34;

    // WSD9FlexGrid Style Names
    private const String styleNameGroups = "styleGroups";
    /// <summary>
    /// Styles are registered under these names by the first table and looked up by name later, so
    /// every appended table and ShowQualification use the same style objects.
    /// </summary>
    private const String styleNameHeader = "styleHeader";
    private const String styleNameRight = "styleRight";
    private const String styleNamePassed = "stylePassed";
    private const String styleNameFailed = "styleFailed";
    private const String styleNameNotQualified = "styleNotQualified";

    public IWSD9Transmitter Transmitter { get; set; }                             // Transmitter to be calibrated
    public IWSD9Transmitter Simulator { get; set; }                               // Instrument providing the precise reference values
    public WSD9Localizer Localizer { get; set; }                                  // GUI Text Localization
    public WSD9TestAnaInSetup Setup { get; set; }                                 // Simulator settings like start value, delta, etc.
    public WSD9TestAnaIn TestForm { get; set; }                                   // Main calibration page form
    public AnaInCalStateEnum State { get; set; }                                  // Indicates the Test status (to be observed by WSD9FormSpecialFunctions

    public AnaInCalModeEnum CalibrationMode { get; set; }                         // Calibrating first or second channel?

    public WSD9ItemList LoggedItemList { get; set; }                              // item values to be recorded during calibration
    public WSD9SimDataLogger DataLogger { get; set; }                             // This tool provides WSD9SimEventArgs, that tells us the progress of the calibration process

    /// <summary>
    /// Holds the last exception caught while starting a logger step, reading the qualification or
    /// redrawing stored data; later successful calls do not clear it.
    /// </summary>
    public Exception Error { get; set; }

    /// <summary>
    /// Scale between the simulator output and the voltage the transmitter reports. Every use
    /// replaces a value of zero or below with 2.0. References are divided by it before being
    /// written to the simulator, and transmitter readings, ranges and standard deviations are
    /// multiplied by it.
    /// </summary>
    public WSD9FPValue SimulatorGain { get; set; }

    public WSD9FormTxmTester TesterForm { get { return TestForm.TesterForm; } }   // Access to Excel export tools

    // Calibration data (one object for each data row, each related to a measured value in the transmitter)
    public WSD9Item TxmAnaInValue { get; set; }                                   // AnaIn 1 or 2 value in the transmitter
    public WSD9Item SimVoltageOutValue { get; set; }                              // Iteratively changed by the simulator

    /// <summary>
    /// The three value arrays have VoltageTestCount entries each and are advanced together through
    /// CurrentIndex, so index i in each array describes step i.
    /// </summary>
    public WSD9FPValues ReferenceVoltages { get; set; }                           // Stepwise incrementing simulator voltage
    public WSD9FPValues MeasuredVoltages { get; set; }                            // Forwarded AnaIn 1 (or 2) voltage in the calibrated transmitter
    public WSD9FPValues VoltageErrors { get; set; }                               // Absolut error: Measured - Reference
    public String[] VoltageNotes { get; set; }                                    // Min, max and RMS value of AnaIn 1 (or 2) voltage
    /// <summary>
    /// Number of calibration steps, set in CreateNewTest; it is also the number of data rows in the
    /// grid and in the Excel table.
    /// </summary>
    public int VoltageTestCount { get; set; }

    public WSD9FPValue ErrorAverage { get; set; }                                 // Average value of all VoltageErrors values
    /// <summary>
    /// Holds a TestQualifyingEnum value as a double; the grid shows it as not qualified until the
    /// last step sets it.
    /// </summary>
    public WSD9FPValue Qualification { get; set; }                                // Calibration qualification according to ErrorAverage value

    // Delegate for simulator initialization
    private void onWriteSimVoltageOutValueComplete( object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e )
    {
      // Completion callback of Simulator.WriteTxm, both for the first step (from Start) and for
      // every following step (from SaveCalibrationResults). Only a successful write starts the
      // logger, so readings are taken only after the write reports success.
      if ( e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok )
      {
        try
        {
          // start the data logger
          StartDataLogger();
        }
        catch ( Exception ex )
        {
          // A logger that fails to start is reported like a communication error, and the exception
          // is kept in Error for the listener.
          Error = ex;
          RaiseComError( e );
        }
      }
      else
      {
        RaiseComError( e );
      }
    }

    public void SetLanguage()
    {
    }

    private string GetText( String key )
    {
      return Localizer.GetText( HSecForm, key );
    }

    private string GetTextApp( String key )
    {
      return Localizer.GetText( HSecApplication, key );
    }

    /// <summary>
    /// Binds the channel items for the chosen mode, sizes the value arrays and draws the empty
    /// table. It returns false only for mode None, leaving the arrays unassigned. Dimension, unit
    /// and decimals come from the first variable of each item: reference values follow the
    /// simulator item, while measured and error values follow the transmitter item.
    /// </summary>
    private bool CreateNewTest()
    {
      bool result = false;

      switch ( CalibrationMode )
      {
        case AnaInCalModeEnum.AnaIn1Test:
          TxmAnaInValue = Transmitter.Items.GetItem( itmIDTxmAnaIn1Value );
          SimVoltageOutValue = Simulator.Items.GetItem( itmIDSimVoltage1Value );
          SimulatorGain = Setup.SimulatorGain1;
          break;
        case AnaInCalModeEnum.AnaIn2Test:
          TxmAnaInValue = Transmitter.Items.GetItem( itmIDTxmAnaIn2Value );
          SimVoltageOutValue = Simulator.Items.GetItem( itmIDSimVoltage2Value );
          SimulatorGain = Setup.SimulatorGain2;
          break;
        case AnaInCalModeEnum.None:
        default:
          return result;      // ERROR
      }

      // The step count includes both ends, drops a partial last step and needs a non-zero
      // increment. Start 0, end 10 and increment 2.5 give 1 + 4 = 5 steps (0, 2.5, 5, 7.5, 10);
      // increment 3 gives 1 + 3 = 4 steps (0, 3, 6, 9).
      VoltageTestCount = 1 + (int)( ( Setup.EndVoltage.Value - Setup.StartVoltage.Value ) / Setup.VoltageIncrement.Value );

      // Reference voltages (simulator)
      ReferenceVoltages = new WSD9FPValues( VoltageTestCount, Simulator, SimVoltageOutValue.Variables[0].Dimension, SimVoltageOutValue.Variables[0].Unit, SimVoltageOutValue.Variables[0].Decimals );
      // Each array starts at step 0. SaveCalibrationResults advances all three indices together
      // after every finished step.
      ReferenceVoltages.CurrentIndex = 0; 

      // Measured voltages (analog input)
      MeasuredVoltages = new WSD9FPValues( VoltageTestCount, Transmitter, TxmAnaInValue.Variables[0].Dimension, TxmAnaInValue.Variables[0].Unit, TxmAnaInValue.Variables[0].Decimals );
      MeasuredVoltages.CurrentIndex = 0;

      // Voltage errors (simuator - transmitter)
      VoltageErrors = new WSD9FPValues( VoltageTestCount, Transmitter, TxmAnaInValue.Variables[0].Dimension, TxmAnaInValue.Variables[0].Unit, TxmAnaInValue.Variables[0].Decimals );
      VoltageErrors.CurrentIndex = 0;
      // One note per step, filled with the scaled range and standard deviation when that step is
      // saved.
      VoltageNotes = new String[VoltageTestCount];

      // Error Average (all voltage errors summarized)
      ErrorAverage = new WSD9FPValue( Simulator, TxmAnaInValue.Variables[0].Dimension, TxmAnaInValue.Variables[0].Unit, TxmAnaInValue.Variables[0].Decimals );    

      // Calibration Qualification according to error average
      Qualification = new WSD9FPValue( Simulator, 0, 0, 0 );

      // The table is drawn now so that every FP value already has its grid row and column before
      // any reading arrives.
      CreateReportSheet( TestForm.ReportSheet );

      result = true;
      return result;      // Erfolg
    }

    // Show calibration table on C1ReportSheet
    private void CreateReportSheet( C1FlexGrid grid )
    {
      // rowIndex is the last used grid row; each section below adds a row and advances rowIndex
      // before writing into it.
      int rowIndex = 0;
      CellStyle styleGroups = null;
      CellStyle styleHeader = null;
      CellStyle styleRight = null;
      CellStyle styleNotQualified = null;
      // Only the first table on the shared grid sets the layout and registers the styles. Later
      // tables, such as one for the second channel, reuse the styles by name and continue below
      // the last existing row.
      if ( ! TestForm.GridInitialized ) 
      {
        // Grid setup
        TestForm.GridInitialized = true;
        grid.AllowEditing = false;
        grid.AllowSorting = AllowSortingEnum.None;
        grid.Rows.Count = 1;                              // 0..fixed rows
        grid.Rows.Fixed = 1;                              // 0..0 fixed headers
        grid.Cols.Count = (int)AnaInColIdEnum.Count;      // 0..fixed columns + columns for measuring table
        grid.Cols.Fixed = 1;                              // 0..0 fixed headers
        grid.Styles.Normal.WordWrap = true;
        // Free merging lets MergeCells join the title cells, which all receive the same value.
        grid.AllowMerging = AllowMergingEnum.Free;
        // Grid styles
        styleGroups = grid.Styles.Add( styleNameGroups );
        styleGroups.TextAlign = TextAlignEnum.LeftCenter;
        styleGroups.BackColor = Color.SteelBlue;
        styleGroups.ForeColor = Color.White;
        styleHeader = grid.Styles.Add( styleNameHeader );
        styleHeader.TextAlign = TextAlignEnum.CenterBottom;
        styleRight = grid.Styles.Add( styleNameRight );
        styleRight.TextAlign = TextAlignEnum.RightCenter;
        CellStyle stylePassed1 = grid.Styles.Add( styleNamePassed );
        stylePassed1.TextAlign = TextAlignEnum.CenterCenter;
        stylePassed1.BackColor = Color.DarkGreen;
        stylePassed1.ForeColor = Color.White;
        CellStyle styleFailed1 = grid.Styles.Add( styleNameFailed );
        styleFailed1.TextAlign = TextAlignEnum.CenterCenter;
        styleFailed1.BackColor = Color.Red;
        styleFailed1.ForeColor = Color.White;
        styleNotQualified = grid.Styles.Add( styleNameNotQualified );
        styleNotQualified.TextAlign = TextAlignEnum.CenterCenter;
        styleNotQualified.BackColor = Color.DarkGray;
        styleNotQualified.ForeColor = Color.White;
      }
      else
      {
        styleGroups = grid.Styles[styleNameGroups];
        styleHeader = grid.Styles[styleNameHeader];
        styleRight = grid.Styles[styleNameRight];
        CellStyle stylePassed1 = grid.Styles[styleNamePassed];
        CellStyle styleFailed1 = grid.Styles[styleNameFailed];
        styleNotQualified = grid.Styles[styleNameNotQualified];
        // Continuing after the last row in the grid appends a second table instead of overwriting
        // the first.
        rowIndex = grid.Rows.Count - 1;
      }


      String text = String.Empty;

      // Table Title
      grid.Rows.Add(); rowIndex++;
      // The localized title is a format string that takes the channel number, for example 1 for
      // AnaIn1Test.
      text = String.Format( GetText( HKeyheadAnaInTestName ), ( (int)CalibrationMode ).ToString() );
      // The title spans the five data columns, Run through Note.
      MergeCells( grid, rowIndex, 1, rowIndex, 5, text, styleGroups );

      // Grid Column Headers
      grid.Rows.Add(); rowIndex++;
      grid[rowIndex, 1] = GetText( HKeycolNameRun );
      grid.SetCellStyle( rowIndex, 1, styleHeader );
      grid[rowIndex, 2] = GetText( HKeycolNameReference );
      grid.SetCellStyle( rowIndex, 2, styleHeader );
      grid[rowIndex, 3] = GetText( HKeycolNameMeasured );
      grid.SetCellStyle( rowIndex, 3, styleHeader );
      grid[rowIndex, 4] = GetText( HKeycolNameError );
      grid.SetCellStyle( rowIndex, 4, styleHeader );
      grid[rowIndex, 5] = GetText( HKeycolNameNote );
      grid.SetCellStyle( rowIndex, 5, styleHeader );

      // Grid Unit Headers
      grid.Rows.Add(); rowIndex++;
      grid[rowIndex, 1] = String.Empty;
      grid.SetCellStyle( rowIndex, 1, styleHeader );
      // Unit labels come from element 0, so every step in an array is shown in one unit. The Note
      // column gets no unit cell.
      grid[rowIndex, 2] = String.Format( "[{0}]", ReferenceVoltages[0].GetUnitName() );
      grid.SetCellStyle( rowIndex, 2, styleHeader );
      grid[rowIndex, 3] = String.Format( "[{0}]", MeasuredVoltages[0].GetUnitName() );
      grid.SetCellStyle( rowIndex, 3, styleHeader );
      grid[rowIndex, 4] = String.Format( "[{0}]", VoltageErrors[0].GetUnitName() );
      grid.SetCellStyle( rowIndex, 4, styleHeader );

      // Voltage test values
      for ( int i = 0; i < VoltageTestCount; i++ )
      {
        grid.Rows.Add(); rowIndex++;

        // calibration voltage values
        WSD9FPValue value;
        // Records where each step's values will be written. ShowFPValue relies on Row and Column,
        // so they must be set here before any result is shown.
        value = ReferenceVoltages[i];
        value.Row = rowIndex;
        value.Column = (int)AnaInColIdEnum.Reference;

        value = MeasuredVoltages[i];
        value.Row = rowIndex;
        value.Column = (int)AnaInColIdEnum.Measured;

        value = VoltageErrors[i];
        value.Row = rowIndex;
        value.Column = (int)AnaInColIdEnum.Error;

        // Run numbers are 1-based, so step index 0 is shown as run 1.
        grid[rowIndex, 1] = (int)(i + 1);
        grid.SetCellStyle( rowIndex, 1, styleRight );

      }

      // Voltage deviation average
      grid.Rows.Add(); rowIndex++;
      grid[rowIndex, 3] = GetText( HKeynameErrorAverage );
      grid.SetCellStyle( rowIndex, 3, styleRight );
      // The average and the qualification sit below the step rows in the Error column, with their
      // labels in the Measured column to the left.
      ErrorAverage.Row = rowIndex;
      ErrorAverage.Column = (int)AnaInColIdEnum.Error;

      // Qualification
      grid.Rows.Add(); rowIndex++;
      grid[rowIndex, 3] = GetText( HKeynameQualification );
      grid.SetCellStyle( rowIndex, 3, styleRight );
      Qualification.Row = rowIndex;
      Qualification.Column = (int)AnaInColIdEnum.Error;
      // The qualification cell starts as not qualified in its gray style; ShowQualification
      // overwrites it after the last step.
      grid[rowIndex, Qualification.Column] = GetText( HKeyqualificationNot );
      grid.SetCellStyle( rowIndex, Qualification.Column, styleNotQualified );
      
      // Empty Line
      grid.Rows.Add(); rowIndex++;

      // Fixed columns (headers)
      for ( int i=1; i<grid.Cols.Count; i++)
      {
        // The fixed header row labels the data columns with letters: 64 + 1 gives 'A' for column
        // 1, up to 'E' for column 5.
        grid[0, i] = (char)( 64 + i );
        grid.Cols[i].TextAlignFixed = TextAlignEnum.CenterCenter;
      }

      // Row numbers are rewritten for the whole grid, including the rows of an earlier table.
      for ( int i = 1; i < grid.Rows.Count; i++ )
      {
        grid[i, 0] = i;
      }

      // Column widths are fitted again after every table, so an appended table can widen them.
      grid.AutoSizeCols();
    }

    // Assign Variable objects to Transmitter and Simulator
    private WSD9ItemList CreateLoggedItemList()
    {
      // Item list for real-time logging
      WSD9ItemListElement element = null;
      // Each Start builds a new list that replaces the previous one; it holds exactly one element.
      if ( LoggedItemList != null )
      {
        LoggedItemList = null;
      }
      LoggedItemList = new WSD9ItemList( this );

      int index = 0;

      // Only the transmitter's analog input item is logged. It gets index 0, which matches the
      // index 0 used to read samples in UpdateProgressBar and SaveCalibrationResults.
      element = new WSD9ItemListElement( LoggedItemList );
      element.Item = TxmAnaInValue;
      element.Dirty = true;
      element.Transmitter = TxmAnaInValue.Parent.Parent;
      element.Index = index++;
      LoggedItemList.Add( element );
      element = null;

      return LoggedItemList;
    }

    // Do Source Test (nonstandard functions)          
    public bool Start()
    {
      // Start only sends the first simulator write and returns true without waiting. The run then
      // continues asynchronously through onWriteSimVoltageOutValueComplete, the data logger events
      // and SaveCalibrationResults.
      State = AnaInCalStateEnum.Initializing;

      // Items, arrays and the table are rebuilt only when the shared grid has not been set up;
      // otherwise the objects created by the constructor are reused.
      if ( !TestForm.GridInitialized )
      {
        CreateNewTest();
      }

      // Assign Variable objects to Transmitter and Simulator
      CreateLoggedItemList();

      // Assign calibration values
      double simulatedVoltage = Setup.StartVoltage.Value;

      // Show calibration voltages in the report sheet
      foreach ( WSD9FPValue value in ReferenceVoltages )
      {
        // References run from StartVoltage in steps of VoltageIncrement: start 0, increment 2.5
        // and 5 steps give 0, 2.5, 5, 7.5 and 10. They reach the grid only when ShowFPValue is
        // called for the current step.
        value.Value = simulatedVoltage;
        simulatedVoltage += Setup.VoltageIncrement.Value;
      }

      // A gain of zero or below falls back to 2.0, the same rule used wherever readings are
      // scaled.
      double gain = SimulatorGain.Value;
      if ( gain <= 0.0 ) 
      {
        gain = 2.0;
      }

      // The simulator is set to the reference divided by the gain. A 4.0 reference with gain 2.0
      // writes 2.0, and a transmitter reading of 2.0 is later scaled back to 4.0.
      SimVoltageOutValue.BaseValue = ReferenceVoltages.Current.Value / gain;
      // The completion callback starts the logger for this step, or raises OnCommError if the
      // write failed.
      Simulator.WriteTxm( SimVoltageOutValue, this.onWriteSimVoltageOutValueComplete );
      return true;
    }

    // Start the item logger
    private void StartDataLogger()
    {

      // Data logger (continues with calibration data rows after loggin is finished)
      DataLogger = CreateDataLogger();
      // A new logger is created for every step, and it receives the one-element item list built in
      // Start.
      DataLogger.ItemList = LoggedItemList;
      // State becomes Running before the events are attached and the logger is started, so a
      // listener that sees OnStarted or progress already reads Running.
      this.State = AnaInCalStateEnum.Running;
      AttachDataLoggerEvents();
      DataLogger.WaitForStableSignal = 1;
      DataLogger.Start();

      if ( OnStarted != null )
      {
        // The event reports 1 of 100 for every step; it does not carry the step number.
        OnStarted( this, new AnaInCalibrationEventArgs( 1, 100, CalibrationMode ) );
      }
    }

    // Create data logger
    private WSD9SimDataLogger CreateDataLogger()
    {
      WSD9SimDataLogger dataLogger = null;
      // The duration is truncated to whole seconds for the last constructor argument, which is
      // capped at 5: a 3.7 s setup passes 3 and a 12 s setup passes 5. The TimeSpan keeps the full
      // duration.
      int testDuration = (int)Setup.TestDuration.Value;
      if ( testDuration < 5 )
      {
        dataLogger = new WSD9SimDataLogger( Simulator, Transmitter, 
                                          TimeSpan.FromSeconds( Setup.TestDuration.Value ), 
                                          Localizer, testDuration );
      }
      else
      {
        dataLogger = new WSD9SimDataLogger( Simulator, Transmitter, 
                                          TimeSpan.FromSeconds( Setup.TestDuration.Value ),
                                          Localizer, 5 );
      }

      return dataLogger;
    }

    // Abort the calibration process, that took place in another thread
    public void Abort()
    {              
      // Once the handlers are detached, logger callbacks no longer reach the handlers below, so
      // the grid gets no further readings or results from the current logger.
      State = AnaInCalStateEnum.AbortedByUser;
      DetachDataLoggerEvents();
      if ( OnAbortedByUser != null )
      {
        // Reported as 1 of 1, unlike an abort reported by the logger itself, which is passed on as
        // 100 of 100.
        OnAbortedByUser( this, new AnaInCalibrationEventArgs( 1, 1, CalibrationMode ) );
      }
    }

    // Attach event handlers for data logger
    private void AttachDataLoggerEvents()
    {
      if ( DataLogger != null )
      {
        // Attached for each new logger in StartDataLogger and detached again by the finish, error
        // and abort paths.
        DataLogger.OnAbortedByUser += new WSD9SimDataLogger.OnAbortedByUserEventHandler( DataLogger_OnAbortedByUser );
        DataLogger.OnCommError += new WSD9SimDataLogger.OnCommErrorEventHandler( DataLogger_OnCommError );
        DataLogger.OnFinished += new WSD9SimDataLogger.OnFinishedEventHandler( DataLogger_OnFinished );
        DataLogger.OnStarted += new WSD9SimDataLogger.OnStartedEventHandler( DataLogger_OnStarted );
        DataLogger.OnUpdated += new WSD9SimDataLogger.OnUpdatedEventHandler( DataLogger_OnUpdated );
      }
    }

    // Detach event handlers for data logger
    private void DetachDataLoggerEvents()
    {
      if ( DataLogger != null )
      {
        // Removing freshly created delegates works because delegate equality compares target and
        // method. Nothing happens when DataLogger is null.
        DataLogger.OnAbortedByUser -= new WSD9SimDataLogger.OnAbortedByUserEventHandler( DataLogger_OnAbortedByUser );
        DataLogger.OnCommError -= new WSD9SimDataLogger.OnCommErrorEventHandler( DataLogger_OnCommError );
        DataLogger.OnFinished -= new WSD9SimDataLogger.OnFinishedEventHandler( DataLogger_OnFinished );
        DataLogger.OnStarted -= new WSD9SimDataLogger.OnStartedEventHandler( DataLogger_OnStarted );
        DataLogger.OnUpdated -= new WSD9SimDataLogger.OnUpdatedEventHandler( DataLogger_OnUpdated );
      }
    }

    // Data logger reports new samples
    private void DataLogger_OnUpdated( object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e )
    {
      // Both the start and update events only refresh the progress display and the live reading of
      // the current step.
      UpdateProgressBar( e );
    }

    // Data logger has been started
    private void DataLogger_OnStarted( object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e )
    {
      UpdateProgressBar( e );
    }

    // Data logger has finished the current calibration step
    private void DataLogger_OnFinished( object sender, WSD9SimDataLogger.SimDataLoggerEventArgs e )
    {
      // The order matters: the progress update first shows the last live reading, then
      // SaveCalibrationResults stores the averaged result and either starts the next simulator
      // write or finishes the run.
      UpdateProgressBar( e );
      SaveCalibrationResults( e );
      // The progress controls hidden here become visible again on the next step's first
      // UpdateProgressBar call.
      DetachDataLoggerEvents();
      TestForm.ProgressBar.Visible = false;
      TestForm.ProgressLabel.Visible = false;
    }

    // Data logger reports a communication error
    private void DataLogger_OnCommError( object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e )
    {
      // State is not changed here; listeners learn of the failure only through OnCommError.
      RaiseComError( e );
      DetachDataLoggerEvents();
      TestForm.ProgressBar.Visible = false;
      TestForm.ProgressLabel.Visible = false;
    }

    // Data logger has been aborted by the user
    private void DataLogger_OnAbortedByUser( object sender, EventArgs e )
    {
      if ( OnAbortedByUser != null )
      {
        // An abort reported by the logger is passed on as 100 of 100, and State keeps its previous
        // value.
        OnAbortedByUser( this, new AnaInCalibrationEventArgs( 100, 100, CalibrationMode ) );
      }
      DetachDataLoggerEvents();
      TestForm.ProgressBar.Visible = false;
      TestForm.ProgressLabel.Visible = false;
    }

    #region Windows Form and Excel Report Creation
    // returns true, if successful
    private bool MergeCells( C1FlexGrid grid, int row1, int col1, int row2, int col2, object value, CellStyle style )
    {
      // Writes one value and style to a rectangular range and enables merging on its first row.
      // Any exception from the grid is swallowed and reported as false.
      bool result = false;
      try
      {
        CellRange range = grid.GetCellRange( row1, col1, row2, col2 );
        // Setting Data on the range puts the same value into every cell, which lets the grid's
        // free merging join them into one cell.
        range.Data = value;
        range.Style = style;
        grid.Rows[row1].AllowMerging = true;
        result = true;
      }
      catch
      { 
        result = false;
      }
      return result;
    }

    // Update a single value on the report sheet (and show only the number)
    private bool ShowFPValue( WSD9FPValue value, int noteColumn = -1 )
    {
      // Writes the value's string form into the cell given by its Row and Column, then writes its
      // note into noteColumn. It returns false for a null value, a missing grid or a position
      // outside the grid.
      bool result = false;
      if ( value == null ) return result;
      C1FlexGrid grid = TestForm.ReportSheet;
      if ( grid == null ) return result;

      if ( value.Row >= 0 && value.Row < grid.Rows.Count 
        && value.Column >= 0 && value.Column < grid.Cols.Count )
      {
        grid[value.Row, value.Column] = value.ToString();
        // With the default noteColumn of -1 the note call fails its range check, so a note is
        // written only where a caller passes AnaInColIdEnum.Note, as is done for measured values.
        ShowFPNote( value, noteColumn );
        result = true;
      }

      return result;
    }

    // Update a single note value on the report sheet (only show the string)
    private bool ShowFPNote( WSD9FPValue value, int column )
    {
      bool result = false;
      if ( value == null ) return result;
      C1FlexGrid grid = TestForm.ReportSheet;
      if ( grid == null ) return result;

      if ( value.Row >= 0 && value.Row < grid.Rows.Count 
        && column >= 0 && column < grid.Cols.Count )
      {
        // An empty note leaves the cell's current text unchanged, but the call still counts as a
        // success.
        if ( !String.IsNullOrEmpty( value.Note ) )
        {
          grid[value.Row, column] = value.Note.ToString();
        }
        result = true;
      }

      return result;
    }

    // shows the pass, fail or not qualified state
    public void ShowQualification( WSD9FPValue qValue )
    {  
      // Maps the stored qualification number to a text and a style; a position outside the grid
      // leaves the grid untouched.
      C1FlexGrid grid = TestForm.ReportSheet;
      if ( qValue.Row >= 0 && qValue.Row < grid.Rows.Count 
        && qValue.Column >=0 && qValue.Column < grid.Cols.Count )
      {
        CellStyle stylePassed = grid.Styles[styleNamePassed];
        CellStyle styleFailed = grid.Styles[styleNameFailed];
        CellStyle styleNotQualified = grid.Styles[styleNameNotQualified];
        // The double is cast to TestQualifyingEnum, so any number without a named member falls
        // into the default branch and shows as not qualified.
        switch( (TestQualifyingEnum)qValue.Value )
        {
          case TestQualifyingEnum.DoNotQualify:
            // DoNotQualify only writes a dash and keeps the style the cell already has.
            grid[qValue.Row, qValue.Column] = "-";
            break;
          case TestQualifyingEnum.Passed:
            grid[qValue.Row, qValue.Column] = GetText( HKeyqualificationPassed );
            grid.SetCellStyle( qValue.Row, qValue.Column, stylePassed );
            break;
          case TestQualifyingEnum.Failed:
            grid[qValue.Row, qValue.Column] = GetText( HKeyqualificationFailed );
            grid.SetCellStyle( qValue.Row, qValue.Column, styleFailed );
            break;
          case TestQualifyingEnum.NotQualified:
          default:
            grid[qValue.Row, qValue.Column] = GetText( HKeyqualificationNot );
            grid.SetCellStyle( qValue.Row, qValue.Column, styleNotQualified );
            break;
        }
      }
    }

    // Update progress bar during real-time data logging
    private void UpdateProgressBar( WSD9SimDataLogger.SimDataLoggerEventArgs e )
    {
      // Maximum is set before Minimum, and both come from the logger's event. A value outside that
      // range leaves the bar and the measured values unchanged and shows a question mark instead.
      TestForm.ProgressBar.Maximum = e.Maximum;
      TestForm.ProgressBar.Minimum = 0;

      if ( e.Value >= TestForm.ProgressBar.Minimum && e.Value <= TestForm.ProgressBar.Maximum )
      {
        TestForm.ProgressBar.Value = e.Value;
        // The progress text fills the localized format with the channel number, the current
        // reference, its unit and the logger's progress value.
        String progress = String.Format( GetText( HKeyinfoAnaInTestProgress ), 
                                          (int)CalibrationMode, 
                                          ReferenceVoltages.Current.ToString(), 
                                          ReferenceVoltages.Current.GetUnitName(), 
                                          e.Value.ToString() );
        TestForm.ProgressLabel.Text = String.Format( progress );

        // Get currently logged measured value
        if ( e.Samples.Count > 0 )
        {
          // Only a sample that holds a value updates the measured cell; until then the step's row
          // keeps its earlier text.
          if ( e.Samples.GetCurrentValue( 0 ).HasValue )
          {
            // Process new AnaIn voltage measured by the transmitter
            double gain = SimulatorGain.Value;
            if ( gain <= 0.0 )
            {
              gain = 2.0;
            }
            // Live readings are scaled by the gain like the final average: a sample of 2.01 with
            // gain 2.0 shows 4.02. SaveCalibrationResults later replaces this with the scaled
            // average.
            MeasuredVoltages.Current.Value = gain * e.Samples.GetCurrentValue( 0 ).Value;

            // Show the simulated reference tolerance value as long, as no difference measurement
            // value has been calculated.
            ShowFPValue( ReferenceVoltages.Current );
            ShowFPValue( MeasuredVoltages.Current );
            
            // Show current progress in grid here.
            TestForm.ReportSheet.Row = MeasuredVoltages.Current.Row;
          }
        }
      }
      else
      {
        TestForm.ProgressLabel.Text = "?";
      }

      // The progress controls are made visible on every call, which also shows them again after a
      // previous step hid them.
      TestForm.ProgressBar.Visible = true;
      TestForm.ProgressLabel.Visible = true;
      TestForm.ProgressBar.Update();
    }

    // Raise OnCommError event
    private void RaiseComError( WSD9AsyncCom.WSD9AsyncCommEventArgs e )
    {
      // Without a listener the error is dropped; State is not changed here either.
      if ( OnCommError != null )
      {
        // CommEventArgs may be null, as when SaveCalibrationResults reports a step without
        // samples.
        AnaInCalibrationEventArgs ce= new AnaInCalibrationEventArgs(1, 1, CalibrationMode);
        ce.CommEventArgs = e;
        OnCommError( this, ce );
      }
    }
    
    // Post processing of measuring results
    private bool SaveCalibrationResults( WSD9SimDataLogger.SimDataLoggerEventArgs e )
    {
      // Turns the logger's samples for the current step into stored results and shows them. It
      // then drives the run: either another simulator write for the next step, or the final
      // evaluation.
      bool result = false;
      // With no samples no result is stored, and the step index is not advanced. The calibration
      // then ends with a communication error.
      if ( e == null || e.Samples == null || e.Samples.Count == 0 )
      {
        State = AnaInCalStateEnum.ComError;
        RaiseComError( null );
        return result;
      }

      WSD9Statistics st = e.Samples.GetStatistics( 0 );   // Index 0 ist the only item value we are interested in
      // Without statistics the method returns without advancing the step or raising any event.
      if ( st == null ) return result;

      // Measured voltage
      double gain = SimulatorGain.Value;
      if ( gain <= 0.0 )
      {
        gain = 2.0;
      }
      // The measured and error values follow the scaled average: with gain 2.0, average 2.01 and
      // reference 4.0, the measured value is 4.02 and the error is 4.02 - 4.0 = 0.02.
      MeasuredVoltages.Current.Value = gain * st.Average;

      // Voltage Error
      VoltageErrors.Current.Value = MeasuredVoltages.Current.Value - ReferenceVoltages.Current.Value;

      // Note
      int decimals = MeasuredVoltages.Current.Decimals;
      // The note uses at least three decimals, so small ranges and deviations stay visible even
      // when the measured value shows fewer.
      if ( decimals < 3 ) decimals = 3;
      // One temporary value in the measured unit formats both the range and the standard
      // deviation, each scaled by the gain like the readings.
      WSD9FPValue noteValue = new WSD9FPValue( Transmitter, MeasuredVoltages.Current.Dimension, MeasuredVoltages.Current.Unit, decimals );

      noteValue.Value = gain * st.Range;
      String noteRange = noteValue.ToString();
      
      noteValue.Value = gain * st.StdDev;
      String noteStdDev = noteValue.ToString();

      // The note format takes the range, the standard deviation and the unit name. The note is
      // kept both in VoltageNotes and on the measured value, so ShowTestData and the Excel export
      // can reuse it.
      VoltageNotes[MeasuredVoltages.CurrentIndex] = String.Format( GetText( HKeyformatNote ), noteRange, noteStdDev, noteValue.GetUnitName() );

      // Show calibration results in current grid row
      ShowFPValue( ReferenceVoltages.Current );
      MeasuredVoltages.Current.Note = VoltageNotes[MeasuredVoltages.CurrentIndex];
      // Only the measured value passes the Note column; the reference and error cells show numbers
      // only.
      ShowFPValue( MeasuredVoltages.Current, (int)AnaInColIdEnum.Note );
      ShowFPValue( VoltageErrors.Current );
      
      // Prepare next calibration step
      ReferenceVoltages.CurrentIndex++;
      // All three indices move together; skipping one would shift later results into the wrong
      // rows.
      MeasuredVoltages.CurrentIndex++;
      VoltageErrors.CurrentIndex++;

      if ( ReferenceVoltages.CurrentIndex < VoltageTestCount )
      {
        // Start next calibration step
        e.Samples.Clear();   // empty the item value list
        // While steps remain, the old samples are cleared and the next reference, divided by the
        // gain, goes to the simulator. Its completion callback starts the next logger, so the loop
        // runs one step per write.
        gain = SimulatorGain.Value;
        if ( gain <= 0.0 )
        {
          gain = 2.0;
        }
        SimVoltageOutValue.BaseValue = ReferenceVoltages.Current.Value / gain;
        Simulator.WriteTxm( SimVoltageOutValue, this.onWriteSimVoltageOutValueComplete );
      }
      else
      {
        // Calibration finished. Calculate voltage error average
        st = VoltageErrors.GetStatistics();
        // When no statistics come back, ErrorAverage is marked dirty instead of receiving a new
        // value.
        if ( st == null )
        {
          ErrorAverage.Dirty = true;
        }
        else
        {
          ErrorAverage.Value = st.Average;
        }
        ShowFPValue( ErrorAverage );

        // Check the transmitters qualification according to the error average
        if ( Math.Abs( ErrorAverage.Value ) <= Math.Abs( Setup.ErrorLimit.Value ) )
        {
          // Both sides are compared as absolute values, so a limit of -0.05 acts like 0.05: an
          // average of -0.03 passes and 0.06 fails.
          Qualification.Value = (double)TestQualifyingEnum.Passed;
        }
        else
        {
          Qualification.Value = (double)TestQualifyingEnum.Failed;
        }
        ShowQualification( Qualification );

        // No processing of additional samples
        DetachDataLoggerEvents();
        // Handlers are detached before Finished is set and OnFinished is raised, so no further
        // logger event can write into the finished table.
        State = AnaInCalStateEnum.Finished;

        // Tell the qualification
        if ( OnFinished != null )
        {
          // The event args carry only 1 of 1 and the mode; listeners read the actual result
          // through GetQualification or Qualification.
          OnFinished( this, new AnaInCalibrationEventArgs( 1, 1, CalibrationMode ) );
        }
      }
      return result;        // Erfolg
    }
    #endregion

    // Read qualification result procedural
    public TestQualifyingEnum GetQualification()
    {
      // Returns NotQualified when Qualification is missing or marked dirty; otherwise the stored
      // number is cast back to TestQualifyingEnum.
      TestQualifyingEnum result = TestQualifyingEnum.NotQualified;
      if ( Qualification != null && !Qualification.Dirty )
      {
        try
        {
          result = (TestQualifyingEnum)Qualification.Value;
        }
        catch ( Exception ex )
        {
          Error = ex;
          result = TestQualifyingEnum.NotQualified;
        }
      }
      return result;
    }

    // Show saved data (reference and measured values) on user interface
    public bool ShowTestData()
    {
      // Redraws every stored step, the average and the qualification into the grid, using the
      // positions assigned when the table was created. Any exception is stored in Error and
      // reported as false.
      bool result = true;

      try
      {
        for ( int index = 0; index < VoltageTestCount; index++ )
        {
          ShowFPValue( ReferenceVoltages[index] );
          ShowFPValue( MeasuredVoltages[index], (int)AnaInColIdEnum.Note );
          ShowFPValue( VoltageErrors[index] );
        }
        ShowFPValue( ErrorAverage );
        ShowQualification( Qualification );

        result = true;
      }
      catch ( Exception ex )
      {
        result = false;
        Error = ex;
      }

      return result;

    }

    // Create a Excel Report with Measuring Data
    public bool CreateExelReport( XLSheet excelSheet )
    {
      // Write a title line
      XLCell cell = null;
      // Writes at the tester form's shared ExcelRowIndex cursor and advances it, so several test
      // tables can follow one another on one sheet. Columns sit one to the left of the grid
      // because the sheet has no fixed header column: Run is column 0 and Note is column 4.
      XLCellRange cellRange = new XLCellRange( excelSheet, TesterForm.ExcelRowIndex, TesterForm.ExcelRowIndex, 0, 5 );
      excelSheet.MergedCells.Add( cellRange );
      cell = excelSheet[TesterForm.ExcelRowIndex, 0];
      cell.Value = String.Format( GetText( HKeyheadAnaInTestName ), ( (int)CalibrationMode ).ToString() );
      cell.Style = TesterForm.StyleReportTitle;
      TesterForm.ExcelRowIndex++;

      // Write table column header
      cell = excelSheet[TesterForm.ExcelRowIndex, 0];
      cell.Value = GetText( HKeycolNameRun );
      cell.Style = TesterForm.StyleTestColumnTitle;
      // TesterForm returns TestForm.TesterForm, so both spellings below address the same form and
      // the same row cursor.
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 1];
      cell.Value = GetText( HKeycolNameReference );
      cell.Style = TesterForm.StyleTestColumnTitleWrap;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 2];
      cell.Value = GetText( HKeycolNameMeasured );
      cell.Style = TestForm.TesterForm.StyleTestColumnTitleWrap;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 3];
      cell.Value = GetText( HKeycolNameError );
      cell.Style = TestForm.TesterForm.StyleTestColumnTitleWrap;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 4];
      cell.Value = GetText( HKeycolNameNote );
      cell.Style = TesterForm.StyleTestColumnTitle;
      TestForm.TesterForm.ExcelRowIndex++;

      // Write unit column header
      cell = excelSheet[TesterForm.ExcelRowIndex, 0];
      cell.Value = string.Empty;
      cell.Style = TesterForm.StyleTestColumnTitle;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 1];
      // Unit labels come from element 0 of each array, as in the grid header.
      cell.Value = String.Format( "[{0}]", ReferenceVoltages[0].GetUnitName());
      cell.Style = TestForm.TesterForm.StyleTestColumnTitleWrap;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 2];
      cell.Value = String.Format( "[{0}]", MeasuredVoltages[0].GetUnitName() );
      cell.Style = TestForm.TesterForm.StyleTestColumnTitleWrap;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 3];
      cell.Value = String.Format( "[{0}]", VoltageErrors[0].GetUnitName() );
      cell.Style = TestForm.TesterForm.StyleTestColumnTitleWrap;
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 4];
      cell.Value = string.Empty;
      cell.Style = TesterForm.StyleTestColumnTitle;

      // Write test result data table
      for ( int rowIndex = 0; rowIndex < VoltageTestCount; rowIndex++ )
      {
        // The cursor is advanced before each data row, which moves it off the unit row; after the
        // loop it points at the last data row.
        TesterForm.ExcelRowIndex++;
        cell = excelSheet[TesterForm.ExcelRowIndex, 0];
        cell.Value = (int)(rowIndex + 1);
        cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 1];
        cell.Value = ReferenceVoltages[rowIndex].ToUnit();
        cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 2];
        cell.Value = MeasuredVoltages[rowIndex].ToUnit();
        cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 3];
        cell.Value = VoltageErrors[rowIndex].ToUnit();
        cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 4];
        cell.Value = MeasuredVoltages[rowIndex].Note;
      }

      // Write voltage error average
      TesterForm.ExcelRowIndex++;
      // The average row directly follows the last data row, and the qualification row follows the
      // average row. The cursor is left on the qualification row when the method returns.
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 2];
      cell.Value = GetText( HKeynameErrorAverage );
      cell = excelSheet[TestForm.TesterForm.ExcelRowIndex, 3];
      cell.Value = ErrorAverage.ToUnit();
      TesterForm.ExcelRowIndex++;

      // Write Qualification
      cell = excelSheet[TesterForm.ExcelRowIndex, 2];
      cell.Value = GetText( HKeynameQualification );
      cell.Style = TesterForm.StyleLabelRight;
      // The stored double is cast back to the enum; numbers without a named member fall through to
      // the not-qualified text and style.
      TestQualifyingEnum qTEnum = (TestQualifyingEnum)Qualification.Value;
      cell = excelSheet[TesterForm.ExcelRowIndex, 3];
      switch ( qTEnum )
      {
        case TestQualifyingEnum.DoNotQualify:
          cell.Value = "-";
          cell.Style = TesterForm.StyleDoNotQualify;
          break;
        case TestQualifyingEnum.Passed:
          cell.Value = this.GetText( HKeyqualificationPassed );
          cell.Style = TesterForm.StylePassed;
          break;
        case TestQualifyingEnum.Failed:
          cell.Value = this.GetText( HKeyqualificationFailed );
          cell.Style = TesterForm.StyleFailed;
          break;
        default:
          cell.Value = this.GetText( HKeyqualificationNot );
          cell.Style = TesterForm.StyleNotQualified;
          break;
      }

      // Conclusion
      return true;
    }

  }
}
