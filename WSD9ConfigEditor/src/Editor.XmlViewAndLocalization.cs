using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using TelsaVan;
using SolsaVio;

using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using C1.Win.C1Ribbon;


namespace WSD9ConfigEditor
{
    public partial class Editor : ChildRibbonForm
    {
        /// <summary>
        /// Recursive method that reads in the XML configuration file hierarchy.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="level"></param>
        private void GetXMLData(XmlNode xmlNode, int level)
        {
            // Comment nodes get no row, so the grid shows only elements, attributes and text
            // nodes.
            if (xmlNode.NodeType == XmlNodeType.Comment)
            {
                return;
            }

            // The row count before Add is the index the new row will get, because rows are always
            // appended at the end.
            int i = fgXml.Rows.Count;

            fgXml.Rows.Add();
            fgXml[i, 0] = xmlNode.Name;

            fgXml.Rows[i].Height = 18;
            // UserData keeps the XmlNode or XmlAttribute behind each row, so handlers can tell
            // node rows from attribute rows by its type.
            fgXml.Rows[i].UserData = xmlNode;

            string txt = string.Empty;

            // Column 1 gives a short summary of each node. For an Item it is the ID plus the Title
            // of the first grandchild, for a Baud the ID plus its value, and for anything else the
            // ID plus its own Title.
            if (xmlNode.Name == "Item")
            {
                if (xmlNode.Attributes[HkeyXmlID] != null)
                {
                    txt = xmlNode.Attributes[HkeyXmlID].Value;
                }

                // Each step of this chain is checked in turn, so an Item with no children, or
                // whose first child has no children, still shows just its ID.
                if (xmlNode.ChildNodes.Count > 0 &&
                    xmlNode.ChildNodes[0].ChildNodes.Count > 0 &&
                    xmlNode.ChildNodes[0].ChildNodes[0].Attributes[HkeyXmlTitle] != null)
                {
                    txt += string.Format(", {0}",
                                         xmlNode.ChildNodes[0].ChildNodes[0].Attributes[HkeyXmlTitle].Value);
                }
            }
            else if (xmlNode.Name == "Baud")
            {
                if (xmlNode.Attributes[HkeyXmlID] != null)
                {
                    txt = xmlNode.Attributes[HkeyXmlID].Value;
                }
                if (xmlNode.Attributes[HkeyValue] != null)
                {
                    txt += string.Format(", {0}",
                                         xmlNode.Attributes[HkeyValue].Value);
                }
            }
            else if (xmlNode.Attributes != null)
            {
                if (xmlNode.Attributes[HkeyXmlID] != null)
                {
                    txt = xmlNode.Attributes[HkeyXmlID].Value;
                }
                if (xmlNode.Attributes[HkeyXmlTitle] != null)
                {
                    txt += string.Format(", {0}",
                                         xmlNode.Attributes[HkeyXmlTitle].Value);
                }
            }

            fgXml[i, 1] = txt;

            // Only element rows become tree nodes. Attribute rows added below stay plain rows, so
            // they sit inside this node and fold away with it.
            fgXml.Rows[i].IsNode = true;

            Node node = fgXml.Rows[i].Node;
            node.Level = level;

            // Attributes are added before the children are recursed into, so a node's attributes
            // always come right after its own row and before any child element.
            if (xmlNode.Attributes != null)
            foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
            {
                i = fgXml.Rows.Count;

                fgXml.Rows.Add();
                fgXml.Rows[i].Height = 18;
                fgXml[i, 0] = xmlAttribute.Name;
                fgXml[i, 1] = xmlAttribute.Value;
                fgXml.SetCellImage(i, 0, PropertyImage);
                fgXml.Rows[i].UserData = xmlAttribute;
            }

            if (xmlNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode node2 in xmlNode.ChildNodes)
                {
                    // Children are one level deeper. Together with the attribute rows, this turns
                    // the grid into a depth-first copy of the XML tree.
                    GetXMLData(node2, level + 1);
                }
            }

            // Collapsing happens only after all the children are added, so that they end up
            // hidden. The root (level 0) stays expanded and gets the open folder image.
            if (level > 0)
            {
                node.Expanded = false;
                node.Collapsed = true;
                node.Image = Properties.Resources.closedFolder;
            }
            else
            {
                node.Image = Properties.Resources.openFolder;
            }
        }

        private void fgXml_AfterCollapse(object sender, RowColEventArgs e)
        {
            // Row 0 is the header row, so only data rows are handled.
            if (e.Row >= 1 && e.Row < fgXml.Rows.Count)
            {
                Node node = fgXml.Rows[e.Row].Node;

                // This handles expanding as well as collapsing: the folder image follows whatever
                // state the node ends up in.
                if (node.Expanded)
                {
                    node.Image = Properties.Resources.openFolder;
                }
                else
                {
                    node.Image = Properties.Resources.closedFolder;
                }
            }
        }

