using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;
using C1.Win.C1InputPanel;
using C1.Win.C1Input;

using TelsaVan;
using SolsaVio;

namespace WSD9UpdateLib
	{
	/// <summary>
	/// This dialog is used by WSD 9 to show new updates.
	/// </summary>
	public partial 
		class WSD9UpdateDialog 
		: 
		TelsaVan.ChildRibbonForm
		{
		#region |   Constants   |

		/// <summary>
		/// Section name of the auto update texts.
		/// </summary>
		public const string HSecAutoUpdate = "AutoUpdate";

		/// <summary>
		/// Text key for form title
		/// </summary>
		private const string HKeyformTitle		    = "formTitle";

		/// <summary>
		/// Message to the user when awaiting 'What's New in This Release' 
		/// file from FTP
		/// </summary>
		private const string HKeymsgUpdateInfoPleaseWait= "msgUpdateInfoPleaseWait";

		/// <summary>
		/// Message to the user to take note of error when
		/// retrieving 'What's New in This Release
		/// </summary>
		private const string HKeymsgUpdateInfoError     = "msgUpdateInfoError";

		/// <summary>
		/// Message to the user that new software is available.
		/// </summary>
		private const string HKeymsgNewSoftwareAvailable = "msgNewSoftwareAvailable";

		/// <summary>
		/// Message to the user that destination folder needs to be selected.
		/// </summary>
		private const string HKeymsgSelectDestFolder     = "msgSelectDestFolder";

		#endregion

		#region |   Properties   |

		/// <summary>
		/// Localization object which makes cool multi-language stuff.
		/// </summary>
		public WSD9Localizer Localizer { get; private set; }

		/// <summary>
		/// App settings object, loads and saves XML settings file containing
		/// app-level settings.
		/// </summary>
		public WSD9Settings Settings {get; private set;}

        /// <summary>
        /// FTP client object that the update info is downloaded from.
        /// </summary>
        public WSD9FtpClient Client { get; set; }

        /// <summary>
        /// Stores error if the FTP client download fails.
        /// </summary>
        public Exception FtpError { get; set; }

		/// <summary>
		/// State of the update info download.
		/// </summary>
        public WSD9DownloadDialog.DownloadStatesEnum DownloadState { get; private set; }

	    /// <summary>
	    /// File extension of file that contains html info about the update.
	    /// </summary>
	    public string InfoFileExtension { get; set; }

		#endregion

		#region |   Constructor   |

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="ftpClient">Our WSD9 FTP client.</param>
        /// <param name="localizer">Localization object which makes cool multi-language stuff.</param>
		/// <param name="settings">App settings object, loads and saves XML 
		/// settings file containing app-level settings.</param>
		/// <param name="webVersionInfo">Web version info.</param>
		public WSD9UpdateDialog(WSD9FtpClient ftpClient, 
		                        WSD9Localizer localizer, 
		                        WSD9Settings settings,
		                        WSD9UpdateInfo webVersionInfo)
            {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Client and InfoFileExtension must be set before ShowUpdate runs, because ShowUpdate
			// and GetWhatsNewFile read both.
			Localizer       = localizer;
			Settings        = settings;
            Client          = ftpClient;
            InfoFileExtension = "htm";
            // The handler is attached before ShowUpdate starts the asynchronous download, so it is
            // in place before the download can complete.
            Client.DownloadFileCompleted += Client_DownloadFileCompleted;
		    ShowUpdate(webVersionInfo);
			}

		#endregion

		#region |   Form events   |

		void WSD9UpdateDialog_Load(object sender, System.EventArgs e)
			{
			// This restores the position that FormClosed saves, so the dialog reopens where the
			// user left it.
			Settings.LoadWindowPosition (this);
			ChangeTheme();
			}

		void WSD9UpdateDialog_FormClosed(object sender, FormClosedEventArgs e)
			{
			Settings.SaveWindowPosition(this);
			}

		#endregion

		#region |   Methods   |

        /// <summary>
        /// Initializes and shows dialog.
        /// </summary>
        /// <param name="webVersionInfo">Web version info.</param>
        public void ShowUpdate (WSD9UpdateInfo webVersionInfo)
            {
            Text = Client.GetText(HSecAutoUpdate, HKeyformTitle);
            HeaderLabel.Text = Client.GetText(HSecAutoUpdate, HKeymsgNewSoftwareAvailable);
            WhatsNewLabel.Text = Client.GetText(HSecAutoUpdate, 
                HKeymsgUpdateInfoPleaseWait);
            UpdateInfoGrid.Clear ();
            // Clear empties the grid. One row is kept for the captions, so AddItem below appends
            // the release as the only data row.
            UpdateInfoGrid.Rows.Count = 1;

            UpdateInfoGrid.Cols[0].Caption = "Name";
            UpdateInfoGrid.Cols[1].Caption = "Version";
            UpdateInfoGrid.Cols[2].Caption = "Released at";
            UpdateInfoGrid.Cols[3].Caption = "Size";

            // Every cell starts as "?" so that a failure partway through the try block keeps the
            // cells already filled. For example, a null FtpFile still shows the name and version,
            // but the date and size stay "?".
            object[] rowObjects = new object[4];
            rowObjects[0] = "?";
            rowObjects[1] = "?";
            rowObjects[2] = "?";
            rowObjects[3] = "?";
            try
                {
                rowObjects[0] = webVersionInfo.SoftwareName;
                rowObjects[1] = webVersionInfo.SoftwareVersion;
                // The date uses the short date pattern of the user's UI culture. An unknown
                // culture name throws here, which leaves the date and size as "?".
                System.Globalization.CultureInfo ci = 
                    new System.Globalization.CultureInfo(Settings.UICultureName);
                rowObjects[2] = webVersionInfo.FtpFile.LastModified.ToString(ci.DateTimeFormat.ShortDatePattern);
                // Bytes are converted to megabytes with two decimals. For example, 5,242,880 /
                // 1024 / 1024 = 5.00, shown as "5.00 MB".
                double fileSizeMbytes = webVersionInfo.FtpFile.Length / 1024.0 / 1024.0;
                rowObjects[3] = string.Format("{0:F02} MB", fileSizeMbytes);
                }
            catch
                {
                }

            UpdateInfoGrid.AddItem (rowObjects);

            // The notes download starts only after the grid row is shown.
            GetWhatsNewFile(webVersionInfo);
            }

	    /// <summary>
	    /// Downloads a file containing automated install info, which is
	    /// shown in WhatsNewLabel.
	    /// </summary>
	    /// <param name="webVersionInfo">Web version info.</param>
	    public bool GetWhatsNewFile(WSD9UpdateInfo webVersionInfo)
	        {
            bool result = false;
            // The notes file is named after the release file with the extension swapped. With the
            // default extension, "App_Vendor_9-1-2" becomes "App_Vendor_9-1-2.htm".
            string fileNameNoExt = Path.GetFileNameWithoutExtension(webVersionInfo.FileName);
            string fileName = 
                string.Format("{0}.{1}", 
                              fileNameNoExt,
                              InfoFileExtension);
            // The name and URI are built outside the try block, so an exception here reaches the
            // caller instead of WhatsNewLabel.
            Uri newUri = new Uri(string.Format ("{0}/{1}",  
                                                Client.UpdateFolder.AbsoluteUri,
                                                fileName));

            try
                {
                // The folder the user picks is stored on the client, so later calls reuse it.
                // Cancelling leaves SelectedPath empty, and the error text is shown.
                if (string.IsNullOrEmpty(Client.DownloadFolder))
                    {
                    // Show 'Select destination' dialog.
                    FolderBrowserDialog fd = new FolderBrowserDialog();
                    fd.ShowNewFolderButton = true;
                    fd.Description = Client.GetText(HSecAutoUpdate, HKeymsgSelectDestFolder);
                    fd.ShowDialog(Owner);
                    Client.DownloadFolder = fd.SelectedPath;
                    if (string.IsNullOrEmpty(Client.DownloadFolder) || 
                        !Directory.Exists(Client.DownloadFolder))
                        {
                        WhatsNewLabel.Text = Client.GetText(HSecAutoUpdate, HKeymsgUpdateInfoError);
                        return false;
                        }
                    }

                // A stored folder that no longer exists is recreated, so a saved path survives
                // the folder being deleted.
                if (!Directory.Exists(Client.DownloadFolder))
                    {
                    Directory.CreateDirectory(Client.DownloadFolder);
                    }
                Client.DownloadInfoFullFileName = 
                    Path.Combine(Client.DownloadFolder, fileName);

                // This call only starts the download and returns at once.
                // Client_DownloadFileCompleted reads the file from DownloadInfoFullFileName,
                // so that path must be set first.
                Client.DownloadFileAsync(newUri, Client.DownloadInfoFullFileName);
                result = true;
                }
            catch (Exception ex)
                {
                // The error is shown in the notes area. An inner exception's message goes on a
                // second line, because wrapper exceptions often carry the useful detail there.
                WhatsNewLabel.Text = ex.Message;
                if (ex.InnerException != null)
                    {
                    WhatsNewLabel.Text += Environment.NewLine;
                    WhatsNewLabel.Text += ex.InnerException.Message;
                    }

                result = false;
                }

            return result;
	        }

		private void ChangeTheme()
			{
			ConfigManager.SetWindowTheme(this);
			}

		#endregion

		#region |   Event listeners   |

        void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
            {
            // The error state is reset on every completion, so an earlier failure does not linger
            // after a successful download.
            FtpError = null;
            DownloadState = WSD9DownloadDialog.DownloadStatesEnum.Complete;
            if (e.Error != null)
                {
                // Something's wrong
                DownloadState = WSD9DownloadDialog.DownloadStatesEnum.Error;
                FtpError      = e.Error;
                WhatsNewLabel.Text = e.Error.Message;
                return;
                }

            try
                {
                // The file content is assigned as is; C1SuperLabel renders it as HTML markup.
                using (StreamReader sr = new StreamReader(Client.DownloadInfoFullFileName))
                    {
                    WhatsNewLabel.Text = sr.ReadToEnd();
                    }
                }
            catch (Exception ex)
                {
                // The localized message is a format string, and the exception message fills its
                // {0}.
                WhatsNewLabel.Text = string.Format(Localizer.GetText (HSecAutoUpdate, 
                                                                      HKeymsgUpdateInfoError),
                    ex.Message);
                }
            }

		private void InsallButton_Click(object sender, EventArgs e)
			{
			// Install returns Yes, while Cancel returns Cancel through the designer settings.
			// Callers tell the two apart by this value.
			DialogResult = DialogResult.Yes;
			}

		#endregion
		}
	}
