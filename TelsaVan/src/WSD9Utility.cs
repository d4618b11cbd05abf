/*
 * Holds shared helpers and constants for the application. These are enums for port states, unit
 * systems and item access bits, a millisecond stopwatch built on Environment.TickCount, and the
 * XML element and attribute names used to read transmitter definitions. It also keeps process-wide
 * static slots for the host form, ribbon, language and visual style, plus a family of lenient
 * converters. For text that does not parse, the converters return zero or false instead of
 * throwing, and the floating-point ones first pass the text through lsCFix to match the current
 * culture's decimal separator. lsCGetVariableValue picks a converter from a data type name found
 * through the variable's parent chain.
 */
#region Directives
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Management;

using TelsaVan;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
#endregion

namespace TelsaVan
{
    #region WSD9Utility.......................................    
    /// <summary>
    /// Apart from its nested types all members are static; an instance made through the empty
    /// constructor holds no state of its own.
    /// </summary>
    public class WSD9Utility
    {
        #region Enums

        /// <summary>
        /// Available is 0, so a default-initialized value of this type reads as Available.
        /// </summary>
        public enum ComPortStates
        {
            Available = 0,
            PortIsUsed,
            NotExist,
        }

        /// <summary>
        /// Unknown is -1, so a field of this type left at its default value reads as AllUnits, not
        /// Unknown.
        /// </summary>
        public enum UnitSystemEnum
        {
            Unknown = -1,
            AllUnits = 0,
            Metric = 1,
            English = 2,
        }

        public enum AccessDeniedEnum
        {
                ReadAccessDenied = 0,   // '1', '5', write only 
                WriteAccessDenied = 1,  // '2', '3', read only
        }

        /// <summary>
        /// Bit fields of an item's Access value: bits 0 to 2 the write password level, bits 3 to 5
        /// the read (current) password level, bit 6 an item that changes the password, bit 7 a
        /// value shown masked.
        /// </summary>
        public enum AccessRightsEnum
        {
            /// <summary>
            /// Example: Access 0x1A &amp; 0x07 = 2, the write level.
            /// </summary>
            WritePasswordLevel = 0x07,
            /// <summary>
            /// The masked value must be shifted right by 3 to get the level. Example: Access 0x1A
            /// &amp; 0x38 = 0x18, and 0x18 &gt;&gt; 3 = 3.
            /// </summary>
            CurrentPasswordLevel = 0x38,
            UnsignedPWChange = 0x40,
            PasswordVisible = 0x80,
        }

        public enum ItemDisplayMode
        {
            ValueOnly = 0,
            UnitOnly = 1,
            ValueAndUnit = 2,
        }

        public enum ShowModeEnum
        {
            Modal = 0,
            Modeless = 1,
            ChildForm = 2,
        }
        #endregion
        /*====================================================================================================================*/

        #region Elapsed Time
        public class lsElapsedTime
        {
            #region Public Members
            public lsElapsedTime()
            {
                // Environment.TickCount turns negative after about 24.9 days of uptime; masking
                // with int.MaxValue keeps the stored start value non-negative.
                mStartTime = (int)(System.Environment.TickCount & int.MaxValue);                
                mEndTime = mStartTime;
            }
            #endregion

            #region Methods
            public void Start()
            {
                mStartTime = (int)(System.Environment.TickCount & int.MaxValue);
                mEndTime = mStartTime;
            }

            public TimeSpan Finish()
            {
                mEndTime = (int)(System.Environment.TickCount & int.MaxValue);
                // The difference is masked too, so a counter that wraps between Start and Finish
                // still gives the milliseconds that passed.
                int CountDown = (mEndTime - mStartTime) & int.MaxValue;
                // One millisecond is 10000 TimeSpan ticks, and the long literal keeps the product
                // out of int range. Example after a wrap: start 2147483000, end 500. The masked
                // difference is 1148 ms, which gives 11480000 ticks, or 1.148 s.
                mElapsedTime = new TimeSpan(CountDown * 10000L);

                return mElapsedTime;
            }
            #endregion
            /*====================================================================================================================*/

