/*
 * Records time-stamped samples, each holding one base-unit value per element of an item list, and
 * computes statistics for one value column across the valid samples. Add appends a sample from the
 * live items, GetCurrentValue reads from the newest one, and Load and Save map each sample to a
 * child XML node. The shared Statistics object is reset and refilled on every GetStatistics call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelsaVan;
using System.Xml;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    public class WSD9Samples : List<WSD9Sample>
    {
        #region Constants
        public const string XKEY_Sample = "Sample";
        #endregion

        #region Constructors and Destructors
        //============================================================
        //============================================================
        public WSD9Samples()
        {
            Statistics = new WSD9Statistics();
        }
        #endregion

        #region Properties

        public bool Changed { get; set; }
        public WSD9Statistics Statistics { get; set; }
        #endregion

        #region Public functions

        //============================================================
        //============================================================
        public WSD9Sample Add(TimeSpan sampleTime, WSD9ItemList itemList)
        {
            // A null item list yields a sample that is returned but never added to the list.
            WSD9Sample sample = new WSD9Sample(this);

            if (itemList == null)
                return sample;

            sample.Valid = true;
            foreach (WSD9ItemListElement element in itemList)
            {
                // Each value is the item's BaseValue rendered with ToString and parsed back by
                // lsCDbl, in item-list order.
                sample.Values.Add(WSD9Utility.lsCDbl(element.Item.BaseValue.ToString()));
            }
            // Index is the sample's position in the list, read before the add, so it starts at 0.
            sample.Index = this.Count;
            sample.SampleTime = sampleTime;
            base.Add(sample);
            Changed = true;
            return sample;
        }
        //============================================================
        //============================================================
        public double? GetCurrentValue(int valueIndex)
        {
            // Reads from the newest sample; returns 0 when the list is empty and null when
            // valueIndex is out of range for that sample.
            double? value = (double?)0;
            try
            {
                if (this.Count > 0)
                {
                    int index = this.Count - 1;
                    value = (double?) this[index].Values[valueIndex];
                }
            }
            catch
            {
                value = null;
            }
            return value;
        }
        //============================================================
        //============================================================
        public bool Load(XmlNode samplesNode)
        {
            // ok stays true once every sample node has been read.
            bool ok = true;
            // Every child node is read as a sample, whatever its name.
            this.Clear();
            TimeSpan beginningOfTime = TimeSpan.FromSeconds(0);
            TimeSpan invalidSampleTime = TimeSpan.FromSeconds(-1);

            foreach (XmlNode sampleNode in samplesNode)
            {
                WSD9Sample sample = new WSD9Sample(this);
                sample.Load(sampleNode);
                // A time of 0 or -1 seconds is replaced by the sample's Index in seconds; for
                // example, Index 5 gets 5 s, while a sample at Index 0 keeps 0.
                if(sample.SampleTime == beginningOfTime || sample.SampleTime == invalidSampleTime)
                    sample.SampleTime = TimeSpan.FromSeconds(sample.Index);
                base.Add(sample);

            }
            Changed = false;
            return ok;
        }
        //============================================================
        //============================================================
        public bool Save(XmlNode samplesNode)
        {
            bool saved = true;
            foreach (WSD9Sample sample in this)
            {
                XmlNode sampleNode = WSD9Xml.CreateNode(samplesNode, XKEY_Sample);
                saved &= sample.Save(sampleNode);
            }
            // Changed is cleared even when a sample fails to save.
            Changed = false;
            return saved;
        }
        //============================================================
        //============================================================
        public WSD9Statistics GetStatistics(int valueIndex)
        {
            // The same Statistics instance is cleared and returned, so a result held by a caller
            // changes on the next call. Invalid samples and samples too short for valueIndex are
            // skipped.
            Statistics.Clear();
            foreach (WSD9Sample sample in this)
            {
                if(sample.Valid && valueIndex >= 0 && valueIndex < sample.Values.Count)
                    Statistics.Add(sample.Values[valueIndex]);
            }
            Statistics.Finish();
            return Statistics;
        }
        //============================================================
        //============================================================
        public override string ToString()
        {
            // Produces one line per sample with values separated by tabs, such as "1.5\t2", each
            // formatted with the current culture.
            StringBuilder data = new StringBuilder();
            foreach (WSD9Sample sample in this)
            {
                bool first = true;
                foreach (double value in sample.Values)
                {
                    if (first)
                        data.Append(value.ToString());
                    else 
                        data.AppendFormat("\t{0}",value.ToString());
                    first = false;
                }
                data.AppendLine();
            }
            return data.ToString();
        }

        #endregion
    }
}
