/*
 * Holds one linearization point (index, flow rate, flow error, phase, correction, offset, slope
 * and two flags) and copies it to and from the attributes of an XML element named
 * LinearizationPoint. The constructor runs Clear, so an object that is never loaded has defined
 * defaults. Save and Load both check the node first and return false without changing anything
 * when it is null or has another name; otherwise they return true. Both use the same nine
 * attribute names, so a node written by Save can be read back by Load.
 */
using System.Xml;
using TelsaVan;

namespace BrivaNo
{
    public class WSD9LinearityPoint
    {
        public WSD9LinearityPoint()
        {
            // Gives every property a defined starting value before any Load, so attributes missing
            // from the XML leave these defaults in place.
            Clear();
        }

        private void Clear()
        {
            Index = -1;
            Download = false;
            FlowRate = 0;
            FlowError = 0;
            Phase = 0;
            // Correction and Slope start at 1, unlike the other numeric values, which start at 0
            // (or -1 for Index).
            Correction = 1;
            Ignore = false;
            Offset = 0d;
            Slope = 1d;
        }

        #region Save/Load

        public bool Save(XmlNode linearizationPointNode)
        {
            bool blnRtn = false;

            if (linearizationPointNode == null)
            {
                return blnRtn;
            }
            // The name check ignores case under the current culture, so "linearizationpoint" also
            // passes.
            if (!linearizationPointNode.Name.Equals("LinearizationPoint", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return blnRtn;
            }
            // The values are formatted with ToString under the current culture, so a double such
            // as 1.5 may be written as "1,5" in some cultures.
            WSD9Xml.CreateAttribute(linearizationPointNode, "Index", Index.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "Download", Download.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "FlowRate", FlowRate.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "FlowError", FlowError.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "Phase", Phase.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "Correction", Correction.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "Ignore", Ignore.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "Offset", Offset.ToString());
            WSD9Xml.CreateAttribute(linearizationPointNode, "Slope", Slope.ToString());

            // True only means the node passed both checks, because the results of the
            // CreateAttribute calls are never checked.
            blnRtn = true;

            return blnRtn;

        }

        public bool Load(XmlNode linearizationPointNode)
        {
            bool blnRtn = false;

            if (linearizationPointNode == null)
            {
                return blnRtn;
            }
            if (!linearizationPointNode.Name.Equals("LinearizationPoint", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return blnRtn;
            }

            // A missing, empty or whitespace-only attribute skips its assignment and keeps the
            // current value. Load never calls Clear, so loading into an object that already holds
            // data can mix old and new values.
            string strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Index");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Index = WSD9Utility.lsCInt(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Download");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Download = WSD9Utility.lsCBool(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "FlowRate");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                FlowRate = WSD9Utility.lsCDbl(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "FlowError");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                FlowError = WSD9Utility.lsCDbl(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Phase");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Phase = WSD9Utility.lsCDbl(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Correction");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Correction = WSD9Utility.lsCDbl(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Ignore");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Ignore = WSD9Utility.lsCBool(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Offset");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Offset = WSD9Utility.lsCDbl(strValue);
            }
            strValue = WSD9Xml.GetAttributeValue(linearizationPointNode, "Slope");
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                Slope = WSD9Utility.lsCDbl(strValue);
            }

            // As in Save, true means the node passed the checks, not that any attribute was found.
            blnRtn = true;

            return blnRtn;
        }


        #endregion

        #region Props

        /// <summary>
        /// Stays -1 until it is set directly or loaded.
        /// </summary>
        public int Index { get; set; }

        public bool Download { get; set; }

        public double FlowRate { get; set; }

        public double FlowError { get; set; }

        public double Phase { get; set; }

        public double Correction { get; set; }

        /// <summary>
        /// This class only stores and saves Ignore and Download and never reads them itself.
        /// </summary>
        public bool Ignore { get; set; }

        public double Offset { get; set; }

        public double Slope { get; set; }

        #endregion
    }
}
