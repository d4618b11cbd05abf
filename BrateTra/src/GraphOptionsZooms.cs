/*
 * Holds zoom levels from one XML node the same way the color list does. Each child node becomes a
 * GraphOptionsZoom whose ID, numeric Value and Text are read from and written to its attributes,
 * and each setter flags the entry as Changed. The collection node itself carries ID and Default
 * attributes. Default turns the stored ID into a zoom value, and its setter maps a value back to
 * an ID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TelsaVan;
using SolsaVio;

namespace BrateTra
{
    public class GraphOptionsZoom
    {
        private bool mChanged = false;
        private GraphOptionsZooms mParent;
        private XmlNode mBaseNode;

        public GraphOptionsZoom(XmlNode zoomNode, GraphOptionsZooms parent)
        {
            mBaseNode = zoomNode;
            mParent = parent;
        }

        public GraphOptionsZooms Parent { get { return mParent; } }
        public bool Changed { get { return mChanged; } set { mChanged = value; } }

        //properties
        public int ID { get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); } set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); } }
        /// <summary>
        /// Written with double.ToString, which formats with the current culture.
        /// </summary>
        public double Value { get { return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "Value")); } set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Value", value.ToString()); } }
        public string Text { get { return WSD9Xml.GetAttributeValue(mBaseNode, "Text"); } set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Text", value); } }
    }

    public class GraphOptionsZooms : List<GraphOptionsZoom>
    {
        private XmlNode mBaseNode;
        private GraphOptions mParent;

        public GraphOptionsZooms(XmlNode zoomsNode, GraphOptions parent)
        {
            this.Clear();
            mBaseNode = zoomsNode;
            mParent = parent;
            this.CreateZooms();
        }

        public bool CreateZooms()
        {
            if (BaseNode == null) return false;
            foreach (XmlNode node in this.BaseNode)
            {
                GraphOptionsZoom zoom = new GraphOptionsZoom(node, this);
                this.Add(zoom);
            }
            return true;
        }

        public GraphOptionsZooms Clone() { return new GraphOptionsZooms(mBaseNode, mParent); }

        //properties
        public GraphOptions Parent { get { return mParent; } set { mParent = value; } }
        public XmlNode BaseNode { get { return mBaseNode; } set { mBaseNode = value; } }

        /// <summary>
        /// Index and DefaultIndex write to the collection node, not to an entry, so they set no
        /// Changed flag.
        /// </summary>
        public int Index { get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); } set { WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); } }
        /// <summary>
        /// Stored as a zoom ID; Default looks up the entry whose ID matches it.
        /// </summary>
        public int DefaultIndex { get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Default")); } set { WSD9Xml.SetAttributeValue(mBaseNode, "Default", value.ToString()); } }

        /// <summary>
        /// Getter example: with entries whose IDs are 10 and 20 and Default 20, the loop returns
        /// the second entry's Value. If no ID matches, the stored number is used as a list position
        /// instead, so Default 1 reads this[1]. The setter stores the ID of the first entry whose
        /// Value equals the given number exactly; with no exact match, the Default attribute is
        /// left as it was.
        /// </summary>
        public double Default { get { int id = this.DefaultIndex; foreach (GraphOptionsZoom zoom in this) if (zoom.ID == id) return zoom.Value; return this[id].Value; } set { foreach (GraphOptionsZoom zoom in this) if (zoom.Value == value) { this.DefaultIndex = zoom.ID; return; } } }

        //methods
        public GraphOptionsZoom GetZoom(int index) { return (index > -1 && index < this.Count) ? this[index] : null; }
    }
}
