/*
 * Keeps the graph display options as a GraphOptions element under the document root and reads and
 * writes them in place. Construction finds that element, or builds a default one with thirteen
 * zoom levels, three colors, three axes and two flags, and then wraps its Zooms, Colors and Axes
 * children in list objects. The axis wrappers read and write XML attributes directly, so their
 * edits land in the node that Save copies into a target document. AxisXUnit and the two flags live
 * in properties and reach the XML only through Save. GetAxisXTime turns stored seconds into the
 * chosen X unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using TelsaVan;

namespace BrateTra
{
    /// <summary>
    /// Uj grafikonkeszito
    /// Kepesseg: Settings page (graph options menu)
    /// </summary>
    public class GraphOptions
    {
        #region XML Keys

        /// <summary>
        /// Root element name used when this class builds its own document.
        /// </summary>
        public const string XKEY_DocumentElement = "Chart2DPropBag";
        public const string XKEY_GraphOptions = "GraphOptions";
        /// <summary>
        /// Attribute on the GraphOptions element that holds the X unit as an integer.
        /// </summary>
        public const string XKEY_GraphOptions_AxisXUnit = "AxisXUnit";

        public const string XKEY_Zooms = "Zooms";
        /// <summary>
        /// Attribute on the Zooms element that holds the ID of the default zoom.
        /// </summary>
        public const string XKEY_ZoomsDefault = "Default";
        public const string XKEY_Zoom = "Zoom";
        public const string XKEY_Zoom_ID = "ID";
        public const string XKEY_Zoom_Value = "Value";
        public const string XKEY_Zoom_Text = "Text";

        public const string XKEY_Colors = "Colors";
        public const string XKEY_Color = "Color";
        public const string XKEY_Color_ID = "ID";
        public const string XKEY_Color_Value = "Value";
        public const string XKEY_Color_Text = "Text";

        public const string XKEY_Axes = "Axes";
        public const string XKEY_AxesDefault = "Default";
        public const string XKEY_Axis = "Axis";
        public const string XKEY_Axis_ID = "ID";
        public const string XKEY_Axis_Text = "Text";
        public const string XKEY_Axis_AutoScale = "AutoScale";
        public const string XKEY_Axis_ZeroBased = "ZeroBased";
        public const string XKEY_Axis_Min = "Min";
        public const string XKEY_Axis_Max = "Max";
        /// <summary>
        /// This axis attribute holds a zoom entry's ID, not a zoom factor.
        /// </summary>
        public const string XKEY_Axis_Zoom = "Zoom";
        /// <summary>
        /// ShowDataToolTip and ShowScrollBars are child elements whose text is the flag as an
        /// integer.
        /// </summary>
        public const string XKEY_ShowDataToolTip = "ShowDataToolTip";
        public const string XKEY_ShowScrollBars = "ShowScrollBars";
        #endregion XML Keys

        #region Constructors

        /// <summary>
        /// Builds a fresh document from the root name and loads the options from it; where that
        /// document has no GraphOptions node, defaults are created.
        /// </summary>
        public GraphOptions(object parent)
        {
            XmlDocument document = WSD9Xml.CreateXmlDocument(XKEY_DocumentElement);
            InitGraphOptions(document, parent);
        }

        public GraphOptions(XmlDocument document, object parent)
        {
            InitGraphOptions(document, parent);
        }

        private void InitGraphOptions(XmlDocument document, object parent)
        {
            // With a null document nothing is set: BaseNode, Zooms, Colors and Axes stay null.
            if (document == null) return;
            mParent = parent;

            mBaseNode = WSD9Xml.GetNode(document.DocumentElement, XKEY_GraphOptions);
            if (mBaseNode == null)
            {
                mBaseNode = CreateNewGraphOptions(document);
                if (mBaseNode == null) return;
                // Changed is raised only here, when defaults had to be created; loading an
                // existing node leaves it false.
                Changed = true;
            }
            else
            {
                string attValue = WSD9Xml.GetAttributeValue(mBaseNode, XKEY_GraphOptions_AxisXUnit);
                // Seconds is the fallback for a missing, blank or unconvertible attribute. The
                // enum cast accepts any integer, so 7 becomes an unnamed value that GetAxisXTime
                // treats like seconds.
                AxisXUnit = AxisXUnitEnum.Seconds;
                if (!String.IsNullOrWhiteSpace(attValue))
                {
                    try
                    {
                        AxisXUnit = (AxisXUnitEnum)WSD9Utility.lsCInt(attValue);
                    }
                    catch
                    {
                        AxisXUnit = AxisXUnitEnum.Seconds;
                    }
                }
            }

            XmlNode zoomsNode = WSD9Xml.GetNode(mBaseNode, XKEY_Zooms);
            Zooms = new GraphOptionsZooms(zoomsNode, this);

            XmlNode colorsNode = WSD9Xml.GetNode(mBaseNode, XKEY_Colors);
            Colors = new GraphOptionsColors(colorsNode, this);

            // The axis wrappers keep this document's nodes, so axis edits change this XML
            // directly.
            XmlNode axesNode = WSD9Xml.GetNode(mBaseNode, XKEY_Axes);
            Axes = new GraphOptionsAxes(axesNode, this);

            XmlNode showScrollBarsNode = WSD9Xml.GetNode(mBaseNode, XKEY_ShowScrollBars);
            // The flags are read back from their nodes even right after the defaults were written.
            // A missing node gives false, so a stored block without ShowDataToolTip loads with
            // tooltips off, although new defaults turn them on.
            if (showScrollBarsNode != null && String.IsNullOrWhiteSpace(showScrollBarsNode.Value))
                ShowScrollBars = WSD9Utility.lsCBool(showScrollBarsNode.InnerText);
            else
                ShowScrollBars = false;

            XmlNode showDataToolTipBarsNode = WSD9Xml.GetNode(mBaseNode, XKEY_ShowDataToolTip);
            if (showDataToolTipBarsNode != null && String.IsNullOrWhiteSpace(showDataToolTipBarsNode.Value))
                ShowDataToolTip = WSD9Utility.lsCBool(showDataToolTipBarsNode.InnerText);
            else
                ShowDataToolTip = false;
        }

        #endregion Constructors

        #region Nodes

        /// <summary>
        /// Builds the default options under the root and sets AxisXUnit and both flag properties to
        /// match what it writes; it returns null for a null document or when the node cannot be
        /// created.
        /// </summary>
        public XmlNode CreateNewGraphOptions(XmlDocument document)
        {
            if (document == null) return null;
            XmlNode baseNode = WSD9Xml.CreateNode(document.DocumentElement, XKEY_GraphOptions);
            if (baseNode == null) return null;

            AxisXUnit = AxisXUnitEnum.Seconds;
            WSD9Xml.CreateAttribute(baseNode, XKEY_GraphOptions_AxisXUnit, ((int)AxisXUnit).ToString());

            XmlNode zoomsNode = WSD9Xml.CreateNode(baseNode, XKEY_Zooms);
            // The default zoom is ID 0, the 100% entry; each zoom pairs an ID with a factor and a
            // label, so ID 4 is factor 2 shown as 200%.
            WSD9Xml.CreateAttribute(zoomsNode, XKEY_ZoomsDefault, "0");
            AddNewZoomNode(zoomsNode, 0, 1, "100%");
            AddNewZoomNode(zoomsNode, 1, 1.25, "125%");
            AddNewZoomNode(zoomsNode, 2, 1.50, "150%");
            AddNewZoomNode(zoomsNode, 3, 1.75, "175%");
            AddNewZoomNode(zoomsNode, 4, 2, "200%");
            AddNewZoomNode(zoomsNode, 5, 3, "300%");
            AddNewZoomNode(zoomsNode, 6, 4, "400%");
            AddNewZoomNode(zoomsNode, 7, 5, "500%");
            AddNewZoomNode(zoomsNode, 8, 6, "600%");
            AddNewZoomNode(zoomsNode, 9, 7, "700%");
            AddNewZoomNode(zoomsNode, 10, 8, "800%");
            AddNewZoomNode(zoomsNode, 11, 9, "900%");
            AddNewZoomNode(zoomsNode, 12, 10, "1000%");

            XmlNode colorsNode = WSD9Xml.CreateNode(baseNode, XKEY_Colors);
            // Colors are stored as signed ARGB integers, so black is -16777216.
            AddNewColorNode(colorsNode, 0, Color.Black.ToArgb(), "ChartBackColor");
            AddNewColorNode(colorsNode, 1, Color.FromArgb(255, 192, 192, 192).ToArgb(), "AxisForeColor");
            AddNewColorNode(colorsNode, 2, Color.FromArgb(255, 0, 36, 0).ToArgb(), "GridColor");

            XmlNode axesNode = WSD9Xml.CreateNode(baseNode, XKEY_Axes);
            // Axes are created in the order X, Y1, Y2, which AxisX, AxisY1 and AxisY2 rely on;
            // each starts auto-scaled, not zero-based, with range 0 to 1 and zoom ID 0.
            AddNewAxisNode(axesNode, 0, "X axis", true, false, 0, 1, 0);
            AddNewAxisNode(axesNode, 1, "Y1 axis", true, false, 0, 1, 0);
            AddNewAxisNode(axesNode, 2, "Y2 axis", true, false, 0, 1, 0);

            ShowScrollBars = false;
            AddNewBooleanOption(baseNode, XKEY_ShowScrollBars, this.ShowScrollBars);

            // Tooltips default to on and scroll bars to off.
            ShowDataToolTip = true;
            AddNewBooleanOption(baseNode, XKEY_ShowDataToolTip, this.ShowDataToolTip);

            return baseNode;
        }

        public XmlNode AddNewBooleanOption(XmlNode baseNode, string nodeName, bool value)
        {
            XmlNode newNode = WSD9Xml.CreateNode(baseNode, nodeName);
            // Flags are written as the integer from lsCBoolToInt and read back with lsCBool.
            newNode.InnerText = WSD9Utility.lsCBoolToInt(value).ToString();
            return newNode;
        }

        public XmlNode AddNewZoomNode(XmlNode zoomsNode, int id, double value, string text)
        {
            XmlNode newNode = WSD9Xml.CreateNode(zoomsNode, XKEY_Zoom);
            WSD9Xml.CreateAttribute(newNode, XKEY_Zoom_ID, id.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Zoom_Value, value.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Zoom_Text, text);
            return newNode;
        }

        public XmlNode AddNewColorNode(XmlNode colorsNode, int id, int value, string text)
        {
            XmlNode newNode = WSD9Xml.CreateNode(colorsNode, XKEY_Color);
            WSD9Xml.CreateAttribute(newNode, XKEY_Color_ID, id.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Color_Value, value.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Color_Text, text);
            return newNode;
        }

        public XmlNode AddNewAxisNode(XmlNode axesNode, int id, string text, bool autoScale, bool zeroBased, double min, double max, int zoom)
        {
            XmlNode newNode = WSD9Xml.CreateNode(axesNode, XKEY_Axis);
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_ID, id.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_Text, text);
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_AutoScale, WSD9Utility.lsCBoolToInt(autoScale).ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_ZeroBased, WSD9Utility.lsCBoolToInt(zeroBased).ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_Min, min.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_Max, max.ToString());
            WSD9Xml.CreateAttribute(newNode, XKEY_Axis_Zoom, zoom.ToString());
            return newNode;
        }

        #endregion Nodes

        #region Methods

        /// <summary>
        /// Writes these options into any document: the GraphOptions element there is found or
        /// created, filled, and appended to the root.
        /// </summary>
        public bool Save(XmlDocument document)
        {
            bool result = false;

            XmlNode baseNode = WSD9Xml.GetNode(document.DocumentElement, XKEY_GraphOptions);
            if (baseNode == null)
                baseNode = WSD9Xml.CreateNode(document.DocumentElement, XKEY_GraphOptions);

            // The whole stored content is taken from BaseNode unless it is that same node, then
            // the AxisXUnit attribute and the two flags are written over it.
            if (baseNode != this.BaseNode)
                baseNode.InnerXml = this.BaseNode.InnerXml;
            // AxisXUnit is written as its integer, so Hours becomes 2.
            WSD9Xml.ModifyAttributeValue(baseNode, XKEY_GraphOptions_AxisXUnit, ((int)AxisXUnit).ToString());

            // The flag nodes are created when the copied content lacks them.
            XmlNode showScrollBarsNode = WSD9Xml.GetNode(baseNode, XKEY_ShowScrollBars);
            if (showScrollBarsNode == null)
                showScrollBarsNode = WSD9Xml.CreateNode(baseNode, XKEY_ShowScrollBars);
            showScrollBarsNode.InnerText = WSD9Utility.lsCBoolToInt(this.ShowScrollBars).ToString();

            XmlNode showDataToolTipNode = WSD9Xml.GetNode(baseNode, XKEY_ShowDataToolTip);
            if (showDataToolTipNode == null)
                showDataToolTipNode = WSD9Xml.CreateNode(baseNode, XKEY_ShowDataToolTip);
            showDataToolTipNode.InnerText = WSD9Utility.lsCBoolToInt(this.ShowDataToolTip).ToString();

            // AppendChild on a node already under the root moves it to the end and returns the
            // added node, so a completed call reports true.
            if (document.DocumentElement.AppendChild(baseNode) != null)
                result = true;
            return result;
        }

        /// <summary>
        /// Miden tengelyen csak masodpercek vannak tárolva. Ha mashogy,
        /// irtuk at, a legfelso hataron jelzert akar. Ez eppen ezert minden
        /// alkalommal meg kell hivni, amikor egy ertéket felhasznalunk
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public float GetAxisXTime(float seconds)
        {
            float result = seconds;
            // Example: 7200 seconds gives 120 for Minutes, 2 for Hours and about 0.083 for Days;
            // Seconds and any unnamed enum value return the input unchanged.
            switch (AxisXUnit)
            {
                case AxisXUnitEnum.Minutes:
                    result = seconds / 60;
                    break;
                case AxisXUnitEnum.Hours:
                    result = seconds / 3600;
                    break;
                case AxisXUnitEnum.Days:
                    result = seconds / 86400;
                    break;
                case AxisXUnitEnum.Seconds:
                default:
                    result = seconds;
                    break;
            }
            return result;
        }

        #endregion Methods

        #region Properties

        private object mParent;
        public object Parent
        {
            get
            {
                return mParent;
            }
        }

        private XmlNode mBaseNode;
        public XmlNode BaseNode
        {
            get
            {
                return mBaseNode;
            }
        }

        private bool mUserHasChangedOptions;
        /// <summary>
        /// Set by InitGraphOptions when defaults were created; axis edits set each axis's own
        /// Changed flag, not this one.
        /// </summary>
        public bool Changed
        {
            get
            {
                return mUserHasChangedOptions;
            }
            set
            {
                mUserHasChangedOptions = value;
            }
        }

        private GraphOptionsZooms mZooms;
        public GraphOptionsZooms Zooms {
            get { return mZooms; }
            set { mZooms = value; }
        }

        public GraphOptionsAxes mAxes;
        public GraphOptionsAxes Axes
        {
            get { return mAxes; }
            set { mAxes = value; }
        }

        public GraphOptionsColors mColors;
        public GraphOptionsColors Colors
        {
            get { return mColors; }
            set { mColors = value; }
        }
        
        public enum AxisXUnitEnum
        {
            Seconds = 0, Minutes = 1, Hours = 2, Days = 3
        }
        /// <summary>
        /// After loading, this lives only in memory, and the XML attribute is refreshed only by
        /// Save.
        /// </summary>
        public AxisXUnitEnum AxisXUnit { get; set; }

        private bool mShowScrollBars;
        public bool ShowScrollBars
        {
            get
            {
                return mShowScrollBars;
            }
            set
            {
                mShowScrollBars = value;
            }
        }
        
        /// <summary>
        /// Like ShowScrollBars, this lives in memory and reaches the XML only through Save.
        /// </summary>
        public bool ShowDataToolTip { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Feature: Settings page (graph options menu)
    /// </summary>
    public class GraphOptionsAxes : List<GraphOptionsAxis>
    {
        /// <summary>
        /// Wraps each child of the given node as an axis; a null node leaves the list empty.
        /// </summary>
        public GraphOptionsAxes(XmlNode zoomsNode, GraphOptions parent)
        {
            Clear();
            mBaseNode = zoomsNode;
            mParent = parent;
            CreateAxes();
        }

        public bool CreateAxes()
        {
            if (this.BaseNode == null) return false;
            // Every child node becomes an axis in document order, with no check of its element
            // name or ID.
            foreach (XmlNode axisNode in this.BaseNode)
            {
                GraphOptionsAxis axis = new GraphOptionsAxis((XmlNode)axisNode, this);
                this.Add(axis);
            }
            return true;
        }

        /// <summary>
        /// An index out of range gives null instead of throwing.
        /// </summary>
        public GraphOptionsAxis GetAxis(int index)
        {
            if (index > -1 && index < this.Count)
                return this[index];
            return null;
        }

        private GraphOptions mParent;
        public GraphOptions Parent {
            get { return mParent; }
            set { mParent = value; }
        }

        private XmlNode mBaseNode;
        public XmlNode BaseNode {
            get { return mBaseNode; }
            set { mBaseNode = (XmlNode)value; }
        }

        /// <summary>
        /// Reads and writes the ID attribute of the container node itself, not of an axis.
        /// </summary>
        public int Index {
            get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_ID)); }
            set { WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_ID, value.ToString()); }
        }

        public GraphOptionsAxis AxisX
        {
            // AxisX, AxisY1 and AxisY2 are picked by position 0, 1 and 2, not by ID, so the list
            // needs at least three children, as the defaults provide.
            get { return this[0]; }
        }

        public GraphOptionsAxis AxisY1
        {
            get { return this[1]; }
        }

        public GraphOptionsAxis AxisY2
        {
            get { return this[2]; }
        }
    }

    /// <summary>
    /// Feature: Settings page (graph options menu)
    /// </summary>
    public class GraphOptionsAxis
    {
        /// <summary>
        /// Holds the axis XML node; every property reads or writes one of its attributes, so no
        /// value is cached and edits appear in the XML at once.
        /// </summary>
        public GraphOptionsAxis(XmlNode axisNode, GraphOptionsAxes parent)
        {
            mBaseNode = axisNode;
            mParent = parent;
        }

        private XmlNode mBaseNode;
        
        private GraphOptionsAxes mParent;
        public GraphOptionsAxes Parent {
            get { return mParent; }
        }

        /// <summary>
        /// Raised by every property setter, even when the new value equals the old one.
        /// </summary>
        private bool mChanged;
        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

        public int ID
        {
            get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_ID)); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_ID, value.ToString()); }
        }

        public string Text
        {
            get { return WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Text); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Text, value); }
        }

        public bool AutoScaled
        {
            get { return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_AutoScale)); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_AutoScale, WSD9Utility.lsCBoolToInt(value).ToString()); }
        }

        public bool ZeroBased
        {
            get { return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_ZeroBased)); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_ZeroBased, WSD9Utility.lsCBoolToInt(value).ToString()); }
        }

        /// <summary>
        /// Minimum and Maximum are stored as text through double.ToString and parsed back with
        /// lsCDbl.
        /// </summary>
        public double Minimum
        {
            get { return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Min)); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Min, value.ToString()); }
        }

        public double Maximum
        {
            get { return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Max)); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Max, value.ToString()); }
        }

        /// <summary>
        /// Refers to the ID of a zoom entry in the Zooms list; in the defaults, 0 is the 100%
        /// entry.
        /// </summary>
        public int ZoomID
        {
            get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Zoom)); }
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, GraphOptions.XKEY_Axis_Zoom, value.ToString()); }
        }
    }
}
