/*
 * Represents one location entry: an ID, a name held in Value, and the ID of the product it belongs
 * to, read from and written to a single Location XML element. Every setter of ID, ProductID and
 * Value marks the entry changed, and a successful Load or Save clears that mark;
 * SNGLocations.Changed and SNGProject.Changed combine these marks. The Product lookup walks Parent
 * up to the owning SNGProject and asks its Products collection, so Product and ToString need a
 * project whose Products is already set.
 */
using System;
using System.Text;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGLocation
    {
        #region Public constructors

        /// <summary>
        /// Used before Load. Clear sets the fields to -1 or empty, and because it goes through the
        /// setters it also leaves Changed true until Load resets it.
        /// </summary>
        public SNGLocation(SNGLocations parent)
        {
            Parent = parent;
            Clear();
        }

        /// <summary>
        /// Takes its ID from the parent's current Count, so the ID equals the list index only if
        /// this entry is the next one added, as CreateDefault does.
        /// </summary>
        public SNGLocation(SNGLocations parent, int productID, string locationName)
        {
            Parent = parent;
            ID = parent.Count;
            ProductID = productID;
            Value = locationName;
        }

        #endregion

        #region Public methods

        public void Clear()
        {
            ID = -1;
            ProductID = -1;
            Value = string.Empty;
        }

        /// <summary>
        /// Returns false without changing anything when the element is not named Location, ignoring
        /// case. An absent or empty ID or ProductID attribute keeps the value already held, which
        /// is -1 after the first constructor. The element text becomes Value, and Changed is
        /// cleared last because the setters above set it.
        /// </summary>
        public bool Load(XmlNode locationNode)
        {
            bool result = false;

            if (!locationNode.Name.Equals(SNGGlobal.XSecLocation, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            string strValue = WSD9Xml.GetAttributeValue(locationNode, SNGGlobal.XAttrID);
            if (!string.IsNullOrEmpty(strValue))
            {
                ID = WSD9Utility.lsCInt(strValue);
            }

            strValue = WSD9Xml.GetAttributeValue(locationNode, SNGGlobal.XAttrProductID);
            if (!string.IsNullOrEmpty(strValue))
            {
                ProductID = WSD9Utility.lsCInt(strValue);
            }

            Value = locationNode.InnerText;

            Changed = false;
            result = true;
            return result;
        }

        /// <summary>
        /// Writes ID, ProductID and the text onto an existing Location element and clears Changed
        /// on success. Returns false for a null node or a node with a different name.
        /// </summary>
        public bool Save(XmlNode locationNode)
        {
            bool result = false;

            if (locationNode == null)
            {
                return result;
            }

            if (!locationNode.Name.Equals(SNGGlobal.XSecLocation, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            WSD9Xml.CreateAttribute(locationNode, SNGGlobal.XAttrID, ID.ToString());
            WSD9Xml.CreateAttribute(locationNode, SNGGlobal.XAttrProductID, ProductID.ToString());
            locationNode.InnerText = Value;

            Changed = false;
            result = true;
            return result;
        }

        /// <summary>
        /// Shows the name alone when no product matches ProductID; otherwise shows "name, product
        /// name".
        /// </summary>
        public override string ToString()
        {
            var product = Product;

            var result = new StringBuilder();
            if (product == null)
            {
                result.AppendFormat("{0}", Value);
            }
            else
            {
                result.AppendFormat("{0}, {1}", Value, product.Value);
            }
            return result.ToString();
        }

        #endregion

        #region Public properties

        public SNGLocations Parent { get; set; }

        /// <summary>
        /// Gives a one-based ID for display: ID 0 shows as 1, and a cleared entry with ID -1 shows
        /// as 0.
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

        public string DisplayValue
        {
            get
            {
                return ToString();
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

        public int ProductID
        {
            get
            {
                return _productID;
            }
            set
            {
                _productID = value;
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
        /// Returns the first product whose ID equals ProductID, or null when none matches;
        /// ProductID -1 matches none.
        /// </summary>
        public SNGProduct Product
        {
            get
            {
                return Parent.Parent.Products.GetProduct(ProductID);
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
        private int _productID;
        private string _value;

        #endregion
    }
}
