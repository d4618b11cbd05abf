/*
 * Keeps the meter identity and density settings used by a calibration and moves them to and from
 * the children of one XML node. The constructor holds the WSD9Item objects that the transmitter's
 * item table returns for fixed IDs, and Load writes stored values into their BaseValue and clears
 * their Dirty flag. The owning WSD9DensityCalibrations encodes and decodes the note, and its
 * CalculateCoefficients reads DensityDW and DensityKT from here. Load and Save catch every
 * exception and report it through the return value and ErrorText.
 */
using System;
using System.Linq;
using System.Xml;

namespace BrivaNo
{
    /// <summary>
    /// Description of WSD9DensityMeterInfo.
    /// </summary>
    public class WSD9DensityMeterInfo
    {
        #region WSD9DensityMeterInfo: Constructors/Destructors

        /// <summary>
        /// Create a new instance of the WSD9DensityMeterInfo class.
        /// </summary>
        public WSD9DensityMeterInfo(WSD9DensityCalibrations parent, TelsaVan.IWSD9Transmitter transmitter)
        {
            // The Transmitter property set here is read at once for each item lookup, so a null
            // transmitter makes the constructor throw.
            Parent = parent;
            Transmitter = transmitter;
            Changed = true;
            ErrorText = string.Empty;
            // Each property takes whatever GetItem returns for its ID; nothing is checked here, so
            // a null item only shows up when Load or Save dereferences it, and those methods catch
            // that and return false.
            SensorSerialNumber = Transmitter.Items.GetItem(ITMID_SENSOR_SERIAL);
            TransmitterSerialNumber = Transmitter.Items.GetItem(ITMID_TXM_SERIAL);
            AccountNumber = Transmitter.Items.GetItem(ITMID_ACCOUNT_NUMBER);
            SensorMaterial = Transmitter.Items.GetItem(ITMID_SENSOR_MATERIAL);
            DensityKT = Transmitter.Items.GetItem(ITMID_DENSITY_KT);
            DensityDW = Transmitter.Items.GetItem(ITMID_DENSITY_DW);
            Density = Transmitter.Items.GetItem(ITMID_DENSITY);
            DensityA = Transmitter.Items.GetItem(ITMID_DENSITY_A);
            DensityB = Transmitter.Items.GetItem(ITMID_DENSITY_B);

            Note = string.Empty;
        }
        #endregion

        #region WSD9DensityMeterInfo: Private Constants

        /// <summary>
        /// These are IDs into the transmitter's item table; density, A and B use the same numbers
        /// as ITMID_DENSITY, ITMID_DENSITY_A and ITMID_DENSITY_B in WSD9DensityCalibrations.
        /// </summary>
        private const int ITMID_TXM_SERIAL = 5;
        private const int ITMID_SENSOR_SERIAL = 6;
        private const int ITMID_ACCOUNT_NUMBER = 225;
        private const int ITMID_SENSOR_MATERIAL = 38;
        private const int ITMID_DENSITY_KT = 75;
        private const int ITMID_DENSITY_DW = 76;
        private const int ITMID_DENSITY = 70;
        private const int ITMID_DENSITY_A = 72;
        private const int ITMID_DENSITY_B = 73;

        #endregion

        #region WSD9DensityMeterInfo: Public Properties

        /// <summary>
        /// Reference to parent collection (WSD9DensityCalibrations).
        /// </summary>
        public WSD9DensityCalibrations Parent { get; set; }

        /// <summary>
        /// Transmitter.
        /// </summary>
        public TelsaVan.IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// Indicates if items have changed (since the last event).
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Error text (in case of exception).
        /// </summary>
        public string ErrorText { get; set; }

        public TelsaVan.WSD9Item SensorSerialNumber { get; set; }

        public TelsaVan.WSD9Item TransmitterSerialNumber { get; set; }

        public TelsaVan.WSD9Item AccountNumber { get; set; }
        
        public TelsaVan.WSD9Item SensorMaterial { get; set; }
        
        /// <summary>
        /// CalculateCoefficients converts this BaseValue to double and subtracts it from the
        /// averaged temperature; at 25 with DW 20, the air density comes to 0.0012 × (1 − 0.0025 ×
        /// 5) = 0.001185.
        /// </summary>
        public TelsaVan.WSD9Item DensityDW { get; set; }
        
        /// <summary>
        /// Used as a per-degree factor on frequency: with a mean frequency of 1000, KT 0.0001 and a
        /// temperature 5 above DW, CalculateFrequency gives 1000 × 1.0005 = 1000.5.
        /// </summary>
        public TelsaVan.WSD9Item DensityKT { get; set; }
        
        public TelsaVan.WSD9Item Density { get; set; }

        public TelsaVan.WSD9Item DensityA { get; set; }

        public TelsaVan.WSD9Item DensityB { get; set; }

        /// <summary>
        /// General note.
        /// </summary>
        public string Note { get; set; }

        #endregion

        #region WSD9DensityMeterInfo: Public Methods

