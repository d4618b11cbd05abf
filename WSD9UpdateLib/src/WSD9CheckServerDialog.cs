/*
 * Asks the server, through the given client, whether a newer version exists, behind a small wait
 * dialog. The constructor sets the title and replaces the designer wait text with the one
 * Client.GetText returns for the AutoUpdate section. Shown starts checkTimer, and its first Tick
 * calls Client.IsUpdateAvailable with the client's own UpdateFolder and ExtensionFilter, stores
 * the answer and sets DialogResult to OK, which closes the modal dialog. The caller reads
 * WebVersionInfo afterwards.
 */
using System;
using System.Windows.Forms;
using SolsaVio;
using TelsaVan;
using WSD9UpdateLib.Properties;

namespace WSD9UpdateLib
{
   /// <summary>
   /// Looks in the update folder of the FTP server for a newer version of this software, showing
   /// a wait text meanwhile, and closes itself with the version found in WebVersionInfo.
   /// </summary>
   public class WSD9CheckServerDialog : ChildRibbonForm
   {

      #region M E M B E R
      /// <summary>
      /// Public, so other code can read texts from the same section; together with the key below it
      /// selects the wait text.
      /// </summary>
      public const string HSecAutoUpdate = "AutoUpdate";
      private const string HKeyCheckServerDialogInfo = "msgCheckServerDialogInfo";

      public WSD9FtpClient Client { get; set; }
      public WSD9UpdateInfo VersionInfo { get; set; }

      /// <summary>Our software's version found on the server (the first newer one); null when none is there.</summary>
      public WSD9UpdateInfo WebVersionInfo { get; private set; }

      #endregion

      /// <summary>Constructor.</summary>
      /// <param name="ftpClient">The ftp client.</param>
      /// <param name="currentVersionInfo">The version installed here.</param>
      /// <param name="dialogTitle">The dialog title.</param>
      public WSD9CheckServerDialog(WSD9FtpClient ftpClient, WSD9UpdateInfo currentVersionInfo, string dialogTitle)
      {
         InitializeComponent();
         Client = ftpClient;
         VersionInfo = currentVersionInfo;
         this.Text = dialogTitle;
         // Overrides the designer's default label text, so the shown text depends only on the
         // client's text lookup.
         this.lblInfo.Text = Client.GetText(HSecAutoUpdate, HKeyCheckServerDialogInfo);
      }

      #region E V E N T S  H A N D L E R S

      private void WSD9CheckServerDialog_Load(object sender, EventArgs e)
      {
         ConfigManager.SetWindowTheme(this);
      }

      private void WSD9CheckServerDialog_Shown(object sender, EventArgs e)
      {
         // The check starts once the message loop has painted the dialog.
         checkTimer.Start();
      }

      private void checkTimer_Tick(object sender, EventArgs e)
      {
         // The call blocks until the server answers; then the dialog closes itself with its answer.
         checkTimer.Stop();
         // If this call throws, DialogResult is never set and the dialog stays open with
         // WebVersionInfo unchanged.
         WebVersionInfo = Client.IsUpdateAvailable(Client.UpdateFolder, VersionInfo, Client.ExtensionFilter);
         // Closing always reports OK; whether an update was found is told only by WebVersionInfo.
         this.DialogResult = DialogResult.OK;
      }

      #endregion

      #region D E S I G N E R

      private System.ComponentModel.IContainer components = null;
      private C1.Win.C1Sizer.C1Sizer formSizer;
      private C1.Win.C1InputPanel.C1InputPanel c1InputPanel1;
      private C1.Win.C1InputPanel.InputImage formImage;
      private C1.Win.C1InputPanel.InputLabel lblInfo;
      private System.Windows.Forms.Timer checkTimer;

      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.formSizer = new C1.Win.C1Sizer.C1Sizer();
         this.c1InputPanel1 = new C1.Win.C1InputPanel.C1InputPanel();
         this.formImage = new C1.Win.C1InputPanel.InputImage();
         this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
         this.components = new System.ComponentModel.Container();
         this.checkTimer = new System.Windows.Forms.Timer(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
         this.formSizer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).BeginInit();
         this.SuspendLayout();
         // 
         // formSizer
         // 
         this.formSizer.Controls.Add(this.c1InputPanel1);
         this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.formSizer.GridDefinition = "93.1034482758621:False:False;\t97.752808988764:False:False;";
         this.formSizer.Location = new System.Drawing.Point(0, 0);
         this.formSizer.Name = "formSizer";
         this.formSizer.Size = new System.Drawing.Size(356, 87);
         this.formSizer.TabIndex = 0;
         this.formSizer.Text = "c1Sizer1";
         // 
         // c1InputPanel1
         // 
         this.c1InputPanel1.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
         this.c1InputPanel1.CapturedElement = null;
         this.c1InputPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
         this.c1InputPanel1.Items.Add(this.formImage);
         this.c1InputPanel1.Items.Add(this.lblInfo);
         this.c1InputPanel1.Location = new System.Drawing.Point(4, 4);
         this.c1InputPanel1.Name = "c1InputPanel1";
         this.c1InputPanel1.Size = new System.Drawing.Size(348, 79);
         this.c1InputPanel1.TabIndex = 0;
         // 
         // formImage
         // 
         this.formImage.Break = C1.Win.C1InputPanel.BreakType.None;
         this.formImage.Image = Resources.update64x64;
         this.formImage.Name = "formImage";
         // 
         // lblInfo
         // 
         this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.lblInfo.Height = 64;
         this.lblInfo.Name = "lblInfo";
         this.lblInfo.Text = "Looking for updates...";
         this.lblInfo.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
         this.lblInfo.Width = 260;
         // 
         // checkTimer
         // 
         this.checkTimer.Interval = 200;
         this.checkTimer.Tick += new System.EventHandler(this.checkTimer_Tick);
         // 
         // WSD9CheckServerDialog
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(356, 87);
         this.Controls.Add(this.formSizer);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "WSD9CheckServerDialog";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "WSD9CheckServerDialog";
         this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
         this.Load += new System.EventHandler(this.WSD9CheckServerDialog_Load);
         this.Shown += new System.EventHandler(this.WSD9CheckServerDialog_Shown);
         ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
         this.formSizer.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).EndInit();
         this.ResumeLayout(false);
      }

      #endregion

   }
}
