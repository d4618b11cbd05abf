/*
 * Represents one operator entry: an ID, a name held in Value, and the ID of the location the
 * operator works at, read from and written to one Operator XML element. The setters of ID,
 * LocationID and Value mark the entry changed, and a successful Load or Save clears the mark.
 * Location resolves LocationID through the owning SNGOperators and its SNGProject's Locations
 * collection.
 */
using System;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGOperator
    {
        #region Public constructors

        /// <summary>
        /// Used before Load. Clear sets ID and LocationID to -1 and Value to empty.
        /// </summary>
        public SNGOperator(SNGOperators parent)
        {
            Parent = parent;
            Clear();
        }

        /// <summary>
        /// ID is the parent's Count at construction, which matches the list position when the
        /// operator is added right afterwards, as in CreateDefault.
        /// </summary>
        public SNGOperator(SNGOperators parent, int locationID, string name)
        {
            Parent = parent;
            ID = parent.Count;
            LocationID = locationID;
            Value = name;
        }

        #endregion

        #region Public methods

        public void Clear()
        {
            ID = -1;
            LocationID = -1;
            Value = string.Empty;
        }

        /// <summary>
        /// Returns false when the element is not named Operator, ignoring case. Missing or empty ID
        /// and LocationID attributes keep the values already held. The element text becomes Value,
        /// and Changed is reset afterwards because each setter above sets it.
        /// </summary>
        public bool Load(XmlNode operatorNode)
        {
            bool result = false;

            if (!operatorNode.Name.Equals(SNGGlobal.XSecOperator, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            string strValue = WSD9Xml.GetAttributeValue(operatorNode, SNGGlobal.XAttrID);
            if (!string.IsNullOrEmpty(strValue))
            {
                ID = WSD9Utility.lsCInt(strValue);
            }

            strValue = WSD9Xml.GetAttributeValue(operatorNode, SNGGlobal.XAttrLocationID);
            if (!string.IsNullOrEmpty(strValue))
            {
                LocationID = WSD9Utility.lsCInt(strValue);
            }

            Value = operatorNode.InnerText;

            Changed = false;
            result = true;
            return result;
        }

        /// <summary>
        /// Fills an existing Operator element with ID, LocationID and the text. Returns false for a
        /// null node or a node with a different name.
        /// </summary>
        public bool Save(XmlNode operatorNode)
        {
            bool result = false;

            if (operatorNode == null)
            {
                return result;
            }

            if (!operatorNode.Name.Equals(SNGGlobal.XSecOperator, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            WSD9Xml.CreateAttribute(operatorNode, SNGGlobal.XAttrID, ID.ToString());
            WSD9Xml.CreateAttribute(operatorNode, SNGGlobal.XAttrLocationID, LocationID.ToString());
            operatorNode.InnerText = Value;

            Changed = false;
            result = true;
            return result;
        }

        #endregion

        #region Public properties

        public SNGOperators Parent { get; set; }

        /// <summary>
        /// ID 0 displays as 1, and a cleared operator displays as 0.
        /// </summary>
        public int DisplayID => ID + 1;

        public bool Changed
        {
            get
            {
                return _changed;
            }
            set
            {
                _changed = value;
            }
        }

        #endregion

        #region Public members

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                _changed = true;
            }
        }

        public int LocationID
        {
            get
            {
                return _locationID;
            }
            set
            {
                _locationID = value;
                _changed = true;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                _changed = true;
            }
        }

        /// <summary>
        /// Returns null when the parent chain is not set, or when no location has an ID equal to
        /// LocationID, which includes LocationID -1.
        /// </summary>
        public SNGLocation Location
        {
            get
            {
                if (Parent != null && Parent.Parent != null)
                {
                    return Parent.Parent.Locations.GetLocation(LocationID);
                }
                return null;
            }
        }

        #endregion

        #region Private helper properties

        /// <summary>
        /// Returns the same one-based value as DisplayID, boxed as an object.
        /// </summary>
        public object IDDisplay => ID + 1;

        #endregion

        #region Private members

        private int _id;
        private bool _changed;
        private int _locationID;
        private string _value;

        #endregion
    }
}
