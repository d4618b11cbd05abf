/*
 * Event argument types that each carry a timestamp plus a payload: a communication history entry,
 * an item with a settable Cancel flag, or a clock synchronisation result with its clock value.
 */
using System;
using System.Windows.Forms;
using SolsaVio;

namespace TelsaVan
{
	#region WSD9TxmComEventArgs
	public class WSD9TxmComEventArgs : EventArgs
	{
		public WSD9TxmComEventArgs()
		{
			// DateStamp is the local time when the args object is built, not when a handler runs.
			DateStamp = DateTime.Now;
			Entry = null;
        }
        public WSD9TxmComEventArgs(WSD9ComHistoryEntry entry)
        {
            DateStamp = DateTime.Now;
            Entry = entry;
        }
        #region Properties
        public DateTime DateStamp { get; set; }
		public WSD9ComHistoryEntry Entry { get; set; }
		#endregion
	}
    #endregion
	#region WSD9ItemAccessEventArgs
	public class WSD9ItemAccessEventArgs : EventArgs
    {
        #region Constructors
        public WSD9ItemAccessEventArgs()
        {
            Item = null;
            DateStamp = DateTime.Now;
            // Cancel starts false in every constructor unless passed explicitly, so it is true
            // only if the creator or a handler sets it.
            Cancel = false;
        }
        public WSD9ItemAccessEventArgs(WSD9Item item)
        {
            Item = item;
            DateStamp = DateTime.Now;
            Cancel = false;
        }
        public WSD9ItemAccessEventArgs(WSD9Item item, DateTime dateStamp)
        {
            Item = item;
            DateStamp = dateStamp;
            Cancel = false;
        }
        public WSD9ItemAccessEventArgs(WSD9Item item, DateTime dateStamp, Boolean cancel)
        {
            Item = item;
            DateStamp = dateStamp;
            Cancel = cancel;
        }
        #endregion
        #region Properties
        public DateTime DateStamp { get; set; }
        public WSD9Item Item { get; set; }
        public Boolean Cancel { get; set; }
        #endregion
	}
	#endregion
	#region WSD9SyncClockEventArgs
	public class WSD9SyncClockEventArgs : EventArgs
	{
		#region Constructors
		public WSD9SyncClockEventArgs(SyncClockEnum state, DateTime clock)
		{
			State = state;
			Clock = clock;
		}
		#endregion
		#region Properties
		/// <summary>
		/// The numeric values are given explicitly, so they stay fixed if members are added or
		/// reordered.
		/// </summary>
		public enum SyncClockEnum
		{
			Success = 0,
			WriteProtected = 1,
			NoAnswer = 2
		};
		public SyncClockEnum State { get; set; }
		public DateTime Clock { get; set; }
		#endregion
	}
	#endregion
}
