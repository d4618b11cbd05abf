/*
 * Event data pairing a scale communication state with a WSD9ScaleStability result, both set by the
 * constructor and publicly writable.
 */
using System;
using BrivaNo.Functions.Calibrator.Scales;

namespace BrivaNo
{
    public class ScaleGetMassEventAgs  : EventArgs
    {
        public ScaleGetMassEventAgs(ScaleComStateEnum state, WSD9ScaleStability stabiltyResults)
        {
            this.State = state;
            this.StabiltyResults = stabiltyResults;
        }

        public WSD9ScaleStability StabiltyResults { get; set; }
        public ScaleComStateEnum State { get; set; }
    }
}
