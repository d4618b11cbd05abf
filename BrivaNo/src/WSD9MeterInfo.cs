using System;
using System.Windows.Forms;
using System.Xml;

using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Containter for Meter Info.
    /// </summary>
    public class WSD9MeterInfo
    {
        // ***************************************************************************************************
        //
        //  Defines:
        //

        // Default for Meter Factor
        private const int DEFDIM_MeterFactor = 7;
        private const int DEFUNIT_MeterFactor = 0;
        private const int DEFDEC_MeterFactor = 2;
        private const double DEFVAL_MeterFactor = 1d;

        // Default for Flow Factor
        private const int DEFDIM_FlowFactor = 7;
        private const int DEFUNIT_FlowFactor = 0;
        private const int DEFDEC_FlowFactor = 2;
        private const double DEFVAL_FlowFactor = 10000d;

        // Default for Diameter
        private const int DEFDIM_Diameter = 18;
        private const int DEFUNIT_Diameter = 0;
        private const int DEFDEC_Diameter = 2;
        private const double DEFVAL_Diameter = 5d;

        // Default for Pressure Limit
        private const int DEFDIM_PressureLimit = 19;
        private const int DEFUNIT_PressureLimit = 0;
        private const int DEFDEC_PressureLimit = 2;
        private const double DEFVAL_PressureLimit = 100d;

        // Default for Density Alpha
        private const int DEFDIM_DensityA = 7;
        private const int DEFUNIT_DensityA = 0;
        private const int DEFDEC_DensityA = 3;
        private const double DEFVAL_DensityA = -4.3346d;

        // Default for Density Beta
        private const int DEFDIM_DensityB = 7;
        private const int DEFUNIT_DensityB = 0;
        private const int DEFDEC_DensityB = 3;
        private const double DEFVAL_DensityB = 58282.5d;

        // Default for Minimum Mass Flow rate
        private const int DEFDIM_MassFlow = 6;
        private const int DEFUNIT_MassFlow = 2;
        private const int DEFDEC_MassFlow = 2;
        private const double DEFVAL_MassFlowMin = 0.1d;

        // Default for Maxium Mass Flow rate
        private const double DEFVAL_MassFlowMax = 1d;

        // Default for Error Limit
        private const int DEFDIM_ErrorLimit = 11;
        private const int DEFUNIT_ErrorLimit = 1;
        private const int DEFDEC_ErrorLimit = 2;
        private const double DEFVAL_ErrorLimit = 0.001d;

        // Default for Zero Stability Error Limit
        private const int DEFDIM_ZeroStabilityErrorLimit = 11;
        private const int DEFUNIT_ZeroStability = 1;
        private const int DEFDEC_ZeroStability = 2;
        private const double DEFVAL_ZeroStability = 0.0005d;

        // Default texts used for the transmitter
        private const string txtTxmProductName = "Northwind Coriolis Transmitter";
        private const string txtProductCode = "RCT-1000";
        private const string txtBadgerMeter = "Northwind Instruments";

        // Default product name of the sensor
        private const string txtSensorProductName = "Northwind Coriolis Sensor";        // Equivalent to the ProductName
        
        // Default for showing flow units in the error graph
        private const bool DEFVAL_FlowUnitsInErrorGraph = false;

        /// <summary>
        /// Constructor of the WSD9MeterInfo class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="transmitter"></param>
        public WSD9MeterInfo(WSD9Measurements parent, TelsaVan.IWSD9Transmitter transmitter)
        {
            // The parent supplies the text encoding and decoding and the sensor size table used in
            // Load and Save, so it must be set before either is called.
            this.Parent = parent;
            this.Transmitter = transmitter;

            // A freshly built instance counts as unsaved until Load or Save clears this flag.
            this.Changed = true;
            this.ErrorText = string.Empty;

            this.ProductName = WSD9MeterInfo.txtSensorProductName;
            this.ProductCode = string.Empty;
            this.SerialNumber = string.Empty;
            this.Vendor = WSD9MeterInfo.txtBadgerMeter;
            this.Note = string.Empty;

            // Each value is bound to the transmitter so that its dimension and unit indices can be
            // resolved to unit names and conversion factors later.
            this.MeterFactor = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_MeterFactor, WSD9MeterInfo.DEFUNIT_MeterFactor, WSD9MeterInfo.DEFDEC_MeterFactor, WSD9MeterInfo.DEFVAL_MeterFactor);

            // Values defined for a Coriolis Transmitter
            this.MinFlowRate = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_MassFlow, WSD9MeterInfo.DEFUNIT_MassFlow, WSD9MeterInfo.DEFDEC_MassFlow, WSD9MeterInfo.DEFVAL_MassFlowMin);
            this.MaxFlowRate = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_MassFlow, WSD9MeterInfo.DEFUNIT_MassFlow, WSD9MeterInfo.DEFDEC_MassFlow, WSD9MeterInfo.DEFVAL_MassFlowMax);
            this.FlowFactor = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_FlowFactor, WSD9MeterInfo.DEFUNIT_FlowFactor, WSD9MeterInfo.DEFDEC_FlowFactor, WSD9MeterInfo.DEFVAL_FlowFactor);
            this.Diameter = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_Diameter, WSD9MeterInfo.DEFUNIT_Diameter, WSD9MeterInfo.DEFDEC_Diameter, WSD9MeterInfo.DEFVAL_Diameter);
            this.PressureLimit = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_PressureLimit, WSD9MeterInfo.DEFUNIT_PressureLimit, WSD9MeterInfo.DEFDEC_PressureLimit, WSD9MeterInfo.DEFVAL_PressureLimit);
            this.DensityAlpha = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_DensityA, WSD9MeterInfo.DEFUNIT_DensityA, WSD9MeterInfo.DEFDEC_DensityA, WSD9MeterInfo.DEFVAL_DensityA);
            this.DensityBeta = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_DensityB, WSD9MeterInfo.DEFUNIT_DensityB, WSD9MeterInfo.DEFDEC_DensityB, WSD9MeterInfo.DEFVAL_DensityB);
            this.ErrorLimit = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_ErrorLimit, WSD9MeterInfo.DEFUNIT_ErrorLimit, WSD9MeterInfo.DEFDEC_ErrorLimit, WSD9MeterInfo.DEFVAL_ErrorLimit);
            // Files without a ZeroStabilityErrorLimit node keep this default, because Load only
            // reads that node when it is present.
            this.ZeroStabilityErrorLimit = new WSD9FPValue(this.Transmitter, WSD9MeterInfo.DEFDIM_ZeroStabilityErrorLimit, WSD9MeterInfo.DEFUNIT_ZeroStability, WSD9MeterInfo.DEFDEC_ZeroStability, WSD9MeterInfo.DEFVAL_ZeroStability);
            this.FlowUnitsInErrorGraph = WSD9MeterInfo.DEFVAL_FlowUnitsInErrorGraph;

            this.TxmProductName = WSD9MeterInfo.txtTxmProductName;
            this.TxmProductCode = WSD9MeterInfo.txtProductCode;
            this.TxmSerialNumber = string.Empty;
            this.TxmVendor = WSD9MeterInfo.txtBadgerMeter;
        }

        /// <summary>
        /// Loads the meter info.
        /// </summary>
        /// <param name="meterInfoNode">Reference to the meter info node</param>
        /// <returns>true if successful</returns>
        public bool Load(XmlNode meterInfoNode)
        {
            // Returns false for a null node and when any step throws. In both cases ErrorText or
            // the existing values show what was kept.
            bool result = false;

            // sanity check(s)
            if (meterInfoNode == null)
            {
                return result;
            }

            try
            {
                string text = string.Empty;

                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "ProductName");
                // Every text field goes through the parent's DecodeText, which pairs with
                // EncodeText in Save. Both sides must change together or stored text will no
                // longer round-trip.
                this.ProductName = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "ProductCode");
                this.ProductCode = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "SerialNumber");
                this.SerialNumber = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "Vendor");
                this.Vendor = this.Parent.DecodeText(text);

                XmlNode node = null;

                // Minimum Flow Rate values
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "MinFlowRate");
                // A missing child node makes WSD9FPValue.Load return false without touching the
                // value, so the constructor default stays in place.
                this.MinFlowRate.Load(node, this.Transmitter);
                // Maximum Flow Rate values
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "MaxFlowRate");
                this.MaxFlowRate.Load(node, this.Transmitter);
                // Flow Factor
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "FlowFactor");
                this.FlowFactor.Load(node, this.Transmitter);
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "MeterFactor");
                this.MeterFactor.Load(node, this.Transmitter);

                // Error limit
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "ErrorLimit");
                this.ErrorLimit.Load(node, this.Transmitter);
                // Zero stability error limit
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "ZeroStabilityErrorLimit");
                // This node is optional so that older files without it still load with the default
                // limit.
                if (node != null)
                {
                    this.ZeroStabilityErrorLimit.Load(node, this.Transmitter);
                }

                // Parameter to work out data for the FlowError graph and the text lines, as well
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "FlowUnitsInErrorGraph");
                // The flag is only overwritten when the node has text. Otherwise the constructor
                // default of false stays.
                if (!string.IsNullOrEmpty(text))
                {
                    this.FlowUnitsInErrorGraph = TelsaVan.WSD9Utility.lsCBool(this.Parent.DecodeText(text));
                }

                // Diameter Size
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "Diameter");
                this.Diameter.Load(node, this.Transmitter);

                // Pressure Limit
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "PressureLimit");
                this.PressureLimit.Load(node, this.Transmitter);

                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "TxmProductName");
                this.TxmProductName = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "TxmProductCode");
                this.TxmProductCode = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "TxmSerialNumber");
                this.TxmSerialNumber = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "TxmVendor");
                this.TxmVendor = this.Parent.DecodeText(text);
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "Note");
                this.Note = this.Parent.DecodeText(text);
                // Changed is cleared here, before the fallbacks below. Each fallback that fills a
                // missing value sets it again, so the derived value is written out on the next
                // save.
                this.Changed = false;

                // Used sensor size, determined from the maximum flow rate if missing
                text = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, "SensorSize");
                // SensorSize must be settled before the density coefficients, because their
                // fallback looks up the sensor table by this index.
                if (string.IsNullOrEmpty(text))
                {
                    // GetSensorSize matches the loaded MaxFlowRate against the table, so
                    // MaxFlowRate must already be loaded at this point.
                    this.SensorSize = this.GetSensorSize();
                    this.Changed = true;
                }
                else
                {
                    this.SensorSize = TelsaVan.WSD9Utility.lsCInt(text);
                }

                // Alpha and beta factor correction in relation to the Density,
                // taken from the sensor size table if missing
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "DensityAlpha");
                // When the file has no alpha node, the value comes from the sensor table entry for
                // SensorSize. It is flagged as a default value so it can be told apart from one
                // read from the file.
                if (node == null)
                {
                    // If there is no table, or no entry for this size, the constructor default
                    // alpha stays and Changed is not set.
                    if (this.Parent.SensorSizes != null)
                    {
                        Functions.SensorSizeTable.RCSSensorSize sensor = this.Parent.SensorSizes.GetSensor(this.SensorSize);
                        if (sensor != null)
                        {
                            this.DensityAlpha.Value = sensor.DensityAlpha.Value;
                            this.DensityAlpha.DefaultValue = true;
                            this.Changed = true;
                        }
                    }
                }
                else
                {
                    this.DensityAlpha.Load(node, this.Transmitter);
                }
                node = TelsaVan.WSD9Xml.GetNode(meterInfoNode, "DensityBeta");
                // Same fallback as for alpha, using the same SensorSize lookup.
                if (node == null)
                {
                    if (this.Parent.SensorSizes != null)
                    {
                        Functions.SensorSizeTable.RCSSensorSize sensor = this.Parent.SensorSizes.GetSensor(this.SensorSize);
                        if (sensor != null)
                        {
                            this.DensityBeta.Value = sensor.DensityBeta.Value;
                            this.DensityBeta.DefaultValue = true;
                            this.Changed = true;
                        }
                    }
                }
                else
                {
                    this.DensityBeta.Load(node, this.Transmitter);
                }

                result = true;
            }
            catch (Exception ex)
            {
                // Values read before the exception stay assigned, so the object can be partly
                // loaded. Changed is cleared so that this partial state does not count as an edit.
                result = false;
                this.ErrorText = ex.Message;
                this.Changed = false;
            }

            return result;
        }

        /// <summary>
        /// Gets the used sensor size.
        /// </summary>
        /// <returns>used sensor number</returns>
        private int GetSensorSize()
        {
            // Returns -1 when no table entry matches.
            int result = -1;

            // Scans the table in index order and stops at the first match, so the table order
            // decides which size is chosen when several sizes fit.
            for (int index = 0; this.Parent.SensorSizes != null && index < this.Parent.SensorSizes.Count; index++)
            {
                Functions.SensorSizeTable.RCSSensorSize sensor = this.Parent.SensorSizes.GetSensor(index);
                if (sensor != null)
                {
                    // The tolerance is 1% of the sensor's maximum flow. For a sensor maximum of
                    // 2.0 the tolerance is 0.02, so any MaxFlowRate between 1.98 and 2.02
                    // matches that entry.
                    double tolerance = 0.01d * sensor.MaxFlow.Value;
                    if (Math.Abs(this.MaxFlowRate.Value - sensor.MaxFlow.Value) < tolerance)
                    {
                        // The index into the table is what gets stored as SensorSize. It is later
                        // looked up with GetSensor on the same table.
                        result = index;
                        this.Changed = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the meter info.
        /// </summary>
        /// <param name="meterInfoNode">Reference to the meter info node</param>
        /// <returns>true if successful</returns>
        public bool Save(XmlNode meterInfoNode)
        {
            // Returns false for a null node, and also when writing throws.
            bool result = false;

            // sanity check(s)
            if (meterInfoNode == null)
            {
                return result;
            }

            try
            {
                // All existing children are removed first, so saving repeatedly into the same node
                // never leaves duplicate elements.
                meterInfoNode.RemoveAll();

                string text = string.Empty;

                text = this.Parent.EncodeText(this.ProductName);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "ProductName", text);
                text = this.Parent.EncodeText(this.ProductCode);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "ProductCode", text);
                text = this.Parent.EncodeText(this.SerialNumber);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "SerialNumber", text);
                text = this.Parent.EncodeText(this.Vendor);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "Vendor", text);

                XmlNode node = null;

                // Minimum Flow Rate values
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "MinFlowRate");
                this.MinFlowRate.Save(node);
                // Maximum Flow Rate values
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "MaxFlowRate");
                this.MaxFlowRate.Save(node);
                // Flow Factor
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "FlowFactor");
                this.FlowFactor.Save(node);

                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "MeterFactor");
                this.MeterFactor.Save(node);

                // Alpha and beta factor correction in relation to the Density
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "DensityAlpha");
                this.DensityAlpha.Save(node);
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "DensityBeta");
                this.DensityBeta.Save(node);

                // Error limit
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "ErrorLimit");
                this.ErrorLimit.Save(node);
                // Zero stability error limit
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "ZeroStabilityErrorLimit");
                this.ZeroStabilityErrorLimit.Save(node);

                // The flag is stored as an integer string and read back in Load through lsCBool.
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "FlowUnitsInErrorGraph", TelsaVan.WSD9Utility.lsCBoolToInt(this.FlowUnitsInErrorGraph).ToString());

                // Diameter Size
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "Diameter");
                this.Diameter.Save(node);

                // Pressure Limit
                node = TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "PressureLimit");
                this.PressureLimit.Save(node);

                text = this.Parent.EncodeText(this.TxmProductName);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "TxmProductName", text);
                text = this.Parent.EncodeText(this.TxmProductCode);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "TxmProductCode", text);
                text = this.Parent.EncodeText(this.TxmSerialNumber);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "TxmSerialNumber", text);
                text = this.Parent.EncodeText(this.TxmVendor);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "TxmVendor", text);
                this.Changed = false;
                result = true;

                text = this.Parent.EncodeText(this.Note);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "Note", text);

                // SensorSize is written even when it is -1. Load only recomputes the size when the
                // node text is empty.
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, "SensorSize", this.SensorSize.ToString());
            }
            catch (Exception ex)
            {
                result = false;
                this.ErrorText = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Calculate and returns the Error limit at this flow rate.
        /// </summary>
        /// <param name="flowRate"></param>
        /// <returns></returns>
        public double GetErrorLimit(double flowRate)
        {
            // The magnitude is used, so negative flow rates get the same limit as positive ones.
            double result = Math.Abs(flowRate);
            // The zero-stability term is the maximum flow rate times the zero-stability limit
            // after conversion to its display unit.
            double epsilon = this.MaxFlowRate.Value * this.ZeroStabilityErrorLimit.ToUnit();
            // A zero flow rate returns this large value, which keeps the division below from
            // running with a zero divisor.
            double limit = 1000000d;

            // sanity check(s)
            if (flowRate != 0d)
            {
                // The limit grows as flow falls. For example, with ErrorLimit 0.001 and an epsilon
                // of 0.0005, a flow of 0.1 gives 0.001 + 0.005 = 0.006, and a flow of 1 gives
                // 0.0015.
                limit = this.ErrorLimit.Value + (epsilon / result);
            }

            return limit;
        }

        /// <summary>
        /// Calculate and returns the Error limit at this flow rate, in percentage.
        /// </summary>
        /// <param name="flowRate"></param>
        /// <returns></returns>
        public double GetErrorLimitPercentage(double flowRate)
        {
            // The fraction from GetErrorLimit is multiplied by the constant 100. For example,
            // 0.006 becomes 6.
            return WSD9MeterInfo.DEFVAL_PressureLimit * this.GetErrorLimit(flowRate);
        }

        // ************************************************************
        //
        //  Defines the properties
        //

        /// <summary>
        /// Parent.
        /// </summary>
        public WSD9Measurements Parent { get; set; }

        /// <summary>
        /// Transmitter.
        /// </summary>
        public TelsaVan.IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// Changed flag.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Tag (used by visu).
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Error text.
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Product name.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Product code.
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Vendor.
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// Minimum flow rate.
        /// </summary>
        public WSD9FPValue MinFlowRate { get; set; }

        /// <summary>
        /// Maximum flow rate.
        /// </summary>
        public WSD9FPValue MaxFlowRate { get; set; }

        /// <summary>
        /// Flow factor.
        /// </summary>
        public WSD9FPValue FlowFactor { get; set; }

        /// <summary>
        /// Meter factor.
        /// </summary>
        public WSD9FPValue MeterFactor { get; set; }

        /// <summary>
        /// Density alpha factor.
        /// </summary>
        public WSD9FPValue DensityAlpha { get; set; }

        /// <summary>
        /// Density beta factor.
        /// </summary>
        public WSD9FPValue DensityBeta { get; set; }

        /// <summary>
        /// Error limit.
        /// </summary>
        public WSD9FPValue ErrorLimit { get; set; }

        /// <summary>
        /// Zero stability error limit.
        /// </summary>
        public WSD9FPValue ZeroStabilityErrorLimit { get; set; }

        /// <summary>
        /// Parameter to work out data for the FlowError graph and the text lines, as well.
        /// </summary>
        public bool FlowUnitsInErrorGraph { get; set; }

        /// <summary>
        /// Diameter of the connected sensor.
        /// </summary>
        public WSD9FPValue Diameter { get; set; }

        /// <summary>
        /// Pressure limit.
        /// </summary>
        public WSD9FPValue PressureLimit { get; set; }

        /// <summary>
        /// Note about the System.
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Item contains information about the used sensor.
        /// </summary>
        public int SensorSize { get; set; }

        /// <summary>
        /// Product name.
        /// </summary>
        public string TxmProductName { get; set; }

        /// <summary>
        /// Product code.
        /// </summary>
        public string TxmProductCode { get; set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public string TxmSerialNumber { get; set; }

        /// <summary>
        /// Vendor.
        /// </summary>
        public string TxmVendor { get; set; }
    }
}