        private void fgXml_DoubleClick(object sender, EventArgs e)
        {
            // Row 0 is the header row. A double click there, or with no row selected, does
            // nothing.
            if (fgXml.Row >= 1 && fgXml.Row < fgXml.Rows.Count)
            {
                // A double click on an element row toggles it open or closed. Attribute rows keep
                // the grid's normal double click behaviour, such as starting an edit.
                Node node = fgXml.Rows[fgXml.Row].Node;

                // UserData is set for every row that GetXMLData adds.
                if (fgXml.Rows[fgXml.Row].UserData.GetType() == typeof(XmlAttribute))
                {
                    //accepts the default action.
                    return;
                }

                node.Expanded = !node.Expanded;
            }
        }

        private void UpdateFormTitle(string txmConfigFileName)
        {

            // A null name resets the title and clears the info button. Otherwise the button shows
            // the file name, plus the active language file name when that file exists on disk.
            if (txmConfigFileName != null)
            {
                string configFileName = Path.GetFileName(txmConfigFileName);

                Text = string.Format("{0} - {1}", configFileName, WSDGlobals.WinSD9_APPTITLE);

                string s = configFileName;

                if (mTxm != null)
                {
                    if (mTxm.Localizer.Languages.ActiveLanguage != null)
                    {
                        if (File.Exists(mTxm.Localizer.Languages.ActiveLanguage.FileName))
                        {
                            s = string.Format("{0}, {1}",
                                              configFileName, Path.GetFileName(mTxm.Localizer.Languages.ActiveLanguage.FileName));
                        }
                    }
                }
                infoButton.Text = s;
                // The full path, not just the file name, is kept in Tag so the file can be found
                // again later.
                infoButton.Tag = txmConfigFileName;
            }
            else
            {
                Text = WSDGlobals.WinSD9_APPTITLE;
                infoButton.Text = string.Empty;
            }

            //always update the property count
            UpdatePropertyCount();

        }

