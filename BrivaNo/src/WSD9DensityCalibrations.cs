using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Drawing;

namespace BrivaNo
{
    /// <summary>
    /// Description of WSD9DensityCalibrations.
    /// </summary>
    public class WSD9DensityCalibrations: List<WSD9DensityCalibration>
    {
        #region WSD9DensityCalibrations: Constructors/Destructors

        // true only if not saved since last change
        private bool _changed;

        /// <summary>
        /// Creates a new instance of the WSD9DensityCalibrations class.
        /// </summary>
        /// <param name="transmitter">Transmitter.</param>
        public WSD9DensityCalibrations(TelsaVan.IWSD9Transmitter transmitter)
        {
            // The list is cleared before anything else, so the air and water lines added below
            // always land at index 0 and 1.
            Clear();
            Transmitter = transmitter;
            // ItemList must exist before CreateDefaultItems, which adds to it and reads
            // Transmitter, so these two assignments come first.
            ItemList = new TelsaVan.WSD9ItemList(this);
            CreateDefaultItems();
            UntitledCounter = 0;
            CalInfo = new WSD9DensityCalInfo(this);
            // MeterInfo reads items from Transmitter in its constructor, so Transmitter must
            // already be set here.
            MeterInfo = new WSD9DensityMeterInfo(this, Transmitter);

            // Air is added first and water second; CalibrationAir and CalibrationWater rely on
            // that order, reading index 0 and 1.
            WSD9DensityCalibration calibration = new WSD9DensityCalibration(transmitter, ItemList, this);
            calibration.Media = CalibrationMediaEnum.Air;
            Add(calibration);
            calibration = null;
            
            calibration = new WSD9DensityCalibration(transmitter, ItemList, this);
            calibration.Media = CalibrationMediaEnum.Water;
            Add(calibration);

            DurationDecimals = DEFAULT_DURATIONDECIMALS;
            AutoSave = DEFAULT_AUTOSAVE;
            Duration = DEFAULT_DURATION;
            // A fresh project counts as unsaved, and setting this also marks both calibration
            // lines as changed.
            Changed = true;
        }

        #endregion

        #region WSD9DensityCalibrations: Public Constants

        /// <summary>
        /// Calibration duration in seconds.
        /// </summary>
        public const double DEFAULT_DURATION = 30;
        /// <summary>
        /// Calibration duration number of decimels.
        /// </summary>
        public const int DEFAULT_DURATIONDECIMALS = 1;
        /// <summary>
        /// AutoSave option.
        /// </summary>
        public const bool DEFAULT_AUTOSAVE = true;
        
