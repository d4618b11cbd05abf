/*
 * Edits the dimensions, units, lists and list elements of the transmitter model mTxm. Each area
 * pairs a tree (twDims, twLists) with a two-column property grid (fgDims, fgLists). Clicking a
 * node fills the grid with one row per property, and each row's UserData carries the property
 * enum. A double-click, Enter or a typed key goes through StartEdit*Property, where a Before
 * handler decides whether editing may open in column 1. The grid's AfterEdit passes the committed
 * text to an After handler, which writes it into the model object in the node's tag and switches
 * the node images to their changed variants. Context-menu handlers add or delete dimensions and
 * units, rebuild the tree and reselect the new object by ID. Deletion is refused while any item
 * variable still refers to the dimension or unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;

namespace WSD9ConfigEditor
{
	public partial class Editor : TelsaVan.ChildRibbonForm
	{
        //
        // WinForm Engineered Methods
        //

        /// <summary>
        /// Updates the Title and Default Unit.
        /// </summary>
        /// <param name="dim">WSD9Dimension</param>
        /// <param name="dimProperty">Property to change</param>
        /// <param name="newValue">New Value</param>
        /// <returns></returns>
        private bool AfterDimensionEdit(TelsaVan.WSD9Dimension dim, DimensionProperties dimProperty, string newValue)
        {
            // Applies an edited grid value to a dimension and mirrors it on the selected twDims
            // node. It returns false for a null dimension, when no node is selected, or for a
            // property it does not handle, and fgDims_AfterEdit turns false into a cancelled edit.
            // The dimension passed in comes from that same selected node's tag.
            if (null == dim) { return false; }

            bool returnValue = true;
            bool saveWasNeeded = true;
            TreeNode item = null;
            if (false == (twDims.SelectedNode == null))
            {
                item = twDims.SelectedNode;
            }
            else
            {
                return false;
            }

            int templateID = -1;
            // A title change updates the model and the node text at once. The two default-unit
            // properties are matched against the combo list currently on grid column 1.
            switch (dimProperty)
            {
                case DimensionProperties.Title:
                    dim.Title = newValue;
                    item.Text = dim.Title;
                    break;
                case DimensionProperties.DefaultMetricUnit:
                    // Only a FindInList result above -1 is stored as the default unit ID. Text
                    // with no match leaves the previous default in place, yet the method still
                    // goes on to mark the node and return true.
                    templateID = FindInList(fgDims.Cols[1].ComboList, newValue);
                    if (templateID > -1)
                    {
                        dim.DefaultMetricUnitID = templateID;
                    }
                    break;
                case DimensionProperties.DefaultEnglishUnit:
                    templateID = FindInList(fgDims.Cols[1].ComboList, newValue);
                    if (templateID > -1)
                    {
                        dim.DefaultEnglishUnitID = templateID;
                    }
                    break;
                default:
                    returnValue = false;
                    break;
            }

            if (saveWasNeeded)
            {
                // Uses the same image pair that twDims_AfterExpand and twDims_AfterCollapse give a
                // changed dimension: 4 while expanded, 5 while collapsed. This runs for every
                // property, including one the switch did not handle.
                if (true == item.IsExpanded)
                {
                    item.ImageIndex = 4;
                    item.SelectedImageIndex = 4;
                }
                else
                {
                    item.ImageIndex = 5;
                    item.SelectedImageIndex = 5;
                }
                // The item property view is redrawn from whatever node is currently selected in
                // twItems.
                ShowItemPropery(twItems.SelectedNode);
            }
            return returnValue;
        }

        /// <summary>
        /// Updates the Title, Slope, Offset or UnitSystem for a unit.
        /// </summary>
        /// <param name="unit">WSD9Unit</param>
        /// <param name="unitProperty">Property to change</param>
        /// <param name="newValue">New Value</param>
        /// <returns></returns>
        private bool AfterUnitEdit(TelsaVan.WSD9Unit unit, UnitProperties unitProperty, string newValue)
        {
            // Applies an edited value to a unit. The owning dimension is reached through
            // unit.Parent.Parent, and the call stops with false when that is null. The selected
            // twDims node is taken as the unit node, and its tree parent as the dimension node.
            if (null == unit) { return false; }

            // Need the Parent to continue
            if (null == unit.Parent.Parent) { return false; }

            bool returnValue = true;
            TreeNode unitNode = null;
            TreeNode dimNode = null;

            double temp = 0.0;
            if (twDims.SelectedNode == null)
            {
                return false;
            }
            else
            {
                unitNode = twDims.SelectedNode;
                dimNode = unitNode.Parent;
            }

            // Slope and Offset parse with double.TryParse under the current culture. Input that
            // fails, such as "abc", leaves the old number unchanged and the method still reports
            // success.
            switch (unitProperty)
            {
                case UnitProperties.Title:
                    unit.Title = newValue;
                    unitNode.Text = unit.Title;
                    break;
                case UnitProperties.Slope:
                    temp = 0.0;
                    if (true == double.TryParse(newValue, out temp))
                    {
                        unit.Slope = temp;
                    }
                    break;
                case UnitProperties.Offset:
                    temp = 0.0;
                    if (true == double.TryParse(newValue, out temp))
                    {
                        unit.Offset = temp;
                    }
                    break;
                case UnitProperties.UnitSystem:
                    try
                    {
                        // Enum.Parse accepts a member name (case-sensitive) or a numeric string. A
                        // name that is not a member throws, the catch swallows it, and the unit
                        // system stays as it was. A numeric string parses even when no member has
                        // that value.
                        object enumTestValue = Enum.Parse(typeof(TelsaVan.WSD9Utility.UnitSystemEnum), newValue);
                        if (null != enumTestValue)
                        {
                            unit.UnitSystem = (TelsaVan.WSD9Utility.UnitSystemEnum)enumTestValue;
                        }
                    }
                    catch {}
                    break;
                default:
                    returnValue = false;
                    break;
            }

            // For each handled property, the dimension node gets image 4 and the unit node image
            // 6. Image 4 is the changed-and-expanded image, which fits because the selected unit
            // lies under that dimension; image 6 is the same index ShowLists gives a changed
            // element.
            if (returnValue)
            {
                dimNode.ImageIndex = 4;
                dimNode.SelectedImageIndex = 4;
                unitNode.ImageIndex = 6;
                unitNode.SelectedImageIndex = 6;
                ShowItemPropery(twItems.SelectedNode);
            }
            // Past the guards the result is true even for an unhandled property; for that case
            // only the icon update and the redraw are skipped.
            return true;
        }

        /// <summary>
        /// Called from elsewhere on the form.
        /// </summary>
        private bool SelectDimension(int dimID)
        {
            // Scans only the top-level twDims nodes for a tag that is exactly a WSD9Dimension
            // (GetType equality, so a derived type would not match) with the given ID. The first
            // match is selected, scrolled into view, expanded and shown in the grid. With no match
            // the selection is untouched and false is returned.
            bool bReturnValue = false;
            TelsaVan.WSD9Dimension thisDim;

            foreach (TreeNode thisTreeNode in twDims.Nodes)
            {
                if ((thisTreeNode.Tag != null) && (thisTreeNode.Tag.GetType() == typeof(TelsaVan.WSD9Dimension)))
                {
                    thisDim = (TelsaVan.WSD9Dimension)thisTreeNode.Tag;
                    if (null != thisDim)
                    {
                        if (thisDim.DimensionID == dimID)
                        {
                            bReturnValue = true;
                            twDims.SelectedNode = thisTreeNode;
                            thisTreeNode.EnsureVisible();
                            thisTreeNode.Expand();
                            ShowDimPropery(thisTreeNode);
                            break;
                        }
                    }
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Called from elsewhere on the form.
        /// </summary>
        private bool SelectUnit(int dimID, int unitID)
        {
            // Finds the first top-level node whose dimension has dimID, then searches only that
            // node's children for a unit tag with unitID. The matching unit node is selected,
            // revealed and handed to ShowDimPropery.
            bool bReturnValue = false;
            TelsaVan.WSD9Dimension thisDim;
            TelsaVan.WSD9Unit thisUnit;

            foreach (TreeNode thisTreeNode in twDims.Nodes)
            {
                if ((thisTreeNode.Tag != null) && (thisTreeNode.Tag.GetType() == typeof(TelsaVan.WSD9Dimension)))
                {
                    thisDim = (TelsaVan.WSD9Dimension)thisTreeNode.Tag;

                    if (null != thisDim)
                    {
                        if (thisDim.DimensionID == dimID)
                        {
                            foreach(TreeNode childNode in thisTreeNode.Nodes)
                            {
                                if ((childNode.Tag != null) && (childNode.Tag.GetType() == typeof(TelsaVan.WSD9Unit)))
                                {
                                    thisUnit = (TelsaVan.WSD9Unit)childNode.Tag;
                                    if (null != thisUnit)
                                    {
                                        if (thisUnit.UnitID == unitID)
                                        {
                                            bReturnValue = true;
                                            twDims.SelectedNode = childNode;
                                            childNode.EnsureVisible();
                                            childNode.Expand();
                                            ShowDimPropery(childNode);
                                            break;
                                        }
                                    }
                                }
                            }
                            // Leaves the outer loop after the first dimension with a matching ID,
                            // whether or not the unit was found. A missing unit therefore returns
                            // false without checking any other dimension node.
                            break;
                        }
                    }
                }
            }
            return bReturnValue;

        }

        /// <summary>
        /// Starts the flexgrid editor based on the dimension's property type.
        /// </summary>
        private void StartEditDimProperty(string value)
        {
            // Column 0 holds the labels and row 0 is the header, so neither can be edited; Row is
            // -1 when no row is chosen (the grid is refilled for each node).
            if ((fgDims.Col < 1) || (fgDims.Row < 1))
            {
                return;
            }

            // The value argument carries the text of a typed key, or is empty for double-click and
            // Enter. Whichever text is chosen becomes what BeforeDimensionEdit or BeforeUnitEdit
            // receives.
            bool readyToEdit = false;
            TreeNode item = twDims.SelectedNode;
            string originalData = string.Empty;
            if (item != null)
            {
                // The row's UserData is cast back to DimensionProperties or UnitProperties
                // according to the node's tag type.
                Row row = fgDims.Rows[fgDims.Row];
                if ((item.Tag != null) && (row != null))
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        // GetData returns null for an empty cell, which is read as an empty string.
                        originalData = Convert.ToString(fgDims.GetData(fgDims.Row, fgDims.Col));
                    }
                    else
                    {
                        originalData = value;
                    }

                    // Cannot use switch() here because we really can't definitively test for 
                    // the value in a single test, the type also has to match.
                    if (item.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
                    {
                        readyToEdit = BeforeDimensionEdit((TelsaVan.WSD9Dimension)item.Tag, (DimensionProperties)row.UserData, originalData);
                    }
                    else
                    {
                        // Any tag that is not exactly a WSD9Dimension is cast to WSD9Unit here.
                        readyToEdit = BeforeUnitEdit((TelsaVan.WSD9Unit)item.Tag, (UnitProperties)row.UserData, originalData);
                    }
                }
            }

            if (true == readyToEdit)
            {
                // Editing always opens in column 1, the value column, whichever column was
                // current, and only when the Before handler agreed.
                fgDims.StartEditing(fgDims.Row, 1);
            }
        }

        //
        // WinForm EventHandlers
        //

        /// <summary>
        /// Sets the Module Node Back to it's "Contains Changes" Image if needed
        /// </summary>
        private void twDims_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Only dimension nodes change here; unit nodes keep their own images. An expanded
            // dimension shows 4 when its Changed flag is set and 0 otherwise.
            TreeNode moduleNode = e.Node;
            if (moduleNode.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
            {
                if (((TelsaVan.WSD9Dimension)moduleNode.Tag).Changed)
                {
                    moduleNode.ImageIndex = 4;
                    moduleNode.SelectedImageIndex = 4;
                }
                else
                {
                    moduleNode.ImageIndex = 0;
                    moduleNode.SelectedImageIndex = 0;
                }
            }
        }

        /// <summary>
        /// Sets the Module Node Back to it's "Contains NO Changes" Image if needed
        /// </summary>
        private void twDims_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // The collapsed counterpart uses 5 for a changed dimension and 1 for an unchanged one.
            // The edit handlers also choose between 4 and 5 by the node's expansion.
            TreeNode moduleNode = e.Node;
            if (moduleNode.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
            {
                if (((TelsaVan.WSD9Dimension)moduleNode.Tag).Changed)
                {
                    moduleNode.ImageIndex = 5;
                    moduleNode.SelectedImageIndex = 5;
                }
                else
                {
                    moduleNode.ImageIndex = 1;
                    moduleNode.SelectedImageIndex = 1;
                }
            }
        }

        /// <summary>
        /// When an node is clicked, show it's properties!
        /// </summary>
        private void twDims_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // NodeMouseClick fires for any mouse button, so the grid follows whichever node the
            // pointer hits.
            ShowDimPropery(e.Node);
        }

        /// <summary>
        /// Handle the Right Click
        /// </summary>
        private void twDims_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click first moves the selection to the node under the pointer, so the menu
            // texts and the menu actions refer to that node. Clicking empty space keeps the
            // previous selection, and the menu still opens for it.
            if (System.Windows.Forms.MouseButtons.Right == e.Button)
            {
                TreeViewHitTestInfo item = twDims.HitTest(e.X, e.Y);
                if (item != null)
                {
                    if (item.Node != null)
                    {
                        twDims.SelectedNode = item.Node;
                    }

                    UpdateDimsPopUpMenu(twDims.SelectedNode);
                    cxmDims.Show(twDims, e.X, e.Y);
                }
            }
        }

        private void UpdateDimsPopUpMenu(TreeNode selectedNode)
        {
            // With no selected node or no tag, the menu texts are left as they were the last time
            // the menu was built.
            if (null == selectedNode) { return; }
            if (null == selectedNode.Tag) { return; }

            // The add-dimension text is fixed. The add-unit and delete texts are built by
            // string.Format from the templates returned by GetText, inserting the relevant title.
            miDimsNewDims.Text = GetText(HkeyTxtAddNewDimension);
            if (selectedNode.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
            {
                TelsaVan.WSD9Dimension thisDim = (TelsaVan.WSD9Dimension)selectedNode.Tag;
                miDimsNewUnit.Text = string.Format(GetText(HkeyTxtAddNewUnit), thisDim.Title);
                miDimsDelete.Text = string.Format(GetText(HkeyTxtDeleteDim), thisDim.Title);
            }
            else if (selectedNode.Tag.GetType() == typeof(TelsaVan.WSD9Unit))
            {
                TelsaVan.WSD9Unit thisUnit = (TelsaVan.WSD9Unit)selectedNode.Tag;
                // For a unit node, the add-unit entry names the owning dimension, which matches
                // where miDimsNewUnit_Click puts the new unit.
                TelsaVan.WSD9Dimension thisDim = thisUnit.Parent.Parent;
                miDimsNewUnit.Text = string.Format(GetText(HkeyTxtAddNewUnit), thisDim.Title);
                miDimsDelete.Text = string.Format(GetText(HkeyTxtDeleteUnit), thisUnit.Title);
            }
        }

        /// <summary>
        /// Dim Property Grid - Double CLick handler!
        /// </summary>
        private void fgDims_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-click passes no key text, so editing starts from the cell's current value.
            StartEditDimProperty(string.Empty);
        }

        /// <summary>
        /// Dim Property Grid - KEY DOWN handler!
        /// </summary>
        private void fgDims_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter edits the current value; the return stops the key from also being treated as
            // typed text.
            if (Keys.Return == e.KeyCode)
            {
                StartEditDimProperty(string.Empty);
                return;
            }

            // Test for 0-9, A-Z
            string keyText = GetEditKeyText(e.KeyCode);
            // A null from GetEditKeyText means the key does not start editing. Otherwise the key's
            // text is used as the starting value.
            if (keyText != null)
            {
                StartEditDimProperty(keyText);
            }
        }

        /// <summary>
        /// Dim Property Sheet - BEFORE EDIT handler.
        /// </summary>
        private void fgDims_BeforeEdit(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Dim Property Sheet - AFTER EDIT occurs: Save back to the dimension or unit!!
        /// </summary>
        private void fgDims_AfterEdit(object sender, RowColEventArgs e)
        {
            // Reads the committed cell text and routes it to AfterDimensionEdit or AfterUnitEdit,
            // chosen by the selected node's tag type and the row's property enum. A false result,
            // or a missing node, tag or row, sets e.Cancel.
            TreeNode item = twDims.SelectedNode;
            if (item != null)
            {
                Row thisRow = fgDims.Rows[e.Row];
                if ((item.Tag != null) && (thisRow != null))
                {
                    // GetData may return null for an emptied cell, which is read as an empty string.
                    string value = Convert.ToString(fgDims.GetData(e.Row, e.Col));

                    if (item.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
                    {
                        e.Cancel = !AfterDimensionEdit((TelsaVan.WSD9Dimension)item.Tag, (DimensionProperties)thisRow.UserData, value);
                    }
                    else
                    {
                        e.Cancel = !AfterUnitEdit((TelsaVan.WSD9Unit)item.Tag, (UnitProperties)thisRow.UserData, value);
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void miDimsNewDims_Click(object sender, EventArgs e)
        {
            // The new dimension has no node yet, so the whole tree is rebuilt from mTxm and the
            // new node is found again by its DimensionID. UpdatePropertyCount runs even when
            // AddDimension returned null.
            TelsaVan.WSD9Dimension newDimension = mTxm.Dimensions.AddDimension();
            if (null != newDimension)
            {
                ShowDimensions(mTxm);
                SelectDimension(newDimension.DimensionID);
            }
            UpdatePropertyCount();
        }

        private void miDimsNewUnit_Click(object sender, EventArgs e)
        {
            // From a dimension node the new unit goes into that dimension; from a unit node it
            // goes into the unit's owning dimension. Any tag that is not a WSD9Dimension is
            // treated as a unit.
            TreeNode item = twDims.SelectedNode;
            if ((null == item) || (null == item.Tag))
            {
                return;
            }

            TelsaVan.WSD9Dimension dim = null;
            TelsaVan.WSD9Unit unit = null;

            if (item.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
            {
                dim = (TelsaVan.WSD9Dimension)item.Tag;
            }
            else
            {
                unit = (TelsaVan.WSD9Unit)item.Tag;
                dim = unit.Parent.Parent;
            }

            if (null != dim)
            {
                unit = dim.Units.AddUnit();
                if (null != unit)
                {
                    // The rebuild discards the old nodes, so the new unit is located by dimension
                    // ID and unit ID rather than by node reference.
                    ShowDimensions(mTxm);
                    SelectUnit(dim.DimensionID, unit.UnitID);
                }
            }

            UpdatePropertyCount();
        }

        private void miDimsDelete_Click(object sender, EventArgs e)
        {
            TreeNode item = twDims.SelectedNode;
            if ((null == item) || (null == item.Tag))
            {
                return;
            }

            // Deletion is refused while any variable of any item in mTxm still refers to the
            // selected dimension or unit.
            bool okToDelete = true;
            if (item.Tag.GetType() == typeof(TelsaVan.WSD9Dimension))
            {
                TelsaVan.WSD9Dimension dim = (TelsaVan.WSD9Dimension)item.Tag;
                // A dimension counts as in use when any variable names its DimensionID, whatever
                // unit that variable uses. Both loops stop at the first hit.
                foreach (TelsaVan.WSD9Item thisItem in mTxm.Items)
                {
                    foreach (TelsaVan.WSD9Variable thisVariable in thisItem.Variables)
                    {
                        if (thisVariable.Dimension == dim.DimensionID)
                        {
                            okToDelete = false;
                            break;
                        }
                    }
                    if (!okToDelete) { break; }
                }

                if (okToDelete)
                {
                    // After a dimension is removed the tree is rebuilt, and nothing is reselected.
                    mTxm.Dimensions.RemoveDimension(dim.DimensionID);
                    ShowDimensions(mTxm);
                }
                else
                {
                    string message = string.Format(GetText(HkeyErrCouldNotRemoveDim), dim.Title);
                    SolsaVio.HtmlMessageBox mbox = new SolsaVio.HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames));
                    mbox.Show(this, message, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else if (item.Tag.GetType() == typeof(TelsaVan.WSD9Unit))
            {
                TelsaVan.WSD9Unit unit = (TelsaVan.WSD9Unit)item.Tag;
                TelsaVan.WSD9Dimension dim = unit.Parent.Parent;

                // A unit counts as in use only when a variable matches both its dimension ID and
                // its unit ID. For example, a variable with Dimension 2 and Unit 1 blocks deleting
                // unit 1 of dimension 2, but not unit 1 of dimension 3.
                foreach (TelsaVan.WSD9Item thisItem in mTxm.Items)
                {
                    foreach (TelsaVan.WSD9Variable thisVariable in thisItem.Variables)
                    {
                        if ((thisVariable.Dimension == dim.DimensionID) && (thisVariable.Unit == unit.UnitID))
                        {
                            okToDelete = false;
                            break;
                        }
                    }
                    if (!okToDelete) { break; }
                }

                if (okToDelete)
                {
                    // Only the unit's node is removed and the rest of the tree is kept. A false
                    // result from RemoveUnit shows the same could-not-remove message as a unit
                    // still in use.
                    if (true == dim.Units.RemoveUnit(unit.UnitID))
                    {
                        // The unit's node is a child of its dimension node, so it is taken out
                        // of its parent.
                        item.Remove();
                    }
                    else
                    {
                        string message = string.Format(GetText(HkeyErrCouldNotRemoveUnit), unit.Title);
                        SolsaVio.HtmlMessageBox mbox = new SolsaVio.HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames));
                        mbox.Show(this, message, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    string message = string.Format(GetText(HkeyErrCouldNotRemoveUnit), unit.Title);
                    SolsaVio.HtmlMessageBox mbox = new SolsaVio.HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames));
                    mbox.Show(this, message, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            // Runs on every path, including a refused deletion.
            UpdatePropertyCount();
        }

        private bool UpdateLists(TelsaVan.IWSD9Transmitter txm)
        {
            // Refreshes the existing twLists nodes in place from the model objects held in their
            // tags, with redraw suspended between BeginUpdate and EndUpdate. Each list node gets
            // its current title and image 5 or 1 by its Changed flag, whatever its expansion. Each
            // element node gets image 6 or 2 and text from GetListText. No nodes are added or
            // removed, so lists added to the model since the last ShowLists do not appear.
            twLists.BeginUpdate();
            int baseImageIndex;
            foreach (TreeNode listNode in twLists.Nodes)
            {
                TelsaVan.WSD9List list = listNode.Tag as TelsaVan.WSD9List;

                if (list.Changed == true)
                {
                    baseImageIndex = 5;
                }
                else
                {
                    baseImageIndex = 1;
                }
                listNode.SelectedImageIndex = baseImageIndex;
                listNode.ImageIndex = baseImageIndex;
                listNode.Text = list.Title;


                foreach (TreeNode elementNode in listNode.Nodes)
                {
                    TelsaVan.WSD9ListElement elt = elementNode.Tag as TelsaVan.WSD9ListElement;

                    if (elt.Changed == true)
                    {
                        baseImageIndex = 6;
                    }
                    else
                    {
                        baseImageIndex = 2;
                    }
                    elementNode.SelectedImageIndex = baseImageIndex;
                    elementNode.ImageIndex = baseImageIndex;

                    // Element text always comes from GetListText here. ShowLists instead falls
                    // back to an item title or the raw value when an element's title is blank.
                    elementNode.Text = GetListText(list, elt);
                }
            }
            twLists.EndUpdate();
            return true;
        }

        private bool UpdateLists(TelsaVan.IWSD9Transmitter txm, string filterString)
        {
            // Performs the same in-place refresh over the nodes already in the tree, which are the
            // ones the last ShowLists call left there.
            twLists.BeginUpdate();
            int baseImageIndex;
            foreach (TreeNode listNode in twLists.Nodes)
            {
                TelsaVan.WSD9List list = listNode.Tag as TelsaVan.WSD9List;

                if (list.Changed == true)
                {
                    baseImageIndex = 5;
                }
                else
                {
                    baseImageIndex = 1;
                }
                listNode.SelectedImageIndex = baseImageIndex;
                listNode.ImageIndex = baseImageIndex;
                listNode.Text = list.Title;


                foreach (TreeNode elementNode in listNode.Nodes)
                {
                    TelsaVan.WSD9ListElement elt = elementNode.Tag as TelsaVan.WSD9ListElement;

                    if (elt.Changed == true)
                    {
                        baseImageIndex = 6;
                    }
                    else
                    {
                        baseImageIndex = 2;
                    }
                    elementNode.SelectedImageIndex = baseImageIndex;
                    elementNode.ImageIndex = baseImageIndex;

                    elementNode.Text = GetListText(list, elt);
                }
            }
            twLists.EndUpdate();
            return true;
        }


        private bool ShowLists(TelsaVan.IWSD9Transmitter txm)
        {
            // An empty filter keeps every list, because IndexOf with an empty string returns 0.
            return ShowLists(txm, string.Empty);
        }


        private bool ShowLists(TelsaVan.IWSD9Transmitter txm, string filterString)
        {
            bool returnValue = false;

            twLists.BeginUpdate();
            // Clears and rebuilds the tree from txm.Lists, keeping only lists whose title contains
            // filterString, ignoring case under the current culture. For example, "temp" keeps
            // "Temperature". Every element of a kept list is added. The first top-level node is
            // then selected, and the result is true only when at least one list was kept.
            twLists.Nodes.Clear();
            TreeNode listNode;
            string elementText = string.Empty;

            int baseImageIndex;
            foreach (TelsaVan.WSD9List thisList in txm.Lists)
            {
                if (thisList.Title.IndexOf(filterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    if (thisList.Changed == true)
                    {
                        baseImageIndex = 5;
                    }
                    else
                    {
                        baseImageIndex = 1;
                    }
                    
                    // New list nodes start with the collapsed images 5 or 1, and Collapse puts
                    // them in the state those images match.
                    listNode = twLists.Nodes.Add(string.Empty, thisList.Title, baseImageIndex, baseImageIndex);
                    listNode.Tag = thisList;
                    listNode.Collapse();

                    baseImageIndex = 2;
                    foreach (TelsaVan.WSD9ListElement thisElement in thisList.ListElements)
                    {
                        if (thisElement.Changed == true)
                        {
                            baseImageIndex = 6;
                        }
                        else
                        {
                            baseImageIndex = 2;
                        }

                        // A non-blank title goes through GetListText. A blank title falls back to
                        // the element's Value, looked up as an item ID when it parses as an
                        // integer. For example, Value "12" shows item 12's TitleForList, while
                        // "abc" is shown as it is.
                        if (false == string.IsNullOrWhiteSpace(thisElement.Title))
                        {
                            elementText = GetListText(thisList, thisElement);
                        }
                        else
                        {
                            int thisIntValue = 0;
                            if (int.TryParse(thisElement.Value, out thisIntValue))
                            {
                                TelsaVan.WSD9Item temp = txm.Items.GetItem(thisIntValue);
                                if (null != temp)
                                {
                                    elementText = temp.TitleForList;
                                }
                                else
                                {
                                    // An integer value with no matching item gets image 3 and the
                                    // not-defined message, replacing the changed or unchanged
                                    // image.
                                    baseImageIndex = 3;
                                    elementText = string.Format(GetText(HkeyErrNotDefinedItem), thisElement.Value);
                                }
                            }
                            else
                            {
                                elementText = thisElement.Value;
                            }
                        }
                        // The element object is stored in the node tag, where selection and
                        // editing read it back.
                        listNode.Nodes.Add(string.Empty, elementText, baseImageIndex, baseImageIndex).Tag = thisElement;
                    }
                }
            }
            if (twLists.Nodes.Count > 0)
            {
                twLists.SelectedNode = twLists.Nodes[0];
                returnValue = true;
            }
            twLists.EndUpdate();
            return returnValue;
        }

        private bool ShowListPropery(TreeNode Node)
        {
            bool returnValue = false;
            // Resets the grid to its header row before the null checks, so a null node or tag
            // leaves an empty grid. A list gets one row for its name. An element gets three rows:
            // name, value and tag. Column 0 holds the label and column 1 the value, and each row's
            // UserData holds the property enum that StartEditListProperty casts back.
            fgLists.Rows.Count = 1;
            if ((null == Node) || (null == Node.Tag))
            {
                return returnValue;
            }

            // Column Alignment
            fgLists.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
            fgLists.Cols[1].TextAlign = TextAlignEnum.LeftCenter;

            Row newRow;
            if (Node.Tag.GetType() == typeof(TelsaVan.WSD9List))
            {
                TelsaVan.WSD9List list = (TelsaVan.WSD9List)Node.Tag;

                newRow = fgLists.Rows.Add();
                newRow.UserData = ListProperties.Title;
                fgLists.SetData(newRow.Index, 0, GetText(HkeyTxtListName));
                fgLists.SetData(newRow.Index, 1, list.Title);
            }
            else if (Node.Tag.GetType() == typeof(TelsaVan.WSD9ListElement))
            {
                TelsaVan.WSD9ListElement element = (TelsaVan.WSD9ListElement)Node.Tag;

                newRow = fgLists.Rows.Add();
                newRow.UserData = ElementProperties.Title;
                fgLists.SetData(newRow.Index, 0, GetText(HkeyTxtElementName));
                // The element name is shown through GetListText with the owning list from
                // element.Parent.Parent, the same call used for its node text.
                fgLists.SetData(newRow.Index, 1, GetListText(element.Parent.Parent, element));

                newRow = fgLists.Rows.Add();
                newRow.UserData = ElementProperties.Value;
                fgLists.SetData(newRow.Index, 0, GetText(HkeyTxtElementValue));
                fgLists.SetData(newRow.Index, 1, element.Value);

                newRow = fgLists.Rows.Add();
                newRow.UserData = ElementProperties.Tag;
                fgLists.SetData(newRow.Index, 0, GetText(HkeyTxtElementTag));
                fgLists.SetData(newRow.Index, 1, element.Tag);
            }

            return returnValue;
        }

        //
        // Property Sheet Methods from custom controls - BEFORE Edit handlers
        //
        
        /// <summary>
        /// Checks the value of the List Property
        /// </summary>
        /// <param name="list">WSD9List</param>
        /// <param name="listProperty">Property to change</param>
        /// <param name="newValue">New Value</param>
        /// <returns>bool</returns>
        private bool BeforeListEdit(TelsaVan.WSD9List list, ListProperties listProperty, string newValue)
        {
            if (null == list)
                return false;

            bool returnValue = true;
            // Clearing column 1's combo list stops a dropdown left from an earlier row from
            // carrying over, so the cell edits as plain text. Only Title may be edited, and
            // newValue is not checked.
            fgLists.Cols[1].ComboList = string.Empty;

            switch (listProperty)
            {
                case ListProperties.Title:
                    break;
                default:
                    returnValue = false;
                    break;
            }
            return returnValue;
        }

        private bool BeforeElementEdit(TelsaVan.WSD9ListElement element, ElementProperties elementProperty, string newValue)
        {
            // An element must be attached to a list through element.Parent.Parent. Title, Value
            // and Tag may be edited, and any other property is refused.
            if (null == element)
                return false;

            // Need the Parent to continue
            if (null == element.Parent.Parent)
                return false;

            bool returnValue = true;
            fgLists.Cols[1].ComboList = string.Empty;

            switch (elementProperty)
            {
                case ElementProperties.Title:
                    break;
                case ElementProperties.Value:
                    break;
                case ElementProperties.Tag:
                    break;
                default:
                    returnValue = false;
                    break;
            }
            return returnValue;
        }

        //
        // Property Sheet Methods from custom controls - AFTER Edit handlers
        //

        /// <summary>
        /// Updates the Title for a list.
        /// </summary>
        /// <param name="list">WSD9List</param>
        /// <param name="listProperty">Property to change</param>
        /// <param name="newValue">New Value</param>
        /// <returns>bool</returns>
        private bool AfterListEdit(TelsaVan.WSD9List list, ListProperties listProperty, string newValue)
        {
            // Writes a new list title to the model and the selected twLists node. It then marks
            // the node with 4 or 5 by its expansion, the same pairing twLists_AfterExpand and
            // twLists_AfterCollapse use for a changed list.
            if (null == list) { return false; }

            bool returnValue = true;
            bool saveWasNeeded = true;
            TreeNode item = null;

            if (false == (twLists.SelectedNode == null))
            {
                item = twLists.SelectedNode;
            }
            else
            {
                return false;
            }

            switch (listProperty)
            {
                case ListProperties.Title:
                    list.Title = newValue;
                    item.Text = list.Title;
                    break;
                default:
                    returnValue = false;
                    break;
            }

            if (saveWasNeeded)
            {
                if (true == item.IsExpanded)
                {
                    item.ImageIndex = 4;
                    item.SelectedImageIndex = 4;
                }
                else
                {
                    item.ImageIndex = 5;
                    item.SelectedImageIndex = 5;
                }
                ShowItemPropery(twItems.SelectedNode);
            }
            return returnValue;
        }

        private bool AfterElementEdit(TelsaVan.WSD9ListElement element, ElementProperties elementProperty, string newValue)
        {
            // The owning list comes from element.Parent.Parent. The selected twLists node is taken
            // as the element node, and its tree parent as the list node.
            if (null == element) { return false; }

            // Need the Parent to continue
            TelsaVan.WSD9List item = element.Parent.Parent;
            if (null == item) { return false; }

            bool returnValue = true;
            TreeNode elementNode = null;
            TreeNode listNode = null;

            if (twLists.SelectedNode == null)
            {
                return false;
            }
            else
            {
                elementNode = twLists.SelectedNode;
                listNode = elementNode.Parent;
            }

            switch (elementProperty)
            {
                case ElementProperties.Title:
                    // The title is trimmed, stored through SaveListText on the owning list, and
                    // shown trimmed on the node. For example, " Low " becomes "Low". Value and Tag
                    // are stored untrimmed.
                    SaveListText(item, element, newValue.Trim());
                    elementNode.Text = newValue.Trim();
                    break;
                case ElementProperties.Value:
                    element.Value = newValue;
                    break;
                case ElementProperties.Tag:
                    element.Tag = newValue;
                    break;
                default:
                    returnValue = false;
                    break;
            }

            if (returnValue)
            {
                // For each handled property the list node gets 4 and the element node 6. Past the
                // guards the method returns true even for an unhandled property.
                listNode.ImageIndex = 4;
                listNode.SelectedImageIndex = 4;
                elementNode.ImageIndex = 6;
                elementNode.SelectedImageIndex = 6;
                ShowItemPropery(twItems.SelectedNode);
            }
            return true;
        }

        /// <summary>
        /// Called from elsewhere on the form.
        /// </summary>
        private bool SelectList(int listID)
        {
            // Searches only top-level twLists nodes for a tag that is exactly a WSD9List with the
            // given ListID. The first match is selected, revealed, expanded and shown in fgLists;
            // with none, false is returned.
            bool bReturnValue = false;
            TelsaVan.WSD9List thisList;

            foreach (TreeNode thisTreeNode in twLists.Nodes)
            {
                if ((thisTreeNode.Tag != null) && (thisTreeNode.Tag.GetType() == typeof(TelsaVan.WSD9List)))
                {
                    thisList = (TelsaVan.WSD9List)thisTreeNode.Tag;
                    if (null != thisList)
                    {
                        if (thisList.ListID == listID)
                        {
                            bReturnValue = true;
                            twLists.SelectedNode = thisTreeNode;
                            thisTreeNode.EnsureVisible();
                            thisTreeNode.Expand();
                            ShowListPropery(thisTreeNode);
                            break;
                        }
                    }
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Called from elsewhere on the form.
        /// </summary>
        private bool SelectElement(int listID, int elementID)
        {
            // Finds the first list node with listID and searches only its children for an element
            // with elementID. The outer break ends the search after that list, so a missing
            // element returns false.
            bool bReturnValue = false;
            TelsaVan.WSD9List thisList;
            TelsaVan.WSD9ListElement thisElement;

            foreach (TreeNode thisTreeNode in twLists.Nodes)
            {
                if ((thisTreeNode.Tag != null) && (thisTreeNode.Tag.GetType() == typeof(TelsaVan.WSD9List)))
                {
                    thisList = (TelsaVan.WSD9List)thisTreeNode.Tag;

                    if (null != thisList)
                    {
                        if (thisList.ListID == listID)
                        {
                            foreach (TreeNode childNode in thisTreeNode.Nodes)
                            {
                                if ((childNode.Tag != null) && (childNode.Tag.GetType() == typeof(TelsaVan.WSD9ListElement)))
                                {
                                    thisElement = (TelsaVan.WSD9ListElement)childNode.Tag;
                                    if (null != thisElement)
                                    {
                                        if (thisElement.ElementID == elementID)
                                        {
                                            bReturnValue = true;
                                            twLists.SelectedNode = childNode;
                                            childNode.EnsureVisible();
                                            childNode.Expand();
                                            ShowListPropery(childNode);
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Starts the flexgrid editor based on the list's property type.
        /// </summary>
        private void StartEditListProperty(string value)
        {
            // The label column 0 and header row 0 cannot be edited.
            if ((fgLists.Col < 1) || (fgLists.Row == 0))
            {
                return;
            }

            bool readyToEdit = false;
            TreeNode item = twLists.SelectedNode;
            string originalData = string.Empty;
            if (item != null)
            {
                Row row = fgLists.Rows[fgLists.Row];
                if ((item.Tag != null) && (row != null))
                {
                    // Typed key text wins over the cell's current text as the value passed to the
                    // Before handler.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        // GetData returns null for an empty cell, which is read as an empty string.
                        originalData = Convert.ToString(fgLists.GetData(fgLists.Row, fgLists.Col));
                    }
                    else
                    {
                        originalData = value;
                    }

                    // Cannot use switch() here because we really can't definitively test for 
                    // the value in a single test, the type also has to match.
                    if (item.Tag.GetType() == typeof(TelsaVan.WSD9List))
                    {
                        // The row's UserData is cast back to ListProperties or ElementProperties
                        // according to the node's tag type.
                        readyToEdit = BeforeListEdit((TelsaVan.WSD9List)item.Tag, (ListProperties)row.UserData, originalData);
                    }
                    else
                    {
                        // Any tag that is not exactly a WSD9List is cast to WSD9ListElement here.
                        readyToEdit = BeforeElementEdit((TelsaVan.WSD9ListElement)item.Tag, (ElementProperties)row.UserData, originalData);
                    }
                }
            }

            if (true == readyToEdit)
            {
                // Editing always opens in column 1, and only when the Before handler agreed.
                fgLists.StartEditing(fgLists.Row, 1);
            }
        }

        //
        // WinForm EventHandlers
        //

        /// <summary>
        /// Sets the List Node Back to it's "Contains Changes" Image if needed
        /// </summary>
        private void twLists_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Only list nodes change. An expanded list shows 4 when Changed and 0 otherwise,
            // following the same scheme as the dimension tree.
            TreeNode listNode = e.Node;
            if (listNode.Tag.GetType() == typeof(TelsaVan.WSD9List))
            {
                if (((TelsaVan.WSD9List)listNode.Tag).Changed)
                {
                    listNode.ImageIndex = 4;
                    listNode.SelectedImageIndex = 4;
                }
                else
                {
                    listNode.ImageIndex = 0;
                    listNode.SelectedImageIndex = 0;
                }
            }
        }

        /// <summary>
        /// Sets the List Node Back to it's "Contains NO Changes" Image if needed
        /// </summary>
        private void twLists_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // A collapsed list shows 5 when Changed and 1 otherwise.
            TreeNode listNode = e.Node;
            if (listNode.Tag.GetType() == typeof(TelsaVan.WSD9List))
            {
                if (((TelsaVan.WSD9List)listNode.Tag).Changed)
                {
                    listNode.ImageIndex = 5;
                    listNode.SelectedImageIndex = 5;
                }
                else
                {
                    listNode.ImageIndex = 1;
                    listNode.SelectedImageIndex = 1;
                }
            }
        }

        /// <summary>
        /// When an node is clicked, show it's properties!
        /// </summary>
        private void twLists_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Fires for any mouse button, so the grid always follows the clicked node.
            ShowListPropery(e.Node);
        }

        /// <summary>
        /// Handle the Right Click
        /// </summary>
        private void twLists_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the node under the pointer before UpdateListsPopUpMenu builds
            // the menu texts. Clicking empty space keeps the previous selection, and the menu
            // still opens.
            if (System.Windows.Forms.MouseButtons.Right == e.Button)
            {
                TreeViewHitTestInfo item = twLists.HitTest(e.X, e.Y);
                if (item != null)
                {
                    if (item.Node != null)
                    {
                        twLists.SelectedNode = item.Node;
                    }

                    UpdateListsPopUpMenu(twLists.SelectedNode);
                    cxmLists.Show(twLists, e.X, e.Y);
                }
            }
        }
    }
}
