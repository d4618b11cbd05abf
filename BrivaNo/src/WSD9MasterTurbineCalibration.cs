/*
 * Runs one turbine meter calibration point on a transmitter as a chain of asynchronous reads and
 * writes paced by a Windows Forms timer, and stores the point in XML. Start queues the batch-type,
 * application-control and PID setup requests and starts the timer. Each tick then advances a state
 * machine through pre-sampling, the batch start, polling the status batch bit, over-sampling, and
 * final reads of the batch counter and batch time. Each callback queues the next request, and a
 * failed one stops the timer, sets State to Error and raises OnStartError. Dirty flags on the
 * polled items are shared between ticks and callbacks, and they decide when a tick proceeds and
 * when an update fires.
 */
using System;
using TelsaVan;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using WSD9AsyncCommEventArgs = TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs;

namespace BrivaNo{
    /// <summary>
    /// Implements IWSD9Measurement. The owning WSD9Measurements supplies the buoyancy factor and
    /// the abort dialog's localizer and settings, and the item list passed in is what gets polled
    /// and stored with each sample.
    /// </summary>
    public class WSD9MasterTurbineCalibration:IWSD9Measurement{
        /// <summary>
        /// Backing field for GroupName; see that setter for how blank values are handled.
        /// </summary>
        private string _groupName;
        #region ITEMID

        #region TXM ITEM
        /// <summary>
        /// Transmitter status word. The timer and the status callbacks test it against MASK_BATCH
        /// to see whether a batch is running.
        /// </summary>
        private const int ITMID_STATUS = 11;
        /// <summary>
        /// Bit 4 of the status word. Example: a status of 0x13 gives 0x13 &amp; 0x10 = 0x10, so a
        /// batch counts as running; a status of 0x03 gives 0, so it does not.
        /// </summary>
        private const int MASK_BATCH = 0x10;
        
        /// <summary>
        /// These item ids are looked up once in the constructor from Transmitter.Items.
        /// ITMID_FLOWRATE and ITMID_FLOWRATE_PERCENTAGE are instead searched in the polled item
        /// list on every update.
        /// </summary>
        private const int ITMID_METER_ZERO = 20;
        private const int ITMID_FLOWRATE = 59;
        private const int ITMID_FLOWRATE_PERCENTAGE = 58;
        private const int ITMID_BATCH_COUNTER = 90;     //Output Batch Totalizer/Counter L1   = 90
        /// <summary>
        /// onReadFlowFactorComplete writes 1 to this item when RemoteBatchControl is off, and the
        /// status read that follows must then show the batch bit.
        /// </summary>
        private const int ITMID_START_BATCH = 91;
        private const int ITMID_STOP_BATCH = 92;
        /// <summary>
        /// StartX writes SetPoint here. During execution, ToUnit on this item gives the target
        /// reported with each update.
        /// </summary>
        private const int ITMID_BATCH_SETPOINT = 93; //(Meter Factor Standardization Control)
        private const int ITMID_FLOW_FACTOR = 46;

        /// <summary>
        /// Read last, after the batch counter. Its value in seconds becomes Duration when the read
        /// completes with the Dirty flag cleared.
        /// </summary>
        private const int ITMID_BATCH_TIME = 256;       //(setup mode only; also requires PIP Installed)   = 256
        // item for setup mode only, must have PIP board installed
        private const int ITMID_BATCH_TYPE = 99;/*Batch Control Type
                                                        0-SAND (Start/Stop Batching)
                                                        1-DUAL (Diverter Batching)
                                                        2-FEB   (Flow End Batching)
                                                */
        private const int ITMID_APPCONTROL = 299;/*(Application Communication Interface Control
                                                        bit 16-start batch node 19.1, 0->1 start
                                                        bit 17-stop batch node 19.1, 1->0 stop
                                                        bit 18-batch in progress flag
                                                    */
        #region PID Control items
        private const int ITMID_PIDSETPOINT = 151;  //. Slave (PID) Setpoint
        /// <summary>
        /// The PID enable item. StartPID, StopPID and onStartBatchComplete write 1 or 0 to it, and
        /// onWritePIDEnableComplete switches the current output according to the value written.
        /// </summary>
        private const int ITMID_PIDENABLED = 150;   //. AssignedTo Output = Read Only
        /// <summary>
        /// This value goes into the Assigned To variable of an output setup structure so that the
        /// output follows the PID output; see onReadCurOutSetupComplete.
        /// </summary>
        private const int ITMID_PIDOUTPUT = 152;   //. AssignedTo Output = Read Only

        /// <summary>
        /// PID settings that are saved with the point. Their setters raise Changed only when the
        /// value really changes.
        /// </summary>
        private bool _pIDEnable;
        private double _pIDSetpoint;

