/*
 * Runs one batch measurement on a transmitter through asynchronous reads and writes, and stores
 * the result and its samples as XML. Start prepares the device, and then a form timer drives a
 * state machine: pre-sampling reads of the item list, then a callback chain that writes the
 * setpoint, starts the batch and confirms it from a status bit, then executing reads until that
 * bit clears, then over-sampling reads, and last a read of the counter and the batch time. A
 * parallel chain reads the batch type, writes the PID setpoint and enables PID either at once or
 * after the batch starts; that enable then sets up current outputs and alternate constant
 * currents. Each callback that fails stops the timer, sets State to Error and raises OnStartError,
 * and State decides what every tick does.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using TelsaVan;
using SolsaVio;

namespace BrivaNo
{
    public class WSD9BatchUntilFlow : IWSD9Measurement
    {
        /// <summary>
        /// Item IDs looked up in the transmitter's item list. The constructor caches most of them,
        /// the two flow-rate IDs are searched in the measurement's own Items list, and the
        /// current-output IDs come in setup/value pairs: 123 with 120, 124 with 121, 230 with 229.
        /// </summary>
        private const int ITMID_STATUS = 11;
        /// <summary>
        /// Bit tested in the status item's value: set means the batch is running, cleared ends the
        /// Executing phase. Example: status 0x12 AND 0x10 gives 0x10, so batching goes on; status
        /// 0x02 gives 0, so the batch has ended.
        /// </summary>
        private const Int32 MASK_BATCH = 0x00000010;
        private const int ITMID_METER_ZERO = 20;
        private const int ITMID_FLOWRATE = 59;
        private const int ITMID_FLOWRATE_PERCENTAGE = 58;
        private const int ITMID_BATCH_COUNTER = 90;
        private const int ITMID_START_BATCH = 91;
        private const int ITMID_STOP_BATCH = 92;
        private const int ITMID_BATCH_SETPOINT = 93;
        private const int ITMID_FLOW_FACTOR = 46;
        private const int ITMID_BATCH_TIME = 256;
        private const int ITMID_BATCH_TYPE = 99;
        private const int ITMID_APPCONTROL = 299;
        private const int ITMID_PIDSETPOINT = 151;
        private const int ITMID_PIDENABLED = 150;
        private const int ITMID_PIDOUTPUT = 152;
        private const int ITMID_CURSETUP_1 = 123;
        private const int ITMID_CURSETUP_2 = 124;
        private const int ITMID_CURSETUP_3 = 230;
        private const int ITMID_CURRENTOUT_1 = 120;
        private const int ITMID_CURRENTOUT_2 = 121;
        private const int ITMID_CURRENTOUT_3 = 229;

        /// <summary>
        /// Indexes into a current-setup item's Variables list, counted from the base. ENOUTPUT is
        /// index 1 and ALTERNATEOUTPUT is index 8, and the setup callbacks read and write these
        /// slots by position.
        /// </summary>
        private const int VARID_CURSETUP_BASE = 0;
        private const int VARID_CURSETUP_ENOUTPUT = VARID_CURSETUP_BASE + 1;
        private const int VARID_CURSETUP_ASSIGNEDTO = VARID_CURSETUP_BASE + 2;
        private const int VARID_CURSETUP_SLOPE = VARID_CURSETUP_BASE + 3;
        private const int VARID_CURSETUP_OUTMIN = VARID_CURSETUP_BASE + 4;
        private const int VARID_CURSETUP_OUTMAX = VARID_CURSETUP_BASE + 5;
        private const int VARID_CURSETUP_INMIN = VARID_CURSETUP_BASE + 6;
        private const int VARID_CURSETUP_INMAX = VARID_CURSETUP_BASE + 7;
        private const int VARID_CURSETUP_ALTERNATEOUTPUT = VARID_CURSETUP_BASE + 8;

        /// <summary>
        /// Default numbers of timer ticks spent pre-sampling and over-sampling. Load can override
        /// both from XML.
        /// </summary>
        private const int DefPreSampleMax = 10;
        private const int DefOverSampleMax = 10;

        private const int CURRENT_OUT_RCTN_COUNT = 3;
        private const int CURRENT_OUT_GARDALIN_COUNT = 2;
        private const byte TXMTYPE_RCTN = 0;
        private const byte TXMTYPE_GARDALIN = 1;

        /// <summary>
        /// A WinForms timer, so Tick runs on the UI thread. Its interval is the item list's sample
        /// time, and only Start starts it.
        /// </summary>
        private Timer mTimer = new Timer();

        /// <summary>
        /// Backing fields for properties whose setters set Changed only when the new value differs
        /// from the stored one.
        /// </summary>
        private string _groupName;

        private double _setPoint;

        private bool _flowFactorCalibration;

        private bool _remoteBatchControl;

        private double _buoyancyFactor;

        /// <summary>
        /// Reset runs first, so the assignments that follow override its defaults. Changed is
        /// cleared at the end because Reset and the change-tracking setters have set it. The items
        /// are cached once here, so the callbacks later read, write and compare these same WSD9Item
        /// instances.
        /// </summary>
        public WSD9BatchUntilFlow(IWSD9Transmitter transmitter, WSD9ItemList items, WSD9Measurements parent)
        {
            Transmitter = transmitter;
            Items = items;
            Parent = parent;
            Reset();
            Index = -1;
            // Copied once from the parent and marks Changed through the setter; GetErrorValue
            // reads Parent.BuoyancyFactor directly instead.
            BuoyancyFactor = parent.BuoyancyFactor;
            Description = string.Empty;
            Title = string.Empty;
            PIDChanged = false;
            Changed = false;

            // These cached items keep the last value read or written. For example,
            // PIDCheckBatchEnd uses itmBatchType's stored value without a new read.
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

            // The handler is attached but the timer stays stopped; Start starts it, and every end
            // path and error path stops it.
            mTimer.Tick += new EventHandler(mTimer_Tick);
            mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
            mTimer.Stop();

            // Registers, or reuses, a clipboard data format named after the class's full type
            // name.
            DataFormat = System.Windows.Forms.DataFormats.GetFormat(GetType().FullName);
            // The counters start at zero here and are set to zero again in Start.
            PreSamplingMax = DefPreSampleMax;
            PreSamplingCounter = 0;
            OverSamplingMax = DefOverSampleMax;
            OverSamplingCounter = 0; 
        }

        /// <summary>
        /// Every failing callback raises OnStartError, not only those during the start sequence.
        /// This includes the final counter and batch-time reads and the failure path of the abort
        /// dialog.
        /// </summary>
        public event OnStartErrorEventHandler OnStartError;
        public event OnStartedEventHandler OnStarted;
        public event OnFinishedEventHandler OnFinished;
        public event OnUpdatedEventHandler OnUpdated;
        public event OnPIDCurrentUpdatedEventHandler OnPIDCurrentUpdated;
        public event OnAbortedByUserEventHandler OnAbortedByUser;
        public event OnZeroFlowErrorHandler OnZeroFlowError;
        public event OnWaitingForRemoteStartHandler OnWaitingForRemoteStart;

        /// <summary>
        /// The order matters. The Dirty flags are cleared first so that IsAllItemsRead lets the
        /// first tick through. The batch-type write, the application-control read and the PID chain
        /// are all issued before that tick's reads. The tick inside Start already counts as
        /// pre-sample 1. itmBatchCounter.Dirty is cleared after it so that onItemListComplete can
        /// report progress during pre-sampling.
        /// </summary>
        public MeasurementStateEnum Start()
        {
            // StartedAt and StoppeddAt both take this instant, so CalculateDuration measures
            // elapsed time from here.
            DateTime = DateTime.Now;
            StartedAt = DateTime;
            StoppeddAt = DateTime;
            PreSamplingCounter = 0;
            OverSamplingCounter = 0;
            State = MeasurementStateEnum.PreSamping;
            foreach (var item in Items)
            {
                item.Item.Dirty = false;
            }

            // Set to startup mode to full batch
            itmBatchType.BaseValue = (Byte)BatchTypeEnum.StartStopBatching;
            // A failure ends the run through onWriteBatchTypeComplete; on success no further step
            // follows from this write.
            Transmitter.WriteTxm(itmBatchType, onWriteBatchTypeComplete);

            // Enable remote control and application of the batching manager
            // by setting the parameter CONTROL_RMT to machine and
            // CONTROL_APP to Batching Manager
            EnableRemoteControlBatchAPP();

            // Operate the PID by flow start or by start-stop batching mode
            StartPID();

            // Runs the first tick at once instead of waiting one interval.
            HandleTimerTick();
            itmBatchCounter.Dirty = false;
            // The interval is read again, so a sample time changed after construction takes effect
            // for this run.
            mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
            mTimer.Start();

            // Returns the state as it is when Start returns, normally PreSamping.
            return State;
        }

        /// <summary>
        /// Second stage of starting, reached from the last pre-sampling tick. The setpoint write
        /// continues to the flow-factor read and the start-batch write. The meter-zero read runs
        /// beside it and only stores MeterZero, or fails the run.
        /// </summary>
        private MeasurementStateEnum StartX()
        {
            itmBatchSetPoint.BaseValue = SetPoint;
            Transmitter.WriteTxm(itmBatchSetPoint, onWriteBatchSetpointComplete);
            Transmitter.ReadTxm(itmMeterZero, new WSD9AsyncCom.OnCompleteEventHandler(onReadMeterZeroComplete));

            return State;
        }

        /// <summary>
        /// Recomputes Duration from the current State. Running, ended and failed states measure
        /// from StartedAt to now. Idle keeps the stored value. Pre-sampling and over-sampling give
        /// zero. Error paths that call this before setting Error therefore record zero if the
        /// failure happens while pre-sampling, while onItemListComplete sets Error first and
        /// records elapsed time.
        /// </summary>
        private TimeSpan CalculateDuration()
        {
            switch (State)
            {
                case MeasurementStateEnum.Ready:
                case MeasurementStateEnum.AbortedByUser:
                case MeasurementStateEnum.Error:
                case MeasurementStateEnum.Executing:
                case MeasurementStateEnum.Finished:
                    StoppeddAt = DateTime.Now;
                    Duration = StoppeddAt - StartedAt;
                    break;
                case MeasurementStateEnum.Idle:
                    break;
                case MeasurementStateEnum.OverSampling:
                case MeasurementStateEnum.PreSamping:
                    Duration = TimeSpan.Zero;
                    break;
            }
            return Duration;
        }

        /// <summary>
        /// One step of the state machine: it reads list items while pre-sampling or over-sampling,
        /// polls the status while waiting or executing, and finally reads the PID current output.
        /// </summary>
        private void HandleTimerTick()
        {
            // Check if previous command complited
            if (IsAllItemsRead() == false)
                return;

            // Each state issues reads and returns; the read completions move State forward, and
            // the next tick acts on the new State.
            switch (State)
            {
                case MeasurementStateEnum.PreSamping:
                    // With PreSamplingMax 10, ticks 1 to 9 read the whole list and tick 10 calls
                    // StartX. Later ticks in this state issue only the PID current read, until the
                    // status confirmation moves State to Executing.
                    PreSamplingCounter++;
                    if (PreSamplingCounter < PreSamplingMax)
                    {
                        // Continue Presampling
                        foreach (WSD9ItemListElement element in Items)
                        {
                            // The flag is set before each read, so the next tick waits until every
                            // element's Dirty flag is false again.
                            element.Item.Dirty = true;
                            Transmitter.ReadTxm(element.Item, onItemListComplete);
                        }
                    }
                    else if (PreSamplingCounter == Math.Max(PreSamplingMax, 1))
                    {
                        // Do Startup Batching while we are Presampling
                        StartX();
                    }
                    break;
                case MeasurementStateEnum.OverSampling:
                    // Continue OverSamplingX
                    OverSamplingCounter++;
                    // With OverSamplingMax 10, over-sampling ticks 1 to 9 read the list, and tick
                    // 10 stops the timer and moves State to Finished.
                    if (OverSamplingCounter < OverSamplingMax)
                    {
                        foreach (WSD9ItemListElement element in Items)
                        {
                            element.Item.Dirty = true;
                            Transmitter.ReadTxm(element.Item, onItemListComplete);
                        }
                    }
                    else
                    {
                        // Do not continue timer
                        mTimer.Stop();

                        // Read back batching register as last sync point
                        State = MeasurementStateEnum.Finished;
                        // Marked dirty so that onItemListComplete, if it completes in between,
                        // does not treat the round as complete.
                        itmBatchCounter.Dirty = true;
                        // Its completion stores Value and goes on to the batch-time read, which
                        // ends the run in Ready.
                        Transmitter.ReadTxm(itmBatchCounter, onReadBatchCounterComplete);
                    }
                    break;
                case MeasurementStateEnum.WaitingForBatchStart:
                    // Uses the start-confirming callback: a set batch bit moves State to
                    // Executing, while a cleared bit or a failed read ends in Error. The waiting
                    // event fires on every such tick.
                    Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);
                    if (OnWaitingForRemoteStart != null)
                    {
                        OnWaitingForRemoteStart(this, new EventArgs());
                    }
                    break;
                default:
                    // Covers Executing and every other state. The status read, handled by
                    // onTxmStatusComplete, decides whether the batch has ended.
                    itmTxmStatus.Dirty = true;
                    Transmitter.ReadTxm(itmTxmStatus, onTxmStatusComplete);
                    break;
            }

            // Read PID Current Output
            ReadPIDCurrent();
        }

        #region start

        /// <summary>
        /// Stores MeterZero on success. A null value keeps the previous MeterZero, and a failed
        /// read aborts the run.
        /// </summary>
        private void onReadMeterZeroComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (itmMeterZero.BaseValue != null)
                {
                    MeterZero = WSD9Utility.lsCDbl(itmMeterZero.BaseValue.ToString());
                }
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Checks only for failure of the batch-type write made by Start; success needs no action.
        /// </summary>
        private void onWriteBatchTypeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Third step of starting. Each step in this chain issues the next one only when its own
        /// result is Ok, so one failure stops the whole start sequence.
        /// </summary>
        private void onWriteBatchSetpointComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                itmFlowFactor.BaseValue = (int)0;
                Transmitter.ReadTxm(itmFlowFactor, onReadFlowFactorComplete);
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Parses the flow factor that was read. Writing 1 to the start item then starts the batch
        /// on the transmitter.
        /// </summary>
        private void onReadFlowFactorComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                FlowFactor = WSD9Utility.lsCDbl(itmFlowFactor.BaseValue.ToString());
                // Start batch when CONTROL_RMT and CONTROL_APP is switched to machine in EnableRemoteControlBatchAPP
                itmStartBatchCalibration.BaseValue = 1;
                Transmitter.WriteTxm(itmStartBatchCalibration, onStartBatchComplete);
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// For batch types that delay PID (start-stop and flow-ends), PID is enabled here, after
        /// the batch has started. This relies on onReadBatchTypeComplete having set PIDDelayedStart
        /// by this time. The status read that follows confirms the batch.
        /// </summary>
        private void onStartBatchComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (PIDEnable == true && PIDDelayedStart == true)
                {
                    itmPIDEnable.BaseValue = 1;
                    Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                }

                Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Confirms the start. Only an Ok result with a non-null value that has the batch bit set
        /// moves State to Executing and raises OnStarted. A failed read, a null value or a cleared
        /// bit all lead to Error.
        /// </summary>
        private void onReadStatusComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            bool fail = true;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (e.Entry.Item.BaseValue != null)
                {
                    // Example: a status value of 16 gives 16 AND 0x10 = 0x10, which confirms the
                    // batch; a value of 0 fails the start.
                    if ((WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_BATCH) == MASK_BATCH)
                    {
                        fail = false;
                        State = MeasurementStateEnum.Executing;
                        if (OnStarted != null)
                            OnStarted(this, new EventArgs());
                    }
                }
            }
            if (fail == true)
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        #endregion

        #region timer

        /// <summary>
        /// Status poll while executing. A cleared batch bit ends the batch: State moves to
        /// OverSampling, ticks continue, and PID is stopped. A set bit marks the counter and every
        /// list element dirty and reads them; each completion goes to onItemListComplete.
        /// </summary>
        private void onTxmStatusComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if ((WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_BATCH) == 0)
                {
                    State = MeasurementStateEnum.OverSampling;
                    // indicate the end of batch
                    StopPID();
                }
                else
                {
                    // Always read the batch counter regardless whether it is dirty or not
                    itmBatchCounter.Dirty = true;
                    // The counter is read even when it is not one of the list elements, because
                    // progress and PIDCheckBatchEnd depend on it.
                    Transmitter.ReadTxm(itmBatchCounter, onItemListComplete);

                    // Read all other configured values
                    foreach (WSD9ItemListElement element in Items)
                    {
                        element.Item.Dirty = true;
                        Transmitter.ReadTxm(element.Item, onItemListComplete);
                    }
                }
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// First of the two final reads: stores the counter as Value, then reads the batch time.
        /// </summary>
        private void onReadBatchCounterComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Value = WSD9Utility.lsCDbl(itmBatchCounter.BaseValue.ToString());
                itmBatchTime.Dirty = true;
                Transmitter.ReadTxm(itmBatchTime, onReadBatchTimerComplete);
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Ends the run. State becomes Ready, the timer stops, the alternate currents are switched
        /// off, NewData is set and OnFinished is raised.
        /// </summary>
        private void onReadBatchTimerComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                State = MeasurementStateEnum.Ready;
                mTimer.Stop();
                // Duration comes from the device's batch time only when itmBatchTime.Dirty is
                // false at this point; otherwise it is wall-clock time, measured in the Ready
                // state. Example: a batch time of "42.5" gives 42.5 seconds.
                if (itmBatchTime.Dirty == false)
                {
                    Duration = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(itmBatchTime.BaseValue.ToString()));
                }
                else
                {
                    CalculateDuration();
                }
                //Stop PID output current
                StopPIDCurrentOutput();
                NewData = true;
                if (OnFinished != null)
                    OnFinished(this, new EventArgs());
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Runs once for each completed read. It reports progress only when the counter and every
        /// list element are no longer dirty, which happens after the last read of a round. Samples
        /// are recorded only when an OnUpdated handler is attached. PIDCheckBatchEnd runs on every
        /// Ok completion, whether or not progress is reported.
        /// </summary>
        private void onItemListComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (itmBatchCounter.Dirty == false && IsAllItemsRead() == true)
                {
                    if (OnUpdated != null)
                    {
                        // A sample's time is the time elapsed since StartedAt, not the time of
                        // day.
                        TimeSpan now = DateTime.Now - StartedAt;
                        Samples.Add(now, Items, State);
                        CalculateDuration();

                        // Flow rate and percentage update only when those IDs are in the
                        // measurement's list and have a value; otherwise the previous values stay.
                        WSD9ItemListElement element = Items.GetElement(ITMID_FLOWRATE, Transmitter);
                        if (element != null && element.Item.BaseValue != null)
                        {
                            FlowRate = WSD9Utility.lsCDbl(element.Item.BaseValue.ToString());
                        }

                        element = Items.GetElement(ITMID_FLOWRATE_PERCENTAGE, Transmitter);
                        if (element != null && element.Item.BaseValue != null)
                        {
                            FlowRatePercentage = WSD9Utility.lsCDbl(element.Item.BaseValue.ToString());
                        }

                        // The progress pair depends on the phase. Pre-sampling tick 3 of 10 gives
                        // value 3 and setpoint 10. While executing, the value is the batch counter
                        // and the setpoint is the batch setpoint, for example 37.2 of 50.
                        double value = 0;
                        double setpoint = 0;
                        switch (State)
                        {
                            case MeasurementStateEnum.PreSamping:
                                setpoint = PreSamplingMax;
                                value = PreSamplingCounter;
                                break;
                            case MeasurementStateEnum.OverSampling:
                                setpoint = OverSamplingMax;
                                value = OverSamplingCounter;
                                break;
                            default:
                                if (itmBatchCounter.BaseValue != null)
                                {
                                    this.Value = WSD9Utility.lsCDbl(itmBatchCounter.BaseValue);
                                }
                                value = Value;
                                if (itmBatchSetPoint.BaseValue != null)
                                {
                                    setpoint = WSD9Utility.lsCDbl(itmBatchSetPoint.BaseValue);
                                }
                                break;
                        }

                        MeasurementEventArgs args = new MeasurementEventArgs(value, setpoint, Items);
                        OnUpdated(OnUpdated, args);
                    }
                }

                PIDCheckBatchEnd(e);
            }
            else
            {
                mTimer.Stop();
                State = MeasurementStateEnum.Error;
                CalculateDuration();
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Returns true for an empty list. Only the measurement's list elements are checked, not
        /// cached items such as itmBatchCounter.
        /// </summary>
        private bool IsAllItemsRead()
        {
            bool retVal = true;

            foreach (WSD9ItemListElement element in Items)
            {
                if (element.Item.Dirty == true)
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps the PID current-setup ID to its current-value item and reads it. It returns the
        /// result of ReadTxm, or false when PID is off or the ID is not mapped. Turning PID off
        /// also drops the cached item.
        /// </summary>
        private bool ReadPIDCurrent()
        {
            bool ret = false;

            if (PIDEnable == false)
            {
                itmPIDCurrent = null;
                return ret;
            }

            int itemID = -1;
            switch(CurrentOutputId)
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

            // An unmapped ID, such as the default -1, skips the read and returns false.
            if (itemID > 0) 
            {
                // The item is fetched once and fetched again when CurrentOutputId has changed to
                // another output, so the cached item always matches the mapped value ID.
                if(itmPIDCurrent == null)
                {
                    itmPIDCurrent = Transmitter.Items.GetItem(itemID);
                }
                if(itmPIDCurrent.ItemID != itemID)
                {
                    itmPIDCurrent = Transmitter.Items.GetItem(itemID);
                }

                ret = Transmitter.ReadTxm(itmPIDCurrent, onReadPIDCurrentComplete);
            }

            return ret;
        }

        /// <summary>
        /// Passes the read item straight to listeners, without checking the result, so they also
        /// receive it after a failed read.
        /// </summary>
        void onReadPIDCurrentComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (OnPIDCurrentUpdated != null)
                OnPIDCurrentUpdated(this, e.Entry.Item);
        }

        #endregion

        /// <summary>
        /// Has no effect on the transmitter or the timer; it only returns the current state.
        /// </summary>
        public MeasurementStateEnum Pause()
        {
            return State;
        }

        /// <summary>
        /// Stops the timer and shows a modal abort dialog. OK marks the run AbortedByUser; any
        /// other result marks it Error and raises OnStartError with the dialog's communication
        /// arguments.
        /// </summary>
        public MeasurementStateEnum Stop()
        {
            mTimer.Stop();
            // All three timestamps are reset to now before the dialog opens. So in states that
            // measure elapsed time, the Duration stored after the dialog covers only the time the
            // dialog was open.
            DateTime = DateTime.Now;
            StartedAt = DateTime;
            StoppeddAt = DateTime;

            // Get the item for PID current output
            WSD9Item itmPIDCurrent1 = null;
            WSD9Item itmPIDCurrent2 = null;
            WSD9Item itmPIDCurrent3 = null;
            // A channel passes its alternate-current item to the dialog only when it is enabled
            // both globally and on its own; other channels pass null.
            if (EnableConstantPumpCurrent == true)
            {
                if (EnableConstantPumpCurrent1 == true)
                {
                    itmPIDCurrent1 = Transmitter.Items.GetItem(EnableAltCurrentId1);
                }
                if (EnableConstantPumpCurrent2 == true)
                {
                    itmPIDCurrent2 = Transmitter.Items.GetItem(EnableAltCurrentId2);
                }
                if (EnableConstantPumpCurrent3 == true)
                {
                    itmPIDCurrent3 = Transmitter.Items.GetItem(EnableAltCurrentId3);
                }
            }

            WSD9FormAbortCal abortCal = new WSD9FormAbortCal(
                Parent.Localizer,
                Parent.Settings,
                Transmitter,
                true,
                itmPIDCurrent1,
                itmPIDCurrent2,
                itmPIDCurrent3);

            if (abortCal.ShowDialog() == DialogResult.OK)
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.AbortedByUser;
                if (OnAbortedByUser != null)
                    OnAbortedByUser(this, new EventArgs());
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, abortCal.ComEventArguments);
            }
            // Close runs after either outcome of the dialog.
            abortCal.Close();

            return State;
        }

        /// <summary>
        /// Always returns false and reads nothing.
        /// </summary>
        public bool UpdateItems()
        {
            return false;
        }

        /// <summary>
        /// Fills the point from the attributes of an XML node and loads its samples. A null node
        /// returns false and changes nothing.
        /// </summary>
        public bool Load(XmlNode pointNode)
        {
            bool retVal = false;

            if (pointNode == null)
            {
                return retVal;
            }

            try
            {
                string Val = WSD9Xml.GetAttributeValue(pointNode, "ID");
                // Each attribute is optional: a missing or empty one keeps the current value.
                if (string.IsNullOrEmpty(Val) == false)
                {
                    Index = WSD9Utility.lsCInt(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "DateTime");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    // DateTime is stored as an OLE Automation double, the same form Save writes.
                    DateTime = DateTime.FromOADate(WSD9Utility.lsCDbl(Val));
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "Description");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    Description = Val;
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "Duration");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    Duration = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(Val));
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "ErrorText");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    ErrorText = Val;
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "ErrorValue");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    ErrorValue = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "FlowFactor");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    FlowFactor = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "FlowRate");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    FlowRate = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "FlowRatePercentage");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    FlowRatePercentage = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "MeterZero");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    MeterZero = WSD9Utility.lsCDbl(Val);
                }  
                Val = WSD9Xml.GetAttributeValue(pointNode, "Note");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    Note = Val;
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "PIDEnable");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    PIDEnable = WSD9Utility.lsCBool(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "PIDSetpoint");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    PIDSetpoint = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "ReferenceValue");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    ReferenceValue = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "SetPoint");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    SetPoint = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "State");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    // State and UpdateState are stored as integers and cast straight back to their
                    // enums.
                    State = (MeasurementStateEnum)WSD9Utility.lsCInt(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "Title");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    Title = Val;
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "UpdateState");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    UpdateState = (UpdateStateEnum)WSD9Utility.lsCInt(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "Value");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    Value = WSD9Utility.lsCDbl(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "ValueValid");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    ValueValid = WSD9Utility.lsCBool(Val);
                }
                // GroupName is assigned even when the attribute is absent. The setter ignores an
                // empty or whitespace value as long as no group name is set yet.
                GroupName = WSD9Xml.GetAttributeValue(pointNode, "GroupName");
                // A missing FlowFactorCalibration attribute reads as "false".
                FlowFactorCalibration = WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(pointNode, "FlowFactorCalibration", "false"));
                Val = WSD9Xml.GetAttributeValue(pointNode, "RemoteBatchControl");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    RemoteBatchControl = WSD9Utility.lsCBool(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "PreSamplingMax");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    PreSamplingMax = WSD9Utility.lsCInt(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "OverSamplingMax");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    OverSamplingMax = WSD9Utility.lsCInt(Val);
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "EnableConstPumpCurrent");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    // Unlike the attributes above, a missing EnableConstPumpCurrent resets to
                    // false, and a missing CurrentOutputId resets to -1.
                    EnableConstantPumpCurrent = WSD9Utility.lsCBool(Val);
                }
                else
                {
                    EnableConstantPumpCurrent = false;
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "CurrentOutputId");
                if (string.IsNullOrEmpty(Val) == false)
                {
                    CurrentOutputId = WSD9Utility.lsCInt(Val);
                }
                else
                {
                    CurrentOutputId = -1;
                }
                Val = WSD9Xml.GetAttributeValue(pointNode, "ConstPumpCurrent");
                // Without a ConstPumpCurrent attribute, each of the three channels reads its own
                // current, enable flag and alternate-current ID. Missing ones default to 0, false,
                // and 126, 127 or 231. Save always writes this per-channel form.
                if (string.IsNullOrEmpty(Val) == true)
                {
                    ConstantPumpCurrent1 = 0;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent1");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        ConstantPumpCurrent1 = WSD9Utility.lsCDbl(Val);
                    }
                    EnableConstantPumpCurrent1 = false;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent1");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        EnableConstantPumpCurrent1 = WSD9Utility.lsCBool(Val);
                    }
                    EnableAltCurrentId1 = 126;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId1");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        EnableAltCurrentId1 = WSD9Utility.lsCInt(Val);
                    }
                    ConstantPumpCurrent2 = 0;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent2");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        ConstantPumpCurrent2 = WSD9Utility.lsCDbl(Val);
                    }
                    EnableConstantPumpCurrent2 = false;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent2");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        EnableConstantPumpCurrent2 = WSD9Utility.lsCBool(Val);
                    }
                    EnableAltCurrentId2 = 127;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId2");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        EnableAltCurrentId2 = WSD9Utility.lsCInt(Val);
                    }
                    ConstantPumpCurrent3 = 0;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent3");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        ConstantPumpCurrent3 = WSD9Utility.lsCDbl(Val);
                    }
                    EnableConstantPumpCurrent3 = false;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent3");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        EnableConstantPumpCurrent3 = WSD9Utility.lsCBool(Val);
                    }
                    EnableAltCurrentId3 = 231;
                    Val = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId3");
                    if (string.IsNullOrEmpty(Val) == false)
                    {
                        EnableAltCurrentId3 = WSD9Utility.lsCInt(Val);
                    }
                }
                else
                {
                    // With a single ConstPumpCurrent attribute, channel 1 takes that current and
                    // the global enable flag, and channels 2 and 3 are switched off with their
                    // default IDs.
                    ConstantPumpCurrent1 = WSD9Utility.lsCDbl(Val);
                    EnableAltCurrentId1 = 126;
                    EnableConstantPumpCurrent1 = EnableConstantPumpCurrent;
                    ConstantPumpCurrent2 = 0;
                    EnableAltCurrentId2 = 127;
                    EnableConstantPumpCurrent2 = false;
                    ConstantPumpCurrent3 = 0;
                    EnableAltCurrentId3 = 231;
                    EnableConstantPumpCurrent3 = false;
                }
                NewData = false;
                Samples.Clear();
                XmlNode pointSamples = WSD9Xml.GetNode(pointNode, "Samples");
                if (pointSamples == null)
                    return retVal;

                retVal = Samples.Load(pointSamples);
                Changed = CheckErrorChanged();
                retVal = true;
            }
            catch (Exception e)
            {
                // Any exception returns false and stores its message in ErrorText; attributes read
                // before it stay applied.
                retVal = false;
                ErrorText = e.Message;
            }
            // Reached after a full load or an exception, so a point loaded this way starts out
            // unchanged.
            Changed = false;
            return retVal;
        }

        /// <summary>
        /// Writes this point's fields as attributes of the node and its samples as a child node.
        /// All existing attributes are removed first, and Type is written with the class's full
        /// name. Most booleans are written with ToString, but PIDEnable and ValueValid are written
        /// as integers. Returns false for a null node or an exception.
        /// </summary>
        public bool Save(XmlNode pointNode)
        {
            bool retVal = false;

            if (pointNode == null)
            {
                return retVal;
            }

            try
            {
                pointNode.Attributes.RemoveAll();
                WSD9Xml.CreateAttribute(pointNode, "ID", Index.ToString());
                WSD9Xml.CreateAttribute(pointNode, "Type", typeof(WSD9BatchUntilFlow).FullName);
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

                // A Samples node is created only when samples exist; with none, Save succeeds with
                // attributes alone.
                if (Samples.Count > 0)
                {
                    XmlNode pointSamples = WSD9Xml.CreateNode(pointNode, "Samples");
                    if (pointSamples == null)
                        return retVal;

                    retVal = Samples.Save(pointSamples);
                }
                else
                {
                    retVal = true;
                }
                // Changed is cleared only when saving succeeded.
                if (retVal == true)
                    Changed = false;

            }
            catch (Exception e)
            {
                retVal = false;
                ErrorText = e.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the reference value scaled by 1 plus the buoyancy factor, or the plain reference
        /// value when the factor is 0. Example: reference 100 with factor 0.002 gives 100.2.
        /// </summary>
        public double GetCorrectedValue(double buoyancyFactor)
        {
            double retVal = ReferenceValue;
            if (buoyancyFactor != 0)
            {
                retVal = ReferenceValue * (1 + buoyancyFactor);
            }
            return retVal;
        }
        
        /// <summary>
        /// Stores the relative error in ErrorValue and returns it.
        /// </summary>
        public double CalculateError()
        {
            ErrorValue = GetErrorValue();
            return ErrorValue;
        }

        /// <summary>
        /// Relative error of Value against the buoyancy-corrected reference, using the parent's
        /// factor. Example: Value 100.5, reference 100 and factor 0.002 give cval 100.2 and an
        /// error of 0.3 / 100.2, about 0.002994. A zero corrected reference gives 0.
        /// </summary>
        private double GetErrorValue()
        {
            double retVal = 0;

            double cval = (1 + Parent.BuoyancyFactor) * ReferenceValue;
            if (cval != 0)
            {
                retVal = (Value - cval) / cval;
            }
            return retVal;
        }

        /// <summary>
        /// Compares exactly with the stored ErrorValue. On any difference it stores the new error
        /// and returns true.
        /// </summary>
        public bool CheckErrorChanged()
        {
             bool retVal = false;
            double err = GetErrorValue();
            if (err != ErrorValue)
            {
                ErrorValue = err;
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Start of the PID chain. It reads the batch type, and onReadBatchTypeComplete then
        /// chooses an immediate or a delayed enable and writes the PID setpoint. PIDDelayedStart is
        /// cleared first, so a value left from an earlier run cannot trigger the enable in
        /// onStartBatchComplete. Returns true whenever PIDEnable is set.
        /// </summary>
        public bool StartPID()
        {
            bool Ret = false;
            PIDDelayedStart = false;

            if (PIDEnable == true) 
            {
                Ret = true;
                Transmitter.ReadTxm(itmBatchType, onReadBatchTypeComplete);
            }

            return(Ret);
        }

        /// <summary>
        /// Writes 0 to PID enable for the start-stop and flow-ends batch types; the completion of
        /// that write switches the alternate currents off. For any other type nothing is written,
        /// but true is still returned when PIDEnable is set. Both PIDCheckBatchEnd and the
        /// end-of-batch status can call this.
        /// </summary>
        public bool StopPID()
        {
            bool Ret = false;
            PIDDelayedStart = false;

            if (PIDEnable == true)
            {
                Ret = true;
                switch (BatchType)
                {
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

            return(Ret);
        }

        /// <summary>
        /// While executing, it stops PID as soon as a completed counter read is strictly above the
        /// batch setpoint. Example: with setpoint 50, a counter of 50.1 stops PID and a counter of
        /// 50.0 does not. Other items and other states return false.
        /// </summary>
        public bool PIDCheckBatchEnd(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            bool Ret = false;

            if( State != MeasurementStateEnum.Executing)
            {
                return(Ret);
            }

            if( e.Entry.Item.ItemID == ITMID_BATCH_COUNTER)
            {
                // BatchType is refreshed from the cached batch-type item every time the counter is
                // checked.
                BatchType = (BatchTypeEnum)WSD9Utility.lsCInt(itmBatchType.BaseValue);
                switch(BatchType)
                {
                    case BatchTypeEnum.StartStopBatching:
                        if( WSD9Utility.lsCDbl(e.Entry.Item.BaseValue) > WSD9Utility.lsCDbl(itmBatchSetPoint.BaseValue))
                        {
                            Ret = StopPID();
                        }
                        break;
                    case BatchTypeEnum.FlowEndsBatching:
                        if( WSD9Utility.lsCDbl(e.Entry.Item.BaseValue) > WSD9Utility.lsCDbl(itmBatchSetPoint.BaseValue))
                        {
                            Ret = StopPID();
                        }
                        break;
                    default:
                        break;
                }
            }

            return(Ret);
        }

        #region START PID
        /// <summary>
        /// Second step of the PID chain. Start-stop and flow-ends batching delay the enable until
        /// the batch starts; diverter batching enables as soon as the setpoint is written.
        /// </summary>
        private void onReadBatchTypeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                BatchType = (BatchTypeEnum)WSD9Utility.lsCInt(itmBatchType.BaseValue);
                // An unknown batch type raises a start error, and the PID setpoint is not
                // written.
                switch (BatchType)
                {
                    case BatchTypeEnum.StartStopBatching:
                        PIDDelayedStart = true;
                        break;
                    case BatchTypeEnum.DiverterBatching:
                        PIDDelayedStart = false;
                        break;
                    case BatchTypeEnum.FlowEndsBatching:
                        PIDDelayedStart = true;
                        break;
                    default:
                        PIDDelayedStart = false;
                        mTimer.Stop();
                        CalculateDuration();
                        State = MeasurementStateEnum.Error;
                        if (OnStartError != null)
                            OnStartError(this, e);
                        return;
                }
                // Write PID setpoint
                itmPIDSetpoint.BaseValue = PIDSetpoint;
                Transmitter.WriteTxm(itmPIDSetpoint, onWritePIDSetPointComplete);
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// For a delayed start nothing happens here; onStartBatchComplete does the enable instead.
        /// </summary>
        private void onWritePIDSetPointComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // enable PID control except it will be enabled later
                if (PIDDelayedStart == false)
                {
                    itmPIDEnable.BaseValue = 1;
                    Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                }
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }
        
        /// <summary>
        /// Acts on the value just written, not on PIDEnable: 0 switches the alternate currents off,
        /// and any other value starts setting up the PID current output.
        /// </summary>
        private void onWritePIDEnableComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item itm = e.Entry.Item;

                if (itm != null)
                {
                    if (WSD9Utility.lsCInt(itm.BaseValue) == 0)
                    {
                        //Stop PID output current
                        StopPIDCurrentOutput();
                    }
                    else
                    {
                        //Start PID output current
                        StartPIDCurrentOutput();
                    }
                }
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Reads the setup item named by CurrentOutputId. It returns false when the transmitter has
        /// no such item, in which case the output-setup chain does not run.
        /// </summary>
        private bool StartPIDCurrentOutput()
        {
            bool ret = false;

            WSD9Item itmCurSetup = Transmitter.Items.GetItem(CurrentOutputId); ;
            if (itmCurSetup == null)
                return ret;

            ret = Transmitter.ReadTxm(itmCurSetup, onReadCurOutSetupComplete);
            return ret;
        }

        /// <summary>
        /// Assigns the output to the PID output when it is not assigned yet, and enables it when it
        /// is off. It writes only if something changed. After a failed read nothing more is issued
        /// and no event is raised.
        /// </summary>
        private void onReadCurOutSetupComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item itmCurSetup = e.Entry.Item;
                if (itmCurSetup == null)
                    return;

                bool bWrite = false;
                if (WSD9Utility.lsCInt(itmCurSetup.Variables[VARID_CURSETUP_ASSIGNEDTO].Value) != ITMID_PIDOUTPUT)
                {
                    double OutMin = 0;
                    double OutMax = 1;
                    double InMin = 4;
                    // The slope is (20 - 4) / (1 - 0) = 16. The values 0 and 1 go into the INMIN
                    // and INMAX slots.
                    double InSlope = (20 - InMin) / (OutMax - OutMin);
                    itmCurSetup.Variables[VARID_CURSETUP_ASSIGNEDTO].Value = ITMID_PIDOUTPUT;
                    itmCurSetup.Variables[VARID_CURSETUP_INMIN].Value = OutMin;
                    itmCurSetup.Variables[VARID_CURSETUP_INMAX].Value = OutMax;
                    itmCurSetup.Variables[VARID_CURSETUP_SLOPE].Value = InSlope;
                    bWrite = true;
                }
                if (WSD9Utility.lsCInt(itmCurSetup.Variables[VARID_CURSETUP_ENOUTPUT].Value) == 0)
                {
                    itmCurSetup.Variables[VARID_CURSETUP_ENOUTPUT].Value = 1;
                    bWrite = true;
                }

                if (bWrite == true)
                {
                    Transmitter.WriteTxm(itmCurSetup, onWriteCurOutSetupComplete);
                }
                else
                {
                    // When nothing needs writing, the write completion is called directly with the
                    // read's arguments, so the constant-current steps still follow.
                    onWriteCurOutSetupComplete(sender, e);
                }
            }
        }

        /// <summary>
        /// Continues only after an Ok result and when the global constant-current flag is set. It
        /// then reads the setup item of each enabled channel, using the fixed setup IDs 123, 124
        /// and 230.
        /// </summary>
        private void onWriteCurOutSetupComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if ((e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) &&
                (EnableConstantPumpCurrent == true))
            {
                if (EnableConstantPumpCurrent1 == true)
                {
                    WSD9Item itmCurSetup = Transmitter.Items.GetItem(ITMID_CURSETUP_1);
                    Transmitter.ReadTxm(itmCurSetup, onReadCurrentSetupComplete);
                }
                if (EnableConstantPumpCurrent2 == true)
                {
                    WSD9Item itmCurSetup = Transmitter.Items.GetItem(ITMID_CURSETUP_2);
                    Transmitter.ReadTxm(itmCurSetup, onReadCurrentSetupComplete);
                }
                if (EnableConstantPumpCurrent3 == true)
                {
                    WSD9Item itmCurSetup = Transmitter.Items.GetItem(ITMID_CURSETUP_3);
                    Transmitter.ReadTxm(itmCurSetup, onReadCurrentSetupComplete);
                }
            }
        }
        
        /// <summary>
        /// Gives the channel its constant current in the alternate-output slot, enables the output
        /// and writes the item back. A setup ID outside the three channels is ignored.
        /// </summary>
        private void onReadCurrentSetupComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item itmCurSetup = e.Entry.Item;
                switch (itmCurSetup.ItemID)
                {
                    case ITMID_CURSETUP_1:
                        itmCurSetup.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = ConstantPumpCurrent1;
                        itmCurSetup.Variables[VARID_CURSETUP_ENOUTPUT].Value = 1;
                        Transmitter.WriteTxm(itmCurSetup, onWriteCurrentSetupComplete);
                        break;
                    case ITMID_CURSETUP_2:
                        itmCurSetup.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = ConstantPumpCurrent2;
                        itmCurSetup.Variables[VARID_CURSETUP_ENOUTPUT].Value = 1;
                        Transmitter.WriteTxm(itmCurSetup, onWriteCurrentSetupComplete);
                        break;
                    case ITMID_CURSETUP_3:
                        itmCurSetup.Variables[VARID_CURSETUP_ALTERNATEOUTPUT].Value = ConstantPumpCurrent3;
                        itmCurSetup.Variables[VARID_CURSETUP_ENOUTPUT].Value = 1;
                        Transmitter.WriteTxm(itmCurSetup, onWriteCurrentSetupComplete);
                        break;
                    default:
                        return;
                }
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }
        
        /// <summary>
        /// After a channel's setup write, switches that channel's alternate-current item on or off
        /// according to its own enable flag.
        /// </summary>
        private void onWriteCurrentSetupComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if ((e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)) 
            {
                switch (e.Entry.Item.ItemID)
                {
                    case ITMID_CURSETUP_1:
                        ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId1, EnableConstantPumpCurrent1);
                        break;
                    case ITMID_CURSETUP_2:
                        ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId2, EnableConstantPumpCurrent2);
                        break;
                    case ITMID_CURSETUP_3:
                        ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId3, EnableConstantPumpCurrent3);
                        break;
                }
            }
            else
            {
                mTimer.Stop();
                CalculateDuration();
                State = MeasurementStateEnum.Error;
                if (OnStartError != null)
                    OnStartError(this, e);
            }
        }

        /// <summary>
        /// Writes 1 or 0 to the given alternate-current item when the global flag is set and the
        /// item exists. Returns false in every case.
        /// </summary>
        private bool ControlAlternateCurrentOutput(bool globalEnable, int enableAltCurrentId, bool enableConstantPumpCurrent)
        {
            bool ret = false;

            if (globalEnable == true)
            {
                WSD9Item item = Transmitter.Items.GetItem(enableAltCurrentId);
                if (item != null)
                {
                    if (enableConstantPumpCurrent == true)
                    {
                        item.BaseValue = 1;
                    }
                    else
                    {
                        item.BaseValue = 0;
                    }
                    Transmitter.WriteTxm(item, onWriteEnAltCurrentComplete);
                }
            }
            return ret;
        }

        /// <summary>
        /// Completion of the alternate-current write; its result is not checked.
        /// </summary>
        private void onWriteEnAltCurrentComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Nothing to do
        }

        /// <summary>
        /// Writes 0 to all three alternate-current items whenever the global flag is set, whatever
        /// each channel's own flag is. Returns true only in that case.
        /// </summary>
        private bool StopPIDCurrentOutput()
        {
            bool ret = false;
            if(EnableConstantPumpCurrent == true)
            {
                this.ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId1, false);
                this.ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId2, false);
                this.ControlAlternateCurrentOutput(EnableConstantPumpCurrent, EnableAltCurrentId3, false);
                ret = true;
            }
            return ret;
        }
        #endregion

        #region APPControl
        /// <summary>
        /// Enable remote control and application of the batching manager
        /// by setting the parameter CONTROL_RMT to machine and
        /// CONTROL_APP to the Batching Manager and then send to the TXM
        /// </summary>
        private void EnableRemoteControlBatchAPP()
        {
            if (itmAPPControl != null)
            {
                Transmitter.ReadTxm(itmAPPControl, onReadAppControlComplete);
            }
        }

        /// <summary>
        /// Acts only when the item has more than six variables, so that indexes 5 and 6 exist. If
        /// variable 5 is 1 or variable 6 is 0, it sets them to 0 and 1 and writes the item; values
        /// that are already 0 and 1 need no write. A failed read changes nothing, and this step
        /// never stops the run.
        /// </summary>
        private void onReadAppControlComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            const int VARID_CONTROL_BATCHMACHINE = 5;
            const int VARID_CONTROL_NOBATCHPCSCR = 6;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if ((itmAPPControl != null) && (itmAPPControl.Variables.Count > VARID_CONTROL_NOBATCHPCSCR))
                {
                    var vControlBatchMachine = itmAPPControl.Variables[VARID_CONTROL_BATCHMACHINE];
                    var vControlNoBatchPCSCR = itmAPPControl.Variables[VARID_CONTROL_NOBATCHPCSCR];
                    Boolean updateStatus = false;

                    if ((vControlBatchMachine.Value != null) && (vControlNoBatchPCSCR.Value != null))
                    {
                        if (((byte)vControlBatchMachine.Value == 1) || ((byte)vControlNoBatchPCSCR.Value == 0))
                        {
                            vControlBatchMachine.Value = (byte)0;
                            vControlNoBatchPCSCR.Value = (byte)1;
                            updateStatus = true;
                        }
                    }

                    if (updateStatus == true)
                    {
                        Transmitter.WriteTxm(itmAPPControl, onWriteAppControlComplete);
                    }
                }
            }
        }

        private void onWriteAppControlComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Nothing to do
        }
        #endregion        
        /// <summary>
        /// Restores every result and configuration field to its default and creates a new, empty
        /// sample set. DateTime comes from OLE Automation value -1, not from the current time.
        /// Changed ends up true.
        /// </summary>
        public void Reset()
        {
            Changed = true;
            DateTime = DateTime.FromOADate(-1);
            Duration = TimeSpan.Zero;
            ErrorText = string.Empty;
            ErrorValue = 0;
            FlowFactor = 0;
            FlowRate = 0;
            FlowRatePercentage = 0;
            MeterZero = 0;
            Note = string.Empty;
            ReferenceValue = 0;
            State = MeasurementStateEnum.Idle;
            UpdateState = UpdateStateEnum.Idle;
            Value = 0;
            ValueValid = false;
            PIDEnable = false;
            PIDSetpoint = 0;
            PIDSetpoint = 0;
            EnableConstantPumpCurrent = false;
            CurrentOutputId = -1;
            ConstantPumpCurrent1 = 0;
            EnableAltCurrentId1 = 126;
            EnableConstantPumpCurrent1 = false;
            ConstantPumpCurrent2 = 0;
            EnableAltCurrentId2 = 127;
            EnableConstantPumpCurrent2 = false;
            ConstantPumpCurrent3 = 0;
            EnableAltCurrentId3 = 231;
            EnableConstantPumpCurrent3 = false;
            Samples = new WSD9Samples(this);
        }

        /// <summary>
        /// Clears results only, keeping setpoint, PID and current configuration. DateTime becomes
        /// now, and the existing sample set is emptied instead of replaced when there is one.
        /// </summary>
        public void Clear()
        {
            Changed = true;
            DateTime = DateTime.Now;
            Duration = TimeSpan.Zero;
            ErrorText = string.Empty;
            ErrorValue = 0;
            Note = string.Empty;
            State = MeasurementStateEnum.Idle;
            UpdateState = UpdateStateEnum.Idle;
            Value = 0;
            ValueValid = false;
            NewData = false;
            if (Samples == null)
            {
                Samples = new WSD9Samples(this);
            }
            else
            {
                Samples.Clear();
            }

        }

        /// <summary>
        /// Raises OnZeroFlowError with null event arguments, so handlers must accept null.
        /// </summary>
        private void DummyOnOnZeroFlowError()
        {
            if (OnZeroFlowError != null)
                OnZeroFlowError(this, null);
        }
        
        #region properties

        public WSD9Measurements Parent
        { get; set; }

        /// <summary>
        /// Set by the setters of configuration properties. Cleared by the constructor, by a
        /// successful Load and by a successful Save.
        /// </summary>
        public bool Changed
        { get; set; }

        /// <summary>
        /// Set only by the PIDSetpoint and PIDEnable setters, alongside Changed.
        /// </summary>
        public bool PIDChanged
        { get; set; }

        public int Index
        { get; set; }

        public System.DateTime DateTime
        { get; set; }

        public string ErrorText
        { get; set; }

        public string TypeDisplayName
        {
            get
            {
                return this.GetType().Name;
            }
        }

        public string TypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public string Title
        { get; set; }

        public string Description
        { get; set; }

        public string Note
        { get; set; }

        public Image Icon
        { get; set; }

        /// <summary>
        /// Drives HandleTimerTick and CalculateDuration. Start, the callbacks, Stop, Load, Reset
        /// and Clear all write it.
        /// </summary>
        public MeasurementStateEnum State
        { get; set; }

        /// <summary>
        /// Start point for durations and sample times; Start and Stop set it to now.
        /// </summary>
        public DateTime StartedAt
        { get; set; }

        public DateTime StoppeddAt
        { get; set; }

        public DataFormats.Format DataFormat
        { get; set; }

        /// <summary>
        /// An empty or whitespace value is ignored while no group is set. Once a group is set, any
        /// different value, including empty, replaces it. Example: current "" with new "  " stays
        /// ""; current "A" with new "" becomes "" and sets Changed.
        /// </summary>
        public string GroupName
        {
            get
            {
                return (_groupName);
            }
            set
            {
                if (string.IsNullOrWhiteSpace(_groupName))
                {
                    if (string.IsNullOrWhiteSpace(value) == false)
                    {
                        _groupName = value;
                        Changed = true;
                    }
                }
                else
                {
                    if (_groupName != value)
                    {
                        _groupName = value;
                        Changed = true;
                    }
                }
            }
        }

        public System.Boolean FlowFactorCalibration
        {
            get
            {
                return (_flowFactorCalibration);
            }
            set
            {
                if (_flowFactorCalibration != value)
                {
                    _flowFactorCalibration = value;
                    Changed = true;
                }
            }
        }

        public System.Boolean RemoteBatchControl
        {
            get
            {
                return (_remoteBatchControl);
            }
            set
            {
                if (_remoteBatchControl != value)
                {
                    _remoteBatchControl = value;
                    Changed = true;
                }
            }
        }
        
        /// <summary>
        /// Selection flag that marks the point changed when it flips.
        /// </summary>
        public bool Selected
        {
            get
            {
                return (_selected);
            }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    Changed = true;
                }
            }
        }

        public bool NewData
        { get; set; }

        public double MeterZero
        { get; set; }

        /// <summary>
        /// The batch target written to the transmitter in StartX.
        /// </summary>
        public double SetPoint
        {
            get
            {
                return (_setPoint);
            }
            set
            {
                if (_setPoint != value)
                {
                    _setPoint = value;
                    Changed = true;
                }
            }
        }

        public double FlowFactor
        { get; set; }

        public double FlowRate
        { get; set; }

        public double FlowRatePercentage
        { get; set; }

        /// <summary>
        /// Batch counter value, refreshed by onItemListComplete and finally by
        /// onReadBatchCounterComplete. GetErrorValue compares it against the corrected reference.
        /// </summary>
        public double Value
        { get; set; }

        public double ReferenceValue
        { get; set; }

        public double ErrorValue
        { get; set; }

        public TimeSpan Duration
        { get; set; }

        public Double BuoyancyFactor
        {
            get
            {
                return (_buoyancyFactor);
            }
            set
            {
                if (_buoyancyFactor != value)
                {
                    _buoyancyFactor = value;
                    Changed = true;
                }
            }
        }

        public bool ValueValid
        { get; set; }

        public IWSD9Transmitter Transmitter
        { get; set; }

        public WSD9ItemList Items
        { get; set; }

        public UpdateStateEnum UpdateState
        { get; set; }

        public WSD9Samples Samples
        { get; set; }

        /// <summary>
        /// Cached in the constructor from the transmitter's item list. The callbacks write, read
        /// and inspect these instances.
        /// </summary>
        public WSD9Item itmTxmStatus
        {
            get;
            set;
        }

        public WSD9Item itmBatchCounter
        {
            get;
            set;
        }

        public WSD9Item itmBatchSetPoint
        {
            get;
            set;
        }

        public WSD9Item itmBatchType
        {
            get;
            set;
        }

        public WSD9Item itmStartBatchCalibration
        {
            get;
            set;
        }

        public WSD9Item itmStopBatchCalibration
        {
            get;
            set;
        }

        public WSD9Item itmFlowFactor
        {
            get;
            set;
        }

        public WSD9Item itmMeterZero
        {
            get;
            set;
        }

        public WSD9Item itmBatchTime
        {
            get;
            set;
        }

        public WSD9Item itmAPPControl
        {
            get;
            set;
        }

        /// <summary>
        /// Changes smaller than 1e-9 are ignored. Example: going from 2.5 to 2.5000000005 sets
        /// neither Changed nor PIDChanged.
        /// </summary>
        public double PIDSetpoint
        {
            get
            {
                return(_pIDSetpoint);
            }
            set
            {
                if (Math.Abs(_pIDSetpoint - value) > 0.000000001)
                {
                    _pIDSetpoint = value;
                    Changed = true;
                    PIDChanged = true;
                }
            }
        }

        /// <summary>
        /// Gates the whole PID chain, the PID current read on each tick and StopPID.
        /// </summary>
        public bool PIDEnable
        {
            get
            {
                return (_pIDEnable);
            }
            set
            {
                if (_pIDEnable != value)
                {
                    _pIDEnable = value;
                    Changed = true;
                    PIDChanged = true;
                }
            }
        }

        /// <summary>
        /// Cached current-value item for ReadPIDCurrent; it is cleared to null while PID is off.
        /// </summary>
        public WSD9Item itmPIDCurrent
        {
            get;
            set;
        }

        public WSD9Item itmPIDSetpoint
        {
            get;
            set;
        }

        public WSD9Item itmPIDEnable
        {
            get;
            set;
        }

        /// <summary>
        /// Last batch type read from the device, set by onReadBatchTypeComplete and
        /// PIDCheckBatchEnd; StopPID decides by it.
        /// </summary>
        public BatchTypeEnum BatchType
        {
            get;

            set;
        }

        /// <summary>
        /// True for batch types whose PID enable waits for the batch start. StartPID and StopPID
        /// clear it.
        /// </summary>
        public bool PIDDelayedStart
        {
            get;
            set;
        }

        /// <summary>
        /// Setup item ID of the output driven by PID (123, 124 or 230). -1 means none, and any
        /// other value skips the PID current read.
        /// </summary>
        public int CurrentOutputId
        {
            get
            {
                return (_currentOutputId);
            }
            set
            {
                if (_currentOutputId != value)
                {
                    _currentOutputId = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Number of pre-sampling ticks; the tick that reaches it calls StartX.
        /// </summary>
        public int PreSamplingMax
        {
            get
            {
                return (_preSamplingMax);
            }
            set
            {
                if (_preSamplingMax != value)
                {
                    _preSamplingMax = value;
                    Changed = true;
                }
            }
        }


        /// <summary>
        /// Counts pre-sampling ticks; Start resets it and HandleTimerTick increments it.
        /// </summary>
        public int PreSamplingCounter
        {
            get;
            set;
        }

        /// <summary>
        /// Number of over-sampling ticks; the tick that reaches it moves State to Finished.
        /// </summary>
        public int OverSamplingMax
        {
            get
            {
                return (_overSamplingMax);
            }
            set
            {
                if (_overSamplingMax != value)
                {
                    _overSamplingMax = value;
                    Changed = true;
                }
            }
        }

        public int OverSamplingCounter
        {
            get;
            set;
        }

        /// <summary>
        /// Global gate: the per-channel constant-current flags take effect only while this is set.
        /// </summary>
        public Boolean EnableConstantPumpCurrent
        {
            get
            {
                return (_enableConstantPumpCurrent);
            }
            set
            {
                if (_enableConstantPumpCurrent != value)
                {
                    _enableConstantPumpCurrent = value;
                    Changed = true;
                }
            }
        }
        public double ConstantPumpCurrent1
        {
            get
            {
                return (_constantPumpCurrent1);
            }
            set
            {
                if (_constantPumpCurrent1 != value)
                {
                    _constantPumpCurrent1 = value;
                    Changed = true;
                }
            }
        }
        
        public Boolean EnableConstantPumpCurrent1
        {
            get
            {
                return (_enableConstantPumpCurrent1);
            }
            set
            {
                if (_enableConstantPumpCurrent1 != value)
                {
                    _enableConstantPumpCurrent1 = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Item that gets 1 or 0 to switch channel 1 to its constant current; defaults to 126.
        /// Channels 2 and 3 default to 127 and 231.
        /// </summary>
        public int EnableAltCurrentId1
        {
            get
            {
                return (_enableAltCurrentId1);
            }
            set
            {
                if (_enableAltCurrentId1 != value)
                {
                    _enableAltCurrentId1 = value;
                    Changed = true;
                }
            }
        }

        public double ConstantPumpCurrent2
        {
            get
            {
                return (_constantPumpCurrent2);
            }
            set
            {
                if (_constantPumpCurrent2 != value)
                {
                    _constantPumpCurrent2 = value;
                    Changed = true;
                }
            }
        }
        
        public Boolean EnableConstantPumpCurrent2
        {
            get
            {
                return (_enableConstantPumpCurrent2);
            }
            set
            {
                if (_enableConstantPumpCurrent2 != value)
                {
                    _enableConstantPumpCurrent2 = value;
                    Changed = true;
                }
            }
        }

        public int EnableAltCurrentId2
        {
            get
            {
                return (_enableAltCurrentId2);
            }
            set
            {
                if (_enableAltCurrentId2 != value)
                {
                    _enableAltCurrentId2 = value;
                    Changed = true;
                }
            }
        }

        public double ConstantPumpCurrent3
        {
            get
            {
                return (_constantPumpCurrent3);
            }
            set
            {
                if (_constantPumpCurrent3 != value)
                {
                    _constantPumpCurrent3 = value;
                    Changed = true;
                }
            }
        }
        
        public Boolean EnableConstantPumpCurrent3
        {
            get
            {
                return (_enableConstantPumpCurrent3);
            }
            set
            {
                if (_enableConstantPumpCurrent3 != value)
                {
                    _enableConstantPumpCurrent3 = value; 
                    Changed = true;
                }
            }
        }

        public int EnableAltCurrentId3
        {
            get
            {
                return (_enableAltCurrentId3);
            }
            set
            {
                if (_enableAltCurrentId3 != value)
                {
                    _enableAltCurrentId3 = value;
                    Changed = true;
                }
            }
        }

        #endregion
        #region private
        /// <summary>
        /// Each timer tick runs one step of the state machine.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            HandleTimerTick();
        }
        
        #endregion

        #region private_variables

        /// <summary>
        /// Backing fields for the change-tracking PID, sampling and constant-current properties.
        /// </summary>
        private double _pIDSetpoint;
        private bool _pIDEnable;
        private int _currentOutputId;

        private int _preSamplingMax;
        private int _overSamplingMax;

        private Boolean _enableConstantPumpCurrent;
        private double _constantPumpCurrent1;
        private Boolean _enableConstantPumpCurrent1;
        private int _enableAltCurrentId1;
        private double _constantPumpCurrent2;
        private Boolean _enableConstantPumpCurrent2;
        private int _enableAltCurrentId2;
        private double _constantPumpCurrent3; 
        private Boolean _enableConstantPumpCurrent3;
        private int _enableAltCurrentId3;
        #endregion
        /// <summary>
        /// Backing field for Selected.
        /// </summary>
        private bool _selected;
    }
}
