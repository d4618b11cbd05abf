/*
 * Holds the descriptive header of a density calibration (title, calibrators, laboratory, start and
 * end dates, note) and copies it to and from the children of one XML node. Load and Save pass the
 * free-text fields through the owning WSD9DensityCalibrations: Save encodes them with EncodeText
 * and Load restores them with DecodeText, so both methods need the parent given to the
 * constructor. Dates are stored as OLE Automation day numbers. Both methods catch every exception
 * and report it through the return value and ErrorText instead of throwing.
 */
using System;
using System.Xml;


namespace BrivaNo
{
    /// <summary>
    /// Description of WSD9DensityCalInfo.
    /// </summary>
    public class WSD9DensityCalInfo
    {
        #region WSD9DensityCalInfo: Constructors

        /// <summary>
        /// Fields start as empty strings and Changed starts true, so a new header counts as unsaved
        /// until Load or Save succeeds.
        /// </summary>
        public WSD9DensityCalInfo(WSD9DensityCalibrations parent)
        {
            Parent = parent;
            Changed = true;
            ErrorText = string.Empty;
            Title = string.Empty;
            Calibrators = string.Empty;
            Laboratory = string.Empty;
            // Both dates start at OA value -1 rather than DateTime's default; if nothing replaces
            // them, Save writes -1 back out.
            CalibrationStartDate = DateTime.FromOADate(-1);
            CalibrationEndDate = DateTime.FromOADate(-1);
            Note = string.Empty;
        }

        #endregion

        #region WSD9DensityCalInfo: Public Properties

        /// <summary>
        /// Reference to parent collection of samples.
        /// </summary>
        public WSD9DensityCalibrations Parent { get; set; }

        /// <summary>
        /// Indicates if this element has changed since last save.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Error text, available upon exception.
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Title of this calibration.
        /// </summary>
        public string Title { get; set; }

        public string Calibrators { get; set; }

        public string Laboratory { get; set; }

        /// <summary>
        /// Load keeps the current value when the stored entry is empty, so a header without dates
        /// keeps the constructor's value or whatever was set before.
        /// </summary>
        public DateTime CalibrationStartDate { get; set; }

        public DateTime CalibrationEndDate { get; set; }

        public string Note { get; set; }


        #endregion

        #region WSD9DensityCalInfo: Public Methods

        /// <summary>
        /// Load the calibration information from the XML file.
        /// </summary>
        /// <param name="calInfoNode">XmlNode</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Load(XmlNode calInfoNode)
        {
            bool retVal = false;
            
            // A null node fails at once, with no field and not even Changed touched.
            if (calInfoNode == null) return retVal;

            try
            {
                string sValue = string.Empty;
                
                sValue = TelsaVan.WSD9Xml.GetNodeValue(calInfoNode, WSD9DensityCalibrations.XKEY_CalInfoTitle);
                // DecodeText turns tokens such as {CR} and {TAB} back into a newline and a tab,
                // then trims, so leading or trailing blanks in the title are not restored.
                Title = Parent.DecodeText(sValue);

                sValue = TelsaVan.WSD9Xml.GetNodeValue(calInfoNode, WSD9DensityCalibrations.XKEY_Calibrators);
                Calibrators = Parent.DecodeText(sValue);

                sValue = TelsaVan.WSD9Xml.GetNodeValue(calInfoNode, WSD9DensityCalibrations.XKEY_Laboratory);
                Laboratory = Parent.DecodeText(sValue);

                sValue = TelsaVan.WSD9Xml.GetNodeValue(calInfoNode, WSD9DensityCalibrations.XKEY_CalibrationStartDate);
                // An empty value leaves the previous date; a non-empty one is converted with
                // lsCDbl and read as an OA day number.
                if (!string.IsNullOrEmpty(sValue))
                    CalibrationStartDate = DateTime.FromOADate(TelsaVan.WSD9Utility.lsCDbl(sValue));

                sValue = TelsaVan.WSD9Xml.GetNodeValue(calInfoNode, WSD9DensityCalibrations.XKEY_CalibrationEndDate);
                if (!string.IsNullOrEmpty(sValue))
                    CalibrationEndDate = DateTime.FromOADate(TelsaVan.WSD9Utility.lsCDbl(sValue));

                sValue = TelsaVan.WSD9Xml.GetNodeValue(calInfoNode, WSD9DensityCalibrations.XKEY_CalibrationNote);
                Note = Parent.DecodeText(sValue);

                Changed = false;
                retVal = true;
            }
            catch(Exception ex)
            {
                retVal = false;
                ErrorText = ex.Message;
            }
            // Changed is cleared again after the catch, so a load that failed partway also counts
            // as unchanged and keeps the fields read before the failure.
            Changed = false;

            return retVal;
        }

        /// <summary>
        /// Save the calibration information to the XML file.
        /// </summary>
        /// <param name="calInfoNode">XmlNode</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool Save(XmlNode calInfoNode)
        {
            bool retVal = false;

            if (calInfoNode == null) return retVal;

            try
            {
                string sTemp = string.Empty;
                
                // RemoveAll drops every existing child and attribute, so saving twice into the
                // same node gives one set of entries, not duplicates.
                calInfoNode.RemoveAll();

                sTemp = Parent.EncodeText(Title);
                TelsaVan.WSD9Xml.CreateNode(calInfoNode, WSD9DensityCalibrations.XKEY_CalInfoTitle, sTemp);
                
                sTemp = Parent.EncodeText(Calibrators);
                TelsaVan.WSD9Xml.CreateNode(calInfoNode, WSD9DensityCalibrations.XKEY_Calibrators, sTemp);
                
                sTemp = Parent.EncodeText(Laboratory);
                TelsaVan.WSD9Xml.CreateNode(calInfoNode, WSD9DensityCalibrations.XKEY_Laboratory, sTemp);
                
                // Dates are written as the OA double's ToString, without text encoding; Load reads
                // them back through lsCDbl.
                TelsaVan.WSD9Xml.CreateNode(calInfoNode, WSD9DensityCalibrations.XKEY_CalibrationStartDate, CalibrationStartDate.ToOADate().ToString());
                
                TelsaVan.WSD9Xml.CreateNode(calInfoNode, WSD9DensityCalibrations.XKEY_CalibrationEndDate, CalibrationEndDate.ToOADate().ToString());
                
                sTemp = Parent.EncodeText(Note);
                TelsaVan.WSD9Xml.CreateNode(calInfoNode, WSD9DensityCalibrations.XKEY_CalibrationNote, sTemp);

                // Changed is cleared only on success; on failure it is left as it was and
                // ErrorText is set, and a later success does not reset ErrorText.
                Changed = false;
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
