/*
 * Holds one floating-point measurement in base units, along with its dimension, unit, display
 * decimals, optional bounds and step, and converts it to and from the unit selected on the
 * transmitter. Writing Value clamps it to Minimum/Maximum, marks it Changed and clears Dirty.
 * Setting Dirty to true zeroes it, so the order of these two assignments decides the final state.
 * The display helpers look up the dimension, then the unit, through Transmitter, and fall back to
 * 0, an empty string or "?" when a link is missing. Load and Save map the fields to attributes of
 * one XML node, with the value as its inner text.
 */
using System;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    /// <summary>
    /// WSD9Item value
    /// </summary>
    public class WSD9FPValue
    {
        #region Constants
        /// <summary>
        /// XML attribute names shared by Load and Save; the value itself goes in the node's inner
        /// text, not in an attribute.
        /// </summary>
        public const string XKEY_Dimension = "Dimension";
        public const string XKEY_Unit = "Unit";
        public const string XKEY_Decimals = "Decimals";
        public const string XKEY_Note = "Note";
        public const string XKEY_Row = "Row";
        public const string XKEY_Column = "Column";
        public const string XKEY_Dirty = "Dirty";
        public const string XKEY_Minimum = "Minimum";
        public const string XKEY_Maximum = "Maximum";
        public const string XKEY_Increment = "Increment";
        #endregion

        #region Members
        /// <summary>
        /// Stored in base units; ToUnit and the Get* methods apply the unit's slope and offset only
        /// when displaying.
        /// </summary>
        private double _fpValue;
        /// <summary>
        /// True while no real value has been set; in that state ToString shows nothing and the list
        /// statistics skip the value.
        /// </summary>
        private bool _dirty;
        #endregion

        #region Properties

        public IWSD9Transmitter Transmitter { get; set; }
        /// <summary>
        /// Set by every write to Value and by FixValues, and cleared by Load and by a successful
        /// Save.
        /// </summary>
        public bool Changed { get; set; }
        /// <summary>
        /// Holds the message of the last exception caught by Load or Save; it is not reset on
        /// success.
        /// </summary>
        public string ErrorText { get; set; }
        public object Tag { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// The constructors and Load default Row and Column to -1.
        /// </summary>
        public int Row { get; set; }
        public int Column { get; set; }
        /// <summary>
        /// Dirty and Value are coupled: setting Dirty to true zeroes the stored value, and any
        /// write to Value sets Dirty back to false.
        /// </summary>
        public bool Dirty
        {
            get { return _dirty; }
            set 
            { 
                _dirty = value;
                if (_dirty)
                    _fpValue = 0;

            }
        }
        public int Dimension { get; set; }
        public int Unit { get; set; }
        public int Decimals { get; set; }
        public double Value 
        {
            get { return _fpValue; }
            set 
            {
                Changed = true;
                // A missing bound widens to the full double range, so without Minimum and Maximum
                // every value is kept as given.
                double min = 0;
                double max = 0;
                if (Minimum.HasValue)
                    min = Minimum.Value;
                else 
                    min = double.MinValue;

                if (Maximum.HasValue)
                    max = Maximum.Value;
                else
                    max = double.MaxValue;

                // Out-of-range input is pinned to the nearest bound; for example, with Minimum 0
                // and Maximum 10, the value 12.5 is stored as 10 and -3 as 0. NaN fails all three
                // tests and leaves the old value in place.
                if (value >= min && value <= max)
                    _fpValue = value; 
                else if (value < min)
                    _fpValue = min;
                else if (value > max)
                    _fpValue = max;

                // Any write, even a clamped one, counts as a real reading.
                Dirty = false; 
            }
        }
        public string Note { get; set; }
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
        public double? Increment { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Default Constructor
        /// </summary>
        public WSD9FPValue(IWSD9Transmitter transmitter)
        {
            Transmitter = transmitter;
            Dimension = 0;
            Unit = 0;
            Decimals = 3;
            // Value is assigned before Dirty because the Value setter clears Dirty. The final
            // Dirty = true then zeroes the value again, so a new instance starts dirty at 0 but
            // with Changed already true. The bounds are still null here, so no clamping happens.
            Value = 0;
            Column = -1;
            Row = -1;
            Dirty = true;
        }
        /// <summary>
        /// Constructor specifying dimension
        /// </summary>
        /// <param name="dimension"></param>
        public WSD9FPValue(IWSD9Transmitter transmitter, int dimension)
        {
            Transmitter = transmitter;
            Dimension = dimension;
            Unit = 0;
            Decimals = 3;
            Value = 0;
            Column = -1;
            Row = -1;
            Dirty = true;
        }
        /// <summary>
        /// Constructor specifying dimension and unit
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        public WSD9FPValue(IWSD9Transmitter transmitter, int dimension, int unit)
        {
            Transmitter = transmitter;
            Dimension = dimension;
            Unit = unit;
            Decimals = 3;
            Value = 0;
            Column = -1;
            Row = -1;
            Dirty = true;
        }
        /// <summary>
        /// Constructor specifying dimension, unit, and decimals
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        public WSD9FPValue(IWSD9Transmitter transmitter, int dimension, int unit, int decimals)
        {
            Transmitter = transmitter;
            Dimension = dimension;
            Unit = unit;
            Decimals = decimals;
            Value = 0;
            Column = -1;
            Row = -1;
            Dirty = true;
        }
        /// <summary>
        /// Constructor specifying dimension, unit, decimals, and value
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        /// <param name="value"></param>
        public WSD9FPValue(IWSD9Transmitter transmitter, int dimension, int unit, int decimals, double value)
        {
            // Unlike the overloads above, no Dirty = true follows, so the Value assignment leaves
            // this instance not dirty and ToString shows it at once.
            Transmitter = transmitter;
            Dimension = dimension;
            Unit = unit;
            Decimals = decimals;
            Value = value;
            Column = -1;
            Row = -1;
        }
        /// <summary>
        /// Constructor specifying dimension, unit, decimals, and value
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        /// <param name="value"></param>
        public WSD9FPValue(IWSD9Transmitter transmitter, int dimension, int unit, int decimals, double value, double? minimum = null, double? maximum= null, double? increment = null)
        {
            // A call with exactly five arguments binds to the overload above, which has no
            // optional parameters, so this one is reached only when a bound or the increment is
            // passed. As there, Dirty ends false.
            Transmitter = transmitter;
            Dimension = dimension;
            Unit = unit;
            Decimals = decimals;
            Value = value;
            Column = -1;
            Row = -1;
            Minimum = minimum;
            Maximum = maximum;
            Increment = increment;
           
        }

        //==================================================================
        //==================================================================
        public bool Load(XmlNode fpValueNode, IWSD9Transmitter transmitter)
        {
            // Returns false and leaves the object untouched when the node or the transmitter is
            // null. A caught exception returns false with ErrorText set, and fields read before
            // the failure keep their new values.
            bool loaded = false;
            if (fpValueNode == null || transmitter == null)
                return loaded;

            try
            {
                Transmitter = transmitter;
                // Dimension, Unit and Decimals keep their current values when the attribute is
                // empty, whereas Row and Column fall back to -1.
                string nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Dimension);
                if (!string.IsNullOrEmpty(nodevalue))
                    Dimension = WSD9Utility.lsCInt(nodevalue);

                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Unit);
                if (!string.IsNullOrEmpty(nodevalue))
                    Unit = WSD9Utility.lsCInt(nodevalue);

                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Decimals);
                if (!string.IsNullOrEmpty(nodevalue))
                    Decimals = WSD9Utility.lsCInt(nodevalue);

                Note = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Note, string.Empty);
                
                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Row, "-1");
                Row = WSD9Utility.lsCInt(nodevalue);

                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Column, "-1");
                Column = WSD9Utility.lsCInt(nodevalue);

                // Bounds and increment are read before the inner text so that the Value setter
                // clamps the loaded value against the loaded bounds. An empty attribute keeps
                // whatever bound the object already had.
                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Minimum, "");
                if(!string.IsNullOrEmpty(nodevalue))
                    Minimum = WSD9Utility.lsCDbl(nodevalue);

                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Maximum, "");
                if(!string.IsNullOrEmpty(nodevalue))
                    Maximum = WSD9Utility.lsCDbl(nodevalue);

                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Increment, "");
                if (!string.IsNullOrEmpty(nodevalue))
                    Increment = WSD9Utility.lsCDbl(nodevalue);

                nodevalue = fpValueNode.InnerText;
                Value = WSD9Utility.lsCDbl(nodevalue);

                // Must follow the Value assignment, which clears Dirty. A missing attribute
                // defaults to "true", which zeroes the value just read, so a node without Dirty
                // loads as an empty value.
                nodevalue = WSD9Xml.GetAttributeValue(fpValueNode, XKEY_Dirty, "true");
                Dirty = WSD9Utility.lsCBool(nodevalue);

                Changed = false;
                loaded = true;
            }
            catch (Exception ex)
            {
                loaded = false;
                ErrorText = ex.Message;
            }
            // Changed is cleared on the failure path too, even though the Value setter may have
            // set it.
            Changed = false;
            return loaded;
        }
        //==================================================================
        //==================================================================
        public bool Save(XmlNode fpValueNode)
        {
            bool saved = false;
            if (fpValueNode == null)
                return saved;

            try
            {
                // Attributes are rebuilt from scratch so that none from an earlier save survive;
                // Dirty is written as "True" or "False".
                fpValueNode.Attributes.RemoveAll();
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Dimension, Dimension.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Unit, Unit.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Decimals, Decimals.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Note, Note);                
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Row, Row.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Column, Column.ToString());
                WSD9Xml.CreateAttribute(fpValueNode, XKEY_Dirty, Dirty.ToString());

                // An absent bound is written as an empty attribute, which Load treats as not set.
                if(Minimum.HasValue)
                    WSD9Xml.CreateAttribute(fpValueNode, XKEY_Minimum, Minimum.Value.ToString());
                else
                    WSD9Xml.CreateAttribute(fpValueNode, XKEY_Minimum, string.Empty);

                if(Maximum.HasValue)
                    WSD9Xml.CreateAttribute(fpValueNode, XKEY_Maximum, Maximum.Value.ToString());
                else
                    WSD9Xml.CreateAttribute(fpValueNode, XKEY_Maximum, string.Empty);

                if(Increment.HasValue)
                    WSD9Xml.CreateAttribute(fpValueNode, XKEY_Increment, Increment.Value.ToString());
                else
                    WSD9Xml.CreateAttribute(fpValueNode, XKEY_Increment, string.Empty);

                // The stored base-unit value is written, formatted with the current culture by
                // double.ToString().
                fpValueNode.InnerText = Value.ToString();
                // Changed is cleared only on success; a failure leaves it as it was.
                Changed = false;
                saved = true;
            }
            catch (Exception ex)
            {
                saved = false;
                ErrorText = ex.Message;
            }
            return saved;
        }
        //==================================================================
        //==================================================================
        public bool ChangeUnit(WSD9Item item, int variableID = 0)
        {            bool changed = false;
            try
            {
                // Adopts the variable's dimension and unit without converting Value, so the same
                // base value is then displayed in the new unit. A null item, a missing variable or
                // any other exception returns false.
                WSD9Variable var = item.Variables[variableID];
                this.Dimension = var.Dimension;
                this.Unit = var.Unit;
                changed = true;
            }
            catch
            {
                changed = false;
            }
            return changed;
        }
        //==================================================================
        //==================================================================
        public double ToUnit()
        {
            // Converts base units to display units as Value * Slope + Offset; for example, Value
            // 20 with Slope 1.8 and Offset 32 gives 68. Returns 0, not Value, when the
            // transmitter, dimension or unit is missing.
            double value = 0;
            if (Transmitter != null)
            {
                WSD9Dimension selDimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                if (selDimension != null)
                {
                    WSD9Unit selUnit = selDimension.Units.GetUnit(Unit);
                    if (selUnit != null)
                    {
                        value = (Value * selUnit.Slope) + selUnit.Offset;
                    }
                }
            }
            return value;
        }
        //==================================================================
        //==================================================================
        public double ToBaseUnit(double value)
        {
            // Inverse of ToUnit: stores (value - Offset) / Slope through the Value setter, so the
            // result is clamped, Changed is set and Dirty is cleared. For example, 68 with Slope
            // 1.8 and Offset 32 stores 20. If a lookup fails or Slope is 0, Value is left as it
            // was and returned unchanged.
            if (Transmitter != null)
            {
                WSD9Dimension selDimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                if (selDimension != null)
                {
                    WSD9Unit selUnit = selDimension.Units.GetUnit(Unit);
                    if (selUnit != null && selUnit.Slope != 0)
                    {
                        Value = (value - selUnit.Offset) / selUnit.Slope;
                    }
                }
            }
            return this.Value;
        }
        //==================================================================
        //==================================================================
        public override string ToString()
        {
            // A dirty value renders as an empty string.
            string strValue = string.Empty;

            if (Dirty == false)
            {
                double value = ToUnit();
                if (Decimals < 0)
                    return value.ToString();
                // Builds a format such as "{0:F03}" for Decimals 3, whose precision reads as 3, so
                // 68.4567 prints as "68.457". Negative Decimals use the default double format
                // above.
                strValue = string.Format( string.Format("{0}{1:D}{2}", "{0:F0", Decimals, "}"), value);
            }
            return strValue;
        }
        //==================================================================
        //==================================================================
        public decimal GetMinimum()
        {
            // Returns the lower bound in display units as a decimal, or 0 when no bound is set or
            // a lookup fails, so an unbounded value also reports 0. Casting a double outside the
            // decimal range throws OverflowException.
            decimal min = 0;
            if (Transmitter != null)
            {
                if (Minimum.HasValue)
                {
                    WSD9Dimension selDimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                    if (selDimension != null)
                    {
                        WSD9Unit selUnit = selDimension.Units.GetUnit(this.Unit);
                        if (selUnit != null)
                            min = (decimal)((Minimum.Value * selUnit.Slope) + selUnit.Offset);
                    }
                }
            }
            return min;
        }
        //==================================================================
        //==================================================================
        public decimal GetMaximum()
        {
            // Same conversion as GetMinimum, applied to the upper bound; an unset Maximum also
            // reports 0.
            decimal max = 0;
            if (Transmitter != null)
            {
               if(Maximum.HasValue)
                {
                    WSD9Dimension selDimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                    if (selDimension != null)
                    {
                        WSD9Unit selUnit = selDimension.Units.GetUnit(this.Unit);
                        if (selUnit != null)
                            max = (decimal)((Maximum.Value * selUnit.Slope) + selUnit.Offset);
                    }
                }
            }
            return max;
        }
        //==================================================================
        //==================================================================
        public decimal GetIncrement()
        {
            // A step is a difference between two readings, so only Slope applies and Offset
            // cancels out; for example, Increment 0.5 with Slope 1.8 gives 0.9.
            decimal increment = 0;
            if (Transmitter != null)
            {
                if (Increment.HasValue)
                {
                    WSD9Dimension selDimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                    if (selDimension != null)
                    {
                        WSD9Unit selUnit = selDimension.Units.GetUnit(this.Unit);
                        if (selUnit != null)
                            increment = (decimal)(Increment.Value * selUnit.Slope);
                    }
                }
            }
            return increment;
        }
        //==================================================================
        //==================================================================
        public bool FixValues(double minimum, double maximum)
        {
            // Narrows existing bounds to fit inside [minimum, maximum]; unset bounds stay unset
            // and are not created.
            bool changed = false;

            if(Minimum.HasValue)
            {
                if(Minimum.Value < minimum)
                {
                    Minimum = minimum;
                    changed = true;
                }
            }
            if (Maximum.HasValue)
            {
                if (Maximum.Value > maximum)
                {
                    Maximum = maximum;
                    changed = true;
                }
            }
            // Clamps Value to the given range through the setter, which also applies the possibly
            // narrowed bounds, sets Changed and clears Dirty. A dirty value holds 0, so when 0
            // lies outside the range it takes the limit and stops being dirty.
            if (Value < minimum)
                Value = minimum;
            else if (Value > maximum)
                Value = maximum;

            // The return value reports only bound changes: a Value clamp alone returns false,
            // although the setter has already set Changed.
            if (changed)
                Changed = true;
            return changed;
        }
        //==================================================================
        //==================================================================
        public WSD9Units GetUnits()
        {
            // Returns null when there is no transmitter or the dimension is unknown.
            WSD9Units units = null;
            if (Transmitter != null)
            {
                WSD9Dimension dimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                if (dimension != null)
                {
                    units = dimension.Units;
                }
            }
            return units;
        }
        //==================================================================
        //==================================================================
        public string GetUnitName()
        {
            // "?" marks a missing transmitter, dimension or unit.
            string unitName = "?";
            if (Transmitter != null)
            {
                WSD9Dimension dimension = Transmitter.Dimensions.GetDimension(this.Dimension);
                if (dimension != null)
                {
                    WSD9Unit selUnit = dimension.Units.GetUnit(Unit);
                    if (selUnit != null)
                    {
                        unitName = selUnit.Title;
                    }
                }
            }
            return unitName;
        }
        #endregion
    }
}
