/*
 * Runs one timed data-logging pass on a Windows Forms timer: it first writes a chain of settings
 * to a simulator, then waits a set number of ticks, then repeatedly reads a list of transmitter
 * items until a duration has passed. Start sets up counters, raises OnStarted and issues the first
 * simulator write. Each write's completion callback issues the next write, and the last one sets
 * InitializationComplete. The one-second timer tick drives the state machine in HandleTimerTick,
 * which reads and changes State. Read callbacks clear each item's Dirty flag, and a tick stores a
 * sample once no item is left dirty. Progress, completion, communication errors and user aborts
 * are reported through events.
 */
namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    using System;
    using System.Windows.Forms;
    using TelsaVan;

    public class WSD9SimDataLogger
    {
        // Sim item id's
        private const int itmIDSimRTD1Control = 20;
        private const int itmIDSimRTD2Control = 25;
        private const int itmIDSimPhase = 30;
        private const int itmIDSimFrequency = 31;
        private const int itmIDSimAmplitude = 32;

        /// <summary>
        /// The tick interval in milliseconds, so a tick comes once a second; this also caps
        /// sampling at one sample per tick.
        /// </summary>
        private const int defTimerInterval = 1000;
        /// <summary>
        /// Progress is reported against this maximum, and Finished and Stop report it as the final
        /// value.
        /// </summary>
        private const int defProgressMax = 100;
        public const int defWaitForStableSignal = 5;
        private const int defMinSmapleCount = 3;
        /// <summary>
        /// Retries allowed per initialization write after its first failure, so each write is tried
        /// at most four times.
        /// </summary>
        private const int defComRetryCount = 3;

        /// <summary>
        /// Chooses where the initialization write chain starts: All writes phase, amplitude,
        /// frequency, RTD1 and RTD2 in that order, while RTD12Only starts at RTD1 and writes only
        /// RTD1 and RTD2.
        /// </summary>
        public enum DlogInitModeEnum
        {
            All = 0,
            RTD12Only,
        }
        public DlogInitModeEnum InitializationMode { get; set; }

        public delegate void OnStartedEventHandler(object sender, SimDataLoggerEventArgs e);
        public delegate void OnFinishedEventHandler(object sender, SimDataLoggerEventArgs e);
        public delegate void OnUpdatedEventHandler(object sender, SimDataLoggerEventArgs e);
        public delegate void OnCommErrorEventHandler(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e);
        public delegate void OnAbortedByUserEventHandler(object sender, EventArgs e);

        public event OnStartedEventHandler OnStarted;
        public event OnFinishedEventHandler OnFinished;
        public event OnUpdatedEventHandler OnUpdated;
        public event OnCommErrorEventHandler OnCommError;
        public event OnAbortedByUserEventHandler OnAbortedByUser;


        /// <summary>
        /// Payload for the progress and finish events; Samples refers to the logger's own
        /// collection, so handlers see samples gathered so far.
        /// </summary>
        public class SimDataLoggerEventArgs : EventArgs
        {
            public int Maximum { get; set; }
            public int Value { get; set; }
            public WSD9Samples Samples { get; set; }

            public SimDataLoggerEventArgs()
            {
                this.Maximum = defProgressMax;
                this.Value = 0;
            }
            public SimDataLoggerEventArgs(int value, int maximum, WSD9Samples samples)
            {
                this.Maximum = maximum;
                this.Value = value;
                this.Samples = samples;
            }
        }

        /// <summary>
        /// States walked by HandleTimerTick: Initializing, then Waiting, then Running, then
        /// Finished. ComError is entered from any communication failure and AbortedByUser or
        /// StoppedByUser from the public Abort and Stop methods.
        /// </summary>
        public enum DLogStateEnum
        {
            Idle=0,
            Initializing,
            Waiting,
            Running,
            Finished,
            ComError,
            AbortedByUser,
            StoppedByUser
        }


        public TelsaVan.WSD9Item SimPhase { get; set; }
        public TelsaVan.WSD9Item SimFrequency { get; set; }
        public TelsaVan.WSD9Item SimAmplitude { get; set; }
        
        public TelsaVan.WSD9Item SimRTD1Control { get; set; }
        public TelsaVan.WSD9Item SimRTD2Control { get; set; }

        


        public TelsaVan.IWSD9Transmitter Transmitter { get; set; }
        public TelsaVan.IWSD9Transmitter Simulator { get; set; }
        public TelsaVan.WSD9Localizer Localizer { get; set; }

        public TelsaVan.WSD9ItemList ItemList { get; set; }

        public TimeSpan Duration { get; set; }

        public Timer Timer { get; private set; }
        public DLogStateEnum State { get; set; }

        public int ProgressValue { get; set; }

        public WSD9Samples Samples { get; set; }

        public DateTime StartedAt { get; set; }

        public TimeSpan SampleTime { get; set; }

        /// <summary>
        /// Ticks still to wait in the Waiting state; it is loaded from WaitForStableSignal when
        /// initialization completes.
        /// </summary>
        public int WaitTimer { get; set; }
        public int WaitForStableSignal { get; set; }

        /// <summary>
        /// Set only by the RTD2 write callback and consumed and cleared by the Initializing tick;
        /// the earlier callbacks set it to false.
        /// </summary>
        public bool InitializationComplete { get; set; }

        /// <summary>
        /// Retries left for the current initialization write; every successful write resets it, and
        /// ComErrorCount instead keeps counting failures for the whole run.
        /// </summary>
        public int ComRetryCount { get; set; }
        public int ComErrorCount { get; set; }

        /// <summary>
        /// Builds a logger that samples the transmitter items whose ids are given in idList. The
        /// simulator's items must contain all five setting ids, since they are looked up here and
        /// later written without a null check. The timer exists but does not tick until Start.
        /// </summary>
        public WSD9SimDataLogger(TelsaVan.IWSD9Transmitter simulator, TelsaVan.IWSD9Transmitter transmitter, int[] idList, TimeSpan duration, WSD9Localizer localizer, int waitForStableSignal = defWaitForStableSignal)
        {
            this.InitializationMode = DlogInitModeEnum.All;
            this.Transmitter = transmitter;
            this.Simulator = simulator;
            this.Localizer = localizer;
            this.Duration = duration;

            this.Samples = new WSD9Samples();

            this.Timer = new Timer();
            this.Timer.Tick += Timer_Tick;
            this.Timer.Interval = defTimerInterval;
            this.Timer.Stop();

            this.SimAmplitude = this.Simulator.Items.GetItem(itmIDSimAmplitude);
            this.SimFrequency = this.Simulator.Items.GetItem(itmIDSimFrequency);
            this.SimPhase = this.Simulator.Items.GetItem(itmIDSimPhase);
            this.SimRTD1Control = this.Simulator.Items.GetItem(itmIDSimRTD1Control);
            this.SimRTD2Control = this.Simulator.Items.GetItem(itmIDSimRTD2Control);

           this.ItemList = CreateItemList(idList, Transmitter);
            this.WaitForStableSignal=waitForStableSignal;
        }

        /// <summary>
        /// Same as the other constructor but with no id list; the item list is created with a null
        /// owner and none of its elements are added here.
        /// </summary>
        public WSD9SimDataLogger(TelsaVan.IWSD9Transmitter simulator, TelsaVan.IWSD9Transmitter transmitter, TimeSpan duration, WSD9Localizer localizer, int waitForStableSignal = defWaitForStableSignal)
        {
            this.InitializationMode = DlogInitModeEnum.All;
            this.Transmitter = transmitter;
            this.Simulator = simulator;
            this.Localizer = localizer;
            this.Duration = duration;

            this.Samples = new WSD9Samples();

            this.Timer = new Timer();
            this.Timer.Tick += Timer_Tick;
            this.Timer.Interval = defTimerInterval;
            this.Timer.Stop();

            this.SimAmplitude = this.Simulator.Items.GetItem(itmIDSimAmplitude);
            this.SimFrequency = this.Simulator.Items.GetItem(itmIDSimFrequency);
            this.SimPhase = this.Simulator.Items.GetItem(itmIDSimPhase);
            this.SimRTD1Control = this.Simulator.Items.GetItem(itmIDSimRTD1Control);
            this.SimRTD2Control = this.Simulator.Items.GetItem(itmIDSimRTD2Control);

            this.ItemList = new WSD9ItemList(null);
            this.WaitForStableSignal=waitForStableSignal;
          
        }


        /// <summary>
        /// Wraps each id in a list element bound to the transmitter and marked dirty, so the
        /// element counts as unread until a read of it succeeds.
        /// </summary>
        private TelsaVan.WSD9ItemList CreateItemList(int[] idList, TelsaVan.IWSD9Transmitter transmitter)
        {
            TelsaVan.WSD9ItemList result = new TelsaVan.WSD9ItemList(this);

            foreach (int id in idList)
            {
                TelsaVan.WSD9ItemListElement e = new TelsaVan.WSD9ItemListElement(result);
                e.Transmitter = transmitter;
                e.Item = transmitter.Items.GetItem(id);
                e.Dirty = true;

                result.Add(e);
                e = null;
            }

            return result;
        }


        /// <summary>
        /// Resets progress, retry and error counters and starts the asynchronous write chain chosen
        /// by InitializationMode. The timer is started after the first write is issued; from then
        /// on, ticks watch for InitializationComplete.
        /// </summary>
        public void Start()
        {
            State = DLogStateEnum.Initializing;

            ProgressValue = 1;

            if(OnStarted!=null)
            {
                OnStarted(this, new SimDataLoggerEventArgs(ProgressValue, defProgressMax, Samples));
            }

            InitializationComplete = false;
            ComRetryCount = defComRetryCount;
            ComErrorCount = 0;

           
            switch (InitializationMode)
            {
                case DlogInitModeEnum.All:
                    Simulator.WriteTxm(SimPhase, onSimInitPhaseComplete);
                    break;
                case DlogInitModeEnum.RTD12Only:
                    Simulator.WriteTxm(SimRTD1Control, onSimInitRTD1Complete);
                    break;
                default:
                    break;
            }

            // The tick interval is set again here, before the timer starts, so it is back to one
            // second on every run.
            Timer.Interval = defTimerInterval;

            this.Timer.Start();
        }


        /// <summary>
        /// Only changes State; the next tick stops the timer, raises OnAbortedByUser and resets
        /// both communication servers.
        /// </summary>
        public void Abort()
        {
            State = DLogStateEnum.AbortedByUser;
        }

        /// <summary>
        /// Only changes State; the next tick moves to Finished and reports full progress without
        /// raising OnFinished.
        /// </summary>
        public void Stop()
        {
            State = DLogStateEnum.StoppedByUser;
        }

        /// <summary>
        /// Write callbacks share one pattern: on success they reset the retry budget and write the
        /// next setting. On failure they resend the same item, taken from the failed entry, until
        /// the budget is used up, then raise the communication error that stops the run.
        /// </summary>
        private void onSimInitPhaseComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                InitializationComplete = false;
                ComRetryCount = defComRetryCount;
                Simulator.WriteTxm(SimAmplitude, onSimInitAmplitudeComplete);
            }
            else
            {
                ComErrorCount++;

                if (ComRetryCount > 0)
                {
                    ComRetryCount--;
                    Simulator.WriteTxm(e.Entry.Item, onSimInitPhaseComplete);
                }
                else
                {
                    // Initialization cannot go on once retries run out, so the run moves to
                    // ComError and the tick handler does nothing more.
                    this.RaiseOnCommError(e);
                }

              
            }
        }

        private void onSimInitAmplitudeComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                InitializationComplete = false;
                ComRetryCount = defComRetryCount;
                Simulator.WriteTxm(SimFrequency, onSimInitFreuencyComplete);
            }
            else
            {
                ComErrorCount++;

                if (ComRetryCount > 0)
                {
                    ComRetryCount--;
                    Simulator.WriteTxm(e.Entry.Item, onSimInitAmplitudeComplete);
                }
                else
                {
                    this.RaiseOnCommError(e);
                }
            }
        }

        private void onSimInitFreuencyComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                InitializationComplete = false;
                ComRetryCount = defComRetryCount;
                Simulator.WriteTxm(SimRTD1Control, onSimInitRTD1Complete);
            }
            else
            {
                ComErrorCount++;

                if (ComRetryCount > 0)
                {
                    ComRetryCount--;
                    Simulator.WriteTxm(e.Entry.Item, onSimInitFreuencyComplete);
                }
                else
                {
                    this.RaiseOnCommError(e);
                }
            }
        }

        private void onSimInitRTD1Complete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                InitializationComplete = false;
                ComRetryCount = defComRetryCount;
                Simulator.WriteTxm(SimRTD2Control, onSimInitRTD2Complete);
            }
            else
            {
                ComErrorCount++;

                if (ComRetryCount > 0)
                {
                    ComRetryCount--;
                    Simulator.WriteTxm(e.Entry.Item, onSimInitRTD1Complete);
                }
                else
                {
                    this.RaiseOnCommError(e);
                }

            }
        }

        /// <summary>
        /// Last link of the chain: success lets the next Initializing tick move on to Waiting.
        /// Retries here use whatever budget the RTD1 success left.
        /// </summary>
        private void onSimInitRTD2Complete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                InitializationComplete = true;
            }
            else
            {
                ComErrorCount++;

                if (ComRetryCount > 0)
                {
                    ComRetryCount--;
                    Simulator.WriteTxm(e.Entry.Item, onSimInitRTD2Complete);
                }
                else
                {
                    this.RaiseOnCommError(e);
                }
            }
        }

        /// <summary>
        /// Completion of one item read. Success clears the Dirty flag of the matching element,
        /// looked up by item id and transmitter, and a result that matches no element is ignored. A
        /// failed read is not retried and ends the run at once through RaiseOnCommError.
        /// </summary>
        void onTxmReadItemsComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9ItemListElement li = ItemList.GetElement(e.Entry.Item.ItemID, e.Entry.Transmitter);

                if (li != null)
                {
                    li.Dirty = false;
                }
            }
            else
            {
                ComErrorCount++;
                RaiseOnCommError(e);
            }
        }



        /// <summary>
        /// One step of the state machine per timer tick. Progress rises by one on each tick while
        /// Initializing and Waiting; in Running it is derived from elapsed time.
        /// </summary>
        void HandleTimerTick()
        {
            switch (State)
            {
                case DLogStateEnum.Idle:
                    this.Timer.Stop();
                    break;

                case DLogStateEnum.Initializing:

                    ProgressValue++;
                    RaiseOnUpdated(ProgressValue);

                    if (InitializationComplete)
                    {
                        InitializationComplete = false;
                        WaitTimer = WaitForStableSignal;
                        State = DLogStateEnum.Waiting;
                    }

                    break;

                case DLogStateEnum.Waiting:

                    ProgressValue++;
                    RaiseOnUpdated(ProgressValue);

                    // The wait counts down once per tick. With WaitForStableSignal 5, the fifth
                    // Waiting tick takes it from 1 to 0 and starts Running on that same tick; with
                    // 0 the first Waiting tick starts Running.
                    if (WaitTimer > 0)
                    {
                        WaitTimer--;
                    }

                    if (WaitTimer == 0)
                    {
                        // The start time is taken when the first read round is issued, so sample
                        // times count from the end of the wait.
                        StartedAt = System.DateTime.Now;
                        SampleTime = TimeSpan.FromSeconds(0);

                        State = DLogStateEnum.Running;
                        ReadItemList();
                    }

                    break;

                case DLogStateEnum.Running:
                    SampleTime = System.DateTime.Now.Subtract(StartedAt);

                    // Elapsed time as a share of Duration: with a 60 s duration and 15 s elapsed,
                    // progress is 100 * 15 / 60 = 25.
                    ProgressValue = (int)(defProgressMax * SampleTime.TotalSeconds / Duration.TotalSeconds);
                    RaiseOnUpdated(ProgressValue);

                    if (SampleTime >= Duration)
                    {
                        // The shortest duration ends on the first tick: its completed reads are the one sample.
                        if (Samples.Count == 0 && DidItemListRead()) Samples.Add(SampleTime, ItemList);
                        State = DLogStateEnum.Finished;
                        Timer.Stop();

                        RaiseOnUpdated(WSD9SimDataLogger.defProgressMax);
                        RaiseOnFinished();
                    }
                    else
                    {
                        // A new sample is stored only when every item in the round has been read;
                        // otherwise the tick passes and the round keeps running, so slow reads
                        // lower the sample rate. An empty item list counts as read, so each such
                        // tick adds a sample.
                        if (DidItemListRead())
                        {
                            // The sample is stamped with the time at this tick, not the time the
                            // last read finished.
                            SampleTime = System.DateTime.Now.Subtract(StartedAt);
                            Samples.Add(SampleTime, ItemList);
                            ReadItemList();
                        }

                    }

                    break;

                // State is left as AbortedByUser; stopping the timer keeps this branch from
                // running again on later ticks.
                case DLogStateEnum.AbortedByUser:
                    this.Timer.Stop();
                    RaiseOnAbortedByUser();
                    Simulator.ComServer.Reset();
                    Transmitter.ComServer.Reset();
                    break;
                // Ends like the duration branch but raises no OnFinished, and reads still in
                // flight are left alone.
                case DLogStateEnum.StoppedByUser:
                    State = DLogStateEnum.Finished;
                    Timer.Stop();

                    RaiseOnUpdated(WSD9SimDataLogger.defProgressMax);
                    break;

                case DLogStateEnum.Finished:
                    break;
                case DLogStateEnum.ComError:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marks every element dirty before its read is issued, so DidItemListRead stays false
        /// until each read callback has cleared its flag.
        /// </summary>
        void ReadItemList()
        {
            foreach (TelsaVan.WSD9ItemListElement li in ItemList)
            {
                li.Dirty = true;
                li.Transmitter.ReadTxm(li.Item, onTxmReadItemsComplete);
            }
        }

        /// <summary>
        /// Returns true only when no element is still dirty, found by OR-ing the flags and negating
        /// the result.
        /// </summary>
        bool DidItemListRead()
        {
            bool result = false;

            foreach (TelsaVan.WSD9ItemListElement li in ItemList)
            {
                result |= li.Dirty;
            }

            return !result;
        }

        void SetItemsDirty(bool state)
        {
            foreach (TelsaVan.WSD9ItemListElement li in ItemList)
            {
                li.Dirty = state;
            }
        }




        private void Timer_Tick(object sender, EventArgs e)
        {
            HandleTimerTick();
        }


        /// <summary>
        /// Shared end point for every communication failure: the timer stops before State changes,
        /// so no further tick acts on the run.
        /// </summary>
        private void RaiseOnCommError(TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            this.Timer.Stop();

            State = DLogStateEnum.ComError;

            if(OnCommError!=null)
            {
                OnCommError(this, e);
            }
        }


        /// <summary>
        /// Handlers get ProgressValue as the current value and the fixed maximum of 100.
        /// </summary>
        private void RaiseOnUpdated(int value)
        {
            if(OnUpdated!=null)
            {
                OnUpdated(this, new SimDataLoggerEventArgs(ProgressValue, defProgressMax, Samples));
            }
        }

        /// <summary>
        /// The finish event always reports full progress, together with all samples collected.
        /// </summary>
        private void RaiseOnFinished()
        {
            if(OnFinished!=null)
            {
                OnFinished(this, new SimDataLoggerEventArgs(defProgressMax, defProgressMax, Samples));
            }
        }

        private void RaiseOnAbortedByUser()
        {
            if(OnAbortedByUser!=null)
            {
                OnAbortedByUser(this, new EventArgs());
            }
        }
    }
}
