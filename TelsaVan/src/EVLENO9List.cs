/*
 * Wraps one List XML node. Its ID and Title are attributes on that node and are read or written on
 * each access, while its elements are loaded once, at construction, from the child node named
 * Elements. Setters mark the list Changed.
 */
using System.Xml;

namespace TelsaVan
{
    public class WSD9List
    {
        public WSD9ListElements mListElements;
        private bool mChanged;
        private WSD9Lists mParent;
        private XmlNode mBaseNode;

        public WSD9List(XmlNode listNode, WSD9Lists parent)
        {
            mBaseNode = listNode;
            mParent = parent;

            mListElements = new WSD9ListElements(WSD9Xml.GetNode(mBaseNode, "Elements"), this);
        }

        /// <summary>
        /// Sets the list's own flag to the argument but marks every element Changed = true whatever
        /// the argument is. WSD9Lists.AddList calls it with true after creating a list.
        /// </summary>
        public void SetChangedFlag(bool Changed)
        {
            mChanged = Changed;
            foreach(WSD9ListElement le in mListElements)
            {
                le.Changed = true;
            }
        }

        public XmlNode BaseNode { get { return mBaseNode; } }
        public WSD9Lists Parent { get { return mParent; } }

        public bool Changed { get { return mChanged; } set { mChanged = value; } }

        public WSD9ListElements ListElements { get { return mListElements; } }

        public int ListID
        {
            get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); }
        }
        public string Title
        {
            get { return WSD9Xml.GetAttributeValue(mBaseNode, "Title"); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Title", value); }
        }
    }
}
