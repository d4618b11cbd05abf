/*
 * Holds one entry of the sensor-size table kept by RCSSensorSizes and moves it to and from one XML
 * element. The constructor builds every WSD9FPValue property from the parent's Transmitter and one
 * of four constant triples, so the parent must exist and carry its transmitter before an entry is
 * made. Load reads the Id, Name, Tubes, Hammer and LastModifiedAt attributes and then one child
 * node per WSD9FPValue. Save writes the same attribute and node names, all taken from the key
 * constants on RCSSensorSizes. Both methods report failure as false and keep the caught exception
 * in LastError.
 */
using System;
using TelsaVan;
using System.Xml;

namespace BrivaNo.Functions.SensorSizeTable
{
    public class RCSSensorSize
    {
        /// <summary>
        /// Save stores Hammer by its member name, so renaming a member stops older files from
        /// loading; because members also carry numbers, Load accepts a string such as "2" as well.
        /// </summary>
        public enum HammerModeEnum { Off = 0, SquareSweep = 1, SineSweep = 2, SquareLastKnownFrq = 3, SineLastKnownFrq = 4 }

        /// <summary>
        /// Each DEFDIM_/DEFUNIT_/DEFDEC_ triple is passed in that order to the WSD9FPValue
        /// constructor: MassFlow for MaxFlow, Length for Size, Percentage for the two error values,
        /// and Number for the rest.
        /// </summary>
        private const int DEFDIM_MassFlow = 6;
        private const int DEFUNIT_MassFlow = 2; //kg/hr
        private const int DEFDEC_MassFlow = 2;
        private const int DEFDIM_Number = 7;
        private const int DEFUNIT_Number = 0;
        private const int DEFDEC_Number = 2; // for the number
        private const int DEFDIM_Percentage = 11;
        private const int DEFUNIT_Percentage = 1; // %
        private const int DEFDEC_Percentage = 3;
        private const int DEFDIM_Length = 18;
        private const int DEFUNIT_Length = 0;
        private const int DEFDEC_Length = 2;

        /// <summary>
        /// Reads parent.Transmitter at once, so a null parent throws here; the values made here are
        /// the objects that Load, Save and CreateSensorSize later fill rather than replace.
        /// </summary>
        public RCSSensorSize(RCSSensorSizes parent)
        {
            this.Parent = parent;
            Size = new WSD9FPValue(Parent.Transmitter, DEFDIM_Length, DEFUNIT_Length, DEFDEC_Length);
            FlowFactor = new WSD9FPValue(Parent.Transmitter, DEFDIM_Number, DEFUNIT_Number, DEFDEC_Number);
            MaxFlow = new WSD9FPValue(Parent.Transmitter, DEFDIM_MassFlow, DEFUNIT_MassFlow, DEFDEC_MassFlow);
            DensityAlpha = new WSD9FPValue(Parent.Transmitter, DEFDIM_Number, DEFUNIT_Number, DEFDEC_Number);
            DensityBeta = new WSD9FPValue(Parent.Transmitter, DEFDIM_Number, DEFUNIT_Number, DEFDEC_Number);
            DriveGain = new WSD9FPValue(Parent.Transmitter, DEFDIM_Number, DEFUNIT_Number, DEFDEC_Number);
            DriveDerivate = new WSD9FPValue(Parent.Transmitter, DEFDIM_Number, DEFUNIT_Number, DEFDEC_Number);
            DriveIntegral = new WSD9FPValue(Parent.Transmitter, DEFDIM_Number, DEFUNIT_Number, DEFDEC_Number);
            Error = new WSD9FPValue(Parent.Transmitter, DEFDIM_Percentage, DEFUNIT_Percentage, DEFDEC_Percentage);
            ZeroStabilityError = new WSD9FPValue(Parent.Transmitter, DEFDIM_Percentage, DEFUNIT_Percentage, DEFDEC_Percentage);
            NewEntry = false;
        }
        /// <summary>
        /// Parent of Size
        /// </summary>
        public RCSSensorSizes Parent { get; set; }
        /// <summary>
        /// Cleared at the start of each Load and Save and set only when one of them catches an
        /// exception; the collection's own Error does not receive it.
        /// </summary>
        public Exception LastError { get; set; }

        #region Properties
        /// <summary>
        /// Set false here; neither Load nor Save reads or writes it, so it never reaches the XML.
        /// </summary>
        public bool NewEntry { get; set; }
        /// <summary>
        /// Matched by RCSSensorSizes.GetSensor(int); it matches the list position only after
        /// RCSSensorSizes.Reindex.
        /// </summary>
        public int Id { get; set; } // $ID;
        public string Name { get; set; } // $TYPECODE;
        public int Tubes { get; set; } //$NTUBES;
        public WSD9FPValue Size { get; set; } // $DSENS;
        public WSD9FPValue FlowFactor { get; set; } // $FFACTO;
        public WSD9FPValue MaxFlow { get; set; } // $QMAX;
        public WSD9FPValue DensityAlpha { get; set; } // $DENSIA;
        public WSD9FPValue DensityBeta { get; set; } // $DENSIB;
        public WSD9FPValue DriveGain { get; set; } // $GAIN;
        public WSD9FPValue DriveDerivate { get; set; } // $DERIV;
        public WSD9FPValue DriveIntegral { get; set; } // $INTEG;
        public HammerModeEnum Hammer { get; set; } // $HAMER;
        public WSD9FPValue Error { get; set; } // $ERRZER;
        public WSD9FPValue ZeroStabilityError { get; set; } // $EZSTAB;
        public DateTime LastModifiedAt { get; set; } // $SAVCOR;
        #endregion

