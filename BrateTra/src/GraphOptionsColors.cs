/*
 * Wraps a list of color entries stored as the child elements of one XML node. Each entry's ID,
 * color and text are typed properties that read and write that node's attributes directly, so the
 * XML stays the only store. GraphOptionsColors creates one entry per child when it is constructed,
 * and any setter marks its entry Changed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using TelsaVan;
using SolsaVio;

namespace BrateTra
{
    public class GraphOptionsColor
    {
        private bool mChanged = false;
        private GraphOptionsColors mParent;
        private XmlNode mBaseNode;

        public GraphOptionsColor(XmlNode zoomNode, GraphOptionsColors parent)
        {
            mBaseNode = zoomNode;
            mParent = parent;
        }

        public GraphOptionsColors Parent { get { return mParent; } }
        public bool Changed { get { return mChanged; } set { mChanged = value; } }

        //properties
        public int ID { get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); } set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); } }
        /// <summary>
        /// The color is stored as the decimal string of its 32-bit ARGB value, so alpha round-trips
        /// along with red, green and blue.
        /// </summary>
        public Color Value { get { return Color.FromArgb(WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Value"))); } set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Value", value.ToArgb().ToString()); } }
        public string Text { get { return WSD9Xml.GetAttributeValue(mBaseNode, "Text"); } set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Text", value); } }
    }

    public class GraphOptionsColors : List<GraphOptionsColor>
    {
        private XmlNode mBaseNode;
        private GraphOptions mParent;

        public GraphOptionsColors(XmlNode colorsNode, GraphOptions parent)
        {
            this.Clear();
            mBaseNode = colorsNode;
            mParent = parent;
            this.CreateColors();
        }

        public bool CreateColors()
        {
            if (BaseNode == null) return false;
            // Enumerating an XmlNode visits its child nodes. The list is not cleared here, so a
            // second call appends another wrapper for each child.
            foreach (XmlNode node in this.BaseNode)
            {
                GraphOptionsColor color = new GraphOptionsColor(node, this);
                this.Add(color);
            }
            return true;
        }

        /// <summary>
        /// The copy wraps the same XML node, so edits through either list change the shared
        /// attributes; only the Changed flags start again at false.
        /// </summary>
        public GraphOptionsColors Clone() { return new GraphOptionsColors(mBaseNode, mParent); }

        //properties
        public GraphOptions Parent { get { return mParent; } set { mParent = value; } }
        public XmlNode BaseNode { get { return mBaseNode; } set { mBaseNode = value; } }
        /// <summary>
        /// Returns null for any index outside 0 to Count-1.
        /// </summary>
        public GraphOptionsColor GetColor(int index) { return (index > -1 && index < this.Count) ? this[index] : null; }
    }
}
