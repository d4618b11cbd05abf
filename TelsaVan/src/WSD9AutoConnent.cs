/*
 * Holds the data for an automatic connection search over serial ports: a list of port and
 * baud-rate attempts with a cursor, each attempt's outcome, and event arguments that report
 * progress as a step out of a step maximum. Index selects the Current attempt, while Abort and
 * onComplete are only stored here for the code that walks the list.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace TelsaVan
{
	/// <summary>
	/// Progress data for an event; -1 in Step or StepMax and "?" in ComSettings mean the caller did
	/// not supply that value.
	/// </summary>
	public class WSD9AutoConnectEventArgs : EventArgs
	{
		#region Konstruktor

		public WSD9AutoConnectEventArgs()
		{
			this.DateStamp = DateTime.Now;
			this.ComSettings = "?";
			this.StepMax = -1;
			this.Step = -1;
		}

		public WSD9AutoConnectEventArgs(DateTime dateStamp)
		{
			this.DateStamp = dateStamp;
			this.ComSettings = "?";
			this.StepMax = -1;
			this.Step = -1;
		}

		public WSD9AutoConnectEventArgs(DateTime dateStamp, string comSettings)
		{
			this.DateStamp = dateStamp;
			this.ComSettings = comSettings;
			this.StepMax = -1;
			this.Step = -1;
		}

		public WSD9AutoConnectEventArgs(DateTime dateStamp, string comSettings, int stepMax)
		{
			this.DateStamp = dateStamp;
			this.ComSettings = comSettings;
			this.StepMax = stepMax;
			this.Step = -1;
		}

		public WSD9AutoConnectEventArgs(DateTime dateStamp, string comSettings, int stepMax, int step)
		{
			this.DateStamp = dateStamp;
			this.ComSettings = comSettings;
			this.StepMax = stepMax;
			this.Step = step;
		}
		#endregion Konstruktor
		#region Eigenschaften

		public DateTime DateStamp
		{
			get;
			set;
		}

		public string ComSettings
		{
			get;
			set;
		}

		public int StepMax
		{
			get;
			set;
		}

		public int Step
		{
			get;
			set;
		}

		#endregion Eigenschaften
	}

	public class WSD9AutoConnectCommands : List<WSD9AutoConnectCommand>
	{
		#region Variablen

		/// <summary>
		/// Cursor into the list; nothing bounds it on assignment, so Current checks the range
		/// itself.
		/// </summary>
		private int mIndex;

		#endregion Variablen
		#region Konstruktoren

		public WSD9AutoConnectCommands()
		{
		}

		#endregion Konstruktoren
		#region Eigenschaften

		public bool Abort { get; set; }

		public int Index
		{
			get { return mIndex; }
			set { mIndex = value; }
		}

		/// <summary>
		/// Equals the number of commands, so progress can be reported as Index against StepMax.
		/// </summary>
		public int StepMax { get { return Count; } }

		public WSD9AsyncCom.OnCompleteEventHandler onComplete { get; set; }

		/// <summary>
		/// Returns null instead of throwing when Index lies outside the list, e.g. Index 3 or -1
		/// with three commands.
		/// </summary>
		public WSD9AutoConnectCommand Current
		{
			get
			{
				WSD9AutoConnectCommand result = null;
				if (mIndex >= 0 && mIndex < Count)
				{
					result = this[mIndex];
				}
				return result;
			}
		}

		#endregion Eigenschaften
	}

	public class WSD9AutoConnectCommand
	{
		#region Konstruktoren

		/// <summary>
		/// Defaults to COM1 at 1200 baud in the Idle state, with DateStamp set to the creation
		/// time.
		/// </summary>
		public WSD9AutoConnectCommand()
		{
			DateStamp = DateTime.Now;
			ComPort = "COM1";
			BaudRate = 1200;
			Result = AutoConnectResultEnum.Idle;
			Tag = null;
		}

		public WSD9AutoConnectCommand(string comPort, int baudRate)
		{
			DateStamp = DateTime.Now;
			ComPort = comPort;
			BaudRate = baudRate;
			Result = AutoConnectResultEnum.Idle;
			Tag = null;
		}

		#endregion Konstruktoren
		#region Eigenschaften

		/// <summary>
		/// Commands start TimeStamp, identifies matching response
		/// </summary>
		public DateTime DateStamp { get; set; }

		/// <summary>
		/// Login Com Port
		/// </summary>
		public string ComPort { get; set; }

		/// <summary>
		/// Login Baud Rate
		/// </summary>
		public int BaudRate { get; set; }

		/// <summary>
		/// Result, short print
		/// </summary>
		public AutoConnectResultEnum Result { get; set; }

		/// <summary>
		/// additional user data
		/// </summary>
		public object Tag { get; set; }

		#endregion Eigenschaften
		#region Interface
		/// <summary>
		/// Idle until an attempt starts; the last two values give the outcome for that port and
		/// baud rate.
		/// </summary>
		public enum AutoConnectResultEnum
		{
			Idle = 0,
			Running = 1,
			TransmitterFound = 2,
			TransmitterNoFound = 3
		}

		#endregion Interface
	}
}
