/*
 * Declares the shared contracts for a measurement and calibration program: event delegate types,
 * the enumerations for measurement, auto-calibration, batching and scale states, and two
 * interfaces. IWSD9Measurement describes one measurement point, with its flow, set point, error,
 * PID and sampling values and its start, pause and stop calls. IWSD9Scale describes a weighing
 * scale reached over a serial port, with its port settings, mass filtering and emptying values,
 * commands and XML persistence. The file holds no executable logic, so every behaviour comes from
 * the types that implement these interfaces.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;

using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using C1.Win.C1Chart;

using TelsaVan;
using SolsaVio;

using BrivaNo.Functions.Calibrator.Scales;


namespace BrivaNo {
#region Delegates
/// <summary>
/// The event arguments come from TelsaVan.WSD9AsyncCom, so subscribers get that type's
/// communication details rather than a plain EventArgs.
/// </summary>
public delegate void OnStartErrorEventHandler( object sender,
                                               TelsaVan.WSD9AsyncCom.
                                               WSD9AsyncCommEventArgs e );
public delegate void OnStartedEventHandler( object sender, EventArgs e );
public delegate void OnWaitingForRemoteStartHandler( object sender, EventArgs e );
public delegate void OnFinishedEventHandler( object sender, EventArgs e );
public delegate void OnUpdatedEventHandler( object sender, MeasurementEventArgs e );
/// <summary>
/// Handlers receive the WSD9Item itself instead of an EventArgs subclass; it has the same type as
/// IWSD9Measurement.itmPIDCurrent.
/// </summary>
public delegate void OnPIDCurrentUpdatedEventHandler( object sender, TelsaVan.WSD9Item itmPIDCurrent );
public delegate void OnAbortedByUserEventHandler( object sender, EventArgs e );
public delegate void OnZeroFlowErrorHandler( object sender, ZeroCalEventArgs e );
public delegate void OnComOpenErrorEventHandler( object sender, ScaleComErrorEventArgs e );
/// <summary>
/// Scale command callbacks use this type; IWSD9Scale.SendCommand takes one as its completion
/// handler.
/// </summary>
public delegate void OnCompleteEventHandler( object sender, ScaleAsyncCommEventAgs e );
public delegate void OnGetMassCompleteEventHandler( object sender, ScaleGetMassEventAgs e );
public delegate void OnGetMassUpdateEventHandler( object sender, ScaleGetMassEventAgs e );
#endregion

#region Enums

#region AutoCalibrationPhases

/// <summary>
/// Most steps come as a triple, for example StartReadingTareMass, ReadingTareMass and
/// ReadingTareMassFinished. No explicit values are given, so inserting a member shifts the integer
/// value of every later member.
/// </summary>
public enum AutoCalibrationPhases {
  Idle,
  StartCheckingBatchSize,
  CheckingBatchSize,
  CheckingBatchSizeFinished,
  StartEmptyingCatchContainer,
  EmptyingCatchContainer,
  EmptyingCatchContainerFinished,
  StartReadingTareMass,
  ReadingTareMass,
  ReadingTareMassFinished,
  StartSendingTareCommand,
  SendingTareCommand,
  SendingTareCommandFinished,
  StartMeasurement,
  Measuring,
  MeasuringFinished,
  StartReadingStableMass,
  ReadingStableMass,
  ReadingStableMassFinished,
  Calculating,
  Updating,
  GetNextMeasurementPoint,
  StartFinalEmptyingCatchContainer,
  FinalEmptyingCatchContainer,
  FinalEmptingCatchContainerFinished,
  AutoCalFinished,
}

#endregion

#region AutoCalibrationStates

/// <summary>
/// These values also appear in MeasurementStateEnum, but the two enums are separate types. Because
/// the numbering differs, casting one to the other by integer does not keep the meaning, e.g.
/// Executing is 1 here and 3 there.
/// </summary>
public enum AutoCalibrationStates {
  Idle,
  Executing,
  Suspended,
  Finished,
  Ready,
  Error,
  AbortedByUser
}

#endregion

#region BatchTypeEnum

/// <summary>
/// The explicit values match BatchTypesEnum one to one, so an integer cast maps StartStopBatching
/// to StartStop, DiverterBatching to Diverter and FlowEndsBatching to UntilFlow.
/// </summary>
public enum BatchTypeEnum {
  StartStopBatching  = 0,
  DiverterBatching   = 1,
  FlowEndsBatching   = 2
}

#endregion

#region BatchTypesEnum

public enum BatchTypesEnum {
  StartStop = 0,
  Diverter = 1,
  UntilFlow = 2,
}

#endregion

#region MeasurementStateEnum

/// <summary>
/// Start, Pause and Stop on IWSD9Measurement return this type. It adds pre-sampling, batch-start
/// waiting and over-sampling stages to the states in AutoCalibrationStates.
/// </summary>
public enum MeasurementStateEnum {
  Idle,
  PreSamping,
  WaitingForBatchStart,
  Executing,
  Suspended,
  OverSampling,
  Finished,
  Ready,
  Error,
  AbortedByUser
}

#endregion 

#region RecalibrationChoices

public enum RecalibrationChoices {
  Cancel,
  FullRecalibration,
  RecalibrationBetweenPoints,
}

#endregion

#region ScaleFilteringModes

public enum ScaleFilteringModes {
  Range,
  Slope,
}

#endregion

#region ScaleComStateEnum

/// <summary>
/// This is the return type of IWSD9Scale.SendCommand.
/// </summary>
public enum ScaleComStateEnum { 
  Ok,
  Executing,
  NotImplementedCommand,
  NoReplyFromScale,
  ComPortOpenError, 
  NotConnected,
}

#endregion

#region ScaleCommandsEnum

public enum ScaleCommandsEnum {
  TareCommand,
  ReadCommand,
}

#endregion

#region ScaleConnectedEnum

/// <summary>
/// NotTriedYet keeps a scale that was never contacted apart from one that went DisConnected; this
/// is the type of IWSD9Scale.Connected.
/// </summary>
public enum ScaleConnectedEnum {
  NotTriedYet,
  Connected,
  DisConnected
}

#endregion 

#region ScaleErrorEnum

/// <summary>
/// This is the type of IWSD9Scale.Error.
/// </summary>
public enum ScaleErrorEnum {
  Ok,
  ComError,
  TaringError,
  Overflow,
}

#endregion

#region ScaleStabilityStateEnum

public enum ScaleStabilityStateEnum {
  Idle,
  Executing,
  Ok,
  OkButNotStable,
}

#endregion

#region ScaleStateEnum

/// <summary>
/// This is the type of IWSD9Scale.State. The values run from connection, through taring and
/// measuring, to an end state.
/// </summary>
public enum ScaleStateEnum {
  Disconnected, Connecting, Connected,
  Taring, Tared, Measuring, Stabilizing,

  Complete, Error
}

#endregion

#region ScaleUnitEnum

public enum ScaleUnitEnum {
  UnitUnknown,
  UnitGr,
  UnitKg,
  UnitLb,
}
#endregion

#region TransmitterTypes
/// <summary>
/// These values are explicit, so they stay fixed if members are added.
/// </summary>
public enum TransmitterTypes {
  RCTN = 0,
  GARDALIN = 1
}
#endregion

#region UpdateStateEnum

public enum UpdateStateEnum {
  Idle, 
  Executing,
  Ready,
  NoAnswer
}

#endregion

#endregion

#region IWSD9Measurement

/// <summary>
/// This is the contract for one measurement point. It raises lifecycle events and exposes the
/// values an owning WSD9Measurements collection reads through Parent.
/// </summary>
public interface IWSD9Measurement {
  [SuppressMessage("GlobalSuppressions", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "WSD9")]
  event OnZeroFlowErrorHandler OnZeroFlowError;
  event OnStartErrorEventHandler OnStartError;
  event OnStartedEventHandler OnStarted;
  event OnFinishedEventHandler OnFinished;
  event OnUpdatedEventHandler OnUpdated;
  event OnPIDCurrentUpdatedEventHandler OnPIDCurrentUpdated;
  event OnAbortedByUserEventHandler OnAbortedByUser;
  event OnWaitingForRemoteStartHandler OnWaitingForRemoteStart;

  // I/O
  bool Load( XmlNode pointNode );
  bool Save( XmlNode pointNode );
  MeasurementStateEnum Start();
  MeasurementStateEnum Pause();
  MeasurementStateEnum Stop();

  bool UpdateItems();
  void Reset();
  void Clear();


  /// <summary>
  /// The caller passes the buoyancy factor in, so the correction depends on a value the point does
  /// not hold.
  /// </summary>
  double GetCorrectedValue( double buoyancyFactor );
  [SuppressMessage("GlobalSuppressions", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "WSD9")]
  double CalculateError();
  [SuppressMessage("GlobalSuppressions", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "WSD9")]
  bool CheckErrorChanged();

  //  Required interface elements for measurements from other assemblies

  WSD9Measurements Parent { get; set; }
  bool Changed { get; set; }
  bool PIDChanged { get; set; }
  int Index { get; set; }
  DateTime DateTime { get; set; }
  string TypeDisplayName { get; }
  string TypeName { get; }
  string Title { get; set; }
  string Description { get; set; }
  string Note { get; set; }
  Image Icon { get; set; }
  MeasurementStateEnum State { get; set; }
  DataFormats.Format DataFormat { get; set; }
  string GroupName { get; set; }

  bool FlowFactorCalibration { get; set; }
  bool RemoteBatchControl { get; set; }

  bool Selected { get; set; }
  bool NewData { get; set; }

  double MeterZero { get; set; }
  double SetPoint { get; set; }
  double FlowFactor { get; set; }
  double FlowRate { get; set; }
  double FlowRatePercentage { get; set; }
  double Value { get; set; }
  double ReferenceValue { get; set; }

  double ErrorValue { get; set; }
  string ErrorText { get; set; }

  TimeSpan Duration { get; set; }

  IWSD9Transmitter Transmitter { get; set; }
  WSD9ItemList Items { get; set; }
  UpdateStateEnum UpdateState { get; set; }

  WSD9Samples Samples { get; set; }
  bool ValueValid { get; set; }

  // PID
  double PIDSetpoint { get; set; }
  bool PIDEnable { get; set; }
  /// <summary>
  /// This lower-case name matches the parameter of OnPIDCurrentUpdatedEventHandler and must stay as
  /// it is for implementers.
  /// </summary>
  WSD9Item itmPIDCurrent { get; set; }

  #region CurrentOutputId

  int CurrentOutputId {
    get;
    set;
  }

  #endregion

  #region PreSampling, OverSampling

  /// <summary>
  /// Each sampling stage has a limit and a running counter as a pair, for pre-sampling and for
  /// over-sampling.
  /// </summary>
  int PreSamplingMax { get; set; }
  int PreSamplingCounter { get; set; }
  int OverSamplingMax { get; set; }
  int OverSamplingCounter { get; set; }

  #endregion

  #region EnableConstantPumpCurrent, EnableConstantPumpCurrent1

  /// <summary>
  /// EnableConstantPumpCurrent is a single overall flag. After it come three numbered groups, each
  /// with a current value, an enable flag and an integer id.
  /// </summary>
  bool EnableConstantPumpCurrent { get; set; }
  double ConstantPumpCurrent1 { get; set; }
  bool EnableConstantPumpCurrent1 { get; set; }
  int EnableAltCurrentId1 { get; set; }

  double ConstantPumpCurrent2 { get; set; }
  bool EnableConstantPumpCurrent2 { get; set; }
  int EnableAltCurrentId2 { get; set; }

  double ConstantPumpCurrent3 { get; set; }
  bool EnableConstantPumpCurrent3 { get; set; }
  int EnableAltCurrentId3 { get; set; }

  #endregion
  
}
#endregion
}

namespace BrivaNo.Functions.Calibrator.Scales {
#region Interface IWSD9Scale

/// <summary>
/// This is the contract for a scale on a serial line. It covers port settings, mass filtering,
/// emptying control, commands and XML persistence.
/// </summary>
public interface IWSD9Scale  
{
  /// <summary>
  /// These properties use the System.IO.Ports types Handshake, Parity and StopBits, so they map
  /// straight onto SerialPort settings.
  /// </summary>
  string PortName {
    get;
    set;
  }
  int BaudRate {
    get;
    set;
  }

  Handshake Handshake {
    get;
    set;
  }

  Int32 DataBits {
    get;
    set;
  }

  Parity Parity {
    get;
    set;
  }

  StopBits StopBits {
    get;
    set;
  }
  
  int ScaleAddress {
    get;
    set;
  }
  
  string Answer {
    get;
    set;
  }

  string Command {
    get;
    set;
  }

  [SuppressMessage("GlobalSuppressions", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "WSD9")]
  bool WaitForAnswer {
    get;
    set;
  }


  /// <summary>
  /// This is a delegate-typed property, not an event, so assigning it replaces any earlier handler.
  /// GetMass also takes a handler of this type.
  /// </summary>
  OnGetMassCompleteEventHandler OnGetMassComplete {
    get;
    set;
  }

  ScaleConnectedEnum Connected {
    get;
    set;
  }

  [SuppressMessage("GlobalSuppressions", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "WSD9")]
  bool Enabled {
    get;
    set;
  }

  int ID {
    get;
    set;
  }

  string TypeName {
    get;
    set;
  }

  ScaleStateEnum State {
    get;
    set;
  }

  
  ScaleErrorEnum Error {
    get;
    set;
  }

  string FileName {
    get;
    set;
  }

  WSD9Scales Parent {
    get;
    set;
  }

  string Name {
    get;
    set;
  }

  double Tolerance {
    get;
    set;
  }

  double Maximum {
    get;
    set;
  }

  double StopLimit {
    get;
    set;
  }

  /// <summary>
  /// AbsoluteMass has only a getter, unlike Mass and TareMass, which can both be set.
  /// </summary>
  double AbsoluteMass {
    get;
  }

  int RepeatMax {
    get;
    set;
  }

  int SameMassCount {
    get;
    set;
  }

  int FillingFilter {
    get;
    set;
  }

  int DrainingFilter {
    get;
    set;
  }

  ScaleFilteringModes FilteringMode {
    get;
    set;
  }

  double TareMass {
    get;
    set;
  }

  double Mass {
    get;
    set;
  }

  ScaleUnitEnum Unit {
    get;
    set;
  }

  bool EnableAutomatedEmptying {
    get;
    set;
  }

  int EmptyingDigitalOut {
    get;
    set;
  }

  int EmptyingLevel {
    get;
    set;
  }

  double EmptyingTime {
    get;
    set;
  }

  event OnComOpenErrorEventHandler OnComOpenError;
  event OnGetMassUpdateEventHandler OnGetMassUpdate;

  /// <summary>
  /// The implementer receives a SerialPort from the caller instead of creating its own.
  /// </summary>
  bool Initialize( SerialPort scaleSerialPort );

  /// <summary>
  /// The result comes back through ScaleComStateEnum, and the callback receives
  /// ScaleAsyncCommEventAgs.
  /// </summary>
  ScaleComStateEnum SendCommand( ScaleCommandsEnum command, OnCompleteEventHandler onComplete );

  /// <summary>
  /// fullSettings defaults to false, so callers can omit it.
  /// </summary>
  string GetComSettings( bool fullSettings = false );

  void Abort();

  bool OpenComPort();
  bool CloseComPort();

  bool Save( XmlNode scaleNode );
  bool Load( XmlNode scaleNode );

  bool GetMass( OnGetMassCompleteEventHandler onGetMassComplete );

  string GetMassUnitName();
}
#endregion
}