        /// <summary>
        /// XML node Key: "Calibration"
        /// </summary>
        public const string XKEY_Calibration = "Calibration";
        /// <summary>
        /// XML node Key: "Points"
        /// </summary>
        public const string XKEY_Points = "Points";
        /// <summary>
        /// XML node Key: "Point"
        /// </summary>
        public const string XKEY_Point = "Point";
        /// <summary>
        /// XML node Key: "ID"
        /// </summary>
        public const string XKEY_ID = "ID";
        /// <summary>
        /// XML node Key: "DateTime"
        /// </summary>
        public const string XKEY_DateTime = "DateTime";
        /// <summary>
        /// XML node Key: "ErrorText"
        /// </summary>
        public const string XKEY_ErrorText = "ErrorText";
        /// <summary>
        /// XML node Key: "State"
        /// </summary>
        public const string XKEY_State = "State";
        /// <summary>
        /// XML node Key: "Media"
        /// </summary>
        public const string XKEY_Media = "Media";
        /// <summary>
        /// XML node Key: "Samples"
        /// </summary>
        public const string XKEY_Samples = "Samples";
        /// <summary>
        /// XML node Key: "Sample"
        /// </summary>
        public const string XKEY_Sample = "Sample";
        /// <summary>
        /// XML node Key: "ID"
        /// </summary>
        public const string XKEY_SampleID = "ID";
        /// <summary>
        /// XML node Key: "Time"
        /// </summary>
        public const string XKEY_Time = "Time";
        /// <summary>
        /// XML node Key: "Value"
        /// </summary>
        public const string XKEY_Value = "Value";
        /// <summary>
        /// XML node Key: "Colors"
        /// </summary>
        public const string XKEY_Colors = "Colors";
        /// <summary>
        /// XML node Key: "Constants"
        /// </summary>
        public const string XKEY_Constants = "Constants";
        /// <summary>
        /// XML node Key: "Duration"
        /// </summary>
        public const string XKEY_Duration = "Duration";
        /// <summary>
        /// XML node Key: "DurationDecimals"
        /// </summary>
        public const string XKEY_DurationDecimals = "DurationDecimals";
        /// <summary>
        /// XML node Key: "AutoSave"
        /// </summary>
        public const string XKEY_AutoSave = "AutoSave";
        /// <summary>
        /// XML node Key: "Mode"
        /// </summary>
        public const string XKEY_CalibrationMode = "Mode";
        /// <summary>
        /// XML node Key: "CalInfo"
        /// </summary>
        public const string XKEY_CalInfo = "CalInfo";
        /// <summary>
        /// XML node Key: "Title"
        /// </summary>
        public const string XKEY_CalInfoTitle = "Title";
        /// <summary>
        /// XML node Key: "Calibrators"
        /// </summary>
        public const string XKEY_Calibrators = "Calibrators";
        /// <summary>
        /// XML node Key: "Laboratory"
        /// </summary>
        public const string XKEY_Laboratory = "Laboratory";
        /// <summary>
        /// XML node Key: "CalibrationStartDate"
        /// </summary>
        public const string XKEY_CalibrationStartDate = "CalibrationStartDate";
        /// <summary>
        /// XML node Key: "CalibrationEndDate"
        /// </summary>
        public const string XKEY_CalibrationEndDate = "CalibrationEndDate";
        /// <summary>
        /// XML node Key: "Note"
        /// </summary>
        public const string XKEY_CalibrationNote = "Note";
        /// <summary>
        /// XML node Key: "MeterInfo"
        /// </summary>
        public const string XKEY_MeterInfo = "MeterInfo";
        /// <summary>
        /// XML node Key: "SensorSerialNumber"
        /// </summary>
        public const string XKEY_SensorSerialNumber = "SensorSerialNumber";
        /// <summary>
        /// XML node Key: "TxmSerialNumber"
        /// </summary>
        public const string XKEY_TxmSerialNumber = "TxmSerialNumber";
        /// <summary>
        /// XML node Key: "AccountNumber"
        /// </summary>
        public const string XKEY_AccountNumber = "AccountNumber";
        /// <summary>
        /// XML node Key: "SensorMaterial"
        /// </summary>
        public const string XKEY_SensorMaterial = "SensorMaterial";
        /// <summary>
        /// XML node Key: "DensityDW"
        /// </summary>
        public const string XKEY_DensityDW = "DensityDW";
        /// <summary>
        /// XML node Key: "DensityKT"
        /// </summary>
        public const string XKEY_DensityKT = "DensityKT";
        /// <summary>
        /// XML node Key: "Density"
        /// </summary>
        public const string XKEY_Density = "Density";
        /// <summary>
        /// XML node Key: "DensityA"
        /// </summary>
        public const string XKEY_DensityA = "DensityA";
        /// <summary>
        /// XML node Key: "DensityB"
        /// </summary>
        public const string XKEY_DensityB = "DensityB";
        /// <summary>
        /// XML node Key: "Note"
        /// </summary>
        public const string XKEY_MeterNote = "Note";

        #endregion

        #region WSD9DensityCalibrations: Public Enumerations

