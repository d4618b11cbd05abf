/*
 * Drives the Lists and Baud Rates tabs of the editor and its XML view. The tree views twLists and
 * twBauds show the transmitter mTxm, and each node's Tag holds the model object it stands for. The
 * grids fgLists and fgBauds show the properties of the selected node, with each row's UserData
 * holding the property enum. A double click or Enter in a grid goes through a Before...Edit method
 * that decides whether editing opens and fills any combo list. The grid's AfterEdit handler then
 * picks an After...Edit method by the Tag's exact type, and a false result sets e.Cancel. Each add
 * or delete handler ends with UpdatePropertyCount; adds rebuild the tree and reselect the new
 * object by ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using C1.Win.C1FlexGrid;
using TelsaVan;
using SolsaVio;
using WSD9ConfigEditor.Properties;

namespace WSD9ConfigEditor
{
	public partial class Editor : ChildRibbonForm
	{
		// user defined methods

		private void UpdateListsPopUpMenu(System.Windows.Forms.TreeNode selectedNode)
		{
			// Nodes without a Tag, or a missing selection, leave the menu texts as they were.
			if (selectedNode == null || selectedNode.Tag == null)
				return;

			miListsNewList.Text = GetText(HKeyTxtAddNewList);
			// This is an exact type comparison, so a Tag of any other type keeps the previous
			// element and delete texts.
			if (selectedNode.Tag.GetType() == typeof (WSD9List))
			{
				WSD9List lst = (WSD9List) selectedNode.Tag;
				miListsNewElement.Text = string.Format(GetText(HkeyTxtAddNewElement), lst.Title);
				miListsDelete.Text = string.Format(GetText(HkeyTxDeleteElement), lst.Title);
			}
			else if (selectedNode.Tag.GetType() == typeof(WSD9ListElement))
			{
				// The element's list is two Parent steps up. The add label names that list, while
				// the delete label names the element through the node's text.
				WSD9List lst = ((WSD9ListElement) selectedNode.Tag).Parent.Parent;
				miListsNewElement.Text = string.Format(GetText(HkeyTxtAddNewElement), lst.Title);
				miListsDelete.Text = string.Format(GetText(HkeyTxDeleteElement), selectedNode.Text);
			}
		}

		private void fgLists_DoubleClick(object sender, EventArgs e)
		{
			// Passes an empty string, as Enter does, instead of the text of a typed key.
			StartEditListProperty(string.Empty);
		}

		private void fgLists_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter opens the editor empty, and any other key with a non-null GetEditKeyText
			// result opens it with that text. A null result means the key is ignored.
			string keyText = GetEditKeyText(e.KeyCode);
			if (e.KeyCode == Keys.Enter)
				StartEditListProperty(string.Empty);
			else if (keyText != null)
				StartEditListProperty(keyText);
		}

		private void fgLists_AfterEdit(object sender, RowColEventArgs e)
		{
			TreeNode selected = twLists.SelectedNode;
			if (selected != null)
			{
				Row row = fgLists.Rows[e.Row];
				if (selected.Tag != null && row != null)
				{
					// Convert.ToString turns a null cell into an empty string, so the After...Edit
					// methods never receive null.
					string val = Convert.ToString(fgLists.GetData(e.Row, e.Col));

					// Any Tag that is not exactly WSD9List is cast to WSD9ListElement, and the
					// row's UserData must hold the matching properties enum.
					if (selected.Tag.GetType() == typeof (WSD9List))
						e.Cancel = !AfterListEdit((WSD9List) selected.Tag, (ListProperties) row.UserData, val);
					else
						e.Cancel = !AfterElementEdit((WSD9ListElement) selected.Tag, (ElementProperties) row.UserData, val);
				}
				else
					e.Cancel = true;
			}
			else
				e.Cancel = true;
		}

		private void fgLists_BeforeEdit(object sender, RowColEventArgs e)
		{

		}

		private void miListsNewList_Click(object sender, EventArgs e)
		{
			// When AddList returns null, nothing is shown or selected, but the property count is
			// still refreshed.
			WSD9List newList = mTxm.Lists.AddList();
			if (newList != null)
			{
				HandleInsertListText(mTxm, newList);
				ShowLists(mTxm);
				// ShowLists rebuilds the tree and drops the selection, so the new list is found
				// again by its ID.
				SelectList(newList.ListID);
			}
			UpdatePropertyCount();
		}

		private void miListsNewElement_Click(object sender, EventArgs e)
		{
			TreeNode selectedNode = twLists.SelectedNode;
			if (selectedNode == null || selectedNode.Tag == null)
				return;

			WSD9List lst = null;
			WSD9ListElement nelem = null;

			// With a list selected the element goes into it; with an element selected it goes into
			// that element's list, two Parent steps up.
			if (selectedNode.Tag.GetType() == typeof (WSD9List))
			{
				lst = (WSD9List) selectedNode.Tag;
			}
			else
			{
				nelem = (WSD9ListElement) selectedNode.Tag;
				lst = nelem.Parent.Parent;
			}
			if (lst != null)
			{
				nelem = lst.ListElements.AddElement();
				if (nelem != null)
				{
					HandleInsertListElementText(mTxm, lst, nelem);
					ShowLists(mTxm);
					// The rebuild loses the selection here too, so the new element is selected by
					// list ID and element ID.
					SelectElement(lst.ListID, nelem.ElementID);
				}
			}
			UpdatePropertyCount();
		}

		private void miListsDelete_Click(object sender, EventArgs e)
		{
			TreeNode selectedNode = twLists.SelectedNode;
			if (selectedNode == null || selectedNode.Tag == null)
				return;

			bool noList = true;
			int itemList = 0;

			// A list is removed only if no item variable refers to it. Each variable's List string
			// is parsed as an integer; non-numeric values are skipped. For example, List "3" with
			// ListID 3 blocks the removal and shows a warning.
			if (selectedNode.Tag.GetType() == typeof (WSD9List))
			{
				WSD9List lst = (WSD9List) selectedNode.Tag;
				foreach (WSD9Item item in mTxm.Items)
				{
					foreach (WSD9Variable svar in item.Variables)
					{
						if (svar.List != string.Empty)
						{
							itemList = 0;
							if (Int32.TryParse(svar.List, out itemList))
							{
								if (itemList == lst.ListID)
								{
									noList = false;
									break;
								}
							}
						}
					}
					// Leaves the outer item loop once the inner loop has found a reference.
					if (!noList)
						break;
				}
				if (noList)
				{
					// The list's text entries are removed first, then the list itself; the
					// transmitter is marked changed and the tree is rebuilt.
					HandleRemoveListText(mTxm, lst);
					mTxm.Lists.RemoveList(lst.ListID);
					mTxm.Changed = true;
					ShowLists(mTxm);
				}
				else
				{
					string msg = string.Format(GetText(HkeyErrCouldNotRemoveList), lst.Title);
					new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, msg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else if (selectedNode.Tag.GetType() == typeof (WSD9ListElement))
			{
				WSD9ListElement elem = (WSD9ListElement) selectedNode.Tag;
				WSD9List lst = elem.Parent.Parent;
				// On success only the element's own node is taken out of the tree, with no
				// rebuild, and the list rather than the transmitter is marked changed.
				HandleRemoveListElementText(mTxm, lst, elem);
				if (lst.ListElements.RemoveElement(elem.ElementID))
				{
					selectedNode.Remove();
					lst.Changed = true;
				}
				else
				{
					string msg = string.Format(GetText(HkeyErrCouldNotReomeElement), elem.Title);
					new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, msg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			UpdatePropertyCount();
		}

		// end of Lists Event handlers
		private bool UpdateBauds(IWSD9Transmitter txm)
		{
			// Does no work and reports success for any transmitter.
			return true;
		}

		private bool ShowBauds(IWSD9Transmitter txm)
		{
			return ShowBauds(txm, string.Empty);
		}

		/// <summary>
		/// A rate is shown when its decimal value contains filterString, ignoring case; an empty
		/// filter matches every rate. For example, "96" keeps 9600 but not 19200.
		/// </summary>
		private bool ShowBauds(IWSD9Transmitter txm, string filterString)
		{
			bool first = false;
			// forget about the baud rates that have been showing
			twBauds.BeginUpdate();
			twBauds.Nodes.Clear();

			TreeNode tninc, tnSubNode;
			string txt = string.Empty;
			// create a "baud rates" node at the top
			tninc = twBauds.Nodes.Add(string.Empty, GetText(HkeyTxtBaudRates), 1, 1);
			// The root's Tag is the rate collection itself, which is how the other handlers tell
			// the root apart from a single rate.
			tninc.Tag = txm.BaudRates;
			tninc.Expand();

			// show the baud rates
			foreach (WSD9BaudRate item in txm.BaudRates)
			{
				if (item.Value.ToString().IndexOf(filterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					// get the name of the baud rate
					txt = string.Format(GetText(HkeyTxtBaudFormat), item.Value.ToString());
					tnSubNode = tninc.Nodes.Add(string.Empty, txt, 2, 2);
					// set the tag of the node
					tnSubNode.Tag = item;
					// collapse it
					tnSubNode.Collapse();
				}
			}
			// The root node was always added above, so this test always passes: the root is
			// selected and the method returns true.
			if (twBauds.Nodes.Count > 0)
			{
				twBauds.SelectedNode = twBauds.Nodes[0];
				first = true;
			}
			// always expand the baud rates node
			tninc.Expand();
			twBauds.EndUpdate();
			return first;
		}

		private bool ShowBaudPropery(TreeNode Node)
		{
			bool first = false;

			// forget about the properties that have been showing
			fgBauds.Rows.Count = 1;

			// The grid was already cut back to its header row, so a null node leaves the property
			// grid empty.
			if (Node == null || Node.Tag == null)
				return first;

			fgBauds.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
			fgBauds.Cols[1].TextAlign = TextAlignEnum.LeftCenter;
			Row rBauds;

			if (Node.Tag.GetType() == typeof(WSD9BaudRates))
			{
				WSD9BaudRates bauds = (WSD9BaudRates) Node.Tag;

				rBauds = fgBauds.Rows.Add();
				// The enum stored in UserData is cast back by fgBauds_DoubleClick and
				// fgBauds_AfterEdit to find out which property the row edits.
				rBauds.UserData = BaudsProperties.DefaultBaudID;
				fgBauds.SetData(rBauds.Index, 0, GetText(HkeyTxtDefaultBaudRate));
				fgBauds.SetData(rBauds.Index, 1, bauds.Default);
			}
			else if (Node.Tag.GetType() == typeof(WSD9BaudRate))
			{
				WSD9BaudRate baud = (WSD9BaudRate) Node.Tag;
				rBauds = fgBauds.Rows.Add();
				// A single rate shows two editable rows, its ID and its Value, in that order.
				rBauds.UserData = BaudRateProperties.ID;
				fgBauds.SetData(rBauds.Index, 0, GetText(HkeyTxtIdOfBaudRate));
				fgBauds.SetData(rBauds.Index, 1, baud.ID);

				rBauds = fgBauds.Rows.Add();
				rBauds.UserData = BaudRateProperties.Value;
				fgBauds.SetData(rBauds.Index, 0, GetText(HkeyTxtBaudRateValue));
				fgBauds.SetData(rBauds.Index, 1, baud.Value);
			}

			return first;
		}

		private void UpdateBaudsPopUpMenu(System.Windows.Forms.TreeNode selectedNode)
		{
			if (selectedNode == null || selectedNode.Tag == null)
				return;

			if (selectedNode.Tag.GetType() == typeof (WSD9BaudRates))
			{
				miBaudsNewBaud.Text = GetText(HkeyTxtPopMenuAddNewBaudRate);
				miBaudsDelete.Text = GetText(HkeyTxtPopMenuDeleteBaudRate);
				// The root cannot be deleted, so its delete entry is disabled.
				miBaudsDelete.Enabled = false;
			}
			else if (selectedNode.Tag.GetType() == typeof (WSD9BaudRate))
			{
				WSD9BaudRate baud = (WSD9BaudRate) selectedNode.Tag;
				miBaudsNewBaud.Text = GetText(HkeyTxtPopMenuAddNewBaudRate);
				// The delete text is formatted with the rate's value, which is also what the tree
				// label shows.
				miBaudsDelete.Text = string.Format(GetText(HkeyTxtPopMenuDeleteBaudRate), baud.Value);
				miBaudsDelete.Enabled = true;
			}

		}

		private bool BeforeBaudsEdit(WSD9BaudRates bauds, BaudsProperties baudsProperty, string newValue)
		{
			// Only the default rate is editable on the root, and its value is picked from a combo
			// built by CreateBaudsList. Any other property returns false and no editor opens.
			// newValue is not used.
			bool showEdit = true;

			// clean old values
			fgBauds.Cols[1].ComboList = string.Empty;

			switch (baudsProperty)
			{
				case BaudsProperties.DefaultBaudID:
					fgBauds.Cols[1].ComboList = CreateBaudsList(bauds);
					break;
				default:
					showEdit = false;
					break;
			}
			return showEdit;
		}

		private bool BeforeBaudEdit(WSD9BaudRate baud, BaudRateProperties baudProperty, string newValue)
		{
			if (baud == null)
				return false;

			// ID and Value are both edited as free text, because the combo list is cleared first.
			bool showEdit = true;

			// clean old values
			fgBauds.Cols[1].ComboList = string.Empty;

			switch (baudProperty)
			{
				case BaudRateProperties.ID:
					break;
				case BaudRateProperties.Value:
					break;
				default:
					showEdit = false;
					break;
			}
			return showEdit;
		}

		private bool AfterBaudsEdit(WSD9BaudRates bauds, BaudsProperties baudsProperty, string newValue)
		{
			if (bauds == null)
				return false;

			// refresh is true on every path, so the root icon is updated even when the property is
			// not handled.
			bool retVal = true;
			bool refresh = true;

			TreeNode selectedNode = null;
			// Without a selected node the method returns false, which cancels the grid edit.
			if (twBauds.SelectedNode != null)
				selectedNode = twBauds.SelectedNode;
			else
				return false;

			// clean old values
			fgBauds.Cols[1].ComboList = string.Empty;

			switch (baudsProperty)
			{
				case BaudsProperties.DefaultBaudID:
					// GetBaudsListValue maps the text chosen in the combo back to the value stored
					// as the default.
					bauds.Default = GetBaudsListValue(newValue);
					refresh = true;
					break;
				default:
					retVal = false;
					break;
			}
			if (refresh)
			{
				// Images 4 and 5 mark an edited root, expanded or collapsed. twBauds_AfterExpand
				// and twBauds_AfterCollapse replace them with 0 and 1 on the next toggle.
				if (selectedNode.IsExpanded)
				{
					selectedNode.ImageIndex = 4;
					selectedNode.SelectedImageIndex = 4;
				}
				else
				{
					selectedNode.ImageIndex = 5;
					selectedNode.SelectedImageIndex = 5;
				}
			}
			return retVal;
		}

		private bool AfterBaudEdit(WSD9BaudRate baudRate, BaudRateProperties baudProperty, string newValue)
		{
			if (baudRate == null)
				return false;

			bool retVal = true;
			TreeNode nParent = null;
			TreeNode nBaudRate = null;

			// Rate nodes are created only as children of the root in ShowBauds, so a selected rate
			// always has a parent here.
			if (twBauds.SelectedNode != null)
			{
				nBaudRate = twBauds.SelectedNode;
				if (nBaudRate.Parent != null)
					nParent = nBaudRate.Parent;
			}
			else
				return false;

			switch (baudProperty)
			{
				case BaudRateProperties.ID:
					// The label shows only the value, so after an ID edit the text is rebuilt with
					// the unchanged value.
					baudRate.ID = WSD9Utility.lsCInt(newValue);
					nBaudRate.Text = string.Format(GetText(HkeyTxtBaudFormat), baudRate.Value.ToString());
					break;
				case BaudRateProperties.Value:
					baudRate.Value = WSD9Utility.lsCInt(newValue);
					nBaudRate.Text = string.Format(GetText(HkeyTxtBaudFormat), baudRate.Value.ToString());
					break;
				default:
					retVal = false;
					break;
			}

			if (retVal)
			{
				// Image 4 on the root and 6 on the rate mark both as edited.
				nParent.ImageIndex = 4;
				nParent.SelectedImageIndex = 4;
				nBaudRate.ImageIndex = 6;
				nBaudRate.SelectedImageIndex = 6;
			}

			// The edit is reported to the grid as accepted only when the value was applied.
			return retVal;
		}

		private WSD9BaudRate AddNewBaudRate()
		{
			WSD9BaudRates baudRates = null;
			WSD9BaudRate baudRate = null;
			TreeNode selectedNode = twBauds.SelectedNode;

			if (selectedNode == null || selectedNode.Tag == null)
				return baudRate;

			// Works with either the root or a rate selected; for a rate, the new entry goes into
			// its Parent collection.
			if (selectedNode.Tag.GetType() == typeof (WSD9BaudRates))
				baudRates = (WSD9BaudRates) selectedNode.Tag;
			else
			{
				baudRate = (WSD9BaudRate) selectedNode.Tag;
				baudRates = baudRate.Parent;
			}

			if (baudRates != null)
			{
				baudRate = baudRates.Add();
				if (baudRate != null)
				{
					// ShowBauds is called without a filter, so any filtered view is reset before
					// the new rate is selected by ID.
					ShowBauds(mTxm);
					SelectBaudRate(baudRate.ID);
				}
			}

			UpdatePropertyCount();
			return baudRate;
		}

		private bool SelectBaudRate(int baudRateID)
		{
			bool retVal = false;

			// Only the first root node tagged with the rate collection is searched. A match
			// selects the node, expands it and fills the property grid.
			foreach (TreeNode item in twBauds.Nodes)
			{
				if (item.Tag != null && item.Tag.GetType() == typeof (WSD9BaudRates) && (WSD9BaudRates) item.Tag != null)
				{
					foreach (TreeNode subItem in item.Nodes)
					{
						if (subItem.Tag != null && subItem.Tag.GetType() == typeof (WSD9BaudRate))
						{
							WSD9BaudRate baudRate = (WSD9BaudRate) subItem.Tag;
							if (baudRate != null)
							{
								if (baudRate.ID == baudRateID)
								{
									retVal = true;
									twBauds.SelectedNode = subItem;
									subItem.EnsureVisible();
									subItem.Expand();
									ShowBaudPropery(subItem);
									return retVal;
								}
							}
						}
					}
					// Stops after that first collection, whether or not a rate matched.
					break;
				}
			}
			return retVal;
		}

		private bool DeleteBaudRate()
		{
			bool retVal = false;
			TreeNode selectedNode = twBauds.SelectedNode;

			if (selectedNode == null || selectedNode.Tag == null)
				return retVal;

			// Only a single rate can be deleted; with the root selected the method returns false
			// without a message.
			if (selectedNode.Tag.GetType() == typeof (WSD9BaudRate))
			{
				WSD9BaudRate baudRate = (WSD9BaudRate) selectedNode.Tag;
				WSD9BaudRates baudRates = baudRate.Parent;
				// An empty collection leaves retVal false, which leads to the warning below.
				if (baudRates.Count > 0)
					retVal = baudRates.RemoveBaudRate(baudRate.ID);

				if (retVal)
				{
					twBauds.Nodes.Remove(selectedNode);
				}
				else
				{
					string msg = string.Format(GetText(HkeyErrCouldNotRemoveBaudRate), baudRate.Value.ToString());
					new HtmlMessageBox(GetText(HkeyButMsgBoxButtonNames)).Show(this, msg, WSDGlobals.WinSD9_APPTITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			UpdatePropertyCount();
			return retVal;
		}

		private void twBauds_AfterExpand(object sender, TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			// Images 0 and 1 mark the root as expanded or collapsed and replace the edited-state
			// images 4 and 5.
			if (node.Tag.GetType() == typeof (WSD9BaudRates))
			{
				node.ImageIndex = 0;
				node.SelectedImageIndex = 0;
			}
		}

		private void twBauds_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			if (node.Tag.GetType() == typeof(WSD9BaudRates))
			{
				node.ImageIndex = 1;
				node.SelectedImageIndex = 1;
			}
		}

		private void twBauds_MouseDown(object sender, MouseEventArgs e)
		{
			// A right click first selects the node under the cursor, so the menu texts describe
			// that node. A click on empty space keeps the previous selection.
			if (e.Button == MouseButtons.Right)
			{
				// get the item that's been clicked (if any)
				TreeViewHitTestInfo hitTest = twBauds.HitTest(e.X, e.Y);
				if (hitTest != null)
				{
					// if the user clicked something
					// and it's not the right thing, select it
					if (hitTest.Node != null)
						twBauds.SelectedNode = hitTest.Node;

					// always update the menu
					UpdateBaudsPopUpMenu(twBauds.SelectedNode);
					// show the menu
					cxmBauds.Show(twBauds, e.X, e.Y);
				}
			}
		}

		private void twBauds_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Runs for any mouse button, so a right click also refreshes the property grid.
			ShowBaudPropery(e.Node);
		}

		// Event handlers for properties
		private void fgBauds_AfterEdit(object sender, RowColEventArgs e)
		{
			TreeNode selected = twBauds.SelectedNode;
			if (selected != null)
			{
				Row row = fgBauds.Rows[e.Row];
				if (selected.Tag != null && row != null)
				{
					string val = Convert.ToString(fgBauds.GetData(e.Row, e.Col));

					// Same dispatch as fgLists_AfterEdit: a Tag that is not the collection is cast
					// to a single rate.
					if (selected.Tag.GetType() == typeof (WSD9BaudRates))
						e.Cancel = !AfterBaudsEdit((WSD9BaudRates) selected.Tag, (BaudsProperties) row.UserData, val);
					else
						e.Cancel = !AfterBaudEdit((WSD9BaudRate) selected.Tag, (BaudRateProperties) row.UserData, val);
				}
				else
					e.Cancel = true;
			}
			else
				e.Cancel = true;
		}

		private void fgBauds_BeforeEdit(object sender, RowColEventArgs e)
		{

		}

		private void fgBauds_DoubleClick(object sender, EventArgs e)
		{
			// Column 0 holds the labels and row 0 is the header, so neither can be edited.
			if (fgBauds.Col < 1 || fgBauds.Row == 0)
				return;

			bool showEdit = false;
			TreeNode selected = twBauds.SelectedNode;
			if (selected != null)
			{
				Row row = fgBauds.Rows[fgBauds.Row];
				if (selected.Tag != null && row != null)
				{
					string val = Convert.ToString(fgBauds.GetData(fgBauds.Row, fgBauds.Col));

					if (selected.Tag.GetType() == typeof (WSD9BaudRates))
						showEdit = BeforeBaudsEdit((WSD9BaudRates) selected.Tag, (BaudsProperties) row.UserData, val);
					else
						showEdit = BeforeBaudEdit((WSD9BaudRate) selected.Tag, (BaudRateProperties) row.UserData, val);
				}
			}
			// The editor always opens in column 1, the value column.
			if (showEdit)
				fgBauds.StartEditing(fgBauds.Row, 1);
		}

		private void fgBauds_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter behaves exactly like a double click on the current cell.
			if (e.KeyCode == Keys.Enter)
				fgBauds_DoubleClick(sender, e);
		}

		private void miBaudsNewBaud_Click(object sender, EventArgs e)
		{
			AddNewBaudRate();
		}

		private void miBaudsDelete_Click(object sender, EventArgs e)
		{
			DeleteBaudRate();
		}

		// end of Bauds Event handlers

		private void ShowXmlView()
		{
			// The cursor is reset to Default only once the grid has been filled.
			Cursor = Cursors.AppStarting;
			fgXml.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;

			PropertyImage = Resources.property;

			int sel_row = fgXml.Row;
			// With a row after the first data row selected, only the rows are refilled, keeping
			// the column setup; otherwise the grid is set up from scratch.
			if (sel_row > 1 && sel_row < fgXml.Rows.Count)
			{
				// Update the tree
				fgXml.BeginUpdate();
				fgXml.Rows.Count = 1;
				// The tree is filled starting from the document's second child node at depth 0.
				GetXMLData(mTxm.TxmDocument.ChildNodes[1], 0);
				fgXml.EndUpdate();
				fgXml.AutoSizeCols();

				// Try to restore the selected row
				try
				{
					fgXml.Row = sel_row;
					Node n = fgXml.Rows[sel_row].Node;
					n.Expanded = true;
					// Expands every ancestor of the restored row so that it is visible.
					for (Node nc = n.GetNode(NodeTypeEnum.Parent); nc != null; nc = nc.GetNode(NodeTypeEnum.Parent))
					{
						nc.Expanded = true;
					}
				}
				catch
				{}
			}
			else
			{
				// Initialize the grid.
				fgXml.Rows.Count = 1;
				fgXml.Cols.Count = 2;
				fgXml.Cols.Fixed = 0;
				fgXml.ExtendLastCol = true;
				fgXml[0, 0] = GetText(HkeyTxtXmlName);
				fgXml[0, 1] = GetText(HkeyTxtXmlValue);
				fgXml.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
				fgXml.Cols[1].TextAlign = TextAlignEnum.LeftCenter;

				// Show the tree by indenting column 0.
				fgXml.Tree.Column = 0;
				fgXml.Tree.Style = TreeStyleFlags.CompleteLeaf;

				// Node merging lets node label cells span across empty cells of the tree.
				fgXml.AllowMerging = AllowMergingEnum.Nodes;
				fgXml.AllowResizing = AllowResizingEnum.Columns;
				fgXml.SelectionMode = SelectionModeEnum.Cell;

				// Fill the tree with nodes from the configuration document.
				fgXml.BeginUpdate();
				GetXMLData(mTxm.TxmDocument.ChildNodes[1], 0);
				fgXml.EndUpdate();
				fgXml.AutoSizeCols();
			}
			Cursor = Cursors.Default;
		}
	}
}
