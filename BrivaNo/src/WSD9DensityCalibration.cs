/*
 * Runs one density calibration point. Start records the start time and, if the transmitter is
 * connected, starts a WinForms timer. On each tick the timer requests fresh readings of every item
 * in Items, skipping the tick while any item from the previous round is still Dirty. A successful
 * read callback that finds every item read appends a sample timed from StartedAt, then finishes
 * the point once the elapsed seconds reach Parent.Duration. Stop aborts the run, a failed read
 * ends it with State Error, and Load and Save carry the point's attributes and samples in one XML
 * node.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using TelsaVan;

namespace BrivaNo
{
    public class WSD9DensityCalibration
    {
        /// <summary>
        /// Index starts at -1 and Changed at false. The five item references come from the
        /// transmitter's own list, not from Items. The timer is wired and sized from
        /// Items.SampleTime but left stopped until Start. Samples must exist before Load, which
        /// clears and refills it.
        /// </summary>
        public WSD9DensityCalibration(IWSD9Transmitter transmitter, WSD9ItemList items, WSD9DensityCalibrations parent)
        {
            Transmitter = transmitter;
            Items = items;
            Parent = parent;
            Reset();
            Index = -1;
            Changed = false;

            itmDensity = Transmitter.Items.GetItem(70);
            itmDensityA = Transmitter.Items.GetItem(72);
            itmDensityB = Transmitter.Items.GetItem(73);
            itmFrequency = Transmitter.Items.GetItem(60);
            itmTemperature = Transmitter.Items.GetItem(65);

            mTimer.Tick += mTimer_Tick;
            mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
            mTimer.Stop();

            Samples = new WSD9Samples(null);
        }

        public WSD9DensityCalibrations Parent { get; set; }
        public bool Changed { get; set; }

        public UpdateStateEnum UpdateState { get; set; }
        public DateTime StartedAt { get; set; }
        public DateTime StoppeddAt { get; set; }

        public IWSD9Transmitter Transmitter { get; set; }
        public WSD9ItemList Items { get; set; }
        public int Index { get; set; }
        public DateTime DateTime { get; set; }
        public string ErrorText { get; set; }
        public MeasurementStateEnum State { get; set; }
        public WSD9DensityCalibrations.CalibrationMediaEnum Media { get; set; }
        public WSD9Samples Samples { get; set; }
        public WSD9Item itmFrequency { get; set; }
        public WSD9Item itmTemperature { get; set; }
        public WSD9Item itmDensity { get; set; }
        public WSD9Item itmDensityA { get; set; }
        public WSD9Item itmDensityB { get; set; }

        /// <summary>
        /// Applies each attribute that is present and leaves the others unchanged, then rebuilds
        /// Samples from the children of the Samples element. It returns false for a null node, for
        /// an exception (message kept in ErrorText), or when there is no Samples element. That last
        /// exit returns from inside the try, after Samples is cleared and the attributes are
        /// applied, without resetting Changed.
        /// </summary>
        public bool Load(XmlNode pointNode)
        {
            bool result = false;
            if (pointNode == null) return result;

            try
            {
                string s = WSD9Xml.GetAttributeValue(pointNode, "ID");
                if (!string.IsNullOrEmpty(s))
                {
                    Index = WSD9Utility.lsCInt(s);
                }

                s = WSD9Xml.GetAttributeValue(pointNode, "DateTime");
                if (!string.IsNullOrEmpty(s))
                {
                    // The value is an OLE Automation date number, the form Save writes with
                    // ToOADate.
                    DateTime = DateTime.FromOADate(WSD9Utility.lsCDbl(s));
                }

                s = WSD9Xml.GetAttributeValue(pointNode, "State");
                if (!string.IsNullOrEmpty(s))
                {
                    State = (MeasurementStateEnum)WSD9Utility.lsCInt(s);
                }

                s = WSD9Xml.GetAttributeValue(pointNode, "Media");
                // An unknown media name falls back to Air instead of failing the whole load.
                // Matching ignores case, so "air" is accepted.
                try
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        Media = (WSD9DensityCalibrations.CalibrationMediaEnum)Enum.Parse(typeof(WSD9DensityCalibrations.CalibrationMediaEnum), s, true);
                    }
                }
                catch
                {
                    Media = WSD9DensityCalibrations.CalibrationMediaEnum.Air;
                }

                Samples.Clear();
                XmlNode node = WSD9Xml.GetNode(pointNode, "Samples");
                if (node == null) return result;

                foreach (XmlNode child in node)
                {
                    WSD9Sample amSample = new WSD9Sample(Samples);
                    amSample.Load(child);
                    Samples.Add(amSample);
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorText = ex.Message;
            }
            Changed = false;
            return result;
        }

        /// <summary>
        /// All existing attributes are removed first, so none from an earlier save survive. A
        /// Samples child is written only when there is at least one sample. With no samples the
        /// save succeeds, but Load of that node then returns false because the Samples element is
        /// missing.
        /// </summary>
        public bool Save(XmlNode pointNode)
        {
            bool result = false;
            try
            {
                if (pointNode == null) return result;
                pointNode.Attributes.RemoveAll();
                WSD9Xml.CreateAttribute(pointNode, "ID", Index.ToString());
                WSD9Xml.CreateAttribute(pointNode, "DateTime", DateTime.ToOADate().ToString());
                WSD9Xml.CreateAttribute(pointNode, "State", ((int)State).ToString());
                WSD9Xml.CreateAttribute(pointNode, "Media", Media.ToString());

                if (Samples.Count > 0)
                {
                    XmlNode node = WSD9Xml.CreateNode(pointNode, "Samples");

                    if (node == null) return result;
                    result = Samples.Save(node);
                }
                else
                {
                    result = true;
                }
                // A failed sample write is reported and leaves Changed set.
                if (result)
                {
                    Changed = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                ErrorText = ex.Message;
            }
            return (result);
        }

        #region Event delegates

        public delegate void OnStartedEventHandler(object sender, EventArgs e);
        public delegate void OnStartedErrorEventHandler(object sender, EventArgs e);
        public delegate void OnUpdatedEventHandler(object sender, MeasurementEventArgs e);
        public delegate void OnFinishedEventHandler(object sender, EventArgs e);
        public delegate void OnAbortedByUserEventHandler(object sender, EventArgs e);

        #endregion

        #region Event instances

        public event OnStartedEventHandler OnStarted;
        public event OnStartedErrorEventHandler OnStartError;
        public event OnUpdatedEventHandler OnUpdated;
        public event OnFinishedEventHandler OnFinished;
        public event OnAbortedByUserEventHandler OnAbortedByUser;

        #endregion

        #region Public methodes

        /// <summary>
        /// Clearing every Dirty flag makes IsAllItemsRead true, so the first tick may request
        /// readings. When the transmitter is not connected, OnStartError is raised, the timer stays
        /// off and the returned State is unchanged rather than Executing.
        /// </summary>
        public MeasurementStateEnum Start()
        {
            DateTime = DateTime.Now;
            StartedAt = DateTime;
            StoppeddAt = DateTime;
            foreach (WSD9ItemListElement doo in Items)
            {
                doo.Item.Dirty = false;
            }
            if (Transmitter.Connected)
            {
                State = MeasurementStateEnum.Executing;
                // The interval is read again here, so a SampleTime change after construction
                // applies from the next start.
                mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
                mTimer.Start();
                if (OnStarted != null)
                {
                    OnStarted(this, new EventArgs());
                }
            }
            else
            {
                if (OnStartError != null)
                {
                    OnStartError(this, new EventArgs());
                }
            }
            return State;
        }

        /// <summary>
        /// StartedAt is moved to now just before CalculateDuration, so Duration after Stop is close
        /// to zero, not the length of the run.
        /// </summary>
        public MeasurementStateEnum Stop()
        {
            mTimer.Stop();
            DateTime = DateTime.Now;
            StartedAt = DateTime;
            StoppeddAt = DateTime;
            CalculateDuration();
            State = MeasurementStateEnum.AbortedByUser;
            if (OnAbortedByUser != null)
            {
                OnAbortedByUser(this, new EventArgs());
            }
            return State;
        }

        #endregion


        #region Private & Protected methodes

        private void mTimer_Tick(object sender, EventArgs e)
        {
            HandleTimerTick();
        }

        /// <summary>
        /// While any item is still Dirty the tick does nothing, so a new round is never requested
        /// over an unfinished one. Each item is marked Dirty before its read is queued. The round
        /// counts as complete only when no item is Dirty again.
        /// </summary>
        private bool HandleTimerTick()
        {
            bool result = false;
            if (!IsAllItemsRead()) return result;

            foreach (WSD9ItemListElement fiDoo in Items)
            {
                fiDoo.Item.Dirty = true;
                Transmitter.ReadTxm(fiDoo.Item, onItemListComplete);
            }

            result = true;
            return result;
        }

        /// <summary>
        /// This runs once per item read. Only a callback that finds no item Dirty records a sample
        /// and tests for the end, and only while OnUpdated has a subscriber. Without a subscriber,
        /// no samples are stored and the point never reaches Finished.
        /// </summary>
        private void onItemListComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (IsAllItemsRead())
                {
                    if (OnUpdated != null)
                    {
                        TimeSpan elapsed = DateTime.Now - StartedAt;
                        Samples.Add(elapsed, Items);
                        CalculateDuration();
                        double doo = Duration.TotalSeconds;
                        double oo = Parent.Duration;
                        MeasurementEventArgs e2 = new MeasurementEventArgs(doo, oo, Items);
                        OnUpdated(OnUpdated, e2);

                        // For example, with Parent.Duration 60, the round whose elapsed time first
                        // reaches 60.2 s raises OnUpdated, stops the timer and sets Finished.
                        if (doo >= oo)
                        {
                            mTimer.Stop();
                            State = MeasurementStateEnum.Finished;
                            if (OnFinished != null)
                            {
                                OnFinished(this, new EventArgs());
                            }
                        }
                    }
                }
            }
            else
            {
                // Any failed read ends the run at once, and OnStartError receives the
                // communication event arguments with the failing result.
                mTimer.Stop();
                State = MeasurementStateEnum.Error;

                CalculateDuration();
                if (OnStartError != null)
                {
                    OnStartError(this, e);
                }
            }
        }

        #endregion

        private Timer mTimer = new Timer();

        public TimeSpan Duration { get; set; }

        /// <summary>
        /// StoppeddAt is overwritten on every call, so during a run it holds the time of the latest
        /// sample.
        /// </summary>
        private TimeSpan CalculateDuration()
        {
            StoppeddAt = DateTime.Now;
            Duration = StoppeddAt - StartedAt;
            return Duration;
        }

        /// <summary>
        /// Returns true for an empty item list, so with no items every tick passes this check.
        /// </summary>
        private bool IsAllItemsRead()
        {
            bool result = true;
            foreach (WSD9ItemListElement doo in Items)
            {
                if (doo.Item.Dirty)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        private void Reset()
        {
        }
    }
}
