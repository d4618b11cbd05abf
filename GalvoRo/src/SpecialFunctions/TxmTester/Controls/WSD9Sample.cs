/*
 * Holds one measured sample, with its index, time offset, list of values and validity flag, and
 * reads or writes it as attributes of one XML node. Load and Save both clear Changed, so it is
 * false right after either one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    public class WSD9Sample
    {
        #region Constants

        private const string XKEY_ID = ("ID");
        private const string XKEY_Time = ("Time");
        private const string XKEY_Value = ("Value");
        private const string XKEY_Valid = ("Valid");
        #endregion Constants

        #region Constructors

        /// <summary>
        /// Defaults before any Load: index -1, zero time, no values, valid.
        /// </summary>
        public WSD9Sample(WSD9Samples parent)
        {
            Parent = parent;
            Index = -1;
            Values = new List<double>();
            SampleTime = TimeSpan.Zero;
            Valid = true;
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns false only for a null node; missing ID or Time attributes keep the current
        /// values, and a missing Valid attribute means valid.
        /// </summary>
        public bool Load(XmlNode sampleNode)
        {
            bool fRes = false;
            if (sampleNode == null)
            {
                return (fRes);
            }
            string attrValue = TelsaVan.WSD9Xml.GetAttributeValue(sampleNode, XKEY_ID);
            if (!String.IsNullOrEmpty(attrValue))
            {
                Index = WSD9Utility.lsCInt(attrValue);
            }
            attrValue = TelsaVan.WSD9Xml.GetAttributeValue(sampleNode, XKEY_Time);
            if (!String.IsNullOrEmpty(attrValue))
            {
                // Time is stored in seconds, so 90.5 becomes 1 minute 30.5 seconds.
                SampleTime = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(attrValue));
            }
            Values.Clear();
            attrValue = TelsaVan.WSD9Xml.GetAttributeValue(sampleNode, XKEY_Value);
            // Values are separated by |, so 1.5|2|3.25 gives three values; the list is cleared
            // first so the loaded values replace the old ones.
            foreach (string tmpStr in attrValue.Split(new char[] { '|' }))
            {
                Values.Add(WSD9Utility.lsCDbl(tmpStr));
            }
            attrValue = TelsaVan.WSD9Xml.GetAttributeValue(sampleNode, XKEY_Valid);
            if (!String.IsNullOrEmpty(attrValue))
            {
                Valid = WSD9Utility.lsCBool(attrValue);
            }
            else
            {
                Valid = true;
            }
            Changed = false;
            fRes = true;
            return (fRes);
        }

        /// <summary>
        /// Returns true even for a null node, which is left unwritten.
        /// </summary>
        public bool Save(XmlNode sampleNode)
        {
            bool fRes = true;
            if (sampleNode == null)
            {
                return (fRes);
            }
            // All attributes are removed first so the node holds exactly the four written here.
            sampleNode.Attributes.RemoveAll();
            TelsaVan.WSD9Xml.CreateAttribute(sampleNode, XKEY_ID, Index.ToString());
            TelsaVan.WSD9Xml.CreateAttribute(sampleNode, XKEY_Time, SampleTime.TotalSeconds.ToString());
            StringBuilder strBuilder = new StringBuilder();
            // Values are joined with | between them and none after the last, matching the split in
            // Load.
            foreach (double dblVal in Values)
            {
                if (strBuilder.Length == 0)
                {
                    strBuilder.Append(dblVal.ToString());
                }
                else
                {
                    strBuilder.AppendFormat("|{0}", dblVal.ToString());
                }
            }
            TelsaVan.WSD9Xml.CreateAttribute(sampleNode, XKEY_Value, strBuilder.ToString());
            TelsaVan.WSD9Xml.CreateAttribute(sampleNode, XKEY_Valid, WSD9Utility.lsCBoolToInt(Valid).ToString());
            Changed = false;
            fRes = true;
            return (fRes);
        }

        #endregion Public Methods
        #region Public Properties

        public WSD9Samples Parent { get; set; }
        public bool Changed { get; set; }
        public int Index { get; set; }
        public List<double> Values { get; set; }
        public TimeSpan SampleTime { get; set; }
        public bool Valid { get; set; }

        #endregion Public Properties

    }
}
