/*
 * Wraps one Record element of a masstrack document. ID and CreatedAt are read and written directly
 * on the element's attributes, and the Parameters child is turned into a parameter list once, in
 * the constructor.
 */
using System;
using System.Xml;

namespace TelsaVan
{
    public class WSD9MasstrackRecord
    {
        #region Variables

        /// <summary>
        /// Set only by the ID and CreatedAt setters; parameter edits are tracked on the parameters
        /// themselves.
        /// </summary>
        private bool mChanged;
        private WSD9MasstrackRecords mParent;
        private XmlNode mBaseNode;
        private WSD9MasstrackParameters mParameters;

        #endregion Variables

        #region Construction

        public WSD9MasstrackRecord(XmlNode recordNode, WSD9MasstrackRecords parent)
        {
            mBaseNode = recordNode;
            mParent = parent;

            // daughter nodes
            XmlNode paramsNode = WSD9Xml.GetNode(mBaseNode, "Parameters");
            mParameters = new WSD9MasstrackParameters(paramsNode, this);

            // Saved starts false for every record object, including ones read from a file;
            // WSD9Masstrack.AppendNewRecord only accepts records whose Saved is false.
            Saved = false;
        }

        #endregion Construction

        #region Properties

        public WSD9MasstrackRecords Parent
        {
            get { return mParent; }
        }

        public XmlNode BaseNode
        {
            get { return mBaseNode; }
        }

        public WSD9MasstrackParameters Parameters
        {
            get { return mParameters; }
        }

        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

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

        /// <summary>
        /// Stored as an OLE automation date number whose fraction is the time of day; the setter
        /// marks the record changed.
        /// </summary>
        public DateTime CreatedAt
        {
            get
            {
                double value = WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "CreatedAt"));
                return DateTime.FromOADate(value);
            }
            set
            {
                mChanged = true;
                WSD9Xml.SetAttributeValue(mBaseNode, "CreatedAt", value.ToOADate().ToString());
            }
        }

        public bool Saved { get; set; }

        #endregion Properties
    }
}