        /// <summary>
        /// Loads a RCSSensor Data Node
        /// </summary>
        /// <param name="sensorNode">Root node for a RCSSensor</param>
        /// <returns>true or false</returns>
        public bool Load(XmlNode sensorNode)
        {
            // An exception part way through leaves the properties read before it already changed,
            // because values are written straight into this entry.
            bool result = false;
            LastError = null;
            if (sensorNode == null)
                return result;

            try
            {
                string s = string.Empty;
                s = WSD9Xml.GetAttributeValue(sensorNode, RCSSensorSizes.HKeyId);
                Id = WSD9Utility.lsCInt(s);
                Name = WSD9Xml.GetAttributeValue(sensorNode, RCSSensorSizes.HKeyName);
                s = WSD9Xml.GetAttributeValue(sensorNode, RCSSensorSizes.HKeyTubes);
                Tubes = WSD9Utility.lsCInt(s);

                s = WSD9Xml.GetAttributeValue(sensorNode, RCSSensorSizes.HKeyHammer);
                // Off is kept only if no value is assigned; Enum.Parse ignores case and also takes
                // numbers, so "sinesweep" and "2" both give SineSweep, while empty or unmatched
                // text throws and the catch returns false.
                Hammer = HammerModeEnum.Off;
                object ob = Enum.Parse(typeof(HammerModeEnum), s, true);
                if (ob != null)
                    Hammer = (HammerModeEnum)ob;
                // Save writes DateTime.ToBinary as a long, so FromBinary restores the same instant
                // and Kind; a missing or empty attribute becomes the current local time instead of
                // an error.
                s = WSD9Xml.GetAttributeValue(sensorNode, RCSSensorSizes.HKeyLastModifiedAt);
                if (string.IsNullOrEmpty(s))
                    LastModifiedAt = DateTime.Now;
                else
                    LastModifiedAt = DateTime.FromBinary(WSD9Utility.lsCLong(s));

                // Child nodes are found by name, so their order in the file need not follow the
                // order Save writes them in.
                XmlNode node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeySize);
                Size.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyFlowFactor);
                FlowFactor.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyMaxFlow);
                MaxFlow.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyDensityAlpha);
                DensityAlpha.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyDensityBeta);
                DensityBeta.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyDriveGain);
                DriveGain.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyDriveDerivate);
                DriveDerivate.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyDriveIntegral);
                DriveIntegral.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyError);
                Error.Load(node, Parent.Transmitter);

                node = WSD9Xml.GetNode(sensorNode, RCSSensorSizes.HKeyZeroStabilityError);
                ZeroStabilityError.Load(node, Parent.Transmitter);

                // Reached only when every attribute and child node was read without an exception.
                result = true;
            }
            catch (Exception ex)
            {
                this.LastError = ex;
                result = false;
            }


            return result;
        }

        /// <summary>
        /// Saves a RCSSensorSize item in a xml node
        /// </summary>
        /// <param name="sensorNode">Root node for this item</param>
        /// <returns>true or false</returns>
        public bool Save(XmlNode sensorNode)
        {
            bool result = false;
            LastError = null;
            if (sensorNode == null)
                return result;

            try
            {
                // Attributes go straight onto the given node and child elements are appended to
                // it; the collection passes a freshly created Sensor element for each entry.
                WSD9Xml.CreateAttribute(sensorNode, RCSSensorSizes.HKeyId, Id.ToString());
                WSD9Xml.CreateAttribute(sensorNode, RCSSensorSizes.HKeyName, Name);
                WSD9Xml.CreateAttribute(sensorNode, RCSSensorSizes.HKeyTubes, Tubes.ToString());
                // Writing Size's node between attributes does not matter to Load, which finds
                // attributes and children by name.
                XmlNode node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeySize);
                Size.Save(node);
                WSD9Xml.CreateAttribute(sensorNode, RCSSensorSizes.HKeyHammer, Hammer.ToString());
                WSD9Xml.CreateAttribute(sensorNode, RCSSensorSizes.HKeyLastModifiedAt, LastModifiedAt.ToBinary().ToString());


                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyFlowFactor);
                FlowFactor.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyMaxFlow);
                MaxFlow.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyDensityAlpha);
                DensityAlpha.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyDensityBeta);
                DensityBeta.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyDriveGain);
                DriveGain.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyDriveDerivate);
                DriveDerivate.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyDriveIntegral);
                DriveIntegral.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyError);
                Error.Save(node);

                node = WSD9Xml.CreateNode(sensorNode, RCSSensorSizes.HKeyZeroStabilityError);
                ZeroStabilityError.Save(node);

                result = true;
            }
            catch (Exception ex)
            {
                this.LastError = ex;
                result = false;
            }


            return result;
        }
    }
}
