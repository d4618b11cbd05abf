/*
 * Downloads one update file through the FTP client while showing size, speed, time left and
 * progress in the dialog and on the taskbar button. The constructor hooks the client's progress
 * and completion events. When the dialog is shown, StartDownload picks and clears the destination
 * folder, builds the source and target paths and starts an asynchronous download. Each progress
 * event and the final completion event feed UpdateForm, which redraws labels and enables buttons
 * for the current DownloadState. Closing during a download is turned into a cancel, and the
 * completion handler then closes the dialog itself with an Abort result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using C1.Win.C1Win7Pack;
using TelsaVan;
using SolsaVio;
using WSD9UpdateLib.Properties;

namespace WSD9UpdateLib
{
   public class WSD9DownloadDialog : ChildRibbonForm
   {

      #region H E L P E R  F U N C T I O N S

      /// <summary>Changes the state of the download dialog.</summary>
      /// <param name="state">The new state of the downloader.</param>
      /// <param name="bytesReceived">The total number of reiceived bytes.</param>
      void UpdateForm(DownloadStatesEnum state, long bytesReceived = 0)
      {
         // One state value drives all labels and which buttons are enabled. Only the Downloading
         // branch uses bytesReceived; it measures speed from StartedAt, which StartDownload sets.
         DateTime now = DateTime.Now;
         double rec = (double)bytesReceived;
         // The unit strings are looked up from the client's text on every call, so a language
         // change shows up at the next progress event.
         string timeUnit = Client.GetText(HSecAutoUpdate, HKeyTimeUnit);
         string speedUnit = Client.GetText(HSecAutoUpdate, HKeySpeedUnit);
         string sizeUnit = Client.GetText(HSecAutoUpdate, HKeySizeUnit);
         switch (state)
         {
            case DownloadStatesEnum.Downloading:
               lblFileInfo.Text = WebVersionInfo.FileName;
               lblTitleInfo.Text = Client.GetText(HSecAutoUpdate, HKeyDownloading);
               this.BytesDownloaded = bytesReceived;
               this.ElapsedTime = now - StartedAt;
               // The first progress event can arrive in the same clock tick as StartedAt, so a
               // zero elapsed time is caught here instead of dividing by zero.
               if (this.ElapsedTime.TotalSeconds > 0)
               {
                  this.Speed = rec / this.ElapsedTime.TotalSeconds;
               }
               else
               {
                  this.Speed = 0.0;
               }
               // Byte counts are shown divided by 1000, so 1,230,000 received of 16,835,000 shows
               // as "1,230 … of 16,835 …", with sizeUnit filled in from the client's text.
               lblSizeInfoValue.Text = string.Format("{0:N0} {1} of {2:N0} {3}", rec / 1000.0, sizeUnit, Client.TotalBytesToReceive / 1000, sizeUnit);
               if (this.Speed > 0)
               {
                  // Time left is the remaining bytes divided by the average speed so far. For
                  // example, 10,000,000 bytes left at 500,000 bytes per second gives 20.
                  double timeLeft = ((double)Client.TotalBytesToReceive - bytesReceived) / this.Speed;
                  lblTimeLeftValue.Text = string.Format("{0:N0} {1}", timeLeft, timeUnit);
               }
               else
               {
                  lblTimeLeftValue.Text = string.Empty;
               }
               lblSpeedValue.Text = string.Format("{0:N0} {1}", this.Speed / 1000.0, speedUnit);
               // This is a whole percentage: 4,000,000 of 16,000,000 gives 25. A value outside the
               // bar's range leaves the bar and taskbar indicator unchanged.
               int progress = (int)(100.0 * bytesReceived / Client.TotalBytesToReceive);
               if (progress >= pbarDownload.Minimum && progress <= pbarDownload.Maximum)
               {
                  pbarDownload.Value = progress;
                  TaskbarButton.ProgressIndicator.Value = progress;
                  TaskbarButton.ProgressIndicator.Show();
               }
               // While bytes are arriving, only Abort can be used, so Install cannot be pressed on
               // a partial file.
               butAbort.Enabled = true;
               butClose.Enabled = false;
               butInstall.Enabled = false;
               break;

            // The bar is set to its maximum whatever the last progress value was.
            case DownloadStatesEnum.Complete:
               lblTitleInfo.Text = Client.GetText(HSecAutoUpdate, HKeyDownloadComplete);
               butAbort.Enabled = false;
               butClose.Enabled = true;
               butInstall.Enabled = true;
               pbarDownload.Value = pbarDownload.Maximum;
               TaskbarButton.ProgressIndicator.Value = TaskbarButton.ProgressIndicator.Maximum;
               TaskbarButton.ProgressIndicator.Show();
               break;

            // Error, Cancelled and Idle clear all figures, hide the taskbar progress and leave
            // only Close enabled. They differ only in the title text.
            case DownloadStatesEnum.Error:
               lblTitleInfo.Text = Client.GetText(HSecAutoUpdate, HKeyServerError);
               lblFileInfo.Text = WebVersionInfo.FileName;
               lblSizeInfoValue.Text = string.Empty;
               lblTimeLeftValue.Text = string.Empty;
               lblSpeedValue.Text = string.Empty;
               pbarDownload.Value = pbarDownload.Minimum;
               TaskbarButton.ProgressIndicator.Value = 0;
               TaskbarButton.ProgressIndicator.Hide();
               butAbort.Enabled = false;
               butClose.Enabled = true;
               butInstall.Enabled = false;
               break;

            case DownloadStatesEnum.Cancelled:
               lblTitleInfo.Text = Client.GetText(HSecAutoUpdate, HKeyCancelledByUser);
               lblFileInfo.Text = WebVersionInfo.FileName;
               lblSizeInfoValue.Text = string.Empty;
               lblTimeLeftValue.Text = string.Empty;
               lblSpeedValue.Text = string.Empty;
               pbarDownload.Value = pbarDownload.Minimum;
               TaskbarButton.ProgressIndicator.Value = 0;
               TaskbarButton.ProgressIndicator.Hide();
               butAbort.Enabled = false;
               butClose.Enabled = true;
               butInstall.Enabled = false;
               break;

            // Idle falls through to here, which is how the Load handler shows the starting screen.
            default:
               lblTitleInfo.Text = Client.GetText(HSecAutoUpdate, HKeyIdle);
               lblFileInfo.Text = WebVersionInfo.FileName;
               lblSizeInfoValue.Text = string.Empty;
               lblTimeLeftValue.Text = string.Empty;
               lblSpeedValue.Text = string.Empty;
               pbarDownload.Value = pbarDownload.Minimum;
               TaskbarButton.ProgressIndicator.Value = 0;
               TaskbarButton.ProgressIndicator.Hide();
               butAbort.Enabled = false;
               butClose.Enabled = true;
               butInstall.Enabled = false;
               break;
         }
      }

      /// <summary>Sets the language.</summary>
      private void SetLanguage()
      {
         // The title stays empty until UpdateForm sets a state message; only the three fixed
         // captions are translated here.
         this.lblTitleInfo.Text = string.Empty;
         this.lblSizeInfoLabel.Text = Client.GetText(HSecAutoUpdate, HKeylblSizeInfoLabel);
         this.lblTimeLeftLabel.Text = Client.GetText(HSecAutoUpdate, HKeylblTimeLeftLabel);
         this.lblSpeedLabel.Text = Client.GetText(HSecAutoUpdate, HKeylblSpeedLabel);
      } // End of SetLanguage.

      /// <summary>Change themes.</summary>
      private void ChangeTheme()
      {
         // The theme is applied first, then the captions are reloaded.
         ConfigManager.SetWindowTheme(this);
         SetLanguage();
      }

      /// <summary>Checks whether a path lies inside the given folder.</summary>
      /// <param name="folder">The folder.</param>
      /// <param name="path">The path to check.</param>
      private static bool IsPathInFolder(string folder, string path)
      {
         // Trailing separators are stripped and exactly one is added back. This makes "C:\dl"
         // match "C:\dl\a.zip" but not "C:\dl2\a.zip" or the folder itself.
         string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       + Path.DirectorySeparatorChar;
         string full = Path.GetFullPath(path);
         // The comparison ignores case because both sides are full paths that Path.GetFullPath has
         // already made absolute.
         return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
      }
      #endregion


      #region M E M B E R 
      /// <summary>
      /// This section name is public and is used for every text lookup in this dialog. Each key
      /// below is looked up under it through Client.GetText.
      /// </summary>
      public const string HSecAutoUpdate = "AutoUpdate";
      private const string HKeylblSizeInfoLabel = "lblSizeInfoLabel";
      private const string HKeylblTimeLeftLabel = "lblTimeLeftLabel";
      private const string HKeylblSpeedLabel = "lblSpeedLabel";
      private const string HKeySelectDestFolder = "msgSelectDestFolder";
      private const string HKeyTimeUnit = "TimeUnit";
      private const string HKeySpeedUnit = "SpeedUnit";
      private const string HKeySizeUnit = "SizeUnit";
      private const string HKeyDownloading = "msgDownloading";
      private const string HKeyDownloadComplete = "msgDownloadComplete";
      private const string HKeyServerError = "msgServerError";
      private const string HKeyCancelledByUser = "msgCancelledByUser";
      private const string HKeyIdle = "msgIdle";
      public WSD9UpdateInfo WebVersionInfo { get; set; }
      /// <summary>
      /// Holds the error from the last completion event, or an exception from the folder cleanup in
      /// StartDownload.
      /// </summary>
      public Exception FtpError { get; set; }
      public DownloadStatesEnum DownloadState { get; private set; }
      public TimeSpan ElapsedTime { get; private set; }
      public DateTime StartedAt { get; private set; }
      public DateTime FinishedAt { get; private set; }
      public double Speed { get; private set; }
      public long BytesDownloaded { get; private set; }
      /// <summary>
      /// Set by FormClosing when a close is requested mid-download. It tells the completion handler
      /// to finish the close after the cancel.
      /// </summary>
      public bool CloseMe { get; set; }
      public C1TaskbarButton TaskbarButton { get; set; }
      public WSD9FtpClient Client { get; set; }

      /// <summary>The states of the downloader.</summary>
      public enum DownloadStatesEnum
      {
         Idle = 0,
         Downloading = 1,
         Complete = 2,
         Error = 3,
         Cancelled = 4,
      }
      #endregion

      /// <summary>Constructor.</summary>
      /// <param name="ftpClient">The ftp client.</param>
      /// <param name="dialogTitle">The dialog title.</param>
      /// <param name="webVersionInfo">The web version info.</param>
      /// <param name="taskbarButton">The taskbar button.</param>
      public WSD9DownloadDialog(WSD9FtpClient ftpClient, WSD9UpdateInfo webVersionInfo, string dialogTitle,
         C1TaskbarButton taskbarButton)
      {
         // These handlers are how the dialog learns about the client's asynchronous download. They
         // must be attached before StartDownload calls DownloadFileAsync.
         InitializeComponent();
         Client = ftpClient;
         WebVersionInfo = webVersionInfo;
         this.Text = dialogTitle;
         TaskbarButton = taskbarButton;
         Client.DownloadFileCompleted += Client_DownloadFileCompleted;
         Client.DownloadProgressChanged += Client_DownloadProgressChanged;
      }

      #region E V E N T S  H A N D L E R S

      void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
      {
         // The current state is passed through unchanged. StartDownload sets Downloading before
         // the transfer starts, so progress events land in the Downloading branch.
         this.UpdateForm(this.DownloadState, e.BytesReceived);
      }

      void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
      {
         // Complete is the default. An error counts only when the transfer was not cancelled, so a
         // user cancel is never reported as a server error.
         this.FtpError = null;
         this.DownloadState = DownloadStatesEnum.Complete;
         if(e.Error != null  && (!e.Cancelled))
         {
            this.DownloadState = DownloadStatesEnum.Error;
            this.FtpError = e.Error;
         }
         else if(e.Cancelled)
         {
            this.DownloadState = DownloadStatesEnum.Cancelled;
         }
         // The non-Downloading branches ignore the byte count, so passing the total here only
         // matters for the signature.
         this.UpdateForm(this.DownloadState, Client.TotalBytesToReceive);
         // This is the second half of a close requested mid-download. The state is reset to Idle
         // first, so FormClosing lets this Close go through instead of cancelling it again.
         if (e.Cancelled && CloseMe)
         {
            this.DownloadState = DownloadStatesEnum.Idle;
            this.CloseMe = false;
            this.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.Close();
         }
      }


      /// <summary>The Load handler.</summary>
      private void WSD9DownloadDialog_Load(object sender, EventArgs e)
      {
         this.ChangeTheme();
         this.DownloadState = DownloadStatesEnum.Idle;
         this.UpdateForm(this.DownloadState);
      }

      private void WSD9DownloadDialog_FormClosing(object sender, FormClosingEventArgs e)
      {
         // The close is held back while a download is running. The download is cancelled, and
         // CloseMe makes the completion handler close the dialog once more.
         if (this.DownloadState == DownloadStatesEnum.Downloading)
         {
            e.Cancel = true;
            Client.CancelAsync();
            this.CloseMe = true;
         }
      }

      private void WSD9DownloadDialog_FormClosed(object sender, FormClosedEventArgs e)
      {
      }

      private void WSD9DownloadDialog_Shown(object sender, EventArgs e)
      {
         // StartDownload returns false when no folder was chosen or the download could not be
         // started. In both cases the dialog closes straight away.
         if(!this.StartDownload())
         {
            this.Close();
         }
      }

      private void butAbort_Click(object sender, EventArgs e)
      {
         if(Client != null)
         {
            // Only a cancel is requested here. CloseMe stays false, so the completion handler
            // shows the Cancelled state and leaves the dialog open.
            Client.CancelAsync();
         }
      }

      private void butInstall_Click(object sender, EventArgs e)
      {
         // Setting DialogResult closes the modal dialog. Install is enabled only in the Complete
         // state, so FormClosing does not block this close.
         this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }

      #endregion

      private bool StartDownload()
      {
          bool result = false;
          CloseMe = false;
          // The folder browser appears only when the client has no folder yet. The choice is
          // stored on the client, so later downloads reuse it without asking.
          if(string.IsNullOrEmpty(this.Client.DownloadFolder))
          {
             FolderBrowserDialog ofd = new FolderBrowserDialog();
             ofd.ShowNewFolderButton = true;
             ofd.Description = Client.GetText(HSecAutoUpdate, HKeySelectDestFolder);
             ofd.ShowDialog(this.Owner);
             this.Client.DownloadFolder = ofd.SelectedPath;
             // A cancelled browser leaves SelectedPath empty, so the method returns false before
             // any state has changed.
             if(string.IsNullOrEmpty(this.Client.DownloadFolder) || !Directory.Exists(Client.DownloadFolder))
             {
                return result;
             }
          }
          try
          {
             // Every file directly in the folder is deleted except the .htm name derived from the
             // client's current download file name; subfolders are left alone. Any exception is
             // kept in FtpError, and the download goes ahead.
             string[] fes = Directory.GetFiles(Client.DownloadFolder);
             string htmlFile = Client.DownloadFullFileName.Replace(".zip", ".htm");
             foreach (string fe in fes)
             {
                if (!fe.Equals(htmlFile, StringComparison.CurrentCultureIgnoreCase))
                {
                   File.Delete(fe);
                }
             }
          }
          catch (Exception exc)
          {
             this.FtpError = exc;
          }
          // Downloading is set before the transfer starts. This makes FormClosing hold back a
          // close and makes progress events use the download layout.
          this.DownloadState = DownloadStatesEnum.Downloading;
          this.StartedAt = DateTime.Now;
          this.FinishedAt = DateTime.Now;
          this.ElapsedTime = TimeSpan.Zero;
          this.BytesDownloaded = 0;
          this.Speed = 0.0;
          this.UpdateForm(DownloadState, 0);

          // The source is the update folder's absolute URI joined to the file name with a slash.
          Uri srcFileName = new Uri(string.Format("{0}/{1}", Client.UpdateFolder.AbsoluteUri, WebVersionInfo.FileName));
          var ext = Path.GetExtension(this.WebVersionInfo.FileName);
          string destFileName = string.Empty;
          // The client's extension is added only when the name lacks it, compared without case.
          // With ".zip", "setup" becomes "setup.zip" and "setup.ZIP" stays as it is.
          if (ext.Equals(Client.ExtensionFilter, StringComparison.CurrentCultureIgnoreCase))
          {
             destFileName = WebVersionInfo.FileName;
          }
          else
          {
             destFileName = string.Format("{0}{1}", WebVersionInfo.FileName, Client.ExtensionFilter);
          }
          string destFullFileName = Path.Combine(Client.DownloadFolder, destFileName);
          try
          {
             // A file name with ".." parts or a rooted path can resolve outside the download
             // folder. For example, "..\x.zip" fails this check and ends in the message box below.
             if (!IsPathInFolder(Client.DownloadFolder, destFullFileName))
             {
                throw new ArgumentException(string.Format("Invalid file name: {0}", WebVersionInfo.FileName));
             }
             // DownloadFullFileName is stored only after the check passes, so the client never
             // receives an out-of-folder target.
             this.Client.DownloadFullFileName = destFullFileName;
             if(!Directory.Exists(Client.DownloadFolder))
             {
                Directory.CreateDirectory(Client.DownloadFolder);
             }
             // Any earlier copy of the same file is removed before the new one is written.
             if(File.Exists(Client.DownloadFullFileName))
             {
                File.Delete(Client.DownloadFullFileName);
             }
             // This call returns at once. The outcome arrives later through the completion event.
             Client.DownloadFileAsync(srcFileName, Client.DownloadFullFileName);
             result = true;
          }
          catch (Exception exc)
          {
             // The error goes into a message box owned by the client's owner window. A false
             // result makes the Shown handler close the dialog.
             HtmlMessageBox hmb = new HtmlMessageBox(Client.GetMsgBoxButtonNames());
             hmb.VisualStyle = Client.VisualStyle;
             hmb.Show(this.Client.Owner, exc.Message, Client.DialogTitle,
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
             result = false;
          }
          return result;
      }

      #region D E S I G N E R

      /// <summary>
      /// Designer container; Dispose disposes it only when it was created.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private C1.Win.C1Sizer.C1Sizer formSizer;
      private C1.Win.C1Input.C1Button butClose;
      private C1.Win.C1Input.C1Button butInstall;
      private C1.Win.C1Input.C1Button butAbort;
      private C1.Win.C1InputPanel.C1InputPanel c1InputPanel1;
      private C1.Win.C1InputPanel.InputImage formImage;
      private C1.Win.C1InputPanel.InputLabel lblTitleInfo;
      private C1.Win.C1InputPanel.InputLabel lblFileInfo;
      private C1.Win.C1InputPanel.InputProgressBar pbarDownload;
      private C1.Win.C1InputPanel.InputLabel inputLabel3;
      private C1.Win.C1InputPanel.InputLabel lblSizeInfoLabel;
      private C1.Win.C1InputPanel.InputLabel lblSizeInfoValue;
      private C1.Win.C1InputPanel.InputLabel lblTimeLeftLabel;
      private C1.Win.C1InputPanel.InputLabel lblTimeLeftValue;
      private C1.Win.C1InputPanel.InputLabel lblSpeedLabel;
      private C1.Win.C1InputPanel.InputLabel lblSpeedValue;

      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // Managed components are released only on an explicit Dispose, not from a finalizer.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// This builds the layout and wires the Load, Shown and FormClosing handlers that drive the
      /// download. Close has DialogResult Cancel and is the CancelButton, so Escape closes with
      /// Cancel when it is enabled, while Install is the AcceptButton.
      /// </summary>
      private void InitializeComponent()
      {
         this.formSizer = new C1.Win.C1Sizer.C1Sizer();
         this.c1InputPanel1 = new C1.Win.C1InputPanel.C1InputPanel();
         this.formImage = new C1.Win.C1InputPanel.InputImage();
         this.lblTitleInfo = new C1.Win.C1InputPanel.InputLabel();
         this.lblFileInfo = new C1.Win.C1InputPanel.InputLabel();
         this.pbarDownload = new C1.Win.C1InputPanel.InputProgressBar();
         this.inputLabel3 = new C1.Win.C1InputPanel.InputLabel();
         this.lblSizeInfoLabel = new C1.Win.C1InputPanel.InputLabel();
         this.lblSizeInfoValue = new C1.Win.C1InputPanel.InputLabel();
         this.lblTimeLeftLabel = new C1.Win.C1InputPanel.InputLabel();
         this.lblTimeLeftValue = new C1.Win.C1InputPanel.InputLabel();
         this.lblSpeedLabel = new C1.Win.C1InputPanel.InputLabel();
         this.lblSpeedValue = new C1.Win.C1InputPanel.InputLabel();
         this.butAbort = new C1.Win.C1Input.C1Button();
         this.butInstall = new C1.Win.C1Input.C1Button();
         this.butClose = new C1.Win.C1Input.C1Button();
         ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
         this.formSizer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.butAbort)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.butInstall)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.butClose)).BeginInit();
         this.SuspendLayout();
         // 
         // formSizer
         // 
         this.formSizer.Controls.Add(this.butClose);
         this.formSizer.Controls.Add(this.butInstall);
         this.formSizer.Controls.Add(this.butAbort);
         this.formSizer.Controls.Add(this.c1InputPanel1);
         this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.formSizer.GridDefinition = "85.3174603174603:False:False;9.92063492063492:False:True;\t24.5283018867925:False:False;23.5849056603774:False:True;23.5849056603774:False:True;23.5849056603774:False:True;";
         this.formSizer.Location = new System.Drawing.Point(0, 0);
         this.formSizer.Name = "formSizer";
         this.formSizer.Size = new System.Drawing.Size(424, 252);
         this.formSizer.TabIndex = 13;
         this.formSizer.Text = "c1Sizer1";
         // 
         // c1InputPanel1
         // 
         this.c1InputPanel1.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
         this.c1InputPanel1.CapturedElement = null;
         this.c1InputPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
         this.c1InputPanel1.Items.Add(this.formImage);
         this.c1InputPanel1.Items.Add(this.lblTitleInfo);
         this.c1InputPanel1.Items.Add(this.lblFileInfo);
         this.c1InputPanel1.Items.Add(this.pbarDownload);
         this.c1InputPanel1.Items.Add(this.inputLabel3);
         this.c1InputPanel1.Items.Add(this.lblSizeInfoLabel);
         this.c1InputPanel1.Items.Add(this.lblSizeInfoValue);
         this.c1InputPanel1.Items.Add(this.lblTimeLeftLabel);
         this.c1InputPanel1.Items.Add(this.lblTimeLeftValue);
         this.c1InputPanel1.Items.Add(this.lblSpeedLabel);
         this.c1InputPanel1.Items.Add(this.lblSpeedValue);
         this.c1InputPanel1.Location = new System.Drawing.Point(4, 4);
         this.c1InputPanel1.Name = "c1InputPanel1";
         this.c1InputPanel1.Size = new System.Drawing.Size(416, 215);
         this.c1InputPanel1.TabIndex = 0;
         // 
         // formImage
         // 
         this.formImage.Break = C1.Win.C1InputPanel.BreakType.None;
         this.formImage.Image = Resources.Download;
         this.formImage.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
         this.formImage.Name = "formImage";
         // 
         // lblTitleInfo
         // 
         this.lblTitleInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.lblTitleInfo.Height = 32;
         this.lblTitleInfo.Name = "lblTitleInfo";
         this.lblTitleInfo.Text = "Downloading...";
         this.lblTitleInfo.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
         this.lblTitleInfo.Width = 353;
         // 
         // lblFileInfo
         // 
         this.lblFileInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.lblFileInfo.Height = 32;
         this.lblFileInfo.Name = "lblFileInfo";
         this.lblFileInfo.Text = "APP verison";
         this.lblFileInfo.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
         this.lblFileInfo.Width = 395;
         // 
         // pbarDownload
         // 
         this.pbarDownload.Name = "pbarDownload";
         this.pbarDownload.Width = 395;
         // 
         // inputLabel3
         // 
         this.inputLabel3.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.inputLabel3.Name = "inputLabel3";
         this.inputLabel3.Text = "     ";
         // 
         // lblSizeInfoLabel
         // 
         this.lblSizeInfoLabel.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
         this.lblSizeInfoLabel.Name = "lblSizeInfoLabel";
         this.lblSizeInfoLabel.Text = "Donwloaded:";
         this.lblSizeInfoLabel.Width = 150;
         // 
         // lblSizeInfoValue
         // 
         this.lblSizeInfoValue.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.lblSizeInfoValue.Name = "lblSizeInfoValue";
         this.lblSizeInfoValue.Text = "1 230 KB of 16 835 KB";
         // 
         // lblTimeLeftLabel
         // 
         this.lblTimeLeftLabel.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
         this.lblTimeLeftLabel.Name = "lblTimeLeftLabel";
         this.lblTimeLeftLabel.Text = "Time left:";
         this.lblTimeLeftLabel.Width = 150;
         // 
         // lblTimeLeftValue
         // 
         this.lblTimeLeftValue.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.lblTimeLeftValue.Name = "lblTimeLeftValue";
         this.lblTimeLeftValue.Text = "15 s";
         // 
         // lblSpeedLabel
         // 
         this.lblSpeedLabel.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
         this.lblSpeedLabel.Name = "lblSpeedLabel";
         this.lblSpeedLabel.Text = "Donwloaded speed:";
         this.lblSpeedLabel.Width = 150;
         // 
         // lblSpeedValue
         // 
         this.lblSpeedValue.Break = C1.Win.C1InputPanel.BreakType.Row;
         this.lblSpeedValue.Name = "lblSpeedValue";
         this.lblSpeedValue.Text = "825 KB/s";
         // 
         // butAbort
         // 
         this.butAbort.Location = new System.Drawing.Point(112, 223);
         this.butAbort.Name = "butAbort";
         this.butAbort.Size = new System.Drawing.Size(100, 25);
         this.butAbort.TabIndex = 1;
         this.butAbort.Text = "Abort";
         this.butAbort.UseVisualStyleBackColor = true;
         this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
         // 
         // butInstall
         // 
         this.butInstall.Location = new System.Drawing.Point(216, 223);
         this.butInstall.Name = "butInstall";
         this.butInstall.Size = new System.Drawing.Size(100, 25);
         this.butInstall.TabIndex = 2;
         this.butInstall.Text = "Install";
         this.butInstall.UseVisualStyleBackColor = true;
         this.butInstall.Click += new System.EventHandler(this.butInstall_Click);
         // 
         // butClose
         // 
         this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.butClose.Location = new System.Drawing.Point(320, 223);
         this.butClose.Name = "butClose";
         this.butClose.Size = new System.Drawing.Size(100, 25);
         this.butClose.TabIndex = 3;
         this.butClose.Text = "Close";
         this.butClose.UseVisualStyleBackColor = true;
         // 
         // WSD9DownloadDialog
         // 
         this.AcceptButton = this.butInstall;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.butClose;
         this.ClientSize = new System.Drawing.Size(424, 252);
         this.Controls.Add(this.formSizer);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "WSD9DownloadDialog";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "WSD9DownloadDialog";
         this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9DownloadDialog_FormClosing);
         this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9DownloadDialog_FormClosed);
         this.Load += new System.EventHandler(this.WSD9DownloadDialog_Load);
         this.Shown += new System.EventHandler(this.WSD9DownloadDialog_Shown);
         ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
         this.formSizer.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.butAbort)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.butInstall)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.butClose)).EndInit();
         this.ResumeLayout(false);
      }

      #endregion

   }
}
