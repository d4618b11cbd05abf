/*
 * Asks a transmitter and a simulator for their password level and reports the outcome as an OK or
 * Cancel dialog result. The constructor fetches the level and user items from both devices,
 * applies theme and culture, then starts an asynchronous read of the transmitter level. When that
 * read succeeds, its completion handler updates the transmitter row and starts the simulator read.
 * The simulator handler updates its own row and hides the dialog with OK once both levels are 8.
 * The OK button repeats the same check against the last values read, so the user can confirm by
 * hand after both reads have arrived.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using TelsaVan;
using SolsaVio;


namespace GalvoRo.SpecialFunctions.TxmTester
{
    /// <summary>
    /// Dialog that reads the password level of the transmitter and then the simulator, and closes
    /// with OK only when both read as 8.
    /// </summary>
    public class WSD9TestPasswordDialog : ChildRibbonForm
    {
        #region Private Fields

        private System.ComponentModel.IContainer components;
        private C1.Win.C1InputPanel.C1InputPanel panMisc;
        private C1.Win.C1InputPanel.InputImage imgPassword;
        private C1.Win.C1InputPanel.InputLabel lblInfo;
        private C1.Win.C1InputPanel.InputLabel lblGhost;
        private C1.Win.C1InputPanel.InputLabel lblSimPassword;
        private C1.Win.C1InputPanel.InputTextBox txtSimPassword;
        private C1.Win.C1InputPanel.InputImage imgSimPassword;
        private C1.Win.C1InputPanel.InputLabel lblTxmPassword;
        private C1.Win.C1InputPanel.InputTextBox txtTxmPassword;
        private C1.Win.C1InputPanel.InputImage imgTxmPassword;
        private C1.Win.C1Sizer.C1Sizer miscSizer;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1Input.C1Button butCancel;

        #endregion
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";


        private const string HSecForm = "WSD9TestPasswordDialog";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeylblInfo = "lblInfo";
        private const string HKeylblSimPassword = "lblSimPassword";
        private const string HKeylblTxmPassword = "lblTxmPassword";
        private const string HKeymsgPasswordSet = "msgPasswordSet";
        private const string HKeymsgPasswordNotSet = "msgPasswordNotSet";
        private const string HKeyButOK = "butOK";
        private const string HKeyButCancel = "butCancel";

        /// <summary>
        /// The transmitter and simulator constants carry the same item numbers, so both devices are
        /// queried at identical item IDs; the Txm and Sim names only keep the two lookups apart.
        /// </summary>
        const int itmIDTxmPwLevel = 140;
        const int itmIDTxmPwUser = 142;
        const int itmIDSimPwLevel = 140;
        const int itmIDSimPwUser = 142;

        #region Constructor

        public WSD9TestPasswordDialog(IWSD9Transmitter transmitter, IWSD9Transmitter simulator, WSD9Localizer localizer, WSD9Settings settings)
        {
            // Controls must exist before anything else runs, since ChangeTheme writes their
            // captions and the read handlers write their text boxes and images.
            InitializeComponent();

            Transmitter = transmitter;
            Simulator = simulator;
            Localizer = localizer;
            Settings = settings;

            // Both devices must be non-null and their items are fetched here, before
            // CheckPasswords reads them.
            TxmPasswordLevel = Transmitter.Items.GetItem(itmIDTxmPwLevel);
            TxmPasswordUser = Transmitter.Items.GetItem(itmIDTxmPwUser);
            SimPasswordLevel = Simulator.Items.GetItem(itmIDSimPwLevel);
            SimPasswordUser = Simulator.Items.GetItem(itmIDSimPwUser);

            // Theme, culture and captions are set before CheckPasswords starts the device reads.
            ChangeTheme();
            CheckPasswords();
        }

        #endregion

        #region Public Methods

		/// <summary>
		/// Replaces the designer's default captions with texts from the dialog's own localizer
		/// section; lblGhost has no key and keeps its empty text.
		/// </summary>
		public void SetLanguage()
		{
            this.butCancel.Text = GetText(HKeyButCancel);
            this.butOK.Text = GetText(HKeyButOK);
            this.lblInfo.Text = GetText(HKeylblInfo);
            this.lblSimPassword.Text = GetText(HKeylblSimPassword);
            this.lblTxmPassword.Text = GetText(HKeylblTxmPassword);
        }

        #endregion

        #region Private Methods


        string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }
        string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }


        void ChangeTheme()
        {
            Settings.SetWindowTheme(this);

            // Sets the culture of the calling thread, so it affects that whole thread, not only
            // this dialog.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
        
            // Update localized texts ...
            SetLanguage();
        }



        /// <summary>
        /// Starts only the transmitter read; the simulator read is chained from its completion
        /// handler. The result is always false because the outcome arrives asynchronously.
        /// </summary>
        private bool CheckPasswords()
        {
            bool retVal = false;

            // Marked dirty so the value is read from the device instead of a cached copy.
            TxmPasswordLevel.Dirty = true;
            Transmitter.ReadTxm(TxmPasswordLevel, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmPasswordLevelComplete));

            return retVal;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Uses the last values read; if a read has not completed, the check may fail and the
            // dialog stays open.
            int p1 = WSD9Utility.lsCInt(TxmPasswordLevel.BaseValue);
            int p2 = WSD9Utility.lsCInt(SimPasswordLevel.BaseValue);

            // Example: transmitter level 8 and simulator level 7 give p1 8 and p2 7, so nothing
            // happens and the dialog stays open with no message.
            if ((p1 == 8) && (p2 == 8))
            {
                this.DialogResult = DialogResult.OK;
                // Hide rather than Close leaves the form and its read items available to the
                // caller after the dialog ends.
                this.Hide();
            }

        }

        /// <summary>
        /// When the dialog is shown with ShowDialog, assigning DialogResult ends it, so no Hide
        /// call is needed here.
        /// </summary>
        private void butCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;

        }
        /// <summary>
        /// Resets the field to editable with an error icon first, so a failed or lower level leaves
        /// that state visible.
        /// </summary>
        private void onReadTxmPasswordLevelComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            txtTxmPassword.Text = String.Empty;
            txtTxmPassword.ReadOnly = false;
            imgTxmPassword.Image = Properties.Resources.error;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (WSD9Utility.lsCInt(e.Entry.Item.BaseValue) == 8)
                {
                    txtTxmPassword.Text = "1234";
                    txtTxmPassword.ReadOnly = true;
                    imgTxmPassword.Image = Properties.Resources.ok;
                }

                // The simulator is read only after a successful transmitter read; on a
                // communication error the chain stops here.
                SimPasswordLevel.Dirty = true;
                Simulator.ReadTxm(SimPasswordLevel, new WSD9AsyncCom.OnCompleteEventHandler(onReadSimPasswordLevelComplete));
            }
        }
        /// <summary>
        /// Closes the dialog automatically when the simulator level read here and the transmitter level are both 8.
        /// </summary>
        private void onReadSimPasswordLevelComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            txtSimPassword.Text = String.Empty;
            txtSimPassword.ReadOnly = false;
            imgSimPassword.Image = Properties.Resources.error;

            // Here p2 holds the transmitter level and p1 the simulator level, the reverse of
            // butOK_Click. The transmitter value comes from the item filled by the earlier read,
            // not from this event.
            int p2 = WSD9Utility.lsCInt(TxmPasswordLevel.BaseValue);
            int p1 = 0;

            // On a failed simulator read the row keeps its error state and the dialog stays open,
            // leaving Cancel as the way out.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                p1 = WSD9Utility.lsCInt(e.Entry.Item.BaseValue);
                if (p1 == 8)
                {
                    txtSimPassword.Text = "1234";
                    txtSimPassword.ReadOnly = true;
                    imgSimPassword.Image = Properties.Resources.ok;
                }

                // Example: transmitter 8 and simulator 8 give p2 8 and p1 8, so the dialog ends
                // with OK without the user pressing a button; a simulator value of 5 leaves it
                // open.
                if ((p2 == 8) && (p1 == 8))
                {
                    this.DialogResult = DialogResult.OK;
                    this.Hide();
                }

            }
        }


        #endregion

        #region Public Properties

        public IWSD9Transmitter Transmitter { get; set; }
        public IWSD9Transmitter Simulator { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        /// <summary>
        /// These items are assigned once in the constructor; their BaseValue is what both read
        /// handlers and the OK button compare.
        /// </summary>
        public WSD9Item TxmPasswordLevel { get; set; }
        public WSD9Item TxmPasswordUser { get; set; }
        public WSD9Item SimPasswordLevel { get; set; }
        public WSD9Item SimPasswordUser { get; set; }

        #endregion

        #region Designer

        /// <summary>
        /// Components are disposed only on an explicit Dispose call, when disposing is true, and
        /// never from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the input panel holds the lock image, the info text and one row per
        /// device with a masked text box and a status image that starts as the error icon, and the
        /// sizer places the panel above the OK and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.panMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.imgPassword = new C1.Win.C1InputPanel.InputImage();
            this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
            this.lblGhost = new C1.Win.C1InputPanel.InputLabel();
            this.lblSimPassword = new C1.Win.C1InputPanel.InputLabel();
            this.txtSimPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.imgSimPassword = new C1.Win.C1InputPanel.InputImage();
            this.lblTxmPassword = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.imgTxmPassword = new C1.Win.C1InputPanel.InputImage();
            this.miscSizer = new C1.Win.C1Sizer.C1Sizer();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.miscSizer)).BeginInit();
            this.miscSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // panMisc
            // 
            this.panMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panMisc.CapturedElement = null;
            this.panMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panMisc.Items.Add(this.imgPassword);
            this.panMisc.Items.Add(this.lblInfo);
            this.panMisc.Items.Add(this.lblGhost);
            this.panMisc.Items.Add(this.lblSimPassword);
            this.panMisc.Items.Add(this.txtSimPassword);
            this.panMisc.Items.Add(this.imgSimPassword);
            this.panMisc.Items.Add(this.lblTxmPassword);
            this.panMisc.Items.Add(this.txtTxmPassword);
            this.panMisc.Items.Add(this.imgTxmPassword);
            this.panMisc.Location = new System.Drawing.Point(4, 4);
            this.panMisc.Name = "panMisc";
            this.panMisc.Size = new System.Drawing.Size(366, 154);
            this.panMisc.TabIndex = 1;
            this.panMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // imgPassword
            // 
            this.imgPassword.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgPassword.Image = Properties.Resources.SecurityLock;
            this.imgPassword.Name = "imgPassword";
            // 
            // lblInfo
            // 
            this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblInfo.Height = 48;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Before you begin to use Transmitter Tester application you have to set password in Simulator and Transmitter Under Test.";
            this.lblInfo.Width = 292;
            // 
            // lblGhost
            // 
            this.lblGhost.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblGhost.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblGhost.Name = "lblGhost";
            this.lblGhost.Width = 150;
            // 
            // lblSimPassword
            // 
            this.lblSimPassword.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblSimPassword.Name = "lblSimPassword";
            this.lblSimPassword.Text = "Simulator password:";
            this.lblSimPassword.Width = 150;
            // 
            // txtSimPassword
            // 
            this.txtSimPassword.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtSimPassword.Name = "txtSimPassword";
            this.txtSimPassword.PasswordChar = '*';
            // 
            // imgSimPassword
            // 
            this.imgSimPassword.Image = Properties.Resources.error;
            this.imgSimPassword.Name = "imgSimPassword";
            // 
            // lblTxmPassword
            // 
            this.lblTxmPassword.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTxmPassword.Name = "lblTxmPassword";
            this.lblTxmPassword.Text = "Transmitter password:";
            this.lblTxmPassword.Width = 150;
            // 
            // txtTxmPassword
            // 
            this.txtTxmPassword.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtTxmPassword.Name = "txtTxmPassword";
            this.txtTxmPassword.PasswordChar = '*';
            // 
            // imgTxmPassword
            // 
            this.imgTxmPassword.Image = Properties.Resources.error;
            this.imgTxmPassword.Name = "imgTxmPassword";
            // 
            // miscSizer
            // 
            this.miscSizer.Controls.Add(this.butCancel);
            this.miscSizer.Controls.Add(this.butOK);
            this.miscSizer.Controls.Add(this.panMisc);
            this.miscSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.miscSizer.GridDefinition = "80.6282722513089:False:False;13.0890052356021:False:True;\t55.6149732620321:False:False;20.0534759358289:False:True;20.0534759358289:False:True;";
            this.miscSizer.Location = new System.Drawing.Point(0, 0);
            this.miscSizer.Name = "miscSizer";
            this.miscSizer.Size = new System.Drawing.Size(374, 191);
            this.miscSizer.TabIndex = 2;
            this.miscSizer.Text = "c1Sizer1";
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(295, 162);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(216, 162);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9TestPasswordDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(374, 191);
            this.Controls.Add(this.miscSizer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9TestPasswordDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PWDialog";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.miscSizer)).EndInit();
            this.miscSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
