using System.Xml;

namespace TelsaVan
{
    /// <summary>
    /// One selectable list, wrapping a List node. Its elements are loaded from the "Elements" child
    /// when the list is constructed.
    /// </summary>
    public class EVLENO9List
    {
        public EVLENO9ListElements mListElements;
        private bool mChanged;
        private EVLENO9Lists mParent;
        private XmlNode mBaseNode;

        public EVLENO9List(XmlNode listNode, EVLENO9Lists parent)
        {
            mBaseNode = listNode;
            mParent = parent;

            mListElements = new EVLENO9ListElements(EVLENO9Xml.GetNode(mBaseNode, "Elements"), this);
        }

        /// <summary>
        /// The list takes the given flag, while each element is set to true whatever that flag is.
        /// </summary>
        public void SetChangedFlag(bool Changed)
        {
            mChanged = Changed;
            foreach(EVLENO9ListElement le in mListElements)
            {
                le.Changed = true;
            }
        }

        public XmlNode BaseNode { get { return mBaseNode; } }
        public EVLENO9Lists Parent { get { return mParent; } }

        public bool Changed { get { return mChanged; } set { mChanged = value; } }

        public EVLENO9ListElements ListElements { get { return mListElements; } }

        /// <summary>
        /// Setting the ID marks the list as changed. Reindex uses this setter.
        /// </summary>
        public int ListID
        {
            get { return EVLENO9Utility.lsCInt(EVLENO9Xml.GetAttributeValue(mBaseNode, "ID")); }
            set { mChanged = true; EVLENO9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); }
        }
        public string Title
        {
            get { return EVLENO9Xml.GetAttributeValue(mBaseNode, "Title"); }
            set { mChanged = true; EVLENO9Xml.SetAttributeValue(mBaseNode, "Title", value); }
        }
    }
}
