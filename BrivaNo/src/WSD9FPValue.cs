/*
 * Holds one floating-point value in its base unit, together with a dimension id, a unit id, a
 * decimals count and the transmitter those ids refer to. Load and Save move these fields to and
 * from XML attributes. The conversion and lookup methods each resolve
 * Transmitter.Dimensions.GetDimension(Dimension) and then a unit in that dimension's Units, and
 * apply the unit's linear Slope and Offset. ToBaseUnit is the inverse of ToUnit and writes its
 * result back into Value. Clone copies the metadata and gives the copy a new value.
 */
using System;
using System.Xml;

using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Container for WSD9 format value.
    /// </summary>
    public class WSD9FPValue
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transmitter"></param>
        public WSD9FPValue(TelsaVan.IWSD9Transmitter transmitter)
        {
            // Each constructor gives any field the caller does not pass the same defaults:
            // dimension 0, unit 0, three decimals, value 0 and DefaultValue false. The overloads
            // differ only in how many of these the caller overrides.
            this.Transmitter = transmitter;
            this.Dimension = 0;
            this.Unit = 0;
            this.Decimals = 3;
            this.Value = 0d;
            this.DefaultValue = false;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="dimension"></param>
        public WSD9FPValue(TelsaVan.IWSD9Transmitter transmitter, int dimension)
        {
            this.Transmitter = transmitter;
            this.Dimension = dimension;
            this.Unit = 0;
            this.Decimals = 3;
            this.Value = 0d;
            this.DefaultValue = false;
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        public WSD9FPValue(TelsaVan.IWSD9Transmitter transmitter, int dimension, int unit)
        {
            this.Transmitter = transmitter;
            this.Dimension = dimension;
            this.Unit = unit;
            this.Decimals = 3;
            this.Value = 0d;
            this.DefaultValue = false;
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        public WSD9FPValue(TelsaVan.IWSD9Transmitter transmitter, int dimension, int unit, int decimals)
        {
            this.Transmitter = transmitter;
            this.Dimension = dimension;
            this.Unit = unit;
            this.Decimals = decimals;
            this.Value = 0d;
            this.DefaultValue = false;
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        /// <param name="value"></param>
        public WSD9FPValue(TelsaVan.IWSD9Transmitter transmitter, int dimension, int unit, int decimals, double value)
        {
            this.Transmitter = transmitter;
            this.Dimension = dimension;
            this.Unit = unit;
            this.Decimals = decimals;
            this.Value = value;
            this.DefaultValue = false;
        }

        /// <summary>
        /// Loads the FPValue.
        /// </summary>
        /// <param name="fpValueNode">Reference to the FPValue node</param>
        /// <param name="transmitter">Reference to the transmitter</param>
        /// <returns>true if successful</returns>
        public bool Load(XmlNode fpValueNode, IWSD9Transmitter transmitter)
        {
            bool result = false;

            // sanity check(s)
            if ((fpValueNode == null) ||
                (transmitter == null))
            {
                // A null node or transmitter returns false and leaves every field as it was,
                // including ErrorText and Changed.
                return result;
            }

            try
            {
                // The transmitter is replaced before any attribute is read, so it stays replaced
                // even if parsing later throws.
                this.Transmitter = transmitter;
                // Every attribute is optional. A missing or empty one keeps the current field,
                // either the constructor default or an earlier load, so a node with only "Value"
                // keeps its dimension, unit and decimals.
                string text = WSD9Xml.GetAttributeValue(fpValueNode, "Dimension");
                if (!string.IsNullOrEmpty(text))
                {
                    this.Dimension = WSD9Utility.lsCInt(text);
                }
                text = WSD9Xml.GetAttributeValue(fpValueNode, "Unit");
                if (!string.IsNullOrEmpty(text))
                {
                    this.Unit = WSD9Utility.lsCInt(text);
                }
                text = WSD9Xml.GetAttributeValue(fpValueNode, "Decimals");
                if (!string.IsNullOrEmpty(text))
                {
                    this.Decimals = WSD9Utility.lsCInt(text);
                }
                text = WSD9Xml.GetAttributeValue(fpValueNode, "Value");
                if (!string.IsNullOrEmpty(text))
                {
                    this.Value = WSD9Utility.lsCDbl(text);
                }
                this.Changed = false;
                result = true;
            }
            catch (Exception ex)
            {
                // Fields assigned before the exception keep their new values. Only the message is
                // kept, in ErrorText.
                result = false;
                this.ErrorText = ex.Message;
            }
            // This also runs after a failed load, so Changed is cleared either way and the return
            // value is the only sign of failure.
            this.Changed = false;

            return result;
        }

        /// <summary>
        /// Saves the FPValue.
        /// </summary>
        /// <param name="fpValueNode">Reference to the FPValue node</param>
        /// <returns>true if successful</returns>
        public bool Save(XmlNode fpValueNode)
        {
            bool result = false;

            // sanity check(s)
            if (fpValueNode == null)
            {
                return result;
            }

            try
            {
                // The existing attributes are removed first, so the node ends up with exactly
                // these four. Transmitter, Tag, ErrorText and DefaultValue are not written.
                fpValueNode.Attributes.RemoveAll();
                WSD9Xml.CreateAttribute(fpValueNode, "Dimension", this.Dimension.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, "Unit", this.Unit.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, "Decimals", this.Decimals.ToString());
                // double.ToString() without a format uses the current culture and full precision;
                // Decimals is saved on its own line and does not round this text.
                WSD9Xml.CreateAttribute(fpValueNode, "Value", this.Value.ToString());

                this.Changed = false;
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                this.ErrorText = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Converts base value to unit value.
        /// </summary>
        /// <returns>unit value</returns>
        public double ToUnit()
        {
            // The result stays 0 when the transmitter, dimension or unit cannot be resolved, so a
            // 0 result cannot be told apart from a real zero. Example: Value 100, Slope 1.8 and
            // Offset 32 give 100 * 1.8 + 32 = 212.
            double result = 0d;
            if (this.Transmitter != null)
            {
                WSD9Dimension dimension = this.Transmitter.Dimensions.GetDimension(this.Dimension);
                if (dimension != null)
                {
                    WSD9Unit unit = dimension.Units.GetUnit(Unit);
                    if (unit != null)
                    {
                        result = (this.Value * unit.Slope) + unit.Offset;
                    }
                }
            }

            return result;
        }

        public double ToUnit(int unitID)
        {
            // Converts to the unit passed in rather than to the stored Unit, and this.Unit is not
            // changed.
            double result = 0d;
            if (this.Transmitter != null)
            {
                WSD9Dimension dimension = this.Transmitter.Dimensions.GetDimension(this.Dimension);
                // unitID must lie in [0, Units.Count). With three units, for example, 3 or -1
                // return 0 without calling GetUnit.
                if (dimension != null &&
                    (unitID >= 0) && 
                    (unitID < dimension.Units.Count))
                {
                    WSD9Unit unit = dimension.Units.GetUnit(unitID);
                    if (unit != null)
                    {
                        result = (this.Value * unit.Slope) + unit.Offset;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts Unit value to base value.
        /// </summary>
        /// <returns>base value</returns>
        public double ToBaseUnit(double value)
        { 
            // Inverse of ToUnit: Value = (value - Offset) / Slope. Example: 212 with Slope 1.8 and
            // Offset 32 gives (212 - 32) / 1.8 = 100. When the unit cannot be resolved or Slope is
            // 0, Value is left as it was and the old base value is returned instead of anything
            // derived from the input. Changed is not set.
            if (this.Transmitter != null)
            {
                WSD9Dimension dimension = this.Transmitter.Dimensions.GetDimension(this.Dimension);
                if (dimension != null)
                {
                    TelsaVan.WSD9Unit unit = dimension.Units.GetUnit(this.Unit);
                    if (unit != null)
                    {
                        if (unit.Slope != 0)
                        {
                            this.Value = (value - unit.Offset) / unit.Slope;
                        }
                    }
                }
            }

            return this.Value;
        }

        /// <summary>
        /// Gets units for the dimension.
        /// </summary>
        /// <returns></returns>
        public TelsaVan.WSD9Units GetUnits()
        {
            // Returns null when there is no transmitter or the dimension id is not found.
            WSD9Units units = null;

            if (this.Transmitter != null)
            {
                WSD9Dimension dimension = this.Transmitter.Dimensions.GetDimension(this.Dimension);
                if (dimension != null)
                {
                    units = dimension.Units;
                }
            }

            return units;
        }

        /// <summary>
        /// Gets unit.
        /// </summary>
        /// <returns></returns>
        public TelsaVan.WSD9Unit GetUnit()
        {
            WSD9Unit result = null;

            if (this.Transmitter != null)
            {
                WSD9Dimension dimension = this.Transmitter.Dimensions.GetDimension(this.Dimension);
                if (dimension != null)
                {
                    result = dimension.Units.GetUnit(this.Unit);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets unit string.
        /// </summary>
        /// <returns></returns>
        public string GetUnitName()
        {
            // "?" is shown whenever GetUnit cannot resolve the unit.
            string result = "?";
            WSD9Unit unit = this.GetUnit();
            if (unit != null)
            {
                result = unit.Title;
            }

            return result;
        }

        /// <summary>
        /// Clones this.
        /// </summary>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public WSD9FPValue Clone(double defaultValue)
        {
            // The argument becomes the clone's Value, not its DefaultValue flag, which the
            // constructor sets to false. The clone shares this object's transmitter reference.
            // ErrorText, Tag and Changed are not copied.
            return new WSD9FPValue(this.Transmitter, this.Dimension, this.Unit, this.Decimals, defaultValue);
        }

        public TelsaVan.IWSD9Transmitter Transmitter
        {
            get;
            set;
        }

        public bool Changed
        {
            get;
            set;
        }

        public string ErrorText
        {
            get;
            set;
        }

        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Key into Transmitter.Dimensions. Unit is a key into the Units of that dimension, so
        /// changing Dimension without changing Unit can make the unit resolve to a different entry
        /// or to none.
        /// </summary>
        public int Dimension
        {
            get;
            set;
        }

        public int Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Stored, loaded and saved only; no method here uses it to round Value.
        /// </summary>
        public int Decimals
        {
            get;
            set;
        }

        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// Every constructor sets this to false, and Load and Save ignore it. The meter info sets
        /// it to true when it fills Value from the sensor size table instead of loading it.
        /// </summary>
        public bool DefaultValue
        {
            get;
            set;
        }
    }
}
