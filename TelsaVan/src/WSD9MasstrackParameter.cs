/*
 * Presents one Parameter element of a masstrack record as typed properties that read and write the
 * element's attributes directly. Nothing is cached, so the XML node is the only store of values.
 * Each setter writes the attribute text and sets Changed, which nothing here clears. Parent points
 * to the owning parameter list.
 */
using System;
using System.Xml;

namespace TelsaVan
{
    public class WSD9MasstrackParameter
    {
        #region Variables

        private bool mChanged;
        private WSD9MasstrackParameters mParent;
        private XmlNode mBaseNode;

        #endregion Variables

        #region Construction

        public WSD9MasstrackParameter(XmlNode paramNode, WSD9MasstrackParameters parent)
        {
            mBaseNode = paramNode;
            mParent = parent;
        }

        #endregion Construction

        #region Properties

        public WSD9MasstrackParameters Parent
        {
            get { return mParent; }
        }

        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

        /// <summary>
        /// ID is the parameter's position within its record. It is separate from
        /// ItemListElementIndex, which stores ElmID, the index of the item list element the
        /// parameter came from.
        /// </summary>
        public int ID
        {
            get
            {
                return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID"));
            }
            set 
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString());
            }
        }

        public int ItemListElementIndex
        {
            get
            {
                return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ElmID"));
            }
            set
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "ElmID", value.ToString());
            }
        }

        /// <summary>
        /// The integer in the Type attribute is cast straight to the enum, so an unknown number
        /// yields an undefined enum value rather than an error.
        /// </summary>
        public WSD9Item.MasstrackTypeEnum Type
        {
            get
            {
                return (WSD9Item.MasstrackTypeEnum)WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Type"));
            }
            set
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "Type", ((int)value).ToString());
            }
        }

        /// <summary>
        /// Value stays text because it may hold one number or several joined with '|', as written
        /// by WSD9Masstrack.AppendNewRecord.
        /// </summary>
        public string Value
        {
            get
            {
                return WSD9Xml.GetAttributeValue(mBaseNode, "Value");
            }
            set 
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "Value", value);
            }
        }

        /// <summary>
        /// Average, Range and StdDev are written with double.ToString and parsed back with lsCDbl;
        /// for Constant parameters the stored text is empty.
        /// </summary>
        public double Average
        {
            get
            {
                return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "Average"));
            }
            set
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "Average", value.ToString());
            }
        }

        public double Range
        {
            get
            {
                return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "Range"));
            }
            set
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "Range", value.ToString());
            }
        }

        public double StdDev
        {
            get
            {
                return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "StdDev"));
            }
            set
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "StdDev", value.ToString());
            }
        }

        #endregion Eigenschaften
    }
}
