/*
 * Logs write operations on flagged items into an XML history file. SaveItem accepts only write
 * commands while the mode is Running and, through AppendEntry, adds an Entry element to the
 * in-memory HistorianDocument; if the transmitter's serial numbers still need reading, the item
 * waits in HistorianItems until the asynchronous reads finish. Save stores the mode, file name and
 * grouping settings, merges the buffered entries into the file's existing content, writes it and
 * starts a new empty buffer. Load, run by the constructor, creates that buffer and settles the
 * file name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace TelsaVan
{
    public class WSD9Historian
    {
        #region Class Variables
        /// <summary>
        /// Backing field of HistorianMode; assigning it directly skips the started and stopped
        /// events.
        /// </summary>
        public WorkModeEnum _historianMode;
        #endregion

        #region Enumerators
        public enum WorkModeEnum
        {
            Stopped = 0,
            Running = 1,
            Suspended = 2,
        }
        #endregion

        #region Constants

        // names of nodes
        public const string HSecRootNode = "Historian";
        /// <summary>
        /// Element and attribute names used in the history file.
        /// </summary>
        public const string HSecEntry = "Entry";
        public const string HKeyDateTime = "DateTime";
        public const string HKeyTechnician = "Technician";
        public const string HKeyCompany = "Company";
        public const string HKeyCA = "CA";
        public const string HKeyTxmTypeName = "TxmTypeName";
        public const string HKeyTxmName = "TxmName";
        public const string HKeyTxmSerial = "SE";
        public const string HKeySensorSerial = "SN";
        public const string HSecItem = "Item";
        public const string HKeyItemID = "ID";
        public const string HSecVariables = "Variables";
        public const string HKeyVariable = "Variable";
        public const string HKeyVariableID = "ID";
        public const string HKeyDimension = "Dimension";
        public const string HKeyUnit = "Unit";
        public const string HKeyDecimals = "Decimals";


        /// <summary>
        /// Section, key and attribute names for WSD9Settings; HSEC_HISTORIAN has the same text as
        /// the XML root but addresses the settings store.
        /// </summary>
        public const string HSEC_HISTORIAN = "Historian";
        public const string HKEY_HISTORIANMODE = "Mode";
        public const string HKEY_HISTORIANFILENAME = "FileName";
        public const string HKEY_HISTORIANGROUPS = "Groups";
        public const string HATTR_HISTORIAN_VALUE = "Value";
        public const string defHistorianFileName = "Historian.xml";

        #endregion

        #region Constructors

        /// <summary>
        /// Technician and Company are read once from the registered owner and organisation and
        /// stamped on every entry. The mode events raised by Load reach no handler, since nothing
        /// can subscribe yet.
        /// </summary>
        public WSD9Historian(WSD9Settings settings, WSD9Localizer localizer)
        {
            Settings = settings;
            Localizer = localizer;
            WSD9Registry reg = new WSD9Registry();
            Technician = reg.WindowsRegisteredOwner.Trim();
            Company = reg.WindowsRegisteredOrganization.Trim();
            reg = null;
            Load();  
            
        }
        #endregion

        #region Events
        public delegate void OnNewItemAddedHandler(object sender, XmlNode e);
        public event OnNewItemAddedHandler OnNewItemAdded;


        public delegate void OnHistorianStoppedEventHandler(object sender, EventArgs e);
        public delegate void OnHistorianStartedEventHandler(object sender, EventArgs e);

        public event OnHistorianStoppedEventHandler OnHistorianStopped;
        public event OnHistorianStartedEventHandler OnHistorianStarted;
        #endregion

        #region Public Methods

        /// <summary>
        /// Settings are written whatever the mode, and a non-running historian returns true without
        /// touching the file. Error is cleared first so only failures from this call show. Example:
        /// a file with 3 entries plus a buffer of 2 is written with 5, then the buffer is replaced
        /// so those 2 are not appended again.
        /// </summary>
        public bool Save()
        {
            bool retValue = false;
            Error = null;
            // Save paremeters
            Settings.SaveSettings(HSEC_HISTORIAN, HKEY_HISTORIANFILENAME, HATTR_HISTORIAN_VALUE, HistorianFileName);
            Settings.SaveSettings(HSEC_HISTORIAN, HKEY_HISTORIANMODE, HATTR_HISTORIAN_VALUE, ((int)HistorianMode).ToString());
            Settings.SaveSettings(HSEC_HISTORIAN, HKEY_HISTORIANGROUPS, HATTR_HISTORIAN_VALUE, ColumnGrouping);


            if (HistorianMode != WorkModeEnum.Running)
            {
                retValue = true;
                return retValue;
            }

            // Save historian data
            XmlDocument xmlDoc = GetCurrentHistorianDocument();


            // A failed read of the file skips the write and keeps the buffer for a later Save.
            if (Error == null)
            {
                try
                {
                    xmlDoc.Save(HistorianFileName);
                    HistorianDocument = WSD9Xml.CreateXmlDocument(HSecRootNode);
                    retValue = true;
                }
                catch (Exception ex)
                {
                    Error = ex;
                    retValue = false;
                }
            }
            return retValue;
        }
        /// <summary>
        /// Missing settings are filled in and stored: the mode defaults to Running, and an empty
        /// file name or one naming a file that no longer exists becomes Historian.xml in the
        /// historian folder. The buffer is always recreated, so unsaved entries are dropped when
        /// Load runs again.
        /// </summary>
        public void Load()
        {
            string tmp = Settings.GetSettings(HSEC_HISTORIAN, HKEY_HISTORIANMODE, HATTR_HISTORIAN_VALUE, string.Empty);
            if (string.IsNullOrEmpty(tmp))
            {
                tmp = ((int)WorkModeEnum.Running).ToString();
                Settings.SaveSettings(HSEC_HISTORIAN, HKEY_HISTORIANMODE, HATTR_HISTORIAN_VALUE, tmp);
            }
            HistorianMode = (WorkModeEnum)WSD9Utility.lsCInt(tmp);


            tmp = Settings.GetSettings(HSEC_HISTORIAN, HKEY_HISTORIANFILENAME, HATTR_HISTORIAN_VALUE, string.Empty);
            if (string.IsNullOrEmpty(tmp) || (File.Exists(tmp) == false) )
            {
                tmp = Path.Combine(Settings.AppFolderHistorian, defHistorianFileName);
                Settings.SaveSettings(HSEC_HISTORIAN, HKEY_HISTORIANFILENAME, HATTR_HISTORIAN_VALUE, tmp);

            }
            HistorianFileName = tmp;
            tmp = Settings.GetSettings(HSEC_HISTORIAN, HKEY_HISTORIANGROUPS, HATTR_HISTORIAN_VALUE, string.Empty);
            if (string.IsNullOrEmpty(tmp))
            {
                Settings.SaveSettings(HSEC_HISTORIAN, HKEY_HISTORIANGROUPS, HATTR_HISTORIAN_VALUE, tmp);
            }
            ColumnGrouping = tmp;

            HistorianDocument = WSD9Xml.CreateXmlDocument(HSecRootNode);



        }

        /// <summary>
        /// Returns the file's contents with the in-memory entries appended. The buffer itself is
        /// not cleared here; Save clears it after the file is written.
        /// </summary>
        public XmlDocument GetCurrentHistorianDocument()
        {
            XmlDocument xmlDoc = null;
            try
            {
                // Without a file the merge starts from an empty Historian root.
                if (File.Exists(HistorianFileName) == false)
                {
                    xmlDoc = WSD9Xml.CreateXmlDocument(HSecRootNode);
                }
                else
                {

                    xmlDoc = new XmlDocument();
                    // A null XmlResolver stops the loader from fetching external resources
                    // referenced by the file.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(HistorianFileName);

                }
                if (HistorianDocument.DocumentElement.ChildNodes.Count > 0)
                {
                    foreach (XmlNode node in HistorianDocument.DocumentElement.ChildNodes)
                    {
                        var importedNode = xmlDoc.ImportNode(node, true);
                        xmlDoc.DocumentElement.AppendChild(importedNode);
                    }

                }
            }
            catch (Exception ex)
            {
                // The caller then gets whatever was built so far, possibly null, and must check
                // Error.
                Error = ex;
            }

            return xmlDoc;
        }

        /// <summary>
        /// Returns true only when an entry is appended at once. Items lacking both Item and
        /// ItemUser, with the Historian flag off, without a protocol or from a read command are
        /// ignored; a deferred item returns false but is logged later by OnReadSerialNUmber.
        /// </summary>
        public bool SaveItem(WSD9TxmComEventArgs e)
        {
            bool retValue = false;
            if (e == null)
                return retValue;
            if (HistorianMode != WorkModeEnum.Running)
                return retValue;
            WSD9ComHistoryEntry item = e.Entry;
            if (item == null)
                return retValue;
            var hItem = item.Item;
            if (hItem == null)
                hItem = item.ItemUser;
            if (hItem == null)
                return retValue;
            if (hItem.Historian == false)
                return retValue;
            if (item.Protocol == null)
                return retValue;

            if (item.Protocol.CommandType == CommandTypeEnum.WriteCommand)
            {
                try
                {
                    if (CheckSerialNumbers(e))
                        retValue = AppendEntry(hItem);
                    else
                    {
                        HistorianItems.Add(hItem);
                        retValue = false;
                    }
                }
                catch
                {
                    retValue = false;
                }
            }
            return retValue;
        }
        #region Private Methods
        /// <summary>
        /// The node is created by the buffer document so it can be appended there, and the same
        /// node is handed to OnNewItemAdded subscribers.
        /// </summary>
        private bool AppendEntry(WSD9Item item)
        {
            bool retValue = false;
            if (item == null)
                return retValue;
            XmlNode entryNode = HistorianDocument.CreateNode(XmlNodeType.Element, HSecEntry, null);
            GetHistorianEntry(entryNode, item);
            HistorianDocument.DocumentElement.AppendChild(entryNode);

            if (OnNewItemAdded != null)
                OnNewItemAdded(this, entryNode);
            retValue = true;


            return retValue;
        }
        public string Technician { get; private set; }
        public string Company { get; private set; }
        /// <summary>
        /// Starts an asynchronous re-read for each dirty serial-number item and counts the pending
        /// reads in SerialNumberReadState, counting from 0 when no entry is waiting for them.
        /// Returns true only when none were needed.
        /// </summary>
        private bool CheckSerialNumbers(WSD9TxmComEventArgs e)
        {
            bool retValue = true;
            var transmitter = e.Entry.Transmitter;
            if (HistorianItems.Count == 0)
                SerialNumberReadState = 0;
            if (transmitter.TransmitterSerialNumberItem != null)
            {
                if (transmitter.TransmitterSerialNumberItem.IsDirty())
                {
                    transmitter.ReadTxm(transmitter.TransmitterSerialNumberItem, new WSD9AsyncCom.OnCompleteEventHandler(OnReadSerialNUmber));
                    retValue = false;
                    SerialNumberReadState++;

                }
            }
            if (transmitter.SensorSerialNumberItem != null)
            {
                if (transmitter.SensorSerialNumberItem.IsDirty())
                {
                    transmitter.ReadTxm(transmitter.SensorSerialNumberItem, new WSD9AsyncCom.OnCompleteEventHandler(OnReadSerialNUmber));
                    retValue = false;
                    SerialNumberReadState++;

                }
            }
            return retValue;
        }
        /// <summary>
        /// The deferred entries are appended when the last pending read completes, whatever its
        /// outcome, so they record the serial numbers read back.
        /// </summary>
        private void OnReadSerialNUmber(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Example: two dirty serial numbers set the count to 2; the first completion leaves 1
            // and does nothing, the second reaches 0, appends every deferred item and empties the
            // list.
            SerialNumberReadState--;
            if (SerialNumberReadState <= 0)
            {
                HistorianItems.ForEach(item => AppendEntry(item));
                HistorianItems.Clear();
            }
        }

        /// <summary>
        /// Stamps the time as an OLE Automation date number, the technician and company, and
        /// details of the device two parents above the item; each serial number is "-" when its
        /// item or value is missing.
        /// </summary>
        private XmlNode GetHistorianEntry(XmlNode node, WSD9Item item)
        {


            if (node == null || item == null)
                return node;
            WSD9Xml.CreateAttribute(node, HKeyDateTime, System.DateTime.Now.ToOADate().ToString());
            WSD9Xml.CreateAttribute(node, HKeyTechnician, Technician);
            WSD9Xml.CreateAttribute(node, HKeyCompany, Company);
            var device = item.Parent.Parent;
            WSD9Xml.CreateAttribute(node, HKeyCA, device.ComAddress.ToString());
            WSD9Xml.CreateAttribute(node, HKeyTxmTypeName, device.TxmTypeName);
            WSD9Xml.CreateAttribute(node, HKeyTxmName, device.Title);
            string sernum = "-";
            if (device.SensorSerialNumberItem != null)
                if (device.SensorSerialNumberItem.BaseValue != null)
                    sernum = device.SensorSerialNumberItem.BaseValue.ToString();
            WSD9Xml.CreateAttribute(node, HKeySensorSerial, sernum);
            sernum = "-";
            if (device.TransmitterSerialNumberItem != null)
                if (device.TransmitterSerialNumberItem.BaseValue != null)
                    sernum = device.TransmitterSerialNumberItem.BaseValue.ToString();
            WSD9Xml.CreateAttribute(node, HKeyTxmSerial, sernum);
            XmlNode itemNode = WSD9Xml.CreateNode(node, HSecItem);
            WSD9Xml.CreateAttribute(itemNode, HKeyItemID, item.ItemID.ToString());

            XmlNode varsNode = WSD9Xml.CreateNode(itemNode, HSecVariables);


            // With several variables only those with an ID above zero are recorded; otherwise the
            // first variable is recorded whatever its ID.
            if (item.Variables.Count > 1)
            {
                foreach (var variable in item.Variables)
                {
                    if (variable.VarID > 0)
                    {

                        CreateVariable(varsNode, variable);
                    }
                }
            }
            else
            {
                CreateVariable(varsNode, item.Variables[0]);
            }

            return node;
        }

        /// <summary>
        /// The value becomes the element text only when it is not null; otherwise the Variable
        /// element stays empty.
        /// </summary>
        private void CreateVariable(XmlNode variablesNode,  WSD9Variable variable)
        {
            XmlNode varNode = null;
            varNode = WSD9Xml.CreateNode(variablesNode, HKeyVariable);
            WSD9Xml.CreateAttribute(varNode, HKeyVariableID, variable.VarID.ToString());
            WSD9Xml.CreateAttribute(varNode, HKeyDimension, variable.Dimension.ToString());
            WSD9Xml.CreateAttribute(varNode, HKeyUnit, variable.Unit.ToString());
            WSD9Xml.CreateAttribute(varNode, HKeyDecimals, variable.Decimals.ToString());
            if (variable.Value != null)
                varNode.InnerText = variable.Value.ToString();
            return;
        }



        #endregion

        #endregion
        #region Properties

        public WSD9Localizer Localizer { get; private set; }

        public WSD9Settings Settings { get; private set; }

        /// <summary>
        /// Both reading and writing raise OnHistorianStarted for Running and OnHistorianStopped for
        /// Stopped or Suspended, so every mode check in Save and SaveItem also notifies
        /// subscribers; values outside the enum raise neither.
        /// </summary>
        public WorkModeEnum HistorianMode
        {
            get
            {
                switch (_historianMode)
                {
                    case WorkModeEnum.Stopped:
                    case WorkModeEnum.Suspended:
                        if (OnHistorianStopped != null)
                            OnHistorianStopped(this, new EventArgs());
                        break;
                    case WorkModeEnum.Running:
                        if (OnHistorianStarted != null)
                            OnHistorianStarted(this, new EventArgs());
                        break;
                }
                return _historianMode;
            }
            set
            {
                _historianMode = value;
                switch (_historianMode)
                {
                    case WorkModeEnum.Stopped:
                    case WorkModeEnum.Suspended:
                        if (OnHistorianStopped != null)
                            OnHistorianStopped(this, new EventArgs());
                        break;
                    case WorkModeEnum.Running:
                        if (OnHistorianStarted != null)
                            OnHistorianStarted(this, new EventArgs());
                        break;
                }
            }
        }

        /// <summary>
        /// Load may replace a stored path with the default when that file does not exist.
        /// </summary>
        public String HistorianFileName { get; set; }

        /// <summary>
        /// Entries appended since the last successful Save or the last Load.
        /// </summary>
        public XmlDocument HistorianDocument { get; set; }
        /// <summary>
        /// Last exception from Save or GetCurrentHistorianDocument; only Save resets it.
        /// </summary>
        public Exception Error { get; set; }
        public string ColumnGrouping { get; set; }
        /// <summary>
        /// Outstanding serial-number reads; deferred items are flushed once it drops to zero or
        /// below.
        /// </summary>
        private int SerialNumberReadState { get; set; }
        /// <summary>
        /// Items waiting for those reads, appended in arrival order.
        /// </summary>
        private List<WSD9Item> HistorianItems { get; } = new List<WSD9Item>();
        #endregion
    }
}
