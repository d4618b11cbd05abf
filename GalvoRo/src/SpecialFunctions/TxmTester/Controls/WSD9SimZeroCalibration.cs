/*
 * Drives a zero calibration of a transmitter while a simulator feeds it a signal, as a chain of
 * asynchronous writes and reads in which each completion callback either starts the next step or
 * reports a communication error. Start writes the simulator items, then the transmitter settings,
 * a temporary zero start limit and the start command, and then reads the status word. The
 * one-second timer is started only when that status shows calibration active. Each tick then polls
 * the zero counter and status until the calibration bit clears, after which the limit is restored
 * and OnFinished is raised. State is shared by the callbacks and Timer_Tick, and Abort writes the
 * stop command and resets both com servers.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    /// <summary>
    /// The WSD9Item objects are resolved once in the constructor and reused; steps that need a
    /// specific value set BaseValue on the shared item just before writing it, so the item keeps
    /// that value afterwards.
    /// </summary>
    public class WSD9SimZeroCalibration
    {
        // IDs -------------------------------
        // - TxmStatus
        private const int itmIDTxmStatus = 11;
        /// <summary>
        /// Bit of the status word tested at two points: it must be set after the start command, and
        /// once it reads clear while polling the calibration counts as finished. Example: status 3
        /// gives 3 &amp; 2 = 2, so it is running; status 1 gives 0, so it is finished.
        /// </summary>
        private const int MASK_ZEROCAL = 0x02;
        // - TxmZeroPhase
        private const int itmIDTxmZeroPhase = 20;
        // - TxmStartZero
        private const int itmIDTxmStartZero = 21;
        // - TxmStopZero
        private const int itmIDTxmStopZero = 22;
        // - ZeroCounter
        private const int itmIDTxmZeroCounter = 28;
        // - ZeroStartLimit
        private const int itmIDTxmZeroStartLimit = 29;
        // - TxmPhase
        private const int itmIDTxmPhase = 33;
        // - PhaseCorrection
        private const int itmIDTxmPhaseCorrection = 44;
        // - FlowFactor
        private const int itmIDTxmFlowFactor = 46;
        // - FlowMaximum
        private const int itmIDTxmFlowMaximum = 47;

        // - SimRTD1Control
        private const int itmIDSimRTD1Control = 20;
        // - SimRTD2Control
        private const int itmIDSimRTD2Control = 25;
        // - SimPhase
        private const int itmIDSimPhase = 30;
        // - SimFrequency
        private const int itmIDSimFrequency = 31;
        // - SimAmplitude
        private const int itmIDSimAmplitude = 32;
        // - SimZeroPhase
        private const int itmIDSimZeroPhase = 36;


        /// <summary>
        /// State selects what each timer tick does; Initializing ticks do nothing, Running polls,
        /// Finished runs the closing step once, and every other value stops the timer.
        /// </summary>
        public enum ZCalStateEnum { Idle, Initializing, Running, Finished, ComError, StartError, AbortedByUser }


        // default settings
        private const int defTimerInterval = 1000;  // 1000
        // - flowFactor
        private const double defFlowFactor = 10000.0;   // spec
        /// <summary>
        /// Limit written back after a finished calibration, replacing the temporary value from
        /// defZeroStartLimitTemp.
        /// </summary>
        private const double defZeroStartLimit = 0.01;  // 0.01;
        /// <summary>
        /// Written before the start command and kept for the whole run; onTxmReadZeroPhaseComplete
        /// replaces it with defZeroStartLimit.
        /// </summary>
        private const double defZeroStartLimitTemp = 1.0;

        private const double defPhaseCorrection = 1.0;  // spec (if rescaled, spec *1.1)

        /// <summary>
        /// Progress report passed to OnStarted, OnUpdated and OnFinished; Value is read against
        /// Maximum, and both are 0 and 100 unless set.
        /// </summary>
        public class SimZeroCalibrationEventArgs : EventArgs
        {
            public int Maximum { get; set; }
            public int Value { get; set; }
            public SimZeroCalibrationEventArgs()
            {
                this.Maximum = 100;
                this.Value = 0;
                return;
            }
            public SimZeroCalibrationEventArgs(int value, int maximum)
            {
                this.Maximum = maximum;
                this.Value = value;
                return;
            }
        }

        /// <summary>
        /// Creates the timer stopped, so no polling happens until the status read after the start
        /// command confirms that calibration is running.
        /// </summary>
        public WSD9SimZeroCalibration(IWSD9Transmitter simulator, IWSD9Transmitter transmitter, WSD9Localizer localizer)
        {
            this.Transmitter = transmitter;
            this.Simulator = simulator;
            this.Localizer = localizer;
            // A System.Windows.Forms timer, so Tick runs on the UI thread's message loop; its
            // interval comes from defTimerInterval.
            this.Timer = new Timer();
            this.Timer.Tick += new EventHandler(Timer_Tick);
            this.Timer.Interval = defTimerInterval;
            this.Timer.Stop();
            // - Transmitter signal control
            this.SimAmplitude = this.Simulator.Items.GetItem(itmIDSimAmplitude);
            this.SimFrequency = this.Simulator.Items.GetItem(itmIDSimFrequency);
            this.SimPhase = this.Simulator.Items.GetItem(itmIDSimPhase);
            // ID 20 is also the transmitter zero phase ID, but this lookup goes to the simulator's
            // item collection, so the two do not clash.
            this.SimRTD1Control = this.Simulator.Items.GetItem(itmIDSimRTD1Control);
            this.SimRTD2Control = this.Simulator.Items.GetItem(itmIDSimRTD2Control);
            this.SimZeroPhase = this.Simulator.Items.GetItem(itmIDSimZeroPhase);
            // - Transmitter Zero
            this.TxmStartZero = this.Transmitter.Items.GetItem(itmIDTxmStartZero);
            this.TxmStatus = this.Transmitter.Items.GetItem(itmIDTxmStatus);
            this.TxmStopZero = this.Transmitter.Items.GetItem(itmIDTxmStopZero);
            this.TxmZeroPhase = this.Transmitter.Items.GetItem(itmIDTxmZeroPhase);
            this.TxmFlowFactor = this.Transmitter.Items.GetItem(itmIDTxmFlowFactor);
            this.TxmZeroStartLimit = this.Transmitter.Items.GetItem(itmIDTxmZeroStartLimit);
            this.TxmPhaseCorrection = this.Transmitter.Items.GetItem(itmIDTxmPhaseCorrection);
            this.TxmZeroCounter = this.Transmitter.Items.GetItem(itmIDTxmZeroCounter);
            this.TxmFlowMaximum = this.Transmitter.Items.GetItem(itmIDTxmFlowMaximum);
            return;
        }

        public IWSD9Transmitter Transmitter { get; set; }
        public IWSD9Transmitter Simulator { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public Timer Timer { get; private set; }
        public ZCalStateEnum State { get; set; }

        public WSD9Item SimZeroPhase { get; set; }
        public WSD9Item SimPhase { get; set; }
        public WSD9Item SimFrequency { get; set; }
        public WSD9Item SimAmplitude { get; set; }
        public WSD9Item SimRTD1Control { get; set; }
        public WSD9Item SimRTD2Control { get; set; }
        public WSD9Item TxmStatus { get; set; }
        public WSD9Item TxmZeroPhase { get; set; }
        public WSD9Item TxmStartZero { get; set; }
        public WSD9Item TxmStopZero { get; set; }
        public WSD9Item TxmFlowFactor { get; set; }
        public WSD9Item TxmZeroStartLimit { get; set; }
        public WSD9Item TxmPhaseCorrection { get; set; }
        public WSD9Item TxmZeroCounter { get; set; }
        public WSD9Item TxmFlowMaximum { get; set; }

        public delegate void OnStartedEventHandler(object sender, SimZeroCalibrationEventArgs e);
        public event OnStartedEventHandler OnStarted;
        public delegate void OnStartErrorEventHandler(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e);
        public event OnStartErrorEventHandler OnStartError;
        public delegate void OnFinishedEventHandler(object sender, SimZeroCalibrationEventArgs e);
        public event OnFinishedEventHandler OnFinished;
        public delegate void OnUpdatedEventHandler(object sender, SimZeroCalibrationEventArgs e);
        public event OnUpdatedEventHandler OnUpdated;
        public delegate void OnCommErrorEventHandler(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e);
        public event OnCommErrorEventHandler OnCommError;
        public delegate void OnAbortedByUserEventHandler(object sender, EventArgs e);
        public event OnAbortedByUserEventHandler OnAbortedByUser;



        /// <summary>
        /// Only begins the chain; the timer is started later by onTxmReadStatusComplete, and the
        /// progress sent here is 1 of 100.
        /// </summary>
        public void Start()
        {
            // - start Zero Calibration
            State = ZCalStateEnum.Initializing;

            // - report started
            if (OnStarted != null)
            {
                OnStarted(this, new SimZeroCalibrationEventArgs(1, 100));
            }

            // SimPhase is the only simulator item given a value here; the other simulator and
            // transmitter settings are written with whatever BaseValue they already hold.
            this.SimPhase.BaseValue = 0.0;
            this.Simulator.WriteTxm(this.SimPhase, onSimWirtePhaseComplete);
            return;
        }

        /// <summary>
        /// Each step below uses the same pattern: on Ok it starts the next write with the next
        /// callback, and otherwise RaiseOnCommError stops the timer and sets ComError, which ends
        /// the chain because no further request is issued.
        /// </summary>
        private void onSimWirtePhaseComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Simulator.WriteTxm(this.SimZeroPhase, onSimWirteZeroPhaseComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }
        private void onSimWirteZeroPhaseComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Simulator.WriteTxm(this.SimAmplitude, onSimWirteAmplitudeComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        private void onSimWirteAmplitudeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Simulator.WriteTxm(this.SimFrequency, onSimWirteFrequencyComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }


        private void onSimWirteFrequencyComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Simulator.WriteTxm(this.SimRTD1Control, onSimWirteRTD1ControlComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        private void onSimWirteRTD1ControlComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Simulator.WriteTxm(this.SimRTD2Control, onSimWirteRTD2ControlComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }


        private void onSimWirteRTD2ControlComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                BeginWriteTransmitter();
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        /// <summary>
        /// Switches from the simulator to the transmitter once all six simulator items have been
        /// written.
        /// </summary>
        private void BeginWriteTransmitter()
        {
            this.Transmitter.WriteTxm(this.TxmFlowFactor, onTxmWirteFlowFactorComplete);
            return;
        }

        private void onTxmWirteFlowFactorComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Transmitter.WriteTxm(this.TxmPhaseCorrection, onTxmWirtePhaseCorrectionComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }
        private void onTxmWirtePhaseCorrectionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Transmitter.WriteTxm(this.TxmFlowMaximum, onTxmWirteFlowMaximumComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        private void onTxmWirteFlowMaximumComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The limit is raised to 1.0 for the duration of the calibration and restored to
                // 0.01 only on the finish path.
                this.TxmZeroStartLimit.BaseValue = defZeroStartLimitTemp;
                this.Transmitter.WriteTxm(this.TxmZeroStartLimit, onTxmWirteZeroStartLimitComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        private void onTxmWirteZeroStartLimitComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // A value of 1 on the start item triggers the calibration; the status read that
                // follows checks whether the transmitter accepted it.
                this.TxmStartZero.BaseValue = 1;
                this.Transmitter.WriteTxm(this.TxmStartZero, onTxmWirteStartZeroComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }


        private void onTxmWirteStartZeroComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.Transmitter.ReadTxm(this.TxmStatus, onTxmReadStatusComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        /// <summary>
        /// The status value is converted from its string form to an integer. With the calibration
        /// bit set, the state becomes Running and polling begins; otherwise the run ends with
        /// StartError and the timer is never started.
        /// </summary>
        private void onTxmReadStatusComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Int32 status = WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString());
                if ((status & MASK_ZEROCAL) == MASK_ZEROCAL)
                {
                    State = ZCalStateEnum.Running;
                    this.Timer.Start();
                }
                else
                {
                    RaiseOnStartError(e);
                }
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        /// <summary>
        /// One polling step on each Running tick: the counter is reported as progress, then the
        /// status is read to see whether calibration has ended.
        /// </summary>
        private void onTxmReadZeroCounterComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Int32 counter = WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString());
                // Example: a counter of 0 reports 5 of 100 and a counter of 3 reports 30 of 100.
                RaiseOnUpdated(counter);
                this.Transmitter.ReadTxm(this.TxmStatus, onTxmReadIsZeroComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }


        /// <summary>
        /// Only changes the state when the bit is clear; the closing read and the OnFinished event
        /// happen on the next timer tick, up to one interval later.
        /// </summary>
        private void onTxmReadIsZeroComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Int32 status = WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString());
                if ((status & MASK_ZEROCAL) == 0)
                {
                    this.State = ZCalStateEnum.Finished;
                }
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        /// <summary>
        /// The zero phase value is read but not used here. The zero start limit written next goes
        /// back from the temporary value written before the start to its default.
        /// </summary>
        private void onTxmReadZeroPhaseComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                this.TxmZeroStartLimit.BaseValue = defZeroStartLimit;
                this.Transmitter.WriteTxm(this.TxmZeroStartLimit, onTxmZeroCalComplete);
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        /// <summary>
        /// Called after the 0.01 limit has been written; State stays Finished, and the timer was
        /// already stopped by the Finished tick.
        /// </summary>
        private void onTxmZeroCalComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                RaiseOnFinished();
                return;
            }
            RaiseOnCommError(e);
            return;
        }

        /// <summary>
        /// Stops the timer and resets both com servers whatever the result, so the abort takes
        /// effect even when the stop write fails; only the event raised afterwards depends on the
        /// result.
        /// </summary>
        private void onTxmWirteStopZeroComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            this.Timer.Stop();
            this.Simulator.ComServer.Reset();
            this.Transmitter.ComServer.Reset();

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                RaiseOnAbortedByUser();
                return;
            }
            RaiseOnCommError(e);
            return;
        }


        private void Timer_Tick(object sender, EventArgs e)
        {
            HandleTimerTick();
            return;
        }

        /// <summary>
        /// Ticks arrive only while the timer runs, and every branch except Running and Initializing
        /// stops it. Finished issues the zero phase read and stops the timer in the same tick, so
        /// the closing sequence starts only once.
        /// </summary>
        private void HandleTimerTick()
        {
            switch (State)
            {
                case ZCalStateEnum.Idle:
                    this.Timer.Stop();
                    break;
                case ZCalStateEnum.Running:
                    // - read ZeroCounter
                    this.Transmitter.ReadTxm(this.TxmZeroCounter, onTxmReadZeroCounterComplete);
                    break;
                case ZCalStateEnum.Finished:
                    this.Transmitter.ReadTxm(this.TxmZeroPhase, onTxmReadZeroPhaseComplete);
                    this.Timer.Stop();
                    break;
                case ZCalStateEnum.ComError:
                    this.Timer.Stop();
                    break;
                case ZCalStateEnum.StartError:
                    this.Timer.Stop();
                    break;
                case ZCalStateEnum.AbortedByUser:
                    this.Timer.Stop();
                    break;
                case ZCalStateEnum.Initializing:
                    break;
                default:
                    this.Timer.Stop();
                    break;
            }
            return;
        }

        /// <summary>
        /// Setting AbortedByUser first means that any tick arriving before the stop write completes
        /// stops the timer instead of issuing another poll.
        /// </summary>
        public void Abort()
        {
            State = ZCalStateEnum.AbortedByUser;
            // - stop ZeroCalibration
            this.TxmStopZero.BaseValue = 1;
            this.Transmitter.WriteTxm(this.TxmStopZero, onTxmWirteStopZeroComplete);

            return;
        }

        /// <summary>
        /// Stops the timer and sets ComError before notifying, so handlers see the final state and
        /// no further poll starts.
        /// </summary>
        private void RaiseOnCommError(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            this.Timer.Stop();
            State = ZCalStateEnum.ComError;

            if (OnCommError != null)
            {
                OnCommError(this, e);
            }
            return;
        }
        /// <summary>
        /// Used when the transmitter does not report calibration active after the start command; it
        /// stops the timer and sets StartError before notifying, like the comm error path.
        /// </summary>
        private void RaiseOnStartError(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            this.Timer.Stop();
            State = ZCalStateEnum.StartError;

            if (OnStartError != null)
            {
                OnStartError(this, e);
            }
            return;
        }

        /// <summary>
        /// Maps the counter to progress out of 100: zero shows 5 so the bar visibly moves, and any
        /// other value is multiplied by ten.
        /// </summary>
        private void RaiseOnUpdated(int value)
        {
            if (OnUpdated != null)
            {
                if (value == 0)
                {
                    OnUpdated(this, new SimZeroCalibrationEventArgs(5, 100));
                }
                else
                {
                    OnUpdated(this, new SimZeroCalibrationEventArgs(value * 10, 100));
                }
            }
            return;
        }

        /// <summary>
        /// Reports 100 of 100 as the last progress value of a successful run.
        /// </summary>
        private void RaiseOnFinished()
        {
            if (OnFinished != null)
            {
                OnFinished(this, new SimZeroCalibrationEventArgs(100, 100));
            }
            return;
        }

        /// <summary>
        /// Raised only after a successful stop write and the com server resets in
        /// onTxmWirteStopZeroComplete.
        /// </summary>
        private void RaiseOnAbortedByUser()
        {
            if (OnAbortedByUser != null)
            {
                OnAbortedByUser(this, new EventArgs());
            }
            return;
        }

    }
}
