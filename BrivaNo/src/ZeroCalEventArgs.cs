/*
 * Event data bundling a transmitter with three WSD9Item values for flow rate, zero start limit and
 * maximum flow rate. ForceZeroCalibration starts false and is writable, so a handler can set it on
 * the shared instance.
 */
using System;
using TelsaVan;

namespace BrivaNo
{
    public class ZeroCalEventArgs : EventArgs
    {
        public ZeroCalEventArgs(IWSD9Transmitter transmitter, WSD9Item flowRate, WSD9Item zeroStartLimit, WSD9Item maximumFlowRate)
        {
            this.Transmitter = transmitter;
            this.FlowRate = flowRate;
            this.ZeroStartLimit = zeroStartLimit;
            this.MaximumFlowRate = maximumFlowRate;
            this.ForceZeroCalibration = false;
        }
        
        public IWSD9Transmitter Transmitter { get; set; }
        public WSD9Item FlowRate { get; set; }
        public WSD9Item ZeroStartLimit { get; set; }
        public WSD9Item MaximumFlowRate { get; set; }
        public bool ForceZeroCalibration { get; set; }
    }   
}