        /// <summary>
        /// onReadBatchTypeComplete writes this value to the transmitter once the batch type is
        /// known.
        /// </summary>
        public double PIDSetpoint {
            get { return _pIDSetpoint; }
            set {
                if (_pIDSetpoint != value) {
                    _pIDSetpoint = value;
                    Changed = true;
                }
            }
        }
        /// <summary>
        /// When this is false, StartPID and StopPID send nothing, and ReadPIDCurrent stops polling
        /// the output level.
        /// </summary>
        public bool PIDEnable {
            get { return _pIDEnable; }
            set {
                if (_pIDEnable != value) {
                    _pIDEnable = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Cached level item for the output named by CurrentOutputId. ReadPIDCurrent looks it up
        /// again when the id changes and sets it to null while PID is disabled.
        /// </summary>
        public WSD9Item itmPIDCurrent {
            get;
            set;
        }
        public WSD9Item itmPIDSetpoint {
            get;
            set;
        }
        public WSD9Item itmPIDEnable {
            get;
            set;
        }
        #region batchtype

        /// <summary>
        /// Set from the transmitter's batch type item in onReadBatchTypeComplete. StopPID uses it
        /// to decide whether to switch PID off.
        /// </summary>
        public BatchTypeEnum BatchType {
            get;
            set;
        }

        /// <summary>
        /// True when the PID enable must wait for the batch start write (start/stop and flow-end
        /// batching). False when PID is enabled right after the setpoint write. StartPID and
        /// StopPID clear it first.
        /// </summary>
        public bool PIDDelayedStart {
            get;
            set;
        }
        #endregion
        #region CUR_SETUP
        /// <summary>
        /// Analog output setup structure items. CurrentOutputId holds one of these three, and
        /// ReadPIDCurrent maps each one to the level item in the same position below.
        /// </summary>
        private const int ITMID_CURSETUP_1 = 123;   //.	Analog Output Setup Structure (1st)
        private const int ITMID_CURSETUP_2 = 124;		//.	Analog Output 2 Setup Structure (2nd)
        private const int ITMID_CURSETUP_3 = 230;		//.	Analog Output 3 Setup Structure (3rd)

        private const int ITMID_CURRENTOUT_1 = 120;	//.	Analog Output 1 Level
        private const int ITMID_CURRENTOUT_2 = 121;	//	Analog Output 2 Level Adjust
        private const int ITMID_CURRENTOUT_3 = 229;	//	Analog Output 3 Level

        /// <summary>
        /// Default items for EnableAltCurrentId1, 2 and 3, in that order. Reset and Load fall back
        /// to them.
        /// </summary>
        private const int ITMID_CHAN_OUTP_MODE = 126;
        private const int ITMID_CHAN_OUTP_MODE_3 = 127;
        private const int ITMID_CHAN_OUTP_MODE_4 = 231;

        /// <summary>
        /// Indexes into the Variables of a setup structure item, as used by
        /// onReadCurOutSetupComplete.
        /// </summary>
        private const int VARID_CURSETUP_BASE = 0;
        private const int VARID_CURSETUP_ENOUTPUT = 1;
        private const int VARID_CURSETUP_ASSIGNEDTO = 2;
        private const int VARID_CURSETUP_SLOPE = 3;
        private const int VARID_CURSETUP_OUTMIN = 4;
        private const int VARID_CURSETUP_OUTMAX = 5;
        private const int VARID_CURSETUP_INMIN = 6;
        private const int VARID_CURSETUP_INMAX = 7;

        /// <summary>
        /// This variable holds the alternate output value, which is compared with
        /// ConstantPumpCurrent1, 2 or 3.
        /// </summary>
        private const int VARID_CURSETUP_ALTERNATEOUTPUT = 8;
        
        /// <summary>
        /// -1 means no output is chosen, and ReadPIDCurrent then reads nothing.
        /// </summary>
        private int _currentOutputId = -1;

        public int CurrentOutputId {
            get { return _currentOutputId; }
            set {
                if (_currentOutputId != value) {
                    _currentOutputId = value;
                    Changed = true;
                }
            }
        }
        #endregion
          
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Number of ticks spent pre-sampling before the batch start sequence. Example: with 10,
        /// ticks 1 to 9 read the item list and tick 10 calls StartX.
        /// </summary>
        private const int DefPreSampleMax = 10;
        private int _preSamplingMax;

        public int PreSamplingMax {
            get { return _preSamplingMax; }
            set {
                if (_preSamplingMax != value) {
                    _preSamplingMax = value;
                    Changed = true;
                }
            }
        }
        /// <summary>
        /// Number of ticks spent sampling after the batch bit clears. Example: with 10, ticks 1 to
        /// 9 read the item list and tick 10 stops the timer and reads the final counter.
        /// </summary>
        private const int DefOverSampleMax = 10;
        private int _overSamplingMax;
        public int OverSamplingMax {
            get { return _overSamplingMax; }
            set {
                if (_overSamplingMax != value) {
                    _overSamplingMax = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Tick is raised on the UI thread's message loop. Its interval comes from
        /// Items.SampleTime, set in the constructor and again in Start.
        /// </summary>
        Timer mTimer = new Timer(); 

        /// <summary>
        /// Reset runs first so the assignments after it override its defaults. Changed is set false
        /// before the sampling limits are assigned, and both setters see a change from 0 to 10, so
        /// a new object ends with Changed true.
        /// </summary>
        public WSD9MasterTurbineCalibration(IWSD9Transmitter transmitter,WSD9ItemList items,WSD9Measurements parent) {
            Transmitter = transmitter;
            Items = items;
            Parent = parent;
            Reset();

            Index = -1;
            BuoyancyFactor = parent.BuoyancyFactor;
            Description = string.Empty;

            Title = string.Empty;
            PIDChanged = false;
            Changed = false;
            itmTxmStatus = Transmitter.Items.GetItem(ITMID_STATUS);
            
            itmBatchCounter = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
            itmBatchSetPoint = Transmitter.Items.GetItem(ITMID_BATCH_SETPOINT);
            itmStartBatchCalibration = Transmitter.Items.GetItem(ITMID_START_BATCH);
            itmStopBatchCalibration = Transmitter.Items.GetItem(ITMID_STOP_BATCH);
            itmFlowFactor = Transmitter.Items.GetItem(ITMID_FLOW_FACTOR);
            itmMeterZero = Transmitter.Items.GetItem(ITMID_METER_ZERO);
            itmBatchTime = Transmitter.Items.GetItem(ITMID_BATCH_TIME);
            itmBatchType = Transmitter.Items.GetItem(ITMID_BATCH_TYPE);
            itmAPPControl = Transmitter.Items.GetItem(ITMID_APPCONTROL);
            itmPIDSetpoint = Transmitter.Items.GetItem(ITMID_PIDSETPOINT);
            itmPIDEnable = Transmitter.Items.GetItem(ITMID_PIDENABLED);
            



            // The timer is wired here but stays stopped until Start is called.
            mTimer.Tick += new EventHandler(mTimer_Tick);
            mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
            mTimer.Stop();

            // Registers, or fetches if it already exists, a clipboard format named after this
            // class's full type name.
            DataFormat = DataFormats.GetFormat(this.GetType().FullName);

            PreSamplingMax = DefPreSampleMax;
            PreSamplingCounter = 0;
            OverSamplingMax = DefOverSampleMax;
            OverSamplingCounter = 0;
        }
        /// <summary>
        /// Raised for every failed request, not only during start-up. It is also raised mid-run, at
        /// the finish, and when the abort dialog is not confirmed.
        /// </summary>
        public event OnStartErrorEventHandler OnStartError;
        

        /// <summary>
        /// Raised when a status read in the start sequence finds the batch bit set.
        /// </summary>
        public event OnStartedEventHandler OnStarted;
       
       /// <summary>
       /// Returns PreSamping at once, and everything else happens in callbacks and timer ticks. The
       /// Dirty flags are cleared first, so the immediate HandleTimerTick passes IsAllItemsRead and
       /// counts as pre-sample 1.
       /// </summary>
       public MeasurementStateEnum Start() {
           DateTime = DateTime.Now;
           StartedAt = DateTime;
           StoppeddAt = DateTime;
            PreSamplingCounter = 0;
            OverSamplingCounter = 0;
            State = MeasurementStateEnum.PreSamping;
            foreach (WSD9ItemListElement i in Items) {
                i.Item.Dirty = false;
            }
            // Forces start/stop batching on the transmitter. StartPID then reads the type back to
            // decide when PID is enabled.
            itmBatchType.BaseValue = (byte)BatchTypeEnum.StartStopBatching;
            Transmitter.WriteTxm(itmBatchType,onWriteBatchTypeComplete);
            EnableRemoteControlBatchAPP();
            StartPID();
            // Runs the first tick now rather than waiting one interval.
            HandleTimerTick();
            // Cleared after the tick because onItemListComplete needs this flag false before it
            // raises updates during pre-sampling.
            itmBatchCounter.Dirty = false;
            mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
            mTimer.Start();
            return State;
        }

        /// <summary>
        /// Begins the batch start chain: the setpoint write leads on to the flow factor read, the
        /// batch start and the status check. The meter zero read runs alongside and only records
        /// MeterZero.
        /// </summary>
        private MeasurementStateEnum StartX() {
            itmBatchSetPoint.BaseValue = SetPoint;
            Transmitter.WriteTxm(itmBatchSetPoint,onWriteBatchSetpointComplete);
            Transmitter.ReadTxm(itmMeterZero, onReadMeterZeroComplete);
            
            return State;
        }
        /// <summary>
        /// Executing and the end states stamp StoppeddAt with now and measure from StartedAt. Both
        /// sampling states force zero. Any other state, such as Idle or WaitingForBatchStart,
        /// leaves Duration as it was. Callers that set State to Error after calling this get the
        /// duration of the state they left, so a failure during pre-sampling records zero.
        /// </summary>
        private TimeSpan CalculateDuration() {
            switch (State) {
                case MeasurementStateEnum.Ready:
                case MeasurementStateEnum.AbortedByUser:
                case MeasurementStateEnum.Error:
                case MeasurementStateEnum.Executing:
                case MeasurementStateEnum.Finished:
                    StoppeddAt = DateTime.Now;
                    Duration = StoppeddAt - StartedAt;
                    break;
                case MeasurementStateEnum.OverSampling:
                case MeasurementStateEnum.PreSamping:
                    Duration = TimeSpan.Zero;
                    break;
                default:
                    break;
            }
            return Duration;
        }
        /// <summary>
        /// A null value leaves MeterZero unchanged. A failed read aborts the run in the same way as
        /// the other start steps.
        /// </summary>
        private void onReadMeterZeroComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                if (itmMeterZero.BaseValue != null) {
                    MeterZero = WSD9Utility.lsCDbl(itmMeterZero.BaseValue.ToString());
                }
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }
    
        /// <summary>
        /// Only failures are handled here; on success the run continues through the timer.
        /// </summary>
        private void onWriteBatchTypeComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }

        /// <summary>
        /// BaseValue is zeroed first, so the value parsed in onReadFlowFactorComplete is 0 unless
        /// the read sets a new one.
        /// </summary>
        private void onWriteBatchSetpointComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                itmFlowFactor.BaseValue = 0;
                Transmitter.ReadTxm(itmFlowFactor, onReadFlowFactorComplete);
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }

        /// <summary>
        /// With RemoteBatchControl the batch is started from outside, so only the status is
        /// checked. Otherwise 1 is written to the start batch item first.
        /// </summary>
        private void onReadFlowFactorComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                FlowFactor = WSD9Utility.lsCDbl(itmFlowFactor.BaseValue.ToString());
                if (RemoteBatchControl) {
                    
                    Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);
                }
                else {

                    itmStartBatchCalibration.BaseValue = (int)1;
                    Transmitter.WriteTxm(itmStartBatchCalibration, onStartBatchComplete);
                }
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }

        /// <summary>
        /// For delayed-start batch types, the PID enable write is queued here, after the batch
        /// start has succeeded and before the status check.
        /// </summary>
        private void onStartBatchComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                if (PIDEnable && PIDDelayedStart) {
                    itmPIDEnable.BaseValue = 1;
                    Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                }
                Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }

