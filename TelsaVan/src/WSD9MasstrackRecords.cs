/*
 * Wraps the Records element of a masstrack document as a list with one record object per child
 * node, built once when the list is constructed.
 */
using System.Collections.Generic;
using System.Xml;

namespace TelsaVan
{
    public class WSD9MasstrackRecords : List<WSD9MasstrackRecord>
    {
        #region Variables

        private XmlNode mBaseNode;
        private WSD9Masstrack mParent;

        #endregion Variables

        #region Construction

        public WSD9MasstrackRecords(XmlNode recordsNode, WSD9Masstrack parent)
        {
            Clear();
            mBaseNode = recordsNode;
            mParent = parent;
            CreateRecords();
        }
        #endregion Construction

        #region Files

        public bool CreateRecords()
        {
            if (BaseNode == null)
            {
                return false;
            }

            foreach (XmlNode recordNode in BaseNode)
            {
                WSD9MasstrackRecord newRecord = new WSD9MasstrackRecord(recordNode, this);
                this.Add(newRecord);
            }
            return true;
        }

        /// <summary>
        /// Builds a fresh list from the same node and parent. The clone therefore holds new record
        /// objects over the same XML elements, each with Saved reset to false, and includes records
        /// appended to the XML since the original list was read.
        /// </summary>
        public WSD9MasstrackRecords Clone()
        {
            WSD9MasstrackRecords result = new WSD9MasstrackRecords(this.BaseNode, this.Parent);
            return result;
        }

        #endregion Files

        #region Properties

        public WSD9Masstrack Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public XmlNode BaseNode
        {
            get { return mBaseNode; }
            set { mBaseNode = value; }
        }

        #endregion Properties
    }
}
