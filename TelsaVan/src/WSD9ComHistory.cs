using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelsaVan
{
    /// <summary>
    /// Newest-first history of exchanges trimmed to CapacityMax entries, default 16.
    /// </summary>
    public class WSD9ComHistory : List<WSD9ComHistoryEntry>
    {
        #region Properties

        /// <summary>
        /// Lowering the capacity trims the oldest entries at once.
        /// </summary>
        public int CapacityMax { get { return mCapacity; } set { mCapacity = value; RemoveOldEntries(); } }

        #endregion

        #region Events
        public class ComHistoryEventArguments : EventArgs
        {
            private WSD9ComHistoryEntry mEntry;
            public ComHistoryEventArguments(WSD9ComHistoryEntry entry)
            {
                mEntry = entry;
            }

            public WSD9ComHistoryEntry Entry { get { return mEntry; } set { mEntry = value; } }
        }

        public delegate void OnChangedEventHandler(object sender, ComHistoryEventArguments e);
        public event OnChangedEventHandler OnChanged;
        #endregion

        #region Members
        private int mCapacity;

        private const int defaultCapacity = 16;
        #endregion

        public WSD9ComHistory() : base() { mCapacity = defaultCapacity; }

        public WSD9ComHistory(int capacity) : base() { mCapacity = capacity; }

        public int Update(WSD9ComHistoryEntry entry)
        {
            if (Count == 0)
            {
                Add(entry);
            }
            else
            {
                // New entries go to the front so index 0 is always the latest exchange.
                Insert(0, entry);
                RemoveOldEntries();
            }

            if (OnChanged != null)
            {
                ComHistoryEventArguments e = new ComHistoryEventArguments(entry);
                OnChanged(this, e);
            }
            return Count;
        }

        /// <summary>
        /// Drops entries from the end, the oldest, until Count fits; always returns 0, not the
        /// number removed.
        /// </summary>
        public int RemoveOldEntries()
        {
            int count = 0;
            while (Count > mCapacity)
            {
                RemoveAt(Count - 1);                
            }
            return count;
        }
    }
}
