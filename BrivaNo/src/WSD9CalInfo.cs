/*
 * Holds a calibration's header details (title, calibrators, work and account numbers, laboratory,
 * start and end dates, note) and copies them to and from child elements of one XML node. Text
 * fields pass through the parent's DecodeText on load and EncodeText on save, so Parent must be
 * set before either call. Dates are stored as OLE Automation numbers. Load and Save report failure
 * by returning false and putting the exception message in ErrorText rather than throwing; Load
 * clears Changed in every case after a non-null node, Save only on success.
 */
using System;
using System.Xml;
using TelsaVan;

namespace BrivaNo
{
    public class WSD9CalInfo
    {
        #region Constructors
        public WSD9CalInfo(WSD9Measurements parent)
        {
            Parent = parent;
            // A new object counts as changed because nothing has been saved yet.
            Changed = true;
            ErrorText = String.Empty;
            Title = String.Empty;
            Calibrators = String.Empty;
            WorkNumber = String.Empty;
            AccountNumber = String.Empty;
            Laboratory = String.Empty;
            // Both dates start at OLE Automation value -1, and Save writes that back as "-1"
            // unless a real date was set or loaded.
            CalibrationStartDate = DateTime.FromOADate(-1);
            CalibrationEndDate = DateTime.FromOADate(-1);
            Note = String.Empty;
        }
        #endregion

        #region XML
        public Boolean Load(XmlNode calInfoNode)
        {
            Boolean result = false;
            // A null node returns false without touching ErrorText or Changed.
            if (calInfoNode == null)
                return result;

            try
            {
                String valStr = String.Empty;
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "Title");
                Title = Parent.DecodeText(valStr);
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "Calibrators");
                Calibrators = Parent.DecodeText(valStr);
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "WorkNumber");
                WorkNumber = Parent.DecodeText(valStr);
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "AccountNumber");
                AccountNumber = Parent.DecodeText(valStr);
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "Laboratory");
                Laboratory = Parent.DecodeText(valStr);
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "CalibrationStartDate");
                // An empty date value keeps the date already held, while text fields are always
                // overwritten with the decoded value.
                if (!String.IsNullOrEmpty(valStr))
                    CalibrationStartDate = DateTime.FromOADate(WSD9Utility.lsCDbl(valStr));
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "CalibrationEndDate");
                if (!String.IsNullOrEmpty(valStr))
                    CalibrationEndDate = DateTime.FromOADate(WSD9Utility.lsCDbl(valStr));
                valStr = WSD9Xml.GetNodeValue(calInfoNode, "Note");
                Note = Parent.DecodeText(valStr);

                // Fields are assigned one by one, so an exception part way through leaves the
                // earlier fields loaded and the later ones unchanged.
                Changed = false;
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorText = ex.Message;
            }

            // Changed is cleared even after a caught exception, so a partly loaded object still
            // reports no unsaved edits.
            Changed = false;
            return result;
        }
        public Boolean Save(XmlNode calInfoNode)
        {
            Boolean result = false;
            if (calInfoNode == null)
                return result;

            try
            {
                // The node is emptied first so that saving twice does not leave duplicate child
                // elements.
                String valStr = String.Empty;

                // Remove all
                calInfoNode.RemoveAll();

                // Create header parameters
                valStr = Parent.EncodeText(Title);
                WSD9Xml.CreateNode(calInfoNode, "Title", valStr);
                valStr = Parent.EncodeText(Calibrators);
                WSD9Xml.CreateNode(calInfoNode, "Calibrators", valStr);
                valStr = Parent.EncodeText(WorkNumber);
                WSD9Xml.CreateNode(calInfoNode, "WorkNumber", valStr);
                valStr = Parent.EncodeText(AccountNumber);
                WSD9Xml.CreateNode(calInfoNode, "AccountNumber", valStr);
                valStr = Parent.EncodeText(Laboratory);
                WSD9Xml.CreateNode(calInfoNode, "Laboratory", valStr);
                // Double.ToString() uses the current culture, so a value such as 43831.5 may be
                // written with a comma as the decimal separator.
                WSD9Xml.CreateNode(calInfoNode, "CalibrationStartDate", CalibrationStartDate.ToOADate().ToString());
                WSD9Xml.CreateNode(calInfoNode, "CalibrationEndDate", CalibrationEndDate.ToOADate().ToString());
                valStr = Parent.EncodeText(Note);
                WSD9Xml.CreateNode(calInfoNode, "Note", valStr);

                // Changed is cleared only when every element was written.
                Changed = false;
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorText = ex.Message;
            }

            return result;
        }
        #endregion

        #region Properties

        public WSD9Measurements Parent { get; set; }
        public Boolean Changed { get; set; }
        public String ErrorText { get; set; }


        public String Title { get; set; }
        public String Calibrators { get; set; }
        public String WorkNumber { get; set; }
        public String AccountNumber { get; set; }
        public String Laboratory { get; set; }
        public DateTime CalibrationStartDate { get; set; }
        public DateTime CalibrationEndDate { get; set; }
        public String Note { get; set; }

        #endregion

    }
}
