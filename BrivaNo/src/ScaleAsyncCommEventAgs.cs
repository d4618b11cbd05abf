/*
 * Event data pairing a scale communication state with an answer string, both set by the
 * constructor.
 */
using System;
namespace BrivaNo
{
    public class ScaleAsyncCommEventAgs : EventArgs
    {
        public ScaleAsyncCommEventAgs(ScaleComStateEnum state, string answer)
        {
            this.State = state;
            this.Answer = answer;
        }
        public ScaleComStateEnum State { get; set; }
        
        public string Answer {get; set;}
    }
}