        /// <summary>
        /// Media enumeration.
        /// </summary>
        public enum CalibrationMediaEnum
        {
            /// <summary>
            /// The numeric value is what gets compared; renumbering breaks reading old files.
            /// </summary>
            Air = 0,
            Water = 1
        }

        /// <summary>
        /// Group by calibration medium for item statistics. 
        /// </summary>
        public enum CalibrationModeEnum
        {
            /// <summary>
            /// Saved to XML as its integer value, so these numbers must stay stable for existing
            /// files to load the same mode.
            /// </summary>
            AirAndWater = 0,
            TwoMedia = 1
        }
        #endregion

        #region WSD9DensityCalibration: Public Constants

        /// <summary>
        /// Item identifiers looked up on the transmitter; GetMeasureAverages finds the frequency
        /// and temperature columns by these numbers.
        /// </summary>
        public const int ITMID_FREQUENCY = 60;
        public const int ITMID_TEMPERATURE = 65;
        public const int ITMID_DENSITY = 70;
        public const int ITMID_DENSITY_A = 72;
        public const int ITMID_DENSITY_B = 73;
        #endregion

        #region WSD9DensityCalibration: Public Properties

        /// <summary>
        /// Quick access to the transmitter.
        /// </summary>
        public TelsaVan.IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// .Item collection.
        /// </summary>
        public TelsaVan.WSD9ItemList ItemList { get; set; }

        /// <summary>
        /// Filename of calibration file.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// The filename of the exported Excel file.
        /// We need to remember the filename in case we want to export coordinates.
        /// </summary>
        public string ExcelFileName { get; set; }
        /// <summary>
        /// Counter used to create a unique sequence of untitled filenames by name and index.
        /// </summary>
        public int UntitledCounter { get; set; }

        /// <summary>
        /// The calibration sampling duration in seconds.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// The Duration number of decimals: 0 or 1.
        /// </summary>
        public int DurationDecimals { get; set; }

        /// <summary>
        /// The AutoSave option to start or not to start to write the current calibration to disk on file.
        /// </summary>
        public bool AutoSave { get; set; }

        /// <summary>
        /// Indicates if the items in Samples have changed since last save.
        /// </summary>
        public bool Changed
        {
            // The getter ORs in every line's flag and keeps the result, so once any line reports a
            // change it stays true until the setter clears it.
            get
            {
                foreach (WSD9DensityCalibration e in this)
                    _changed |= e.Changed;
                return _changed;
            }
            set
            {
                // Setting the flag pushes the same value to every line, which is how Save and Load
                // reset all of them at once.
                _changed = value;
                foreach (WSD9DensityCalibration e in this)
                    e.Changed = value;
            }
        }

        /// <summary>
        /// Indicates how to group item statistics.
        /// </summary>
        public CalibrationModeEnum CalibrationMode { get; set; }

        /// <summary>
        /// Calibration Info.
        /// </summary>
        public WSD9DensityCalInfo CalInfo { get; set; }

        /// <summary>
        /// Meter Info.
        /// </summary>
        public WSD9DensityMeterInfo MeterInfo { get; set; }

        /// <summary>
        /// Get a reference to the calibration project line for the air calibration medium.
        /// </summary>
        public WSD9DensityCalibration CalibrationAir
        {
            get
            {
                WSD9DensityCalibration retVal = null;
                // Both lines are required; with fewer than two this returns null even if index 0
                // exists.
                if (Count >= 2) retVal = this[0];
                return retVal;                
            }
        }

        /// <summary>
        /// Get a reference to the calibration project line for the water calibration medium.
        /// </summary>
        public WSD9DensityCalibration CalibrationWater
        {
            get
            {
                WSD9DensityCalibration retVal = null;
                // Returns null unless both lines exist, matching CalibrationAir.
                if (Count >= 2) retVal = this[1];
                return retVal;
            }
        }

        /// <summary>
        /// Get/set the calculated denisty in air.
        /// </summary>
        public double CalculatedDensityAir { get; set; }

