/*
 * Shows one communication history entry in a read-only two-column grid, with localized row titles
 * in column 0 and the entry's values in column 1, plus buttons to copy the grid text or close. The
 * constructor builds the controls, stores the entry, localizes the texts, then fills rows 1 to 11.
 * On Load the saved window position is restored, the theme and the thread culture are set from
 * settings, and the texts are localized again. Closing saves the window position, and because
 * KeyPreview is on, every key pressed on the form goes to the help manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Text;
using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using C1.Win.C1Input;
using C1.Win.C1Command;
using C1.Win.C1Chart;
using C1.Win.C1Ribbon;

namespace WinSD9
   {
   public class TxmComHistoryDetails : TelsaVan.ChildRibbonForm
      {
      #region Constants
      /// <summary>
      /// Localizer section for this form's own texts: the title, the grid captions and the
      /// clipboard message.
      /// </summary>
      private const string HSecTxmComHistoryDeatils = "TxmComHistoryDetails";
      private const string HkeyFormTitle              = "FormTitle";
      private const string HkeyFgHistoryCol0          = "fgHistoryCol0";
      private const string HkeyFgHistoryCol1          = "fgHistoryCol1";
      /// <summary>
      /// SetLanguage builds these row keys itself as fgRowTitle followed by the row number, so row
      /// 3 reads the key fgRowTitle3.
      /// </summary>
      private const string HkeyFgRowTitle1            = "fgRowTitle1";
      private const string HkeyFgRowTitle2            = "fgRowTitle2";
      private const string HkeyFgRowTitle3            = "fgRowTitle3";
      private const string HkeyFgRowTitle4            = "fgRowTitle4";
      private const string HkeyFgRowTitle5            = "fgRowTitle5";
      private const string HkeyFgRowTitle6            = "fgRowTitle6";
      private const string HkeyFgRowTitle7            = "fgRowTitle7";
      private const string HkeyFgRowTitle8            = "fgRowTitle8";
      private const string HkeyFgRowTitle9            = "fgRowTitle9";
      private const string HkeyFgRowTitle10           = "fgRowTitle10";
      private const string HkeyMsgCopiedToClipboard   = "msgCopiedToClipboard";

      /// <summary>
      /// Localizer section whose keys GetComError uses to turn an error enum value into display
      /// text.
      /// </summary>
      private const string HSecTxmComHistory = "TxmComHistory";
      private const string HkeyComErrNone            = "ComErrNone";            //0: no error
      private const string HkeyComErrNotDefinedItem  = "ComErrNotDefinedItem";  //1: Not Defined Item
      private const string HkeyComErrDataLength      = "ComErrDataLength";      //2: Data length
      private const string HkeyComErrComAddress      = "ComErrComAddress";      //3: Com address
      private const string HkeyComErrCommand         = "ComErrCommand";         //4: Command
      private const string HkeyComErrSendTimeOut     = "ComErrSendTimeOut";     //6: Send Timeout
      private const string HkeyComErrPort            = "ComErrPort";            //5: Port Error
      private const string HkeyComErrReceiveTimeOut  = "ComErrReceiveTimeOut";  //7: Receive Timeout
      private const string HkeyComErrShortTxmAnswer  = "ComErrShortTxmAnswer";  //8: Short Answer from Measurement System
      private const string HkeyComErrTxmBusy         = "ComErrTxmBusy";         //9: Measurement System busy
      private const string HkeyComErrUnknown         = "ComErrUnknown";         //(Other errors)
      private const string HkeyComErrParity          = "ComErrParity";          //14: Parity Error

      public const string HKeyHelpMain               = "HelpMain";
      #endregion

      //******************************************************************************************
      #region Private Data
      private TelsaVan.WSD9ComHistoryEntry mHistoryElement = null;

      /// <summary>
      /// Designer container; Dispose releases it together with the form.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private C1.Win.C1Sizer.C1Sizer c1Sizer1;
      private C1.Win.C1FlexGrid.C1FlexGrid fgHistory;
      private C1.Win.C1Input.C1Button butOK;
      private C1.Win.C1Input.C1Button butCopy;
      #endregion

      //******************************************************************************************
      #region Constructor
      public TxmComHistoryDetails(TelsaVan.WSD9ComHistoryEntry HistoryElement)
         {
         // Must run first, because it creates fgHistory with 12 rows and the following calls write
         // into rows 0 to 11.
         InitializeComponent();

         mHistoryElement = HistoryElement;
         this.BackColor  = SystemColors.Control;
         // Fills the column 0 titles before UpdateHistoryElement fills the values in column 1.
         SetLanguage();
         UpdateHistoryElement(mHistoryElement);
         }

      //******************************************************************************************
      private void TxmComHistoryDetails_FormClosing(object sender, FormClosingEventArgs e)
         {
         // Saving here covers closing by the OK button as well as by the window frame.
         WinSD9Globals.Settings.SaveWindowPosition(this);
         }

      //******************************************************************************************
      private void TxmComHistoryDetails_Load(object sender, EventArgs e)
         {
         // Load runs after the constructor, so ChangeTheme redoes the localization under the
         // culture taken from settings.
         WinSD9Globals.Settings.LoadWindowPosition(this);
         ChangeTheme();
         }

      //******************************************************************************************
      private void TxmComHistoryDetails_KeyDown(object sender, KeyEventArgs e)
         {
         // KeyPreview lets the form see keys before the focused control does, so help opens even
         // while the grid has focus.
         WinSD9Globals.HelpManager.ShowHelp(this, e);  
         }

      #endregion

      //******************************************************************************************
      #region Public Methods

      public void UpdateHistoryElement(TelsaVan.WSD9ComHistoryEntry HistoryElement)
         {
         // ToString uses the thread culture in effect at the time of the call; the constructor's
         // call runs before Load sets the culture.
         fgHistory.SetData(1, 1, HistoryElement.DateTimeStamp.ToString());
         fgHistory.SetData(2, 1, HistoryElement.ComSettings);
         fgHistory.SetData(3, 1, HistoryElement.Protocol.Name);
         fgHistory.SetData(4, 1, GetComError(HistoryElement.Error));
         // F with no precision uses the culture's decimal digits, so 1.5 becomes "1.50 s" in a
         // culture that shows two decimals.
         fgHistory.SetData(5, 1, String.Format("{0:F} s", HistoryElement.ReceiveTimeout ));
         // Control characters in the raw strings are shown as readable tags; the Data rows are
         // shown as they are.
         fgHistory.SetData(6, 1, Filter(HistoryElement.CmdString));
         fgHistory.SetData(7, 1, HistoryElement.CmdData);
         fgHistory.SetData(8, 1, Filter(HistoryElement.AnswString));
         fgHistory.SetData(9, 1, HistoryElement.AnswData);
         fgHistory.SetData(10, 1, Filter(HistoryElement.InBufferContent));


         // F0 rounds to whole milliseconds, so 12.6 ms is shown as "13 ms".
         fgHistory.SetData(11, 1, String.Format("{0:F0} ms", HistoryElement.Time.TotalMilliseconds ));
         // Sizes the title column to its text; ExtendLastCol lets the value column take the
         // remaining width.
         fgHistory.AutoSizeCol(0);
         }

      //******************************************************************************************
      private string Filter(string source)
         {
         // The replacements run in sequence, and because none of the tags contain control
         // characters, a later replacement never alters an earlier tag; "\x01AB\r\n" becomes
         // "[START]AB[END][LF]".
         return source.Replace("\n", "[LF]").Replace("\r", "[END]").Replace("\x01", "[START]").Replace("\t", "[TAB]");
         }
      #endregion
      
      //******************************************************************************************
      #region Private Methods
      private void SetLanguage()
         {
         //Localize texts of buttons
         butCopy.Text = WinSD9Globals.Localizer.GetText( "Application", "butCopy");
         // The button named OK is labeled with the Close text.
         butOK.Text   = WinSD9Globals.Localizer.GetText("Application", "butClose");


         this.Text = WinSD9Globals.Localizer.GetText(HSecTxmComHistoryDeatils, HkeyFormTitle);

         string key = string.Empty;

         fgHistory.Cols[0].Caption = WinSD9Globals.Localizer.GetText(HkeyFgHistoryCol0);
         fgHistory.Cols[1].Caption = WinSD9Globals.Localizer.GetText(HkeyFgHistoryCol1);

         // Each row is made two pixels taller than the icon, so an icon 16 pixels high gives rows
         // of 18.
         int height = WinSD9.Properties.Resources.PropertiesHS.Height;

         // Covers rows 1 to 11, the same rows that UpdateHistoryElement fills; row 0 stays the
         // header.
         for (int i = 1; i <= 11; i++)
            {
            key             = String.Format("fgRowTitle{0:D}", i);
            fgHistory.SetCellImage(i, 0, WinSD9.Properties.Resources.PropertiesHS);
            fgHistory.SetData(i, 0, WinSD9Globals.Localizer.GetText(key));
            fgHistory.Rows[i].Height = height + 2;
            }
         }
      //*******************************************************************************************
      string GetComError(TelsaVan.WSD9ComHistoryEntry.ComErrorEnum comError)
         {
         // This default is kept for any enum value that no case below matches.
         string returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrUnknown);

         switch (comError)
            {
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok:                  returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrNone); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.NotDefinedItem:      returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrNotDefinedItem); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.DataLength:          returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrDataLength); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.ComAddress:          returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrComAddress); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Command:             returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrCommand); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.PortError :         returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrPort); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.SendTimeOut:         returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrSendTimeOut); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut:      returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrReceiveTimeOut); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer:      returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrShortTxmAnswer); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.TxmBusy:             returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrTxmBusy); break;
            case TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.ParityError :       returnValue = WinSD9Globals.Localizer.GetText(HSecTxmComHistory, HkeyComErrParity); break;
            }
         return returnValue;
         }
      //*******************************************************************************************
      private void ChangeTheme()
         {
         WinSD9Globals.Settings.SetWindowTheme(this);

         // This culture is the one used by later date and number formatting, such as in
         // UpdateHistoryElement.
         System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(WinSD9Globals.Settings.UICultureName);

         // Run again so that the texts follow the theme and culture just applied.
         SetLanguage();
         }
      #endregion

      private void butCopy_Click(object sender, EventArgs e)
         {
         string content = TelsaVan.WSD9Utility.GetFlexGridContent(fgHistory);

         if (content != null)                               //could only happen, if grid is empty
            {
            // The text copied is the grid content as returned by the utility, titles and values
            // together.
            Clipboard.SetDataObject(content);
            new SolsaVio.HtmlMessageBox().Show(this, WinSD9Globals.Localizer.GetText(HSecTxmComHistoryDeatils, HkeyMsgCopiedToClipboard), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

         }

      private void butOK_Click(object sender, EventArgs e)
         {
         // When the form is shown modally, setting DialogResult closes it, which raises
         // FormClosing and saves the position.
         base.DialogResult = DialogResult.OK;
         }

      //******************************************************************************************
      #region Windows Form Designer generated code
      protected override void Dispose(bool disposing)
         {
         // components may still be null if the designer added no components to it.
         if (disposing && (components != null))
            {
            components.Dispose();
            }
         base.Dispose(disposing);
         }

      /// <summary>
      /// Designer setup: the grid is set to 12 rows, which matches the header plus the 11 data rows
      /// that the other methods index, and editing and dragging are switched off so the data can
      /// only be viewed.
      /// </summary>
      private void InitializeComponent()
         {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxmComHistoryDetails));
         this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
         this.fgHistory = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.butCopy = new C1.Win.C1Input.C1Button();
         this.butOK = new C1.Win.C1Input.C1Button();
         ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).BeginInit();
         this.c1Sizer1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgHistory)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.butCopy)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
         this.SuspendLayout();
         // 
         // c1Sizer1
         // 
         this.c1Sizer1.BackColor = System.Drawing.SystemColors.Control;
         this.c1Sizer1.Controls.Add(this.butOK);
         this.c1Sizer1.Controls.Add(this.butCopy);
         this.c1Sizer1.Controls.Add(this.fgHistory);
         this.c1Sizer1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.c1Sizer1.GridDefinition = "86.2745098039216:False:False;9.01960784313725:False:True;\t58.3959899749373:False:False;18.796992481203:False:True;18.796992481203:False:True;";
         this.c1Sizer1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.c1Sizer1.Location = new System.Drawing.Point(0, 0);
         this.c1Sizer1.Name = "c1Sizer1";
         this.c1Sizer1.Size = new System.Drawing.Size(399, 255);
         this.c1Sizer1.TabIndex = 17;
         this.c1Sizer1.TabStop = false;
         // 
         // fgHistory
         // 
         this.fgHistory.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.fgHistory.AllowEditing = false;
         this.fgHistory.ColumnInfo = resources.GetString("fgHistory.ColumnInfo");
         this.fgHistory.ExtendLastCol = true;
         this.fgHistory.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
         this.fgHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgHistory.Location = new System.Drawing.Point(4, 4);
         this.fgHistory.Name = "fgHistory";
         this.fgHistory.Rows.Count = 12;
         this.fgHistory.Rows.DefaultSize = 17;
         this.fgHistory.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
         this.fgHistory.Size = new System.Drawing.Size(391, 220);
         this.fgHistory.StyleInfo = resources.GetString("fgHistory.StyleInfo");
         this.fgHistory.TabIndex = 14;
         // 
         // butCopy
         // 
         this.butCopy.Location = new System.Drawing.Point(241, 228);
         this.butCopy.Name = "butCopy";
         this.butCopy.Size = new System.Drawing.Size(75, 23);
         this.butCopy.TabIndex = 20;
         this.butCopy.Text = "Copy";
         this.butCopy.UseVisualStyleBackColor = true;
         this.butCopy.Click += new System.EventHandler(this.butCopy_Click);
         // 
         // butOK
         // 
         this.butOK.Location = new System.Drawing.Point(320, 228);
         this.butOK.Name = "butOK";
         this.butOK.Size = new System.Drawing.Size(75, 23);
         this.butOK.TabIndex = 21;
         this.butOK.Text = "OK";
         this.butOK.UseVisualStyleBackColor = true;
         this.butOK.Click += new System.EventHandler(this.butOK_Click);
         // 
         // TxmComHistoryDetails
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
         this.ClientSize = new System.Drawing.Size(399, 255);
         this.Controls.Add(this.c1Sizer1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
         this.KeyPreview = true;
         this.Name = "TxmComHistoryDetails";
         this.Text = "TxmComHistoryDetails";
         this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TxmComHistoryDetails_FormClosing);
         this.Load += new System.EventHandler(this.TxmComHistoryDetails_Load);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxmComHistoryDetails_KeyDown);
         ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).EndInit();
         this.c1Sizer1.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgHistory)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.butCopy)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
         this.ResumeLayout(false);
         }
      #endregion

      }
   }
