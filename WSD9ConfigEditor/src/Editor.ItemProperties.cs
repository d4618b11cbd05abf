/*
 * Fills the fgItems property grid for the node selected in twItems, and keeps that tree and the
 * mTxm model in step when items are selected, added or deleted. ShowItemPropery writes one
 * label/value row per property of a WSD9Item or WSD9Variable and stores the matching
 * ItemProperties or VariableProperties value in each row's UserData. SelectItem and AddNewItem end
 * by refilling the grid, and AddNewItem rebuilds the tree with ShowItems before it selects the new
 * item. BeforeItemEdit and BeforeVariableEdit prepare column 1's ComboList for the property about
 * to be edited. They return true for properties edited in the grid and false for those refused or
 * handled by a dialog.
 */
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using SolsaVio;
using TelsaVan;
using System.Collections.Generic;

namespace WSD9ConfigEditor
{
	public partial class Editor : TelsaVan.ChildRibbonForm
	{
		#region Method
		/// <summary>
		/// Shows a label in column 0 and a display string in column 1 for each property. Which rows
		/// appear depends only on whether the node's Tag is exactly a WSD9Item or exactly a
		/// WSD9Variable. Any other tag leaves the grid cleared.
		/// </summary>
		private bool ShowItemPropery(System.Windows.Forms.TreeNode Node)
		{
			bool success = false;

			string str = string.Empty;

			// Cuts the grid back to its first row before any early return, so a null node or tag
			// still clears the previous node's properties.
			fgItems.Rows.Count = 1;

			if (Node == null) {
				return success;
			}

			if (Node.Tag == null) {
				return success;
			}

			fgItems.Cols[0].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
			fgItems.Cols[1].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;

			C1.Win.C1FlexGrid.Row row;
			// The exact type comparison means a tag whose type derives from WSD9Item would not
			// match this branch.
			if (Node.Tag.GetType() == typeof(TelsaVan.WSD9Item)) {

				TelsaVan.WSD9Item item = (TelsaVan.WSD9Item)Node.Tag;

				row = fgItems.Rows.Add();
				// The property enum kept in UserData lets a row be mapped back to the property it
				// shows, whatever label text GetText returns.
				row.UserData = ItemProperties.ItemID;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtItemID));
				fgItems.SetData(row.Index, 1, item.ItemID.ToString());

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.Access;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtAccess));
				fgItems.SetData(row.Index, 1, GetAccessString(item));

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.Historian;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtWinSDHistorian));
				fgItems.SetData(row.Index, 1, GetStringEnabled(item.Historian));

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.Backup;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtBackup));
				fgItems.SetData(row.Index, 1, GetStringEnabled(item.Backup));

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.Restore;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtRestore));
				fgItems.SetData(row.Index, 1, GetStringEnabled(item.Restore));

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.UseList;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtUseItemList));
				fgItems.SetData(row.Index, 1, GetStringEnabled(item.UseList));

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.Masstrack;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtMasstrackItem));
				fgItems.SetData(row.Index, 1, item.MasstrackType.ToString());

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.WaitTime;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtCommTimeOut));
				// One fixed decimal place is shown, so a wait of 2 displays as "2.0".
				fgItems.SetData(row.Index, 1, item.Wait.ToString("F1"));

				row = fgItems.Rows.Add();
				row.UserData = ItemProperties.DataLength;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtCommByteCount));
				fgItems.SetData(row.Index, 1, item.Length.ToString());
			}
			else if (Node.Tag.GetType() == typeof(TelsaVan.WSD9Variable)) {

				TelsaVan.WSD9Variable variable = (TelsaVan.WSD9Variable)Node.Tag;

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.Title;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarName));
				// Title, help and symbol texts are read through the variable's grandparent and a
				// LocalizerProperties key, not from fields on the variable.
				fgItems.SetData(row.Index, 1, GetVariableText(variable.Parent.Parent, variable, LocalizerProperties.Title));

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.Help;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarDescription));
				fgItems.SetData(row.Index, 1, GetVariableText(variable.Parent.Parent, variable, LocalizerProperties.Help));

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.Symbol;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarSymbol));
				fgItems.SetData(row.Index, 1, GetVariableText(variable.Parent.Parent, variable, LocalizerProperties.Symbol));

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.ItemDataType;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarDataType));
				fgItems.SetData(row.Index, 1, mTxm.DataTypes.GetDataType(variable.ItemDataType).TypeName);

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.Dimension;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarDimension));

				// Shows the dimension's title if mTxm knows the ID, otherwise the bare numeric ID.
				TelsaVan.WSD9Dimension dimension = mTxm.Dimensions.GetDimension(variable.Dimension);
				if (dimension != null) {
					str = dimension.Title;
				}
				else {
					str = variable.Dimension.ToString();
				}
				fgItems.SetData(row.Index, 1, str);

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.Unit;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarUnit));
				// The raw unit number is the fallback. It is replaced by the unit's title only
				// when both the dimension and the unit within it are found.
				str = variable.Unit.ToString();
				dimension = mTxm.Dimensions.GetDimension(variable.Dimension);

				if (dimension != null) {
					TelsaVan.WSD9Unit unit = dimension.Units.GetUnit(variable.Unit);
					if (unit != null) {
						str = unit.Title;
					}
				}
				fgItems.SetData(row.Index, 1, str);

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.Decimals;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarDecimals));
				fgItems.SetData(row.Index, 1, variable.Decimals.ToString());

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.List;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarList));
				// An empty List name shows the not-used text. A name that mTxm.Lists cannot
				// resolve is shown as is.
				str = GetText(HkeyMsgNotUsed);
				if (variable.List != string.Empty) {
					TelsaVan.WSD9List list = mTxm.Lists.GetList(variable.List);
					if (list != null) {
						str = list.Title;
					}
					else {
						str = variable.List.ToString();
					}

				}
				fgItems.SetData(row.Index, 1, str);

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.ParentID;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarParentItem));
				str = GetText(HkeyMsgNotUsed);
				// A ParentID of 0 shows not used. A positive value is looked up as an item ID. A
				// negative value is treated as an index among the sibling nodes of this node's
				// parent.
				if (variable.ParentID != 0) {
					if (variable.ParentID > 0) {
						TelsaVan.WSD9Item item = mTxm.Items.GetItem(variable.ParentID);
						if (item != null) {
							str = item.TitleForList;
						}
						else {
							str = string.Format(GetText(HkeyErrNotDefinedItem), variable.ParentID.ToString());
						}
					}
					else {


						// For example, ParentID -3 with five sibling nodes gives index 3, and the
						// cell shows "-3, " followed by the text of the fourth sibling node.
						int selectedIndex = Math.Abs(variable.ParentID);
						if ((selectedIndex > 0) && (selectedIndex < Node.Parent.Nodes.Count)) {

							// This error text is only a default. It is replaced when the parent
							// node exists and the index is in range.
							str = string.Format(GetText (HkeyErrNotDefinedItem), (selectedIndex).ToString());
							if (Node.Parent != null) {

								if ((selectedIndex > 0) && (selectedIndex < Node.Parent.Nodes.Count)) {

									TreeNode tmpNode = Node.Parent.Nodes[selectedIndex];
									str = string.Format("{0}, {1}", variable.ParentID.ToString(), tmpNode.Text);
								}
							}

						}
						else {
							// An index outside the sibling range, such as -7 with five siblings,
							// shows the not-defined message with the original negative value.
							str = string.Format(GetText (HkeyErrNotDefinedItem), variable.ParentID.ToString());
						}
					}

				}

				fgItems.SetData(row.Index, 1, str);

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.ItemFunction;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarItemFunction));
				str = mTxm.ItemFunctions.GetItemFunction(variable.ItemFunction).TypeName;
				fgItems.SetData(row.Index, 1, str);

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.EnableMinMax;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarMinMaxChecking));
				str = GetStringEnabled(variable.EnableMinMax);
				fgItems.SetData(row.Index, 1, str);

				// Min and Max rows are added in both cases, so the row layout stays the same
				// whether or not checking is on. When checking is off, only the values change to
				// the not-used text.
				if (!variable.EnableMinMax) {
					row = fgItems.Rows.Add();
					row.UserData = VariableProperties.Min;
					fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarMinimumValue));
					fgItems.SetData(row.Index, 1, GetText(HkeyMsgNotUsed));
					row = fgItems.Rows.Add();
					row.UserData = VariableProperties.Max;
					fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarMaximumValue));
					fgItems.SetData(row.Index, 1, GetText(HkeyMsgNotUsed));
				}
				else {
					row = fgItems.Rows.Add();
					row.UserData = VariableProperties.Min;
					fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarMinimumValue));
					fgItems.SetData(row.Index, 1, variable.Min.ToString());
					row = fgItems.Rows.Add();
					row.UserData = VariableProperties.Max;
					fgItems.SetData(row.Index, 0, GetText(HkeyTxtVarMaximumValue));
					fgItems.SetData(row.Index, 1, variable.Max.ToString());
				}

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.SimulationMode;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtSimulationMode));
				fgItems.SetData(row.Index, 1, variable.SimulationMode.ToString());

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.SimulationValue;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtSimulationValue));
				// These simulation cells stay empty when the value is null, while their rows are
				// still added.
				if (variable.SimulatedValue != null) {
					fgItems.SetData(row.Index, 1, variable.SimulatedValue.ToString());
				}

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.SimulationDevMax;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtSimulationDevMax));
				if (variable.SimulationDeviationMax != null) {
					fgItems.SetData(row.Index, 1, variable.SimulationDeviationMax.ToString());
				}

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.SimulationIncrement;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtSimulationIncrement));
				if (variable.SimulationIncrement != null) {
					fgItems.SetData(row.Index, 1, variable.SimulationIncrement.ToString());
				}

				row = fgItems.Rows.Add();
				row.UserData = VariableProperties.SimulationExpression;
				fgItems.SetData(row.Index, 0, GetText(HkeyTxtSimulationExpression));
				if (variable.Expression != null) {
					fgItems.SetData(row.Index, 1, variable.Expression);
				}
			}
			return success;
		}

		/// <summary>
		/// Searches only the top-level nodes of twItems and stops at the first item whose ItemID
		/// matches. It selects that node, scrolls it into view, expands it and refills the grid.
		/// Returns false if no match is found.
		/// </summary>
		private bool SelectItem(int ItemID)
		{
			bool success = false;

			foreach (TreeNode node in twItems.Nodes) {
				if (node.Tag != null) {
					if (node.Tag.GetType() == typeof(TelsaVan.WSD9Item)) {

						TelsaVan.WSD9Item item = (TelsaVan.WSD9Item)node.Tag;

						if (item != null) {

							if (item.ItemID == ItemID) {
								success = true;
								twItems.SelectedNode = node;
								node.EnsureVisible();

								node.Expand();
								ShowItemPropery(node);
								break;
							}
						}
					}
				}
			}
			return success;
		}

		/// <summary>
		/// The dialog may replace both IDs passed in, so the ID it returns is what gets added and
		/// later selected.
		/// </summary>
		private void AddNewItem(int newItemId, int basedOnItemID)
		{
			NewItem dlg = new NewItem(mTxm, newItemId, basedOnItemID);
			dlg.ShowDialog(this);
			if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK) {
				newItemId = dlg.NewItemID;

				if (dlg.IsBasedOnExistingItem()) {
					TelsaVan.WSD9Item basedOnItem = mTxm.Items.GetItem(dlg.BasedOnItemID);
					if (basedOnItem != null) {
						try {
							// A copy is built from a clone of the source item's XML. Its ID
							// attribute is rewritten, and the new name is set on the first child
							// of the first child node. The cloned structure must have those nodes,
							// or the exception is caught and no item is added.
							System.Xml.XmlNode node = basedOnItem.BaseNode.Clone();
							TelsaVan.WSD9Xml.ModifyAttributeValue(node, HkeyXmlID, newItemId.ToString());
							TelsaVan.WSD9Xml.ModifyAttributeValue(node.ChildNodes[0].ChildNodes[0], HkeyXmlTitle, dlg.NewItemName);

							TelsaVan.WSD9Item newItem = mTxm.Items.AddItem(newItemId, node);
							HandleInsertItemText(mTxm, newItem);
						}
						catch {
						}
					}
				}
				else {
					// A new item built from the chosen data type gets its title only if AddItem
					// returned one. HandleInsertItemText is called in either case.
					TelsaVan.WSD9Item newItem = mTxm.Items.AddItem(newItemId, dlg.DataType.ID);
					if (newItem != null) {
						newItem.Title = dlg.NewItemName;
					}
					HandleInsertItemText(mTxm, newItem);
				}
				// The tree must be rebuilt before SelectItem, because SelectItem only finds nodes
				// already present in twItems.
				ShowItems(mTxm);
				SelectItem(newItemId);
			}
			// The dialog is disposed and the property count refreshed whether the user confirmed
			// or cancelled.
			dlg.Dispose();
			UpdatePropertyCount();
		}

		/// <summary>
		/// Removes the item's text, then its tree node, then the model entry, and marks the model
		/// changed. If a step throws, the method returns false, but earlier steps are not undone.
		/// </summary>
		private bool DeleteItem(System.Windows.Forms.TreeNode itemNode, TelsaVan.WSD9Item item)
		{
			bool success = false;

			if (itemNode != null && item != null) {
				try {

					HandleRemoveItemText(mTxm, item);

					twItems.Nodes.Remove(itemNode);

					mTxm.Items.RemoveItem(item.ItemID);
					mTxm.Changed = true;

					success = true;
				}
				catch {
					success = false;
				}
			}

			// The count is refreshed even when the arguments were null and nothing was removed.
			UpdatePropertyCount();
			return success;
		}

		private bool BeforeItemEdit(TelsaVan.WSD9Item item, ItemProperties itemProperty, string newValue)
		{
			if (item == null) {
				return false;
			}

			bool sucess = true;
			// Clears the combo list first, so a list set up for the previously edited row does not
			// carry over to this one.
			fgItems.Cols[1].ComboList = string.Empty;

			switch (itemProperty) {
				case ItemProperties.ItemID:
					ShowNotEditable();
					break;
				case ItemProperties.Access:
					// Access is edited in a modal dialog, and its result is written to the item
					// and the cell at once. Returning false keeps the grid's own editor from also
					// editing this cell.
					AccessEditor ceDlg = new AccessEditor(item);
					ceDlg.ShowDialog(this);
					item.Access = ceDlg.Access;
					fgItems.SetData(fgItems.Row, 1, GetAccessString(item));

					ceDlg.Dispose();
					sucess = false;
					break;
				case ItemProperties.Historian:
					fgItems.Cols[1].ComboList = CreateEnDisList();
					break;
				case ItemProperties.Backup:
					fgItems.Cols[1].ComboList = CreateEnDisList();
					break;
				case ItemProperties.Restore:
					fgItems.Cols[1].ComboList = CreateEnDisList();
					break;
				case ItemProperties.UseList:
					fgItems.Cols[1].ComboList = CreateEnDisList();
					break;
				case ItemProperties.Masstrack:
					fgItems.Cols[1].ComboList = CreateMasstrackList();
					break;
				// Wait time and data length get no combo list, so they are typed as free text.
				case ItemProperties.WaitTime:
					break;
				case ItemProperties.DataLength:
					break;
				default:
					sucess = false;
					break;
			}
			return sucess;
		}

		private bool BeforeVariableEdit(TelsaVan.WSD9Variable variable, VariableProperties varProperty, string newValue)
		{
			if (variable == null) {
				return false;
			}
			// Refused when the variable's grandparent is null, since ShowItemPropery reads the
			// variable's texts through that object.
			if (variable.Parent.Parent == null) {
				return false;
			}

			bool sucess = true;
			fgItems.Cols[1].ComboList = string.Empty;

			switch (varProperty) {
				case VariableProperties.ItemDataType:
					fgItems.Cols[1].ComboList = CreateItemDataTypeList();
					break;
				case VariableProperties.Dimension:
					fgItems.Cols[1].ComboList = CreateDimensionList();
					break;
				case VariableProperties.Unit:

					// A unit list is only offered once a positive dimension is set. Otherwise the
					// edit is refused, because units are chosen from within a dimension.
					if (variable.Dimension > 0) {
						fgItems.Cols[1].ComboList = CreateUnitList(variable);
					}
					else {
						sucess = false;
					}

					break;
				case VariableProperties.List:
					fgItems.Cols[1].ComboList = CreateListCollection();
					break;
				case VariableProperties.ParentID:
					fgItems.Cols[1].ComboList = CreateParentListCollection(variable);
					break;
				case VariableProperties.ItemFunction:
					fgItems.Cols[1].ComboList = CreateItemFunctionList();
					break;
				case VariableProperties.SimulationMode:
					fgItems.Cols[1].ComboList = CreateSimulationModeList();
					break;
				// These properties are typed directly into the cell, with no combo list.
				case VariableProperties.Title:
				case VariableProperties.Help:
				case VariableProperties.Symbol:
				case VariableProperties.Decimals:
				case VariableProperties.EnableMinMax:
				case VariableProperties.Min:
				case VariableProperties.Max:
				case VariableProperties.SimulationValue:
				case VariableProperties.SimulationDevMax:
				case VariableProperties.SimulationIncrement:
				case VariableProperties.SimulationExpression:

					break;
				default:
					sucess = false;
					break;
			}
			return sucess;
		}
		#endregion
	}
}