        /// <summary>
        /// Get/set the calculated transmitter frequency in air. 
        /// </summary>
        public double CalculatedFrequencyAir { get; set; }

        /// <summary>
        /// Get/set the calculated denisty in water.
        /// </summary>
        public double CalculatedDensityWater { get; set; }

        /// <summary>
        /// Get/set the calculated transmitter frequency in water. 
        /// </summary>
        public double CalculatedFrequencyWater { get; set; }

        /// <summary>
        /// Get/set the calculated density coefficient Alpha.
        /// </summary>
        public double DensityAlpha { get; set; }

        /// <summary>
        /// Get/set the calculated density coefficient Beta.
        /// </summary>
        public double DensityBeta { get; set; }

        /// <summary>
        /// Get/set the averaga transmitter frequency in air. 
        /// </summary>
        public double FrequencyAirAverage { get; set; }

        /// <summary>
        /// Get/set the averaga temperature in air. 
        /// </summary>
        public double TemperatureAirAverage { get; set; }

        /// <summary>
        /// Get/set the averaga transmitter frequency in water. 
        /// </summary>
        public double FrequencyWaterAverage { get; set; }

        /// <summary>
        /// Get/set the averaga temperature water. 
        /// </summary>
        public double TemperatureWaterAverage { get; set; }

        #endregion

        #region WSD9DensityCalibration: Public Methods

        /// <summary>
        /// Translate {CR},{TAB} symbols to #13#10 and #9 symbols.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Decoded text.</returns>
        public string DecodeText(string text)
        {
            string retVal = text;
            if (!string.IsNullOrEmpty(text))
            {
                // Order matters: {CR} and {TAB} are replaced before the markup tokens, and
                // {BOLDEND} and {ITALICEND} are not broken by {BOLD} or {ITALIC} because each
                // token ends with its own closing brace.
                retVal = retVal.Replace(@"{CR}", Environment.NewLine);
                retVal = retVal.Replace(@"{TAB}", "\t");
                retVal = retVal.Replace(@"{BR}", "<br />");
                retVal = retVal.Replace(@"{BOLD}", "<b>");
                retVal = retVal.Replace(@"{BOLDEND}", "</b>");
                retVal = retVal.Replace(@"{ITALIC}", "<i>");
                retVal = retVal.Replace(@"{ITALICEND}", "</i>");

                // Character code 1 is stripped from decoded text before trimming.
                retVal = retVal.Replace(Convert.ToChar(1).ToString(), "");
                retVal = retVal.Trim();
            }
            return retVal;
        }

        /// <summary>
        /// Translate #13#10 to {CR} and #9 to {TAB} symbols. 
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Encoded string.</returns>
        public string EncodeText(string text)
        {
            string retVal = text;
            if (!string.IsNullOrEmpty(text))
            {
                // Mirror of DecodeText, except that it does not strip character code 1. Leading
                // and trailing whitespace is trimmed both ways, so it is not kept across a save.
                retVal = retVal.Replace(Environment.NewLine, @"{CR}");
                retVal = retVal.Replace("\t", @"{TAB}");
                retVal = retVal.Replace("<br />", @"{BR}");
                retVal = retVal.Replace("<b>", @"{BOLD}");
                retVal = retVal.Replace("</b>", @"{BOLDEND}");
                retVal = retVal.Replace("<i>", @"{ITALIC}");
                retVal = retVal.Replace("</i>", @"{ITALICEND}");
                retVal = retVal.Trim();
            }
            return retVal;
        }

