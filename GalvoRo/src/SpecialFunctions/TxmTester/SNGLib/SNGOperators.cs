/*
 * Keeps a list of SNGOperator entries owned by an SNGProject, with SelectedIndex naming the
 * current operator by its ID. Load rebuilds the list from an Operators element, and Save writes
 * one Operator child per entry. Exceptions are stored in Error and turned into a false result. IDs
 * are kept equal to list positions: Add uses Count, and Delete renumbers the entries after the
 * removed one. Changed reports whether any operator is changed, and setting it applies the value
 * to all operators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGOperators : List<SNGOperator>
    {
        #region Public constructors

        public SNGOperators(SNGProject parent)
        {
            Parent = parent;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Returns false for a null node or an element not named exactly Operators. SelectedIndex
        /// is taken before the list is cleared and is kept when the attribute is absent. Because of
        /// the &amp;=, the first child that fails to load, such as an XML comment, stops all
        /// further additions. The list then keeps only the operators before it, and Load returns
        /// false.
        /// </summary>
        public bool Load(XmlNode operatorsNode)
        {
            var result = false;

            if (operatorsNode == null)
            {
                return result;
            }

            try
            {
                if (!operatorsNode.Name.Equals(SNGGlobal.XSecOperators))
                {
                    return false;
                }

                string strValue = WSD9Xml.GetAttributeValue(operatorsNode, SNGGlobal.XAttrSelectedIndex);
                if (!string.IsNullOrEmpty(strValue))
                {
                    SelectedIndex = WSD9Utility.lsCInt(strValue);
                }

                Clear();
                result = true;

                foreach (XmlNode operatorNode in operatorsNode)
                {
                    var person = new SNGOperator(this);
                    result &= person.Load(operatorNode);
                    if (result)
                    {
                        Add(person);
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
        /// Writes SelectedIndex, then one Operator element per entry in list order. Any failing
        /// entry or caught exception makes the result false.
        /// </summary>
        public bool Save(XmlNode operatorsNode)
        {
            var result = false;

            if (operatorsNode == null)
            {
                return result;
            }

            try
            {
                WSD9Xml.CreateAttribute(operatorsNode, SNGGlobal.XAttrSelectedIndex, SelectedIndex.ToString());
                result = true;

                foreach (SNGOperator person in this)
                {
                    var operatorNode = WSD9Xml.CreateNode(operatorsNode, SNGGlobal.XSecOperator);
                    result &= person.Save(operatorNode);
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
        /// Finds the operator whose ID equals SelectedIndex, or returns null when none matches or
        /// the list is empty.
        /// </summary>
        public SNGOperator GetCurrentOperator()
        {
            var persons = this.Where(person => person.ID == SelectedIndex).ToList();
            if (persons.Count > 0)
            {
                return persons[0];
            }
            return null;
        }

        public SNGOperator GetOperator(int operatorID)
        {
            var persons = this.Where(person => person.ID == operatorID).ToList();
            if (persons.Count > 0)
            {
                return persons[0];
            }
            return null;
        }

        /// <summary>
        /// Matches names ignoring case under the current culture, and returns the first match or
        /// null.
        /// </summary>
        public SNGOperator GetOperator(string operatorName)
        {
            var persons = this.Where(person => person.Value.Equals(operatorName, StringComparison.CurrentCultureIgnoreCase)).ToList();
            if (persons.Count > 0)
            {
                return persons[0];
            }
            return null;
        }

        /// <summary>
        /// A null or empty name adds nothing and returns null. A null location stores LocationID
        /// -1, which the Location property later resolves to null.
        /// </summary>
        public SNGOperator Add(string operatorName, SNGLocation location)
        {
            if (string.IsNullOrEmpty(operatorName))
            {
                return null;
            }

            var person = new SNGOperator(this)
            {
                ID = Count,
                Value = operatorName
            };
            if (location == null)
            {
                person.LocationID = -1;
            }
            else
            {
                person.LocationID = location.ID;
            }

            Add(person);
            return person;
        }

        /// <summary>
        /// Returns false for null or for an operator not in the list. Renumbering starts at the
        /// removed ID and assumes IDs match positions. For example, with IDs 0 to 3, deleting ID 1
        /// moves old IDs 2 and 3 to positions 1 and 2, where they get IDs 1 and 2. The ID setter
        /// marks each renumbered operator changed.
        /// </summary>
        public bool Delete(SNGOperator person)
        {
            bool result = false;
            if (person == null || !Contains(person))
            {
                return result;
            }

            int value = person.ID;
            Remove(person);

            for (var index = value; index < Count; index++)
            {
                this[index].ID = index;
            }
            result = true;

            return result;
        }

        /// <summary>
        /// Leaves a single default operator with ID 0 at location 0. SelectedIndex is not set here,
        /// so on a freshly constructed collection its default of 0 already selects this operator.
        /// </summary>
        public int CreateDefault()
        {
            Clear();
            Add(new SNGOperator(this, 0, SNGGlobal.SNGOperator0));
            return Count;
        }

        #endregion

        #region Public members

        public SNGProject Parent { get; set; }

        public Exception Error { get; set; }

        public int SelectedIndex { get; set; }

        public bool Changed
        {
            get
            {
                bool changed = false;
                foreach (SNGOperator person in this)
                {
                    if (person.Changed)
                    {
                        changed = true;
                        break;
                    }
                }
                return changed;
            }
            set
            {
                foreach (SNGOperator person in this)
                {
                    person.Changed = value;
                }
            }
        }

        #endregion
    }
}
