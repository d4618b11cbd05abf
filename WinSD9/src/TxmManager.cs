/*
 * Lists the transmitters of a WSD9Transmitters collection in a flex grid and lets the user add,
 * edit, delete, rename and auto-connect them. Each data row holds its transmitter object in
 * UserData. GetCurrentTxm reads that object back for every toolbar or double-click action, and
 * ShowTransmitter redraws whichever row is currently selected. Connecting runs asynchronously:
 * ConnectTransmitter disables the toolbar and grid and sets mConnecting, which blocks closing the
 * form. OnAutoConnectComplete then clears the flag, reports the outcome and redraws every row.
 * mTxm is shared between the new-transmitter path, the connect path and the completion callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using SolsaVio;
using TelsaVan;

namespace WinSD9
{
  /*==========================================================================
  * C L A S S  TxmManager
  *=========================================================================*/
  public class TxmManager : TelsaVan.ChildRibbonForm
  {
    /// <summary>
    /// Column indexes of the grid, in the order ShowTransmitter writes its cells (ConnectedImage 0
    /// up to PortState 7); Count (8) is the column total. Reordering the values changes which cell
    /// each SetData call fills.
    /// </summary>
    enum fgTransmittersColNamesEnum {ConnectedImage, Title, TypeName, ProtocolName,
      CA, Port, Baud, PortState, Count};
    // fields
    private WinSD9TxmExplorer mAccess;
    /// <summary>
    /// Collection shown in the grid. New transmitters are added to it and deleted ones removed from
    /// it.
    /// </summary>
    private WSD9Transmitters mTxms;
    /// <summary>
    /// Transmitter being created or connected. OnAutoConnectComplete reads it for its message and
    /// then reuses it as the loop variable while redrawing rows.
    /// </summary>
    private IWSD9Transmitter mTxm;
    /// <summary>
    /// True from ConnectTransmitter until OnAutoConnectComplete runs; FormClosing cancels any close
    /// while it is set.
    /// </summary>
    private bool mConnecting;
    // constants
    private const int picTxmConnected = 0;
    private const int picTxmNotConnected = 1;
    // localizer constants
    private const string HSecTransmitters = "TxmManager";
    public const string HSecTxmEditor = "TxmEditor";
    private const string HkeyFormTitle = "formTitle";
    private const string HkeyCmdNewTxm = "cmdNewTxm";
    private const string HkeyCmdEditTxm = "cmdEditTxm";
    private const string HkeyCmdDeleteTxm = "cmdDeleteTxm";
    private const string HkeyCmdConnectTxm = "cmdConnectTxm";
    private const string HkeyFgTxmsCol0 = "fgTxmsCol0";
    private const string HkeyFgTxmsCol1 = "fgTxmsCol1";
    private const string HkeyFgTxmsCol2 = "fgTxmsCol2";
    private const string HkeyFgTxmsCol3 = "fgTxmsCol3";
    private const string HkeyFgTxmsCol4 = "fgTxmsCol4";
    private const string HkeyFgTxmsCol5 = "fgTxmsCol5";
    private const string HkeyFgTxmsCol6 = "fgTxmsCol6";
    private const string HkeyFgTxmsCol7 = "fgTxmsCol7";
    private const string HkeyFgTxmsCol8 = "fgTxmsCol8";
    private const string HkeyTextDeleteTxm = "textDeleteTxm";
    private const string HkeytextTransmittersFound = "textTransmittersFound";
    private const string HkeytextTransmitterFound = "textTransmitterFound";
    // localizer constants from other forms
    private const string HSecWSDTxmAccess = "WinSD9TxmExplorer";
    private const string HKeyComInfoSend = "comInfoSend";
    private const string HKeyComInfoRecevie = "comInfoRecevie";
    private const string HKeyComInfoOk = "comInfoOk";
    private const string HKeyComInfoNoReply = "comInfoNoReply";
    private const string HKeyComInfoComError = "comInfoComError";
    private const string HKeyErrTxtReadDenied = "errTxtReadDenied";
    private const string HKeyErrTxtWriteDenied = "errTxtWriteDenied";
    private const string HkeyErrTxtNoTxmPlugIn = "errTxtNoTxmPlugIn";
    private const string HkeyErrPortocolNA = "errPortocolNA";
    private const string HkeyErrNoCommPort = "errNoCommPort";
    private const string HkeyErrComPortNA = "errComPortNA";
    private const string HkeyErrBaudRateNA = "errBaudRateNA";
    /// <summary>
    /// These two keys are looked up under HSecTxmEditor in OnAutoConnectComplete; the connected
    /// text is a format string that receives title, port and baud rate.
    /// </summary>
    private const string HkeyErrTxmNotConnected = "errTxmNotConnected";
    private const string HkeyErrTxmConnected = "errTxmConnected";
    private const string HkeyErrItemsAlreadyAdded = "errItemsAlreadyAdded";
    private const string HkeyErrTxmNotCreated = "errTxmNotCreated";
    private const string HKeyErrProtocolNotCreated = "errProtocolNotCreated";
    /// <summary>
    /// Port-state texts used by GetComPortState, looked up under HSecTransmitters.
    /// </summary>
    private const string HkeycomStateUnknown = "comStateUnknown";
    private const string HkeycomStateSimulation = "comStateSimulation";
    private const string HKeycomNoPortFound = "comNoPortFound";
    private const string HKeycomPortReady = "comPortReady";
    private const string HKeycomCableNotConnected = "comCableNotConnected";
    public const string HKeyHelpMain = "HelpMain";

    // designer fields
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ImageList imglMisc;
    private C1.Win.C1Ribbon.C1StatusBar formStatusBar;
    private C1.Win.C1Sizer.C1Sizer formSizer;
    private C1.Win.C1InputPanel.C1InputPanel toolbarPanel;
    private C1.Win.C1InputPanel.InputButton butNewTxm;
    private C1.Win.C1InputPanel.InputButton butEditTxm;
    private C1.Win.C1InputPanel.InputButton butDeleteTxm;
    private C1.Win.C1InputPanel.InputButton butConnectTxm;
    private C1.Win.C1FlexGrid.C1FlexGrid fgTransmitters;
    private C1.Win.C1Ribbon.RibbonButton txmInfoButton;

    // properties
    public IWSD9Transmitter CurrentTransmitter { get; set; }

    // constructur and init
    public TxmManager(WinSD9TxmExplorer access, WSD9Transmitters Txms)
    {
      mAccess = access;
      mTxms = Txms;
      // ShowTransmitters writes to designer controls, so it must run after they are created here.
      InitializeComponent();
      // Show transmitters in window
      ShowTransmitters(mTxms);
      ChangeTheme();
    }//end constructor

    /*---FORM---------------------------------------------------------------*/
    // form event handler
    private void WSDTxmEditor_FormClosing(object sender, FormClosingEventArgs e)
    {
      // check if the txm is trying to connect
      if (mConnecting)
        // don't close form while connecting
        e.Cancel = true;
      // save position of form on screen
      WinSD9Globals.Settings.SaveWindowPosition(this);
    }

    /// <summary>
    /// Restores the position that FormClosing saves.
    /// </summary>
    private void WSDTxmEditor_Load(object sender, EventArgs e)
    {
      // load position of form from registry
      WinSD9Globals.Settings.LoadWindowPosition(this);
    }

    private void Transmitters_VisualStyleChanged(object sender, EventArgs e)
    {
    }

    private void TxmManager_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyPreview is set in the designer, so every key reaches this handler before the focused
      // control and is passed to the help manager.
      WinSD9Globals.HelpManager.ShowHelp(this, e);
    }

    /// <summary>
    /// Sets only the form title and toolbar tooltips; grid column captions are set in
    /// TransmittersGridInit.
    /// </summary>
    private void SetLanguage()
    {
      // update language of this form
      // this is used to update language if it was switched in mainmenu
      Text = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFormTitle);
      butConnectTxm.ToolTipText = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyCmdConnectTxm);
      butDeleteTxm.ToolTipText = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyCmdDeleteTxm);
      butEditTxm.ToolTipText = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyCmdEditTxm);
      butNewTxm.ToolTipText = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyCmdNewTxm);
    }//end SetLanguage

    private void ChangeTheme()
    {
      WinSD9Globals.Settings.SetWindowTheme(this);
      // Sets the thread's formatting culture from the configured UI culture before SetLanguage
      // reads the localized texts.
      System.Threading.Thread.CurrentThread.CurrentCulture =
        new System.Globalization.CultureInfo(
        WinSD9Globals.Settings.UICultureName);
      SetLanguage();
    }

    /*---VARS---------------------------------------------------------------*/
    private bool TransmittersGridInit(C1FlexGrid grid)
    {
      // check transmitters grid
      if (grid == null)
        return false;
      // set grid properties by code
      grid.Cols.Count = (int)fgTransmittersColNamesEnum.Count;
      // One fixed column holds the connection image and one fixed row holds the captions, so data
      // rows start at index 1.
      grid.Cols.Fixed = 1;
      grid.Rows.Fixed = 1;
      // Dropping the row count to the fixed rows clears every data row, so calling this again
      // empties the grid before it is refilled.
      grid.Rows.Count = grid.Rows.Fixed;
      // set cols
      int i = (int)fgTransmittersColNamesEnum.ConnectedImage;
      grid.Cols[i].DataType = typeof(string);
      grid.Cols[i].Caption = ""; // localizer
      grid.Cols[i].TextAlignFixed = TextAlignEnum.CenterCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.CenterCenter;
      grid.Cols[i].AllowEditing = false;
      grid.Cols[i].ImageAlign = ImageAlignEnum.CenterCenter;

      i = (int)fgTransmittersColNamesEnum.Title;
      grid.Cols[i].DataType = typeof(string);
      // Caption keys are offset by one from the column index: column 1 uses fgTxmsCol2, and so on
      // up to column 7 with fgTxmsCol8.
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol2);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.LeftCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.LeftCenter;
      grid.Cols[i].AllowEditing = false;

      i = (int)fgTransmittersColNamesEnum.TypeName;
      grid.Cols[i].DataType = typeof(string);
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol3);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.LeftCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.LeftCenter;
      grid.Cols[i].AllowEditing = false;
      
      i = (int)fgTransmittersColNamesEnum.ProtocolName;
      grid.Cols[i].DataType = typeof(string);
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol4);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.LeftCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.LeftCenter;
      grid.Cols[i].AllowEditing = false;

      i = (int)fgTransmittersColNamesEnum.CA;
      // CA and Baud are integer columns; CA is right-aligned like a number, Baud stays
      // left-aligned.
      grid.Cols[i].DataType = typeof(int);
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol5);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.RightCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.RightCenter;
      grid.Cols[i].AllowEditing = false;

      i = (int)fgTransmittersColNamesEnum.Port;
      grid.Cols[i].DataType = typeof(string);
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol6);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.LeftCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.LeftCenter;
      grid.Cols[i].AllowEditing = false;

      i = (int)fgTransmittersColNamesEnum.Baud;
      grid.Cols[i].DataType = typeof(int);
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol7);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.LeftCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.LeftCenter;
      grid.Cols[i].AllowEditing = false;

      grid.ExtendLastCol = true;
      grid.AllowEditing = false;
      // ListBox mode selects whole rows and replaces the Cell mode set in the designer.
      grid.SelectionMode = SelectionModeEnum.ListBox;

      i = (int)fgTransmittersColNamesEnum.PortState;
      grid.Cols[i].DataType = typeof(string);
      grid.Cols[i].Caption = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyFgTxmsCol8);
      grid.Cols[i].TextAlignFixed = TextAlignEnum.LeftCenter;
      grid.Cols[i].TextAlign = TextAlignEnum.LeftCenter;
      grid.Cols[i].AllowEditing = false;

      // Returns false only for a null grid.
      return true;
    }//end TransmittersGridInit

    // shows the transmitters in the form
    private bool ShowTransmitters(WSD9Transmitters txms)
    {
      // Rebuilds the grid from scratch; the return value is true when at least one transmitter is
      // shown.
      bool result = false;
      TransmittersGridInit(fgTransmitters);
      // check transmitters
      if (mTxms == null)
        return result;
      // suspend layout
      fgTransmitters.SuspendLayout();
      // show each transmitter
      foreach (IWSD9Transmitter txm in txms)
      {
        // Each new row is made the current row because ShowTransmitter always fills the current
        // row.
        fgTransmitters.Row = fgTransmitters.Rows.Add().Index;
        ShowTransmitter(txm);
      }
      // auto size cols
      fgTransmitters.AutoSizeCols();
      // to adjust scrollbar
      fgTransmitters.ExtendLastCol = true;
      // select the row of the active transmitter
      foreach (IWSD9Transmitter txm in txms)
      {
        if (txm.Active)
        {
          // A transmitter's row is its Index plus one because of the header row; for example Index
          // 2 maps to row 3, and an index with no row is skipped. If several transmitters are
          // active, the last one wins.
          if (txm.Index + 1 < fgTransmitters.Rows.Count)
            fgTransmitters.Row = txm.Index + 1;
        }//end if int txms active
      }//end foreach int txms
      // end suspend layout
      fgTransmitters.ResumeLayout();
      // enable/disable new/edit/delete buttons if currtxm is assigned
      bool currTransmitterAssigned = txms != null && txms.Count > 0;
      // Edit, delete and connect need a selected transmitter; New stays available even when the
      // list is empty.
      butConnectTxm.Enabled = currTransmitterAssigned;
      butDeleteTxm.Enabled = currTransmitterAssigned;
      butEditTxm.Enabled = currTransmitterAssigned;
      butNewTxm.Enabled = true;
      // A null collection returns before this point, leaving the buttons and count text unchanged.
      ShowTransmitterCount(mTxms);
      return currTransmitterAssigned;
    }

    /// <summary>
    /// Returns the number shown, or -1 with "?" for a null collection.
    /// </summary>
    private int ShowTransmitterCount(WSD9Transmitters transmitters)
    {
      if (transmitters == null)
      {
        txmInfoButton.Text = "?";
        return -1;
      }//end if
      string text = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeytextTransmitterFound);
      // Zero and one both use the singular text; for example a count of 3 formats the plural text
      // with "3".
      if (transmitters.Count > 1)
      {
        text = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeytextTransmittersFound);
      }
      txmInfoButton.Text = string.Format(text, transmitters.Count.ToString());
      return transmitters.Count;
    }

    /// <summary>
    /// Fills the currently selected row, so callers must set fgTransmitters.Row to the target row
    /// first; returns false for a null transmitter or a missing row.
    /// </summary>
    private bool ShowTransmitter(IWSD9Transmitter txm)
    {
      bool result = false;
      if (txm == null)
        return result;
      int imageIndex;
      Row txmRow = null;
      // The row indexer throws when Row is out of range, for example -1 with no selection; the
      // catch leaves txmRow null.
      try { txmRow = fgTransmitters.Rows[fgTransmitters.Row]; }
      catch { }
      if (txmRow == null)
        return result;
      if (txm.Connected)
        imageIndex = picTxmConnected;
      else
        imageIndex = picTxmNotConnected;
      // Links the row to its transmitter; GetCurrentTxm reads it back from here.
      txmRow.UserData = txm;
      int i = (int)fgTransmittersColNamesEnum.ConnectedImage;
      // Each i++ advances one column in enum order, so after BaudRate i equals PortState (7),
      // which is passed on to GetComPortState.
      fgTransmitters.SetCellImage(txmRow.Index, i++, imglMisc.Images[imageIndex]);
      fgTransmitters.SetData(txmRow.Index, i++, txm.Title);
      fgTransmitters.SetData(txmRow.Index, i++, txm.TxmTypeDisplayName);
      fgTransmitters.SetData(txmRow.Index, i++, txm.Protocols.Active.Name);
      fgTransmitters.SetData(txmRow.Index, i++, txm.ComAddress);
      fgTransmitters.SetData(txmRow.Index, i++, txm.ComPort);
      fgTransmitters.SetData(txmRow.Index, i++, txm.BaudRate);
      GetComPortState(txm, txmRow.Index, i);
      // Columns are resized after every row, so a full refresh resizes once per transmitter.
      fgTransmitters.AutoSizeCols();
      result = true;
      return result;
    }

    /// <summary>
    /// Writes a text and an icon describing the transmitter's COM port into the given cell; returns
    /// false only for a null transmitter.
    /// </summary>
    private bool GetComPortState(IWSD9Transmitter txm, int rowIndex, int colIndex)
    {
      string portState = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeycomStateUnknown);
      Image image = Properties.Resources.error;
      if (txm == null)
        return false;
      bool result = false;
      // Refreshes the global port list on every call, so a full grid refresh rescans once per row.
      WinSD9Globals.ComPorts.CheckPorts();
      WSD9ComPort port = new WSD9ComPort(txm.ComPort);
      // Checks run in priority order: simulation mode wins regardless of ports, then no ports at
      // all, then the transmitter's port being listed; any other case is reported as cable not
      // connected.
      if (WinSD9Globals.Settings.Simulation)
      {
        portState = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeycomStateSimulation);
        image = Properties.Resources.warning;
      }
      else if (WinSD9Globals.ComPorts.Count == 0)
      {
        portState = WinSD9Globals.Localizer.GetText(HSecTransmitters, HKeycomNoPortFound);
        image = Properties.Resources.error;
      }
      else if (WinSD9Globals.ComPorts.Contains(port))
      {
        portState = WinSD9Globals.Localizer.GetText(HSecTransmitters, HKeycomPortReady);
        image = Properties.Resources.ok;
      }
      else
      {
        portState = WinSD9Globals.Localizer.GetText(HSecTransmitters, HKeycomCableNotConnected);
        image = Properties.Resources.error;
      }
      fgTransmitters.SetData(rowIndex, colIndex, portState);
      fgTransmitters.SetCellImage(rowIndex, colIndex, image);
      result = true;
      return result;
    }

    private bool NewTransmitter()
    {
      bool result = false;
      Row txmRow;
      // Without any transmitter plug-in types nothing can be created, so the user gets an error
      // box and false is returned.
      if (WinSD9Globals.Transmitters.AvailableTransmitters.Count == 0)
      {
        string text = WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyErrTxtNoTxmPlugIn);
        HtmlMessageBox msgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
        msgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
        msgBox.Show(this,
          text,
          Application.ProductName,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return result;
      }//end if
      mTxm = WinSD9Globals.Transmitters.CreateInstance(WinSD9CreateType.NewTxm);
      // A null instance returns false without any message.
      if (mTxm != null)
      {
        mTxm.Load();
        // The new transmitter shares the global com server and the program's settings, as
        // WSD9Transmitters hands them to every loaded transmitter.
        mTxm.ComServer = WinSD9Globals.Transmitters.ComServer;
        mTxm.Settings = WinSD9Globals.Settings;
        // Defaults to the first detected port, otherwise to COM1.
        if (WinSD9Globals.ComPorts.Count > 0)
          mTxm.ComPort = WinSD9Globals.ComPorts[0].PortName;
        else
          mTxm.ComPort = "COM1";
        mTxm.BaudRate = mTxm.BaudRates.Default;
        // Title is the type display name plus the count of existing transmitters of the same
        // runtime type plus one; with two existing transmitters of that type and display name "X"
        // it becomes "X3".
        int TxmTitleIndex = mTxms.GetTransmitterCount(mTxm.GetType().FullName) + 1;
        mTxm.Title = string.Format("{0}{1:D}", mTxm.TxmTypeDisplayName, TxmTitleIndex);
        mTxm.ComAddress = 1;
        TxmEditor txmEditor = new TxmEditor(mAccess, mTxm, TxmEditor.TxmEditorModeEnum.AddNew);
        txmEditor.StartPosition = FormStartPosition.CenterParent;
        // The editor is modal; it is hidden so its DialogResult can be read before it is closed
        // further down.
        txmEditor.ShowDialog(this);
        txmEditor.Hide();
        if (txmEditor.DialogResult == DialogResult.OK)
        {
          // Detaching before attaching keeps the handlers from being attached twice if the editor
          // already attached them.
          mAccess.DetachTxmEventHandlers(txmEditor.Transmitter);
          mAccess.AttachTxmEventHandlers(txmEditor.Transmitter);
          mTxms.Add(txmEditor.Transmitter);
          // Reindex renumbers the collection, so the new transmitter's Index is valid before it
          // becomes the active ID.
          mTxms.Reindex();
          mTxms.ActiveTransmitterID = txmEditor.Transmitter.Index;
          // The new row is appended and selected because ShowTransmitter fills the current row.
          txmRow = fgTransmitters.Rows.Add();
          fgTransmitters.Row = txmRow.Index;
          ShowTransmitter(txmEditor.Transmitter);
        }
        txmEditor.Close();
        // True whenever an instance was created, even when the editor was cancelled.
        result = true;
      }//end if
      return result;
    }//end NewTransmitter

    private bool DeleteTransmitter()
    {
      bool result = false;
      IWSD9Transmitter txm = GetCurrentTxm();
      if (txm == null)
        return result;
      string question = string.Format(
        WinSD9Globals.Localizer.GetText(HSecTransmitters, HkeyTextDeleteTxm),
        txm.Title);
      // Show confirmation
      HtmlMessageBox msgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
      msgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
      
      DialogResult dialogResult = msgBox.Show(this,
        question,
        Application.ProductName,
        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
      // No and Cancel both abort without changes.
      if(dialogResult != DialogResult.Yes)
        return false;
      if (txm != null)
      {
        // Event handlers are detached before the transmitter leaves the collection.
        mAccess.DetachTxmEventHandlers(txm);
        int curtRow = fgTransmitters.Row;
        mTxms.Remove(txm);
        fgTransmitters.Rows.Remove(curtRow);
        // Picks the row to select after removal: the same index if a row still exists there (the
        // next transmitter moved up), otherwise step back. With rows 1 to 3 and row 3 deleted, the
        // count drops to 3, so row 3 fails and row 2 is selected. Deleting the only row ends with
        // curtRow 0 and nothing selected.
        bool skipLoop = true;
        while (skipLoop)
        {
          if (fgTransmitters.Rows.Count > curtRow)
          {
            fgTransmitters.Row = curtRow;
            skipLoop = false;
          }
          else
            curtRow--;
          if (curtRow < 1)
            skipLoop = false;
        }//end while
        if (curtRow > 0)
        {
          // Renumbers indexes from 0 so that each row still equals Index plus one; this runs only
          // while data rows remain.
          int txmIndex = 0;
          foreach (IWSD9Transmitter t in mTxms)
            t.Index = txmIndex++;
          txm = GetCurrentTxm();
          // The newly selected transmitter becomes the active one.
          txm.Active = true;
        }//end if
        fgTransmitters.AutoSizeCols();
        result = true;
      }//end if
      return result;
    }//end DeleteTransmitter

    private bool EditTransmitter()
    {
      bool result = false;
      IWSD9Transmitter txm = GetCurrentTxm();
      if (txm != null)
      {
        // Uses the editor's constructor for an existing transmitter.
        TxmEditor txmEditor = new TxmEditor(mAccess, txm);
        txmEditor.StartPosition = FormStartPosition.CenterParent;
        txmEditor.ShowDialog(this);
        txmEditor.Hide();
        if (txmEditor.DialogResult == DialogResult.OK)
        {
          // A type change makes the editor return a new transmitter object; the old one is found
          // in the global collection by the edited index, detached and replaced at the same
          // position.
          if (txmEditor.TransmitterTypeChanged)
          {
            IWSD9Transmitter txmTemp = WinSD9Globals.Transmitters.GetTransmitter(txmEditor.TransmitterIndex);
            if (txmTemp != null)
            {
              mAccess.DetachTxmEventHandlers(txmTemp);
              WinSD9Globals.Transmitters.Remove(txmTemp);
              if (WinSD9Globals.Transmitters.Count == 0)
                WinSD9Globals.Transmitters.Add(txmEditor.Transmitter);
              else
                WinSD9Globals.Transmitters.Insert(txmEditor.TransmitterIndex, txmEditor.Transmitter);
              // reset txm index of IWSD9Transmitter
              txmEditor.Transmitter.Index = txmEditor.TransmitterIndex;
              // set active transmitter
              WinSD9Globals.Transmitters.ActiveTransmitterID =
                txmEditor.Transmitter.Index;
            }
          }
          // Redraws the selected row, which also stores the editor's transmitter object in the
          // row's UserData.
          ShowTransmitter(txmEditor.Transmitter);
        }//end if dialogresult
        txmEditor.Dispose();
        result = true;
      }//end if
      return result;
    }//edit EditTransmitter

    private void EditTransmitterName(C1.Win.C1FlexGrid.HitTestInfo info)
    {
      // The transmitter comes from the selected row while editing starts in the clicked cell;
      // SaveTransmitterName later uses the remembered transmitter.
      CurrentTransmitter = GetCurrentTxm();
      if (CurrentTransmitter != null)
      {
        fgTransmitters.StartEditing(info.Row, info.Column);
      }
    }//end EditTransmitterName

    // save and update the displayed transmitter name
    private bool SaveTransmitterName(C1.Win.C1FlexGrid.RowColEventArgs e)
    {
      
      bool result = false;
      try
      {
        // ToString throws on an empty cell; the catch turns that into false.
        string name = fgTransmitters[e.Row, e.Col].ToString();
        // Only a non-empty name that differs from the title (case-sensitive, in the current
        // culture) is saved; it is trimmed afterwards, so "A " against the title "A" counts as
        // different and stores "A".
        if ((CurrentTransmitter != null) &&
          (!string.IsNullOrEmpty(name)) &&
          (!CurrentTransmitter.Title.Equals(name, StringComparison.CurrentCulture)))
        {
          CurrentTransmitter.Title = name.Trim();
          result = true;
        }
      }
      catch { result = false; }
      
      
      // The row is always redrawn, so a rejected edit shows the stored title again.
      if (CurrentTransmitter != null)
        ShowTransmitter(CurrentTransmitter);
      return result;
    }//end SaveTransmitterName

    private IWSD9Transmitter GetCurrentTxm()
    {
      IWSD9Transmitter txm = null;
      // Row 0 is the caption row and never holds a transmitter; the as-cast returns null for rows
      // without a transmitter.
      if (fgTransmitters.Row >= 1)
      {
        try { txm = fgTransmitters.Rows[fgTransmitters.Row].UserData as IWSD9Transmitter; }
        catch { }
      }
      return txm;
    }//end GetCurrtTxm

    private bool ConnectTransmitter()
    {
      bool result = false;
      mTxm = GetCurrentTxm();
      if (mTxm != null)
      {
        mConnecting = true;
        // Toolbar and grid stay disabled until OnAutoConnectComplete re-enables them.
        toolbarPanel.Enabled = false;
        fgTransmitters.Enabled = false;
        // Returns AutoConnect's result; completion is reported through the callback.
        result = mTxm.AutoConnect(
          WinSD9Globals.ComPorts,
          OnAutoConnectComplete);
      }
      return result;
    }//end ConnectTransmitter

    private void OnAutoConnectComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      // reset connecting state
      mConnecting = false;
      toolbarPanel.Enabled = true;
      fgTransmitters.Enabled = true;
      // show result message
      string text = string.Empty;
      HtmlMessageBox msgBox = new HtmlMessageBox(WinSD9Globals.MessageBoxButtonNames);
      msgBox.VisualStyle = WinSD9Globals.Settings.UIVisualStyle;
      // On success the message shows the title, port and baud rate now stored on the transmitter
      // being connected.
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        text = string.Format(
          WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrTxmConnected),
          mTxm.Title, mTxm.ComPort, mTxm.BaudRate);
        msgBox.Show(this,
          text,
          Application.ProductName,
          MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
      {
        text = WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrTxmNotConnected);
        msgBox.Show(this,
        text,
        Application.ProductName,
        MessageBoxButtons.OK, MessageBoxIcon.Error);
      }//end if
      // refresh grid
      for (int rowIndex = 1; rowIndex < fgTransmitters.Rows.Count; rowIndex++)
      {
        mTxm = fgTransmitters.Rows[rowIndex].UserData as IWSD9Transmitter;
        if (mTxm.Connected)
        {
          fgTransmitters.SetCellImage(rowIndex, 0, Properties.Resources.connect);
        }
        else
        {
          fgTransmitters.SetCellImage(rowIndex, 0, Properties.Resources.connectNot);
        }
        fgTransmitters.SetData(rowIndex, 1, mTxm.Title);
        fgTransmitters.SetData(rowIndex, 2, mTxm.TxmTypeDisplayName);
        fgTransmitters.SetData(rowIndex, 3, mTxm.Protocols.Active.Name);
        fgTransmitters.SetData(rowIndex, 4, mTxm.ComAddress);
        fgTransmitters.SetData(rowIndex, 5, mTxm.ComPort);
        fgTransmitters.SetData(rowIndex, 6, mTxm.BaudRate);
      }
    }//end OnAutoConnectComplete

    /*---EVENT-HANDLING-------------------------------------------------*/

    private void butNewTxm_Click(object sender, EventArgs e)
    {
      // Focus goes to the grid before each action so the selected row stays visible as the target.
      fgTransmitters.Focus();
      NewTransmitter();
      // The first transmitter added enables the buttons that need one, as ShowTransmitters does.
      butConnectTxm.Enabled = butDeleteTxm.Enabled = butEditTxm.Enabled = mTxms.Count > 0;
      ShowTransmitterCount(mTxms);
    }

    private void butEditTxm_Click(object sender, EventArgs e)
    {
      fgTransmitters.Focus();
      EditTransmitter();
    }

    private void butDeleteTxm_Click(object sender, EventArgs e)
    {
      fgTransmitters.Focus();
      DeleteTransmitter();
      // The status bar count is refreshed after a possible removal.
      ShowTransmitterCount(mTxms);
    }

    private void butConnectTxm_Click(object sender, EventArgs e)
    {
      fgTransmitters.Focus();
      ConnectTransmitter();
      ShowTransmitterCount(mTxms);
    }

    private void fgTransmitters_BeforeDoubleClick(object sender, BeforeMouseDownEventArgs e)
    {
      HitTestInfo info = fgTransmitters.HitTest(e.X, e.Y);
      // Row 0 is the caption row; double-clicking it or outside any row does nothing.
      if (info.Row > 0)
      {
        // Double-clicking the Title column starts an inline rename; any other data cell opens the
        // full editor.
        if (info.Column == (int)fgTransmittersColNamesEnum.Title)
        {
          EditTransmitterName(info);
          return;
        }
        EditTransmitter();
      }
    }

    private void fgTransmitters_AfterEdit(object sender, RowColEventArgs e)
    {
      // Treats every completed cell edit as a title change.
      SaveTransmitterName(e);
    }

    /*---DESIGNER-------------------------------------------------------*/
    protected override void Dispose(bool disposing)
    {
      // Disposes designer-owned components such as imglMisc before the base form.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-generated layout. The grid's selection mode and column setup set here are replaced
    /// by TransmittersGridInit, and the image list order must match picTxmConnected and
    /// picTxmNotConnected.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxmManager));
      this.imglMisc = new System.Windows.Forms.ImageList(this.components);
      this.formStatusBar = new C1.Win.C1Ribbon.C1StatusBar();
      this.formSizer = new C1.Win.C1Sizer.C1Sizer();
      this.toolbarPanel = new C1.Win.C1InputPanel.C1InputPanel();
      this.butNewTxm = new C1.Win.C1InputPanel.InputButton();
      this.butEditTxm = new C1.Win.C1InputPanel.InputButton();
      this.butDeleteTxm = new C1.Win.C1InputPanel.InputButton();
      this.butConnectTxm = new C1.Win.C1InputPanel.InputButton();
      this.fgTransmitters = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.txmInfoButton = new C1.Win.C1Ribbon.RibbonButton();
      ((System.ComponentModel.ISupportInitialize)(this.formStatusBar)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
      this.formSizer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.toolbarPanel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fgTransmitters)).BeginInit();
      this.SuspendLayout();
      // 
      // imglMisc
      // 
      this.imglMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglMisc.ImageStream")));
      this.imglMisc.TransparentColor = System.Drawing.Color.Transparent;
      this.imglMisc.Images.SetKeyName(0, "connect.png");
      this.imglMisc.Images.SetKeyName(1, "connectNot.png");
      // 
      // formStatusBar
      // 
      this.formStatusBar.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
      this.formStatusBar.CapturedElement = null;
      this.formStatusBar.HandleElementFocus = false;
      this.formStatusBar.LeftPaneItems.Add(this.txmInfoButton);
      this.formStatusBar.Location = new System.Drawing.Point(0, 304);
      this.formStatusBar.Name = "formStatusBar";
      this.formStatusBar.Size = new System.Drawing.Size(649, 22);
      // 
      // formSizer
      // 
      this.formSizer.Controls.Add(this.toolbarPanel);
      this.formSizer.Controls.Add(this.fgTransmitters);
      this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.formSizer.GridDefinition = "9.86842105263158:False:True;86.1842105263158:False:False;\t98.7673343605547:False:False;";
      this.formSizer.Location = new System.Drawing.Point(0, 0);
      this.formSizer.Name = "formSizer";
      this.formSizer.Size = new System.Drawing.Size(649, 304);
      this.formSizer.TabIndex = 14;
      this.formSizer.Text = "c1Sizer1";
      // 
      // toolbarPanel
      // 
      this.toolbarPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
      this.toolbarPanel.CapturedElement = null;
      this.toolbarPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.toolbarPanel.Items.Add(this.butNewTxm);
      this.toolbarPanel.Items.Add(this.butEditTxm);
      this.toolbarPanel.Items.Add(this.butDeleteTxm);
      this.toolbarPanel.Items.Add(this.butConnectTxm);
      this.toolbarPanel.Location = new System.Drawing.Point(4, 4);
      this.toolbarPanel.Name = "toolbarPanel";
      this.toolbarPanel.Size = new System.Drawing.Size(641, 30);
      this.toolbarPanel.TabIndex = 13;
      // 
      // butNewTxm
      // 
      this.butNewTxm.Break = C1.Win.C1InputPanel.BreakType.None;
      this.butNewTxm.Image = global::WinSD9.Properties.Resources.newDoc;
      this.butNewTxm.Name = "butNewTxm";
      this.butNewTxm.TabStop = false;
      this.butNewTxm.Click += new System.EventHandler(this.butNewTxm_Click);
      // 
      // butEditTxm
      // 
      this.butEditTxm.Break = C1.Win.C1InputPanel.BreakType.None;
      this.butEditTxm.Image = global::WinSD9.Properties.Resources.edit;
      this.butEditTxm.Name = "butEditTxm";
      this.butEditTxm.TabStop = false;
      this.butEditTxm.Click += new System.EventHandler(this.butEditTxm_Click);
      // 
      // butDeleteTxm
      // 
      this.butDeleteTxm.Break = C1.Win.C1InputPanel.BreakType.None;
      this.butDeleteTxm.Image = global::WinSD9.Properties.Resources.cmd_delete;
      this.butDeleteTxm.Name = "butDeleteTxm";
      this.butDeleteTxm.TabStop = false;
      this.butDeleteTxm.Click += new System.EventHandler(this.butDeleteTxm_Click);
      // 
      // butConnectTxm
      // 
      this.butConnectTxm.Break = C1.Win.C1InputPanel.BreakType.None;
      this.butConnectTxm.Image = global::WinSD9.Properties.Resources.connect;
      this.butConnectTxm.Name = "butConnectTxm";
      this.butConnectTxm.TabStop = false;
      this.butConnectTxm.Click += new System.EventHandler(this.butConnectTxm_Click);
      // 
      // fgTransmitters
      // 
      this.fgTransmitters.ColumnInfo = "10,1,0,0,0,95,Columns:";
      this.fgTransmitters.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
      this.fgTransmitters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.fgTransmitters.Location = new System.Drawing.Point(4, 38);
      this.fgTransmitters.Name = "fgTransmitters";
      this.fgTransmitters.Rows.DefaultSize = 19;
      this.fgTransmitters.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
      this.fgTransmitters.Size = new System.Drawing.Size(641, 262);
      this.fgTransmitters.StyleInfo = resources.GetString("fgTransmitters.StyleInfo");
      this.fgTransmitters.TabIndex = 12;
      this.fgTransmitters.BeforeDoubleClick += new C1.Win.C1FlexGrid.BeforeMouseDownEventHandler(this.fgTransmitters_BeforeDoubleClick);
      this.fgTransmitters.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgTransmitters_AfterEdit);
      // 
      // txmInfoButton
      // 
      this.txmInfoButton.Name = "txmInfoButton";
      this.txmInfoButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("txmInfoButton.SmallImage")));
      this.txmInfoButton.Text = "Button";
      // 
      // TxmManager
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
      this.ClientSize = new System.Drawing.Size(649, 326);
      this.Controls.Add(this.formSizer);
      this.Controls.Add(this.formStatusBar);
      this.KeyPreview = true;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(300, 200);
      this.Name = "TxmManager";
      this.ShowInTaskbar = false;
      this.Text = "WSD8TxmEditor";
      this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
      this.VisualStyleChanged += new System.EventHandler(this.Transmitters_VisualStyleChanged);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSDTxmEditor_FormClosing);
      this.Load += new System.EventHandler(this.WSDTxmEditor_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxmManager_KeyDown);
      ((System.ComponentModel.ISupportInitialize)(this.formStatusBar)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
      this.formSizer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.toolbarPanel)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fgTransmitters)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

  }//end class TxmManager
  // TxmManager
}//end namespace WinSD9