        /// <summary>
        /// Success needs both a good read and MASK_BATCH set in the status; State then becomes
        /// Executing and OnStarted fires. Under RemoteBatchControl, a clear bit, a null value or a
        /// failed read is not an error: State stays WaitingForBatchStart and the next tick asks
        /// again. Without remote control, any of these ends the run in Error.
        /// </summary>
        private void onReadStatusComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            bool error = true;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                if (e.Entry.Item.BaseValue != null&&((WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString())&MASK_BATCH)==MASK_BATCH)) {
                    error = false;
                    State = MeasurementStateEnum.Executing;
                    if (OnStarted != null) OnStarted(this, new EventArgs());
                }
            }
            if (!RemoteBatchControl && error) {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }
        /// <summary>
        /// A tick is skipped while any polled item still has the Dirty flag that was set when its
        /// read was queued. This keeps a new round of reads from being queued while a previous
        /// round's flag remains.
        /// </summary>
        private void HandleTimerTick() {
            if (!IsAllItemsRead()) {
                return ;
            }
            switch (State) {
                case MeasurementStateEnum.PreSamping:
                    PreSamplingCounter++;
                    if (PreSamplingCounter < PreSamplingMax) {
                        foreach (WSD9ItemListElement i in Items) {
                            i.Item.Dirty = true;
                            Transmitter.ReadTxm(i.Item, onItemListComplete);
                        }
                    } else if (PreSamplingCounter == Math.Max(PreSamplingMax, 1)) {
                        StartX();
                        // Under remote control, later ticks poll the status instead, waiting for
                        // an outside start.
                        if (RemoteBatchControl)
                            State = MeasurementStateEnum.WaitingForBatchStart;
                    }
                    break;
                case MeasurementStateEnum.OverSampling:
                    OverSamplingCounter++;
                    if (OverSamplingCounter < OverSamplingMax) {
                        foreach (WSD9ItemListElement i in Items) {
                            i.Item.Dirty = true;
                            Transmitter.ReadTxm(i.Item, onItemListComplete);
                        }
                    } else {
                        // The timer stops before the last reads, so no further tick runs.
                        // onReadBatchCounterComplete and onReadBatchTimerComplete then finish the
                        // run.
                        mTimer.Stop();
                        State = MeasurementStateEnum.Finished;
                        itmBatchCounter.Dirty = true;
                        Transmitter.ReadTxm(itmBatchCounter, onReadBatchCounterComplete);
                    }
                    break;
                // Polls the status on every tick and tells listeners the point is still waiting.
                // onReadStatusComplete moves the run on to Executing.
                case MeasurementStateEnum.WaitingForBatchStart:
                    Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);
                    if (OnWaitingForRemoteStart != null)
                        OnWaitingForRemoteStart(this, new EventArgs());
                    break;
                // Covers Executing and any other state. It polls the status for the batch bit to
                // clear, along with the batch counter and the item list. The batch counter shares
                // onItemListComplete, whose update waits until the counter's Dirty flag is
                // cleared.
                default:
                    itmTxmStatus.Dirty = true;
                    Transmitter.ReadTxm(itmTxmStatus, onTxmStatusComplete);
                    itmBatchCounter.Dirty = true;
                    Transmitter.ReadTxm(itmBatchCounter, onItemListComplete);
                    foreach (WSD9ItemListElement i in Items) {
                        i.Item.Dirty = true;
                        Transmitter.ReadTxm(i.Item, onItemListComplete);
                    }
                    break;
            }
            // Runs after every tick that gets past the Dirty check, whatever the state.
            ReadPIDCurrent();
        }
        /// <summary>
        /// When the batch bit clears, the batch has ended: sampling switches to OverSampling and
        /// PID is stopped. While the bit stays set, nothing changes.
        /// </summary>
        private void onTxmStatusComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                int v = WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString());
                if ((v & MASK_BATCH) == 0) {
                    State = MeasurementStateEnum.OverSampling;
                    StopPID();
                }
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }
        /// <summary>
        /// The final batch counter becomes Value, and the batch time read follows.
        /// </summary>
        private void onReadBatchCounterComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                Value = WSD9Utility.lsCDbl(itmBatchCounter.BaseValue.ToString());
                itmBatchTime.Dirty = true;
                Transmitter.ReadTxm(itmBatchTime, onReadBatchTimerComplete);
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) {
                    OnStartError(this, e);
                }
            }
        }

        /// <summary>
        /// Sets Ready. Duration comes from the transmitter's batch time in seconds when that item's
        /// Dirty flag is clear, and otherwise from the wall clock via CalculateDuration. Example: a
        /// batch time of 42.5 gives 42.5 s. NewData then marks that a result is available.
        /// </summary>
        private void onReadBatchTimerComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                State = MeasurementStateEnum.Ready;
                mTimer.Stop();
                if (!itmBatchTime.Dirty) {
                    Duration = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(itmBatchTime.BaseValue.ToString()));
                } else {
                    CalculateDuration();
                }
                NewData = true;
                if (OnFinished != null)
                    OnFinished(this, new EventArgs());
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }
        /// <summary>
        /// Raised from onItemListComplete with the progress value, the target and the item list.
        /// </summary>
        public event OnUpdatedEventHandler OnUpdated;
        /// <summary>
        /// Called once per finished read. An update is built only when every polled item and the
        /// batch counter have lost their Dirty flag, and only if OnUpdated has a subscriber, so
        /// samples are stored only while someone is listening.
        /// </summary>
        private void onItemListComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                if (!itmBatchCounter.Dirty && IsAllItemsRead()) {
                    if (OnUpdated != null) {

                        // The sample timestamp is the time elapsed since StartedAt.
                        TimeSpan timestamp = DateTime.Now-StartedAt;
                        Samples.Add(timestamp, Items, State);
                        CalculateDuration();

                        double setPoint = 0;
                        double value = 0;

                        WSD9ItemListElement e1 = Items.GetElement(ITMID_FLOWRATE,Transmitter);
                        if (e1 != null && e1.Item.BaseValue != null) {
                            FlowRate = WSD9Utility.lsCDbl(e1.Item.BaseValue.ToString());
                        }
                        e1 = Items.GetElement(ITMID_FLOWRATE_PERCENTAGE,Transmitter);
                        if (e1 != null && e1.Item.BaseValue != null) {
                            FlowRatePercentage = WSD9Utility.lsCDbl(e1.Item.BaseValue.ToString());
                        }

                        // Chooses the progress pair to send. Sampling states report the tick count
                        // against the limit; for example, pre-sample 3 of 10 gives value 3 and
                        // setpoint 10. Otherwise the batch counter is reported against the
                        // setpoint converted by ToUnit.
                        switch (State)
                        {
                            case MeasurementStateEnum.PreSamping:
                                setPoint = PreSamplingMax;
                                value = PreSamplingCounter;
                                break;
                            case MeasurementStateEnum.OverSampling:
                                setPoint = OverSamplingMax;
                                value = OverSamplingCounter;
                                break;
                            default:
                                if (itmBatchCounter.BaseValue != null) {
                                    Value = WSD9Utility.lsCDbl(itmBatchCounter.BaseValue.ToString());
                                }
                                value = Value;
                                if (itmBatchSetPoint.BaseValue != null)
                                {
                                    setPoint = Transmitter.ToUnit(itmBatchSetPoint, 0);
                                }
                                break;
                        }
                        MeasurementEventArgs args = new MeasurementEventArgs(value, setPoint, Items);
                        OnUpdated(OnUpdated, args);
                    }
                }
            } else {
                // Here State is set before CalculateDuration, so the elapsed time is kept rather
                // than zeroed.
                mTimer.Stop();
                State = MeasurementStateEnum.Error;
                CalculateDuration();
                if (OnStartError != null) OnStartError(this, e);
            }
        }
        /// <summary>
        /// Receives the output level item after each ReadPIDCurrent completion.
        /// </summary>
        public event OnPIDCurrentUpdatedEventHandler OnPIDCurrentUpdated;
        /// <summary>
        /// True when no element in Items has Dirty set. An empty list counts as all read.
        /// </summary>
        private bool IsAllItemsRead() {
            bool ret = true;
            foreach (WSD9ItemListElement i in Items) {
                if (i.Item.Dirty) {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns ReadTxm's result. Returns false when PID is disabled or CurrentOutputId is not
        /// one of the three setup structure ids. Example: CurrentOutputId 124 selects level item
        /// 121.
        /// </summary>
        private bool ReadPIDCurrent() {
            bool ret = false;
            if (!PIDEnable) {
                itmPIDCurrent = null;
                return ret;
            }
            int itemid = -1;
            switch (CurrentOutputId) {
                case ITMID_CURSETUP_1:
                    itemid = ITMID_CURRENTOUT_1;
                    break;
                case ITMID_CURSETUP_2:
                    itemid = ITMID_CURRENTOUT_2;
                    break;
                case ITMID_CURSETUP_3:
                    itemid = ITMID_CURRENTOUT_3;
                    break;
                default:
                    itemid = -1;
                    break;
            }
            // The cached item is reused as long as its ItemID still matches.
            if (itemid > 0) {
                if (itmPIDCurrent == null) {
                    itmPIDCurrent = Transmitter.Items.GetItem(itemid);
                } else {
                    if (itmPIDCurrent.ItemID != itemid) {
                        itmPIDCurrent = Transmitter.Items.GetItem(itemid);
                    }
                }
            
                ret = Transmitter.ReadTxm(itmPIDCurrent, onReadPIDCurrentComplete);
                
            }
            return ret;
        }

        /// <summary>
        /// Raised for every completion, without checking the result.
        /// </summary>
        private void onReadPIDCurrentComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (OnPIDCurrentUpdated != null)
                OnPIDCurrentUpdated(this, e.Entry.Item);
        }
        /// <summary>
        /// Raised when the abort dialog returns OK.
        /// </summary>
        public event OnAbortedByUserEventHandler OnAbortedByUser;

        /// <summary>
        /// Does not pause anything; it returns the current state unchanged.
        /// </summary>
        public MeasurementStateEnum Pause() {
            return State;
        }

        /// <summary>
        /// Stops the timer and shows the abort dialog modally, and the dialog's outcome decides
        /// between AbortedByUser and Error. StartedAt is reset to now first, so the Duration
        /// computed afterwards covers only the time the dialog was open, or zero in a sampling
        /// state.
        /// </summary>
        public MeasurementStateEnum Stop() {
            mTimer.Stop();
            DateTime = DateTime.Now;
            StartedAt = DateTime;
            StoppeddAt = DateTime;
            WSD9Item itm_enAlt1 = null;
            WSD9Item itm_enAlt2 = null;
            WSD9Item itm_enAlt3 = null;
           
            // The three enable-alternate-current items are passed to the dialog only when constant
            // pump current is enabled; otherwise it gets nulls.
            if (EnableConstantPumpCurrent) {
                itm_enAlt1 = Transmitter.Items.GetItem(EnableAltCurrentId1);
                itm_enAlt2 = Transmitter.Items.GetItem(EnableAltCurrentId2);
                itm_enAlt3 = Transmitter.Items.GetItem(EnableAltCurrentId3);
            }
            
            
            WSD9FormAbortCal formAbortCal = new WSD9FormAbortCal(Parent.Localizer, Parent.Settings, Transmitter,true,
                itm_enAlt1,
            itm_enAlt2,
            itm_enAlt3
                );
            // Any dialog result other than OK counts as an error, and the dialog's communication
            // result is passed to OnStartError.
            if (formAbortCal.ShowDialog() == DialogResult.OK) {
                mTimer.Stop();
                CalculateDuration();
                
                State = MeasurementStateEnum.AbortedByUser;
                if (OnAbortedByUser != null) {
                    OnAbortedByUser(this, new EventArgs());
                }
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) {
                    OnStartError(this, formAbortCal.ComEventArguments);
                }
            }
            formAbortCal.Close();
            return State;
        }


        /// <summary>
        /// Always returns false and does nothing else.
        /// </summary>
        public bool UpdateItems() {
            bool ret = false;
            return ret;
        }

        /// <summary>
        /// Every attribute is optional: a missing or empty one leaves the current value or a stated
        /// default, so on a fresh object Reset's values remain. Returns false only for a null node
        /// or an exception, whose message goes to ErrorText.
        /// </summary>
        public bool Load(XmlNode pointNode) {
            bool ret = false;
            if (pointNode == null) return ret;

            try {
                string txt = WSD9Xml.GetAttributeValue(pointNode, "ID");
                if (!string.IsNullOrEmpty(txt))
                    Index= WSD9Utility.lsCInt(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "DateTime");
                if (!string.IsNullOrEmpty(txt)) {
                    DateTime = DateTime.FromOADate(WSD9Utility.lsCDbl(txt));
                }
                txt = WSD9Xml.GetAttributeValue(pointNode, "Description");
                if (!string.IsNullOrEmpty(txt)) Description = txt;
                txt = WSD9Xml.GetAttributeValue(pointNode, "Duration");
                if (!string.IsNullOrEmpty(txt)) Duration = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(txt));
                txt = WSD9Xml.GetAttributeValue(pointNode, "ErrorText");
                if (!string.IsNullOrEmpty(txt)) ErrorText = txt;
                txt = WSD9Xml.GetAttributeValue(pointNode, "ErrorValue");
                if (!string.IsNullOrEmpty(txt)) ErrorValue = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "FlowFactor");
                if (!string.IsNullOrEmpty(txt)) FlowFactor = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "FlowRate");
                if (!string.IsNullOrEmpty(txt)) FlowRate = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "FlowRatePercentage");
                if (!string.IsNullOrEmpty(txt)) FlowRatePercentage = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "MeterZero");
                if (!string.IsNullOrEmpty(txt)) MeterZero = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "Note");
                if (!string.IsNullOrEmpty(txt)) Note = txt;
                txt = WSD9Xml.GetAttributeValue(pointNode, "PIDEnable");
                if (!string.IsNullOrEmpty(txt)) PIDEnable = WSD9Utility.lsCBool(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "PIDSetpoint");
                if (!string.IsNullOrEmpty(txt)) PIDSetpoint = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "ReferenceValue");
                if (!string.IsNullOrEmpty(txt)) ReferenceValue = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "SetPoint");
                if (!string.IsNullOrEmpty(txt)) SetPoint = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "State");
                if (!string.IsNullOrEmpty(txt)) State = (MeasurementStateEnum)WSD9Utility.lsCInt(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "Title");
                if (!string.IsNullOrEmpty(txt)) Title = txt;
                txt = WSD9Xml.GetAttributeValue(pointNode, "UpdateState");
                if (!string.IsNullOrEmpty(txt)) UpdateState = (UpdateStateEnum)WSD9Utility.lsCInt(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "Value");
                if (!string.IsNullOrEmpty(txt)) Value = WSD9Utility.lsCDbl(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "ValueValid");
                if (!string.IsNullOrEmpty(txt)) ValueValid = WSD9Utility.lsCBool(txt);
                // Assigned even when the attribute is absent, because the GroupName setter ignores
                // a blank value while no group is set.
                GroupName = WSD9Xml.GetAttributeValue(pointNode, "GroupName");

                // A missing FlowFactorCalibration attribute means false.
                FlowFactorCalibration = WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(pointNode,"FlowFactorCalibration","false"));

                txt = WSD9Xml.GetAttributeValue(pointNode, "RemoteBatchControl");
                if (!string.IsNullOrEmpty(txt)) RemoteBatchControl= WSD9Utility.lsCBool(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "PreSamplingMax");
                if (!string.IsNullOrEmpty(txt)) PreSamplingMax = WSD9Utility.lsCInt(txt);
                txt = WSD9Xml.GetAttributeValue(pointNode, "OverSamplingMax");
                if (!string.IsNullOrEmpty(txt)) OverSamplingMax = WSD9Utility.lsCInt(txt);

                txt = WSD9Xml.GetAttributeValue(pointNode, "EnableConstPumpCurrent");
                if (!string.IsNullOrEmpty(txt)) EnableConstantPumpCurrent = WSD9Utility.lsCBool(txt);else EnableConstantPumpCurrent = false;
                txt = WSD9Xml.GetAttributeValue(pointNode, "CurrentOutputId");
                if (!string.IsNullOrEmpty(txt)) CurrentOutputId = WSD9Utility.lsCInt(txt);
                else
                    CurrentOutputId = -1;
                // Handles two layouts: a single ConstPumpCurrent attribute, or per-channel
                // attributes for outputs 1 to 3. When the single attribute exists, channel 1 takes
                // its value and the global enable flag, and channels 2 and 3 are reset to 0 and
                // disabled with their default mode item ids.
                txt = WSD9Xml.GetAttributeValue(pointNode, "ConstPumpCurrent");
                if (string.IsNullOrEmpty(txt)) {
                    ConstantPumpCurrent1 = 0;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent1");
                    if (!string.IsNullOrEmpty(txt)) ConstantPumpCurrent1 = WSD9Utility.lsCDbl(txt);
                    EnableConstantPumpCurrent1 = false;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent1");
                    if (!string.IsNullOrEmpty(txt)) EnableConstantPumpCurrent1 = WSD9Utility.lsCBool(txt);
                    EnableAltCurrentId1 = ITMID_CHAN_OUTP_MODE;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId1");
                    if (!string.IsNullOrEmpty(txt)) EnableAltCurrentId1 = WSD9Utility.lsCInt(txt);
                    ConstantPumpCurrent2 = 0;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent2");
                    if (!string.IsNullOrEmpty(txt)) ConstantPumpCurrent2 = WSD9Utility.lsCDbl(txt);
                    EnableConstantPumpCurrent2 = false;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent2");
                    if (!string.IsNullOrEmpty(txt)) EnableConstantPumpCurrent2 = WSD9Utility.lsCBool(txt);
                    EnableAltCurrentId2 = ITMID_CHAN_OUTP_MODE_3;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId2");
                    if (!string.IsNullOrEmpty(txt)) EnableAltCurrentId2 = WSD9Utility.lsCInt(txt);
                    ConstantPumpCurrent3 = 0;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent3");
                    if (!string.IsNullOrEmpty(txt)) ConstantPumpCurrent3 = WSD9Utility.lsCDbl(txt);
                    EnableConstantPumpCurrent3 = false;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent3");
                    if (!string.IsNullOrEmpty(txt)) EnableConstantPumpCurrent3 = WSD9Utility.lsCBool(txt);
                    EnableAltCurrentId3 = ITMID_CHAN_OUTP_MODE_4;
                    txt = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId3");
                    if (!string.IsNullOrEmpty(txt)) EnableAltCurrentId3 = WSD9Utility.lsCInt(txt);
                } else {
                    ConstantPumpCurrent1 = WSD9Utility.lsCDbl(txt);
                    EnableAltCurrentId1 = ITMID_CHAN_OUTP_MODE;
                    EnableConstantPumpCurrent1 = EnableConstantPumpCurrent;
                    ConstantPumpCurrent2 = 0;
                    EnableAltCurrentId2 = ITMID_CHAN_OUTP_MODE_3;
                    EnableConstantPumpCurrent2 = false;
                    ConstantPumpCurrent3 = 0;
                    EnableAltCurrentId3 = ITMID_CHAN_OUTP_MODE_4;
                    EnableConstantPumpCurrent3 = false;
                }
                // Samples from any earlier state are dropped before the saved ones are loaded.
                NewData = false;
                Samples.Clear();
                XmlNode samplesNode = WSD9Xml.GetNode(pointNode, "Samples");
                // Without a Samples node, the point is loaded with no samples.
                if (samplesNode != null)
                    ret = Samples.Load(samplesNode);
                // CheckErrorChanged may refresh ErrorValue; the Changed value it returns is
                // overwritten below.
                Changed = CheckErrorChanged();
                // Success is reported once the attributes have been read, whatever Samples.Load
                // returned.
                ret = true;
            } catch (Exception ex) {
                ret = false;
                ErrorText = ex.Message;
            }
            // A loaded point always starts unchanged, even after a failure.
            Changed = false;
            return ret;
        }

        /// <summary>
        /// Replaces every attribute on the node with the current values, formatted by ToString in
        /// the current culture. Load reads them back by the same names. The single ConstPumpCurrent
        /// attribute is never written, so Load always takes the per-channel path for points saved
        /// here.
        /// </summary>
        public bool Save(XmlNode pointNode) {
            bool ret = false;
            if (pointNode == null) return ret;
            try {
                pointNode.Attributes.RemoveAll();
                WSD9Xml.CreateAttribute(pointNode, "ID", Index.ToString());
                // Type holds the full class name; Load does not read it back.
                WSD9Xml.CreateAttribute(pointNode, "Type", typeof(WSD9MasterTurbineCalibration).FullName);
                WSD9Xml.CreateAttribute(pointNode, "DateTime", DateTime.ToOADate().ToString());
                WSD9Xml.CreateAttribute(pointNode, "Description", Description);
                WSD9Xml.CreateAttribute(pointNode, "Duration", Duration.TotalSeconds.ToString());
                WSD9Xml.CreateAttribute(pointNode, "ErrorText", ErrorText);
                WSD9Xml.CreateAttribute(pointNode, "ErrorValue", ErrorValue.ToString());
                WSD9Xml.CreateAttribute(pointNode, "FlowFactor", FlowFactor.ToString());
                WSD9Xml.CreateAttribute(pointNode, "FlowRate", FlowRate.ToString());
                WSD9Xml.CreateAttribute(pointNode, "FlowRatePercentage", FlowRatePercentage.ToString());
                WSD9Xml.CreateAttribute(pointNode, "MeterZero", MeterZero.ToString());
                WSD9Xml.CreateAttribute(pointNode, "Note", Note);
                // PIDEnable and ValueValid are written through lsCBoolToInt, while the other
                // booleans are written as bool.ToString text.
                WSD9Xml.CreateAttribute(pointNode, "PIDEnable", WSD9Utility.lsCBoolToInt(PIDEnable).ToString());
                WSD9Xml.CreateAttribute(pointNode, "PIDSetpoint", PIDSetpoint.ToString());
                WSD9Xml.CreateAttribute(pointNode, "ReferenceValue", ReferenceValue.ToString());
                WSD9Xml.CreateAttribute(pointNode, "SetPoint", SetPoint.ToString());
                WSD9Xml.CreateAttribute(pointNode, "State", ((int)State).ToString());
                WSD9Xml.CreateAttribute(pointNode, "Title", Title);
                WSD9Xml.CreateAttribute(pointNode, "UpdateState", ((int)UpdateState).ToString());
                WSD9Xml.CreateAttribute(pointNode, "Value", Value.ToString());
                WSD9Xml.CreateAttribute(pointNode, "ValueValid", WSD9Utility.lsCBoolToInt(ValueValid).ToString());
                WSD9Xml.CreateAttribute(pointNode, "GroupName", GroupName);
                WSD9Xml.CreateAttribute(pointNode, "FlowFactorCalibration", FlowFactorCalibration.ToString());
                
                WSD9Xml.CreateAttribute(pointNode, "RemoteBatchControl", RemoteBatchControl.ToString());
                WSD9Xml.CreateAttribute(pointNode, "PreSamplingMax", PreSamplingMax.ToString());
                WSD9Xml.CreateAttribute(pointNode, "OverSamplingMax", OverSamplingMax.ToString());

                WSD9Xml.CreateAttribute(pointNode, "EnableConstPumpCurrent", EnableConstantPumpCurrent.ToString());
                WSD9Xml.CreateAttribute(pointNode, "CurrentOutputId", CurrentOutputId.ToString());
                WSD9Xml.CreateAttribute(pointNode, "ConstantPumpCurrent1", ConstantPumpCurrent1.ToString());
                WSD9Xml.CreateAttribute(pointNode, "EnableConstantPumpCurrent1", EnableConstantPumpCurrent1.ToString());
                WSD9Xml.CreateAttribute(pointNode, "EnableAltCurrentId1", EnableAltCurrentId1.ToString());
                WSD9Xml.CreateAttribute(pointNode, "ConstantPumpCurrent2", ConstantPumpCurrent2.ToString());
                WSD9Xml.CreateAttribute(pointNode, "EnableConstantPumpCurrent2", EnableConstantPumpCurrent2.ToString());
                WSD9Xml.CreateAttribute(pointNode, "EnableAltCurrentId2", EnableAltCurrentId2.ToString());
                WSD9Xml.CreateAttribute(pointNode, "ConstantPumpCurrent3", ConstantPumpCurrent3.ToString());
                WSD9Xml.CreateAttribute(pointNode, "EnableConstantPumpCurrent3", EnableConstantPumpCurrent3.ToString());
                WSD9Xml.CreateAttribute(pointNode, "EnableAltCurrentId3", EnableAltCurrentId3.ToString());
                // No Samples node is written when there are no samples. Load then leaves the
                // point with no samples.
                if (Samples.Count > 0) {
                    // If CreateNode returns null, Save returns false and Changed stays as it was.
                    XmlNode samplesNode = WSD9Xml.CreateNode(pointNode, "Samples");
                    if (samplesNode == null) return ret;
                    ret = Samples.Save(samplesNode);
                }
                else
                ret = true;
                // Changed is cleared and true is returned, whatever Samples.Save returned.
                Changed = false;
                ret = true;
            } catch (Exception ex) {
                ret = false;
                ErrorText = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Ignores the buoyancy factor and returns ReferenceValue as it is.
        /// </summary>
        public double GetCorrectedValue(double buoyancyFactor)
        {
            return ReferenceValue;
        }
        /// <summary>
        /// Stores the relative error from GetErrorValue in ErrorValue and returns it.
        /// </summary>
        public double CalculateError() {
            ErrorValue = GetErrorValue();
            return ErrorValue;
        }

        /// <summary>
        /// Relative error of Value against ReferenceValue, as a fraction. Example: Value 101 and
        /// ReferenceValue 100 give 0.01. A zero reference gives 0 instead of dividing by zero.
        /// </summary>
        private double GetErrorValue()
        {
            double ret = 0;
            if (ReferenceValue != 0) {
                ret = (Value-ReferenceValue)/ReferenceValue;
            }
            return ret;
        }

        /// <summary>
        /// Updates ErrorValue only when the new error is larger by more than 1e-9. Example: a
        /// stored 0.02 and a new 0.01 give a negative difference, so nothing changes and false is
        /// returned.
        /// </summary>
        public bool CheckErrorChanged()
        {
            bool ret = false;
            double error = GetErrorValue();
            if (error - ErrorValue > 0.000000001) {
                ErrorValue = error;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Returns every measured value and pump current setting to its default and gives the point
        /// a fresh sample list. PID settings, SetPoint, sampling limits, RemoteBatchControl and
        /// GroupName are left alone. DateTime becomes the OLE Automation date for -1.
        /// </summary>
        public void Reset()
        {
            Changed = true;
            DateTime =DateTime.FromOADate(-1);
            Duration = TimeSpan.Zero;
            ErrorText = string.Empty;
            ErrorValue = 0.0;
            FlowFactor = 0.0;
            FlowRate = 0.0;
            FlowRatePercentage = 0.0;
            MeterZero = 0.0;
            Note = string.Empty;
            ReferenceValue = 0.0;
            State = MeasurementStateEnum.Idle;
            UpdateState = UpdateStateEnum.Idle;
            Value = 0.0;
            ValueValid = false;
            
            EnableConstantPumpCurrent = false;
            CurrentOutputId = -1;
            ConstantPumpCurrent1 = 0;
            EnableAltCurrentId1 = ITMID_CHAN_OUTP_MODE;
            EnableConstantPumpCurrent1 = false;
            ConstantPumpCurrent2 = 0;
            EnableAltCurrentId2 = ITMID_CHAN_OUTP_MODE_3;
            EnableConstantPumpCurrent2 = false;
            ConstantPumpCurrent3 = 0;
            EnableAltCurrentId3 = ITMID_CHAN_OUTP_MODE_4;
            EnableConstantPumpCurrent3 = false;

           Samples = new WSD9Samples(this);
        }

        /// <summary>
        /// Clears only the result of a run (value, error, note, states and samples) and stamps
        /// DateTime with now. Unlike Reset, it keeps FlowFactor, FlowRate, MeterZero,
        /// ReferenceValue and the pump current settings.
        /// </summary>
        public void Clear()
        {
            Changed = true;

            DateTime = System.DateTime.Now;
            Duration = TimeSpan.Zero;
            ErrorText = string.Empty;
            ErrorValue = 0.0;
            Note = string.Empty;
            State = MeasurementStateEnum.Idle;
            UpdateState = UpdateStateEnum.Idle;
            Value = 0.0;
            ValueValid = false;
            NewData = false;
            if (Samples == null) {
                Samples = new WSD9Samples(this);
            } else {
                Samples.Clear();
            }
        }
        /// <summary>
        /// Raises OnZeroFlowError with null event data.
        /// </summary>
        private void DummyOnOnZeroFlowError() {
            if (OnZeroFlowError != null)
                OnZeroFlowError(this, null);
        }
        /// <summary>
        /// Provides BuoyancyFactor at construction and the localizer and settings for the abort
        /// dialog.
        /// </summary>
        public WSD9Measurements Parent {get;set;}
        /// <summary>
        /// Set by the change-tracked setters and by Reset and Clear; cleared by Load and Save.
        /// </summary>
        public bool Changed {
            get;
            set;
        }

       

        /// <summary>
        /// The constructor sets this false, and nothing else in this class changes it.
        /// </summary>
        public bool PIDChanged {
            get;
            set;
        }

        #region IWSD9Measurement Members
        /// <summary>
        /// Returns true when PIDEnable is on and the batch type read has been queued. The rest of
        /// the PID setup continues in onReadBatchTypeComplete and onWritePIDSetPointComplete.
        /// </summary>
        public bool StartPID() {
            bool ret = false;
            PIDDelayedStart = false;

            if (PIDEnable) {
                ret = true;
                Transmitter.ReadTxm(itmBatchType, onReadBatchTypeComplete);
            }
            return ret;
        }

        /// <summary>
        /// Writes 0 to the PID enable item only for start/stop and flow-end batching; diverter
        /// batching leaves PID running. Returns true whenever PIDEnable is on, even when nothing is
        /// written.
        /// </summary>
        public bool StopPID() {
            bool ret = false;
            PIDDelayedStart = false;
            if (PIDEnable) {
                ret = true;
                switch (BatchType) {
                    case BatchTypeEnum.StartStopBatching:
                        itmPIDEnable.BaseValue = 0;
                        Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                        break;
                    case BatchTypeEnum.FlowEndsBatching:
                        itmPIDEnable.BaseValue = 0;
                        Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                        break;
                    default:
                        break;
                }
                
            }
            return ret;
        }

        /// <summary>
        /// Maps the batch type to when PID may start. Start/stop and flow-end batching wait for the
        /// batch start, while diverter batching enables PID right after the setpoint write.
        /// </summary>
        private void onReadBatchTypeComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                BatchType = (BatchTypeEnum)WSD9Utility.lsCInt(itmBatchType.BaseValue);
                switch (BatchType) {
                    case BatchTypeEnum.StartStopBatching:
                        PIDDelayedStart = true;
                        break;
                    case BatchTypeEnum.DiverterBatching:
                        PIDDelayedStart = false;
                        break;
                    case BatchTypeEnum.FlowEndsBatching:
                        PIDDelayedStart = true;
                        break;
                    // An unknown batch type ends the point in Error. The setpoint below is not
                    // written then.
                    default:
                        PIDDelayedStart = false;
                        mTimer.Stop();
                        CalculateDuration();
                        State = MeasurementStateEnum.Error;
                        if (OnStartError != null) OnStartError(this, e);
                        return;
                }
                itmPIDSetpoint.BaseValue = PIDSetpoint;
                Transmitter.WriteTxm(itmPIDSetpoint, onWritePIDSetPointComplete);
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }
        /// <summary>
        /// For delayed batch types, the enable write happens in onStartBatchComplete instead.
        /// </summary>
        private void onWritePIDSetPointComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                if (!PIDDelayedStart) {
                    itmPIDEnable.BaseValue = 1;
                    Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                }
            } else {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }
        }
        /// <summary>
        /// Switches the current output according to the value just written. A value of 0 releases
        /// it through StopPIDCurrentOutput, and any other value sets it up through
        /// StartPIDCurrentOutput.
        /// </summary>
        private void onWritePIDEnableComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                WSD9Item itm = e.Entry.Item;
                if (itm != null) {
                    if (WSD9Utility.lsCInt(itm.BaseValue) == 0) {
                        StopPIDCurrentOutput();
                    } else {
                        StartPIDCurrentOutput();
                    }
                }
            }else{
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null) OnStartError(this, e);
            }

        }

        /// <summary>
        /// Reads the setup structure named by CurrentOutputId. Returns false when no item is found.
        /// </summary>
        private bool StartPIDCurrentOutput() {
            bool ret = false;

            WSD9Item itm = Transmitter.Items.GetItem(CurrentOutputId);
            if (itm == null) return ret;
            ret = Transmitter.ReadTxm(itm, onReadCurOutSetupComplete);
            return ret;
        }

        /// <summary>
        /// Adjusts the setup structure just read so the output follows the PID output and is
        /// enabled. When constant pump current is on, it also sets the alternate output to the
        /// channel's value. The item is written only if something changed. A failed read ends the
        /// chain without setting an error state.
        /// </summary>
        private void onReadCurOutSetupComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                WSD9Item itm = e.Entry.Item;
                if (itm == null) return;
                bool writeData = false;
                if (WSD9Utility.lsCInt(itm.Variables[VARID_CURSETUP_ASSIGNEDTO].Value) != ITMID_PIDOUTPUT) {            //Assigned To
                    const double inpMin = 0.0;
                    const double inpMax = 1.0;
                    const double outpMin = 4;
                    double outpMax = 20;
                    // The slope maps the 0 to 1 input span onto the 4 to 20 output span: (20 - 4)
                    // / (1 - 0) = 16. Only the slope is written to the item, not OUTMIN or OUTMAX.
                    double cur_slope = (outpMax - outpMin) / (inpMax - inpMin);

                    itm.Variables[VARID_CURSETUP_ASSIGNEDTO].Value = ITMID_PIDOUTPUT;           //Assigned To
                    itm.Variables[VARID_CURSETUP_INMIN].Value = inpMin;                          //In Min
                    itm.Variables[VARID_CURSETUP_INMAX].Value = inpMax;                          //In Max
                    itm.Variables[VARID_CURSETUP_SLOPE].Value = cur_slope;                       //Slope
                    writeData = true;
                }

                if (WSD9Utility.lsCInt(itm.Variables[VARID_CURSETUP_ENOUTPUT].Value) == 0) {    //Enable Output
                    itm.Variables[VARID_CURSETUP_ENOUTPUT].Value = 1;                           //Enable Output
                    writeData = true;
                }

                if (EnableConstantPumpCurrent) {
                    // Compared per channel, so an unchanged value causes no write.
                    double temp = WSD9Utility.lsCDbl(itm.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value);
                    switch (itm.ItemID) {
                        case ITMID_CURSETUP_1:
                            if (temp != ConstantPumpCurrent1) {
                                itm.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = ConstantPumpCurrent1;
                                writeData = true;
                            }
                            break;
                        case ITMID_CURSETUP_2:
                            if (temp != ConstantPumpCurrent2) {
                                itm.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = ConstantPumpCurrent2;
                                writeData = true;
                            }
                            break;
                        case ITMID_CURSETUP_3:
                            if (temp != ConstantPumpCurrent3) {
                                itm.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = ConstantPumpCurrent3;
                                writeData = true;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // When nothing needs changing, the write is skipped and the next step runs at once
                // with the read's event data, which carries the same structure item.
                if (writeData) {
                    Transmitter.WriteTxm(itm, onWriteCurOutSetupComplete);
                } else {
                    onWriteCurOutSetupComplete(sender, e);
                }
                
            }
        }

        /// <summary>
        /// Switches the alternate current enable for the channel whose structure was just handled.
        /// </summary>
        private void onWriteCurOutSetupComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                WSD9Item itm = e.Entry.Item;
                if (itm == null) return;
                switch (itm.ItemID) {
                    case ITMID_CURSETUP_1:
                        ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId1, EnableConstantPumpCurrent1);
                        break;
                    case ITMID_CURSETUP_2:
                        ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId2, EnableConstantPumpCurrent2);
                        break;
                    case ITMID_CURSETUP_3:
                        ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId3, EnableConstantPumpCurrent3);
                        break;
                    default:
                        break;
                }
                

            }
        }

        /// <summary>
        /// Writes 1 or 0 to the enable-alternate item when globalEnable is on. Returns false in
        /// every case.
        /// </summary>
        private bool ControlAlternateCurrentOutput(bool globalEnable,int enableAltCurrentId,bool enableConstantPumpCurrent) {
            bool ret = false;
            if (globalEnable) {
                WSD9Item itm = Transmitter.Items.GetItem(enableAltCurrentId);
                if (itm != null) {
                    if (enableConstantPumpCurrent) {
                        itm.BaseValue = 1;
                    } else {
                        itm.BaseValue = 0;
                    }
                    Transmitter.WriteTxm(itm, onWriteEnAltCurrentComplete);
                }
            }
            return ret;
        }

        /// <summary>
        /// Completion of the enable-alternate write; its result is not acted on.
        /// </summary>
        private void onWriteEnAltCurrentComplete(object sender, WSD9AsyncCommEventArgs e) {
          
                
            
        }

        /// <summary>
        /// Applies the channel's enable-alternate setting when PID is switched off. Returns false
        /// in every case.
        /// </summary>
        private bool StopPIDCurrentOutput() {
            bool ret = false;
            if (EnableConstantPumpCurrent) {
                WSD9Item itm = Transmitter.Items.GetItem(CurrentOutputId);
                if (itm != null) {
                    switch (itm.ItemID) {
                        case ITMID_CURSETUP_1:
                            ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId1, EnableConstantPumpCurrent1);
                            break;
                        case ITMID_CURSETUP_2:
                            ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId2, EnableConstantPumpCurrent2);
                            break;
                        case ITMID_CURSETUP_3:
                            ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId3, EnableConstantPumpCurrent3);
                            break;
                        default:
                            break;
                    }
                }
            }
            return ret;
        }
        #endregion
        #region ITMID_APPCONTROL
        /// <summary>
        /// Application control item. EnableRemoteControlBatchAPP sets its start and stop
        /// permissions.
        /// </summary>
        public WSD9Item itmAPPControl {
            get;
            set;
        }

        /// <summary>
        /// Counts the ticks spent in the current sampling state; Start resets both counters.
        /// </summary>
        public int PreSamplingCounter {
            get;
            set;
        }

        public int OverSamplingCounter {
            get;
            set;
        }
        /// <summary>
        /// Only queues the read; the permissions are changed in onReadAppControlComplete.
        /// </summary>
        private void EnableRemoteControlBatchAPP() {
            if(itmAPPControl != null) {
                Transmitter.ReadTxm(itmAPPControl, onReadAppControlComplete);
            }
        }

        /// <summary>
        /// Under RemoteBatchControl, variable 5 is set to 1 and variable 6 to 0; otherwise 5 is set
        /// to 0 and 6 to 1. The item is written only when at least one of the two differs. Example:
        /// with remote control and both values at 0, variable 5 differs, so 1 and 0 are written.
        /// </summary>
        private void onReadAppControlComplete(object sender, WSD9AsyncCommEventArgs e) {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
                // Variables 5 and 6 must exist; a shorter item is left alone.
                if (itmAPPControl != null && itmAPPControl.Variables.Count > 6) {
                    WSD9Variable varSet = itmAPPControl.Variables[5];//batch can be started
                    WSD9Variable varReset = itmAPPControl.Variables[6];//batch canot be stopped
                    bool flag = false;
                    if (RemoteBatchControl) {
                        if (varSet.Value != null && varReset.Value != null && ((byte)varSet.Value == 0 || (byte)varReset.Value == 1)) {
                            varSet.Value = (byte)1;//allow to start
                            varReset.Value = (byte)0;//not allow to stop
                            flag = true;
                        }

                    } else {
                        if (varSet.Value != null && varReset.Value != null) {
                            if ((byte)varSet.Value == 1 || (byte)varReset.Value == 0) {
                                varSet.Value = (byte)0;//denny start
                                varReset.Value = (byte)1;//denny stop
                                flag = true;
                            }
                        }
                    }
                    if (flag)
                        Transmitter.WriteTxm(itmAPPControl, onWriteAppControlComplete);
                }
            }
        }

        /// <summary>
        /// Status word item, polled during the start sequence and while the batch runs.
        /// </summary>
        public WSD9Item itmTxmStatus {
            get;
            set;
        }

        /// <summary>
        /// Read on every tick while executing and once at the finish, where its value becomes
        /// Value.
        /// </summary>
        public WSD9Item itmBatchCounter {
            get;
            set;
        }

        public WSD9Item itmBatchSetPoint {
            get;
            set;
        }

        public WSD9Item itmBatchType {
            get;
            set;
        }

        public WSD9Item itmStartBatchCalibration {
            get;
            set;
        }

        public WSD9Item itmStopBatchCalibration {
            get;
            set;
        }

        public WSD9Item itmFlowFactor {
            get;
            set;
        }

        public WSD9Item itmMeterZero {
            get;
            set;
        }

        public WSD9Item itmBatchTime {
            get;
            set;
        }

        /// <summary>
        /// The result of the application control write is not acted on.
        /// </summary>
        private void onWriteAppControlComplete(object sender, WSD9AsyncCommEventArgs e) {
        }
        #endregion

        #region IWSD9Measurement Members


        /// <summary>
        /// Set from the ID attribute; the constructor sets it to -1.
        /// </summary>
        public int Index {
            get;
            set;
        }

        public DateTime DateTime {
            get;
            set;
        }

        public string ErrorText {
            get;
            set;
        }

        /// <summary>
        /// The short runtime type name.
        /// </summary>
        public string TypeDisplayName {
            get { return this.GetType().Name; }
        }

        public string TypeName {
            get { return this.GetType().FullName; }
        }

        public string Title {
            get;
            set;
        }

        public string Description {
            get;
            set;
        }

        public string Note {
            get;
            set;
        }

        public Image Icon {
            get;
            set;
        }

        public MeasurementStateEnum State {
            get;
            set;
        }

        /// <summary>
        /// Set in Start and reset in Stop; elapsed times are measured from it.
        /// </summary>
        public DateTime StartedAt {
            get;
            set;
        }
        public DateTime StoppeddAt {
            get;
            set;
        }

        public DataFormats.Format DataFormat {
            get;
            set;
        }

        /// <summary>
        /// While no group is set, a null or whitespace value is ignored. Once a group is set, any
        /// different value, including an empty one, replaces it. Example: with '' the value ' ' is
        /// ignored; with 'A' the value '' is stored and Changed is set.
        /// </summary>
        public string GroupName {
            get {
                return _groupName;
            } set {
                if (string.IsNullOrWhiteSpace(_groupName)) {
                    if (!string.IsNullOrWhiteSpace(value)) {
                        _groupName = value;
                        Changed = true;
                    }
                } else {
                    if (_groupName != value) {
                        _groupName = value;
                        Changed = true;
                    }
                }
            }
        }
        private bool _flowFactorCalibration;

        public bool FlowFactorCalibration {
            get { return _flowFactorCalibration; }
            set {
                if (_flowFactorCalibration != value) {
                    _flowFactorCalibration = value;
                    Changed = true;
                }
            }
        }
        private bool _remoteBatchControl;
        /// <summary>
        /// When on, the batch start comes from outside and the status is polled. When off, this
        /// class writes the start item itself and requires the batch bit.
        /// </summary>
        public bool RemoteBatchControl {
            get { return _remoteBatchControl; }
            set {
                if (_remoteBatchControl != value) {
                    _remoteBatchControl = value;
                    Changed = true;
                }
            }
        }
        /// <summary>
        /// Change-tracked like the settings, so selecting the point marks it changed.
        /// </summary>
        private bool _selected;
        public bool Selected {
            get { return _selected; }
            set {
                if (_selected != value) {
                    _selected = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// True after a finished run; Load and Clear reset it.
        /// </summary>
        public bool NewData {
            get;
            set;
        }

        public double MeterZero {
            get;
            set;
        }
        private double _setPoint;
        /// <summary>
        /// The batch setpoint, which StartX writes to the transmitter.
        /// </summary>
        public double SetPoint {
            get { return _setPoint; }
            set {
                if (_setPoint != value) {
                    _setPoint = value;
                    Changed = true;
                }
            }
        }

        public double FlowFactor {
            get;
            set;
        }

        public double FlowRate {
            get;
            set;
        }

        public double FlowRatePercentage {
            get;
            set;
        }

        /// <summary>
        /// Holds the batch counter reading; the final value comes from onReadBatchCounterComplete.
        /// </summary>
        public double Value {
            get;
            set;
        }

        public double ReferenceValue {
            get;
            set;
        }

        public double ErrorValue {
            get;
            set;
        }

        public TimeSpan Duration {
            get;
            set;
        }

        /// <summary>
        /// Copied from the parent at construction; GetCorrectedValue does not use it.
        /// </summary>
        private double _buoyancyFactor;
        public double BuoyancyFactor {
            get { return _buoyancyFactor; }
            set {
                if (_buoyancyFactor != value) {
                    _buoyancyFactor = value;
                    Changed = true;
                }
            }
        }

        public bool ValueValid {
            get;
            set;
        }

        public IWSD9Transmitter Transmitter {
            get;
            set;
        }

        public WSD9ItemList Items {
            get;
            set;
        }

        #endregion

        #region IWSD9Measurement Members


        public UpdateStateEnum UpdateState {
            get;
            set;
        }

        #endregion

        #region IWSD9Measurement Members


        public WSD9Samples Samples {
            get;
            set;
        }

        #endregion


        #region ConstantPumpCurrent
        /// <summary>
        /// Constant pump current settings: a global switch plus, for each of three outputs, the
        /// alternate current value, an enable flag and the id of the item that switches the
        /// alternate output on.
        /// </summary>
        private bool _enableConstantPumpCurrent;
        private double _constantPumpCurrent1;
        private bool _enableConstantPumpCurrent1;
        private int _enableAltCurrentId1;
        private double _constantPumpCurrent2;
        private bool _enableConstantPumpCurrent2;
        private int _enableAltCurrentId2;
        private double _constantPumpCurrent3;
        private bool _enableConstantPumpCurrent3;
        private int _enableAltCurrentId3;

        public bool EnableConstantPumpCurrent {
            get { return _enableConstantPumpCurrent; }
            set {
                if (_enableConstantPumpCurrent != value) {
                    _enableConstantPumpCurrent = value;
                    Changed = true;
                }
            }
        }

        public double ConstantPumpCurrent1 {
            get { return _constantPumpCurrent1; }
            set {
                if (_constantPumpCurrent1 != value) {
                    _constantPumpCurrent1 = value;
                    Changed = true;
                }
            }
        }



        public bool EnableConstantPumpCurrent1 {
            get { return _enableConstantPumpCurrent1; }
            set {
                if (_enableConstantPumpCurrent1 != value) {
                    _enableConstantPumpCurrent1 = value;
                    Changed = true;
                }
            }
        }

        public int EnableAltCurrentId1 {
            get { return _enableAltCurrentId1; }
            set {
                if (_enableAltCurrentId1 != value) {
                    _enableAltCurrentId1 = value;
                    Changed = true;
                }
            }
        }

        public double ConstantPumpCurrent2 {
            get { return _constantPumpCurrent2; }
            set {
                if (_constantPumpCurrent2 != value) {
                    _constantPumpCurrent2 = value;
                    Changed = true;
                }
            }
        }

        public bool EnableConstantPumpCurrent2 {
            get { return _enableConstantPumpCurrent2; }
            set {
                if (_enableConstantPumpCurrent2 != value) {
                    _enableConstantPumpCurrent2 = value;
                    Changed = true;
                }
            }
        }

        public int EnableAltCurrentId2 {
            get { return _enableAltCurrentId2; }
            set {
                if (_enableAltCurrentId2 != value) {
                    _enableAltCurrentId2 = value;
                    Changed = true;
                }
            }
        }

        public double ConstantPumpCurrent3 {
            get { return _constantPumpCurrent3; }
            set {
                if (_constantPumpCurrent3 != value) {
                    _constantPumpCurrent3 = value;
                    Changed = true;
                }
            }
        }

        public bool EnableConstantPumpCurrent3 {
            get { return _enableConstantPumpCurrent3; }
            set {
                if (_enableConstantPumpCurrent3 != value) {
                    _enableConstantPumpCurrent3 = value;
                    Changed = true;
                }
            }
        }

        public int EnableAltCurrentId3 {
            get { return _enableAltCurrentId3; }
            set {
                if (_enableAltCurrentId3 != value) {
                    _enableAltCurrentId3 = value;
                    Changed = true;
                }
            }
        }
        #endregion
       

        /// <summary>
        /// Raised only from DummyOnOnZeroFlowError.
        /// </summary>
        public event OnZeroFlowErrorHandler OnZeroFlowError;
       
        /// <summary>
        /// Raised after the batch time read, once State is Ready.
        /// </summary>
        public event OnFinishedEventHandler OnFinished;
       
       
        /// <summary>
        /// Raised on every tick while waiting for an outside batch start.
        /// </summary>
        public event OnWaitingForRemoteStartHandler OnWaitingForRemoteStart;


        /// <summary>
        /// Each tick runs one step of the state machine.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e) {
            HandleTimerTick();

        }
    }
}