            #region Functions
            public bool IsElapsed(double TimeOutInSeconds)
            {
                // Calls Finish, so EndTime and ElapsedTime are updated as a side effect. The
                // comparison is strictly greater, so a time exactly equal to the timeout does not
                // count as elapsed.
                if (this.Finish() > TimeSpan.FromSeconds(TimeOutInSeconds))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            #endregion
            /*====================================================================================================================*/

            #region Properties
            public TimeSpan ElapsedTime
            {
                get { return mElapsedTime; }
            }

            /// <summary>
            /// Start(or restart) Time in milliseconds
            /// </summary>
            public int StartTime 
            {
                get { return mStartTime;}
            }

            /// <summary>
            /// Finish(e) Time in milliseconds
            /// </summary>
            public int EndTime
            {
                get { return mEndTime; }
            }
            #endregion
            /*====================================================================================================================*/

            #region Data Members
            private int mStartTime;
            private int mEndTime;
            /// <summary>
            /// Holds the result of the last Finish; it is zero until Finish or IsElapsed has run.
            /// </summary>
            private TimeSpan mElapsedTime;
            #endregion
            /*====================================================================================================================*/
        }
        #endregion
        /*====================================================================================================================*/

        #region Data Members
        private static string mConfigDir = string.Empty;
        /// <summary>
        /// Process-wide and empty until a caller sets it.
        /// </summary>
        public static string WinSD9_CONFIGDIR 
        {
            get { return mConfigDir; }
            set { mConfigDir = value; }
        }          

        public const string WinSD9_SETTINGS_FILENAME = "winsd9.xml";
        public const string WinSD9_CHARSET_FILENAME = "charset.xml";
        #endregion
        /*====================================================================================================================*/

        #region XKEY_

        #region Transmitter
        public const string XKEY_Root = "Transmitter";
        /// <summary>
        /// Same text as XKEY_Root. Several keys below also share texts such as "ID" and "Title", so
        /// a key only means something under its parent element.
        /// </summary>
        public const string XKEY_Transmitter = "Transmitter";
        public const string XKEY_TxmName = "Name";
        public const string XKEY_TxmVersion = "Version";
        public const string XKEY_TxmVersionDate = "Date";
        public const string XKEY_TxmType = "Type";

        #region Items
        public const string XKEY_Items = "Items";
        public const string XKEY_Item = "Item";
        public const string XKEY_ItemID = "ID";
        public const string XKEY_ItemUseList = "UseList";   // use lists
        public const string XKEY_ItemAccess = "Access";     // read/write access of the item
        public const string XKEY_ItemBackup = "Backup";     // backup of the item(true/False)
        public const string XKEY_ItemRestore = "Restore";   // Restore from a back-up
        public const string XKEY_ItemWait = "Wait";         // Wait 'x' Millisecs before next item request.
        public const string XKEY_ItemLength = "Length";     // Length - max length of the string/byte array
        public const string XKEY_ItemHistorian = "Historian";   //historian enable/disable
        public const string XKEY_ItemMasstrack = "Masstrack";   //Masstrack enable/disable
        #endregion
        
        #region Variables
        public const string XKEY_ItemVariables = "Variables";
        public const string XKEY_ItemVariable = "var";
        
