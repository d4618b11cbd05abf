/*
 * Raises periodic sampling events, driven by a WinForms timer that the caller passes in. The
 * wrapped timer ticks every 333 ms by default. On each tick it either completes a pending shutdown
 * request, or, when the state is Started and the clock has reached the scheduled sample time,
 * raises OnSampling and moves the schedule on by SamplingInterval seconds. TimerMode decides where
 * the schedule begins and, in the two windowed modes, when reaching its end switches the state to
 * Stopped. Mode, interval and dates must be set before Start, which computes the first sample from
 * them.
 */
using System;
using System.Windows;
using System.Windows.Forms;


namespace TelsaVan
{
    public class WSD9Timer
    {
        /// <summary>
        /// Takes over the passed timer. It is stopped and disabled here so nothing ticks before
        /// Start sets Enabled, and its tick period becomes the 333 ms base interval.
        /// </summary>
        public WSD9Timer(Timer dlogTimer, string name)
        {
            mTimer = dlogTimer;
            mTimer.Stop();
            mTimer.Enabled = false;
            mTimer.Interval = defaultBaseTimerInterval;
            mTimer.Tick += new EventHandler(mTimer_Tick);

            this.Name = name;
        }

        /// <summary>
        /// Unhooks the tick handler and disposes the wrapped timer when this object is collected; a
        /// delegate built from the same method and instance matches the one added in the
        /// constructor.
        /// </summary>
        ~WSD9Timer()
        {
            mTimer.Tick -= new EventHandler(mTimer_Tick);
            mTimer.Dispose();
            mTimer = null;
        }

        #region Methods
        /// <summary>
        /// Class Methods
        /// </summary>
        /// <returns></returns>
        public TimerStateEnum Start()
        {
            // Clears any earlier shutdown request, so a Stop followed by Start before the next
            // tick keeps the timer running instead of closing it.
            mShotMeDownReq = false;
            // In FreeRun the first sample is now, so the first tick that sees Started samples at
            // once. In the windowed modes nothing is sampled until StartDateTime.
            mSampleDateTime = CalculateFirstSample();
            mSamplingISR = false;
            mTimer.Enabled = true;

            if (OnStart != null)
            {
                OnStart(this, new EventArgs());
            }

            mTimerState = TimerStateEnum.Started;

            return mTimerState;
        }

        public TimerStateEnum Stop()
        {
            // The state turns Stopped at once, so later ticks take no samples. The wrapped timer
            // itself keeps ticking until the next tick acts on the shutdown request.
            mTimerState = TimerStateEnum.Stopped;

            ShotMeDown();

            if (OnStop != null)
            {
                OnStop(this, new EventArgs());
            }

            return mTimerState;
        }

        public TimerStateEnum Pause()
        {
            // Only the state changes. The wrapped timer keeps ticking and does nothing while
            // Paused, and the schedule is left alone because Continue computes it again.
            mTimerState = TimerStateEnum.Paused;

            if (OnPause != null)
            {
                OnPause(this, new EventArgs());
            }

            return mTimerState;
        }

        public TimerStateEnum Continue()
        {
            // Rescheduling on continue skips the samples that fell due while paused. In FreeRun
            // mode sampling resumes at once; in the other modes the schedule keeps its grid from
            // StartDateTime and resumes at the latest sample time already reached.
            DateTime resumeSample = CalculateFirstSample();
            DateTime resumeNow = DateTime.Now;
            // Example: StartDateTime 10:00:00, interval 60 s, Continue at 10:05:30. That gives 330
            // s, and floor(330 / 60) = 5 steps, so the resume sample is 10:05:00. It is already
            // due, so the next tick samples and the schedule goes on at 10:06:00. The interval
            // check keeps a zero or negative interval out of the division.
            if (resumeSample < resumeNow && mSamplingInterval > 0)
            {
                double missed = Math.Floor((resumeNow - resumeSample).TotalSeconds / mSamplingInterval);
                resumeSample = resumeSample.AddSeconds(missed * mSamplingInterval);
            }
            mSampleDateTime = resumeSample;
            mTimerState = TimerStateEnum.Started;

            if (OnCountinue != null)
            {
                OnCountinue(this, new EventArgs());
            }

            return mTimerState;
        }

        /// <summary>
        /// Only sets a request flag. The next tick stops the wrapped timer and raises OnClose; the
        /// state is not changed here.
        /// </summary>
        public void ShotMeDown()
        {
            mShotMeDownReq = true;
        }

