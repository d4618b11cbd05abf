/*
 * Measures elapsed wall-clock time as the difference between two DateTime tick readings, refreshed
 * by Update and set back to zero by Reset.
 */
using System;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    public class WSD9ElapsedTime
    {
        public WSD9ElapsedTime()
        {
            Reset();
        }

        public TimeSpan Reset()
        {
            StartTick = DateTime.Now.Ticks;
            CurrentTick = StartTick;
            return (ElapsedTime);
        }

        public TimeSpan Update()
        {
            CurrentTick = DateTime.Now.Ticks;
            return (ElapsedTime);
        }

        /// <summary>
        /// Ticks are 100 ns each, so 1.5 seconds gives 15,000,000.
        /// </summary>
        public long TickCount
        {
            get { return CurrentTick - StartTick; }
        }


        public TimeSpan ElapsedTime
        {
            get { return new TimeSpan(TickCount); }
        }

        public long StartTick { get; set; }
        public long CurrentTick { get; set; }


    }
}