        public const string XKEY_ItemVarID = "ID";
        public const string XKEY_ItemVarTitle = "Title";
        public const string XKEY_ItemVarHelp = "Help";
        public const string XKEY_ItemVarSymbol = "Symbol"; 
        public const string XKEY_ItemVarDimension = "Dimension";
        public const string XKEY_ItemVarUnit = "Unit";
        public const string XKEY_ItemVarDecimals = "Decimals";
        public const string XKEY_ItemVarList = "List";
        public const string XKEY_ItemVarParent = "Parent";
        public const string XKEY_ItemVarDataType = "DataType";
        public const string XKEY_ItemVarFunction = "Function";
        public const string XKEY_ItemVarMin = "Min";
        public const string XKEY_ItemVarMax = "Max";
        public const string XKEY_ItemVarEnMinMax = "EnMinMax";
        public const string XKEY_ItemVarSimValue = "SimValue";
        public const string XKEY_ItemVarSimDevMax = "SimDevMax";
        public const string XKEY_ItemVarSimIncrement = "SimIncrement";
        public const string XKEY_ItemVarSimMode = "SimMode";
        public const string XKEY_ItemVarExpression = "Expression";
        #endregion
        
        #endregion
        /*================================================*/

        #region Dimensions
        public const string XKEY_Dimensions = "Dimensions";
        public const string XKEY_Dimension = "Dimension";

        public const string XKEY_DimID = "ID";
        public const string XKEY_DimTitle = "Title";

        public const string XKEY_DefaultMetricUnitID = "Metric";
        public const string XKEY_DefaultEnglishUnitID = "English";

        public const string XKEY_Units = "Units";
        public const string XKEY_Unit = "Unit";
        public const string XKEY_UnitID = "ID";
        public const string XKEY_UnitTitle = "Title";
        public const string XKEY_UnitSlope = "Slope";
        public const string XKEY_UnitOffset = "Offset";
        public const string XKEY_UnitSystem = "UnitSystem";


        public const string XKEY_Lists = "Lists";
        public const string XKEY_List = "List";

        public const string XKEY_ListID = "ID";
        public const string XKEY_ListTitle = "Title";
        public const string XKEY_Elements = "Elements";
        public const string XKEY_Element = "Element";
        public const string XKEY_ElementID = "ID";
        public const string XKEY_ElementTitle = "Title";
        public const string XKEY_ElementValue = "Value";
        #endregion
        /*================================================*/

        #region Tags
        public const string XKEY_ElementTag = "Tag";
        #endregion
        /*================================================*/

        #region Bauds
        public const string XKEY_BaudRates = "Bauds";
        public const string XKEY_BaudRateDefault = "Default";
        public const string XKEY_BaudRate = "Baud";
        public const string XKEY_BaudRateID = "ID";
        public const string XKEY_BaudRateValue = "Value";
        #endregion
        /*================================================*/

        #region Functions
        public const string XKEY_Functions = "Functions";
        public const string XKEY_Function = "Function";

        public const string XKEY_FunctionID = "ID";
        public const string XKEY_FunctionName = "Name";
        public const string XKEY_FunctionGroupName = "GroupName";
        public const string XKEY_FunctionLocalization = "Localization";
        #endregion
        /*================================================*/

        #region DataTypes
        public const string XKEY_DataTypes = "DataTypes";
        public const string XKEY_DataType = "DataType";
        public const string XKEY_DataTypeID = "ID";
        public const string XKEY_DataTypeType = "Type";

        public const string XKEY_DataTypeFields = "Fields";
        public const string XKEY_DataTypeFieldsField = "Field";
        public const string XKEY_DataTypeFieldsFieldID = "ID";
        public const string XKEY_DataTypeFieldsFieldType = "Type";
        public const string XKEY_DataTypeFieldsFieldTitle = "Title";
        public const string XKEY_DataTypeFieldsFieldParentID = "ParentID";
        #endregion
        /*================================================*/

        #region ItemFunctions
        public const string XKEY_ItemFunctions = "ItemFunctions";
        public const string XKEY_ItemFunction = "ItemFunction";
        public const string XKEY_ItemFunctionID = "ID";
        public const string XKEY_ItemFunctionFunction = "Function";
        public const string XKEY_ItemFunctionDescription = "Description";
        #endregion
        /*================================================*/
        #endregion
        /*====================================================================================================================*/
        
