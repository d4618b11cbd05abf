/*
 * Event data holding a measured value, a maximum and a WSD9ItemList, all set by the constructor
 * and still publicly writable afterwards.
 */
using System;
using TelsaVan;

namespace BrivaNo
{
    public class MeasurementEventArgs : EventArgs
    {
        public MeasurementEventArgs(double value, double maximum, WSD9ItemList itemList)
        {
            this.Value = value;
            this.Maximum = maximum;
            this.ItemList = itemList;
        }

        public double Value { get; set; }
        public double Maximum { get; set; }
        public WSD9ItemList ItemList { get; set; }
    }
    
}
