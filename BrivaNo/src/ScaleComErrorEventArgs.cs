/*
 * Event data carrying a single Exception, set by the constructor.
 */
using System;

namespace BrivaNo
{
    public class ScaleComErrorEventArgs : EventArgs
    {
        public ScaleComErrorEventArgs(Exception exeption)
        {
            this.Exception = exeption;
        }
        public Exception Exception { get; set; } 
    }
    
}
