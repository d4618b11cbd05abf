/*
 * Represents one serial-number record: the eight-character serial in Value, the IDs of the
 * location and operator involved, a creation time and a file name. These are stored as the
 * attributes and text of a SerialNumber XML element. GetMonth, GetYear and GetSequenceNumber parse
 * fixed positions of Value: characters 0-1 as the month, 2-3 as a two-digit year and 5-7 as a
 * sequence number, while character 4 is not read here. Each persisted setter marks the record
 * changed, and Load and Save clear that mark. Location and Person resolve the stored IDs through
 * the owning collection's Parent project.
 */
using System;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGSerialNumber
    {
        #region Public static members

        /// <summary>
        /// Each of the three getters returns -1 unless Value has exactly this many characters.
        /// </summary>
        public const int SerialNumberLength = 8;
        /// <summary>
        /// The sequence field spans characters 5 to 7, which is three digits, so this is its
        /// largest value.
        /// </summary>
        public const int SequenceNumberMax = 999;

        #endregion

        #region Public constructors

        public SNGSerialNumber(SNGSerialNumbers parent)
        {
            Parent = parent;
            Clear();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets every persisted field to its empty value (-1, an empty string or DateTime.MinValue)
        /// and resets both flags; going through the setters also marks the record changed.
        /// </summary>
        public void Clear()
        {
            CreatedAt = DateTime.MinValue;
            FileName = string.Empty;
            ID = -1;
            LocationID = -1;
            OperatorID = -1;
            Value = string.Empty;

            Overflow = false;
            NewMonth = false;
        }

        /// <summary>
        /// For example, a Value beginning "07" gives 7. A month field of "00" also gives -1, so -1
        /// means there is no valid month.
        /// </summary>
        public int GetMonth()
        {
            var result = -1;
            if (string.IsNullOrEmpty(Value) || Value.Length != SerialNumberLength)
            {
                return result;
            }
            result = WSD9Utility.lsCInt(Value.Substring(0, 2));
            if (result == 0)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Adds 2000 to the two-digit field, so "07" at positions 2-3 gives 2007 and "00" gives
        /// 2000.
        /// </summary>
        public int GetYear()
        {
            var result = -1;
            if (string.IsNullOrEmpty(Value) || Value.Length != SerialNumberLength)
            {
                return result;
            }
            var strYear = Value.Substring(2, 2);
            var intYear = WSD9Utility.lsCInt(strYear);
            result = 2000 + intYear;
            if (result == 0)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Reads the last three characters, so "042" gives 42. "000" gives -1, which leaves valid
        /// sequence numbers in the range 1 to SequenceNumberMax.
        /// </summary>
        public int GetSequenceNumber()
        {
            var result = -1;
            if (string.IsNullOrEmpty(Value) || Value.Length != SerialNumberLength)
            {
                return result;
            }
            result = WSD9Utility.lsCInt(Value.Substring(5));
            if (result == 0)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Returns false for a null node or one not named SerialNumber, ignoring case. Missing or
        /// empty ID, LocationID, OperatorID and CreatedAt attributes keep the values already held.
        /// A CreatedAt that does not parse as a long becomes DateTime.MinValue. FileName and Value
        /// are always overwritten. Overflow and NewMonth are not read, and Changed is reset at the
        /// end because the setters set it.
        /// </summary>
        public bool Load(XmlNode serialNumberNode)
        {
            bool result = false;
            if (serialNumberNode == null)
            {
                return result;
            }

            if (!serialNumberNode.Name.Equals(SNGGlobal.XSecSerialNumber, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            string strValue = WSD9Xml.GetAttributeValue(serialNumberNode, SNGGlobal.XAttrID);
            if (!string.IsNullOrEmpty(strValue))
            {
                ID = WSD9Utility.lsCInt(strValue);
            }

            strValue = WSD9Xml.GetAttributeValue(serialNumberNode, SNGGlobal.XAttrLocationID);
            if (!string.IsNullOrEmpty(strValue))
            {
                LocationID = WSD9Utility.lsCInt(strValue);
            }
            
            strValue = WSD9Xml.GetAttributeValue(serialNumberNode, SNGGlobal.XAttrOperatorID);
            if (!string.IsNullOrEmpty(strValue))
            {
                OperatorID = WSD9Utility.lsCInt(strValue);
            }
            
            strValue = WSD9Xml.GetAttributeValue(serialNumberNode, SNGGlobal.XAttrCreatedAt);
            if (!string.IsNullOrEmpty(strValue))
            {
                long longValue = 0;
                if (long.TryParse(strValue, out longValue))
                {
                    // The attribute holds the DateTime.ToBinary number, which encodes the ticks
                    // together with the DateTimeKind, so FromBinary restores both.
                    CreatedAt = DateTime.FromBinary(longValue);
                }
                else
                {
                    CreatedAt = DateTime.MinValue;
                }
            }

            FileName = WSD9Xml.GetAttributeValue(serialNumberNode, SNGGlobal.XAttrFileName);
            Value = serialNumberNode.InnerText;

            Changed = false;
            result = true;
            return result;
        }

        /// <summary>
        /// Writes all five attributes and the serial text onto an existing SerialNumber element.
        /// Returns false for a null node or a node with a different name. Overflow and NewMonth are
        /// not written.
        /// </summary>
        public bool Save(XmlNode serialNumberNode)
        {
            bool result = false;

            if (serialNumberNode == null)
            {
                return result;
            }

            if (!serialNumberNode.Name.Equals(SNGGlobal.XSecSerialNumber, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            WSD9Xml.CreateAttribute(serialNumberNode, SNGGlobal.XAttrID, ID.ToString());
            WSD9Xml.CreateAttribute(serialNumberNode, SNGGlobal.XAttrLocationID, LocationID.ToString());
            WSD9Xml.CreateAttribute(serialNumberNode, SNGGlobal.XAttrOperatorID, OperatorID.ToString());
            WSD9Xml.CreateAttribute(serialNumberNode, SNGGlobal.XAttrCreatedAt, CreatedAt.ToBinary().ToString());
            WSD9Xml.CreateAttribute(serialNumberNode, SNGGlobal.XAttrFileName, FileName);
            serialNumberNode.InnerText = Value;

            Changed = false;
            result = true;

            return result;
        }

        #endregion

        #region Public properties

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
        public SNGSerialNumbers Parent { get; set; }
        /// <summary>
        /// Runtime flags only: they are not saved or loaded, Clear resets them, and Changed does
        /// not count them.
        /// </summary>
        public bool Overflow { get; set; }
        public bool NewMonth { get; set; }

        #endregion

        #region Private helper properties

        /// <summary>
        /// Gives a one-based display value, so ID 0 shows as 1.
        /// </summary>
        public object IDDisplay => ID + 1;

        /// <summary>
        /// Returns null when no location has an ID equal to LocationID, including -1. Needs Parent
        /// and its own Parent to be set.
        /// </summary>
        public SNGLocation Location => Parent.Parent.Locations.GetLocation(LocationID);

        /// <summary>
        /// Resolves OperatorID the same way, through the project's Operators.
        /// </summary>
        public SNGOperator Person => Parent.Parent.Operators.GetOperator(OperatorID);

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

        public int OperatorID
        {
            get
            {
                return _operatorID;
            }
            set
            {
                _operatorID = value;
                _changed = true;
            }
        }

        /// <summary>
        /// Saved as the ToBinary number rather than as text; Load converts it back with FromBinary.
        /// </summary>
        public DateTime CreatedAt
        {
            get
            {
                return _createdAt;
            }
            set
            {
                _createdAt = value;
                _changed = true;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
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

        #region Private members

        private int _id;
        private bool _changed;
        private int _locationID;
        private int _operatorID;
        public DateTime _createdAt;
        private string _fileName;
        private string _value;

        #endregion
    }
}
