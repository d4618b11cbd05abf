#region Using directives
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using C1.Win.C1InputPanel;

using TelsaVan;
#endregion

namespace BrivaNo
{
    /// <summary>
    /// Dialog for the Start session
    /// </summary>
    public partial class WSD9StartDlogDialog : ChildRibbonForm
    {
        #region Language keys

        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9StartDlog";
        private const string HKeyformTitle = "formTitle";
        private const string HKeyighOptionsText = "ighOptionsText";
        private const string HKeylblTakeEveryText = "lblTakeEveryText";
        private const string HKeylblSample = "lblSample";
        private const string HKeylblTime = "lblTime";
        private const string HKeylblTimeUnit = "lblTimeUnit";
        private const string HKeybutStart = "butStart";
        private const string HKeybutCancel = "butCancel";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializing an instance of WSD9StartDlogDialog
        /// </summary>
        /// <param name="settings">WSD9Application settings</param>
        /// <param name="localizer">WSD9Application localizer</param>
        /// <param name="transmitter">WSD9Application transmitter</param>
        /// <param name="sampleCount">current sample value</param>
        public WSD9StartDlogDialog(WSD9Settings settings, WSD9Localizer localizer, IWSD9Transmitter transmitter, UInt32 sampleCount)
        {
            this.InitializeComponent();

            this.Settings = settings;
            this.Localizer = localizer;
            this.Transmitter = transmitter;
            this.SampleCount = sampleCount;

            this.ShowData();
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Local variable for WSD9Application instance
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }

        private UInt32 mSampleCount;
        /// <summary>
        /// Local variable for dlog sampleCount
        /// </summary>
        public UInt32 SampleCount
        {
            get { return mSampleCount; }
            set { mSampleCount = value; }
        }
        
        private WSD9Localizer mLocalizer;
        /// <summary>
        /// Local variable for WSD9Application localizer instance
        /// </summary>
        public WSD9Localizer Localizer
        {
            get { return mLocalizer; }
            set { mLocalizer = value; }
        }

        /// <summary>
        /// Local variable for WSD9Application settings instance
        /// </summary>
        public WSD9Settings Settings { get; private set; }

        #endregion

        #region Operating

        /// <summary>
        /// Initial dialog load
        /// </summary>
        /// <param name="sender">In this instance the form</param>
        /// <param name="e">Systemeventargs</param>
        private void WSD9StartDlogDialog_Load(object sender, EventArgs e)
        {
            // Theme, culture and texts are applied on Load, after the constructor has already
            // shown the data.
            ChangeTheme();
        }

        /// <summary>
        /// Sets the text of all controls
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetText(HKeyformTitle);

            igphOptions.Text = GetText(HKeyighOptionsText);
            lblSample.Text = GetText(HKeylblSample);
            lblTakeEvery.Text = GetText(HKeylblTakeEveryText);
            lblTime.Text = GetText(HKeylblTime);
            lblTimeUnit.Text = GetText(HKeylblTimeUnit);

            butCancel.Text = GetText(HKeybutCancel);
            butStart.Text = GetText(HKeybutStart);
        }

        /// <summary>
        /// Looks up a key in any section. The overloads below fix the section to this form or to
        /// the application.
        /// </summary>
        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Changes the theme of the surface and all controls
        /// </summary>
        /// <remarks>Otherwise the child window would have the
        /// default grey colors even if the theme was changed.</remarks>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // The culture is set before the texts are loaded. It also decides the decimal
            // separator used when the time is formatted later.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            this.SetLanguage();
        }

        /// <summary>
        /// Shows the sample count and updates the necessary time
        /// </summary>
        public void ShowData()
        {
            inbSampleCount.Value = (Decimal)this.SampleCount;
            
            UpdateTimeNecessary();
        }

        private void UpdateTimeNecessary()
        {
            // The frequency is read from the device again on every sample count change, and the
            // result arrives only through the callback.
            WSD9Item item = Transmitter.Items.GetItem(60);

            Transmitter.ReadTxm(item, onFreqReadComplete);
            
        }

        /// <summary>
        /// This is the completion callback of the asynchronous read. Any failure, a null value or a
        /// zero frequency all show "?" rather than a number.
        /// </summary>
        private void onFreqReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) // success
            {
                if (e.Entry.Item.BaseValue != null)
                {
                    // This unboxing cast only succeeds if BaseValue holds a Single. Any other
                    // boxed type throws here.
                    Single freq = (Single)e.Entry.Item.BaseValue;

                    // A zero frequency would make the period infinite, so "?" is shown instead.
                    if (freq != 0)
                    {
                        // This reads the box value when the reply arrives, not the value that
                        // started the read.
                        double samples = (double)(Decimal)inbSampleCount.Value;
                        double period = 2f / freq;
                        // Logging time is 512 × samples × (2 / freq), shown with one decimal in
                        // the current culture's format. For example, freq 100 and 2 samples give a
                        // period of 0.02 and 512 × 2 × 0.02 = 20.48, shown as "20.5".
                        txtTime.Text = String.Format( "{0:F01}", 512 * samples * period);
                    }
                    else
                    {
                        txtTime.Text = "?";
                    }
                }
                else
                {
                    txtTime.Text = "?";
                }
            }
            else
            {
                txtTime.Text = "?";
            }

        }

        #endregion Operating

        #region Eventhandlers

        /// <summary>
        /// Closes the form and sets the variables for the main process.
        /// </summary>
        /// <param name="sender">Systemobject</param>
        /// <param name="e">Systemeventargs</param>
        private void butStart_Click(object sender, EventArgs e)
        {
            // The decimal is cast to UInt32, so fractions are dropped and a value above
            // UInt32.MaxValue throws OverflowException. The box minimum of 1 keeps the result from
            // being zero.
            this.SampleCount = (UInt32)this.inbSampleCount.Value;

            // Setting DialogResult closes the modal dialog. Cancel needs no handler because its
            // button already carries DialogResult.Cancel.
            this.DialogResult = DialogResult.OK;
        }

        private void inbSampleCount_ValueChanged(object sender, EventArgs e)
        {
            UpdateTimeNecessary();
        }
        #endregion
    }
}
