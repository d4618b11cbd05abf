using System;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;

using TelsaVan;
using SolsaVio;

namespace WSD9ConfigEditor
{
    /// <summary>
    /// Partial class for the Editor class.  This is for item specific routines.
    /// </summary>
    public partial class Editor : ChildRibbonForm
    {
        #region event handlers for Editor (Items)
        /// <summary>
        /// Expand the clicked item, with calls to ShowItemProperty.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">TreeView Event Arguments.</param>
        private void twItems_AfterExpand(object sender, TreeViewEventArgs e)
        {
            TreeNode curNode = e.Node;

            // Tag is used without a null check, so every node in this tree must carry a tag.
            if (curNode.Tag.GetType() == typeof(WSD9Item))
            {
                if (((WSD9Item)curNode.Tag).Changed == true)
                {
                    curNode.ImageIndex = (int)ItemImageIndex.ItemExpandChangedSelected;
                    curNode.SelectedImageIndex = (int)ItemImageIndex.ItemExpandChangedSelected;
                }
                else
                {
                    curNode.ImageIndex = (int)ItemImageIndex.ItemExpand;
                    curNode.SelectedImageIndex = (int)ItemImageIndex.ItemExpand;
                }
            }
        }

        /// <summary>
        /// Collapse the clicked item, with calls to ShowItemProperty.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">TreeView Event Arguments.</param>
        private void twItems_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            TreeNode curNode = e.Node;

            if (curNode.Tag.GetType() == typeof(WSD9Item))
            {
                if (((WSD9Item)curNode.Tag).Changed == true)
                {
                    curNode.ImageIndex = (int)ItemImageIndex.ItemCollapseChangedSelected;
                    curNode.SelectedImageIndex = (int)ItemImageIndex.ItemCollapseChangedSelected;
                }
                else
                {
                    curNode.ImageIndex = (int)ItemImageIndex.ItemCollapse;
                    curNode.SelectedImageIndex = (int)ItemImageIndex.ItemCollapse;
                }
            }
        }

