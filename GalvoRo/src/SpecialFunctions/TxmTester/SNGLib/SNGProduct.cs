/*
 * Represents one product entry, with an ID and a name held in Value, read from and written to one
 * Product XML element. The ID and Value setters mark the entry changed, and a successful Load or
 * Save clears the mark. Locations refer to products by this ID.
 */
using System;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGProduct
    {
        #region Public constructors

        /// <summary>
        /// Used before Load. Clear resets ID to -1 and Value to empty.
        /// </summary>
        public SNGProduct(SNGProducts parent)
        {
            Parent = parent;
            Clear();
        }

        /// <summary>
        /// ID comes from the parent's Count at construction, which matches the list position when
        /// the product is added next.
        /// </summary>
        public SNGProduct(SNGProducts parent, string productName)
        {
            Parent = parent;
            ID = parent.Count;
            Value = productName;
        }

        #endregion
        #region Public methods

        public void Clear()
        {
            ID = -1;
            Value = string.Empty;
        }

        /// <summary>
        /// Returns false when the element is not named Product, ignoring case. An absent or empty
        /// ID attribute leaves the ID already held. The element text becomes Value, and Changed is
        /// reset afterwards because the setters set it.
        /// </summary>
        public bool Load(XmlNode productNode)
        {
            bool result = false;

            if (!productNode.Name.Equals(SNGGlobal.XSecProduct, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            string strValue = WSD9Xml.GetAttributeValue(productNode, SNGGlobal.XAttrID);
            if (!string.IsNullOrEmpty(strValue))
            {
                ID = WSD9Utility.lsCInt(strValue);
            }

            Value = productNode.InnerText;

            Changed = false;
            result = true;
            return result;
        }

        /// <summary>
        /// Writes ID and the text into an existing Product element. Returns false for a null node
        /// or a node with a different name.
        /// </summary>
        public bool Save(XmlNode productNode)
        {
            bool result = false;

            if (productNode == null)
            {
                return result;
            }

            if (!productNode.Name.Equals(SNGGlobal.XSecProduct, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            WSD9Xml.CreateAttribute(productNode, SNGGlobal.XAttrID, ID.ToString());
            productNode.InnerText = Value;

            Changed = false;
            result = true;
            return result;
        }

        #endregion

        #region Public properties

        public SNGProducts Parent { get; set; }

        /// <summary>
        /// ID 0 displays as 1, and a cleared product displays as 0.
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
        private string _value;

        #endregion
    }
}