        #region Static Methods
        public static System.Windows.Forms.Form HostApplicationForm
        {
            // These host slots are static, so every reader sees the same instance. They stay null
            // until the host assigns them.
            get { return mHostApplicationForm; }
            set { mHostApplicationForm = value; }
        }

        public static C1.Win.C1Ribbon.C1Ribbon HostApplicationRibbon
        {
            get { return mHostApplicationRibbon; }
            set { mHostApplicationRibbon = value; }
        }

        public static C1.Win.C1Ribbon.RibbonTab HostApplicationFunctionsRibbonTab
        {
            get { return mHostApplicationFunctionsRibbonTab; }
            set { mHostApplicationFunctionsRibbonTab = value; }
        }

        public static WSD9Language HostLanguage
        {
            get{ return mHostLanguage; }
            set{mHostLanguage = value;}
        }

        public static C1.Win.C1Ribbon.VisualStyle HostVisualStyle
        {
            get { return mHostVisualStyle; }
            set { mHostVisualStyle = value; }
        }
        #endregion
        /*====================================================================================================================*/
            
        #region Attributes
        public static string NewLine = "\r\n";
        /// <summary>
        /// Held as an array so it can be passed straight to string.Split.
        /// </summary>
        public static char[] Separator = new char[] { '|' };
        private static Form mHostApplicationForm = null;
        private static C1.Win.C1Ribbon.C1Ribbon mHostApplicationRibbon = null;
        private static C1.Win.C1Ribbon.RibbonTab mHostApplicationFunctionsRibbonTab = null;
        private static WSD9Language mHostLanguage = null;
        /// <summary>
        /// Office2007Blue is the style used until the host sets another one.
        /// </summary>
        private static C1.Win.C1Ribbon.VisualStyle mHostVisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2007Blue;
        #endregion
        /*====================================================================================================================*/

        #region Public Members
        public WSD9Utility()
        { }
        #endregion
        /*====================================================================================================================*/

        #region lsC
        public static string lsCFix(string value)
        {
            // Empty text becomes "0", so callers parsing the result get zero rather than a parse
            // failure.
            if (value == string.Empty) value = "0";

            string curDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            // Whichever of '.' and ',' is not the current separator counts as the foreign one. If
            // the culture uses some other symbol, '.' is treated as foreign.
            string prvDecimalSeparator = ".";        // Definition ","
            if (curDecimalSeparator == ".") prvDecimalSeparator =",";

            int posCur = value.LastIndexOf(curDecimalSeparator);
            int posPrv = value.LastIndexOf(prvDecimalSeparator);

            string fixValue = value;
            if (curDecimalSeparator == ",")
            {
                if (posPrv > -1)
                {
                    // Replace swaps every occurrence. Example in a ',' culture: "12.5" becomes
                    // "12,5".
                    fixValue = value.Replace(prvDecimalSeparator, curDecimalSeparator);
                }
            }
            else // current separator '.' => replace ','
            {
                if (posPrv > -1)
                {
                    // Example in a '.' culture: "12,5" becomes "12.5".
                    fixValue = value.Replace(prvDecimalSeparator, curDecimalSeparator);
                }
            }
         

            return fixValue;
        }


        /// <summary>
        /// Parses with the current culture after lsCFix; text that fails gives 0.
        /// </summary>
        public static decimal lsCDecimal(string value)
        {
            decimal x;
            if (decimal.TryParse(lsCFix(value), out x)) return x;
            else return decimal.Zero;
        }

        /// <summary>
        /// A null value gives 0. Otherwise the value's own ToString text, which follows the current
        /// culture, goes through the same fix and parse.
        /// </summary>
        public static decimal lsCDecimal(object value)
        {
            string result;
            decimal x;

            if (value == null) return 0M;
            result = value.ToString();
            if (decimal.TryParse(lsCFix(result), out x)) return x;
            return decimal.Zero;
        }

        /// <summary>
        /// Same rules as lsCDecimal(object), for double.
        /// </summary>
        public static double lsCDbl(object value)
        {
            string result;
            double x;

            if (value == null) return 0d;
            result = value.ToString();
            if (double.TryParse(lsCFix(result), out x)) return x;
            else return 0d;

        }

