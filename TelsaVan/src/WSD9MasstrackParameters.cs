/*
 * Wraps the Parameters element of one masstrack record as a list holding one parameter object per
 * child node. TxmID is read from and written to that element's attribute.
 */
using System.Collections.Generic;
using System.Xml;

namespace TelsaVan
{
    public class WSD9MasstrackParameters : List<WSD9MasstrackParameter>
    {
        #region Variables

        private XmlNode mBaseNode;
        private WSD9MasstrackRecord mParent;

        #endregion Variables

        #region Construction

        public WSD9MasstrackParameters(XmlNode paramsNode, WSD9MasstrackRecord parent)
        {
            Clear();
            mBaseNode = paramsNode;
            mParent = parent;
            CreateParameters();
        }

        #endregion Construction

        #region Files/IO

        /// <summary>
        /// Returns false and leaves the list empty when the record has no Parameters node. The list
        /// is not cleared first, so a second call adds a second object for every node.
        /// </summary>
        public bool CreateParameters()
        {
            if(BaseNode == null)
            {
                return false;
            }

            foreach (XmlNode paramNode in BaseNode)
            {
                WSD9MasstrackParameter newParameter = new WSD9MasstrackParameter(paramNode, this);
                this.Add(newParameter);
            }
            return true;
        }

        #endregion Files/IO

        #region Properties

        public WSD9MasstrackRecord Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public XmlNode BaseNode
        {
            get { return mBaseNode; }
            set { mBaseNode = value; }
        }

        /// <summary>
        /// There is no Changed flag for TxmID; it is read from the attribute on every access.
        /// </summary>
        public int TxmID
        {
            get
            {
                return WSD9Utility.lsCInt( WSD9Xml.GetAttributeValue(mBaseNode, "TxmID"));
            }
            set
            {
                WSD9Xml.SetAttributeValue(mBaseNode, "TxmID", value.ToString());
            }
        }

        #endregion Properties
    }
}
