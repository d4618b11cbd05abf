/*
 * Keeps a list of SNGLocation entries owned by an SNGProject, with a SelectedIndex that names the
 * current location by its ID rather than by list position. Load replaces the contents from a
 * Locations element, and Save appends one Location child per entry. Both store any caught
 * exception in Error and return false instead of throwing. New entries take the current Count as
 * their ID, so IDs normally match list positions. Changed is true when any entry is changed, and
 * setting it pushes the value to every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGLocations : List<SNGLocation>
    {
        #region Public constructors

        public SNGLocations(SNGProject parent)
        {
            Parent = parent;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Returns false for a null node or an element not named exactly Locations. SelectedIndex
        /// is read before Clear and stays unchanged when the attribute is missing. Because result
        /// is combined with &amp;=, the first child that fails to load, such as an XML comment or a
        /// differently named element, makes result false. After that, no later child is added, so
        /// the list holds only the entries before it.
        /// </summary>
        public bool Load(XmlNode locationsNode)
        {
            bool result = false;
            if (locationsNode == null)
            {
                return result;
            }

            try
            {
                if (!locationsNode.Name.Equals(SNGGlobal.XSecLocations))
                {
                    return false;
                }

                string strValue = WSD9Xml.GetAttributeValue(locationsNode, SNGGlobal.XAttrSelectedIndex);
                if (!string.IsNullOrEmpty(strValue))
                {
                    SelectedIndex = WSD9Utility.lsCInt(strValue);
                }

                Clear();
                result = true;

                foreach (XmlNode locationNode in locationsNode)
                {
                    var location = new SNGLocation(this);
                    result &= location.Load(locationNode);
                    if (result)
                    {
                        Add(location);
                    }
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Writes SelectedIndex, then creates one Location element per entry in list order. The
        /// result is false if any entry fails or an exception is caught.
        /// </summary>
        public bool Save(XmlNode locationsNode)
        {
            bool result = false;
            if (locationsNode == null)
            {
                return result;
            }

            if (!locationsNode.Name.Equals(SNGGlobal.XSecLocations))
            {
                return false;
            }

            try
            {
                WSD9Xml.CreateAttribute(locationsNode, SNGGlobal.XAttrSelectedIndex, SelectedIndex.ToString());
                result = true;

                foreach (SNGLocation location in this)
                {
                    var locationNode = WSD9Xml.CreateNode(locationsNode, SNGGlobal.XSecLocation);
                    result &= location.Save(locationNode);
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Matches SelectedIndex against entry IDs. Returns null for an empty list or when no ID
        /// matches, for example when SelectedIndex is -1.
        /// </summary>
        public SNGLocation GetCurrentLocation()
        {
            var locations = this.Where(location => location.ID == SelectedIndex).ToList();
            if (locations.Count > 0)
            {
                return locations[0];
            }
            return null;
        }

        public SNGLocation GetLocation(int locationID)
        {
            var locations = this.Where(location => location.ID == locationID).ToList();
            if (locations.Count > 0)
            {
                return locations[0];
            }
            return null;
        }

        /// <summary>
        /// Compares names using the current culture and ignoring case, and returns the first match
        /// or null.
        /// </summary>
        public SNGLocation GetLocation(string locationName)
        {
            var locations = this.Where(location => location.Value.Equals(locationName, StringComparison.CurrentCultureIgnoreCase)).ToList();
            if (locations.Count > 0)
            {
                return locations[0];
            }
            return null;
        }

        /// <summary>
        /// Returns true when at least one location refers to the given product's ID.
        /// </summary>
        public bool IsProductUsed(SNGProduct product)
        {
            var locations = this.Where(location => location.ProductID == product.ID).ToList();
            return locations.Count > 0;
        }

        /// <summary>
        /// Replaces the contents with three default locations that all refer to product 0. Their
        /// IDs are 0, 1 and 2, and SelectedIndex 2 selects the third one.
        /// </summary>
        public int CreateDefault()
        {
            Clear();
            Add(new SNGLocation(this, 0, SNGGlobal.SNGLocation0));
            Add(new SNGLocation(this, 0, SNGGlobal.SNGLocation1));
            Add(new SNGLocation(this, 0, SNGGlobal.SNGLocation2));
            SelectedIndex = 2;
            return Count;
        }

        #endregion

        #region Public members

        public SNGProject Parent { get; set; }

        /// <summary>
        /// Holds the last exception caught by Load or Save; a later successful call does not clear
        /// it.
        /// </summary>
        public Exception Error { get; set; }

        public int SelectedIndex { get; set; }

        public bool Changed
        {
            get
            {
                bool changed = false;
                foreach (SNGLocation location in this)
                {
                    if (location.Changed)
                    {
                        changed = true;
                        break;
                    }
                }
                return changed;
            }
            set
            {
                foreach (SNGLocation location in this)
                {
                    location.Changed = value;
                }
            }
        }

        /// <summary>
        /// Returns null and adds nothing when the name is null or empty. The new entry's ID is
        /// Count before adding, for example 3 for a list of three.
        /// </summary>
        public SNGLocation Add(string locationName, int productID)
        {
            if (string.IsNullOrEmpty(locationName))
            {
                return null;
            }

            var location = new SNGLocation(this);
            location.ID = Count;
            location.Value = locationName;
            location.ProductID = productID;

            Add(location);
            return location;
        }

        #endregion
    }
}
