/*
 * Searches for working serial settings for one scale and reports the outcome as the dialog result.
 * When the form is shown, StartAutoConnect builds an ordered list of port and baud-rate
 * candidates, applies the first one to the scale and sends an asynchronous read. Each read
 * completion lands in OnCompleteRead, which either accepts the current settings, moves on to the
 * next candidate, or gives up and restores the scale's original port and baud rate. While a read
 * is pending, the Abort button and form closing only set the Abort flag; the next completion acts
 * on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using C1.Win.C1Sizer;
using C1.Win.C1Ribbon;
using SolsaVio;
using C1.Win.C1Command;
using TelsaVan;


namespace BrivaNo.Functions.Calibrator.Scales
{
    public partial class WSD9ScaleConnectForm : ChildRibbonForm
    {
#region Properties
		/// <summary>
		/// Section and key names passed to Localizer.GetText; HSecApplication holds texts shared
		/// across the application, and HSecForm holds this form's own texts.
		/// </summary>
		private const string HSecApplication = "Application";

		private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

		private const string HSecForm = "WSD9ScaleConnectForm";

		private const string HKeyFormTitle = "formTitle";

		private const string HKeybutOK = "butOK";

		private const string HKeybutAbort = "butAbort";

		private const string HKeylblScaleType = "lblScaleType";

		private const string HKeylblComDisplay = "lblComDisplay";

		private const string HKeymsgScaleConnected = "msgScaleConnected";

		private const string HKeymsgScaleNotConnected = "msgScaleNotConnected";

		private const string HKeymsgAbortedByUser = "msgAbortedByUser";


        /// <summary>
        /// The scale's PortName and BaudRate are overwritten with each candidate during the search
        /// and are put back on failure or abort.
        /// </summary>
        public IWSD9Scale EditedScale { get; set; }
        public WSD9Scales Scales { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        public List<string> ComPorts { get; set; }
        public List<int> BaudRates { get; set; }
        /// <summary>
        /// Holds the ordered candidates, the Index/Current cursor, and the Connecting and Abort
        /// flags that the button, closing and completion handlers share.
        /// </summary>
        public WSD9ScaleAutoConnectCommands AutoConnetCommands { get; set; }
        /// <summary>
        /// Port and baud rate as they were before the search, used to restore the scale when no
        /// candidate succeeds or the user aborts.
        /// </summary>
        public int BackupBaudRate { get; set; }
        public string BackupPortName { get; set; }
#endregion

#region Constructors
        /// <summary>
        /// If scale is null, EditedScale and Scales are not assigned, and StartAutoConnect then
        /// returns false without sending anything.
        /// </summary>
        public WSD9ScaleConnectForm(IWSD9Scale scale, WSD9Localizer localizer, WSD9Settings settings, List<string> comPorts, List<int> baudRates)
            : base()
        {
            InitializeComponent();

            if (scale != null)
            {
                EditedScale = scale;
                Scales = scale.Parent;
            }
            Localizer = localizer;
            Settings = settings;
            BaudRates = baudRates;
            ComPorts = comPorts;
        }
#endregion

#region Initialization
        private void WSD9ScaleConnectForm_Load(object sender, EventArgs e)
        {
            ChangeTheme();
        }

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // The culture is set on the UI thread before SetLanguage runs, so the string.Format
            // calls there and in later messages use the configured culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        private void SetLanguage()
        {
            Text = GetText(HKeyFormTitle);
            // The localized text is a format string whose {0} receives the scale name.
            lblScaleType.Text = string.Format(GetText(HKeylblScaleType), EditedScale.Name);
            butAbort.Text = GetText(HKeybutAbort);
        }

        private string GetText(string section, string key)
        {
            return this.Localizer.GetText(section, key);
        }

        private string GetText(string key)
        {
            return this.Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return this.Localizer.GetText(HSecApplication, key);
        }
#endregion

#region AutoConnect
        /// <summary>
        /// Candidates are ordered as follows. With the scale on COM1 at 9600, BaudRates {9600,
        /// 19200} and ComPorts {COM1, COM2}, the list becomes COM1/9600, COM1/19200, COM2/9600,
        /// COM2/19200. The scale's own port is skipped in the second loop using a case-insensitive
        /// comparison.
        /// </summary>
        private bool StartAutoConnect()
        {
            bool res = false;
			if (EditedScale == null)
				return res;

			AutoConnetCommands = new WSD9ScaleAutoConnectCommands();
            WSD9ScaleAutoConnectCommand autocon = new WSD9ScaleAutoConnectCommand(EditedScale.PortName, EditedScale.BaudRate);
            AutoConnetCommands.Add(autocon);
            autocon = null;
            foreach (int bRate in BaudRates)
            {
                if (bRate != EditedScale.BaudRate)
                {
                    autocon = new WSD9ScaleAutoConnectCommand(EditedScale.PortName, bRate);
                    AutoConnetCommands.Add(autocon);
                    autocon = null;
                }
            }
            foreach (string comPort in ComPorts)
            {
                if (!comPort.Equals(EditedScale.PortName, StringComparison.CurrentCultureIgnoreCase))
                {
                    foreach (int bRate in BaudRates){
                        autocon = new WSD9ScaleAutoConnectCommand(comPort, bRate);
                        AutoConnetCommands.Add(autocon);
                        autocon = null;
                    }
                }
            }

            // The backup is taken before the first candidate overwrites the scale's settings.
            BackupBaudRate = EditedScale.BaudRate;
            BackupPortName = EditedScale.PortName;

            AutoConnetCommands.Index = 0;
            autocon = AutoConnetCommands.Current;
            EditedScale.PortName = autocon.ComPort;
            EditedScale.BaudRate = autocon.BaudRate;

            // Connecting is set before the read is sent, so an Abort click during the first
            // attempt is recorded as a flag instead of closing the form.
            AutoConnetCommands.Connecting = true;            
            butAbort.Enabled = true;

            EditedScale.SendCommand(ScaleCommandsEnum.ReadCommand, new OnCompleteEventHandler(OnCompleteRead));

            // One step per candidate. PerformStep here counts the first attempt, so the bar
            // reaches Maximum on the last candidate.
            pbarConneting.Maximum = AutoConnetCommands.Count;
            pbarConneting.Value = 0;
            pbarConneting.Step = 1;
            pbarConneting.PerformStep();
            lblComDisplay.Text = EditedScale.GetComSettings(false);
            res = true;
            return res;
        }

        /// <summary>
        /// Each completion starts at most one new read, so attempts run one after another and never
        /// overlap. The IsDisposed check makes a completion that arrives after the form is gone
        /// leave everything untouched.
        /// </summary>
        void OnCompleteRead(object sender, ScaleAsyncCommEventAgs e)
        {
            if (IsDisposed)
                return;

            string message;
            // Abort is checked before the result, so even a successful read that completes after
            // an abort request is treated as aborted, and the scale goes back to NotTriedYet with
            // its old settings.
            if (AutoConnetCommands.Abort)
            {                
                HtmlMessageBox hmb = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                message = GetText(HKeymsgAbortedByUser);
                hmb.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                hmb.Close();

                EditedScale.BaudRate = BackupBaudRate;
                EditedScale.PortName = BackupPortName;            
                AutoConnetCommands.Connecting = false;
                EditedScale.Connected = ScaleConnectedEnum.NotTriedYet;

                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            // On success the scale keeps the candidate settings that worked; the backup is not
            // restored.
            if (e.State == ScaleComStateEnum.Ok)
            {
                HtmlMessageBox hmb = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                message = string.Format(GetText(HKeymsgScaleConnected), EditedScale.Name, EditedScale.GetComSettings(false));
                hmb.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                hmb.Close();

                EditedScale.Connected = ScaleConnectedEnum.Connected;
                AutoConnetCommands.Connecting = false;

                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // A failed read advances the cursor. When the index passes the end of the list,
                // the search fails, the original settings are restored and the scale is marked
                // DisConnected.
                AutoConnetCommands.Index++;
                pbarConneting.PerformStep();
                if (AutoConnetCommands.Index >= AutoConnetCommands.Count)
                {
                    HtmlMessageBox hmb = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                    message = string.Format(GetText(HKeymsgScaleNotConnected), EditedScale.Name);
                    hmb.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    hmb.Close();

                    pbarConneting.Maximum = AutoConnetCommands.Count;
                    pbarConneting.Value = 0;
                    pbarConneting.Step = 1;

                    EditedScale.BaudRate = BackupBaudRate;
                    EditedScale.PortName = BackupPortName;
                    AutoConnetCommands.Connecting = false;

                    EditedScale.Connected = ScaleConnectedEnum.DisConnected;

                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else
                {
                    // The next candidate is applied to the scale before the read is sent, because
                    // SendCommand uses the scale's current port and baud rate.
                    WSD9ScaleAutoConnectCommand autocon =  AutoConnetCommands.Current;
                    EditedScale.PortName = autocon.ComPort;
                    EditedScale.BaudRate = autocon.BaudRate;
                    EditedScale.SendCommand(ScaleCommandsEnum.ReadCommand, new OnCompleteEventHandler(OnCompleteRead));
                    lblComDisplay.Text = EditedScale.GetComSettings(false);
                    AutoConnetCommands.Connecting = true;
                }
            }

        }


        #endregion

#region UI

        private void butOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The button is disabled to prevent repeated requests. During a search this only raises
        /// Abort, and the form closes in OnCompleteRead once the pending read completes; otherwise
        /// the form closes immediately with Cancel.
        /// </summary>
        private void butAbort_Click(object sender, EventArgs e)
        {
            butAbort.Enabled = false;
            if (AutoConnetCommands.Connecting)
                AutoConnetCommands.Abort = true;
            else
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void WSD9ScaleConnectForm_Shown(object sender, EventArgs e)
        {
            StartAutoConnect();
        }

        /// <summary>
        /// Closing is refused while a read is pending and an abort is requested instead.
        /// OnCompleteRead clears Connecting before it calls Close, so that later close goes
        /// through.
        /// </summary>
        private void WSD9ScaleConnectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (AutoConnetCommands.Connecting)
            {
                e.Cancel = true;
                AutoConnetCommands.Abort = true; ;
            }
        }
        #endregion

    }
}
