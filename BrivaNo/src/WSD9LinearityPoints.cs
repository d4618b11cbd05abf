/*
 * Builds and stores a meter linearization table of up to eleven points derived from calibration
 * measurements. The constructors pick Ready batch calibration measurements sorted by flow rate.
 * Each set point's measurements become one averaged point with a correction factor, and the
 * builder prepends a neutral zero point, then pads the table to eleven points or marks the extra
 * points as not downloaded. Reset builds an evenly spaced neutral table instead. Save writes the
 * downloadable points sorted by phase and trimmed or padded to eleven, under the document's
 * Calibration root, and Load reads them back into the collection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using TelsaVan;

namespace BrivaNo
{
    //------------------------------------------------------------------------
    // A collection of linearization points for WSD9LinearityPoint points.
    //------------------------------------------------------------------------
    public class WSD9LinearityPoints : List<WSD9LinearityPoint>
    {
        //--------------------------------------------------------
        // Private Generic Public Definitions
        //--------------------------------------------------------
        public const int LinearityPointMaximum = 11;

        /// <summary>
        /// Small step added to the previous phase when a padding point would otherwise get a phase
        /// at or below it, keeping the phases rising.
        /// </summary>
        public const double PhaseIncrement = 0.000001;

        // In percents
        public const double DefaultErrorLimit = 0.0025;

        public const bool DefaultUserErrorLimit = false;

        
        //--------------------------------------------------------
        // XML IO Operations Related Definitions
        //--------------------------------------------------------
        public const string XNodeLinearizationPoints = "LinearizationPoints";
        /// <summary>
        /// Attribute and node names used by Save and Load; WSD9LinearityPoint.Save and Load are
        /// handed each point node and fill in the per-point attributes.
        /// </summary>
        public const string XAttrCreatedAt = "CreatedAt";
        public const string XAttrErrorLimit = "ErrorLimit";
        public const string XAttrUseErrorLimit = "UseErrorLimit";

        public const string XNodeLinearizationPoint = "LinearizationPoint";
        public const string XAttrIndex = "Index";
        public const string XAttrDownload = "Download";
        public const string XAttrFlowRate = "FlowRate";
        public const string XAttrFlowError = "FlowError";
        public const string XAttrPhase = "Phase";
        public const string XAttrCorrection = "Correction";
        public const string XAttrIgnore = "Ignore";
        public const string XAttrOffset = "Offset";
        public const string XAttrSlope = "Slope";

        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="measurements"></param>
        /// <param name="errorLimit"></param>
        /// <param name="useErrorLimit"></param>
        public WSD9LinearityPoints(WSD9Measurements measurements, double errorLimit, bool useErrorLimit)
        {
            // 1. Measurements to use in calculating the linearization points
            Measurements = measurements;

            // 2. Error limit to qualify the correction value for user
            ErrorLimit = errorLimit;
            
            // When true, averaged points whose error magnitude is at or below ErrorLimit are left
            // out of the table; see ProcessBatchPoints.
            UseErrorLimit = useErrorLimit;

            // NOTE: sourcePoints are sorted by flowrate
            // 3. Obtain the source points from raw measurements
            SourcePoints = GetBatchCalibrations(Measurements);

            // 4. Create a linearization table
            CreateLinearizationTable(SourcePoints);
        }

        /// <summary>
        /// Constructor with default error limit
        /// </summary>
        /// <param name="measurements"></param>
        public WSD9LinearityPoints(WSD9Measurements measurements)
        {

            // Same steps as the other constructor, with DefaultErrorLimit and the error limit
            // switched off, so every averaged point is kept.
            Measurements = measurements;
            ErrorLimit = DefaultErrorLimit;
            UseErrorLimit = false;

            // NOTE: sourcePoints are sorted by flowrate
            SourcePoints = GetBatchCalibrations(Measurements);

            CreateLinearizationTable(SourcePoints);
        }

        /// <summary>
        /// Create the linearization table from 11 flowsorted points, with decreasing correction series. 
        /// </summary>
        /// <param name="sourcePoints"></param>
        /// <returns></returns>
        private bool CreateLinearizationTable(List<IWSD9Measurement> sourcePoints)
        {
            // The result is true only when at least one point exists after the table has been
            // adjusted.
            bool rval = false;

            this.Clear();
            if (sourcePoints == null && sourcePoints.Count == 0)
                return rval;

            // Remember when table was created
            CreatedAt = DateTime.Now;

            // While not all processed
            while (sourcePoints.Count > 0)
            {
                // Steer clear of exceptions
                // 1. Take first point and its set point
                double setPoint = sourcePoints[0].SetPoint;

                // 2. Obtain all source points of same batch size, in flow ranges with error limit if needed
                List<IWSD9Measurement> sameBatchSizeRangePoints = GetSameBatchMaxPoints(setPoint, sourcePoints);

                // 3. Process the points that satisfied requirements
                if (sameBatchSizeRangePoints.Count > 0)
                {
                    // 3.1 Calculate LinearityPoint
                    WSD9LinearityPoint linearityPoint = ProcessBatchPoints(sameBatchSizeRangePoints, ErrorLimit, UseErrorLimit);
                    // The index is the current count, so ignored points do not use up an index;
                    // the dummy insert later shifts every index by one.
                    linearityPoint.Index = Count;
                    // Points that ProcessBatchPoints flagged as within the error limit are
                    // skipped, but their measurements are still removed below.
                    if (!linearityPoint.Ignore) // in case the flagged for
                        this.Add(linearityPoint);

                    // 3.2 Remove all points of same batch size and flowrate
                    for (int i = 0; i < sameBatchSizeRangePoints.Count; i++)
                        sourcePoints.Remove(sameBatchSizeRangePoints[i]);

                    // The list being emptied is the same list held in SourcePoints, so after
                    // construction SourcePoints is empty and the remaining measurements' Index
                    // values are rewritten in place.
                    for(int i = 0; i < sourcePoints.Count; i++) sourcePoints[i].Index = i;

                }

            }

            // Runs after all groups are processed, so the zero point and padding are added to the
            // final set of averaged points.
            AdjustLinearizationTable();

            rval = (Count > 0);

            return rval;
        }

        private bool AdjustLinearizationTable()
        {
            bool rval = false;

            // Neutral anchor point at phase and flow rate zero with correction 1.0, inserted at
            // the front so real points start at index 1.
            WSD9LinearityPoint dummyNullPoint = new WSD9LinearityPoint
            {
                Correction = 1.0,
                FlowError = 0.0,
                FlowRate = 0.0,
                Phase = 0.0,
                Index = 0,
                Download = true,
                Ignore = false,
                Offset = 0.0,
                Slope = 0.0
            };

            // Align with 6 Point algorithm
            Insert(0, dummyNullPoint);
            // Re-index
            ReIndex();

            // If exceeded 11, remove extras by selecting them for download
            if (Count > LinearityPointMaximum)
            {
                // With more than eleven points none are removed; points at index 11 and above only
                // get Download set to false.
                rval = true;

                SelectAllowedLinearityPoints();
            }
            else
            {
                //  If under, append missing points
                int deltaPoints = LinearityPointMaximum - Count;
                // Example: three averaged points plus the dummy give Count 4, so seven padding
                // points are added to reach eleven.
                if (deltaPoints > 0)
                {
                    double dtMax = CalculateDtMaximum();

                    // The phase step is dtMax divided by eleven; for MaxFlowRate 100 and
                    // FlowFactor 10, dtMax is 10 and the step is about 0.909.
                    double dPhaseIncrement = dtMax / 11.0;
                    double dPhase = 0.0;
                    double dFFCorrection = Measurements.GetRealFlowFactor();

                    for (int i = 0; i < deltaPoints; i++)
                    {
                        WSD9LinearityPoint newPoint = new WSD9LinearityPoint();

                        newPoint.Correction = 1.0;
                        newPoint.FlowError = 0.0;

                        WSD9LinearityPoint prevPoint = this[Count - 1];
                        // Each padding point aims for its index times the step, so with Count 4
                        // the target phase is about 3.636.
                        dPhase = Count * dPhaseIncrement;
                        
                        // If the previous point already lies beyond that target, say at phase 5,
                        // the new point goes just above it at 5.000001 so phases never go
                        // backward.
                        if(prevPoint.Phase > dPhase) {
                            newPoint.Phase = prevPoint.Phase +  PhaseIncrement;
                        } else {
                            newPoint.Phase = dPhase;
                        }

                        // The flow rate is derived with the measurements' real flow factor, not
                        // the meter info flow factor used by Reset.
                        newPoint.FlowRate = newPoint.Phase * dFFCorrection;

                        newPoint.Index = Count;
                        newPoint.Download = true;
                        newPoint.Ignore = false;
                        newPoint.Offset = 0.0;
                        newPoint.Slope = 0.0;

                        this.Add(newPoint);
                        newPoint = null;
                        rval = true;
                    }
                    // After padding the count is exactly eleven, so every point keeps Download set
                    // to true.
                    SelectAllowedLinearityPoints();
                }
            }

            return rval;
        }

        private void SelectAllowedLinearityPoints()
        {
            foreach (WSD9LinearityPoint linearityPoint in this)
            {
                // Indexes 0 through 10 are downloaded, which keeps at most eleven points, the zero
                // point included, marked for the meter.
                if (linearityPoint.Index < LinearityPointMaximum)
                    linearityPoint.Download = true;
                else
                    linearityPoint.Download = false;
            }
        }
        
        
        /// <summary>
         /// TriFlow V5.x Algorithm to Average the points
         /// </summary>
         /// <param name="batchPoints">List with measurement points</param>
         /// <returns></returns>
        private WSD9LinearityPoint ProcessBatchPoints(List<IWSD9Measurement> batchPoints, double errorLimit, bool useErrorLimit)
        {
            // A new point is returned even for empty input, with correction 1.0 and the remaining
            // values left at their defaults.
            WSD9LinearityPoint rval = new WSD9LinearityPoint();

            if (batchPoints == null || batchPoints.Count == 0)
            {
                rval.Correction = 1.0;
                return rval;
            }
            // Working variables
            double averageFlowError = 0;
            double averageFlowRate = 0;
            double averagePhase = 0;
            // Averages run over every point in the group; a point with FlowFactor 0 adds nothing
            // to the phase sum but still counts in the divisor.
            double averageCounter = 0;

            double flowError_T = errorLimit;

            // Calculate averages
            foreach (IWSD9Measurement point in batchPoints)
            {
                averageFlowRate += point.FlowRate;
                averageFlowError += point.ErrorValue;
                if (point.FlowFactor != 0)
                    averagePhase += (point.FlowRate / point.FlowFactor);

                averageCounter++;
            }

            rval.FlowRate = averageFlowRate / averageCounter;
            // Example: flow rates 10 and 12 with FlowFactor 2 give phases 5 and 6, so FlowRate 11
            // and Phase 5.5.
            rval.Phase = averagePhase / averageCounter;
            rval.FlowError = averageFlowError / averageCounter;
            rval.Ignore = false;
            // With errors 0.004 and 0.002 the average is 0.003; above a 0.0025 limit it gives
            // correction 0.997, while an average of 0.002 would set Ignore and correction 1.0.
            if (useErrorLimit)
            {

                // Z8xx calibration has the flags the points that do not meet the error suggestion criterion
                if (Math.Abs(rval.FlowError) > flowError_T)
                    rval.Correction = (1.0 - rval.FlowError);
                else
                {
                    rval.Correction = 1.0;
                    rval.Ignore = true;
                }
            }
            else
            {
                // Without the limit every group is kept, and the correction is one minus the
                // average error.
                rval.Correction = (1.0 - rval.FlowError);
            }

            return rval;
        }

        /// <summary>
        /// TriFlow V5.x Algorithms for flowRates series
        /// </summary>
        /// <param name="batchSize"></param>
        /// <param name="sourcePoints"></param>
        /// <returns></returns>
        private List<IWSD9Measurement> GetSameBatchMaxPoints(double batchSize, List<IWSD9Measurement> sourcePoints)
        {
            List<IWSD9Measurement> rval = new List<IWSD9Measurement>();
            if (sourcePoints == null && sourcePoints.Count == 0)
                return rval;

            // Groups by exact equality of the set point, so points whose set points differ only
            // slightly fall into separate groups.
            rval = sourcePoints.Where(point => point.SetPoint == batchSize).ToList();

            return rval;
        }

        /// <summary>
        /// Get all batch calibrations, excluding batch calibrations with error *** or ? ,
        /// optional condition checks both the flagged for error and 
        /// the same flowrate and batch setpoint. Sorted by FlowRate
        /// </summary>
        /// <param name="measurements"></param>
        /// <returns></returns>
        private List<IWSD9Measurement> GetBatchCalibrations(WSD9Measurements measurements)
        {

            List<IWSD9Measurement> rval = new List<IWSD9Measurement>();
            if (measurements == null)
                return rval;

            // Filtering keeps only Ready calibration points, and ordering by flow rate means
            // CreateLinearizationTable processes set points in order of their lowest-flow
            // measurement.
            rval = measurements.Where(point =>
                                IsBatchCalibration(point) && point.State == MeasurementStateEnum.Ready)
                        .OrderBy(point => point.FlowRate).ToList();

            return rval;

        }

        // Check if a measurement point is a calibration type
        private bool IsBatchCalibration(IWSD9Measurement measurementPoint)
        {
            bool rval = false;

            if (measurementPoint == null)
                return rval;

            // The test compares exact runtime types, so classes derived from these three
            // measurement types do not qualify.
            rval = measurementPoint.GetType() == typeof(WSD9BatchCalibration) ||
                   measurementPoint.GetType() == typeof(WSD9BatchUntilFlow) ||
                   measurementPoint.GetType() == typeof(WSD9MasterTurbineCalibration);

            return rval;
        }

        // Reindex all points in the collection
        public void ReIndex()
        {
            ReIndex(this);
        }

        // Reindex all points in the collection
        public void ReIndex(List<WSD9LinearityPoint> linearityPoints)
        {
            int index = 0;
            if (linearityPoints == null)
                return;

            foreach (WSD9LinearityPoint point in linearityPoints)
            {
                // Indexes start at zero and follow the list's current order.
                point.Index = index++;
            }
        }

        // Traditional TriFlow Signal processing formula
        public double CalculateDtMaximum()
        {
            double rval = 0.0;
            if (Measurements == null)
                return rval;

            // Convert to WSD9 info struct
            double ff = Measurements.MeterInfo.FlowFactor.Value;
            double mfr = Measurements.MeterInfo.MaxFlowRate.Value;

            // Example: MaxFlowRate 100 and FlowFactor 10 give 10; a flow factor of zero, or
            // missing measurements, yields 0, which makes every generated phase 0.
            if (ff != 0.0)
                rval = mfr / ff;
            else
                rval = 0.0;

            return rval;
        }

        // Create a new linearization series from scratch
        public void Reset()
        {
            // This instance method needs Measurements, as the flow rate below reads its meter info
            // flow factor.
            double phaseIncrement = CalculateDtMaximum() / 11;

            this.Clear();
            for (int i = 0; i < LinearityPointMaximum; i++)
            {
                WSD9LinearityPoint newPoint = new WSD9LinearityPoint();

                newPoint.Correction = 1.0;
                newPoint.FlowError = 0.0;
                newPoint.Phase = (double)i * phaseIncrement;
                // Phases run from 0 to ten steps, i.e. ten elevenths of dtMax, and each flow rate
                // is phase times the meter info flow factor.
                newPoint.FlowRate = newPoint.Phase * Measurements.MeterInfo.FlowFactor.Value;
                
                newPoint.Index = Count;
                newPoint.Download = true;
                newPoint.Ignore = false;
                // Reset points use Offset and Slope 1.0, whereas the padding points built
                // elsewhere use 0.0.
                newPoint.Offset = 1.0;
                newPoint.Slope = 1.0;

                Add(newPoint);
                newPoint = null;
            }
        }
        // This function is for testing purposes only
        public void Reset(double phaseIncrement)
        {
            // Same as Reset but with a caller-supplied phase step; Measurements is still needed
            // for the flow rate.
            this.Clear();
            for (int i = 0; i < LinearityPointMaximum; i++)
            {
                WSD9LinearityPoint newPoint = new WSD9LinearityPoint();

                newPoint.Correction = 1.0;
                newPoint.FlowError = 0.0;
                newPoint.Phase = (double)i * phaseIncrement;
                newPoint.FlowRate = newPoint.Phase * Measurements.MeterInfo.FlowFactor.Value;

                newPoint.Index = Count;
                newPoint.Download = true;
                newPoint.Ignore = false;
                newPoint.Offset = 1.0;
                newPoint.Slope = 1.0;

                Add(newPoint);
                newPoint = null;
            }
        }
        
        // Returns count of points in the collection to be downloaded
        public int GetDownloadPointCount()
        {

            // Counts the points that have Download set, regardless of their index.
            return this.Where(point => point.Download).ToList().Count;

        }
        // Align linearization points by phase
        public List<WSD9LinearityPoint> SortPointsByPhase(WSD9LinearityPoints linearityPoints)
        {
            // Returns a new list holding only downloadable points in rising phase order; the point
            // objects are shared with this collection.
            return linearityPoints.Where(linearityPoint => linearityPoint.Download).OrderBy(linearityPoint => linearityPoint.Phase).ToList();
        }
        // Append or Remove adjacent points
        public bool AdjustPoints( List<WSD9LinearityPoint> linearizationPoints)
        {
            bool rval = false;

            if (linearizationPoints == null)
                return rval;

            // Trimming drops the last entries, which after SortPointsByPhase are the highest
            // phases.
            if (linearizationPoints.Count > LinearityPointMaximum)
            {
                if (RemoveExtraPoints(linearizationPoints) > 0)
                {
                    rval = true;
                }
            }
            else
            {
                // Lists with exactly eleven points fall through here and gain nothing, so the
                // result is false.
                if (AppendDummyPoints(linearizationPoints) > 0)
                    rval = true;
            }

            return rval;
        }
        // Append Dummy points to fill the linearity points collection to the maximum
        private int AppendDummyPoints(List<WSD9LinearityPoint> linearizationPoints)
        {
            int rval = 0;
            // Works on the given list, not on this collection, and leaves existing entries'
            // indexes as they are.
            int deltaPoints = LinearityPointMaximum - linearizationPoints.Count;
            if (deltaPoints > 0)
            {
                double dtMax = CalculateDtMaximum();

                double dPhaseIncrement = dtMax / 11.0;
                double dPhase = 0.0;
                double dFFCorrection = Measurements.GetRealFlowFactor();

                for (int i = 0; i < deltaPoints; i++)
                {
                    WSD9LinearityPoint newPoint = new WSD9LinearityPoint();

                    newPoint.Correction = 1.0;
                    newPoint.FlowError = 0.0;

                    // For an empty list there is no previous point, so the first padding point
                    // takes phase 0.
                    WSD9LinearityPoint prevPoint = linearizationPoints.Count > 0 ? linearizationPoints[linearizationPoints.Count - 1] : null;
                    dPhase = linearizationPoints.Count * dPhaseIncrement;
                    
                    // Same rule as in AdjustLinearizationTable: a padding point moves just above a
                    // previous phase that exceeds its target.
                    if(prevPoint != null && prevPoint.Phase > dPhase) {
                        newPoint.Phase = prevPoint.Phase +  PhaseIncrement;
                    } else {
                        newPoint.Phase = dPhase;
                    }

                    newPoint.FlowRate = newPoint.Phase * dFFCorrection;

                    // The index equals the list position where the point is about to be added.
                    newPoint.Index = linearizationPoints.Count;
                    newPoint.Download = true;
                    newPoint.Ignore = false;
                    newPoint.Offset = 0.0;
                    newPoint.Slope = 0.0;

                    linearizationPoints.Add(newPoint);
                    newPoint = null;
                    rval++;
                }
            }
            return rval;
        }
        // Remove extra points that exceeded the settings for linearity
        private int RemoveExtraPoints(List<WSD9LinearityPoint> linearizationPoints)
        {
            int rval = 0;
            if (linearizationPoints == null)
                return rval;

            // Remove extra points
            while (linearizationPoints.Count > LinearityPointMaximum)
            {
                // Removing from the end keeps the earlier points in their order.
                linearizationPoints.RemoveAt(linearizationPoints.Count - 1);
                rval++;
            }
            // Reindexing changes Index on point objects that may also belong to this collection,
            // as they do when called from Save.
            if (rval > 0)
                ReIndex(linearizationPoints);
            return rval;
        }
        //==================================================
        // XML Import/Export Routines
        //==================================================

        // Save to File
        public bool Save(XmlDocument xmlDocument)
        {
            bool rval = false;

            if (xmlDocument == null)
                return rval;

            XmlNode xmlCalibration = xmlDocument.DocumentElement;

            // The root element must be named Calibration, compared case-insensitively; any other
            // root leaves the document unchanged and returns false.
            if (!xmlCalibration.Name.Equals("Calibration", StringComparison.CurrentCultureIgnoreCase))
                return rval;

            // The written list is a phase-sorted, trimmed or padded copy, so points marked not to
            // download are never saved and the collection itself gains no padding points.
            List<WSD9LinearityPoint> linearLizationPoints = SortPointsByPhase(this);
            AdjustPoints(linearLizationPoints);

            // LinearizationPoints
            XmlNode linearityPointsNode = WSD9Xml.CreateNode(xmlCalibration, XNodeLinearizationPoints);
            if (linearityPointsNode != null)
            {
                // CreatedAt is stored as an OLE Automation date number, which Load converts back
                // with FromOADate.
                WSD9Xml.CreateAttribute(linearityPointsNode, XAttrCreatedAt, CreatedAt.ToOADate().ToString());
                WSD9Xml.CreateAttribute(linearityPointsNode, XAttrErrorLimit, ErrorLimit.ToString());
                WSD9Xml.CreateAttribute(linearityPointsNode, XAttrUseErrorLimit, UseErrorLimit.ToString());

                foreach (WSD9LinearityPoint linearityPoint in linearLizationPoints)
                {
                    XmlNode linearityPointNode = WSD9Xml.CreateNode(linearityPointsNode, XNodeLinearizationPoint);
                    linearityPoint.Save(linearityPointNode);
                }
            }

            // True here means only that the root matched; it stays true even if the points node
            // could not be created.
            rval = true;

            return rval;
        }

        // Load from File
        public bool Load(XmlDocument xmlDocument)
        {
            bool rval = false;

            if (xmlDocument == null)
                return rval;

            XmlNode xmlCalibration = xmlDocument.DocumentElement;

            if (!xmlCalibration.Name.Equals("Calibration", StringComparison.CurrentCultureIgnoreCase))
                return rval;

            XmlNode linearityPointsNode = WSD9Xml.GetNode(xmlCalibration, XNodeLinearizationPoints);
            // The collection is cleared only after both the root and the points node are found, so
            // a file without them leaves the current points intact.
            if (linearityPointsNode == null)
                return rval;

            // CAREFUL: Loaded when meter is connected, not to overwrite the meter points
            this.Clear();

            // Get the CreatedAt time
            string value = WSD9Xml.GetAttributeValue(linearityPointsNode, XAttrCreatedAt);
            // Blank or missing attributes keep the current CreatedAt, ErrorLimit and UseErrorLimit
            // values.
            if (!string.IsNullOrWhiteSpace(value))
                CreatedAt = DateTime.FromOADate(WSD9Utility.lsCDbl(value));

            // Get the ErrorLimit
            value = WSD9Xml.GetAttributeValue(linearityPointsNode, XAttrErrorLimit);
            if (!string.IsNullOrWhiteSpace(value))
                ErrorLimit = WSD9Utility.lsCDbl(value);

            // Get the useErrorLimit
            value = WSD9Xml.GetAttributeValue(linearityPointsNode, XAttrUseErrorLimit);
            if (!string.IsNullOrWhiteSpace(value))
                UseErrorLimit = WSD9Utility.lsCBool(value);

            // Every child node is handed to a new point, and only those whose Load succeeds are
            // added; indexes come from the file, not from the order here.
            foreach (XmlNode linearityPointNode in linearityPointsNode)
            {
                WSD9LinearityPoint linearityPoint = new WSD9LinearityPoint();
                if (linearityPoint.Load(linearityPointNode))
                    Add(linearityPoint);
            }

            // Returns true whenever the points node exists, even if no point loaded; Measurements
            // and SourcePoints are not touched.
            rval = true;

            return rval;
        }


        //--------------------------------------------------
        // Public Properties
        //--------------------------------------------------
        
        // The Measurements that were used to calculate the points
        public WSD9Measurements Measurements { get; private set; }
        
        /// <summary>
        /// Compared against the absolute average flow error when UseErrorLimit is true; changing it
        /// later does not rebuild the table.
        /// </summary>
        public double ErrorLimit { get; set; }
        
        public bool UseErrorLimit { get; set; }
        
        /// <summary>
        /// Filled by the constructors with the filtered, flow-sorted measurements and then emptied
        /// while the table is built.
        /// </summary>
        public List<IWSD9Measurement> SourcePoints { get; set; }

        /// <summary>
        /// Set when a table is built from measurements or read from a file; Reset does not change
        /// it.
        /// </summary>
        public DateTime CreatedAt { get; private set; }

    }
}
