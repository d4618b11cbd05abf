/*
 * Keeps a project's serial numbers as a list and issues new ones per location. GenerateNew asks
 * GetLastUsedSerialNumber for the location's greatest existing value, then either starts a
 * sequence or continues it, builds the value string, and attaches a calibration file name. The new
 * number is not added to the list; the caller must pass it to Append, which sets its ID and marks
 * it changed. Load and Save map the list to and from a "SerialNumbers" XML node.
 * IsValidSerialNumber reads Parent.Locations, so Parent must be set before calling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    /// <summary>
    /// Inherits List, so plain Add and Remove bypass the checks and ID assignment done by Append
    /// and Remove(string).
    /// </summary>
    public class SNGSerialNumbers : List<SNGSerialNumber>
    {
        public SNGSerialNumbers(SNGProject parent)
        {
            Parent = parent;
        }

        public bool Append(SNGSerialNumber serialNumber)
        {
            bool retVal = false;
            // Rejects null items, an empty Value or FileName, and negative location or operator
            // IDs, and leaves the list untouched.
            if (serialNumber == null || string.IsNullOrEmpty(serialNumber.Value) || string.IsNullOrEmpty(serialNumber.FileName) || serialNumber.LocationID < 0 || serialNumber.OperatorID < 0)
            {
                return retVal;
            }
            // The ID is the index the item is about to occupy, so at this point ID and position
            // agree.
            serialNumber.ID = Count;

            serialNumber.Changed = true;
            this.Add(serialNumber);
            // Moves the selection to the item just added.
            SelectedIndex = serialNumber.ID;
            retVal = true;
            return retVal;
        }

        public List<SNGSerialNumber> GenerateNew(int count, DateTime createdAt, SNGLocation location, SNGOperator person)
        {
            List<SNGSerialNumber> retVal = new List<SNGSerialNumber>();

            // Null results are skipped, so the returned list may hold fewer than count items; a
            // count of zero or less returns an empty list.
            for (int i = 0; i < count; ++i)
            {
                SNGSerialNumber sn = GenerateNew(createdAt, location, person);
                if (sn != null)
                {
                    retVal.Add(sn);
                }
                sn = null;
            }
            return retVal;
        }

        public SNGSerialNumber GenerateNew(DateTime createdAt, SNGLocation location, SNGOperator person)
        {
            SNGSerialNumber snLast = GetLastUsedSerialNumber(location);
            SNGSerialNumber retVal = null;

            if (snLast == null)
            {
                retVal = GenerateFirstSerialNumber(createdAt, location, person);
            }
            else
            {
                retVal = GenerateNextSerialNumber(createdAt, location, person, snLast);
            }

            if (retVal != null)
            {
                // The file name uses the createdAt argument, not the CreatedAt stamp set during
                // generation.
                retVal.FileName = GenerateCalibrationFileName(createdAt, retVal);
            }

            return retVal;
        }

        private SNGSerialNumber GenerateFirstSerialNumber(DateTime createdAt, SNGLocation location, SNGOperator person)
        {
            if (location == null && person == null)
            {
                return null;
            }

            SNGSerialNumber retVal = new SNGSerialNumber(this);
            // The first number for a location gets ID 0 and sequence 1.
            retVal.ID = 0;

            GenerateSerialNumber(createdAt, location, person, retVal, 1);
            return retVal;
        }

        private SNGSerialNumber GenerateNextSerialNumber(DateTime createdAt, SNGLocation location, SNGOperator person, SNGSerialNumber snLast)
        {
            if (location == null && person == null && snLast == null)
            {
                return null;
            }

            SNGSerialNumber retVal = new SNGSerialNumber(this);
            int value = 0;
            // Only the month is compared. For example, if the last value is "03241042" and
            // createdAt is in March, the sequence goes to 43, giving "03241043". In April it
            // restarts at 1, giving "04241001", and NewMonth is set.
            if (snLast.GetMonth() != createdAt.Month)
            {
                value = 1;
                retVal.NewMonth = true;
            }
            else
            {
                value = snLast.GetSequenceNumber();
                // A negative sequence from the last value ends generation with null.
                if (value < 0)
                {
                    return null;
                }
                ++value;
                // The sequence wraps from 999 to 1 and sets Overflow, so the value stays three
                // digits.
                if (value > 999)
                {
                    value = 1;
                    retVal.Overflow = true;
                }
            }
            // The new ID is one past the last number's ID, not the list count.
            retVal.ID = snLast.ID + 1;
            GenerateSerialNumber(createdAt, location, person, retVal, value);
            return retVal;
        }

        private void GenerateSerialNumber(DateTime createdAt, SNGLocation location, SNGOperator person, SNGSerialNumber snNew, int value)
        {
            StringBuilder sb = new StringBuilder();
            // Builds MM, the last two digits of the year, the location DisplayID and a three-digit
            // sequence. Month 3, a year ending in 24, DisplayID 1 and value 7 give "03241007".
            // That is eight characters, the length IsValidSerialNumber expects, when DisplayID is
            // a single digit.
            sb.AppendFormat("{0:D2}", createdAt.Month);
            sb.AppendFormat("{0}", createdAt.Year.ToString().Substring(2, 2));
            sb.AppendFormat("{0:D}", location.DisplayID);
            sb.AppendFormat("{0:D3}", value);
            snNew.Value = sb.ToString();
            snNew.LocationID = location.ID;
            snNew.OperatorID = person.ID;
            // CreatedAt records the current clock time, not the createdAt argument.
            snNew.CreatedAt = DateTime.Now;
        }

        public string GenerateCalibrationFileName(DateTime createdAt, SNGSerialNumber sn)
        {
            if (sn == null || string.IsNullOrEmpty(sn.Value))
            {
                return string.Empty;
            }

            // The format is value, "-", yyMMdd, "-", HHmm. For example, month 3, day 5, 09:07 and
            // a year ending in 24 append "-240305-0907".
            StringBuilder sb = new StringBuilder();
            sb.Append(sn.Value);
            sb.AppendFormat("-{0}", createdAt.Year.ToString().Substring(2, 2));
            sb.AppendFormat("{0:D2}", createdAt.Month);
            sb.AppendFormat("{0:D2}", createdAt.Day);
            sb.AppendFormat("-{0:D2}", createdAt.Hour);
            sb.AppendFormat("{0:D2}", createdAt.Minute);

            return sb.ToString();
        }

        public SNGSerialNumber GetLastUsedSerialNumber(SNGLocation location)
        {
            // Chooses the location's entry whose Value is greatest by string comparison, and
            // returns null if the location has none.
            List<SNGSerialNumber> current = this
                                                .Where(serialNumber => serialNumber.LocationID == location.ID)
                                                .OrderByDescending(serialNumber => serialNumber.Value)
                                                .ToList<SNGSerialNumber>();
            if (current.Count > 0)
            {
                return current[0];
            }
            return null;
        }

        public bool IsRegisteredSerialNumber(string serialNumber)
        {
            bool retVal = false;

            if (GetSerialNumber(serialNumber) != null)
            {
                retVal = true;
            }
            return retVal;
        }

        public bool IsValidSerialNumber(string serialNumber)
        {
            bool retVal = false;

            if (string.IsNullOrEmpty(serialNumber))
            {
                return retVal;
            }
            // The eight characters are month (2), year (2), location digit (1) and sequence (3).
            if (serialNumber.Length != 8)
            {
                return retVal;
            }

            // month
            int value = TelsaVan.WSD9Utility.lsCInt(serialNumber.Substring(0, 2));
            if (value < 1 || value > 12)
            {
                return retVal;
            }

            // year
            value = TelsaVan.WSD9Utility.lsCInt(serialNumber.Substring(2, 2));
            if (value == 0)
            {
                return retVal;
            }

            // location id
            value = TelsaVan.WSD9Utility.lsCInt(serialNumber.Substring(4, 1));
            // The location digit is checked against the number of locations in the parent project,
            // not against their IDs.
            if (value < 1 || value > Parent.Locations.Count)
            {
                return retVal;
            }

            // sequence number
            value = TelsaVan.WSD9Utility.lsCInt(serialNumber.Substring(5));
            // A zero sequence is rejected.
            if (value == 0)
            {
                return retVal;
            }

            retVal = true;
            return retVal;
        }

        public SNGSerialNumber GetSerialNumber(string serialNumber)
        {
            List<SNGSerialNumber> current = this
                                                .Where(sn => sn.Value.Equals(serialNumber))
                                                .ToList<SNGSerialNumber>();
            // Only a single match counts. If a value appears more than once, this returns null, so
            // IsRegisteredSerialNumber and Remove treat it as absent.
            if (current.Count == 1)
            {
                return current[0];
            }
            return null;
        }

        public bool Load(XmlNode serialNumbersNode)
        {
            bool retVal = false;
            Error = null;

            if (serialNumbersNode == null)
            {
                return retVal;
            }
            try
            {
                // The name check comes before Clear, so a wrong node leaves the current list
                // intact.
                if (!serialNumbersNode.Name.Equals("SerialNumbers"))
                {
                    return false;
                }
                string strValue = WSD9Xml.GetAttributeValue(serialNumbersNode, "SelectedIndex");
                if (!string.IsNullOrEmpty(strValue))
                {
                    SelectedIndex = WSD9Utility.lsCInt(strValue);
                }

                this.Clear();

                retVal = true;
                foreach (XmlNode node in serialNumbersNode)
                {
                    SNGSerialNumber sn = new SNGSerialNumber(this);
                    // After one item fails to load, retVal stays false, so that item and every
                    // later item are skipped while earlier ones remain.
                    retVal &= sn.Load(node);
                    if (retVal)
                    {
                        this.Add(sn);
                    }
                }

                // Freshly loaded items count as unchanged.
                Changed = false;
            }
            catch (Exception error)
            {
                Error = error;
                retVal = false;
            }
            return retVal;
        }

        public bool Save(XmlNode serialNumbersNode)
        {
            bool retVal = false;

            if (serialNumbersNode == null)
            {
                return retVal;
            }
            try
            {
                // SelectedIndex is written as an attribute, followed by one SerialNumber child per
                // item. A failing item makes the result false, but the remaining items are still
                // written.
                WSD9Xml.CreateAttribute(serialNumbersNode, "SelectedIndex", SelectedIndex.ToString());

                retVal = true;
                foreach (SNGSerialNumber sn in this)
                {
                    XmlNode node = WSD9Xml.CreateNode(serialNumbersNode, "SerialNumber");
                    retVal &= sn.Save(node);
                }
            }
            catch (Exception error)
            {
                Error = error;
                retVal = false;
            }
            return retVal;
        }

        public bool IsOperatorUsed(SNGOperator person)
        {
            if (person == null)
            {
                return false;
            }
            // Returns true if any serial number references the operator's ID.
            List<SNGSerialNumber> sns = this.Where(serialNumber => serialNumber.OperatorID == person.ID).ToList<SNGSerialNumber>();
            return (sns.Count > 0);
        }

        public bool Remove(string serialNumber)
        {
            bool retVal = false;

            SNGSerialNumber sn = GetSerialNumber(serialNumber);
            if (sn == null)
            {
                return retVal;
            }

            // The remaining items keep their IDs, so after removal the IDs no longer match list
            // positions.
            retVal = base.Remove(sn);
            return retVal;
        }

        public int CreateDefault()
        {
            // Adds nothing and only reports the current count.
            return this.Count;
        }
        #region Properties
        public SNGProject Parent { get; set; }
        public Exception Error { get; set; }
        public int SelectedIndex { get; set; }
        /// <summary>
        /// Reads true if any item is flagged and false for an empty list. Setting it pushes the
        /// value to every current item.
        /// </summary>
        public bool Changed
        {
            get
            {
                bool retVal = false;
                foreach (SNGSerialNumber sn in this)
                {
                    if (sn.Changed)
                    {
                        retVal = true;
                        break;
                    }
                }
                return retVal;
            }
            set
            {
                foreach (SNGSerialNumber sn in this)
                {
                    sn.Changed = value;
                }
            }
        }
        #endregion
    }
}
