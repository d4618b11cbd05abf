/*
 * Lets a user build a list of items taken from a set of transmitters: a combo box picks one
 * transmitter, the left grid lists its items (filtered by title text or by comma-separated item
 * numbers), and the right grid shows the current WSD9ItemList as a tree of transmitter, item and
 * variable rows. Install must run before the other public methods, since it creates or takes
 * mItemList, picks the transmitter and lays out the grid columns they use. Every change to the
 * list, whether from toolbar buttons, Enter or Delete keys, drag-and-drop or typed item numbers,
 * edits mItemList and then rebuilds the whole tree with ShowDestItems, which also refreshes the
 * toolbar buttons. Double-clicking a unit or decimals cell opens a drop-down, and AfterEdit writes
 * the chosen position back into the variable. Lists are opened and saved through file dialogs that
 * remember the last folder used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;

namespace TelsaVan
{
  public partial class WSD9ItemListEditor : UserControl
  {

    #region Variables


    /// <summary>
    /// True only while Install fills the controls; cmdTxms_SelectedIndexChanged checks it so that
    /// setting the initial selection in InitTxmList does not start a separate source-list rebuild.
    /// </summary>
    private bool mFormLoad = false;
    /// <summary>
    /// Full transmitter collection; fills the combo box and is passed to WSD9ItemList.Load when a
    /// list is opened.
    /// </summary>
    private WSD9Transmitters mTransmitters;
    /// <summary>
    /// Transmitter whose items fill the left grid; replaced whenever the combo selection changes
    /// and used by the search box handler.
    /// </summary>
    private IWSD9Transmitter mTransmitter;
    /// <summary>
    /// The list being edited; every add and remove works on this object, ShowDestItems draws the
    /// tree from it, and the file dialogs store the chosen path in its FileName.
    /// </summary>
    private WSD9ItemList mItemList;
    private ModeEnum mMode;

    
    /// <summary>
    /// Initial folder for both file dialogs; moved to the folder of each file confirmed with OK.
    /// </summary>
    private string mWorkFolder = string.Empty;
    /// <summary>
    /// Row index of the source row whose help text is in the tooltip; -1 means none, so the next
    /// hover always sets a tooltip.
    /// </summary>
    private int mLastSourceRowID = -1;

    /// <summary>
    /// Column index and name pairs for the two grids, read by the init methods and by
    /// ShowSourceItems.
    /// </summary>
    private fgSourceColNames mSrcColNames = new fgSourceColNames();
    private fgDestColNames mDestColNames = new fgDestColNames();

    /// <summary>
    /// These three defaults may be replaced by SetLanguage; the filter uses the file dialog
    /// "description|pattern" pair format.
    /// </summary>
    private string mOpenDialogTitle = "Open Item List";
    private string mSaveDialogTitle = "Save Item List";
    private string mItemListFileFilter = "Item List Files (*.ilsx)|*.ilsx|All files (*.*)|*.*";

    #endregion


    #region Constructor


    public WSD9ItemListEditor()
    {
      InitializeComponent();

      // Both flags default to true. AllowChangeTransmitter is read only by InitTxmList during
      // Install, so a host that wants the combo box locked must set it to false before calling
      // Install.
      this.AllowAddRecordTypeItem = true;
      this.AllowChangeTransmitter = true;
    }

    
    #endregion


    #region Outside


    /// <summary>
    /// Sets up one editing session and always returns true. A null itemList starts NewItemList mode
    /// with a fresh WSD9ItemList; otherwise the given object is edited in place, so the caller sees
    /// every change. The steps run in this order: the combo box first (it may choose the first
    /// transmitter when none is given), then the grid layouts, then the grid contents.
    /// </summary>
    public bool Install(WSD9Transmitters transmitters, IWSD9Transmitter transmitter, WSD9ItemList itemList, string workFolder)
    {
      // Suppresses cmdTxms_SelectedIndexChanged while InitTxmList sets the selection; cleared once
      // both grids are filled.
      this.mFormLoad = true;
      mTransmitters = transmitters;
      mTransmitter = transmitter;
      if (itemList != null)
      {
        mMode = ModeEnum.EditItemList;
        mItemList = itemList;
      }
      else
      {
        mMode = ModeEnum.NewItemList;
        mItemList = new WSD9ItemList(null);
      }
      mWorkFolder = workFolder;
      this.InitTxmList(transmitters, transmitter);
      this.InitDestList();
      this.InitSourceList();
      // An empty filter lists every item of the transmitter, because IndexOf with an empty string
      // returns 0.
      this.ShowSourceItems(mTransmitter, string.Empty);
      this.ShowDestItems();
      this.mFormLoad = false;

      return true;
    }


    /// <summary>
    /// Reads captions, tooltips, dialog titles and the file filter from sectionName of the
    /// localizer file for the given language, then applies the visual style. The caption
    /// assignments address three columns of fgDest and two of fgSource, so those columns must exist
    /// when this runs.
    /// </summary>
    public bool SetLanguage(string acitiveLanguageID, string localizerFileFullPath, string sectionName, C1.Win.C1Ribbon.VisualStyle visualStyle)
    {
      bool result;

      result = false;

      //Localize
      WSD9Localizer localizer = new WSD9Localizer(localizerFileFullPath);
      localizer.Languages.ActiveLanguageID = acitiveLanguageID;
      if (localizer == null)
      {
        return result;
      }

      const string HSEC_ITEMLISTEDITOR = "WSD8LIB_ItemListEditor";
      const string HKEYlblTxms = "lblTxms";
      const string HKEYlblSearch = "lblSearch";
      const string HKEYlblItemList = "lblItemList";
      const string HKEYbutAddItemTTip = "butAddItemTTip";
      const string HKEYbutRemoveItemTTip = "butRemoveItemTTip";
      const string HKEYbutNewItemListTTip = "butNewItemListTTip";
      const string HKEYbutOpenItemListTTip = "butOpenItemListTTip";
      const string HKEYbutSaveItemListTTip = "butSaveItemListTTip";
      const string HKEYbutCopyTransmitterTTip = "butCopyTransmitterTTip";
      const string HKEYbutPasteTransmitterTTip = "butPasteTransmitterTTip";
      const string HKEYOpenItemListDialogTitle = "OpenItemListDialogTitle";
      const string HKEYSaveItemListDialogTitle = "SaveItemListDialogTitle";
      const string HKEYItemListFileFilters = "ItemListFileFilters";
      const string HKEYfgDestCol0 = "fgDestCol0";
      const string HKEYfgDestCol1 = "fgDestCol1";
      const string HKEYfgDestCol2 = "fgDestCol2";
      const string HKEYfgSourceCol0 = "fgSourceCol0";
      const string HKEYfgSourceCol1 = "fgSourceCol1";

      lblSearch.Text = localizer.GetText(sectionName, HKEYlblSearch);
      lblTxms.Text = localizer.GetText(sectionName, HKEYlblTxms);
      lblItemList.Text = localizer.GetText(sectionName, HKEYlblItemList);
      butAddItem.ToolTipText = localizer.GetText(sectionName, HKEYbutAddItemTTip);
      butCopyTrasnmitter.ToolTipText = localizer.GetText(sectionName, HKEYbutCopyTransmitterTTip);
      butNewItemList.ToolTipText = localizer.GetText(sectionName, HKEYbutNewItemListTTip);
      butOpenItemList.ToolTipText = localizer.GetText(sectionName, HKEYbutOpenItemListTTip);
      butPasteTransmitter.ToolTipText = localizer.GetText(sectionName, HKEYbutPasteTransmitterTTip);
      butRemoveItem.ToolTipText = localizer.GetText(sectionName, HKEYbutRemoveItemTTip);
      butSaveItemList.ToolTipText = localizer.GetText(sectionName, HKEYbutSaveItemListTTip);

      // These values are used only when the next file dialog is created.
      mOpenDialogTitle = localizer.GetText(sectionName, HKEYOpenItemListDialogTitle);
      mSaveDialogTitle = localizer.GetText(sectionName, HKEYSaveItemListDialogTitle);
      mItemListFileFilter = localizer.GetText(sectionName, HKEYItemListFileFilters);

      fgDest.Cols[0].Caption = localizer.GetText(sectionName, HKEYfgDestCol0);
      fgDest.Cols[1].Caption = localizer.GetText(sectionName, HKEYfgDestCol1);
      fgDest.Cols[2].Caption = localizer.GetText(sectionName, HKEYfgDestCol2);
      fgSource.Cols[0].Caption = localizer.GetText(sectionName, HKEYfgSourceCol0);
      fgSource.Cols[1].Caption = localizer.GetText(sectionName, HKEYfgSourceCol1);

      // The visual style is applied last, after all texts are in place.
      this.ChangeSkin(visualStyle);

      result = true;

      return result;
    }


    /// <summary>
    /// Maps each listed ribbon style to the grid style of the same name on both grids; any other
    /// value falls back to the System look.
    /// </summary>
    public void ChangeSkin(C1.Win.C1Ribbon.VisualStyle visualStyle)
    {
      switch (visualStyle)
      {
        case C1.Win.C1Ribbon.VisualStyle.Office2007Blue:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
          break;
        case C1.Win.C1Ribbon.VisualStyle.Office2007Black:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Black;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Black;
          break;
        case C1.Win.C1Ribbon.VisualStyle.Office2007Silver:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Silver;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Silver;
          break;
        case C1.Win.C1Ribbon.VisualStyle.Office2010Blue:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
          break;
        case C1.Win.C1Ribbon.VisualStyle.Office2010Black:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Black;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Black;
          break;
        case C1.Win.C1Ribbon.VisualStyle.Office2010Silver:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Silver;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Silver;
          break;
        default:
          fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
          fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
          break;

      }
    }




    /// <summary>
    /// Add is enabled when the left grid has a data row below its header, Remove and Save when the
    /// tree has any data row; ShowDestItems calls this at the end of each rebuild.
    /// </summary>
    private void UpdateToolBar()
    {
      bool result;

      result = fgSource.Rows.Count > fgSource.Rows.Fixed;
      this.butAddItem.Enabled = result;

      result = fgDest.Rows.Count > fgDest.Rows.Fixed;
      this.butRemoveItem.Enabled = result;
      this.butSaveItemList.Enabled = result;
    }


    /// <summary>
    /// Empties the current list object and redraws the tree; the same WSD9ItemList instance stays
    /// in use.
    /// </summary>
    private void CreateNewItemList()
    {
      mItemList.Clear();
      ShowDestItems();
    }


    /// <summary>
    /// Asks for a file, which ShowOpenDialog stores in mItemList.FileName, then calls Load with all
    /// transmitters and redraws the tree only when Load reports success. Cancelling returns false
    /// without loading, but the list's FileName has then been set to empty.
    /// </summary>
    public bool OpenItemList()
    {
      bool result = false;
      
      if (ShowOpenDialog() != string.Empty)
      {
        result = mItemList.Load(mTransmitters);
        if (result)
        {
          ShowDestItems();
        }
      }

      return result;
    }


    /// <summary>
    /// Save runs only after the dialog returned a path; on cancel nothing is written and false is
    /// returned.
    /// </summary>
    public bool SaveItemList()
    {
      bool result;

      result = false;
      if (ShowSaveDialog() != string.Empty)
      {
        result = mItemList.Save();
      }

      return result;
    }


    private bool CopyTransmitter()
    {
      bool result;

      result = false;

      return result;
    }


    private bool PasteTransmitter()
    {
      bool result;

      result = false;

      return result;
    }


    /// <summary>
    /// Proposes the current file's name and folder, or the work folder when the list has no file
    /// name yet. OK stores the chosen path in mItemList.FileName and moves mWorkFolder to its
    /// folder; cancel sets FileName to empty. Callers test the returned FileName, so an empty
    /// string means cancelled.
    /// </summary>
    private string ShowSaveDialog()
    {
      SaveFileDialog saveFileDialog1 = new SaveFileDialog();
      saveFileDialog1.Filter = mItemListFileFilter;
      saveFileDialog1.FilterIndex = 0;
      saveFileDialog1.RestoreDirectory = false;
      saveFileDialog1.Title = mSaveDialogTitle;
      saveFileDialog1.FileName = Path.GetFileName(mItemList.FileName);

      if (mItemList.FileName == string.Empty)
      {
        saveFileDialog1.InitialDirectory = mWorkFolder;
      }
      else
      {
        saveFileDialog1.InitialDirectory = Path.GetDirectoryName(mItemList.FileName);
      }
      // The dialog itself asks before overwriting an existing file, so SaveItemList does not ask
      // again.
      saveFileDialog1.OverwritePrompt = true;

      if (saveFileDialog1.ShowDialog() == DialogResult.OK)
      {
        mItemList.FileName = saveFileDialog1.FileName;
        mWorkFolder = Path.GetDirectoryName(saveFileDialog1.FileName);
      }
      else
      {
        mItemList.FileName = string.Empty;
      }
      saveFileDialog1.Dispose();

      return mItemList.FileName;
    }
    
    
    /// <summary>
    /// Same contract as ShowSaveDialog: returns the chosen path, which is also stored in
    /// mItemList.FileName, or empty on cancel, in which case the current list's FileName is
    /// cleared.
    /// </summary>
    private string ShowOpenDialog()
    {
      OpenFileDialog openFileDialog1 = new OpenFileDialog();
      openFileDialog1.Filter = mItemListFileFilter;
      openFileDialog1.FilterIndex = 0;
      openFileDialog1.RestoreDirectory = false;
      openFileDialog1.Title = mOpenDialogTitle;
      openFileDialog1.FileName = string.Empty;
      
      openFileDialog1.InitialDirectory = mWorkFolder;

      if (openFileDialog1.ShowDialog() == DialogResult.OK)
      {
        mItemList.FileName = openFileDialog1.FileName;
        mWorkFolder = Path.GetDirectoryName(openFileDialog1.FileName);
      }
      else
      {
        mItemList.FileName = string.Empty;
      }
      openFileDialog1.Dispose();

      return mItemList.FileName;
    }


    #endregion


    #region Inside


    /// <summary>
    /// Removes list elements for every selected tree row and returns true if anything was removed;
    /// the caller redraws. The type of the row's UserData decides what goes: a transmitter row
    /// removes all of that transmitter's elements, an item row removes that item, and a variable
    /// row removes the item the variable belongs to, because the list stores whole items.
    /// </summary>
    public bool RemoveItem()
    {
      bool result;

      result = false;
      IWSD9Transmitter transmitter = null;
      WSD9Item item = null;

      //receivers are not in Item List
      foreach (Row row in fgDest.Rows)
      {
        if (row.Selected)
        {
          // Transmitters are tested through the interface because rows hold different concrete
          // transmitter types.
          if (row.UserData.GetType().GetInterface("IWSD9Transmitter") != null)
          {
            transmitter = row.UserData as IWSD9Transmitter;

            bool exitLoop = true;
            int i = 0;
            // The index advances only when nothing was removed, because Remove shifts the next
            // element into slot i. Example: with elements [T:a, T:b, U:c] and transmitter T
            // selected, i stays 0 while a and b are removed, then steps past c and the loop ends.
            while (exitLoop)
            {
              if (i >= mItemList.Count)
              {
                exitLoop = false;
              }
              else
              {
                if (mItemList[i].Transmitter == transmitter)
                {
                  mItemList.Remove(mItemList[i]);
                  result = true;
                }
                else
                {
                  i++;
                }
              }
            }
            mItemList.Reindex(); 
          }
          else if (row.UserData.GetType() == typeof(WSD9Item))
          {
            item = row.UserData as WSD9Item;
            // An item reaches its transmitter through two Parent steps; a match needs both the
            // item and the transmitter.
            transmitter = item.Parent.Parent;

            //only items
            foreach (WSD9ItemListElement element in mItemList)
            {
              if (element.Transmitter == transmitter && element.Item == item)
              {
                mItemList.Remove(element);
                result = true;
                // Stopping right after Remove keeps the foreach from continuing over the changed
                // list.
                break;
              }
            }
            mItemList.Reindex();
          }
          else if (row.UserData.GetType() == typeof(WSD9Variable))
          {
            // A variable's item is two Parent steps up, and that item's transmitter two further.
            item = (row.UserData as WSD9Variable).Parent.Parent;
            transmitter = item.Parent.Parent;

            //only items
            foreach (WSD9ItemListElement element in mItemList)
            {
              if (element.Transmitter == transmitter && element.Item == item)
              {
                mItemList.Remove(element);
                result = true;
                break;
              }
            }
            mItemList.Reindex();
          }
        }
      }

      return result;
    }


    /// <summary>
    /// Adds each selected item row of the left grid and returns true if at least one new element
    /// was added; the caller redraws. An item qualifies with exactly one variable, or with several
    /// only when AllowAddRecordTypeItem is true; an item with no variables never qualifies. An item
    /// already listed for the same transmitter is skipped, and every qualifying row is deselected
    /// whether or not it was a duplicate.
    /// </summary>
    public bool AddItem()
    {
      bool result;

      result = false;
      foreach (Row row in fgSource.Rows)
      {
        WSD9Item item = row.UserData as WSD9Item;
        if (item != null)
        {
          if (row.Selected)
          {
            if (item.Variables.Count == 1 ||
                (item.Variables.Count > 0 && AllowAddRecordTypeItem))
            {
              WSD9ItemListElement newElement = new WSD9ItemListElement(mItemList);
              newElement.Item = item;
              newElement.Transmitter = item.Parent.Parent;
              // Linear duplicate check over the whole list, so adding n rows to a list of m
              // elements costs about n times m comparisons.
              bool found = false;
              foreach (WSD9ItemListElement element in mItemList)
              {
                if (element.Item == item && element.Transmitter == item.Parent.Parent)
                {
                  found = true;
                  break;
                }
              }

              if (!found)
              {
                result = true;
                mItemList.AddItem(newElement, true);
              }
              row.Selected = false;
            }
          }
        }
      }

      return result;
    }


    /// <summary>
    /// Single-item form used by AddItemByItemNumber, with the same variable-count and duplicate
    /// rules as the selection-based overload; it does not touch grid selection or redraw. A null
    /// item returns false.
    /// </summary>
    public bool AddItem(WSD9Item item)
    {
      bool result;

      result = false;
      if (item != null)
      {
        if (item.Variables.Count == 1 ||
            (item.Variables.Count > 0 && AllowAddRecordTypeItem))
        {
          WSD9ItemListElement newElement = new WSD9ItemListElement(mItemList);
          newElement.Item = item;
          newElement.Transmitter = item.Parent.Parent;
          bool found = false;
          foreach (WSD9ItemListElement element in mItemList)
          {
            if (element.Item == item && element.Transmitter == item.Parent.Parent)
            {
              found = true;
              break;
            }
          }

          if (!found)
          {
            result = true;
            mItemList.AddItem(newElement);
          }
        }
      }

      return result;
    }


    /// <summary>
    /// Adds items of the combo-selected transmitter by the numbers typed into the search box,
    /// redrawing once if any were added. With a comma, each part is parsed by
    /// WSD9Utility.lsCGetNumberInt and unknown or already-listed numbers are skipped; for example
    /// "12,15,99" where 99 does not exist adds two items and returns true. Without a comma, the
    /// whole text must parse with Int32.TryParse. Focus returns to the search box after a
    /// successful add so more numbers can be typed.
    /// </summary>
    public bool AddItemByItemNumber(string text)
    {
      bool result;

      result = false;
      // Uses the combo selection rather than mTransmitter; with no transmitter selected nothing
      // can be added.
      IWSD9Transmitter transmitter = cmdTxms.SelectedItem as IWSD9Transmitter;
      if (transmitter == null)
      {
        return result;
      }

      int itemID = -1;

      if (text.Contains(","))
      {
        int itemAddCount = 0;
        foreach (string txt in text.Split(new char[] { ',' }))
        {
          if (WSD9Utility.lsCGetNumberInt(txt, ref itemID))
          {
            WSD9Item item = transmitter.Items.GetItem(itemID);
            if (item != null)
            {
              if (AddItem(item))
              {
                itemAddCount++;
              }
            }
          }
        }

        if (itemAddCount > 0)
        {
          ShowDestItems();
          txtFindItem.Focus();
        }
        result = (itemAddCount > 0);
      }
      else if (Int32.TryParse(text, out itemID))
      {
        WSD9Item item = transmitter.Items.GetItem(itemID);
        if (item != null)
        {
          result = AddItem(item);
          if (result)
          {
            ShowDestItems();
            txtFindItem.Focus();
          }
        }
      }

      return result;
    }


    /// <summary>
    /// Clears the tree and rebuilds it from mItemList in list order: a node per transmitter (level
    /// 0), an item node under it (level 1) showing its first variable's unit in column 1 and
    /// decimals in column 2, and, for items with several variables, a collapsed set of variable
    /// nodes (level 2). It then selects and scrolls to the last row inserted, updates the toolbar
    /// and returns the number of data rows.
    /// </summary>
    public int ShowDestItems()
    {
      #region
      // Truncating to the fixed rows discards the previous tree before rebuilding.
      fgDest.Rows.Count = fgDest.Rows.Fixed;
      fgDest.BeginUpdate();
      
      fgDest.Styles.Normal.ImageSpacing = 2;
      fgDest.Styles.Normal.Margins.Top = 0;
      fgDest.Styles.Normal.Margins.Bottom = 0;

      bool found = false;

      //insert new transmitters
      int index = -1;
      Row lastRow = null;
      foreach (WSD9ItemListElement element in mItemList)
      {
        found = false;
        Node txmNode = null;
        foreach (Row row in fgDest.Rows)
        {
          if (row.UserData != null)
          {
            if (row.UserData.GetType().GetInterface("IWSD9Transmitter") != null && element.Transmitter == (IWSD9Transmitter)row.UserData)
            {

              found = true;
              // When the element's transmitter already has a node, new rows go after that
              // transmitter's last item and that item's own child rows. Example: transmitter at
              // row 1, item A at row 2 with variable rows 3 and 4; LastChild is A with Children 2,
              // so index = 2 + 2 + 1 = 5 and the next item is inserted at row 5.
              txmNode = row.Node.GetNode(NodeTypeEnum.LastChild);
              if (txmNode == null)
              {
                // A transmitter node without children leaves index as it was.
                break;
              }
              if (txmNode.Children > 0)
              {
                index = txmNode.Row.Index + txmNode.Children + 1;
              }
              else
              {
                index = txmNode.Row.Index + 1;
              }
              break;
            }
          }
        }

        //add transmitter root
        if (!found)
        {
          lastRow = InsertRow(fgDest, ref index);
          lastRow.IsNode = true;
          lastRow.Node.Level = (int)TreeLevelEnums.Transmitter;
          lastRow.UserData = element.Transmitter;
          // TreeLevelEnums.Transmitter is 0, so this cast also names column 0, the tree column,
          // where titles and icons of every level are drawn.
          fgDest[lastRow.Index, (int)TreeLevelEnums.Transmitter] = element.Transmitter.TitleForList;
          fgDest.SetCellImage(lastRow.Index, (int)TreeLevelEnums.Transmitter, element.Transmitter.SmallImage);
        }

        //add item
        lastRow = InsertRow(fgDest, ref index);
        lastRow.IsNode = true;
        lastRow.Node.Level = (int)TreeLevelEnums.Item;
        Node itemNode = lastRow.Node;
        lastRow.UserData = element.Item;
        fgDest[lastRow.Index, (int)TreeLevelEnums.Transmitter] = element.Item.TitleForList;
        fgDest.SetCellImage(lastRow.Index, (int)TreeLevelEnums.Transmitter, global::TelsaVan.Properties.Resources.PropertiesHS);
        // Column 1 gets the title of the unit returned by GetUnit for the first variable; column 2
        // gets decimals only when that variable's Dimension is above 0.
        fgDest[lastRow.Index, 1] = element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;
        if(element.Item.Variables[0].Dimension > 0)
        {
          fgDest[lastRow.Index, 2] = element.Item.Variables[0].Decimals;
        }

        if (element.Item.Variables.Count > 1)
        {
          lastRow.IsNode = true;
          foreach (WSD9Variable variable in element.Item.Variables)
          {
            // Variable rows are created only for VarID 1 and up; the first variable is shown on
            // the item row itself.
            if (variable.VarID >= 1) //Columns, variables
            {
              lastRow = InsertRow(fgDest, ref index);
              lastRow.IsNode = true;
              lastRow.Node.Level = (int)TreeLevelEnums.Variable;
              lastRow.UserData = variable;
              fgDest[lastRow.Index, (int)TreeLevelEnums.Transmitter] = variable.Title;
              fgDest.SetCellImage(lastRow.Index, (int)TreeLevelEnums.Transmitter, global::TelsaVan.Properties.Resources.PropertiesHS);
              fgDest[lastRow.Index, 1] = element.Transmitter.GetUnit(element.Item, variable).Title;
              if (variable.Dimension > 0)
              {
                fgDest[lastRow.Index, 2] = variable.Decimals;
              }
            }
          }

          if (itemNode != null)
          {
            // Multi-variable items start collapsed, so the tree shows one line per item until
            // expanded.
            itemNode.Collapsed = true;
          }
        }
        else
        {
          fgDest.SetCellImage(lastRow.Index, (int)TreeLevelEnums.Transmitter, global::TelsaVan.Properties.Resources.PropertiesHS);
        }
      }

      fgDest.AutoSizeCol(0);
      if (lastRow != null)
      {
        // Puts the cursor on the final row inserted during the rebuild and scrolls it into view.
        fgDest.Row = lastRow.Index;
        lastRow.Node.EnsureVisible();
      }


      UpdateToolBar();
      fgDest.EndUpdate();
      fgDest.AutoSizeCols();
      fgDest.Focus();

      // InitDestList sets one header row, so this is the count of tree rows.
      return (fgDest.Rows.Count - 1); 
      #endregion
    }


    /// <summary>
    /// An index of -1 appends a row; an index at or past the fixed rows inserts there and advances
    /// index, so consecutive calls keep their order. Any other index (inside the header, or below
    /// -1) returns null.
    /// </summary>
    private Row InsertRow(C1FlexGrid grid, ref int index)
    {
      Row row = null;
      #region      
      if (index == -1)
      {
        //add row to the end
        row = grid.Rows.Add();
      }
      else if (index >= grid.Rows.Fixed)
      {
        //insert row
        row = grid.Rows.Insert(index);
        index = index + 1;
      }
      #endregion

      return row;
    }


    /// <summary>
    /// Refills the left grid with items of txm as ItemID and Title, keeping the item in UserData. A
    /// filter with a comma is read as item numbers, each parsed with lsCGetNumberInt and looked up
    /// by ID, and all rows found are pre-selected so Add takes them at once. Otherwise items whose
    /// TitleForList contains the filter, ignoring case, are kept; for example "temp" matches
    /// "Temperature". Returns true when at least one row was added; a null transmitter leaves the
    /// grid empty and returns false.
    /// </summary>
    private bool ShowSourceItems(IWSD9Transmitter txm, string filterString)
    {
      bool result;

      result = false;
      // Row indexes are rebuilt below, so tooltip tracking starts over.
      mLastSourceRowID = -1;
      fgSource.Rows.Count = fgSource.Rows.Fixed;
      fgSource.Styles.Normal.ImageSpacing = 2;
      fgSource.Styles.Normal.Margins.Top = 0;
      fgSource.Styles.Normal.Margins.Bottom = 0;
      fgSource.BeginUpdate();

      #region
      if (txm != null)
      {
        bool found = false;
        object[] columnValues = new object[2];

        if (filterString.Contains(","))
        {
          string[] searchTextArray = filterString.Split(new char[] { ',' });

          int itemID = -1;
          foreach (string searchText in searchTextArray)
          {

            if (WSD9Utility.lsCGetNumberInt(searchText, ref itemID))
            {
              WSD9Item item = txm.Items.GetItem(itemID);
              if (item != null)
              {

                columnValues[mSrcColNames.colIDItemID] = item.ItemID;
                columnValues[mSrcColNames.colIDItemName] = item.Title;
                Row row = fgSource.AddItem(columnValues);

                fgSource.SetCellImage(row.Index, 0, global::TelsaVan.Properties.Resources.PropertiesHS);

                //name to userdata
                row.UserData = item; 
              }
            }
          }

          if (fgSource.Rows.Count > fgSource.Rows.Fixed)
          {
            // Selects from row 1, the first data row, across all columns, so pressing Add takes
            // every listed number.
            fgSource.Select(1, 0, fgSource.Rows.Count - 1, fgSource.Cols.Count - 1, true);
          }
        }
        else
        {
          foreach (WSD9Item item in txm.Items)
          {
            found = true;
            // A null filter keeps every item.
            if (filterString != null)
            {
              if (item.TitleForList.IndexOf(filterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
              {
                found = true;
              }
              else
              {
                found = false;
              }
            }
            if (found)
            {
              columnValues[mSrcColNames.colIDItemID] = item.ItemID;
              columnValues[mSrcColNames.colIDItemName] = item.Title;
              Row row = fgSource.AddItem(columnValues);

              fgSource.SetCellImage(row.Index, 0, global::TelsaVan.Properties.Resources.PropertiesHS);

              //name to userdata
              row.UserData = item; 
            }
          }
        }

        // InitSourceList sets one header row, so more than one row means at least one item was
        // listed.
        if (fgSource.Rows.Count > 1)
        {
          result = true;
        }
      }

      fgSource.AutoSizeCol(0);
      fgSource.ExtendLastCol = true; 
      #endregion

      fgSource.EndUpdate();

      return result;
    }


    /// <summary>
    /// Fills the combo with all transmitters, showing TitleForList, and selects the given
    /// transmitter or, when none is given, the first one, which then also becomes mTransmitter.
    /// When AllowChangeTransmitter is false the combo is disabled; nothing here enables it again.
    /// </summary>
    private void InitTxmList(WSD9Transmitters txms, IWSD9Transmitter txm)
    {
      #region
      // WinForms does not allow Items to be changed while DataSource is set, so the binding is
      // cleared first.
      cmdTxms.DataSource = null;
      cmdTxms.Items.Clear();
      // The transmitters are added as items, not bound: they are of different plug-in types, and
      // Mono's binding reads DisplayMember of every item with the first item's property.
      cmdTxms.Items.AddRange(txms.ToArray());
      cmdTxms.DisplayMember = "TitleForList";
      cmdTxms.ValueMember = "Index";
      if (txm != null)
      {
        cmdTxms.SelectedItem = txm;
      }
      else if(cmdTxms.Items.Count > 0) 
      {
        cmdTxms.SelectedIndex = 0;
        mTransmitter = cmdTxms.SelectedItem as IWSD9Transmitter;
      }

      if (!AllowChangeTransmitter)
      {
        cmdTxms.Enabled = false;
      }
      #endregion
    }


    /// <summary>
    /// One fixed header row plus the two data columns with names and types from mSrcColNames; the
    /// grid is read-only with list-style multi-select, and its DragMode is set to automatic.
    /// </summary>
    private void InitSourceList()
    {
      #region
      C1FlexGrid fg = fgSource;
      fg.Rows.Count = 1;
      // Rows.Count was just set to 1, so this always sets one fixed row.
      fg.Rows.Fixed = (fg.Rows.Count > 0) ? 1 : 0;

      Column col0 = fg.Cols[mSrcColNames.colIDItemID];
      col0.Name = mSrcColNames.colNameItemID;
      col0.DataType = typeof(System.Int32);
      Column col1 = fg.Cols[mSrcColNames.colIDItemName];
      col1.DataType = typeof(System.String);
      col1.Name = mSrcColNames.colNameItemName;
      
      fg.SelectionMode = SelectionModeEnum.ListBox;
      fg.ExtendLastCol = true;

      fg.AllowEditing = false;
      fg.Styles.Alternate.BackColor = Color.FromArgb(250, 250, 250);
      fg.DragMode = DragModeEnum.Automatic;

      #endregion
    }


    /// <summary>
    /// Four columns, none fixed: column 0 holds the tree titles and is read-only, column 1 the unit
    /// title and column 2 the decimals, both marked editable per column while grid-wide
    /// AllowEditing is false. The one empty data row left by Rows.Count = 2 is removed by the next
    /// ShowDestItems.
    /// </summary>
    private void InitDestList()
    {
      #region
      C1FlexGrid fg = fgDest;
      fg.Rows.Count = 2;
      fg.Rows.Fixed = 1;
      fg.Cols.Count = 4;
      fg.Cols.Fixed = 0;
      Column col0 = fg.Cols[mDestColNames.colIDTxmID];
      col0.Name = mDestColNames.colNameTxmID;
      col0.DataType = typeof(string);
      col0.AllowEditing = false;
      Column col1 = fg.Cols[mDestColNames.colIDItemName];
      col1.Name = mDestColNames.colNameItemName;
      col1.DataType = typeof(string);
      col1.AllowEditing = true;
      Column col2 = fg.Cols[2];
      col2.DataType = typeof(int);
      col2.AllowEditing = true;


      fg.SelectionMode = SelectionModeEnum.ListBox;
      fg.ExtendLastCol = true;
      fg.Styles.Alternate.BackColor = Color.FromArgb(250, 250, 250);
      fg.SelectionMode = SelectionModeEnum.ListBox;
      fg.ExtendLastCol = true;
      fg.AllowEditing = false;
      fg.AllowSorting = AllowSortingEnum.None;

      fg.Styles.Alternate.BackColor = Color.FromArgb(250, 250, 250);
      #endregion
    }


    /// <summary>
    /// Joins the titles of the dimension's units into a ComboList string: the unit with UnitID 0 is
    /// written without a leading '|', every other unit with one. For units 0 "m" and 1 "cm" in that
    /// order the result is "m|cm". fgDest_AfterEdit later turns the chosen title back into its
    /// position in this string.
    /// </summary>
    private string CreateUnitList(WSD9Dimension dimension)
    {
      string result = string.Empty;

      foreach (WSD9Unit unit in dimension.Units)
      {
        if (unit.UnitID == 0)
        {
          result = result + unit.Title;
        }
        else
        {
          result = result + string.Format("|{0}", unit.Title);
        }
      }

      return result;
    }


    /// <summary>
    /// Builds "0|1|2|3|4|5|6|7|8", so the position of a chosen entry equals its number of decimals.
    /// </summary>
    private string CreateDecimalList()
    {
      StringBuilder sb;

      sb = new StringBuilder();
      for (int i = 0; i <= 8; i++)
      {
        if (sb.Length == 0)
        {
          sb.AppendFormat("{0:D}", i);
        }
        else
        {
          sb.AppendFormat("|{0:D}", i);
        }
      }

      return sb.ToString();
    }

    private int FindInList(string list, string findThis)
    {
      return FindInList(list, findThis, false);
    }


    /// <summary>
    /// Splits a '|' list and returns the zero-based position of the first entry equal to findThis
    /// (exact, case-sensitive match), or -1 when none matches. With returnItemID it instead returns
    /// the number lsCGetNumberInt reads from the matching entry. Example: ("m|cm|mm", "cm") returns
    /// 1.
    /// </summary>
    private int FindInList(string list, string findThis, bool returnItemID)
    {
      int result = -1;

      string[] tempList = list.Split(new char[] { '|' });
      for (int i = 0; i < tempList.Length; i++)
      {
        if (tempList[i] == findThis)
        {
          if (returnItemID)
          {
            result = WSD9Utility.lsCGetNumberInt(tempList[i]);
            break;
          }
          else
          {
            result = i;
            break;
          }
        }
      }

      return result;
    }


    #endregion

    
    #region Properties

    /// <summary>
    /// Set by Install to EditItemList when a list was passed in and to NewItemList otherwise.
    /// </summary>
    public ModeEnum Mode
    {
      get
      {
        return mMode;
      }
      set
      {
        mMode = value;
      }
    }


    /// <summary>
    /// Replacing the list here does not redraw the tree; ShowDestItems must be called afterwards.
    /// </summary>
    public WSD9ItemList ItemList
    {
      get
      {
        return mItemList;
      }
      set
      {
        mItemList = value;
      }
    }


    public Boolean AllowChangeTransmitter
    {
      get; set;
    }


    /// <summary>
    /// Checked at every add; when false, only items with exactly one variable can be added.
    /// </summary>
    public Boolean AllowAddRecordTypeItem
    {
      get; set;
    }

    #endregion


    #region Events


    public enum ModeEnum
    {
      EditItemList = 0,
      NewItemList
    }


    /// <summary>
    /// Level values of the tree nodes in fgDest: 0 transmitter, 1 item, 2 variable.
    /// </summary>
    public enum TreeLevelEnums
    {
      Transmitter = 0,
      Item,
      Variable
    }


    /// <summary>
    /// Column positions and names for the left grid, used by InitSourceList and when
    /// ShowSourceItems builds row values.
    /// </summary>
    private class fgSourceColNames
    {
      public int colIDItemID = 0;
      public string colNameItemID = "ItemID";

      public int colIDItemName = 1;
      public string colNameItemName = "ItemName";

      public int columnCount = 2;
      
    }


    /// <summary>
    /// Column positions and names for the tree grid; InitDestList uses the first two pairs.
    /// </summary>
    private class fgDestColNames
    {
      public int colIDTxmID = 0;
      public string colNameTxmID = "TxmID";

      public int colIDItemName = 1;
      public string colNameItemName = "ItemName";

      public int colIDRecordName = 2;
      public string colNameRecordName = "RecordName";

      public int columnCount = 3;

      private string mGroupBy = string.Empty;
      public fgDestColNames()
      {
        mGroupBy = string.Empty;
      }

      public string GroupedBy
      {
        get
        {
          return mGroupBy;
        }
        set
        {
          mGroupBy = value;
        }
      }
    }


    #region Buttons

    /// <summary>
    /// Each list-changing handler redraws only when the list actually changed.
    /// </summary>
    private void butAddItem_Click(object sender, EventArgs e)
    {
      if (AddItem())
      {
        ShowDestItems();
      }
    }


    private void butRemoveItem_Click(object sender, EventArgs e)
    {
      if (RemoveItem())
      {
        ShowDestItems();
      }
    }


    private void butNewItemList_Click(object sender, EventArgs e)
    {
      CreateNewItemList();
    }


    private void butOpenItemList_Click(object sender, EventArgs e)
    {
      OpenItemList();
    }


    private void butSaveItemList_Click(object sender, EventArgs e)
    {
      SaveItemList();
    }


    private void butCopyTrasnmitter_Click(object sender, EventArgs e)
    {
      CopyTransmitter();
    }


    private void butPasteTransmitter_Click(object sender, EventArgs e)
    {
      PasteTransmitter();
    }


    #endregion


    
    #region Grids


    /// <summary>
    /// Grid a drag started from, or null when no drag is active; fgDest_DragOver accepts drags only
    /// while it is set, and both drop handlers clear it.
    /// </summary>
    private C1FlexGrid mDragSrc = null;

    /// <summary>
    /// Starts a copy drag carrying the Row object, but only when the press lands on a row that is
    /// already selected, so a press on an unselected row just selects it. DoDragDrop does not
    /// return until the drop or cancel has finished.
    /// </summary>
    private void fgSource_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
    {
      #region
      mDragSrc = null;
	    HitTestInfo ht = fgSource.HitTest(e.X, e.Y);
	    if (ht.Row >= fgSource.Rows.Fixed && ht.Row <= fgSource.Rows.Count)
	    {
        Row currRow = fgSource.Rows[ht.Row];
        if(currRow.Selected)
        {
          mDragSrc = fgSource;
		      fgSource.DoDragDrop(currRow, DragDropEffects.Copy);
        }
	    } 
      #endregion
    }


    private void fgSource_MouseMove(object sender, MouseEventArgs e)
    {
      #region
      //tooltip and drag
      if (mDragSrc == null)
      {
        //hints while searching for Item
        HitTestInfo ht = fgSource.HitTest(e.Location);
        // The tooltip is reassigned only when the pointer reaches a different row, not on every
        // mouse move.
        if (ht.Row != mLastSourceRowID)
        {
          if (ht.Row >= fgSource.Rows.Fixed && ht.Row < fgSource.Rows.Count)
          {
            WSD9Item item = fgSource.Rows[ht.Row].UserData as WSD9Item;
            ttEditor.SetToolTip(fgSource, item.Help);
            mLastSourceRowID = ht.Row;
          }
        }
      }
      #endregion
    }

    private void fgSource_KeyDown(object sender, KeyEventArgs e)
    {
      #region
      // Enter adds every selected row, the same as the Add button.
      if (e.KeyCode == Keys.Return)
      {
        if (AddItem())
        {
          ShowDestItems(); 
        }
      }
      else if (e.KeyCode == Keys.A && e.Control)
      {
        if (fgSource.Rows.Count > fgSource.Rows.Fixed)
        {
          fgSource.Select(1, 0, fgSource.Rows.Count - 1, fgSource.Cols.Count - 1, true); 
        }
      }
      else if (e.KeyCode == Keys.Escape)
      {
        if (fgSource.Rows.Count > fgSource.Rows.Fixed)
        {
          // Escape collapses the selection to the first data row.
          fgSource.Select(1, 0, 1, 1);     
        }
      }
      #endregion
    }


    private void fgSource_DragOver(object sender, DragEventArgs e)
    {
      #region
	    // Drops back onto the source grid are accepted so that fgSource_DragDrop can clear
	    // mDragSrc.
	    e.Effect = DragDropEffects.Copy;
      #endregion
    }


    private void fgSource_DragDrop(object sender, DragEventArgs e)
    {
      #region
      mDragSrc = null; 
      #endregion
    }


    private void fgDest_DragOver(object sender, DragEventArgs e)
    {
      #region
      // Accepts only drags that started in another grid of this control and carry a Row.
      if (mDragSrc != null && !mDragSrc.Equals(sender) && e.Data.GetDataPresent(typeof(Row)))
      {
		    e.Effect = DragDropEffects.Copy;
      }
      #endregion
    }


    private void fgDest_DragDrop(object sender, DragEventArgs e)
    {
      #region
      // The dropped row only confirms that an item was dragged; AddItem then adds every selected
      // row of the left grid, which includes this one because dragging starts only from a selected
      // row.
      Row transfRow = e.Data.GetData(typeof(Row)) as Row;
      if (transfRow.UserData != null && transfRow.UserData.GetType() == typeof(WSD9Item))
      {
        if(AddItem())
        {
          ShowDestItems();
        }
      }

      fgSource.Cursor = Cursors.Default;
      mDragSrc = null;
      #endregion
    }


    private void fgDest_KeyDown(object sender, KeyEventArgs e)
    {
      #region
      // Delete removes the entries behind all selected tree rows and redraws if anything went.
      if (e.KeyCode == Keys.Delete)
      {
        if (RemoveItem())
        {
          ShowDestItems();
        }
      }
      else if (e.KeyCode == Keys.A && e.Control)
      {
        if (fgDest.Rows.Count > fgDest.Rows.Fixed)
        {
          fgDest.Select(1, 0, fgDest.Rows.Count - 1, fgDest.Cols.Count - 1, true);
        }
      }
      else if (e.KeyCode == Keys.Escape)
      {
        if (fgDest.Rows.Count > fgDest.Rows.Fixed)
        {
          fgDest.Select(1, 0, 1, 1);     
        }
      }
      #endregion
    }


    private void txtFindItem_TextChanged(object sender, EventArgs e)
    {
      // Each keystroke re-filters the left grid against the current transmitter.
      ShowSourceItems(mTransmitter, txtFindItem.Text);
    }


    private void txtFindItem_KeyDown(object sender, KeyEventArgs e)
    {
      // Enter in the search box reads the text as item numbers rather than as a title filter.
      if (e.KeyCode == Keys.Return)
      {
        AddItemByItemNumber(txtFindItem.Text);
      }
    }

    #endregion


    /// <summary>
    /// Keeps the middle toolbar column at 24 pixels and gives the remaining width to the side
    /// opposite the moved splitter. Example: a width of 581 with the left column at 232 after
    /// moving splitter 0 makes the right column 581 - 232 - 24 = 325.
    /// </summary>
    private void sizEditor_SplitterMoved(object sender, C1SizerEventArgs e)
    {
      if (e.Band.Index == 0)
      {
        this.sizEditor.Grid.Columns[1].Size = 24;
        this.sizEditor.Grid.Columns[2].Size = this.sizEditor.ClientSize.Width - this.sizEditor.Grid.Columns[0].Size - this.sizEditor.Grid.Columns[1].Size;
      }
      else
      {
        this.sizEditor.Grid.Columns[1].Size = 24;
        this.sizEditor.Grid.Columns[0].Size = this.sizEditor.ClientSize.Width - this.sizEditor.Grid.Columns[1].Size - this.sizEditor.Grid.Columns[2].Size;
      }
    }


    private void cmdTxms_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (mFormLoad)
        return;
      
      if (cmdTxms.SelectedItem != null)
      {
        // Clearing the text fires txtFindItem_TextChanged while mTransmitter still names the old
        // transmitter; the call after updating mTransmitter is what leaves the new transmitter's
        // items in the grid.
        txtFindItem.Text = string.Empty;
        mTransmitter = cmdTxms.SelectedItem as IWSD9Transmitter;
        ShowSourceItems(mTransmitter, txtFindItem.Text);    
      }
    }


    /// <summary>
    /// Opens a drop-down editor for the unit (column 1) or decimals (column 2) cell of an item row
    /// with exactly one variable, or of a variable row. The list is set and editing started only
    /// when the variable's dimension has an ID above 0 and the list is not empty. Clicks on column
    /// 0 or the header row do nothing; every other case ends any running edit.
    /// </summary>
    private void fgDest_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      HitTestInfo ht = fgDest.HitTest(e.Location);
      if (ht.Column < 1 || ht.Row < 1)
      {
        return;
      }

      Row row = fgDest.Rows[ht.Row];
      bool locked = false;
      // Cleared first so a list from a previously clicked row cannot stay attached to the column.
      fgDest.Cols[ht.Column].ComboList = string.Empty;      
      if (row != null && row.UserData != null)
      {
        IWSD9Transmitter transmitter = null;
        WSD9Item item = null;
        WSD9Variable variable = null;
        string comboList = string.Empty;


        if (row.UserData.GetType() == typeof(WSD9Item))
        {
          item = row.UserData as WSD9Item;
          if (item != null && item.Variables.Count == 1)
          {
            transmitter = item.Parent.Parent;
            WSD9Dimension dimension = transmitter.Dimensions.GetDimension(item.Variables[0].Dimension);
            switch (ht.Column)
            {
              case 1:
                comboList = CreateUnitList(dimension);
                if (dimension.DimensionID > 0 && comboList != string.Empty)
                {
                  fgDest.Cols[ht.Column].ComboList = comboList;
                  locked = true;
                }
                break;
              case 2:
                comboList = CreateDecimalList();
                if (dimension.DimensionID > 0 && comboList != string.Empty)
                {
                  fgDest.Cols[ht.Column].ComboList = comboList;
                  locked = true;
                }
                break;
              default:
                break;
            }            
          }
        }
        else if (row.UserData.GetType() == typeof(WSD9Variable))
        {
          variable = row.UserData as WSD9Variable;
          if (variable != null)
          {
            // Four Parent steps lead from a variable through its item to the transmitter.
            transmitter = variable.Parent.Parent.Parent.Parent;
            WSD9Dimension dimension = transmitter.Dimensions.GetDimension(variable.Dimension);
            switch (ht.Column)
            {
              case 1:                
                if (transmitter == null)
                {
                  break;
                }
                comboList = this.CreateUnitList(dimension);
                if (dimension.DimensionID > 0 && comboList != string.Empty)
                {
                  fgDest.Cols[ht.Column].ComboList = comboList;
                  locked = true;
                }
                break;

              case 2:
                comboList = this.CreateDecimalList();
                if (dimension.DimensionID > 0 && comboList != string.Empty)
                {
                  fgDest.Cols[ht.Column].ComboList = comboList;
                  locked = true;
                }
                break;
              default:
                break;
            }
          }
        }
      }
      if (locked)
      {
        fgDest.StartEditing();
      }
      else
      {
        fgDest.FinishEditing();
      }
    }


    /// <summary>
    /// Writes the edited unit or decimals back into the variable behind the row. The cell text is
    /// looked up in the column's current ComboList and its position becomes the new Unit or
    /// Decimals; for example choosing "3" from the decimals list gives Decimals = 3. Text not found
    /// in the list leaves the variable unchanged. Changed is set to false after each accepted
    /// value.
    /// </summary>
    private void fgDest_AfterEdit(object sender, RowColEventArgs e)
    {
      #region
      if (e.Col < 1 || e.Row < 1)
      {
        return;
      }

      Row row = fgDest.Rows[e.Row];
      if (row != null && row.UserData != null)
      {
        WSD9Item item = null;
        WSD9Variable variable = null;
        string editValue = string.Empty;
        int editIndex = -1;

        editValue = fgDest.GetData(e.Row, e.Col).ToString();
        if (row.UserData.GetType() == typeof(WSD9Item))
        {
          item = row.UserData as WSD9Item;
          if (item != null && item.Variables.Count == 1)
          {
            switch (e.Col)
            {
              case 1:
                // An item row edits its only variable, index 0; items with several variables are
                // skipped here, as in the double-click handler.
                editIndex = FindInList(fgDest.Cols[1].ComboList, editValue);
                if (editIndex > -1)
                {
                  item.Variables[0].Unit = editIndex;
                  item.Variables[0].Changed = false;
                }
                break;
              case 2:
                editIndex = FindInList(fgDest.Cols[2].ComboList, editValue);
                if (editIndex > -1)
                {
                  item.Variables[0].Decimals = editIndex;
                  item.Variables[0].Changed = false;
                }
                break;
              default:
                break;
            }
          }

        }
        else if (row.UserData.GetType() == typeof(WSD9Variable))
        {
          variable = row.UserData as WSD9Variable;
          if (variable != null)
          {
            switch (e.Col)
            {
              case 1:
                editIndex = FindInList(fgDest.Cols[1].ComboList, editValue);
                if (editIndex > -1)
                {
                  variable.Unit = editIndex;
                  variable.Changed = false;
                }
                break;
              case 2:
                editIndex = FindInList(fgDest.Cols[2].ComboList, editValue);
                if (editIndex > -1)
                {
                  variable.Decimals = editIndex;
                  variable.Changed = false;
                }
                break;
              default:
                break;
            }
          }
        }
      } 
      #endregion
    }


    #endregion


  }
}
