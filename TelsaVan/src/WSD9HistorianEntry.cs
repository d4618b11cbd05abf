/*
 * Rebuilds one historian entry from an XML node. Header attributes such as time, technician,
 * company, communication address, transmitter names and serial numbers are copied into properties.
 * The transmitter type named in the node is then looked up in the supplied collection. When that
 * type is known, the stored item is taken from it and the saved variable values are written into
 * that item; when it is not, a one-line description goes into ErrorInfo instead. Item stays null
 * whenever the type is unknown or the item data is absent.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace TelsaVan
{
    public class WSD9HistorianEntry
    {
        #region Members

        /// <summary>
        /// Node keeps the source XML; the value RestoreItem returns is ignored here because
        /// RestoreItem also assigns Item.
        /// </summary>
        public WSD9HistorianEntry(XmlNode node, WSD9Transmitters transmitters)
        {
            Node = node;
            RestoreItem(node, transmitters);
        }

        // restore item from xml
        private WSD9Item RestoreItem(XmlNode node, WSD9Transmitters transmitters)
        {
            Item = null;
            Transmitter = null;

            // ErrorInfo is reused and emptied on each restore, so it only ever describes the
            // current node.
            if (ErrorInfo == null)
            {
                ErrorInfo = new StringBuilder();
            }
            else
            {
                ErrorInfo.Length = 0;
            }

            // Details

            string value = WSD9Xml.GetAttributeValue(node, "DateTime");
            // The date is stored as an OLE automation date number; if the attribute is missing,
            // CreatedAt keeps its default value.
            if (!string.IsNullOrEmpty(value))
            {
                CreatedAt = DateTime.FromOADate(WSD9Utility.lsCDbl(value));
            }

            Technician = WSD9Xml.GetAttributeValue(node, "Technician");
            Company = WSD9Xml.GetAttributeValue(node, "Company");
            value = WSD9Xml.GetAttributeValue(node, "CA");
            if (!string.IsNullOrEmpty(value))
            {
                CommunicationAddress = WSD9Utility.lsCInt(value);
            }
            TransmitterTypeName = WSD9Xml.GetAttributeValue(node, "TxmTypeName");
            TransmitterName = WSD9Xml.GetAttributeValue(node, "TxmName");
            TransmitterSerialNumber = WSD9Xml.GetAttributeValue(node, "SE");
            SensorSerialNumber = WSD9Xml.GetAttributeValue(node, "SN");

            // check transmitter type
            Transmitter = transmitters.GetTransmitter(TransmitterTypeName);
            // An unknown type name leaves Transmitter null and takes the else branch, which writes
            // the date, the time in 12-hour hh:mm:ss form, the address, the name and the type into
            // ErrorInfo.
            if (Transmitter != null)
            {
                // get item node
                XmlNode itemNode = node.ChildNodes[0];
                // Only the first child is examined, and only if it is named Item in any letter
                // case; any other layout leaves Item null.
                if (itemNode != null && itemNode.Name.Equals("Item", StringComparison.CurrentCultureIgnoreCase))
                {
                    // get item id
                    value = WSD9Xml.GetAttributeValue(itemNode, "ID");
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The stored ID selects the template item on the transmitter, and Clone is
                        // applied to it before the variables are loaded into Item.
                        int itemID = WSD9Utility.lsCInt(value);
                        // get item from transmitter type
                        Item = Transmitter.Items.GetItem(itemID).Clone();

                        XmlNode variablesNode = itemNode.ChildNodes[0];
                        // Variables must likewise be the first child of the Item node; each of its
                        // children is handed to LoadVariable.
                        if (variablesNode != null && variablesNode.Name.Equals("Variables", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foreach (XmlNode variableNode in variablesNode.ChildNodes)
                            {
                                LoadVariable(Item, Transmitter, variableNode);
                            }
                        }
                    }
                }
            }
            else
            {
                // show non-capability information
                ErrorInfo.AppendFormat("{0} {1}: {2:D}, {3}, {4}", CreatedAt.ToShortDateString(), CreatedAt.ToString("hh:mm:ss"), CommunicationAddress, TransmitterName, TransmitterTypeName);
                // The item ID and a "<br />" separator are appended only when the first child is
                // an Item node.
                XmlNode itemNode = node.ChildNodes[0];
                if (itemNode != null && itemNode.Name.Equals("Item", StringComparison.CurrentCultureIgnoreCase))
                {
                    ErrorInfo.AppendFormat(", ItemID = {0}{1}", WSD9Xml.GetAttributeValue(itemNode, "ID"), "<br />");
                }
            }
            return Item;
        }

        // Variablen aus Datei holen
        private void LoadVariable(WSD9Item item, IWSD9Transmitter transmitter, XmlNode variableNode)
        {
            // A missing ID leaves -1, and any variable that the item does not return for the ID is
            // skipped entirely.
            int varId = -1;
            string value = WSD9Xml.GetAttributeValue(variableNode, "ID");
            if (!string.IsNullOrEmpty(value))
            {
                varId = WSD9Utility.lsCInt(value);
            }
            // find variable in item
            WSD9Variable variable = item.Variables.GetVariable(varId);
            if (variable != null)
            {
                // read value
                value = WSD9Xml.GetAttributeValue(variableNode, "Dimension");
                // Dimension, Unit and Decimals are overwritten only when their attribute is
                // present; otherwise the template values stay.
                if (!string.IsNullOrEmpty(value))
                {
                    variable.Dimension = WSD9Utility.lsCInt(value);
                }
                value = WSD9Xml.GetAttributeValue(variableNode, "Unit");
                if (!string.IsNullOrEmpty(value))
                {
                    variable.Unit = WSD9Utility.lsCInt(value);
                }
                value = WSD9Xml.GetAttributeValue(variableNode, "Decimals");
                if (!string.IsNullOrEmpty(value))
                {
                    variable.Decimals = WSD9Utility.lsCInt(value);
                }
                value = variableNode.InnerText;
                // Convert value to respective data type
                string dataTypeName = transmitter.DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim();
                // The transmitter's data type name for the variable, lower-cased and trimmed,
                // chooses how the element text is converted. For example, " UInt " becomes "uint"
                // and uses lsCUInt16, string text is only trimmed, and any name not listed falls
                // back to lsCFloat.
                switch (dataTypeName)
                {
                    case "byte":
                        variable.Value = WSD9Utility.lsCByte(value);
                        break;
                    case "uint":
                        variable.Value = WSD9Utility.lsCUInt16(value);
                        break;
                    case "ulong":
                        variable.Value = WSD9Utility.lsCULong(value);
                        break;
                    case "string":
                        variable.Value = value.Trim();
                        break;
                    default:
                        variable.Value = WSD9Utility.lsCFloat(value);
                        break;
                }
            }
        }

        #endregion Members

        #region Eigenschaften

        public XmlNode Node { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Technician { get; set; }
        public string Company { get; set; }
        public int CommunicationAddress { get; set; }
        public string TransmitterTypeName { get; set; }
        public string TransmitterName { get; set; }
        public string TransmitterSerialNumber { get; set; }
        public string SensorSerialNumber { get; set; }
        public WSD9Item Item { get; set; }
        public IWSD9Transmitter Transmitter { get; set; }
        public StringBuilder ErrorInfo { get; set; }

        #endregion Eigenschaften
    }
}
