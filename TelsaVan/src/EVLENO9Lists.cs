/*
 * Builds one WSD9List for each child of the Lists node found under the given base node, and keeps
 * that collection, the XML and each list's ID attribute aligned. AddList creates a complete List
 * node with one starting element, and RemoveList deletes a list and renumbers the rest. Changed
 * combines the flags of every list and every element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Lists : List<WSD9List>
    {
        private IWSD9Transmitter mParent;
        private XmlNode mBaseNode;

        public WSD9Lists(XmlNode listsNode, IWSD9Transmitter parent)
        {
            mBaseNode = listsNode;
            mParent = parent;
            CreateLists();
        }

        private XmlNode GetLists()
        {
            return WSD9Xml.GetNode(mBaseNode, "Lists");
        }

        private bool CreateLists()
        {
            XmlNode listsNode = GetLists();

            if (listsNode == null) return false;

            // Every child node of Lists is wrapped, whatever its name.
            foreach (XmlNode listNode in listsNode)
            {
                WSD9List list = new WSD9List(listNode, this);
                this.Add(list);
            }

            return true;
        }

        /// <summary>
        /// Looks up by position. Outside code reaches it only through the string overload.
        /// </summary>
        private WSD9List GetList(int ListID)
        {
            if (ListID < 0 || ListID >= this.Count) return null;

            return this[ListID];
        }

        /// <summary>
        /// Text that parses as an integer is always treated as a position, so "2" returns the third
        /// list even if another list is titled "2". Other text is matched against Title ordinally,
        /// ignoring case, and the first match or null is returned.
        /// </summary>
        public WSD9List GetList(string ListNameOrIndex)
        {
            WSD9List list = null;

            int idx = 0;
            if (Int32.TryParse(ListNameOrIndex, out idx))
            {
                return GetList(idx);
            }

            foreach (WSD9List temp in this)
            {
                if (temp.Title.Equals(ListNameOrIndex, StringComparison.OrdinalIgnoreCase))
                {
                    list = temp;
                    break;
                }
            }

            return list;
        }

        public WSD9List AddList()
        {
            XmlNode listsNode = GetLists();

            if (listsNode == null) return null;

            // The new ID is the number of XML children already under Lists. When two lists exist
            // this gives ID 2 and Title "List2".
            int ListID = listsNode.ChildNodes.Count;

            XmlNode listNode = WSD9Xml.CreateNode(listsNode, "List");
            if (listNode == null) return null;

            WSD9Xml.CreateAttribute(listNode, "ID", ListID.ToString());
            WSD9Xml.CreateAttribute(listNode, "Title", String.Format("List{0}", ListID.ToString()));
            // The Elements node must exist before the WSD9List is built, because its constructor
            // loads elements from that child.
            CreateBaseElement(listNode);

            WSD9List list = new WSD9List(listNode, this);
            list.SetChangedFlag(true);

            this.Add(list);
            return list;
        }

        /// <summary>
        /// Despite the parameter name, this receives the List node. It adds an Elements node
        /// holding one Element with ID 0, Title "Element0" and empty Value and Tag, and returns
        /// that Element node.
        /// </summary>
        public XmlNode CreateBaseElement(XmlNode listsNode)
        {
            XmlNode listElementsNode = WSD9Xml.CreateNode(listsNode, "Elements");
            XmlNode baseElement = WSD9Xml.CreateNode(listElementsNode, "Element");

            int elementID = 0;
            WSD9Xml.CreateAttribute(baseElement, "ID", elementID.ToString());
            WSD9Xml.CreateAttribute(baseElement, "Title", String.Format("Element{0}", elementID.ToString()));
            WSD9Xml.CreateAttribute(baseElement, "Value", "");
            WSD9Xml.CreateAttribute(baseElement, "Tag", "");

            return baseElement;
        }

        /// <summary>
        /// Unlike element removal, there is no minimum count, so the last list can be removed.
        /// </summary>
        public bool RemoveList(int listID)
        {
            XmlNode listsNode = GetLists();

            if (listsNode == null) return false;

            WSD9List list = GetList(listID);
            if (list == null) return false;

            try
            {
                listsNode.RemoveChild(list.BaseNode);
                this.Remove(list);
                Reindex();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Reindex()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ListID != i)
                {
                    this[i].ListID = i;
                }
            }
        }

        public IWSD9Transmitter Parent { get { return mParent; } set { mParent = value; } }
        /// <summary>
        /// Returns true when any list, or any element of any list, is Changed. Setting it writes
        /// the same value to all of them.
        /// </summary>
        public bool Changed
        {
            get
            {
                bool changed = false;

                foreach (WSD9List list in this)
                {
                    if (list.Changed) { changed = true; break; }

                    foreach (WSD9ListElement listElement in list.ListElements)
                    {
                        if (listElement.Changed) { changed = true; break; }
                    }
                    
                }

                return changed;
            }
            set 
            {
                foreach (WSD9List list in this)
                {
                    list.Changed = value;

                    foreach (WSD9ListElement listElement in list.ListElements)
                    {
                        listElement.Changed = value;
                    }
                }
            }
        }
    }
}