        public static double lsCDbl(string value)
        {
            double x;
            if (double.TryParse(lsCFix(value), out x)) return x;
            return 0d;
        }

        public static float lsCFloat(string value)
        {
            float x;
            if (float.TryParse(lsCFix(value), out x)) return x;
            return 0f;
        }

        /// <summary>
        /// No separator fix is applied. Out-of-range text such as "300" or "-1" fails the parse and
        /// gives 0.
        /// </summary>
        public static byte lsCByte(string value)
        {
            byte x = 0;
            if (byte.TryParse(value, out x)) return x;
            return 0;
        }

        public static byte lsCByte(object value)
        {
            byte x = 0;
            if (value == null) return x;
            if (!byte.TryParse(value.ToString(), out x)) x = 0;
            return x;
        }

        /// <summary>
        /// Integer text only: "12.5" or "1e3" fail the parse and give 0.
        /// </summary>
        public static int lsCInt(string value)
        {
            int x;
            if (int.TryParse(value, out x)) return x;
            return 0;
        }

        public static int lsCInt(object value)
        {
            if (value == null)
                return 0;
            else
                return lsCInt(value.ToString());
        }

        public static long lsCLong(string value)
        {
            long x = 0;
            if (long.TryParse(value, out x)) return x;
            return 0;
        }


        public static uint lsCUint(string value)
        {
            uint x;
            if (uint.TryParse(value, out x)) return x;
            return 0;
        }

        public static ushort lsCUInt16(string value)
        {
            ushort x;
            if (ushort.TryParse(value, out x)) return x;
            return 0;
        }

        public static uint lsCUInt32(string value)
        {
            uint x;
            if (uint.TryParse(value, out x)) return x;
            return 0;
        }

        public static ulong lsCULong(string value)
        {
            uint x;
            if (uint.TryParse(value, out x)) return x;
            return 0;
        }

        public static ulong lsCUInt64(string value)
        {
            ulong x;
            if (ulong.TryParse(value, out x)) return x;
            return 0;
        }

        /// <summary>
        /// Numeric text is checked first: "1" and "-1" give true, while "0" and any other integer
        /// give false. Otherwise bool.TryParse accepts "True" or "false" in any case, and anything
        /// else gives false.
        /// </summary>
        public static bool lsCBool(string value)
        {
            if (value == string.Empty) return false;

            bool x = false;
            int y = 0;

            if (int.TryParse(value, out y))
            {
                switch (y)
                {
                    case 0: x = false; break;
                    case 1: x = true; break;
                    case -1: x = true; break;
                    default: x = false; break;
                }
                return x;
            }

            if (bool.TryParse(value, out x)) return x;
            return false;
        }

