/*
 * Holds a masstrack file as an XML document whose root contains the item list and a Records node,
 * and keeps the item list and record objects in step with that document. Records are appended
 * either from the live item list with its statistics or by copying an existing record object. Each
 * append writes new XML nodes and adds the record to Records. Open loads a file into the document
 * and rebuilds the item list and records from it, while SaveAs writes the document out. Setting
 * FileName, ItemList or Records marks the track as changed.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Masstrack
    {
        #region Constants

        /// <summary>
        /// Element and attribute names used in the file. The record and parameter classes read the
        /// same literal names, so a change here must be matched there.
        /// </summary>
        public const string XKEY_Masstrack = "Masstrack";
        public const string XKEY_Records = "Records";
        public const string XKEY_Record = "Record";
        public const string XKEY_Record_ID = "ID";
        public const string XKEY_Record_CreatedAt = "CreatedAt";
        public const string XKEY_Transmitters = "Txms";
        public const string XKEY_Transmitter = "Txm";
        public const string XKEY_Transmitter_TxmID = "TxmID";
        public const string XKEY_Parameters = "Parameters";
        public const string XKEY_Parameters_TxmID = "TxmID";
        public const string XKEY_Parameter = "Parameter";
        public const string XKEY_Parameter_ID = "ID";
        public const string XKEY_Parameter_ElmID = "ElmID";
        public const string XKEY_Parameter_Type = "Type";
        public const string XKEY_Parameter_Value = "Value";
        public const string XKEY_Parameter_Average = "Average";
        public const string XKEY_Parameter_Range = "Range";
        public const string XKEY_Parameter_StdDev = "StdDev";

        #endregion Constants

        #region Variablen

        private string mFileName = string.Empty;
        private bool mChanged;
        private WSD9ItemList mItemList;
        private WSD9MasstrackRecords mRecords;

        #endregion Variables

        #region Construction

        /// <summary>
        /// Transmitters and ItemList must be set before CreateNewDocument runs, because it writes
        /// the item list into the new document. Since CreateNewDocument assigns Records and
        /// FileName, a newly built track starts with Changed true.
        /// </summary>
        public WSD9Masstrack(WSD9Transmitters transmitters, WSD9ItemList itemList)
        {
            Transmitters = transmitters;
            ItemList = itemList;
            CreateNewDocument();
        }

        #endregion Construction

        #region Files

        /// <summary>
        /// Builds a fresh document containing the Masstrack root, the item list written by
        /// ItemList.Save and an empty Records node, then wraps that node in a new record list.
        /// Returns false without touching the document when ItemList is null.
        /// </summary>
        public bool CreateNewDocument()
        {
            bool result = false;

            // must exist
            if (ItemList == null)
            {
                return result;
            }

            Document = WSD9Xml.CreateXmlDocument(XKEY_Masstrack);

            // must exist
            if (ItemList == null)
            {
                return result;
            }
            ItemList.Save(Document, false);

            // create records node
            XmlNode nodeRecords = WSD9Xml.CreateNode(Document.DocumentElement, XKEY_Records);
            Records = new WSD9MasstrackRecords(nodeRecords, this);

            // no filename yet
            FileName = string.Empty;

            result = true;
            return result;
        }

        /// <summary>
        /// Builds a new Record node from the given item list. Each element becomes a Parameter
        /// carrying its position, element index, masstrack type, value and statistics, and Changed
        /// is set afterwards.
        /// </summary>
        public bool AppendNewRecord(WSD9ItemList itemList)
        {
            if (Document == null)
            {
                CreateNewDocument();
            }

            // preconditions
            if (Records == null || Records.Count == 0)
            {
                // While there are no records yet, the document is rebuilt from scratch, so the
                // item list section reflects the current ItemList before the first record is
                // written.
                CreateNewDocument();
            }

            // new record node from items
            XmlNode nodeRecords = WSD9Xml.GetNode(Document.DocumentElement, XKEY_Records);
            // The ID is the number of Record nodes already present; with three records, the new
            // one gets ID 3.
            int id = nodeRecords.ChildNodes.Count;  // 0 based index
            // The creation time is stored as an OLE automation date number, which
            // WSD9MasstrackRecord.CreatedAt converts back.
            double dateStamp = DateTime.Now.ToOADate();
            XmlNode nodeRecord = WSD9Xml.CreateNode(nodeRecords, XKEY_Record);
            WSD9Xml.CreateAttribute(nodeRecord, XKEY_Record_ID, id.ToString());
            WSD9Xml.CreateAttribute(nodeRecord, XKEY_Record_CreatedAt, dateStamp.ToString());

            XmlNode nodeParams = WSD9Xml.CreateNode(nodeRecord, XKEY_Parameters);
            // Parameter IDs run from 0 in item list order, while ElmID keeps the element's own
            // Index.
            int iParam = 0;
            // loop through items to create parameters
            foreach (WSD9ItemListElement itemEntry in itemList)
            {
                WSD9Item item = itemEntry.Item;
                XmlNode nodeParam = WSD9Xml.CreateNode(nodeParams, XKEY_Parameter);
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_ID, iParam.ToString());
                iParam++;
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_ElmID, itemEntry.Index.ToString());
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Type, ((int)(item.MasstrackType)).ToString());
                // variable count?
                if (item.Variables.Count == 1)
                {
                    // A single-variable item stores its BaseValue. Otherwise the values of
                    // variables with VarID above 1 are joined with '|'; e.g. VarIDs 1, 2 and 3
                    // holding 9, 5 and 7 give "5|7".
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Value, item.BaseValue.ToString());
                }
                else
                {
                    // multiple variables: use only for summary statistics as addtitional values
                    // only use non state variables (usually only first variable is base value, so start with 2nd)
                    StringBuilder sb = new StringBuilder();
                    foreach (WSD9Variable variable in item.Variables)
                    {
                        if (variable.VarID > 1)
                        {
                            if (sb.Length == 0)
                            {
                                sb.Append(variable.Value.ToString());
                            }
                            else
                            {
                                sb.AppendFormat("|{0}", variable.Value.ToString());
                            }
                        }
                    }
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Value, sb.ToString());
                }
                // Constant items get empty Average, Range and StdDev; every other type takes them
                // from the element's Statistics.
                if (item.MasstrackType == WSD9Item.MasstrackTypeEnum.Constant)
                {
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Average, string.Empty);
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Range, string.Empty);
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_StdDev, string.Empty);
                }
                else
                {
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Average, itemEntry.Statistics.Average.ToString());
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Range, itemEntry.Statistics.Range.ToString());
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_StdDev, itemEntry.Statistics.StdDev.ToString());
                }
            }

            // add record
            Records.Add(new WSD9MasstrackRecord(nodeRecord, Records));

            // something changed
            Changed = true;

            return true;
        }

        /// <summary>
        /// Copies an unsaved record into the document under a fresh record ID, keeping its
        /// CreatedAt and its parameters' own IDs. Null or already saved records return false and
        /// change nothing. The record object passed in is what gets added to Records, not an object
        /// built over the new node.
        /// </summary>
        public bool AppendNewRecord(WSD9MasstrackRecord record)
        {
            bool result = false;

            if (record == null || record.Saved == true)
            {
                return result;
            }

            if (Document == null)
            {
                CreateNewDocument();
            }

            // preconditions
            if (Records == null || Records.Count == 0)
            {
                CreateNewDocument();
            }

            // new record node from items
            XmlNode nodeRecords = WSD9Xml.GetNode(Document.DocumentElement, XKEY_Records);
            int id = nodeRecords.ChildNodes.Count;  // 0 based index
            double dateStamp = record.CreatedAt.ToOADate();
            XmlNode nodeRecord = WSD9Xml.CreateNode(nodeRecords, XKEY_Record);
            WSD9Xml.CreateAttribute(nodeRecord, XKEY_Record_ID, id.ToString());
            WSD9Xml.CreateAttribute(nodeRecord, XKEY_Record_CreatedAt, dateStamp.ToString());

            XmlNode nodeParams = WSD9Xml.CreateNode(nodeRecord, XKEY_Parameters);
            // loop through items to create parameters
            foreach (WSD9MasstrackParameter param in record.Parameters)
            {
                XmlNode nodeParam = WSD9Xml.CreateNode(nodeParams, XKEY_Parameter);
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_ID, param.ID.ToString());
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_ElmID, param.ItemListElementIndex.ToString());
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Type, ((int)(param.Type)).ToString());
                WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Value, param.Value);
                if (param.Type == WSD9Item.MasstrackTypeEnum.Constant)
                {
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Average, string.Empty);
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Range, string.Empty);
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_StdDev, string.Empty);
                }
                else
                {
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Average, param.Average.ToString());
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_Range, param.Range.ToString());
                    WSD9Xml.CreateAttribute(nodeParam, XKEY_Parameter_StdDev, param.StdDev.ToString());
                }
            }

            // add record
            Records.Add(record);

            // something changed
            Changed = true;

            // success
            result = true;
            return result;
        }

        /// <summary>
        /// FileName is set and Records cleared before the load, so a failure leaves the track with
        /// the new name, a newly constructed item list and no records. The exception is kept in
        /// Error and false is returned. A file without a Records node also returns false.
        /// </summary>
        public bool Open(string fileName)
        {
            bool result = false;

            if (Document == null)
            {
                CreateNewDocument();
            }

            FileName = fileName;
            // restore items and records
            Records = null;
            ItemList = new WSD9ItemList(this);

            try
            {
                // open document
                Document.Load(FileName);
                // load items
                ItemList.Load(Transmitters, Document);
                // open records
                XmlNode nodeRecords = WSD9Xml.GetNode(Document.DocumentElement, XKEY_Records);
                if (nodeRecords == null)
                {
                    result = false;
                    return result;
                }
                Records = new WSD9MasstrackRecords(nodeRecords, this);

                // The assignments to FileName, ItemList and Records above set Changed, so both
                // flags are reset only after a successful load.
                Changed = false;
                ItemList.Changed = false;

                result = true;
            }
            catch (Exception exception)
            {
                Error = exception;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Writes the whole document to the given path; on any exception it stores the exception in
        /// Error and returns false.
        /// </summary>
        public bool SaveAs(string fileName)
        {
            bool result = false;

            try
            {
                FileName = fileName;

                Document.Save(FileName);
                result = true;
            }
            catch (Exception exception)
            {
                Error = exception;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The copy shares the same XmlDocument object, and its record list is rebuilt from the
        /// same Records node, so XML edits made through either object affect both.
        /// </summary>
        public WSD9Masstrack Clone()
        {
            WSD9Masstrack result = new WSD9Masstrack(this.Transmitters, this.ItemList.Clone());
            result.Changed = this.Changed;
            result.Document = this.Document;
            result.Error = this.Error;
            result.FileName = this.FileName;
            result.ItemList = this.ItemList.Clone();
            result.Records = this.Records.Clone();
            return result;
        }

        #endregion Files

        #region Properties

        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

        /// <summary>
        /// Every assignment marks the track changed, even when the value is the same.
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            set
            {
                mChanged = true;
                mFileName = value;
            }
        }

        public WSD9ItemList ItemList
        {
            get { return mItemList; }
            set
            {
                mChanged = true;
                mItemList = value;
            }
        }

        public WSD9MasstrackRecords Records
        {
            get { return mRecords; }
            set
            {
                mChanged = true;
                mRecords = value;
            }
        }

        /// <summary>
        /// Document can only be replaced from inside this class, by CreateNewDocument or Clone.
        /// </summary>
        public XmlDocument Document { get; private set; }
        public Exception Error { get; set; }
        public WSD9Transmitters Transmitters { get; set; }

        #endregion Propeties
    }
}