        /// <summary>
        /// Save calibration data to XML file.
        /// </summary>
        /// <param name="fileName">Filename.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Save(string fileName)
        {
            bool retVal = false;
            try
            {
                // the proper index is essential if you have moved content
                ReIndex();

                
                // The root name must match the check in Load, or the file will not load again.
                XmlDocument doc = TelsaVan.WSD9Xml.CreateXmlDocument(XKEY_Calibration);
                XmlNode rootNode = doc.DocumentElement;

                if (ItemList == null)
                    ItemList = new TelsaVan.WSD9ItemList(this);
                // The item list is written first; if it fails, nothing is written to disk.
                if (!ItemList.Save(doc, true))
                    return retVal;

                XmlNode colorsNode = TelsaVan.WSD9Xml.CreateNode(rootNode, XKEY_Colors);

                // Pen colours are written as signed ARGB integers joined by '|', one per item in
                // ItemList order, e.g. "-65536|-16744448". Load maps them back by position.
                StringBuilder colors = new StringBuilder();
                foreach (TelsaVan.WSD9ItemListElement e in ItemList)
                {
                    if (colors.Length == 0)
                        colors.Append(e.PenColor.ToArgb().ToString());
                    else
                        colors.AppendFormat("|{0}", e.PenColor.ToArgb().ToString());
                }
                if (colorsNode != null)
                    TelsaVan.WSD9Xml.CreateAttribute(colorsNode, XKEY_Value, colors.ToString());

                XmlNode pointsNode = TelsaVan.WSD9Xml.CreateNode(rootNode, XKEY_Points);
                if (pointsNode == null)
                    return retVal;
                // Lines are written in list order; ReIndex above makes each Index match its
                // position before writing.
                foreach (WSD9DensityCalibration e in this)
                {
                    XmlNode node = TelsaVan.WSD9Xml.CreateNode(pointsNode, XKEY_Point);
                    e.Save(node);
                }

                XmlNode constantsNode = TelsaVan.WSD9Xml.CreateNode(rootNode, XKEY_Constants);
                TelsaVan.WSD9Xml.CreateAttribute(constantsNode, XKEY_Duration, Duration.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(constantsNode, XKEY_DurationDecimals, DurationDecimals.ToString());
                TelsaVan.WSD9Xml.CreateAttribute(constantsNode, XKEY_AutoSave, TelsaVan.WSD9Utility.lsCBoolToInt(AutoSave).ToString());
                TelsaVan.WSD9Xml.CreateAttribute(constantsNode, XKEY_CalibrationMode, ((int)CalibrationMode).ToString());

                XmlNode meterInfoNode = TelsaVan.WSD9Xml.CreateNode(rootNode, XKEY_MeterInfo);
                if (meterInfoNode != null)
                {
                    // These results do not decide the return value, because it is overwritten with
                    // true after the document is saved.
                    retVal &= MeterInfo.Save(meterInfoNode);
                }

                XmlNode calInfoNode = TelsaVan.WSD9Xml.CreateNode(rootNode, XKEY_CalInfo);
                // The end date is stamped on every save, so it records the last save time.
                CalInfo.CalibrationEndDate = DateTime.Now;
                if (calInfoNode != null)
                {
                    retVal &= CalInfo.Save(calInfoNode);
                }

                doc.Save(fileName);
                // Only cleared once the file has been written; any exception leaves the changed
                // flags as they were.
                Changed = false;
                retVal = true;
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Load calibration data from XML file.
        /// </summary>
        /// <param name="fileName">Filename.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Load(string fileName)
        {
            bool retVal = false;
            // A null or empty name returns false before the current data is cleared.
            if(string.IsNullOrEmpty(fileName)) return retVal;
            XmlDocument doc = new XmlDocument();
            try
            {
                // The current calibration lines are kept until the points are read below.
                doc.Load(fileName);
                XmlNode rootNode = doc.DocumentElement;
                if (!rootNode.Name.Equals(XKEY_Calibration, StringComparison.CurrentCultureIgnoreCase))
                    return false;

                if (ItemList == null)
                    ItemList = new TelsaVan.WSD9ItemList(this);
                else
                {
                    ItemList.Clear();
                }

                // Transmitter.Parent is handed to the item list loader; a load failure here
                // returns false with the list already cleared.
                if (!ItemList.Load(Transmitter.Parent, doc))
                    return retVal;
                XmlNode colorsNode = TelsaVan.WSD9Xml.GetNode(rootNode, XKEY_Colors);
                bool defaultColors = (colorsNode == null) ? true : false;
                if (colorsNode != null)
                {
                    string colors = TelsaVan.WSD9Xml.GetAttributeValue(colorsNode, XKEY_Value);
                    if (string.IsNullOrEmpty(colors)) defaultColors = true;
                    else
                    {
                        // Colours are assigned by position. With fewer stored colours than items,
                        // the indexing wraps back to the first colour.
                        string[] split = colors.Split('|');
                        int index = 0;
                        foreach (TelsaVan.WSD9ItemListElement e in ItemList)
                        {
                            Color c = Color.FromArgb(TelsaVan.WSD9Utility.lsCInt(split[index++]));
                            e.PenColor = c;
                            if (index >= split.Length) index = 0;
                        }
                    }
                }
                // Used when the Colors node or its value is missing; the ten colours repeat in
                // order if there are more items.
                if (defaultColors)
                {
                    List<Color> colors = new List<Color>();
                    colors.Add(Color.Red);
                    colors.Add(Color.Green);
                    colors.Add(Color.Blue);
                    colors.Add(Color.Pink);
                    colors.Add(Color.Violet);
                    colors.Add(Color.Brown);
                    colors.Add(Color.Cyan);
                    colors.Add(Color.DarkRed);
                    colors.Add(Color.DarkGreen);
                    colors.Add(Color.DarkBlue);

                    int index = 0;
                    foreach (TelsaVan.WSD9ItemListElement e in ItemList)
                    {
                        e.PenColor = colors[index++];
                        if (index >= colors.Count) index = 0;
                    }
                }
                
                // Get all the data points.
                XmlNode pointsNode = TelsaVan.WSD9Xml.GetNode(rootNode, XKEY_Points);
                if(pointsNode == null)
                    return retVal;
                // Every child of Points becomes one calibration line, in file order. A file with
                // other than two children leaves CalibrationAir and CalibrationWater null.
                Clear();
                foreach(XmlNode xml in pointsNode)
                {
                    WSD9DensityCalibration e = new WSD9DensityCalibration(this.Transmitter, ItemList, this);
                    e.Load(xml);
                    Add(e);
                }

                XmlNode constantsNode = TelsaVan.WSD9Xml.GetNode(rootNode, XKEY_Constants);
                // Constants are read from the file; missing values fall back to the defaults.
                if (constantsNode == null)
                {
                    Duration = DEFAULT_DURATION;
                    DurationDecimals = DEFAULT_DURATIONDECIMALS;
                    AutoSave = DEFAULT_AUTOSAVE;
                    CalibrationMode = CalibrationModeEnum.AirAndWater;
                }
                else
                {
                    // optional, use default when not present
                    string constant = TelsaVan.WSD9Xml.GetAttributeValue(constantsNode, XKEY_Duration);
                    if (!string.IsNullOrEmpty(constant))
                        Duration = TelsaVan.WSD9Utility.lsCDbl(constant);
                    else
                        Duration = DEFAULT_DURATION;

                    // optional, use default when not present
                    constant = TelsaVan.WSD9Xml.GetAttributeValue(constantsNode, XKEY_DurationDecimals);
                    if (!string.IsNullOrEmpty(constant))
                        DurationDecimals = TelsaVan.WSD9Utility.lsCInt(constant);
                    else
                        DurationDecimals = DEFAULT_DURATIONDECIMALS;

                    // optional, use default when not present
                    constant = TelsaVan.WSD9Xml.GetAttributeValue(constantsNode, XKEY_AutoSave);
                    if (!string.IsNullOrEmpty(constant))
                        AutoSave = TelsaVan.WSD9Utility.lsCBool(constant);
                    else
                        AutoSave = DEFAULT_AUTOSAVE;

                    // optinonal, use default when not present
                    constant = TelsaVan.WSD9Xml.GetAttributeValue(constantsNode, XKEY_CalibrationMode);
                    if (!string.IsNullOrEmpty(constant))
                        CalibrationMode = (CalibrationModeEnum)TelsaVan.WSD9Utility.lsCInt(constant);
                    else
                        CalibrationMode = CalibrationModeEnum.AirAndWater;
                }

                XmlNode meterInfoNode = TelsaVan.WSD9Xml.GetNode(rootNode, XKEY_MeterInfo);
                if (meterInfoNode != null)
                {
                    // Always continue to load Info node.(See below).
                    retVal = MeterInfo.Load(meterInfoNode);
                }
                // Calibration Information.
                XmlNode calInfoNode = TelsaVan.WSD9Xml.GetNode(rootNode, XKEY_CalInfo);
                if (calInfoNode != null)
                {
                    retVal = CalInfo.Load(calInfoNode);
                }
                // Indexes are rebuilt to match the loaded order before the changed flags are
                // cleared.
                ReIndex();
                Changed = false;
                retVal = true;
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Update calibration index numbers.
        /// </summary>
        public void ReIndex()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Index = i;
            }
        }

        /// <summary>
        /// Creates frequency, temperature, density, coefficientA, coefficientB.
        /// </summary>
        /// <returns>Number of items.</returns>
        public int CreateDefaultItems()
        {
            // Items are only added to an empty list, so calling this again does not duplicate
            // them.
            if (ItemList.Count == 0)
            {
                
                // Load order gives the column index of each item in the samples, which
                // GetMeasureAverages looks up by item identifier.
                int[] arr = { ITMID_FREQUENCY, ITMID_TEMPERATURE, 33, 58, 59, ITMID_DENSITY, 183, 184, 185 };
                foreach (int i in arr)
                {
                    TelsaVan.WSD9Item item = Transmitter.Items.GetItem(i);
                    TelsaVan.WSD9ItemListElement ile = new TelsaVan.WSD9ItemListElement(ItemList);
                    ile.Transmitter = Transmitter;
                    ile.Item = item;
                    ItemList.AddItem(ile, false);
                    item = null;
                    ile = null;

                }
            }
            return ItemList.Count;
        }

        /// <summary>
        /// Check for busy samples.
        /// </summary>
        /// <returns></returns>
        public bool IsCalibrationRunning()
        {
            bool retVal = false;
            // With fewer than two lines nothing counts as running.
            if(Count >= 2)
            {
                retVal |= (CalibrationAir.State == MeasurementStateEnum.Executing);
                retVal |= (CalibrationWater.State == MeasurementStateEnum.Executing);
            }
            return retVal;
        }

        /// <summary>
        /// Calculate the coefficients alpha and beta.
        /// </summary>
        /// <returns>True on success, false otherwise.</returns>
        public bool CalculateCoefficients()
        {
            // retrieve averaged values 
            GetMeasureAverages();

            // these values are needed to calculate both alpha and beta
            CalculatedDensityAir = CalculateDensityAir(TemperatureAirAverage, Convert.ToDouble(MeterInfo.DensityDW.BaseValue));
            // DW and KT come from the meter settings. The frequency is scaled by 1 + KT·(T − DW),
            // e.g. 1000 · (1 + 0.0001 · (30 − 20)) = 1001.
            CalculatedFrequencyAir = CalculateFrequency(FrequencyAirAverage, Convert.ToDouble(MeterInfo.DensityKT.BaseValue), TemperatureAirAverage, Convert.ToDouble(MeterInfo.DensityDW.BaseValue));
            CalculatedDensityWater = CalculateDensityWater(TemperatureWaterAverage, Convert.ToDouble(MeterInfo.DensityDW.BaseValue));
            CalculatedFrequencyWater = CalculateFrequency(FrequencyWaterAverage, Convert.ToDouble(MeterInfo.DensityKT.BaseValue), TemperatureWaterAverage, Convert.ToDouble(MeterInfo.DensityDW.BaseValue)); 
 
            // calculate new values of constant alfa and beta
            return GetDensityCoefficients();
        }

        /// <summary>
        /// Get averaged transmitter frequency and temperature values. 
        /// </summary>
        public void GetMeasureAverages()
        {
            // Needs both lines and the frequency and temperature items in ItemList; a missing one
            // makes the property or lookup null and this throws.
            TelsaVan.WSD9ItemListElement ile = null;
            TelsaVan.WSD9Statistics s = null;

            // Get averaged values in air
            WSD9DensityCalibration cal = CalibrationAir;
            ile = ItemList.GetElement(ITMID_FREQUENCY, Transmitter);
            s = cal.Samples.GetStatistics(ile.Index);
            FrequencyAirAverage = s.Average;

            ile = ItemList.GetElement(ITMID_TEMPERATURE, Transmitter);
            s = cal.Samples.GetStatistics(ile.Index);
            TemperatureAirAverage = s.Average;

            // Get averaged values in water
            cal = CalibrationWater;
            ile = ItemList.GetElement(ITMID_FREQUENCY, Transmitter);
            s = cal.Samples.GetStatistics(ile.Index);
            FrequencyWaterAverage = s.Average;

            ile = ItemList.GetElement(ITMID_TEMPERATURE, Transmitter);
            s = cal.Samples.GetStatistics(ile.Index);
            TemperatureWaterAverage = s.Average;
        }
        
        /// <summary>
        /// Calculate new values of constants alpha and beta using
        /// averaged temperature and frequency values in both calibration media. 
        /// </summary>
        /// <returns></returns>
        public bool GetDensityCoefficients()
        {
            bool retVal = false;
            try
            {
                // Two-point fit of density = Alpha + Beta / f²; Beta is the density step over the
                // 1/f² step between water and air.
                double dw = CalculatedDensityWater - CalculatedDensityAir;
                // Division by zero on doubles yields infinity rather than an exception, so a zero
                // frequency gives non-finite coefficients instead of reaching the catch.
                double fw = Math.Pow((1 / CalculatedFrequencyWater), 2);
                double fa = Math.Pow((1 / CalculatedFrequencyAir), 2);

                DensityBeta = dw / (fw - fa);
                // Alpha is chosen so that the water point lies on the line.
                DensityAlpha = CalculatedDensityWater - (DensityBeta * fw);
                retVal = true;
            }
            catch
            {
                DensityBeta = 0;
                DensityAlpha = 0;
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Calculate the density in air.
        /// </summary>
        /// <param name="temperature"></param>
        /// <param name="dw"></param>
        /// <returns></returns>
        private double CalculateDensityAir(double temperature, double dw)
        {
            // Linear air density in terms of temperature offset from DW, e.g. T − DW = 10 gives
            // 0.0012 · 0.975 = 0.00117.
            return 0.0012 * (1 - 0.0025 * (temperature - dw));
        }

        /// <summary>
        /// Calculate the frequency
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="kt"></param>
        /// <param name="temperature"></param>
        /// <param name="dw"></param>
        /// <returns></returns>
        private double CalculateFrequency(double frequency, double kt, double temperature, double dw)
        {
            return frequency * (1 + kt * (temperature - dw));
        }

        /// <summary>
        /// Calculate the density in water.
        /// </summary>
        /// <param name="temperature"></param>
        /// <param name="dw"></param>
        /// <returns></returns>
        private double CalculateDensityWater(double temperature, double dw)
        {
            double t = temperature - dw;
            // Quadratic water density in the offset from DW, e.g. t = 5 gives 0.997 − 0.0013 −
            // 0.000146 ≈ 0.99555.
            return 0.997 - (0.00026 * t) - (0.00000583264 * Math.Pow(t, 2));
        }
        #endregion
        
    }
}
