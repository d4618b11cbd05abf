/*
 * Runs one batch calibration point against a transmitter and keeps its settings and results for
 * saving as XML. Start clears the item read flags, writes batch type 0, asks for remote batch
 * control and starts the PID setup, then a Windows Forms timer drives a state machine. Presampling
 * reads the item list each tick, StartX begins a chain of asynchronous writes and reads that ends
 * in Executing once the status batch bit is set, the batch bit clearing moves the run to
 * oversampling, and final batch counter and batch time reads bring it to Ready. Transmitter
 * callbacks that report a failure stop the timer, set Error and raise OnStartError. A second
 * callback chain writes the PID setpoint and enable and configures the current output and its
 * alternate pump current. Load and Save map the properties to attributes plus a Samples child
 * node, while the change-tracking setters keep Changed up to date.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using static TelsaVan.WSD9AsyncCom;

namespace BrivaNo
{
    /// <summary>
    /// The timer ticks and the transmitter callbacks all work on this one instance. State is what
    /// each tick switches on, so any callback that assigns State also decides what the next tick
    /// does.
    /// </summary>
    public class WSD9BatchCalibration : IWSD9Measurement
    {
        #region Construction
        /// <summary>
        /// Defaults for the number of sampling ticks before and after the batch; both can be
        /// overridden from a loaded point.
        /// </summary>
        private const int DefPreSampleMax = 10;
        /// <summary>
        /// With the counters incremented before they are compared, a limit of 10 gives nine read
        /// rounds before the next step. Load can replace both limits with the values stored in the
        /// point.
        /// </summary>
        private const int DefOverSampleMax = 10;

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that runs the message loop, so one tick
        /// never overlaps another. The error, abort and finish paths below each stop it.
        /// </summary>
        private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Reset runs first and creates Samples. Index -1 and the empty title mark a point that has
        /// not been saved or loaded. The buoyancy factor is copied from the parent once, here, but
        /// GetErrorValue reads the parent's factor each time it runs.
        /// </summary>
        public WSD9BatchCalibration(TelsaVan.IWSD9Transmitter transmitter, TelsaVan.WSD9ItemList items, WSD9Measurements parent)
        {
            this.Transmitter = transmitter;
            this.Items = items;
            this.Parent = parent;

            // Reset and the setters that follow it raise Changed; the flag is cleared again once
            // all defaults are in place.
            this.Reset();

            this.Index = -1;
            // This assignment goes through the change-tracking setter, so it sets Changed as well.
            this.BuoyancyFactor = parent.BuoyancyFactor;
            this.Description = string.Empty;
            this.Title = string.Empty;

            // Both flags are cleared only after Reset and the setters above have raised Changed,
            // so a freshly built point starts out unmodified.
            this.PIDChanged = false;
            this.Changed = false;

            // Each transmitter item is looked up once by its id and reused for every read and
            // write that follows, so BaseValue on these objects holds the last value read from or
            // written to the transmitter. The ITMID constants are declared further down in the
            // class.
            this.itmTxmStatus = this.Transmitter.Items.GetItem(ITMID_STATUS);
            this.itmBatchCounter = this.Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
            this.itmBatchSetPoint = this.Transmitter.Items.GetItem(ITMID_BATCH_SETPOINT);
            this.itmStartBatchCalibration = this.Transmitter.Items.GetItem(ITMID_START_BATCH);
            this.itmStopBatchCalibration = this.Transmitter.Items.GetItem(ITMID_STOP_BATCH);
            this.itmFlowFactor = this.Transmitter.Items.GetItem(ITMID_FLOW_FACTOR);
            this.itmMeterZero = this.Transmitter.Items.GetItem(ITMID_METER_ZERO);
            this.itmBatchTime = this.Transmitter.Items.GetItem(ITMID_BATCH_TIME);
            this.itmBatchType = this.Transmitter.Items.GetItem(ITMID_BATCH_TYPE);
            // EnableRemoteControlBatchAPP skips its read when this lookup returns null.
            this.itmAPPControl = this.Transmitter.Items.GetItem(ITMID_APPCONTROL);
            this.itmPIDSetpoint = this.Transmitter.Items.GetItem(ITMID_PIDSETPOINT);
            this.itmPIDEnable = this.Transmitter.Items.GetItem(ITMID_PIDENABLED);

            // Every tick goes through HandleTimerTick, which Start also calls directly once before
            // the timer starts.
            this.mTimer.Tick += mTimer_Tick;
            // The timer drives all sampling and polling; the interval follows the item list's
            // sample time and is refreshed again in Start.
            this.mTimer.Interval = (int)this.Items.SampleTime.TotalMilliseconds;
            // The timer stays stopped until Start; the constructor only prepares it.
            this.mTimer.Stop();

            // GetFormat registers a clipboard format under the class's full name, or returns it if
            // it already exists, so all instances share one format.
            this.DataFormat = System.Windows.Forms.DataFormats.GetFormat(this.GetType().FullName);
            // These assignments go through the change-tracking setters; the counters are plain
            // properties that Start resets again.
            this.PreSamplingMax = DefPreSampleMax;
            this.PreSamplingCounter = 0;
            this.OverSamplingMax = DefOverSampleMax;
            this.OverSamplingCounter = 0;
        }

        /// <summary>
        /// Forwards each timer tick to the shared handler.
        /// </summary>
        private void mTimer_Tick(object sender, System.EventArgs e)
        {
            this.HandleTimerTick();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Backing field for GroupName; it starts out null, and the setter treats null like an
        /// empty name.
        /// </summary>
        private string _groupName;
        public WSD9Measurements Parent { get; set; }

        /// <summary>
        /// Set by every change-tracking setter and by Reset and Clear. Cleared by the constructor,
        /// by a Save that completes without an exception, and at the end of Load.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// The constructor is the only place in this class that assigns this flag.
        /// </summary>
        public bool PIDChanged { get; set; }

        /// <summary>
        /// Saved and loaded as the ID attribute; it is -1 until a point is loaded or an index is
        /// assigned.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Start sets this to the start time, and Reset sets it to the OLE date -1 that marks an
        /// unmeasured point. It is saved as an OLE automation date.
        /// </summary>
        public System.DateTime DateTime { get; set; }

        /// <summary>
        /// Holds the message of the last exception that Load or Save caught; Reset and Clear empty
        /// it.
        /// </summary>
        public string ErrorText { get; set; }

        public string TypeDisplayName { get { return this.GetType().Name; } }

        public string TypeName { get { return this.GetType().FullName; } }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }

        public System.Drawing.Image Icon { get; set; }

        /// <summary>
        /// HandleTimerTick and onItemListComplete both switch on this value. Load restores it from
        /// its stored integer.
        /// </summary>
        public MeasurementStateEnum State { get; set; }

        /// <summary>
        /// CalculateDuration measures from here. Start sets it, and Stop sets it again to the
        /// moment the abort dialog opens.
        /// </summary>
        public System.DateTime StartedAt { get; set; }

        /// <summary>
        /// Updated by CalculateDuration whenever a duration is measured.
        /// </summary>
        public System.DateTime StoppeddAt { get; set; }

        /// <summary>
        /// Holds the clipboard format obtained in the constructor.
        /// </summary>
        public System.Windows.Forms.DataFormats.Format DataFormat { get; set; }

        /// <summary>
        /// The name of calibration group
        /// </summary>
        public string GroupName
        {
            // Returns null until a non-empty name has been set.
            get { return _groupName; }
            set
            {
                // An empty name can only be replaced by a non-empty one; once a name is set, any
                // different value, including empty, replaces it.
                if (string.IsNullOrWhiteSpace(_groupName))
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        _groupName = value;
                        this.Changed = true;
                    }
                }
                else if (_groupName != value)
                {
                    _groupName = value;
                    this.Changed = true;
                }
            }
        }

        private bool _flowFactorCalibration;

        /// <summary>
        /// Change-tracked and persisted. When the attribute is missing, Load falls back to false.
        /// </summary>
        public bool FlowFactorCalibration
        {
            get { return _flowFactorCalibration; }
            set
            {
                if (_flowFactorCalibration != value)
                {
                    _flowFactorCalibration = value;
                    this.Changed = true;
                }
            }
        }

        private bool _remoteBatchControl;

        /// <summary>
        /// Change-tracked and persisted as the RemoteBatchControl attribute.
        /// </summary>
        public bool RemoteBatchControl
        {
            get { return _remoteBatchControl; }
            set
            {
                if (_remoteBatchControl != value)
                {
                    _remoteBatchControl = value;
                    this.Changed = true;
                }
            }
        }

        private bool _selected;

        /// <summary>
        /// Save does not write this flag, but changing it still marks the point as changed.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Set to true when a run reaches Ready; cleared by Load and by Clear.
        /// </summary>
        public bool NewData { get; set; }
        #endregion

        #region Values

        /// <summary>
        /// Filled by the meter zero read that StartX starts. A failed read ends the run; a null
        /// value leaves the old figure in place.
        /// </summary>
        public double MeterZero { get; set; }

        private double _setPoint;
        /// <summary>
        /// StartX writes this value to the batch setpoint item, which starts the transmitter side
        /// of the batch.
        /// </summary>
        public double SetPoint
        {
            get { return _setPoint; }
            set
            {
                if (_setPoint != value)
                {
                    _setPoint = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Read from the transmitter after the setpoint write succeeds, just before the start
        /// command is sent.
        /// </summary>
        public double FlowFactor { get; set; }

        /// <summary>
        /// Refreshed from the flow rate item each time onItemListComplete records a full sample
        /// round.
        /// </summary>
        public double FlowRate { get; set; }

        public double FlowRatePercentage { get; set; }

        /// <summary>
        /// Batch counter value. It is updated live during Executing, and the final counter read
        /// taken after oversampling sets it last.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// The reference that GetErrorValue compares Value against, after buoyancy correction.
        /// </summary>
        public double ReferenceValue { get; set; }

        /// <summary>
        /// Relative error, stored by CalculateError and by CheckErrorChanged.
        /// </summary>
        public double ErrorValue { get; set; }

        /// <summary>
        /// Set by CalculateDuration, or from the transmitter's batch time in seconds when the run
        /// reaches Ready.
        /// </summary>
        public System.TimeSpan Duration { get; set; }

        private double _buoyancyFactor;

        /// <summary>
        /// The error calculation reads Parent.BuoyancyFactor directly. This copy is taken from the
        /// parent in the constructor and is change-tracked.
        /// </summary>
        public double BuoyancyFactor
        {
            get { return _buoyancyFactor; }
            set
            {
                if (_buoyancyFactor != value)
                {
                    _buoyancyFactor = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Saved as 0 or 1 and reset to false by Reset and Clear.
        /// </summary>
        public bool ValueValid { get; set; }

        public TelsaVan.IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// The items sampled every round. Their SampleTime sets the timer interval, and their Dirty
        /// flags decide whether a tick does any work.
        /// </summary>
        public TelsaVan.WSD9ItemList Items { get; set; }

        /// <summary>
        /// Saved and loaded as an integer, like State.
        /// </summary>
        public UpdateStateEnum UpdateState { get; set; }

        /// <summary>
        /// Reset creates a new instance, while Clear and Load only empty the existing one. A
        /// reference held elsewhere therefore sees Clear and Load but not Reset.
        /// </summary>
        public WSD9Samples Samples { get; set; }
        #endregion


        #region TXM Items
        /// <summary>
        /// The MASK_BATCH bit in this status item is tested to detect both the start and the end of
        /// the batch.
        /// </summary>
        public TelsaVan.WSD9Item itmTxmStatus { get; set; }

        /// <summary>
        /// Apart from holding the count, this item's Dirty flag decides in onItemListComplete
        /// whether a sample round is complete.
        /// </summary>
        public TelsaVan.WSD9Item itmBatchCounter { get; set; }

        /// <summary>
        /// StartX writes SetPoint here. During Executing its BaseValue serves as the maximum of the
        /// progress reported to OnUpdated.
        /// </summary>
        public TelsaVan.WSD9Item itmBatchSetPoint { get; set; }

        /// <summary>
        /// Start writes 0 to this item, and StartPID reads it back to choose when the PID gets
        /// enabled.
        /// </summary>
        public TelsaVan.WSD9Item itmBatchType { get; set; }

        /// <summary>
        /// onReadFlowFactorComplete writes 1 to this item to start the batch.
        /// </summary>
        public TelsaVan.WSD9Item itmStartBatchCalibration { get; set; }

        public TelsaVan.WSD9Item itmStopBatchCalibration { get; set; }

        /// <summary>
        /// Set to 0 and then read back; the read provides FlowFactor.
        /// </summary>
        public TelsaVan.WSD9Item itmFlowFactor { get; set; }

        public TelsaVan.WSD9Item itmMeterZero { get; set; }

        /// <summary>
        /// Read after the final batch counter; its value in seconds becomes Duration.
        /// </summary>
        public TelsaVan.WSD9Item itmBatchTime { get; set; }

        /// <summary>
        /// Variables 5 and 6 of this item are adjusted by onReadAppControlComplete.
        /// </summary>
        public TelsaVan.WSD9Item itmAPPControl { get; set; }

        private double _pIDSetpoint;

        /// <summary>
        /// Written to the PID setpoint item once the batch type is known.
        /// </summary>
        public double PIDSetpoint
        {
            get { return _pIDSetpoint; }
            set
            {
                if (_pIDSetpoint != value)
                {
                    _pIDSetpoint = value;
                    this.Changed = true;
                }
            }
        }

        private bool _pIDEnable;

        /// <summary>
        /// Gates all PID work. StartPID, StopPID and ReadPIDCurrent do nothing when it is false,
        /// and ReadPIDCurrent also drops the cached current item.
        /// </summary>
        public bool PIDEnable
        {
            get { return _pIDEnable; }
            set
            {
                if (_pIDEnable != value)
                {
                    _pIDEnable = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Cached output value item for the PID current. ReadPIDCurrent fills it and swaps it when
        /// CurrentOutputId maps to a different output.
        /// </summary>
        public TelsaVan.WSD9Item itmPIDCurrent { get; set; }

        public TelsaVan.WSD9Item itmPIDSetpoint { get; set; }

        public TelsaVan.WSD9Item itmPIDEnable { get; set; }

        /// <summary>
        /// Set from the batch type item; StopPID uses it to decide whether to switch the PID off.
        /// </summary>
        public BatchTypeEnum BatchType { get; set; }

        /// <summary>
        /// True when the PID enable write has to wait until the batch start command succeeds.
        /// StartPID and StopPID clear it, and onReadBatchTypeComplete sets it.
        /// </summary>
        public bool PIDDelayedStart { get; set; }

        private int _currentOutputId;

        /// <summary>
        /// Id of the current setup item that carries the PID output, or -1 when there is none.
        /// ReadPIDCurrent, StartPIDCurrentOutput and StopPIDCurrentOutput all work from this id.
        /// </summary>
        public int CurrentOutputId
        {
            get { return _currentOutputId; }
            set
            {
                if (_currentOutputId != value)
                {
                    _currentOutputId = value;
                    this.Changed = true;
                }
            }
        }

        #endregion

        #region Sampling Control
        private int _preSamplingMax;

        /// <summary>
        /// Number of presampling ticks. Any value below 1 behaves like 1 because of the Math.Max
        /// check in HandleTimerTick.
        /// </summary>
        public int PreSamplingMax
        {
            get { return _preSamplingMax; }
            set
            {
                if (_preSamplingMax != value)
                {
                    _preSamplingMax = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Counts presampling ticks; Start resets it to 0.
        /// </summary>
        public int PreSamplingCounter { get; set; }

        private int _overSamplingMax;

        /// <summary>
        /// Number of oversampling ticks. A value of 1 or less finishes on the first oversampling
        /// tick.
        /// </summary>
        public int OverSamplingMax
        {
            get { return _overSamplingMax; }
            set
            {
                if (_overSamplingMax != value)
                {
                    _overSamplingMax = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Counts oversampling ticks; Start resets it to 0.
        /// </summary>
        public int OverSamplingCounter { get; set; }
        #endregion

        #region Constant Pump Current
        private bool _enableConstantPumpCurrent;

        /// <summary>
        /// Master switch for the alternate pump current. When it is off, no alternate output values
        /// are written and no alternate enable items are touched.
        /// </summary>
        public bool EnableConstantPumpCurrent
        {
            get { return _enableConstantPumpCurrent; }
            set
            {
                if (_enableConstantPumpCurrent != value)
                {
                    _enableConstantPumpCurrent = value;
                    this.Changed = true;
                }
            }
        }

        private double _constantPumpCurrent1;

        /// <summary>
        /// Alternate output level for current setup 123. It is written into that item's alternate
        /// output variable when it differs.
        /// </summary>
        public double ConstantPumpCurrent1
        {
            get { return _constantPumpCurrent1; }
            set
            {
                if (_constantPumpCurrent1 != value)
                {
                    _constantPumpCurrent1 = value;
                    this.Changed = true;
                }
            }
        }

        private bool _enableConstantPumpCurrent1;

        /// <summary>
        /// Value written to the alternate enable item of setup 123: true writes 1, false writes 0.
        /// </summary>
        public bool EnableConstantPumpCurrent1
        {
            get { return _enableConstantPumpCurrent1; }
            set
            {
                if (_enableConstantPumpCurrent1 != value)
                {
                    _enableConstantPumpCurrent1 = value;
                    this.Changed = true;
                }
            }
        }


        private int _enableAltCurrentId1;

        /// <summary>
        /// Item id of the alternate-current enable for setup 123. Stop also passes this item to the
        /// abort dialog.
        /// </summary>
        public int EnableAltCurrentId1
        {
            get { return _enableAltCurrentId1; }
            set
            {
                if (_enableAltCurrentId1 != value)
                {
                    _enableAltCurrentId1 = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// This set of three has the same roles as the first set, for current setup 124.
        /// </summary>
        private double _constantPumpCurrent2;

        public double ConstantPumpCurrent2
        {
            get { return _constantPumpCurrent2; }
            set
            {
                if (_constantPumpCurrent2 != value)
                {
                    _constantPumpCurrent2 = value;
                    this.Changed = true;
                }
            }
        }

        private bool _enableConstantPumpCurrent2;

        public bool EnableConstantPumpCurrent2
        {
            get { return _enableConstantPumpCurrent2; }
            set
            {
                if (_enableConstantPumpCurrent2 != value)
                {
                    _enableConstantPumpCurrent2 = value;
                    this.Changed = true;
                }
            }
        }

        private int _enableAltCurrentId2;

        public int EnableAltCurrentId2
        {
            get { return _enableAltCurrentId2; }
            set
            {
                if (_enableAltCurrentId2 != value)
                {
                    _enableAltCurrentId2 = value;
                    this.Changed = true;
                }
            }
        }
        
        /// <summary>
        /// This set of three has the same roles as the first set, for current setup 230.
        /// </summary>
        private double _constantPumpCurrent3;

        public double ConstantPumpCurrent3
        {
            get { return _constantPumpCurrent3; }
            set
            {
                if (_constantPumpCurrent3 != value)
                {
                    _constantPumpCurrent3 = value;
                    this.Changed = true;
                }
            }
        }

        private bool _enableConstantPumpCurrent3;

        public bool EnableConstantPumpCurrent3
        {
            get { return _enableConstantPumpCurrent3; }
            set
            {
                if (_enableConstantPumpCurrent3 != value)
                {
                    _enableConstantPumpCurrent3 = value;
                    this.Changed = true;
                }
            }
        }

        private int _enableAltCurrentId3;

        public int EnableAltCurrentId3
        {
            get { return _enableAltCurrentId3; }
            set
            {
                if (_enableAltCurrentId3 != value)
                {
                    _enableAltCurrentId3 = value;
                    this.Changed = true;
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the failing communication arguments by every error callback, and by Stop
        /// when the abort dialog does not return OK.
        /// </summary>
        public event OnStartErrorEventHandler OnStartError;
        public event OnStartedEventHandler OnStarted;
        public event OnFinishedEventHandler OnFinished;
        /// <summary>
        /// Raised once per complete sample round, with progress values and the item list.
        /// </summary>
        public event OnUpdatedEventHandler OnUpdated;
        /// <summary>
        /// Receives the PID current item after each read that ReadPIDCurrent starts.
        /// </summary>
        public event OnPIDCurrentUpdatedEventHandler OnPIDCurrentUpdated;
        public event OnAbortedByUserEventHandler OnAbortedByUser;
        /// <summary>
        /// Raised only by DummyOnOnZeroFlowError, and always with null arguments.
        /// </summary>
        public event OnZeroFlowErrorHandler OnZeroFlowError;
        /// <summary>
        /// Raised on every tick while State is WaitingForBatchStart.
        /// </summary>
        public event OnWaitingForRemoteStartHandler OnWaitingForRemoteStart;
        #endregion

        #region IWSD9Measurement Interface

        /// <summary>
        /// Starts the sequence: PreSamping, then Executing (after the start completes and the
        /// status shows batching), then OverSampling when the batch bit clears, then Finished and
        /// Ready. Each step is driven by timer ticks and asynchronous transmitter callbacks.
        /// </summary>
        public MeasurementStateEnum Start()
        {
            // All three timestamps share one value, so elapsed time is measured from this call.
            this.DateTime = System.DateTime.Now;
            this.StartedAt = this.DateTime;
            this.StoppeddAt = this.DateTime;

            // Both counters start at zero; the first tick increments the presampling counter to 1.
            this.PreSamplingCounter = 0;
            this.OverSamplingCounter = 0;

            // Set before the first HandleTimerTick call so that tick takes the presampling branch.
            this.State = MeasurementStateEnum.PreSamping;

            //Reset all items read states
            foreach (TelsaVan.WSD9ItemListElement element in this.Items)
            {
                // Clearing every Dirty flag first lets IsAllItemsRead pass on the first tick; a
                // flag left set from an earlier run would block the timer logic indefinitely.
                element.Item.Dirty = false;
            }

            //reset the T900 calibration; needed to get a valid meter zero
            this.itmBatchType.BaseValue = (byte)0;
            // A failure here only surfaces in the callback; the other requests below are still
            // issued.
            this.Transmitter.WriteTxm(this.itmBatchType, this.onWriteBatchTypeComplete);

            // Runs in parallel with the batch type write; its completion handler changes nothing
            // unless the two app control variables need adjusting.
            this.EnableRemoteControlBatchAPP();

            //start the PID
            this.StartPID();

            //read transmitter
            this.HandleTimerTick();

            // The batch counter must be clean for onItemListComplete to raise OnUpdated.
            this.itmBatchCounter.Dirty = false;
            // The interval is taken again here because the sample time may have changed since
            // construction.
            this.mTimer.Interval = (int)this.Items.SampleTime.TotalMilliseconds;
            // The timer starts only after the first direct tick has issued its reads.
            this.mTimer.Start();

            // Returns the state as it stands after the timer has started.
            return this.State;
        }

        /// <summary>
        /// Runs once presampling has collected PreSamplingMax ticks. It writes the batch setpoint,
        /// which starts the chain: setpoint, then flow factor read, then start command, then status
        /// check. The meter zero read runs alongside that chain.
        /// </summary>
        private MeasurementStateEnum StartX()
        {
            // start batch procedure
            this.itmBatchSetPoint.BaseValue = this.SetPoint;
            // Only the setpoint write continues the start chain; the meter zero read below is
            // independent of it.
            this.Transmitter.WriteTxm(this.itmBatchSetPoint, this.onWriteBatchSetpointComplete);
            // If this read fails, the run ends in Error even when the setpoint chain succeeds.
            this.Transmitter.ReadTxm(this.itmMeterZero, this.onReadMeterZeroComplete);

            // Still PreSamping at this point, because the chain reaches Executing only in
            // onReadStatusComplete.
            return this.State;
        }

        /// <summary>
        /// The state decides the result. After sampling, including Error and AbortedByUser, it
        /// measures from StartedAt to now and updates StoppeddAt; in either sampling state it holds
        /// the duration at zero; Idle, Suspended and WaitingForBatchStart leave it unchanged.
        /// Example: a call in Executing 42 s after StartedAt gives 42 s.
        /// </summary>
        private System.TimeSpan CalculateDuration()
        {
            switch (State)
            {
                case MeasurementStateEnum.Executing:
                case MeasurementStateEnum.Finished:
                case MeasurementStateEnum.Ready:
                case MeasurementStateEnum.Error:
                case MeasurementStateEnum.AbortedByUser:
                    this.StoppeddAt = System.DateTime.Now;
                    this.Duration = this.StoppeddAt - this.StartedAt;
                    break;
                case MeasurementStateEnum.PreSamping:
                case MeasurementStateEnum.OverSampling:
                    this.Duration = System.TimeSpan.Zero;
                    break;
                default:
                    break;
            }

            return this.Duration;
        }

        /// <summary>
        /// Completes the meter zero read that StartX issues alongside the setpoint write.
        /// </summary>
        private void onReadMeterZeroComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (this.itmMeterZero.BaseValue != null)
                {
                    // BaseValue is passed through ToString and lsCDbl, so any boxed numeric type
                    // is accepted.
                    this.MeterZero = TelsaVan.WSD9Utility.lsCDbl(this.itmMeterZero.BaseValue.ToString());
                }
            }
            else
            {
                this.mTimer.Stop();
                // Duration is computed before State becomes Error, so it uses the state the run
                // failed in; a failure during PreSamping leaves a zero duration.
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;

                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }

        }

        /// <summary>
        /// Success needs no further action; only a failed write affects the run.
        /// </summary>
        private void onWriteBatchTypeComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result != TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;

                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Second step of the start chain, after StartX's setpoint write.
        /// </summary>
        private void onWriteBatchSetpointComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                //reset the current flow correction
                this.itmFlowFactor.BaseValue = 0;
                // onReadFlowFactorComplete takes FlowFactor from this item's BaseValue once the
                // read has finished.
                this.Transmitter.ReadTxm(this.itmFlowFactor, this.onReadFlowFactorComplete);
            }
            else
            {
                //write error... error!
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Third step: stores the flow factor, then sends the start command.
        /// </summary>
        private void onReadFlowFactorComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.FlowFactor = TelsaVan.WSD9Utility.lsCDbl(this.itmFlowFactor.BaseValue.ToString());

                //Start the calibration
                this.itmStartBatchCalibration.BaseValue = 1;
                // The start command goes out only after the flow factor has been read, because it
                // is issued from this callback.
                this.Transmitter.WriteTxm(this.itmStartBatchCalibration, this.onStartBatchComplete);
            }
            else
            {
                //read error... error!
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Fourth step: after a successful start command, a single status read decides whether the
        /// run enters Executing.
        /// </summary>
        private void onStartBatchComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                //enable the PID if not delayed
                if (this.PIDEnable & this.PIDDelayedStart)
                {
                    // Reached when the PID is enabled and onReadBatchTypeComplete chose a delayed
                    // start. onWritePIDEnableComplete then sets up the current output.
                    this.itmPIDEnable.BaseValue = 1;
                    this.Transmitter.WriteTxm(this.itmPIDEnable, this.onWritePIDEnableComplete);
                }

                //Start reading the status until we are in batching mode
                this.Transmitter.ReadTxm(this.itmTxmStatus, this.onReadStatusComplete);
            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Item id of the transmitter status.
        /// </summary>
        private const int ITMID_STATUS = 11;
        private const int MASK_BATCH = 0x0010; // Status mask for batch

        /// <summary>
        /// Used both at the end of the start chain and on each tick in WaitingForBatchStart. A
        /// failed read, a null value or a reply without the batch bit all end in Error. Example:
        /// status 0x0012 masked with 0x0010 gives 0x0010, so the run enters Executing; status
        /// 0x0002 gives 0 and the run ends in Error.
        /// </summary>
        private void onReadStatusComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            // Starts as true, so that only the one successful path clears it.
            bool error = true;

            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (e.Entry.Item.BaseValue != null)
                {
                    // MASK_BATCH marks the status bit that shows the transmitter is batching; the
                    // same bit is tested again when the batch ends.
                    if ((TelsaVan.WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_BATCH) == MASK_BATCH)
                    {
                        error = false;
                        this.State = MeasurementStateEnum.Executing;
                        if (this.OnStarted != null)
                        {
                            this.OnStarted(this, new System.EventArgs());
                        }
                    }
                }
            }

            if (error)
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Work is skipped while any list item is still awaiting a reply, so slow communication
        /// causes skipped ticks rather than piled-up requests.
        /// </summary>
        private void HandleTimerTick()
        {
            // Both timer ticks and the direct call from Start go through this check.
            if (!this.IsAllItemsRead())
                return;

            switch (this.State)
            {
                // Math.Max in the StartX check makes a PreSamplingMax of 0 or less behave like 1:
                // the first tick sets the counter to 1, skips the read loop and calls StartX.
                case MeasurementStateEnum.PreSamping:
                    // The counter is incremented before the comparison, so PreSamplingMax 10 gives
                    // 9 sample rounds, and StartX is called on the tenth tick.
                    this.PreSamplingCounter++;

                    // Once StartX is called the state stays PreSamping until the start chain
                    // succeeds; ticks in between do not call StartX again, because the counter
                    // has already passed its limit.
                    if (this.PreSamplingCounter < this.PreSamplingMax)
                    {
                        //read next record
                        foreach (TelsaVan.WSD9ItemListElement element in this.Items)
                        {
                            // Dirty is set before each read, so IsAllItemsRead holds back the next
                            // tick until the replies have cleared the flags again.
                            element.Item.Dirty = true;
                            this.Transmitter.ReadTxm(element.Item, this.onItemListComplete);
                        }
                    }
                    else if (this.PreSamplingCounter == System.Math.Max(this.PreSamplingMax, 1))
                    {
                        //We are ready to start the calibration
                        this.StartX();
                    }
                    break;
                case MeasurementStateEnum.OverSampling:
                    // Counts like presampling but without the Math.Max guard. With OverSamplingMax
                    // 10, ticks 1 to 9 read the items and tick 10 finishes; a limit of 0 or 1
                    // finishes on the first tick.
                    this.OverSamplingCounter++;
                    if (this.OverSamplingCounter < this.OverSamplingMax)
                    {
                        //read next record
                        foreach (TelsaVan.WSD9ItemListElement element in this.Items)
                        {
                            // Same Dirty handling as in presampling, so each round waits for the
                            // previous replies.
                            element.Item.Dirty = true;
                            this.Transmitter.ReadTxm(element.Item, this.onItemListComplete);
                        }
                    }
                    else
                    {
                        //We did enough read...
                        this.mTimer.Stop();
                        // Finished is set before the final batch counter read, so later ticks and
                        // updates no longer sample.
                        this.State = MeasurementStateEnum.Finished;

                        // Force read of batch counter
                        this.itmBatchCounter.Dirty = true;
                        // The counter reply leads to the batch time read, and that reply sets
                        // Ready and raises OnFinished.
                        this.Transmitter.ReadTxm(this.itmBatchCounter, this.onReadBatchCounterComplete);
                    }
                    break;
                // This branch polls the status for a remote start and raises
                // OnWaitingForRemoteStart on every tick.
                case MeasurementStateEnum.WaitingForBatchStart:
                    // wait for the remote start of the batch
                    this.Transmitter.ReadTxm(this.itmTxmStatus, this.onReadStatusComplete);
                    if (this.OnWaitingForRemoteStart != null)
                    {
                        this.OnWaitingForRemoteStart(this, new System.EventArgs());
                    }
                    break;
                // Every state without its own case, such as Idle, also takes this polling branch.
                case MeasurementStateEnum.Executing:
                default:
                    // Read transmitter status and batch counter
                    this.itmTxmStatus.Dirty = true;
                    // The status reply goes to onTxmStatusComplete, which moves the run to
                    // OverSampling once the batch bit clears.
                    this.Transmitter.ReadTxm(this.itmTxmStatus, this.onTxmStatusComplete);

                    this.itmBatchCounter.Dirty = true;
                    // The counter is marked dirty, so onItemListComplete raises OnUpdated only
                    // after this reply has arrived.
                    this.Transmitter.ReadTxm(this.itmBatchCounter, this.onItemListComplete);

                    //read other items (like flow rate)
                    foreach (TelsaVan.WSD9ItemListElement element in this.Items)
                    {
                        element.Item.Dirty = true;
                        // The same handler receives these replies; only the reply that completes
                        // the round produces a sample.
                        this.Transmitter.ReadTxm(element.Item, this.onItemListComplete);
                    }

                    break;
            }

            // The PID current is polled on every tick that passes the read check, in any state,
            // whenever the PID is enabled.
            this.ReadPIDCurrent();
        }

        /// <summary>
        /// Runs for each status poll during Executing. If the status value is null, the ToString
        /// call throws.
        /// </summary>
        private void onTxmStatusComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // A cleared batch bit means the transmitter has finished the batch; oversampling
                // begins and the PID is switched off.
                if ((TelsaVan.WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_BATCH) == 0)
                {
                    this.State = MeasurementStateEnum.OverSampling;
                    // StopPID switches the PID off only for the two batch types that delayed its
                    // start.
                    this.StopPID();
                }
            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// First of the two final reads after oversampling; the batch counter becomes the measured
        /// Value.
        /// </summary>
        private void onReadBatchCounterComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // we need the batch time, so read it
                this.Value = TelsaVan.WSD9Utility.lsCDbl(this.itmBatchCounter.BaseValue.ToString());

                // Marked dirty before the read; onReadBatchTimerComplete uses this flag to choose
                // the source of Duration.
                this.itmBatchTime.Dirty = true;
                this.Transmitter.ReadTxm(this.itmBatchTime, this.onReadBatchTimerComplete);
            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Last step of a run. The transmitter's batch time in seconds becomes Duration (a value of
        /// 12.5 gives 12.5 s); if the item is still dirty, CalculateDuration measures the elapsed
        /// time, and since State is already Ready that is the time from StartedAt to now.
        /// </summary>
        private void onReadBatchTimerComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Ready is set before the timer stops, so CalculateDuration on the fallback path
                // measures elapsed time instead of returning zero.
                this.State = MeasurementStateEnum.Ready;
                this.mTimer.Stop();

                // Use reading from transmitter
                if (!this.itmBatchTime.Dirty)
                {
                    this.Duration = System.TimeSpan.FromSeconds(TelsaVan.WSD9Utility.lsCDbl(this.itmBatchTime.BaseValue.ToString()));
                }
                else
                {
                    // calculate using samples...
                    this.CalculateDuration();
                }

                // Marks the point as holding results from a new run, for whoever handles
                // OnFinished.
                this.NewData = true;

                if (this.OnFinished != null)
                {
                    this.OnFinished(this, new System.EventArgs());
                }
            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Called once per item reply. Only the reply that leaves every list item and the batch
        /// counter clean records a sample, so one round produces one sample.
        /// </summary>
        private void onItemListComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Non-short-circuit AND: IsAllItemsRead is evaluated even when the batch counter
                // is still dirty.
                if ((!this.itmBatchCounter.Dirty) & this.IsAllItemsRead())
                {
                    // Samples are recorded only while a subscriber is attached to OnUpdated.
                    if (this.OnUpdated != null)
                    {
                        // Sample times are offsets from StartedAt, not wall-clock times.
                        System.TimeSpan timeX = System.DateTime.Now - this.StartedAt;
                        // The sample is tagged with the current state, so sampling and executing
                        // rows can be told apart later.
                        this.Samples.Add(timeX, this.Items, this.State);
                        this.CalculateDuration();

                        // update data
                        TelsaVan.WSD9ItemListElement element;

                        // If the element or its value is missing, FlowRate keeps its previous
                        // value.
                        element = this.Items.GetElement(ITMID_FLOWRATE, this.Transmitter);
                        if (element != null && element.Item.BaseValue != null)
                            this.FlowRate = TelsaVan.WSD9Utility.lsCDbl(element.Item.BaseValue.ToString());

                        element = this.Items.GetElement(ITMID_FLOWRATE_PERCENTAGE, this.Transmitter);
                        if (element != null && element.Item.BaseValue != null)
                            this.FlowRatePercentage = TelsaVan.WSD9Utility.lsCDbl(element.Item.BaseValue.ToString());

                        // x and x2 are progress and its maximum: the sample counter against its
                        // limit while sampling, otherwise the batch counter against the batch
                        // setpoint.
                        double x = 0;
                        double x2 = 0;

                        switch (this.State)
                        {
                            case MeasurementStateEnum.PreSamping:
                                {
                                    // Example: on the fourth presampling round with a limit of 10,
                                    // x is 4 and x2 is 10.
                                    x2 = this.PreSamplingMax;
                                    x = this.PreSamplingCounter;
                                }
                                break;
                            case MeasurementStateEnum.OverSampling:
                                {
                                    x2 = this.OverSamplingMax;
                                    x = this.OverSamplingCounter;
                                }
                                break;
                            case MeasurementStateEnum.Executing:
                            case MeasurementStateEnum.Idle:
                            case MeasurementStateEnum.WaitingForBatchStart:
                            case MeasurementStateEnum.Suspended:
                            case MeasurementStateEnum.Finished:
                            case MeasurementStateEnum.Error:
                            case MeasurementStateEnum.AbortedByUser:
                            default:
                                {
                                    // During Executing the live counter also updates Value. x2
                                    // comes from the setpoint item, which holds the SetPoint that
                                    // StartX wrote, and stays 0 if that item has no value.
                                    // Example: counter 37.5 with setpoint 50 gives x 37.5 and x2
                                    // 50.
                                    if (itmBatchCounter.BaseValue != null)
                                    {
                                        this.Value = TelsaVan.WSD9Utility.lsCDbl(itmBatchCounter.BaseValue.ToString());
                                    }
                                    x = this.Value;
                                    if (itmBatchSetPoint.BaseValue != null)
                                    {
                                        x2 = TelsaVan.WSD9Utility.lsCDbl(itmBatchSetPoint.BaseValue.ToString());
                                    }
                                }
                                break;
                        }

                        // The item list is passed along with the progress values, so handlers can
                        // read any item from this round.
                        MeasurementEventArgs e1 = new MeasurementEventArgs(x, x2, this.Items);
                        // The handler receives the delegate itself as the sender, not this
                        // instance.
                        this.OnUpdated(this.OnUpdated, e1);
                    }
                }
            }
            else
            {
                this.mTimer.Stop();
                // Here State becomes Error before CalculateDuration, so the elapsed time since
                // StartedAt is recorded even when the read failed during sampling.
                this.State = MeasurementStateEnum.Error;
                this.CalculateDuration();
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Stops at the first dirty item. An empty item list counts as fully read, so ticks are
        /// never held back by it.
        /// </summary>
        private bool IsAllItemsRead()
        {
            bool result = true;
            foreach (TelsaVan.WSD9ItemListElement element in this.Items)
            {
                if (element.Item.Dirty)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Current setup items that CurrentOutputId can name. Each one pairs with an output value
        /// item below and with one set of constant pump current settings.
        /// </summary>
        private const int ITMID_CURSETUP_1 = 123;
        private const int ITMID_CURSETUP_2 = 124;
        private const int ITMID_CURSETUP_3 = 230;

        /// <summary>
        /// Output value items read as the PID current, matched to the setup items in
        /// ReadPIDCurrent.
        /// </summary>
        private const int ITMID_CURRENTOUT_1 = 120;
        private const int ITMID_CURRENTOUT_2 = 121;
        private const int ITMID_CURRENTOUT_3 = 229;

        /// <summary>
        /// Indices into a current setup item's Variables list. onReadCurOutSetupComplete reads and
        /// rewrites the assigned-to, enable, slope, input range and alternate output entries.
        /// </summary>
        private const int VARID_CURSETUP_BASE = 0;
        private const int VARID_CURSETUP_ENOUTPUT = 1;
        private const int VARID_CURSETUP_ASSIGNEDTO = 2;
        private const int VARID_CURSETUP_SLOPE = 3;
        private const int VARID_CURSETUP_OUTMIN = 4;
        private const int VARID_CURSETUP_OUTMAX = 5;
        private const int VARID_CURSETUP_INMIN = 6;
        private const int VARID_CURSETUP_INMAX = 7;
        private const int VARID_CURSETUP_ALTERNATEOUTPUT = 8;

        /// <summary>
        /// ITMID_PIDOUTPUT is never looked up as an item; it is the value written into a current
        /// setup's assigned-to variable.
        /// </summary>
        private const int ITMID_PIDSETPOINT = 151;
        private const int ITMID_PIDENABLED = 150;
        private const int ITMID_PIDOUTPUT = 152;

        /// <summary>
        /// Chooses the output value item that matches the configured current setup: 123 maps to
        /// 120, 124 to 121, 230 to 229. Any other id reads nothing.
        /// </summary>
        private bool ReadPIDCurrent()
        {
            // Becomes the return value of ReadTxm when a read is issued, and stays false
            // otherwise.
            bool result = false;

            if (!this.PIDEnable)
            {
                // Dropping the cached item means a later enable looks up the output item again.
                this.itmPIDCurrent = null;
                return result;
            }

            int itemID;
            switch (this.CurrentOutputId)
            {
                case ITMID_CURSETUP_1:
                    itemID = ITMID_CURRENTOUT_1;
                    break;
                case ITMID_CURSETUP_2:
                    itemID = ITMID_CURRENTOUT_2;
                    break;
                case ITMID_CURSETUP_3:
                    itemID = ITMID_CURRENTOUT_3;
                    break;
                default:
                    itemID = -1;
                    break;
            }

            // With an unknown setup id, itemID stays -1 and no read is issued.
            if (itemID > 0)
            {
                // The cached item is reused while its id matches the mapping, and looked up again
                // when CurrentOutputId now maps to another output.
                if (this.itmPIDCurrent == null)
                {
                    this.itmPIDCurrent = this.Transmitter.Items.GetItem(itemID);
                }
                else if (this.itmPIDCurrent.ItemID != itemID)
                {
                    this.itmPIDCurrent = this.Transmitter.Items.GetItem(itemID);
                }

                result = this.Transmitter.ReadTxm(this.itmPIDCurrent, this.onReadPIDCurrentComplete);
            }
            return result;
        }

        /// <summary>
        /// Passes the item that was read on to subscribers; nothing is stored here.
        /// </summary>
        private void onReadPIDCurrentComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (this.OnPIDCurrentUpdated != null)
            {
                this.OnPIDCurrentUpdated(this, e.Entry.Item);
            }
        }

        /// <summary>
        /// Leaves the run untouched and only reports the current state.
        /// </summary>
        public MeasurementStateEnum Pause()
        {
            return this.State;
        }

        /// <summary>
        /// Stopping always opens the abort dialog. OK means the user aborted; any other result is
        /// reported as a start error using the dialog's communication arguments.
        /// </summary>
        public MeasurementStateEnum Stop()
        {
            // The timer is stopped before the modal dialog opens, so no ticks run while it is
            // shown.
            this.mTimer.Stop();
            this.DateTime = System.DateTime.Now;
            // The start and stop times are reset here, so the duration computed below covers only
            // the time spent in the dialog.
            this.StartedAt = this.DateTime;
            this.StoppeddAt = this.DateTime;
            TelsaVan.WSD9Item currentOut1 = null;
            TelsaVan.WSD9Item currentOut2 = null;
            TelsaVan.WSD9Item currentOut3 = null;
            // The alternate-current items are passed to the dialog only when constant pump current
            // is enabled; otherwise it receives nulls.
            if (EnableConstantPumpCurrent)
            {
                currentOut1 = this.Transmitter.Items.GetItem(this.EnableAltCurrentId1);
                currentOut2 = this.Transmitter.Items.GetItem(this.EnableAltCurrentId2);
                currentOut3 = this.Transmitter.Items.GetItem(this.EnableAltCurrentId3);
            }
            // The dialog gets the transmitter and the three alternate-current items, or nulls for
            // them.
            WSD9FormAbortCal abortCal = new WSD9FormAbortCal(this.Parent.Localizer, this.Parent.Settings, this.Transmitter, true, currentOut1, currentOut2, currentOut3);

            // Abort batch calibration if not already done so
            if (abortCal.ShowDialog() == DialogResult.OK)
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.AbortedByUser;

                if (this.OnAbortedByUser != null)
                {
                    this.OnAbortedByUser(this, new System.EventArgs());
                }
            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;

                if (this.OnStartError != null)
                {
                    this.OnStartError(this, abortCal.ComEventArguments);
                }
            }

            // Closed after its result has been handled; the state set above is returned.
            abortCal.Close();
            return this.State;
        }

        /// <summary>
        /// Always returns false; nothing is refreshed here.
        /// </summary>
        public bool UpdateItems()
        {
            return false;
        }

        /// <summary>
        /// Returns false for a null node or when any step throws, and ErrorText then holds the
        /// exception message. A missing or empty attribute leaves the current value in place unless
        /// a default is given below.
        /// </summary>
        public bool Load(System.Xml.XmlNode pointNode)
        {
            bool result = false;

            if (pointNode == null)
            {
                return result;
            }

            try
            {
                string attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ID");
                // lsCInt converts the ID attribute text to the index.
                if (!string.IsNullOrEmpty(attr))
                    this.Index = TelsaVan.WSD9Utility.lsCInt(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "DateTime");
                // The text is the OLE automation date that Save writes.
                if (!string.IsNullOrEmpty(attr))
                    this.DateTime = System.DateTime.FromOADate(TelsaVan.WSD9Utility.lsCDbl(attr));

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "Description");
                if (!string.IsNullOrEmpty(attr))
                    this.Description = attr;

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "Duration");
                // Example: the text 12.5 gives a duration of 12.5 s.
                if (!string.IsNullOrEmpty(attr))
                    this.Duration = System.TimeSpan.FromSeconds(TelsaVan.WSD9Utility.lsCDbl(attr));

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ErrorText");
                if (!string.IsNullOrEmpty(attr))
                    this.ErrorText = attr;

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ErrorValue");
                if (!string.IsNullOrEmpty(attr))
                    this.ErrorValue = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "FlowFactor");
                if (!string.IsNullOrEmpty(attr))
                    this.FlowFactor = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "FlowRate");
                if (!string.IsNullOrEmpty(attr))
                    this.FlowRate = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "FlowRatePercentage");
                if (!string.IsNullOrEmpty(attr))
                    this.FlowRatePercentage = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "MeterZero");
                if (!string.IsNullOrEmpty(attr))
                    this.MeterZero = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "Note");
                if (!string.IsNullOrEmpty(attr))
                    this.Note = attr;

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "PIDEnable");
                // Save writes this flag as 0 or 1, so lsCBool receives the numeric form here.
                if (!string.IsNullOrEmpty(attr))
                    this.PIDEnable = TelsaVan.WSD9Utility.lsCBool(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "PIDSetpoint");
                if (!string.IsNullOrEmpty(attr))
                    this.PIDSetpoint = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ReferenceValue");
                if (!string.IsNullOrEmpty(attr))
                    this.ReferenceValue = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "SetPoint");
                // Goes through the change-tracking setter; Changed is cleared again before Load
                // returns.
                if (!string.IsNullOrEmpty(attr))
                    this.SetPoint = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "State");
                // State and UpdateState are stored as integers, so reordering either enum changes
                // the meaning of saved files.
                if (!string.IsNullOrEmpty(attr))
                    this.State = (MeasurementStateEnum)TelsaVan.WSD9Utility.lsCInt(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "Title");
                if (!string.IsNullOrEmpty(attr))
                    this.Title = attr;

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "UpdateState");
                if (!string.IsNullOrEmpty(attr))
                    this.UpdateState = (UpdateStateEnum)TelsaVan.WSD9Utility.lsCInt(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "Value");
                if (!string.IsNullOrEmpty(attr))
                    this.Value = TelsaVan.WSD9Utility.lsCDbl(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ValueValid");
                if (!string.IsNullOrEmpty(attr))
                    this.ValueValid = TelsaVan.WSD9Utility.lsCBool(attr);

                // GroupName is assigned unconditionally, but its setter ignores an empty or
                // whitespace value while the current name is still empty.
                this.GroupName = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "GroupName");
                // FlowFactorCalibration is read with a "false" default, so an older file without
                // the attribute clears the flag.
                this.FlowFactorCalibration = TelsaVan.WSD9Utility.lsCBool(TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "FlowFactorCalibration", "false"));

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "RemoteBatchControl");
                if (!string.IsNullOrEmpty(attr))
                    this.RemoteBatchControl = TelsaVan.WSD9Utility.lsCBool(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "PreSamplingMax");
                // Going through the setter, a stored limit replaces the default of 10.
                if (!string.IsNullOrEmpty(attr))
                    this.PreSamplingMax = TelsaVan.WSD9Utility.lsCInt(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "OverSamplingMax");
                if (!string.IsNullOrEmpty(attr))
                    this.OverSamplingMax = TelsaVan.WSD9Utility.lsCInt(attr);

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableConstPumpCurrent");
                // The attribute name differs from the property name; Save writes it under the same
                // name. A missing attribute turns the switch off.
                if (!string.IsNullOrEmpty(attr))
                    this.EnableConstantPumpCurrent = TelsaVan.WSD9Utility.lsCBool(attr);
                else
                    this.EnableConstantPumpCurrent = false;

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "CurrentOutputId");
                // A missing attribute gives -1, which matches no setup item, so no current output
                // is configured.
                if (!string.IsNullOrEmpty(attr))
                    this.CurrentOutputId = TelsaVan.WSD9Utility.lsCInt(attr);
                else
                    this.CurrentOutputId = -1;

                attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ConstPumpCurrent");
                // The ConstPumpCurrent attribute marks the single-current layout. When it is
                // absent, the three per-output attributes are read, and each falls back to the
                // same default that Reset uses.
                if (string.IsNullOrEmpty(attr))
                {
                    this.ConstantPumpCurrent1 = 0;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent1");
                    if (!string.IsNullOrEmpty(attr))
                        this.ConstantPumpCurrent1 = TelsaVan.WSD9Utility.lsCDbl(attr);

                    this.EnableConstantPumpCurrent1 = false;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent1");
                    if (!string.IsNullOrEmpty(attr))
                        this.EnableConstantPumpCurrent1 = TelsaVan.WSD9Utility.lsCBool(attr);

                    this.EnableAltCurrentId1 = 0x7E;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId1");
                    if (!string.IsNullOrEmpty(attr))
                        this.EnableAltCurrentId1 = TelsaVan.WSD9Utility.lsCInt(attr);

                    this.ConstantPumpCurrent2 = 0;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent2");
                    if (!string.IsNullOrEmpty(attr))
                        this.ConstantPumpCurrent2 = TelsaVan.WSD9Utility.lsCDbl(attr);

                    this.EnableConstantPumpCurrent2 = false;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent2");
                    if (!string.IsNullOrEmpty(attr))
                        this.EnableConstantPumpCurrent2 = TelsaVan.WSD9Utility.lsCBool(attr);

                    this.EnableAltCurrentId2 = 0x7F;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId2");
                    if (!string.IsNullOrEmpty(attr))
                        this.EnableAltCurrentId2 = TelsaVan.WSD9Utility.lsCInt(attr);

                    this.ConstantPumpCurrent3 = 0;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent3");
                    if (!string.IsNullOrEmpty(attr))
                        this.ConstantPumpCurrent3 = TelsaVan.WSD9Utility.lsCDbl(attr);

                    this.EnableConstantPumpCurrent3 = false;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent3");
                    if (!string.IsNullOrEmpty(attr))
                        this.EnableConstantPumpCurrent3 = TelsaVan.WSD9Utility.lsCBool(attr);

                    this.EnableAltCurrentId3 = 0xE7;
                    attr = TelsaVan.WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId3");
                    if (!string.IsNullOrEmpty(attr))
                        this.EnableAltCurrentId3 = TelsaVan.WSD9Utility.lsCInt(attr);
                }
                else
                {
                    // older files hold a single constant pump current
                    this.ConstantPumpCurrent1 = TelsaVan.WSD9Utility.lsCDbl(attr);
                    // EnableConstantPumpCurrent was loaded above, so the single-current layout
                    // copies the master switch into output 1. Reading it after this block would
                    // copy the previous value instead.
                    this.EnableAltCurrentId1 = 0x7E;
                    this.EnableConstantPumpCurrent1 = this.EnableConstantPumpCurrent;

                    this.ConstantPumpCurrent2 = 0;
                    this.EnableAltCurrentId2 = 0x7F;
                    this.EnableConstantPumpCurrent2 = false;

                    this.ConstantPumpCurrent3 = 0;
                    this.EnableAltCurrentId3 = 0xE7;
                    this.EnableConstantPumpCurrent3 = false;
                }

                // A loaded point is not treated as fresh results.
                this.NewData = false;

                // Cleared before the node lookup, so old samples never survive a load.
                this.Samples.Clear();
                System.Xml.XmlNode samplesNode = TelsaVan.WSD9Xml.GetNode(pointNode, "Samples");
                // A point without a Samples node was saved with no samples and loads empty.
                if (samplesNode != null)
                {
                    // Samples.Load is given the child node, not the point node.
                    result = this.Samples.Load(samplesNode);
                }
                // Recomputing the error after loading picks up a parent buoyancy factor that
                // differs from the one the file was saved with. The flag set here is cleared again
                // below, before the method returns.
                this.Changed = this.CheckErrorChanged();
                // The result of Samples.Load is overwritten, so a failed sample load is not
                // reported to the caller.
                result = true;
            }
            catch (System.Exception ex)
            {
                result = false;
                this.ErrorText = ex.Message;
            }

            // This runs on every path out of the try block, so a freshly loaded point never starts
            // out marked as changed, even if loading failed.
            this.Changed = false;
            return result;
        }

        /// <summary>
        /// Returns false for a null node, when the Samples node cannot be created, when
        /// Samples.Save fails, or when an exception is caught. In that last case ErrorText holds
        /// its message.
        /// </summary>
        public bool Save(System.Xml.XmlNode pointNode)
        {
            bool result = false;

            if (pointNode == null)
            {
                return result;
            }

            try
            {
                // All attributes are removed first, so stale attributes cannot survive a save.
                // Child nodes such as an earlier Samples node are not removed here.
                pointNode.Attributes.RemoveAll();

                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ID", this.Index.ToString());
                // Load does not read this attribute back.
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "Type", typeof(WSD9BatchCalibration).FullName);
                // DateTime and Duration are written as an OLE automation date and as seconds; Load
                // reverses both conversions with FromOADate and FromSeconds.
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "DateTime", this.DateTime.ToOADate().ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "Description", this.Description);
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "Duration", this.Duration.TotalSeconds.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ErrorText", this.ErrorText);
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ErrorValue", this.ErrorValue.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "FlowFactor", this.FlowFactor.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "FlowRate", this.FlowRate.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "FlowRatePercentage", this.FlowRatePercentage.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "MeterZero", this.MeterZero.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "Note", this.Note);
                // Written as 0 or 1 through lsCBoolToInt.
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "PIDEnable", TelsaVan.WSD9Utility.lsCBoolToInt(this.PIDEnable).ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "PIDSetpoint", this.PIDSetpoint.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ReferenceValue", this.ReferenceValue.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "SetPoint", this.SetPoint.ToString());
                // Written as the enum's integer value.
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "State", ((int)this.State).ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "Title", this.Title);
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "UpdateState", ((int)this.UpdateState).ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "Value", this.Value.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ValueValid", TelsaVan.WSD9Utility.lsCBoolToInt(this.ValueValid).ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "GroupName", this.GroupName);
                // These flags are written as "True" or "False", while PIDEnable and ValueValid are
                // written as 0 or 1; lsCBool has to accept both forms on load.
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "FlowFactorCalibration", this.FlowFactorCalibration.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "RemoteBatchControl", this.RemoteBatchControl.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "PreSamplingMax", this.PreSamplingMax.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "OverSamplingMax", this.OverSamplingMax.ToString());
                // Save never writes ConstPumpCurrent, so a point saved here always loads through
                // the three-output branch of Load.
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableConstPumpCurrent", this.EnableConstantPumpCurrent.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "CurrentOutputId", this.CurrentOutputId.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ConstantPumpCurrent1", this.ConstantPumpCurrent1.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableConstantPumpCurrent1", this.EnableConstantPumpCurrent1.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableAltCurrentId1", this.EnableAltCurrentId1.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ConstantPumpCurrent2", this.ConstantPumpCurrent2.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableConstantPumpCurrent2", this.EnableConstantPumpCurrent2.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableAltCurrentId2", this.EnableAltCurrentId2.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "ConstantPumpCurrent3", this.ConstantPumpCurrent3.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableConstantPumpCurrent3", this.EnableConstantPumpCurrent3.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(pointNode, "EnableAltCurrentId3", this.EnableAltCurrentId3.ToString());

                // A Samples node is only created when there are samples. Load then leaves the
                // samples empty for such a point.
                if (this.Samples.Count > 0)
                {
                    // If the node cannot be created, the method returns false before Changed is
                    // cleared.
                    System.Xml.XmlNode samplesNode = TelsaVan.WSD9Xml.CreateNode(pointNode, "Samples");
                    if (samplesNode == null)
                    {
                        return result;
                    }

                    // The overall result is whatever Samples.Save returns.
                    result = this.Samples.Save(samplesNode);
                }
                else
                {
                    result = true;
                }

                // Cleared only when the attributes were written without an exception.
                this.Changed = false;
            }
            catch (System.Exception ex)
            {
                result = false;
                this.ErrorText = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Uses the factor passed in, not the parent's factor or this point's BuoyancyFactor.
        /// </summary>
        public double GetCorrectedValue(double buoyancyFactor)
        {
            // A buoyancy factor of exactly 0 returns the raw reference; any other factor scales it
            // by (1 + factor), for example 0.0012 turns 50 into 50.06.
            double retValue = this.ReferenceValue;

            if (buoyancyFactor != 0)
            {
                retValue = this.ReferenceValue * (1 + buoyancyFactor);
            }

            return retValue;
        }

        /// <summary>
        /// Stores the error and returns it; the value comes from GetErrorValue.
        /// </summary>
        public double CalculateError()
        {
            this.ErrorValue = this.GetErrorValue();
            return ErrorValue;
        }

        /// <summary>
        /// Reads Parent.BuoyancyFactor each time, so a change to the parent's factor shows up in
        /// the next calculation.
        /// </summary>
        private double GetErrorValue()
        {
            double errorValue = 0;
            // Error is relative to the buoyancy-corrected reference. Example: reference 100,
            // buoyancy factor 0.001, value 100.2 gives a corrected reference of 100.1 and an error
            // of 0.1 / 100.1, about 0.000999.
            double correctedReferenceValue = (1 + this.Parent.BuoyancyFactor) * this.ReferenceValue;

            // A zero corrected reference (no reference entered, or a factor of -1) yields an error
            // of 0 instead of a division by zero.
            if (correctedReferenceValue != 0)
            {
                errorValue = (this.Value - correctedReferenceValue) / correctedReferenceValue;
            }

            return errorValue;
        }

        /// <summary>
        /// Stores the new error only when it moved by more than 1e-9, and returns whether it did.
        /// Example: a stored 0.01 against a new 0.0100000005 differs by 5e-10 and counts as
        /// unchanged. Load uses the result to mark the point changed.
        /// </summary>
        public bool CheckErrorChanged()
        {
            bool result = false;
            double tmpErrorValue = this.GetErrorValue();

            // The 1e-9 tolerance keeps floating-point noise from counting as a change when the
            // stored error is compared with a freshly computed one.
            if (System.Math.Abs(tmpErrorValue - this.ErrorValue) > 0.000000001)
            {
                this.ErrorValue = tmpErrorValue;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Restores the defaults and replaces the samples collection. The constructor calls this
        /// before the item fields are set, so this method must not touch transmitter items.
        /// </summary>
        public void Reset()
        {
            // Reset always leaves the point marked as changed.
            this.Changed = true;
            // An OLE date of -1 marks a point that has not been measured yet.
            this.DateTime = System.DateTime.FromOADate(-1);
            this.Duration = System.TimeSpan.Zero;
            this.ErrorText = string.Empty;
            this.ErrorValue = 0;
            this.FlowFactor = 0;
            this.FlowRate = 0;
            this.FlowRatePercentage = 0;
            this.MeterZero = 0;
            this.Note = string.Empty;
            this.ReferenceValue = 0;
            this.State = MeasurementStateEnum.Idle;
            this.UpdateState = UpdateStateEnum.Idle;
            this.Value = 0;
            this.ValueValid = false;

            #region Reset TXM Items
            // PIDEnable false also makes ReadPIDCurrent drop its cached current item on its next
            // call.
            this.PIDEnable = false;
            this.PIDSetpoint = 0;
            this.PIDSetpoint = 0;
            #endregion

            #region Reset Constant Pump Current

            this.EnableConstantPumpCurrent = false;

            // -1 matches no setup item, so no PID current output is configured until a real id is
            // set.
            this.CurrentOutputId = -1;

            this.ConstantPumpCurrent1 = 0;
            // These per-output defaults match the ones Load uses for files that lack them; keep
            // the two in step.
            this.EnableAltCurrentId1 = 0x7E;
            this.EnableConstantPumpCurrent1 = false;

            this.ConstantPumpCurrent2 = 0;
            this.EnableAltCurrentId2 = 0x7F;
            this.EnableConstantPumpCurrent2 = false;

            this.ConstantPumpCurrent3 = 0;
            this.EnableAltCurrentId3 = 0xE7;
            this.EnableConstantPumpCurrent3 = false;

            #endregion

            // A new samples collection replaces the old one, and any earlier reference keeps the
            // old data.
            this.Samples = new WSD9Samples(this);
        }

        /// <summary>
        /// Unlike Reset, this keeps the setpoint, PID, pump current and reference settings and
        /// keeps the existing samples instance, only emptying it.
        /// </summary>
        public void Clear()
        {
            // Clear stamps the current time, while Reset uses the unmeasured marker.
            this.Changed = true;
            this.DateTime = System.DateTime.Now;
            this.Duration = System.TimeSpan.Zero;
            this.ErrorText = string.Empty;
            this.ErrorValue = 0;
            this.Note = string.Empty;
            this.State = MeasurementStateEnum.Idle;
            this.UpdateState = UpdateStateEnum.Idle;
            this.Value = 0;
            this.ValueValid = false;
            this.NewData = false;

            // Creates the collection only if none exists yet; otherwise it is emptied in place.
            if (this.Samples == null)
            {
                this.Samples = new WSD9Samples(this);
            }
            else
            {
                this.Samples.Clear();
            }
        }

        /// <summary>
        /// Raises OnZeroFlowError with null event arguments, so handlers must not rely on the
        /// arguments.
        /// </summary>
        private void DummyOnOnZeroFlowError()
        {
            if (this.OnZeroFlowError != null)
            {
                this.OnZeroFlowError(this, null);
            }
        }
        #endregion

        #region PID & Current Out Control

        /// <summary>
        /// Only reads the batch type here; the setpoint write and the PID enable follow from its
        /// completion callback.
        /// </summary>
        public bool StartPID()
        {
            // True means only that the batch type read was issued, not that the PID is running
            // yet.
            bool started = false;

            // Cleared first so a stale deferral from an earlier run cannot enable the PID at batch
            // start when it is disabled.
            this.PIDDelayedStart = false;

            if (this.PIDEnable)
            {
                started = true;
                // onReadBatchTypeComplete continues the chain with the setpoint write and, for
                // diverter batching, the enable write.
                this.Transmitter.ReadTxm(this.itmBatchType, this.onReadBatchTypeComplete);
            }

            return started;
        }

        /// <summary>
        /// Called when the batch bit clears. The two batch types that delayed the enable write 0 to
        /// the PID enable item here; for diverter batching nothing is written, yet the method still
        /// returns true whenever the PID is enabled.
        /// </summary>
        public bool StopPID()
        {
            bool stopped = false;

            this.PIDDelayedStart = false;

            if (this.PIDEnable)
            {
                stopped = true;

                switch (this.BatchType)
                {
                    case BatchTypeEnum.StartStopBatching:
                        {
                            this.itmPIDEnable.BaseValue = 0;
                            this.Transmitter.WriteTxm(this.itmPIDEnable, this.onWritePIDEnableComplete);
                        }
                        break;
                    case BatchTypeEnum.FlowEndsBatching:
                        {
                            this.itmPIDEnable.BaseValue = 0;
                            this.Transmitter.WriteTxm(this.itmPIDEnable, this.onWritePIDEnableComplete);
                        }
                        break;
                    default:
                        break;
                }
            }

            return stopped;
        }

        private void onReadBatchTypeComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The batch type comes from the item's BaseValue after the read.
                this.BatchType = (BatchTypeEnum)TelsaVan.WSD9Utility.lsCInt(this.itmBatchType.BaseValue);

                // Start/stop and flow-ends batching defer the PID enable until the batch has
                // started; diverter batching enables it right away. Any other type is an error.
                switch (this.BatchType)
                {
                    case BatchTypeEnum.StartStopBatching:
                        this.PIDDelayedStart = true;
                        break;
                    case BatchTypeEnum.DiverterBatching:
                        this.PIDDelayedStart = false;
                        break;
                    case BatchTypeEnum.FlowEndsBatching:
                        this.PIDDelayedStart = true;
                        break;
                    default:
                        this.PIDDelayedStart = false;
                        this.mTimer.Stop();
                        this.CalculateDuration();
                        this.State = MeasurementStateEnum.Error;
                        if (this.OnStartError != null)
                        {
                            this.OnStartError(this, e);
                        }

                        return;
                }

                // The setpoint is written only for a known batch type.
                this.itmPIDSetpoint.BaseValue = this.PIDSetpoint;
                // onWritePIDSetPointComplete writes the enable only when the start is not delayed.
                this.Transmitter.WriteTxm(this.itmPIDSetpoint, this.onWritePIDSetPointComplete);
            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// With a delayed start nothing more happens here; onStartBatchComplete writes the enable
        /// later.
        /// </summary>
        private void onWritePIDSetPointComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // check for delayed start
                if (!this.PIDDelayedStart)
                {
                    this.itmPIDEnable.BaseValue = 1;
                    this.Transmitter.WriteTxm(this.itmPIDEnable, this.onWritePIDEnableComplete);
                }

            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Shared by the enable writes from the setpoint callback and from onStartBatchComplete,
        /// and by the disable write from StopPID.
        /// </summary>
        private void onWritePIDEnableComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                TelsaVan.WSD9Item item = e.Entry.Item;

                if (item != null)
                {
                    // The value just written selects the path: 0 stops the PID current output,
                    // anything else configures and starts it.
                    if (TelsaVan.WSD9Utility.lsCInt(item.BaseValue) == 0)
                    { // disabling PID
                        this.StopPIDCurrentOutput();
                    }
                    else
                    {
                        this.StartPIDCurrentOutput();
                    }
                }

            }
            else
            {
                this.mTimer.Stop();
                this.CalculateDuration();
                this.State = MeasurementStateEnum.Error;
                if (this.OnStartError != null)
                {
                    this.OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// CurrentOutputId is the current setup item (123, 124 or 230). An id of -1 or any unknown
        /// id finds no item, so nothing is configured.
        /// </summary>
        private bool StartPIDCurrentOutput()
        {
            bool retValue = false;
            // The lookup uses CurrentOutputId directly, so an id that is not a known item ends the
            // chain here.
            TelsaVan.WSD9Item itmCurrout = this.Transmitter.Items.GetItem(this.CurrentOutputId);

            if (itmCurrout == null)
            {
                return retValue;
            }

            // Read current output
            retValue = this.Transmitter.ReadTxm(itmCurrout, this.onReadCurOutSetupComplete);
            return retValue;
        }

        /// <summary>
        /// Item ids for the batch items looked up in the constructor and for the flow rate elements
        /// read per sample.
        /// </summary>
        private const int ITMID_BATCH_COUNTER = 90;
        private const int ITMID_START_BATCH = 91;
        private const int ITMID_STOP_BATCH = 92;
        private const int ITMID_BATCH_SETPOINT = 93;
        private const int ITMID_FLOW_FACTOR = 46;
        private const int ITMID_METER_ZERO = 20;
        private const int ITMID_FLOWRATE = 59;
        private const int ITMID_FLOWRATE_PERCENTAGE = 58;
        private const int ITMID_BATCH_TIME = 256;
        private const int ITMID_BATCH_TYPE = 99;
        private const int ITMID_APPCONTROL = 299;

        /// <summary>
        /// Only a successful read continues the chain. The setup is written back when any checked
        /// variable had to change; otherwise the next step runs directly.
        /// </summary>
        private void onReadCurOutSetupComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                TelsaVan.WSD9Item itmCurrout = e.Entry.Item;

                if (itmCurrout == null)
                {
                    return;
                }

                bool update = false;
                // check for and update current output setting
                if (TelsaVan.WSD9Utility.lsCInt(itmCurrout.Variables[VARID_CURSETUP_ASSIGNEDTO].Value) != ITMID_PIDOUTPUT)
                {
                    double outMin = 0.0;
                    double outMax = 1.0;
                    double outSpan = 4.0;
                    // Slope is the current span per unit of input: (20 - 4) / (1 - 0) = 16 mA, so
                    // PID output 0 maps to 4 mA and 1 maps to 20 mA when the input range is 0..1.
                    double slope = (20.0 - outSpan) / (outMax - outMin);

                    itmCurrout.Variables[VARID_CURSETUP_ASSIGNEDTO].Value = ITMID_PIDOUTPUT;
                    itmCurrout.Variables[VARID_CURSETUP_INMIN].Value = 0.0;
                    itmCurrout.Variables[VARID_CURSETUP_INMAX].Value = 1.0;
                    itmCurrout.Variables[VARID_CURSETUP_SLOPE].Value = slope;

                    update = true;
                }

                // check and update state of PID current output
                if (TelsaVan.WSD9Utility.lsCInt(itmCurrout.Variables[VARID_CURSETUP_ENOUTPUT].Value) == 0)
                {
                    // A disabled output is switched on, which also forces a write.
                    itmCurrout.Variables[VARID_CURSETUP_ENOUTPUT].Value = 1;
                    update = true;
                }

                // The alternate output level is pushed only when the stored value differs, so an
                // output that already matches is not written again.
                if (EnableConstantPumpCurrent)
                {
                    // The current alternate level is read once and compared with the configured
                    // level for this setup item.
                    double altOutput = TelsaVan.WSD9Utility.lsCDbl(itmCurrout.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value);

                    switch (itmCurrout.ItemID)
                    {
                        case ITMID_CURSETUP_1:
                            if (altOutput != this.ConstantPumpCurrent1)
                            {
                                itmCurrout.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = this.ConstantPumpCurrent1;
                                update = true;
                            }
                            break;
                        case ITMID_CURSETUP_2:
                            if (altOutput != this.ConstantPumpCurrent2)
                            {
                                itmCurrout.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = this.ConstantPumpCurrent2;
                                update = true;
                            }
                            break;
                        case ITMID_CURSETUP_3:
                            if (altOutput != this.ConstantPumpCurrent3)
                            {
                                itmCurrout.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = this.ConstantPumpCurrent3;
                                update = true;
                            }
                            break;
                        default:
                            break;
                    }

                }

                if (update)
                {
                    // write changes of current output setting
                    this.Transmitter.WriteTxm(itmCurrout, this.onWriteCurOutSetupComplete);
                }
                else
                {
                    // When nothing needed writing, the write-complete handler is called directly
                    // with the read's arguments, so the alternate-current step still runs without
                    // a round trip.
                    this.onWriteCurOutSetupComplete(sender, e);
                }
            }
        }

        /// <summary>
        /// Reached both after a real write and by a direct call with the read's arguments. It picks
        /// the alternate enable id and flag that belong to the setup item.
        /// </summary>
        private void onWriteCurOutSetupComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                TelsaVan.WSD9Item itmCurrout = e.Entry.Item;

                if (itmCurrout == null)
                {
                    return;
                }

                switch (itmCurrout.ItemID)
                {
                    case ITMID_CURSETUP_1:
                        this.ControlAlternateCurrentOutput(this.EnableConstantPumpCurrent, this.EnableAltCurrentId1, this.EnableConstantPumpCurrent1);
                        break;
                    case ITMID_CURSETUP_2:
                        this.ControlAlternateCurrentOutput(this.EnableConstantPumpCurrent, this.EnableAltCurrentId2, this.EnableConstantPumpCurrent2);
                        break;
                    case ITMID_CURSETUP_3:
                        this.ControlAlternateCurrentOutput(this.EnableConstantPumpCurrent, this.EnableAltCurrentId3, this.EnableConstantPumpCurrent3);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// With globalEnable off nothing is written. Otherwise the enable item gets 1 or 0
        /// according to the per-output flag. The return value is always false.
        /// </summary>
        private bool ControlAlternateCurrentOutput(bool globalEnable, int enableAltCurrentId, bool enableConstantPumpCurrent)
        {
            bool retValue = false;

            if (globalEnable)
            {
                // An id that is not a known item means nothing is written.
                TelsaVan.WSD9Item itmAltOut = this.Transmitter.Items.GetItem(enableAltCurrentId);
                if (itmAltOut != null)
                {
                    if (enableConstantPumpCurrent)
                    {
                        itmAltOut.BaseValue = 1;
                    }
                    else
                    {
                        itmAltOut.BaseValue = 0;
                    }

                    // The write result is not examined; the handler is empty.
                    this.Transmitter.WriteTxm(itmAltOut, this.onWriteEnAltCurrentComplete);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Takes no action on the result of the alternate enable write.
        /// </summary>
        private void onWriteEnAltCurrentComplete(object sender, WSD9AsyncCommEventArgs e)
        {

        }

        /// <summary>
        /// Runs when the PID is switched off and only acts when constant pump current is enabled;
        /// it re-applies the alternate-output enable for the configured setup item.
        /// </summary>
        public bool StopPIDCurrentOutput()
        {
            // The method always returns false; its effect is only the write that
            // ControlAlternateCurrentOutput issues.
            bool retValue = false;

            if (this.EnableConstantPumpCurrent)
            {
                // Get Current Output associated with PID control....
                TelsaVan.WSD9Item itmCurrout = this.Transmitter.Items.GetItem(this.CurrentOutputId);
                if (itmCurrout != null)
                {
                    switch (itmCurrout.ItemID)
                    {
                        case ITMID_CURSETUP_1:
                            this.ControlAlternateCurrentOutput(this.EnableConstantPumpCurrent, this.EnableAltCurrentId1, this.EnableConstantPumpCurrent1);
                            break;
                        case ITMID_CURSETUP_2:
                            this.ControlAlternateCurrentOutput(this.EnableConstantPumpCurrent, this.EnableAltCurrentId2, this.EnableConstantPumpCurrent2);
                            break;
                        case ITMID_CURSETUP_3:
                            this.ControlAlternateCurrentOutput(this.EnableConstantPumpCurrent, this.EnableAltCurrentId3, this.EnableConstantPumpCurrent3);
                            break;
                        default:
                            break;
                    }
                }
            }

            return retValue;
        }

        #region remote start command...
        /// <summary>
        /// Reads the app control item so that its variables can be checked when the reply arrives.
        /// </summary>
        private void EnableRemoteControlBatchAPP()
        {
            if (this.itmAPPControl != null)
            {
                this.Transmitter.ReadTxm(this.itmAPPControl, this.onReadAppControlComplete);
            }
        }

        /// <summary>
        /// Only a successful read with enough variables can lead to a write.
        /// </summary>
        private void onReadAppControlComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Variables 5 and 6 must exist; a shorter item is left alone.
                if ((this.itmAPPControl != null) && (this.itmAPPControl.Variables.Count > 6))
                {
                    // The unboxing casts below need both values to be boxed bytes.
                    TelsaVan.WSD9Variable AP_AtDelivAvail = this.itmAPPControl.Variables[5];
                    TelsaVan.WSD9Variable AP_AtDelivManual = this.itmAPPControl.Variables[6];

                    bool bModified = false;
                    if ((AP_AtDelivAvail.Value != null) && (AP_AtDelivManual.Value != null))
                    {
                        // The item is rewritten only when either variable differs from the target
                        // pair, 5 = 0 and 6 = 1.
                        if ((((byte)AP_AtDelivAvail.Value) == 0x01) || (((byte)AP_AtDelivManual.Value) == 0x00))
                        {
                            // Both values are written as bytes, matching the type the check above
                            // unboxes.
                            AP_AtDelivAvail.Value = (byte)0x00;
                            AP_AtDelivManual.Value = (byte)0x01;
                            bModified = true;
                        }
                    }
                    if (bModified)
                    {
                        this.Transmitter.WriteTxm(this.itmAPPControl, this.onWriteAppControlComplete);
                    }
                }
            }
        }

        /// <summary>
        /// Takes no action on the app control write result.
        /// </summary>
        private void onWriteAppControlComplete(object sender, WSD9AsyncCommEventArgs e)
        {

        }

        #endregion

        #endregion
    }
}