        /// <summary>
        /// Show the properties of the clicked item or variable.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Mouse click event.</param>
        private void twItems_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ShowItemPropery(e.Node);
        }

        /// <summary>
        /// When right-mouse is down, display pop up menu (context strip).
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Mouse event.</param>
        private void twItems_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu. The node under the pointer is selected first,
            // so the menu and the actions it triggers work on that node.
            if (e.Button != MouseButtons.Right)
                return;

            TreeViewHitTestInfo curHitInfo = twItems.HitTest(e.X, e.Y);

            // Clicking on empty space keeps the previous selection and still shows the menu.
            if (curHitInfo != null)
            {
                if (curHitInfo.Node != null)
                    twItems.SelectedNode = curHitInfo.Node;

                UpdateItemsPopUpMenu(twItems.SelectedNode);
                cxmItems.Show(twItems, e.X, e.Y);
            }
        }

        /// <summary>
        /// Update the item tree pop up menu based on context.
        /// </summary>
        /// <param name="selectedNode">The selected node, can be the item node or any of its variable.</param>
        private void UpdateItemsPopUpMenu(TreeNode selectedNode)
        {
            // If no selected node or no item stored in node, don't show menus
            if (selectedNode == null || selectedNode.Tag == null)
                return;

            // The "delete" and "new variable" entries keep their old text when the Tag is neither
            // an item nor a variable.
            miItemsNewItem.Text = GetText(HkeyTxtAddNewItem);
            WSD9Item item;

            if (selectedNode.Tag.GetType() == typeof(WSD9Item))
            {
                item = (WSD9Item)selectedNode.Tag;

                miItemsDelete.Text = String.Format(GetText(HkeyTxtDeleteItem), item.TitleForList);
                miItemsNewVariable.Text = String.Format(GetText(HkeyTxtAddNewVariable), item.Title);
            }
            else if (selectedNode.Tag.GetType() == typeof(WSD9Variable))
            {
                WSD9Variable variable = (WSD9Variable)selectedNode.Tag;
                item = variable.Parent.Parent;

                miItemsNewVariable.Text = String.Format(GetText(HkeyTxtAddNewVariable), item.Title);
                miItemsDelete.Text = String.Format(GetText(HkeyTxtDeleteVariable), variable.Title);
            }
        }

        /// <summary>
        /// Create a new item and add to tree view.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void miItemsNewItem_Click(object sender, EventArgs e)
        {
            TreeNode currentNode = twItems.SelectedNode;
            
            // With no selection, the item is added with the next free ID and -1 as the insert
            // reference. With an item selected, the next free ID after that item is used and the
            // item's ID is passed as the reference.
            if (currentNode == null || currentNode.Tag == null)
            {
                AddNewItem(mTxm.Items.GetFreeItemID(), -1);
            }
            else
            {
                if (currentNode.Tag.GetType() == typeof(WSD9Item))
                {
                    // Item selected
                    WSD9Item itm = (WSD9Item)currentNode.Tag;
                    AddNewItem(mTxm.Items.GetFreeItemID(itm.ItemID), itm.ItemID);
                }
                else
                {
                    // Variable selected
                    AddVaraible();
                }
            }
        }

        /// <summary>
        /// Delete the selected item or variable from the tree view.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void miItemsDelete_Click(object sender, EventArgs e)
        {
            TreeNode currentNode = twItems.SelectedNode;

            if (currentNode == null || currentNode.Tag == null)
                return;

            if (currentNode.Tag.GetType() == typeof(WSD9Item))
            {
                // Item selected
                WSD9Item itm = (WSD9Item)currentNode.Tag;
                DeleteItem(currentNode, itm);
            }
            else if (currentNode.Tag.GetType() == typeof(WSD9Variable))
            {
                // Variable selected
                WSD9Variable variable = currentNode.Tag as WSD9Variable;
                DeleteVariable(currentNode, variable);
            }
        }

        /// <summary>
        /// Create a new variable.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void miItemsNewVariable_Click(object sender, EventArgs e)
        {
            AddVaraible();
        }

        /// <summary>
        /// Allow editing of property in the C1FlexGrid .
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void fgItems_DoubleClick(object sender, EventArgs e)
        {
            StartEditItemProperty(string.Empty);
        }

        /// <summary>
        /// Allow editing of property in the C1FlexGrid .
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void fgItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Return edits with the current cell value. A letter or digit key starts the edit with
            // that character.
            string keyText = GetEditKeyText(e.KeyCode);
            if (e.KeyCode == Keys.Return)
            {
                StartEditItemProperty(string.Empty);
            }
            else if (keyText != null)
            {
                StartEditItemProperty(keyText);
            }
        }

        /// <summary>
        /// The character that a letter, digit or numpad digit key types, or null for any other key.
        /// The grids' key handlers start an edit with it.
        /// </summary>
        private static string GetEditKeyText(Keys key)
        {
            if ((key >= Keys.A && key <= Keys.Z) || (key >= Keys.D0 && key <= Keys.D9))
                return ((char)key).ToString();
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return ((char)('0' + (key - Keys.NumPad0))).ToString();
            return null;
        }

        /// <summary>
        /// Called before a cell is edited.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void fgItems_BeforeEdit(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Update item or variable changed edit.
        /// </summary>
        /// <param name="sender">Who called this event function.</param>
        /// <param name="e">Event arguments.</param>
        private void fgItems_AfterEdit(object sender, RowColEventArgs e)
        {
            // A missing selected node, Tag or row cancels the edit, so the grid rejects the typed
            // value.
            TreeNode currentNode = twItems.SelectedNode;

            if (currentNode != null)
            {
                Row line = fgItems.Rows[e.Row];

                if (currentNode.Tag != null && line != null)
                {
                    object obj = fgItems.GetData(e.Row, e.Col);
                    string newValue = String.Empty;

                    if (obj != null)
                        newValue = obj.ToString();

                    if (currentNode.Tag.GetType() == typeof(WSD9Item))
                    {
                        // Item selected
                        e.Cancel = !AfterItemEdit((WSD9Item)currentNode.Tag, (ItemProperties)line.UserData, newValue);
                    }
                    else
                    {
                        // Variable selected
                        e.Cancel = !AfterVariableEdit((WSD9Variable)currentNode.Tag, (VariableProperties)line.UserData, newValue);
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

        #endregion

        #region private class Editor functions (Dimensions)

        /// <summary>
        /// Refresh the tree node for Dimensions.
        /// </summary>
        /// <param name="txm">The WinSD9 transmitter.</param>
        /// <returns>True if OK.</returns>
        private bool UpdateDimensions(IWSD9Transmitter txm)
        {
            // Only icons are refreshed here; nodes are neither added nor removed. Every root Tag
            // must be a WSD9Dimension and every child Tag a WSD9Unit, otherwise the cast fails.
            twDims.BeginUpdate();

            foreach (TreeNode rootNode in twDims.Nodes)
            {
                int imageIndex;

                if (((WSD9Dimension)rootNode.Tag).Changed == true)
                {
                    imageIndex = (int)DimensionImageIndexEnum.DimensionChangedSelected;
                }
                else
                {
                    imageIndex = (int)DimensionImageIndexEnum.Dimension;
                }

                rootNode.SelectedImageIndex = imageIndex;
                rootNode.ImageIndex = imageIndex;

                foreach (TreeNode childNode in rootNode.Nodes)
                {
                    if (((WSD9Unit)childNode.Tag).Changed == true)
                    {
                        imageIndex = (int)DimensionImageIndexEnum.UnitChanged;
                    }
                    else
                    {
                        imageIndex = (int)DimensionImageIndexEnum.Unit;
                    }

                    childNode.SelectedImageIndex = imageIndex;
                    childNode.ImageIndex = imageIndex;
                }
            }

            twDims.EndUpdate();
            return true;
        }

        /// <summary>
        /// Refresh the item.
        /// </summary>
        /// <param name="txm">The WinSD9 transmitter.</param>
        /// <returns>True if should change.</returns>
        private bool ShowDimensions(IWSD9Transmitter txm)
        {
            return ShowDimensions(txm, string.Empty);
        }

        /// <summary>
        /// Refresh the tree view.
        /// </summary>
        /// <param name="txm">The WinSD9 transmitter.</param>
        /// <param name="filterString">Used to limit the units with the dimension.</param>
        /// <returns>True if should change.</returns>
        private bool ShowDimensions(IWSD9Transmitter txm, string filterString)
        {
            bool change = false;
            twDims.BeginUpdate();
            twDims.Nodes.Clear();

            int imageIndex;
            TreeNode dimNode;

            foreach (WSD9Dimension dim in (WSD9Dimensions)txm.Dimensions)
            {
                // The match ignores case and uses the current culture. An empty filter matches
                // every dimension.
                if (dim.Title.IndexOf(filterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    if (dim.Changed == true)
                    {
                        imageIndex = (int)DimensionImageIndexEnum.DimensionChangedSelected;
                    }
                    else
                    {
                        imageIndex = (int)DimensionImageIndexEnum.Dimension;
                    }

                    dimNode = twDims.Nodes.Add(string.Empty, dim.Title, imageIndex, imageIndex);
                    dimNode.Tag = dim;
                    // Each dimension starts collapsed, with its units added as child nodes.
                    dimNode.Collapse();

                    foreach (WSD9Unit uni in (WSD9Units)dim.Units)
                    {
                        if (uni.Changed == true)
                        {
                            imageIndex = (int)DimensionImageIndexEnum.UnitChanged;
                        }
                        else
                        {
                            imageIndex = (int)DimensionImageIndexEnum.Unit;
                        }

                        TreeNode childNode = dimNode.Nodes.Add(string.Empty, uni.Title, imageIndex, imageIndex);
                        childNode.Tag = uni;
                    }
                }

                // This check runs inside the loop, so the first node is selected again after each
                // dimension and the return value is true once any dimension is shown.
                if (twDims.Nodes.Count > 0)
                {
                    twDims.SelectedNode = twDims.Nodes[0];
                    change = true;
                }
            }

            twDims.EndUpdate();

            return change;
        }
        
        /// <summary>
        /// Show dimension/unit property for the selected node in the tree view.
        /// </summary>
        /// <param name="node">The selected node from which we get the .Node field.</param>
        /// <returns>True if not null.</returns>
        private bool ShowDimPropery(TreeNode node)
        {
            bool ok = false;
            string tmp = string.Empty;
            // Only the header row is kept before the new rows are added, and an empty node leaves
            // only that header.
            fgDims.Rows.Count = 1;

            if (node == null || node.Tag == null)
                return ok;

            fgDims.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
            fgDims.Cols[1].TextAlign = TextAlignEnum.LeftCenter;
            Row thisRow;

            // The UserData on each row tells the edit handlers which property that row holds.
            if (node.Tag.GetType() == typeof(WSD9Dimension))
            {
                WSD9Dimension dim = (WSD9Dimension)node.Tag;

                thisRow = fgDims.Rows.Add();
                thisRow.UserData = DimensionProperties.Title;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtDimName));
                fgDims.SetData(thisRow.Index, 1, dim.Title);

                thisRow = fgDims.Rows.Add();
                thisRow.UserData = DimensionProperties.DefaultMetricUnit;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtDimMetricDefault));
                WSD9Unit u = dim.Units.GetUnit(dim.DefaultMetricUnitID);
                // "?" is shown when the default unit ID has no matching unit.
                tmp = "?";

                if (u != null)
                    tmp = u.Title;

                fgDims.SetData(thisRow.Index, 1, tmp);

                thisRow = fgDims.Rows.Add();
                thisRow.UserData = DimensionProperties.DefaultEnglishUnit;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtDimEnglishDefault));
                u = dim.Units.GetUnit(dim.DefaultEnglishUnitID);
                tmp = "?";

                if (u != null)
                    tmp = u.Title;

                fgDims.SetData(thisRow.Index, 1, tmp);
            }
            else if (node.Tag.GetType() == typeof(WSD9Unit))
            {
                WSD9Unit unit = (WSD9Unit)node.Tag;

                thisRow = fgDims.Rows.Add();
                thisRow.UserData = UnitProperties.Title;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtUnitName));
                fgDims.SetData(thisRow.Index, 1, unit.Title);

                thisRow = fgDims.Rows.Add();
                thisRow.UserData = UnitProperties.Slope;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtUnitSlope));
                fgDims.SetData(thisRow.Index, 1, unit.Slope.ToString());
                
                thisRow = fgDims.Rows.Add();
                thisRow.UserData = UnitProperties.Offset;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtOffset));
                fgDims.SetData(thisRow.Index, 1, unit.Offset.ToString());

                thisRow = fgDims.Rows.Add();
                thisRow.UserData = UnitProperties.UnitSystem;
                fgDims.SetData(thisRow.Index, 0, GetText(HkeyTxtUnitUnitSystem));
                fgDims.SetData(thisRow.Index, 1, unit.UnitSystem.ToString());
            }

            // ok is never set to true, so this method always returns false.
            return ok;
        }

        /// <summary>
        /// Action before live editing a dimension cell.
        /// </summary>
        /// <param name="dim">The WSD9Dimension.</param>
        /// <param name="dimProperty">The type of property changed (enum).</param>
        /// <param name="newValue">Rhe new value as string (text) type.</param>
        /// <returns>True if OK.</returns>
        private bool BeforeDimensionEdit(WSD9Dimension dim, DimensionProperties dimProperty, string newValue)
        {
            if (dim == null)
                return false;

            bool ok = true;

            // The combo list is cleared first, so free-text fields do not show a list left over
            // from an earlier edit.
            fgDims.Cols[1].ComboList = string.Empty;

            switch (dimProperty)
            {
                case DimensionProperties.DefaultMetricUnit:
                    fgDims.Cols[1].ComboList = CreateUnitList(dim);
                    break;
                case DimensionProperties.DefaultEnglishUnit:
                    fgDims.Cols[1].ComboList = CreateUnitList(dim);
                    break;
                case DimensionProperties.Title:
                    break;
                default:
                    ok = false;
                    break;
            }

            return ok;
        }

        /// <summary>
        /// Action before live editing a unit cell.
        /// </summary>
        /// <param name="unit">The affected WSD9Unit.</param>
        /// <param name="unitProperty">The type of property changed (enum).</param>
        /// <param name="newValue">Rhe new value as string (text) type.</param>
        /// <returns>True if OK.</returns>
        private bool BeforeUnitEdit(WSD9Unit unit, UnitProperties unitProperty, string newValue)
        {
            if (unit == null)
                return false;

            // A unit reaches its dimension through two Parent steps: unit, then its unit
            // collection, then the dimension.
            WSD9Dimension dim = unit.Parent.Parent;

            if (dim == null)
                return false;

            bool ok = true;

            fgDims.Cols[1].ComboList = string.Empty;

            switch (unitProperty)
            {
                case UnitProperties.UnitSystem:
                    fgDims.Cols[1].ComboList = CreateUnitSystemList();
                    break;
                case UnitProperties.Title:
                    break;
                case UnitProperties.Slope:
                    break;
                case UnitProperties.Offset:
                    break;
                default:
                    ok = false;
                    break;
            }

            return ok;
        }
        #endregion
    }
}