        /// <summary>
        /// A mode outside the three known ones is switched to FreeRun for good, and its first
        /// sample then comes one interval from now rather than at once.
        /// </summary>
        public DateTime CalculateFirstSample()
        {
            DateTime firstSample = DateTime.Now;

            switch (mTimerMode)
            {
                case WSD9ItemList.DataLoggerModeEnum.FreeRun:
                    firstSample = DateTime.Now;
                    break;

                case WSD9ItemList.DataLoggerModeEnum.FromStartToFinish:
                    // If StartDateTime is already past, each tick finds a sample due and advances
                    // by only one interval. Sampling then fires every tick until the schedule
                    // catches up with the clock.
                    firstSample = mStartDateTime;
                    break;

                case WSD9ItemList.DataLoggerModeEnum.FromStartForInterval:
                    firstSample = mStartDateTime;
                    break;

                default:
                    mTimerMode = WSD9ItemList.DataLoggerModeEnum.FreeRun;
                    firstSample = DateTime.Now.AddSeconds(mSamplingInterval);
                    break;
            }
            return firstSample;
        }

        /// <summary>
        /// Each step counts from the last scheduled time, not from now, so tick latency does not
        /// drift the grid. In the windowed modes, when the step would pass the end, the state
        /// becomes Stopped and OnStop is raised, but the step is still returned. Example: start
        /// 10:00, RunInterval 3600 s, interval 600 s. The 11:00 sample is taken; its next step,
        /// 11:10, is past 11:00, so the run stops.
        /// </summary>
        public DateTime CalculateNextSample()
        {
            DateTime currentTime = DateTime.Now;
            DateTime nextSample = currentTime;

            switch (mTimerMode)
            {
                case WSD9ItemList.DataLoggerModeEnum.FromStartToFinish:
                    nextSample = mSampleDateTime.AddSeconds(mSamplingInterval);
                    if (nextSample.Ticks > mStopDateTime.Ticks)
                    {
                        mTimerState = TimerStateEnum.Stopped;
                        if (OnStop != null)
                        {
                            OnStop(this, new EventArgs());
                        }
                    }
                    break;

                case WSD9ItemList.DataLoggerModeEnum.FromStartForInterval:
                    nextSample = mSampleDateTime.AddSeconds(mSamplingInterval);
                    if (nextSample.Ticks > mStartDateTime.AddSeconds(mRunInterval.TotalSeconds).Ticks)
                    {
                        mTimerState = TimerStateEnum.Stopped;
                        if (OnStop != null)
                        {
                            OnStop(this, new EventArgs());
                        }
                    }
                    break;

                case WSD9ItemList.DataLoggerModeEnum.FreeRun:
                    nextSample = mSampleDateTime.AddSeconds(mSamplingInterval);
                    break;

                default:
                    nextSample = mSampleDateTime.AddSeconds(mSamplingInterval);
                    break;
            }

            return nextSample;
        }

        private bool HandleBaseTimerTick()
        {
            bool handled = false;

            // Guards against the tick handler being entered again while an earlier tick is still
            // in OnSampling; such a nested tick returns without sampling.
            if (mSamplingISR)
            {
                return handled;
            }

            mSamplingISR = true;

            switch (mTimerMode)
            {
                case WSD9ItemList.DataLoggerModeEnum.FromStartToFinish:
                    HandleFromStartToFinishMode();
                    break;

                case WSD9ItemList.DataLoggerModeEnum.FromStartForInterval:
                    HandlefromStartToIntervalMode();
                    break;

                case WSD9ItemList.DataLoggerModeEnum.FreeRun:
                    HandleFreeRunMode();
                    break;

                default:
                    HandleFreeRunMode();
                    break;
            }
            mSamplingISR = false;

            return handled;
        }

        private bool HandleFreeRunMode()
        {
            bool handled = false;
            DateTime currentTime = DateTime.Now;

            switch (mTimerState)
            {
                case TimerStateEnum.Started:
                    // Uses >=, so a sample due exactly at this tick fires; once the state leaves
                    // Started, no sample is taken.
                    if (currentTime.Ticks >= mSampleDateTime.Ticks)
                    {
                        if (OnSampling != null)
                        {
                            OnSampling(this, new EventArgs());
                        }
                        mSampleDateTime = CalculateNextSample();
                    }
                    break;

                case TimerStateEnum.Stopped:
                    break;

                case TimerStateEnum.Paused:
                    break;
            }

            return handled;
        }

        /// <summary>
        /// Both windowed modes share the FreeRun tick logic; they differ only in
        /// CalculateFirstSample and CalculateNextSample.
        /// </summary>
        private bool HandleFromStartToFinishMode()
        {
            return HandleFreeRunMode();
        }

        private bool HandlefromStartToIntervalMode()
        {
            return HandleFreeRunMode();
        }
        #endregion
        /*====================================================================================================================*/