        /// <summary>
        /// Finds a value in a '|' delimited list.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="findThis"></param>
        /// <param name="returnItemID">Return the number in the found entry instead of its index.</param>
        /// <returns></returns>
        private int FindInList(string list, string findThis, bool returnItemID)
        {
            // The match is exact and case-sensitive, and the first match wins. When nothing
            // matches the result is -1. An empty list splits into one empty entry, so an empty
            // findThis returns 0.
            string[] items = list.Split(new char[] { '|' });
            int index = -1;

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == findThis)
                {
                    if (returnItemID)
                    {
                        // In this mode the number is parsed out of the matched text itself, not
                        // taken from its position in the list.
                        index = WSD9Utility.lsCGetNumberInt(items[i]);
                    }
                    else
                    {
                        index = i;
                    }
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Finds the index of a value in a '|' delimited list.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="findThis"></param>
        /// <returns></returns>
        private int FindInList(string list, string findThis)
        {
            return FindInList(list, findThis, false);
        }

        private void ShowNotEditable()
        {
        }

        /// <summary>
        /// Builds a list of Enabled - Disabled.
        /// </summary>
        /// <returns></returns>
        private string CreateEnDisList()
        {
            // The order is fixed as Disabled then Enabled, so index 0 means false and index 1
            // means true. GetBoolListValue depends on this.
            return string.Format("{0}|", GetStringEnabled(false)) +
                    GetStringEnabled(true);
        }

        /// <summary>
        /// Build a list of masstrack options.
        /// </summary>
        /// <returns></returns>
        public string CreateMasstrackList()
        {
            // Names come in enum order. GetMasstrackListValue casts a list index straight back to
            // the enum, so the enum's values must run 0, 1, 2 and so on in declaration order.
            string[] items = Enum.GetNames(typeof(WSD9Item.MasstrackTypeEnum));
            StringBuilder theList = new StringBuilder();
            foreach (string item in items)
            {
                if (theList.Length == 0)
                {
                    theList.Append(item);
                }
                else
                {
                    theList.AppendFormat("|{0}", item);
                }
            }
            return theList.ToString();
        }

        /// <summary>
        /// Creates a list of lists.
        /// </summary>
        /// <returns></returns>
        private string CreateListCollection()
        {
            // Index 0 is the "not used" entry, so list N is found at index N+1 in mTxm.Lists
            // order.
            string list = GetText(HkeyMsgNotUsed);

            foreach (WSD9List wList in mTxm.Lists)
            {
                list += string.Format("|{0}", wList.Title);
            }

            return list;
        }

        /// <summary>
        /// Create a list of data types.
        /// </summary>
        /// <returns></returns>
        private string CreateItemDataTypeList()
        {
            string list = string.Empty;
            foreach (WSD9DataType dT in mTxm.DataTypes)
            {
                // Only the entry with ID 0 is written without a leading '|', so that entry is
                // expected to come first. Otherwise the string would begin with a separator and
                // every index would shift by one.
                if (dT.ID == 0)
                {
                    list += dT.TypeName;
                }
                else
                {
                    list += string.Format("|{0}", dT.TypeName);
                }
            }
            return list;
        }

        /// <summary>
        /// Create a list of function parameter types.
        /// </summary>
        /// <returns></returns>
        private string CreateItemFunctionList()
        {
            string list = string.Empty;
            foreach (WSD9ItemFunction item in mTxm.ItemFunctions)
            {
                if (item.ID == 0)
                {
                    list += item.TypeName;
                }
                else
                {
                    list += string.Format("|{0}", item.TypeName);
                }
            }
            return list;
        }


        /// <summary>
        /// Create a list of dimensions.
        /// </summary>
        /// <returns></returns>
        private string CreateDimensionList()
        {
            string list = string.Empty;
            foreach (WSD9Dimension dim in mTxm.Dimensions)
            {
                // The same rule applies here: only DimensionID 0 is written without a separator,
                // so it must be the first entry.
                if (dim.DimensionID == 0)
                {
                    list += dim.Title;
                }
                else
                {
                    list += string.Format("|{0}", dim.Title);
                }
            }

            return list;
        }

        /// <summary>
        /// Create a list of units that match the variable's dimension. 
        /// </summary>
        /// <param name="varaible"></param>
        /// <returns></returns>
        private string CreateUnitList(WSD9Variable varaible)
        {
            // The units offered are limited to those of the variable's own dimension.
            WSD9Dimension dimension = mTxm.Dimensions.GetDimension(varaible.Dimension);

            return CreateUnitList(dimension);
        }

        /// <summary>
        /// Create a list of units based on the provided dimension.
        /// </summary>
        /// <param name="dimension"></param>
        /// <returns></returns>
        private string CreateUnitList(WSD9Dimension dimension)
        {
            string list = string.Empty;

            foreach (WSD9Unit unit in dimension.Units)
            {
                // UnitID 0 is expected first in each dimension, for the same reason as the other
                // ID-based lists.
                if (unit.UnitID == 0)
                {
                    list += unit.Title;
                }
                else
                {
                    list += string.Format("|{0}", unit.Title);
                }
            }

            return list;
        }

        /// <summary>
        /// Create the list of unit systems.
        /// </summary>
        /// <returns></returns>
        private string CreateUnitSystemList()
        {
            string list = string.Empty;
            foreach (string item in Enum.GetNames(typeof(WSD9Utility.UnitSystemEnum)))
            {
                if (list.Length == 0)
                {
                    list += item;
                }
                else
                {
                    list += string.Format("|{0}", item);
                }
            }
            return list;
        }

        /// <summary>
        /// Create a list of simulation modes.
        /// </summary>
        /// <returns></returns>
        private string CreateSimulationModeList()
        {
            string list = string.Empty;
            foreach (string item in Enum.GetNames(typeof(WSD9Simulation.SimulationModeEnum)))
            {
                if (list.Length == 0)
                {
                    list += item;
                }
                else
                {
                    list += string.Format("|{0}", item);
                }
            }
            return list;
        }

        /// <summary>
        /// Creat a baud rate list.
        /// </summary>
        /// <param name="bauds"></param>
        /// <returns></returns>
        private string CreateBaudsList(WSD9BaudRates bauds)
        {
            string list = string.Empty;
            foreach (WSD9BaudRate baud in bauds)
            {
                // The first value has no leading '|'. For example, rates of 9600 and 19200 give
                // "9600|19200".
                if (string.IsNullOrEmpty(list))
                {
                    list += baud.Value.ToString();
                }
                else
                {
                    list += string.Format("|{0}", baud.Value.ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// Create a list of items (variables).
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        private string CreateParentListCollection(WSD9Variable variable)
        {
            string list = string.Empty;

            // if we are on a variable that is an item group. otherwise the treeview node will be null.
            if (variable.Parent.Count > 1)
            {
                TreeNode node = null;
                string title = string.Empty;

                // make sure we have a node - if so then it is the parent node that the 
                // variable is associated with. Since the variables exist in both the tree and the list
                // we will build the list of names from the tree nodes.
                if (twItems.SelectedNode != null && twItems.SelectedNode.Parent != null)
                {
                    // get the node
                    node = twItems.SelectedNode.Parent;

                    // for each variable associated with the the list
                    foreach (WSD9Variable var in variable.Parent)
                    {

                        // if the node exists for the variable. number of variables may exceed the number of nodes.
                        // for example, the TXM may not always have the number of "probe variables" according to the "probe count".
                        // in this case we wil put a question mark.
                        if (var.VarID < node.Nodes.Count)
                        {
                            // Sibling tree nodes are indexed by VarID, so node N must belong to
                            // variable N.
                            title = node.Nodes[var.VarID].Text;
                        }
                        else
                        {
                            title = "?";
                        }

                        if (var.VarID > 0)
                        {
                            if (var.VarID == 1)
                            {
                                list += string.Format("{0}, {1}", -var.VarID, title);
                            }
                            else
                            {
                                list += string.Format("|{0}, {1}", -var.VarID, title);
                            }
                        }

                    }
                }
            }

            // After any group entries, every item is listed. ItemID 0 is shown as the "not used"
            // text instead of its title.
            foreach (WSD9Item item in mTxm.Items)
            {
                if (list == string.Empty)
                {
                    if (item.ItemID == 0)
                    {
                        list += GetText(HkeyMsgNotUsed);
                    }
                    else
                    {
                        list += string.Format("|{0}", item.TitleForList);
                    }
                }
                else
                {
                    if (item.ItemID == 0)
                    {
                        list += string.Format("|{0}", GetText(HkeyMsgNotUsed));
                    }
                    else
                    {
                        list += string.Format("|{0}", item.TitleForList);
                    }
                }

            }
            return list;
        }

        /// <summary>
        /// Gets a true or false value from the index.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool GetBoolListValue(string newValue)
        {
            // This uses the Disabled|Enabled order from CreateEnDisList. Only index 1 gives true,
            // so a value that is not found (-1) reads as false.
            int boolID = FindInList(fgItems.Cols[1].ComboList, newValue);

            bool found = false;

            if (boolID == 1)
            {
                found = true;
            }
            else
            {
                found = false;
            }
            return found;

        }

        /// <summary>
        /// Gets the baud rate index.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private int GetBaudsListValue(string newValue)
        {
            // The result is the position in the combo list, not the baud value itself. It is -1
            // when the text is not in the list.
            int baudID = FindInList(fgBauds.Cols[1].ComboList, newValue);
            return baudID;
        }

        /// <summary>
        /// Gets the correct masstrack index.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private WSD9Item.MasstrackTypeEnum GetMasstrackListValue(string newValue)
        {
            int masstrackID = FindInList(fgItems.Cols[1].ComboList, newValue);

            // None is the result whenever the text is not in the combo list.
            WSD9Item.MasstrackTypeEnum masstrackType = WSD9Item.MasstrackTypeEnum.None;
            if (masstrackID > -1)
            {
                masstrackType = (WSD9Item.MasstrackTypeEnum)masstrackID;
            }

            return masstrackType;
        }


        /// <summary>
        /// Change an item's ID. This will remove the old item and create a new item using a new
        /// ID. The items are "sorted" by their IDs and current new items will not get sorted
        /// "correctly."
        /// 
        /// The tree view must be updated (ShowItems) after this action for the "new item" to
        /// show up in its proper place.
        /// </summary>
        /// <param name="item"></param>
        private bool ChangeItemID(WSD9Item item, string newValue)
        {
            if (item == null)
            {
                return false;
            }

            // The edit is made on a clone, so the existing item's XML stays untouched until the
            // new item has been added.
            XmlNode node = item.BaseNode.Clone();
            int ID = 0;
            bool changed = false;

            // currently assumes we can change the variable ID
            if (int.TryParse(newValue, out ID))
            {
                // check to see if the ID already exists
                if (mTxm.Items.GetItem(ID) == null)
                {
                    WSD9Xml.ModifyAttributeValue(node, HkeyXmlID, ID.ToString());
                    // The new item is added before the old one is removed. If adding fails, the
                    // original item is still there.
                    if (mTxm.Items.AddItem(ID, node) != null)
                    {
                        mTxm.Items.RemoveItem(item.ItemID);
                        changed = true;
                    }

                }
            }
            return changed;
        }


        /// <summary>
        /// Updates a user-friendly display of the password read/write and show os.
        /// </summary>
        /// <returns></returns>
        public string GetAccessString(WSD9Item item)
        {
            if (item == null)
            {
                return "?";
            }

            string output = GetText(HkeyTxtLblModify);

            int value = item.Access;

            // Bit layout of Access: bits 0 to 2 hold the write level and bits 3 to 5 the read
            // level. Bit 6 (0x40) and bit 7 (0x80) are flags. For example, 0x5A gives write level
            // 2, read level 3 and the 0x40 flag set.
            PW_WRITE_LEVELS pwWriteLevel = (PW_WRITE_LEVELS)(0x07 & value);

            if (pwWriteLevel == PW_WRITE_LEVELS.Always)
            {
                output += GetText(HkeyTxtLblAlways);
            }
            else
            {
                output += string.Format(GetText(HkeyTxtLblIfPW0Set), (int)pwWriteLevel);
            }

            output += GetText(HkeyTxtLblDisplay);

            // The mask 0x38 picks out bits 3 to 5, and shifting right by 3 turns them into a level
            // from 0 to 7.
            PW_READ_LEVELS pwReadLevel = (PW_READ_LEVELS)((0x38 & value) >> 3);

            if (pwReadLevel == PW_READ_LEVELS.Always)
            {
                output += GetText(HkeyTxtLblAlways);
            }
            else
            {
                output += string.Format(GetText(HkeyTxtLblIfPW0Set), (int)pwReadLevel);
            }

            if ((0x40 & value) > 0)
            {
                output += GetText(HkeyTxtLblUpdatePwLevel);
            }

            if ((0x80 & value) > 0)
            {
                output += GetText(HkeyTxtLblShowPasswordChars);
            }

            return output;
        }

        /// <summary>
        /// Selects the configuration file in the windows explorer.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool ShowConfigurationFolder(string fileName)
        {
            bool succes = false;

            // A missing file returns false without any message. Only a failure to start Explorer
            // is reported to the user.
            if (File.Exists(fileName))
            {
                try
                {
                    // The path is quoted so that paths containing spaces reach Explorer as a
                    // single argument.
                    string argument = @"/select, " + "\"" + fileName + "\"";

                    System.Diagnostics.Process.Start("explorer.exe", argument);
                    succes = true;
                }
                catch (Exception ex)
                {
                    HtmlMessageBox hBox = new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames));
                    hBox.VisualStyle = this.VisualStyle;
                    hBox.Show(this, ex.Message, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    hBox.Close();
                    succes = false;
                }
            }
            return succes;
        }

        /// <summary>
        /// Updates the find filter based on the currently selected tab.
        /// </summary>
        /// <param name="filterString"></param>
        private void Finder(string filterString)
        {
            // The tab order is 0 for items, 1 for dimensions, 2 for lists and 3 for baud rates.
            // Each tab remembers its own filter.
            switch (txmDockingTab.SelectedIndex)
            {
                case 0:
                    // The tree is rebuilt only when the filter has changed. In that case the first
                    // node is selected, or the property view is cleared when nothing matches.
                    // Otherwise only the current selection's properties are shown again.
                    if (FindItemFilterString != filterString)
                    {
                        FindItemFilterString = filterString;
                        ShowItems(mTxm, findTextBox.Text.Trim());

                        if (twItems.Nodes.Count > 0)
                        {
                            twItems.SelectedNode = twItems.Nodes[0];
                            ShowItemPropery(twItems.SelectedNode);
                        }
                        else
                        {
                            ShowItemPropery(null);
                        }
                    }
                    else
                    {
                        ShowItemPropery(twItems.SelectedNode);
                    }
                    break;
                case 1:
                    if (FindDimensionFilterString != filterString)
                    {
                        FindDimensionFilterString = filterString;
                        ShowDimensions(mTxm, findTextBox.Text.Trim());

                        if (twDims.Nodes.Count > 0)
                        {
                            twDims.SelectedNode = twDims.Nodes[0];
                            ShowDimPropery(twDims.SelectedNode);
                        }
                        else
                        {
                            ShowDimPropery(null);
                        }
                    }
                    else
                    {
                        ShowDimPropery(twDims.SelectedNode);
                    }
                    break;
                case 2:

                    if (FindListFilterString != filterString)
                    {
                        FindListFilterString = filterString;
                        ShowLists(mTxm, findTextBox.Text.Trim());

                        if (twLists.Nodes.Count > 0)
                        {
                            twLists.SelectedNode = twLists.Nodes[0];
                            ShowListPropery(twLists.SelectedNode);
                        }
                        else
                        {
                            ShowListPropery(null);
                        }
                    }
                    else
                    {
                        ShowListPropery(twLists.SelectedNode);
                    }

                    break;
                case 3:

                    if (FindBaudFilterString != filterString)
                    {
                        FindBaudFilterString = filterString;
                        ShowBauds(mTxm, findTextBox.Text.Trim());

                        if (twBauds.Nodes.Count > 0)
                        {
                            twBauds.SelectedNode = twBauds.Nodes[0];
                            ShowBaudPropery(twBauds.SelectedNode);
                        }
                        else
                        {
                            ShowBaudPropery(null);
                        }
                    }
                    else
                    {
                        ShowBaudPropery(twBauds.SelectedNode);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Simple indicator.
        /// </summary>
        /// <param name="Enabled"></param>
        /// <returns></returns>
        public string GetStringEnabled(bool Enabled)
        {
            if (Enabled)
            {
                return GetText(HkeyTxtCommonEnabled);
            }
            else
            {
                return GetText(HkeyTxtCommonDisabled);
            }
        }

        /// <summary>
        /// Simple indicator.
        /// </summary>
        /// <param name="Enable"></param>
        /// <returns></returns>
        public string GetStringEnable(bool Enable)
        {
            if (Enable)
            {
                return GetText(HkeyTxtCommonEnable);
            }
            else
            {
                return GetText(HkeyTxtCommonDisable);
            }
        }

        /// <summary>
        /// Simple indicator.
        /// </summary>
        /// <param name="State"></param>
        /// <returns></returns>
        public string GetStringBool(bool State)
        {
            if (State)
            {
                return GetText(HkeyTxtCommonTrue);
            }
            else
            {
                return GetText(HkeyTxtCommonFalse);
            }
        }

        /// <summary>
        /// Determine if the transmitter is localizable. 
        /// 
        /// The app localizer must be defined, the language file must
        /// exist and the language node must contain the config localization xml sections.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <returns></returns>
        private bool CheckConfigLocalization(IWSD9Transmitter transmitter)
        {
            bool found = false;
            if (transmitter == null || transmitter.Localizer == null)
            {
                return found;
            }

            // The transmitter counts as localizable only when both the items section and the lists
            // section are present.
            found = transmitter.Localizer.Exists(XmlSectionItems);
            found &= transmitter.Localizer.Exists(XmlSectionLists);

            return found;
        }

        /// <summary>
        /// Handle localizations. The heavy lifting occurs in other methods
        /// where a message box is given prior to attempting the operation.
        /// 
        /// Localizations are only created if they do not exist.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <returns></returns>
        private bool HandleConfigLocalization(IWSD9Transmitter transmitter)
        {
            bool created = false;
            // The warning names the active language file, the active language, and the language at
            // index 0.
            if (!CheckConfigLocalization(transmitter))
            {
                //tell the user about the error, the logic to create a new section will follow...

                string msg = string.Format(GetText(HkeyErrMissingConfigLocalization),
                                        Path.GetFileName(transmitter.Localizer.Languages.ActiveLanguage.FileName),
                                        transmitter.Localizer.Languages.ActiveLanguage.EnglishName,
                                        transmitter.Localizer.Languages[0].EnglishName);

                HtmlMessageBox hBox = new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames));
                hBox.Show(this, msg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            bool itemsExisted = transmitter.Localizer.Exists(XmlSectionItems);
            if (!itemsExisted)
            {
                created = CreateItemsLocalization(transmitter);
            }

            if (!transmitter.Localizer.Exists(XmlSectionLists))
            {
                created = (created || itemsExisted) & CreateListsLocalization(transmitter);
            }
            return created;
        }

        /// <summary>
        /// Creates the list xml section and elements.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <returns></returns>
        private bool CreateListsLocalization(IWSD9Transmitter transmitter)
        {
            bool added = false;

            if (transmitter == null || transmitter.Localizer == null)
            {
                return added;
            }

            // The lists section is created with reference to the items section, so the items
            // section is expected to exist already.
            XmlNode sectionNode = transmitter.Localizer.CreateSection(XmlSectionLists, XmlSectionItems);

            if (sectionNode == null)
            {
                return added;
            }

            foreach (WSD9List wList in transmitter.Lists)
            {
                foreach (WSD9ListElement element in wList.ListElements)
                {
                    // the list key is delimited by two '_'
                    string key = string.Format(XmlKeyList, wList.ListID, element.ElementID);

                    // The result stays false when there are no list elements at all, even though
                    // the section was created.
                    transmitter.Localizer.CreateText(sectionNode, key, element.Title);
                    added = true;
                }
            }
            return added;
        }

        /// <summary>
        /// Creates the items xml section and text elements.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <returns></returns>
        private bool CreateItemsLocalization(IWSD9Transmitter transmitter)
        {
            bool added = false;

            if (transmitter == null || transmitter.Localizer == null)
            {
                return added;
            }

            // create the section and element but DO NOT COMMIT the node tree to the file.
            // The file must have something before we do that (or its blank).
            // Commit the changes by clicking the save button.
            XmlNode sectionNode = transmitter.Localizer.CreateSection(XmlSectionItems, XmlKeyAppSection);

            if (sectionNode == null)
            {
                return added;
            }

            foreach (WSD9Item item in transmitter.Items)
            {
                foreach (WSD9Variable variable in item.Variables)
                {

                    // Each variable gets one entry, keyed by item ID and variable ID, so an item
                    // with three variables adds three entries.
                    string key = string.Format(XmlKeyItem, item.ItemID, variable.VarID);

                    // the localization is stored as "Title|Help|Symbol"
                    string text = string.Format(XmlKeyFormat, variable.Title, variable.Help, variable.Symbol);

                    transmitter.Localizer.CreateText(sectionNode, key, text);
                    added = true;
                }
            }
            return added;
        }


        /// <summary>
        /// Creates the application localizer.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <returns></returns>
        private bool CreateLangugesSplitbutton(IWSD9Transmitter transmitter)
        {
            bool splitButton = false;

            // The old language buttons are cleared first, so calling this again never duplicates
            // entries.
            LanguagesButton.Items.Clear();

            // create a "no file" warning

            if (transmitter == null || transmitter.Localizer == null ||
                 transmitter.Localizer.Languages.ActiveLanguage == null)
            {
                LanguagesButton.Text = GetText(HkeyErrNoLanguageFileFound);
                LanguagesButton.ToolTip = GetText(HkeyErrNoLanguageFileFoundTTip);
                LanguagesButton.Enabled = false;
                LanguagesButton.SmallImage = Properties.Resources.warning;
                return splitButton;
            }

            WSD9Language activeLangauge = transmitter.Localizer.Languages.ActiveLanguage;

            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                RibbonToggleButton button = new RibbonToggleButton()
                {
                    SmallImage = Properties.Resources.ResourceManager.GetObject(language.ImageName) as Image,
                    Text = language.DisplayName
                };

                button.Click += new EventHandler(LanguageButton_Click);
                // Tag carries the language, and ChangeCurrentLanguage reads it back from there.
                button.Tag = language;

                if (language == activeLangauge)
                {
                    // toggle button after binding the event handler
                    button.Pressed = true;
                    LanguagesButton.SmallImage = button.SmallImage;
                    LanguagesButton.Text = button.Text;
                    LanguagesButton.ToolTip = string.Format(GetText(HkeyLanguagesButtonTTip), button.Text);

                }

                LanguagesButton.Items.Add(button);
                button = null;
            }
            return splitButton;
        }


        /// <summary>
        /// Change the current language.
        /// </summary>
        /// <param name="button"></param>
        private bool ChangeCurrentLanguage(RibbonToggleButton button)
        {
            bool changed = false;

            if (button != null)
            {
                WSD9Language language = (WSD9Language)button.Tag;

                if (language != null)
                {

                    // All buttons are released first and then the chosen one is pressed, so
                    // exactly one language shows as selected.
                    foreach (object item in LanguagesButton.Items)
                    {
                        ((RibbonToggleButton)item).Pressed = false;
                    }

                    button.Pressed = true;

                    // The active language must be switched before UpdateItems and UpdateLists run,
                    // so that they read texts from the newly chosen file.
                    mTxm.Localizer.Languages.ActiveLanguage = language;
                    LanguagesButton.SmallImage = button.SmallImage;
                    LanguagesButton.Text = button.Text;
                    LanguagesButton.ToolTip = string.Format(GetText(HkeyLanguagesButtonTTip), button.Text);
                    UpdateItems(mTxm, findTextBox.Text);
                    UpdateLists(mTxm, findTextBox.Text);
                }
            }
            return changed;
        }

        /// <summary>
        /// Handles an item variable insert in all supported languages.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private int HandleInsertItemText(IWSD9Transmitter transmitter, WSD9Item item)
        {
            int count = 0;

            if (item == null || transmitter == null)
            {
                return count;
            }

            // The active language is saved here because the loop below switches it for each
            // language. It is restored afterwards, so the user's choice is not changed.
            string id = transmitter.Localizer.Languages.ActiveLanguageID;

            // loop thought each supported language
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                // InsertItemText works on whichever language is active at the time, which is why
                // the active language is switched before each call.
                if (InsertItemText(item))
                {
                    count++;
                }
            }
            // restore the current language.
            transmitter.Localizer.Languages.ActiveLanguageID = id;
            // The result counts the languages that were written, not the number of text entries.
            return count;
        }

        /// <summary>
        /// Inserts the node prior to the "next" 'zero variable' item. This method cannot use the node id
        /// because we are inserting an item in between localization section nodes. In other words, if we
        /// insert the item after the "last node" then that node is of the wrong item ID.
        /// 
        /// We need to search for a member of the next item and then insert the current item prior to that one.
        /// </summary>
        /// <param name="item"></param>
        private bool InsertItemText(WSD9Item item)
        {
            bool inserted = false;
            string key = string.Empty;
            WSD9Item nextItem = null;
            XmlNode previousNode = null;

            if (item == null)
            {
                return inserted;
            }

            IWSD9Transmitter transmitter = item.Parent.Parent;
            if (transmitter == null)
            {
                return inserted;
            }

            XmlNode sectionNode = transmitter.Localizer.GetSectionNode(XmlSectionItems);
            // When the active language file has no items section, one is created here, so the
            // insert can still go ahead.
            if (sectionNode == null)
            {
                sectionNode = transmitter.Localizer.CreateSection(XmlSectionItems, XmlKeyAppSection);
            }

            // get the item we are inserting
            int itemIndex = transmitter.Items.GetItemIndex(item.ItemID);

            // An item that is not in the transmitter's item list gets no text at all.
            if (itemIndex < 0)
            {
                return inserted;
            }
            // get the next item in the sorted list
            if ((itemIndex + 1) < transmitter.Items.Count)
            {
                nextItem = transmitter.Items[itemIndex + 1];
                // Entry 0 of the next item in sorted order is the anchor: the new entries go in
                // front of it, which keeps the section ordered by item ID.
                key = string.Format(XmlKeyItem, nextItem.ItemID, 0);
                previousNode = transmitter.Localizer.GetTextNode(XmlSectionItems, key);

            }
            else
            {
                // For the last item there is no next item, so its entries are added at the end of
                // the section.
                previousNode = null;
            }

            foreach (WSD9Variable variable in item.Variables)
            {

                string text = string.Format(XmlKeyFormat, variable.Title, variable.Help, variable.Symbol);
                key = string.Format(XmlKeyItem, item.ItemID, variable.VarID);

                // does the localization already exist?
                XmlNode node = mTxm.Localizer.GetTextNode(XmlSectionItems, key);

                // create it
                if (node == null)
                {
                    // If the next item has no entry 0 in this language, the anchor is null and the
                    // entry is added at the end of the section instead.
                    if (previousNode != null)
                    {
                        transmitter.Localizer.CreateText(sectionNode, key, text, previousNode);
                    }
                    else
                    {
                        transmitter.Localizer.CreateText(sectionNode, key, text);
                    }
                }
                else
                {
                    // An entry that already exists is overwritten instead of duplicated, so
                    // running this twice gives the same result.
                    node.InnerText = text;
                }

                inserted = true;
            }
            return inserted;
        }

        /// <summary>
        /// Removes all of an item's variable data from the localization section.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="item"></param>
        private int HandleRemoveItemText(IWSD9Transmitter transmitter, WSD9Item item)
        {
            int changed = 0;

            if (item == null || transmitter == null)
            {
                return changed;
            }

            // As with inserting, the active language is saved here and restored after the loop.
            string id = transmitter.Localizer.Languages.ActiveLanguageID;

            // loop thought each supported language
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                // RemoveItemText returns -1 on bad input, so only languages where something was
                // actually removed are counted.
                if (RemoveItemText(item) > 0)
                {
                    changed++;
                }
            }

            // restore the current language.
            transmitter.Localizer.Languages.ActiveLanguageID = id;
            return changed;
        }


        /// <summary>
        /// Removes an item's text entries in an xml localization language file. 
        /// </summary>
        /// <param name="item"></param>
        /// <returns>Returns number of text elements removed.</returns>
        private int RemoveItemText(WSD9Item item)
        {
            int removed = 0;
            string key = string.Empty;

            if (item == null)
            {
                // -1 means the removal could not be tried at all. 0 means it was tried but no
                // matching entry was found.
                return -1;
            }

            IWSD9Transmitter transmitter = item.Parent.Parent;
            if (transmitter == null)
            {
                return -1;
            }

            XmlNode sectionNode = transmitter.Localizer.GetSectionNode(XmlSectionItems);

            if (sectionNode == null)
            {
                return -1;
            }

            foreach (WSD9Variable variable in item.Variables)
            {

                key = string.Format(XmlKeyItem, item.ItemID, variable.VarID);

                XmlNode node = transmitter.Localizer.GetTextNode(XmlSectionItems, key);

                if (node != null)
                {
                    if (sectionNode.RemoveChild(node) != null)
                    {
                        // The language is marked as changed so that the removal is written out
                        // when the file is saved.
                        transmitter.Localizer.Languages.ActiveLanguage.Changed = true;
                        removed++;
                    }
                }
            }

            return removed;
        }


        /// <summary>
        /// Saves the changes to the item (this operation changes the XML node definition).
        /// </summary>
        /// <param name="item"></param>
        /// <param name="variable"></param>
        /// <param name="title"></param>
        /// <param name="help"></param>
        /// <param name="symbol"></param>
        private bool SaveVariableText(WSD9Item item, WSD9Variable variable, string title, string help, string symbol)
        {
            bool saved = false;
            // Only text that already exists is updated. A variable with no entry in the active
            // language returns false and nothing is added.
            if ((item == null || variable == null))
            {
                return saved;
            }
            string key = string.Format(XmlKeyItem, item.ItemID, variable.VarID);
            XmlNode node = mTxm.Localizer.GetTextNode(XmlSectionItems, key);
            if (node == null)
            {
                return saved;
            }

            // the localization is stored as "Title|Help|Symbol"
            string text = string.Format(XmlKeyFormat, title.Trim(), help.Trim(), symbol.Trim());
            saved = mTxm.Localizer.SetText(XmlSectionItems, key, text);
            return saved;
        }

    }
}
