using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Container for one sample.
    /// </summary>
    public class WSD9Sample
    {
        public WSD9Sample(WSD9Samples parent)
        {
            this.Parent = parent;
            // -1 marks a sample that has not yet been placed in a list.
            this.Index = -1;
            this.Values = new List<double>();
            this.SampleTime = TimeSpan.Zero;
            // New samples start out valid. Callers mark pre-sampling and over-sampling samples as
            // invalid.
            this.Valid = true;
        }

        /// <summary>
        /// Loads the sample node.
        /// </summary>
        /// <param name="sampleNode">Reference to the sample node</param>
        /// <returns>true if successful</returns>
        public bool Load(XmlNode sampleNode)
        {
            bool result = false;

            // sanity check(s)
            if (sampleNode == null)
            {
                return result;
            }

            // A missing ID or Time attribute leaves the constructor defaults, which are -1 and
            // zero seconds.
            string text = WSD9Xml.GetAttributeValue(sampleNode, "ID");
            if (!string.IsNullOrEmpty(text))
            {
                this.Index = WSD9Utility.lsCInt(text);
            }
            text = WSD9Xml.GetAttributeValue(sampleNode, "Time");
            if (!string.IsNullOrEmpty(text))
            {
                this.SampleTime = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(text));
            }
            // Values are cleared first so that loading into an existing sample replaces its values
            // instead of appending to them.
            this.Values.Clear();
            text = WSD9Xml.GetAttributeValue(sampleNode, "Value");
            // Values are stored as one '|'-separated attribute, in the order of the item list they
            // were captured from. The same position is later used as valueIndex in GetStatistics.
            foreach (string value in text.Split('|'))
            {
                this.Values.Add(WSD9Utility.lsCDbl(value));
            }
            text = WSD9Xml.GetAttributeValue(sampleNode, "Valid");
            if (!string.IsNullOrEmpty(text))
            {
                this.Valid = WSD9Utility.lsCBool(text);
            }
            else
            {
                // Files that have no Valid attribute treat every sample as valid.
                this.Valid = true;      // Upwards compatibility
            }
            this.Changed = false;

            result = true;

            return result;
        }

        /// <summary>
        /// Saves the sample node.
        /// </summary>
        /// <param name="sampleNode">Reference to the sample node</param>
        /// <returns>true if successful</returns>
        public bool Save(XmlNode sampleNode)
        {
            bool result = true;

            // sanity check(s)
            if (sampleNode == null)
            {
                return result;
            }

            // Attributes are cleared first, so re-saving into the same node replaces them instead
            // of adding duplicates.
            sampleNode.Attributes.RemoveAll();
            WSD9Xml.CreateAttribute(sampleNode, "ID", this.Index.ToString());
            // Time is stored in seconds, which matches TimeSpan.FromSeconds in Load.
            WSD9Xml.CreateAttribute(sampleNode, "Time", this.SampleTime.TotalSeconds.ToString());
            StringBuilder builder = new StringBuilder();
            foreach (double value in this.Values)
            {
                // Builds a '|'-separated list with no leading separator. For example, 1.5 and 2
                // become "1.5|2", which matches the split in Load.
                if (builder.Length == 0)
                {
                    builder.Append(value.ToString());
                }
                else
                {
                    builder.AppendFormat("|{0}", value.ToString());
                }
            }
            WSD9Xml.CreateAttribute(sampleNode, "Value", builder.ToString());
            WSD9Xml.CreateAttribute(sampleNode, "Valid", WSD9Utility.lsCBoolToInt(this.Valid).ToString());
            this.Changed = false;
            result = true;

            return result;
        }

        public WSD9Samples Parent
        {
            get;
            set;
        }

        public bool Changed
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public List<double> Values
        {
            get;
            set;
        }

        public TimeSpan SampleTime
        {
            get;
            set;
        }

        /// <summary>
        /// true, if the value is ok
        /// </summary>
        public bool Valid
        {
            get;
            set;
        }
    }

    /// <summary>
    /// List of samples.
    /// </summary>
    public class WSD9Samples : List<WSD9Sample>
    {
        /// <summary>
        /// Derives from List&lt;WSD9Sample&gt;. The Add overloads below assign Index and set
        /// Changed. The Add inherited from List does neither.
        /// </summary>
        public WSD9Samples(IWSD9Measurement parent)
        {
            this.Parent = parent;
            this.Statistics = new WSD9Statistics();
            // Default maximum spread of the values is 0.01.
            this.RangeLimit = (double)0.01;
        }

        /// <summary>
        /// Adds a sample with item list.
        /// </summary>
        /// <param name="sampleTime">Sample time relative to the start of the measurement</param>
        /// <param name="itemList">Reference to the list of transmitter items</param>
        /// <returns>reference to the object created</returns>
        public WSD9Sample Add(TimeSpan sampleTime, WSD9ItemList itemList)
        {
            WSD9Sample sample = new WSD9Sample(this);

            // sanity check(s)
            if (itemList == null)
            {
                // A null item list returns a detached sample that is never added to the list.
                return sample;
            }

            sample.Valid = true;

            foreach (WSD9ItemListElement item in itemList)
            {
                // Each item's base value is converted through its string form. The order of items
                // fixes the value positions used by GetStatistics.
                sample.Values.Add(WSD9Utility.lsCDbl(item.Item.BaseValue.ToString()));
            }
            // Index is the list position at the moment of adding, so it matches the sample's
            // position as long as only these Add methods are used.
            sample.Index = this.Count;
            sample.SampleTime = sampleTime;
            base.Add(sample);
            this.Changed = true;

            return sample;
        }

        /// <summary>
        /// Adds a sample with item list and the defined state.
        /// </summary>
        /// <param name="sampleTime"></param>
        /// <param name="itemList"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public WSD9Sample Add(TimeSpan sampleTime, WSD9ItemList itemList, MeasurementStateEnum state)
        {
            WSD9Sample sample = new WSD9Sample(this);

            // sanity check(s)
            if (itemList == null)
            {
                return sample;
            }

            switch (state)
            {
                // Samples taken while pre-sampling or over-sampling are stored but marked invalid,
                // so GetStatistics skips them.
                case MeasurementStateEnum.PreSamping:
                case MeasurementStateEnum.OverSampling:
                    sample.Valid = false;
                    break;
                default:
                    sample.Valid = true;
                    break;
            }

            foreach (WSD9ItemListElement item in itemList)
            {
                sample.Values.Add(WSD9Utility.lsCDbl(item.Item.BaseValue.ToString()));
            }
            sample.Index = this.Count;
            sample.SampleTime = sampleTime;
            base.Add(sample);
            this.Changed = true;

            return sample;
        }
        
        /// <summary>
        /// Loads the samples.
        /// </summary>
        /// <param name="samplesNode">Reference to the samples node</param>
        /// <returns>true if successful</returns>
        public bool Load(XmlNode samplesNode)
        {
            bool result = false;

            // Existing samples are discarded, so this replaces the list rather than merging into
            // it.
            this.Clear();
            TimeSpan zero = TimeSpan.FromSeconds(0);
            TimeSpan invalid = TimeSpan.FromSeconds(-1);
            foreach (XmlNode sampleNode in samplesNode)
            {
                WSD9Sample sample = new WSD9Sample(this);
                sample.Load(sampleNode);
                // don't want to break upward compatibility!
                if (sample.SampleTime == zero ||
                    sample.SampleTime == invalid)
                {
                    sample.SampleTime = TimeSpan.FromSeconds((double)sample.Index);
                }
                // base.Add is used so the Index read from the file is kept and not renumbered.
                base.Add(sample);
            }
            this.Changed = false;
            result = true;

            return result;
        }

        /// <summary>
        /// Saves the samples.
        /// </summary>
        /// <param name="samplesNode">Reference to the samples node</param>
        /// <returns>true if successful</returns>
        public bool Save(XmlNode samplesNode)
        {
            bool result = true;

            foreach (WSD9Sample sample in this)
            {
                // One new Sample child is created per sample. Existing children of samplesNode are
                // not removed here.
                XmlNode sampleNode = WSD9Xml.CreateNode(samplesNode, "Sample");
                // The result stays true only if every sample saves successfully.
                result &= sample.Save(sampleNode);
            }
            this.Changed = false;

            return result;
        }

        /// <summary>
        /// Gets statistics for specified value.
        /// </summary>
        /// <param name="valueIndex">Index of the value</param>
        /// <returns>statistics</returns>
        public WSD9Statistics GetStatistics(int valueIndex)
        {
            // reset statistics
            this.Statistics.Clear();

            // iterate through all samples
            foreach (WSD9Sample sample in this)
            {
                // sanity check(s)
                if ((!sample.Valid) ||
                    (valueIndex < 0) ||
                    (valueIndex >= sample.Values.Count))
                {
                    continue;
                }

                //add value to statistics
                this.Statistics.Add(sample.Values[valueIndex]);
            }

            // finish statistics
            this.Statistics.Finish();

            return this.Statistics;
        }

        /// <summary>
        /// Gets statistics for specified value.
        /// </summary>
        /// <param name="valueIndex">Index of the value</param>
        /// <param name="findAverage">Calculate only the average</param>
        /// <returns>statistics</returns>
        public WSD9Statistics GetStatistics(int valueIndex, bool findAverage)
        {
            // This overload returns a new instance and leaves the shared Statistics property
            // untouched.
            WSD9Statistics statistics = new WSD9Statistics();

            // iterate through all samples
            foreach (WSD9Sample sample in this)
            {
                // sanity check(s)
                if ((!sample.Valid) ||
                    (valueIndex < 0) ||
                    (valueIndex >= sample.Values.Count))
                {
                    continue;
                }

                //add value to statistics
                statistics.Add(sample.Values[valueIndex]);
            }

            // finish statistics
            statistics.Finish();

            return statistics;
        }

        // ************************************************************
        //
        //  Defines the properties
        //

        /// <summary>
        /// Parent.
        /// </summary>
        public IWSD9Measurement Parent { get; set; }

        /// <summary>
        /// Changed flag.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Statistics.
        /// </summary>
        public WSD9Statistics Statistics { get; set; }

        /// <summary>
        /// Determines the maximum spread of the sampled values for moving
        /// average calculation purposes.
        /// default: 0.01
        /// </summary>
        public double RangeLimit { get; set; }
    }
}
