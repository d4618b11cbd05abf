/*
 * Records each command sent to a scale with its answer, timing and state, and keeps these records
 * in a list that raises events when an entry is added or the current entry changes. An entry
 * starts cleared (NotConnected, MinValue times). SaveCommand moves it to Executing, and it then
 * moves to Ok on SaveAnswer or back to NotConnected on SaveNoReply.
 */
using System;
using System.Collections.Generic;

namespace BrivaNo.Functions.Calibrator.Scales
{
    public class WSD9ScaleComEntry
    {
        public WSD9ScaleComEntry(WSD9ScaleComHistory parent, IWSD9Scale scale)
        {
            Parent = parent;
            Scale = scale;
            Clear();
        }

        /// <summary>
        /// Stamps the send time that serves as the start of the round-trip time, which is measured
        /// up to the ReceivedDateTime set later by SaveAnswer or SaveNoReply.
        /// </summary>
        public void SaveCommand(string command, string comSettings)
        {
            Command = command;
            SendDateTime = DateTime.Now;
            ComSettings = comSettings;
            State = ScaleComStateEnum.Executing;
        }

        public void SaveAnswer(String answer)
        {
            Answer = answer;
            ReceivedDateTime = DateTime.Now;
            State = ScaleComStateEnum.Ok;
        }

        public void SaveNoReply()
        {
            Answer = string.Empty;
            ReceivedDateTime = DateTime.Now;
            State = ScaleComStateEnum.NotConnected;
        }

        private void Clear()
        {
            SendDateTime = DateTime.MinValue;
            ReceivedDateTime = DateTime.MinValue;
            Answer = string.Empty;
            Command = string.Empty;
            ComSettings = string.Empty;
            PortState = string.Empty;
            State = ScaleComStateEnum.NotConnected;
        }

        public IWSD9Scale Scale { get; set; }
        public WSD9ScaleComHistory Parent { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public DateTime SendDateTime { get; set; }
        public string Answer { get; set; }
        public string Command { get; set; }
        public string ComSettings { get; set; }
        public ScaleComStateEnum State { get; set; }
        public string PortState { get; set; }
    }

    public class WSD9ScaleComHistory : List<WSD9ScaleComEntry>
    {
        /// <summary>
        /// Appends the entry and makes it Current before raising OnNewAdded, so handlers that read
        /// Current see the new entry. A null entry returns false with no event and no change.
        /// </summary>
        public bool AddNew(WSD9ScaleComEntry comEntry)
        {
            bool done = false;
            if (comEntry == null)
            {
                return done;
            }
            Add(comEntry);
            Current = comEntry;
            OnNewAdded?.Invoke(this, new EventArgs());
            done = true;
            return done;
        }

        /// <summary>
        /// Changes nothing itself and only raises OnUpdated. Listeners re-read Current, so any
        /// change to that entry must be made before this call to be shown.
        /// </summary>
        public void UpdateCurrent()
        {
            OnUpdated?.Invoke(this, new EventArgs());
        }

        public WSD9ScaleComEntry Current { get; set; }

        public event OnUpdatedEventHandler OnUpdated;
        public delegate void OnUpdatedEventHandler(object sender, EventArgs e);

        public event OnNewAddedEventHandler OnNewAdded;
        public delegate void OnNewAddedEventHandler(object sender, EventArgs e);
    }
}
