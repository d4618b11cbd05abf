/*
 * Holds the ordered list of calibration points for one calibration work file, together with the
 * file-wide constants, meter and calibration info, item colours and optional linearization points,
 * and reads and writes all of them as one XML document. Load clears the list, rebuilds the item
 * list, creates one point object per Point node by its Type attribute, then reindexes and regroups
 * the points. Save writes the same sections back in the same node names. Edits keep each point's
 * Index equal to its list position through ReIndex, and most helpers that select points by range
 * compare against that Index property. The Changed flag is not stored here; it is derived from,
 * and pushed down to, every point plus CalInfo and MeterInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;

using TelsaVan;

using BrivaNo.Functions.Calibrator.Scales;
using BrivaNo.Functions.SensorSizeTable;


namespace BrivaNo
{
    /// <summary>
    /// Calibration file's list of calibration points.  
    /// </summary>
    public class WSD9Measurements : List<IWSD9Measurement>
    {
        /// <summary>
        /// Element and attribute names of the calibration XML file; Load and Save below use the
        /// root, Colors, Points, Point, Constants, MeterInfo and CalInfo names and the Constants
        /// attribute names with these.
        /// </summary>
        public const string XKEY_Calibration = "Calibration";
        public const string XKEY_Points = "Points";
        public const string XKEY_Point = "Point";
        public const string XKEY_ID = "ID";
        public const string XKEY_Type = "Type";
        public const string XKEY_DateTime = "DateTime";
        public const string XKEY_Description = "Description";
        public const string XKEY_Duration = "Duration";
        public const string XKEY_ErrorText = "ErrorText";
        public const string XKEY_ErrorValue = "ErrorValue";
        public const string XKEY_FlowFactor = "FlowFactor";
        public const string XKEY_FlowRate = "FlowRate";
        public const string XKEY_FlowRatePercentage = "FlowRatePercentage";
        public const string XKEY_MeterZero = "MeterZero";
        public const string XKEY_Note = "Note";
        public const string XKEY_PIDEnable = "PIDEnable";
        public const string XKEY_PIDSetpoint = "PIDSetpoint";
        public const string XKEY_PIDAssignedTo = "PIDAssignedTo";
        public const string XKEY_ReferenceValue = "ReferenceValue";
        public const string XKEY_SetPoint = "SetPoint";
        public const string XKEY_State = "State";
        public const string XKEY_Title = "Title";
        public const string XKEY_UpdateState = "UpdateState";
        public const string XKEY_Value = "Value";
        public const string XKEY_ValueValid = "ValueValid";
        public const string XKEY_ScaleFactor = "ScaleFactor";
        public const string XKEY_GroupName = "GroupName";
        public const string XKEY_FlowFactorCalibration = "FlowFactorCalibration";
        public const string XKEY_RemoteBatchControl = "RemoteBatchControl";
        public const string XKEY_PreSamplingMax = "PreSamplingMax";
        public const string XKEY_OverSamplingMax = "OverSamplingMax";
        public const string XKEY_SensorSize = "SensorSize";
        public const string XKEY_EnableConstantPumpCurrent = "EnableConstPumpCurrent";
        public const string XKEY_CurrentOutputId = "CurrentOutputId";
        public const string XKEY_ConstantPumpCurrent = "ConstPumpCurrent";
        public const string XKEY_EnableAltCurrentId = "EnableAltCurrentId";
        public const string XKEY_ConstantPumpCurrent1 = "ConstantPumpCurrent1";
        public const string XKEY_EnableConstantPumpCurrent1 = "EnableConstantPumpCurrent1";
        public const string XKEY_EnableAltCurrentId1 = "EnableAltCurrentId1";
        public const string XKEY_ConstantPumpCurrent2 = "ConstantPumpCurrent2";
        public const string XKEY_EnableConstantPumpCurrent2 = "EnableConstantPumpCurrent2";
        public const string XKEY_EnableAltCurrentId2 = "EnableAltCurrentId2";
        public const string XKEY_ConstantPumpCurrent3 = "ConstantPumpCurrent3";
        public const string XKEY_EnableConstantPumpCurrent3 = "EnableConstantPumpCurrent3";
        public const string XKEY_EnableAltCurrentId3 = "EnableAltCurrentId3";
        public const string XKEY_Colors = "Colors";
        public const string XKEY_Samples = "Samples";
        public const string XKEY_Sample = "Sample";
        public const string XKEY_Time = "Time";
        public const string XKEY_PointID = "PointID";
        public const string XKEY_Valid = "Valid";
        public const string XKEY_Constants = "Constants";
        public const string XKEY_BuoyancyFactor = "BuoyancyFactor";
        public const string XKEY_ErrorDecimals = "ErrorDecimals";
        public const string XKEY_DurationDecimals = "DurationDecimals";
        public const string XKEY_CorrectionDecimals = "CorrectionDecimals";
        public const string XKEY_AutoSave = "AutoSave";
        public const string XKEY_IsGrouped = "IsGrouped";
        public const string XKEY_GroupedBy = "GroupedBy";
        public const string XKEY_ShowFFCalPoints = "ShowFFCalPoints";
        public const string XKEY_ShowFinishedPoints = "ShowFinishedPoints";
        public const string XKEY_AddMode = "AddMode";
        public const string XKEY_CalInfo = "CalInfo";
        public const string XKEY_Calibrators = "Calibrators";

        /// <summary>
        /// Names for the calibration info section's values.
        /// </summary>
        public const string XKEY_WorkNumber = "WorkNumber";
        public const string XKEY_AccountNumber = "AccountNumber";
        public const string XKEY_Laboratory = "Laboratory";
        public const string XKEY_CalibrationStartDate = "CalibrationStartDate";
        public const string XKEY_CalibrationEndDate = "CalibrationEndDate";

        /// <summary>
        /// Names for the meter info section node and the meter values kept beneath it.
        /// </summary>
        public const string XKEY_MeterInfo = "MeterInfo";
        public const string XKEY_ProductName = "ProductName";
        public const string XKEY_ProductCode = "ProductCode";
        public const string XKEY_SerialNumber = "SerialNumber";
        public const string XKEY_Vendor = "Vendor";
        public const string XKEY_MinFlowRate = "MinFlowRate";
        public const string XKEY_MaxFlowRate = "MaxFlowRate";
        public const string XKEY_MeterFactor = "MeterFactor";
        public const string XKEY_ErrorLimit = "ErrorLimit";
        public const string XKEY_DensityAlpha = "DensityAlpha";
        public const string XKEY_DensityBeta = "DensityBeta";
        public const string XKEY_ZeroStabilityErrorLimit = "ZeroStabilityErrorLimit";
        public const string XKEY_FlowUnitsInErrorGraph = "FlowUnitsInErrorGraph";
        public const string XKEY_Diameter = "Diameter";
        public const string XKEY_PressureLimit = "PressureLimit";

        /// <summary>
        /// Transmitter identification names, kept apart from the meter's own product fields.
        /// </summary>
        public const string XKEY_TxmProductName = "TxmProductName";
        public const string XKEY_TxmProductCode = "TxmProductCode";
        public const string XKEY_TxmSerialNumber = "TxmSerialNumber";
        public const string XKEY_TxmVendor = "TxmVendor";

        /// <summary>
        /// Names describing a value's dimension, unit and number of decimals.
        /// </summary>
        public const string XKEY_Dimension = "Dimension";
        public const string XKEY_Unit = "Unit";
        public const string XKEY_Decimals = "Decimals";

        /// <summary>
        /// Used by both constructors and by Load when Constants or its ScaleFactor attribute is
        /// missing.
        /// </summary>
        private const double DEFAULT_SCALE_FACTOR = 1.0;

        /// <summary>
        /// Default buoyancy factor.
        /// </summary>
        private const double DEFAULT_BUOYANCY_FACTOR = 0.00124;
        
        /// <summary>
        /// Default number of decimal digets for calibration error.
        /// </summary>
        private const int DEFAULT_ERRORDECIMALS = 3;
        
        /// <summary>
        /// Default number of decimal digets for duration.
        /// </summary>
        private const int DEFAULT_DURATIONDECIMALS = 1;
        
        /// <summary>
        /// Default number of decimal digets for meter correction.
        /// </summary>
        private const int DEFAULT_CORRECTIONDECIMALS = 5;
        
        /// <summary>
        /// Default value of automatic saving of calibration file.
        /// </summary>
        private const bool DEFAULT_AUTOSAVE = true;

        /// <summary>
        /// Default measurement point grouping.
        /// </summary>
        private const string DEFAULT_GROUPEDBY = "GroupName";

        /// <summary>
        /// Default state of grouping of measurement points.
        /// </summary>
        private const bool DEFAULT_ISGROUPED = true;

        /// <summary>
        /// Default state of display of flow factor calibration points.
        /// </summary>
        private const bool DEFAULT_SHOWFFCALPOINTS = true;
        
        /// <summary>
        /// Default state of display of finished calibration points.
        /// </summary>
        public const bool DEFAULT_SHOWFFINISHED_POINTS = true;

        /// <summary>
        /// Default state of calibration point add mode.
        /// </summary>
        public const WSD9FormEditMeasurement.AddModeEnum DEFAULT_ADDMODE =
            WSD9FormEditMeasurement.AddModeEnum.InsertAfterIndex;

        /// <summary>
        /// Localizer section and keys for the group labels that AutoGroup builds; each label is
        /// prefixed with a group number such as "2. ".
        /// </summary>
        public const string HSEC_CALIBRATOR = "Calibrator";
        public const string HKEY_GroupNameStartZeroCal = "GroupNameStartZeroCal";
        public const string HKEY_GroupNameEndZeroCal = "GroupNameEndZeroCal";
        public const string HKEY_GroupNameFlowFactorCal = "GroupNameFlowFactorCal";
        public const string HKEY_GroupNameNormalCal = "GroupNameNormalCal";
        public const string HKEY_GroupNameNotGrouped = "GroupNameNotGrouped";

        /// <summary>
        /// Measurement type enumerator.
        /// </summary>
        public enum MeasurementTypeEnum
        {
            /// <summary>
            /// Used by AutoGroup as its current phase while walking the points; the walk starts in
            /// StartZeroCalibration and only moves forward.
            /// </summary>
            NotSpecified,
            StartZeroCalibration,
            Batching,
            EndZeroCalibration
        }

        /// <summary>
        /// Backing field for Settings, whose setter also creates Scales on first assignment.
        /// </summary>
        private WSD9Settings _settings;

        public const int ITMID_ENALTCUR1 = 126;
        public const int ITMID_ENALTCUR2 = 127;
        public const int ITMID_ENALTCUR3 = 231;
        public const int ITMID_DTZERO = 20;

        #region publice constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transmitter">Transmitter.</param>
        public WSD9Measurements(IWSD9Transmitter transmitter)
        {
            // On a newly built list this has no entries to remove; the constructor then fills
            // every shared object before any point is added.
            this.Clear();
            
            // Transmitter must be set before MeterInfo is built and before LoadSensorSizeTable,
            // which reads Transmitter.Settings for the configuration folder.
            this.Transmitter = transmitter;
            // The item list is created empty and tied to this list; Load fills it from the file.
            this.ItemList = new WSD9ItemList(this);
            this.Untitled = true;

            this.CalInfo = new WSD9CalInfo(this);
            // CalInfo and MeterInfo are created before any Changed access, because the Changed
            // getter and setter read both without a null check.
            this.MeterInfo = new WSD9MeterInfo(this, Transmitter);
                        
            //defaults
            this.AddMode = WSD9FormEditMeasurement.AddModeEnum.InsertAfterIndex;
            // Same defaults that Load applies when the file has no Constants node.
            this.BuoyancyFactor = DEFAULT_BUOYANCY_FACTOR;
            this.ScaleFactor = DEFAULT_SCALE_FACTOR;
            this.ErrorDecimals = DEFAULT_ERRORDECIMALS;
            this.DurationDecimals = DEFAULT_DURATIONDECIMALS;
            this.CorrectionDecimals = DEFAULT_CORRECTIONDECIMALS;
            this.AutoSave = DEFAULT_AUTOSAVE;
            this.GroupedBy = DEFAULT_GROUPEDBY;
            this.IsGrouped = DEFAULT_ISGROUPED;
            this.ShowFFCalPoints = DEFAULT_SHOWFFCALPOINTS;
            this.ShowFinishedPoints = DEFAULT_SHOWFFINISHED_POINTS;
                        
            //state
            this.AutoCalState = AutoCalibrationStates.Idle;
            // Both auto-calibration fields start idle; Load sets them back to idle after reading a
            // file.
            this.AutoCalStateMachine = AutoCalibrationPhases.Idle;

            // Reads or creates the sensor size table used by GetRealFlowFactor for its fallback
            // start factor.
            LoadSensorSizeTable();
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="itemList"></param>
        public WSD9Measurements(IWSD9Transmitter transmitter, WSD9ItemList itemList)
        {
            // Same setup as the first constructor except that an existing item list is reused
            // instead of a new empty one.
            this.Clear();

            this.Transmitter = transmitter;
            // The caller's item list object is shared, so later ItemList.Clear or Load calls
            // change it for every holder.
            this.ItemList = itemList;
            this.Untitled = true;
            
            this.CalInfo = new WSD9CalInfo(this);
            this.MeterInfo = new WSD9MeterInfo(this, Transmitter);

            //defaults
            this.AddMode = WSD9FormEditMeasurement.AddModeEnum.InsertAfterIndex;
            this.BuoyancyFactor = DEFAULT_BUOYANCY_FACTOR;
            this.ScaleFactor = DEFAULT_SCALE_FACTOR;
            this.ErrorDecimals = DEFAULT_ERRORDECIMALS;
            this.DurationDecimals = DEFAULT_DURATIONDECIMALS;
            this.CorrectionDecimals = DEFAULT_CORRECTIONDECIMALS;
            this.AutoSave = DEFAULT_AUTOSAVE;
            this.GroupedBy = DEFAULT_GROUPEDBY;
            this.IsGrouped = DEFAULT_ISGROUPED;

            //state
            this.AutoCalState = AutoCalibrationStates.Idle;
            this.AutoCalStateMachine = AutoCalibrationPhases.Idle;

            LoadSensorSizeTable();
        }
        #endregion public constructors
        
        /// <summary>
        /// Add measurement to list.
        /// </summary>
        /// <param name="measurement">IWSD9Measurement</param>
        /// <param name="setPoint">measurement point setpoint</param>
        public IWSD9Measurement Add(IWSD9Measurement measurement, double setPoint)
        {
            // Index is set to the end position before the base List.Add appends it, and ReIndex
            // then confirms it; e.g. on a list of 4 the new point gets Index 4.
            measurement.Index = this.Count;
            measurement.SetPoint = setPoint;
            this.Add(measurement);
            ReIndex();
            // The Changed setter marks every point, CalInfo and MeterInfo as changed, not only the
            // new point.
            this.Changed = true;
            return measurement;
        }

        /// <summary>
        /// Insert measurement into list.
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="measurement">IWSD9Measurement</param>
        /// <param name="setPoint">measurement point setpoint</param>
        public IWSD9Measurement Insert(int index, IWSD9Measurement measurement, double setPoint)
        {
            // On an empty list the requested index is ignored and the point is appended at
            // position 0.
            if (this.Count == 0)
            {
                measurement.Index = this.Count;
                measurement.SetPoint = setPoint;
                this.Add(measurement);
            }
            else
            {
                // List.Insert throws ArgumentOutOfRangeException when index is negative or greater
                // than Count; the exception is not caught here.
                measurement.Index = index;
                measurement.SetPoint = setPoint;
                this.Insert(index, measurement);
            }
            // Renumbers the points after the insertion point, so a point inserted at 2 pushes the
            // former 2 to Index 3.
            ReIndex();
            this.Changed = true;
            return measurement;
        }

        /// <summary>
        /// ReIndex list.
        /// </summary>
        public void ReIndex()
        {
            // Keeps the invariant that each point's Index equals its list position; range filters,
            // GetMeasurementPoint and CalculateZeroPhaseShift rely on it.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Index = i;
            }
        }

        /// <summary>
        /// Move measurement point up in the lis.
        /// </summary>
        /// <param name="index">Index of measurement point to move.</param>
        /// <param name="checkGroupName">To move points only within group.</param>
        /// <returns></returns>
        public bool MoveUp(int index, bool checkGroupName = true)
        {
            // Returns true whenever index is in range, even when a group mismatch leaves the point
            // where it was; index 0 and out-of-range indices return false.
            bool success = false;
            
            //can we?
            if (index > 0 && index < this.Count)
            {
                IWSD9Measurement point = this[index];
                // The point trades places with its upper neighbour; e.g. MoveUp(3) removes
                // position 3 and reinserts it at 2, shifting the old 2 down to 3.
                int movedIndex = (index-1);

                bool groupNameMatched = false;

                if(checkGroupName)
                {
                    // With checkGroupName the move only happens when both points share a
                    // GroupName, compared case-insensitively under the current culture, so points
                    // cannot leave their group.
                    groupNameMatched = point.GroupName.Equals(this[movedIndex].GroupName, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    groupNameMatched = true;
                }

                if (groupNameMatched)
                {
                    // Remove before insert so movedIndex still refers to the neighbour's slot in
                    // the shortened list.
                    this.RemoveAt(index);
                    this.Insert(movedIndex, point);

                    ReIndex();
                    this.Changed = true;
                }

                // Set for any in-range index, whether or not the move was made.
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Move measurement point down in the list.
        /// </summary>
        /// <param name="index">Index of measurement point to move.</param>
        /// <param name="checkGroupName">To move points only within group.</param>
        /// <returns></returns>
        public bool MoveDown(int index, bool checkGroupName = true)
        {
            // Valid indices are 0 to Count-2, because the last point has no lower neighbour; true
            // is returned for any of them even when no move happens.
            bool success = false;

            //can we?
            if (index >= 0 && index < (this.Count - 1))
            {
                IWSD9Measurement point = this[index];
                // E.g. MoveDown(1) removes position 1; after removal the old position 2 sits at 1,
                // and reinserting at 2 places the point after it.
                int movedIndex = (index + 1);

                bool groupNameMatched = false;

                if (checkGroupName)
                {
                    // Same case-insensitive group check as MoveUp, against the point below.
                    groupNameMatched = point.GroupName.Equals(this[movedIndex].GroupName, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    groupNameMatched = true;
                }

                if (groupNameMatched)
                {
                    // Order matters: removing first shifts the neighbour up, so inserting at index
                    // + 1 puts the point just below it.
                    this.RemoveAt(index);
                    this.Insert(movedIndex, point);

                    ReIndex();
                    this.Changed = true;
                }

                // Reports only that the index was valid, not that the point moved.
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Replaces characters with their ASCII equivalents.
        /// </summary>
        /// <param name="text">Text with characters to be replaced.</param>
        /// <returns>Text with ASCII characters as placeholders.</returns>
        public string DecodeText(string text)
        {
            // Null and empty input are returned unchanged; otherwise every placeholder token is
            // turned back into a newline, tab or HTML tag, the reverse of EncodeText.
            string returnValue = text;

            if (!String.IsNullOrEmpty(text))
            {
                // {BOLD} and {BOLDEND} do not overlap as substrings, so replacing the shorter
                // token first does not break the longer one; the same holds for the italic pair.
                returnValue = returnValue.Replace("{CR}", Environment.NewLine);
                returnValue = returnValue.Replace("{TAB}", "\t");
                returnValue = returnValue.Replace("{BR}", "<br />");
                returnValue = returnValue.Replace("{BOLD}", "<b>");
                returnValue = returnValue.Replace("{BOLDEND}", "</b>");
                returnValue = returnValue.Replace("{ITALIC}", "<i>");
                returnValue = returnValue.Replace("{ITALICEND}", "</i>");

                //remove ctrl+A char
                returnValue = returnValue.Replace(((char)1).ToString(), "");

                // Trimming after decoding drops newlines produced by edge {CR} tokens; e.g.
                // "Line1{CR}" decodes to "Line1", so a round trip is not exact at the ends.
                returnValue = returnValue.Trim();
            }
            return returnValue;
        }

        /// <summary>
        /// Replaces ASCII characters for their plaintext equivalents.
        /// </summary>
        /// <param name="text">Text with ASCII characters.</param>
        /// <returns>Plaintext text.</returns>
        public string EncodeText(string text)
        {
            // Null and empty input are returned unchanged; otherwise newlines, tabs and the three
            // HTML tag pairs become brace tokens that DecodeText maps back.
            string returnValue = text;

            if (!String.IsNullOrEmpty(text))
            {
                // Only Environment.NewLine is encoded; a lone line feed that differs from it stays
                // in the text as is.
                returnValue = returnValue.Replace(Environment.NewLine, "{CR}");
                returnValue = returnValue.Replace("\t", "{TAB}");
                returnValue = returnValue.Replace("<br />", "{BR}");
                returnValue = returnValue.Replace("<b>", "{BOLD}");
                returnValue = returnValue.Replace("</b>", "{BOLDEND}");
                returnValue = returnValue.Replace("<i>", "{ITALIC}");
                returnValue = returnValue.Replace("</i>", "{ITALICEND}");
                // Trimming happens after encoding, so leading or trailing newlines and tabs are
                // already tokens and are kept, while edge spaces are removed.
                returnValue = returnValue.Trim();
            }

            return returnValue;
        }

        /// <summary>
        /// Calls each point's own Reset; unlike ClearMeasurementPointData, which calls each point's
        /// Clear.
        /// </summary>
        public void Reset()
        {
            foreach (IWSD9Measurement measurement in this)
                measurement.Reset();
        }

        /// <summary>
        /// Resets points from fromIndex to the end of the list and returns how many were reset;
        /// e.g. fromIndex 3 on 7 points resets 4, and an out-of-range start resets none.
        /// </summary>
        public int Reset(int fromIndex)
        {
            int cnt = 0;

            if (fromIndex >= 0 && fromIndex < this.Count)
            {
                while (fromIndex < this.Count)
                {
                    this[fromIndex].Reset();
                    fromIndex++;
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Reset calibration point measurement data.
        /// </summary>
        public void ClearMeasurementPointData()
        {
            // Calls Clear on every point, keeping the points themselves in the list.
            foreach (IWSD9Measurement measurement in this)
                measurement.Clear();
        }

        /// <summary>
        /// Reset calibration points measurement data from index.
        /// </summary>
        /// <param name="fromIndex">Index from.</param>
        /// <returns>How many measurements was reset.</returns>
        public int ClearMeasurementPointData(int fromIndex)
        {
            // Clears from fromIndex to the last point and returns the count; e.g. fromIndex 5 on 8
            // points clears 3.
            int cnt = 0;

            // A negative or too large start clears nothing and returns 0.
            if (fromIndex >= 0 && fromIndex < this.Count)
            {
                while (fromIndex < this.Count)
                {
                    this[fromIndex].Clear();
                    fromIndex++;
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// 發送量測命令後只對指定index範圍內的量測點作清除動作
        /// </summary>
        /// <param name="fromIndex">Index from.</param>
        /// <param name="toIndex">Index to.</param>
        /// <returns>How many measurements was reset.</returns>
        public int ClearMeasurementPointData(int fromIndex, int toIndex)
        {
            // Both bounds are inclusive positions, so fromIndex 2 and toIndex 4 clear three points
            // and return 3.
            int cnt = 0;
            
            // Nothing is cleared when the range is reversed or runs past the last point; a toIndex
            // equal to Count returns 0 instead of clearing up to the end.
            if(toIndex < fromIndex || toIndex >= this.Count)
                return cnt;

            // A negative fromIndex also returns 0 here, so the loop never reads below position 0.
            if (fromIndex >= 0 && fromIndex <= toIndex)
            {
                for(int i = fromIndex; i <= toIndex; i++)
                {
                    this[i].Clear();
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Find calibration point by index.
        /// </summary>
        /// <param name="id">index</param>
        /// <returns>IWSD9Measurement</returns>
        public IWSD9Measurement GetMeasurementPoint(int id)
        {
            // Matches the point's Index property rather than its position, and returns the first
            // match or null when no point has that Index.
            List<IWSD9Measurement> points = this.Where(measPoint => measPoint.Index == id).ToList();
            if (points.Count > 0)
                return points[0];
            return null;
        }

        /// <summary>
        /// Remove flow factor calibration points.
        /// </summary>
        /// <returns>Number of removed points.</returns>
        public int RemoveFlowFactorCalibrationPoints()
        {
            // Removes every point marked as a flow factor calibration point and returns how many
            // went.
            int cnt = 0;
            // The matches are copied into their own list first, so removing from this list while
            // looping does not disturb the enumeration.
            List<IWSD9Measurement> points = this.Where(point => point.FlowFactorCalibration).ToList();
            if (points.Count > 0)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    // Remove finds the point by the list's equality comparison; the positions
                    // shift after each removal, which is why ReIndex follows.
                    this.Remove(points[i]);
                    cnt++;
                }

                //reindex
                if (cnt > 0)
                    ReIndex();
            }
            return cnt;
        }

        /// <summary>
        /// Load XML calibration file.
        /// </summary>
        /// <param name="fileName">File path.</param>
        /// <returns>Success.</returns>
        public bool Load(string fileName)
        {
            // Every early return below hands back false; because the list is cleared first, a
            // rejected or failed file leaves no points, or only those read before an exception.
            bool result = false;
            if (String.IsNullOrEmpty(fileName))
                return result;

            // XmlDocument.Load throws on a missing file or malformed XML; the catch below turns
            // that into false.
            XmlDocument doc = new XmlDocument();
            try
            {
                // The list is emptied before loading so points from the previous file cannot mix
                // with the new ones.
                this.Clear();
                doc.Load(fileName);

                XmlNode calName = doc.DocumentElement;
                // The root element name must be Calibration, compared case-insensitively; any
                // other root returns false without touching the item list.
                if (!calName.Name.Equals(XKEY_Calibration, StringComparison.CurrentCultureIgnoreCase))
                    return result;

                // The item list is created if missing and emptied before loading, then filled from
                // the whole document with the transmitter's Parent.
                if (this.ItemList == null)
                    this.ItemList = new WSD9ItemList(this);
                this.ItemList.Clear();
                // A failed item list load stops the whole file load with false.
                if (!this.ItemList.Load(this.Transmitter.Parent, doc))
                    return result;

                //optional read item colors
                XmlNode nodeColors = WSD9Xml.GetNode(calName, XKEY_Colors);
                // Default colours are used when the Colors node is missing or its Value attribute
                // is empty.
                bool setupDefaultColors = (nodeColors == null);
                if (nodeColors != null)
                {
                    string sColors = WSD9Xml.GetAttributeValue(nodeColors, XKEY_Value);
                    if (String.IsNullOrEmpty(sColors))
                    {
                        setupDefaultColors = true;
                    }
                    else
                    {
                        // Value holds signed ARGB integers joined by '|', the format written by
                        // Save.
                        string[] tokens = sColors.Split(new char[] { '|' });
                        int indx = 0;
                        foreach (WSD9ItemListElement item in this.ItemList)
                        {
                            // Tokens are assigned to items in order and cycled when there are
                            // fewer tokens than items; e.g. 3 tokens for 5 items give tokens 0, 1,
                            // 2, 0, 1.
                            Color c = Color.FromArgb(WSD9Utility.lsCInt(tokens[indx++]));
                            item.PenColor = c;
                            // The wrap is checked after each use, so indx never exceeds the last
                            // token before the next read.
                            if (indx >= tokens.Length)
                                indx = 0;
                        }
                    }
                }

                //if colors aren't setup, do a setup of some defaults...
                if (setupDefaultColors)
                {
                    // Ten fixed colours, handed out in item order and reused from the start once
                    // all ten are taken; e.g. the eleventh item gets Red again.
                    List<Color> defColor = new List<Color>();
                    defColor.Add(Color.Red);
                    defColor.Add(Color.Green);
                    defColor.Add(Color.Blue);
                    defColor.Add(Color.Pink);
                    defColor.Add(Color.Violet);
                    defColor.Add(Color.Brown);
                    defColor.Add(Color.Cyan);
                    defColor.Add(Color.DarkRed);
                    defColor.Add(Color.DarkGreen);
                    defColor.Add(Color.DarkBlue);

                    // Cycles through the palette the same way the file colours are cycled above.
                    int indx = 0;
                    foreach (WSD9ItemListElement item in this.ItemList)
                    {
                        item.PenColor = defColor[indx++];
                        if (indx >= defColor.Count)
                            indx = 0;
                    }
                }
                
                // A calibration file without a Points node is rejected with false.
                XmlNode xn = WSD9Xml.GetNode(calName, XKEY_Points);
                if (xn==null)
                    return result;

                // Cleared again so only the points of this file are added, one per Point node in
                // document order.
                this.Clear();
                // Each child's Type attribute is compared with a point class's full type name,
                // case-insensitively; a child whose type matches none of the four classes is
                // skipped silently.
                foreach(XmlNode node in xn)
                {
                    string type = WSD9Xml.GetAttributeValue(node, XKEY_Type);

                    // Every point object is built with the transmitter, the shared item list and
                    // this list, then loads its own fields from its node before being appended.
                    if (type.Equals(typeof(WSD9ZeroCalibration).FullName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        WSD9ZeroCalibration zeroCalibration = new WSD9ZeroCalibration(this.Transmitter, this.ItemList, this);
                        zeroCalibration.Load(node);
                        this.Add(zeroCalibration);
                    }
                    else if (type.Equals(typeof(WSD9BatchCalibration).FullName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        WSD9BatchCalibration batched = new WSD9BatchCalibration(this.Transmitter, this.ItemList, this);
                        batched.Load(node);
                        this.Add(batched);
                    }
                    else if (type.Equals(typeof(WSD9BatchUntilFlow).FullName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        WSD9BatchUntilFlow batched = new WSD9BatchUntilFlow(this.Transmitter, this.ItemList, this);
                        batched.Load(node);
                        this.Add(batched);
                    }
                    else if (type.Equals(typeof(WSD9MasterTurbineCalibration).FullName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        WSD9MasterTurbineCalibration mtt = new WSD9MasterTurbineCalibration(this.Transmitter, this.ItemList, this);
                        mtt.Load(node);
                        this.Add(mtt);
                    }
                }
                
                //optional constants
                XmlNode xn2 = WSD9Xml.GetNode(calName, XKEY_Constants);
                // Without a Constants node the work file defaults are applied as a group.
                if (xn2 == null)
                {
                    this.AddMode = WSD9FormEditMeasurement.AddModeEnum.InsertAfterIndex;
                    this.BuoyancyFactor = DEFAULT_BUOYANCY_FACTOR;
                    this.ScaleFactor = DEFAULT_SCALE_FACTOR;
                    this.ErrorDecimals = DEFAULT_ERRORDECIMALS;
                    this.DurationDecimals = DEFAULT_DURATIONDECIMALS;
                    this.CorrectionDecimals = DEFAULT_CORRECTIONDECIMALS;
                    this.AutoSave = DEFAULT_AUTOSAVE;
                    this.GroupedBy = DEFAULT_GROUPEDBY;
                    this.ShowFFCalPoints = DEFAULT_SHOWFFCALPOINTS;
                    this.ShowFinishedPoints = DEFAULT_SHOWFFINISHED_POINTS;
                }
                else
                {
                    // Each attribute below is read separately and falls back to its own default
                    // when missing or empty, so a file with only some constants still loads.
                    string attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_BuoyancyFactor);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.BuoyancyFactor = WSD9Utility.lsCDbl(attrValue);
                    }
                    else
                    {
                        this.BuoyancyFactor = DEFAULT_BUOYANCY_FACTOR;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_ScaleFactor);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.ScaleFactor = WSD9Utility.lsCDbl(attrValue);
                    }
                    else
                    {
                        this.ScaleFactor = DEFAULT_SCALE_FACTOR;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_ErrorDecimals);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.ErrorDecimals = WSD9Utility.lsCInt(attrValue);
                    }
                    else
                    {
                        this.ErrorDecimals = DEFAULT_ERRORDECIMALS;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_DurationDecimals);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.DurationDecimals = WSD9Utility.lsCInt(attrValue);
                    }
                    else
                    {
                        this.DurationDecimals = DEFAULT_DURATIONDECIMALS;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_CorrectionDecimals);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.CorrectionDecimals = WSD9Utility.lsCInt(attrValue);
                    }
                    else
                    {
                        this.CorrectionDecimals = DEFAULT_CORRECTIONDECIMALS;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_AutoSave);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.AutoSave = WSD9Utility.lsCBool(attrValue);
                    }
                    else
                    {
                        this.AutoSave = DEFAULT_AUTOSAVE;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_GroupedBy);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.GroupedBy = attrValue;
                    }
                    else
                    {
                        this.GroupedBy = DEFAULT_GROUPEDBY;
                    }
                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_IsGrouped);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.IsGrouped = WSD9Utility.lsCBool(attrValue);
                    }
                    else
                    {
                        this.IsGrouped = DEFAULT_ISGROUPED;
                    }
                    
                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_ShowFFCalPoints);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.ShowFFCalPoints = WSD9Utility.lsCBool(attrValue);
                    }
                    else
                    {
                        this.ShowFFCalPoints = DEFAULT_SHOWFFCALPOINTS;
                    }

                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_ShowFinishedPoints);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        this.ShowFinishedPoints = WSD9Utility.lsCBool(attrValue);
                    }
                    else
                    {
                        this.ShowFinishedPoints = DEFAULT_SHOWFFINISHED_POINTS;
                    }
                    attrValue = WSD9Xml.GetAttributeValue(xn2, XKEY_AddMode);
                    if (!String.IsNullOrEmpty(attrValue))
                    {
                        // AddMode is stored as its integer value, the form written by Save.
                        int attr = WSD9Utility.lsCInt(attrValue);
                        // Only values between the AddToEnd and InsertAfterIndex integer values are
                        // accepted; any other number falls back to DEFAULT_ADDMODE.
                        if(attr >= (int)WSD9FormEditMeasurement.AddModeEnum.AddToEnd &&
                            attr <= (int)WSD9FormEditMeasurement.AddModeEnum.InsertAfterIndex)
                        {
                            this.AddMode = (WSD9FormEditMeasurement.AddModeEnum)attr;
                        }
                        else
                        {
                            this.AddMode = DEFAULT_ADDMODE;
                        }
                    }
                    else
                    {
                        this.AddMode = DEFAULT_ADDMODE;
                    }
                }

                //optional meter info
                XmlNode xnMeterInfo = WSD9Xml.GetNode(calName, XKEY_MeterInfo);
                // MeterInfo and CalInfo loads run only when their nodes exist; the file load still
                // completes when either is absent.
                if (xnMeterInfo != null)
                {
                    // The section's own Load reads the meter fields from this node.
                    result = this.MeterInfo.Load(xnMeterInfo);
                }

                //optional calibration info
                XmlNode xnCalInfo = WSD9Xml.GetNode(calName, XKEY_CalInfo);
                if (xnCalInfo != null)
                {
                    result = this.CalInfo.Load(xnCalInfo);
                }

                //optional linearization points
                XmlNode xnLinearityPoints = WSD9Xml.GetNode(calName, "LinearizationPoints");
                // Linearization points are created only when that node has exactly 11 children;
                // otherwise LinearizationPoints is set to null, so any previous set is dropped.
                if (xnLinearityPoints != null && xnLinearityPoints.ChildNodes.Count == 11)
                {
                    // Built against this list and loaded from the whole document, then renumbered.
                    this.LinearizationPoints = new WSD9LinearityPoints(this);
                    this.LinearizationPoints.Load(doc);
                    this.LinearizationPoints.ReIndex();
                }
                else
                {
                    this.LinearizationPoints = null;
                }

                //Last, reindex
                ReIndex();
                
                // Changed is cleared before AutoGroup, so any group name that AutoGroup fills in
                // or repairs marks that point, and with it the document, as changed after loading.
                this.Changed = false;
                // Gives points with empty group names a numbered group and repairs doubled number
                // prefixes, in file order.
                AutoGroup();
                this.Untitled = false;
                this.AutoCalState = AutoCalibrationStates.Idle;
                this.AutoCalStateMachine = AutoCalibrationPhases.Idle;
                result = true;
            }
            catch
            {
                // Any exception during loading, including from XmlDocument.Load or a point's Load,
                // ends in false; the exception is not stored in Error as Save does.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Save XML calibration file.
        /// </summary>
        /// <param name="fileName">File path.</param>
        /// <returns>Success.</returns>
        public bool Save(string fileName)
        {
            // Error is reset at the start, so after a call it holds only this save's exception or
            // null.
            bool result = false;

            this.Error = null;
            try
            {
                // Renumbers before writing so each saved point's index matches its position in the
                // file.
                ReIndex();

                XmlDocument doc = WSD9Xml.CreateXmlDocument(XKEY_Calibration);
                XmlNode calName = doc.DocumentElement;

                if (this.ItemList == null)
                    this.ItemList = new WSD9ItemList(this);
                // The item list is written first; if it fails the method returns false and no file
                // is written.
                if (!this.ItemList.Save(doc, true))
                    return result;

                //optional colors
                XmlNode nodeColors = WSD9Xml.CreateNode(calName, XKEY_Colors);
                // Builds the '|' separated signed ARGB list, one entry per item in item order;
                // e.g. two items give "-65536|-16744448", which Load splits back.
                StringBuilder sb = new StringBuilder();
                foreach(WSD9ItemListElement item in this.ItemList)
                {
                    if (sb.Length == 0)
                        sb.Append(item.PenColor.ToArgb().ToString());
                    else
                        sb.AppendFormat("|{0}", item.PenColor.ToArgb().ToString());
                }
                // The joined string is stored as the Value attribute of Colors, where Load looks
                // for it.
                WSD9Xml.CreateAttribute(nodeColors, XKEY_Value, sb.ToString());
                                
                XmlNode xn = WSD9Xml.CreateNode(calName, XKEY_Points);
                if (xn == null)
                    return result;

                // Each point writes itself into its own Point child, in list order.
                foreach (IWSD9Measurement point in this)
                {
                    XmlNode node = WSD9Xml.CreateNode(xn, XKEY_Point);
                    point.Save(node);
                }

                //optional constants
                XmlNode xn2 = WSD9Xml.CreateNode(calName, XKEY_Constants);
                // Numbers are written with ToString and read back in Load through WSD9Utility's
                // conversion helpers.
                WSD9Xml.CreateAttribute(xn2, XKEY_BuoyancyFactor, this.BuoyancyFactor.ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_ScaleFactor, this.ScaleFactor.ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_ErrorDecimals, this.ErrorDecimals.ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_DurationDecimals, this.DurationDecimals.ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_CorrectionDecimals, this.CorrectionDecimals.ToString());
                // Boolean constants are stored as integers through lsCBoolToInt and parsed back
                // with lsCBool on load.
                WSD9Xml.CreateAttribute(xn2, XKEY_AutoSave, WSD9Utility.lsCBoolToInt(this.AutoSave).ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_GroupedBy, this.GroupedBy);
                WSD9Xml.CreateAttribute(xn2, XKEY_IsGrouped, WSD9Utility.lsCBoolToInt(this.IsGrouped).ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_ShowFFCalPoints, WSD9Utility.lsCBoolToInt(this.ShowFFCalPoints).ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_ShowFinishedPoints, WSD9Utility.lsCBoolToInt(this.ShowFinishedPoints).ToString());
                WSD9Xml.CreateAttribute(xn2, XKEY_AddMode, ((int)this.AddMode).ToString());
                // The flag is set before the MeterInfo and CalInfo saves so their results can be
                // combined with &=.
                result = true;
                
                //optional meter info
                XmlNode nMeterInfo = WSD9Xml.CreateNode(calName, XKEY_MeterInfo);
                if (nMeterInfo != null)
                {
                    // The combined flag is replaced by true once the document is written to disk,
                    // so a false section save does not change the returned value.
                    result &= this.MeterInfo.Save(nMeterInfo);
                }

                //optional calibration info
                XmlNode xnCalInfo = WSD9Xml.CreateNode(calName, XKEY_CalInfo);
                if (xnCalInfo != null)
                {
                    result &= this.CalInfo.Save(xnCalInfo);
                }

                //optional linearization
                if (this.LinearizationPoints != null)
                {
                    // Linearization points write into the whole document only when a set exists.
                    this.LinearizationPoints.Save(doc);
                }

                //Save to specified XML file path
                doc.Save(fileName);

                // Changed and Untitled are cleared only after XmlDocument.Save succeeds; a failed
                // write keeps the document marked as changed.
                this.Changed = false;
                this.Untitled = false;
                result = true;
            }
            catch (Exception exception2)
            {
                // The exception is kept in Error for the caller and the method returns false.
                this.Error = exception2;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Automatically group claibration points by layout.
        /// </summary>
        /// <returns>Success.</returns>
        public bool AutoGroup()
        {
            // Numbers groups by the order of point types: leading zero points, then batch-type
            // points, then trailing zero points.
            bool result = false;

            // The phase only moves forward: StartZeroCalibration, then Batching at the first
            // batch-type point, then EndZeroCalibration at the next zero point.
            WSD9Measurements.MeasurementTypeEnum type = WSD9Measurements.MeasurementTypeEnum.StartZeroCalibration;
            // Group numbers start at 1 and increase by one at each phase change.
            int groupIndex = 1;
            foreach (IWSD9Measurement point in this)
            {
                //fix up existing group name
                string fixedName = FixGroupName(point.GroupName);
                // A name that FixGroupName shortens is stored back and the point marked changed.
                if (!fixedName.Equals(point.GroupName))
                {
                    point.GroupName = fixedName;
                    point.Changed = true;
                }

                // Only points without a group name get a generated one, and only these points can
                // move the phase forward; points with names are skipped by the switch.
                if (String.IsNullOrEmpty(point.GroupName))
                {
                    point.Changed = true;

                    //determine group name
                    switch (type)
                    {
                        // E.g. with unnamed points Zero, Zero, Batch, Batch, Zero the names become
                        // group 1 start-zero twice, group 2 normal twice, then group 3 end-zero.
                        case WSD9Measurements.MeasurementTypeEnum.StartZeroCalibration:
                            {
                                if (point.GetType() == typeof(WSD9ZeroCalibration))
                                {
                                    point.GroupName = String.Format("{0:D}. {1}", groupIndex, Localizer.GetText(WSD9Measurements.HSEC_CALIBRATOR, HKEY_GroupNameStartZeroCal));
                                    break;
                                }
                                else if (point.GetType() == typeof(WSD9BatchCalibration) ||
                                        point.GetType() == typeof(WSD9BatchUntilFlow) ||
                                        point.GetType() == typeof(WSD9MasterTurbineCalibration))
                                {
                                    // The first batch-type point closes the start zero group and
                                    // opens group 2; a point of any other type leaves its name
                                    // empty here.
                                    type = WSD9Measurements.MeasurementTypeEnum.Batching;
                                    groupIndex++;
                                    point.GroupName = String.Format("{0:D}. {1}", groupIndex, Localizer.GetText(WSD9Measurements.HSEC_CALIBRATOR, HKEY_GroupNameNormalCal));
                                    break;
                                }
                            }
                            break;
                        case WSD9Measurements.MeasurementTypeEnum.Batching:
                            {
                                // A zero point after the batch points starts the end zero group
                                // with the next number.
                                if (point.GetType() == typeof(WSD9ZeroCalibration))
                                {
                                    type = WSD9Measurements.MeasurementTypeEnum.EndZeroCalibration;
                                    groupIndex++;
                                    point.GroupName = String.Format("{0:D}. {1}", groupIndex, Localizer.GetText(WSD9Measurements.HSEC_CALIBRATOR, HKEY_GroupNameEndZeroCal));
                                    break;
                                }
                                else if (point.GetType() == typeof(WSD9BatchCalibration) ||
                                        point.GetType() == typeof(WSD9BatchUntilFlow) ||
                                        point.GetType() == typeof(WSD9MasterTurbineCalibration))
                                {
                                    point.GroupName = String.Format("{0:D}. {1}", groupIndex, Localizer.GetText(WSD9Measurements.HSEC_CALIBRATOR, HKEY_GroupNameNormalCal));
                                    break;
                                }
                            }
                            break;
                        // Once in the end phase, every later unnamed point joins the end zero
                        // group, whatever its type.
                        case WSD9Measurements.MeasurementTypeEnum.EndZeroCalibration:
                            {
                                // The label reuses the current group number, so all end points
                                // share one group.
                                point.GroupName = point.GroupName = String.Format("{0:D}. {1}", groupIndex, Localizer.GetText(WSD9Measurements.HSEC_CALIBRATOR, HKEY_GroupNameEndZeroCal));
                                break;
                            }
                        // NotSpecified points get the not-grouped label without a number.
                        case WSD9Measurements.MeasurementTypeEnum.NotSpecified:
                            point.GroupName = Localizer.GetText(WSD9Measurements.HSEC_CALIBRATOR, HKEY_GroupNameNotGrouped);
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fix calibration point grouping.
        /// </summary>
        /// <param name="groupName">Grouping description (index + description).</param>
        /// <returns>Success.</returns>
        public string FixGroupName(string groupName)
        {
            // Null and empty names become an empty string, so callers can test the result with
            // IsNullOrEmpty.
            string fixedName = String.Empty;

            if(String.IsNullOrEmpty(groupName))
                return fixedName;

            // Splits on ". " so a name with a doubled number prefix can be reduced to its first
            // number and its text.
            string[] tokens = groupName.Split(new string[] { ". " }, StringSplitOptions.None);
            if (tokens.Length >= 3)
            {
                // With three or more parts the second part is dropped; e.g. "1. 2. Normal" becomes
                // "1. Normal", and parts after the third are dropped as well.
                fixedName = String.Format("{0}. {1}", tokens[0], tokens[2]);
            }
            else
            {
                // Names with fewer than three parts, such as "2. Normal", are returned unchanged.
                fixedName = groupName;
            }

            return fixedName;
        }

        /// <summary>
        /// 取得最佳浪量因數
        /// </summary>
        /// <returns>浪量因數</returns>
        public double GetRealFlowFactor()
        {
            // The meter's current flow factor becomes the start value, which the tally puts aside
            // instead of counting.
            WSD9Measurements.FlowFactorRecords ffRecords = new WSD9Measurements.FlowFactorRecords(this.MeterInfo.FlowFactor.Value);
            if (!AnalyzeFlowFactors(ffRecords))
            {
                // The retry runs only when no factor was counted and the first rejected factor
                // equals the start value, that is, the points only repeated the meter's current
                // factor.
                if (ffRecords.Count == 0 &&
                    ffRecords.RejectedFlowFactors.Count > 0 &&
                    ffRecords.StartFlowFactor == ffRecords.RejectedFlowFactors[0])
                {
                    // The start is moved to 10000.0, or to the sensor table's flow factor for
                    // MeterInfo.SensorSize when found, so the previously rejected factors can now
                    // be counted.
                    ffRecords.StartFlowFactor = 10000.0;
                    RCSSensorSize size = SensorSizes.GetSensor(this.MeterInfo.SensorSize);
                    if (size != null)
                        ffRecords.StartFlowFactor = size.FlowFactor.Value;
                    // E.g. meter factor 1.0 and three finished points all at 1.0: the first pass
                    // rejects all three; after the start moves, the second pass counts 1.0 three
                    // times.
                    AnalyzeFlowFactors(ffRecords);
                }
            }
            // Returns the most frequent counted factor, or 0.0 when nothing was counted.
            return ffRecords.GetFlowFactor();
        }

        /// <summary>
        /// Tallies the flow factors of finished or ready batch-type points into ffRecords and
        /// returns whether at least one was counted.
        /// </summary>
        private bool AnalyzeFlowFactors(WSD9Measurements.FlowFactorRecords ffRecords)
        {
            bool success = false;

            if (ffRecords == null)
                return success;
            
            // Rejected factors are cleared each pass, but counted records are not, so the retry in
            // GetRealFlowFactor adds to an already empty tally.
            ffRecords.RejectedFlowFactors.Clear();
            foreach (IWSD9Measurement point in this)
            {
                bool isBatchItem = false;

                // Only points in Finished or Ready state contribute.
                if (point.State == MeasurementStateEnum.Finished || point.State == MeasurementStateEnum.Ready)
                {
                    if (point.GetType() == typeof(WSD9BatchCalibration))
                        isBatchItem = true;
                    else if (point.GetType() == typeof(WSD9BatchUntilFlow))
                        isBatchItem = true;
                    else if (point.GetType() == typeof(WSD9MasterTurbineCalibration))
                        isBatchItem = true;

                    // Flow factor calibration points are left out; only exact types are matched,
                    // so a subclass of these point types is not counted.
                    if (isBatchItem && !point.FlowFactorCalibration)
                    {
                        ffRecords.Add(point.FlowFactor);
                    }
                }
            }
            // Factors equal to 0.0 or to the start value are not counted, so a pass can see points
            // and still return false.
            success = ffRecords.Count > 0;
            return success;
        }

        /// <summary>
        /// Load sensor table from all available sources.
        /// </summary>
        /// <returns>Success.</returns>
        private bool LoadSensorSizeTable()
        {
            // Returns true when the table loaded from rcsSizeTable.xml in the configuration
            // folder, false when defaults had to be created.
            bool result = false;

            // Reads Transmitter.Settings, so the transmitter passed to the constructor must
            // already carry its settings.
            string sensorSizeFile = Path.Combine(Transmitter.Settings.AppFolderConfiguration, "rcsSizeTable.xml");
            SensorSizes = new RCSSensorSizes(this.Transmitter);
            if (SensorSizes.Load(sensorSizeFile))
            {
                result = true;
            }
            else
            {
                // On a failed load the default sizes are created and written to the same file, so
                // the next load can read them.
                SensorSizes.CreateDefaultSizes();
                SensorSizes.Save(sensorSizeFile);
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Get average zero calibration phase statistics from selected calibration phase.
        /// </summary>
        /// <param name="fromIndex">Start index.</param>
        /// <param name="toIndex">End index.</param>
        /// <returns></returns>
        public WSD9Statistics GetAverageZeroPhaseStatistics(int fromIndex, int toIndex)
        {
            // Averages the meter zero of ready zero calibration points flagged as new data whose
            // Index lies within fromIndex to toIndex inclusive.
            WSD9Statistics stats = new WSD9Statistics();

            // Each matching point contributes its MeterZero value as one sample.
            foreach (IWSD9Measurement point in GetFinishedNewZeroCalibrationPoints(fromIndex, toIndex))
            {
                stats.Add(point.MeterZero);
            }
            // Finish is called only with at least one sample; with none, the statistics object is
            // returned without it.
            if (stats.Samples.Count > 0)
                stats.Finish();

            return stats;
        }
        
        /// <summary>
        /// Ready zero calibration points with NewData set and an Index inside the inclusive range;
        /// the filter uses the Index property, not the position.
        /// </summary>
        private List<IWSD9Measurement> GetFinishedNewZeroCalibrationPoints(int fromIndex, int toIndex)
        {
            return this.Where(mPoint => mPoint.GetType() == typeof(WSD9ZeroCalibration) &&
                                        mPoint.Index >= fromIndex &&
                                        mPoint.Index <= toIndex &&
                                        mPoint.State == MeasurementStateEnum.Ready &&
                                        mPoint.NewData).ToList();
        }

        /// <summary>
        /// Same filter as GetFinishedNewZeroCalibrationPoints without the NewData condition.
        /// </summary>
        private List<IWSD9Measurement> GetFinishedZeroCalibrationPoints(int fromIndex, int toIndex)
        {
            return this.Where(mPoint => mPoint.GetType() == typeof(WSD9ZeroCalibration) &&
                                        mPoint.Index >= fromIndex &&
                                        mPoint.Index <= toIndex &&
                                        mPoint.State == MeasurementStateEnum.Ready).ToList();
        }
        
        /// <summary>
        /// Remove measurement point new data flag.
        /// </summary>
        /// <param name="fromIndex">Start index</param>
        /// <param name="toIndex">End index.</param>
        /// <returns>Removed new data flags count.</returns>
        public int RemoveMeasurementPointsNewDataFlag(int fromIndex, int toIndex)
        {
            // Uses the same filter as GetAverageZeroPhaseStatistics, so called with the same range
            // it clears the flags of exactly the points that average used.
            int result = 0;

            // The filter already requires NewData, so each returned point is cleared and counted
            // once.
            foreach (IWSD9Measurement point in GetFinishedNewZeroCalibrationPoints(fromIndex, toIndex))
            {
                if (point.NewData)
                {
                    point.NewData = false;
                    result = result + 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Calculate zero phase shift.
        /// </summary>
        /// <returns>Zero phase shift value.</returns>
        public double CalculateZeroPhaseShift()
        {
            // NaN is returned when either the leading or the trailing run of ready zero points is
            // empty.
            double result = Double.NaN;

            WSD9Statistics statStart = new WSD9Statistics();
            WSD9Statistics statEnd = new WSD9Statistics();
            
            // Records the Index of the first point that ends the leading run of ready zero points;
            // the backward scan stops at this Index.
            int endZeroPoint = 0;
            // Walks from the front and stops at the first point that is not a ready zero
            // calibration point.
            foreach (IWSD9Measurement point in this)
            {
                if (point.GetType() == typeof(WSD9ZeroCalibration) &&
                    point.State == MeasurementStateEnum.Ready)
                {
                    statStart.Add(point.MeterZero);
                }
                else
                {
                    // If every point is a ready zero point the loop never breaks, endZeroPoint
                    // stays 0, and the backward scan reads the same points.
                    endZeroPoint = point.Index;
                    break;
                }
            }

            // The end run is searched only when the leading run had at least one sample.
            if (statStart.Samples.Count > 0)
            {
                statStart.Finish();

                // Walks back from the last point while points are ready zero calibrations, never
                // going below the first non-zero point found above.
                for (int i = (this.Count - 1); i >= endZeroPoint; i--)
                {
                    IWSD9Measurement point = this[i];
                    if (point.GetType() == typeof(WSD9ZeroCalibration) &&
                        point.State == MeasurementStateEnum.Ready)
                    {
                        statEnd.Add(point.MeterZero);
                    }
                    else
                    {
                        // The first other point ends the trailing run, so zero points in the
                        // middle of the list are not used.
                        break;
                    }
                }
                // Both runs need samples before the shift is computed.
                if (statEnd.Samples.Count > 0)
                {
                    statEnd.Finish();
                    // Start average minus end average; e.g. start zeros 0.02 and 0.04 (average
                    // 0.03) and one end zero 0.01 give 0.02.
                    result = statStart.Average - statEnd.Average;
                }
            }

            return result;
        }

        #region class FlowFactorRecord
        /// <summary>
        /// One distinct flow factor value and how many finished points reported it.
        /// </summary>
        private class FlowFactorRecord
        {
            public double Value { get; set; }
            public int Count { get; set; }

            /// <summary>
            /// The empty record starts with value 0.0 and count 0.
            /// </summary>
            public FlowFactorRecord()
            {
                this.Value = 0.0;
                this.Count = 0;
            }

            /// <summary>
            /// A record made from a value counts that first occurrence, so Count starts at 1.
            /// </summary>
            public FlowFactorRecord(double value)
            {
                this.Value = value;
                this.Count = 1;
            }
        }
        #endregion class FlowFactorRecord

        #region class FlowFactorRecords
        /// <summary>
        /// Tally of flow factors read from finished batch points; the start factor is kept apart in
        /// RejectedFlowFactors so the meter's current value cannot outvote new results.
        /// </summary>
        private class FlowFactorRecords : List<WSD9Measurements.FlowFactorRecord>
        {
            /// <summary>
            /// The start factor given here decides which values Add puts aside instead of counting.
            /// </summary>
            public FlowFactorRecords(double startFlowFactor)
            {
                this.StartFlowFactor = startFlowFactor;
                this.RejectedFlowFactors = new List<double>();
            }

            /// <summary>
            /// Set again by GetRealFlowFactor before its second pass.
            /// </summary>
            public double StartFlowFactor { get; set; }
            /// <summary>
            /// Every value equal to StartFlowFactor, in the order seen; AnalyzeFlowFactors clears
            /// it at the start of each pass.
            /// </summary>
            public List<double> RejectedFlowFactors { get; set; }

            /// <summary>
            /// 將浪量因數記錄紀到集合中
            /// </summary>
            /// <param name="value">浪量因數數值</param>
            /// <returns>紀錄數</returns>
            public WSD9Measurements.FlowFactorRecord Add(double value)
            {
                // A factor of exactly 0.0 is ignored and null returned, so unset values never
                // count.
                if (value == 0.0)
                    return null;

                // Factors equal to the start value go to RejectedFlowFactors and are not tallied.
                if (value == this.StartFlowFactor)
                {
                    this.RejectedFlowFactors.Add(value);
                    return null;
                }

                WSD9Measurements.FlowFactorRecord record = null;
                // Values match only when exactly equal as doubles, so 1.0 and 1.0000001 make two
                // records.
                List<WSD9Measurements.FlowFactorRecord> records = this.Where(r => r.Value == value).ToList();
                if (records.Count == 0)
                {
                    record = new WSD9Measurements.FlowFactorRecord(value);
                    this.Add(record);
                }
                else
                {
                    record = records[0];
                    // A repeated value raises the existing record's count instead of adding a
                    // second record.
                    record.Count = record.Count + 1;
                }
                return record;
            }

            /// <summary>
            /// 取得最佳浪量因數數值
            /// </summary>
            /// <returns>浪量因數數值</returns>
            public double GetFlowFactor()
            {
                // Picks the record with the highest Count; on a tie the earlier record is kept,
                // since only a strictly larger count replaces it.
                WSD9Measurements.FlowFactorRecord best = null;
                foreach (WSD9Measurements.FlowFactorRecord record in this)
                {
                    // The first record becomes the initial best before any count comparison.
                    if (best == null)
                    {
                        best = record;
                        continue;
                    }

                    // Records with value 0.0 cannot replace the best; Add never creates such
                    // records.
                    if (record.Value == 0.0)
                    {
                        continue;
                    }

                    // E.g. records 1.02 with count 2 and 1.05 with count 3 give 1.05.
                    if (record.Count > best.Count)
                    {
                        best = record;
                    }
                }
                if (best != null)
                    return best.Value;
                // No records yields 0.0.
                return 0.0;
            }
        }
        #endregion class FlowFactorRecords
        
        #region internal properties
        /// <summary>
        /// Measurement point list item list.
        /// </summary>
        public WSD9ItemList ItemList { get; set; }

        /// <summary>
        /// Transmitter object reference.
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// Last work file name (path).
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Document changed indicator.
        /// </summary>
        public bool Changed
        {
            // True when CalInfo, MeterInfo or any point reports a change; the loop stops at the
            // first changed point.
            get
            {
                bool changed = this.CalInfo.Changed || this.MeterInfo.Changed;
                foreach (IWSD9Measurement measurement in this)
                {
                    if (measurement.Changed)
                    {
                        changed = true;
                        break;
                    }
                }
                return changed;
            }
            // Pushes the value to every point, CalInfo and MeterInfo; setting false after Load or
            // Save marks the whole document as unchanged.
            set
            {
                // Points removed from the list are no longer reached by this setter.
                foreach (IWSD9Measurement measurement in this)
                    measurement.Changed = value;
                this.CalInfo.Changed = value;
                this.MeterInfo.Changed = value;
            }
        }
        
        /// <summary>
        /// Calibration file state.
        /// </summary>
        public bool Untitled { get; set; }

        /// <summary>
        /// Localize GUI.
        /// </summary>
        public WSD9Localizer Localizer { get; set; }

        /// <summary>
        /// Application settings.
        /// </summary>
        public WSD9Settings Settings
        {
            // Returns the stored settings object.
            get
            {
                return _settings;
            }
            // Scales is created from the first settings assigned and kept afterwards; later
            // assignments change Settings but leave the existing Scales object.
            set
            {
                _settings = value;

                //init scales object when changing app settings
                if (this.Scales == null)
                    this.Scales = new WSD9Scales(_settings, this.Transmitter);
            }
        }

        /// <summary>
        /// Exception.
        /// </summary>
        public Exception Error { get; set; }
        
        /// <summary>
        /// Filled by LoadSensorSizeTable during construction; GetRealFlowFactor looks up the
        /// meter's sensor size here.
        /// </summary>
        public RCSSensorSizes SensorSizes { get; set; }
        #endregion internal properties

        #region work file constants
        /// <summary>
        /// Buoyancy factor.
        /// </summary>
        public double BuoyancyFactor { get; set; }

        /// <summary>
        /// Scale factor.
        /// </summary>
        public double ScaleFactor { get; set; }

        /// <summary>
        /// Flow error decimal digits.
        /// </summary>
        public int ErrorDecimals { get; set; }
        
        /// <summary>
        /// Calibration phase duratin decimals.
        /// </summary>
        public int DurationDecimals { get; set; }

        /// <summary>
        /// Flow factor correction decimals.
        /// </summary>
        public int CorrectionDecimals { get; set; }

        /// <summary>
        /// Automatically save calibration results into work file.
        /// </summary>
        public bool AutoSave { get; set; }

        /// <summary>
        /// Column name to be grouped by.
        /// </summary>
        public string GroupedBy { get; set; }
        
        /// <summary>
        /// Group calibration points.
        /// </summary>
        public bool IsGrouped { get; set; }
        
        /// <summary>
        /// Display flow factor calibration points.
        /// </summary>
        public bool ShowFFCalPoints { get; set; }
        
        /// <summary>
        /// Display finished calibration points.
        /// </summary>
        public bool ShowFinishedPoints { get; set; }

        /// <summary>
        /// Add mode.
        /// </summary>
        public WSD9FormEditMeasurement.AddModeEnum AddMode { get; set; }

        /// <summary>
        /// Calibration info.
        /// </summary>
        public WSD9CalInfo CalInfo { get; set; }

        /// <summary>
        /// Meter info.
        /// </summary>
        public WSD9MeterInfo MeterInfo { get; set; }
        #endregion work file constants

        #region calibrator properties
        /// <summary>
        /// Created by the Settings setter on first assignment, with the settings and the
        /// transmitter.
        /// </summary>
        public WSD9Scales Scales { get; set; }
        #endregion calibrator properties

        #region measurement variables
        /// <summary>
        /// Automatic calibration state.
        /// </summary>
        public AutoCalibrationStates AutoCalState { get; set; }

        /// <summary>
        /// Automatic calibration phase.
        /// </summary>
        public AutoCalibrationPhases AutoCalStateMachine { get; set; }

        /// <summary>
        /// Measurement point index.
        /// </summary>
        public int Index { get; set; }

        public int FromIndex { get; set; }

        public int ToIndex { get; set; }
        
        public RecalibrationChoices AutoCalMode { get; set; }
        #endregion variables
        
        /// <summary>
        /// The point at position Index, or null when Index is outside the list.
        /// </summary>
        public IWSD9Measurement Current
        {
            get
            {
                // Bounds are checked against the current count, so removing points can turn a
                // valid Index into null.
                if (this.Index >= 0 && this.Index < this.Count)
                    return this[this.Index];
                else
                    return null;
            }
        }
        
        /// <summary>
        /// Index divided by Count, from 0.0 upward; e.g. Index 3 of 12 points gives 0.25, and an
        /// empty list gives 0.0 instead of dividing by zero.
        /// </summary>
        public double Progress
        {
            get
            {
                if (Count == 0)
                    return 0.0;
                else
                    return ((double)Index / (double)Count);
            }
        }

        /// <summary>
        /// True when any point is ready or holds at least one sample.
        /// </summary>
        public bool ContainsData
        {
            get
            {
                // Points still measuring count as data once they have samples, even before they
                // become ready.
                List<IWSD9Measurement> points = this.Where(point => point.State == MeasurementStateEnum.Ready ||
                                                                    point.Samples.Count > 0).ToList();

                return points.Count > 0;
            }
        }

        /// <summary>
        /// First point in list order whose state is Idle, Error or AbortedByUser, or null when
        /// every point is in another state.
        /// </summary>
        public IWSD9Measurement GetFirstNotCalibratedPoint
        {
            get
            {
                IWSD9Measurement point = null;
                // Point order decides the result, so moving points changes which one is returned.
                List<IWSD9Measurement> points = this.Where(p => p.State == MeasurementStateEnum.Idle ||
                                                                p.State == MeasurementStateEnum.Error ||
                                                                p.State == MeasurementStateEnum.AbortedByUser).ToList();
                if (points.Count > 0)
                    point = points[0];

                return point;
            }
        }

        /// <summary>
        /// Linearization points.
        /// </summary>
        public WSD9LinearityPoints LinearizationPoints { get; set; }
    }
}
