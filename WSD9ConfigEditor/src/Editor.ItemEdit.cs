/*
 * Applies edits made in the fgItems property grid to the item or variable tagged on the node
 * selected in the twItems tree, and adds or deletes variables. StartEditItemProperty picks the
 * start text, asks BeforeItemEdit or BeforeVariableEdit whether the row may be edited, and opens
 * the editor on column 1. Each grid row carries its property enum in UserData. AfterItemEdit and
 * AfterVariableEdit then convert the text into the model object and switch the tree icons to their
 * changed variants. Their result becomes the grid's cancel flag. AddVaraible and DeleteVariable
 * keep the language texts in step with the variable list, and both refresh the property count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;

using TelsaVan;
using SolsaVio;

namespace WSD9ConfigEditor
{
    /// <summary>
    /// Form (using Ribbon) for the editing of a WinSD9 model vehicle configuration (NOT WinSD9.vps file).
    /// </summary>
    public partial class Editor : ChildRibbonForm
    {
        #region private Editor functions
        /// <summary>
        /// Action after live editing a item cell.
        /// </summary>
        /// <param name="item">The affected WSD9Item.</param>
        /// <param name="itemProperty">The type of property changed (enum).</param>
        /// <param name="newValue">Rhe new value as string (text) type.</param>
        /// <returns>True if OK.</returns>
        private bool AfterItemEdit(WSD9Item item, ItemProperties itemProperty, string newValue)
        {
            // A null item is refused before the tree selection is checked.
            if (item == null)
                return false;

            bool ok = true;
            int i = 0;
            double val = 0;
            bool updateHighLightFlag = true;
            TreeNode currentNode = null;

            // The icon update at the end writes to the selected node, so with no selection the
            // edit is refused and nothing is changed.
            if (twItems.SelectedNode != null)
            {
                currentNode = twItems.SelectedNode;
            }
            else
            {
                return false;
            }

            switch (itemProperty)
            {
                case ItemProperties.ItemID:
                    // ChangeItemID decides whether the new ID is accepted. ShowItems then rebuilds
                    // the tree, which replaces the old nodes, so the item must be found again by
                    // its new ID.
                    if (ChangeItemID(item, newValue))
                    {
                        ShowItems(mTxm);

                        // Mark the item (by showing its sibling children)

                        WSD9Item curItem = null;
                        int curItemID = WSD9Utility.lsCInt(newValue);

                        // Only top-level nodes are searched. The first one whose WSD9Item has the
                        // new ID is selected, scrolled into view, expanded and has its properties
                        // shown.
                        foreach (TreeNode curNode in twItems.Nodes)
                        {
                            if (curNode.Tag != null && curNode.Tag.GetType() == typeof(WSD9Item))
                            {
                                curItem = (WSD9Item)curNode.Tag;

                                if (curItemID == curItem.ItemID)
                                {
                                    twItems.SelectedNode = curNode;
                                    curNode.EnsureVisible();
                                    curNode.Expand();
                                    ShowItemPropery(curNode);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The message shows the old ID and the refused text. The false result
                        // makes the caller cancel the grid edit.
                        string errMsg = String.Format(GetText(HkeyErrCouldNotChangeItemID), item.ItemID.ToString(), newValue);
                        new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, errMsg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ok = false;
                    }
                    break;
                // Historian, Backup, Restore and UseList are edited as combo text, which
                // GetBoolListValue turns into a bool.
                case ItemProperties.Historian:
                    item.Historian = GetBoolListValue(newValue);
                    break;
                case ItemProperties.Backup:
                    item.Backup = GetBoolListValue(newValue);
                    break;
                case ItemProperties.Restore:
                    item.Restore = GetBoolListValue(newValue);
                    break;
                case ItemProperties.UseList:
                    item.UseList = GetBoolListValue(newValue);
                    break;
                case ItemProperties.WaitTime:
                    val = 0.0;

                    // Text that does not parse as a double, such as "abc", leaves Wait unchanged,
                    // yet ok stays true, so the grid keeps the edit. Parsing follows the current
                    // culture.
                    if (double.TryParse(newValue, out val))
                        item.Wait = val;
                    break;
                case ItemProperties.DataLength:
                    i = 0;

                    // Same pattern as WaitTime: text that is not an integer keeps the old Length
                    // without refusing the edit.
                    if (int.TryParse(newValue, out i))
                        item.Length = i;
                    break;
                case ItemProperties.Masstrack:
                    item.MasstrackType = GetMasstrackListValue(newValue);
                    break;
                // Access is accepted but changes nothing on the item.
                case ItemProperties.Access:
                    break;
                // Any property not listed here is refused.
                default:
                    ok = false;
                    break;
            }

            // The flag is never cleared, so every call that gets past the early returns sets a
            // changed icon. The expanded or collapsed variant follows the node's current state.
            if (updateHighLightFlag == true)
            {
                if (currentNode.IsExpanded)
                {
                    currentNode.ImageIndex = (int)ItemImageIndex.ItemExpandChangedSelected;
                    currentNode.SelectedImageIndex = (int)ItemImageIndex.ItemExpandChangedSelected;
                }
                else
                {
                    currentNode.ImageIndex = (int)ItemImageIndex.ItemCollapseChangedSelected;
                    currentNode.SelectedImageIndex = (int)ItemImageIndex.ItemCollapseChangedSelected;
                }
            }

            return ok;
        }

        /// <summary>
        /// Action after live editing a variable cell.
        /// </summary>
        /// <param name="variable">The affected WSD9Variable.</param>
        /// <param name="varProperty">The type of property changed (enum).</param>
        /// <param name="newValue">Rhe new value as string (text) type.</param>
        /// <returns>True if OK.</returns>
        private bool AfterVariableEdit(WSD9Variable variable, VariableProperties varProperty, string newValue)
        {
            if (variable == null)
                return false;

            // variable.Parent is the owning WSD9Variables collection, and its Parent is the item
            // that holds it.
            WSD9Item itm = variable.Parent.Parent;

            if (itm == null)
                return false;

            bool ok = true;
            TreeNode currentNode = null;
            TreeNode onlyItemChanged = null;
            int i = 0;
            object obj = null;

            if (twItems.SelectedNode != null)
            {
                currentNode = twItems.SelectedNode;

                // onlyItemChanged is the item node above the selected variable node. It receives
                // the first variable's title and the changed icon.
                if (currentNode.Parent != null)
                    onlyItemChanged = currentNode.Parent;
            }
            else
            {
                return false;
            }

            switch (varProperty)
            {
                // SaveVariableText always gets title, help and symbol together. The two that were
                // not edited are read from grid rows 1, 2 and 3 of column 1.
                case VariableProperties.Title:
                    //some texts are in language file so change text too, but only if changed
                    SaveVariableText(itm, variable, newValue, (string)fgItems.GetData(2, 1), (string)fgItems.GetData(3, 1));

                    // The first variable's title is also shown on its item node as "ItemID,
                    // title", as ShowItems writes it. For example, ItemID 4 with title "Speed"
                    // shows "4, Speed".
                    if (currentNode.Index == 0)
                        onlyItemChanged.Text = String.Format("{0:D}, {1}", itm.ItemID, newValue);
                    else
                        currentNode.Text = newValue;
                    break;
                case VariableProperties.Help:
                    //change title help within language, only if changed
                    SaveVariableText(itm, variable, (string)fgItems.GetData(1, 1), newValue, (string)fgItems.GetData(3, 1));
                    break;
                case VariableProperties.Symbol:
                    SaveVariableText(itm, variable, (string)fgItems.GetData(1, 1), (string)fgItems.GetData(2, 1), newValue);
                    break;
                case VariableProperties.ItemDataType:
                    // FindInList gives the position of newValue in the column's combo list. That
                    // position indexes DataTypes, and the type's ID is stored rather than the
                    // position. A negative position leaves the type unchanged.
                    i = FindInList(fgItems.Cols[1].ComboList, newValue);

                    if (i >= 0)
                        variable.ItemDataType = mTxm.DataTypes.GetDataType(i).ID;
                    break;
                case VariableProperties.Dimension:
                    i = FindInList(fgItems.Cols[1].ComboList, newValue);

                    // Unit numbers belong to a dimension, so a real change of dimension resets
                    // Unit to 0. Row 5 then shows unit 0 of the new dimension, or "?" when the
                    // dimension or unit is not found. For example, moving from dimension 1 to 3
                    // shows the title of unit 0 of dimension 3.
                    if ((i >= 0) && (variable.Dimension != i))
                    {
                        variable.Dimension = i;
                        variable.Unit = 0;

                        // Update the on-screen "Unit"
                        string newUnitText = "?";
                        WSD9Dimension dim = mTxm.Dimensions.GetDimension(variable.Dimension);

                        if (dim != null)
                        {
                            WSD9Unit un = dim.Units.GetUnit(variable.Unit);

                            if (un != null)
                                newUnitText = un.Title;
                        }

                        fgItems.SetData(5, 1, newUnitText);
                    }
                    break;
                case VariableProperties.Unit:
                    i = FindInList(fgItems.Cols[1].ComboList, newValue);

                    // For units the list position itself is stored as the unit value.
                    if (i >= 0)
                        variable.Unit = i;
                    break;
                case VariableProperties.Decimals:
                    i = 0;

                    // Text that is not an integer keeps the old Decimals while the edit still
                    // counts as accepted.
                    if (int.TryParse(newValue, out i))
                        variable.Decimals = i;
                    break;
                case VariableProperties.List:
                    // Empty text leaves List alone. The localized "not used" entry clears it, and
                    // any other text is stored as typed.
                    if (newValue != String.Empty)
                    {
                        if (newValue == GetText(HkeyMsgNotUsed))
                            variable.List = String.Empty;
                        else
                            variable.List = newValue;
                    }
                    break;
                case VariableProperties.ParentID:
                    // This lookup passes true as a third argument, and its result is stored
                    // without the position check the other lists use.
                    i = FindInList(fgItems.Cols[1].ComboList, newValue, true);
                    variable.ParentID = i;
                    break;
                case VariableProperties.ItemFunction:
                    // As with data types, the position indexes ItemFunctions and the function's ID
                    // is stored.
                    i = FindInList(fgItems.Cols[1].ComboList, newValue);

                    if (i >= 0)
                        variable.ItemFunction = mTxm.ItemFunctions.GetItemFunction(i).ID;
                    break;
                case VariableProperties.EnableMinMax:
                    variable.EnableMinMax = GetBoolListValue(newValue);
                    break;
                case VariableProperties.Min:
                    // Min and Max are kept as raw text, with no parsing here.
                    variable.Min = newValue;
                    break;
                case VariableProperties.Max:
                    variable.Max = newValue;
                    break;
                case VariableProperties.SimulationMode:
                    i = FindInList(fgItems.Cols[1].ComboList, newValue);

                    // The list position is cast straight to SimulationModeEnum, so the combo order
                    // must match the enum values.
                    if (i >= 0)
                        variable.SimulationMode = (WSD9Simulation.SimulationModeEnum)i;
                    break;
                case VariableProperties.SimulationValue:
                    // The text is converted against this variable by lsCGetVariableValue. A null
                    // result leaves the stored value unchanged, and the same applies to deviation
                    // max and increment.
                    obj = WSD9Utility.lsCGetVariableValue(variable, newValue);

                    if (obj != null)
                        variable.SimulatedValue = obj;
                    break;
                case VariableProperties.SimulationDevMax:
                    obj = WSD9Utility.lsCGetVariableValue(variable, newValue);

                    if (obj != null)
                        variable.SimulationDeviationMax = obj;
                    break;
                case VariableProperties.SimulationIncrement:
                    obj = WSD9Utility.lsCGetVariableValue(variable, newValue);

                    if (obj != null)
                        variable.SimulationIncrement = obj;
                    break;
                case VariableProperties.SimulationExpression:
                    variable.Expression = newValue;
                    break;
                default:
                    ok = false;
                    break;
            }

            // Icons change only on success. The item node takes the expanded variant, since one of
            // its variables is the selected node.
            if (ok)
            {
                onlyItemChanged.ImageIndex = (int)ItemImageIndex.ItemExpandChangedSelected;
                onlyItemChanged.SelectedImageIndex = (int)ItemImageIndex.ItemExpandChangedSelected;
                currentNode.ImageIndex = (int)VariableImageIndex.VariableChangedSelected;
                currentNode.SelectedImageIndex = (int)VariableImageIndex.VariableChangedSelected;
            }

            return ok;
        }

        /// <summary>
        /// Delete a model variable under the specific item or all variables in item under specific node.
        /// </summary>
        /// <param name="variableNode">The UI/GUI node.</param>
        /// <param name="variable">The model variable, if any.</param>
        /// <returns>True if OK.</returns>
        private bool DeleteVariable(TreeNode variableNode, WSD9Variable variable)
        {
            // Without both a node and a variable, nothing is removed and false is returned.
            bool ok = false;

            if (variableNode != null && variable != null)
            {
                try
                {
                    WSD9Variables variables = variable.Parent;
                    TreeNode itemNode = variableNode.Parent;

                    if (variables != null && itemNode != null)
                    {
                        // An item must keep at least one variable. Removing the last one only
                        // shows a message, and ok still becomes true.
                        if (variables.Count > 1)
                        {
                            // The texts are removed while the variable is still in the collection.
                            // Then it is removed by VarID, the remaining variables are renumbered
                            // by ReIndex, and only then is its tree node dropped.
                            HandleRemoveVaraibleText(mTxm, variable);
                            variables.RemoveVariable(variable.VarID);
                            variables.ReIndex();
                            itemNode.Nodes.Remove(variableNode);
                        }
                        else
                        {
                            string Msg = String.Format(GetText(HkeyErrCouldNotRemoveVariable), variable.Title);
                            new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, Msg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }

                    ok = true;
                }
                catch
                {
                    // Any exception during removal gives false, and the tree and model may then be
                    // partly updated.
                    ok = false;
                }
            }

            // The property count is refreshed on every path, including null arguments.
            UpdatePropertyCount();
            return ok;
        }

        /// <summary>
        /// Add a variable to the currently selected item node.  If on a variable node, insert 
        /// after the variable node.
        /// </summary>
        /// <returns>True if OK.</returns>
        private bool AddVaraible()
        {
            bool ok = false;
            TreeNode currentNode = twItems.SelectedNode;

            if (currentNode == null || currentNode.Tag == null)
                return ok;

            WSD9Item itm = null;
            WSD9Variable variable = null;

            // An item node adds to that item. A variable node adds to its owning item and copies
            // the settings of that variable.
            if (currentNode.Tag.GetType() == typeof(WSD9Item))
            {
                itm = (WSD9Item)currentNode.Tag;
            }
            else if (currentNode.Tag.GetType() == typeof(WSD9Variable))
            {
                variable = currentNode.Tag as WSD9Variable;
                itm = variable.Parent.Parent;
            }

            if (itm != null)
            {
                WSD9Items itms = itm.Parent;
                // The default title uses the count before adding, so an item with 3 variables gets
                // "Variable3".
                string varTitle = String.Format("Variable{0}", itm.Variables.Count);
                WSD9Variable newVar = null;
                XmlNode newVarNode = null;

                if (variable != null)
                {
                    // Add "like" variable
                    varTitle = String.Format("{0}-{1:D}", variable.Title, itm.Variables.Count);
                    // The copy's title is the source title plus the count, for example "Speed" in
                    // an item with 3 variables gives "Speed-3". Help, dimension, unit, decimals,
                    // list, parent, data type and function are copied. The returned XML node is
                    // created under the item's BaseNode.
                    newVarNode = itms.AddVaraible(itm.BaseNode, varTitle, variable.Help, variable.Dimension, variable.Unit, variable.Decimals, variable.List, variable.ParentID, variable.ItemDataType, variable.ItemFunction);
                }
                else
                {
                    // Add default variable
                    newVarNode = itms.AddVaraible(itm.BaseNode, varTitle, String.Empty, 0, 0, 0, String.Empty, 0, 2, 1);
                }

                // The new model variable wraps that XML node and is flagged as changed before it
                // joins the item's collection. Its language texts are inserted after that.
                newVar = new WSD9Variable(newVarNode, itm.Variables);

                if (newVar != null)
                {
                    newVar.SetChangedFlag(true);
                    itm.Variables.Add(newVar);
                    HandleInsertVariableText(mTxm, itm, newVar);
                }

                // The tree is rebuilt from the model, so the owning item is selected again by its
                // ID.
                ShowItems(mTxm);
                SelectItem(itm.ItemID);
            }

            UpdatePropertyCount();
            return ok;
        }

        /// <summary>
        /// Used to start editing the property in the DataGridView.
        /// </summary>
        /// <param name="value">Start with the value.</param>
        private void StartEditItemProperty(string value)
        {
            // Column 0 and row 0 hold captions and headers, which are never edited. Row is -1 when
            // no row is chosen: the grid is refilled for each node, and a click below its rows
            // chooses none.
            if (fgItems.Col < 1 || fgItems.Row < 1)
                return;

            bool ok = false;
            TreeNode currentNode = twItems.SelectedNode;
            string newValue = String.Empty;

            if (currentNode != null)
            {
                Row line = fgItems.Rows[fgItems.Row];

                if (currentNode.Tag != null && line != null)
                {
                    // An empty or blank value, as sent by a double-click or Return, starts from
                    // the cell's current content. A typed character becomes the start text
                    // instead.
                    if (String.IsNullOrWhiteSpace(value) == true)
                    {
                        object obj = fgItems.GetData(fgItems.Row, fgItems.Col);

                        if (obj != null)
                            newValue = obj.ToString();
                    }
                    else
                    {
                        newValue = value;
                    }

                    // The row's UserData holds the property enum. The Before methods decide
                    // whether the row is editable and may set the column's combo list, as
                    // BeforeDimensionEdit does for fgDims.
                    if (currentNode.Tag.GetType() == typeof(WSD9Item))
                    {
                        // Item selected
                        ok = BeforeItemEdit((WSD9Item)currentNode.Tag, (ItemProperties)line.UserData, newValue);
                    }
                    else
                    {
                        // Variable selected
                        ok = BeforeVariableEdit((WSD9Variable)currentNode.Tag, (VariableProperties)line.UserData, newValue);
                    }
                }
            }

            // Editing always opens on column 1, the value column, whatever column was clicked.
            if (ok == true)
                fgItems.StartEditing(fgItems.Row, 1);
        }

        /// <summary>
        /// Get description for optional variable simulation mode.
        /// </summary>
        /// <param name="simulationMode">Simulation mode.</param>
        /// <returns></returns>
        private string GetSimulationModeText(WSD9Simulation.SimulationModeEnum simulationMode)
        {
            // The unknown text is also the result for any value not named in the switch.
            string txt = GetText(HkeyTxtSimulationModeUnknown);

            switch (simulationMode)
            {
                case WSD9Simulation.SimulationModeEnum.Off:
                    txt = GetText(HkeyTxtSimulationModeOff);
                    break;
                case WSD9Simulation.SimulationModeEnum.Fixed:
                    txt = GetText(HkeyTxtSimulationModeFixed);
                    break;
                case WSD9Simulation.SimulationModeEnum.Deviation:
                    txt = GetText(HkeyTxtSimulationModeDeviation);
                    break;
                case WSD9Simulation.SimulationModeEnum.Incremental:
                    txt = GetText(HkeyTxtSimulationModeIncrement);
                    break;
                case WSD9Simulation.SimulationModeEnum.IncrementalDeviation:
                    txt = GetText(HkeyTxtSimulationModeIncrementDevaition);
                    break;
                default:
                    txt = GetText(HkeyTxtSimulationModeUnknown);
                    break;
            }

            return txt;
        }
        #endregion
    }
}
