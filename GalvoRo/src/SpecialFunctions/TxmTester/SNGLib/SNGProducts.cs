/*
 * Keeps a list of SNGProduct entries owned by an SNGProject. Load rebuilds it from a Products
 * element, and Save writes it back as Product children; exceptions are stored in Error and
 * reported as false. Add and CreateDefault give each new product the current Count as its ID, and
 * Delete renumbers the later products, so IDs stay equal to list positions. SNGLocation.Product
 * looks products up here by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGProducts : List<SNGProduct>
    {
        #region Public constructors

        public SNGProducts(SNGProject parent)
        {
            Parent = parent;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Returns false for a null node or an element not named exactly Products. Because result
        /// is combined with &amp;=, the first child that fails to load, such as an XML comment,
        /// stops every later child from being added and makes Load return false.
        /// </summary>
        public bool Load(XmlNode productsNode)
        {
            var result = false;
            if (productsNode == null)
            {
                return result;
            }

            try
            {
                if (!productsNode.Name.Equals(SNGGlobal.XSecProducts))
                {
                    return false;
                }

                Clear();
                result = true;

                foreach (XmlNode productNode in productsNode)
                {
                    var product = new SNGProduct(this);
                    result &= product.Load(productNode);
                    if (result)
                    {
                        Add(product);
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
        /// Writes one Product element per entry in list order; no attribute goes on the Products
        /// element itself.
        /// </summary>
        public bool Save(XmlNode productsNode)
        {
            bool result = false;

            if (productsNode == null)
            {
                return result;
            }

            try
            {
                result = true;

                foreach (var product in this)
                {
                    var productNode = WSD9Xml.CreateNode(productsNode, SNGGlobal.XSecProduct);
                    result &= product.Save(productNode);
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
        /// Returns the first product with the given ID, or null when none matches.
        /// </summary>
        public SNGProduct GetProduct(int productID)
        {
            var products = this.Where(person => person.ID == productID).ToList();
            if (products.Count > 0)
            {
                return products[0];
            }
            return null;
        }

        /// <summary>
        /// The new product's ID is Count before adding, so the first product gets ID 0.
        /// </summary>
        public SNGProduct Add(string productName)
        {
            var product = new SNGProduct(this)
            {
                ID = Count,
                Value = productName
            };

            Add(product);
            return product;
        }

        /// <summary>
        /// Returns false for null or for a product not in the list. Products after the removed one
        /// are renumbered starting at its ID, so removing ID 0 from IDs 0 and 1 leaves one product,
        /// renumbered to 0. The ID setter marks each shifted product changed.
        /// SNGLocations.IsProductUsed tells whether any location still refers to a product.
        /// </summary>
        public bool Delete(SNGProduct product)
        {
            bool result = false;
            if (product == null || !Contains(product))
            {
                return result;
            }

            int value = product.ID;
            Remove(product);

            for (var index = value; index < Count; index++)
            {
                this[index].ID = index;
            }
            result = true;

            return result;
        }

        /// <summary>
        /// Leaves two products with IDs 0 and 1; product 0 is the one the default locations point
        /// to.
        /// </summary>
        public int CreateDefault()
        {
            Clear();
            Add(new SNGProduct(this, SNGGlobal.SNGProduct0));
            Add(new SNGProduct(this, SNGGlobal.SNGProduct1));
            return Count;
        }

        #endregion

        #region Public members

        public SNGProject Parent { get; set; }

        public Exception Error { get; set; }

        public bool Changed
        {
            get
            {
                bool changed = false;
                foreach (SNGProduct product in this)
                {
                    if (product.Changed)
                    {
                        changed = true;
                        break;
                    }
                }
                return changed;
            }
            set
            {
                foreach (SNGProduct product in this)
                {
                    product.Changed = value;
                }
            }
        }

        #endregion
    }
}