        /// <summary>
        /// True maps to -1, which lsCBool reads back as true, so the pair round-trips.
        /// </summary>
        public static int lsCBoolToInt(bool value)
        {
            if (value)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Geeft alleen numerieke waarden uit de waarde
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string lsCGetNumber(string value)
        {
            string result = string.Empty;

            // Keeps every char.IsNumber character wherever it stands and drops signs and
            // separators, so "-12.5 kg" gives "125". char.IsNumber also accepts other Unicode
            // numerals such as '²'.
            for (int i = 0; i < value.Length; i++ )
            {
                if (Char.IsNumber(value[i]))
                {
                    result += value[i].ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Geeft alleen numerieke waarden uit de waarde vanuit start positie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int lsCGetNumberInt(string value)
        {
            string result = string.Empty;
            
            // Reads a leading run of digits and signs and stops at the first other character.
            // "-42abc" gives -42. "12-3" fails the int parse and gives 0, as does text with no
            // leading digit.
            for (int i = 0; i < value.Length; i++)
            {
                if (Char.IsNumber(value[i]))
                {
                    result += value[i].ToString();
                }
                else
                {
                    if (value[i] == '-' || value[i] == '+')
                        result += value[i].ToString();
                    else
                        break;
                }
            }

            return lsCInt(result);
        }

        /// <summary>
        /// GetNumberInt
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool lsCGetNumberInt(string value, ref int result)
        {
            string I = string.Empty;
            bool allDone = false;

            // Unlike the overload above, signs are not accepted. When the text does not start with
            // a digit, false is returned and result is left untouched. A digit run too long for
            // int still returns true, with result 0 from lsCInt.
            for (int i = 0; i < value.Length; i++)
            {
                if (!Char.IsNumber(value[i]))
                {
                    break;
                }
                I = I + value[i].ToString();
            }

            if (!string.IsNullOrEmpty(I))
            {
                result = lsCInt(I);
                allDone = true;
            }

            return allDone;
        }

        /// <summary>
        /// Geeft alleen numerieke waarden uit de waarde vanuit start positie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string lsCGetNumber(string value, int startPosition = 0)
        {
            string result = string.Empty;

            // Skips unwanted characters instead of stopping at them. "T=-1,5 C" from position 0
            // gives "-1,5", which lsCDbl then adjusts to the culture's separator. A start at or
            // past the end gives an empty string.
            for (int i = startPosition; i < value.Length; i++)
            {
                if (Char.IsNumber(value[i]))
                {
                    result += value[i].ToString();
                }
                else if (value[i] == '.' || value[i] == ',' || value[i] == '+' || value[i] == '-')
                {
                    result += value[i].ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Converteert een string naar een 7 bit ascii
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string lsCTo7bitASCIIString(string value)
        {
            StringBuilder sb = new StringBuilder();
            string x = value;
            for (int i = 0; i < x.Length; i++)
            {
                char c = x[i];
                // Keeps the low 7 bits of each UTF-16 code unit and leaves the length unchanged,
                // so 'é' (0xE9) becomes 'i' (0x69).
                sb.Append((char)(c & 0x7f));
            }
            return sb.ToString();
        }

        public static object lsCGetVariableValue(WSD9Variable variable, string source)
        {
            object value = null;

            try
            {
                // Walks four Parent levels up to the object that holds DataTypes, and switches on
                // the lowered, trimmed type name. Any exception thrown along the chain, such as
                // from a null parent, lands in the catch and yields null.
                switch (variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim())
                {
                    case "byte": value = lsCByte(source); break;
                    // In an unchecked context values above 65535 wrap, so 70000 becomes 4464.
                    case "uint": value = (ushort)lsCUint(source); break;// cast as 16 bit variable
                    case "ulong": value = lsCULong(source); break;
                    case "float": value = lsCFloat(source); break;
                    case "string": value = source; break;
                    case "errhist": value = source; break;
                    // "string", "errhist" and any unlisted type name return the source text
                    // unchanged.
                    default: value = source; break;
                }
            }
            catch
            {
                value = null;
            }

            return value;
        }

        /// <summary>
        /// Takes bare hex digits only; a "0x" prefix fails IsHex because 'x' is no hex digit. "FF"
        /// gives 255 and true. When IsHex rejects the text, result keeps its old value; when
        /// TryParse fails, result is set to 0.
        /// </summary>
        public static bool lsTryToByte(string value, ref byte result)
        {
            bool retVal = false;

            // IsHex has already rejected non-hex characters; too many digits, for example "1FF"
            // for a byte, give false.
            if (IsHex(value))
            {
                retVal = byte.TryParse(value, System.Globalization.NumberStyles.AllowHexSpecifier, null, out result);
            }

            return retVal;
        }

        public static bool lsTryToUInt16(string value, ref UInt16 result)
        {
            bool retVal = false;

            if (IsHex(value))
            {
                // Up to four hex digits fit; "FFFF" gives 65535.
                retVal = UInt16.TryParse(value, System.Globalization.NumberStyles.AllowHexSpecifier, null, out result);
            }

            return retVal;
        }

        public static bool lsTryToUInt32(string value, ref UInt32 result)
        {
            bool retVal = false;

            if (IsHex(value))
            {
                // Up to eight hex digits fit; "FFFFFFFF" gives 4294967295.
                retVal = UInt32.TryParse(value, System.Globalization.NumberStyles.AllowHexSpecifier, null, out result);
            }

            return retVal;
        }


        public static bool IsHex(string value)
        {
            bool retVal = false;

            // Accepts 0-9, a-f and A-F. Empty text gives false because the loop never runs, and
            // the first other character ends the loop with false.
            foreach (char c in value)
            {
                if (Uri.IsHexDigit(c))
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }

        
        /// <summary>
        /// Get access to the Simulation service from the outside
        /// </summary>
        public static WSD9Simulation Simulation
        {
            // Returns the single instance created when the class is first initialized; every
            // caller shares it.
            get { return mSimulation; }
        }
        #endregion
        /*====================================================================================================================*/

        #region lsCheckEtension
        /// <summary>
        /// Checks and adds if needed the extension for a filename
        /// </summary>
        /// <param name="FullFileName"></param>
        /// <param name="Extension"></param>
        /// <returns></returns>
        public static string lsCheckExtension(string FullFileName, string Extension)
        {
            // Empty name or empty extension returns the input unchanged.
            if (FullFileName == string.Empty || Extension == string.Empty)
            {
                return FullFileName;
            }

            // Extension is expected without a leading dot, because the file's own extension is
            // compared with its dot removed. Example: "C:\data\log.txt" with "csv" gives
            // "C:\data\log.csv", while "log.CSV" with "csv" is kept, since both sides are lowered.
            string fileExt = Path.GetExtension(FullFileName).Replace(".", "");
            string fileName = Path.GetFileNameWithoutExtension(FullFileName);

            if (fileExt.Trim().ToLower() != Extension.ToLower())
            {
                string x = string.Format("{0}.{1}", fileName, Extension);
                // For a bare file name GetDirectoryName returns an empty string, and Combine then
                // yields just the new name.
                return Path.Combine(Path.GetDirectoryName(FullFileName), x);
            }
            else
            {
                return FullFileName;
            }


        }
        #endregion
        /*====================================================================================================================*/

        #region GetFlexGridContent
        public static string GetFlexGridContent(C1FlexGrid grid)
        {
            if (grid == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            // Writes every row the Rows collection enumerates, with cells separated by tabs and
            // each row ended by AppendLine. A null cell becomes an empty string through
            // Convert.ToString.
            foreach (Row r in grid.Rows)
            {
                for (int i = 0; i < grid.Cols.Count; i++)
                {
                    if (i == 0)
                    {
                        sb.Append(Convert.ToString(grid.GetData(r.Index, i)));
                    }
                    else
                    {
                        sb.AppendFormat("\t{0}", Convert.ToString(grid.GetData(r.Index, i)));
                    }
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }
        #endregion


        #region GetStringXXX
        public static string GetStringEnabled(bool Enabled)
        {
            if (Enabled)
            {
                return "Enabled";
            }
            else
            {
                return "Disabled";
            }
        }

        public static string GetStringEnable(bool Enable)
        {
            if (Enable)
            {
                return "Enable";
            }
            else
            {
                return "Disable";
            }
        }

        /// <summary>
        /// Gives the same words as bool.ToString, so the text can be read back with bool.TryParse
        /// or lsCBool.
        /// </summary>
        public static string GetStringBool(bool State)
        {
            if (State)
            {
                return "True";
            }
            else
            {
                return "False";
            }
        }
        #endregion
        /*====================================================================================================================*/
                
        #region WSD9Simulation class
        public static WSD9Simulation mSimulation = new WSD9Simulation();
        /*====================================================================================================================*/
        #endregion
    }
    #endregion
    /*====================================================================================================================*/

}
