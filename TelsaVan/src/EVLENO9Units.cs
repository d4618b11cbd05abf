/*
 * Presents the Unit children of a units XML node as objects whose ID, Title, Slope, Offset and
 * UnitSystem are attributes on each node, converted on every read and write. The collection loads
 * once at construction and appends new units with default attributes. Removal deletes both node
 * and object, and Reindex keeps each ID equal to its list position. Every setter marks its unit
 * Changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Unit
    {
        private bool mChanged;
        private WSD9Units mParent;
        private XmlNode mBaseNode;

        public WSD9Unit(XmlNode unitNode, WSD9Units parent)
        {
            mBaseNode = unitNode;
            mParent = parent;
        }

        public XmlNode BaseNode { get { return mBaseNode; } }
        public WSD9Units Parent { get { return mParent; } }

        public bool Changed { get { return mChanged; } set { mChanged = value; } }

        public int UnitID 
        { 
            get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); } 
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString()); } 
        }
        public string Title 
        { 
            get { return WSD9Xml.GetAttributeValue(mBaseNode, "Title"); } 
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Title", value); } 
        }
        public double Slope 
        { 
            get { return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "Slope")); } 
            // Written with the invariant culture, so 1.5 is stored as "1.5" whatever the machine's
            // locale.
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Slope", value.ToString(CultureInfo.InvariantCulture)); } 
        }
        public double Offset 
        { 
            get { return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "Offset")); } 
            set { mChanged = true; WSD9Xml.SetAttributeValue(mBaseNode, "Offset", value.ToString(CultureInfo.InvariantCulture)); } 
        }
        public WSD9Utility.UnitSystemEnum UnitSystem
        {
            get 
            {
                string tmp = String.Empty;
                tmp = WSD9Xml.GetAttributeValue(mBaseNode, "UnitSystem", WSD9Utility.UnitSystemEnum.AllUnits.ToString());
                WSD9Utility.UnitSystemEnum unitSystem = WSD9Utility.UnitSystemEnum.AllUnits;
                try
                {
                    // Enum.Parse is case-sensitive here and also accepts numeric text. Any name it
                    // rejects is caught, and AllUnits is returned instead.
                    unitSystem = (WSD9Utility.UnitSystemEnum)Enum.Parse(typeof(WSD9Utility.UnitSystemEnum), tmp);
                }
                catch
                {
                    unitSystem = WSD9Utility.UnitSystemEnum.AllUnits;
                }
                return unitSystem;
            }
            set 
            { 
                mChanged = true;
                WSD9Xml.ModifyAttributeValue(mBaseNode, "UnitSystem", value.ToString()); 
            }
        }
    }

    public class WSD9Units : List<WSD9Unit>
    {
        private WSD9Dimension mParent;
        private XmlNode mBaseNode;

        public WSD9Units(XmlNode unitsNode, WSD9Dimension parent)
        {
            mBaseNode = unitsNode;
            mParent = parent;
            CreateUntis();
        }

        private XmlNodeList GetUnits()
        {
            return WSD9Xml.GetNodes(mBaseNode, "Unit");
        }

        private bool CreateUntis()
        {
            XmlNodeList unitNodes = GetUnits();

            if (unitNodes == null) return false;

            foreach (XmlNode unitNode in unitNodes)
            {
                WSD9Unit unit = new WSD9Unit(unitNode, this);
                this.Add(unit);
            }

            return true;
        }

        /// <summary>
        /// Looks up by list position, not by the ID attribute. Out-of-range numbers return null.
        /// </summary>
        public WSD9Unit GetUnit(int UnitID)
        {
            if (UnitID < 0 || UnitID >= this.Count) return null;

            return this[UnitID];
        }

        /// <summary>
        /// Trims only the search text, then compares ordinally and case-sensitively against stored
        /// titles, which are not trimmed. Returns the first match or null. A null title throws from
        /// Trim.
        /// </summary>
        public WSD9Unit GetUnit(string unitTitle)
        {
            WSD9Unit unit = null;
            List<WSD9Unit> units = this.Where(u => u.Title.Equals(unitTitle.Trim())).ToList();
            if (units.Count > 0)
            {
                unit = units[0];
            }
            return unit;
        }

        /// <summary>
        /// New units get Slope "1.0", Offset "0.0" and UnitSystem AllUnits. ID and Title come from
        /// the current count, so the new unit is "Unit4" when four units exist.
        /// </summary>
        public WSD9Unit AddUnit()
        {
            if (BaseNode == null) return null;

            int UnitID = this.Count;

            XmlNode unitNode = WSD9Xml.CreateNode(BaseNode, "Unit");

            WSD9Xml.CreateAttribute(unitNode, "ID", UnitID.ToString());
            WSD9Xml.CreateAttribute(unitNode, "Title", String.Format("Unit{0}", UnitID.ToString()));
            WSD9Xml.CreateAttribute(unitNode, "Slope", "1.0");
            WSD9Xml.CreateAttribute(unitNode, "Offset", "0.0");
            WSD9Xml.CreateAttribute(unitNode, "UnitSystem", WSD9Utility.UnitSystemEnum.AllUnits.ToString());

            WSD9Unit unit = new WSD9Unit(unitNode, this);
            unit.Changed = true;

            this.Add(unit);
            return unit;
        }

        public bool RemoveUnit(int unitID)
        {
            XmlNode unitsNode = mBaseNode;

            if (unitsNode == null) return false;

            // A units node with at most one child node keeps it, so the last unit cannot be
            // removed.
            if (unitsNode.ChildNodes.Count <= 1) return false;

            WSD9Unit unit = GetUnit(unitID);
            if (unit == null) return false;

            try
            {
                unitsNode.RemoveChild(unit.BaseNode);
                this.Remove(unit);
                Reindex();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rewrites only IDs that differ, so only the units that shifted are marked Changed.
        /// </summary>
        public void Reindex()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].UnitID != i)
                {
                    this[i].UnitID = i;
                }
            }
        }

        public XmlNode BaseNode { get { return mBaseNode; } }
        public WSD9Dimension Parent { get { return mParent; } }
    }
}
