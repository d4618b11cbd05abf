/*
 * Presents the Element children of an Elements XML node as a list of objects, each reading and
 * writing its ID, Title, Value and Tag attributes directly on its node. The collection keeps list
 * order and the XML children in step: adding appends both a node and an object, removing deletes
 * both, and Reindex then rewrites ID so each element's ID equals its position. Lookups by number
 * use the position, so they agree with the ID attribute only while that invariant holds. Every
 * setter marks its element Changed, which the owning collections report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
    /// <summary>
    /// Holds no data of its own besides the Changed flag. Every property is a direct view of an
    /// attribute on BaseNode.
    /// </summary>
    public class WSD9ListElement
    {
        private bool mChanged;
        private WSD9ListElements mParent;
        private XmlNode mBaseNode;

        public WSD9ListElement(XmlNode listElementNode, WSD9ListElements parent)
        {
            mBaseNode = listElementNode;
            mParent = parent;
        }
        public XmlNode BaseNode { get { return mBaseNode; } }
        public WSD9ListElements Parent { get { return mParent; } }

        public bool Changed { get { return mChanged; } set { mChanged = value; } }

        public int ElementID
        {
            get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); }
        }
        public string Title
        {
            get { return WSD9Xml.GetAttributeValue(mBaseNode, "Title"); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Title", value); }
        }
        public string Value
        {
            get { return WSD9Xml.GetAttributeValue(mBaseNode, "Value"); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Value", value); }
        }
        public string Tag
        {
            get { return WSD9Xml.GetAttributeValue(mBaseNode, "Tag"); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Tag", value); }
        }
    }

    public class WSD9ListElements : List<WSD9ListElement>
    {
        private WSD9List mParent;
        private XmlNode mBaseNode;
       
        public WSD9ListElements(XmlNode listElementsNode, WSD9List parent)
        {
            mBaseNode = listElementsNode;
            mParent = parent;
            CreateElements();
        }

        private XmlNodeList GetElements()
        {
            return WSD9Xml.GetNodes(mBaseNode, "Element");
        }

        private bool CreateElements()
        {
            XmlNodeList listElementNodes = GetElements();

            // A null node list leaves the collection empty.
            if (listElementNodes == null) return false;

            foreach (XmlNode listElementNode in listElementNodes)
            {
                WSD9ListElement listElement = new WSD9ListElement(listElementNode, this);
                this.Add(listElement);
            }

            return true;
        }

        /// <summary>
        /// Looks up by list position, not by the ID attribute. Out-of-range numbers return null.
        /// </summary>
        public WSD9ListElement GetElement(int ElementID)
        {
            if (ElementID < 0 || ElementID >= this.Count) return null;

            return this[ElementID];
        }

        /// <summary>
        /// Matches each element on one field only: Title when it is not empty, otherwise Value when
        /// that is not empty, otherwise Tag. The comparison is case-insensitive under the current
        /// culture, and the first match or null is returned. For example, an element titled "Speed"
        /// with Value "S" is found by "speed" but not by "S".
        /// </summary>
        public WSD9ListElement GetElement(string Title)
        {
            WSD9ListElement listElement = null;

            foreach (WSD9ListElement temp in this)
            {
                if (temp.Title != String.Empty)
                {
                    if (temp.Title.Equals(Title, StringComparison.CurrentCultureIgnoreCase))
                    {
                        listElement = temp;
                        break;
                    }
                }
                else
                {
                    if (temp.Value != String.Empty)
                    {
                        if (temp.Value.ToString().Equals(Title, StringComparison.CurrentCultureIgnoreCase))
                        {
                            listElement = temp;
                            break;
                        }

                    }
                    else
                    {
                        if (temp.Tag.ToString().Equals(Title, StringComparison.CurrentCultureIgnoreCase))
                        {
                            listElement = temp;
                            break;
                        }
                    }                
                }
            }

            return listElement;
        }

        /// <summary>
        /// The new element's ID is the current count, so with three elements it gets ID 3 and Title
        /// "Element3", with empty Value and Tag. The node is appended under BaseNode and the object
        /// at the end of the list, keeping position and ID equal.
        /// </summary>
        public WSD9ListElement AddElement()
        {
            if (BaseNode == null) return null;

            int ElementID = this.Count;

            XmlNode listElementNode = WSD9Xml.CreateNode(BaseNode, "Element");

            WSD9Xml.CreateAttribute(listElementNode, "ID", ElementID.ToString());
            WSD9Xml.CreateAttribute(listElementNode, "Title",  String.Format("Element{0}", ElementID.ToString()));
            WSD9Xml.CreateAttribute(listElementNode, "Value", "");
            WSD9Xml.CreateAttribute(listElementNode, "Tag", "");

            WSD9ListElement listElement = new WSD9ListElement(listElementNode, this);
            listElement.Changed = true;

            this.Add(listElement);
            return listElement;
        }

        public bool RemoveElement(int elementID)
        {
            XmlNode listElementsNode = mBaseNode;

            if (listElementsNode == null) return false;

            // Counts every child node of the Elements node, so when it holds a single element,
            // that element cannot be removed.
            if (listElementsNode.ChildNodes.Count <= 1) return false;

            WSD9ListElement listElement = GetElement(elementID);
            if (listElement == null) return false;

            try
            {
                // The XML node is removed first. If that throws, the list is left as it was and
                // false is returned.
                listElementsNode.RemoveChild(listElement.BaseNode);
                this.Remove(listElement);
                Reindex();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rewrites only IDs that differ. After removing position 1 from IDs 0, 1, 2, only the
        /// former element 2 gets ID 1 and is marked Changed by the ElementID setter.
        /// </summary>
        public void Reindex()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ElementID != i)
                {
                    this[i].ElementID = i;
                }
            }
        }


        public XmlNode BaseNode { get { return mBaseNode; } }
        public WSD9List Parent { get { return mParent; } }
    }
}
