/*
 * Data types for trying scale connections: a command holding one COM port and baud rate with its
 * outcome, a list of such commands stepped through by an index, and progress arguments carrying
 * step counts and a settings text.
 */
using System;
using System.Collections.Generic;
using TelsaVan;

namespace BrivaNo.Functions.Calibrator.Scales
{
    public class WSD9ScaleAutoConnectCommand
    {
        public enum ResultEnum
        {
            Idle,
            Running,
            ScaleFound,
            ScaleNoFound
        }

        /// <summary>
        /// Defaults to COM1 at 1200 baud with Result Idle. Both constructors stamp DateStamp with
        /// the local time of creation.
        /// </summary>
        public WSD9ScaleAutoConnectCommand()
        {
            DateStamp = DateTime.Now;
            ComPort = "COM1";
            BaudRate = 1200;
            Result = ResultEnum.Idle;
            Tag = null;
        }


        public WSD9ScaleAutoConnectCommand(string comPort, int baudRate)
        {
            DateStamp = DateTime.Now;
            ComPort = comPort;
            BaudRate = baudRate;
            Result = ResultEnum.Idle;
            Tag = null;
        }

        public DateTime DateStamp { get; set; }
        public string ComPort { get; set; }
        public int BaudRate { get; set; }
        public ResultEnum Result { get; set; }
        public object Tag { get; set; }
    }


    public class WSD9ScaleAutoConnectCommands : List<WSD9ScaleAutoConnectCommand>
    {
        public WSD9ScaleAutoConnectCommands()
            : base()
        {
            Index = 0;
            Abort = false;
        }

        public int Index { get; set; }
        public bool Abort { get; set; }
        public bool Connecting { get; set; }

        /// <summary>
        /// Returns the command at Index, or null when Index lies outside 0 to Count-1. For example,
        /// Index 3 with three commands gives null, as does any Index on an empty list.
        /// </summary>
        public WSD9ScaleAutoConnectCommand Current
        {
            get
            {
                WSD9ScaleAutoConnectCommand entry = null;
                if (Index >= 0 && Index < Count)
                {
                    entry = this[Index];
                }
                return entry;
            }
        }
    }

    public class WSD9ScaleAutoConnectEventArgs
    {
        /// <summary>
        /// Without arguments, Step and StepMax are -1 and ComSettings is "?". The second
        /// constructor uses the same values for any arguments that are omitted.
        /// </summary>
        public WSD9ScaleAutoConnectEventArgs()
        {
            DateStamp = DateTime.Now;
            ComSettings = $"?";
            StepMax = -1;
            Step = -1;
        }


        public WSD9ScaleAutoConnectEventArgs(System.DateTime dateTime,
            string comSettings = "?",
            int stepMax = -1,
            int step = -1)
        {
            DateStamp = dateTime;
            ComSettings = comSettings;
            StepMax = stepMax;
            Step = step;
        }

        public DateTime DateStamp { get; set; }
        public string ComSettings { get; set; }
        public int StepMax { get; set; }
        public int Step { get; set; }
    }
}