        /// <summary>
        /// Load .MeterInfo node from the XML file.
        /// </summary>
        /// <param name="meterInfoNode">MeterInfo node XmlNode.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Load(XmlNode meterInfoNode)
        {
            bool retVal = false;

            // A null node fails at once, with no item and not even Changed touched.
            if (meterInfoNode == null) return retVal;

            try
            {
                string sValue = string.Empty;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_SensorSerialNumber);
                // Serial numbers and the account number are stored as the raw string GetNodeValue
                // returns, with no conversion.
                SensorSerialNumber.BaseValue = sValue;
                // Dirty is cleared after every assignment, so each item leaves Load not dirty
                // whatever the file held.
                SensorSerialNumber.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_TxmSerialNumber);
                TransmitterSerialNumber.BaseValue = sValue;
                TransmitterSerialNumber.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_AccountNumber);
                AccountNumber.BaseValue = sValue;
                AccountNumber.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_SensorMaterial);
                // Material goes through lsCInt and the five density values through lsCDbl, so
                // these items receive numbers rather than text.
                SensorMaterial.BaseValue = TelsaVan.WSD9Utility.lsCInt(sValue);
                SensorMaterial.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityDW);
                DensityDW.BaseValue = TelsaVan.WSD9Utility.lsCDbl(sValue);
                DensityDW.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityKT);
                DensityKT.BaseValue = TelsaVan.WSD9Utility.lsCDbl(sValue);
                DensityKT.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_Density);
                Density.BaseValue = TelsaVan.WSD9Utility.lsCDbl(sValue);
                Density.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityA);
                DensityA.BaseValue = TelsaVan.WSD9Utility.lsCDbl(sValue);
                DensityA.Dirty = false;

                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityB);
                DensityB.BaseValue = TelsaVan.WSD9Utility.lsCDbl(sValue);
                DensityB.Dirty = false;
                
                // need to decode note
                sValue = TelsaVan.WSD9Xml.GetNodeValue(meterInfoNode, WSD9DensityCalibrations.XKEY_MeterNote);
                // Only the note is decoded, because only the note is encoded on Save.
                Note = Parent.DecodeText(sValue);

                Changed = false;
                retVal = true;
            }
            catch (Exception ex)
            {
                // An exception stops the sequence: items before the failing one hold the file's
                // values, and later ones keep their previous values.
                retVal = false;
                ErrorText = ex.Message;
            }
            // Changed is cleared even after a failed load.
            Changed = false;

            return retVal;
        }

        /// <summary>
        /// Save (meterInfo) node to XML file.
        /// </summary>
        /// <param name="meterInfoNode">(MeterInfo) node XmlNode.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool Save(XmlNode meterInfoNode)
        {
            bool retVal = false;

            if (meterInfoNode == null) return retVal;

            try
            {
                // Existing children and attributes are removed first, so repeated saves into one
                // node do not pile up entries.
                meterInfoNode.RemoveAll();

                // write sensor serial number
                string sValue = string.Empty;
                // Items whose BaseValue is null are skipped, so the next Load finds no entry for
                // them and assigns whatever GetNodeValue returns for a missing node.
                if (SensorSerialNumber.BaseValue != null)
                {
                    sValue = SensorSerialNumber.BaseValue.ToString();
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_SensorSerialNumber, sValue);
                }
                // txm serial number
                if (TransmitterSerialNumber.BaseValue != null)
                {
                    sValue = TransmitterSerialNumber.BaseValue.ToString();
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_TxmSerialNumber, sValue);
                }
                // account
                if (AccountNumber.BaseValue != null)
                {
                    sValue = AccountNumber.BaseValue.ToString();
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_AccountNumber, sValue);
                }

                // material
                if (SensorMaterial.BaseValue != null)
                {
                    // Numbers are written with ToString and read back by lsCInt and lsCDbl.
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_SensorMaterial, SensorMaterial.BaseValue.ToString());
                }
                if (DensityDW.BaseValue != null)
                {
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityDW, DensityDW.BaseValue.ToString());
                }
                if (DensityKT.BaseValue != null)
                {
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityKT, DensityKT.BaseValue.ToString());
                }
                if (Density.BaseValue != null)
                {
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_Density, Density.BaseValue.ToString());
                }
                if (DensityA.BaseValue != null)
                {
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityA, DensityA.BaseValue.ToString());
                }
                if (DensityB.BaseValue != null)
                {
                    TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_DensityB, DensityB.BaseValue.ToString());
                }

                // The note is always written, even when empty; EncodeText returns null or empty
                // text unchanged.
                sValue = Parent.EncodeText(Note);
                TelsaVan.WSD9Xml.CreateNode(meterInfoNode, WSD9DensityCalibrations.XKEY_MeterNote, sValue);
                // Unlike WSD9DensityCalInfo.Save, success here does not clear Changed.
                retVal = true;
            }
            catch (Exception ex)
            {
                retVal = false;
                ErrorText = ex.Message;
            }
            return retVal;
        }

        #endregion
    }
}