        #region Properties
        /// <summary>
        /// Class Properties
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The base tick period in milliseconds, not the sampling period. It bounds how late after
        /// its due time a sample can fire.
        /// </summary>
        public int Interval
        {
            get { return mTimer.Interval; }
            set { mTimer.Interval = value; }
        }
        /// <summary>
        /// Passes straight to the wrapped timer and is independent of TimerState.
        /// </summary>
        public Boolean Enabled
        {
            get { return mTimer.Enabled; }
            set { mTimer.Enabled = value; }
        }
        public WSD9ItemList.DataLoggerModeEnum TimerMode
        {
            get { return mTimerMode; }
            set { mTimerMode = value; }
        }
        public TimerStateEnum TimerState
        {
            get { return mTimerState; }
        }
        /// <summary>
        /// In seconds. It is read at each step, so a change during a run takes effect from the next
        /// scheduled sample.
        /// </summary>
        public double SamplingInterval
        {
            get { return mSamplingInterval; }
            set { mSamplingInterval = value; }
        }
        public DateTime StartDateTime
        {
            get { return mStartDateTime; }
            set { mStartDateTime = value; }
        }
        public DateTime StopDateTime
        {
            get { return mStopDateTime; }
            set { mStopDateTime = value; }
        }
        public TimeSpan RunInterval
        {
            get { return mRunInterval; }
            set { mRunInterval = value; }
        }
        /// <summary>
        /// Before the first Start it holds OLE Automation date -1, far earlier than any real sample
        /// time.
        /// </summary>
        public DateTime SampleDateTime
        {
            get { return mSampleDateTime; }
        }
        #endregion
        /*====================================================================================================================*/

        #region EventHandlers

        private void mTimer_Tick(object sender, EventArgs e)
        {
            // A pending shutdown wins over sampling: the tick clears it, stops the timer and
            // raises OnClose without taking a sample.
            if (mShotMeDownReq)
            {
                mShotMeDownReq = false;
                mTimer.Stop();
                if (OnClose != null)
                {
                    OnClose(this, new EventArgs());
                }
            }
            else
            {
                HandleBaseTimerTick();
            }
        }
        #endregion
        /*====================================================================================================================*/

        #region Delegates
        public delegate void OnStartEventHandler(object sender, System.EventArgs e);

        public delegate void OnPauseEventHandler(object sender, System.EventArgs e);

        public delegate void OnCountinueEventHandler(object sender, System.EventArgs e);

        public delegate void OnStopEventHandler(object sender, System.EventArgs e);

        public delegate void OnSamplingEventHandler(object sender, System.EventArgs e);

        public delegate void OnCloseEventHandler(object sender, System.EventArgs e);
        #endregion
        /*====================================================================================================================*/

        #region Events
        public event OnStartEventHandler OnStart = null;

        public event OnPauseEventHandler OnPause = null;

        public event OnCountinueEventHandler OnCountinue = null;

        public event OnStopEventHandler OnStop = null;

        public event OnSamplingEventHandler OnSampling = null;

        public event OnCloseEventHandler OnClose = null;
        #endregion
        /*====================================================================================================================*/

        #region Enums
        public enum TimerStateEnum
        {
            Stopped = 0,
            Paused = 1,
            Started = 2,
        }
        #endregion
        /*====================================================================================================================*/

        #region Data members
        private Timer mTimer = null;

        /// <summary>
        /// Starts as Stopped, so ticks before Start take no samples even if Enabled is set
        /// directly.
        /// </summary>
        private TimerStateEnum mTimerState = TimerStateEnum.Stopped;

        private WSD9ItemList.DataLoggerModeEnum mTimerMode;

        private double mSamplingInterval = 1;// seconds

        /// <summary>
        /// Captured when the object is built. A windowed mode started much later without setting
        /// StartDateTime therefore schedules from the past and catches up one sample per tick.
        /// </summary>
        private DateTime mStartDateTime = DateTime.Now; 

        /// <summary>
        /// One day after construction, used only by FromStartToFinish.
        /// </summary>
        private DateTime mStopDateTime = DateTime.Now.AddDays(1);

        /// <summary>
        /// One hour, used only by FromStartForInterval as the run length counted from
        /// StartDateTime.
        /// </summary>
        private TimeSpan mRunInterval = TimeSpan.FromSeconds(3600);

        private DateTime mSampleDateTime = DateTime.FromOADate(-1);

        private bool mShotMeDownReq = false;

        private bool mSamplingISR = false;

        /// <summary>
        /// About three ticks per second, so a sample fires up to roughly a third of a second after
        /// it falls due.
        /// </summary>
        private const int defaultBaseTimerInterval = 333; // milliseconds
        #endregion
        /*====================================================================================================================*/
    }
}
